// Stand-in for the device and legacy-network parts of Unity: AndroidJavaClass/AndroidJavaObject log each
// call and answer nothing (no Android SDK here, a pay call is never answered as paid); WWW does a plain
// HTTP GET; the legacy Network/NetworkView RPC only logs and never opens a socket.
using System;
using System.Net;
using System.Threading;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }

        public void Call(string method, params object[] args)
        {
            Debug.Log("AndroidJava " + className + "." + method + "(" + string.Join(", ", args) + ")");
        }

        public T GetStatic<T>(string field)
        {
            Debug.Log("AndroidJava " + className + "." + field);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + field) : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class WWW
    {
        private volatile bool finished;
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return finished; } }

        public WWW(string url)
        {
            new Thread(() =>
            {
                try
                {
                    using (var client = new WebClient()) text = client.DownloadString(url);
                }
                catch (Exception e) { error = e.Message; }
                finished = true;
            }) { IsBackground = true }.Start();
        }
    }

    public enum RPCMode { Server, Others, All }

    public struct NetworkViewID
    {
        public int id;
        public override string ToString() { return "NetworkViewID " + id; }
    }

    public class Network
    {
        public static void Connect(string ip, int port) { Debug.Log("Network.Connect " + ip + ":" + port); }
    }

    public class NetworkView : Behaviour
    {
        public NetworkViewID viewID;
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            Debug.Log("NetworkView.RPC " + name + " " + mode + " " + string.Join(", ", args));
        }
    }
}
