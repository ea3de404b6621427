using System;
using UnityEngine;
namespace DotServer.Model
{
    /// <summary>
    /// Unassigned strings stay null and unassigned bytes stay 0; age and sex are bytes, 0 to 255.
    /// </summary>
    public class UserEdit
    {
        public UserEdit()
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
        /// 自我介绍
        /// </summary>
        public string sign { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string pass { get; set; }

        /// <summary>
        /// 年龄
        /// </summary>
        public Byte age { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        public Byte sex { get; set; }
    }
}
