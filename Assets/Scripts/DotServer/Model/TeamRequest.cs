using System;
using UnityEngine;

namespace DotServer.Model
{
    /// <summary>
    /// Declared without public, so it is internal to this assembly; request is false unless set.
    /// </summary>
    class TeamRequest
    {
        public TeamRequest()
        { }

        /// <summary>
        /// 用户ID
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 用户session
        /// </summary>
        public Guid session { get; set; }

        /// <summary>
        /// True请求加入,False取消
        /// </summary>
        public bool request { get; set; }

        /// <summary>
        /// 请求入队的队伍ID
        /// </summary>
        public Guid team { get; set; }
    }
}
