using System;
using UnityEngine;
namespace DotServer.Model
{
    /// <summary>
    /// user defaults to 0 when not assigned; skip is a signed 32-bit paging offset.
    /// </summary>
    class UserMatch
    {
        public UserMatch()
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
        /// 指定用户，如果不指定则查询自己
        /// </summary>
        public long user { get; set; }
        /// <summary>
        /// 用于分页的偏移量
        /// </summary>
        public Int32 skip { get; set; }
    }
}
