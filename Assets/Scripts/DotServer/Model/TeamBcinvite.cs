using System;
namespace DotServer.Model
{
    /// <summary>
    /// 广播有人邀请进队
    /// </summary>
    public class TeamBcinvite
    {
        /// <summary>
        /// team reads Guid.Empty until assigned, and nick stays null.
        /// </summary>
        public TeamBcinvite()
        { }
        public string result { get; set; }
        /// <summary>
        /// 队伍ID
        /// </summary>
        public Guid team { get; set; }
        /// <summary>
        /// 谁叫你组队
        /// </summary>
        public string nick { get; set; }
    }
}
