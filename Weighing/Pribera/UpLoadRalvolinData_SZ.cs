/*
 * Sends weighing records and exit records to a remote HTTP endpoint, and also sends a heartbeat to
 * it. Each upload reads a DataRow and fills in defaults for missing fields. It then collects
 * images and videos from folders named after parts of the record ID (GetImageAndVideo), serializes
 * the model to JSON, Base64-encodes it into an "inforContent" field, and posts it with an
 * authorization header through PostHeaders. The response code decides the upload state that is
 * written back to weight_information through weight_informationBLL. Static counters, guarded by
 * static locks and shared by all instances and threads, mark a record as failed after repeated
 * media failures.
 */
using ArxOne.MrAdvice.Annotation;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using NLog;
using Weighing.BLL;
using WeighingDB;
using System.Web;

namespace Weighing.Pribera
{
    /// <summary>
    /// 广东省(深圳)-国地互联
    /// </summary>
    [Aop]
    public partial class UpLoadRalvolinData_SZ : PostBase
    {
        #region 变量

        private string UploadUrl;
        private string UpLoadOutVehicleDataUrl;
        private string HeartBeatUrl;
        private string AuthorizeId;
        /// <summary>
        /// Read once from SysOptions when the type is initialised and shared by every instance, so
        /// a later change to the option does not reach this class.
        /// </summary>
        private static string checkId { get; } = SysOptions.Instance.PriberaId;
        /// <summary>
        /// Derived from checkId at type initialisation; for example, a checkId of "ABC" gives
        /// "ABC001001". It is sent as indexCode in both payloads and as deviceNo in the heartbeat.
        /// </summary>
        private static string indexCode { get; set; } = checkId + "001001";
        /// <summary>
        /// Prefix placed before local IDs to form the remote dataId and checkDataId values.
        /// </summary>
        private static string dataId { get; set; } = string.Empty;
        /// <summary>
        /// GetImageAndVideo compares this with a fixed value to choose its mode. On a match, images
        /// are posted to priberaImageVideoGetApi and sent as URLs. Otherwise the file contents are
        /// embedded as Base64.
        /// </summary>
        private static string priberaImageVideoGetPath = string.Empty;
        private static string priberaImageVideoGetApi = string.Empty;
        /// <summary>
        /// Root folders for weighing-upload images (imageVideoAddress) and videos (Fileaddressnew).
        /// Below each root, GetImageAndVideo looks in subfolders named after the record ID.
        /// </summary>
        private string imageVideoAddress;
        private string Fileaddressnew;
        /// <summary>
        /// Left-padded to two characters for laneNo, so "1" becomes "01". A GetImageAndVideo
        /// parameter has the same name and hides this field inside that method.
        /// </summary>
        private string LaneNoMark;
        /// <summary>
        /// When true, request bodies without media, and the raw responses, are written to the trace
        /// log.
        /// </summary>
        private bool isWriteRequestDetailsLog;
        private string outImageAddress;
        private string outVideoAddress;
        /// <summary>
        /// Timeout passed to PostHeaders for weighing uploads only; exit uploads and the heartbeat
        /// pass a fixed 2.
        /// </summary>
        private int postWeighData_timeout;
        private NLog.Logger logResult = LogManager.GetLogger("ytlog");
        private NLog.Logger logErr = LogManager.GetLogger("ytlog_error");
        /// <summary>
        /// Static, so every instance and thread shares one lock and one counter per upload kind. A
        /// counter is reset whenever any record gets its media, so it counts consecutive failures
        /// across all records, not failures of one record.
        /// </summary>
        private static object lockerWeighData = new object();
        private static object lockerOutData = new object();
        private static int postWeighData_faile_count = 0;
        private static int postOutData_faile_count = 0;
        #endregion

        #region public

        /// <summary>
        /// 上传过磅数据线程
        /// </summary>
        /// <param name="dr"></param>
        public void UpLoadDataThread(DataRow dr)
        {
            // Fire-and-forget: the bool result of UpLoadData is dropped. IsBackground lets the
            // process exit without waiting for the upload to finish.
            Thread thread = new Thread(() =>
            {
                UpLoadData(dr);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 上传过磅数据(备案/报备)
        /// </summary>
        /// <param name="dr"></param>
        public bool UpLoadData(DataRow dr)
        {
            // Columns are read before the try block, so a row without one of these columns throws
            // to the caller instead of being logged.
            string DataID = ConvertHelper.GetString(dr["CheckDataID"]);//数据ID
            DateTime WeighingDate = ConvertHelper.GetDateTime(dr["WeighingDate"]);//过磅时间
            string vehicle_class = ConvertHelper.GetString(dr["vehicle_class"]);//品名
            // Empty goods type, plate and plate colour are replaced with fixed placeholder text
            // before sending.
            vehicle_class = string.IsNullOrEmpty(vehicle_class) ? "其它" : vehicle_class;
            string WeighingCode = ConvertHelper.GetString(dr["WeighingCode"]);//车牌号码
            WeighingCode = !string.IsNullOrEmpty(WeighingCode) ? WeighingCode : "无牌照";
            string vehicle_plate_color = ConvertHelper.GetString(dr["vehicle_plate_color"]);// 车牌颜色
            vehicle_plate_color = !string.IsNullOrEmpty(vehicle_plate_color) ? vehicle_plate_color : "未知";
            // Axle count is taken from text such as "6轴货车" by removing the suffix, leaving "6",
            // which becomes 6.
            int axleNum = ConvertHelper.GetInt(ConvertHelper.GetString(dr["vehicle_common"]).Replace("轴货车", string.Empty));//轴数
            // Vehicle type mapping: 5 or 6 axles give 厢式货车 and 2 axles give 混凝土搅拌车. Every other
            // count, including 3 and 4, keeps the default 客车.
            string vehicleType = "客车";
            if (axleNum == 5 || axleNum == 6)
            {
                vehicleType = "厢式货车";
            }
            else if (axleNum == 3 || axleNum == 4)
            {
                vehicleType = "客车";
            }
            else if (axleNum == 2)
            {
                vehicleType = "混凝土搅拌车";
            }

            double limit_weight = ConvertHelper.GetDouble(dr["vehicle_limit"]);//限重
            double vehicle_TotalkQuality = ConvertHelper.GetDouble(dr["vehicle_TotalkQuality"]);//总重
            double vehicle_over_limit = ConvertHelper.GetDouble(dr["vehicle_over_limit"]);//总超限量
            double maxWeight = ConvertHelper.GetDouble(dr["maxWeight"]);//对应轴组重限值
            double overWeight = ConvertHelper.GetDouble(dr["overWeight"]);//对应轴组总超限值
            // A DBNull wheel count is sent as 12.
            int round = dr["WheelsNumber"] == DBNull.Value ? 12 : ConvertHelper.GetInt(dr["WheelsNumber"]);//轮胎数
            // overTag is 1 only when maxWeight is strictly greater than overWeight; for example,
            // 55 against 49 gives 1, and 49 against 49 gives 0.
            int overTag = maxWeight > overWeight ? 1 : 0;
            // Formats with at most two decimals: 49.456 gives "49.46" and 49 gives "49".
            string loadRate = maxWeight.ToString("0.##");//轴最大载重率
            // When isSync is "true" (case-insensitive, trimmed), the total, limit and over-limit
            // weights are multiplied by 1000, so 49.5 becomes 49500. maxWeight, overWeight and
            // loadRate are not scaled.
            if (ConvertHelper.GetString(dr["isSync"]).Trim().ToLower() == "true")
            {
                vehicle_TotalkQuality *= 1000;//数据库存的吨公斤
                limit_weight *= 1000;//限重
                vehicle_over_limit *= 1000;//超载量
            }

            bool isTrue = false;
            try
            {
                List<UpLoadRalvolinDataModel.ImageArray> imageArray = new List<UpLoadRalvolinDataModel.ImageArray>();
                List<UpLoadRalvolinDataModel.VideoArray> videoArray = new List<UpLoadRalvolinDataModel.VideoArray>();
                // The upload requires at least one image and one video. If media collection fails
                // or either list is empty, nothing is posted.
                if (!GetImageAndVideo(DataID, imageVideoAddress, Fileaddressnew, "002001", ref imageArray, ref videoArray) || imageArray == null || imageArray.Count < 1 || videoArray == null || videoArray.Count < 1)
                {
                    lock (lockerWeighData)
                    {
                        // Because the check is "greater than 3", the fourth consecutive media
                        // failure is the first to mark the record as Failed. Each later failure
                        // marks it again until some record succeeds.
                        postWeighData_faile_count++;
                        //连续多次获取图片视频失败，主动更改状态
                        if (postWeighData_faile_count > 3)
                        {
                            weight_informationBLL.Instance.UpdateZCStatus(DataID, (int)YTUploadState.Failed, string.Empty);
                        }
                    }
                    return false;
                }
                lock (lockerWeighData)
                {
                    // Any successful media fetch clears the shared counter, including one for a
                    // different record.
                    postWeighData_faile_count = 0;//等于0说明已获取到信息，则重置成0
                }
                //更新本地状态为上传中
                weight_informationBLL.Instance.UpdateZCStatus(DataID, (int)YTUploadState.Uploading, string.Empty);
                //生成udp指纹
                string udp = GetSystemTimeStamp();
                //国地互联数据
                var jsonModel = new UpLoadRalvolinDataModel.VehicleData
                {
                    dataId = $"{dataId}{DataID}",
                    checkId = checkId,
                    indexCode = indexCode, //非 ※
                    checkTime = WeighingDate,
                    goodsType = vehicle_class,
                    plateNo = WeighingCode,
                    plateColor = EnumHelper.GetEnumModelValue<UpLoadRalvolinDataModel.PlateColor>(vehicle_plate_color),
                    plateType = 1,  //※ - 蓝牌
                    vehicleColor = "白色",//※
                    vehicleType = vehicleType,
                    vehicleBrand = "未知",
                    laneNo = LaneNoMark.PadLeft(2, '0'),//置0
                    isDangerous = 0,//10-否
                    axleNum = axleNum,
                    axleModel = "单轴单胎",//※
                    tyreNums = round,
                    limitWeight = limit_weight,
                    vehicleWeight = vehicle_TotalkQuality,
                    isOverWeight = overTag, //超限状态 0,正常;1,超限,实际用不到
                    overWeight = vehicle_over_limit, //轴总超限量
                    loadRate = loadRate, //轴最大载重率   
                    vehicleSpeed = 0,

                    imageArray = imageArray,
                    videoArray = videoArray
                };

                // The posted JSON includes the media arrays; DateTime fields are formatted with
                // the given pattern.
                string resultJson = Json.ToJson(jsonModel, "yyyy/MM/dd HH:mm:ss");
                var postData = new Dictionary<string, object>
                {
                    ["inforContent"] = CreateBase64String(resultJson),
                };

                // The counts are taken and the arrays cleared only after resultJson and postData
                // are built. The posted body keeps the media, while requestJsonString, used for
                // logging, has none.
                int imageCount = jsonModel.imageArray.Count;
                int videoCount = jsonModel.videoArray.Count;
                jsonModel.imageArray = null;
                jsonModel.videoArray = null;
                string requestJsonString = Json.ToJson(jsonModel, "yyyy/MM/dd HH:mm:ss");
                // This log line contains the full Base64 body, including any embedded media.
                if (Options.IsWritePriberaBase64Log)
                {
                    LogHelper.Write(DataID, $"udp：{UploadUrl}\r\ndata:{postData["inforContent"]}", true);
                }
                if (isWriteRequestDetailsLog)
                {
                    logResult.Trace($"known_plate1{DataID}\n请求Url：{UploadUrl}\n请求体数据：{requestJsonString}\n图片数量：{imageCount}\n视频数量：{videoCount}");
                }
                string authorizeId = AuthorizeId;
                // Only uploads apply this option; SendHeartbeat always sends AuthorizeId
                // unencoded.
                if (Options.CzAuthorizeIdEnCode)
                {
                    // 进行编码
                    authorizeId = HttpUtility.UrlEncode(AuthorizeId, Encoding.UTF8);
                }
                // An empty result is handled below as no response and leads to a retry state.
                string result = PostHeaders(UploadUrl, new Dictionary<string, string> { ["X-IMID-Authorize"] = authorizeId }, postData, false, false, postWeighData_timeout);
                if (isWriteRequestDetailsLog)
                {
                    logResult.Trace($"known_plate2{DataID}\n请求Url：{UploadUrl}\n请求结果：{result}");
                }
                if (!string.IsNullOrEmpty(result))
                {
                    // The parsed object is used without a null check, so a body that does not
                    // parse can throw; the catch block then logs it.
                    ReturnMsg rm = Json.ToObject<ReturnMsg>(result);
                    // Accepted outcomes are code 0, or code 500 with a message saying the data
                    // already exists. Code 0 writes state 1, and the 500 case writes
                    // YTUploadState.Success.
                    if (rm.code == 0 || (rm.code == 500 && rm.msg.Contains("该数据应该已经存在")))
                    {
                        int uploadState = 0;
                        switch (rm.code)
                        {
                            case 0:
                                logResult.Trace($"NAT{DataID}：成功,code：{rm.code}");
                                uploadState = 1;
                                break;
                            case 500:
                                logResult.Trace($"NAT{DataID}：返回异常，{rm.msg}");
                                uploadState = (int)YTUploadState.Success;//数据已存在
                                break;
                        }
                        // The method returns true only if this status update changes at least one
                        // row.
                        if (weight_informationBLL.Instance.UpdateZCStatus(DataID, uploadState, udp) > 0)
                        {
                            isTrue = true;
                        }
                        else
                        {
                            logResult.Trace($"NAT{DataID}：过磅数据上传成功，更新数据状态时 - 更新成功状态失败！");
                        }
                    }
                    else if (rm.msg.Contains("该数据应该已经存在"))
                    {
                        weight_informationBLL.Instance.UpdateZCStatus(DataID, (int)YTUploadState.Success, string.Empty);
                        logResult.Trace("过磅数据上传失败，再从云服务上查询判断是否已存在！");
                        isTrue = true;
                    }
                    else
                    {
                        logResult.Trace($"NAT{DataID}：请求失败，code：{rm.code}，msg：{rm.msg}");
                        // Only positive codes store FailedUploading together with the server
                        // message. Other codes leave the record in the Uploading state.
                        if (rm.code > 0)
                        {
                            Weighing.BLL.weight_informationBLL.Instance.SetZcUploadState(DataID, (int)WeighingDB.YTUploadState.FailedUploading, rm?.msg);
                            logResult.Trace($"NAT{DataID}：数据上传失败，更新数据状态为上传失败");
                        }
                    }
                }
                else
                {
                    // With no response, the record is set to RetryUploading so it can be sent
                    // again.
                    weight_informationBLL.Instance.UpdateZCStatus(DataID, (int)YTUploadState.RetryUploading, string.Empty);
                    logResult.Trace($"NAT{DataID}：请求超时，重发过磅数据同步状态。");
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged only, and the method returns false.
                logResult.Trace($"NAT{DataID}：{ex.Message}");
            }
            return isTrue;
        }

        /// <summary>
        /// 上传出场数据
        /// </summary>
        public void UpLoadOutVehicleDataThread(DataRow dr)
        {
            // Same fire-and-forget pattern as UpLoadDataThread, for exit records.
            Thread thread = new Thread(() =>
            {
                UpLoadOutVehicleData(dr);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 上传出场数据
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public bool UpLoadOutVehicleData(DataRow dr)
        {
            string DataID = ConvertHelper.GetString(dr["OutCheckDataID"]);//出场数据ID
            // An exit record without an exit ID is skipped before any state change.
            if (string.IsNullOrEmpty(DataID)) return false;
            // Single quotes are doubled so the ID can sit inside the SQL string literals below;
            // O'1 becomes O''1.
            string sqlDataID = DataID.Replace("'", "''");

            DateTime arrivalTime = ConvertHelper.GetDateTime(dr["OutWeightDate"]);//出场时间
            string OutWeighingCode = ConvertHelper.GetString(dr["OutWeighingCode"]);//出场车牌号码
            string validWeightDataID = ConvertHelper.GetString(dr["CheckDataID"]);//可用过磅数据ID
            string sqlValidWeightDataID = validWeightDataID?.Replace("'", "''");
            var validCheckTime = ConvertHelper.GetDateTime(dr["WeighingDate"]); //可用过磅数据时间
            DateTime inWeightDate = ConvertHelper.GetDateTime(dr["InWeightDate"]);//进场时间
            TimeSpan stayTime = arrivalTime.Subtract(inWeightDate);
            // Stay time is in whole minutes rounded down; entry at 10:00:00 and exit at 10:45:30
            // give 45. A missing entry time (DateTime.MinValue) gives 0.
            int costTime = inWeightDate == DateTime.MinValue ? 0 : ConvertHelper.GetInt(Math.Floor(stayTime.TotalMinutes));//停留分钟数
            // Over time only when the stay is strictly longer than 30 minutes, so a stay of
            // exactly 30 gives 0.
            int isOverTime = costTime > 30 ? 1 : 0;

            // Field defaults, vehicle type mapping, wheel count and unit scaling repeat
            // UpLoadData; change both methods together so the two payloads agree.
            string vehicle_class = ConvertHelper.GetString(dr["vehicle_class"]);//品名
            vehicle_class = string.IsNullOrEmpty(vehicle_class) ? "其它" : vehicle_class;
            string WeighingCode = ConvertHelper.GetString(dr["WeighingCode"]);//车牌号码
            WeighingCode = !string.IsNullOrEmpty(WeighingCode) ? WeighingCode : "无牌照";
            string vehicle_plate_color = ConvertHelper.GetString(dr["vehicle_plate_color"]);// 车牌颜色
            vehicle_plate_color = !string.IsNullOrEmpty(vehicle_plate_color) ? vehicle_plate_color : "未知";
            int axleNum = ConvertHelper.GetInt(ConvertHelper.GetString(dr["vehicle_common"]).Replace("轴货车", string.Empty));//轴数
            string vehicleType = "客车";
            if (axleNum == 5 || axleNum == 6)
            {
                vehicleType = "厢式货车";
            }
            else if (axleNum == 3 || axleNum == 4)
            {
                vehicleType = "客车";
            }
            else if (axleNum == 2)
            {
                vehicleType = "混凝土搅拌车";
            }

            double limit_weight = ConvertHelper.GetDouble(dr["vehicle_limit"]);//限重
            double vehicle_TotalkQuality = ConvertHelper.GetDouble(dr["vehicle_TotalkQuality"]);//总重
            double vehicle_over_limit = ConvertHelper.GetDouble(dr["vehicle_over_limit"]);//总超限量
            double maxWeight = ConvertHelper.GetDouble(dr["maxWeight"]);//对应轴组重限值
            double overWeight = ConvertHelper.GetDouble(dr["overWeight"]);//对应轴组总超限值
            int round = dr["WheelsNumber"] == DBNull.Value ? 12 : ConvertHelper.GetInt(dr["WheelsNumber"]);//轮胎数
            int overTag = maxWeight > overWeight ? 1 : 0;
            string loadRate = maxWeight.ToString("0.##");//轴最大载重率
            if (ConvertHelper.GetString(dr["isSync"]).Trim().ToLower() == "true")
            {
                vehicle_TotalkQuality *= 1000;//数据库存的吨公斤
                limit_weight *= 1000;//限重
                vehicle_over_limit *= 1000;//超载量
            }

            try
            {
                List<UpLoadRalvolinDataModel.ImageArray> imageArray = new List<UpLoadRalvolinDataModel.ImageArray>();
                List<UpLoadRalvolinDataModel.VideoArray> videoArray = new List<UpLoadRalvolinDataModel.VideoArray>();
                // Exit media come from the exit folders. "001001" is passed as the remote
                // filePath/userId value, while weighing uploads pass "002001".
                if (!GetImageAndVideo(DataID, outImageAddress, outVideoAddress, "001001", ref imageArray, ref videoArray) || imageArray == null || imageArray.Count < 1 || videoArray == null || videoArray.Count < 1)
                {
                    lock (lockerOutData)
                    {
                        postOutData_faile_count++;
                        // After more than three consecutive failures, the exit state is set to
                        // Failed together with a fresh OutPreUploadTime.
                        if (postOutData_faile_count > 3)
                        {
                            string failSql = $"update weight_information set OutUploadState={(int)OutUploadState.Failed},OutPreUploadTime='{DateTime.Now:yyyy-MM-dd HH:mm:ss}' where CheckDataID='{sqlDataID}'";
                            weight_informationBLL.Instance.Execute(failSql);
                        }
                    }
                    return false;
                }
                lock (lockerOutData)
                {
                    postOutData_faile_count = 0;
                }

                //更新本地状态为上传中
                string uploadingSql = $"update weight_information set OutPreUploadTime='{DateTime.Now:yyyy-MM-dd HH:mm:ss}',OutUploadState={(int)OutUploadState.Uploading} where CheckDataID='{sqlDataID}'";
                weight_informationBLL.Instance.Execute(uploadingSql);

                //生成udp指纹
                string udp = GetSystemTimeStamp();

                //国地互联数据
                var jsonModel = new UpLoadRalvolinDataModel.OutVehicleData
                {
                    dataId = $"{dataId}{DataID}",
                    checkId = checkId,
                    indexCode = indexCode, //非 ※
                    outPlateNo = !string.IsNullOrEmpty(OutWeighingCode) ? OutWeighingCode : WeighingCode,
                    isOverTime = isOverTime,
                    costTime = costTime,
                    outTime = arrivalTime.ToString("yyyy/MM/dd HH:mm:ss"),//出场时间
                    checkDataId = $"{dataId}{validWeightDataID}",
                    checkTime = validCheckTime,
                    goodsType = vehicle_class,
                    plateNo = WeighingCode,
                    plateColor = EnumHelper.GetEnumModelValue<UpLoadRalvolinDataModel.PlateColor>(vehicle_plate_color),
                    plateType = 1,  //※
                    vehicleColor = "白色",//※
                    vehicleType = vehicleType,
                    vehicleBrand = "未知",
                    laneNo = LaneNoMark.PadLeft(2, '0'),//置0
                    isDangerous = 0,//10-否
                    axleNum = axleNum,
                    axleModel = "单轴单胎",//※
                    tyreNums = round,
                    limitWeight = limit_weight,
                    vehicleWeight = vehicle_TotalkQuality,
                    isOverWeight = overTag, //超限状态 0,正常;1,超限,实际用不到
                    overWeight = vehicle_over_limit, //轴总超限量
                    loadRate = loadRate, //轴最大载重率   
                    vehicleSpeed = 0,

                    imageArray = imageArray,
                    videoArray = videoArray
                };

                string resultJson = Json.ToJson(jsonModel, "yyyy/MM/dd HH:mm:ss");
                var postData = new Dictionary<string, object>
                {
                    ["inforContent"] = CreateBase64String(resultJson),
                };

                int imageCount = jsonModel.imageArray.Count;
                int videoCount = jsonModel.videoArray.Count;
                jsonModel.imageArray = null;
                jsonModel.videoArray = null;
                string requestJsonString = Json.ToJson(jsonModel, "yyyy/MM/dd HH:mm:ss");

                if (isWriteRequestDetailsLog)
                {
                    logResult.Trace($"准备上传Data：{DataID}；udp：{UpLoadOutVehicleDataUrl}；data:{requestJsonString}；{imageCount}；{videoCount}");
                }
                string authorizeId = AuthorizeId;
                if (Options.CzAuthorizeIdEnCode)
                {
                    // 进行编码
                    authorizeId = HttpUtility.UrlEncode(AuthorizeId, Encoding.UTF8);
                }
                //覆车牌和本次过磅监测
                string outResult = PostHeaders(UpLoadOutVehicleDataUrl, new Dictionary<string, string> { ["X-IMID-Authorize"] = authorizeId }, postData, false, false, 2);
                if (isWriteRequestDetailsLog)
                {
                    logResult.Trace($"请求Url：{UpLoadOutVehicleDataUrl}\n请求结果：{outResult}");
                }
                if (!string.IsNullOrEmpty(outResult))
                {
                    ReturnMsg rm = Json.ToObject<ReturnMsg>(outResult);
                    // Accepted codes: 0; 110002; 110003 when the message says the plate cannot be
                    // overwritten again; and 500 when the message says the data already exists.
                    if (rm.code == 0 || rm.code == 110002 || (rm.code == 110003 && rm.msg.Contains("不能再进行覆车牌")) || (rm.code == 500 && rm.msg.Contains("该数据应该已经存在")))
                    {
                        int uploadState = 0;

                        // Codes 0, 110002 and 110003 write state 1, and 500 writes state 4. These
                        // states are numeric literals rather than OutUploadState members.
                        switch (rm.code)
                        {
                            case 0:
                                logResult.Trace($"NTZC{DataID}：成功");
                                uploadState = 1;
                                break;
                            case 500:
                                logResult.Trace($"NTZC{DataID}：返回异常，msg：{rm.msg}");
                                uploadState = 4;
                                break;
                            case 110002:
                            case 110003:
                                uploadState = 1;
                                logResult.Trace($"NTZC{DataID}：请求异常，msg：{rm.msg}");
                                break;
                        }

                        // Stores the udp value, the state, and the current time as both the
                        // pre-upload time and the upload time.
                        string strEx = string.Format("update weight_information set OutUdp='{0}',OutUploadState={1},OutPreUploadTime='{2}',OutUploadTime='{3}' where CheckDataID='{4}'",
                            udp, uploadState, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), sqlDataID);
                        logResult.Trace($"更新出场数据状态，ex：{strEx}");

                        if (weight_informationBLL.Instance.Execute(strEx) > 0)
                        {
                            // Except for the 500 case, the state is then raised to Success on both
                            // the exit row and its linked weighing row.
                            if (rm.code != 500)
                            {
                                string sql = $"update weight_information set OutUploadState={(int)OutUploadState.Success} where CheckDataID='{sqlDataID}' or CheckDataID='{sqlValidWeightDataID}'";
                                logResult.Trace($"更新过磅数据状态为Success，ex：{sql}");
                                weight_informationBLL.Instance.Execute(sql);
                            }

                            // Returns true only when the first update changed at least one row.
                            return true;
                        }
                        else
                        {
                            logErr.Trace($"上传记录失败，更新数据状态时 - 更新成功状态失败：NAT{DataID}");
                        }
                    }
                    else
                    {
                        // Unrecognised codes are logged only. The row stays Uploading and the
                        // method returns false.
                        logResult.Trace($"NAT{DataID}：请求失败,code {rm?.code},msg {rm?.msg},原因不明");
                        logErr.Trace($"NAT{DataID}：请求失败,code {rm.code},msg {rm.msg},原因不明");
                    }
                }
                else
                {
                    // With no response, the row is set to RetryUploading and both timestamps are
                    // refreshed.
                    string sql = $"update weight_information set OutPreUploadTime='{DateTime.Now:yyyy-MM-dd HH:mm:ss}',OutUploadState={(int)OutUploadState.RetryUploading},OutUploadTime='{DateTime.Now:yyyy-MM-dd HH:mm:ss}' where CheckDataID='{sqlDataID}'";
                    Weighing.BLL.weight_informationBLL.Instance.Execute(sql);

                    logResult.Trace($"NAT{DataID}：请求超时，重发出场数据");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged, and execution falls through to return false.
                logResult.Trace($"NAT{DataID}：失败，原因;{ex.Message}");
            }
            return false;
        }


        /// <summary>
        /// 心跳线程
        /// </summary>
        public void SendHeartbeatThread()
        {
            // Runs SendHeartbeat once on a background thread; repeating it is up to the caller.
            new Thread(SendHeartbeat)
            {
                IsBackground = true
            }.Start();
        }

        /// <summary>
        /// 心跳
        /// </summary>
        public void SendHeartbeat()
        {
            try
            {
                // The heartbeat body carries only the device code and the send time, and is
                // wrapped in "inforContent" the same way as uploads.
                string data = Json.ToJson(new Dictionary<string, object>
                {
                    ["deviceNo"] = indexCode,
                    ["sendTime"] = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")
                }, "yyyy/MM/dd HH:mm:ss");
                var postData = new Dictionary<string, object>
                {
                    ["inforContent"] = CreateBase64String(data)
                };

                string response = PostHeaders(HeartBeatUrl, new Dictionary<string, string> { ["X-IMID-Authorize"] = AuthorizeId }, postData, false, false, 2);
                if (isWriteRequestDetailsLog)
                {
                    logResult.Trace($"心跳报文：{response}；URL：{HeartBeatUrl}。");
                }
                // An empty or non-zero response is only logged; a heartbeat never changes stored
                // state.
                if (string.IsNullOrEmpty(response))
                {
                    logErr.Trace("请求返回结果为空");
                    return;
                }
                ReturnMsg rm = Json.ToObject<ReturnMsg>(response);
                if (rm.code != 0)
                {
                    logErr.Trace($"{rm.code}{rm.msg}");
                }
            }
            catch (Exception ex)
            {
                logErr.Trace($"请求接口发送异常：{ex.Message}");
            }
        }

        #endregion

        #region private

        /// <summary>
        /// 获取图片和视频
        /// </summary>
        /// <returns></returns>
        private bool GetImageAndVideo(string weighingDataID, string imageVideoAddress, string fileaddressnew, string LaneNoMark, ref List<UpLoadRalvolinDataModel.ImageArray> imageArray, ref List<UpLoadRalvolinDataModel.VideoArray> videoArray)
        {
            // The LaneNoMark parameter hides the field of the same name. In remote mode it is sent
            // as filePath for images and as userId in video URLs.
            try
            {
                if (string.IsNullOrEmpty(weighingDataID))
                {
                    logResult.Trace($"过磅记录ID异常，全局ID：{weighingDataID}。");
                    return false;
                }

                //计算对应文件地址
                string imageVideoDir = Path.Combine(imageVideoAddress, weighingDataID.Substring(0, 4), weighingDataID.Substring(0, 6), weighingDataID.Substring(0, 8));

                if (!Directory.Exists(imageVideoDir))
                {
                    return false;
                }

                // Matches only files in that folder whose names start with the ID and end in .jpg.
                string[] filepaths = FileHelper.GetFiles(imageVideoDir, weighingDataID + "*.jpg", SearchOption.TopDirectoryOnly);
                if (filepaths == null || filepaths.Length < 1)
                {
                    return false;
                }

                foreach (string file in filepaths)
                {
                    string imageName = Path.GetFileNameWithoutExtension(file);
                    byte[] imageByte = StaticClass.FileToByte(file);
                    // An unreadable file aborts the whole call with false, even if earlier images
                    // were added.
                    if (imageByte == null)
                    {
                        return false;
                    }

                    // Checks run in order, so "-F1" wins over the other markers. A name with none
                    // of the markers stays WHOLE_CAR.
                    string imageFeature = "WHOLE_CAR";
                    if (imageName.Contains("-F1"))
                    {
                        imageFeature = "PLATE_SMALL";
                    }
                    else if (imageName.Contains("车牌") && imageName.Contains("大图"))
                    {
                        imageFeature = "PLATE_BIG";
                    }
                    else if (imageName.Contains("车头"))
                    {
                        imageFeature = "CAR_HEAD";
                    }
                    else if (imageName.Contains("车尾"))
                    {
                        imageFeature = "CAR_BUTT";
                    }
                    // In remote mode, each image is posted to the file API, and the returned msg
                    // is used as its URL. A failed or empty reply skips only that image, so the
                    // list can end up empty; the callers reject that case.
                    if (priberaImageVideoGetPath == "http://203.0.113.4/dir")
                    {
                        try
                        {
                            string resultString = this.Post(priberaImageVideoGetApi.TrimEnd('/') + "/uploaded/file", imageByte, new Dictionary<string, object>
                            {
                                ["fileName"] = Path.GetFileName(file),
                                ["filePath"] = LaneNoMark
                            });
                            if (string.IsNullOrEmpty(resultString))
                            {
                                continue;
                            }
                            var model = Json.ToObject<ReturnMsg>(resultString);
                            if (model.code != 200)
                            {
                                logErr.Trace("获取图片和视频：文件写入成功，返回失败" + model.msg);
                                continue;
                            }
                            imageArray.Add(new UpLoadRalvolinDataModel.ImageArray
                            {
                                imageName = imageName + ".jpg",
                                imageFeature = imageFeature,
                                imageUrl = model.msg
                            });
                        }
                        catch (Exception ex)
                        {
                            logErr.Trace(string.Format("获取图片和视频：文件写入异常：{0}", ex));
                        }
                    }
                    else
                    {
                        // In local mode, the .jpg file content is gzip-decompressed and read as
                        // UTF-8 text that already holds the Base64 image; it is not re-encoded.
                        byte[] deconpress = GZipUtils.Decompress(imageByte);
                        string imageBase64 = Encoding.UTF8.GetString(deconpress);
                        imageArray.Add(new UpLoadRalvolinDataModel.ImageArray
                        {
                            imageName = imageName + ".jpg",
                            imageFeature = imageFeature,
                            imageBase64 = imageBase64
                        });
                    }
                }

                // Videos use the same folder layout under their own root. A missing folder or
                // missing .avi files fails the call even though images were found.
                string videoDir = Path.Combine(fileaddressnew, weighingDataID.Substring(0, 4), weighingDataID.Substring(0, 6), weighingDataID.Substring(0, 8));
                if (!Directory.Exists(videoDir))
                {
                    return false;
                }

                string[] videoFiles = FileHelper.GetFiles(videoDir, weighingDataID + "*.avi", SearchOption.TopDirectoryOnly);
                if (videoFiles == null || videoFiles.Length < 1)
                {
                    return false;
                }

                foreach (string file in videoFiles)
                {
                    string videoName = Path.GetFileName(file);
                    byte[] videoByte = StaticClass.FileToByte(file);
                    if (videoByte == null)
                    {
                        return false;
                    }

                    // In remote mode, videos are not uploaded. The URL refers to the file by name,
                    // and the bytes were read only to pass the null check.
                    if (priberaImageVideoGetPath == "http://203.0.113.4/dir")
                    {
                        videoArray.Add(new UpLoadRalvolinDataModel.VideoArray
                        {
                            videoName = videoName,
                            videoUrl = priberaImageVideoGetApi.TrimEnd('/') + "/pic/ftpFile?ftpUrl=" + videoName + "&userId=" + LaneNoMark
                        });
                    }
                    else
                    {
                        // In local mode, the raw video bytes are embedded as Base64.
                        videoArray.Add(new UpLoadRalvolinDataModel.VideoArray
                        {
                            videoName = videoName,
                            videoBase64 = Convert.ToBase64String(videoByte)
                        });
                    }
                }
                // Reached only after both loops. In remote mode the image list can still be empty
                // here, which the callers check.
                return true;
            }
            catch (Exception ex)
            {
                logResult.Trace($"获取图片和视频：{weighingDataID}；原因：{ex.Message}。");
                return false;
            }
        }

        /// <summary>
        /// 转Base64字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static string CreateBase64String(string str)
        {
            // UTF-8 bytes converted to Base64; if the conversion throws, the original text is
            // returned unchanged.
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            try
            {
                str = Convert.ToBase64String(bytes);
            }
            catch
            {
            }
            return str;
        }

        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns></returns>
        private static string GetSystemTimeStamp()
        {
            // Current UTC time as Unix seconds in decimal text; the Int64 conversion leaves the
            // value unchanged.
            return Convert.ToInt64(new DateTimeOffset(DateTime.UtcNow).ToUnixTimeSeconds()).ToString();
        }

        #endregion
    }
}
