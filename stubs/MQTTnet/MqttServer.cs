// Stand-in for MQTTnet 3.x (see MqttTypes.cs): the embedded broker, a small MQTT 3.1.1 broker over TCP.
// CONNECT with a connection validator, SUBSCRIBE/UNSUBSCRIBE with a subscription interceptor, PUBLISH QoS 0/1/2
// in (QoS 2 answered PUBREC/PUBCOMP) with an application-message interceptor, delivery to subscribers at
// QoS 0/1, retained messages, will messages on a lost connection, PINGREQ, DISCONNECT, keep-alive timeout.
// Sessions are not kept after a disconnect (every session is clean).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Client.Receiving;
using MQTTnet.Formatter;
using MQTTnet.Implementations;
using MQTTnet.Protocol;

namespace MQTTnet.Server
{
    public class MqttTopicFilter
    {
        public string Topic { get; set; }

        public MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }

        public override string ToString() => $"TopicFilter: [Topic={Topic}] [QualityOfServiceLevel={QualityOfServiceLevel}]";
    }

    public class MqttConnectionValidatorContext
    {
        public string ClientId { get; internal set; }

        public string Endpoint { get; internal set; }

        public string Username { get; internal set; }

        /// <summary>The password bytes as UTF-8 text.</summary>
        public string Password => RawPassword == null ? null : System.Text.Encoding.UTF8.GetString(RawPassword);

        public byte[] RawPassword { get; internal set; }

        public bool CleanSession { get; internal set; }

        public MqttProtocolVersion ProtocolVersion { get; internal set; }

        public MqttApplicationMessage WillMessage { get; internal set; }

        public MqttConnectReasonCode ReasonCode { get; set; } = MqttConnectReasonCode.Success;
    }

    public class MqttSubscriptionInterceptorContext
    {
        public string ClientId { get; internal set; }

        public MqttTopicFilter TopicFilter { get; set; }

        public bool AcceptSubscription { get; set; } = true;

        public bool CloseConnection { get; set; }
    }

    public class MqttApplicationMessageInterceptorContext
    {
        public string ClientId { get; internal set; }

        public MqttApplicationMessage ApplicationMessage { get; set; }

        public bool AcceptPublish { get; set; } = true;

        public bool CloseConnection { get; set; }
    }

    public interface IMqttServerOptions
    {
        IPAddress BoundAddress { get; }

        int Port { get; }

        TimeSpan DefaultCommunicationTimeout { get; }

        Action<MqttConnectionValidatorContext> ConnectionValidator { get; }

        Action<MqttSubscriptionInterceptorContext> SubscriptionInterceptor { get; }

        Action<MqttApplicationMessageInterceptorContext> ApplicationMessageInterceptor { get; }
    }

    public class MqttServerOptions : IMqttServerOptions
    {
        /// <summary>
        /// StartAsync ignores this option and always opens the listener, unlike MQTTnet, which
        /// opens no default endpoint when it is disabled.
        /// </summary>
        public bool DefaultEndpointEnabled { get; set; } = true;

        public IPAddress BoundAddress { get; set; } = IPAddress.Any;

        public int Port { get; set; } = 1883;

        public TimeSpan DefaultCommunicationTimeout { get; set; } = TimeSpan.FromSeconds(15);

        public Action<MqttConnectionValidatorContext> ConnectionValidator { get; set; }

        public Action<MqttSubscriptionInterceptorContext> SubscriptionInterceptor { get; set; }

        public Action<MqttApplicationMessageInterceptorContext> ApplicationMessageInterceptor { get; set; }
    }

    public class MqttServerOptionsBuilder
    {
        private readonly MqttServerOptions _options = new MqttServerOptions();

        public MqttServerOptionsBuilder WithDefaultEndpoint()
        {
            _options.DefaultEndpointEnabled = true;
            return this;
        }

        public MqttServerOptionsBuilder WithDefaultEndpointPort(int? port)
        {
            _options.Port = port ?? 1883;
            return this;
        }

        public MqttServerOptionsBuilder WithDefaultEndpointBoundIPAddress(IPAddress address)
        {
            _options.BoundAddress = address ?? IPAddress.Any;
            return this;
        }

        public MqttServerOptionsBuilder WithDefaultCommunicationTimeout(TimeSpan value)
        {
            _options.DefaultCommunicationTimeout = value;
            return this;
        }

        public MqttServerOptionsBuilder WithConnectionValidator(Action<MqttConnectionValidatorContext> value)
        {
            _options.ConnectionValidator = value;
            return this;
        }

        public MqttServerOptionsBuilder WithSubscriptionInterceptor(Action<MqttSubscriptionInterceptorContext> value)
        {
            _options.SubscriptionInterceptor = value;
            return this;
        }

        public MqttServerOptionsBuilder WithApplicationMessageInterceptor(Action<MqttApplicationMessageInterceptorContext> value)
        {
            _options.ApplicationMessageInterceptor = value;
            return this;
        }

        public IMqttServerOptions Build() => _options;
    }

    public class MqttServerClientConnectedEventArgs : EventArgs
    {
        public MqttServerClientConnectedEventArgs(string clientId) => ClientId = clientId;

        public string ClientId { get; }
    }

    public enum MqttClientDisconnectType
    {
        Clean,
        NotClean,
        /// <summary>
        /// This stub never reports this type: when a second connection takes over a client id, the
        /// replaced session is already gone from the session table, so its thread raises no
        /// disconnected event at all. MQTTnet reports the replaced client with this type.
        /// </summary>
        Takeover
    }

    public class MqttServerClientDisconnectedEventArgs : EventArgs
    {
        public MqttServerClientDisconnectedEventArgs(string clientId, MqttClientDisconnectType disconnectType)
        {
            ClientId = clientId;
            DisconnectType = disconnectType;
        }

        public string ClientId { get; }

        public MqttClientDisconnectType DisconnectType { get; }
    }

    public class MqttServerClientSubscribedTopicEventArgs : EventArgs
    {
        public MqttServerClientSubscribedTopicEventArgs(string clientId, MqttTopicFilter topicFilter)
        {
            ClientId = clientId;
            TopicFilter = topicFilter;
        }

        public string ClientId { get; }

        public MqttTopicFilter TopicFilter { get; }
    }

    public class MqttServerClientUnsubscribedTopicEventArgs : EventArgs
    {
        public MqttServerClientUnsubscribedTopicEventArgs(string clientId, string topicFilter)
        {
            ClientId = clientId;
            TopicFilter = topicFilter;
        }

        public string ClientId { get; }

        public string TopicFilter { get; }
    }

    public interface IMqttServerStartedHandler
    {
        Task HandleServerStartedAsync(EventArgs eventArgs);
    }

    public interface IMqttServerStoppedHandler
    {
        Task HandleServerStoppedAsync(EventArgs eventArgs);
    }

    public interface IMqttServerClientConnectedHandler
    {
        Task HandleClientConnectedAsync(MqttServerClientConnectedEventArgs eventArgs);
    }

    public interface IMqttServerClientDisconnectedHandler
    {
        Task HandleClientDisconnectedAsync(MqttServerClientDisconnectedEventArgs eventArgs);
    }

    public interface IMqttServerClientSubscribedTopicHandler
    {
        Task HandleClientSubscribedTopicAsync(MqttServerClientSubscribedTopicEventArgs eventArgs);
    }

    public interface IMqttServerClientUnsubscribedTopicHandler
    {
        Task HandleClientUnsubscribedTopicAsync(MqttServerClientUnsubscribedTopicEventArgs eventArgs);
    }

    public class MqttServerStartedHandlerDelegate : IMqttServerStartedHandler
    {
        private readonly Action<EventArgs> _action;
        private readonly Func<EventArgs, Task> _func;

        public MqttServerStartedHandlerDelegate(Action<EventArgs> handler) => _action = handler ?? throw new ArgumentNullException(nameof(handler));

        public MqttServerStartedHandlerDelegate(Func<EventArgs, Task> handler) => _func = handler ?? throw new ArgumentNullException(nameof(handler));

        public Task HandleServerStartedAsync(EventArgs eventArgs) => HandlerInvoker.Run(_action, _func, eventArgs);
    }

    public class MqttServerStoppedHandlerDelegate : IMqttServerStoppedHandler
    {
        private readonly Action<EventArgs> _action;
        private readonly Func<EventArgs, Task> _func;

        public MqttServerStoppedHandlerDelegate(Action<EventArgs> handler) => _action = handler ?? throw new ArgumentNullException(nameof(handler));

        public MqttServerStoppedHandlerDelegate(Func<EventArgs, Task> handler) => _func = handler ?? throw new ArgumentNullException(nameof(handler));

        public Task HandleServerStoppedAsync(EventArgs eventArgs) => HandlerInvoker.Run(_action, _func, eventArgs);
    }

    public class MqttServerClientConnectedHandlerDelegate : IMqttServerClientConnectedHandler
    {
        private readonly Action<MqttServerClientConnectedEventArgs> _action;
        private readonly Func<MqttServerClientConnectedEventArgs, Task> _func;

        public MqttServerClientConnectedHandlerDelegate(Action<MqttServerClientConnectedEventArgs> handler) => _action = handler ?? throw new ArgumentNullException(nameof(handler));

        public MqttServerClientConnectedHandlerDelegate(Func<MqttServerClientConnectedEventArgs, Task> handler) => _func = handler ?? throw new ArgumentNullException(nameof(handler));

        public Task HandleClientConnectedAsync(MqttServerClientConnectedEventArgs eventArgs) => HandlerInvoker.Run(_action, _func, eventArgs);
    }

    public class MqttServerClientDisconnectedHandlerDelegate : IMqttServerClientDisconnectedHandler
    {
        private readonly Action<MqttServerClientDisconnectedEventArgs> _action;
        private readonly Func<MqttServerClientDisconnectedEventArgs, Task> _func;

        public MqttServerClientDisconnectedHandlerDelegate(Action<MqttServerClientDisconnectedEventArgs> handler) => _action = handler ?? throw new ArgumentNullException(nameof(handler));

        public MqttServerClientDisconnectedHandlerDelegate(Func<MqttServerClientDisconnectedEventArgs, Task> handler) => _func = handler ?? throw new ArgumentNullException(nameof(handler));

        public Task HandleClientDisconnectedAsync(MqttServerClientDisconnectedEventArgs eventArgs) => HandlerInvoker.Run(_action, _func, eventArgs);
    }

    public class MqttServerClientSubscribedTopicHandlerDelegate : IMqttServerClientSubscribedTopicHandler
    {
        private readonly Action<MqttServerClientSubscribedTopicEventArgs> _action;
        private readonly Func<MqttServerClientSubscribedTopicEventArgs, Task> _func;

        public MqttServerClientSubscribedTopicHandlerDelegate(Action<MqttServerClientSubscribedTopicEventArgs> handler) => _action = handler ?? throw new ArgumentNullException(nameof(handler));

        public MqttServerClientSubscribedTopicHandlerDelegate(Func<MqttServerClientSubscribedTopicEventArgs, Task> handler) => _func = handler ?? throw new ArgumentNullException(nameof(handler));

        public Task HandleClientSubscribedTopicAsync(MqttServerClientSubscribedTopicEventArgs eventArgs) => HandlerInvoker.Run(_action, _func, eventArgs);
    }

    public class MqttServerClientUnsubscribedTopicHandlerDelegate : IMqttServerClientUnsubscribedTopicHandler
    {
        private readonly Action<MqttServerClientUnsubscribedTopicEventArgs> _action;
        private readonly Func<MqttServerClientUnsubscribedTopicEventArgs, Task> _func;

        public MqttServerClientUnsubscribedTopicHandlerDelegate(Action<MqttServerClientUnsubscribedTopicEventArgs> handler) => _action = handler ?? throw new ArgumentNullException(nameof(handler));

        public MqttServerClientUnsubscribedTopicHandlerDelegate(Func<MqttServerClientUnsubscribedTopicEventArgs, Task> handler) => _func = handler ?? throw new ArgumentNullException(nameof(handler));

        public Task HandleClientUnsubscribedTopicAsync(MqttServerClientUnsubscribedTopicEventArgs eventArgs) => HandlerInvoker.Run(_action, _func, eventArgs);
    }

    public interface IMqttServer
    {
        bool IsStarted { get; }

        IMqttServerStartedHandler StartedHandler { get; set; }

        IMqttServerStoppedHandler StoppedHandler { get; set; }

        IMqttServerClientConnectedHandler ClientConnectedHandler { get; set; }

        IMqttServerClientDisconnectedHandler ClientDisconnectedHandler { get; set; }

        IMqttServerClientSubscribedTopicHandler ClientSubscribedTopicHandler { get; set; }

        IMqttServerClientUnsubscribedTopicHandler ClientUnsubscribedTopicHandler { get; set; }

        IMqttApplicationMessageReceivedHandler ApplicationMessageReceivedHandler { get; set; }

        Task StartAsync(IMqttServerOptions options);

        Task StopAsync();

        Task PublishAsync(MqttApplicationMessage applicationMessage);
    }

    public class MqttServer : IMqttServer
    {
        private sealed class Session
        {
            public string ClientId;
            public MqttTcpChannel Channel;
            public MqttApplicationMessage Will;
            public readonly ConcurrentDictionary<string, MqttQualityOfServiceLevel> Subscriptions = new ConcurrentDictionary<string, MqttQualityOfServiceLevel>();
            public int PacketId;
        }

        private readonly ConcurrentDictionary<string, Session> _sessions = new ConcurrentDictionary<string, Session>();
        private readonly ConcurrentDictionary<string, MqttApplicationMessage> _retained = new ConcurrentDictionary<string, MqttApplicationMessage>();
        private IMqttServerOptions _options;
        private TcpListener _listener;

        public bool IsStarted { get; private set; }

        public IMqttServerStartedHandler StartedHandler { get; set; }

        public IMqttServerStoppedHandler StoppedHandler { get; set; }

        public IMqttServerClientConnectedHandler ClientConnectedHandler { get; set; }

        public IMqttServerClientDisconnectedHandler ClientDisconnectedHandler { get; set; }

        public IMqttServerClientSubscribedTopicHandler ClientSubscribedTopicHandler { get; set; }

        public IMqttServerClientUnsubscribedTopicHandler ClientUnsubscribedTopicHandler { get; set; }

        public IMqttApplicationMessageReceivedHandler ApplicationMessageReceivedHandler { get; set; }

        public async Task StartAsync(IMqttServerOptions options)
        {
            if (IsStarted) throw new InvalidOperationException("The MQTT server is already started.");
            _options = options ?? throw new ArgumentNullException(nameof(options));
            var listener = new TcpListener(options.BoundAddress ?? IPAddress.Any, options.Port);
            listener.Start();
            _listener = listener;
            IsStarted = true;
            var accept = new Thread(() => AcceptLoop(listener)) { IsBackground = true, Name = "MqttServer:" + options.Port };
            accept.Start();
            if (StartedHandler != null) await StartedHandler.HandleServerStartedAsync(EventArgs.Empty).ConfigureAwait(false);
        }

        public async Task StopAsync()
        {
            var listener = _listener;
            if (listener == null) return;
            _listener = null;
            IsStarted = false;
            listener.Stop();
            foreach (var session in _sessions.Values.ToList()) session.Channel.Dispose();
            _sessions.Clear();
            if (StoppedHandler != null) await StoppedHandler.HandleServerStoppedAsync(EventArgs.Empty).ConfigureAwait(false);
        }

        /// <summary>Publishes a message from the server itself to the subscribers.</summary>
        public Task PublishAsync(MqttApplicationMessage applicationMessage)
        {
            if (applicationMessage == null) throw new ArgumentNullException(nameof(applicationMessage));
            if (!IsStarted) throw new InvalidOperationException("The MQTT server is not started.");
            Route(applicationMessage);
            return Task.CompletedTask;
        }

        private void AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                var thread = new Thread(() => Serve(client)) { IsBackground = true, Name = "MqttServer client" };
                thread.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            var channel = new MqttTcpChannel(client);
            Session session = null;
            var clean = false;
            try
            {
                channel.ReadTimeout = (int)_options.DefaultCommunicationTimeout.TotalMilliseconds;
                var connect = channel.ReadPacket();
                if (connect == null || connect.Type != MqttPacketType.Connect) return;
                session = Accept(channel, connect, out var keepAliveSeconds);
                if (session == null) return;
                // The client must send something within 1.5 keep-alive periods.
                channel.ReadTimeout = keepAliveSeconds > 0 ? keepAliveSeconds * 1500 : 0;
                for (var packet = channel.ReadPacket(); packet != null; packet = channel.ReadPacket())
                {
                    if (packet.Type == MqttPacketType.Disconnect)
                    {
                        clean = true;
                        break;
                    }
                    Handle(session, packet);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("MqttServer: " + channel.RemoteEndPoint + ": " + e.Message);
            }
            finally
            {
                channel.Dispose();
                if (session != null && _sessions.TryGetValue(session.ClientId, out var current) && current == session)
                {
                    _sessions.TryRemove(session.ClientId, out _);
                    if (!clean && session.Will != null && IsStarted) Route(session.Will);
                    Raise(ClientDisconnectedHandler?.HandleClientDisconnectedAsync(new MqttServerClientDisconnectedEventArgs(session.ClientId,
                        clean ? MqttClientDisconnectType.Clean : MqttClientDisconnectType.NotClean)));
                }
            }
        }

        private Session Accept(MqttTcpChannel channel, MqttPacket connect, out int keepAliveSeconds)
        {
            var reader = new MqttPacketReader(connect.Body);
            var protocolName = reader.String();
            var level = reader.Byte();
            var flags = reader.Byte();
            keepAliveSeconds = reader.UInt16();
            var context = new MqttConnectionValidatorContext
            {
                ClientId = reader.String(),
                Endpoint = channel.RemoteEndPoint,
                CleanSession = (flags & 0x02) != 0,
                ProtocolVersion = level == 4 ? MqttProtocolVersion.V311 : level == 3 ? MqttProtocolVersion.V310 : MqttProtocolVersion.Unknown
            };
            if ((flags & 0x04) != 0)
            {
                context.WillMessage = new MqttApplicationMessage
                {
                    Topic = reader.String(),
                    Payload = reader.Binary(),
                    QualityOfServiceLevel = (MqttQualityOfServiceLevel)((flags >> 3) & 3),
                    Retain = (flags & 0x20) != 0
                };
            }
            if ((flags & 0x80) != 0) context.Username = reader.String();
            if ((flags & 0x40) != 0) context.RawPassword = reader.Binary();

            if (!(protocolName == "MQTT" && level == 4) && !(protocolName == "MQIsdp" && level == 3))
            {
                context.ReasonCode = MqttConnectReasonCode.UnsupportedProtocolVersion;
            }
            else if (string.IsNullOrEmpty(context.ClientId))
            {
                // An empty id is allowed only with a clean session; the broker then makes one up.
                if (context.CleanSession) context.ClientId = Guid.NewGuid().ToString("N");
                else context.ReasonCode = MqttConnectReasonCode.ClientIdentifierNotValid;
            }
            if (context.ReasonCode == MqttConnectReasonCode.Success) _options.ConnectionValidator?.Invoke(context);

            // The first byte, the session-present flag, is always 0 here because no session is
            // kept after a disconnect. MQTTnet sets it when it resumes a session that was
            // persisted for a client that connected without a clean session.
            channel.Write(MqttPacketType.ConnAck, 0, new byte[] { 0, MqttConnectReturnCodes.ToV311(context.ReasonCode) });
            if (context.ReasonCode != MqttConnectReasonCode.Success) return null;

            var session = new Session { ClientId = context.ClientId, Channel = channel, Will = context.WillMessage };
            // A second connection with the same client id takes the session over and closes the first.
            _sessions.AddOrUpdate(session.ClientId, session, (id, old) =>
            {
                old.Will = null;
                old.Channel.Dispose();
                return session;
            });
            Raise(ClientConnectedHandler?.HandleClientConnectedAsync(new MqttServerClientConnectedEventArgs(session.ClientId)));
            return session;
        }

        private void Handle(Session session, MqttPacket packet)
        {
            var channel = session.Channel;
            var reader = new MqttPacketReader(packet.Body);
            switch (packet.Type)
            {
                case MqttPacketType.Publish:
                {
                    var qos = (MqttQualityOfServiceLevel)((packet.Flags >> 1) & 3);
                    var message = new MqttApplicationMessage { Topic = reader.String(), QualityOfServiceLevel = qos, Retain = (packet.Flags & 1) == 1 };
                    ushort id = 0;
                    if (qos != MqttQualityOfServiceLevel.AtMostOnce) id = reader.UInt16();
                    message.Payload = reader.Rest();
                    var context = new MqttApplicationMessageInterceptorContext { ClientId = session.ClientId, ApplicationMessage = message };
                    _options.ApplicationMessageInterceptor?.Invoke(context);
                    if (context.AcceptPublish && context.ApplicationMessage != null)
                    {
                        Raise(ApplicationMessageReceivedHandler?.HandleApplicationMessageReceivedAsync(new MqttApplicationMessageReceivedEventArgs(session.ClientId, context.ApplicationMessage)));
                        Route(context.ApplicationMessage);
                    }
                    if (qos == MqttQualityOfServiceLevel.AtLeastOnce) channel.Write(MqttPacketType.PubAck, 0, new MqttPacketWriter().UInt16(id).ToArray());
                    if (qos == MqttQualityOfServiceLevel.ExactlyOnce) channel.Write(MqttPacketType.PubRec, 0, new MqttPacketWriter().UInt16(id).ToArray());
                    if (context.CloseConnection) channel.Dispose();
                    break;
                }
                case MqttPacketType.PubRel:
                    channel.Write(MqttPacketType.PubComp, 0, new MqttPacketWriter().UInt16(reader.UInt16()).ToArray());
                    break;
                case MqttPacketType.PubAck:
                case MqttPacketType.PubRec:
                case MqttPacketType.PubComp:
                    // Deliveries to subscribers are not retried, so their acknowledgements need no bookkeeping.
                    if (packet.Type == MqttPacketType.PubRec) channel.Write(MqttPacketType.PubRel, 2, new MqttPacketWriter().UInt16(reader.UInt16()).ToArray());
                    break;
                case MqttPacketType.Subscribe:
                {
                    var id = reader.UInt16();
                    var codes = new List<byte>();
                    var granted = new List<MqttTopicFilter>();
                    while (!reader.EndOfData)
                    {
                        var filter = new MqttTopicFilter { Topic = reader.String(), QualityOfServiceLevel = (MqttQualityOfServiceLevel)(reader.Byte() & 3) };
                        var context = new MqttSubscriptionInterceptorContext { ClientId = session.ClientId, TopicFilter = filter };
                        if (MqttTopicFilterComparer.IsValidFilter(filter.Topic)) _options.SubscriptionInterceptor?.Invoke(context);
                        else context.AcceptSubscription = false;
                        if (!context.AcceptSubscription)
                        {
                            codes.Add(0x80);
                            continue;
                        }
                        // Deliveries go out at QoS 0 or 1.
                        var qos = filter.QualityOfServiceLevel > MqttQualityOfServiceLevel.AtLeastOnce ? MqttQualityOfServiceLevel.AtLeastOnce : filter.QualityOfServiceLevel;
                        session.Subscriptions[filter.Topic] = qos;
                        codes.Add((byte)qos);
                        granted.Add(filter);
                    }
                    channel.Write(MqttPacketType.SubAck, 0, new MqttPacketWriter().UInt16(id).Raw(codes.ToArray()).ToArray());
                    foreach (var filter in granted)
                    {
                        Raise(ClientSubscribedTopicHandler?.HandleClientSubscribedTopicAsync(new MqttServerClientSubscribedTopicEventArgs(session.ClientId, filter)));
                        foreach (var retained in _retained.Values.Where(m => MqttTopicFilterComparer.IsMatch(m.Topic, filter.Topic)))
                        {
                            Send(session, retained, session.Subscriptions[filter.Topic], true);
                        }
                    }
                    break;
                }
                case MqttPacketType.Unsubscribe:
                {
                    var id = reader.UInt16();
                    var filters = new List<string>();
                    while (!reader.EndOfData) filters.Add(reader.String());
                    foreach (var f in filters) session.Subscriptions.TryRemove(f, out _);
                    channel.Write(MqttPacketType.UnsubAck, 0, new MqttPacketWriter().UInt16(id).ToArray());
                    foreach (var f in filters)
                    {
                        Raise(ClientUnsubscribedTopicHandler?.HandleClientUnsubscribedTopicAsync(new MqttServerClientUnsubscribedTopicEventArgs(session.ClientId, f)));
                    }
                    break;
                }
                case MqttPacketType.PingReq:
                    channel.Write(MqttPacketType.PingResp, 0, null);
                    break;
                default:
                    throw new MqttCommunicationException("Unexpected packet from the client: " + packet.Type);
            }
        }

        /// <summary>Keeps or clears the retained message of the topic and sends the message to every matching subscriber.</summary>
        private void Route(MqttApplicationMessage message)
        {
            if (message.Retain)
            {
                if (message.Payload == null || message.Payload.Length == 0) _retained.TryRemove(message.Topic, out _);
                else _retained[message.Topic] = message;
            }
            foreach (var session in _sessions.Values)
            {
                var matches = session.Subscriptions.Where(s => MqttTopicFilterComparer.IsMatch(message.Topic, s.Key)).ToList();
                if (matches.Count == 0) continue;
                var qos = (MqttQualityOfServiceLevel)Math.Min((int)message.QualityOfServiceLevel, (int)matches.Max(s => s.Value));
                Send(session, message, qos, false);
            }
        }

        private void Send(Session session, MqttApplicationMessage message, MqttQualityOfServiceLevel qos, bool retained)
        {
            qos = (MqttQualityOfServiceLevel)Math.Min((int)qos, (int)message.QualityOfServiceLevel);
            var writer = new MqttPacketWriter().String(message.Topic);
            if (qos != MqttQualityOfServiceLevel.AtMostOnce)
            {
                writer.UInt16((ushort)(Interlocked.Increment(ref session.PacketId) % 65535 + 1));
            }
            var flags = (byte)(((int)qos << 1) | (retained ? 1 : 0));
            try
            {
                session.Channel.Write(MqttPacketType.Publish, flags, writer.Raw(message.Payload).ToArray());
            }
            catch (Exception e)
            {
                Trace.WriteLine("MqttServer: sending to " + session.ClientId + " failed: " + e.Message);
                session.Channel.Dispose();
            }
        }

        private static void Raise(Task handlerTask)
        {
            try
            {
                handlerTask?.Wait();
            }
            catch (Exception e)
            {
                Trace.WriteLine("MqttServer: handler failed: " + e.Message);
            }
        }
    }
}
