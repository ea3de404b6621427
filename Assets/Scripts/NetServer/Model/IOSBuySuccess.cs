using System;

namespace NetServer.Model
{
    /// <summary>
    /// cmd ==6202
    /// </summary>
    public class IOSBuySuccess
    {
        ///
        ///用户ID
        ///
        public long id { set; get; }

        ///
        ///会话Id
        ///
        public Guid session { set; get; }
        
        /// <summary>
        /// 下单信息
        /// </summary>
        public string text { set; get; }
    }
}
