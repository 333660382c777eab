/*
 * Maps a RechangeInfoHis row: customer name and number, RechangeValue and CurrentAmount, type and
 * status ints, upload status, three memo columns, platform number, history id, creator and time.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// RechangeInfoHisEntity (表 RechangeInfoHis)
    /// </summary>
    [Table("RechangeInfoHis")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class RechangeInfoHisEntity : BaseEntity
    {
        public int ID { get; set; }

        public DateTime CreateTime { get; set; }

        public string CreateUser { get; set; }

        /// <summary>
        /// CurrentAmount and RechangeValue are nullable, unlike the amounts in
        /// T_ConsigneeDeductionRecordEntity, so null here is distinct from 0.
        /// </summary>
        public decimal? CurrentAmount { get; set; }

        public string CustName { get; set; }

        public string CustNumber { get; set; }

        public string F_HisId { get; set; }

        public string Memo1 { get; set; }

        public string Memo2 { get; set; }

        public string Memo3 { get; set; }

        public string PlatformNo { get; set; }

        public decimal? RechangeValue { get; set; }

        /// <summary>
        /// RechargeStatus, RechargeType and F_UploadStatus are ints that are 0 on a new object.
        /// </summary>
        public int RechargeStatus { get; set; }

        public int RechargeType { get; set; }

        public int F_UploadStatus { get; set; }
    }
}
