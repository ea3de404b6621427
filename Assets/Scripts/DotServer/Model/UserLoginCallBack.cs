/*
 * Holds a login reply: result, account id and the session Guid that request models here carry.
 */
using System;

namespace DotServer.Model
{
    class UserLoginCallBack
    {
        public UserLoginCallBack()
        { }
        public string result { get; set; }

        /// <summary>
        /// 新账号ID
        /// </summary>
        public long id { get; set; }

        /// <summary>
        /// 会话ID
        /// </summary>
        public Guid session { get; set; }
    }
}
