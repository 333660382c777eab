/*
 * Maps a vweight_information row with only its serial_number, a string key declared without
 * auto-increment.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// T_vweight_informationEntity (表 vweight_information)
    /// </summary>
    [Table("vweight_information")]
    [PrimaryKey("serial_number", AutoIncrement = false)]
    public partial class T_vweight_informationEntity : BaseEntity
    {
        public string serial_number { get; set; }
    }
}
