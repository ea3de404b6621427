using System;
using System.Collections.Generic;

namespace DotServer.Model
{
    /// <summary>
    /// list starts empty and is never null unless replaced; count is held separately from
    /// list.Count and nothing here keeps them equal.
    /// </summary>
    public class UserMatchCallBack
    {
        public UserMatchCallBack()
        {
        }

        /// <summary>
        /// 结果
        /// </summary>
        public string result { get; set; }

        /// <summary>
        /// 比赛列表
        /// </summary>
        public List<UserMatchInfo> list = new List<UserMatchInfo>();

        /// <summary>
        /// 总数
        /// </summary>
        public Int32 count { get; set; }

        /// <summary>
        /// 指定的用户
        /// </summary>
        public long user { get; set; }
    }
    /// <summary>
    /// time and life are Int16 and cap at 32767; exp is a long while the other counters are ints.
    /// </summary>
    public class UserMatchInfo
    {

        public UserMatchInfo() { }
        /// <summary>
        /// 脸型
        /// </summary>
        public int face { get; set; }

        /// <summary>
        /// 昵称
        /// </summary>
        public string nice { get; set; }

        /// <summary>
        /// 生存时间
        /// </summary>
        public Int16 time { get; set; }

        /// <summary>
        /// 排名
        /// </summary>
        public int top { get; set; }

        /// <summary>
        /// 最大尺寸
        /// </summary>
        public int maxSize { get; set; }

        /// <summary>
        /// 吃掉的食物
        /// </summary>
        public int eat { get; set; }

        /// <summary>
        /// 最大分生命
        /// </summary>
        public Int16 life { get; set; }

        /// <summary>
        /// 获得钻石
        /// </summary>
        public int diamond { get; set; }

        /// <summary>
        /// 获得经验
        /// </summary>
        public long exp { get; set; }

    }
}
