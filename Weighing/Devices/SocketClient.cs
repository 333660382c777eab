/*
 * Connects to a TCP endpoint on demand and reads on a background thread, handing each read's bytes
 * to DataReceived. Send writes synchronously under the same lock that guards the connection. Close
 * or a dropped connection ends the reader, which clears the shared client only if that client is
 * still the one it was reading.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace Weighing.SocketUtil
{
    /// <summary>
    /// TCP 客户端：连接仪表（如皮带秤的串口服务器），发送指令，收到的数据通过 DataReceived 交给调用方。
    /// </summary>
    public class SocketClient : IDisposable
    {
        private readonly object _sync = new object();
        private TcpClient _client;
        private volatile bool _closed;

        public SocketClient(string ip, int port)
        {
            IP = ip;
            Port = port;
        }

        public string IP { get; }
        public int Port { get; }

        /// <summary>收到数据（一次读取的内容）</summary>
        public event Action<SocketClient, byte[]> DataReceived;

        public bool Connected
        {
            get
            {
                lock (_sync) return _client != null && _client.Connected;
            }
        }

        /// <summary>
        /// 连接并开始后台接收；失败时返回 false。
        /// </summary>
        public bool Connect()
        {
            try
            {
                var client = new TcpClient();
                client.Connect(IP, Port);
                lock (_sync) _client = client;
                // Reset after connecting, so a client reconnected after Close reads again.
                _closed = false;
                new Thread(() => ReceiveLoop(client)) { IsBackground = true }.Start();
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error($"连接{IP}:{Port}失败:{ex.Message}");
                return false;
            }
        }

        public void Send(byte[] data)
        {
            lock (_sync)
            {
                if (_client == null || !_client.Connected)
                    throw new InvalidOperationException($"{IP}:{Port} 未连接");
                _client.GetStream().Write(data, 0, data.Length);
            }
        }

        public void Close()
        {
            _closed = true;
            lock (_sync)
            {
                try { _client?.Close(); } catch { }
                _client = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        private void ReceiveLoop(TcpClient client)
        {
            var buffer = new byte[4096];
            try
            {
                var stream = client.GetStream();
                int n;
                // _closed is checked only between reads. Close unblocks a pending Read by closing
                // the socket, and that ends in the catch without logging.
                while (!_closed && (n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    var data = new byte[n];
                    Array.Copy(buffer, data, n);
                    // The handler runs on the receiving thread. A handler exception ends this loop
                    // and is logged as a disconnect.
                    DataReceived?.Invoke(this, data);
                }
            }
            catch (Exception ex)
            {
                if (!_closed) LogHelper.Trace($"{IP}:{Port} 连接断开:{ex.Message}");
            }
            lock (_sync)
            {
                // A newer connection made by a later Connect is left in place.
                if (_client == client) _client = null;
            }
            try { client.Close(); } catch { }
        }
    }
}
