using System.Collections.Generic;

namespace DotServer.Model
{
    /// <summary>
    /// 游戏结算返回值
    /// </summary>
    public class RoomResultCallBack
    {
        ///
        /// 返回值
        ///
        public string result { get; set; }

        ///
        /// 房间总人数
        ///
        public int count { get; set; }

        /// <summary>
        /// A public field that starts empty; count on the same reply gives the room total.
        /// </summary>
        public List<RoomResultInfo> list = new List<RoomResultInfo>();
    }

    /// <summary>
    /// One player's row in the end-of-game results. maxSize is an int here, while Dot.size and
    /// DeathData.size are long. isCare and isPraise are plain bools.
    /// </summary>
    public class RoomResultInfo
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        public long id { set; get; }

        /// <summary>
        /// 排名
        /// </summary>
        public int top { set; get; }

        /// <summary>
        /// 头像
        /// </summary>
        public short face { set; get; }

        /// <summary>
        /// 性别
        /// </summary>
        public byte sex { set; get; }

        /// <summary>
        /// 昵称
        /// </summary>
        public string nick { set; get; }

        /// <summary>
        /// 账号
        /// </summary>
        public string account { set; get; }

        /// <summary>
        /// 归属地
        /// </summary>
        public string location { set; get; }

        /// <summary>
        /// 玩家最大体积
        /// </summary>
        public int maxSize { set; get; }

        /// <summary>
        /// 吃球的数量
        /// </summary>
        public int eat { set; get; }

        /// <summary>
        /// 钻石
        /// </summary>
        public int diamond { set; get; }

        /// <summary>
        /// 经验值
        /// </summary>
        public long exp { set; get; }

        /// <summary>
        /// 是否关注
        /// </summary>
        public bool isCare { set; get; }

        /// <summary>
        /// 是否赞
        /// </summary>
        public bool isPraise { set; get; }
    }
}
