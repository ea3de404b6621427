using System;
using UnityEngine;
namespace DotServer.Model
{
    /// <summary>
    /// Internal; nick is a plain string and stays null if not assigned.
    /// </summary>
    class UserNick
    {
        public UserNick()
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
    }
}
