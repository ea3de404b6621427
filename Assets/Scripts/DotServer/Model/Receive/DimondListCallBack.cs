/*
 * Reply model for cmd 6201. It holds a result string and the diamond offers, each with an int id,
 * a money string, an item string and an iOS in-app purchase id.
 */
using System.Collections.Generic;

namespace DotServer.Model.Receive
{
    /// <summary>
    /// cmd == 6201
    /// </summary>
    public class DimondListCallBack
    {
        ///
        /// 返回值
        ///
        public string result { get; set; }

        /// <summary>
        /// Empty at construction, so Count is 0 until entries are added.
        /// </summary>
        public List<DimondListData> list = new List<DimondListData>();
    }

    public class DimondListData
    {
        ///
        /// 唯一标识
        ///
        public int id { set; get; }

        ///
        /// 现实货币
        ///
        public string money { set; get; }

        ///
        /// 道具
        ///
        public string iItem { set; get; }

        /// <summary>
        /// 内购ID
        /// </summary>
        public string iosShopID { set; get; }
    }
}
