using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// BalanceEntity (表 t_info_balance)
    /// </summary>
    [Table("t_info_balance")]
    [PrimaryKey("id", AutoIncrement = true)]
    public partial class BalanceEntity : BaseEntity
    {
        public int id { get; set; }

        public string balance_number { get; set; }

        public DateTime balance_time { get; set; }

        public int lock_flag { get; set; }

        public string remark { get; set; }

        public long timestamp { get; set; }

        public string updator { get; set; }

        public int upload_flag { get; set; }
    }
}
