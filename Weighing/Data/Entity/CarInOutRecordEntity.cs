using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// 车辆进出记录 (表 t_car_in_out_records)：有效数据备份（Maintenance.Backup）按 createTime 的月份移入 t_car_in_out_records_09
    /// </summary>
    [Table("t_car_in_out_records")]
    [PrimaryKey("fd_id", AutoIncrement = false)]
    public partial class CarInOutRecordEntity : BaseEntity
    {
        public string fd_id { get; set; }

        public string createTime { get; set; }
    }
}
