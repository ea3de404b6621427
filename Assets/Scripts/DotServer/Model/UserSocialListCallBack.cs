/*
 * Holds a follow or fan list reply: a result string, a page of SocialInfo entries, a total count
 * and the skip offset. Each SocialInfo stores a user's id, face, sex, account, nickname and num,
 * plus a status whose setter turns a numeric code into display text.
 */
using System;
using System.Collections.Generic;

namespace DotServer.Model
{
    public class UserSocialListCallBack
    {
        public UserSocialListCallBack()
        {
        }

        /// <summary>
        /// 结果
        /// </summary>
        public string result { get; set; }

        /// <summary>
        /// 关注或粉丝的列表
        /// </summary>
        public List<SocialInfo> list = new List<SocialInfo>();

        /// <summary>
        /// 总数
        /// </summary>
        public Int32 count { get; set; }

        /// <summary>
        /// 偏移量
        /// </summary>
        public Int32 skip { get; set; }
    }

    public class SocialInfo
    {
        public SocialInfo() { }

        /// <summary>
        /// Backing store for status; it stays null until the setter receives one of the three known
        /// codes.
        /// </summary>
        private string _status;

        private static Dictionary<string, int> jd;

        /// <summary>
        /// 用户ID
        /// </summary>		
        public long id { get; set; }


        /// <summary>
        /// 脸型
        /// </summary>
        public int face { get; set; }


        /// <summary>
        /// 性别
        /// </summary>
        public int sex { get; set; }

        /// <summary>
        /// 账户
        /// </summary>
        public string account { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        public string nick { get; set; }

        /// <summary>
        /// 用户状态 0离线，1在线，2游戏中
        /// </summary>
        public string status
        {
            get
            {
                return _status;
            }
            set
            {
                // A code other than "0", "1" or "2" matches no case, so the earlier text is kept;
                // for example, setting "1" and then "5" leaves "在线".
                switch (value)
                {
                    case "0":
                       this._status = "离线";
                       break;
                    case "1":
                       this._status = "在线";
                       break;
                    case "2":
                       this._status = "游戏中";
                       break;
                }
            }
        }

        public int num { get; set; }

    }

}
