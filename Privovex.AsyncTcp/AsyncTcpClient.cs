/*
 * Wraps a TcpClient for a host:port address. It connects asynchronously, then keeps one read
 * pending and hands each received chunk to subscribers as a new array. The fields client and
 * stream are the shared state, always changed under sync. Each Connect closes and replaces the
 * previous connection, and callbacks from a replaced socket find that they no longer match client
 * and drop out. Connect, read and write failures all pass through Raise, which closes the
 * connection and reports only for the current socket.
 */
using System;
using System.IO;
using System.Net.Sockets;
using Privovex.Models.EventArg;

namespace Privovex.AsyncTcp
{
    /// <summary>
    /// 异步 TCP 客户端：连接 host:port，收到的数据以 DataReaded 送出，出错时发出相应的异常事件
    /// </summary>
    public class AsyncTcpClient
    {
        private readonly string host;
        private readonly int port;
        /// <summary>
        /// Guards client and stream. Connect, DisConnect, Send and Raise all take it.
        /// </summary>
        private readonly object sync = new object();
        private TcpClient client;
        /// <summary>
        /// Non-null only after the current socket connected, so Send uses it as the connected flag.
        /// </summary>
        private NetworkStream stream;

        /// <param name="address">服务器地址，形如 host:port</param>
        public AsyncTcpClient(string address)
        {
            // Splits at the last colon, so "srv:9000" gives host "srv" and port 9000. Without a
            // colon the index is -1 and Substring throws; a non-numeric port makes int.Parse
            // throw.
            var separator = address.LastIndexOf(':');
            host = address.Substring(0, separator);
            port = int.Parse(address.Substring(separator + 1));
        }

        public event EventHandler<GenericEventArgs<byte[]>> DataReaded;
        public event EventHandler Connected;
        public event EventHandler<GenericEventArgs<Exception>> ClientConnectException;
        public event EventHandler<GenericEventArgs<Exception>> ClientReadException;
        public event EventHandler<GenericEventArgs<Exception>> ClientWriteException;

        /// <summary>
        /// 异步连接，成功后开始接收
        /// </summary>
        public void Connect()
        {
            var tcp = new TcpClient();
            lock (sync)
            {
                // The new socket becomes current before BeginConnect, so callbacks from the old
                // socket see a mismatch from then on.
                Close();
                client = tcp;
            }

            tcp.BeginConnect(host, port, ar =>
            {
                try
                {
                    tcp.EndConnect(ar);
                    lock (sync)
                    {
                        // A DisConnect or a newer Connect ran while this socket was connecting, so
                        // the socket is closed without raising any event.
                        if (client != tcp)
                        {
                            tcp.Close();
                            return;
                        }
                        stream = tcp.GetStream();
                    }
                }
                catch (Exception ex)
                {
                    Raise(ClientConnectException, tcp, ex);
                    return;
                }

                // Raised outside the lock and before the first read, so Connected handlers run
                // before any DataReaded.
                var handler = Connected;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
                // One 8192-byte buffer is reused for every read on this connection.
                BeginRead(tcp, tcp.GetStream(), new byte[8192]);
            }, null);
        }

        public void DisConnect()
        {
            lock (sync)
            {
                Close();
            }
        }

        /// <summary>
        /// 发送数据；未连接时丢弃
        /// </summary>
        public void Send(byte[] data)
        {
            TcpClient current;
            Exception error;
            lock (sync)
            {
                // Data is dropped before the connect completes or after a close.
                if (stream == null)
                {
                    return;
                }

                current = client;
                try
                {
                    // Writes synchronously inside the lock, so concurrent Send calls cannot
                    // interleave bytes. The return inside the try skips the error report.
                    stream.Write(data, 0, data.Length);
                    return;
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }

            // Raised after the lock is released, naming the socket that was current when the write
            // failed.
            Raise(ClientWriteException, current, error);
        }

        private void BeginRead(TcpClient tcp, NetworkStream readStream, byte[] buffer)
        {
            try
            {
                // Each completed read starts the next one from its own callback, so only one read
                // is ever outstanding.
                readStream.BeginRead(buffer, 0, buffer.Length, ar =>
                {
                    try
                    {
                        var count = readStream.EndRead(ar);
                        // Zero bytes means the peer closed. It is turned into an exception so that
                        // it takes the normal read-error path.
                        if (count == 0)
                        {
                            throw new IOException("服务器关闭了连接。");
                        }

                        // Copies the bytes so subscribers own their array while the buffer is
                        // refilled.
                        var data = new byte[count];
                        Array.Copy(buffer, data, count);
                        var handler = DataReaded;
                        if (handler != null)
                        {
                            handler(this, new GenericEventArgs<byte[]>(data));
                        }
                    }
                    catch (Exception ex)
                    {
                        Raise(ClientReadException, tcp, ex);
                        return;
                    }
                    // The next read starts only after the handlers return, so a slow handler
                    // delays receiving.
                    BeginRead(tcp, readStream, buffer);
                }, null);
            }
            catch (Exception ex)
            {
                Raise(ClientReadException, tcp, ex);
            }
        }

        /// <summary>
        /// 只报告当前连接的错误，主动断开或已被替换的连接不再报告
        /// </summary>
        private void Raise(EventHandler<GenericEventArgs<Exception>> handler, TcpClient source, Exception ex)
        {
            lock (sync)
            {
                // A socket closed by DisConnect or replaced by Connect returns here, so a
                // deliberate disconnect raises no error.
                if (client != source)
                {
                    return;
                }
                // Closes under the lock, then raises outside it, so a handler may call Connect
                // again.
                Close();
            }

            if (handler != null)
            {
                handler(this, new GenericEventArgs<Exception>(ex));
            }
        }

        /// <summary>
        /// Callers must hold sync. stream is always cleared, even when client is already null.
        /// </summary>
        private void Close()
        {
            if (client != null)
            {
                client.Close();
                client = null;
            }
            stream = null;
        }
    }
}
