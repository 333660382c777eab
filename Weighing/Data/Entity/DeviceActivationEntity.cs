using System;
using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// DeviceActivationEntity (表 DeviceActivation)
    /// </summary>
    [Table("DeviceActivation")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class DeviceActivationEntity : BaseEntity
    {
        public int ID { get; set; }
    }
}
