/*
 * Uploads weighbridge records to a remote platform in two stages, an entry upload and an exit
 * upload, and also sends a heartbeat. Each upload reads fields from a DataRow, fills in defaults
 * and collects images and videos through GetImageVideo. It then sets the row's flag column to 5,
 * posts Base64-encoded JSON as form data, and sets the flag to a success value when the response
 * is accepted, or back to 5 otherwise. Static counters, each guarded by its own lock, count
 * consecutive media failures across all records and instances.
 */
using Aliyun.OSS;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web;
using System.Windows.Forms;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.DB;
using Weighing.Entity;

namespace Weighing.Pribera
{
    [Aop]
    public class UpLoadZhytzcData : UpLoadRalvolinData
    {
        /// <summary>
        /// Endpoint that UpLoadData posts entry records to.
        /// </summary>
        protected string _inVehicleUrl;
        /// <summary>
        /// Endpoint that UpLoadOutVehicleData posts exit records to.
        /// </summary>
        protected string _outVehicleUrl;
        /// <summary>
        /// Endpoint that SendHeartbeat posts to.
        /// </summary>
        protected string _monitorHeartbeatUrl;

        /// <summary>
        /// Receives the request and response traces, plus the entry-stage failures and exceptions.
        /// </summary>
        protected Logger logTrace;
        /// <summary>
        /// Receives exit-stage failures and heartbeat failures.
        /// </summary>
        protected Logger logError;

        public UpLoadZhytzcData()
        {
        }

        /// <summary>
        /// Returns true only when the platform accepts the entry record and the flag update to 2
        /// affects at least one row. Every other path returns false, and most of them set the flag
        /// to 5.
        /// </summary>
        protected override bool UpLoadData(DataRow dr)
        {
            // 流水号
            string recordId = ConvertHelper.GetString(dr["流水号"]);
            // Doubles single quotes so the id can sit inside the quoted SQL literals below. A null
            // id stays null here.
            string sqlRecordId = recordId?.Replace("'", "''");

            DateTime checkTime = ConvertHelper.GetDateTime(dr["过衡时间"]);
            string goodsType = ConvertHelper.GetString(dr["类型"]);
            // An empty type falls back to the code "13"; an empty plate falls back to "/", and an
            // empty plate colour to "其他".
            goodsType = string.IsNullOrEmpty(goodsType) ? "13" : goodsType;
            string plateNo = ConvertHelper.GetString(dr["车牌号"]);
            plateNo = !string.IsNullOrEmpty(plateNo) ? plateNo : "/";
            string plateColor = ConvertHelper.GetString(dr["车牌颜色"]);
            plateColor = !string.IsNullOrEmpty(plateColor) ? plateColor : "其他";
            // 轴数
            int axleNum = ConvertHelper.GetInt(ConvertHelper.GetString(dr["轴数"]).Replace("轴", string.Empty));
            // 实际重量
            double vehicleWeight = ConvertHelper.GetDouble(dr["整车高度"]);
            // 限重
            double limitWeight = ConvertHelper.GetDouble(dr["限重"]);
            // 超限
            double overWeight = ConvertHelper.GetDouble(dr["解超限量"]);
            // outWeight and ratedWeight are never scaled below. isOverWeight and loadRate
            // therefore use the raw column values: an outWeight of 35.5 gives loadRate "35.50".
            double outWeight = ConvertHelper.GetDouble(dr["出厂重量"]);
            // 额定载重
            double ratedWeight = ConvertHelper.GetDouble(dr["额定载重"]);
            // 轮胎数
            int wheelNum = dr["轮胎数"] == DBNull.Value ? 12 : ConvertHelper.GetInt(dr["轮胎数"]);
            // 超限标志
            int isOverWeight = outWeight > ratedWeight ? 1 : 0;
            // 装载率
            string loadRate = outWeight.ToString("0.00");
            // In static weighing mode only these three values are multiplied by 1000, so 49.2
            // becomes 49200.
            if (ConvertHelper.GetString(dr["称重模式"]).Trim().ToLower() == "静态")
            {
                vehicleWeight *= 1000;
                limitWeight *= 1000;
                overWeight *= 1000;
            }

            try
            {
                // 图片数组
                List<UpLoadRalvolinDataModel.ImageArray> imageArray = new List<UpLoadRalvolinDataModel.ImageArray>();
                // 视频数组
                List<UpLoadRalvolinDataModel.VideoArray> videoArray = new List<UpLoadRalvolinDataModel.VideoArray>();
                // The lists are passed by ref, so the call may replace them. That is why they are
                // checked for null again afterwards.
                bool flag = GetImageVideo(recordId, _picturePath, _videoPath, "ZW", ref imageArray, ref videoArray, null);

                if (_isWritePriberaLog)
                {
                    if (imageArray != null && videoArray != null)
                    {
                        logTrace.Trace($"上传进场视频和照片数组，主键{recordId},图片数量{imageArray.Count},视频数量{videoArray.Count}");
                    }
                    else
                    {
                        logTrace.Trace($"上传进场-{recordId}-视频和照片数组为NULL或数量不足");
                    }
                }

                // A record with no images or no videos is not posted. The shared counter rises,
                // and from the fourth consecutive miss onward the flag is set to 1. The counter is
                // static, so misses on different records add up.
                if (!flag || imageArray == null || imageArray.Count < 1 || videoArray == null || videoArray.Count < 1)
                {
                    lock (lockobjIn)
                    {
                        readyCarCount++;
                        if (readyCarCount > 3)
                        {
                            string sql = $"UPDATE [WeightInformation] SET [EnterpriseDataZhytzcEnterFlag] = '{1:D}' WHERE [流水号]='{sqlRecordId}' ";
                            weight_informationBLL.Instance.Execute(sql);
                        }
                    }

                    return false;
                }
                // Any record with media resets the consecutive-miss count to zero.
                lock (lockobjIn)
                {
                    readyCarCount = 0;
                }

                // The flag is set to 5 before posting. If the post fails, the fallback at the end
                // writes the same value again.
                string sql1 = $"UPDATE [WeightInformation] SET [EnterpriseDataZhytzcEnterFlag] = '{5:D}' WHERE [流水号]='{sqlRecordId}' ";
                weight_informationBLL.Instance.Execute(sql1);

                var timestamp = GetTimestamp();
                // 批量入场数据
                UpLoadRalvolinDataModel.VehicleData dataArray = new UpLoadRalvolinDataModel.VehicleData
                {
                    dataId = _prefix + recordId,
                    checkId = _checkId,
                    indexCode = _indexCode,
                    checkTime = checkTime,
                    goodsType = goodsType,
                    plateNo = plateNo,
                    plateColor = EnumHelper.GetEnumModelValue<UpLoadRalvolinDataModel.PlateColor>(plateColor),
                    plateType = 99,
                    vehicleColor = "OTHER",
                    vehicleType = "trunk",
                    vehicleBrand = "其他",
                    laneNo = _laneNum.PadLeft(2, '0'),
                    isDangerous = 0,
                    axleNum = axleNum,
                    axleModel = "RRRR",
                    tyreNums = wheelNum,
                    limitWeight = limitWeight,
                    vehicleWeight = vehicleWeight,
                    isOverWeight = isOverWeight,
                    overWeight = overWeight,
                    loadRate = loadRate,
                    vehicleSpeed = 0,
                    imageArray = imageArray,
                    videoArray = videoArray,
                };

                // Applies to the DateTime fields only, so checkTime is serialized as, for example,
                // "2023-05-01 08:30:00".
                IsoDateTimeConverter timeFormat = new IsoDateTimeConverter() { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
                string dataStr = string.Empty;
                string datastr_trace = string.Empty;
                dataStr = JsonConvert.SerializeObject(dataArray, timeFormat);
                // Data is built in three steps: the JSON is encoded to Base64 and then
                // URL-encoded. AuthorizeId is URL-encoded too, because both are sent as a
                // form-urlencoded body.
                Dictionary<string, string> resquestParam = new Dictionary<string, string>
                {
                    { "AuthorizeId", HttpUtility.UrlEncode(_authorizeId,Encoding.UTF8)},
                    { "Data", HttpUtility.UrlEncode(EncodeBase64(dataStr),Encoding.UTF8) },
                };

                // The counts are taken before the lists may be nulled, so the trace still reports
                // how many files were attached.
                int imageCount = dataArray.imageArray.Count;
                int videoCount = dataArray.videoArray.Count;
                // 模式1将上传进出场照片和视频改为url形式
                if (_fileUploadMode != "1")
                {
                    // Nulling the lists affects only the traced JSON. dataStr was serialized
                    // earlier, so the posted body still carries both arrays.
                    dataArray.imageArray = null;
                    dataArray.videoArray = null;
                }
                datastr_trace = JsonConvert.SerializeObject(dataArray, timeFormat);

                if (_isWritePriberaLog)
                {
                    logTrace.Trace(string.Format("上传入场-{0}-\r\nurl:{1}\r\ndata:{2}\r\nimageCount:{3},videoCount:{4}", recordId, _inVehicleUrl, datastr_trace, imageCount, videoCount));
                }

                // Uses the configured entry timeout.
                string result = Post(_inVehicleUrl, resquestParam, false, _zcReqTimeout, "application/x-www-form-urlencoded");
                if (_isWritePriberaLog)
                {
                    logTrace.Trace($"上传入场-{recordId}-\r\nUrl:{_inVehicleUrl}\r\n返回结果:{result}");
                }
                // An empty response skips the checks and falls through to flag 5 and false.
                if (!string.IsNullOrEmpty(result))
                {
                    UpLoadRalvolinDataModel.ReturnMsg msg = JsonConvert.DeserializeObject<UpLoadRalvolinDataModel.ReturnMsg>(result);
                    // The response is accepted in two cases. The first is code 200 without "密钥" in
                    // the message. The second is code 500 with a message containing "数据已存在", which
                    // also covers the "数据已存在或重复" text. A record the platform already holds is
                    // therefore marked as done, just like a fresh success.
                    if ((msg.rscode == 200 && !msg.rsmsg.Contains("密钥")) || (msg.rscode == 500 && (msg.rsmsg.Contains("数据已存在或重复") || msg.rsmsg.Contains("数据已存在"))))
                    {
                        string sql2 = $"UPDATE [WeightInformation] SET [EnterpriseDataZhytzcEnterFlag] = '{2:D}' WHERE [流水号]='{sqlRecordId}' ";
                        // Success also requires the database update to touch a row. If it does
                        // not, the method logs the error and falls through to flag 5.
                        if (weight_informationBLL.Instance.Execute(sql2) > 0)
                        {
                            logTrace.Trace($"上传进场监管平台实时称重数据成功：{recordId}-{msg.rscode}");
                            return true;
                        }

                        logTrace.Trace($"上传进场监管平台实时称重数据：{recordId}，成功标记出错");
                    }
                    else
                    {
                        logTrace.Trace($"添加车辆信息接口上传失败。错误码：{msg.errorCode}  msg:{msg.rsmsg}");
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the database, the post and deserialization, then continues
                // to the fallback flag update.
                logTrace.Trace($"上传进场监管平台实时称重数据：{recordId},出错：{ex.Message}");
            }

            // Runs in its own try block, so a failure while setting the flag is logged rather than
            // thrown to the caller.
            try
            {
                string sql = $"UPDATE [WeightInformation] SET [EnterpriseDataZhytzcEnterFlag] = '{5:D}' WHERE [流水号]='{sqlRecordId}' ";
                weight_informationBLL.Instance.Execute(sql);
            }
            catch (Exception ex)
            {
                logTrace.Trace($"上传进场监管平台实时称重出场数据失败标记出错：{ex.Message}");
            }
            return false;
        }

        /// <summary>
        /// 上传出场数据
        /// </summary>
        /// <param name="dr"></param>
        protected override bool UpLoadOutVehicleData(DataRow dr)
        {
            // 获取流水号
            string recordId = ConvertHelper.GetString(dr["入场流水号"]);
            // Rows without an entry serial are skipped: the method returns false with no database
            // change. The entry serial drives the media lookup, dataId and every flag update; the
            // row's own serial is used only for checkDataId.
            if (string.IsNullOrEmpty(recordId))
            {
                return false;
            }
            string sqlRecordId = recordId.Replace("'", "''");
            string plateCategory = ConvertHelper.GetString(dr["车辆类型"]);

            string recordId2 = ConvertHelper.GetString(dr["流水号"]);
            DateTime checkTime = ConvertHelper.GetDateTime(dr["过衡时间"]);
            DateTime inTime = ConvertHelper.GetDateTime(dr["入场时间"]);

            DateTime outTime = ConvertHelper.GetDateTime(dr["出场时间"]);
            // Whole minutes from entry to exit, rounded down. For 08:00:00 to 08:45:30 this gives
            // 45. Anything above 30 sets isTimeOut to 1.
            int outCost = ConvertHelper.GetInt(Math.Floor(outTime.Subtract(inTime).TotalMinutes));
            int isTimeOut = outCost > 30 ? 1 : 0;
            string goodsType = ConvertHelper.GetString(dr["类型"]);
            goodsType = string.IsNullOrEmpty(goodsType) ? "13" : goodsType;
            string plateNo = ConvertHelper.GetString(dr["车牌号"]);
            plateNo = !string.IsNullOrEmpty(plateNo) ? plateNo : "/";
            string plateColor = ConvertHelper.GetString(dr["车牌颜色"]);
            plateColor = !string.IsNullOrEmpty(plateColor) ? plateColor : "其他";
            // 轴数
            int axleNum = ConvertHelper.GetInt(ConvertHelper.GetString(dr["轴数"]).Replace("轴", string.Empty));
            // 实际重量
            double vehicleWeight = ConvertHelper.GetDouble(dr["整车高度"]);
            // 限重
            double limitWeight = ConvertHelper.GetDouble(dr["限重"]);
            // 超限
            double overWeight = ConvertHelper.GetDouble(dr["解超限量"]);
            // As in the entry upload, outWeight sets isOverWeight and loadRate without the
            // static-mode scaling.
            double outWeight = ConvertHelper.GetDouble(dr["出厂重量"]);
            // 额定载重
            double ratedWeight = ConvertHelper.GetDouble(dr["额定载重"]);
            // 轮胎数
            int wheelNum = dr["轮胎数"] == DBNull.Value ? 12 : ConvertHelper.GetInt(dr["轮胎数"]);
            // 超限标志
            int isOverWeight = outWeight > ratedWeight ? 1 : 0;
            // 装载率
            string loadRate = outWeight.ToString("0.00");

            // Same static-mode scaling as in UpLoadData: only vehicleWeight, limitWeight and
            // overWeight are multiplied.
            if (ConvertHelper.GetString(dr["称重模式"]).Trim().ToLower() == "静态")
            {
                vehicleWeight *= 1000;
                limitWeight *= 1000;
                overWeight *= 1000;
            }
            try
            {
                // 图片数组
                List<UpLoadRalvolinDataModel.ImageArray> imageArray = new List<UpLoadRalvolinDataModel.ImageArray>();
                // 视频数组
                List<UpLoadRalvolinDataModel.VideoArray> videoArray = new List<UpLoadRalvolinDataModel.VideoArray>();
                // 获取视频和照片数组
                if (!(GetImageVideo(recordId, _efPictruePath, _efVideoPath, "cz", ref imageArray, ref videoArray, null) && imageArray != null && imageArray.Count >= 1 && videoArray != null && videoArray.Count >= 1))
                {
                    // Uses its own lock and counter, separate from the entry stage. From the
                    // fourth consecutive miss the exit flag is set to 3.
                    lock (lockobjOut)
                    {
                        readyOutCarCount++;
                        if (readyOutCarCount > 3)
                        {
                            string sql = $"UPDATE [WeightInformation] SET [EnterpriseDataZhytzcOutFlag] = '{3:D}' WHERE [流水号]='{sqlRecordId}' ";
                            weight_informationBLL.Instance.Execute(sql);
                        }
                    }
                    return false;
                }
                lock (lockobjOut)
                {
                    readyOutCarCount = 0;
                }

                // The exit flag is set to 5 before posting, as in the entry stage.
                string sql1 = $"UPDATE [WeightInformation] SET [EnterpriseDataZhytzcOutFlag] = '{5:D}' WHERE [流水号]='{sqlRecordId}' ";
                weight_informationBLL.Instance.Execute(sql1);

                // 获取时间戳
                var timestamp = GetTimestamp();
                // Adds the exit fields to the weighing fields. outTime is formatted here by hand,
                // while checkTime goes through the converter. outPlateNo and plateNo hold the same
                // value.
                UpLoadRalvolinDataModel.OutVehicleData dataArray = new UpLoadRalvolinDataModel.OutVehicleData
                {

                    dataId = _prefix + recordId,
                    checkId = _checkId,
                    indexCode = _indexCode,
                    outPlateNo = plateNo,
                    isOverTime = isTimeOut,
                    costTime = outCost,
                    outTime = outTime.ToString("yyyy-MM-dd HH:mm:ss"),
                    checkDataId = _prefix + recordId2,
                    checkTime = checkTime,
                    goodsType = goodsType,
                    plateNo = plateNo,
                    plateColor = EnumHelper.GetEnumModelValue<UpLoadRalvolinDataModel.PlateColor>(plateColor),
                    plateType = 99,
                    vehicleColor = "OTHER",
                    vehicleType = "trunk",
                    vehicleBrand = "其他",
                    laneNo = _laneNum.PadLeft(2, '0'),
                    isDangerous = 0,
                    axleNum = axleNum,
                    axleModel = "RRRR",
                    tyreNums = wheelNum,
                    limitWeight = limitWeight,
                    vehicleWeight = vehicleWeight,
                    isOverWeight = isOverWeight,
                    overWeight = overWeight,
                    loadRate = loadRate,
                    vehicleSpeed = 0,
                    imageArray = imageArray,
                    videoArray = videoArray,
                };
                IsoDateTimeConverter timeFormat = new IsoDateTimeConverter() { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
                // JSON数据
                string dataStr = string.Empty;
                dataStr = JsonConvert.SerializeObject(dataArray, timeFormat);
                Dictionary<string, string> resquestParam = new Dictionary<string, string>
                {
                    { "AuthorizeId", HttpUtility.UrlEncode(_authorizeId,Encoding.UTF8)},
                    { "Data", HttpUtility.UrlEncode(EncodeBase64(dataStr), Encoding.UTF8) },
                };

                // The counts are captured before the lists may be nulled for the trace. The posted
                // dataStr still contains the arrays.
                int imageCount = dataArray.imageArray.Count;
                int videoCount = dataArray.videoArray.Count;
                // 模式1将上传进出场照片和视频改为url形式
                if (_fileUploadMode != "1")
                {
                    dataArray.imageArray = null;
                    dataArray.videoArray = null;
                }
                string datastr_trace = string.Empty;
                datastr_trace = JsonConvert.SerializeObject(dataArray, timeFormat);
                if (_isWritePriberaLog)
                {
                    logTrace.Trace(String.Format("上传出场-{0}-\r\nUrl:{1}\r\nData:{2}\r\nimageCount:{3},videoCount:{4}",
                                    recordId, _outVehicleUrl, datastr_trace, imageCount, videoCount));
                }

                // Posts to the exit endpoint with the same timeout and content type as the entry
                // upload.
                string result = Post(_outVehicleUrl, resquestParam, false, _zcReqTimeout, "application/x-www-form-urlencoded");
                if (_isWritePriberaLog)
                {
                    logTrace.Trace($"上传出场{recordId}\r\n返回结果:{result}");
                }
                if (!string.IsNullOrEmpty(result))
                {
                    UpLoadRalvolinDataModel.ReturnMsg msg = JsonConvert.DeserializeObject<UpLoadRalvolinDataModel.ReturnMsg>(result);
                    // Same acceptance rule as the entry upload.
                    if ((msg.rscode == 200 && !msg.rsmsg.Contains("密钥")) || (msg.rscode == 500 && (msg.rsmsg.Contains("数据已存在或重复") || msg.rsmsg.Contains("数据已存在"))))
                    {
                        logTrace.Trace($"{recordId} 上传出场npoc数据成功");

                        // On success the exit flag becomes 4. True is returned only if the update
                        // affected a row.
                        string sql2 = $"UPDATE [WeightInformation] SET [EnterpriseDataZhytzcOutFlag] = '{4:D}' WHERE [流水号]='{sqlRecordId}' ";
                        if (weight_informationBLL.Instance.Execute(sql2) > 0)
                        {
                            return true;
                        }
                        // If the update touches no row, this is logged to the error log and the
                        // method falls through to flag 5.
                        logError.Trace($"上传出场监管平台实时称重数据原数据，数据库出场标记出错：{recordId}");
                    }
                    else
                    {
                        logError.Trace($"添加车辆信息接口上传出场失败{recordId}。错误码：{msg.errorCode} \r\nmsg:{msg.rsmsg}");
                    }
                }
            }
            catch (Exception ex)
            {
                logTrace.Trace($"上传出场监管平台实时称重数据数据失败：{recordId},{ex.Message}");
            }

            try
            {
                // Fallback for every failed path past the media check, wrapped so that its own
                // error is only logged.
                string sql = $"UPDATE [WeightInformation] SET [EnterpriseDataZhytzcOutFlag] = '{5:D}' WHERE [流水号]='{sqlRecordId}' ";
                weight_informationBLL.Instance.Execute(sql);
            }
            catch (Exception ex)
            {
                logTrace.Trace($"出场数据出错：{ex.Message}");
            }

            return false;
        }

        /// <summary>
        /// 上传心跳接口
        /// </summary>
        protected override void SendHeartbeat()
        {
            try
            {
                // The body carries only the device code and the current local time.
                Dictionary<string, object> dicData = new Dictionary<string, object>
                {
                    { "indexCode", _indexCode },
                    { "updateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") },
                };

                string dataStr = JsonConvert.SerializeObject(dicData);
                // Unlike the uploads, these values are not URL-encoded here, and a different Post
                // overload sends them.
                Dictionary<string, object> resquestParam = new Dictionary<string, object>
                {
                    { "AuthorizeId", _authorizeId},
                    { "Data", EncodeBase64(dataStr) },
                };

                string result = Post(_monitorHeartbeatUrl, string.Empty, resquestParam, false, false);

                if (_isWritePriberaLog)
                {
                    logTrace.Trace($"上传心跳结果：{result}   url={_monitorHeartbeatUrl}");
                }

                // An empty reply is logged and ends the call without parsing.
                if (string.IsNullOrEmpty(result))
                {
                    logError.Trace("接口实例化异常。");
                    return;
                }

                // Uses a different ReturnMsg type from the uploads: success here is code 0, not
                // rscode 200.
                ReturnMsg reMsg = JsonConvert.DeserializeObject<ReturnMsg>(result);
                if (reMsg.code != 0)
                {
                    logError.Trace($" 检测设备心跳接口返回失败：错误码-{reMsg.code}，错误信息-{reMsg.msg}。");
                }
            }
            catch (Exception ex)
            {
                // Every exception is logged and swallowed, so a failed heartbeat never reaches the
                // caller.
                logError.Trace($"心跳异常：{ex.Message}");
            }
        }

        /// <summary>
        /// The lock objects are static, so they serialize access to the counters across every
        /// instance. The entry and exit stages lock separately.
        /// </summary>
        private static object lockobjIn = new object();
        private static object lockobjOut = new object();
        /// <summary>
        /// Consecutive entry uploads that lacked media. Reset when a record has media.
        /// </summary>
        private static int readyCarCount = 0;
        /// <summary>
        /// Consecutive exit uploads that lacked media. Reset when a record has media.
        /// </summary>
        private static int readyOutCarCount = 0;
    }
}
