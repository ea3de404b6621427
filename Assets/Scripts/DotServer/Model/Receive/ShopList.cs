using System;
namespace DotServer.Model.Receive
{
    /// <summary>
    /// 获得商店列表
    /// </summary>
    public class ShopList
    {
        /// <summary>
        /// Carries only a request type as a byte, with no user ID or session.
        /// </summary>
        public ShopList()
        {
        }

        /// <summary>
        /// 请求类型
        /// </summary>
        public Byte type { get; set; }

    }
}
