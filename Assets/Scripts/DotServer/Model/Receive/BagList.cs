namespace DotServer.Model.Receive
{
    /// <summary>
    /// cmd == 6301
    /// </summary>
    public class BagList
    {
        ///
        /// Id
        ///
        public long id { set; get; }

        ///
        /// 会话ID
        ///
        public System.Guid session { set; get; }

        ///
        /// 列表类型
        ///
        public byte type { set; get; }
    }
}
