//PlayerChildSnyc
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Drives one networked player body that hangs under a shared parent object carrying PlayerSnycData
/// (color, nickname, skin, prop, team). On the local player, OnStartLocalPlayer fills that data
/// from the user profile and sends it to the server through CmdSendInitData; the server creates or
/// reuses a parent named by the user ID, attaches this body to it and adds a collider manager.
/// Other clients' copies poll the synced parentName in Update, attach to that parent and apply
/// skin, color, prop and name once. The server shrinks large bodies in FixedUpdate, every copy
/// eases its scale toward the cube root of size, and a size below 5 removes the local player and
/// triggers a death effect on other copies.
/// </summary>
public class PlayerChildSnyc : NetworkBehaviour
{

    /// <summary>
    /// Set on the server by CmdTellServerName; on clients each change runs SyncName, which renames
    /// this object.
    /// </summary>
    [SyncVar(hook = "SyncName")]
    public string syncName;
    /// <summary>
    /// Set on the server in CmdSendInitData; copies on other clients poll it in Update to find and
    /// attach to the parent object.
    /// </summary>
    [SyncVar]
    public string parentName;

    /// <summary>
    /// Server-owned mass. A value below 5 counts as dead; the displayed scale is its cube root
    /// divided by 15, so size 125 gives 5 / 15 ≈ 0.333.
    /// </summary>
    [SyncVar]
    public int size = 5;

    [SerializeField]
    TextMesh textMesh;
    /// <summary>
    /// Fractional shrink built up on the server in FixedUpdate; only its whole part is taken off
    /// size.
    /// </summary>
    private float attenuation;

    /// <summary>
    /// Size that the scale animation last finished at; it differs from size while the body is still
    /// resizing.
    /// </summary>
    private int orSize;
    /// <summary>
    /// Lerp progress for the resize, growing by half of deltaTime per frame and reset once orSize
    /// catches up with size.
    /// </summary>
    private float sizeTime;

    private UserProfile userProfile;
    private BasicProfile basicProfile;
    private Camera camera;
    private PlayerParentManager playerParentManager;

    public override void OnStartLocalPlayer()
    {
        userProfile = UserProfile.Instance();
        basicProfile = BasicProfile.Instance();
        var parent = GameObject.Find("PlayerParent");
        //parent是自己，但是非自己是NULL
        if (parent == null)
        {
            // Without the parent object this body cannot read its shared data, so it removes
            // itself before any command is sent.
            Destroy(gameObject);
            return;
        }

        playerSnycData = parent.GetComponent<PlayerSnycData>();

        // sendInfoLock lets the profile be written into the shared data only once; later starts
        // resend the stored values with isFirst false so the server does not overwrite them.
        if (!playerSnycData.sendInfoLock)
        {
            
            playerSnycData.propID = (int)userProfile.UseProps;
            playerSnycData.sendInfoLock = true;
            // Skin IDs are kept at 5000 or above, 5000 being the default skin.
            playerSnycData.skinSunc = userProfile.SkinId >= 5000 ? userProfile.SkinId : 5000;
            playerSnycData.teamIdGuid = userProfile.TeamId.ToString();
            //改变皮肤以后
            //颜色应该选择皮肤的颜色
            //皮肤的颜色获取应该找道具然后找颜色
            if (userProfile.SkinId > 5000)
            {
                // Single throws if no shop entry, or more than one, has this skin as its item.
                var keyValuePair = basicProfile.shopData.Single(o => o.Value.item == userProfile.SkinId);
                playerSnycData.color = keyValuePair.Value.color;
            }
            else
            {
                playerSnycData.color = GlobalData.GetRandomColor();
            }
            

            playerSnycData.nickName = userProfile.Nickname;

            // The user ID string becomes the parent's object name on the server.
            CmdSendInitData(userProfile.UserID.ToString(), true, userProfile.IsTeam, playerSnycData.color, playerSnycData.nickName, playerSnycData.skinSunc, playerSnycData.propID, playerSnycData.teamIdGuid,userProfile.HeadPortrait);

        }
        else
        {
            
            CmdSendInitData(userProfile.UserID.ToString(), false, userProfile.IsTeam, playerSnycData.color, playerSnycData.nickName, playerSnycData.skinSunc, playerSnycData.propID, playerSnycData.teamIdGuid, userProfile.HeadPortrait);

        }

        

        // The netId-based name is sent to the server so that, through syncName, every copy ends up
        // with the same name.
        transform.name = "Player:" + GetComponent<NetworkIdentity>().netId;
        CmdTellServerName(this.transform.name);

        // Color is applied before SetSkin because a loaded skin may then disable this sprite
        // renderer.
        GetComponent<SpriteRenderer>().color = playerSnycData.color;
        SetSkin();
        SetProp();
    }

    void Start()
    {
        userProfile = UserProfile.Instance();
        // Start runs on every copy, so userProfile is also available to remote copies for the team
        // check in Update.
        camera = GameObject.Find("Main Camera").GetComponent<Camera>();
    }

    /// <summary>
    /// Loads the prefab "Skin/&lt;id&gt;" and attaches it as a child named by the ID; if a child
    /// with that name already exists nothing is added, so repeated calls do not stack skins. The
    /// default skin 5000 is loaded only on Android, elsewhere the plain sprite stays.
    /// </summary>
    void SetSkin()
    {
        int skinID = playerSnycData.skinSunc;

        skinID = skinID < 5000 ? 5000 : skinID;

        if (skinID == 5000 && Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        if (gameObject.transform.FindChild(skinID.ToString()) != null)
        {
            return;
        }

        GameObject skinObject = (GameObject)Resources.Load("Skin/" + skinID);
        if (skinObject == null)
        {
            Debug.Log("skinObject == null");
            return;
        }
        GameObject socket = NGUITools.AddChild(gameObject, skinObject);
        socket.name = skinID.ToString();
        socket.transform.localScale = new Vector3(0.045f, 0.045f, 0.045f);

        // For the default skin, the inner sprite named "5000" is tinted with the player color and
        // kept in defaultSprite so Update can tint it again once a color arrives.
        if (skinID == 5000)
        {
            GetComponent<SpriteRenderer>().enabled = false;
            defaultSprite = socket.transform.FindChild("5000").GetComponent<SpriteRenderer>();
            defaultSprite.color = playerSnycData.color;
        }
        else
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    //道具拿取UI
    void SetProp()
    {
        int propID = playerSnycData.propID;
        // Prop IDs below 4000 are raised to 4000; the prefab "Prop/Prop-<id>" goes under the child
        // named "Prop", with 4001 at scale 3.6 and every other prop at 2.0.
        propID = propID < 4000 ? 4000 : playerSnycData.propID;

        GameObject propObject = (GameObject)Resources.Load("Prop/Prop-" + propID);
        if (propObject == null)
        {
            Debug.Log("propObject == null");
            return;
        }
        GameObject socket = NGUITools.AddChild(transform.FindChild("Prop").gameObject, propObject);
        if (propID == 4001)
        {
            socket.transform.localScale = new Vector3(3.6f, 3.6f, 3.6f);
        }
        else
        {
            socket.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
        }
    }

    /// <summary>
    /// Server only: above size 400 each step adds 0.0001 × size, so size 500 adds 0.05 per step and
    /// loses 1 after about 21 steps, keeping the leftover fraction; the new size then replicates as
    /// a SyncVar.
    /// </summary>
    void FixedUpdate()
    {
        if (isServer)
        {
            if (size > 400)
            {
                attenuation += 0.0001f * size;
            }

            if (attenuation > 1)
            {
                size = size - (int)attenuation;
                attenuation = attenuation - (int)attenuation;
            }
        }
    }

    /// <summary>
    /// Scale of the death effect, fixed once when size first falls below 5.
    /// </summary>
    float dieSize = 0;

    void Update()
    {
        // Copies that are neither server nor local wait until parentName has synced and the parent
        // exists, then run this setup once, guarded by unLocalPlayerSetLock.
        if (!isServer && !isLocalPlayer && !unLocalPlayerSetLock)
        {
            if (parentName != String.Empty)
            {
                var parent = GameObject.Find(parentName);
                if (parent != null)
                {
                    transform.parent = parent.transform;
                    playerSnycData = parent.GetComponent<PlayerSnycData>();

                    if (playerSnycData != null)
                    {
                        unLocalPlayerSetLock = true;
                        if (playerSnycData.skinSunc > 5000)
                        {
                            SetSkin();
                            GetComponent<SpriteRenderer>().enabled = false;
                        }
                        else
                        {
                            GetComponent<SpriteRenderer>().color = playerSnycData.color;
                        }
                      
                        textMesh.text = playerSnycData.nickName;

                        if (syncName != String.Empty || syncName != String.Empty)
                        {
                            this.transform.name = syncName;
                        }

                        // A teammate's name turns green when its team ID matches the local
                        // profile's team.
                        if (userProfile.IsTeam)
                        {
                            if (playerSnycData.teamIdGuid == userProfile.TeamId.ToString())
                            {
                                textMesh.color = Color.green;
                            }
                        }

                        if (playerSnycData.propID >= 4000)
                        {
                            SetProp();
                        }

                    }
                }
            }
        }

        //本地玩家
        if (isLocalPlayer)
        {
            //播放死亡特效 与 删除
            if (size < 5)
            {
                if (playerParentManager == null)
                {
                    playerParentManager = GetComponentInParent<PlayerParentManager>();
                }
                // Removes the local player from the client scene, returns its controller ID to the
                // parent manager's pool and drops that ID's init data.
                short controllerId = GetComponent<NetworkIdentity>().playerControllerId;
                ClientScene.RemovePlayer(controllerId);
                playerParentManager.playerControllerId.Add(controllerId);
                playerParentManager.playerInitData.Remove(controllerId);
            }
            if (!lockSprite)
            {
                // On Android the default skin may load before the color is known, so the sprite is
                // tinted once the color differs from the default Color value, then lockSprite
                // stops further tinting.
                if (playerSnycData.skinSunc == 5000 && Application.platform == RuntimePlatform.Android)
                {
                    if (playerSnycData.color != new Color())
                    {
                        if (defaultSprite != null)
                        {
                            lockSprite = true;
                            defaultSprite.color = playerSnycData.color;
                        }
                    }
                }

            }

            // The local player's own label is rewritten in white every frame.
            textMesh.text = playerSnycData.nickName;
            textMesh.color = Color.white;
        }

        if (orSize != size)
        {
            if (size < 5 && dieSize == 0)
            {
                // Uses the last displayed size, so the effect matches the body: orSize 27 gives 3
                // / 15 = 0.2.
                dieSize = Mathf.Pow(orSize, 0.33333334f) / 15;
            }
            //控制大小
            float sizeScale = 0;
            if (size < 5)
            {
                sizeScale = 0;
            }
            else
            {
                // For size 64 the cube root is 4, giving a target scale of 4 / 15 ≈ 0.267.
                sizeScale = Mathf.Pow(size, 0.33333334f);
            }
            Vector3 sizeV3 = new Vector3(sizeScale, sizeScale, sizeScale);

            sizeTime = sizeTime + Time.deltaTime / 2;
            // Lerping from the current scale with a growing t eases the change in; t passes 1
            // after about two seconds, and orSize then takes the new size.
            transform.localScale = Vector3.Lerp(transform.localScale, sizeV3 / 15, sizeTime);

            if (sizeTime > 1)
            {
                orSize = size;
            }

        }
        else
        {
            sizeTime = 0;
        }

        //控制字体大小
        float fontSize = 0;
        // The label scale undoes the parent's world scale and follows camera zoom; with parent
        // scale 0.5 and orthographic size 5 it gives (1 / 0.5) × 5 / 10 = 1. Below 0.01 a fixed
        // 0.1 avoids a huge result.
        if (textMesh.gameObject.transform.parent.lossyScale.x < 0.01f)
        {
            textMesh.gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        }
        else
        {
            fontSize = 1.0f / textMesh.gameObject.transform.parent.lossyScale.x;
            fontSize = (fontSize * Camera.main.orthographicSize) / 10;
            textMesh.gameObject.transform.localScale = new Vector3(fontSize, fontSize, fontSize);
        }

    }

    void OnDestroy()
    {
        // Only non-local copies in the MainGame2D scene spawn the death effect, at this position
        // and scaled by dieSize.
        if (UnityEngine.Application.loadedLevelName == "MainGame2D" && isLocalPlayer == false)
            {
                GameObject deadEffects = (GameObject)Instantiate(Resources.Load("Prop/die"), transform.position, Quaternion.identity);
                deadEffects.transform.localScale = new Vector3(dieSize, dieSize, dieSize);
            }
    }

    /// <summary>
    /// Shared data on the parent object, assigned on start, in the remote setup and in
    /// CmdSendInitData.
    /// </summary>
    public PlayerSnycData playerSnycData;

    /// <summary>
    /// 发送初始化数据
    /// </summary>
    [Command]
    void CmdSendInitData(string parentNameSync, bool isFirst, bool isTeam, Color color, string nickName, int skinID, int propID, string teamID, int headPortrait)
    {
        // Runs on the server. With no parent of that name, a new one is made from spawnPrefabs[4]
        // at the origin, filled, attached and spawned; otherwise the existing one is reused and
        // only overwritten when isFirst is true.
        GameObject parent = GameObject.Find(parentNameSync);
        if (parent == null)
        {
            Vector3 pos = Vector3.zero;
            GameObject playerParent = Instantiate(NetworkManager.singleton.spawnPrefabs[4], pos, Quaternion.identity) as GameObject;
            playerParent.name = parentNameSync;
            parentName = parentNameSync;
            playerSnycData = playerParent.GetComponent<PlayerSnycData>();

            playerSnycData.color = color;
            if (isTeam)
            {
                // A team player's nickname gets the team name in front; new Guid throws if teamID
                // is not a valid GUID string.
                playerSnycData.nickName = GlobalData.GetTeamName(new System.Guid(teamID)) + nickName;
            }else
            {
                playerSnycData.nickName = nickName;
            }
            playerSnycData.skinSunc = skinID;
            playerSnycData.propID = propID;
            playerSnycData.teamIdGuid = teamID;
           
            transform.parent = playerParent.transform;
            playerSnycData.headPortrait = headPortrait;
            playerSnycData.isTeam = isTeam;

            playerSnycData.objcetName = parentNameSync;
            playerSnycData.usePropInfo = false;

            NetworkServer.Spawn(playerParent);

        }
        else
        {
            parentName = parentNameSync;
            transform.parent = parent.transform;
            if (isFirst)
            {
                playerSnycData = parent.GetComponent<PlayerSnycData>();
                playerSnycData.color = color;
                if (isTeam)
                {
                    playerSnycData.nickName = GlobalData.GetTeamName(new System.Guid(teamID)) + nickName;
                }
                else
                {
                    playerSnycData.nickName = nickName;
                }
                playerSnycData.skinSunc = skinID;
                playerSnycData.propID = propID;
                playerSnycData.teamIdGuid = teamID;
                playerSnycData.headPortrait = headPortrait;
                playerSnycData.isTeam = isTeam;

                playerSnycData.usePropInfo = false;
            }
            else
            {
                playerSnycData = transform.parent.GetComponent<PlayerSnycData>();
            }
        }

        // The server links the PlayerCollider child's new collider manager to this body, its
        // sphere collider and the shared data.
        PlayerColliderManager playerColliderManager = transform.FindChild("PlayerCollider").gameObject.AddComponent<PlayerColliderManager>();
        playerColliderManager.playerChildSnyc = this;
        playerColliderManager.sphereCollider = transform.FindChild("PlayerCollider").GetComponent<SphereCollider>();
        playerColliderManager.playerSnycData = playerSnycData;

    }

    [Command]
    public void CmdStartUseProp()
    {
        // Marks on the shared server-side data that this player's prop is in use; CmdEndUseProp
        // clears it.
        playerSnycData.usePropInfo = true;
    }

    [Command]
    public void CmdEndUseProp()
    {
        playerSnycData.usePropInfo = false;
    }

    [Command]
    void CmdHeadPortrait(int face)
    {
        // Stored only on the server's copy, since headPortrait is not a SyncVar.
        this.headPortrait = face;
    }

    [Command]
    void CmdTellServerName(string name)
    {
        // Setting syncName here replicates it and runs SyncName on clients.
        syncName = name;
        transform.name = syncName;
    }

    [Command]
    public void CmdSetSize(int setSize)
    {
        size = setSize;
    }

    [Client]
    public void SyncName(string name)
    {
        // As the hook for syncName, it must store the value itself before renaming the object.
        syncName = name;
        transform.name = syncName;
    }

    [Client]
    public void SyncParentName(string name)
    {
    }

    SpriteRenderer defaultSprite;
    public int headPortrait;
    Guid teamId;

    Boolean isSetColor;
    Boolean isSetSkin;
    bool isTeam;

    bool lockSprite;

    bool unLocalPlayerSetLock;


    public int Networksize
    {
        get
        {
            return size;
        }
        set
        {
            // Goes through SetSyncVar so the change is flagged with this field's own bit and sent
            // to clients.
            base.SetSyncVar<int>(value, ref size, 4u);
        }
    }

    public string NetworkparentName
    {
        get
        {
            return parentName;
        }
        set
        {
            base.SetSyncVar<string>(value, ref parentName, 2u);
        }
    }

    /// <summary>
    /// Server-side handler that reads the packed size and calls CmdSetSize, logging an error
    /// instead when no server is active.
    /// </summary>
    protected static void InvokeCmdCmdSetSize(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSetSize called on client.");
        }
        else
        {
            ((PlayerChildSnyc)obj).CmdSetSize((int)reader.ReadPackedUInt32());
        }
    }

    /// <summary>
    /// Registers the CmdSetSize handler under kCmdCmdSetSize once, before the class is first used.
    /// </summary>
    static PlayerChildSnyc()
    {
        kCmdCmdSetSize = -1424423440;
        NetworkBehaviour.RegisterCommandDelegate(typeof(PlayerChildSnyc), kCmdCmdSetSize, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSetSize));
        NetworkCRC.RegisterBehaviour("PlayerChildSnyc", 0);
    }

    /// <summary>
    /// On a host CmdSetSize runs directly; otherwise the command ID, netId and size are written and
    /// sent on channel 0.
    /// </summary>
    public void CallCmdSetSize(int setSize)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdSetSize called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdSetSize(setSize);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdSetSize);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)setSize);
        base.SendCommandInternal(networkWriter, 0, "CmdSetSize");
    }

    /// <summary>
    /// Command ID shared by CallCmdSetSize, which writes it, and the handler registered for it.
    /// </summary>
    static int kCmdCmdSetSize;
}
