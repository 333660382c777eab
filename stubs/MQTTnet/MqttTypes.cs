// Stand-in for MQTTnet 3.x (only 5.x is served, for .NET 8+; the 3.x API was removed in 4.0): the message,
// protocol enums, factory and handler-delegate types that MqttHelper uses. The client and broker are a small
// MQTT 3.1.1 implementation over TCP (see MqttClient.cs, MqttServer.cs and MqttTcpChannel.cs).
using System;
using System.Threading.Tasks;
using MQTTnet.Client;
using MQTTnet.Server;

namespace MQTTnet
{
    /// <summary>
    /// This stub keeps only the topic, payload, QoS and retain flag. MQTTnet's message class also
    /// carries MQTT 5 properties such as ContentType, ResponseTopic, CorrelationData and
    /// UserProperties.
    /// </summary>
    public class MqttApplicationMessage
    {
        public string Topic { get; set; }

        public byte[] Payload { get; set; }

        public Protocol.MqttQualityOfServiceLevel QualityOfServiceLevel { get; set; }

        public bool Retain { get; set; }
    }

    public class MqttApplicationMessageReceivedEventArgs : EventArgs
    {
        public MqttApplicationMessageReceivedEventArgs(string clientId, MqttApplicationMessage applicationMessage)
        {
            ClientId = clientId;
            ApplicationMessage = applicationMessage;
        }

        /// <summary>The sender (on the broker) or this client's id (on a client).</summary>
        public string ClientId { get; }

        public MqttApplicationMessage ApplicationMessage { get; }
    }

    /// <summary>
    /// This stub has only the two parameterless creators. MQTTnet's factory can also be constructed
    /// with a logger and has creator overloads that take one.
    /// </summary>
    public class MqttFactory
    {
        public IMqttClient CreateMqttClient() => new MqttClient();

        public IMqttServer CreateMqttServer() => new MqttServer();
    }

    /// <summary>Connection or protocol failure.</summary>
    public class MqttCommunicationException : Exception
    {
        public MqttCommunicationException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }

    /// <summary>Runs a handler given as an Action or a Func returning a Task.</summary>
    internal static class HandlerInvoker
    {
        public static Task Run<T>(Action<T> action, Func<T, Task> func, T args)
        {
            // Here a Func that returns null yields a completed task. MQTTnet's handler delegates
            // hand the Func's result back unchanged.
            if (func != null) return func(args) ?? Task.CompletedTask;
            action?.Invoke(args);
            return Task.CompletedTask;
        }
    }
}

namespace MQTTnet.Protocol
{
    public enum MqttQualityOfServiceLevel
    {
        AtMostOnce = 0,
        AtLeastOnce = 1,
        ExactlyOnce = 2
    }

    /// <summary>CONNACK reason (MQTT 5 codes; MQTT 3.1.1 brokers and clients map them to return codes 0..5).</summary>
    public enum MqttConnectReasonCode
    {
        Success = 0,
        UnspecifiedError = 128,
        MalformedPacket = 129,
        ProtocolError = 130,
        ImplementationSpecificError = 131,
        UnsupportedProtocolVersion = 132,
        ClientIdentifierNotValid = 133,
        BadUserNameOrPassword = 134,
        NotAuthorized = 135,
        ServerUnavailable = 136,
        ServerBusy = 137,
        Banned = 138
    }

    internal static class MqttConnectReturnCodes
    {
        /// <summary>MQTT 3.1.1 CONNACK return code for a reason code.</summary>
        public static byte ToV311(MqttConnectReasonCode code)
        {
            switch (code)
            {
                case MqttConnectReasonCode.Success: return 0;
                case MqttConnectReasonCode.UnsupportedProtocolVersion: return 1;
                case MqttConnectReasonCode.ClientIdentifierNotValid: return 2;
                case MqttConnectReasonCode.ServerUnavailable:
                case MqttConnectReasonCode.ServerBusy: return 3;
                case MqttConnectReasonCode.BadUserNameOrPassword: return 4;
                default: return 5;
            }
        }
    }
}

namespace MQTTnet.Formatter
{
    public enum MqttProtocolVersion
    {
        Unknown = 0,
        V310 = 3,
        V311 = 4,
        V500 = 5
    }
}

namespace MQTTnet.Client.Connecting
{
    /// <summary>
    /// This stub's enum has six members. MQTTnet's enum also carries the other MQTT 5 CONNACK
    /// reason codes, such as UnspecifiedError, MalformedPacket and ServerBusy, so a code outside
    /// these six has no name here.
    /// </summary>
    public enum MqttClientConnectResultCode
    {
        Success = 0,
        UnsupportedProtocolVersion = 132,
        ClientIdentifierNotValid = 133,
        ServerUnavailable = 136,
        BadUserNameOrPassword = 134,
        NotAuthorized = 135
    }

    /// <summary>
    /// This stub keeps only the result code and the session flag. MQTTnet's result also has MQTT 5
    /// fields such as ReasonString, AssignedClientIdentifier and UserProperties.
    /// </summary>
    public class MqttClientAuthenticateResult
    {
        public MqttClientConnectResultCode ResultCode { get; set; }

        public bool IsSessionPresent { get; set; }
    }

    public class MqttClientConnectedEventArgs : EventArgs
    {
        public MqttClientConnectedEventArgs(MqttClientAuthenticateResult authenticateResult)
        {
            AuthenticateResult = authenticateResult;
        }

        public MqttClientAuthenticateResult AuthenticateResult { get; }
    }

    public interface IMqttClientConnectedHandler
    {
        Task HandleConnectedAsync(MqttClientConnectedEventArgs eventArgs);
    }

    public class MqttClientConnectedHandlerDelegate : IMqttClientConnectedHandler
    {
        private readonly Action<MqttClientConnectedEventArgs> _action;
        private readonly Func<MqttClientConnectedEventArgs, Task> _func;

        public MqttClientConnectedHandlerDelegate(Action<MqttClientConnectedEventArgs> handler) => _action = handler ?? throw new ArgumentNullException(nameof(handler));

        public MqttClientConnectedHandlerDelegate(Func<MqttClientConnectedEventArgs, Task> handler) => _func = handler ?? throw new ArgumentNullException(nameof(handler));

        public Task HandleConnectedAsync(MqttClientConnectedEventArgs eventArgs) => HandlerInvoker.Run(_action, _func, eventArgs);
    }

    /// <summary>The broker refused the connection (CONNACK return code other than 0).</summary>
    public class MqttConnectingFailedException : MqttCommunicationException
    {
        public MqttConnectingFailedException(MqttClientAuthenticateResult result)
            : base("Connecting with MQTT server failed (" + result.ResultCode + ").")
        {
            Result = result;
        }

        public MqttClientAuthenticateResult Result { get; }

        public MqttClientConnectResultCode ResultCode => Result.ResultCode;
    }
}

namespace MQTTnet.Client.Disconnecting
{
    public class MqttClientDisconnectedEventArgs : EventArgs
    {
        public MqttClientDisconnectedEventArgs(bool clientWasConnected, Exception exception)
        {
            ClientWasConnected = clientWasConnected;
            Exception = exception;
        }

        public bool ClientWasConnected { get; }

        public Exception Exception { get; }
    }

    public interface IMqttClientDisconnectedHandler
    {
        Task HandleDisconnectedAsync(MqttClientDisconnectedEventArgs eventArgs);
    }

    public class MqttClientDisconnectedHandlerDelegate : IMqttClientDisconnectedHandler
    {
        private readonly Action<MqttClientDisconnectedEventArgs> _action;
        private readonly Func<MqttClientDisconnectedEventArgs, Task> _func;

        public MqttClientDisconnectedHandlerDelegate(Action<MqttClientDisconnectedEventArgs> handler) => _action = handler ?? throw new ArgumentNullException(nameof(handler));

        public MqttClientDisconnectedHandlerDelegate(Func<MqttClientDisconnectedEventArgs, Task> handler) => _func = handler ?? throw new ArgumentNullException(nameof(handler));

        public Task HandleDisconnectedAsync(MqttClientDisconnectedEventArgs eventArgs) => HandlerInvoker.Run(_action, _func, eventArgs);
    }
}

namespace MQTTnet.Client.Receiving
{
    public interface IMqttApplicationMessageReceivedHandler
    {
        Task HandleApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs eventArgs);
    }

    public class MqttApplicationMessageReceivedHandlerDelegate : IMqttApplicationMessageReceivedHandler
    {
        private readonly Action<MqttApplicationMessageReceivedEventArgs> _action;
        private readonly Func<MqttApplicationMessageReceivedEventArgs, Task> _func;

        public MqttApplicationMessageReceivedHandlerDelegate(Action<MqttApplicationMessageReceivedEventArgs> handler) => _action = handler ?? throw new ArgumentNullException(nameof(handler));

        public MqttApplicationMessageReceivedHandlerDelegate(Func<MqttApplicationMessageReceivedEventArgs, Task> handler) => _func = handler ?? throw new ArgumentNullException(nameof(handler));

        public Task HandleApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs eventArgs) => HandlerInvoker.Run(_action, _func, eventArgs);
    }
}

namespace MQTTnet.Client.Publishing
{
    /// <summary>
    /// This stub has three codes. MQTTnet's enum also names the other MQTT 5 PUBACK reasons, such
    /// as NotAuthorized and TopicNameInvalid.
    /// </summary>
    public enum MqttClientPublishReasonCode
    {
        Success = 0,
        NoMatchingSubscribers = 16,
        UnspecifiedError = 128
    }

    public class MqttClientPublishResult
    {
        public ushort? PacketIdentifier { get; set; }

        public MqttClientPublishReasonCode ReasonCode { get; set; }
    }
}

namespace MQTTnet.Client.Subscribing
{
    /// <summary>
    /// This stub has four codes. MQTTnet's enum also names the other MQTT 5 SUBACK reasons, such as
    /// NotAuthorized and TopicFilterInvalid.
    /// </summary>
    public enum MqttClientSubscribeResultCode
    {
        GrantedQoS0 = 0,
        GrantedQoS1 = 1,
        GrantedQoS2 = 2,
        UnspecifiedError = 128
    }

    public class MqttClientSubscribeResultItem
    {
        public MqttClientSubscribeResultItem(string topicFilter, MqttClientSubscribeResultCode resultCode)
        {
            TopicFilter = topicFilter;
            ResultCode = resultCode;
        }

        public string TopicFilter { get; }

        public MqttClientSubscribeResultCode ResultCode { get; }
    }

    public class MqttClientSubscribeResult
    {
        public System.Collections.Generic.List<MqttClientSubscribeResultItem> Items { get; } = new System.Collections.Generic.List<MqttClientSubscribeResultItem>();
    }
}

namespace MQTTnet.Client.Unsubscribing
{
    public class MqttClientUnsubscribeResult
    {
        public System.Collections.Generic.List<string> TopicFilters { get; } = new System.Collections.Generic.List<string>();
    }
}

namespace MQTTnet.Extensions.ManagedClient
{
    // DownloadData.ForeignCloudSync.cs imports this namespace but uses nothing from it; the type only keeps it in place.
    internal static class NamespaceAnchor
    {
    }
}
