using System;
namespace DotServer.Model.Receive
{
    /// <summary>
    /// 使用道具
    /// </summary>
    public class UseProps
    {
        /// <summary>
        /// item is Int16, so only item IDs up to 32767 fit, unlike the 64-bit item IDs elsewhere.
        /// </summary>
        public UseProps()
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
        /// 道具ID
        /// </summary>
        public Int16 item { get; set; }
    }
}
