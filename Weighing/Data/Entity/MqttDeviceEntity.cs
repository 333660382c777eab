/*
 * Maps an MqttDevice row: a device id and name, product id, platform, topic and topic type, serial
 * number, F_Code, an enable flag, Senonds and an operation date kept as text.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// MqttDeviceEntity (表 MqttDevice)
    /// </summary>
    [Table("MqttDevice")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class MqttDeviceEntity : BaseEntity
    {
        public int ID { get; set; }

        public string DeviceId { get; set; }

        public string DeviceName { get; set; }

        public string F_Code { get; set; }

        public bool F_Enable { get; set; }

        /// <summary>
        /// OperateDate is a string, not a DateTime, so no date type is enforced here.
        /// </summary>
        public string OperateDate { get; set; }

        public string PlatForm { get; set; }

        public string ProductId { get; set; }

        /// <summary>
        /// Senonds is plain text; no numeric range is enforced by this class.
        /// </summary>
        public string Senonds { get; set; }

        public string SerialNumber { get; set; }

        public string Topic { get; set; }

        /// <summary>
        /// TopicType is an int that is 0 on a new object, while Topic is free text.
        /// </summary>
        public int TopicType { get; set; }
    }
}
