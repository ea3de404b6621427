using System;
namespace DotServer.Model.Receive
{
    /// <summary>
    /// 设置所选道具
    /// </summary>
    public class SelectItem
    {
        /// <summary>
        /// session stays Guid.Empty unless set; item is 64-bit, wider than the 16-bit item in
        /// UseProps.
        /// </summary>
        public SelectItem()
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
        public long item { get; set; }
    }
}
