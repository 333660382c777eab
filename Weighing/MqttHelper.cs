/*
 * Wraps an MQTTnet client and an embedded MQTT broker behind one object, and reports status and
 * errors as text through the MqttMessage event. Callers set Ip, Port, ClientId and optionally
 * UserName and Password, then call Start, which builds the options, binds handlers and connects.
 * Subscribe and Publish each try one Reconnect when offline, and an unexpected disconnect starts a
 * background retry loop that runs until the client connects or Stop is called. Reconnect allows
 * one attempt at a time through a one-slot semaphore, while _stopped and _retrying coordinate Stop
 * with that loop. StartServer runs a broker whose connection validator checks the same UserName
 * and Password properties. The public methods are async void, so callers cannot await them and
 * errors reach them only as messages.
 */
using MQTTnet;
using MQTTnet.Client.Connecting;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Options;
using MQTTnet.Client.Publishing;
using MQTTnet.Client.Receiving;
using MQTTnet.Client.Subscribing;
using MQTTnet.Client;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Client.Unsubscribing;
using MQTTnet.Implementations;
using MQTTnet.Server;
using Weighing.Comm;
using MQTTnet.Protocol;

namespace Weighing
{
    /// <summary>
    /// MQTT客户端
    /// </summary>

    public class MqttHelper
    {
        /// <summary>
        /// Created anew by each Start and cleared by a successful Stop; IsConnected reads false
        /// while it is null.
        /// </summary>
        private MqttClient mqttClient;
        /// <summary>
        /// Set by Stop so the disconnected handler does not reconnect a client that was closed on
        /// purpose.
        /// </summary>
        private volatile bool _stopped;
        /// <summary>
        /// 1 while the disconnected handler's retry loop runs, so failed attempts start no second loop.
        /// </summary>
        private int _retrying;
        /// <summary>
        /// One slot, so only one ReconnectAsync runs at a time across the retry loop, Subscribe and
        /// Publish.
        /// </summary>
        private readonly SemaphoreSlim _sem = new SemaphoreSlim(1);
        /// <summary>
        /// Carries the status and error text of every operation; OnMessage raises it.
        /// </summary>
        public event EventHandler<MessageArgs> MqttMessage;
        /// <summary>
        /// Raised for each message the client receives, carrying a MqttMessage whose topic,
        /// payload, QoS and retain are all strings.
        /// </summary>
        public event EventHandler<MessageArgs> Received;
        /// <summary>
        /// Raised after each successful connect, reconnects included, with the value 1.
        /// </summary>
        public event EventHandler<MessageArgs> Connected;

        /// <summary>
        /// 服务端ip地址
        /// </summary>
        private string _ip;

        /// <summary>
        /// Read only when Start builds the options, so a change takes effect at the next Start.
        /// </summary>
        public string Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        /// <summary>
        /// 服务端监听端口
        /// </summary>
        private int _port = 1883;

        /// <summary>
        /// Non-positive values are ignored: setting 0 or -5 keeps the previous value, 1883 by
        /// default.
        /// </summary>
        public int Port
        {
            get { return _port; }
            set
            {
                if (value > 0) { _port = value; }
            }
        }

        /// <summary>
        /// 平台账号
        /// </summary>
        private string _userName;

        /// <summary>
        /// Used by Start as client credentials and by MqttConnectionValidator as the only login the
        /// broker accepts.
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        /// <summary>
        /// 平台密码
        /// </summary>
        private string _password;

        /// <summary>
        /// Sent UTF-8 encoded as the client password, and compared as plain text by the broker
        /// validator.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        /// 客户端ID，不能重复
        /// </summary>
        private string _clientId;

        /// <summary>
        /// Used as the MQTT client ID and as the last segment of the will topic.
        /// </summary>
        public string ClientId
        {
            get { return _clientId; }
            set { _clientId = value; }
        }

        /// <summary>
        /// 是否在线
        /// </summary>
        public bool IsConnected => mqttClient?.IsConnected ?? false;

        public MqttHelper()
        {

        }

        /// <summary>
        /// 重新连接方法
        /// </summary>
        /// <returns></returns>
        public async Task Reconnect()
        {

            // Fast path without the semaphore, so a caller whose client is already connected
            // returns at once.
            if (mqttClient?.IsConnected != true)
            {
                await _sem.WaitAsync();
                try
                {
                    // Checked again under the semaphore, so a caller that waited while another
                    // caller reconnected sees the client connected and skips a second
                    // ReconnectAsync.
                    if (mqttClient?.IsConnected != true)
                        await mqttClient.ReconnectAsync();
                }
                finally
                {
                    // Released in finally, so a failed ReconnectAsync, whose exception goes on to
                    // the caller, does not block later attempts.
                    _sem.Release();
                }
            }
        }
        /// <summary>
        /// 连接
        /// </summary>
        public async void Start()
        {

            try
            {

                var clientFactory = new MqttFactory();
                #region 客户端配置
                // The will message goes to a topic ending in ClientId with QoS 1, and the broker
                // publishes it when it treats this client as gone.
                var clientOptions = new MqttClientOptions()
                {
                    ClientId = ClientId, //客户端ID

                    ProtocolVersion = MQTTnet.Formatter.MqttProtocolVersion.V311,

                    ChannelOptions = new MqttClientTcpOptions() //连接配置
                    {

                        Server = this.Ip, //服务端IP地址

                        Port = this.Port //服务端端口
                    },

                    WillDelayInterval = 10, //客户端掉线后超过10秒将被服务端认定断开，会执行遗嘱消息
                    WillMessage = new MqttApplicationMessage //遗嘱消息配置
                    {
                        Topic = "DORMEDOR/Disconnect/" + ClientId,
                        Payload = System.Text.Encoding.UTF8.GetBytes("ClientId Disconnect!"),
                        QualityOfServiceLevel = MQTTnet.Protocol.MqttQualityOfServiceLevel.AtLeastOnce
                    }
                };
                if (clientOptions.ChannelOptions == null)
                {
                    throw new InvalidOperationException();
                }

                #endregion
                if (!UserName.IsEmpty())
                {
                    clientOptions.Credentials = new MqttClientCredentials //账号密码
                    {
                        Username = UserName,
                        Password = System.Text.Encoding.UTF8.GetBytes(Password)
                    };
                }
                // With a clean session the broker keeps no subscriptions across connections, so
                // after a reconnect the topics must be subscribed again through Subscribe.
                clientOptions.CleanSession = true; //设置是否清除回话

                // With a 180 s keep-alive, the broker may treat the client as lost after about one
                // and a half periods (270 s) without traffic.
                clientOptions.KeepAlivePeriod = TimeSpan.FromSeconds(180);//设置心跳时长

                // The new client replaces the field without disconnecting an earlier one, so a
                // restart should go through Stop first.
                mqttClient = clientFactory.CreateMqttClient() as MqttClient;
                // Reset once the new client exists, so the disconnected handler may again
                // reconnect after an earlier Stop.
                _stopped = false;


                #region 事件绑定


                //应答事件
                mqttClient.ConnectedHandler = new MqttClientConnectedHandlerDelegate(MqttClient_Connected);

                //断开事件
                mqttClient.DisconnectedHandler = new MqttClientDisconnectedHandlerDelegate(MqttClient_Disconnected);

                // All three handlers are bound before ConnectAsync, so the first successful
                // connect already raises Connected.
                mqttClient.ApplicationMessageReceivedHandler = new MqttApplicationMessageReceivedHandlerDelegate(MqttClient_Message);
                #endregion
                // A failure thrown here lands in the catch below and is reported only as text.
                await mqttClient.ConnectAsync(clientOptions); //开启连接 

            }
            catch (Exception ex)
            {
                OnMessage($"mqtt连接错误：{ex.Message}");

            }

        }
        /// <summary>
        /// 断开连接
        /// </summary>
        public async void Stop()
        {

            try
            {
                if (mqttClient != null)
                {
                    // Set before DisconnectAsync, so the disconnected handler fired by this
                    // disconnect starts no retry loop, and a running loop ends at its next check.
                    _stopped = true;
                    await mqttClient.DisconnectAsync();
                    // Cleared only after a successful disconnect; if DisconnectAsync throws, the
                    // field keeps the client.
                    mqttClient = null;
                }
            }
            catch (Exception ex)
            {
                OnMessage($"mqtt断开错误：{ex.Message}");
            }
        }

        /// <summary>
        /// 订阅主题
        /// </summary>
        /// <param name="topic"></param>
        public async void Subscribe(string topic)
        {
            try
            {

                // Makes one reconnect attempt when offline; an exception from Reconnect falls to
                // the catch and is reported as a failed subscribe.
                if (mqttClient?.IsConnected != true)
                {
                    await Reconnect();
                }
                // Checked again because Reconnect can return with the client still offline.
                if (mqttClient?.IsConnected == true)
                {
                    if (!topic.IsEmpty())
                    {
                        await mqttClient.SubscribeAsync(topic);
                        // The report shows the CleanSession flag, true as set by Start, before the
                        // topic.
                        OnMessage($"订阅MQTT主题：{mqttClient.Options.CleanSession},{topic}");
                    }
                    else
                    {
                        OnMessage($"未设置MQTT主题");
                    }
                }
                else
                {
                    OnMessage($"订阅MQTT主题失败：客户端未连接");
                }

            }
            catch (Exception ex)
            {
                OnMessage($"订阅MQTT主题失败：{ex.Message}");
            }
        }
        /// <summary>
        /// 发布消息
        /// </summary>
        /// <param name="topic"></param>
        /// <param name="payload"></param>
        public async void Publish(string topic, string payload)
        {
            try
            {
                // Same single reconnect attempt as in Subscribe.
                if (mqttClient?.IsConnected != true)
                {
                    await Reconnect();
                }
                if (mqttClient?.IsConnected == true)
                {
                    if (topic.IsEmpty())
                    {
                        OnMessage($"未设置MQTT主题");
                        LogHelper.Trace($"未设置MQTT主题");
                    }
                    else
                    {
                        // At QoS 1 the broker acknowledges delivery, and without retain, clients
                        // that subscribe later do not receive this value.
                        var message = new MqttApplicationMessage()
                        {
                            Topic = topic,
                            Payload = Encoding.UTF8.GetBytes(payload),
                            QualityOfServiceLevel = MqttQualityOfServiceLevel.AtLeastOnce,
                            Retain = false
                        };

                        var res = await mqttClient.PublishAsync(message, CancellationToken.None);
                        // Only a Success reason code is logged and reported; any other code ends
                        // the call without a message.
                        if (res.ReasonCode == MqttClientPublishReasonCode.Success)
                        {
                            var str = $"{mqttClient.Options.ClientId} 向MQTT主题 {topic} 发布数据 {payload}";
                            LogHelper.Mqtt(str);
                            OnMessage($"{str}");
                        }
                    }
                }
                else
                {
                    OnMessage($"发布MQTT主题失败：客户端未连接");
                }
            }
            catch (Exception ex)
            {
                OnMessage($"发布MQTT消息异常：{ex.Message}");
                LogHelper.Error($"发布MQTT消息异常：{ex.Message}");
            }
        }


        #region 服务端


        /// <summary>
        /// 服务端
        /// </summary>
        private MqttServer mqttServer = null;


        /// <summary>
        /// 启动服务器
        /// </summary>
        public async void StartServer()
        {
            try
            {
                // A server that already exists is left as it is, so a second call does nothing
                // until StopServer clears the field.
                if (mqttServer != null)
                {
                    return;
                }

                // Listens on the default endpoint at port 1883, the same default as the client
                // Port; both interceptors leave their contexts unchanged.
                var optionsBuilder = new MqttServerOptionsBuilder()
                   // 使用默认终结点
                   .WithDefaultEndpoint()
                   // 使用默认端口
                   .WithDefaultEndpointPort(1883)
                   // 使用连接验证
                   .WithConnectionValidator(MqttConnectionValidator)
                   // 使用订阅拦截器
                   .WithSubscriptionInterceptor(context =>
                   {
                   })
                   // 使用应用程序消息拦截器
                   .WithApplicationMessageInterceptor(context =>
                   {
                   });

                // Handlers are bound before StartAsync, so OnServerStarted is raised for this
                // start.
                mqttServer = new MqttFactory().CreateMqttServer() as MqttServer;


                mqttServer.StartedHandler = new MqttServerStartedHandlerDelegate(OnServerStarted);
                mqttServer.StoppedHandler = new MqttServerStoppedHandlerDelegate(OnServerStopped);
                mqttServer.ClientConnectedHandler = new MqttServerClientConnectedHandlerDelegate(OnClientConnected);
                mqttServer.ClientDisconnectedHandler = new MqttServerClientDisconnectedHandlerDelegate(OnClientDisconnected);
                mqttServer.ClientSubscribedTopicHandler = new MqttServerClientSubscribedTopicHandlerDelegate(OnClientSubscribedTopic);
                mqttServer.ClientUnsubscribedTopicHandler = new MqttServerClientUnsubscribedTopicHandlerDelegate(OnClientUnsubscribedTopic);
                mqttServer.ApplicationMessageReceivedHandler = new MQTTnet.Client.Receiving.MqttApplicationMessageReceivedHandlerDelegate(OnApplicationMessageReceived);

                //启动服务端
                await mqttServer.StartAsync(optionsBuilder.Build());

                OnMessage($"mqtt startup success");
            }
            catch (Exception ex)
            {
                OnMessage($"mqtt linkerror：{ex.Message}");

            }
        }
        /// <summary>
        /// 停止服务器
        /// </summary>
        public async void StopServer()
        {
            try
            {
                if (mqttServer != null)
                {
                    await mqttServer.StopAsync();
                    // Cleared after a successful stop, so StartServer can create a new server.
                    mqttServer = null;
                    OnMessage($"mqttclose success");
                }
            }
            catch (Exception ex)
            {
                OnMessage($"mqttclose error：{ex.Message}");
            }
        }

        /// <summary>
        /// 服务端发布消息
        /// </summary>
        /// <param name="topic"></param>
        /// <param name="payload"></param>
        public async void ServerPublish(string topic, string payload)
        {
            try
            {
                // Published at QoS 1 like the client's messages, with retain left unset.
                var message = new MqttApplicationMessage()
                {
                    Topic = topic,
                    Payload = Encoding.UTF8.GetBytes(payload),
                    QualityOfServiceLevel = MqttQualityOfServiceLevel.AtLeastOnce
                };
                // The broker publishes this itself to matching subscribers, without a client
                // connection.
                await mqttServer.PublishAsync(message);
                OnMessage($"发布主题 {topic}  消息：{payload}");
            }
            catch (Exception ex)
            {
                OnMessage($"发送异常：{ex.Message}");
            }
        }

        /// <summary>
        /// 输出运行消息
        /// </summary>
        /// <param name="msg"></param>
        private void OnMessage(string msg)
        {
            // Exceptions from subscribers are caught and logged, so a handler that throws does not
            // end the MQTT callback that called this.
            if (MqttMessage != null)
            {
                try
                {
                    MqttMessage.Invoke(this, new MessageArgs(msg));
                }
                catch (Exception ex)
                {
                    LogHelper.Error("mqtt消息 invoke error：", ex);
                }
            }
        }

        /// <summary>
        /// 客户端已连接
        /// </summary>
        /// <param name="obj"></param>
        private void MqttClient_Connected(MqttClientConnectedEventArgs obj)
        {
            OnMessage("mqtt客户端已连接");
            if (Connected != null)
            {
                try
                {
                    // The value 1 marks a connect; this event carries no other value here.
                    Connected.Invoke(this, new MessageArgs(1));
                }
                catch (Exception ex)
                {
                    LogHelper.Error("mqtt连接 invoke error：", ex);
                }
            }
        }

        /// <summary>
        /// 客户端已断开，重新连接
        /// </summary>
        /// <param name="obj"></param>
        private void MqttClient_Disconnected(MqttClientDisconnectedEventArgs obj)
        {
            OnMessage("mqtt客户端已断开");
            // After Stop, no reconnect starts here. Otherwise one retry loop at a time reconnects
            // through Reconnect, waiting 10 s after each failed attempt, until the client is
            // connected or stopped; failures are not reported through OnMessage.
            if (_stopped || Interlocked.Exchange(ref _retrying, 1) == 1)
            {
                return;
            }
            Task.Run(async () =>
            {
                try
                {
                    // Both conditions are read again on each pass, so Stop or a successful connect
                    // ends the loop.
                    while (!_stopped && !IsConnected)
                    {
                        try
                        {
                            await Reconnect();
                        }
                        catch (Exception)
                        {
                            // The wait follows only a thrown attempt, so while the broker is
                            // unreachable the attempts start at least 10 s apart.
                            await Task.Delay(10000);
                        }
                    }
                }
                finally
                {
                    // Reset in finally, so a later disconnect can start a new loop even if this
                    // one ended by an exception.
                    _retrying = 0;
                }
            });
        }

        /// <summary>
        /// 收到来自 客户端 发布的消息
        /// </summary>
        /// <param name="obj"></param>
        private void MqttClient_Message(MqttApplicationMessageReceivedEventArgs obj)
        {
            // The payload is decoded as UTF-8 text before it is raised.
            var payload = Encoding.UTF8.GetString(obj.ApplicationMessage.Payload);
            var key = obj.ApplicationMessage.Topic;
            // ToString yields enum names such as AtLeastOnce, and True or False for retain.
            var qos = obj.ApplicationMessage.QualityOfServiceLevel.ToString();
            var retain = obj.ApplicationMessage.Retain.ToString();
            if (Received != null)
            {
                try
                {
                    Received.Invoke(this, new MessageArgs(new MqttMessage() { Topic = key, Payload = payload, Qos = qos, Retain = retain }));
                }
                catch (Exception ex)
                {
                   
                    LogHelper.Error("mqtt收到消息 invoke error：" , ex) ;
                }
            }
            // Reported after the Received subscribers have run.
            OnMessage($"收到主题：{key},消息质量：{qos},保留消息：{retain}");
            OnMessage($"收到消息：{payload}");
        }

      
        /// <summary>
        /// 连接验证
        /// </summary>
        /// <param name="context"></param>
        private void MqttConnectionValidator(MqttConnectionValidatorContext context)
        {
            var _username = UserName;
            var _password = Password;
            // While UserName or Password is unset (null), every client is rejected.
            if (_username == null || _password == null)
            {
                context.ReasonCode = MqttConnectReasonCode.BadUserNameOrPassword;
                return;
            }

            // Both values must match exactly: with "a" and "b" configured, only user "a" with
            // password "b" is accepted.
            if (context.Username != _username || context.Password != _password)
            {
                context.ReasonCode = MqttConnectReasonCode.BadUserNameOrPassword;
                return;
            }
            context.ReasonCode = MqttConnectReasonCode.Success;

        }

        /// <summary>
        /// 启动
        /// </summary>
        /// <param name="obj"></param>
        private void OnServerStarted(EventArgs obj)
        {
            bool isRunning = mqttServer.IsStarted;
            OnMessage($"mqtt启动...");

        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="obj"></param>
        private void OnServerStopped(EventArgs obj)
        {
            bool isRunning = mqttServer.IsStarted;
            OnMessage($"mqtt关闭");
        }

        /// <summary>
        /// 客户端连接
        /// </summary>
        /// <param name="arg"></param>
        private void OnClientConnected(MqttServerClientConnectedEventArgs arg)
        {
            OnMessage($"{arg.ClientId} 已连接");
        }

        /// <summary>
        /// 客户端连接解除
        /// </summary>
        /// <param name="arg"></param>
        private void OnClientDisconnected(MqttServerClientDisconnectedEventArgs arg)
        {
            OnMessage($"{arg.ClientId} 断开连接");
        }

        /// <summary>
        /// 客户端订阅主题
        /// </summary>
        /// <param name="arg"></param>
        private void OnClientSubscribedTopic(MqttServerClientSubscribedTopicEventArgs arg)
        {
            OnMessage($"{arg.ClientId} 订阅主题:{arg.TopicFilter}");
        }

        /// <summary>
        /// 客户端取消订阅;
        /// </summary>
        /// <param name="arg"></param>
        private void OnClientUnsubscribedTopic(MqttServerClientUnsubscribedTopicEventArgs arg)
        {
            OnMessage($"{arg.ClientId} 取消订阅 {arg.TopicFilter}");
        }

        /// <summary>
        /// Broker-side messages are only reported as text; Received carries client messages alone.
        /// </summary>
        private void OnApplicationMessageReceived(MqttApplicationMessageReceivedEventArgs arg)
        {
            OnMessage($"客户端[{arg.ClientId}]>> 主题[{arg.ApplicationMessage.Topic}](P:{Encoding.UTF8.GetString(arg.ApplicationMessage.Payload)}, QoS:{arg.ApplicationMessage.QualityOfServiceLevel}, Retain-Flag:{arg.ApplicationMessage.Retain})");
        }

        #endregion



    }
}
