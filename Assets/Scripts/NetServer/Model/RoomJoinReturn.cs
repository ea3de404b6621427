namespace NetServer.Model
{
    /// <summary>
    /// cmd =5101
    /// </summary>
    public class RoomJoinReturn
    {
        ///
        /// 匹配结果
        ///
        public string result { get; set; }

        ///
        /// <para>房间所在节点IP</para>
        ///
        public string ip { get; set; }

        ///
        /// 节点端口
        ///
        public int port { get; set; }

        ///
        /// 分配的房间
        ///
        public System.Guid RID { get; set; }

        ///
        /// 队伍ID
        ///
        public System.Guid team { get; set; }

        /// <summary>
        /// 不可解散的队伍
        /// </summary>
        public bool isTeam { set; get; }
    }
}
