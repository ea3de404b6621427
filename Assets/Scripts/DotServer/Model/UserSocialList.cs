using System;
using UnityEngine;
namespace DotServer.Model
{
    /// <summary>
    /// 查询关注或粉丝列表
    /// </summary>
    class UserSocialList
    {
        /// <summary>
        /// Nothing here limits type to the three codes in its comment; any byte from 0 to 255 fits.
        /// </summary>
        public UserSocialList()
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
        /// 0 关注，1 粉丝，2 请求关注
        /// </summary>
        public Byte type { get; set; }

        /// <summary>
        /// 偏移量
        /// </summary>
        public Int32 skip { get; set; }
    }
}
