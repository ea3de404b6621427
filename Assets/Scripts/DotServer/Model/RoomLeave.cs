using System;

namespace DotServer.Model
{
    /// <summary>
    /// cmd == 5118
    /// </summary>
    public class RoomLeave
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
        public Guid RID { set; get; }
    }
}
