/*
 * Plain data holder for one weighbridge record that is serialized as the upload request body. Each
 * property reads and writes its own private field with no checks, so any value, including null, is
 * stored exactly as given.
 */
using System;

namespace Customize.garlaro
{
    /// <summary>
    /// Defaults differ by field. The four photo paths and rough_time start as empty strings, so a
    /// record whose pictures are not found still carries "" rather than null. ticket_sn,
    /// lorry_number, add_time and client_ticket_id start null, as do the three nullable weights.
    /// </summary>
    public class WeightModel
    {
        /// 主键
        private int _id;

        /// 场站编码
        private string _station_id = "YOUR_STATION_ID";

        /// 场站名称（预留）
        private string _station_name = "示例站点";

        /// 磅单编号
        private string _ticket_sn;

        /// 车牌号
        private string _lorry_number;

        /// 毛重
        private decimal? _rough_weight;

        /// 皮重
        private decimal? _tare_weight;

        /// 净重
        private decimal? _net_weight;

        /// 毛重时间
        private string _rough_time=string.Empty;

        /// 前照片
        private string _photo_front=string.Empty;

        /// 后照片
        private string _photo_behind=string.Empty;

        /// 车牌照片
        private string _photo_lorry_number = string.Empty;

        /// 货物照片
        private string _photo_goods = string.Empty;

        /// 创建时间
        private string _add_time;

        /// 是否已上传： 1成功 2失败 0未上传
        private int _upload_status;

        /// 重传次数
        private int _upload_retry;

        /// 上传时间
        private string _upload_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        /// 客户端单号
        private string _client_ticket_id;

        /// 本地编码
        private string _db_type = "WI_WeightInformation";

        /// <summary>
        /// 主键
        /// </summary>
        public int id
        {
            set { _id = value; }
            get { return _id; }
        }
        /// <summary>
        /// 场站编码
        /// </summary>
        public string station_id
        {
            // The placeholder station code and name set at construction are overwritten by
            // BuildModel with opt.stationid and opt.StationName before any upload.
            set { _station_id = value; }
            get { return _station_id; }
        }
        /// <summary>
        /// 场站名称（预留）
        /// </summary>
        public string station_name
        {
            set { _station_name = value; }
            get { return _station_name; }
        }
        /// <summary>
        /// 磅单编号
        /// </summary>
        public string ticket_sn
        {
            set { _ticket_sn = value; }
            get { return _ticket_sn; }
        }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string lorry_number
        {
            set { _lorry_number = value; }
            get { return _lorry_number; }
        }
        /// <summary>
        /// 毛重
        /// </summary>
        public decimal? rough_weight
        {
            // Nullable, so a weight left unset stays null instead of reading as 0. In BuildModel's
            // isFirst=false payload, this value and net_weight are forced to 0, while the record's
            // gross weight goes into tare_weight.
            set { _rough_weight = value; }
            get { return _rough_weight; }
        }
        /// <summary>
        /// 皮重
        /// </summary>
        public decimal? tare_weight
        {
            set { _tare_weight = value; }
            get { return _tare_weight; }
        }
        /// <summary>
        /// 净重
        /// </summary>
        public decimal? net_weight
        {
            set { _net_weight = value; }
            get { return _net_weight; }
        }
        /// <summary>
        /// 毛重时间
        /// </summary>
        public string rough_time
        {
            set { _rough_time = value; }
            get { return _rough_time; }
        }
        /// <summary>
        /// 前照片
        /// </summary>
        public string photo_front
        {
            set { _photo_front = value; }
            get { return _photo_front; }
        }
        /// <summary>
        /// 后照片
        /// </summary>
        public string photo_behind
        {
            set { _photo_behind = value; }
            get { return _photo_behind; }
        }
        /// <summary>
        /// 车牌照片
        /// </summary>
        public string photo_lorry_number
        {
            set { _photo_lorry_number = value; }
            get { return _photo_lorry_number; }
        }
        /// <summary>
        /// 货物照片
        /// </summary>
        public string photo_goods
        {
            set { _photo_goods = value; }
            get { return _photo_goods; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public string add_time
        {
            set { _add_time = value; }
            get { return _add_time; }
        }
        /// <summary>
        /// 是否已上传： 1成功 2失败 0未上传
        /// </summary>
        public int upload_status
        {
            // No range check, so values other than 0, 1 and 2 are stored as given. BuildModel
            // never sets this, so uploaded payloads carry the int default of 0.
            set { _upload_status = value; }
            get { return _upload_status; }
        }
        /// <summary>
        /// 重传次数
        /// </summary>
        public int upload_retry
        {
            // BuildModel never sets this, so the serialized value is 0.
            set { _upload_retry = value; }
            get { return _upload_retry; }
        }
        /// <summary>
        /// 上传时间
        /// </summary>
        public string upload_time
        {
            // The field initializer captures local time when the object is constructed, formatted
            // yyyy-MM-dd HH:mm:ss. BuildModel then overwrites it with a fresh timestamp in the
            // same format.
            set { _upload_time = value; }
            get { return _upload_time; }
        }
        /// <summary>
        /// 客户端单号
        /// </summary>
        public string client_ticket_id
        {
            // BuildModel fills this with the last five characters of the serial number, passed
            // through ToInt32 and back to text. ticket_sn instead keeps the shortened serial plus
            // a _1 or _2 suffix.
            set { _client_ticket_id = value; }
            get { return _client_ticket_id; }
        }

        /// <summary>
        /// 本地编码
        /// </summary>
        public string db_type
        {
            // The default text is set at construction and BuildModel does not change it, so each
            // payload it builds carries that value.
            set { _db_type = value; }
            get { return _db_type; }
        }
    }
}
