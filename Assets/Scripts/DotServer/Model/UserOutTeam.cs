using System;
using UnityEngine;
namespace DotServer.Model
{
    /// <summary>
    /// 玩家退出队伍
    /// </summary>
    class UserOutTeam
    {
        /// <summary>
        /// Internal; holds only id, session and team, with team defaulting to Guid.Empty.
        /// </summary>
        public UserOutTeam()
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
        /// 组队ID
        /// </summary>
        public Guid team { get; set; }
    }
}
