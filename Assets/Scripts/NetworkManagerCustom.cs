/*
 * Starts the networking for a scene from the settings in the UserProfile singleton. When
 * isServerCustom is set, a Windows player launched with "Server" in its command line becomes a
 * server; any other run becomes a client that connects at once or when ClientManage raises
 * EventOnStartClient. The client path then waits about three seconds before it readies the scene
 * and requests a player. Both paths destroy the "LoadLevelRoot" object once they have started.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
/// <summary>
/// 自定义网络管理器
/// </summary>
public class NetworkManagerCustom : NetworkManager
{
    private UserProfile userProfile;
    /// <summary>
    /// 是否服务器
    /// </summary>
    public bool isServerCustom;
    private ClientManage clientManage;

    /// <summary>
    /// Starts the client or server.
    /// </summary>
    void Start()
    {
        Application.targetFrameRate = 60;

        // Cached here because StartupServer and OnClickStartClient read the address and port from
        // it, so Start must run before either is called.
        userProfile = UserProfile.Instance();
        if (isServerCustom == true)
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer)//是windows
            {
                string commandLine = System.Environment.CommandLine;
                // String.Contains is a case-sensitive substring test, so any argument containing
                // "Server" selects server mode.
                if (commandLine.Contains("Server"))//有server指令
                {
                    StartupServer();
                    Destroy(GameObject.Find("LoadLevelRoot"));
                }
                else
                {
                    clientManage = GameObject.Find("ClientManage").GetComponent<ClientManage>();
                    // The handler is subscribed in both branches, so a client already flagged to
                    // start connects now and can still be started again by a later event.
                    if (clientManage.isStartClient)
                    {
                        clientManage.EventOnStartClient += OnClickStartClient;
                        OnClickStartClient();
                    }
                    else
                    {
                        clientManage.EventOnStartClient += OnClickStartClient;
                    }
                }
            }
            else
            {
                clientManage = GameObject.Find("ClientManage").GetComponent<ClientManage>();
                if (clientManage.isStartClient)
                {
                    clientManage.EventOnStartClient += OnClickStartClient;
                    OnClickStartClient();
                }
                else
                {
                    clientManage.EventOnStartClient += OnClickStartClient;
                }
            }
        }
    }


    void OnLevelWasLoaded(int level)
    {
       
    }
    /// <summary>
    /// Called when [disable].
    /// </summary>
    void OnDisable()
    {
        try {
            // The catch swallows any exception, for example when clientManage was never assigned
            // because Start took the server path or isServerCustom was false.
            clientManage.EventOnStartClient -= OnClickStartClient;
        }catch(System.Exception e)
        {

        }
    }
    /// <summary>
    /// Startups the server.
    /// </summary>
    public void StartupServer()
    {
        // RoomPost is used as the port number for both the server and the client.
        NetworkManager.singleton.networkAddress = userProfile.RoomIpAddress;
        NetworkManager.singleton.networkPort = userProfile.RoomPost;
        NetworkManager.singleton.StartServer();
    }

    /// <summary>
    /// 加入游戏
    /// </summary>
    public void OnClickStartClient()
    {
        NetworkManager.singleton.networkAddress = userProfile.RoomIpAddress;
        NetworkManager.singleton.networkPort = userProfile.RoomPost;
        NetworkManager.singleton.StartClient();

        // Each call adds ten more spawn transforms, placed at random positions shifted 1000 units
        // along negative x.
        for (var i = 0; i < 10; i++)
        {
            var go = new GameObject();
            go.transform.position = GlobalData.GetRandomPos() - new Vector3(1000, 0, 0);
            go.name = "startPositions-" + i;
            startPositions.Add(go.transform);
        }

        StartCoroutine(IEClientSceneReady());
    }

    /// <summary>
    /// Counts frame time instead of real time, so the three-second wait follows Time.timeScale.
    /// </summary>
    IEnumerator IEClientSceneReady()
    {
        float time = 0;
        while (time < 3)
        {
            time += Time.deltaTime;
            yield return 0;
        }
        // Skipped if the client is no longer active, but LoadLevelRoot is destroyed either way.
        if (NetworkClient.active)
        {
            if (!ClientScene.ready)
                ClientScene.Ready(NetworkManager.singleton.client.connection);
            // Both branches add player controller id 0; an existing local player list is cleared
            // first.
            if (ClientScene.localPlayers.Count == 0)
            {
                ClientScene.AddPlayer((short)0);
            }
            else
            {
                ClientScene.localPlayers.Clear();
                ClientScene.AddPlayer((short)0);
            }
        }
        Destroy(GameObject.Find("LoadLevelRoot"));
    }
}
