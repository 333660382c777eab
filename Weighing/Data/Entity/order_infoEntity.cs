/*
 * Row model for the order_info table, keyed by the integer id, which its attributes mark
 * auto-increment. It also carries a string KeyId that is not the key and that nothing here
 * assigns. Car counts are plain ints, while quantities, amounts and price are nullable decimals.
 * Unlike car_planEntity, expire_time is a DateTime? rather than text. It has no Create override.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// order_infoEntity (表 order_info)
    /// </summary>
    [Table("order_info")]
    [PrimaryKey("id", AutoIncrement = true)]
    public partial class order_infoEntity : BaseEntity
    {
        /// <summary>
        /// Integer key marked AutoIncrement = true, unlike car_plan's string KeyId.
        /// </summary>
        public int id { get; set; }

        public string KeyId { get; set; }

        public string serial_number { get; set; }

        public decimal? amount { get; set; }

        public int car_count { get; set; }

        public int completed_carCount { get; set; }

        public decimal? completed_quantity { get; set; }

        public string consignee { get; set; }

        public string consigner { get; set; }

        public string created_time { get; set; }

        public decimal? credit_amount { get; set; }

        /// <summary>
        /// DateTime? here but a string in car_planEntity, so values moved between the two need
        /// converting.
        /// </summary>
        public DateTime? expire_time { get; set; }

        public int is_used { get; set; }

        public string order_number { get; set; }

        public decimal? order_quantity { get; set; }

        public string pound_type { get; set; }

        public decimal? price { get; set; }

        public string specification { get; set; }

        public string stationid { get; set; }

        /// <summary>
        /// An int here, while car_planEntity.status is a string.
        /// </summary>
        public int status { get; set; }

        public int surplus_carCount { get; set; }

        public decimal? surplus_quantity { get; set; }

        public string update_time { get; set; }

        public string variety { get; set; }

        /// <summary>
        /// memo1 through memo15 are fifteen string columns whose meaning nothing here fixes.
        /// </summary>
        public string memo1 { get; set; }

        public string memo2 { get; set; }

        public string memo3 { get; set; }

        public string memo4 { get; set; }

        public string memo5 { get; set; }

        public string memo6 { get; set; }

        public string memo7 { get; set; }

        public string memo8 { get; set; }

        public string memo9 { get; set; }

        public string memo10 { get; set; }

        public string memo11 { get; set; }

        public string memo12 { get; set; }

        public string memo13 { get; set; }

        public string memo14 { get; set; }

        public string memo15 { get; set; }

        /// <summary>
        /// 有效数据备份（Maintenance.Backup）的键与日期字段：PDT 在备份月份的行按 No 移入 order_info_09
        /// </summary>
        public string No { get; set; }

        public string PDT { get; set; }
    }
}
