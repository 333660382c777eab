/*
 * Opens a serial port, an outgoing TCP connection or a TCP listener, according to COMOrIP,
 * BaudOrPort and IsServer. Each read's bytes go to OnDataReceived on background threads. Run sets
 * the running flag and starts a loop; the serial and client loops reopen the port three seconds
 * after any failure until Stop clears the flag and closes whatever is open. _sync guards the port
 * fields shared by SendData, Connected, Stop and the loops. A listener serves each accepted client
 * on its own thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Weighing
{
    /// <summary>
    /// 端口类型。Auto：按 COMOrIP 判断（COMx 或以 / 开头的设备路径，如 /dev/ttyS0、socat 的 pty，为串口；其余为 TCP）。
    /// </summary>
    public enum KDPortType
    {
        /// <summary>
        /// Auto lets the PortType getter decide from COMOrIP. A subclass that sets _portType
        /// overrides that choice.
        /// </summary>
        Auto = 0,
        Serial = 1,
        Tcp = 2,
    }

    /// <summary>
    /// 串口/网口设备基类（DeviceID、DeviceName、Model 来自 Device）：按 COMOrIP、BaudOrPort 打开串口、TCP 客户端或 TCP 服务端（IsServer），
    /// 收到的数据交给 OnDataReceived，SendData 发往已打开的端口（服务端时发给全部已连入的客户端）。
    /// </summary>
    public abstract class PortDevice : Device, IDisposable
    {
        protected KDPortType _portType = KDPortType.Auto;

        private readonly object _sync = new object();
        /// <summary>
        /// This field is volatile because loops on other threads read it to know when to exit. Stop
        /// clears it without waiting for them.
        /// </summary>
        private volatile bool _running;
        private SerialPort _serialPort;
        private Stream _serialStream;
        private TcpClient _client;
        private TcpListener _listener;
        /// <summary>
        /// Holds the clients accepted in server mode. The accept thread adds them, and ServeClient
        /// and SendData remove them, always under _sync.
        /// </summary>
        private readonly List<TcpClient> _accepted = new List<TcpClient>();

        protected PortDevice() { }

        /// <summary>串口名或 IP</summary>
        public string COMOrIP { get; set; }
        /// <summary>波特率或端口号</summary>
        public int BaudOrPort { get; set; }
        /// <summary>为 true 时本机作为 TCP 服务端监听 BaudOrPort</summary>
        public bool IsServer { get; set; }

        public bool IsRunning => _running;

        /// <summary>端口已打开（串口）或已有连接（TCP）</summary>
        public bool Connected
        {
            get
            {
                lock (_sync)
                {
                    // A serial port counts as connected once its stream is open. A client uses the
                    // socket's last known state, and a server counts as connected while any client
                    // is accepted.
                    if (_serialStream != null) return true;
                    if (_client != null) return _client.Connected;
                    return _accepted.Count > 0;
                }
            }
        }

        public KDPortType PortType
        {
            get
            {
                if (_portType != KDPortType.Auto) return _portType;
                var name = COMOrIP ?? string.Empty;
                return name.StartsWith("COM", StringComparison.OrdinalIgnoreCase) || name.StartsWith("/")
                    ? KDPortType.Serial : KDPortType.Tcp;
            }
        }

        /// <summary>
        /// 打开端口并开始接收（后台线程）。重复调用无效。
        /// </summary>
        public virtual void Run()
        {
            // A second call while running returns without starting another loop. After Stop, Run
            // starts afresh.
            if (_running) return;
            _running = true;
            if (PortType == KDPortType.Serial)
                StartThread(SerialLoop);
            else if (IsServer)
                StartServer();
            else
                StartThread(ClientLoop);
        }

        public override bool Open()
        {
            Run();
            // Returns true as soon as the loop starts, although the port opens later on the
            // background thread. Only a failed listener start returns false, because StartServer
            // clears _running synchronously.
            return _running;
        }

        public override void Close()
        {
            Stop();
        }

        /// <summary>
        /// 关闭端口，停止接收。
        /// </summary>
        public virtual void Stop()
        {
            // The flag is cleared before closing, so loops whose reads fail on the closed port
            // exit instead of logging and reconnecting.
            _running = false;
            lock (_sync)
            {
                try { _serialPort?.Close(); } catch { }
                try { _serialStream?.Close(); } catch { }
                try { _client?.Close(); } catch { }
                try { _listener?.Stop(); } catch { }
                // Each close is wrapped on its own, so one failing close still lets the rest be
                // released.
                foreach (var c in _accepted) { try { c.Close(); } catch { } }
                _accepted.Clear();
                _serialPort = null;
                _serialStream = null;
                _client = null;
                _listener = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// 发送数据；端口未打开时返回 false。
        /// </summary>
        public virtual bool SendData(byte[] data)
        {
            if (data == null) return false;
            try
            {
                lock (_sync)
                {
                    // Run opens only one kind of port, so at most one of these branches has an
                    // open target.
                    if (_serialStream != null)
                    {
                        _serialStream.Write(data, 0, data.Length);
                        _serialStream.Flush();
                        return true;
                    }
                    if (_client != null && _client.Connected)
                    {
                        _client.GetStream().Write(data, 0, data.Length);
                        return true;
                    }
                    var sent = false;
                    // The loop iterates a copy so that failed clients can be removed during it. It
                    // returns true if at least one client received the data, and false when none
                    // are connected.
                    foreach (var c in _accepted.ToArray())
                    {
                        try
                        {
                            c.GetStream().Write(data, 0, data.Length);
                            sent = true;
                        }
                        catch
                        {
                            _accepted.Remove(c);
                        }
                    }
                    return sent;
                }
            }
            catch (Exception ex)
            {
                // Serial and client write errors end here and return false. The connection is not
                // closed here.
                LogHelper.Error($"端口{DeviceID}发送失败:{ex.Message}");
            }
            return false;
        }

        /// <summary>
        /// 收到一段数据（一次读取的内容）。
        /// </summary>
        protected virtual void OnDataReceived(byte[] data)
        {
        }

        private void Deliver(byte[] buffer, int count)
        {
            // The data is copied because the loop reuses the buffer for the next read. A handler
            // exception is logged and does not stop reading.
            if (count <= 0) return;
            var data = new byte[count];
            Array.Copy(buffer, data, count);
            try
            {
                OnDataReceived(data);
            }
            catch (Exception ex)
            {
                LogHelper.Error($"端口{DeviceID}数据处理异常:{ex}");
            }
        }

        private static void StartThread(ThreadStart start)
        {
            // The threads are background threads, so an open port does not keep the process alive
            // at exit.
            new Thread(start) { IsBackground = true }.Start();
        }

        // Mono's SerialPort raises no DataReceived event, so the port is read on a thread. Mono cannot
        // open a pseudo-terminal as a SerialPort (the DTR/RTS ioctl fails), so a pty (e.g. one end
        // of a socat pair) is opened as a plain file; socat sets it raw.
        private Stream OpenSerial(out SerialPort port)
        {
            port = null;
            try
            {
                // The 500 ms ReadTimeout makes Read return periodically, so the loop notices Stop.
                // The baud rate defaults to 9600 when BaudOrPort is 0 or negative.
                port = new SerialPort(COMOrIP, BaudOrPort > 0 ? BaudOrPort : 9600) { ReadTimeout = 500 };
                port.Open();
                return port.BaseStream;
            }
            catch (IOException) when (File.Exists(COMOrIP))
            {
                port = null;
                // This fallback applies only to an IOException on a path that exists as a file;
                // other errors reach SerialLoop. A buffer size of 1 keeps writes from waiting in a
                // buffer.
                return new FileStream(COMOrIP, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            }
        }

        private void SerialLoop()
        {
            var buffer = new byte[4096];
            while (_running)
            {
                try
                {
                    var stream = OpenSerial(out var sp);
                    lock (_sync)
                    {
                        _serialPort = sp;
                        _serialStream = stream;
                    }
                    while (_running)
                    {
                        int n;
                        // A timeout only means no data arrived within 500 ms, and reading
                        // continues.
                        try { n = stream.Read(buffer, 0, buffer.Length); }
                        catch (TimeoutException) { continue; }
                        // End of stream leaves the read loop, and the port is reopened after the
                        // delay.
                        if (n <= 0) break;
                        Deliver(buffer, n);
                    }
                }
                catch (Exception ex)
                {
                    if (_running) LogHelper.Error($"串口{COMOrIP}异常:{ex.Message}");
                }
                // Cleanup runs on every exit path, including after Stop, when the fields are
                // already null.
                lock (_sync)
                {
                    try { _serialStream?.Close(); } catch { }
                    try { _serialPort?.Close(); } catch { }
                    _serialStream = null;
                    _serialPort = null;
                }
                // Waits 3 s between reopen attempts. After Stop, the loop ends without waiting.
                if (_running) Thread.Sleep(3000);
            }
        }

        private void ClientLoop()
        {
            var buffer = new byte[4096];
            while (_running)
            {
                try
                {
                    var client = new TcpClient();
                    client.Connect(COMOrIP, BaudOrPort);
                    lock (_sync) _client = client;
                    var stream = client.GetStream();
                    int n;
                    // Read returns 0 when the remote side closes, which ends this connection and
                    // leads to a reconnect.
                    while (_running && (n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        Deliver(buffer, n);
                    }
                }
                catch (Exception ex)
                {
                    if (_running) LogHelper.Error($"连接{COMOrIP}:{BaudOrPort}异常:{ex.Message}");
                }
                lock (_sync)
                {
                    try { _client?.Close(); } catch { }
                    _client = null;
                }
                if (_running) Thread.Sleep(3000);
            }
        }

        private void StartServer()
        {
            try
            {
                // Listens on all local addresses, using BaudOrPort as the port. A bind failure is
                // caught below and clears _running, so Open reports false.
                var listener = new TcpListener(IPAddress.Any, BaudOrPort);
                listener.Start();
                lock (_sync) _listener = listener;
                StartThread(() =>
                {
                    while (_running)
                    {
                        TcpClient c;
                        // AcceptTcpClient throws once Stop stops the listener, which ends the
                        // accept thread.
                        try { c = listener.AcceptTcpClient(); }
                        catch { break; }
                        lock (_sync) _accepted.Add(c);
                        // c is declared inside the loop, so each lambda captures its own client.
                        StartThread(() => ServeClient(c));
                    }
                });
            }
            catch (Exception ex)
            {
                _running = false;
                LogHelper.Error($"端口{DeviceID}监听{BaudOrPort}失败:{ex.Message}");
            }
        }

        private void ServeClient(TcpClient c)
        {
            var buffer = new byte[4096];
            try
            {
                var stream = c.GetStream();
                int n;
                while (_running && (n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    Deliver(buffer, n);
                }
            }
            catch (Exception ex)
            {
                if (_running) LogHelper.Trace($"端口{DeviceID}客户端断开:{ex.Message}");
            }
            // The client is removed whether it closed normally or threw.
            lock (_sync) _accepted.Remove(c);
            try { c.Close(); } catch { }
        }
    }
}
