/*
 * Maps one row of the DayLog table, keyed by id, that records the station, business serial number,
 * car number, editor, time and text of a logged operation.
 */
using System;
using Weighing.Comm;

namespace Weighing.Entity
{
    [Table("DayLog")]
    [PrimaryKey("id")]
    [ExplicitColumns]
    public class DayLogEntity : BaseEntity
    {  
        public DayLogEntity()
        {

        }

        /// <summary>
        /// id
        /// </summary>
        [Column("id")]
        public int id { get; set; }

        /// <summary>
        /// 站台编码
        /// </summary>
        [Column("stationid")]
        public string stationid { get; set; }

        /// <summary>
        /// 业务流水号
        /// </summary>
        [Column("serial_number")]
        public string serial_number { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        [Column("car_number")]
        public string car_number { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        [Column("editor")]
        public string editor { get; set; }

        /// <summary>
        /// 日志时间
        /// </summary>
        [Column("editdate")]
        public DateTime? editdate { get; set; }

        /// <summary>
        /// 日志内容
        /// </summary>
        [Column("logtext")]
        public string logtext { get; set; }

        #region 额外操作
        /// <summary>
        /// Empty override, so a new log row gets neither id nor editdate from here; the nullable
        /// editdate stays null unless the caller sets it.
        /// </summary>
        public override void Create()
        {
        }
        public override void Modify(object keyValue)
        {
            // Converts the key through dynamic, so a key of a type not convertible to int fails at
            // run time.
            this.id = (dynamic)keyValue;
        }
        #endregion
    }
}
