using System.Collections.Generic;

namespace DotServer.Model
{
    public class TeamRequestCallBack
    {
        public TeamRequestCallBack()
        { }
        /// <summary>
        /// 结果
        /// </summary>
        public string result { get; set; }

        /// <summary>
        /// Starts as an empty list rather than null; it is a public field, not a property.
        /// </summary>
        public List<ListInfo> users = new List<ListInfo>();

        /// <summary>
        /// 队长账户
        /// </summary>
        public string master { get; set; }
    }
    /// <summary>
    /// face and sex are ints here, while TopInfo holds the same data as Int16 and Byte.
    /// </summary>
    public class ListInfo
    {
        public ListInfo() { }
        /// <summary>
        /// 昵称
        /// </summary>
        public string nick { get; set; }
        /// <summary>
        /// 头像
        /// </summary>
        public int face { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public int sex { get; set; }
        /// <summary>
        /// 账号
        /// </summary>
        public string account { get; set; }
        /// <summary>
        /// ID
        /// </summary>
        public long id { get; set; }
    }
}
