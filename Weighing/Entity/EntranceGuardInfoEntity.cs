/*
 * Represents one gate passage record, mapped to the entrance_guard_info table with ID as key. It
 * holds the entry and exit plate, passage and time, gross weight, upload state and audit fields.
 * Every property carries a Column attribute whose text is exactly the property name. Times are
 * kept as strings, and the numeric fields are nullable except ID and upload_num. Modify writes the
 * given key into ID, and Create does nothing.
 */
using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// 闸机信息
    /// </summary>
    [Table("entrance_guard_info")]
    [PrimaryKey("ID")]
    public class EntranceGuardInfoEntity : BaseEntity
    {
        #region Model

        /// <summary>
        /// ID
        /// </summary>		
        [Column("ID")]
        public int ID { get; set; }
        /// <summary>
        /// serialNumber
        /// </summary>		
        [Column("serial_number")]
        public string serial_number { get; set; }
        /// <summary>
        /// inCarNumber
        /// </summary>		
        [Column("in_carnumber")]
        public string in_carnumber { get; set; }
        /// <summary>
        /// inPassage
        /// </summary>		
        [Column("in_passage")]
        public string in_passage { get; set; }
        /// <summary>
        /// inTime
        /// </summary>		
        [Column("in_time")]
        public string in_time { get; set; }
        /// <summary>
        /// outCarNumber
        /// </summary>		
        [Column("out_carnumber")]
        public string out_carnumber { get; set; }
        /// <summary>
        /// outPassage
        /// </summary>		
        [Column("out_passage")]
        public string out_passage { get; set; }
        /// <summary>
        /// outTime
        /// </summary>		
        [Column("out_time")]
        public string out_time { get; set; }
        /// <summary>
        /// wayBillNo
        /// </summary>		
        [Column("way_billNo")]
        public string way_billNo { get; set; }
        /// <summary>
        /// grossWeight
        /// </summary>		
        [Column("gross_weight")]
        public decimal? gross_weight { get; set; }
        /// <summary>
        /// 电子班牌编码
        /// </summary>	
        [Column("electronic_number")]
        public string electronic_number { get; set; }

        /// <summary>
        /// 数据状态
        /// </summary>
        [Column("data_status")]
        public string data_status { get; set; }

        /// <summary>
        /// createUser
        /// </summary>
        [Column("create_user")]
        public string create_user { get; set; }

        /// <summary>
        /// createTime
        /// </summary>
        [Column("create_time")]
        public string create_time { get; set; }
        /// <summary>
        /// updateUser
        /// </summary>
        [Column("update_user")]
        public string update_user { get; set; }
        /// <summary>
        /// updateTime
        /// </summary>
        [Column("update_time")]
        public string update_time { get; set; }
        /// <summary>
        /// memo1
        /// </summary>		
        [Column("memo1")]
        public string memo1 { get; set; }

        /// <summary>
        /// uploadStatus
        /// </summary>		
        [Column("upload_status")]
        public int? upload_status { get; set; }
        /// <summary>
        /// uploadTime
        /// </summary>		
        [Column("upload_time")]
        public string upload_time { get; set; }

        /// <summary>
        /// 订单流水号
        /// </summary>	
        [Column("order_serial")]
        public string order_serial { get; set; }

        /// <summary>
        /// 时间戳
        /// </summary>
        [Column("entranceGuard_timestamp")]
        public long? entranceGuard_timestamp { get; set; }

        /// <summary>
        /// 车道号（流水号按车道每日编号）
        /// </summary>
        [Column("device_id")]
        public string device_id { get; set; }

        /// <summary>
        /// Plate number kept apart from in_carnumber and out_carnumber; nothing in this class
        /// copies values between them.
        /// </summary>
        [Column("car_number")]
        public string car_number { get; set; }

        /// <summary>
        /// Free text with no default, so it is null until assigned.
        /// </summary>
        [Column("entrance_area")]
        public string entrance_area { get; set; }

        /// <summary>
        /// 出道开闸时间
        /// </summary>
        [Column("exit_realtime_open")]
        public string exit_realtime_open { get; set; }

        /// <summary>
        /// A plain int, unlike upload_status, so a new instance holds 0 rather than null and cannot
        /// record an unknown count.
        /// </summary>
        [Column("upload_num")]
        public int upload_num { get; set; }

        /// <summary>
        /// Stored as a string like the other times here, so its format is set by whoever fills it,
        /// not by this class.
        /// </summary>
        [Column("event_upload_time")]
        public string event_upload_time { get; set; }

        /// <summary>
        /// Nullable, so an unset value (null) stays distinct from 0.
        /// </summary>
        [Column("End_process")]
        public int? End_process { get; set; }

        #endregion
        /// <summary>
        /// Overrides the base step with an empty body and does not call the base version, so
        /// creating a record fills in no fields here.
        /// </summary>
        public override void Create()
        {
        }

        /// <summary>
        /// Copies the key into ID and changes no other field.
        /// </summary>
        public override void Modify(object keyValue)
        {
            // The dynamic cast converts at run time. A boxed int such as 42 gives ID 42, but a
            // boxed long, a string like "42" or null each throw a runtime binder exception instead
            // of being converted.
            this.ID = (dynamic)keyValue;

        }

    }
}
