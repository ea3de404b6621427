/*
 * Carries only a user id and session Guid, the pair that most request models here also start with.
 */
using System;
namespace DotServer.Model
{
    public class SimpleReceive
    {
        public SimpleReceive()
        {
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 用户session
        /// </summary>
        public Guid session { get; set; }
    }
}
