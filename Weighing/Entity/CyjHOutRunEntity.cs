using System;
using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// Keyed by car number with AutoIncrement off, so each vehicle has at most one queue row at a
    /// time.
    /// </summary>
    [Table("cyj_h_outrun")]
    [PrimaryKey("Car_Number", AutoIncrement = false)]
    public class CyjHOutRunEntity : BaseEntity
    {  
        /// <summary>
        /// Defaults for a new queue row: not yet out (0), no release time yet (0), created now in
        /// local time.
        /// </summary>
        public CyjHOutRunEntity()
        {
            // Cy_State values: -2 cancelled on timeout, -1 cancelled normally, 0 not out yet, 1
            // out, 4 voided by hand.
            this.Cy_State = 0;
            this.Read_Flag = 0;
            // DateTime.Now is local time, so stamps depend on the station clock and time zone.
            this.Send_Time = DateTime.Now;
        }

        /// <summary>
        /// 车牌号
        /// </summary>
        [Column("car_number")]
        public string Car_Number { get; set; }

        /// <summary>
        /// 熟料批次
        /// </summary>
        [Column("batch_code")]
        public string Batch_Code { get; set; }

        /// <summary>
        /// 物料编码
        /// </summary>
        [Column("coal_type")]
        public string CoalType { get; set; }

        /// <summary>
        /// 出厂状态 -2 超时取消 -1正常中途取消 0未出厂 1出厂  4手动作废
        /// </summary>
        [Column("cy_state")]
        public int Cy_State { get; set; }

        /// <summary>
        /// 化验是否完成，2 化验已完成，1 化验未完成
        /// </summary>
        [Column("cy_ready")]
        public int? Cy_Ready { get; set; }

        /// <summary>
        /// 生成时间
        /// </summary>
        [Column("send_time")]
        public DateTime Send_Time { get; set; }

        /// <summary>
        /// 允许出厂时间
        /// </summary>
        [Column("read_time")]
        public DateTime? Read_Time { get; set; }

        /// <summary>
        /// 允许出厂时间判断，1 已经记录出厂时间，0 或为空 未执行
        /// </summary>
        [Column("read_flag")]
        public int Read_Flag { get; set; }

        /// <summary>
        /// 通道编号
        /// </summary>
        [Column("lane_num")]
        public string Lane_Num { get; set; }

        /// <summary>
        /// 来源
        /// </summary>
        [Column("source_no")]
        public string Source_No { get; set; }
    }
}
