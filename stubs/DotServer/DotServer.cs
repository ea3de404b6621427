// Stand-in for the game's server (DotServer.exe), plain and in memory, on 127.0.0.1 only:
// the TCP protocol of ClientManage ("0" + mode + "18" + cmd as 4 digits + JSON + "|", both ways),
// the RoomLibrary SOAP web service that ServerStartRoom calls (getConfig, balance), and a UDP echo
// for AsyncUdpClient. Replies are computed from what the clients sent; a receipt (6203) is never paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DotServer
{
    public class User
    {
        public long id;
        public Guid session;
        public string account, pass = "", nick = "", mail = "", sign = "没有签名", location = "未知";
        public int face, sex = 1, age = 18, diamond = 30, exp, lv = 1, gameTimes, firstTimes, eatTimes, maxSize, maxEat;
        public HashSet<long> follows = new HashSet<long>();
        public Dictionary<long, int> praisedBy = new Dictionary<long, int>();
        public Dictionary<long, int> bag = new Dictionary<long, int> { { 5000, 1 }, { 4000, 3 }, { 4004, 3 } };
        public List<object> matches = new List<object>();
        public Guid team;
        public Connection conn;
    }

    public class Team
    {
        public Guid id = Guid.NewGuid();
        public long captain;
        public List<long> members = new List<long>();
    }

    public class Connection
    {
        public TcpClient client;
        public User user;
        private readonly object writeLock = new object();

        public void Send(int cmd, object reply)
        {
            byte[] data = Encoding.UTF8.GetBytes("0018" + cmd.ToString("0000") + (reply is string ? (string)reply : JsonConvert.SerializeObject(reply)) + "|");
            try { lock (writeLock) client.GetStream().Write(data, 0, data.Length); }
            catch (Exception) { }
        }
    }

    public class Server
    {
        /// <summary>Shop: id → (item, name, type, price, skill).</summary>
        static readonly object[][] catalogue =
        {
            new object[] { 1L, 4000L, "神圣庇护", 5, 20L }, new object[] { 2L, 4001L, "快速聚合", 5, 21L },
            new object[] { 3L, 4002L, "千里眼", 5, 22L }, new object[] { 4L, 4004L, "吞噬本能", 5, 24L },
            new object[] { 10L, 5000L, "默认", 6, 0L }, new object[] { 11L, 5001L, "火焰", 6, 0L },
            new object[] { 12L, 5002L, "海洋", 6, 0L }, new object[] { 13L, 5003L, "森林", 6, 0L },
        };
        static readonly int[] prices = { 1, 1, 1, 1, 0, 20, 60, 120 };
        static readonly string[] colors = { "FFFFFF", "FFFFFF", "FFFFFF", "FFFFFF", "FFFFFF", "FF4000", "0080FF", "20C040" };

        readonly object gate = new object();
        readonly List<User> users = new List<User>();
        readonly List<Connection> connections = new List<Connection>();
        readonly Dictionary<Guid, Team> teams = new Dictionary<Guid, Team>();
        readonly Dictionary<Guid, List<JObject>> results = new Dictionary<Guid, List<JObject>>();
        readonly Dictionary<Guid, HashSet<long>> rooms = new Dictionary<Guid, HashSet<long>>();
        readonly HashSet<Guid> teamRooms = new HashSet<Guid>();
        long nextId = 10001;
        TcpListener tcp;
        UdpClient udp;
        HttpListener http;
        public int RoomPort = 7777;

        public void Start(int tcpPort, int udpPort, int httpPort)
        {
            tcp = new TcpListener(IPAddress.Loopback, tcpPort);
            tcp.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, udpPort));
            new Thread(EchoLoop) { IsBackground = true }.Start();
            http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
            http.Start();
            new Thread(SoapLoop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            tcp.Stop(); udp.Close(); http.Close();
            lock (gate) foreach (var c in connections) c.client.Close();
        }

        /// <summary>Maintenance (999) to every client.</summary>
        public void Maintenance()
        {
            lock (gate) foreach (var c in connections) c.Send(999, "{}");
        }

        void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    var conn = new Connection { client = tcp.AcceptTcpClient() };
                    lock (gate) connections.Add(conn);
                    new Thread(() => ReadLoop(conn)) { IsBackground = true }.Start();
                }
            }
            catch (Exception) { }
        }

        void ReadLoop(Connection conn)
        {
            var buffer = new byte[8192];
            var pending = new List<byte>();
            try
            {
                var stream = conn.client.GetStream();
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    pending.AddRange(buffer.Take(n));
                    int end;
                    while ((end = pending.IndexOf((byte)'|')) >= 0)
                    {
                        string message = Encoding.UTF8.GetString(pending.Take(end).ToArray());
                        pending.RemoveRange(0, end + 1);
                        if (message.Length < 8) continue;
                        int cmd = int.Parse(message.Substring(4, 4));
                        string content = message.Substring(8);
                        lock (gate)
                        {
                            try { Handle(conn, cmd, content.StartsWith("{") ? JObject.Parse(content) : new JObject()); }
                            catch (Exception e) { Console.WriteLine("cmd " + cmd + ": " + e.Message); }
                        }
                    }
                }
            }
            catch (Exception) { }
            lock (gate) { connections.Remove(conn); if (conn.user != null && conn.user.conn == conn) conn.user.conn = null; }
        }

        User ById(long id) { return users.FirstOrDefault(u => u.id == id); }
        static object Ok() { return new { result = "0" }; }
        static object Fail(string msg) { return new { result = "1", msg = msg }; }
        void Push(long userId, int cmd, object reply) { var u = ById(userId); if (u != null && u.conn != null) u.conn.Send(cmd, reply); }

        User Register(Connection conn, string account)
        {
            var user = account == null ? null : users.FirstOrDefault(u => u.account == account);
            if (user == null)
            {
                user = new User { id = nextId++ };
                user.account = account ?? "guest" + user.id;
                users.Add(user);
            }
            user.session = Guid.NewGuid();
            user.conn = conn;
            conn.user = user;
            return user;
        }

        void Handle(Connection conn, int cmd, JObject q)
        {
            User me = conn.user;
            if (q["id"] != null && q["session"] != null)
            {
                me = ById((long)q["id"]);
                if (me == null || me.session != (Guid)q["session"]) { conn.Send(cmd, Fail("会话无效")); return; }
                me.conn = conn;
                conn.user = me;
            }
            switch (cmd)
            {
                case 1000: break;
                case 1101:
                case 1104:
                    {
                        var user = Register(conn, cmd == 1104 ? (string)q["name"] : null);
                        conn.Send(cmd, new { result = "0", id = user.id.ToString(), session = user.session.ToString(), account = user.account });
                        break;
                    }
                case 1103:
                    {
                        var user = users.FirstOrDefault(u => u.account == (string)q["name"] && u.pass == ((string)q["pass"] ?? ""));
                        if (user == null) { conn.Send(cmd, Fail("用户名或密码错误")); break; }
                        user.session = Guid.NewGuid();
                        user.conn = conn;
                        conn.user = user;
                        conn.Send(cmd, new { result = "0", id = user.id, session = user.session });
                        break;
                    }
                case 1204: me.nick = (string)q["nick"]; break;
                case 1201: me.face = (int)q["face"]; break;
                case 1202:
                    {
                        var u = ById((long)q["user"]);
                        if (u == null) { conn.Send(cmd, Fail("用户不存在")); break; }
                        conn.Send(cmd, new
                        {
                            result = "0", isCare = me.follows.Contains(u.id), id = u.id, account = u.account, care = u.follows.Count,
                            fans = users.Count(o => o.follows.Contains(u.id)), praise = u.praisedBy.Values.Sum(), face = u.face, sex = u.sex,
                            exp = u.exp, nick = u.nick, gameTimes = u.gameTimes, firstTimes = u.firstTimes, eatTimes = u.eatTimes,
                            maxSize = u.maxSize, maxEat = u.maxEat, lv = u.lv, sign = u.sign, location = u.location, diamond = u.diamond
                        });
                        break;
                    }
                case 1203:
                    {
                        var u = ById((long)q["user"]);
                        var list = u == null ? new List<object>() : u.matches;
                        conn.Send(cmd, new { result = "0", list = list.Skip((int)q["skip"]).Take(10), count = list.Count, user = (long)q["user"] });
                        break;
                    }
                case 1102:
                    {
                        string name = (string)q["name"];
                        if (users.Any(u => u != me && u.account == name)) { conn.Send(cmd, Fail("用户名已经存在")); break; }
                        me.account = name; me.pass = (string)q["pass"]; me.mail = (string)q["mail"]; me.age = (int)q["age"]; me.sex = (int)q["sex"];
                        conn.Send(cmd, new { result = "0", name = me.account, pass = me.pass, mail = me.mail, age = me.age, sex = me.sex });
                        break;
                    }
                case 1206:
                    me.sign = (string)q["sign"] ?? me.sign; me.pass = (string)q["pass"] ?? me.pass; me.age = (int)q["age"]; me.sex = (int)q["sex"];
                    conn.Send(cmd, new { result = "0", sign = me.sign, pass = me.pass, age = me.age, sex = me.sex });
                    break;
                case 2101:
                case 2104:
                    {
                        var u = cmd == 2101 ? ById((long)q["user"]) : users.FirstOrDefault(o => o.account == (string)q["name"]);
                        if (u == null) conn.Send(cmd, Fail("用户不存在"));
                        else if (u == me) conn.Send(cmd, Fail("不能关注自己"));
                        else if (!me.follows.Add(u.id)) conn.Send(cmd, Fail("已经关注过了"));
                        else conn.Send(cmd, new { result = "0", msg = "" });
                        break;
                    }
                case 2105:
                    {
                        var u = ById((long)q["user"]);
                        if (u != null) { int n; u.praisedBy.TryGetValue(me.id, out n); u.praisedBy[me.id] = n + 1; }
                        break;
                    }
                case 2103:
                case 2106:
                    {
                        int type = (int)q["type"];
                        IEnumerable<KeyValuePair<User, int>> list;
                        if (type <= 1) list = me.follows.Select(ById).Select(u => new KeyValuePair<User, int>(u, 0));
                        else if (type == 2) list = users.Where(u => u.follows.Contains(me.id)).Select(u => new KeyValuePair<User, int>(u, 0));
                        else if (type == 4) list = me.praisedBy.Select(p => new KeyValuePair<User, int>(ById(p.Key), p.Value));
                        else list = new KeyValuePair<User, int>[0];
                        var all = list.ToList();
                        int skip = (int)q["skip"];
                        conn.Send(cmd, new
                        {
                            result = "0", count = all.Count, skip = skip + Math.Min(10, Math.Max(0, all.Count - skip)),
                            list = all.Skip(skip).Take(10).Select(p => new { id = p.Key.id, face = p.Key.face, sex = p.Key.sex, account = p.Key.account, nick = p.Key.nick, num = p.Value, status = Status(p.Key) })
                        });
                        break;
                    }
                case 3101:
                    {
                        int kind = (int)q["type"] % 10;
                        Func<User, long> value = u => kind == 1 ? u.eatTimes : kind == 2 ? users.Count(o => o.follows.Contains(u.id)) : kind == 3 ? u.praisedBy.Values.Sum() : u.maxSize;
                        var all = users.OrderByDescending(value).ToList();
                        int skip = (int)q["skip"];
                        conn.Send(cmd, new
                        {
                            result = "0", count = all.Count, skip = skip + all.Skip(skip).Take(10).Count(),
                            list = all.Skip(skip).Take(10).Select(u => new { id = u.id, account = u.account, change = 0, face = u.face, nick = u.nick, sex = u.sex, upOrDown = 0, value = value(u) })
                        });
                        break;
                    }
                case 5101: JoinRoom(me, Guid.NewGuid(), Guid.Empty, false); break;
                case 5106:
                case 5118: foreach (var r in rooms.Values) r.Remove(me.id); break;
                case 5107:
                    {
                        List<JObject> list;
                        results.TryGetValue((Guid)q["RID"], out list);
                        if (list == null || list.Count == 0) { conn.Send(cmd, Fail("没有结算")); break; }
                        int skip = (int)q["skip"];
                        conn.Send(cmd, new
                        {
                            result = "0", count = list.Count,
                            list = list.Skip(skip).Take(10).Select(r =>
                            {
                                var u = ById((long)r["id"]);
                                return new
                                {
                                    id = u.id, top = (int)r["top"], face = u.face, sex = u.sex, nick = u.nick, account = u.account, location = u.location,
                                    maxSize = (int)r["size"], eat = (int)r["eat"], diamond = (int)r["diamond"], exp = (long)r["exp"],
                                    isCare = me.follows.Contains(u.id), isPraise = u.praisedBy.ContainsKey(me.id)
                                };
                            })
                        });
                        break;
                    }
                case 5108:
                case 5117:
                    {
                        int cost = cmd == 5108 ? (int)q["num"] : 10;
                        if (me.diamond < cost) { conn.Send(cmd, Fail("星钻不足")); break; }
                        me.diamond -= cost;
                        conn.Send(cmd, Ok());
                        break;
                    }
                case 5111:
                    {
                        LeaveTeam(me);
                        var team = new Team { captain = me.id };
                        team.members.Add(me.id);
                        teams[team.id] = team;
                        me.team = team.id;
                        conn.Send(cmd, new { result = "0", team = team.id });
                        break;
                    }
                case 5112:
                    foreach (var id in q["user"].Select(t => (long)t)) Push(id, 5211, new { result = "0", team = me.team, nick = me.nick });
                    break;
                case 5113:
                    {
                        Team team;
                        if (!teams.TryGetValue((Guid)q["team"], out team)) { conn.Send(cmd, Fail("队伍不存在")); break; }
                        LeaveTeam(me);
                        foreach (var id in team.members) Push(id, 5212, new { id = me.id, nick = me.nick, request = true, account = me.account, face = me.face, sex = me.sex });
                        team.members.Add(me.id);
                        me.team = team.id;
                        conn.Send(cmd, new
                        {
                            result = "0", master = ById(team.captain).nick,
                            users = team.members.Where(i => i != me.id).Select(ById).Select(u => new { nick = u.nick, face = u.face, sex = u.sex, account = u.account, id = u.id })
                        });
                        break;
                    }
                case 5114:
                    {
                        me.nick = (string)q["nick"];
                        Team team;
                        if (teams.TryGetValue(me.team, out team))
                            foreach (var id in team.members.Where(i => i != me.id)) Push(id, 5213, new { result = "0", id = me.id, nick = me.nick });
                        break;
                    }
                case 5115:
                case 5116:
                    conn.Send(cmd, Ok());
                    LeaveTeam(me);
                    break;
                case 5119:
                    {
                        long item = (long)q["item"];
                        int count;
                        if (!me.bag.TryGetValue(item, out count) || count < 1) { conn.Send(cmd, Fail("道具不足")); break; }
                        me.bag[item] = count - 1;
                        conn.Send(cmd, new { result = "0", count = count - 1 });
                        break;
                    }
                case 5121:
                    {
                        Team team;
                        if (!teams.TryGetValue(me.team, out team) || team.captain != me.id) { conn.Send(cmd, Fail("不是队长")); break; }
                        var rid = Guid.NewGuid();
                        foreach (var id in team.members.ToList())
                        {
                            Push(id, 5121, Ok());
                            JoinRoom(ById(id), rid, team.id, true);
                        }
                        break;
                    }
                case 6201:
                    conn.Send(cmd, new
                    {
                        result = "0",
                        list = catalogue.Select((c, i) => new { id = (long)c[0], addItem = "", hot = false, item = (long)c[1], name = (string)c[2], text = "", value = prices[i].ToString(), time = 0, type = (byte)(int)c[3], color = colors[i] })
                    });
                    break;
                case 901:
                    conn.Send(cmd, new
                    {
                        result = "0",
                        list = new[] { new { id = 20, name = "神圣庇护", cd = 12, buffRate = "0", buffID = "" }, new { id = 21, name = "快速聚合", cd = 5, buffRate = "0", buffID = "" },
                                       new { id = 22, name = "千里眼", cd = 10, buffRate = "10", buffID = "" }, new { id = 24, name = "吞噬本能", cd = 10, buffRate = "2", buffID = "" } }
                    });
                    break;
                case 902:
                    conn.Send(cmd, new { result = "0", list = new[] { 6, 10, 30, 50, 100, 300, 500, 1000, 2, 4 }.Select((m, i) => new { id = i, money = m.ToString(), iItem = "", iosShopID = "" }) });
                    break;
                case 6301:
                    conn.Send(cmd, new
                    {
                        result = "0",
                        list = me.bag.Select(b => new { type = (byte)(b.Key >= 5000 ? 6 : 5), id = b.Key, item = b.Key, count = b.Value, time = "", use = false, skill = SkillOf(b.Key) })
                    });
                    break;
                case 6202:
                    {
                        int i = Array.FindIndex(catalogue, c => (long)c[0] == (long)q["shopId"]);
                        if (i < 0) { conn.Send(cmd, Fail("商品不存在")); break; }
                        int count = (int)q["count"];
                        if (me.diamond < prices[i] * count) { conn.Send(cmd, Fail("星钻不足")); break; }
                        me.diamond -= prices[i] * count;
                        long item = (long)catalogue[i][1];
                        int have;
                        me.bag.TryGetValue(item, out have);
                        me.bag[item] = have + count;
                        conn.Send(cmd, new { result = "0", item = item, count = have + count, skill = SkillOf(item) });
                        break;
                    }
                case 6203: conn.Send(cmd, new { result = "1", diamond = 0 }); break;
                default: Console.WriteLine("unknown cmd " + cmd); break;
            }
        }

        /// <summary>0 offline, 1 online, 2 in a game.</summary>
        string Status(User u) { return u.conn == null ? "0" : rooms.Values.Any(r => r.Contains(u.id)) ? "2" : "1"; }

        static long SkillOf(long item)
        {
            var c = catalogue.FirstOrDefault(o => (long)o[1] == item);
            return c == null ? 0 : (long)c[4];
        }

        void JoinRoom(User user, Guid rid, Guid team, bool isTeam)
        {
            HashSet<long> players;
            if (!rooms.TryGetValue(rid, out players)) rooms[rid] = players = new HashSet<long>();
            players.Add(user.id);
            if (isTeam) teamRooms.Add(rid);
            Push(user.id, 5101, new { result = "0", ip = "127.0.0.1", port = RoomPort, RID = rid, team = team, isTeam = isTeam });
        }

        void LeaveTeam(User me)
        {
            Team team;
            if (!teams.TryGetValue(me.team, out team)) return;
            team.members.Remove(me.id);
            me.team = Guid.Empty;
            if (team.captain == me.id)
            {
                teams.Remove(team.id);
                foreach (var id in team.members) { ById(id).team = Guid.Empty; Push(id, 5214, new { result = "0", id = me.id }); }
            }
            else foreach (var id in team.members) Push(id, 5215, new { result = "0", id = me.id });
        }

        void EchoLoop()
        {
            try
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] data = udp.Receive(ref from);
                    udp.Send(data, data.Length, from);
                }
            }
            catch (Exception) { }
        }

        void SoapLoop()
        {
            try
            {
                while (true)
                {
                    var context = http.GetContext();
                    string reply;
                    lock (gate) reply = Soap(XDocument.Load(context.Request.InputStream));
                    byte[] data = Encoding.UTF8.GetBytes(reply);
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(data, 0, data.Length);
                    context.Response.Close();
                }
            }
            catch (Exception) { }
        }

        /// <summary>RoomLibrary: getConfig answers the sys_room of the RID (1 单人, 2 多人组队); balance stores a player's result and pushes 5109.</summary>
        string Soap(XDocument request)
        {
            XNamespace t = "http://tempuri.org/";
            var call = request.Descendants().First(e => e.Name == t + "getConfig" || e.Name == t + "balance");
            Func<string, string> arg = n => (string)call.Element(t + n);
            string body;
            if (call.Name.LocalName == "getConfig")
            {
                Guid room;
                bool team = Guid.TryParse(arg("RID"), out room) && teamRooms.Contains(room);
                body = "<getConfigResponse xmlns=\"http://tempuri.org/\"><getConfigResult xmlns:a=\"http://schemas.datacontract.org/2004/07/DotServer.Model\">" +
                       "<a:f_firstSize>5</a:f_firstSize><a:f_id>1</a:f_id><a:f_mapSize>200,200</a:f_mapSize><a:f_maxRole>16</a:f_maxRole>" +
                       "<a:f_maxTime>600</a:f_maxTime><a:f_name>" + (team ? "多人组队" : "单人房间") + "</a:f_name><a:f_type>" + (team ? 2 : 1) + "</a:f_type><a:f_use>true</a:f_use></getConfigResult></getConfigResponse>";
            }
            else
            {
                var rid = new Guid(arg("RID"));
                long id = long.Parse(arg("id"));
                int top = int.Parse(arg("top")), size = int.Parse(arg("size")), eat = int.Parse(arg("eat")), time = int.Parse(arg("time"));
                int diamond = top <= 3 ? 4 - top : 0;
                List<JObject> list;
                if (!results.TryGetValue(rid, out list)) results[rid] = list = new List<JObject>();
                list.RemoveAll(r => (long)r["id"] == id);
                list.Add(JObject.FromObject(new { id, top, size, eat, diamond, exp = (long)size }));
                list.Sort((a, b) => ((int)a["top"]).CompareTo((int)b["top"]));
                var u = ById(id);
                HashSet<long> room;
                if (rooms.TryGetValue(rid, out room)) room.Remove(id);
                if (u != null)
                {
                    u.gameTimes++; u.firstTimes += top == 1 ? 1 : 0; u.eatTimes += eat; u.exp += size; u.diamond += diamond;
                    u.maxSize = Math.Max(u.maxSize, size); u.maxEat = Math.Max(u.maxEat, eat); u.lv = 1 + u.exp / 1000;
                    u.matches.Insert(0, new { face = u.face, nice = u.nick, time = (short)time, top, maxSize = size, eat, life = (short)time, diamond, exp = (long)size });
                    Push(id, 5109, Ok());
                }
                body = "<balanceResponse xmlns=\"http://tempuri.org/\"><balanceResult>true</balanceResult></balanceResponse>";
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>" + body + "</s:Body></s:Envelope>";
        }

        public static void Main(string[] args)
        {
            int tcpPort = args.Length > 0 ? int.Parse(args[0]) : 8001;
            int udpPort = args.Length > 1 ? int.Parse(args[1]) : 8002;
            int httpPort = args.Length > 2 ? int.Parse(args[2]) : 8003;
            var server = new Server();
            server.Start(tcpPort, udpPort, httpPort);
            Console.WriteLine("DotServer on 127.0.0.1: tcp " + tcpPort + ", udp " + udpPort + ", http " + httpPort);
            string line;
            while ((line = Console.ReadLine()) != null)
                if (line.Trim() == "999") server.Maintenance();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
