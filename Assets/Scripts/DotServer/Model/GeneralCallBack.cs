namespace DotServer.Model
{
    /// <summary>
    /// 通用返回值
    /// </summary>
    internal class GeneralCallBack
    {
        /// <summary>
        /// 返回值
        /// </summary>
        public string result { get; set; }

        /// <summary>
        /// Message text sent back together with result.
        /// </summary>
        public string msg { set; get; }
    }
}
