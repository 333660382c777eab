/*
 * Manages the application's single MQTT client, configured from system options. Start connects
 * only when MQTT is enabled and the client is not already connected. On connection, it subscribes
 * one topic per enabled MQTT device code, plus "screen" when either payment option is on. Incoming
 * messages are logged or re-raised through this class's Received event. Publish and Subscribe use
 * the same client and do nothing beyond logging while MQTT is disabled.
 */
using System;
using System.Linq;
using Weighing.Comm;

namespace Weighing.BLL
{
    public class MqttBuilder
    {
        private MqttHelper client;
        private static readonly object LockObject = new object();
        private static SysOptions sop = SysOptions.Instance;
        private MqttBuilder() { }
        public static readonly MqttBuilder Instance = new MqttBuilder();
        public void Start()
        {
            if (sop.MqttEnable)
            {
                if (client?.IsConnected != true)
                {
                    lock (LockObject)
                    {
                        // The connection is checked again inside the lock so that concurrent Start
                        // calls configure and start the client at most once.
                        if (client?.IsConnected != true)
                        {
                            if (client == null)
                            {
                                client = new MqttHelper();
                            }
                            // Connection settings are reassigned on every attempt, so a reused
                            // client picks up changed options when it reconnects.
                            client.Ip = sop.MqttUrl;
                            client.Port = sop.MqttPort;
                            client.UserName = sop.MqttUserName;
                            client.Password = sop.MqttPassword;
                            client.ClientId = "Elvovia." + sop.DordadorStationId + sop.LaneNum + ".H." + Utils.GetCheckCode(8);
                            // Handlers are detached before being attached on every reconnect attempt
                            // through this path, so a reused client raises each event once.
                            client.Connected -= Client_Connected;
                            client.Received -= Client_Received;
                            client.MqttMessage -= Client_MqttMessage;
                            client.Connected += Client_Connected;
                            client.Received += Client_Received;
                            client.MqttMessage += Client_MqttMessage;
                            client.Start();
                        }
                    }
                }
            }
        }

        private void Client_MqttMessage(object sender, MessageArgs e)
        {
            LogHelper.Mqtt("【MQTT消息】" + e.Object.ToString());
        }

        private void Client_Connected(object sender, MessageArgs e)
        {
            LogHelper.Trace("MQTT连接成功准备订阅消息");
            MqttDeviceBLL mqttDeviceBLL = MqttDeviceBLL.Instance;
            var list = mqttDeviceBLL.GetList(x => x.F_Enable).Select(s => s.F_Code).ToList();
            if (sop.PaymentEnabled || sop.IsMqttPay)
            {
                list.Add("screen");
            }
            foreach (var item in list)
            {
                // Station id and lane number are joined with no separator. Station "S1", lane "2"
                // and code "scale" give "WeighingSystem/S12/D/scale".
                client.Subscribe("WeighingSystem/" + sop.DordadorStationId + sop.LaneNum + "/D/" + item);
            }
        }

        private void Client_Received(object sender, MessageArgs e)
        {
            // The payload is rewrapped in a new MessageArgs, but the sender passed on is the
            // underlying helper rather than this builder.
            Received?.Invoke(sender, new MessageArgs(e.Object));
        }

        public event EventHandler<MessageArgs> Received;

        public void Publish(string topic, string payload)
        {
            if (sop.MqttEnable)
            {
                if (client?.IsConnected == true)
                {
                    client.Publish(topic, payload);
                }
                else
                {
                    LogHelper.Trace("Mqtt异常:" + "未连接,数据未发送成功！");
                }
            }
        }

        public void Subscribe(string topic)
        {
            if (sop.MqttEnable)
            {
                client.Subscribe(topic);
            }
            else
            {
                LogHelper.Trace("Mqtt异常:" + "未启用,订阅消息失败！");
            }
        }
    }

}
