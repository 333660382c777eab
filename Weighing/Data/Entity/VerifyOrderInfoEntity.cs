/*
 * Maps a row of vw_Verify_OrderInfo: settlement customer name, unit price and settlement weight as
 * nullable decimals, a save date, and the State and ispass integers.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// 过磅确认的提货单 (vw_Verify_OrderInfo)：RechangeInfoHisBLL 按客户名扣提货金额（State=3 且 ispass=1）。
    /// 行来自结算方，本程序不写；库中没有这张视图时建成同名表，查询照常运行。
    /// </summary>
    [Table("vw_Verify_OrderInfo")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class VerifyOrderInfoEntity : BaseEntity
    {
        public int ID { get; set; }

        public string SettlementCustomerName { get; set; }

        /// <summary>
        /// UnitPrice and SettlementWeight may be null, so any amount derived from them has to
        /// handle a missing price or weight.
        /// </summary>
        public decimal? UnitPrice { get; set; }

        public decimal? SettlementWeight { get; set; }

        public DateTime Save_Date { get; set; }

        public int State { get; set; }

        public int ispass { get; set; }
    }
}
