using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// 收支流水 (表 t_info_transaction)：BalanceBLL 封账按客户汇总，tr_type 2 充值、1 销售
    /// </summary>
    [Table("t_info_transaction")]
    [PrimaryKey("id", AutoIncrement = true)]
    public partial class TransactionEntity : BaseEntity
    {
        public int id { get; set; }

        public string cust_name { get; set; }

        public string cust_number { get; set; }

        public int tr_type { get; set; }

        public decimal tr_amount { get; set; }

        public int opera_type { get; set; }

        public int state { get; set; }

        public string tr_end_time { get; set; }

        /// <summary>Unix time in seconds (the balance report bounds it by the last closing and UNIX_TIMESTAMP)</summary>
        public long timestamp { get; set; }
    }
}
