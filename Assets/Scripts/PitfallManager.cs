/*
 * Runs a networked pit whose integer size is a synchronized variable: the server grows it over
 * time and when hit, and shrinks it while large, and every peer scales the sprite to follow it.
 * When a player falls in, the server broadcasts the player's name, hides the pit and moves it
 * away. After five seconds it respawns at a random spot with size 64. Position changes and falls
 * reach clients as sync events that are written by hand and registered in the static constructor.
 * Size travels in OnSerialize and OnDeserialize under dirty bit 1.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PitfallManager : NetworkBehaviour
{
    //大小：字体和陷阱
    public int spiltCount = 20;
    [SyncVar]
    public int size = 64;
    private int orSize;
    private float sizeTime;
    private float addByTime;

    [SerializeField]
    private Transform playerParentTransform;//玩家父节点


    /// <summary>
    /// 削减，10秒/100
    /// </summary>
    private float attenuation;

    private float resurgenceTime;//重生时间

    private bool resurgenceLock;//防止连续两次触发碰撞，一个重生锁

    [SerializeField]
    private SpriteRenderer sprite;
    [SerializeField]
    private SphereCollider collider;

    private static int kEventPitfallDelegate;
    private static int kEventSetPositionDelegate;


    //开启事件
    public delegate void SetPositionDelegate(Vector3 pos);
    /// <summary>
    /// event是修饰符放在通知前
    /// </summary>
    [SyncEvent]
    public event SetPositionDelegate EventSetPosition;

    //开启事件
    public delegate void PitfallDelegate(string name);
    /// <summary>
    /// event是修饰符放在通知前
    /// </summary>
    [SyncEvent]
    public event PitfallDelegate EventPitfall;


    /// <summary>
    /// Starts this instance.
    /// </summary>
    void Start()
    {
        // Only clients subscribe, because the server already applies position and hiding itself
        // before it sends the events.
        if (!isServer) {
            EventSetPosition += SetPosition;
            EventPitfall += OnClientEventPitfall;
        }
        // Replaces the serialized sprite and collider references with components found on this
        // object.
        sprite = GetComponent<SpriteRenderer>();
        collider = GetComponent<SphereCollider>();
	}

    void OnDisable()
    {
        if (!isServer)
        {
           try{
                EventSetPosition -= SetPosition;
            }
            catch(System.Exception e) { }
            try
            {
                EventPitfall -= OnClientEventPitfall;
            }
            catch (System.Exception e) { }
        }
    }

    /// <summary>
    /// Ons the client event pitfall.
    /// </summary>
    /// <param name="name">Name.</param>
    private void OnClientEventPitfall(string name)
    {
        sprite.enabled = false;
        collider.enabled = false;
        resurgenceLock = true;

        // The name is matched against a direct child of playerParentTransform; only the local
        // player's component reacts.
        Transform playerTransform = playerParentTransform.FindChild(name);
        if (playerTransform == null) return;
        PlayerEvenManager target = playerTransform.GetComponent<PlayerEvenManager>();
        if (target == null || !target.isLocalPlayer) return;

        // Passes the pit centre and the distance to its "LaunchPoint" child, which sets how far
        // the player is thrown.
        target.OnPitfall(transform.position, Vector3.Distance(transform.position, transform.FindChild("LaunchPoint").position));
    }



    /// <summary>
    /// Ons the server event pitfall.服务器结束
    /// </summary>
    [Server]
    public void OnServerEventPitfall(string name)
    {
        if (!NetworkServer.active)
        {
            Debug.LogWarning("[Server] function 'System.Void PitfallManager::OnServerEventPitfall(System.String)' called on client");
            return;
        }
        // The event is sent before the pit is hidden; the clients then hide it themselves in
        // OnClientEventPitfall.
        CallPitfallDelegate(name);
        sprite.enabled = false;
        collider.enabled = false;
        resurgenceLock = true;

        //隐藏位置，取消服务器自我显示才是正确的
       transform.position = new Vector3(-10000, 0, 0);
    }

    public int Networksize
    {
        get
        {
            return size;
        }
        set
        {
            // Going through SetSyncVar marks dirty bit 1, so the new size is sent in the next
            // OnSerialize.
            SetSyncVar(value, ref size, 1);
        }
    }

    void FixedUpdate()
    {
        if (isServer)
        {
            if (size > 100)
            {
                // Per fixed step, the leak grows by a ten-thousandth of size: at size 200 it adds
                // 0.02, so after 51 steps it passes 1.
                attenuation += 0.0001f * size;
            }
            if (attenuation > 1)
            {
                // Only the whole part comes off size; the fraction carries over to the next step.
                Networksize = size -(int)attenuation;
                attenuation -= (int)attenuation;
            }
        }
    }
    /// <summary>
    /// Updates the is every frame.
    /// </summary>
    void Update()
    {
        // A new size starts a lerp of about two seconds, because sizeTime grows by half the frame
        // time and ends the lerp once it passes 1.
        if (orSize != size)//大小改变过
        {
            float pitfallLocalScale;//边长
            if (size < 5)//小于5的时候
            {
                pitfallLocalScale = 0;
            }
            else
            {
                // The side is the cube root of size, so volume follows size: size 64 gives 4,
                // shown as 4 / 1.5 ≈ 2.67.
                pitfallLocalScale = Mathf.Pow(size, 0.33333334f);
            }

            Vector3 scale = new Vector3(pitfallLocalScale, pitfallLocalScale, pitfallLocalScale);
            sizeTime += Time.deltaTime/2;
            transform.localScale = Vector3.Lerp(transform.localScale, scale / 1.5f, sizeTime);
            if (sizeTime > 1)
            {
                orSize = size;
            }
        }
        else
        {
            sizeTime = 0;
        }
        // Growth is server-only: +10 every 30 seconds until size reaches 1264; subtracting 30
        // keeps the overshoot.
        if (isServer && size < 1264)
        {
            addByTime += Time.deltaTime;
            if (addByTime > 30)//30秒
            {
                Networksize = size + 10;
                addByTime -= 30;
            }
        }

        // Set by either fall handler; five seconds later the pit reappears.
        if (resurgenceLock)//重生锁开启
        {
            resurgenceTime += Time.deltaTime;
            if (resurgenceTime > 5)
            {
                resurgenceTime = 0;
                resurgenceLock = false;

                if (isServer)
                {
                    //重生位置
                    Vector3 vector = new Vector3(Random.value * 200 + 255, Random.value * 200, 0);
                    transform.position = vector;

                    CallSetPositionDelegate(transform.position);
                }

                sprite.enabled = true;
                collider.enabled = true;
                // Respawn always resets size to 64.
                Networksize = 64;
                
            }
        }
    }
    /// <summary>
    /// Raises the collider enter event.射线发生碰撞
    /// </summary>
    /// <param name="other">Other.</param>
    void OnTriggerEnter(Collider other)
    {
        if (isServer)//服务器端才响应
        {
            // Only a collider named exactly "Launch" counts: the pit moves one unit directly away
            // from it, grows by 5, and the launch object is destroyed.
            if (other.name == "Launch")
            {
                Vector3 pushDirection = (transform.position - other.transform.position).normalized;
                transform.position += pushDirection;
                Destroy(other.gameObject);
                Networksize = size + 5;

                //发送位置通知
                CallSetPositionDelegate(transform.position);
            }
        }
    }



    private void SetPosition(Vector3 pos)
    {
        transform.position = pos;
    }
    void UNetVersion()
    {
        
    }

    /// <summary>
    /// Runs on a client when the pitfall event arrives; if nothing is subscribed, the name is left
    /// unread.
    /// </summary>
    protected static void InvokeSyncEventPitfallDelegate(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Event PitfallDelegate called on server.");
            return;
        }

        if (((PitfallManager)obj).EventPitfall == null)
            return;
        ((PitfallManager)obj).EventPitfall(reader.ReadString());
    }
    public void CallPitfallDelegate(string name)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Event EventPitfall called on client.");
            return;
        }
        // The message holds a fixed two-short header, the event id registered in the static
        // constructor, this object's netId, then the player name; the receiving Invoke method
        // reads only that last value.
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)7);
        networkWriter.WritePackedUInt32((uint)PitfallManager.kEventPitfallDelegate);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(name);
        SendEventInternal(networkWriter, 0, "PitfallDelegate");
    }
    protected static void InvokeSyncEventSetPositionDelegate(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("Event SetPositionDelegate called on server.");
            return;
        }

        if (((PitfallManager)obj).EventSetPosition == null)
            return;
        ((PitfallManager)obj).EventSetPosition(reader.ReadVector3());
    }
    /// <summary>
    /// Built like CallPitfallDelegate, but carries a Vector3 that
    /// InvokeSyncEventSetPositionDelegate reads back with ReadVector3.
    /// </summary>
    public void CallSetPositionDelegate(Vector3 pos)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Event EventSetPosition called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)7);
        networkWriter.WritePackedUInt32((uint)PitfallManager.kEventSetPositionDelegate);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(pos);
        SendEventInternal(networkWriter, 0, "SetPositionDelegate");
    }
    /// <summary>
    /// Links each event id to its Invoke method; the Call methods write the same ids, so both sides
    /// must agree on them.
    /// </summary>
    static PitfallManager()
    {
        PitfallManager.kEventPitfallDelegate = -1278143944;
        NetworkBehaviour.RegisterEventDelegate(typeof(PitfallManager), PitfallManager.kEventPitfallDelegate, new NetworkBehaviour.CmdDelegate(PitfallManager.InvokeSyncEventPitfallDelegate));
        PitfallManager.kEventSetPositionDelegate = 239229645;
        NetworkBehaviour.RegisterEventDelegate(typeof(PitfallManager), PitfallManager.kEventSetPositionDelegate, new NetworkBehaviour.CmdDelegate(PitfallManager.InvokeSyncEventSetPositionDelegate));
        NetworkCRC.RegisterBehaviour("PitfallManager", 0);
    }
    /// <summary>
    /// A full write sends only size and returns true; a delta write sends the dirty mask, then size
    /// if bit 1 is set, and returns false when nothing changed.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        if (forceAll)
        {
            writer.WritePackedUInt32((uint)this.size);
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
            writer.WritePackedUInt32((uint)this.size);
        }
        if (!wroteDirtyBits)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }
        return wroteDirtyBits;
    }

    /// <summary>
    /// The read order must match OnSerialize: size alone for the initial state, otherwise the dirty
    /// mask followed by size when bit 1 is set.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        if (initialState)
        {
            this.size = (int)reader.ReadPackedUInt32();
            return;
        }
        int dirtyBits = (int)reader.ReadPackedUInt32();
        if ((dirtyBits & 1) != 0)
        {
            this.size = (int)reader.ReadPackedUInt32();
        }
    }
}
