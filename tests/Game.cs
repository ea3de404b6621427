using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>Test helper: the DotServer stand-in on free ports, a settings file pointing at it, frames paced to real time.</summary>
public static class Game
{
    public static DotServer.Server server;
    static string config;

    public static void Boot()
    {
        Host.Reset();
        PlayerPrefs.path = Path.GetTempFileName();
        MainInterfaceState.connectionState = MainInterfaceState.ConnectionState.NoConnectionServer;
        if (server != null) { ConfigurationFile.filePath = config; return; }
        int tcp = FreePort(), udp = FreePort(), http = FreePort();
        server = new DotServer.Server();
        server.Start(tcp, udp, http);
        ConfigurationFile.filePath = config = Path.GetTempFileName();
        File.WriteAllText(ConfigurationFile.filePath, "TCPAddress=127.0.0.1\nPorts=" + tcp + "\nChannel=1\nRoomLibrary=http://127.0.0.1:" + http +
            "/RoomLibrary.asmx\nUDPAddress=127.0.0.1\nRPCAddress=127.0.0.1\n");
    }

    static int FreePort()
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
            File.WriteAllText(config, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(ConfigurationFile.filePath), "Ports=\\d+", "Ports=9"));
            ConfigurationFile.filePath = config;
        }
        Scenes.Register();
        Application.LoadLevel("Start");
        return GameObject.Find("ClientManage").GetComponent<ClientManage>();
    }

    /// <summary>Frames as fast as they run, for the given seconds of game time.</summary>
    public static void Fast(float seconds)
    {
        for (int i = 0; i < seconds / Time.deltaTime; i++) Host.Step();
    }

    public static bool LoggedIn() { return MainInterfaceState.connectionState == MainInterfaceState.ConnectionState.Login; }

    /// <summary>Logged in, on the main interface, its opening fade done.</summary>
    public static MainInterface Main()
    {
        Start();
        if (!Run(10, () => Application.loadedLevelName == "LogoAnim")) throw new TimeoutException("no LogoAnim");
        Application.LoadLevel("MainInterface");
        Fast(1.1f);
        return GameObject.Find("MainInterface").GetComponent<MainInterface>();
    }

    public static string Message() { return Scenes.Find("MainInterface/iterfaceMesssage/messageLable").GetComponent<UILabel>().text; }

    public static UILabel Label(string path) { return Scenes.Find(path).GetComponent<UILabel>(); }

    /// <summary>Another client's request on its own connection, as ClientManage frames it; the first reply to it, or null after a second.</summary>
    public static Newtonsoft.Json.Linq.JObject Raw(int cmd, object request)
    {
        using (var client = new TcpClient("127.0.0.1", int.Parse(ConfigurationFile.GetConfig("Ports"))))
        {
            byte[] data = System.Text.Encoding.UTF8.GetBytes("0018" + cmd.ToString("0000") + Newtonsoft.Json.JsonConvert.SerializeObject(request) + "|");
            client.GetStream().Write(data, 0, data.Length);
            client.ReceiveTimeout = 1000;
            var reader = new StreamReader(client.GetStream());
            var reply = new System.Text.StringBuilder();
            int c;
            try { while ((c = reader.Read()) > 0 && c != '|') reply.Append((char)c); }
            catch (IOException) { return null; }
            return Newtonsoft.Json.Linq.JObject.Parse(reply.ToString().Substring(8));
        }
    }
}
