/*
 * Maps a WeighbridgeSetting row: a name, weighbridge name and number, a camera IP, an enable flag,
 * a unit and a Morethan value.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// WeighbridgeSettingEntity (表 WeighbridgeSetting)
    /// </summary>
    [Table("WeighbridgeSetting")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class WeighbridgeSettingEntity : BaseEntity
    {
        public int ID { get; set; }

        public string CameraIp { get; set; }

        public bool Enable { get; set; }

        /// <summary>
        /// Morethan is a string here, whereas CommPortEntity keeps its Morethan as a nullable
        /// decimal.
        /// </summary>
        public string Morethan { get; set; }

        public string Name { get; set; }

        public string WeighbridgeName { get; set; }

        public int WeighbridgeNum { get; set; }

        public string unit { get; set; }
    }
}
