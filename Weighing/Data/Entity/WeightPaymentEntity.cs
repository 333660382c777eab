/*
 * Maps a WeightPayment row: car number, serial numbers, weight, amounts and price as nullable
 * decimals, payment type, two status ints and an operation date; its Create override supplies the
 * string key.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// WeightPaymentEntity (表 WeightPayment)
    /// </summary>
    [Table("WeightPayment")]
    [PrimaryKey("Id", AutoIncrement = false)]
    public partial class WeightPaymentEntity : BaseEntity
    {
        public string Id { get; set; }

        public string BusinessCrId { get; set; }

        public string CarNo { get; set; }

        public DateTime OperateDate { get; set; }

        /// <summary>
        /// PaidStatus and pay_status are separate int columns, so changing one leaves the other
        /// unchanged.
        /// </summary>
        public int PaidStatus { get; set; }

        public decimal? PayAmount { get; set; }

        public decimal? PayBusinessAmount { get; set; }

        public decimal? PayBusinessPrice { get; set; }

        public string PaymentType { get; set; }

        public string Serial_Number { get; set; }

        public decimal? Weight { get; set; }

        public string paySerialNumber { get; set; }

        public int pay_status { get; set; }

        public decimal? perpayment { get; set; }

        /// <summary>
        /// 新增前给主键 Id 一个新值（已有的不变）
        /// </summary>
        public override void Create()
        {
            // An Id that is already set is kept, so a caller can choose the key; only null or
            // empty gets a new one.
            if (string.IsNullOrEmpty(Id))
            {
                // Format N gives 32 hex digits without hyphens, unlike the 36-character hyphenated
                // form Sys_UploadEntity uses.
                Id = Guid.NewGuid().ToString("N");
            }
        }
    }
}
