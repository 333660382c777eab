// Stand-in for MQTTnet 3.x (see MqttTypes.cs): the TCP channel and the MQTT 3.1.1 packet framing (fixed header,
// remaining length, UTF-8 strings) shared by the client and the broker.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace MQTTnet.Implementations
{
    /// <summary>Control packet types of MQTT 3.1.1.</summary>
    public enum MqttPacketType : byte
    {
        Connect = 1,
        ConnAck = 2,
        Publish = 3,
        PubAck = 4,
        PubRec = 5,
        PubRel = 6,
        PubComp = 7,
        Subscribe = 8,
        SubAck = 9,
        Unsubscribe = 10,
        UnsubAck = 11,
        PingReq = 12,
        PingResp = 13,
        Disconnect = 14
    }

    /// <summary>One control packet: type, the four flag bits of the fixed header and the rest of the packet.</summary>
    public sealed class MqttPacket
    {
        public MqttPacket(MqttPacketType type, byte flags, byte[] body)
        {
            Type = type;
            Flags = flags;
            Body = body ?? new byte[0];
        }

        public MqttPacketType Type { get; }

        public byte Flags { get; }

        public byte[] Body { get; }
    }

    /// <summary>Reads and writes whole packets over a TCP connection. Reads block (one reader thread per
    /// connection); writes from several threads are serialised.</summary>
    public sealed class MqttTcpChannel : IDisposable
    {
        /// <summary>Largest remaining length MQTT allows (256 MB).</summary>
        private const int MaxRemainingLength = 268435455;

        /// <summary>
        /// MQTTnet's own MqttTcpChannel moves raw bytes through asynchronous connect, read and
        /// write calls and leaves packet framing to its channel adapter. This stub's channel
        /// connects through a blocking static Connect and reads and writes whole packets, blocking
        /// the calling thread.
        /// </summary>
        private readonly TcpClient _client;
        private readonly Stream _stream;
        private readonly object _writeLock = new object();

        public MqttTcpChannel(TcpClient client)
        {
            _client = client ?? throw new ArgumentNullException(nameof(client));
            _client.NoDelay = true;
            RemoteEndPoint = _client.Client?.RemoteEndPoint?.ToString();
            _stream = client.GetStream();
        }

        public string RemoteEndPoint { get; }

        /// <summary>Read timeout in milliseconds (0: none); a read that times out throws IOException.</summary>
        public int ReadTimeout
        {
            set => _client.ReceiveTimeout = value;
        }

        public static MqttTcpChannel Connect(string host, int port, TimeSpan timeout)
        {
            var client = new TcpClient();
            try
            {
                var connect = client.ConnectAsync(host, port);
                if (!connect.Wait(timeout))
                {
                    throw new MqttCommunicationException($"Connecting to {host}:{port} timed out.");
                }
                return new MqttTcpChannel(client);
            }
            catch (AggregateException e)
            {
                client.Close();
                throw new MqttCommunicationException($"Connecting to {host}:{port} failed: {e.InnerException?.Message}", e.InnerException);
            }
            catch
            {
                client.Close();
                throw;
            }
        }

        /// <summary>The next packet; null when the other side closed the connection.</summary>
        public MqttPacket ReadPacket()
        {
            var first = _stream.ReadByte();
            if (first < 0) return null;
            var length = 0;
            var multiplier = 1;
            for (var i = 0; ; i++)
            {
                var b = _stream.ReadByte();
                if (b < 0) return null;
                length += (b & 0x7F) * multiplier;
                if ((b & 0x80) == 0) break;
                if (i >= 3) throw new MqttCommunicationException("Malformed remaining length.");
                multiplier *= 128;
            }
            var body = new byte[length];
            var read = 0;
            while (read < length)
            {
                var n = _stream.Read(body, read, length - read);
                if (n <= 0) return null;
                read += n;
            }
            return new MqttPacket((MqttPacketType)(first >> 4), (byte)(first & 0x0F), body);
        }

        public void Write(MqttPacketType type, byte flags, byte[] body)
        {
            body = body ?? new byte[0];
            if (body.Length > MaxRemainingLength) throw new MqttCommunicationException("Packet too large.");
            var header = new List<byte>(5) { (byte)(((byte)type << 4) | (flags & 0x0F)) };
            var length = body.Length;
            do
            {
                var digit = (byte)(length % 128);
                length /= 128;
                if (length > 0) digit |= 0x80;
                header.Add(digit);
            } while (length > 0);
            lock (_writeLock)
            {
                _stream.Write(header.ToArray(), 0, header.Count);
                _stream.Write(body, 0, body.Length);
                _stream.Flush();
            }
        }

        public void Dispose()
        {
            try
            {
                _client.Close();
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>Builds packet bodies.</summary>
    public sealed class MqttPacketWriter
    {
        private readonly MemoryStream _buffer = new MemoryStream();

        public MqttPacketWriter Byte(byte value)
        {
            _buffer.WriteByte(value);
            return this;
        }

        public MqttPacketWriter UInt16(ushort value)
        {
            _buffer.WriteByte((byte)(value >> 8));
            _buffer.WriteByte((byte)value);
            return this;
        }

        /// <summary>Two-byte length, then the bytes.</summary>
        public MqttPacketWriter Binary(byte[] value)
        {
            value = value ?? new byte[0];
            if (value.Length > ushort.MaxValue) throw new MqttCommunicationException("String or binary field too long.");
            UInt16((ushort)value.Length);
            _buffer.Write(value, 0, value.Length);
            return this;
        }

        public MqttPacketWriter String(string value) => Binary(Encoding.UTF8.GetBytes(value ?? string.Empty));

        public MqttPacketWriter Raw(byte[] value)
        {
            if (value != null) _buffer.Write(value, 0, value.Length);
            return this;
        }

        public byte[] ToArray() => _buffer.ToArray();
    }

    /// <summary>Reads packet bodies.</summary>
    public sealed class MqttPacketReader
    {
        private readonly byte[] _body;
        private int _offset;

        public MqttPacketReader(byte[] body)
        {
            _body = body ?? new byte[0];
        }

        public bool EndOfData => _offset >= _body.Length;

        public byte Byte()
        {
            if (_offset >= _body.Length) throw new MqttCommunicationException("Malformed packet.");
            return _body[_offset++];
        }

        public ushort UInt16() => (ushort)((Byte() << 8) | Byte());

        public byte[] Binary()
        {
            var length = UInt16();
            if (_offset + length > _body.Length) throw new MqttCommunicationException("Malformed packet.");
            var value = new byte[length];
            Buffer.BlockCopy(_body, _offset, value, 0, length);
            _offset += length;
            return value;
        }

        public string String() => Encoding.UTF8.GetString(Binary());

        public byte[] Rest()
        {
            var value = new byte[_body.Length - _offset];
            Buffer.BlockCopy(_body, _offset, value, 0, value.Length);
            _offset = _body.Length;
            return value;
        }
    }

    /// <summary>MQTT topic filter matching ('+' one level, '#' the rest).</summary>
    public static class MqttTopicFilterComparer
    {
        public static bool IsMatch(string topic, string filter)
        {
            if (topic == null || filter == null) return false;
            var t = topic.Split('/');
            var f = filter.Split('/');
            // Filters starting with a wildcard do not match topics starting with '$'.
            if (topic.StartsWith("$") && (filter.StartsWith("+") || filter.StartsWith("#"))) return false;
            for (var i = 0; i < f.Length; i++)
            {
                if (f[i] == "#") return true;
                if (i >= t.Length) return false;
                if (f[i] != "+" && f[i] != t[i]) return false;
            }
            return t.Length == f.Length;
        }

        public static bool IsValidFilter(string filter)
        {
            if (string.IsNullOrEmpty(filter)) return false;
            var levels = filter.Split('/');
            for (var i = 0; i < levels.Length; i++)
            {
                var level = levels[i];
                if (level.Contains("#") && (level != "#" || i != levels.Length - 1)) return false;
                if (level.Contains("+") && level != "+") return false;
            }
            return true;
        }
    }
}
