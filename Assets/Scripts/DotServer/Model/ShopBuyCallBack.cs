namespace DotServer.Model
{
    /// <summary>
    /// 购买道具返回数据
    /// </summary>
    public class ShopBuyCallBack
    {
        /// <summary>
        /// item, count and skill all read 0 unless assigned, so a 0 cannot be told apart from an
        /// unset value.
        /// </summary>
        public ShopBuyCallBack()
        { }
        public string result { get; set; }

        /// <summary>
        /// 购买所得道具ID
        /// </summary>
        public int item { get; set; }
        /// <summary>
        /// 购买所得道具数量
        /// </summary>
        public int count { get; set; }
        /// <summary>
        /// 购买得到的技能
        /// </summary>
        public int skill { get; set; }
    }
}
