using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// BalanceDataEntity (表 t_info_balance_data)
    /// </summary>
    [Table("t_info_balance_data")]
    [PrimaryKey("id", AutoIncrement = true)]
    public partial class BalanceDataEntity : BaseEntity
    {
        public int id { get; set; }

        public decimal? amount { get; set; }

        public string cust_code { get; set; }

        public string cust_name { get; set; }

        public decimal? last_amount { get; set; }

        public decimal? recharge { get; set; }

        public string remark { get; set; }

        public decimal? sale_amount { get; set; }

        public long timestamp { get; set; }

        public string updator { get; set; }
    }
}
