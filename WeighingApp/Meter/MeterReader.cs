using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;

namespace Weighing
{
    /// <summary>
    /// Reads a weighing indicator on a serial port and raises <see cref="WeightChanged"/> for every frame.
    /// The frame is described as a meter_list row describes it: start and end marks (hex bytes when
    /// HexEnable, otherwise text), frame length, where the weight sits in the frame (LeftStart/LeftCount,
    /// first number of each list), the number of decimals and the data order ("A" or 0 as sent, otherwise reversed,
    /// as indicators do that send the digits backwards).
    /// </summary>
    public class MeterReader : IDisposable
    {
        readonly List<byte> buffer = new List<byte>();
        readonly byte[] startMark;
        readonly byte[] endMark;
        readonly int frameLength;
        readonly int weightOffset;
        readonly int weightCount;
        readonly int decimals;
        readonly bool reversed;
        SerialPort port;
        Stream device;
        Thread thread;
        volatile bool running;

        public MeterReader(string frame, string start, string end, string @decimal, string dataOrder, string leftStart, string leftCount, bool hexEnable)
        {
            startMark = ToBytes(start, hexEnable);
            endMark = ToBytes(end, hexEnable);
            frameLength = FirstNumber(frame);
            weightOffset = Math.Max(0, FirstNumber(leftStart));
            weightCount = FirstNumber(leftCount);
            decimals = Math.Max(0, FirstNumber(@decimal));
            var order = (dataOrder ?? string.Empty).Trim();
            reversed = order.Length > 0 && order != "0" && !order.Equals("A", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Raised for every parsed frame (on the reader thread).</summary>
        public event EventHandler<MeterWeightChangedArgs> WeightChanged;

        /// <summary>Unit reported with every weight.</summary>
        public string Unit { get; set; } = "kg";

        /// <summary>Last weight read.</summary>
        public decimal? LastWeight { get; private set; }

        /// <summary>Opens the port (name, baud, data bits, parity, stop bits as the comm_port row has them) and starts reading.</summary>
        public void Open(string portName, int baudRate, int dataBits = 8, Parity parity = Parity.None, StopBits stopBits = StopBits.One)
        {
            port = new SerialPort(portName, baudRate <= 0 ? 9600 : baudRate, parity, dataBits <= 0 ? 8 : dataBits, stopBits) { ReadTimeout = 500 };
            try
            {
                port.Open();
            }
            catch (IOException ex) when (Environment.OSVersion.Platform == PlatformID.Unix && File.Exists(portName))
            {
                // A pseudo-terminal has no modem lines, and Mono's SerialPort fails setting them
                // ("Inappropriate ioctl for device"); its line settings come from the other end, so the
                // device file is read as it is.
                LogHelper.Com($"{portName}: {ex.Message}; reading the device file directly");
                port = null;
                device = new FileStream(portName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            }
            running = true;
            thread = new Thread(ReadLoop) { IsBackground = true, Name = "Meter " + portName };
            thread.Start();
        }

        void ReadLoop()
        {
            var chunk = new byte[256];
            while (running)
            {
                try
                {
                    int n = port != null ? port.Read(chunk, 0, chunk.Length) : device.Read(chunk, 0, chunk.Length);
                    if (n > 0)
                    {
                        Feed(chunk, n);
                    }
                }
                catch (TimeoutException)
                {
                }
                catch (Exception ex)
                {
                    if (running)
                    {
                        LogHelper.Com("仪表读取错误:" + ex.Message);
                        Thread.Sleep(500);
                    }
                }
            }
        }

        /// <summary>Takes raw bytes from the port; raises WeightChanged for every complete frame in them.</summary>
        public void Feed(byte[] data, int count)
        {
            lock (buffer)
            {
                buffer.AddRange(data.Take(count));
                byte[] body;
                while ((body = NextFrame()) != null)
                {
                    var weight = ParseWeight(body);
                    if (weight.HasValue)
                    {
                        LastWeight = weight;
                        WeightChanged?.Invoke(this, new MeterWeightChangedArgs { Weight = weight.Value, Unit = Unit });
                    }
                }
                if (buffer.Count > 4096)
                {
                    buffer.RemoveRange(0, buffer.Count - 1024);
                }
            }
        }

        /// <summary>Cuts the next frame out of the buffer and gives its body (without the marks), or null.</summary>
        byte[] NextFrame()
        {
            int s = startMark.Length > 0 ? IndexOf(buffer, startMark, 0) : 0;
            if (s < 0)
            {
                if (buffer.Count > startMark.Length)
                {
                    buffer.RemoveRange(0, buffer.Count - startMark.Length);
                }
                return null;
            }
            int bodyStart = s + startMark.Length;
            int bodyEnd;
            int frameEnd;
            if (frameLength > startMark.Length + endMark.Length)
            {
                frameEnd = s + frameLength;
                if (buffer.Count < frameEnd)
                {
                    return null;
                }
                bodyEnd = frameEnd - endMark.Length;
                if (endMark.Length > 0 && !buffer.Skip(bodyEnd).Take(endMark.Length).SequenceEqual(endMark))
                {
                    // Not a frame: drop the false start mark and look again.
                    buffer.RemoveRange(0, s + 1);
                    return NextFrame();
                }
            }
            else
            {
                if (endMark.Length == 0)
                {
                    return null;
                }
                bodyEnd = IndexOf(buffer, endMark, bodyStart);
                if (bodyEnd < 0)
                {
                    return null;
                }
                frameEnd = bodyEnd + endMark.Length;
            }
            var body = buffer.GetRange(bodyStart, bodyEnd - bodyStart).ToArray();
            buffer.RemoveRange(0, frameEnd);
            return body;
        }

        /// <summary>Takes the weight text out of a frame body as the row describes it.</summary>
        public decimal? ParseWeight(byte[] body)
        {
            var text = Encoding.ASCII.GetString(body);
            if (weightOffset >= text.Length)
            {
                return null;
            }
            text = weightCount > 0 ? text.Substring(weightOffset, Math.Min(weightCount, text.Length - weightOffset)) : text.Substring(weightOffset);
            if (reversed)
            {
                text = new string(text.Reverse().ToArray());
            }
            bool negative = text.Contains('-');
            var digits = new string(text.Where(c => char.IsDigit(c) || c == '.').ToArray());
            if (!decimal.TryParse(digits, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var value))
            {
                return null;
            }
            if (!digits.Contains('.') && decimals > 0)
            {
                value /= (decimal)Math.Pow(10, decimals);
            }
            return negative ? -value : value;
        }

        static int IndexOf(List<byte> list, byte[] pattern, int from)
        {
            for (int i = from; i <= list.Count - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && list[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        static byte[] ToBytes(string mark, bool hex)
        {
            if (string.IsNullOrEmpty(mark))
            {
                return new byte[0];
            }
            if (!hex)
            {
                return Encoding.ASCII.GetBytes(mark);
            }
            var h = new string(mark.Where(Uri.IsHexDigit).ToArray());
            var bytes = new byte[h.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(h.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        static int FirstNumber(string s)
        {
            var first = (s ?? string.Empty).Split(',').FirstOrDefault()?.Trim();
            return int.TryParse(first, out int n) ? n : 0;
        }

        public void Dispose()
        {
            running = false;
            try
            {
                port?.Close();
                device?.Dispose();
            }
            catch (Exception ex)
            {
                LogHelper.Com(ex.Message);
            }
            thread?.Join(1000);
        }
    }
}
