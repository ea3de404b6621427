using System;

namespace DotServer.Model
{
    public class TeamJoinCallBack
    {
        /// <summary>
        /// port is an int, so the type does not limit it to 0–65535; team and rid read Guid.Empty
        /// and ip null until assigned.
        /// </summary>
        public TeamJoinCallBack()
        { }
        /// <summary>
        /// 结果
        /// </summary>
        public string result { get; set; }

        /// <summary>
        /// 获得队伍ID
        /// </summary>
        public Guid team { get; set; }

        /// <summary>
        /// 房间IP
        /// </summary>
        public string ip { get; set; }

        /// <summary>
        /// 房间端口
        /// </summary>
        public int port { get; set; }

        /// <summary>
        /// 房间ID
        /// </summary>
        public Guid rid { get; set; }
    }
}
