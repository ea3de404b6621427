namespace DotServer.Model
{
    /// <summary>
    /// 接受队请求返回值
    /// </summary>
    internal class OutTeamCallBack
    {
        /// <summary>
        /// 成功标识
        /// </summary>
        public string result { set; get; }

        /// <summary>
        /// 用户id
        /// </summary>
        public long id { set; get; }
    }
}
