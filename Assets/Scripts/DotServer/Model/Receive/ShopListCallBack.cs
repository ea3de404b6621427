using System.Collections.Generic;
namespace DotServer.Model.Receive
{
    public class ShopListCallBack
    {
        public ShopListCallBack()
        { }
        public string result { get; set; }

        /// <summary>
        /// Initialized here so a new instance always has an empty list rather than null; it is a
        /// public field, not a property.
        /// </summary>
        public List<ShopListData> list = new List<ShopListData>();
    }
    /// <summary>
    /// Price (value), grade (color) and addItem are strings, not numbers, and id is 64-bit, wider
    /// than the 16-bit ShopBuy.shopId.
    /// </summary>
    public class ShopListData
    {
        public ShopListData() { }
        /// <summary>
        /// 商品ID
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 附加道具
        /// </summary>
        public string addItem { get; set; }
        /// <summary>
        /// 是否显示NEW图标
        /// </summary>
        public bool hot { get; set; }
        /// <summary>
        /// 商品道具ID
        /// </summary>
        public long item { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string text { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public string value { get; set; }
        /// <summary>
        /// 有效期
        /// </summary>
        public int time { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public byte type { get; set; }
        /// <summary>
        /// 物品品级
        /// </summary>
        public string color { get; set; }
    }
}
