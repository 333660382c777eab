using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// 卡信息 (表 t_info_card)：BalanceBLL 封账时置 balance_flag
    /// </summary>
    [Table("t_info_card")]
    [PrimaryKey("id", AutoIncrement = true)]
    public partial class CardEntity : BaseEntity
    {
        public int id { get; set; }

        public string cust_name { get; set; }

        public int balance_flag { get; set; }

        public long timestamp { get; set; }
    }
}
