/*
 * Uploads weighing records and vehicle exit records, each read from a DataRow, to a remote
 * platform over HTTP POST, and writes the outcome back to t_weight_record. It builds on
 * UpLoadRalvolinData, which supplies GetImageVideo, Post, GetTimestamp, the URLs, the paths and
 * the settings. For each row it reads and converts the fields, then collects images and videos. If
 * any media is missing, it counts the failure and returns false. Otherwise it serializes a model
 * to JSON, Base64-encodes it into a "data" header next to the authorization header, posts it,
 * checks the returned ReturnMsg and updates the send time and Remark columns. Static counters
 * guarded by lock2 and lock3 are shared by all instances, and the lookup methods turn raw vehicle
 * text into platform values.
 */
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using Weighing.BLL;
using Newtonsoft.Json.Converters;
using System.Web;
using System.Text;
using System.Security.Cryptography;

namespace Weighing.Pribera
{
    /// <summary>
    /// Overrides the two upload hooks of UpLoadRalvolinData. Failure counting lives in static
    /// fields, so every instance and thread shares one set of counts.
    /// </summary>
    [Aop]
    public class UpLoadGdczData : UpLoadRalvolinData
    {
        public UpLoadGdczData()
        {

        }

        /// <summary>
        /// Guards failCount in UpLoadData so concurrent weighing uploads do not lose increments or
        /// resets.
        /// </summary>
        private static object lock2;
        /// <summary>
        /// Guards failCounts2 and failCount2 in UpLoadOutVehicleData.
        /// </summary>
        private static object lock3;
        /// <summary>
        /// Counts weighing uploads that failed for missing media since the last one that found
        /// media; it goes back to 0 on any success.
        /// </summary>
        private static int failCount;
        /// <summary>
        /// Holds the count for the ScaleId currently being handled in UpLoadOutVehicleData; it is
        /// read and written only under lock3.
        /// </summary>
        private static int failCount2;
        /// <summary>
        /// Per-ScaleId count of exit uploads that failed for missing media; an entry is removed
        /// when media is found or when the retry limit is passed.
        /// </summary>
        private static Dictionary<string, int> failCounts2 = new Dictionary<string, int>();
        /// <summary>
        /// UniqueId values searched in UpLoadData; the position of a match, not its value, decides
        /// the check batch.
        /// </summary>
        private string[] secondCheck;

        /// <summary>
        /// Creates the lock objects and zeroes the counters once, before any instance uses them.
        /// </summary>
        static UpLoadGdczData()
        {
            lock2 = new object();
            lock3 = new object();

            failCount = 0;
            failCount2 = 0;
        }

        /// <summary>
        /// 称重信息上传
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        protected override bool UpLoadData(DataRow dr)
        {
            // ScaleId is used in three places: as the RecordId key of every SQL update, as the
            // suffix of dataId, and as the key for finding media.
            string sScaleId = ConvertHelper.GetString(dr["ScaleId"]); // 电子检测数据填称量记录 ScaleId
            #region 二次称重
            DateTime checkTime = ConvertHelper.GetDateTime(dr["CheckTime"]);
            string uniqueId = ConvertHelper.GetString(dr["UniqueId"]);
            int checkBatch = 1;
            // The loop never breaks, so when a UniqueId appears more than once the last match
            // wins; without a match checkBatch stays 1.
            for (int i = 0; i < secondCheck.Length; i++)
            {
                if (secondCheck[i] == uniqueId)
                {
                    logger.Trace("检测到二次称重 " + uniqueId);
                    // An even index gives batch 1 and an odd index gives batch 2; for example, a
                    // match at index 3 gives 3 % 2 + 1 = 2.
                    checkBatch = i % 2 + 1;
                }
            }
            string firstCheckId = string.Empty;
            #endregion
            #region 称量信息
            string plateNo = ConvertHelper.GetString(dr["PlateNo"]);
            // Empty plate or colour values are replaced by placeholder text, so the payload and
            // the media lookup never get an empty plate.
            plateNo = !string.IsNullOrEmpty(plateNo) ? plateNo : "无牌";
            string plateColor = ConvertHelper.GetString(dr["PlateColor"]);
            plateColor = !string.IsNullOrEmpty(plateColor) ? plateColor : "未知";
            // AxleCount is stored with a unit suffix, for example "6轴"; removing it leaves "6",
            // which converts to 6.
            int axleNum = ConvertHelper.GetInt(ConvertHelper.GetString(dr["AxleCount"]).Replace("轴", string.Empty));
            double checkWeight = ConvertHelper.GetDouble(dr["GrossWeight"]);
            double limitWeight = ConvertHelper.GetDouble(dr["Limited"]);
            double overWeight = ConvertHelper.GetDouble(dr["OverWeight"]);
            // The Weight column is compared with Limited; isOverWeight is 1 only when it is
            // strictly greater. loadRate formats the same value with two decimals, so 49.5 becomes
            // "49.50".
            double dOverWeight = ConvertHelper.GetDouble(dr["Weight"]); ;
            double dLimit = ConvertHelper.GetDouble(dr["Limited"]);
            int bOver = dOverWeight > dLimit ? 1 : 0;
            string loadRate = dOverWeight.ToString("###0.00");
            // The three dimensions drop their "mm" suffix before conversion, and each is
            // multiplied by 100 when the payload is built.
            double vehicleLong = ConvertHelper.GetDouble(ConvertHelper.GetString(dr["CarLength"]).Replace("mm", string.Empty));
            double vehicleWidth = ConvertHelper.GetDouble(ConvertHelper.GetString(dr["TrainWidth"]).Replace("mm", string.Empty));
            double vehicleHeight = ConvertHelper.GetDouble(ConvertHelper.GetString(dr["TrainHigh"]).Replace("mm", string.Empty));
            string vehicleColor = ConvertHelper.GetString(dr["BodyColor"]);
            string vehicleType = ConvertHelper.GetString(dr["BodyTypeID"]);
            int tyreNums = ConvertHelper.GetInt(dr["TyreNums"]);
            // A trimmed, case-insensitive "t" scales gross, limit and over weight by 1000, so 49
            // becomes 49000. dOverWeight and dLimit were read earlier and stay unscaled, so bOver
            // and loadRate use the stored unit.
            if (ConvertHelper.GetString(dr["IsUnitKG"]).Trim().ToLower() == "t")
            {
                checkWeight = checkWeight * 1000;
                limitWeight = limitWeight * 1000;
                overWeight = overWeight * 1000;
            }
            #endregion
            try
            {
                List<UpLoadRalvolinDataModel.ImageArray> picArrays = new List<UpLoadRalvolinDataModel.ImageArray>();
                List<UpLoadRalvolinDataModel.VideoArray> videoArrays = new List<UpLoadRalvolinDataModel.VideoArray>();
                // GetImageVideo fills both lists through ref and returns a success flag; weighing
                // media comes from _picturePath and _videoPath, matched with ScaleId and the
                // plate.
                var imgSucc = GetImageVideo(sScaleId, _picturePath, _videoPath, "未知", ref picArrays, ref videoArrays, plateNo);
                if (_isWritePriberaLog)
                {
                    if (picArrays != null && videoArrays != null)
                    {
                        logger.Trace(string.Format("检查通道[ {0} ]有新数据!图片集数量量：{1} ,视频集数量量：{2}", sScaleId, picArrays.Count, videoArrays.Count));
                    }
                    else
                    {
                        logger.Trace($"检测到通道[ {sScaleId} ]的图片视频不符合上报规则，跳过本次上报!");
                    }
                }
                // An upload goes ahead only if the flag is true and both lists are non-null and
                // non-empty. Otherwise it returns false at once, and the timeout Remark is written
                // only when checkTime is older than ZcReqTimeout minutes. For example, with a
                // 10-minute setting, a 09:00 check seen at 09:11 is earlier than 09:01, so the
                // Remark is written.
                if (!imgSucc || picArrays == null || picArrays.Count < 1 || videoArrays == null || videoArrays.Count < 1)
                {
                    lock (lock2)
                    {
                        failCount++;
                        double timeout = -1 * Options.ZcReqTimeout;
                        if (checkTime < DateTime.Now.AddMinutes(timeout))
                        {
                            string failStr = $"update t_weight_record set Remark='{DateTime.Now:yyyy-MM-dd HH:mm:ss}图片或视频达到2次检测超时！' WHERE "
                                 + $"RecordId='{sScaleId}'";
                            weight_informationBLL.Instance.Execute(failStr);
                        }
                    }
                    return false;
                }
                // Finding media resets the shared failure count.
                lock (lock2)
                {
                    failCount = 0;
                }
                // Marks the record as about to be sent; the outcome branches below overwrite this
                // Remark.
                string sql = $"update t_weight_record set Remark='{DateTime.Now:yyyy-MM-dd HH:mm:ss}获取图片视频成功，准备封装数据上报！' WHERE RecordId='{sScaleId}'";
                weight_informationBLL.Instance.Execute(sql);
                //提交数据
                string timestamp = GetTimestamp();
                // Batch 1 sends an empty firstCheckId. Batch 2 looks up the earlier record by
                // plate and check time and prefixes it with _prefix.
                if (checkBatch == 1)
                {
                    firstCheckId = string.Empty;
                }
                else
                {
                    string recordId = weight_informationBLL.Instance.GetSerialNumber(plateNo, checkTime);
                    if (recordId.IsEmpty())
                    {
                        // Returning here leaves the try block directly, so the row keeps the
                        // progress Remark rather than the retry Remark.
                        return false;
                    }
                    firstCheckId = _prefix + recordId;
                }

                logger.Trace("开始封装数据上报国综");
                // Builds the payload. plateType is fixed at 99, isDangerous and dataIsCredible are
                // fixed at 0, and tyreNums falls back to two per axle when the row has 0 (6 axles
                // give 12).
                UpLoadGdczDataModel.VehicleData carData = new UpLoadGdczDataModel.VehicleData()
                {
                    dataId = _prefix + sScaleId,
                    checkId = _checkId,
                    checkBatch = checkBatch,
                    firstCheckId = firstCheckId,
                    checkTime = checkTime,
                    plateNo = plateNo,
                    plateColor = EnumHelper.GetEnumModelValue<UpLoadRalvolinDataModel.PlateColor>(plateColor),
                    plateType = 99,
                    vehicleColor = GetVehicleColor(vehicleColor),
                    vehicleType = GetVehicleType(vehicleType),
                    isDangerous = 0,
                    axleNum = axleNum,
                    tyreNums = tyreNums == 0 ? axleNum * 2 : tyreNums,
                    limitWeight = limitWeight,
                    vehicleWeight = checkWeight,
                    isOverWeight = bOver,
                    overWeight = overWeight,
                    loadRate = loadRate,
                    vehicleLong = vehicleLong * 100,
                    vehicleWidth = vehicleWidth * 100,
                    vehicleHeight = vehicleHeight * 100,
                    vehicleSpeed = 0,
                    imageArray = picArrays,
                    videoArray = videoArrays,
                    dataIsCredible = 0
                };
                // Every DateTime field, such as checkTime, is written in this one text format in
                // both JSON strings.
                var timeFormat = new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
                string json = string.Empty;
                string jsonAll = string.Empty;
                // This JSON still holds the image and video arrays, and it is what gets
                // Base64-encoded into the "data" header, whatever _fileUploadMode says.
                json = JsonConvert.SerializeObject(carData, timeFormat);
                var headers = new Dictionary<string, string>
                {
                    { metoAuthorizeIdNane, _authorizeId },
                    { "data", EncodeBase64(json) }
                };
                // When CzAuthorizeIdEnCode is set, the plain authorization value is replaced by
                // its UTF-8 URL-encoded form under the same header name.
                if (Options.CzAuthorizeIdEnCode)
                {
                    headers[metoAuthorizeIdNane] = HttpUtility.UrlEncode(_authorizeId, Encoding.UTF8);
                }

                if (_isSave2Gdzc)
                    headers["gdzc"] = "gdzc-fix";
                // The media counts are taken before the arrays may be cleared, so the log still
                // shows how many files were collected.
                int j = carData.imageArray.Count, k = carData.videoArray.Count;
                // Clearing the arrays affects only jsonAll, which is written only to the trace
                // log; the posted header was built earlier from the full JSON.
                if (_fileUploadMode != "URI")
                {
                    carData.imageArray = null;
                    carData.videoArray = null;
                }
                jsonAll = JsonConvert.SerializeObject(carData, timeFormat);

                // Writes the target URL and the Base64 payload to the per-record log, with the
                // header values masked as "***".
                if (Options.IsWritePriberaBase64Log)
                {
                    LogHelper.Write(sScaleId, $"国省综-实际提交地址：{url}{Environment.NewLine}Head===>***{Environment.NewLine}base64===>{headers["data"]}", true);
                }
                if (_isWritePriberaLog)
                {
                    logger.Trace($"\r\n开始上传 {sScaleId}:{Environment.NewLine}post提交地址为：{url}\r\n请求内容\r\n{jsonAll}\r\n图片/视频 个数为：{j}/{k}");
                }
                // Posts to url with the configured timeout. A null or empty response skips the
                // result check and ends at the retry Remark.
                var rest = Post(url, headers, false, _zcReqTimeout, "PRIBERA");
                if (_isWritePriberaLog)
                {
                    logger.Trace("上传返回" + sScaleId + " :" + Environment.NewLine + url + Environment.NewLine + rest);
                }
                if (!string.IsNullOrEmpty(rest))
                {
                    // The upload counts as accepted in two cases. One is rscode 200 with errorCode
                    // 0 and a message that does not say the record already exists in the database.
                    // The other is rscode 500 with a message that says the data was already
                    // uploaded.
                    var concent = JsonConvert.DeserializeObject<UpLoadGdczDataModel.ReturnMsg>(rest);
                    if ((concent.rscode == 200 && concent.errorCode == 0 && !concent.rsmsg.Contains("已上报在数据库中存在")) || (concent.rscode == 500 && concent.rsmsg.Contains("数据已经上传过")))
                    {
                        // PlatformSendTime gets the timestamp taken before the POST. The method
                        // returns true only when this update changes at least one row; otherwise
                        // it falls through to the retry Remark and returns false.
                        var updateStr = $"update t_weight_record set PlatformSendTime='{timestamp}',Remark='{DateTime.Now:yyyy-MM-dd HH:mm:ss}准备相关的上报！' WHERE "
                            + $"RecordId='{sScaleId}'";
                        if (weight_informationBLL.Instance.Execute(updateStr) > 0)
                        {
                            logger.Trace("Ataw上传成功！" + sScaleId + ",返回errorCode->" + concent.rscode + ",rsmsg->" + concent.errorCode);
                            return true;
                        }
                        else
                            logger.Trace(string.Format("数据库修改上传记录时间失败！{0}", sScaleId));
                    }
                    else
                        logger.Trace(string.Format("Ataw上传失败！{0} 返回errorCode->{1},rsmsg->{2}", concent.rscode, concent.errorCode, concent.rsmsg));
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged by message only and falls through to the retry Remark,
                // whether it came from media lookup, serialization, the POST, parsing or SQL.
                logger.Trace("Ataw上传(" + sScaleId + ")错误" + ex.Message);
            }
            // Reached after every failure except missing media and a missing first record; the
            // record is marked for another attempt.
            var failstr = $"update t_weight_record set Remark='{DateTime.Now:yyyy-MM-dd HH:mm:ss}上传失败，等待下一次重新上传！' WHERE "
                 + $"RecordId='{sScaleId}'";
            weight_informationBLL.Instance.Execute(failstr);
            return false;
        }

        /// <summary>
        /// 出场信息上报
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        protected override bool UpLoadOutVehicleData(DataRow dr)
        {
            // An empty ScaleId returns false before any database write.
            string sScaleId = ConvertHelper.GetString(dr["ScaleId"]);
            if (string.IsNullOrEmpty(sScaleId))
            {
                return false;
            }
            #region 二次称重
            string uniqueId = ConvertHelper.GetString(dr["UniqueId"]);
            DateTime checkTime = ConvertHelper.GetDateTime(dr["CheckTime"]);
            DateTime outTime = ConvertHelper.GetDateTime(dr["OutTime"]);
            DateTime enterTime = ConvertHelper.GetDateTime(dr["EnterTime"]);
            // Minutes spent on site, rounded down: entering at 08:00 and leaving at 09:45:30 gives
            // 105.5, which becomes 105.
            int dwellTime = ConvertHelper.GetInt(Math.Floor(outTime.Subtract(enterTime).TotalMinutes)); // 在场时间 mins
            #endregion
            #region 称量信息
            string goodsType = ConvertHelper.GetString(dr["GoodsType"]);
            // A missing goods type is sent as the placeholder text rather than as empty.
            goodsType = string.IsNullOrEmpty(goodsType) ? "未知" : goodsType;
            string plateNo = ConvertHelper.GetString(dr["PlateNo"]);
            plateNo = !string.IsNullOrEmpty(plateNo) ? plateNo : "无牌";
            string plateColor = ConvertHelper.GetString(dr["PlateColor"]);
            plateColor = !string.IsNullOrEmpty(plateColor) ? plateColor : "未知";
            int axleNum = ConvertHelper.GetInt(ConvertHelper.GetString(dr["AxleCount"]).Replace("轴", string.Empty));
            double checkWeight = ConvertHelper.GetDouble(dr["GrossWeight"]);
            double limitWeight = ConvertHelper.GetDouble(dr["Limited"]);
            double overWeight = ConvertHelper.GetDouble(dr["OverWeight"]);
            double dOverWeight = ConvertHelper.GetDouble(dr["Weight"]); ;
            double dLimit = ConvertHelper.GetDouble(dr["Limited"]);
            int bOver = dOverWeight > dLimit ? 1 : 0;
            // As with weighing uploads, isOverWeight and loadRate come from the Weight and Limited
            // columns before any tonne scaling.
            string loadRate = dOverWeight.ToString("###0.00");

            if (ConvertHelper.GetString(dr["IsUnitKG"]).Trim().ToLower() == "t")
            {
                checkWeight = checkWeight * 1000;
                limitWeight = limitWeight * 1000;
                overWeight = overWeight * 1000;
            }
            #endregion
            try
            {
                List<UpLoadRalvolinDataModel.ImageArray> imgArrays = new List<UpLoadRalvolinDataModel.ImageArray>();
                List<UpLoadRalvolinDataModel.VideoArray> videoArrays = new List<UpLoadRalvolinDataModel.VideoArray>();
                // Exit media comes from _efPictruePath and _efVideoPath, and the plate argument is
                // null here.
                var imgSucc = GetImageVideo(sScaleId, _efPictruePath, _efVideoPath, "未知", ref imgArrays, ref videoArrays, null);
                if (!imgSucc || imgArrays == null || imgArrays.Count < 1 || videoArrays == null || videoArrays.Count < 1)
                {
                    lock (lock3)
                    {
                        // TryGetValue sets failCount2 to 0 when the ScaleId has no entry, so the
                        // stored count starts at 1. Only the fourth failure passes the limit of 3.
                        // It then clears EnterTime and OutTime, writes the timeout Remark and
                        // removes the entry, so any later attempts count again from 1.
                        failCounts2.TryGetValue(sScaleId, out failCount2);
                        failCounts2[sScaleId] = ++failCount2;
                        if (failCount2 > 3) // 重试次数
                        {
                            string failStr = $"update t_weight_record set EnterTime=null,OutTime=null,Remark='{DateTime.Now:yyyy-MM-dd HH:mm:ss}出场图片或视频达到4次检测超时！'"
                                + $" WHERE RecordId='{sScaleId}'";
                            weight_informationBLL.Instance.Execute(failStr);
                            failCounts2.Remove(sScaleId);
                        }
                    }
                    return false;
                }
                // Finding media clears the count for this ScaleId.
                lock (lock3)
                {
                    failCount2 = 0;
                    failCounts2.Remove(sScaleId);
                }
                // Marks the exit record as about to be sent; the outcome branches overwrite this
                // Remark.
                string failStr1 = $"update t_weight_record set Remark='{DateTime.Now:yyyy-MM-dd HH:mm:ss}出场获取图片视频成功，准备封装数据上报！'"
                    + $" WHERE RecordId='{sScaleId}'";
                weight_informationBLL.Instance.Execute(failStr1);

                string timestamp = GetTimestamp();
                // checkDataId links the exit to the weighing record through UniqueId. Colour,
                // type, brand and tyre count are fixed values, not read from the row.
                UpLoadGdczDataModel.OutVehicleData carData = new UpLoadGdczDataModel.OutVehicleData()
                {
                    dataId = _prefix + sScaleId,
                    checkId = _checkId,
                    outPlateNo = plateNo,
                    outTime = outTime.ToString("yyyy-MM-dd HH:mm:ss"),
                    checkDataId = _prefix + uniqueId,
                    checkTime = checkTime,
                    goodsType = goodsType,
                    plateNo = plateNo,
                    plateColor = EnumHelper.GetEnumModelValue<UpLoadRalvolinDataModel.PlateColor>(plateColor),
                    plateType = 99,
                    vehicleColor = "白色",
                    vehicleType = "货车",
                    vehicleBrand = "未知",
                    isDangerous = 0,
                    axleNum = axleNum,
                    tyreNums = 12,
                    limitWeight = limitWeight,
                    vehicleWeight = checkWeight,
                    isOverWeight = bOver,
                    overWeight = overWeight,
                    loadRate = loadRate,
                    imageArray = imgArrays,
                    videoArray = videoArrays
                };
                var timeFormat = new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
                string json = string.Empty;
                string jsonAll = string.Empty;
                // As in UpLoadData, the full JSON, media included, is Base64-encoded into the
                // "data" header.
                json = JsonConvert.SerializeObject(carData, timeFormat);
                var headers = new Dictionary<string, string>
                {
                    {metoAuthorizeIdNane,_authorizeId},
                    {"data",EncodeBase64(json)},
                };
                if (Options.CzAuthorizeIdEnCode)
                {
                    headers[metoAuthorizeIdNane] = HttpUtility.UrlEncode(_authorizeId, Encoding.UTF8);
                }

                if (_isSave2Gdzc)
                    headers["gdzc"] = "gdzc-fix";

                int j = carData.imageArray.Count, k = carData.videoArray.Count;
                // Clearing the arrays changes only the logged jsonAll text.
                if (_fileUploadMode != "URI")
                {
                    carData.imageArray = null;
                    carData.videoArray = null;
                }

                string rest;
                jsonAll = JsonConvert.SerializeObject(carData, timeFormat);
                if (_isWritePriberaLog)
                {
                    logger.Trace($"\r\n开始上传 {sScaleId} ={sScaleId}的出场记录:Post地址为 {urlout}\r\n{jsonAll}\r\n图片/视频 个数为：{j}/{k}");
                }
                // Exit records post to urlout.
                rest = Post(urlout, headers, false, _zcReqTimeout, "PRIBERA");
                if (_isWritePriberaLog)
                {
                    logger.Trace($"上传返回{sScaleId} :" + Environment.NewLine + rest);
                }
                if (!string.IsNullOrEmpty(rest))
                {
                    var concent = JsonConvert.DeserializeObject<UpLoadGdczDataModel.ReturnMsg>(rest);
                    // Unlike weighing uploads, rscode 200 with errorCode 0 counts as accepted
                    // whatever the message says; rscode 500 with the already-uploaded message is
                    // also accepted.
                    if ((concent.rscode == 200 && concent.errorCode == 0) || (concent.rscode == 500 && concent.rsmsg.Contains("数据已经上传过")))
                    {
                        logger.Trace($"出场记录Ataw上传成功-> {sScaleId}");
                        // Records the exit send time. True is returned only when this update
                        // changes a row.
                        var updateStr = $"update t_weight_record set PlatformSendOutTime='{timestamp}',Remark='{DateTime.Now:yyyy-MM-dd HH:mm:ss}出场上报成功！ '"
                            + $" WHERE RecordId='{sScaleId}'";
                        if (weight_informationBLL.Instance.Execute(updateStr) > 0)
                        {
                            // After a fresh acceptance (not rscode 500), PlatformSendTime is also
                            // set on the row matching both RecordId and UniqueId; the row count of
                            // that update is not checked.
                            if (concent.rscode != 500)
                            {
                                updateStr = $"update t_weight_record set PlatformSendTime='{timestamp}' WHERE RecordId='{sScaleId}' and uniqueid='{uniqueId}'";
                                weight_informationBLL.Instance.Execute(updateStr);
                            }
                            return true;
                        }
                        else
                            errorLogger.Trace($"数据库修改出场上传记录时间失败！{ sScaleId}");
                    }
                    else
                        errorLogger.Trace(string.Format("{0} 出场记录Ataw上传返回失败！返回errorCode->{1},rsmsg->{2}", sScaleId, concent.errorCode, concent.rsmsg));
                }
            }
            catch (Exception ex)
            {
                logger.Trace($"{sScaleId} 出场记录Ataw上传错误！{ex.Message}");
            }
            // Reached after every failure except an empty ScaleId or missing media; the exit
            // record is marked for another attempt.
            string failstr = $"update t_weight_record set Remark='{DateTime.Now:yyyy-MM-dd HH:mm:ss}出场等待下一次重新上传！'"
                + $" WHERE RecordId='{sScaleId}'";
            weight_informationBLL.Instance.Execute(failstr);
            return false;

        }

        /// <summary>
        /// 获取车辆类型
        /// </summary>
        /// <param name="vehicleType"></param>
        /// <returns></returns>
        public string GetVehicleType(string vehicleType)
        {
            // Exact, case-sensitive matches fold many raw type names into fewer platform names.
            // Anything unmatched, null included, goes to the default and returns "未知".
            string mRetStr;
            switch (vehicleType)
            {
                case "大货车": mRetStr = "货车"; break;
                case "大客车": mRetStr = "客车"; break;
                case "大面包": mRetStr = "大面包"; break;
                case "三轮": mRetStr = "三轮车"; break;
                case "两轮": mRetStr = "两轮车"; break;
                case "微型车": mRetStr = "微型车"; break;
                case "小轿车": mRetStr = "小轿车"; break;
                case "商务车": mRetStr = "商务车"; break;
                case "皮卡": mRetStr = "皮卡"; break;
                case "中客": mRetStr = "中客"; break;
                case "中货": mRetStr = "中货"; break;
                case "小客": mRetStr = "小客"; break;
                case "小货": mRetStr = "大面包"; break;
                case "大型汽车": mRetStr = "货车"; break;
                case "小型汽车": mRetStr = "小轿车"; break;
                case "低速车": mRetStr = "低速车"; break;
                case "电动车": mRetStr = "电动车"; break;
                case "摩托车": mRetStr = "摩托车"; break;
                case "三轮摩托车": mRetStr = "三轮车"; break;
                case "三轮汽车": mRetStr = "三轮车"; break;
                case "两轮摩托车": mRetStr = "两轮车"; break;
                case "轻型摩托车": mRetStr = "两轮车"; break;
                case "轻便摩托车": mRetStr = "两轮车"; break;
                case "二轮摩托车": mRetStr = "两轮车"; break;
                case "重型半挂牵引车": mRetStr = "大货车"; break;
                case "轻型半挂牵引车": mRetStr = "大货车"; break;
                case "重型货车": mRetStr = "大货车"; break;
                case "中型货车": mRetStr = "大货车"; break;
                case "轻型货车": mRetStr = "大货车"; break;
                case "低速货车": mRetStr = "大货车"; break;
                case "大型客车": mRetStr = "大客车"; break;
                case "微型客车": mRetStr = "大面包"; break;
                case "大面包客": mRetStr = "大面包"; break;
                case "小面包客": mRetStr = "大面包"; break;
                case "大客货两用": mRetStr = "大客货两用"; break;
                case "小客货两用": mRetStr = "小客货两用"; break;
                case "普通客车": mRetStr = "大面包"; break;
                case "公共汽车": mRetStr = "大客车"; break;
                case "长途客车": mRetStr = "大客车"; break;
                case "无号牌": mRetStr = "未知"; break;
                default: mRetStr = "未知"; break;
            }
            return mRetStr;
        }

        /// <summary>
        /// 获取车辆颜色
        /// </summary>
        /// <param name="strColor"></param>
        /// <returns></returns>
        public string GetVehicleColor(string strColor)
        {
            // NUL characters are removed first, so a padded value such as "白\0\0" still matches
            // "白". Matching is exact after that.
            strColor = strColor.Replace("\0", string.Empty);
            string sRetStr = "未知";
            // The table is rebuilt on every call, and several raw shades map to one base colour.
            Dictionary<string, string> m_dic = new Dictionary<string, string>
        {
            { "白", "白色" },
            { "白色", "白色" },
            { "黑", "黑色" },
            { "黑色", "黑色" },
            { "灰", "灰色" },
            { "灰色", "灰色" },
            { "浅灰", "灰色" },
            { "灰色浅", "灰色" },
            { "红", "红色" }, { "红色", "红色" },
            { "深红", "红色" },
            { "深红色", "红色" },
            { "红色深", "红色" },
            { "橙", "橙色" },
            { "橙色", "橙色" },
            { "橙色深", "橙色" },
            { "大红", "红色" },
            { "红艳", "红色" },
            { "深橙色", "橙色" },
            { "金黄", "金黄色" },
            { "金黄色", "金黄色" },
            { "金黄色淡", "金黄色" },
            { "浅黄", "黄色" },
            { "浅黄色", "黄色" },
            { "黄", "黄色" },
            { "黄色", "黄色" },
            { "黄色浅", "黄色" },
            { "绿", "绿色" },
            { "绿色", "绿色" },
            { "绿色墨", "绿色" },
            { "深绿", "墨绿色" },
            { "深绿色", "墨绿色" },
            { "青", "青色" },
            { "青色", "青色" },
            { "深青", "青色" },
            { "蓝", "蓝色" },
            { "蓝色", "蓝色" },
            { "深蓝", "蓝色" },
            { "深蓝色", "蓝色" },
            { "紫", "紫色" },
            { "紫色", "紫色" },
            { "深紫", "紫色" },
            { "深紫色", "紫色" },
            { "浅紫", "紫色" },
            { "浅紫色", "紫色" },
            { "紫色浅", "紫色" },
            {"棕",  "棕色"},
            {"棕色", "棕色" },
            { "深橄榄绿", "棕色" },
            { "粉红色", "粉白色" },
            { "水绿色", "黄绿色" },
            {"无色", "未知"},
            { "无颜色", "未知" }
        };
            // A colour not in the table keeps the default "未知".
            if (m_dic.ContainsKey(strColor))
            {
                sRetStr = m_dic[strColor];
            }
            return sRetStr;
        }

        /// <summary>
        /// 获取号牌种类
        /// </summary>
        /// <param name="plateType"></param>
        /// <returns></returns>
        public int GetPlateType(string plateType)
        {
            // 99 is the result for any name not found, and also the value of the "其他" entry.
            int iRetNum = 99;
            // Keys must match exactly, including the trailing spaces written in some of them.
            Dictionary<string, int> m_dic = new Dictionary<string, int>
            {
                { "大型汽车", 1 },
                { "小型汽车", 2 },
                { "使馆汽车", 3 },
                { "领馆汽车", 4 },
                { "境外汽车", 5 },
                { "外籍汽车", 6 },
                { "两、三轮摩托车", 7 },
                { "轻便摩托车", 8 },
                { "使馆摩托车", 9 },
                { "领馆摩托车", 10 },
                { "境外摩托车", 11 },
                { "外籍摩托车", 12 },
                { "农用运输车", 13 },
                { "拖拉机 ", 14 },
                { "挂车 ", 15 },
                { "教练汽车 ", 16 },
                { "教练摩托车", 17 },
                { "试验汽车", 18 },
                { "试验摩托车", 19 },
                { "临时人境汽车", 20 },
                { "临时人境摩托车", 21 },
                { "临时人境拖拉机", 22 },
                { "警用汽车", 23 },
                { "警用摩托", 24 },
                { "其他", 99 }
            };
            if (m_dic.ContainsKey(plateType))
            {
                iRetNum = m_dic[plateType];
            }
            return iRetNum;
        }

        /// <summary>
        /// 获取号牌颜色
        /// </summary>
        /// <param name="strColor"></param>
        /// <returns></returns>
        public int GetPlateColor(string strColor)
        {
            // Any colour not in the table returns 9, the same value as "未知".
            int iRetNum = 9;
            Dictionary<string, int> m_dic = new Dictionary<string, int>
            {
                { "蓝色", 1 },
                { "黄色", 2 },
                { "黑色", 3 },
                { "白色", 4 },
                { "绿色", 5 },
                { "未知", 9 }
            };
            if (m_dic.ContainsKey(strColor))
            {
                iRetNum = m_dic[strColor];
            }
            return iRetNum;
        }

    }
}
