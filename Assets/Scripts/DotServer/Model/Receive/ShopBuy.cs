using System;
namespace DotServer.Model.Receive
{
    /// <summary>
    /// 去商店买商品
    /// </summary>
    public class ShopBuy
    {
        /// <summary>
        /// shopId is 16-bit, so it holds at most 32767, and count is a byte, so one purchase asks
        /// for at most 255.
        /// </summary>
        public ShopBuy()
        {
        }
        /// <summary>
        /// 用户ID
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 用户session
        /// </summary>
        public Guid session { get; set; }
        /// <summary>
        /// 商品ID
        /// </summary>
        public Int16 shopId { get; set; }
        /// <summary>
        /// 购买数量
        /// </summary>
        public Byte count { get; set; }
    }
}
