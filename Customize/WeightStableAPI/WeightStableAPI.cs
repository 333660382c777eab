/*
 * Posts weight readings to an HTTP endpoint as JSON holding a weight and a timestamp. Two hooks
 * feed it: AfterWeightStable sends the live stable reading, and AfterSaved looks up the saved
 * weighing record by serial number and sends a weight chosen from it. Each hook is gated by its
 * own option flag. Both go through SendWeightData, which skips a reading unless it differs from
 * the last sent value by more than the Oscillation1 tolerance. _LastStableData is the state the
 * two hooks share, and AfterSaved resets it to zero so an earlier stable reading does not suppress
 * the saved weight.
 */
using System;
using System.Net.WebSockets;
using System.Windows.Forms;
using Weighing;
using Weighing.Entity;
using ALVIMEX.Device;
using Weighing.BLL;

namespace Customize.WeightStableAPI
{
    [Customize.CustomizeKeyAttribute("8906350C-80FD-414F-82D6-FE757913F7EA", "Weight_Stable_API")]
    public class WeightStableAPI : Customizer
    {
        private readonly SysOptions Options = SysOptions.Instance;
        private readonly weight_informationBLL weight_informationBLL = weight_informationBLL.Instance;
        private static WeightStableAPI _Instance;
        private static readonly object _InstanceLock = new object();
        private string _ApiDomain = "http://localhost:4005/weight";
        /// <summary>
        /// Holds the last weight posted, or zero after AfterSaved resets it; the change check in
        /// SendWeightData compares against this value.
        /// </summary>
        private double _LastStableData = 0;
        private bool _AfterStabledUploadEnble = false;
        private bool _AfterSavedUploadEnble = false;

        public WeightStableAPI() { }

        /// <summary>
        /// 回调接口：设备重量稳定后
        /// </summary>
        /// <param name="weight">AD直接识别结果</param>
        /// <param name="carInfo">正在称重的车辆信息</param>
        public override void AfterWeightStable(double weight, CarInfo carInfo)
        {
            // When the flag is off, the reading is only traced: nothing is sent and
            // _LastStableData keeps its old value.
            if (AfterStabledUploadEnble == true)
            {
                 SendWeightData(weight);
            }
            else
            {
                LogHelper.Trace($"[SavedStableAPI.AfterStabled] 稳定后上传失效：{weight}");
            }
        }

        /// <summary>
        /// 回调接口：数据成功保存后
        /// </summary>
        /// <param name="serialNumber">流水号</param>
        public override SavedResponse AfterSaved(string serialNumber)
        {
            // The same freshly constructed response is returned on every path, whether the upload
            // was skipped, sent or failed.
            SavedResponse response = new SavedResponse();

            if (AfterSavedUploadEnble == false)
            {
                LogHelper.Trace($"[SavedStableAPI.AfterSaved] 流水积存后上传失效：{serialNumber}");
                return response;
            }

            try
            {
                LogHelper.Trace($"[SavedStableAPI.AfterSaved] 流水积存后接口开始上传：{serialNumber}");
                // If no record is found, the method returns the default response without logging.
                // A null data_status would throw on Contains, and the catch below would log it.
                weight_informationEntity weightEntity = weight_informationBLL.Get(o => o.serial_number == serialNumber);
                if (weightEntity != null)
                {
                    LogHelper.Trace($"[SavedStableAPI.AfterSaved] 获取到流水号 {serialNumber} 的 Entity 数据：{weightEntity.ToJson()}");
                    decimal weightNum = 0;
                    // Selection order: first_weight_value when the status holds the first marker,
                    // then second_weight_value when it holds the second marker, overriding the
                    // first. gross_weight is used when the chosen value is null or zero. For
                    // example, a status with both markers and a second value of 0 falls through to
                    // the gross weight.
                    if (weightEntity.data_status.Contains("司机过磅"))
                    {
                        weightNum = weightEntity.first_weight_value ?? 0;
                    }
                    if (weightEntity.data_status.Contains("发货方过磅"))
                    {
                        weightNum = weightEntity.second_weight_value ?? 0;
                    }
                    if (weightNum == 0)
                    {
                        weightNum = weightEntity.gross_weight ?? 0;
                    }
                    LogHelper.Trace($"[SavedStableAPI.AfterSaved] 最终确定流水号 {serialNumber} 的重量为：流水 {weightEntity.data_status}   重量值 {weightNum}");
                    // The reset lets the saved weight pass the change check. For example, a last
                    // stable reading of 15000 and a saved 15000 would otherwise differ by 0 and
                    // never be sent. Weights within Oscillation1 of zero are still skipped.
                    _LastStableData = 0;
                    SendWeightData((double)weightNum);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"[SavedStableAPI.AfterSaved] (post_info) error : {ex.Message} - RedemptionNumber = {serialNumber}");
            }

            return response;
        }

        private void SendWeightData(double weight)
        {
            // 发送重量数据
            SendData sdata = new SendData();
            // 获取当前时间，并将其格式化为 "yyyy-MM-dd HH:mm:ss" 格式的字符串
            sdata.event_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string result = string.Empty;
            string jsonContent = string.Empty;
            try
            {
                // A reading is sent only when a domain is set and the change strictly exceeds
                // Oscillation1. With a last value of 12000 and a tolerance of 20, a reading of
                // 12020 is skipped and 12021 is sent.
                if (!string.IsNullOrWhiteSpace(ApiDomain) &&
                    Math.Abs(weight - _LastStableData) > WeighParams.MainParams.Oscillation1)
                {
                    // 获取当前时间，并将其格式化为 "yyyy-MM-dd HH:mm:ss" 格式的字符串
                    sdata = new SendData();
                    sdata.event_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    LogHelper.Trace(string.Format($"[上报重量] 原始数据 ：sdata.weight = {sdata.weight}   weight = {weight}   _LastStableData = {_LastStableData}") +
                                    string.Format($"[上报重量] difference = {weight - _LastStableData}"));
                    sdata.weight = weight;
                    // This is updated before the POST, so a failed or throwing request still
                    // counts as sent, and a repeat of the same weight is skipped afterwards.
                    _LastStableData = weight;
                    jsonContent = sdata.ToJson("yyyy-MM-dd HH:mm:ss");
                    // Slashes are trimmed from both ends of ApiDomain before posting. The reply
                    // text is only logged, never checked.
                    result = HttpHelper.PostText(ApiDomain.Trim(new char[] { '/' }), jsonContent);
                    LogHelper.Trace($"[上报重量] [上报结果] :{jsonContent} ->返回值 :{result}");
                    LogHelper.Trace(string.Format($"[最终结果] sdata.weight = {sdata.weight}   weight = {weight}   _LastStableData = {_LastStableData}") +
                                    string.Format($"[最终结果] difference = {weight - _LastStableData}"));
                }
            }
            catch (Exception ex)
            {
                // The error is logged with the payload. Nothing is retried, and the caller never
                // sees the exception.
                LogHelper.Error($"[上报重量] (post_info) 异常: {ex.Message} - jsonContent = {jsonContent}");
            }
        }

        /// <summary>
        /// Created lazily with double-checked locking so that concurrent first calls produce one
        /// shared instance. The public constructor still allows other instances to be created
        /// directly.
        /// </summary>
        public static WeightStableAPI Instance
        {
            get {
                if (_Instance == null)
                {
                    lock (_InstanceLock)
                    {
                        if (_Instance == null)
                        {
                            _Instance = new WeightStableAPI();
                        }
                    }
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Each of these three properties carries an Option key. Both upload flags default to
        /// false, so nothing is sent until they are turned on.
        /// </summary>
        [Option("WeightStable_ApiDomain")]
        public string ApiDomain { get => _ApiDomain; set => _ApiDomain = value; }

        [Option("AfterStabledUploadEnble")]
        public bool AfterStabledUploadEnble
        {
            get { return _AfterStabledUploadEnble; }
            set { _AfterStabledUploadEnble = value; }
        }

        [Option("AfterSavedUploadEnble")]
        public bool AfterSavedUploadEnble
        {
            get { return _AfterSavedUploadEnble; }
            set { _AfterSavedUploadEnble = value; }
        }

        /// <summary>
        /// This is the payload that SendWeightData serializes with ToJson. event_time is already
        /// formatted text, and weight is the raw double.
        /// </summary>
        public class SendData
        {
            private double _weight;
            private string _event_time;
            public SendData() { }

            public double weight
            {
                get { return _weight; }
                set { _weight = value; }
            }
            public string event_time
            {
                get => _event_time;
                set => _event_time = value;
            }
        }
    }
}
