using System;
using UnityEngine;
namespace DotServer.Model
{
    /// <summary>
    /// Internal; name is a string with no length or format check here.
    /// </summary>
    class UserName
    {
        public UserName()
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
        /// 用户名
        /// </summary>
        public string name { get; set; }
    }
}
