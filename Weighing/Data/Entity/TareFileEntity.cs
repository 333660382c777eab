/*
 * Holds one TareFile row: a car number, its tare as a decimal, a vehicleid and an update time kept
 * as text.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// 车辆皮重档案 (表 TareFile)：每车一行，设置皮重时写入；vehicleid 为平台车辆ID，未知时为 "-1"
    /// </summary>
    [Table("TareFile")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class TareFileEntity : BaseEntity
    {
        public int ID { get; set; }

        public string CarNumber { get; set; }

        /// <summary>
        /// Tare is non-nullable, so an unset tare reads 0.
        /// </summary>
        public decimal Tare { get; set; }

        public string vehicleid { get; set; }

        public string UpdateTime { get; set; }
    }
}
