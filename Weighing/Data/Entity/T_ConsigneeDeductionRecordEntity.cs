/*
 * Maps a T_ConsigneeDeductionRecord row: customer name and number, change amount and current
 * amount, description, serial number, creator, date, history id and an upload flag.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// T_ConsigneeDeductionRecordEntity (表 T_ConsigneeDeductionRecord)
    /// </summary>
    [Table("T_ConsigneeDeductionRecord")]
    [PrimaryKey("Id", AutoIncrement = true)]
    public partial class T_ConsigneeDeductionRecordEntity : BaseEntity
    {
        public int Id { get; set; }

        /// <summary>
        /// ChangeAmount and CurrentAmount are non-nullable decimals, so an unset amount reads as 0,
        /// not null.
        /// </summary>
        public decimal ChangeAmount { get; set; }

        public DateTime CreateDate { get; set; }

        public decimal CurrentAmount { get; set; }

        public string CustName { get; set; }

        public string CustNumber { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// IsUpload is false on a new object.
        /// </summary>
        public bool IsUpload { get; set; }

        public string SerialNumber { get; set; }

        public string CreateUser { get; set; }

        public string F_HisId { get; set; }
    }
}
