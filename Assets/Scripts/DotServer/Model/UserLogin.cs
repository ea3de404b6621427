using System;
using UnityEngine;
namespace DotServer.Model
{
    /// <summary>
    /// Carries no id or session, which UserLoginCallBack holds instead; pass is a plain string and
    /// osType a byte from 0 to 255.
    /// </summary>
    class UserLogin
    {
        public UserLogin()
        {
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 用户密码
        /// </summary>
        public string pass { get; set; }
        /// <summary>
        /// 设备名
        /// </summary>
        public string driveName { get; set; }
        /// <summary>
        /// 设备号
        /// </summary>
        public string driveId { get; set; }

        /// <summary>
        /// 系统类型
        /// </summary>
        public Byte osType { get; set; }

        /// <summary>
        /// 运营商
        /// </summary>
        public string operatorId { get; set; }
        /// <summary>
        /// 渠道
        /// </summary>
        public string channel { get; set; }
    }
}
