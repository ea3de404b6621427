using System;
using UnityEngine;
namespace DotServer.Model
{
    /// <summary>
    /// Internal to this assembly; loc is free text with no length check here.
    /// </summary>
    class UserLOC
    {
        public UserLOC()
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
        /// 所在城市
        /// </summary>
        public string loc { get; set; }
    }
}
