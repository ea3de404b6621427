/*
 * Reply model for the bag list request (cmd 6301). It holds a result string and one BagListDate
 * per item, with its type, unique id, item identifier, count, expiry time string, in-use flag and
 * skill id.
 */
using System.Collections.Generic;

namespace DotServer.Model.Receive
{
    /// <summary>
    /// cmd == 6301
    /// </summary>
    public class BagListCallBack
    {
        ///
        /// 返回值
        ///
        public string result { get; set; }

        
        /// <summary>
        /// Starts as an empty list, so a newly built reply has Count 0 instead of a null list.
        /// </summary>
        public List<BagListDate> list = new List<BagListDate>();
    }

    public class BagListDate
    {
        ///
        /// 类型
        ///
        public byte type { set; get; }

        ///
        /// 唯一标识
        ///
        public long id { set; get; }

        ///
        /// 标识符
        ///
        public long item { set; get; }

        ///
        /// 数量
        ///
        public int count { set; get; }

        ///
        /// 过期时间
        ///
        public string time { set; get; }

        ///
        /// 是否选中使用
        ///
        public bool use { set; get; }

        ///
        /// 技能Id
        ///
        public long skill { set; get; }
    }
}
