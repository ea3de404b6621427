using System;
using UnityEngine;
namespace DotServer.Model
{
    public class UserFace
    {
        /// <summary>
        /// face is Int16 here, while UserInfoCallBack and SocialInfo hold face as an int.
        /// </summary>
        public UserFace() { }
        /// <summary>
        /// 用户ID
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 用户session
        /// </summary>
        public Guid session { get; set; }

        /// <summary>
        /// 脸型
        /// </summary>
        public Int16 face { get; set; }
    }
}
