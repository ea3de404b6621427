using System;

namespace DotServer.Model
{
    /// <summary>
    /// cmd == 5107
    /// </summary>
    public class RoomResult
    {
        ///
        /// 学生ID
        ///
        public long id { set; get; }

        ///
        /// 房间ID
        ///
        public Guid RID { set; get; }

        /// <summary>
        /// 是否直接放弃结算
        /// </summary>
        public int skip { set; get; }
    }
}
