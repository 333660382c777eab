/*
 * Row model for the car_plan table. It holds a string key KeyId, parties, goods and station
 * fields, call, completion and receipt states, use counters, and times kept as strings. The class
 * is partial, and the part in weight_informationEntity.Plugins.cs adds the upload state columns.
 * Its attributes mark KeyId as a primary key with AutoIncrement = false. The Create override gives
 * KeyId a GUID, so after Create runs the key is never null or empty.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// car_planEntity (表 car_plan)
    /// </summary>
    [Table("car_plan")]
    [PrimaryKey("KeyId", AutoIncrement = false)]
    public partial class car_planEntity : MemoModel
    {
        /// <summary>
        /// String key marked AutoIncrement = false; Create is what fills it when it is null or
        /// empty.
        /// </summary>
        public string KeyId { get; set; }

        public string id { get; set; }

        /// <summary>
        /// 计划单号的短号，car_planBLL.MathPlanById 与 id 一起匹配
        /// </summary>
        public string id_len { get; set; }

        /// <summary>
        /// Nullable, unlike the plain int fields such as complete_status, which read 0 on a new
        /// object until set.
        /// </summary>
        public int? call_status { get; set; }

        public string car_number { get; set; }

        public int complete_status { get; set; }

        public string consignee { get; set; }

        public string consigner { get; set; }

        public string created_person { get; set; }

        public string created_time { get; set; }

        public int data_source { get; set; }

        public int download_pic { get; set; }

        public string download_time { get; set; }

        public string driver { get; set; }

        public string entry_time { get; set; }

        public string expire_time { get; set; }

        public string icid { get; set; }

        public int is_used { get; set; }

        public string logistics { get; set; }

        public string order_serial { get; set; }

        public string phone { get; set; }

        public int pick_up_type { get; set; }

        public string pound_type { get; set; }

        public string preload { get; set; }

        public int receipt_state { get; set; }

        public int refundFlag { get; set; }

        public string remarks { get; set; }

        public string rfid { get; set; }

        public string specification { get; set; }

        public string stationid { get; set; }

        public string status { get; set; }

        public decimal? tareWeight { get; set; }

        public string update_person { get; set; }

        public string update_time { get; set; }

        public int useNumber { get; set; }

        public int usedNumber { get; set; }

        public string variety { get; set; }

        /// <summary>
        /// 有效数据备份（Maintenance.Backup）的键与日期字段：PDT 在备份月份的行按 No 移入 car_plan_09
        /// </summary>
        public string No { get; set; }

        public string PDT { get; set; }

        /// <summary>
        /// 新增前给主键 KeyId 一个新值（已有的不变）
        /// </summary>
        public override void Create()
        {
            // An empty string also counts as missing, so "" is replaced while a value the caller
            // already set, e.g. "P001", is kept.
            if (string.IsNullOrEmpty(KeyId))
            {
                // Guid.ToString() gives 32 hex digits in hyphenated 8-4-4-4-12 groups, 36
                // characters in all.
                KeyId = Guid.NewGuid().ToString();
            }
        }
    }
}
