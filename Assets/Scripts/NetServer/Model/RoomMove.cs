/*
 * Movement message (cmd 5103): a player id, a room Guid and one DotMove per dot. Each DotMove has
 * its own Guid, size and x/y, so split pieces are reported separately.
 */
using System;
using System.Collections.Generic;

namespace NetServer.Model
{
    /// <summary>
    /// cmd == 5103
    /// </summary>
    public class RoomMove
    {
        public RoomMove()
        {
            // Starts dots as an empty list, so callers can Add entries directly.
            dots = new List<DotMove>();
        }
        public long id { set; get; }

        public Guid room { set; get; }

        public List<DotMove> dots { set; get; }
    }

    public class DotMove
    {
        ///
        /// 自己的ID  独立分裂移动
        ///
        public Guid id { set; get; }

        ///
        /// 体积
        ///
        public long size { set; get; }

        ///
        /// X坐标
        ///
        public float x { set; get; }

        ///
        /// Y坐标
        ///
        public float y { set; get; }
    }

}
