/*
 * Death message model (cmd 5201). It holds a result string and Dot entries, each with a Guid id,
 * owning player id, nickname, color, size and x/y position.
 */
using System.Collections.Generic;
namespace NetServer.Model
{
    /// <summary>
    /// cmd == 5201
    /// </summary>
    public class Death
    {
        public string result { get; set; }
        public List<Dot> dots { get; set; }
    }

    public class Dot
    {
        public System.Guid id { set; get; }
        public long owner { set; get; }
        public string nick { set; get; }
        public short color { set; get; }
        public long size { set; get; }
        public float x { set; get; }
        public float y { set; get; }
    }
    
}
