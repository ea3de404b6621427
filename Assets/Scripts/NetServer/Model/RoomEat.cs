/*
 * Request model for cmd 5104. It holds the player id, the session and room Guids, and a list of
 * DotEat pairs.
 */
using System;
using System.Collections.Generic;
namespace NetServer.Model
{
    /// <summary>
    /// cmd == 5104
    /// </summary>
    /// <summary>
    /// 已作废，暂时保留
    /// </summary>
    public class RoomEat
    {
        ///
        /// 学生ID
        ///
        public long id { set; get; }

        ///
        /// 会话ID
        ///
        public Guid session { set; get; }

        ///
        /// 房间ID
        ///
        public Guid room { set; get; }

        ///
        /// 点
        ///
        public List<DotEat> dots { set; get; }
    }

    /// <summary>
    /// Each entry pairs one of the sender's dots (id) with the other dot it names (dot) and that
    /// dot's owning player.
    /// </summary>
    public class DotEat
    {
        ///
        /// 自己的ID
        ///
        public Guid id { set; get; }

        ///
        /// 对方ID
        ///
        public Guid dot { set; get; }

        ///
        /// 对方所属玩家
        ///
        public long owner { set; get; }
    }
}
