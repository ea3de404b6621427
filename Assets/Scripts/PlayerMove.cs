/*
 * Moves one player body and keeps its position in step across the network. The local player's body
 * steers itself each frame, either sliding along a split direction for about a second or blending
 * the joystick with a pull toward the parent's center point. Every fifth frame it packs its
 * position into one int and sends it to the server as a command. The server stores that int in a
 * synced field, and other clients receive it through a hook that keeps the previous value, which
 * they use to extrapolate and smooth the remote body. PlayerParentManager supplies the shared
 * center point and collider radius, and PlayerSnycData supplies prop use and size, which also
 * drive the prop effects and sounds here.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 玩家同步
/// </summary>
public class PlayerMove : NetworkBehaviour
{
    /// <summary>
    /// 分离方向
    /// </summary>
    public Vector2 splitDirection = Vector2.zero;
    /// <summary>
    /// 分离计时
    /// </summary>
    private float splitTime;
    /// <summary>
    /// 是否分离
    /// </summary>
    public bool isSplit=true;
    /// <summary>
    /// 分离速度
    /// </summary>
    private float splitSpeed =50;
    /// <summary>
    /// 客户端位置信息
    /// </summary>
    [SyncVar(hook = "SyncPositionValues")]
    private int syncPos;
    /// <summary>
    /// 其他玩家的方向代替位置（暂时无用）
    /// </summary>
    private Vector2 syncDirection;
    /// <summary>
    /// 父物体控制脚本
    /// </summary>
    private PlayerParentManager playerParent;
    /// <summary>
    /// 摇杆方向
    /// </summary>
    private Vector3 JoystickDirection =new Vector3();
    /// <summary>
    /// 移动速度
    /// </summary>
    private float moveSpeed = 50;
    /// <summary>
    /// 子物体体重信息同步脚本
    /// </summary>
    [SerializeField]
    private PlayerChildSnyc playerChildSnyc;
    /// <summary>
    /// 碰撞体
    /// </summary>
    [SerializeField]
    private CircleCollider2D collider;
    /// <summary>
    /// 合体计时
    /// </summary>
    private float mergeTime;
    /// <summary>
    /// 开始新的位置信息
    /// </summary>
    private bool startPos = false;
    /// <summary>
    /// 玩家指向
    /// </summary>
    [SerializeField]
    private Transform pointTo;
    /// <summary>
    /// 上一次记录的位置
    /// </summary>
    private Vector2 orSyncPos=Vector2.zero;
    /// <summary>
    /// 玩家道具信息数据类
    /// </summary>
    private PlayerSnycData playerSnycData;
    /// <summary>
    /// 道具特效窗口
    /// </summary>
    [SerializeField]
    private GameObject propObjcet;
    /// <summary>
    /// 声音信息公共组件
    /// </summary>
    private Transform sounds;
    /// <summary>
    /// 声音锁
    /// </summary>
    private bool soundLock=false;
    /// <summary>
    /// 增加的移速
    /// </summary>
    private float addSpeed;
    /// <summary>
    /// 基础数据
    /// </summary>
    private BasicProfile basicProfile;
    /// <summary>
    /// 附加速度道具数据
    /// </summary>
    private AddSpeedProp addSpeedProp;

    /// <summary>
    /// 对象初始化
    /// </summary>
    public override void OnStartLocalPlayer()
    {
        // Re-parents the body under the scene object "PlayerParent", so the parent's center point,
        // camera and merge logic include it; that object must exist in the scene.
        Transform parent = GameObject.Find("PlayerParent").transform;
        playerParent = parent.GetComponent<PlayerParentManager>();
        PlayerParentManager.PlayerInitData playerInitData=new PlayerParentManager.PlayerInitData();
        transform.parent = parent;
        playerChildSnyc.NetworkparentName = playerParent.parentName;        
        // When init data is stored under this body's playerControllerId, the body takes its start
        // position, split flag, direction and speed from it; the size goes through a command so
        // the server holds it.
        if (playerParent.playerInitData.ContainsKey(playerControllerId))
        {
            playerInitData = playerParent.playerInitData[playerControllerId];
            transform.position = playerInitData.startPos;
            isSplit = playerInitData.isSplit;
            splitDirection = playerInitData.splitDirection;
            splitSpeed = playerInitData.splitSpeed;
            playerChildSnyc.CallCmdSetSize(playerInitData.size);
        }
        else
        {
            // Without stored data the body starts unsplit at a random position, and the server
            // copy is told the split flag too, so both sides agree.
            isSplit = false;
            CallCmdSendIsSplit(false);
            transform.position = GlobalData.GetRandomPos();
        }
        // Sends the starting position at once, so remote clients do not keep the zero default,
        // which they read as "no position yet".
        CallCmdSendPos(VectorToInt(transform.position));

        pointTo.gameObject.SetActive(true);
        basicProfile = BasicProfile.Instance();
    }
    /// <summary>
    /// 玩家初始化
    /// </summary>
    void Start()
    {
        // Remote copies on this machine lose their collider and rigidbody so only the owning
        // client's physics moves them, and they snap to the last synced position.
        if (!isLocalPlayer)
        {
            Destroy(GetComponent<CircleCollider2D>());
            Destroy(GetComponent<Rigidbody2D>());
            transform.position = IntToVector(syncPos);
        }
        // The lookup can find nothing at this point; Update repeats it every frame until a
        // PlayerSnycData is found.
        playerSnycData = transform.GetComponentInParent<PlayerSnycData>();
    }
    /// <summary>
    /// 运动客户端或服务端
    /// </summary>
    void Update()
    {
        if (isLocalPlayer)
        {
            // The collider follows the parent's radius every frame, so the shrink and regrow from
            // the parent's merge coroutine reach the physics.
            collider.radius = playerParent.radius;
            if (isSplit)
            {
                // splitTime counts seconds in split mode; once it passes 1 second, normal steering
                // takes over and the server copy of isSplit is cleared.
                splitTime += Time.deltaTime;
                if (splitTime > 1)
                {
                    isSplit = false;
                    CallCmdSendIsSplit(false);
                }
                // A zero direction would leave the body standing still, so a rightward default is
                // used instead.
                if (splitDirection == Vector2.zero)
                {
                    splitDirection = new Vector2(0.5f,0);
                }
                transform.Translate(splitDirection* Time.deltaTime* splitSpeed);
                Quaternion quaternion = new Quaternion();
                // The acos of the dot with +x gives only 0 to 180 degrees, so the sign of y picks
                // the side: direction (0,-1) gives acos(0) = 90, and y < 0 turns it into -90,
                // pointing the arrow down.
                float value = Mathf.Acos(Vector3.Dot(splitDirection.normalized, new Vector3(1, 0, 0))) * Mathf.Rad2Deg;
                if (splitDirection.normalized.y > 0)
                {
                    quaternion.eulerAngles = new Vector3(0, 0, value);
                }
                else
                {
                    quaternion.eulerAngles = new Vector3(0, 0, -value);
                }
                pointTo.rotation = quaternion;
            }
            else
            {
                // Speed comes from the size-based speed plus any prop bonus held in addSpeed.
                moveSpeed = GlobalData.GetSpeed(playerChildSnyc.size) + addSpeed;                
                JoystickDirection = JoystickManager.direction;
                // directionAverage points from the body toward the group center shifted by the
                // stick, and the 9:1 blend mostly follows the stick while pulling the bodies
                // together. For example, stick (1,0) with pull (0,1) gives (0.9,0.1).
                Vector3 directionAverage = (playerParent.centerPoint + JoystickDirection - transform.position).normalized;
                Vector3 resultantDirection = (JoystickDirection* 9 + directionAverage*1)/10;
                transform.Translate(resultantDirection * Time.deltaTime * moveSpeed);
                Quaternion quaternion = new Quaternion();
                float value = Mathf.Acos(Vector3.Dot(resultantDirection.normalized, new Vector3(1, 0, 0))) * Mathf.Rad2Deg;
                if (resultantDirection.normalized.y > 0)
                {
                    quaternion.eulerAngles = new Vector3(0, 0, value);
                }
                else
                {
                    quaternion.eulerAngles = new Vector3(0, 0, -value);
                }
                pointTo.rotation = quaternion;
            }
            // send counts Update frames, and a position command goes out on every fifth frame.
            send++;
            if (send%5==0)
            {
                CallCmdSendPos(VectorToInt(transform.position));
            }
        }
        else if (!isServer)
        {
            // On a pure client the remote body snaps to the synced position until a non-zero one
            // arrives, because (0,0) counts as not yet received.
            if (!startPos)
            {
                if (IntToVector(syncPos) != Vector2.zero)
                {
                    startPos = true;
                }
                transform.position = IntToVector(syncPos);
            }
            else
            {
                moveSpeed = GlobalData.GetSpeed(playerChildSnyc.size);
                // Extrapolates 2 units ahead along the last step from the previous to the current
                // synced position. For example, previous (10,10) and current (11,10) give a target
                // of (13,10).
                Vector2 target = IntToVector(syncPos) + (IntToVector(syncPos) - orSyncPos).normalized * 2;
                // Targets outside the 0 to 200 square fall back to the synced position itself, so
                // the prediction never aims past that range.
                if (!(target.x > 0 && target.x <= 200 && target.y > 0 && target.y < 200))
                {
                    target= IntToVector(syncPos);
                }
                // The easing rate grows with the size-based speed, and the +1 keeps the body
                // moving even when that speed is 0.
                transform.position = Vector3.Lerp(transform.position, target, (moveSpeed+1)* Time.deltaTime);
            }
        }

        if (playerSnycData == null)
        {
            playerSnycData = transform.GetComponentInParent<PlayerSnycData>();
        }
        else
        {
            // With no prop in use, the speed bonus is cleared and the prop effect is hidden,
            // except for prop 4001, whose object stays active.
            if (!playerSnycData.usePropInfo)
            {
                addSpeed = 0;
                if (playerSnycData.propID !=4001)
                {
                    propObjcet.SetActive(false);
                }
                // soundLock flips on each change between using and not using a prop, so Stop and
                // Play run once per change rather than every frame.
                if (!soundLock)
                {
                    soundLock = true;
                    if (sounds == null)
                    {
                        // The sound holder is found by the instantiated prop name and then cached;
                        // once found, it is not looked up again.
                        sounds = propObjcet.transform.FindChild("Prop-" + playerSnycData.propID + "(Clone)");
                    }
                    if (sounds != null)
                    {
                        AudioSource playSound = sounds.FindChild("Sounds").GetComponent<AudioSource>();
                        if (playSound.isPlaying)
                        {
                            playSound.Stop();
                        }
                    }
                }
            }
            else
            {
                propObjcet.SetActive(true);
                if (soundLock)
                {
                    soundLock = false;
                    if (sounds == null)
                    {
                        sounds = propObjcet.transform.FindChild("Prop-" + playerSnycData.propID + "(Clone)");
                    }
                    if (sounds != null)
                    {
                        AudioSource playSound = sounds.FindChild("Sounds").GetComponent<AudioSource>();
                        playSound.Play();
                    }
                }

                // Only the owning client applies prop 4004's bonus, which is the buffRate of the
                // prop's skill parsed from text; it is added to the speed on the next frame.
                if (playerSnycData.propID == 4004 && isLocalPlayer)
                {
                    addSpeed = float.Parse(basicProfile.skillsData[basicProfile.propsData[playerSnycData.propID].skillID].buffRate);
                }
            }
        }
    }
    /// <summary>
    /// 客户端位置同步值
    /// </summary>
    /// <param name="pos">服务器同步值</param>
    [Client]
    void SyncPositionValues(int pos)
    {
        // An incoming value reaches syncPos only through this hook. Remote bodies keep the old
        // value in orSyncPos for extrapolation, while the local body ignores echoes of its own
        // position.
        if (!isLocalPlayer)
        {
            orSyncPos = IntToVector(syncPos);
            syncPos = pos;
        }
    }
    /// <summary>
    /// Frame counter for the position send on every fifth frame.
    /// </summary>
    int send = 0;
    /// <summary>
    /// 向服务器发送信息
    /// </summary>
    /// <param name="pos">压缩信息</param>
    [Command]
    void CmdSendPos(int pos)
    {
        // Runs on the server: it stores the packed position, records it as the previous value and
        // moves the server copy there.
        syncPos = pos;
        orSyncPos = IntToVector(syncPos);
        transform.position = IntToVector(syncPos);
    }
    /// <summary>
    /// 更改移动控制位
    /// </summary>
    /// <param name="isSplit">改变后的值</param>
    [Command]
    void CmdSendIsSplit(bool isSplit)
    {
        this.isSplit = isSplit;
    }
    /// <summary>
    /// 玩家碰撞后锁定碰撞加速运动
    /// </summary>
    /// <param name="other">碰撞信息</param>
    void OnCollisionStay2D(Collision2D other)
    {
        // Touching another body under the same parent sets the parent's lockCollision flag, which
        // feeds its merge timer.
        if (other.transform.parent == transform.parent)
        {
            playerParent.lockCollision = true;
        }
    }
    /// <summary>
    /// 解压一个2位小数浮点数值的4位整数值
    /// </summary>
    /// <param name="a">压缩后的值</param>
    public Vector2 IntToVector(int a)
    {
        // Reverses VectorToInt: 1230567 / 10000 = 123 gives x = 12.3, and the remainder 567 gives
        // y = 56.7, so the lower four digits hold y × 10.
        return new Vector2((a / 10000) / 10.0f, (a - (a / 10000) * 10000) / 10.0f);
    }
    /// <summary>
    /// 将一个2位小数浮点数值压缩为4位的整数值
    /// </summary>
    /// <param name="pos">压缩前的值</param>
    public int VectorToInt(Vector2 pos)
    {
        // Packs the position to one decimal by truncation, clamping a negative y to 0. For
        // example, (12.34, 56.78) becomes 123 and 567, and 123 × 10000 + 567 = 1230567.
        int posx = (int)(pos.x * 10f);
        int posy = (int)((pos.y < 0 ? 0 : pos.y) * 10f);
        return posx * 10000 + posy;
    }

    private void UNetVersion()
    {
    }

    public int NetworksyncPos
    {
        get
        {
            return syncPos;
        }
        set
        {
            // Bit 1 is the dirty flag that OnSerialize checks for syncPos.
            uint dirtyBit = 1;
            // On a host the hook runs locally once, and syncVarHookGuard stops it from re-entering
            // if the hook assigns the property again.
            if (NetworkServer.localClientActive && !base.syncVarHookGuard)
            {
                base.syncVarHookGuard = true;
                this.SyncPositionValues(value);
                base.syncVarHookGuard = false;
            }
            base.SetSyncVar<int>(value, ref syncPos, dirtyBit);
        }
    }

    protected static void InvokeCmdCmdSendPos(NetworkBehaviour obj, NetworkReader reader)
    {
        // The command runs only while a server is active; otherwise the call is logged and
        // dropped. The argument is read as a packed uint and cast back to int, matching
        // CallCmdSendPos.
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSendPos called on client.");
        }
        else
        {
            ((PlayerMove)obj).CmdSendPos((int)reader.ReadPackedUInt32());
        }
    }

    protected static void InvokeCmdCmdSendIsSplit(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSendIsSplit called on client.");
        }
        else
        {
            ((PlayerMove)obj).CmdSendIsSplit(reader.ReadBoolean());
        }
    }

    static PlayerMove()
    {
        // Registers each command handler under a fixed id, so incoming command messages with that
        // id reach the matching Invoke method; the CallCmd methods write the same ids.
        kCmdCmdSendPos = -170799206;
        NetworkBehaviour.RegisterCommandDelegate(typeof(PlayerMove), kCmdCmdSendPos, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSendPos));
        kCmdCmdSendIsSplit = -1513762218;
        NetworkBehaviour.RegisterCommandDelegate(typeof(PlayerMove), kCmdCmdSendIsSplit, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdSendIsSplit));
        NetworkCRC.RegisterBehaviour("PlayerMove", 0);
    }

    public void CallCmdSendPos(int pos)
    {
        // Callers must be on an active client. On a host the command runs in place; otherwise the
        // message is built from a header, the command id, this object's netId and the packed
        // argument, then sent on channel 0.
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdSendPos called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdSendPos(pos);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdSendPos);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.WritePackedUInt32((uint)pos);
        base.SendCommandInternal(networkWriter, 0, "CmdSendPos");
    }
    /// <summary>
    /// Follows the same pattern as CallCmdSendPos, with a bool argument.
    /// </summary>
    public void CallCmdSendIsSplit(bool isSp)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Command function CmdSendIsSplit called on server.");
            return;
        }
        if (base.isServer)
        {
            this.CmdSendIsSplit(isSp);
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)5);
        networkWriter.WritePackedUInt32((uint)kCmdCmdSendIsSplit);
        networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(isSp);
        base.SendCommandInternal(networkWriter, 0, "CmdSendIsSplit");
    }

    static int kCmdCmdSendPos;
    static int kCmdCmdSendIsSplit;
    /// <summary>
    /// A full send writes only syncPos. A delta send writes the dirty mask and then syncPos if bit
    /// 1 is set, and still writes the mask when nothing changed, so the reader always finds one;
    /// the return value tells whether syncPos was written.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        if (forceAll)
        {
            writer.WritePackedUInt32((uint)syncPos);
            return true;
        }
        bool wroteDirtyBits = false;
        if ((base.syncVarDirtyBits & 1u) != 0u)
        {
            if (!wroteDirtyBits)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                wroteDirtyBits = true;
            }
            writer.WritePackedUInt32((uint)syncPos);
        }
        if (!wroteDirtyBits)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }
        return wroteDirtyBits;
    }

    /// <summary>
    /// The initial value is stored directly without the hook, so orSyncPos keeps its zero default;
    /// later updates go through SyncPositionValues.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        if (initialState)
        {
            syncPos = (int)reader.ReadPackedUInt32();
            return;
        }
        int dirtyBits = (int)reader.ReadPackedUInt32();
        if ((dirtyBits & 1) != 0)
        {
            this.SyncPositionValues((int)reader.ReadPackedUInt32());
        }
    }
}
