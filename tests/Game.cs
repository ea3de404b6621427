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

    public static void Boot()
    {
        Host.Reset();
        PlayerPrefs.path = Path.GetTempFileName();
        MainInterfaceState.connectionState = MainInterfaceState.ConnectionState.NoConnectionServer;
        if (server != null) return;
        int tcp = FreePort(), udp = FreePort(), http = FreePort();
        server = new DotServer.Server();
        server.Start(tcp, udp, http);
        ConfigurationFile.filePath = Path.GetTempFileName();
        File.WriteAllText(ConfigurationFile.filePath, "TCPAddress=127.0.0.1\nPorts=" + tcp + "\nChannel=1\nRoomLibrary=http://127.0.0.1:" + http +
            "/RoomLibrary.asmx\nUDPAddress=127.0.0.1\nUDPPort=" + udp + "\nRPCAddress=127.0.0.1\n");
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

    /// <summary>The first scene: ClientManage, as the game starts.</summary>
    public static ClientManage Start()
    {
        Host.RegisterScene("Start", () => new GameObject("ClientManage").AddComponent<ClientManage>());
        Application.LoadLevel("Start");
        return GameObject.Find("ClientManage").GetComponent<ClientManage>();
    }

    public static bool LoggedIn() { return MainInterfaceState.connectionState == MainInterfaceState.ConnectionState.Login; }
}
