using System;
namespace DotServer.Model
{
    /// <summary>
    /// 进队
    /// </summary>
    public class TeamJoin
    {
        /// <summary>
        /// Leaving team unassigned leaves Guid.Empty as the team ID.
        /// </summary>
        public TeamJoin()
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
        /// 进入的队伍ID
        /// </summary>
        public Guid team { get; set; }
    }
}
