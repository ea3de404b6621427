/*
 * Room join request model: the player id, a session Guid and a one-byte type.
 */
using System;

namespace NetServer.Model
{
    /// <summary>
    /// 房间请求
    /// </summary>
    public class RoomJoin
    {
        ///
        /// 学生ID
        ///
        public long id { set; get; }

        ///
        /// 会话ID
        ///
        public Guid session { set; get; }

        public byte type { set; get; }
    }
}
