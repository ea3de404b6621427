namespace NetServer.Model
{
    /// <summary>
    /// cmd == 1101
    /// </summary>
    public class FastRegister
    {
        ///
        /// 渠道
        ///
        public string channel { get; set; }

        ///
        /// 设备名称
        ///
        public string driveName { get; set; }

        ///
        /// 设备ID
        ///
        public string driveId { get; set; }

        ///
        /// 设备类型1ios 2Android
        ///
        public byte osType { get; set; }


        #region == 添加运营商信息，让其来源问题更具体==

        /// <summary>
        /// 运营商
        /// </summary>
        public string operatorId { set; get; }

        #endregion

    }
    /// <summary>
    /// 返回值
    /// </summary>
    public class ReturnFastRegister
    {
        ///
        /// 返回值
        ///
        public string result { get; set; }

        ///
        /// 用户ID
        ///
        public string id { get; set; }

        ///
        /// SDK账户
        ///
        public string session { get; set; }

        ///
        /// 用户昵称
        ///
        public string account { get; set; }
    }
}
