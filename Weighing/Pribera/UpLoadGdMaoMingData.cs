/*
 * Builds entry and exit weighing records from rows of the weight_information table, attaches the
 * capture images and videos found on disk for each record, and posts them as Base64-wrapped JSON
 * to configured URLs; it also sends a single heartbeat. The public thread starters run a private
 * upload on a background thread and, if it fails, reload the row by SN and try once more. Each
 * upload first gathers media through ImageChirography, then writes a status into IsDataUpload or
 * IsOutDataUpload before and after the send. Per-record media failures are counted in static
 * dictionaries shared by all instances, each under its own lock. A reply whose "c" field equals
 * "01" counts as success.
 */
using ArxOne.MrAdvice.Annotation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Weighing.BLL;
using Weighing.Pribera;

namespace Weighing.Pribera
{
    /// <summary>
    /// DemoTest 上传茂名数据
    /// </summary>
    [Aop]
    public class UpLoadGdMaoMingData : PostBase
    {
        /// <summary>
        /// Target of the entry upload POST; entry logs also record this URL next to each payload.
        /// </summary>
        private string IdentifyUploadUrl;   //入场数据上传地址
        private string OutUploadUrl;        //出场数据上传地址
        private string HeartbeaUrl;      //心跳地址
        /// <summary>
        /// Sent as the "c" member next to the Base64 payload in entry and exit uploads; the
        /// heartbeat does not carry it.
        /// </summary>
        private string markey;  //请求认证码

        /// <summary>
        /// These values are static and shared by all instances; IndexCode is computed once when the
        /// type initializes, giving "SITE-CODE01", so a later change to CheckId would not reach it.
        /// </summary>
        static string CheckId = "SITE-CODE";    //网点编码
        static string IndexCode = CheckId + "01"; //秤点编码
        /// <summary>
        /// Prefixed to record numbers to form dataId and checkDataId, e.g. SN "X1" becomes
        /// "DemoX1".
        /// </summary>
        static string NotePreFix = "Demo";  //票据前缀
        /// <summary>
        /// Only the exact value "FTP" switches ImageChirography to the file-server branch; any
        /// other value, including this one, embeds media as Base64 text.
        /// </summary>
        static string UploadType = "Base64";  //文件上传方式
        /// <summary>
        /// Read only in the FTP branch; a trailing slash is trimmed before "/upload" or "/download"
        /// is appended.
        /// </summary>
        static string FileServerUrl = string.Empty;  //文件服务器地址

        /// <summary>
        /// Root folders for media; ImageChirography appends the SN-derived subfolders by plain
        /// concatenation, so each root must end with a path separator.
        /// </summary>
        private string ImagePath;   //入场图片目录
        private string VideoPath;   //入场视频目录
        /// <summary>
        /// Left-padded with zeros to two characters for laneNo, e.g. "3" becomes "03" and "12"
        /// stays "12"; it must be non-null when a record is built.
        /// </summary>
        private string lane_no;//通道编号

        /// <summary>
        /// Gates the detailed Trace lines with request data and responses; outcome lines are logged
        /// regardless.
        /// </summary>
        private bool islog;
        private string OutImagePath;   //出场图片目录
        private string OutVideoPath;   //出场视频目录
        /// <summary>
        /// Passed to PostHeaders for entry uploads only; exit uploads and heartbeats pass 2
        /// instead.
        /// </summary>
        private int Version;

        /// <summary>
        /// loggerRecord takes request, response and exception traces; loggerRecord_Field takes exit
        /// outcomes, file-server errors and heartbeat results.
        /// </summary>
        private Logger loggerRecord = LogManager.GetLogger("HandleTaskYtyz:mmys");

        Logger loggerRecord_Field = LogManager.GetLogger("HandleTask:mmys");

        /// <summary>
        /// lockObj guards Num and lockObj2 guards Num2; being static, each lock covers every
        /// instance and every upload thread.
        /// </summary>
        static object lockObj = new object();
        static object lockObj2 = new object();

        /// <summary>
        /// Per-SN counts of media-gathering failures for entry (Num) and exit (Num2) uploads; an
        /// entry is removed once media is found, so counts only keep growing for records whose
        /// files stay missing.
        /// </summary>
        static Dictionary<string, int> Num = new Dictionary<string, int>();
        static Dictionary<string, int> Num2 = new Dictionary<string, int>();

        private int Flag;

        public UpLoadGdMaoMingData()
        {
            
        }

        /// <summary>
        ///  上传重量和进场视频图片
        /// </summary>
        /// <param name="dr">数据行</param>
        public void UpLoadDataThread(DataRow dr)
        {
            // Runs on a new background thread so the caller is not blocked and the thread does not
            // keep the process alive; if the attempt with the given row fails, UploadText reloads
            // the row by SN and tries once more, so one call can make two attempts and raise the
            // failure count twice.
            new Thread(() =>
            {
                if (!UpLoadVehicleData(dr))
                {
                    UploadText(ConvertHelper.GetString(dr["SN"]));
                }
            })
            {
                IsBackground = true
            }.Start();
        }


        /// <summary>
        /// 上传进场数据 视频及图片
        /// </summary>
        /// <param name="SN">记录号</param>
        public bool UploadText(string SN)
        {
            // Reloads the whole row by SN so the retry works from the stored values rather than
            // the caller's copy of the row.
            string s_sql = "select * from weight_information where SN='" + SN + "'";
            DataTable dt = weight_informationBLL.Instance.GetDataTable(s_sql);
            // With no matching row there is nothing to send, so the method logs and returns false
            // without touching the table.
            if (dt.Rows.Count < 1)
            {
                LogHelper.Error("上传数据，未找到车辆数据:SN=" + SN);
                return false;
            }
            // Only the first row is used if SN matches more than one.
            return UpLoadVehicleData(dt.Rows[0]);
        }
        /// <summary>
        /// 上传出场数据
        /// </summary>
        /// <param name="SN">记录号</param>
        public bool UploadOut(string SN)
        {
            // Looks the row up by its entry SN column; UpLoadOutVehicleData then reads the exit
            // number from that row's OutSN.
            string s_sql = "select * from weight_information where SN='" + SN + "'";
            DataTable dt = weight_informationBLL.Instance.GetDataTable(s_sql);

            if (dt.Rows.Count < 1)
            {
                LogHelper.Error("上传数据，未找到车辆数据:SN=" + SN);

                return false;
            }
            return UpLoadOutVehicleData(dt.Rows[0]);
        }

        /// <summary>
        /// 上传进场数据
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private bool UpLoadVehicleData(DataRow b)
        {

            // Blank goods, plate and colour fall back to fixed placeholder text, so the payload
            // never carries empty values for them.
            string SN = ConvertHelper.GetString(b["SN"]);
            DateTime CheckInTime = ConvertHelper.GetDateTime(b["DataTime"]);
            string GoodsName = ConvertHelper.GetString(b["GoodsName"]);
            GoodsName = string.IsNullOrEmpty(GoodsName) ? "砂石" : GoodsName;
            string CarNumber = ConvertHelper.GetString(b["CarNumber"]);    //车牌号
            CarNumber = !string.IsNullOrEmpty(CarNumber) ? CarNumber : "未知车牌";

            string CarColor = ConvertHelper.GetString(b["CarColor"]);    //车牌颜色
            CarColor = !string.IsNullOrEmpty(CarColor) ? CarColor : "未识别";

            // Axle text such as "6轴" has the suffix removed before conversion, giving 6.
            int AxleNum = ConvertHelper.GetInt(ConvertHelper.GetString(b["ZhouShu"]).Replace("轴", string.Empty));
            double GrossMass = ConvertHelper.GetDouble(b["Mz"]);
            double LimitMass = ConvertHelper.GetDouble(b["ProhibitWeight"]);
            double OverMass = ConvertHelper.GetDouble(b["OverLoad"]);
            double LoadRateValue = ConvertHelper.GetDouble(b["Value"]); //载重率
            double MaximumLoad = ConvertHelper.GetDouble(b["MaximumLoad"]);
            // The overload flag compares the load rate with MaximumLoad, not the weights; e.g.
            // Value 105.3 and MaximumLoad 100 give flag 1 and LoadRate "105.30".
            int OverMassFlag = LoadRateValue > MaximumLoad ? 1 : 0; //是否超载标识
            string LoadRate = LoadRateValue.ToString("0.00");

            // Weights stored in tonnes are converted to kilograms, e.g. 49.5 t becomes 49500; any
            // other unit is sent unchanged, and the load rate is never scaled.
            if (ConvertHelper.GetString(b["Unit"]).Trim().ToLower() == "t")
            {
                GrossMass = GrossMass * 1000;
                LimitMass = LimitMass * 1000;
                OverMass = OverMass * 1000;
            }

            try
            {
                List<UpLoadRalvolinDataModel.ImageArray> EncryptionImageJsonArray = new List<UpLoadRalvolinDataModel.ImageArray>();
                List<UpLoadRalvolinDataModel.VideoArray> Encryption_Video_Array = new List<UpLoadRalvolinDataModel.VideoArray>();
                // Media must be complete: a false return or an empty image or video list stops the
                // upload. This return happens inside the try, so the status-3 update at the end of
                // the method is not written on this path.
                if (!ImageChirography(SN, ImagePath, VideoPath, "02", ref EncryptionImageJsonArray, ref Encryption_Video_Array) || EncryptionImageJsonArray == null || EncryptionImageJsonArray.Count < 1 || Encryption_Video_Array == null || Encryption_Video_Array.Count < 1)
                {
                    lock (lockObj)
                    {
                        // Counts failures per SN; on the fourth and every later failure the row is
                        // marked IsDataUpload=5, which keeps it apart from send failures marked 3.
                        Num[SN] = Num.TryGetValue(SN, out int count) ? count + 1 : 1;
                        if (Num[SN] > 3)
                        {
                            string sql = "update weight_information set IsDataUpload=5,updatetime='" + DateTime.Now.ToString("yyyyMMddHHmmss") + "',IsUpDataYfys=2 where SN='" + SN + "'";
                            weight_informationBLL.Instance.Execute(sql);
                        }
                    }
                    return false;
                }
                else
                {
                    // Media found: clear the failure count and mark IsDataUpload=1 with
                    // IsUpDataYfys=2 before sending; that state remains if the process stops
                    // mid-send, and either outcome below overwrites it.
                    lock (lockObj)
                    {
                        Num.Remove(SN);
                    }
                    string sql = "update weight_information set IsDataUpload=1,updatetime='" + DateTime.Now.ToString("yyyyMMddHHmmss") + "',IsUpDataYfys=2 where SN='" + SN + "'";
                    weight_informationBLL.Instance.Execute(sql);
                }

                // Unix seconds taken before the send; stored in UploadTimeStamp only on success.
                string TimeStamp = GetTimestamp();

                // Most fields are fixed values; only the identifiers, plate, lane, weights, load
                // rate, axle count, goods, time and media come from the row.
                UpLoadRalvolinDataModel.MaoMingVehicleData UploadVehicleData = new UpLoadRalvolinDataModel.MaoMingVehicleData()
                {
                    dataId = NotePreFix + SN,
                    dwid = 145,
                    checkId = CheckId,
                    indexCode = IndexCode,
                    plateNo = CarNumber,
                    plateColor = EnumHelper.GetEnumModelValue<UpLoadRalvolinDataModel.PlateColor>(CarColor),
                    vehicleColor = "99",
                    plateType = 99,
                    vehicleType = "H60",
                    vehicleSpeed = 0,
                    laneNo = lane_no.PadLeft(2, '0'),
                    isOverWeight = OverMassFlag,
                    axleNum = AxleNum,
                    limitWeight = LimitMass,
                    overWeight = OverMass,
                    vehicleWeight = GrossMass,
                    loadRate = LoadRate,
                    checkTime = CheckInTime,
                    goodsType = GoodsName,
                    isDangerous = 0,
                    tyreNums = 12,
                    axleModel = "60",
                    vehicleBrand = "未识别",
                    imageArray = EncryptionImageJsonArray,
                    videoArray = Encryption_Video_Array
                };

                // The body is wrapped twice: the model JSON with dates as yyyyMMddHHmmss is UTF-8
                // Base64-encoded, placed with markey in a {"c","d"} object serialized to a string,
                // and that string becomes the single "data" member of the posted dictionary.
                string JsonData = Json.ToJson(UploadVehicleData, "yyyyMMddHHmmss");
                string EncodeData = EncodeBase64(JsonData);
                string SendData = JsonConvert.SerializeObject(new Dictionary<string, object>() { { "c", markey }, { "d", EncodeData } });
                Dictionary<string, object> miwenTwo = new Dictionary<string, object>() { { "data", SendData } };

                // Counts are taken and the media lists nulled only after SendData has been
                // serialized, so the posted body still holds the media while the log JSON does
                // not; doing this before serialization would strip the media from the upload.
                int ImageCount = UploadVehicleData.imageArray.Count;
                int VideoCount = UploadVehicleData.videoArray.Count;
                UploadVehicleData.imageArray = null;   // 日志中不记录图片数据
                UploadVehicleData.videoArray = null;   // 日志中不记录视频数据
                string LogJson = Json.ToJson(UploadVehicleData, "yyyyMMddHHmmss");

                // When enabled, this log writes the full Base64 payload, media included.
                if (Options.IsWritePriberaBase64Log)
                {
                    LogHelper.Write(SN, "数据内容：URL:" + IdentifyUploadUrl + " data:" + EncodeData, true);
                }
                if (islog)
                {
                    loggerRecord.Trace(string.Format("{0} 上传数据url:{1} data:{2} 图片数:{3} 视频数:{4}", new object[] { SN, IdentifyUploadUrl, LogJson, ImageCount, VideoCount }));
                }
                Dictionary<string, string> headers = new Dictionary<string, string>();
                string result = PostHeaders(IdentifyUploadUrl, headers, miwenTwo, false, false, Version);
                if (islog)
                {
                    loggerRecord.Trace("" + SN + " 上传数据url:" + IdentifyUploadUrl + " 结果:" + result);
                }
                // An empty response falls through to the status-3 update below; a reply without
                // "c", or a failure reply without "e", throws inside the try and ends there too.
                if (!Extensions.IsEmpty(result))
                {
                    JObject jo = Json.ToJObject(result);
                    string sendcode = jo["c"].ToString();
                    if (sendcode == "01")
                    {
                        loggerRecord.Trace("记录单" + SN + " 上传数据返回:" + sendcode);
                        // Success sets IsDataUpload=1 and IsUpDataYfys=1 with the timestamp; true
                        // is returned only if the update touched a row, otherwise execution falls
                        // through and the row is marked 3.
                        string sql = string.Format("update weight_information set UploadTimeStamp='{0}',IsDataUpload={1},updatetime='{2}'", TimeStamp, 1, DateTime.Now.ToString("yyyyMMddHHmmss")) + ",IsUpDataYfys=1 where SN='" + SN + "'";
                        if (weight_informationBLL.Instance.Execute(sql) > 0)
                        {
                            return true;
                        }
                        loggerRecord.Trace("记录单" + SN + " 更新失败");
                    }
                    else
                    {
                        string error = jo["e"].ToString();
                        loggerRecord.Trace("上传数据失败:" + "Code:" + sendcode + ",Reason:" + error);
                    }
                }
            }
            catch (Exception EE)
            {
                loggerRecord.Trace("上传数据异常:" + EE.Message);
            }
            // Reached after an empty or failed reply, an exception, or a success update that
            // changed no row; marks the record IsDataUpload=3.
            string sql99 = string.Format("update weight_information set IsDataUpload=3,updatetime='{0}',IsUpDataYfys=2 where SN='{1}'", DateTime.Now.ToString("yyyyMMddHHmmss"), SN);
            weight_informationBLL.Instance.Execute(sql99);
            return false;
        }

        /// <summary>
        /// 上传车辆出场数据
        /// </summary>
        /// <param name="dr"></param>
        public void UpLoadOutVehicleDataThread(DataRow dr)
        {
            // Same pattern as the entry thread; the retry reloads the row by its entry SN.
            new Thread(() =>
            {
                if (!UpLoadOutVehicleData(dr))
                {
                    UploadOut(ConvertHelper.GetString(dr["SN"]));
                }
            })
            {
                IsBackground = true
            }.Start();
        }
        /// <summary>
        ///  上传车辆出场数据
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private bool UpLoadOutVehicleData(DataRow b)
        {
            // The exit upload is keyed by OutSN; a row without an OutSN returns false before any
            // table update.
            string SN = ConvertHelper.GetString(b["OutSN"]);
            if (string.IsNullOrEmpty(SN))
            {
                return false;
            }
            DateTime ResultTime = ConvertHelper.GetDateTime(b["ResultTime"]);
            string QRCode = ConvertHelper.GetString(b["QRCode"]);
            string EntrySN = ConvertHelper.GetString(b["SN"]);
            DateTime Time = ConvertHelper.GetDateTime(b["DataTime"]);
            DateTime UploadOKTime = ConvertHelper.GetDateTime(b["UploadOKTime"]);
            TimeSpan CostSpan = ResultTime.Subtract(UploadOKTime);
            // Whole minutes from UploadOKTime to ResultTime, floored; e.g. 45.7 minutes gives 45
            // and, being over 30, sets IsOutOverTimer to 1. A MinValue UploadOKTime gives 0, and a
            // ResultTime before UploadOKTime gives a negative count, such as -3 for -2.3 minutes.
            int OutOverTimer = UploadOKTime == DateTime.MinValue ? 0 : ConvertHelper.GetInt(Math.Floor(CostSpan.TotalMinutes));
            int IsOutOverTimer = OutOverTimer > 30 ? 1 : 0; //出场是否超时
            string GoodsName = ConvertHelper.GetString(b["GoodsName"]);    //砂石
            GoodsName = string.IsNullOrEmpty(GoodsName) ? "砂石" : GoodsName;

            string CarNumberOut = ConvertHelper.GetString(b["CarNumber"]);    //车牌号
            // A blank exit plate becomes "无车牌", which differs from the entry placeholder; it is
            // sent both as outPlateNo and as plateNo.
            CarNumberOut = !string.IsNullOrEmpty(CarNumberOut) ? CarNumberOut : "无车牌";


            string CarColor = ConvertHelper.GetString(b["CarColor"]);    //车牌颜色
            CarColor = !string.IsNullOrEmpty(CarColor) ? CarColor : "未识别";

            int AxleNum = ConvertHelper.GetInt(ConvertHelper.GetString(b["ZhouShu"]).Replace("轴", string.Empty));
            double GrossMass = ConvertHelper.GetDouble(b["Mz"]);
            double LimitMass = ConvertHelper.GetDouble(b["ProhibitWeight"]);
            double OverMass = ConvertHelper.GetDouble(b["OverLoad"]);
            double LoadRateValue = ConvertHelper.GetDouble(b["Value"]); //载重率
            double MaximumLoad = ConvertHelper.GetDouble(b["MaximumLoad"]);
            int OverMassFlag = LoadRateValue > MaximumLoad ? 1 : 0; //是否超载标识
            string LoadRate = LoadRateValue.ToString("0.00");


            // Same tonne-to-kilogram conversion as the entry upload, e.g. 30 t becomes 30000.
            if (ConvertHelper.GetString(b["Unit"]).Trim().ToLower() == "t")
            {
                GrossMass = GrossMass * 1000;
                LimitMass = LimitMass * 1000;
                OverMass = OverMass * 1000;
            }

            try
            {

                List<UpLoadRalvolinDataModel.ImageArray> EncryptionImageJsonArray = new List<UpLoadRalvolinDataModel.ImageArray>();
                List<UpLoadRalvolinDataModel.VideoArray> Encryption_Video_Array = new List<UpLoadRalvolinDataModel.VideoArray>();
                // Uses the exit folders and file type "01", with the same rule that images and
                // videos must both be non-empty.
                if (!ImageChirography(SN, OutImagePath, OutVideoPath, "01", ref EncryptionImageJsonArray, ref Encryption_Video_Array) || EncryptionImageJsonArray == null || EncryptionImageJsonArray.Count < 1 || Encryption_Video_Array == null || Encryption_Video_Array.Count < 1)
                {
                    lock (lockObj2)
                    {
                        // The fourth and every later media failure sets IsOutDataUpload=5 and also
                        // stamps OutUploadOkTime, on the row whose SN equals the exit number.
                        Num2[SN] = Num2.TryGetValue(SN, out int count) ? count + 1 : 1;
                        if (Num2[SN] > 3)
                        {
                            string sql = "update weight_information set updatetime='" + DateTime.Now.ToString("yyyyMMddHHmmss") + "',IsOutDataUpload=5,OutUploadOkTime='" + DateTime.Now.ToString("yyyyMMddHHmmss") + "' where SN='" + SN + "'";
                            weight_informationBLL.Instance.Execute(sql);
                        }
                    }
                    return false;
                }
                else
                {
                    // Media found: clear the exit failure count and mark IsOutDataUpload=1 before
                    // sending.
                    lock (lockObj2)
                    {
                        Num2.Remove(SN);
                    }
                    string sql = "update weight_information set updatetime='" + DateTime.Now.ToString("yyyyMMddHHmmss") + "',IsOutDataUpload=1 where SN='" + SN + "'";
                    weight_informationBLL.Instance.Execute(sql);
                }

                string TimeStamp = GetTimestamp();

                UpLoadRalvolinDataModel.MaoMingOutVehicleData UploadOutPutVehicleData = new UpLoadRalvolinDataModel.MaoMingOutVehicleData();

                UploadOutPutVehicleData.dwid = 145;
                UploadOutPutVehicleData.dataId = NotePreFix + SN;
                UploadOutPutVehicleData.checkId = CheckId;
                UploadOutPutVehicleData.indexCode = IndexCode;
                UploadOutPutVehicleData.outPlateNo = CarNumberOut;
                UploadOutPutVehicleData.isOverTime = IsOutOverTimer;
                UploadOutPutVehicleData.costTime = OutOverTimer;
                // outTime is preformatted as text, while checkTime stays a DateTime that
                // Json.ToJson formats.
                UploadOutPutVehicleData.outTime = ResultTime.ToString("yyyyMMddHHmmss");

                // checkDataId links this exit record to its entry record through the entry SN with
                // the same prefix.
                UploadOutPutVehicleData.checkDataId = NotePreFix + EntrySN;
                UploadOutPutVehicleData.checkTime = Time;

                UploadOutPutVehicleData.goodsType = GoodsName;
                UploadOutPutVehicleData.plateNo = CarNumberOut;
                UploadOutPutVehicleData.plateColor = EnumHelper.GetEnumModelValue<UpLoadRalvolinDataModel.PlateColor>(CarColor);
                UploadOutPutVehicleData.plateType = 99;
                UploadOutPutVehicleData.vehicleColor = "99";
                UploadOutPutVehicleData.vehicleType = "H60";
                UploadOutPutVehicleData.vehicleBrand = "未识别";
                UploadOutPutVehicleData.laneNo = lane_no.PadLeft(2, '0');
                UploadOutPutVehicleData.isDangerous = 0;
                UploadOutPutVehicleData.axleNum = AxleNum;
                UploadOutPutVehicleData.axleModel = "60";

                UploadOutPutVehicleData.tyreNums = 12;
                UploadOutPutVehicleData.limitWeight = LimitMass;
                UploadOutPutVehicleData.vehicleWeight = GrossMass;
                UploadOutPutVehicleData.isOverWeight = OverMassFlag;
                UploadOutPutVehicleData.overWeight = OverMass;

                UploadOutPutVehicleData.loadRate = LoadRate;
                UploadOutPutVehicleData.vehicleSpeed = 0;
                UploadOutPutVehicleData.imageArray = EncryptionImageJsonArray;
                UploadOutPutVehicleData.videoArray = Encryption_Video_Array;

                string JsonDataStr = Json.ToJson(UploadOutPutVehicleData, "yyyyMMddHHmmss");
                // Same two-level wrapping as the entry upload, except that the inner dictionary is
                // serialized with Json.ToJson.
                Dictionary<string, object> miwenOne = new Dictionary<string, object>() { { "c", markey }, { "d", EncodeBase64(JsonDataStr) } };
                Dictionary<string, object> miwenTwo = new Dictionary<string, object>() { { "data", Json.ToJson(miwenOne, "yyyyMMddHHmmss") } };

                // As in the entry upload, the media are counted and nulled only after miwenTwo
                // holds the serialized body, so the log text omits them while the posted data
                // keeps them.
                int ImageCount = UploadOutPutVehicleData.imageArray.Count;
                int VideoCount = UploadOutPutVehicleData.videoArray.Count;
                UploadOutPutVehicleData.imageArray = null;   // 日志中不记录图片数据
                UploadOutPutVehicleData.videoArray = null;   // 日志中不记录视频数据
                string Plaintext1 = Json.ToJson(UploadOutPutVehicleData, "yyyyMMddHHmmss");

                if (islog)
                {
                    loggerRecord.Trace(string.Format("{0} 上传出场数据url:{1} data:{2} 图片数:{3} 视频数:{4}", new object[] { SN, OutUploadUrl, Plaintext1, ImageCount, VideoCount }));
                }
                Dictionary<string, string> mheaders = new Dictionary<string, string>();
                // Exit posts pass 2 as the version argument rather than the Version field.
                string result = PostHeaders(OutUploadUrl, mheaders, miwenTwo, false, false, 2);
                if (islog)
                {
                    loggerRecord.Trace("上传出场数据url:" + OutUploadUrl + " 结果:" + result);
                }
                if (!Extensions.IsEmpty(result))
                {
                    if (Json.ToJObject(result)["c"].ToString() == "01")
                    {
                        loggerRecord.Trace("上传出场数据成功");
                        // On success the exit row gets the timestamp, status 1 and
                        // OutUploadOkTime, and the entry row's OutSN is then set to the exit
                        // number; the result of that second update is not checked.
                        string sql = string.Format("update weight_information set OutUploadTimeStamp='{0}',IsOutDataUpload={1},updatetime='{2}'", TimeStamp, 1, DateTime.Now.ToString("yyyyMMddHHmmss")) + ",OutUploadOkTime='" + DateTime.Now.ToString("yyyyMMddHHmmss") + "' where SN='" + SN + "'";
                        if (weight_informationBLL.Instance.Execute(sql) > 0)
                        {
                            sql = "update weight_information set OutSN='" + SN + "' where SN='" + EntrySN + "'";
                            weight_informationBLL.Instance.Execute(sql);
                            return true;
                        }
                        loggerRecord_Field.Trace("上传出场数据成功，更新失败:" + SN);
                    }
                    else
                    {
                        loggerRecord_Field.Trace("上传出场数据" + SN + " 失败:" + result);
                    }
                }
              
            }
            catch (Exception EE)
            {
                loggerRecord.Trace("上传出场数据" + SN + " 异常:" + EE.Message);

            }
            // Marks the exit as failed with status 3; like the media-failure path, it also stamps
            // OutUploadOkTime.
            string sql99 = "update weight_information set IsOutDataUpload=3,updatetime='" + DateTime.Now.ToString("yyyyMMddHHmmss") + "',OutUploadOkTime='" + DateTime.Now.ToString("yyyyMMddHHmmss") + "' where SN='" + SN + "'";
            weight_informationBLL.Instance.Execute(sql99);
            return false;
        }

        /// <summary>
        /// 发送心跳包
        /// </summary>
        public void SendHeartbeatThread()
        {
            // Starts one background thread that sends a single heartbeat and then ends; each
            // further heartbeat needs another call.
            Thread SendHeartbeatTostation = new Thread(SendHeartbeat)
            {
                IsBackground = true
            };
            SendHeartbeatTostation.Start();

        }

        private void SendHeartbeat()
        {
            GetHeartbeat();
        }

        /// <summary>
        /// Returns the UTF-8 bytes as Base64; if the conversion throws, the original text is
        /// returned unchanged. A null argument throws in GetBytes, before the try.
        /// </summary>
        private static string EncodeBase64(string code)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(code);
            try
            {
                code = Convert.ToBase64String(bytes);
            }
            catch
            {
            }
            return code;
        }

        /// <summary>
        /// 获取图片和视频
        /// </summary>
        /// <param name="SN">记录号</param>
        /// <param name="imagePath">图片目录</param>
        /// <param name="videoPath">视频目录</param>
        /// <param name="fileType">文件类型</param>
        /// <returns></returns>
        private bool ImageChirography(string SN, string imagePath, string videoPath, string fileType, ref List<UpLoadRalvolinDataModel.ImageArray> images, ref List<UpLoadRalvolinDataModel.VideoArray> videos)
        {
            try
            {
                // An empty SN is rejected before the Substring calls; an SN shorter than eight
                // characters throws there and ends in the catch, which returns false.
                if (string.IsNullOrEmpty(SN))
                {
                    loggerRecord.Trace("SN：" + SN + "进出方向图片文件获取异常：");
                    return false;
                }

                // Media sit in three nested folders named by the first 4, 6 and 8 characters of
                // SN, e.g. SN "ABCDEFGH9" gives imagePath + "ABCD\ABCDEF\ABCDEFGH\".
                string infoPath = imagePath + SN.Substring(0, 4) + "\\" + SN.Substring(0, 6) + "\\" + SN.Substring(0, 8) + "\\";

                if (!Directory.Exists(infoPath))
                {
                    return false;
                }
                // Only top-level .jpg files whose names start with SN are taken.
                var filePaths = FileHelper.GetFiles(infoPath, SN + "*.jpg", SearchOption.TopDirectoryOnly);
                if (filePaths == null || filePaths.Length < 1)
                {
                    return false;
                }
                foreach (string f_file in filePaths)
                {
                    string fileName = Path.GetFileNameWithoutExtension(f_file);

                    // One unreadable file aborts the whole gathering and leaves earlier images in
                    // the list; the caller still stops because of the false return.
                    byte[] imageBytes = StaticClass.FileToByte(f_file);
                    if (imageBytes == null)
                    {
                        return false;
                    }
                    // The first matching test wins in this order; e.g. a name with both "BackOne"
                    // and "Right" gets Preweigh, a name with "Left" but not "Front" falls through
                    // to the later tests, and unmatched names keep "Init".
                    string picFeature = "Init";//关联特征
                    if (fileName.Contains("BackOne"))
                    {
                        picFeature = "Preweigh"; //称量图片
                    }
                    else if (fileName.Contains("Left") && fileName.Contains("Front"))
                    {
                        picFeature = "IDCardFace";//驾驶员面部
                    }
                    else if (fileName.Contains("Right"))
                    {
                        picFeature = "LOFSignal";//有感线圈抓拍
                    }
                    else if (fileName.Contains("ALL"))
                    {
                        picFeature = "FSide";//侧方
                    }
                    // File-server branch: each image is posted with its name and fileType, and the
                    // returned url is sent instead of the data. Empty, non-200 or failed replies
                    // skip only that image, so the list can end shorter or empty.
                    if (UploadType == "FTP")
                    {
                        try
                        {
                            string url = Post(FileServerUrl.TrimEnd('/') + "/upload", imageBytes, new Dictionary<string, object>() { { "originalname", Path.GetFileName(f_file) }, { "type", fileType } });
                            if (string.IsNullOrEmpty(url))
                            {
                                continue;
                            }
                            JObject obj = JObject.Parse(url);
                            if (Convert.ToInt32(obj["code"]) != 200)
                            {
                                loggerRecord_Field.Trace(string.Format("文件上传失败:{0}", obj["url"]));
                                continue;
                            }
                            images.Add(new UpLoadRalvolinDataModel.ImageArray
                            {
                                imageName = fileName + ".jpg",
                                imageFeature = picFeature,
                                imageUrl = obj["url"].ToString()
                            });
                            continue;
                        }
                        catch (Exception ts)
                        {
                            loggerRecord_Field.Trace(string.Format("文件上传异常:{0}", ts));
                            continue;
                        }
                    }
                    // Base64 branch: the stored .jpg is GZip-decompressed and its UTF-8 text is
                    // sent unchanged as imageBase64, so these files must hold compressed Base64
                    // text rather than plain JPEG bytes.
                    byte[] requestBytes = GZipUtils.Decompress(imageBytes);
                    string content = Encoding.UTF8.GetString(requestBytes);
                    images.Add(new UpLoadRalvolinDataModel.ImageArray
                    {
                        imageName = fileName + ".jpg",
                        imageFeature = picFeature,
                        imageBase64 = content,
                    });
                }

                // Videos use the same folder scheme under videoPath; a missing folder or no
                // SN*.mp4 file fails the whole call even when images were found.
                string infoPath2 = videoPath + SN.Substring(0, 4) + "\\" + SN.Substring(0, 6) + "\\" + SN.Substring(0, 8) + "\\";
                if (!Directory.Exists(infoPath2))
                {
                    return false;
                }
                var filePaths2 = FileHelper.GetFiles(infoPath2, SN + "*.mp4", SearchOption.TopDirectoryOnly);
                if (filePaths2 == null || filePaths2.Length < 1)
                {
                    return false;
                }
                foreach (string f_file in filePaths2)
                {
                    // Video names keep their extension, whereas image names are the bare name with
                    // ".jpg" appended.
                    string fileName = Path.GetFileName(f_file);
                    byte[] imageBytes = StaticClass.FileToByte(f_file);
                    if (imageBytes == null)
                    {
                        return false;
                    }
                    // In file-server mode a download URL is built from the name and fileType
                    // without uploading the video, so the bytes read above serve only the null
                    // check.
                    if (UploadType == "FTP")
                    {
                        videos.Add(new UpLoadRalvolinDataModel.VideoArray
                        {
                            videoName = fileName,
                            videoUrl = FileServerUrl.TrimEnd('/') + "/download?name=" + fileName + "&type=" + fileType,
                        });
                    }
                    else
                    {
                        // Unlike images, video bytes are Base64-encoded directly, without
                        // decompression.
                        videos.Add(new UpLoadRalvolinDataModel.VideoArray
                        {
                            videoName = fileName,
                            videoBase64 = Convert.ToBase64String(imageBytes)
                        });
                    }

                }

                // Reached only after both loops have run, so at least one video is present; in
                // file-server mode the image list can still be empty, which the callers check.
                return true;
            }
            catch (Exception ex)
            {
                loggerRecord.Trace("记录单" + SN + "进出方向图片文件获取异常：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 获取时间戳
        /// </summary> 
        /// <returns></returns>
        private static string GetTimestamp()
        {
            // Whole seconds since the Unix epoch in UTC, as decimal text.
            return Convert.ToInt64(new DateTimeOffset(DateTime.UtcNow).ToUnixTimeSeconds()).ToString();
        }

        private void GetHeartbeat()
        {
            try
            {
                // The heartbeat body carries only the scale-point code and the local time; unlike
                // the uploads, it is neither Base64-encoded nor sent with the "c" key.
                Dictionary<string, object> dic1 = new Dictionary<string, object>()
                {
                    { "Code", IndexCode },
                    { "Time", DateTime.Now.ToString("yyyyMMddHHmmss") }
                };

                Dictionary<string, object> Info = new Dictionary<string, object>()
                {

                    { "d", Json.ToJson(dic1, "yyyyMMddHHmmss") }
                };

                Dictionary<string, string> headers = new Dictionary<string, string>();

                string msg = PostHeaders(HeartbeaUrl, headers, Info, false, false, 2);

                if (islog)
                {
                    loggerRecord.Trace("发送心跳数据返回" + msg + "；url" + HeartbeaUrl);
                }
                if (!Extensions.IsEmpty(msg))
                {
                    // A reply without "c" throws here, and the catch logs it as a sending error.
                    if (Json.ToJObject(msg)["c"].ToString() == "01")
                    {
                        loggerRecord_Field.Trace("发送心跳数据云台区成功。");
                    }
                    else
                    {
                        loggerRecord_Field.Trace("发送心跳数据云台区返回：" + msg);
                    }


                }
                else
                {
                    loggerRecord_Field.Trace("发送心跳数据云台区失败。");
                }
            }
            catch (Exception EE)
            {
                loggerRecord_Field.Trace("发送数据给云台区发送心跳包信息出错" + EE.Message);
            }
        }

    }
}
