using System;
using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// T_ConsigneeDeductionRecordEntity (表 T_ConsigneeDeductionRecord)
    /// </summary>
    [Table("T_ConsigneeDeductionRecord")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class T_ConsigneeDeductionRecordEntity : BaseEntity
    {
        public int ID { get; set; }
    }
}
