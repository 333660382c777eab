/*
 * Holds the RabbitMQ and mining-area settings as Option-bound properties of one shared instance,
 * and publishes a weighing record as JSON. UploadWeight loads the record by serial number and
 * builds a flat message from the area settings and the record fields. For each call it opens a
 * connection and publishes persistently, either to a named exchange or directly to a durable
 * queue. Only after the publish returns does it set the record's upload state to 1 and log the
 * JSON.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RabbitMQ.Client;
using Weighing;
using Weighing.BLL;

namespace Customize.garbeto
{
    /// <summary>
    /// 矿区过磅记录经 RabbitMQ 上报（garbeto 设置窗体所编辑的对象）。原客户化类已缺失，这里只有窗体用到的设置与上报。
    /// </summary>
    public class WeltaRen : Customizer
    {
        /// <summary>
        /// The constructor is private, so all Option values are read and written through this one
        /// object.
        /// </summary>
        public static readonly WeltaRen Instance = new WeltaRen();

        private WeltaRen()
        {
        }

        [Option("WeltaRen_MQServer")]
        public string MQServer { get; set; } = "127.0.0.1";

        [Option("WeltaRen_MQPort")]
        public int MQPort { get; set; } = 5672;

        [Option("WeltaRen_MQUser")]
        public string MQUser { get; set; }

        [Option("WeltaRen_MQPassword")]
        public string MQPassword { get; set; }

        /// <summary>
        /// 交换机；为空时直接发往队列 MQQueue
        /// </summary>
        [Option("WeltaRen_MQExchange")]
        public string MQExchange { get; set; }

        [Option("WeltaRen_MQRoutingKey")]
        public string MQRoutingKey { get; set; }

        [Option("WeltaRen_MQQueue")]
        public string MQQueue { get; set; }

        /// <summary>
        /// 矿区ID
        /// </summary>
        [Option("WeltaRen_MiningAreaId")]
        public string MiningAreaId { get; set; }

        /// <summary>
        /// 矿区名称
        /// </summary>
        [Option("WeltaRen_MiningAreaName")]
        public string MiningAreaName { get; set; }

        /// <summary>
        /// 运输标段号
        /// </summary>
        [Option("WeltaRen_TransportBuildingNo")]
        public string TransportBuildingNo { get; set; }

        /// <summary>
        /// 上报一条过磅记录；成功后置治超上传状态为 1。记录不存在或发送失败时抛出异常。
        /// </summary>
        public void UploadWeight(string serialNumber)
        {
            // A missing record throws before any connection is opened, so nothing is published and
            // the upload state does not change.
            var entity = weight_informationBLL.Instance.GetModelByNo(serialNumber) ?? throw new ArgumentException("过磅记录不存在: " + serialNumber);
            var message = new Dictionary<string, object>
            {
                ["miningAreaId"] = MiningAreaId,
                ["miningAreaName"] = MiningAreaName,
                ["transportBuildingNo"] = TransportBuildingNo,
                ["serialNumber"] = entity.serial_number,
                ["carNumber"] = entity.car_number,
                ["variety"] = entity.variety,
                ["grossWeight"] = entity.gross_weight,
                ["tareWeight"] = entity.tare_weight,
                ["netWeight"] = entity.net_weight,
                ["grossWeightTime"] = entity.gross_weight_time,
                ["tareWeightTime"] = entity.tare_weight_time,
                ["weighingTime"] = entity.weighing_time
            };
            var json = Json.ToJson(message, "yyyy-MM-dd HH:mm:ss");
            // A port of 0 or less falls back to 5672; for example, MQPort = 0 connects to MQServer
            // on port 5672.
            var factory = new ConnectionFactory { HostName = MQServer, Port = MQPort > 0 ? MQPort : 5672 };
            // Credentials are set only when a user name is given; otherwise the factory keeps its
            // own defaults. A null password is sent as an empty string.
            if (!string.IsNullOrEmpty(MQUser))
            {
                factory.UserName = MQUser;
                factory.Password = MQPassword ?? string.Empty;
            }
            // A new connection and channel are opened and disposed on every call, so each upload
            // pays the full connect cost.
            using (var connection = factory.CreateConnection())
            using (var channel = connection.CreateModel())
            {
                var properties = channel.CreateBasicProperties();
                // Persistent delivery asks the broker to store the message on disk, but the
                // message survives a broker restart only if the queue is durable as well.
                properties.Persistent = true;
                properties.ContentType = "application/json";
                var body = Encoding.UTF8.GetBytes(json);
                if (string.IsNullOrEmpty(MQExchange))
                {
                    // With no exchange, the queue is declared durable, non-exclusive and not
                    // auto-deleted, and the message goes through the default exchange with the
                    // queue name as routing key. Declaring an existing queue with the same
                    // arguments has no effect; declaring it with different arguments raises a
                    // channel error.
                    channel.QueueDeclare(MQQueue, true, false, false, null);
                    channel.BasicPublish(string.Empty, MQQueue, properties, body);
                }
                else
                {
                    // With an exchange, no queue is declared and a null routing key is sent as
                    // empty, so delivery depends on the exchange's existing bindings.
                    channel.BasicPublish(MQExchange, MQRoutingKey ?? string.Empty, properties, body);
                }
            }
            // This line runs only if publishing did not throw. BasicPublish does not wait for the
            // broker to confirm, so state 1 means the message was sent, not that it was confirmed.
            SetZcUploadState(serialNumber, 1);
            LogHelper.Customize($"矿区过磅记录已上报: {serialNumber} {json}");
        }
    }
}
