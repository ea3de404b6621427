// Stand-in for Unity's UNet (UnityEngine.Networking), plain and in one process: StartClient with no server
// in the process runs the room here too (host mode), spawned objects get a netId, commands and sync
// events go through a really serialised NetworkWriter to the delegate registered for their hash.
// No packet leaves the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute { public string hook; }
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)]
    public class ClientAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)]
    public class ServerAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Event)]
    public class SyncEventAttribute : Attribute { }

    public struct NetworkInstanceId
    {
        public uint Value;
        public NetworkInstanceId(uint value) { Value = value; }
        public override string ToString() { return Value.ToString(); }
    }

    public class NetworkConnection { }

    public class PlayerController
    {
        public short playerControllerId;
        public GameObject gameObject;
    }

    public class NetworkIdentity : Behaviour
    {
        public NetworkInstanceId netId { get; internal set; }
        public short playerControllerId { get; internal set; }
        public bool isLocalPlayer { get; internal set; }
    }

    public class NetworkCRC
    {
        public static void RegisterBehaviour(string name, int channel) { }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);
        private static readonly Dictionary<int, CmdDelegate> delegates = new Dictionary<int, CmdDelegate>();

        protected bool syncVarHookGuard;
        protected uint syncVarDirtyBits;

        private NetworkIdentity Identity { get { return GetComponent<NetworkIdentity>(); } }
        /// <summary>
        /// True whenever a server runs in the process, unlike UNet, where it also requires this
        /// object to have been spawned on the server.
        /// </summary>
        public bool isServer { get { return NetworkServer.active; } }
        public bool isClient { get { return NetworkClient.active; } }
        public bool isLocalPlayer { get { var id = Identity; return id != null && id.isLocalPlayer; } }
        public short playerControllerId { get { var id = Identity; return id == null ? (short)-1 : id.playerControllerId; } }
        public NetworkInstanceId netId { get { var id = Identity; return id == null ? new NetworkInstanceId() : id.netId; } }

        public virtual void OnStartServer() { }
        public virtual void OnStartLocalPlayer() { }
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) { return false; }
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }

        protected static void RegisterCommandDelegate(Type type, int cmdHash, CmdDelegate func) { delegates[cmdHash] = func; }
        protected static void RegisterEventDelegate(Type type, int cmdHash, CmdDelegate func) { delegates[cmdHash] = func; }

        protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit)
        {
            // Only marks the dirty bit and sets the field, unlike UNet, which also serialises
            // dirty SyncVars to clients.
            if (!Equals(value, fieldValue)) syncVarDirtyBits |= dirtyBit;
            fieldValue = value;
        }

        protected void SendCommandInternal(NetworkWriter writer, int channelId, string cmdName) { Deliver(writer); }
        protected void SendEventInternal(NetworkWriter writer, int channelId, string eventName) { Deliver(writer); }

        private void Deliver(NetworkWriter writer)
        {
            var reader = new NetworkReader(writer);
            // The two shorts and the netId written ahead of the hash are skipped. The delegate
            // runs at once, in this call, on the sending object, whatever netId was written,
            // unlike UNet, which sends the command to the server's copy.
            reader.ReadInt16();
            reader.ReadInt16();
            int hash = (int)reader.ReadPackedUInt32();
            reader.ReadNetworkId();
            CmdDelegate func;
            if (delegates.TryGetValue(hash, out func)) func(this, reader);
        }
    }

    public static class NetworkServer
    {
        private static uint nextId = 1;
        public static bool active { get; internal set; }
        public static bool localClientActive { get; internal set; }

        public static void Spawn(GameObject obj)
        {
            var id = obj.GetComponent<NetworkIdentity>() ?? obj.AddComponent<NetworkIdentity>();
            if (id.netId.Value == 0) id.netId = new NetworkInstanceId(nextId++);
            // Spawns even when the server is not active, unlike UNet, which logs an error and
            // spawns nothing.
            foreach (var b in obj.GetComponents<NetworkBehaviour>()) b.OnStartServer();
        }

        internal static void Reset()
        {
            active = localClientActive = NetworkClient.active = ClientScene.ready = false;
            ClientScene.localPlayers.Clear();
            ClientScene.serverPlayers.Clear();
            NetworkManager.singleton = null;
        }

        internal static void Start()
        {
            active = true;
            foreach (var go in Host.AllObjects(true).Where(o => o.GetComponent<NetworkIdentity>() != null).ToList())
                Spawn(go);
        }
    }

    public class NetworkClient
    {
        public static bool active { get; internal set; }
        public NetworkConnection connection = new NetworkConnection();
    }

    public static class ClientScene
    {
        public static bool ready { get; internal set; }
        public static readonly List<PlayerController> localPlayers = new List<PlayerController>();

        public static bool Ready(NetworkConnection conn) { ready = true; return true; }

        /// <summary>The players the server holds for this connection; it refuses a controller id already in use.</summary>
        internal static readonly List<PlayerController> serverPlayers = new List<PlayerController>();

        public static bool AddPlayer(short playerControllerId)
        {
            serverPlayers.RemoveAll(p => p.gameObject.destroyed);
            if (serverPlayers.Any(p => p.playerControllerId == playerControllerId))
            {
                Debug.LogError("AddPlayer: playerControllerId of " + playerControllerId + " already in use.");
                return false;
            }
            // The player prefab is built at once in this process, so NetworkManager.singleton and
            // its playerPrefab must already be set.
            var go = (GameObject)Object.Instantiate(NetworkManager.singleton.playerPrefab);
            var id = go.GetComponent<NetworkIdentity>() ?? go.AddComponent<NetworkIdentity>();
            id.playerControllerId = playerControllerId;
            id.isLocalPlayer = true;
            NetworkServer.Spawn(go);
            localPlayers.Add(new PlayerController { playerControllerId = playerControllerId, gameObject = go });
            serverPlayers.Add(localPlayers[localPlayers.Count - 1]);
            foreach (var b in go.GetComponents<NetworkBehaviour>()) b.OnStartLocalPlayer();
            return true;
        }

        public static bool RemovePlayer(short playerControllerId)
        {
            var p = localPlayers.FirstOrDefault(c => c.playerControllerId == playerControllerId);
            if (p == null) return false;
            localPlayers.Remove(p);
            serverPlayers.Remove(p);
            Object.Destroy(p.gameObject);
            return true;
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public GameObject playerPrefab;
        public List<GameObject> spawnPrefabs = new List<GameObject>();
        public List<Transform> startPositions = new List<Transform>();
        public NetworkClient client;

        void Awake() { singleton = this; }

        public void StartServer()
        {
            Debug.Log("NetworkManager.StartServer " + networkAddress + ":" + networkPort);
            NetworkServer.Start();
        }

        /// <summary>No server in this process: the room runs here too (host mode).</summary>
        public NetworkClient StartClient()
        {
            Debug.Log("NetworkManager.StartClient " + networkAddress + ":" + networkPort);
            client = new NetworkClient();
            NetworkClient.active = true;
            NetworkServer.localClientActive = true;
            if (!NetworkServer.active) NetworkServer.Start();
            return client;
        }

        public void StopClient()
        {
            NetworkClient.active = false;
            NetworkServer.localClientActive = false;
            // Also marks the server inactive, unlike UNet, where StopClient leaves the server
            // running.
            NetworkServer.active = false;
            ClientScene.ready = false;
            ClientScene.localPlayers.Clear();
            ClientScene.serverPlayers.Clear();
        }
    }

    public class NetworkWriter
    {
        private readonly MemoryStream stream = new MemoryStream();
        private readonly BinaryWriter writer;
        public NetworkWriter() { writer = new BinaryWriter(stream); }
        public byte[] ToArray() { writer.Flush(); return stream.ToArray(); }
        public void Write(short value) { writer.Write(value); }
        public void Write(bool value) { writer.Write(value); }
        public void Write(string value) { writer.Write(value ?? ""); }
        public void Write(Vector2 value) { writer.Write(value.x); writer.Write(value.y); }
        public void Write(Vector3 value) { writer.Write(value.x); writer.Write(value.y); writer.Write(value.z); }
        public void Write(NetworkInstanceId value) { WritePackedUInt32(value.Value); }

        /// <summary>
        /// Seven bits per byte, lowest group first, with the high bit meaning another byte follows:
        /// 300 gives 0xAC then 0x02. UNet packs differently, with one byte up to 240, so these
        /// bytes do not match its wire format.
        /// </summary>
        public void WritePackedUInt32(uint value)
        {
            do
            {
                byte b = (byte)(value & 0x7f);
                value >>= 7;
                writer.Write((byte)(value != 0 ? b | 0x80 : b));
            } while (value != 0);
        }
    }

    public class NetworkReader
    {
        private readonly BinaryReader reader;
        public NetworkReader(NetworkWriter writer) { reader = new BinaryReader(new MemoryStream(writer.ToArray())); }
        public short ReadInt16() { return reader.ReadInt16(); }
        public bool ReadBoolean() { return reader.ReadBoolean(); }
        public string ReadString() { return reader.ReadString(); }
        public Vector2 ReadVector2() { return new Vector2(reader.ReadSingle(), reader.ReadSingle()); }
        public Vector3 ReadVector3() { return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()); }
        public NetworkInstanceId ReadNetworkId() { return new NetworkInstanceId(ReadPackedUInt32()); }

        /// <summary>
        /// Mirrors WritePackedUInt32: 0xAC contributes 0x2C and continues, 0x02 adds 2 &lt;&lt; 7,
        /// which gives 300 again.
        /// </summary>
        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = reader.ReadByte();
                value |= (uint)(b & 0x7f) << shift;
                if ((b & 0x80) == 0) return value;
            }
        }
    }
}
