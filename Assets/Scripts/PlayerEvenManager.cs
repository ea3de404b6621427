/*
 * Handles a player blob's launch and split actions and the networking that the launch needs. On
 * the local player it hooks the launch and split buttons and finds the PlayerParentManager that
 * the split, launch and pitfall code all need. Splitting and pitfalls take the lowest free
 * controller id from the parent manager, store the new child's init data under that id, and call
 * ClientScene.AddPlayer. Launching sends a command that spawns a pellet on the server with its
 * target packed into an int. Own size changes go through playerChildSnyc.CallCmdSetSize.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.Networking;
using System.Collections;
using System.Linq;

public class PlayerEvenManager : NetworkBehaviour {
    // 总的体积大小
    public int totalWeight = 10;
    // 复活体积
    public int resurrectionWeight = 10;
    // 最大体积
    public int maxWeight = 10;

    [SyncVar]
    public Vector3 moveDirection;

    [SyncVar]
    // 同步最大吞噬数量
    public int syncMaxDevour;


    [SerializeField]
    private PlayerChildSnyc playerChildSnyc;

    private GameObject playerPrefab;

    public Transform mainPlayerItem;

    private int countPlayer;

    // 复活cd时间
    private float timeCD;

    // 玩家信息
    private UserProfile userProfile;

    // 玩家颜色
    public Color playerColor;

    // 是否允许复活
    private int revive = 0;

    // 玩家基本数据
    private BasicProfile basicProfile;

    [SerializeField]
    private Transform launchPoint;

    // 最大视野距离
    private float maxDistance = 5f;
    // 最初的最大视野距离
    private float orMaxDistance = 5f;
    // 当前最大视野距离
    private float cuMaxDistance = 5f;
    // 锁摄像线
    private bool disLock = true;

    private PlayerParentManager playerParent;

    private AudioSource splitAudioSource;

    private AudioSource launchAudioSource;


    // 设置摄像机最大视线距离
    IEnumerator CameraOrthographicSize(float size) {
        float cameraTime = 0;
        disLock = false;
        while (cameraTime < 1f) {
            cameraTime += Time.deltaTime;
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, maxDistance, cameraTime);
            yield return 0;
        }
        orMaxDistance = maxDistance;
        disLock = true;
    }


    /// <summary>
    /// Runs only for the local player. The scene must contain objects named Button-Launch,
    /// Button-Split and PlayerParent. playerParent is assigned only here.
    /// </summary>
    public override void OnStartLocalPlayer() {
        basicProfile = BasicProfile.Instance();
        userProfile = UserProfile.Instance();

        UIButton launchButton = GameObject.Find("Button-Launch").GetComponent<UIButton>();
        UIEventListener.Get(launchButton.gameObject).onClick += delegate (GameObject gameObject) {
            OnLaunchButton();
        };

        UIButton splitButton = GameObject.Find("Button-Split").GetComponent<UIButton>();
        UIEventListener.Get(splitButton.gameObject).onClick += delegate (GameObject gameObject) {
            OnSplitButton();
        };

        playerParent = GameObject.Find("PlayerParent").GetComponent<PlayerParentManager>();
    }

    public void OnSplitButton() {
        // Splitting needs a size above 60, so each half is at least 30. Integer halving drops the
        // remainder: a size of 61 leaves this blob at 30 and gives the new child 30.
        if (playerChildSnyc.size > 60) {
            // 分裂的数据
            PlayerParentManager.PlayerInitData playerInitData = new PlayerParentManager.PlayerInitData();

            // 分裂的大小为当前的体积的一半
            playerInitData.isSplit = true;
            playerInitData.size = playerChildSnyc.size / 2;
            playerInitData.splitDirection = JoystickManager.direction;
            playerInitData.splitSpeed = 10f;
            // 得到子玩家的初始坐标
            Vector3 launchPos = transform.position + Vector3.Distance(transform.FindChild("LaunchPoint").position, transform.position) * playerInitData.splitDirection;
            playerInitData.startPos = launchPos;

            // With no free controller id, nothing splits and the size stays the same. Otherwise
            // the lowest id leaves the pool and the init data is stored under it before AddPlayer.
            if (playerParent.playerControllerId.Count > 0) {
                short childPlayerId = playerParent.playerControllerId.Min();
                playerParent.playerControllerId.Remove(childPlayerId);
                playerParent.playerInitData.Add(childPlayerId, playerInitData);
                playerChildSnyc.CallCmdSetSize(playerChildSnyc.size / 2);
                ClientScene.AddPlayer(childPlayerId);

				if(splitAudioSource == null){
					splitAudioSource = GameObject.Find("splitAudioSource").GetComponent<AudioSource>();
				}
				if(!splitAudioSource.isPlaying){
					splitAudioSource.Play ();
				}

                playerParent.StopMerge();
            }
        }
    }


    public void OnPitfall(Vector3 pos, float dis) {
        // The piece count is the integer cube root of the size, capped by the free ids and by 20.
        // Size 100 gives 4 pieces of 25 each, aimed 90 degrees apart starting at +y, and each
        // starts dis away from pos.
        int splitCount = (int)Mathf.Pow(playerChildSnyc.size, 1f / 3f);
        splitCount = splitCount < playerParent.playerControllerId.Count ? splitCount : playerParent.playerControllerId.Count;
        splitCount = splitCount < 20 ? splitCount : 20;
        if (splitCount < 2) return;
        // Each piece must get at least 5: 5 times the piece count may not exceed the size.
        if (5 * splitCount <= playerChildSnyc.size) {
            float len = Mathf.PI * 2 / splitCount;
            for (int i = 0; i < splitCount; i++) {
                PlayerParentManager.PlayerInitData playerInitData = new PlayerParentManager.PlayerInitData();

                playerInitData.isSplit = true;
                playerInitData.size = playerChildSnyc.size / splitCount;
                playerInitData.splitDirection = new Vector3(Mathf.Sin(i * len), Mathf.Cos(i * len), 0);
                playerInitData.splitSpeed = 10f;
                // 得到子玩家的初始坐标
                playerInitData.startPos = pos + playerInitData.splitDirection * dis;

                if (playerParent.playerControllerId.Count > 0) {
                    short childPlayerId = playerParent.playerControllerId.Min();
                    playerParent.playerControllerId.Remove(childPlayerId);
                    playerParent.playerInitData.Add(childPlayerId, playerInitData);
                    ClientScene.AddPlayer(childPlayerId);
                }
            }
            playerChildSnyc.CallCmdSetSize(0);
        }
    }

    void OnLaunchButton() {
        if (playerChildSnyc.size > 60) {
            // The pellet flies 16 units along the joystick direction plus 4 units toward the
            // parent's centerPoint. With direction (1,0,0) and movePos (0,1,0), the target is
            // start + (16,4,0).
            Vector3 movePos = (playerParent.centerPoint - transform.position).normalized;
            Vector3 launchStartPoint = transform.position + Vector3.Distance(launchPoint.position, transform.position) * JoystickManager.direction;
            Vector3 launchTargetPoint = launchStartPoint + (JoystickManager.direction * 8f + movePos * 2f) * 2;
            // transform.name goes along as parentName so that PlayerColliderManager can recognise
            // this blob's own pellet.
            CallCmdLaunchToServer(launchStartPoint, launchTargetPoint, transform.name);
            playerChildSnyc.CallCmdSetSize(playerChildSnyc.size - 5);


			if(launchAudioSource == null){
				launchAudioSource = GameObject.Find("launchAudioSource").GetComponent<AudioSource>();
			}
			if(!launchAudioSource.isPlaying){
				launchAudioSource.Play ();
			}
        }
    }


    [Command]
    void CmdLaunchToServer(Vector2 pos, Vector2 targetPoint, string name) {
        // spawnPrefabs[0] has to carry PlayerLaunchSync. The clone is named Launch because
        // PlayerColliderManager matches pellets by that name.
        GameObject gameObjectClone = Instantiate(NetworkManager.singleton.spawnPrefabs[0], pos, Quaternion.identity) as GameObject;
        gameObjectClone.transform.name = "Launch";
         
        PlayerLaunchSync playerLaunchSync = gameObjectClone.GetComponent<PlayerLaunchSync>();
        playerLaunchSync.parentName = name;
        playerLaunchSync.targetPoint = VectorToInt(targetPoint);
        NetworkServer.Spawn(gameObjectClone);
    }

    /// <summary>
    /// 将坐标转换为整数，不支持负数
    /// </summary>
    public int VectorToInt(Vector2 pos) {
        int x = (int)(pos.x * 10);
        int y = (int)((pos.y < 0) ? 0 : pos.y * 10);
        return x * 10000 + y;
    }


    [Command]
    void CmdDirectionToServer(Vector3 direction) {
        // moveDirection is a SyncVar, so setting it on the server passes it on to clients.
        moveDirection = direction;
    }

    protected static void InvokeCmdCmdLaunchToServer(NetworkBehaviour obj, NetworkReader reader)
    {
        // Reads pos, targetPoint and name in the same order that CallCmdLaunchToServer writes
        // them.
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdLaunchToServer called on client.");
        }
        else
        {
            ((PlayerEvenManager)obj).CmdLaunchToServer(reader.ReadVector2(), reader.ReadVector2(), reader.ReadString());
        }
    }

    static PlayerEvenManager()
    {
        // The handler is registered under the same id that CallCmdLaunchToServer writes, so both
        // values must stay equal.
        kCmdCmdLaunchToServer = 1530419776;
        NetworkBehaviour.RegisterCommandDelegate(typeof(PlayerEvenManager), kCmdCmdLaunchToServer, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdLaunchToServer));
        NetworkCRC.RegisterBehaviour("PlayerEvenManager", 0);
    }

    public void CallCmdLaunchToServer(Vector2 pos, Vector2 targetPoint, string name)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdLaunchToServer called on server.");
            return;
        }
        // On a host the command runs directly. Otherwise the id, netId and arguments are
        // serialized and sent on channel 0.
        if (base.isServer)
        {
            this.CmdLaunchToServer(pos, targetPoint, name);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdLaunchToServer);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(pos);
        networkWriter.Write(targetPoint);
        networkWriter.Write(name);
        base.SendCommandInternal(networkWriter, 0, "CmdLaunchToServer");
    }

    static int kCmdCmdLaunchToServer;
}
