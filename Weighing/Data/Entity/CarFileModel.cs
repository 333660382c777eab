using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// 本地车辆档案 (表 CarFile)：车牌绑定的卡及常运的发货方、收货方、货物、规格
    /// </summary>
    [Table("CarFile")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class CarFileModel : BaseEntity
    {
        public int ID { get; set; }

        public string CarNumber { get; set; }

        public string CardId { get; set; }

        public string Supplier { get; set; }

        public string Customer { get; set; }

        public string Goods { get; set; }

        public string Specs { get; set; }
    }
}
