// Stand-in for the weighbridge's TCP/serial field devices (LED controllers, axle meter, network IO
// module, belt-scale meter, MH RFID reader) so the host's device classes can run on this machine.
// It listens on a loopback port (or opens one end of a socat pseudo-terminal pair), decodes the
// frames the host sends in the device's protocol and answers as the device does.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.Devices
{
    public enum DeviceProtocol
    {
        /// <summary>HikLed / LSLED raw frames: 55 AA header, payload, 00 00 0D 0A (TCP 10000)</summary>
        Led,
        /// <summary>KD8000 LED: 00 len FF FF cmd n data crc16 (one frame per line)</summary>
        KD8000Led,
        /// <summary>以太网轴重仪: pushes {"type":"00","direction":"..","axleNum":".."} to the host</summary>
        Axle,
        /// <summary>Network IO module: accepts commands, answers nothing</summary>
        IO,
        /// <summary>SXLC belt scale: Modbus RTU 04 read (accumulation/speed/flow) and 05 zero</summary>
        BeltScale,
        /// <summary>MH RFID reader: answers the read command with a card frame</summary>
        MHReader,
    }

    /// <summary>One text a LED frame carried: line/area number (from 1), colour code and text.</summary>
    public class LedText
    {
        public int Line { get; set; }
        public int Color { get; set; }
        public string Text { get; set; }
        public override string ToString() => $"{Line}:{Text}";
    }

    public class DeviceStandIn : IDisposable
    {
        private static readonly Encoding Gbk = Encoding.GetEncoding("GBK");
        private readonly object _sync = new object();
        private readonly List<Stream> _peers = new List<Stream>();
        private TcpListener _listener;
        private FileStream _serial;
        private volatile bool _running;

        public DeviceStandIn(DeviceProtocol protocol)
        {
            Protocol = protocol;
        }

        public DeviceProtocol Protocol { get; }

        /// <summary>The TCP port listened on (after Start).</summary>
        public int Port { get; private set; }

        /// <summary>Texts decoded from LED frames, in arrival order.</summary>
        public BlockingCollection<LedText> Texts { get; } = new BlockingCollection<LedText>();

        /// <summary>Every frame received (raw), in arrival order.</summary>
        public BlockingCollection<byte[]> Frames { get; } = new BlockingCollection<byte[]>();

        /// <summary>Card number (8 hex digits) the MH reader answers with.</summary>
        public string CardId { get; set; } = "1234ABCD";

        /// <summary>Belt scale values answered to a read: accumulation (t), speed, flow.</summary>
        public double Accumulation { get; set; }
        public double Speed { get; set; }
        public double Flow { get; set; }

        /// <summary>Listens on 127.0.0.1:port (0 = any free port) and returns the port.</summary>
        public int Start(int port = 0)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _running = true;
            Spawn(AcceptLoop);
            return Port;
        }

        /// <summary>
        /// Serves the protocol on one end of a socat pseudo-terminal pair
        /// (`socat pty,raw,echo=0,link=A pty,raw,echo=0,link=B`); the host opens the other end.
        /// The pty is opened as a file: Mono's SerialPort cannot open a pseudo-terminal.
        /// </summary>
        public void StartSerial(string ptyPath)
        {
            _serial = new FileStream(ptyPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            _running = true;
            var stream = _serial;
            lock (_sync) _peers.Add(stream);
            Spawn(() => Serve(stream, null));
        }

        /// <summary>Pushes an axle-count message to every connected host (axle meter protocol).</summary>
        public void SendAxle(int axleNum, int direction = 0)
        {
            Push(Encoding.Default.GetBytes($"{{\"type\":\"00\",\"direction\":\"{direction:00}\",\"axleNum\":\"{axleNum:00}\"}}"));
        }

        /// <summary>Writes raw bytes to every connected host.</summary>
        public void Push(byte[] data)
        {
            lock (_sync)
            {
                foreach (var s in _peers.ToArray())
                {
                    try { s.Write(data, 0, data.Length); s.Flush(); }
                    catch { _peers.Remove(s); }
                }
            }
        }

        /// <summary>Waits until at least one host is connected.</summary>
        public bool WaitForPeer(int timeoutMs)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                lock (_sync) if (_peers.Count > 0) return true;
                Thread.Sleep(20);
            }
            return false;
        }

        public void Dispose()
        {
            _running = false;
            try { _listener?.Stop(); } catch { }
            try { _serial?.Close(); } catch { }
            lock (_sync)
            {
                foreach (var s in _peers) { try { s.Close(); } catch { } }
                _peers.Clear();
            }
        }

        private static void Spawn(ThreadStart start) => new Thread(start) { IsBackground = true }.Start();

        private void AcceptLoop()
        {
            while (_running)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch { return; }
                var stream = client.GetStream();
                lock (_sync) _peers.Add(stream);
                Spawn(() => Serve(stream, client));
            }
        }

        private void Serve(Stream stream, TcpClient client)
        {
            var pending = new List<byte>();
            var buffer = new byte[4096];
            try
            {
                while (_running)
                {
                    int n;
                    try { n = stream.Read(buffer, 0, buffer.Length); }
                    catch (TimeoutException) { continue; }
                    if (n <= 0) break;
                    pending.AddRange(buffer.Take(n));
                    Process(stream, pending);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (_sync) _peers.Remove(stream);
            client?.Close();
        }

        // Consumes complete frames from the front of pending.
        private void Process(Stream stream, List<byte> pending)
        {
            while (pending.Count > 0)
            {
                int used;
                switch (Protocol)
                {
                    case DeviceProtocol.Led: used = LedFrame(pending); break;
                    case DeviceProtocol.KD8000Led: used = Kd8000Frame(pending); break;
                    case DeviceProtocol.BeltScale: used = ModbusFrame(stream, pending); break;
                    case DeviceProtocol.MHReader: used = MHFrame(stream, pending); break;
                    default: used = pending.Count; Frames.Add(pending.ToArray()); break;
                }
                if (used <= 0) return;
                pending.RemoveRange(0, used);
            }
        }

        #region LED

        private int LedFrame(List<byte> p)
        {
            int start = IndexOf55AA(p);
            if (start < 0) return p.Count;
            if (start > 0) return start;
            if (p.Count < 20) return 0;
            // HikLed: 01 00 00 DA, length at 10 and 16. LSLED: 01 01 cmd(2), length at 14 and 18.
            bool hik = p[5] == 0x00;
            int len = BitConverter.ToInt32(p.ToArray(), hik ? 10 : 14);
            int total = 20 + len + 4;
            if (p.Count < total) return 0;
            var frame = p.Take(total).ToArray();
            Frames.Add(frame);
            var data = frame.Skip(20).Take(len).ToArray();
            if (hik)
                DecodeHikProgram(data);
            else if (frame[7] == 0xD9)
                DecodeDisp(data);
            return total;
        }

        private static int IndexOf55AA(List<byte> p)
        {
            for (int i = 0; i + 1 < p.Count; i++)
                if (p[i] == 0x55 && p[i + 1] == 0xAA) return i;
            return p.Count > 0 && p[p.Count - 1] == 0x55 ? p.Count - 1 : -1;
        }

        // count, then per program a 24-byte header (area count at 5) and areas of 26-byte header + text.
        private void DecodeHikProgram(byte[] d)
        {
            int pos = 1;
            for (int prog = 0; prog < d[0]; prog++)
            {
                int areas = d[pos + 5];
                pos += 24;
                for (int a = 0; a < areas; a++)
                {
                    int areaLen = BitConverter.ToInt32(d, pos + 1);
                    int textLen = d[pos + 22] | (d[pos + 23] << 8);
                    Texts.Add(new LedText
                    {
                        Line = a + 1,
                        Color = d[pos + 14],
                        Text = Gbk.GetString(d, pos + 26, textLen),
                    });
                    pos += areaLen;
                }
            }
        }

        // "%disp{area}{;|:}0{text}" repeated; ';' is green (1), ':' red (0).
        private void DecodeDisp(byte[] d)
        {
            var s = Gbk.GetString(d);
            foreach (var part in s.Split(new[] { "%disp" }, StringSplitOptions.RemoveEmptyEntries))
            {
                int i = 0;
                while (i < part.Length && char.IsDigit(part[i])) i++;
                if (i == 0 || i + 2 > part.Length) continue;
                Texts.Add(new LedText
                {
                    Line = int.Parse(part.Substring(0, i)),
                    Color = part[i] == ';' ? 1 : 0,
                    Text = part.Substring(i + 2),
                });
            }
        }

        private int Kd8000Frame(List<byte> p)
        {
            if (p[0] != 0x00) return 1;
            if (p.Count < 6) return 0;
            int total = 6 + p[5] + 2;
            if (p.Count < total) return 0;
            var frame = p.Take(total).ToArray();
            Frames.Add(frame);
            ushort crc = Crc16(frame, total - 2);
            if (frame[total - 2] == (crc & 0xFF) && frame[total - 1] == (crc >> 8) && p[5] >= 19)
            {
                var data = frame.Skip(6).Take(p[5]).ToArray();
                Texts.Add(new LedText
                {
                    Line = data[0] + 1,
                    Color = data[9] > data[10] ? 0 : 1,
                    Text = Gbk.GetString(data, 19, data[17]),
                });
            }
            return total;
        }

        #endregion

        #region Belt scale (Modbus RTU)

        private int ModbusFrame(Stream stream, List<byte> p)
        {
            if (p.Count < 8) return 0;
            var req = p.Take(8).ToArray();
            ushort crc = Crc16(req, 6);
            if (req[6] != (crc & 0xFF) || req[7] != (crc >> 8)) return 1;
            Frames.Add(req);
            byte[] answer;
            if (req[1] == 0x04)
            {
                answer = new byte[17];
                answer[0] = req[0];
                answer[1] = 0x04;
                answer[2] = 12;
                PutBigEndian(answer, 3, (int)Math.Round(Accumulation * 1000));
                PutBigEndian(answer, 7, (int)Math.Round(Speed * 10));
                PutBigEndian(answer, 11, (int)Math.Round(Flow * 1000));
                ushort c = Crc16(answer, 15);
                answer[15] = (byte)(c & 0xFF);
                answer[16] = (byte)(c >> 8);
            }
            else if (req[1] == 0x05)
            {
                Accumulation = 0;
                answer = req; // a coil write is answered with an echo
            }
            else
            {
                return 8;
            }
            lock (_sync) stream.Write(answer, 0, answer.Length);
            return 8;
        }

        private static void PutBigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        #endregion

        #region MH reader

        private static readonly byte[] MHReadCommand = { 1, 8, 161, 32, 0, 1, 0, 118 };

        private int MHFrame(Stream stream, List<byte> p)
        {
            if (p.Count < MHReadCommand.Length) return 0;
            var req = p.Take(MHReadCommand.Length).ToArray();
            if (!req.SequenceEqual(MHReadCommand)) return 1;
            Frames.Add(req);
            var answer = CardFrame(CardId);
            lock (_sync) stream.Write(answer, 0, answer.Length);
            return req.Length;
        }

        /// <summary>01 1A, status bytes, 4-byte card number at 7..10, check byte = ~XOR(0..10).</summary>
        public static byte[] CardFrame(string cardId)
        {
            var frame = new byte[12];
            frame[0] = 0x01;
            frame[1] = 0x1A;
            frame[2] = 0x0C;
            for (int i = 0; i < 4; i++)
                frame[7 + i] = Convert.ToByte(cardId.Substring(i * 2, 2), 16);
            byte x = 0;
            for (int i = 0; i < 11; i++) x ^= frame[i];
            frame[11] = (byte)~x;
            return frame;
        }

        #endregion

        /// <summary>CRC-16/Modbus (init FFFF, reflected poly A001).</summary>
        public static ushort Crc16(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }
    }
}
