// Stand-in for the platform's TCP servers (live and market): the packet format of the client's
// Privovex.AsyncTcp. A client frame is a 15-byte head (0xCAFEBABE, command, session id, total
// length = 8 + n, count, order), an 8-byte business head (length 8 + n, kind, encrypted, zipped)
// and the body; a server frame adds a state byte after the head, so its total length is 9 + n.
// All integers are big-endian. Not the real servers.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace PrivovexServer
{
    /// <summary>
    /// 一条客户端连接
    /// </summary>
    public class Link
    {
        private readonly object writeLock = new object();
        public TcpClient Client;
        public int Port;
        public int UserId;
        public int RoomId;

        public void Send(short kind, byte command, int sessionId, byte[] body)
        {
            var frame = Frame(kind, command, sessionId, body);
            try
            {
                lock (writeLock)
                {
                    Client.GetStream().Write(frame, 0, frame.Length);
                }
            }
            catch (Exception)
            {
                // 连接已断开，由读取端清理
            }
        }

        /// <summary>
        /// 服务器发出的包（状态字节为 0）
        /// </summary>
        public static byte[] Frame(short kind, byte command, int sessionId, byte[] body)
        {
            var frame = new byte[24 + body.Length];
            BinaryPrimitives.WriteUInt32BigEndian(frame, 0xCAFEBABE);
            frame[4] = command;
            BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(5), sessionId);
            BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(9), 9 + body.Length);
            frame[13] = 1;
            BinaryPrimitives.WriteInt32BigEndian(frame.AsSpan(16), 8 + body.Length);
            BinaryPrimitives.WriteInt16BigEndian(frame.AsSpan(20), kind);
            body.CopyTo(frame, 24);
            return frame;
        }
    }

    /// <summary>
    /// 按大端序读写包体
    /// </summary>
    public class Body
    {
        private readonly byte[] data;
        private readonly MemoryStream output = new MemoryStream();
        private int index;

        public Body(byte[] data = null)
        {
            this.data = data;
        }

        public bool AtEnd { get { return index >= data.Length; } }
        public byte Byte() { return data[index++]; }
        public int Int32() { index += 4; return BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(index - 4)); }
        public string Str16() { int n = BinaryPrimitives.ReadInt16BigEndian(data.AsSpan(index)); index += 2 + n; return Encoding.UTF8.GetString(data, index - n, n); }
        public string Str32() { int n = Int32(); index += n; return Encoding.UTF8.GetString(data, index - n, n); }
        public byte[] RestBytes() { var rest = data.Skip(index).ToArray(); index = data.Length; return rest; }

        public Body Put(byte value) { output.WriteByte(value); return this; }
        public Body Put(int value) { var b = new byte[4]; BinaryPrimitives.WriteInt32BigEndian(b, value); return Put(b); }
        public Body Put(long value) { var b = new byte[8]; BinaryPrimitives.WriteInt64BigEndian(b, value); return Put(b); }
        public Body Put(float value) { var b = new byte[4]; BinaryPrimitives.WriteSingleBigEndian(b, value); return Put(b); }
        public Body Put(byte[] bytes) { output.Write(bytes, 0, bytes.Length); return this; }
        public Body Str16(string text) { var b = Encoding.UTF8.GetBytes(text); var n = new byte[2]; BinaryPrimitives.WriteInt16BigEndian(n, (short)b.Length); return Put(n).Put(b); }
        public Body Str32(string text) { var b = Encoding.UTF8.GetBytes(text); return Put(b.Length).Put(b); }
        public byte[] ToArray() { return output.ToArray(); }
    }

    public partial class ApiServer
    {
        public const byte Response = 2;
        public const byte ServerPush = 4;
        public const short LoginKind = 1001;

        private readonly List<TcpListener> tcpListeners = new List<TcpListener>();

        /// <summary>
        /// 所有连接（直播和行情）
        /// </summary>
        public List<Link> Links { get; } = new List<Link>();

        private int StartLinks(int port, Action<Link, short, byte, int, byte[]> onPacket, Action<Link> onClosed)
        {
            var tcpListener = new TcpListener(IPAddress.Loopback, port);
            tcpListener.Start();
            tcpListeners.Add(tcpListener);
            AcceptLinks(tcpListener, onPacket, onClosed);
            return ((IPEndPoint)tcpListener.LocalEndpoint).Port;
        }

        private async void AcceptLinks(TcpListener tcpListener, Action<Link, short, byte, int, byte[]> onPacket, Action<Link> onClosed)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await tcpListener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                var link = new Link { Client = client, Port = ((IPEndPoint)tcpListener.LocalEndpoint).Port };
                lock (sync) Links.Add(link);
                ReadLink(link, onPacket, onClosed);
            }
        }

        /// <summary>
        /// 读取客户端的包，逐个交给 onPacket
        /// </summary>
        private async void ReadLink(Link link, Action<Link, short, byte, int, byte[]> onPacket, Action<Link> onClosed)
        {
            var buffer = new List<byte>();
            var chunk = new byte[8192];
            try
            {
                var stream = link.Client.GetStream();
                int count;
                while ((count = await stream.ReadAsync(chunk, 0, chunk.Length)) > 0)
                {
                    buffer.AddRange(new ArraySegment<byte>(chunk, 0, count));
                    while (buffer.Count >= 23)
                    {
                        var head = buffer.GetRange(0, 23).ToArray();
                        int length = 15 + BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(9));
                        if (buffer.Count < length) break;
                        var body = buffer.GetRange(23, length - 23).ToArray();
                        buffer.RemoveRange(0, length);
                        lock (sync)
                        {
                            onPacket(link, BinaryPrimitives.ReadInt16BigEndian(head.AsSpan(19)), head[4],
                                BinaryPrimitives.ReadInt32BigEndian(head.AsSpan(5)), body);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("连接出错：" + ex.Message);
            }
            lock (sync)
            {
                Links.Remove(link);
                onClosed(link);
            }
            link.Client.Close();
        }
    }
}
