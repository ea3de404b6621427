using System;
namespace DotServer.Model
{
    /// <summary>
    /// cmd == 5117
    /// </summary>
    public class RoomRisen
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
        /// 更新的体积
        ///
        public int size { set; get; }


    }
}
