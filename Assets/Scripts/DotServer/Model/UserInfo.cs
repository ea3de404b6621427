using System;
namespace DotServer.Model
{
    /// <summary>
    /// 查询玩家信息
    /// </summary>
    public class UserInfo
    {
        /// <summary>
        /// id is the caller; user is the account to look up and may differ from id.
        /// </summary>
        public UserInfo()
        {
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 用户session
        /// </summary>
        public Guid session { get; set; }
        /// <summary>
        /// 要查询的用户ID
        /// </summary>
        public long user { get; set; }
    }
}
