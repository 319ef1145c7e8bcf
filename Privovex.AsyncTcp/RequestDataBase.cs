/*
 * Shared base for the market and live connections. It owns the PacketAnalysis and sends through
 * whatever AsyncTcpClient is assigned from outside. Setting Connected to true sends a login
 * packet. A timer started in the constructor runs for the object's whole life, but it sends a
 * heartbeat only while Connected is true.
 */
using System;
using System.Threading;
using Privovex.Models.EventArg;

namespace Privovex.AsyncTcp
{
    /// <summary>
    /// 一条服务器连接的公共部分：连上后以 LoginUserId 登录，连接期间定时发送心跳
    /// </summary>
    public abstract class RequestDataBase : IRequestData
    {
        /// <summary>
        /// Milliseconds; the first tick also comes 30000 ms after construction.
        /// </summary>
        private const int HeartbeatPeriod = 30000;
        private readonly Timer heartbeatTimer;
        private bool connected;

        protected RequestDataBase()
        {
            Analysis = new PacketAnalysis();
            heartbeatTimer = new Timer(SendHeartbeat, null, HeartbeatPeriod, HeartbeatPeriod);
        }

        public PacketAnalysis Analysis { get; private set; }

        public AsyncTcpClient TcpClient { get; set; }

        /// <summary>
        /// 连接后用于登录的用户
        /// </summary>
        public int LoginUserId { get; set; }

        public bool Connected
        {
            get { return connected; }
            set
            {
                // LoginUserId must be set before this, because the login packet uses its current
                // value. Setting true again sends the login again.
                connected = value;
                if (value)
                {
                    Send(Analysis.RequestLogin(LoginUserId.ToString(), 1));
                }
            }
        }

        public abstract void AnalyzeData(short kind, byte[] data, byte command, int sessionId);

        protected void Send(byte[] packet)
        {
            var client = TcpClient;
            // Without an assigned client the packet is dropped silently.
            if (client != null)
            {
                client.Send(packet);
            }
        }

        /// <summary>
        /// Handlers run synchronously on the caller's thread, which is the receive thread for
        /// incoming data.
        /// </summary>
        protected void Raise<T>(EventHandler<GenericEventArgs<T>> handler, T data)
        {
            if (handler != null)
            {
                handler(this, new GenericEventArgs<T>(data));
            }
        }

        private void SendHeartbeat(object state)
        {
            if (Connected)
            {
                Send(Analysis.RequestHeartbeat());
            }
        }
    }
}
