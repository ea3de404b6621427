/*
 * Holds a reply that pairs a user id with that user's nickname, alongside a result string.
 */
namespace DotServer.Model
{
    public class TeamBcnick
    {
        public TeamBcnick()
        { }
        public string result { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 用户昵称
        /// </summary>
        public string nick { get; set; }
    }
}
