/*
 * Carries one DeviceActivation row, an auto-incrementing Id and a Name; it is declared in the
 * Weighing namespace rather than Weighing.Entity.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing
{
    /// <summary>
    /// DeviceActivationEntity (表 DeviceActivation)
    /// </summary>
    [Table("DeviceActivation")]
    [PrimaryKey("Id", AutoIncrement = true)]
    public partial class DeviceActivationEntity : BaseEntity
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
