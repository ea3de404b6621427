/*
 * Dot2 holds a long id, size and x/y. DotSend wraps a list of them, created empty in its
 * constructor.
 */
using System.Collections.Generic;

namespace RPCtest
{
    public class Dot2
    {
        ///
        /// ID
        ///
        public long id { set; get; }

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

    public class DotSend
    {
        public List<Dot2> list;
        public DotSend()
        {
            list = new List<Dot2>();
        }
    }
}
