using System;
namespace DotServer.Model.Receive
{
    /// <summary>
    /// 扣除用户钻石
    /// </summary>
    public class UseDiamond
    {
        /// <summary>
        /// reason is a byte code from 0 to 255; num is a signed int, so the type itself allows zero
        /// or negative amounts.
        /// </summary>
        public UseDiamond()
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
        /// 扣除用户钻石原因
        /// </summary>
        public Byte reason { get; set; }

        /// <summary>
        /// 扣除用户钻石数量
        /// </summary>
        public int num { get; set; }
    }
}
