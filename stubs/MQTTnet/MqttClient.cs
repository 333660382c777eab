// Stand-in for MQTTnet 3.x (see MqttTypes.cs): the client, an MQTT 3.1.1 client over TCP: CONNECT (clean
// session, credentials, will, keep-alive), SUBSCRIBE/UNSUBSCRIBE, PUBLISH with QoS 0/1/2 both ways, PINGREQ
// while idle, DISCONNECT. The disconnected handler runs when an open connection is lost, not after a requested
// DisconnectAsync.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Client.Connecting;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Options;
using MQTTnet.Client.Publishing;
using MQTTnet.Client.Receiving;
using MQTTnet.Client.Subscribing;
using MQTTnet.Client.Unsubscribing;
using MQTTnet.Formatter;
using MQTTnet.Implementations;
using MQTTnet.Protocol;

namespace MQTTnet.Client.Options
{
    public interface IMqttClientChannelOptions
    {
    }

    /// <summary>
    /// This stub's TCP options hold only a server and a port, so it always connects over plain TCP,
    /// unlike MQTTnet, whose TCP options can also switch on TLS.
    /// </summary>
    public class MqttClientTcpOptions : IMqttClientChannelOptions
    {
        public string Server { get; set; }

        public int? Port { get; set; }

        public override string ToString() => Server + ":" + (Port ?? 1883);
    }

    public interface IMqttClientCredentials
    {
        string Username { get; }

        byte[] Password { get; }
    }

    public class MqttClientCredentials : IMqttClientCredentials
    {
        public string Username { get; set; }

        public byte[] Password { get; set; }
    }

    public interface IMqttClientOptions
    {
        string ClientId { get; }

        bool CleanSession { get; }

        IMqttClientCredentials Credentials { get; }

        MqttProtocolVersion ProtocolVersion { get; }

        IMqttClientChannelOptions ChannelOptions { get; }

        TimeSpan CommunicationTimeout { get; }

        TimeSpan KeepAlivePeriod { get; }

        MqttApplicationMessage WillMessage { get; }

        uint? WillDelayInterval { get; }
    }

    public class MqttClientOptions : IMqttClientOptions
    {
        public string ClientId { get; set; } = Guid.NewGuid().ToString("N");

        public bool CleanSession { get; set; } = true;

        public IMqttClientCredentials Credentials { get; set; }

        public MqttProtocolVersion ProtocolVersion { get; set; } = MqttProtocolVersion.V311;

        public IMqttClientChannelOptions ChannelOptions { get; set; }

        public TimeSpan CommunicationTimeout { get; set; } = TimeSpan.FromSeconds(10);

        public TimeSpan KeepAlivePeriod { get; set; } = TimeSpan.FromSeconds(15);

        public MqttApplicationMessage WillMessage { get; set; }

        /// <summary>An MQTT 5 property; MQTT 3.1.1 has no will delay, so it is not sent.</summary>
        public uint? WillDelayInterval { get; set; }
    }
}

namespace MQTTnet.Client
{
    public interface IMqttClient : IDisposable
    {
        bool IsConnected { get; }

        IMqttClientOptions Options { get; }

        IMqttClientConnectedHandler ConnectedHandler { get; set; }

        IMqttClientDisconnectedHandler DisconnectedHandler { get; set; }

        IMqttApplicationMessageReceivedHandler ApplicationMessageReceivedHandler { get; set; }

        Task<MqttClientAuthenticateResult> ConnectAsync(IMqttClientOptions options, CancellationToken cancellationToken = default(CancellationToken));

        Task<MqttClientAuthenticateResult> ReconnectAsync();

        Task DisconnectAsync();

        Task<MqttClientSubscribeResult> SubscribeAsync(string topic, MqttQualityOfServiceLevel qualityOfServiceLevel = MqttQualityOfServiceLevel.AtMostOnce);

        Task<MqttClientUnsubscribeResult> UnsubscribeAsync(string topic);

        Task<MqttClientPublishResult> PublishAsync(MqttApplicationMessage applicationMessage, CancellationToken cancellationToken = default(CancellationToken));
    }

    public class MqttClient : IMqttClient
    {
        private readonly object _sync = new object();
        private readonly ConcurrentDictionary<int, TaskCompletionSource<MqttPacket>> _pending = new ConcurrentDictionary<int, TaskCompletionSource<MqttPacket>>();
        private MqttTcpChannel _channel;
        private Timer _keepAliveTimer;
        private int _packetId;
        private long _lastSentTicks;
        private long _lastReceivedTicks;
        private bool _disconnectRequested;

        public bool IsConnected { get; private set; }

        public IMqttClientOptions Options { get; private set; }

        public IMqttClientConnectedHandler ConnectedHandler { get; set; }

        public IMqttClientDisconnectedHandler DisconnectedHandler { get; set; }

        public IMqttApplicationMessageReceivedHandler ApplicationMessageReceivedHandler { get; set; }

        public async Task<MqttClientAuthenticateResult> ConnectAsync(IMqttClientOptions options, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (options == null) throw new ArgumentNullException(nameof(options));
            if (!(options.ChannelOptions is MqttClientTcpOptions tcp) || string.IsNullOrWhiteSpace(tcp.Server))
                throw new ArgumentException("ChannelOptions must name a TCP server.", nameof(options));
            // This stub refuses MQTT 5.0 with NotSupportedException, unlike MQTTnet 3.x, which can
            // connect with version 5.0. Options that ask for MQTT 5 therefore fail here before any
            // socket is opened.
            if (options.ProtocolVersion != MqttProtocolVersion.V311 && options.ProtocolVersion != MqttProtocolVersion.V310)
                throw new NotSupportedException("Only MQTT 3.1 and 3.1.1 are supported: " + options.ProtocolVersion);
            if (IsConnected) throw new MqttCommunicationException("The client is already connected.");

            Options = options;
            var timeout = options.CommunicationTimeout > TimeSpan.Zero ? options.CommunicationTimeout : TimeSpan.FromSeconds(10);
            // The cancellation token goes only to Task.Run, so it stops the connect or the CONNACK
            // read only if it is cancelled before they start. Once the blocking socket calls run,
            // only the communication timeout ends them, whereas MQTTnet watches the token while it
            // connects.
            var channel = await Task.Run(() => MqttTcpChannel.Connect(tcp.Server, tcp.Port ?? 1883, timeout), cancellationToken).ConfigureAwait(false);
            MqttClientAuthenticateResult result;
            try
            {
                channel.Write(MqttPacketType.Connect, 0, BuildConnect(options));
                channel.ReadTimeout = (int)timeout.TotalMilliseconds;
                var connAck = await Task.Run(() => channel.ReadPacket(), cancellationToken).ConfigureAwait(false);
                if (connAck == null || connAck.Type != MqttPacketType.ConnAck || connAck.Body.Length < 2)
                    throw new MqttCommunicationException("The server did not answer CONNECT with CONNACK.");
                channel.ReadTimeout = 0;
                result = new MqttClientAuthenticateResult
                {
                    IsSessionPresent = (connAck.Body[0] & 1) == 1,
                    ResultCode = ResultCodeOf(connAck.Body[1])
                };
            }
            catch (Exception)
            {
                channel.Dispose();
                throw;
            }
            if (result.ResultCode != MqttClientConnectResultCode.Success)
            {
                channel.Dispose();
                throw new MqttConnectingFailedException(result);
            }

            lock (_sync)
            {
                _channel = channel;
                _disconnectRequested = false;
                IsConnected = true;
                Interlocked.Exchange(ref _lastSentTicks, Stopwatch.GetTimestamp());
                Interlocked.Exchange(ref _lastReceivedTicks, Stopwatch.GetTimestamp());
            }
            var reader = new Thread(() => ReceiveLoop(channel)) { IsBackground = true, Name = "MqttClient " + options.ClientId };
            reader.Start();
            var keepAlive = options.KeepAlivePeriod;
            if (keepAlive > TimeSpan.Zero)
            {
                var check = TimeSpan.FromMilliseconds(Math.Max(500, keepAlive.TotalMilliseconds / 4));
                _keepAliveTimer?.Dispose();
                _keepAliveTimer = new Timer(_ => KeepAlive(channel, keepAlive), null, check, check);
            }
            if (ConnectedHandler != null)
            {
                await ConnectedHandler.HandleConnectedAsync(new MqttClientConnectedEventArgs(result)).ConfigureAwait(false);
            }
            return result;
        }

        /// <summary>Connects again with the options of the last ConnectAsync.</summary>
        public Task<MqttClientAuthenticateResult> ReconnectAsync()
        {
            if (Options == null) throw new InvalidOperationException("ReconnectAsync needs an earlier ConnectAsync.");
            return ConnectAsync(Options);
        }

        public Task DisconnectAsync()
        {
            MqttTcpChannel channel;
            lock (_sync)
            {
                channel = _channel;
                _disconnectRequested = true;
                _channel = null;
                IsConnected = false;
            }
            if (channel != null)
            {
                try
                {
                    channel.Write(MqttPacketType.Disconnect, 0, null);
                }
                catch (Exception)
                {
                }
                Close(channel);
            }
            return Task.CompletedTask;
        }

        public async Task<MqttClientSubscribeResult> SubscribeAsync(string topic, MqttQualityOfServiceLevel qualityOfServiceLevel = MqttQualityOfServiceLevel.AtMostOnce)
        {
            if (!MqttTopicFilterComparer.IsValidFilter(topic)) throw new ArgumentException("Invalid topic filter: " + topic, nameof(topic));
            var id = NextPacketId();
            var body = new MqttPacketWriter().UInt16(id).String(topic).Byte((byte)qualityOfServiceLevel).ToArray();
            var ack = await Request(MqttPacketType.Subscribe, 2, body, MqttPacketType.SubAck, id).ConfigureAwait(false);
            var result = new MqttClientSubscribeResult();
            var code = ack.Body.Length > 2 ? ack.Body[2] : (byte)0x80;
            result.Items.Add(new MqttClientSubscribeResultItem(topic, code <= 2 ? (MqttClientSubscribeResultCode)code : MqttClientSubscribeResultCode.UnspecifiedError));
            return result;
        }

        public async Task<MqttClientUnsubscribeResult> UnsubscribeAsync(string topic)
        {
            if (!MqttTopicFilterComparer.IsValidFilter(topic)) throw new ArgumentException("Invalid topic filter: " + topic, nameof(topic));
            var id = NextPacketId();
            await Request(MqttPacketType.Unsubscribe, 2, new MqttPacketWriter().UInt16(id).String(topic).ToArray(), MqttPacketType.UnsubAck, id).ConfigureAwait(false);
            var result = new MqttClientUnsubscribeResult();
            result.TopicFilters.Add(topic);
            return result;
        }

        /// <summary>Publishes; QoS 1 waits for PUBACK, QoS 2 for PUBREC and PUBCOMP.</summary>
        public async Task<MqttClientPublishResult> PublishAsync(MqttApplicationMessage applicationMessage, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (applicationMessage == null) throw new ArgumentNullException(nameof(applicationMessage));
            if (string.IsNullOrEmpty(applicationMessage.Topic) || applicationMessage.Topic.IndexOfAny(new[] { '+', '#' }) >= 0)
                throw new ArgumentException("Invalid topic: " + applicationMessage.Topic);
            // The token is checked once here and not while the code waits for PUBACK, PUBREC or
            // PUBCOMP. That wait ends only on the acknowledgement, the communication timeout or a
            // lost connection, whereas MQTTnet's PublishAsync honours the token throughout.
            cancellationToken.ThrowIfCancellationRequested();
            var qos = applicationMessage.QualityOfServiceLevel;
            var flags = (byte)(((int)qos << 1) | (applicationMessage.Retain ? 1 : 0));
            var writer = new MqttPacketWriter().String(applicationMessage.Topic);
            if (qos == MqttQualityOfServiceLevel.AtMostOnce)
            {
                Send(MqttPacketType.Publish, flags, writer.Raw(applicationMessage.Payload).ToArray());
                return new MqttClientPublishResult { ReasonCode = MqttClientPublishReasonCode.Success };
            }
            var id = NextPacketId();
            var body = writer.UInt16(id).Raw(applicationMessage.Payload).ToArray();
            if (qos == MqttQualityOfServiceLevel.AtLeastOnce)
            {
                await Request(MqttPacketType.Publish, flags, body, MqttPacketType.PubAck, id).ConfigureAwait(false);
            }
            else
            {
                await Request(MqttPacketType.Publish, flags, body, MqttPacketType.PubRec, id).ConfigureAwait(false);
                await Request(MqttPacketType.PubRel, 2, new MqttPacketWriter().UInt16(id).ToArray(), MqttPacketType.PubComp, id).ConfigureAwait(false);
            }
            return new MqttClientPublishResult { PacketIdentifier = id, ReasonCode = MqttClientPublishReasonCode.Success };
        }

        public void Dispose()
        {
            DisconnectAsync().Wait();
        }

        private static byte[] BuildConnect(IMqttClientOptions options)
        {
            var v311 = options.ProtocolVersion == MqttProtocolVersion.V311;
            var will = options.WillMessage;
            var user = options.Credentials?.Username;
            var password = options.Credentials?.Password;
            byte flags = 0;
            if (options.CleanSession) flags |= 0x02;
            if (will != null) flags |= (byte)(0x04 | ((int)will.QualityOfServiceLevel << 3) | (will.Retain ? 0x20 : 0));
            if (user != null) flags |= 0x80;
            if (user != null && password != null) flags |= 0x40;
            var keepAlive = (ushort)Math.Min(ushort.MaxValue, Math.Max(0, options.KeepAlivePeriod.TotalSeconds));
            var w = new MqttPacketWriter()
                .String(v311 ? "MQTT" : "MQIsdp")
                .Byte((byte)(v311 ? 4 : 3))
                .Byte(flags)
                .UInt16(keepAlive)
                .String(options.ClientId ?? string.Empty);
            if (will != null) w.String(will.Topic).Binary(will.Payload);
            if (user != null) w.String(user);
            if (user != null && password != null) w.Binary(password);
            return w.ToArray();
        }

        private static MqttClientConnectResultCode ResultCodeOf(byte code)
        {
            switch (code)
            {
                case 0: return MqttClientConnectResultCode.Success;
                case 1: return MqttClientConnectResultCode.UnsupportedProtocolVersion;
                case 2: return MqttClientConnectResultCode.ClientIdentifierNotValid;
                case 3: return MqttClientConnectResultCode.ServerUnavailable;
                case 4: return MqttClientConnectResultCode.BadUserNameOrPassword;
                default: return MqttClientConnectResultCode.NotAuthorized;
            }
        }

        private ushort NextPacketId()
        {
            // Packet identifiers are 1..65535.
            return (ushort)(Interlocked.Increment(ref _packetId) % 65535 + 1);
        }

        private void Send(MqttPacketType type, byte flags, byte[] body)
        {
            var channel = _channel;
            if (channel == null || !IsConnected) throw new MqttCommunicationException("The client is not connected.");
            channel.Write(type, flags, body);
            Interlocked.Exchange(ref _lastSentTicks, Stopwatch.GetTimestamp());
        }

        /// <summary>Sends a packet and waits for the acknowledgement of the given type with the same packet id.</summary>
        private async Task<MqttPacket> Request(MqttPacketType type, byte flags, byte[] body, MqttPacketType ackType, ushort id)
        {
            var key = ((int)ackType << 16) | id;
            var tcs = new TaskCompletionSource<MqttPacket>(TaskCreationOptions.RunContinuationsAsynchronously);
            _pending[key] = tcs;
            try
            {
                Send(type, flags, body);
                var timeout = Options?.CommunicationTimeout > TimeSpan.Zero ? Options.CommunicationTimeout : TimeSpan.FromSeconds(10);
                var done = await Task.WhenAny(tcs.Task, Task.Delay(timeout)).ConfigureAwait(false);
                if (done != tcs.Task) throw new MqttCommunicationException($"No {ackType} from the server within {timeout.TotalSeconds} s.");
                return await tcs.Task.ConfigureAwait(false);
            }
            finally
            {
                _pending.TryRemove(key, out _);
            }
        }

        private void KeepAlive(MqttTcpChannel channel, TimeSpan keepAlive)
        {
            if (!IsConnected || _channel != channel) return;
            // A server that answers nothing (not even PINGRESP) for 1.5 keep-alive periods is gone.
            var silent = (Stopwatch.GetTimestamp() - Interlocked.Read(ref _lastReceivedTicks)) / (double)Stopwatch.Frequency;
            if (silent > keepAlive.TotalSeconds * 1.5)
            {
                channel.Dispose();
                return;
            }
            var idle = TimeSpan.FromSeconds((Stopwatch.GetTimestamp() - Interlocked.Read(ref _lastSentTicks)) / (double)Stopwatch.Frequency);
            if (idle < TimeSpan.FromTicks(keepAlive.Ticks / 2)) return;
            try
            {
                Send(MqttPacketType.PingReq, 0, null);
            }
            catch (Exception)
            {
                Close(channel);
            }
        }

        private void ReceiveLoop(MqttTcpChannel channel)
        {
            Exception error = null;
            try
            {
                for (var packet = channel.ReadPacket(); packet != null; packet = channel.ReadPacket())
                {
                    Interlocked.Exchange(ref _lastReceivedTicks, Stopwatch.GetTimestamp());
                    Dispatch(channel, packet);
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            bool lost;
            lock (_sync)
            {
                lost = _channel == channel && !_disconnectRequested;
                if (_channel == channel)
                {
                    _channel = null;
                    IsConnected = false;
                }
            }
            Close(channel);
            foreach (var p in _pending.Values) p.TrySetException(new MqttCommunicationException("The connection was closed.", error));
            if (lost && DisconnectedHandler != null)
            {
                try
                {
                    DisconnectedHandler.HandleDisconnectedAsync(new MqttClientDisconnectedEventArgs(true, error)).Wait();
                }
                catch (Exception e)
                {
                    Trace.WriteLine("MqttClient: disconnected handler failed: " + e.Message);
                }
            }
        }

        private void Dispatch(MqttTcpChannel channel, MqttPacket packet)
        {
            switch (packet.Type)
            {
                case MqttPacketType.Publish:
                {
                    var reader = new MqttPacketReader(packet.Body);
                    var qos = (MqttQualityOfServiceLevel)((packet.Flags >> 1) & 3);
                    var message = new MqttApplicationMessage
                    {
                        Topic = reader.String(),
                        QualityOfServiceLevel = qos,
                        Retain = (packet.Flags & 1) == 1
                    };
                    ushort id = 0;
                    if (qos != MqttQualityOfServiceLevel.AtMostOnce) id = reader.UInt16();
                    message.Payload = reader.Rest();
                    Deliver(message);
                    if (qos == MqttQualityOfServiceLevel.AtLeastOnce) channel.Write(MqttPacketType.PubAck, 0, new MqttPacketWriter().UInt16(id).ToArray());
                    if (qos == MqttQualityOfServiceLevel.ExactlyOnce) channel.Write(MqttPacketType.PubRec, 0, new MqttPacketWriter().UInt16(id).ToArray());
                    break;
                }
                case MqttPacketType.PubRel:
                    channel.Write(MqttPacketType.PubComp, 0, packet.Body.Length >= 2 ? new[] { packet.Body[0], packet.Body[1] } : null);
                    break;
                case MqttPacketType.PubAck:
                case MqttPacketType.PubRec:
                case MqttPacketType.PubComp:
                case MqttPacketType.SubAck:
                case MqttPacketType.UnsubAck:
                {
                    if (packet.Body.Length < 2) break;
                    var id = (packet.Body[0] << 8) | packet.Body[1];
                    if (_pending.TryGetValue(((int)packet.Type << 16) | id, out var tcs)) tcs.TrySetResult(packet);
                    break;
                }
                case MqttPacketType.PingResp:
                    break;
                default:
                    throw new MqttCommunicationException("Unexpected packet from the server: " + packet.Type);
            }
        }

        private void Deliver(MqttApplicationMessage message)
        {
            var handler = ApplicationMessageReceivedHandler;
            if (handler == null) return;
            try
            {
                handler.HandleApplicationMessageReceivedAsync(new MqttApplicationMessageReceivedEventArgs(Options?.ClientId, message)).Wait();
            }
            catch (Exception e)
            {
                Trace.WriteLine("MqttClient: message handler failed: " + e.Message);
            }
        }

        private void Close(MqttTcpChannel channel)
        {
            var timer = _keepAliveTimer;
            if (timer != null && _channel == null)
            {
                _keepAliveTimer = null;
                timer.Dispose();
            }
            channel.Dispose();
        }
    }
}
