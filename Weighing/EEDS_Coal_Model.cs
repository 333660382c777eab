/*
 * Maps a coal type's heat value, name and unit price onto table PresetInfo2.
 */
using Weighing.Comm;

namespace Weighing
{
    /// <summary>
    /// ID through coalPrice are stored as Field1 to Field4 in order, and ID is not
    /// auto-incremented, so callers must supply it.
    /// </summary>
    [Table("PresetInfo2")]
    [PrimaryKey("ID", AutoIncrement = false)]
    public class EEDS_Coal_Model
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Column("Field1")]
        public int ID { get; set; }

        /// <summary>
        /// 煤种热值
        /// </summary>
        [Column("Field2")]
        public int heatValue { get; set; }
        /// <summary>
        /// 煤种名称
        /// </summary>
        [Column("Field3")]
        public string coalName { get; set; }

        /// <summary>
        /// 煤种单价
        /// </summary>
        [Column("Field4")]
        public int coalPrice { get; set; }
    }
}
