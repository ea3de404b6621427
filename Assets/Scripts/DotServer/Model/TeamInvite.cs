using System;
using System.Collections.Generic;
using UnityEngine;
namespace DotServer.Model
{
    /// <summary>
    /// 邀请其他用户进队
    /// </summary>
    public class TeamInvite
    {

        /// <summary>
        /// user has no initializer, so it stays null until assigned; adding IDs before assigning a
        /// list throws a NullReferenceException.
        /// </summary>
        public TeamInvite()
        { }

        /// <summary>
        /// 用户ID
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 用户session
        /// </summary>
        public Guid session { get; set; }
        /// <summary>
        /// 要邀请进队的用户列表
        /// </summary>
        public List<long> user { get; set; }

        /// <summary>
        /// 要邀请进入的队伍ID
        /// </summary>
        public Guid team { get; set; }
    }
}
