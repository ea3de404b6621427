namespace DotServer.Model
{
    /// <summary>
    /// Unlike most models here it has no result or session; face and sex are ints, and request is
    /// false unless set.
    /// </summary>
    public class TeamBcrequest
    {

        public TeamBcrequest()
        { }

        /// <summary>
        /// 用户ID
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 用户昵称
        /// </summary>
        public string nick { get; set; }
        /// <summary>
        /// 是否是申请入队
        /// </summary>
        public bool request { get; set; }
        /// <summary>
        /// 用户账号
        /// </summary>
        public string account { get; set; }
        /// <summary>
        /// 用户头像
        /// </summary>
        public int face { get; set; }
        /// <summary>
        /// 用户性别
        /// </summary>
        public int sex { get; set; }
    }
}
