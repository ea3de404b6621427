using System;
using UnityEngine;
namespace DotServer.Model
{
    /// <summary>
    /// 更改组队时用户昵称
    /// </summary>
    public class UserNickInTeam
    {
        /// <summary>
        /// Same fields as UserNick plus team, which reads Guid.Empty if not assigned.
        /// </summary>
        public UserNickInTeam()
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
        /// 用户昵称
        /// </summary>
        public string nick { get; set; }

        /// <summary>
        /// 用户队伍ID
        /// </summary>
        public Guid team { get; set; }
    }
}
