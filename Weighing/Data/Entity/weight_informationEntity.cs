/*
 * Row model for one weighing in the weight_information table, keyed by the string serial_number.
 * It holds first and second weights and times, gross, tare and net weights, payment and entry or
 * exit flags. It also holds upload states for several targets: is_upload, is_upload_cloud, the Kd
 * and Zc states and timestamps, upload_flag and in_upload_flag. The class is partial, and the part
 * in weight_informationEntity.Plugins.cs adds the plug-in columns. weight_information_bakEntity
 * inherits all of these properties under the weight_information_bak table.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// weight_informationEntity (表 weight_information)
    /// </summary>
    [Table("weight_information")]
    [PrimaryKey("serial_number", AutoIncrement = false)]
    public partial class weight_informationEntity : MemoModel
    {
        /// <summary>
        /// Not the key; serial_number is. No Create override here assigns either one.
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// Primary key with AutoIncrement = false. weight_information_bakEntity declares the same
        /// key, so rows in both tables are identified by it.
        /// </summary>
        public string serial_number { get; set; }

        public string account_timestamp { get; set; }

        public decimal? actual_net_weight { get; set; }

        public decimal? actual_weight { get; set; }

        public string bill_number { get; set; }

        public decimal? capacity { get; set; }

        public string car_number { get; set; }

        public string car_serial { get; set; }

        public string card_id { get; set; }

        public decimal? coefficient { get; set; }

        /// <summary>
        /// 完成量（pky/reportInfo 写 CompletedQuantity）
        /// </summary>
        [Column("CompletedQuantity")]
        public decimal? completed_quantity { get; set; }

        public string consignee { get; set; }

        public string create_time { get; set; }

        public string consigner { get; set; }

        /// <summary>
        /// A string here, while car_planEntity.data_status is an int?.
        /// </summary>
        public string data_status { get; set; }

        public decimal? deduction_weight { get; set; }

        public string first_time { get; set; }

        public string first_weighing_time { get; set; }

        public decimal? first_weight_value { get; set; }

        public string fstime { get; set; }

        public string gross_pound_number { get; set; }

        public string gross_weighman { get; set; }

        /// <summary>
        /// Weights are nullable decimals, so each can be null rather than 0 when absent.
        /// </summary>
        public decimal? gross_weight { get; set; }

        public string gross_weight_time { get; set; }

        public string icid { get; set; }

        /// <summary>
        /// Plain bool. MySqlAdapter, OracleAdapter and SqliteAdapter send it as 1/0 when it is a
        /// parameter; SqlServerAdapter passes true/false through unchanged.
        /// </summary>
        public bool is_upload { get; set; }

        public bool is_upload_cloud { get; set; }

        /// <summary>
        /// A separate property from loading_status further down, so a query or update on one leaves
        /// the other untouched.
        /// </summary>
        public int loadingStatus { get; set; }

        public decimal? money { get; set; }

        public decimal? net_weight { get; set; }

        public string order_serial { get; set; }

        public string pound_type { get; set; }

        public decimal? price { get; set; }

        public string produce_productid { get; set; }

        public string produce_productname { get; set; }

        public string product_name { get; set; }

        public string remarks { get; set; }

        public int reupload { get; set; }

        public string second_weighing_time { get; set; }

        public decimal? second_weight_value { get; set; }

        public string specification { get; set; }

        /// <summary>
        /// Distinct from station_id; each is its own property.
        /// </summary>
        public string stationid { get; set; }

        public string stationname { get; set; }

        public string tare_pound_number { get; set; }

        public string tare_weighman { get; set; }

        public decimal? tare_weight { get; set; }

        public string tare_weight_time { get; set; }

        public int? times_of_prints { get; set; }

        public string unit1 { get; set; }

        public string unit4 { get; set; }

        public string update_time { get; set; }

        public string update_user { get; set; }

        /// <summary>
        /// Non-nullable ints, so a new object reads 0 for each until set, unlike the nullable
        /// uploadZcPicture and uploadZcVideo.
        /// </summary>
        public int uploadKdState { get; set; }

        public int uploadZcState { get; set; }

        public int uploadZcState2 { get; set; }

        /// <summary>Picture and video upload states that GetZcUploadPicetures/GetZcUploadVideos select on.</summary>
        public int? uploadZcPicture { get; set; }

        public int? uploadZcVideo { get; set; }

        public int upload_count { get; set; }

        public string variety { get; set; }

        public string vin_number { get; set; }

        public decimal? weighing_charges { get; set; }

        public string weighing_mode { get; set; }

        public string weighing_time { get; set; }

        public string weighing_type { get; set; }

        /// <summary>
        /// When this is set, SqliteAdapter sends it as yyyy-MM-dd HH:mm:ss text and drops the
        /// fractional seconds. When it is null, every adapter sends DBNull.
        /// </summary>
        public DateTime? zc_upload_time { get; set; }

        public decimal? zhxs { get; set; }

        public string lot_no { get; set; }

        public int is_cancel { get; set; }

        public int is_entry { get; set; }

        public int is_out { get; set; }

        public int loading_status { get; set; }

        public string pay_channel { get; set; }

        public int pay_state { get; set; }

        public string pay_way { get; set; }

        public string station_id { get; set; }

        public string video_path { get; set; }

        public string weight_expire_time { get; set; }

        public string zc_picture_time { get; set; }

        /// <summary>
        /// The zc_*_timestamp fields are longs, so they are 0 when unset, while the matching
        /// zc_*_time fields are strings and are null.
        /// </summary>
        public long zc_picture_timestamp { get; set; }

        public long zc_upload_timestamp { get; set; }

        public string zc_video_time { get; set; }

        public long zc_video_timestamp { get; set; }

        public int is_valid { get; set; }

        public string order_number { get; set; }

        public string version { get; set; }

        public string PictureTicks { get; set; }

        /// <summary>Time of the picture /api/weigh/weight took with AutoCapture (WeightApiBLL.TrySaveWeight)</summary>
        public string grossPicUploadTime { get; set; }

        /// <summary>
        /// 云平台（KdYunUpload）上传标志：1/10/99 待传，0 已传，99 失败，-1 无可传；in_ 为进厂数据
        /// </summary>
        public int? upload_flag { get; set; }

        public int? in_upload_flag { get; set; }

        /// <summary>
        /// 上传标志改动的时间（KdYunUpload 按它取最近的记录）
        /// </summary>
        public string updatedate { get; set; }
    }
}
