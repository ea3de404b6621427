/*
 * Keeps one TCP connection to the game server for the menu side of the client. It turns UI
 * requests into framed text commands and turns server replies into profile updates and C# events.
 * Each send method builds a model object, serializes it to JSON with Newtonsoft.Json and passes it
 * to TcpSendMessage, which adds a '|' terminator. Replies arrive on a background read callback
 * that splits the stream on '|' and queues complete messages; Update dequeues one per frame, and
 * MessageProcess switches on its four-digit command to store data in UserProfile or BasicProfile
 * and raise the matching event. Update also starts registration or login after a connect, ends a
 * 50-second matchmaking wait, and sends a heartbeat or reconnect attempt every ten seconds.
 */
using System.Collections.Generic;
using DotServer;
using DotServer.Model;
using UnityEngine;
using System.Net.Sockets;
using System.Text;
using DotServer.Model.Receive;
using Newtonsoft.Json;
using NetServer.Model;
using System;
using System.Collections;

/// <summary>
/// The component survives scene loads and holds the connection, the read buffer and the message
/// queue. Other scripts call its public send methods and subscribe to its events. Reply events are
/// raised from MessageProcess, which Update calls, so handlers run on Unity's main thread.
/// </summary>
public class ClientManage : MonoBehaviour {

    /// <summary>
    /// The delegate types below fix the argument each reply event carries; most pass the
    /// deserialized reply object so the subscriber reads its fields directly.
    /// </summary>
    public delegate void SetUserInfo();
    public delegate void SetSocialListInfo(UserSocialListCallBack socialList);
    public delegate void SetOtherUserInfo(UserInfoCallBack userInfo);
    public delegate void SetUserMatchInfo(UserMatchCallBack userMatch);
    public delegate void OpenMessage(string mess);
    public delegate void SetTopList(TopListCallBack toplist);
    public delegate void OnStartClient();
    public delegate void OnStartTeamClient();
    public delegate void SetRoomResult(RoomResultCallBack roomResult);
    public delegate void PerfectResurrection(string result);
    public delegate void UpdateGroupList(UserSocialListCallBack userSocial);
    public delegate void OpenCreateTeamWindow();
    public delegate void OpenTeamRequest(TeamRequestCallBack teamRequestCallBack);
    public delegate void SetTeamBcrequest(TeamBcrequest teamBcrequest);
    public delegate void SetTeamBcinvitet(string otherNick);
    public delegate void SetTeamBcnick(TeamBcnick teamBcnick);
    public delegate void SetWaitingPlayGame();
    public delegate void QuitTeam(string id);
    public delegate void SetShopBuyCallBack(ShopBuyCallBack shopBuy);
    public delegate void SetAccountInfo();
    public delegate void PropsBackSet(BagListCallBack bagList);
    public delegate void BuySuccess(int dimond);
    public delegate void UpdateTheBasicData();

    /// <summary>
    /// Events are raised by MessageProcess when the matching reply succeeds. Several are invoked
    /// without a null check, for example EventOpenMessage, EventSetTopList, EventSetRoomResult and
    /// EventSetUserInfo, so a handler has to be attached before the corresponding request is sent.
    /// </summary>
    public event SetUserInfo EventSetUserInfo;
    public event SetSocialListInfo EventSetSocialListInfo;
    public event SetOtherUserInfo EventSetOtherUserInfo;
    public event SetUserMatchInfo EventSetUserMatchInfo;
    public event OpenMessage EventOpenMessage;
    public event SetTopList EventSetTopList;
    public event OnStartClient EventOnStartClient;
    public event OnStartTeamClient EventOnStartTeamClient;
    public event SetRoomResult EventSetRoomResult;
    public event PerfectResurrection EventPerfectResurrection;
    public event UpdateGroupList EventUpdateGroupList;
    public event OpenCreateTeamWindow EventOpenCreateTeamWindow;
    public event OpenTeamRequest EventOpenTeamRequest;
    public event SetTeamBcrequest EventSetTeamBcrequest;
    public event SetTeamBcinvitet EventSetTeamBcinvitet;
    public event SetTeamBcnick EventSetTeamBcnick;
    public event SetWaitingPlayGame EventSetWaitingPlayGame;
    public event QuitTeam EventQuitTeam;
    public event SetShopBuyCallBack EventSetShopBuyCallBack;
    public event SetAccountInfo EventSetAccountInfo;
    public event PropsBackSet EventPropsBackSet;
    public event BuySuccess EventBuySuccess;
    public event UpdateTheBasicData EventUpdateTheBasicData;

    public int roomLastTime;

	private string nick;
    public bool isLoadLevel;
    public string loadLevelName;

    /// <summary>
    /// Default target only; Start replaces it with the TCPAddress entry read from
    /// ConfigurationFile.
    /// </summary>
    private string ipaddress = "192.168.0.157";

    //定义一个tcp客户端
    private UserProfile userProfile;
    /// <summary>
    /// ConnectServer and ReconnectTheServer replace this client with a new TcpClient; every public
    /// send method checks its Connected flag before writing.
    /// </summary>
    public TcpClient normalTcpClient;

    /// <summary>
    /// Set by NormalConnectCallback after a successful connect; TcpSendMessage writes nothing while
    /// it is null.
    /// </summary>
    private NetworkStream normalStream;

    /// <summary>
    /// Flag shared between threads: the connect callback sets it and Update clears it once it has
    /// started registration or login, so that step runs once per successful connect.
    /// </summary>
    private bool isConnectLock;

    /// <summary>
    /// One BeginRead fills at most 8192 bytes; a message longer than that, or one split across
    /// reads, is rebuilt through normalOverflow.
    /// </summary>
    private byte[] normalReadBuffer = new byte[8192];
    private int tcpPort = 8001;

    /// <summary>
    /// Holds complete messages with their '|' terminator removed. The read callback thread fills it
    /// and Update drains it; both sides lock on the queue itself.
    /// </summary>
    private Queue<string> normalMessage = new Queue<string>();
    /// <summary>
    /// Text after the last '|' of the previous read, put in front of the next read so a partial
    /// message gets completed.
    /// </summary>
    private string normalOverflow = string.Empty;
    private string broadcastMessage = string.Empty;
    private string broadcastOverflow = string.Empty;

    /// <summary>
    /// True while the client waits to be placed in a room; Update counts waitTime and gives up
    /// after 50 seconds. SelectRoom and a successful team join reply set it, and a successful room
    /// join reply clears it.
    /// </summary>
    public bool waitGamePlay;
    private float waitTime;
    private BasicProfile basicProfile;


    /// <summary>
    /// 确定能够获取大奖
    /// </summary>
    public bool canGetGrand;
    // Use this for initialization
	void Start () {
        // With this subscription in place, the successful room join reply, which raises
        // EventOnStartClient without a null check, sets isStartClient; OnDisable removes the
        // subscription again.
        this.EventOnStartClient += StartClient;

        // Keeps the connection and its queue alive across the Application.LoadLevel calls made by
        // the reply handlers.
        DontDestroyOnLoad(gameObject);
        userProfile = UserProfile.Instance();
        basicProfile = BasicProfile.Instance();

            ipaddress = ConfigurationFile.GetConfig("TCPAddress");
            // The configured address and port override the field defaults; int.Parse throws if the
            // Ports entry is not a valid integer, and the connect below is then never started.
            tcpPort = int.Parse(ConfigurationFile.GetConfig("Ports"));
			normalTcpClient = new TcpClient();
			// NoDelay turns off Nagle buffering, so small command frames are sent at once instead
			// of being held back.
			normalTcpClient.NoDelay = true;
			// The connect is asynchronous: Start returns at once and NormalConnectCallback reports
			// the result on a worker thread.
			normalTcpClient.BeginConnect(ipaddress, tcpPort, new AsyncCallback(NormalConnectCallback), normalTcpClient);

    }

    private void OnDisable() {
        if(this.EventOnStartClient != null) {
            this.EventOnStartClient -= StartClient;
        }
    }
    // Update is called once per frame
	void Update () {
        // MessageProcess takes only one message per call, so a burst of five replies is handled
        // over five frames.
        if (normalMessage.Count > 0)
        {
            MessageProcess(normalMessage);
        }

        // Starts a new read only when none is pending on the current stream.
        ReadData();

		// Runs once after each successful connect. On Android both registration states take the
		// same path: wait until Sdk.initInfo is true, then pass this object's name to
		// Sdk.QuickRegister. On other platforms an unregistered device sends a fast-register
		// request and a registered one logs in directly.
		if (isConnectLock) {
            if (Application.platform == RuntimePlatform.Android) {
                if (!userProfile.AlreadyRegistered)
                {
                    if (Sdk.initInfo) {
                        isConnectLock = false;
                        Sdk.QuickRegister(transform.name);
                    }

                } else {
                    if (Sdk.initInfo) {
                        isConnectLock = false;
                        Sdk.QuickRegister(transform.name);
                    }
                }
            } else {
                if (!userProfile.AlreadyRegistered)
                {
                    isConnectLock = false;
                    QuickRegister();
                }
                else
                {
                    isConnectLock = false;
                    OnUserLogin();
                }
            }
            
		}

        // Example: after SelectRoom sets waitGamePlay, if no room join reply clears it within 50
        // seconds of frame time, SendStopWait is sent and MainInterface is loaded. waitTime goes
        // back to zero whenever the flag is off.
        if (waitGamePlay)
        {
            waitTime += Time.deltaTime;
            if(waitTime > 50) {
                SendStopWait();
                waitGamePlay = false;
                Application.LoadLevel("MainInterface");
            }
        } else {
            waitTime = 0;
        }


		// The heartbeat timer never resets. (int)heartbeatTime % 10 == 0 holds for a whole second
		// every ten seconds, for example from 10.0 to 10.99 and from 20.0 to 20.99. heartbeatLock
		// makes each such window trigger once and is cleared on the first frame outside it.
		// Starting the timer at 1 puts the first window at 10 seconds rather than at launch.
		heartbeatTime += Time.deltaTime;
        if ((int)heartbeatTime%10 == 0) {
            if(!heartbeatLock) {
                // When the socket has dropped, this window is used for a new connect attempt on
                // the current client instead of a heartbeat.
                if(!normalTcpClient.Connected) {
                    heartbeatLock = true;
                    normalTcpClient.BeginConnect(ipaddress, tcpPort, new AsyncCallback(NormalConnectCallback), normalTcpClient);
                    return;
                }

                // The keep-alive is a CMD_USER_LEAP frame with a fixed text body.
                ProtocalPacket send = new ProtocalPacket(0x12, CmdType.CMD_USER_LEAP, "CMD1000");
                TcpSendMessage(send, normalStream);
                heartbeatLock = true;
            }

        }
        else
        {
            heartbeatLock = false;
        }

    }
    bool heartbeatLock;
    float heartbeatTime = 1;
    private bool listLock;
    /// <summary>
    /// Runs on a worker thread, so it only sets fields (normalStream, isConnectLock, the connection
    /// state) that Update later acts on. EndConnect finishes the asynchronous connect. Any
    /// exception from it or from GetStream is caught and dropped, which leaves isConnectLock false,
    /// so no login is attempted.
    /// </summary>
    private void NormalConnectCallback(IAsyncResult ar) {
        TcpClient client = (TcpClient)ar.AsyncState;
        try
        {
            if (client.Connected)
            {
                client.EndConnect(ar);
                normalStream = normalTcpClient.GetStream();
                isConnectLock = true;
                // connectionState becomes ConnectionServer here, NoConnectionServer on failure,
                // and Login once the login reply succeeds.
                MainInterfaceState.connectionState = MainInterfaceState.ConnectionState.ConnectionServer;
                Debug.Log("服务器已经连接");
            }
            else
            {
                Debug.Log("服务器连接失败");
                MainInterfaceState.connectionState = MainInterfaceState.ConnectionState.NoConnectionServer;
            }
        }
        catch (System.Exception) {
        }
    }

    /// <summary>
    /// Coroutine that waits five seconds of frame time, then replaces the client, closes the old
    /// stream and starts a new asynchronous connect. ReconnectTheServer stops it by name before
    /// doing the same work immediately.
    /// </summary>
    IEnumerator ConnectServer() {
        float time = 0;
        while (time < 5f)
        {
            time += Time.deltaTime;
            yield return 0;
        }
        Debug.Log("重新连接服务器....");
        normalTcpClient.Close();
        normalTcpClient = new TcpClient();
        if (normalStream != null) normalStream.Close();
        normalTcpClient.BeginConnect(ipaddress, tcpPort, new AsyncCallback(NormalConnectCallback), normalTcpClient);
    }

    public bool isStartClient;
    /// <summary>
    /// Handler for EventOnStartClient; it only sets the flag, which other scripts read through the
    /// public field.
    /// </summary>
    private void StartClient() {
        isStartClient = true;
    }
    /// <summary>
    /// 按协议发送TCP
    /// </summary>
    /// <param name="protocalPacket"></param>
    /// <param name="stream"></param>
    public void TcpSendMessage(ProtocalPacket protocalPacket, NetworkStream stream) {
        string str = "0"; //消息开始符
        str += protocalPacket.getMode();
        str += protocalPacket.getMsgType();
        str += protocalPacket.getCmd().ToString("0000");
        str += protocalPacket.getContent();
        str += "|"; //消息结束符
        if (stream != null) {
            // NetworkStream.Write is synchronous, so the calling thread, usually Unity's main
            // thread, waits until the bytes have been handed to the socket.
            stream.Write(Encoding.UTF8.GetBytes(str), 0, Encoding.UTF8.GetBytes(str).Length);
            Debug.Log("sendMessage:" + protocalPacket.getCmd().ToString("0000"));
        }
            
    }

    /// <summary>
    /// Records the stream a read is pending on. ReadData compares it with normalStream, so the same
    /// stream is never read twice at once, while a new stream created by a reconnect can start a
    /// read immediately.
    /// </summary>
    NetworkStream readingStream; //上一次读取未完成时不再读取
    public void ReadData() {
        if (normalTcpClient.Connected && normalStream != null && readingStream != normalStream) {
            readingStream = normalStream;
            normalStream.BeginRead(normalReadBuffer, 0, normalReadBuffer.Length, new AsyncCallback(NormalReadCallback), normalStream);
        }
    }

    /// <summary>
    /// Runs on a worker thread. Example: with overflow "abc" and a read of "def|gh|ij", the joined
    /// text "abcdef|gh|ij" splits into "abcdef", "gh" and "ij"; the first two are queued and "ij"
    /// becomes the new overflow. A read ending in '|' leaves an empty last element, so the overflow
    /// becomes empty.
    /// </summary>
    private void NormalReadCallback(System.IAsyncResult ar) {
        var stream = (NetworkStream)ar.AsyncState;
        // EndRead returns 0 once the remote side has closed; if there is also no overflow the text
        // is empty, and only the pending-read marker is cleared.
        int readLength = stream.EndRead(ar);
        string readBuffStr = Encoding.UTF8.GetString(normalReadBuffer, 0, readLength);
        if (!string.IsNullOrEmpty(normalOverflow))
        {
            readBuffStr = normalOverflow + readBuffStr;
        }
        normalOverflow = string.Empty;

        if (string.IsNullOrEmpty(readBuffStr)) {
            readingStream = null;
            return;
        }

        string[] messArr = readBuffStr.Split('|');
        normalOverflow = messArr[messArr.Length - 1];
        for (int i = 0; i < messArr.Length-1; i++) {
            // The lock is needed because Update dequeues from the same queue on the main thread.
            lock (normalMessage) normalMessage.Enqueue(messArr[i]); //读取回调在另一线程
            // Logs at most the first eight characters, which include the four command digits.
            Debug.Log("readBuffStr" + messArr[i].Substring(0, Math.Min(8, messArr[i].Length)));
        }
        // Clearing the marker lets the next Update start another BeginRead; no data is read until
        // then.
        readingStream = null;
        
    }

    /// <summary>
    /// Handles exactly one queued message. The first four characters are ignored, characters 4 to 7
    /// hold the command as four digits, and the JSON content starts at position 8. For example, a
    /// message whose characters 4 to 7 are "1104" followed by "{...}" goes to the 1104 case. Most
    /// cases act only when the reply's result field is "0". A message shorter than eight
    /// characters, or one with non-numeric command digits, makes Substring or int.Parse throw.
    /// </summary>
    private void MessageProcess(Queue<string> readBuffQueue) {
        if (readBuffQueue.Count == 0) {
            return;
        }

        string readBuffStr;
        // Takes the same lock as NormalReadCallback.
        lock (readBuffQueue) readBuffStr = readBuffQueue.Dequeue();
        if (string.IsNullOrEmpty(readBuffStr)) {
            return;
        }

        //消息内容解析
        int cmd = int.Parse(readBuffStr.Substring(4, 4));

        string content = readBuffStr.Substring(8);
        switch (cmd) {
            case CmdType.CMD_SYSTEM_CHEAT:
                //服务器正在维护
                Application.Quit();
                break;
            case CmdType.CMD_ROOM_USEPROPS:
                //使用道具
                UsePropsCallBack usePropsCall = JsonConvert.DeserializeObject<UsePropsCallBack>(content);
                // Replaces the stored prop count with the server's value rather than counting down
                // locally.
                if (usePropsCall.result == "0") {
                    userProfile.PropCount = usePropsCall.count;
                    userProfile.SaveAllData();
                }
                break;
            // Reply to SendSuccess, which sends under the same command number 6203; the diamond
            // value goes to EventBuySuccess subscribers.
            case 6203:
                //用IOS支付成功的返回
                IOSBuySuccessCallBack iosBuySuccess = JsonConvert.DeserializeObject<IOSBuySuccessCallBack>(content);
                if (iosBuySuccess.result == "0") {
                    if (EventBuySuccess != null) EventBuySuccess(iosBuySuccess.diamond);

                }
                break;
            // The four list cases that follow (diamond prices, skills, shop and bag) answer the
            // requests sent after login. Each stores its list in BasicProfile and raises
            // EventUpdateTheBasicData, so that event fires once for each list that arrives.
            case CmdType.CMD_SYSTEM_DIAMONDPRICE:
                //还原钻石
                DimondListCallBack dimondListCall = JsonConvert.DeserializeObject<DimondListCallBack>(content);
                if(dimondListCall.result == "0") {
                    basicProfile.SetDimondData(dimondListCall.list);
                    if (EventUpdateTheBasicData != null) EventUpdateTheBasicData();
                }
                break;
            case CmdType.CMD_SYSTEM_SKILL:
                //还原技能
                SkillListCallBack skillListCall = JsonConvert.DeserializeObject<SkillListCallBack>(content);
                if (skillListCall.result == "0") {
                    basicProfile.SetSkillData(skillListCall.list);
                    if (EventUpdateTheBasicData != null) EventUpdateTheBasicData();
                }
                break;
            case CmdType.CMD_SHOP_LIST:
                //设置商店
                ShopListCallBack shopListCall = JsonConvert.DeserializeObject<ShopListCallBack>(content);
                if (shopListCall.result == "0") {
                    basicProfile.SetShopData(shopListCall.list);
                    if (EventUpdateTheBasicData != null) EventUpdateTheBasicData();
                }
                break;
            case CmdType.CMD_BAG_LIST:
                //设置背包
                BagListCallBack bagListCall = JsonConvert.DeserializeObject<BagListCallBack>(content);
                if (bagListCall.result == "0") {
                    basicProfile.SetBagData(bagListCall.list);
                    if (EventUpdateTheBasicData != null) EventUpdateTheBasicData();
                }
                break;
            case CmdType.CMD_ROOM_RISEN:
                //完美复活
                GeneralCallBack perfectCall = JsonConvert.DeserializeObject<GeneralCallBack>(content);
                // Only results "0" and "1" are handled; any other result is ignored without a
                // message.
                if (perfectCall.result == "0") {
                    if (EventPerfectResurrection != null) EventPerfectResurrection(perfectCall.result);
                } else if(perfectCall.result == "1") {
                    EventOpenMessage("星钻不足");
                }
                break;
            // Reply to SendShopBuy, which uses the same command number 6202.
            case 6202:
                //购买商品回调
                ShopBuyCallBack shopBuyCallBack = JsonConvert.DeserializeObject<ShopBuyCallBack>(content);
                if(shopBuyCallBack.result == "0") {
                    if(EventSetShopBuyCallBack != null) {
                        EventSetShopBuyCallBack(shopBuyCallBack);
                    }
                } else if(shopBuyCallBack.result == "1") {
                    EventOpenMessage("星钻不足");
                }
                break;
            case CmdType.CMD_ROOM_RESULTREADY:
                //当匹配到结果的时候，调用此方法
                GeneralCallBack leaveRoomCall = JsonConvert.DeserializeObject<GeneralCallBack>(content);
                // Success marks that the grand prize can be claimed; the flag is cleared again
                // when the next room join reply arrives.
                if (leaveRoomCall.result == "0")
                {
                    canGetGrand = true;
                }
                break;
            // All the team-leave cases raise EventQuitTeam. This broadcast passes the id of the
            // member who left, while the dismiss and own-leave replies that follow pass the local
            // UserID.
            case CmdType.CMD_TEAM_BCOUT:
                //退出队伍广播
                OutTeamCallBack outTeamBc = JsonConvert.DeserializeObject<OutTeamCallBack>(content);
                if (outTeamBc.result == "0")
                {
                    if (EventQuitTeam != null) EventQuitTeam(outTeamBc.id.ToString());
                }
                break;
            case CmdType.CMD_TEAM_BCDISMISS:
                //队长退队广播
                OutTeamCallBack captainQuitTeam = JsonConvert.DeserializeObject<OutTeamCallBack>(content);
                if (captainQuitTeam.result == "0")
                {
                    if (EventQuitTeam != null) EventQuitTeam(userProfile.UserID);
                }
                break;
            case CmdType.CMD_TEAM_OUT:
                //普通队员自动退队
                GeneralCallBack outRoomCall = JsonConvert.DeserializeObject<GeneralCallBack>(content);
                if (outRoomCall.result == "0")
                {
                    if (EventQuitTeam != null) EventQuitTeam(userProfile.UserID);
                }
                break;
            case CmdType.CMD_TEAM_DISMISS:
                //队长离开队伍
                GeneralCallBack captainOut = JsonConvert.DeserializeObject<GeneralCallBack>(content);
                if (captainOut.result == "0")
                {
                    if (EventQuitTeam != null) EventQuitTeam(userProfile.UserID);
                }
                break;
            case CmdType.CMD_ROOM_TEAMJOIN:
                //玩游戏
                GeneralCallBack playTeamGameCall = JsonConvert.DeserializeObject<GeneralCallBack>(content);
                // Reply to PlayTeamGame: unlike SelectRoom it always loads MainGame2D, and it
                // starts the 50-second wait timer only after the server has accepted.
                if (playTeamGameCall.result == "0")
                {
                    PlayerPrefs.SetString("loadLableText", "正在匹配游戏");
                    PlayerPrefs.SetString("loadedLevelName", "MainGame2D");
                    Application.LoadLevel("MainGame2D");
                    waitGamePlay = true;
                }
                break;
            case CmdType.CMD_TEAM_BCNICK:
                //队长昵称修改广播
                TeamBcnick teamBcnick = JsonConvert.DeserializeObject<TeamBcnick>(content);
                if (teamBcnick.result == "0")
                {
                    if (EventSetTeamBcnick != null) EventSetTeamBcnick(teamBcnick);
                }
                break;
            case CmdType.CMD_TEAM_BCINVITE:
                //队伍邀请广播
                TeamBcinvite teamBcinvite = JsonConvert.DeserializeObject<TeamBcinvite>(content);
                if (teamBcinvite.result == "0")
                {
                    // The team id is stored before the event is raised so that a later
                    // AnswerTeamInvite sends this team.
                    userProfile.TeamId = teamBcinvite.team;
                    userProfile.SaveAllData();
                    if (EventSetTeamBcinvitet != null) EventSetTeamBcinvitet(teamBcinvite.nick);
                }
                break;
            case CmdType.CMD_TEAM_BCREQUEST:
                //队伍答复广播
                TeamBcrequest teamBcrequest = JsonConvert.DeserializeObject<TeamBcrequest>(content);
                // This case checks the request flag instead of a result code.
                if (teamBcrequest.request)
                {
                    if (EventSetTeamBcrequest != null) EventSetTeamBcrequest(teamBcrequest);
                }
                break;
            case CmdType.CMD_TEAM_REQUEST:
                //答复队伍邀请
                TeamRequestCallBack resultTeamRequest = JsonConvert.DeserializeObject<TeamRequestCallBack>(content);
                if (resultTeamRequest.result == "0")
                {
                    // Accepting an invite makes the local player a member, not the captain.
                    userProfile.IsCaptain = false;
                    userProfile.SaveAllData();
                    if (EventOpenTeamRequest != null) EventOpenTeamRequest(resultTeamRequest);
                }
                break;
            case CmdType.CMD_SOCIAL_CANTEAM:
                //邀请玩家列表
                UserSocialListCallBack userSocial = JsonConvert.DeserializeObject<UserSocialListCallBack>(content);
                if (userSocial.result == "0")
                {
                    if (EventUpdateGroupList != null) EventUpdateGroupList(userSocial);
                }
                break;
            case CmdType.CMD_TEAM_CREATE:
                //创建队伍
                CreateTeamCallBack createTeamCall = JsonConvert.DeserializeObject<CreateTeamCallBack>(content);
                if (createTeamCall.result == "0")
                {
                    // Stores the new team id, which SendQuitTeam and AnswerTeamInvite later send
                    // back.
                    userProfile.TeamId = createTeamCall.team;
                    userProfile.SaveAllData();
                    if (EventOpenCreateTeamWindow != null) EventOpenCreateTeamWindow();
                }
                break;
            case CmdType.CMD_ROOM_USEDIAMOND:
                //使用钻石的时候调用的接口
                GeneralCallBack useDiamondCall = JsonConvert.DeserializeObject<GeneralCallBack>(content);
                break;
            case CmdType.CMD_TOP_LIST:
                //top榜
                TopListCallBack topListCallBack = JsonConvert.DeserializeObject<TopListCallBack>(content);
                if (topListCallBack.result == "0")
                {
                    EventSetTopList(topListCallBack);
                }
                break;
            case CmdType.CMD_SOCIAL_CARE_ADD:
                //添加关注
                GeneralCallBack addAttentionIDCall = JsonConvert.DeserializeObject<GeneralCallBack>(content);
                if (addAttentionIDCall.result == "0")
                {
                    EventOpenMessage("添加关注成功");
                }
                else
                {
                    EventOpenMessage(addAttentionIDCall.msg);
                }
                break;
            case CmdType.CMD_SOCIAL_CARE_ADDBYNAME:
                //添加关注
                GeneralCallBack addAttentionAccountCall = JsonConvert.DeserializeObject<GeneralCallBack>(content);
                if (addAttentionAccountCall.result == "0")
                {
                    EventOpenMessage("添加关注成功");
                    // A successful add by name reloads the social list from the start (type 1,
                    // skip 0); the reply goes through EventSetSocialListInfo.
                    GetUserSocialList(1, 0);
                }
                else
                {
                    EventOpenMessage(addAttentionAccountCall.msg);
                }
                break;
            case CmdType.CMD_ROOM_RESULT:
                //请求套策结果
                RoomResultCallBack roomResultCall = JsonConvert.DeserializeObject<RoomResultCallBack>(content);
                Debug.Log(content);
                if (roomResultCall.result == "0")
                {
                    EventSetRoomResult(roomResultCall);
                }
                else
                {
                    // On failure the player goes back through the LoadLevel scene, with
                    // MainInterface stored under loadedLevelName.
                    PlayerPrefs.SetString("loadedLevelName", "MainInterface");
                    Application.LoadLevel("LoadLevel");
                }
                break;
            case CmdType.CMD_ROLE_RACE:
                //请求他人战绩
                UserMatchCallBack userMatchCall = JsonConvert.DeserializeObject<UserMatchCallBack>(content);
                if (userMatchCall.result == "0") {
                    EventSetUserMatchInfo(userMatchCall);
                } else {
                    EventOpenMessage("战报数据有错，需要修改，暂时没有处理");
                }
                break;
            case CmdType.CMD_ROLE_INFO:
                UserInfoCallBack userInfoCall = JsonConvert.DeserializeObject<UserInfoCallBack>(content);
                if (userInfoCall.result == "0") {
                    // The same reply serves the local profile and other players. While the
                    // interface state is Interface it overwrites the stored profile fields and
                    // raises EventSetUserInfo; otherwise the data goes to EventSetOtherUserInfo
                    // and is not stored.
                    if(MainInterfaceState.interfaceState == MainInterfaceState.InterfaceState.Interface) {
                        userProfile.Exp = userInfoCall.exp;
                        userProfile.GamePlayTotal = userInfoCall.gameTimes;
                        userProfile.GrandChampion = userInfoCall.firstTimes;
                        userProfile.TotalDevour = userInfoCall.eatTimes;
                        userProfile.MaxDevour = userInfoCall.maxEat;
                        userProfile.MaxSize = userInfoCall.maxSize;
                        userProfile.Diamond = userInfoCall.diamond;
                        userProfile.Nickname = userInfoCall.nick;
                        userProfile.Grade = userInfoCall.lv;
                        userProfile.SaveAllData();

                        EventSetUserInfo();
                    }
                    else {
                        EventSetOtherUserInfo(userInfoCall);
                    }
                } else {
                    EventOpenMessage("读取用户信息错误");
                }
                break;
            case CmdType.CMD_SOCIAL_LIST:
                UserSocialListCallBack userList = JsonConvert.DeserializeObject<UserSocialListCallBack>(content);
                if (userList.result == "0") {
                    EventSetSocialListInfo(userList);
                }
                break;
            case CmdType.CMD_ROLE_EDIT:
                UserEditCallBack userEditCall = JsonConvert.DeserializeObject<UserEditCallBack>(content);
                if (userEditCall.result == "0") {
                    userProfile.Password = userEditCall.pass;
                    userProfile.Age = userEditCall.age;
                    // sex 1 maps to true and any other value to false; the bind case uses the same
                    // mapping.
                    userProfile.Gender = userEditCall.sex == 1 ? true : false;
                    userProfile.Sign = userEditCall.sign;
                    userProfile.SaveAllData();

                    EventSetAccountInfo();
                }
                break;
            case CmdType.CMD_USER_LOGIN:
                //登录返回
                UserLoginCallBack userLoginCall = JsonConvert.DeserializeObject<UserLoginCallBack>(content);
                if (userLoginCall.result == "0") {
                    //处理账号登录成功，可以直接保存账号密码
                    userProfile.UserID = userLoginCall.id.ToString();
                    userProfile.Session = userLoginCall.session.ToString();
                    MainInterfaceState.connectionState = MainInterfaceState.ConnectionState.Login;
                    userProfile.SaveAllData();
                    UpdateNiceName();
                    GetShopList();
                    GetShillList();
                    GetDimondList();
                    GetBagList();
                }
                break;
            case CmdType.CMD_USER_BIND:
                UserBindCallBack userBindCall = JsonConvert.DeserializeObject<UserBindCallBack>(content);

                if (userBindCall.result == "0") {
                    userProfile.IsBind = true;
                    userProfile.Account = userBindCall.name;
                    userProfile.Password = userBindCall.pass;
                    userProfile.Mailbox = userBindCall.mail;
                    userProfile.Age = userBindCall.age;
                    userProfile.Gender = userBindCall.sex == 1 ? true : false;
                    userProfile.AccountList = userBindCall.name;
                    userProfile.IsSave = true;
                    userProfile.SaveAllData();
                } else {
                    // On failure the same content is read again as a GeneralCallBack to get its
                    // msg text.
                    GeneralCallBack accountBind = JsonConvert.DeserializeObject<GeneralCallBack>(content);
                    if (EventOpenMessage != null) EventOpenMessage(accountBind.msg);
                }
                break;
            case CmdType.CMD_USER_FAST:
                NetServer.Model.ReturnFastRegister bindRegisterCallBack = JsonConvert.DeserializeObject<NetServer.Model.ReturnFastRegister>(content);
                // Reply to QuickRegister. Success marks the device as registered, stores the id,
                // session and account, and logs in at once, so the login reply case follows.
                if(bindRegisterCallBack.result == "0") {
                    userProfile.AlreadyRegistered = true;
                    userProfile.UserID = bindRegisterCallBack.id;
                    userProfile.Session = bindRegisterCallBack.session;
                    userProfile.Account = bindRegisterCallBack.account;
                    userProfile.AccountList = bindRegisterCallBack.account;
                    userProfile.SaveAllData();

                    OnUserLogin();
                }
                break;
            // Reply to QuickRegisterUC, which sends under the same command number 1104. It differs
            // from the fast-register case only in also setting IsBind before logging in.
            case 1104:
                NetServer.Model.ReturnFastRegister sdkBindCall = JsonConvert.DeserializeObject<NetServer.Model.ReturnFastRegister>(content);
                if(sdkBindCall.result == "0") {
                    userProfile.AlreadyRegistered = true;
                    userProfile.UserID = sdkBindCall.id;
                    userProfile.Session = sdkBindCall.session;
                    userProfile.Account = sdkBindCall.account;
                    userProfile.AccountList = sdkBindCall.account;
                    userProfile.IsBind = true;
                    userProfile.SaveAllData();
                    OnUserLogin();
                }
                break;
            case CmdType.CMD_ROOM_JOIN:
                //选择房间返回
                RoomJoinReturn roomJoinCall = JsonConvert.DeserializeObject<RoomJoinReturn>(content);
                // canGetGrand is cleared before the result is checked, so every join reply resets
                // it, whether it succeeds or fails.
                canGetGrand = false;
                if (roomJoinCall.result == "0") {
                    // An exception while copying the room fields is swallowed, and the profile is
                    // saved with whatever was assigned before the exception.
                    try
                    {
                        userProfile.RoomIpAddress = roomJoinCall.ip;
                        userProfile.RoomPost = roomJoinCall.port;
                        userProfile.RID = roomJoinCall.RID.ToString();
                        userProfile.TeamId = roomJoinCall.team;
                        userProfile.IsTeam = roomJoinCall.isTeam;
                    }
                    catch (Exception) { }
                    userProfile.SaveAllData();
                    // Stops the 50-second timer, then raises EventOnStartClient, which sets
                    // isStartClient through the handler subscribed in Start.
                    waitGamePlay = false;
                    EventOnStartClient();
                    UpdateNiceName();
                }
                else {
                    // Failure stores an error flag, text and title in the profile, saves it and
                    // loads MainInterface.
                    userProfile.IsError = true;
                    userProfile.ErrorDate = "服务器正在神游中，无法连接";
                    userProfile.ErrorTitle = "加入服务器错误";
                    userProfile.SaveAllData();
                    Application.LoadLevel("MainInterface");
                    Debug.Log("加入房间失败");
                }
                break;
            default:
                break;
        }
        
    }

    void OnApplicationQuit() {
        // Closes the stream and the client only while still connected; on Android the SDK exit
        // call runs either way.
        if (normalTcpClient != null && normalTcpClient.Connected) {
            normalStream.Close();
            normalTcpClient.Close();
        }
        if (Application.platform == RuntimePlatform.Android) {
            Sdk.Exit();
        }
    }

    public void QuickRegister() {
        // Every public request method starts this way: when the socket is down it calls
        // ReconnectTheServer and returns, so the request is neither sent nor queued and has to be
        // made again after reconnecting.
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        // Fast registration is skipped once a UserID is stored. The stored Session value is sent
        // as driveId, and osType is fixed at 1.
        if(userProfile.UserID != string.Empty && userProfile.UserID != null) {
            //已经注册
            return;
        }
        FastRegister fastRegister = new FastRegister();
        fastRegister.channel = ConfigurationFile.GetConfig("Channel");
        fastRegister.driveId = userProfile.Session;
        fastRegister.driveName = SystemInfo.deviceName;
        fastRegister.operatorId = "Wei";
        fastRegister.osType = 1;

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_USER_FAST, Newtonsoft.Json.JsonConvert.SerializeObject(fastRegister));
        TcpSendMessage(protocalPacket, normalStream);
    }

    public void QuickRegisterUC(string name) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }
        // Same request as QuickRegister with an extra name field, sent under command 1104, whose
        // reply also sets IsBind. Unlike QuickRegister it does not skip when a UserID already
        // exists.
        FastRegisterSdk fastRegister = new FastRegisterSdk();
        fastRegister.channel = ConfigurationFile.GetConfig("Channel");
        fastRegister.driveId = userProfile.Session;
        fastRegister.driveName = SystemInfo.deviceName;
        fastRegister.operatorId = "Wei";
        fastRegister.osType = 1;
        fastRegister.name = name;
        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, 1104, Newtonsoft.Json.JsonConvert.SerializeObject(fastRegister));
        TcpSendMessage(protocalPacket, normalStream);
    }



	public void GetUserInfo(long otherId) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        // Returns early when UserID is empty. Otherwise long.Parse and the Guid constructor need a
        // numeric UserID and a GUID-formatted Session and throw if either is malformed; the same
        // holds for every sender below that builds an id and session. The reply lands in the
        // CMD_ROLE_INFO case.
        if (userProfile.UserID == string.Empty) {
            return;
        }

		UserInfo userInfoCall = new UserInfo();
		userInfoCall.id = long.Parse(userProfile.UserID);
		userInfoCall.session = new System.Guid(userProfile.Session);
		userInfoCall.user = otherId;
        Debug.Log(otherId);
        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_ROLE_INFO, Newtonsoft.Json.JsonConvert.SerializeObject(userInfoCall));
        TcpSendMessage(protocalPacket, normalStream);
	}

    /// <summary>
    /// Sends a single-player room request and loads a scene without waiting for the reply:
    /// MainGame2D if IsNewbie is already true, NewbieGuide on the first call. IsNewbie is then set
    /// to true so later calls go straight to the game. waitGamePlay starts the 50-second timeout
    /// that the join reply cancels.
    /// </summary>
    public void SelectRoom() {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        RoomJoin roomSelect = new RoomJoin();
        roomSelect.id = long.Parse(userProfile.UserID);             /* 玩家ID  */
        roomSelect.session = new System.Guid(userProfile.Session);         /* Session */
        roomSelect.type = 1;                /* 1：单人-默认传 		2：多人组队 */

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_ROOM_JOIN, Newtonsoft.Json.JsonConvert.SerializeObject(roomSelect));
        TcpSendMessage(protocalPacket, normalStream);
        PlayerPrefs.SetString("loadLableText", "正在匹配游戏");
        PlayerPrefs.SetString("loadedLevelName", "MainGame2D");
        if (userProfile.IsNewbie)
        {
            Application.LoadLevel("MainGame2D");
        } else {
            Application.LoadLevel("NewbieGuide");
        }
        userProfile.IsNewbie = true;
        userProfile.SaveAllData();
        waitGamePlay = true;
    }

    /// <summary>
    /// Has no connection check, unlike the public senders; Update calls it right after a connect,
    /// and the registration replies call it too. It sends the stored account and password with the
    /// session as driveId, and the CMD_USER_LOGIN case handles the reply.
    /// </summary>
    void OnUserLogin() {
        UserLogin userLogin = new UserLogin();
        userLogin.driveId = userProfile.Session;
        userLogin.channel = ConfigurationFile.GetConfig("Channel");
        userLogin.driveName = SystemInfo.deviceName;
        userLogin.name = userProfile.Account;
        userLogin.operatorId = "Wei";
        userLogin.osType = 1;
        userLogin.pass = userProfile.Password;
        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_USER_LOGIN, Newtonsoft.Json.JsonConvert.SerializeObject(userLogin));
        TcpSendMessage(protocalPacket, normalStream);
    }

	/// <summary>
	/// The caller builds the whole UserBind model; on success the CMD_USER_BIND case copies
	/// account, password, mail, age and sex into the profile.
	/// </summary>
	public void SendAccountBind(UserBind userBind) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_USER_BIND, Newtonsoft.Json.JsonConvert.SerializeObject(userBind));
        TcpSendMessage(protocalPacket, normalStream);
    }

	/// <summary>
	/// The CMD_ROLE_EDIT reply updates password, age, sex and sign and then raises
	/// EventSetAccountInfo.
	/// </summary>
	public void SendUserEdit(UserEdit accountEdit) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_ROLE_EDIT, Newtonsoft.Json.JsonConvert.SerializeObject(accountEdit));
        TcpSendMessage(protocalPacket, normalStream);
    }

	/// <summary>
	/// type and skip are passed through unchanged; the reply raises EventSetSocialListInfo.
	/// </summary>
	public void GetUserSocialList(byte type,int skip) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }
		UserSocialList userSocialList = new UserSocialList();
        userSocialList.id = long.Parse(userProfile.UserID);
        userSocialList.session = new System.Guid(userProfile.Session);
        userSocialList.skip = skip;
        userSocialList.type = type;

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_SOCIAL_LIST, Newtonsoft.Json.JsonConvert.SerializeObject(userSocialList));
        TcpSendMessage(protocalPacket, normalStream);
    }

    /// <summary>
    /// Requests otherId's match records, paged by skip; the reply raises EventSetUserMatchInfo, or
    /// shows a message when it fails.
    /// </summary>
    public void SendUserMathch(long otherId,int skip) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }
		UserMatch userMatch = new UserMatch();
        userMatch.id = long.Parse(userProfile.UserID);
        userMatch.session = new System.Guid(userProfile.Session);
        userMatch.user = otherId;
		userMatch.skip = skip;
        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_ROLE_RACE, Newtonsoft.Json.JsonConvert.SerializeObject(userMatch));
        TcpSendMessage(protocalPacket, normalStream);
    }

    /// <summary>
    /// Reuses the UserInfo model, with user as the target id, under CMD_SOCIAL_PRAISE_ADD.
    /// </summary>
    public void SendAddPraise(long user) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }
		UserInfo userInfoCall = new UserInfo();
		userInfoCall.id = long.Parse(userProfile.UserID);
		userInfoCall.session = new System.Guid(userProfile.Session);
		userInfoCall.user = user;

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_SOCIAL_PRAISE_ADD, Newtonsoft.Json.JsonConvert.SerializeObject(userInfoCall));
        TcpSendMessage(protocalPacket, normalStream);
    }

    /// <summary>
    /// Called after login and after each successful room join. An empty nickname is replaced by a
    /// random one and saved before the request is built.
    /// </summary>
    public void UpdateNiceName() {
        if(!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }
        if(userProfile.Nickname == string.Empty) {
            userProfile.Nickname = ConfigurationFile.GetRandomNickname();
            userProfile.SaveAllData();
        }
        
        UserNick userNick = new UserNick();
        userNick.id = long.Parse(userProfile.UserID);
        userNick.session = new System.Guid(userProfile.Session);
        userNick.nick = userProfile.Nickname;

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_ROLE_NICK, Newtonsoft.Json.JsonConvert.SerializeObject(userNick));
        TcpSendMessage(protocalPacket, normalStream);
    }

    public void SendAddAttention(byte type, string IDOrAccount) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        // With type 1, IDOrAccount must be a numeric user id (long.Parse throws on other text) and
        // is sent under CMD_SOCIAL_CARE_ADD. Any other type sends it as a name under
        // CMD_SOCIAL_CARE_ADDBYNAME, whose success also reloads the social list.
        if (type == 1)
        {
            DotServer.Model.UserInfo userInfoCall = new DotServer.Model.UserInfo();
            userInfoCall.id = long.Parse(userProfile.UserID);
            userInfoCall.session = new System.Guid(userProfile.Session);
            userInfoCall.user = long.Parse(IDOrAccount);

            ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_SOCIAL_CARE_ADD, Newtonsoft.Json.JsonConvert.SerializeObject(userInfoCall));
            TcpSendMessage(protocalPacket, normalStream);
        }
        else {
            UserName userInfoCall = new UserName();
            userInfoCall.id = long.Parse(userProfile.UserID);
            userInfoCall.session = new System.Guid(userProfile.Session);
            userInfoCall.name = IDOrAccount;

            ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_SOCIAL_CARE_ADDBYNAME, Newtonsoft.Json.JsonConvert.SerializeObject(userInfoCall));
            TcpSendMessage(protocalPacket, normalStream);
        }
    }

    /// <summary>
    /// The caller builds the whole TopList model; the reply raises EventSetTopList.
    /// </summary>
    public void SendTopList(DotServer.Model.TopList toplist) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_TOP_LIST, Newtonsoft.Json.JsonConvert.SerializeObject(toplist));
        TcpSendMessage(protocalPacket, normalStream);
    }

    public void SendRoomResult(int skip) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        // Uses the RID stored by the last successful room join reply; an empty or malformed RID
        // makes the Guid constructor throw.
        RoomResult roomResult = new RoomResult();
        roomResult.id = long.Parse(userProfile.UserID);
        roomResult.RID = new Guid(userProfile.RID);          /* 房间ID */
        roomResult.skip = skip;

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_ROOM_RESULT, Newtonsoft.Json.JsonConvert.SerializeObject(roomResult));
        TcpSendMessage(protocalPacket, normalStream);
    }

    public void SendUseDiamond(byte reason,int num) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        // reason and num are sent exactly as given.
        UseDiamond useDiamond = new UseDiamond();
        useDiamond.id = long.Parse(userProfile.UserID);             /* 玩家ID  */
        useDiamond.session = new Guid(userProfile.Session);         /* Session */
        useDiamond.reason = reason;            /* 使用钻石原因  */
        useDiamond.num = num;		          /* 钻石使用数量 */

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_ROOM_USEDIAMOND, Newtonsoft.Json.JsonConvert.SerializeObject(useDiamond));
        TcpSendMessage(protocalPacket, normalStream);
    }

	public void CreateTeam() {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

		// The reply stores the new team id and raises EventOpenCreateTeamWindow.
		SimpleReceive simpleReceive = new SimpleReceive();     
		simpleReceive.id = long.Parse(userProfile.UserID);     
		simpleReceive.session = new System.Guid(userProfile.Session);      

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_TEAM_CREATE, Newtonsoft.Json.JsonConvert.SerializeObject(simpleReceive));
        TcpSendMessage(protocalPacket, normalStream);
    }
    /// <summary>
    /// 邀请玩家列表
    /// </summary>
    public void GetInvitationPlayer(int skip) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        // Same model as GetUserSocialList with type fixed at 0, but sent under CMD_SOCIAL_CANTEAM;
        // the reply raises EventUpdateGroupList.
        UserSocialList userSocialList = new UserSocialList();
        userSocialList.id = long.Parse(userProfile.UserID);
        userSocialList.session = new System.Guid(userProfile.Session);
        userSocialList.type = 0;
        userSocialList.skip = skip;

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_SOCIAL_CANTEAM, Newtonsoft.Json.JsonConvert.SerializeObject(userSocialList));
        TcpSendMessage(protocalPacket, normalStream);
    }

    /// <summary>
    /// 停止等待（超过50秒之后没有返回）
    /// </summary>
    public void SendStopWait() {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        // Update calls this when the 50-second wait runs out; the request carries only the player
        // id and session.
        SimpleReceive simpleReceive = new SimpleReceive();
        simpleReceive.id = long.Parse(userProfile.UserID);
        simpleReceive.session = new System.Guid(userProfile.Session);

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_ROOM_STOPWAIT, Newtonsoft.Json.JsonConvert.SerializeObject(simpleReceive));
        TcpSendMessage(protocalPacket, normalStream);
    }

    /// <summary>
    /// 发送组队邀请
    /// </summary>
    /// <param name="teamInvite"></param>
    public void SendTeamInvite(TeamInvite teamInvite) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_TEAM_INVITE, Newtonsoft.Json.JsonConvert.SerializeObject(teamInvite));
        TcpSendMessage(protocalPacket, normalStream);
    }

    public void AnswerTeamInvite() {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        // Always accepts (request is true) and answers for the team id stored by the last invite
        // broadcast or team creation. The reply sets IsCaptain to false and raises
        // EventOpenTeamRequest.
        TeamRequest teamRequest = new TeamRequest();
        teamRequest.id = long.Parse(userProfile.UserID);
        teamRequest.session = new System.Guid(userProfile.Session);
        teamRequest.request = true;
        teamRequest.team = userProfile.TeamId;

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_TEAM_REQUEST, Newtonsoft.Json.JsonConvert.SerializeObject(teamRequest));
        TcpSendMessage(protocalPacket, normalStream);
    }

    /// <summary>
    /// 修改队伍昵称
    /// </summary>
    /// <param name="userNickInTeam"></param>
    public void SendTeamModifyNick(UserNickInTeam userNickInTeam) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_TEAM_NICK, Newtonsoft.Json.JsonConvert.SerializeObject(userNickInTeam));
        TcpSendMessage(protocalPacket, normalStream);
    }

    public void SelectHeadPortrait(UserFace userFace) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_ROLE_FACE, Newtonsoft.Json.JsonConvert.SerializeObject(userFace));
        TcpSendMessage(protocalPacket, normalStream);
    }

    public void PlayTeamGame() {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        // This method changes no local state; the success reply loads MainGame2D and starts the
        // wait timer.
        SimpleReceive simpleReceive = new SimpleReceive();
        simpleReceive.id = long.Parse(userProfile.UserID);
        simpleReceive.session = new System.Guid(userProfile.Session);

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_ROOM_TEAMJOIN, Newtonsoft.Json.JsonConvert.SerializeObject(simpleReceive));
        TcpSendMessage(protocalPacket, normalStream);
    }

    /// <summary>
    /// 退出队伍
    /// </summary>
    /// <param name="isCaptain">是否是队长</param>
    public void SendQuitTeam(bool isCaptain) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }
        UserOutTeam userOutTeam = new UserOutTeam();
        userOutTeam.id = long.Parse(userProfile.UserID);
        userOutTeam.session = new System.Guid(userProfile.Session);
        userOutTeam.team = userProfile.TeamId;

        // A captain dismisses the team with CMD_TEAM_DISMISS and a member leaves with
        // CMD_TEAM_OUT; both success replies raise EventQuitTeam with the local UserID.
        if (isCaptain)
        {
            ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_TEAM_DISMISS, Newtonsoft.Json.JsonConvert.SerializeObject(userOutTeam));
            TcpSendMessage(protocalPacket, normalStream);
        } else {
            ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_TEAM_OUT, Newtonsoft.Json.JsonConvert.SerializeObject(userOutTeam));
            TcpSendMessage(protocalPacket, normalStream);
        }
    }
    /// <summary>
    /// 离开游戏
    /// </summary>
    public void RoomLeave() {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }
        RoomLeave roomLeave = new RoomLeave();
        roomLeave.id = long.Parse(userProfile.UserID);             /* 玩家ID  */
        roomLeave.session = new System.Guid(userProfile.Session);         /* Session */
        // Needs the RID from the last room join, as SendRoomResult does.
        roomLeave.RID = new System.Guid(userProfile.RID);           /* 房间UID */


        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_ROOM_LEAVE, Newtonsoft.Json.JsonConvert.SerializeObject(roomLeave));
        TcpSendMessage(protocalPacket, normalStream);
    }

    public void GetNick(GameObject obj) {
        // obj must carry a UIInput component, otherwise GetComponent returns null and reading its
        // label throws.
        UIInput nickInput = obj.GetComponent<UIInput>();
        nick = nickInput.label.text;
    }

    /// <summary>
    /// count defaults to 1. Command 6202 matches the reply case, which raises
    /// EventSetShopBuyCallBack on success or shows a message when the result is "1".
    /// </summary>
    public void SendShopBuy(short shopId,byte count = 1) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        DotServer.Model.Receive.ShopBuy shopBuy = new DotServer.Model.Receive.ShopBuy();
        shopBuy.id = long.Parse(userProfile.UserID);             /* 玩家ID  */
        shopBuy.session = new Guid(userProfile.Session);         /* Session */
        shopBuy.shopId = shopId;            /* 商品ID  */
        shopBuy.count = count;		          /* 商品数量 */

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, 6202, Newtonsoft.Json.JsonConvert.SerializeObject(shopBuy));
        TcpSendMessage(protocalPacket, normalStream);
    }

    public void SendRoomRisen(int size) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }
        RoomRisen roomRisen = new RoomRisen();
        roomRisen.id = long.Parse(userProfile.UserID);             /* 玩家ID  */
        roomRisen.session = new Guid(userProfile.Session);         /* Session */
        // size is sent as given; result "0" raises EventPerfectResurrection and "1" shows a
        // message.
        roomRisen.size = size;     /* 体量 */

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_ROOM_RISEN, Newtonsoft.Json.JsonConvert.SerializeObject(roomRisen));
        TcpSendMessage(protocalPacket, normalStream);
    }

    public void GetBagList() {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        // One of the four lists requested after login. Only this request carries the player id and
        // session; the shop, skill and diamond requests send an empty JSON object.
        DotServer.Model.Receive.BagList  bagList = new DotServer.Model.Receive.BagList();
        bagList.id = long.Parse(userProfile.UserID);            /* 玩家ID  */
        bagList.session = new Guid(userProfile.Session);        /* Session */

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_BAG_LIST, Newtonsoft.Json.JsonConvert.SerializeObject(bagList));
        TcpSendMessage(protocalPacket, normalStream);
    }

    public void GetShopList() {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }
        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_SHOP_LIST, "{}");
        TcpSendMessage(protocalPacket, normalStream);
    }

    public void GetShillList() {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }
        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_SYSTEM_SKILL, "{}");
        TcpSendMessage(protocalPacket, normalStream);
    }

    public void GetDimondList() {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }
        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_SYSTEM_DIAMONDPRICE, "{}");
        TcpSendMessage(protocalPacket, normalStream);
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    public void SendUseProps() {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        UseProps useProps = new UseProps();
        useProps.id = long.Parse(userProfile.UserID);             /* 玩家ID  */
        useProps.session = new System.Guid(userProfile.Session);         /* Session */
        // Sends the profile's current UseProps value as the item; the reply stores the new count
        // in PropCount.
        useProps.item = (short)userProfile.UseProps;            /* 道具id */

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, CmdType.CMD_ROOM_USEPROPS, Newtonsoft.Json.JsonConvert.SerializeObject(useProps));
        TcpSendMessage(protocalPacket, normalStream);
    }
    /// <summary>
    /// 用IOS支付成功
    /// </summary>
    /// <param name="text"></param>
    public void SendSuccess(string text) {
        if (!normalTcpClient.Connected) {
            ReconnectTheServer();
            return;
        }

        NetServer.Model.IOSBuySuccess iosBuySuccess = new NetServer.Model.IOSBuySuccess();
        iosBuySuccess.id = long.Parse(userProfile.UserID);             /* 玩家ID  */
        iosBuySuccess.session = new System.Guid(userProfile.Session);         /* Session */
        // text carries the caller's string unchanged; the reply under 6203 raises EventBuySuccess.
        iosBuySuccess.text = text;            /* 支付IOS成功基数 */

        ProtocalPacket protocalPacket = new ProtocalPacket(0x12, 6203, Newtonsoft.Json.JsonConvert.SerializeObject(iosBuySuccess));
        TcpSendMessage(protocalPacket, normalStream);
    }

    /// <summary>
    /// Every public send method calls this when the socket is down. It drops the old client and
    /// stream, starts a fresh asynchronous connect and shows a message; the successful connect sets
    /// isConnectLock, so Update repeats registration or login. Stopping ConnectServer first keeps a
    /// pending delayed reconnect from replacing the new client. EventOpenMessage is raised without
    /// a null check.
    /// </summary>
    public void ReconnectTheServer() {
        StopCoroutine("ConnectServer");
        normalTcpClient.Close();
        normalTcpClient = new TcpClient();
        if (normalStream != null) normalStream.Close();
        normalTcpClient.BeginConnect(ipaddress, tcpPort, new AsyncCallback(NormalConnectCallback), normalTcpClient);
        EventOpenMessage("网络在开小差，请检测您的网络");
    }

    #region -----上W单机
    /// <summary>
    /// 上W单机uc快速登陆
    /// </summary>
    /// <param name="str"></param>
    public void SdkQuickRegister(string str) {
        // Forwards the name to QuickRegisterUC and then passes the same string to Sdk.Submitdate.
        // If the socket is down, the register request becomes a reconnect, while the SDK call
        // still runs.
        QuickRegisterUC(str);
        Sdk.Submitdate(str);
    }
    #endregion
}
