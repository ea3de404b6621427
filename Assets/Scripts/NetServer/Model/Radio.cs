/*
 * Room broadcast model: a result string plus a room with a Guid ID, a lastTime int and the Dot
 * list.
 */
using System.Collections.Generic;
namespace NetServer.Model
{
    public class Radio
    {
        public string result { get; set; }
        public RadioRoom room { get; set; }
    }

    public class RadioRoom
    {
        public System.Guid ID { set; get; }
        public int lastTime { set; get; }
        public List<Dot> dots { set; get; }
    }
}
