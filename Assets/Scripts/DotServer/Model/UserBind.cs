using System;
using UnityEngine;
namespace DotServer.Model
{
    /// <summary>
    /// 用户绑定设备
    /// </summary>
    public class UserBind
    {
        /// <summary>
        /// pass is held as a plain string; age and sex are bytes from 0 to 255, while
        /// UserBindCallBack holds them as ints.
        /// </summary>
        public UserBind()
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
        /// <summary>
        /// 用户密码
        /// </summary>
        public string pass { get; set; }
        /// <summary>
        /// 用户邮箱
        /// </summary>
        public string mail { get; set; }
        /// <summary>
        /// 用户年龄
        /// </summary>
        public Byte age { get; set; }
        /// <summary>
        /// 用户性别
        /// </summary>
        public Byte sex { get; set; }
    }
}
