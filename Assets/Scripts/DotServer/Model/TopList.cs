using System;
using UnityEngine;

namespace DotServer.Model
{
    /// <summary>
    /// 请求排行榜
    /// </summary>
    public class TopList
    {
        /// <summary>
        /// skip is a signed 32-bit offset; nothing here stops a negative value.
        /// </summary>
        public TopList()
        { }

        /// <summary>
        /// 排行类型
        /// </summary>
        public Byte type { get; set; }

        /// <summary>
        /// 偏移量
        /// </summary>
        public Int32 skip { get; set; }
    }
}
