/*
 * Maps a contract number and its linked coal type onto table PresetInfo1.
 */
using Weighing.Comm;

namespace Weighing
{
    /// <summary>
    /// ID, contractNo and contractCoal_RelationId are stored as Field1 to Field3, and ID is not
    /// auto-incremented.
    /// </summary>
    [Table("PresetInfo1")]
    [PrimaryKey("ID", AutoIncrement = false)]
    public class EEDS_Contract_Model
    {
        /// <summary>
        /// 主键
        /// </summary>
        [Column("Field1")]
        public int ID { get; set; }

        /// <summary>
        /// 合同编号
        /// </summary>
        [Column("Field2")]
        public string contractNo { get; set; }
        /// <summary>
        /// 关联煤种
        /// </summary>
        [Column("Field3")]
        public int contractCoal_RelationId { get; set; }
    }
}
