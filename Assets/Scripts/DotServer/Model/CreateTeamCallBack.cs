namespace DotServer.Model
{
    /// <summary>
    /// 创建队伍返回值
    /// </summary>
    public class CreateTeamCallBack
    {
        /// <summary>
        /// 返回值
        /// </summary>
        public string result { get; set; }

        /// <summary>
        /// 队伍ID
        /// </summary>
        public System.Guid team { set; get; }
    }
}
