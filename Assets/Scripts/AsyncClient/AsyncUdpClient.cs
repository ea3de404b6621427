/*
 * Each frame sends a fixed ASCII payload over UDP to a server whose IP comes from configuration,
 * on port 8002, and starts an asynchronous receive unless one is still pending. The receive
 * callback logs the reply as UTF-8 and clears the pending flag so the next frame can receive
 * again. The socket, endpoint, buffer and flag are static, so every instance of this component
 * shares them. Start must run before Update, because Start creates the socket.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;


namespace AsyncClient
{
    public class UdpState
    {
        /// <summary>
        /// Length of the buffer each UdpState allocates.
        /// </summary>
        public const int BufferSize = 1024;

        public byte[] buffer = new byte[BufferSize];
        public UdpClient udpClient;
        public IPEndPoint ipEndPoint;
        public int counter;

        public UdpState()
        {
        }

    }

    public class AsyncUdpClient : MonoBehaviour
    {

        /// <summary>
        /// Static, so a second instance's Start replaces the socket that the callbacks of the first
        /// one use.
        /// </summary>
        private static Socket clientSocket;
        private static EndPoint epServer;
        private static byte[] receiveData;
        /// <summary>
        /// Volatile because Update sets it on Unity's main thread, while ReceiveData clears it on
        /// the thread that completes the asynchronous receive.
        /// </summary>
        private static volatile bool receiving; //上一次接收未完成时不再接收

        public void Start()
        {

            //创建udp套接字  
            clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            receiving = false;

            //server endpoint，IP + 端口  
            IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Parse(ConfigurationFile.GetConfig("UDPAddress")), 8002);
            epServer = ipEndPoint;

        }

        void Update()
        {
            // The payload is this literal text, not console input.
            String strSend = "Console.ReadLine";

            if (strSend == "exit")
                return;

            //负载  
            byte[] data = Encoding.ASCII.GetBytes(strSend);

            //发送数据到server  
            clientSocket.BeginSendTo(data, 0, data.Length, SocketFlags.None, epServer, new AsyncCallback(SendData), null);

            if (receiving)
                return;
            receiving = true;

            // A fresh buffer is allocated for each receive, and ReceiveData reads from it.
            receiveData = new byte[1024];

            //接收服务器反馈信息  
            clientSocket.BeginReceiveFrom(receiveData, 0, receiveData.Length, SocketFlags.None, ref epServer, new AsyncCallback(ReceiveData), null);
        }
        //发送过程  
        private static void SendData(IAsyncResult iar)
        {
            clientSocket.EndSend(iar);

        }

        private static void ReceiveData(IAsyncResult iar)
        {

            //server反馈回来数据了，开始解析输出  

            int bytesRead = clientSocket.EndReceive(iar);

            // Only the first bytesRead bytes of the buffer hold the reply.
            Debug.Log("Server: " + Encoding.UTF8.GetString(receiveData, 0, bytesRead));
            receiving = false;

        }
    }
}
