/*
 * Keeps a TCP client connected to one server and turns the bytes it receives into packets for an
 * IRequestData. Read events only enqueue buffers. A 200 ms timer takes one buffer per tick and
 * puts any leftover partial packet in front of it, and AnalyzePacket then parses the heads, passes
 * each body on and recurses on trailing bytes. The timer is paused during a tick and re-armed by
 * the analysis path, so ticks do not overlap. Any connect, read or write failure starts one retry
 * timer that calls Connect until a connection is made.
 */
namespace Privovex.AsyncTcp
{
    using Privovex.DataHub;
    using Privovex.Log4net;
    using Privovex.Models;
    using Privovex.Models.EventArg;
    using System;
    using System.Collections.Concurrent;
    using System.Threading;

    public class ConnectionManager : IDisposable
    {
        private readonly PacketAnalysis analysis;
        /// <summary>
        /// Bytes of an incomplete packet kept from an earlier tick; StartAnalyzePacket puts them in
        /// front of the next dequeued buffer and clears this field.
        /// </summary>
        private byte[] needAnalyzeData;
        private readonly IRequestData requestData;
        /// <summary>
        /// Drives StartAnalyzePacket; it is paused at the start of each tick and re-armed by
        /// StartAnalyzeTimer, so only one analysis runs at a time.
        /// </summary>
        private Timer timerAnalyzePacket;
        /// <summary>
        /// Non-null only while reconnecting: ReconnectToServer creates it and OnConnected disposes
        /// it, so its presence marks a connection as a reconnect.
        /// </summary>
        private Timer timerNetwork;
        private readonly AsyncTcpClient tcpClient;
        public event EventHandler<GenericEventArgs<bool>> connectServerHandler;
        /// <summary>
        /// Filled by the client's read callback and drained one buffer per tick, so reading never
        /// waits on parsing.
        /// </summary>
        private readonly ConcurrentQueue<byte[]> dataQueue = new ConcurrentQueue<byte[]>();

        /// <summary>
        /// With autoConnect false the caller must call ServerInit to connect; the analysis timer
        /// starts either way.
        /// </summary>
        public ConnectionManager(IRequestData requestData, AsyncTcpClient tcpClient, PacketAnalysis analysis, string serverName, bool autoConnect = true)
        {
            this.IsServerClosed = false;
            this.requestData = requestData;
            this.tcpClient = tcpClient;
            this.analysis = analysis;
            tcpClient.DataReaded += new EventHandler<GenericEventArgs<byte[]>>(this.OnDataReaded);
            tcpClient.Connected += new EventHandler(this.OnConnected);
            tcpClient.ClientConnectException += new EventHandler<GenericEventArgs<Exception>>(this.OnConnectFail);
            tcpClient.ClientReadException += new EventHandler<GenericEventArgs<Exception>>(this.OnConnectFail);
            tcpClient.ClientWriteException += new EventHandler<GenericEventArgs<Exception>>(this.OnConnectFail);
            this.ServerName = serverName;
            if (autoConnect)
            {
                tcpClient.Connect();
            }
            this.StartAnalyzeTimer();
        }

        /// <summary>
        /// Parses as many whole packets from data as it holds; a buffer too short for the heads or
        /// for the stated packet length is kept in needAnalyzeData.
        /// </summary>
        private void AnalyzePacket(byte[] data)
        {
            try
            {
                if ((data != null) && (data.Length != 0))
                {
                    // The heads (0x18 bytes) may arrive split over two reads: wait for the rest.
                    if (data.Length < 0x18)
                    {
                        this.needAnalyzeData = data;
                        this.StartAnalyzeTimer();
                        return;
                    }
                    Tuple<PacketHead, PacketBusinessHead> tuple = this.analysis.UnPackWholePacketHead(data);
                    // The whole packet size is 0xf plus the head's TotalLength: TotalLength 30
                    // gives 45 bytes, so a 40-byte buffer waits for more data.
                    int packetLength = 0xf + tuple.Item1.TotalLength;
                    if (packetLength > data.Length)
                    {
                        this.needAnalyzeData = data;
                        this.StartAnalyzeTimer();
                    }
                    else
                    {
                        this.ValidatePacketHead(tuple.Item1);
                        this.ValidatePacketBusinessHead(tuple.Item2);
                        // The body size is the business head's PacketLength less 8, copied from
                        // just past the heads: PacketLength 20 gives 12 bytes at offsets 0x18 to
                        // 0x23.
                        int revLength = tuple.Item2.PacketLength - 8;
                        // A negative size or one running past the end of the buffer throws, and
                        // the catch below logs it.
                        if ((revLength < 0) || ((data.Length - 0x18) < revLength))
                        {
                            throw new Exception("当前接收的业务包所指示的长度错误。");
                        }
                        byte[] body = new byte[revLength];
                        Array.Copy(data, 0x18, body, 0, revLength);
                        this.requestData.AnalyzeData(tuple.Item2.Kind, body, tuple.Item1.Command, tuple.Item1.SessionId);
                        // Bytes after this packet start the next one; the recursive call parses
                        // them and re-arms the timer on its own paths.
                        if (packetLength < data.Length)
                        {
                            byte[] rest = new byte[data.Length - packetLength];
                            Array.Copy(data, packetLength, rest, 0, data.Length - packetLength);
                            this.AnalyzePacket(rest);
                        }
                        // Only an exactly consumed buffer re-arms the timer here.
                        if (packetLength == data.Length)
                        {
                            this.StartAnalyzeTimer();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log4NetLogger.GetInstance.Logger.Error(string.Format("解包发生异常：{0}", exception.Message));
                // The bad data is dropped; later packets are still analyzed.
                this.StartAnalyzeTimer();
            }
        }

        /// <summary>
        /// Retry-timer callback; it skips Connect once requestData reports a connection, e.g. when
        /// a tick fires just after success.
        /// </summary>
        private void ConnectToServer(object obj)
        {
            if (!this.requestData.Connected)
            {
                this.tcpClient.Connect();
            }
        }

        public void Dispose()
        {
            // Set first so a tick that is still running cannot re-create the analysis timer
            // through StartAnalyzeTimer.
            this.IsServerClosed = true;
            if (this.timerAnalyzePacket != null)
            {
                this.timerAnalyzePacket.Dispose();
                this.timerAnalyzePacket = null;
            }
            if (this.timerNetwork != null)
            {
                this.timerNetwork.Dispose();
                this.timerNetwork = null;
            }
            this.tcpClient.DisConnect();
            this.tcpClient.DataReaded -= new EventHandler<GenericEventArgs<byte[]>>(this.OnDataReaded);
            this.tcpClient.Connected -= new EventHandler(this.OnConnected);
            this.tcpClient.ClientConnectException -= new EventHandler<GenericEventArgs<Exception>>(this.OnConnectFail);
            this.tcpClient.ClientReadException -= new EventHandler<GenericEventArgs<Exception>>(this.OnConnectFail);
            this.tcpClient.ClientWriteException -= new EventHandler<GenericEventArgs<Exception>>(this.OnConnectFail);
        }

        private void OnConnected(object sender, EventArgs e)
        {
            this.requestData.Connected = true;
            Console.WriteLine("与服务器:{0}的网络成功。", this.ServerName);
            this.OnConnectServerHandler(new GenericEventArgs<bool>(true));
            // The retry timer exists only when this connection followed a failure, so the room
            // rejoin below never runs on a first successful Connect.
            if (this.timerNetwork != null)
            {
                this.timerNetwork.Dispose();
                this.timerNetwork = null;
                // The rejoin applies only to the server whose name matches this literal.
                if (this.ServerName == "直播服务器")
                {
                    this.ReRequestEnterRoom();
                }
            }
        }

        protected virtual void OnConnectServerHandler(GenericEventArgs<bool> e)
        {
            EventHandler<GenericEventArgs<bool>> handler = this.connectServerHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnDataReaded(object sender, GenericEventArgs<byte[]> e)
        {
            this.dataQueue.Enqueue(e.Data);
        }

        /// <summary>
        /// Unsubscribes itself, so each rejoin request handles exactly one response; a non-zero
        /// Code is logged with its message.
        /// </summary>
        private void OnResponseEnterRoom(object sender, GenericEventArgs<LiveSessionManagement> e)
        {
            RequestDataLive.GetInstance.EnterRoomHandler -= new EventHandler<GenericEventArgs<LiveSessionManagement>>(this.OnResponseEnterRoom);
            LiveSessionManagement data = e.Data;
            if (data.Code != 0)
            {
                Log4NetLogger.GetInstance.Logger.Error(data.Msg);
            }
        }

        private void OnConnectFail(object sender, GenericEventArgs<Exception> e)
        {
            this.ReconnectToServer();
        }

        public void ReconnectToServer()
        {
            // One outage can raise several failure events; the null check keeps a single retry
            // timer, which first fires after 200 ms and then every 8500 ms.
            if (this.timerNetwork == null)
            {
                this.requestData.Connected = false;
                this.timerNetwork = new Timer(new TimerCallback(this.ConnectToServer), new object(), 200, 8500);
                Log4NetLogger.GetInstance.Logger.Error(string.Format("与服务器:{0}的网络连接中断。", this.ServerName));
            }
        }

        private void ReRequestEnterRoom()
        {
            Privovex.Models.Broadcast.RoomDetail activeRoom = DataHub.Broadcast.CurrentRoomInfo.GetInstance.ActiveRoom;
            if (activeRoom != null)
            {
                RequestDataLive.GetInstance.EnterRoomHandler += new EventHandler<GenericEventArgs<LiveSessionManagement>>(this.OnResponseEnterRoom);
                RequestDataLive.GetInstance.OperateRoom(OperateRoomType.Join, activeRoom.RoomId, string.Empty);
            }
        }

        public void ServerInit()
        {
            this.tcpClient.Connect();
        }

        private string ServerName { get; set; }

        private bool IsServerClosed { get; set; }

        /// <summary>
        /// Timer tick: pauses the timer, then analyzes one queued buffer, or re-arms the timer at
        /// once if the queue is empty.
        /// </summary>
        private void StartAnalyzePacket(object obj)
        {
            try
            {
                this.StopAnalyzeTimer();
                byte[] buffer;
                if (this.dataQueue.TryDequeue(out buffer))
                {
                    byte[] data;
                    if (this.needAnalyzeData != null)
                    {
                        data = new byte[this.needAnalyzeData.Length + buffer.Length];
                        this.needAnalyzeData.CopyTo(data, 0);
                        buffer.CopyTo(data, this.needAnalyzeData.Length);
                        this.needAnalyzeData = null;
                    }
                    else
                    {
                        data = buffer;
                    }
                    this.AnalyzePacket(data);
                }
                else
                {
                    this.StartAnalyzeTimer();
                }
            }
            catch (Exception exception)
            {
                Log4NetLogger.GetInstance.Logger.Error("定时解析接收到的数据包，出现错误：" + exception.Message);
            }
        }

        private void StartAnalyzeTimer()
        {
            if (!this.IsServerClosed)
            {
                if (this.timerAnalyzePacket == null)
                {
                    this.timerAnalyzePacket = new Timer(new TimerCallback(this.StartAnalyzePacket), null, 200, 200);
                }
                else
                {
                    try
                    {
                        // Re-arming fires after 20 ms rather than 200 ms; Change on a disposed
                        // timer throws ObjectDisposedException, which is ignored here.
                        this.timerAnalyzePacket.Change(20, 200);
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void StopAnalyzeTimer()
        {
            if (this.timerAnalyzePacket != null)
            {
                // An infinite due time and period (-1) disable the timer without disposing it.
                this.timerAnalyzePacket.Change(-1, -1);
            }
        }

        private void ValidatePacketBusinessHead(PacketBusinessHead head)
        {
        }

        /// <summary>
        /// Only the start marker is checked; a mismatch throws before any body is passed on.
        /// </summary>
        private void ValidatePacketHead(PacketHead head)
        {
            if (head.PacketStart != 0xcafebabe)
            {
                throw new Exception("包头的起始标识不符");
            }
        }
    }
}
