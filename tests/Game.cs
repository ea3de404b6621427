using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>Test helper: the DotServer stand-in on free ports, a settings file pointing at it, frames paced to real time.</summary>
public static class Game
{
    public static DotServer.Server server;
    static string config;

    /// <summary>
    /// Each call gets a fresh prefs file and connection state, but the server starts once per
    /// process and is reused. Later calls only point ConfigurationFile back at the shared settings
    /// file, which Start(offline: true) may have swapped out.
    /// </summary>
    public static void Boot()
    {
        Host.Reset();
        PlayerPrefs.path = Path.GetTempFileName();
        MainInterfaceState.connectionState = MainInterfaceState.ConnectionState.NoConnectionServer;
        if (server != null) { ConfigurationFile.filePath = config; return; }
        // Three ports are taken before Start, because the settings file written below must name
        // the same ones.
        int tcp = FreePort(), udp = FreePort(), http = FreePort();
        server = new DotServer.Server();
        server.Start(tcp, udp, http);
        ConfigurationFile.filePath = config = Path.GetTempFileName();
        File.WriteAllText(ConfigurationFile.filePath, "TCPAddress=127.0.0.1\nPorts=" + tcp + "\nChannel=1\nRoomLibrary=http://127.0.0.1:" + http +
            "/RoomLibrary.asmx\nUDPAddress=127.0.0.1\nRPCAddress=127.0.0.1\n");
    }

    /// <summary>
    /// Binding port 0 lets the OS pick a free port. The listener is stopped before returning so the
    /// server can bind that port itself.
    /// </summary>
    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Steps frames for up to the given seconds, or until the condition holds.</summary>
    public static bool Run(float seconds, Func<bool> until = null)
    {
        // Paced by the wall clock, not game time: one Step, then a 5 ms sleep. The condition is
        // checked after each step, so at least one step runs even if it already holds. With no
        // condition, Run(1) is a plain wait and returns true. A condition still false at the end
        // gives false.
        var end = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < end)
        {
            Host.Step();
            if (until != null && until()) return true;
            Thread.Sleep(5);
        }
        return until == null;
    }

    /// <summary>The first scene, as the game starts; with offline, a settings file whose server port answers nothing.</summary>
    public static ClientManage Start(bool offline = false)
    {
        if (offline)
        {
            string config = Path.GetTempFileName();
            // Only the Ports value changes; every other setting is kept. The temp file is never
            // deleted, and the next Boot points back at the shared file.
            File.WriteAllText(config, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(ConfigurationFile.filePath), "Ports=\\d+", "Ports=9"));
            ConfigurationFile.filePath = config;
        }
        Scenes.Register();
        Application.LoadLevel("Start");
        // The scene's objects must exist straight after LoadLevel. Without a ClientManage object,
        // Find returns null and GetComponent throws.
        return GameObject.Find("ClientManage").GetComponent<ClientManage>();
    }

    /// <summary>Frames as fast as they run, for the given seconds of game time.</summary>
    public static void Fast(float seconds)
    {
        // Runs seconds / Time.deltaTime steps, e.g. 1.1 s at 0.02 s per frame is 55 steps.
        // Time.deltaTime must be above zero. The bound is re-read each pass, so a change in
        // deltaTime changes the count.
        for (int i = 0; i < seconds / Time.deltaTime; i++) Host.Step();
    }

    public static bool LoggedIn() { return MainInterfaceState.connectionState == MainInterfaceState.ConnectionState.Login; }

    /// <summary>Logged in, on the main interface, its opening fade done.</summary>
    public static MainInterface Main()
    {
        Start();
        // Reaching LogoAnim shows the start scene got through; the test then jumps straight to
        // MainInterface. The 1.1 s that follow are just over a second of game time, for the
        // opening fade.
        if (!Run(10, () => Application.loadedLevelName == "LogoAnim")) throw new TimeoutException("no LogoAnim");
        Application.LoadLevel("MainInterface");
        Fast(1.1f);
        return GameObject.Find("MainInterface").GetComponent<MainInterface>();
    }

    /// <summary>In a game from the main interface (through the guide the first time); our first ball.</summary>
    public static PlayerChildSnyc Play()
    {
        Main();
        GameObject.Find("ClientManage").GetComponent<ClientManage>().SelectRoom();
        // The guide scene comes only on a player's first game; ending it goes on into the game.
        if (Application.loadedLevelName == "NewbieGuide") GameObject.Find("NewbieGuide").GetComponent<NewbieGuide>().EndNewbieGuide();
        // PlayerParent does not exist until the game scene is up, so it is null-checked before
        // childCount is read.
        if (!Run(10, () => GameObject.Find("PlayerParent") != null && GameObject.Find("PlayerParent").transform.childCount == 1)) throw new TimeoutException("no ball");
        return GameObject.Find("PlayerParent").transform.GetChild(0).GetComponent<PlayerChildSnyc>();
    }

    /// <summary>Our balls.</summary>
    public static PlayerChildSnyc[] Balls() { return GameObject.Find("PlayerParent").GetComponentsInChildren<PlayerChildSnyc>(); }

    /// <summary>
    /// Kept across calls and cleared only at the start of each Logging. Every access takes the
    /// lock, so reads through Logged and Count never interleave with writes from Debug.output.
    /// </summary>
    static readonly System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();

    /// <summary>Runs with the game's log captured, and puts the log's output and the platform back.</summary>
    public static void Logging(Action run)
    {
        // Both are saved before run and restored in finally, so a failed assertion or a test that
        // changes the platform leaves neither for the next test.
        var output = Debug.output;
        var platform = Application.platform;
        lock (log) log.Clear();
        Debug.output = s => { lock (log) log.Add(s); };
        try { run(); }
        finally { Debug.output = output; Application.platform = platform; }
    }

    /// <summary>Whether a captured line matches.</summary>
    public static bool Logged(Func<string, bool> match) { lock (log) return log.Any(match); }

    /// <summary>How many captured lines match.</summary>
    public static int Count(Func<string, bool> match) { lock (log) return log.Count(match); }

    public static string Message() { return Scenes.Find("MainInterface/iterfaceMesssage/messageLable").GetComponent<UILabel>().text; }

    public static UILabel Label(string path) { return Scenes.Find(path).GetComponent<UILabel>(); }

    /// <summary>Another client's request on its own connection, as ClientManage frames it; the first reply to it, or null after a second.</summary>
    public static Newtonsoft.Json.Linq.JObject Raw(int cmd, object request)
    {
        // The reply command is the request command. The peer never registers, so no id or session
        // is added; callers that need them put them in the request.
        using (var peer = new Peer()) return peer.Send(cmd, request, cmd);
    }
}

/// <summary>Another player's client on its own connection: requests framed as ClientManage frames them, and the server's replies and pushes.</summary>
public class Peer : IDisposable
{
    /// <summary>
    /// Connects while being constructed, to the port in the current settings file, so Boot must
    /// have run first.
    /// </summary>
    readonly TcpClient client = new TcpClient("127.0.0.1", int.Parse(ConfigurationFile.GetConfig("Ports")));
    readonly System.Collections.Generic.List<byte> pending = new System.Collections.Generic.List<byte>();
    public long id;
    public Guid session;
    public string account, nick = "";

    /// <summary>A guest registered on this connection, with a nickname.</summary>
    public static Peer Guest(string nick)
    {
        var peer = new Peer();
        // Registration sends an empty body. The casts below throw if the reply lacks id, session
        // or account, or if no reply arrives within a second.
        var reply = peer.Send(1101, new { }, 1101);
        peer.id = (long)reply["id"];
        peer.session = (Guid)reply["session"];
        peer.account = (string)reply["account"];
        // Sent after id is set, so it carries id and session. No reply is awaited.
        peer.Send(1204, new { nick = peer.nick = nick });
        return peer;
    }

    /// <summary>Sends a request (with this player's id and session once registered); with a reply command, waits up to a second for it.</summary>
    public Newtonsoft.Json.Linq.JObject Send(int cmd, object request, int reply = 0)
    {
        var body = Newtonsoft.Json.Linq.JObject.FromObject(request);
        // id 0 means not yet registered. The added fields overwrite any id or session in the
        // request.
        if (id != 0) { body["id"] = id; body["session"] = session; }
        // Frame: "0018", the command as four digits, compact JSON, then '|'. cmd 1101 with {}
        // gives "00181101{}|". Commands must stay within four digits and bodies must not contain
        // '|', or Read splits the frame wrongly.
        byte[] data = System.Text.Encoding.UTF8.GetBytes("0018" + cmd.ToString("0000") + body.ToString(Newtonsoft.Json.Formatting.None) + "|");
        client.GetStream().Write(data, 0, data.Length);
        return reply == 0 ? null : Read(reply);
    }

    /// <summary>The next message of the given command, skipping others; null after a second.</summary>
    public Newtonsoft.Json.Linq.JObject Read(int cmd)
    {
        // One deadline covers the whole call, not each message.
        var end = DateTime.Now.AddSeconds(1);
        var buffer = new byte[8192];
        while (true)
        {
            int bar;
            // Splitting on the '|' byte before decoding is sound, because that byte never occurs
            // inside a multi-byte UTF-8 sequence.
            while ((bar = pending.IndexOf((byte)'|')) >= 0)
            {
                string message = System.Text.Encoding.UTF8.GetString(pending.GetRange(0, bar).ToArray());
                pending.RemoveRange(0, bar + 1);
                // Frames of other commands are dropped here, not kept for a later Read. Bytes
                // after the match stay in pending for the next call.
                if (int.Parse(message.Substring(4, 4)) == cmd) return Newtonsoft.Json.Linq.JObject.Parse(message.Substring(8));
            }
            // The socket timeout is the time left, so a Read that throws IOException ends the call
            // with null. A closed connection reads 0 bytes, and the loop runs on until the
            // deadline.
            int wait = (int)(end - DateTime.Now).TotalMilliseconds;
            if (wait <= 0) return null;
            client.ReceiveTimeout = wait;
            try { pending.AddRange(buffer.Take(client.GetStream().Read(buffer, 0, buffer.Length))); }
            catch (IOException) { return null; }
        }
    }

    public void Dispose() { client.Close(); }
}
