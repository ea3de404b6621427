/*
 * Holds a leaderboard reply with a result string, a page of TopInfo rows in list, a count and the
 * skip offset. Each row gives a player's id, account, face, nickname, sex, value and rank change
 * with its direction.
 */
using System;
using System.Collections.Generic;

namespace DotServer.Model
{
    public class TopListCallBack
    {
        public TopListCallBack()
        { }
        public string result { get; set; }

        /// <summary>
        /// Set when the object is created, so a new instance starts with an empty list rather than
        /// null.
        /// </summary>
        public List<TopInfo> list = new List<TopInfo>();

        public Int32 count { get; set; }

        public Int32 skip { get; set; } 

    }
    public class TopInfo
    {
        public TopInfo(){}

        public long id { get; set; }

        public string account { get; set; }

        /// <summary>
        /// 排名变化
        /// </summary>
        public long change { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public Int16 face { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>

        public string nick { get; set; }

        /// <summary>
        /// 0女，1男
        /// </summary>
        public Byte sex { get; set; }

        /// <summary>
        /// 排名变化方向,0平，1升，2降
        /// </summary>
        public Byte upOrDown { get; set; }

        /// <summary>
        /// 最大量
        /// </summary>
        public long value { get; set; }
    }
}
