/*
 * Uploads weighing records, with their pictures and videos, to two remote HTTP endpoints, and
 * sends a periodic liveness request to a third. Each upload runs on its own background thread. The
 * DataRow becomes a request model, GetImageVideo collects media from dated folders, and the model
 * is serialized to JSON, Base64-encoded by EncodeBase64 and sent through the inherited Post
 * together with the authorization id. Progress and outcome are written back to the
 * weight_information row with the same serial number: gd_* columns for one endpoint and ec_*
 * columns for the other. Two static failure counters, each guarded by its own lock object, are
 * shared by every instance and thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Weighing.BLL;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Text;
using System.Timers;
using NLog;
using ArxOne.MrAdvice.Aspect;
using ArxOne.MrAdvice.Advice;
using System.Web;
using System.Runtime.Caching;

namespace Weighing.Pribera
{
    [Aop]
    public partial class UpLoadRalvolinData:PostBase
    {

        #region 参数
        // 高速用途非现场执法访问地址
        protected string _gdurl;
        // 外廓尺寸检测&预警接口访问地址
        protected string _czurl;
        // 活体检测接口地址
        protected string _aliveUrl;
        // 授权码
        protected string _authorizeId;
        // 查验设备编码
        protected static string _checkId;
        // 索引编码
        protected static string _indexCode;
        // 主键前缀
        protected static string _prefix;
        // 图片上传方式(base64-接口图片数据传输使用base64编码 | url-上传之后使用URL)
        protected static string _fileUploadMode;
        // 图片上传接口地址
        protected static string _fileUploadUrl;
        // 图片存储主路径
        protected string _picturePath;
        // 视频存储主路径
        protected string _videoPath;
        // 图片存储主路径
        protected string _efPictruePath;
        // 视频存储主路径
        protected string _efVideoPath;
        // 车道号
        protected string _laneNum;
        // 是否写出程投中心日志
        protected bool _isWritePriberaLog;
        // 保存广东省高速非现场执法接口
        protected bool _isSave2Gdzc;
        // 程投中心接口超时时间，单位秒
        protected int _zcReqTimeout;

        #endregion

        #region 参数

        //日志器
        protected Logger gdLogger;
        /// <summary>
        /// Receives service-level failures such as an unreachable endpoint or a bad reply;
        /// per-record traces and upload results go to gdLogger.
        /// </summary>
        protected Logger gdErrLogger;
        /// <summary>
        /// Read by the timer callback: while true, no heartbeat is started, and the callback itself
        /// sets it back to false after more than ten heartbeat slots.
        /// </summary>
        protected bool isLoading = false;
        /// <summary>
        /// Counts heartbeat slots since the last heartbeat was started; it is reset to 0 whenever a
        /// heartbeat is sent or the isLoading timeout fires.
        /// </summary>
        protected int timeOutCount = 0;
        /// <summary>
        /// Tick counter for the timer; it runs from 0 to 35999 and then wraps to 0.
        /// </summary>
        protected int count = 0;
        #endregion

        /// <summary>
        /// Init runs before any upload or heartbeat can use the instance fields it prepares.
        /// </summary>
        public UpLoadRalvolinData()
        {
            Init();
        }

        /// <summary>
        /// Runs once per process before the first use of the type, so every instance shares these
        /// values. _indexCode is the check id with "02" appended (id "X" gives "X02"). _prefix is
        /// the same check id, so each dataId is that id followed by the serial number.
        /// </summary>
        static UpLoadRalvolinData()
        {
            _checkId = SysOptions.Instance.PriberaId;
            _indexCode = _checkId + "02";
            _prefix = SysOptions.Instance.PriberaId;
            _fileUploadMode = SysOptions.Instance.FileUploadMode;
            _fileUploadUrl = string.Empty;
        }

        /// <summary>
        /// lockObj1 guards gd_failureCount and lockObj2 guards ec_failureCount. Both counters are
        /// static, so failures on different rows and different threads add to the same count.
        /// </summary>
        private static object lockObj1 = new object();
        private static object lockObj2 = new object();
        private static int gd_failureCount = 0;
        private static int ec_failureCount = 0;


        #region 心跳

        /// <summary>
        /// Start and Stop only toggle Enabled on this field, so it must already hold a timer;
        /// otherwise they throw NullReferenceException.
        /// </summary>
        public System.Timers.Timer timer;//声明计时器

        /// <summary>
        /// Each tick adds one to count. Because count wraps at 36000 and the branch fires when
        /// count % 300 == 0, a heartbeat slot comes at counts 0, 300, 600 … 35700, which is 120
        /// slots per wrap.
        /// </summary>
        private void OnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            // The wrap is done before the modulo test, so a count that reached 36000 is treated as
            // 0 and still opens a slot.
            if (count == 36000)
            {
                count = 0;
            }
            if (count % 300 == 0)
            {
                // A heartbeat is started only while isLoading is false. Starting one also clears
                // the stall counter.
                if (!isLoading)
                {
                    timeOutCount = 0;
                    SendHeartbeatThread();
                }
                // If isLoading stays true, timeOutCount rises by one per slot. The slot that sees
                // 11 clears both values, and the following slot can send again.
                if (timeOutCount > 10)
                {
                    timeOutCount = 0;
                    isLoading = false;
                }
                timeOutCount++;
            }
            count = count + 1;
        }
        public void Start()
        {
            timer.Enabled = true;
        }
        public void Stop()
        {
            timer.Enabled = false;
        }

        /// <summary>
        /// Cached singleton settings. The gd upload reads the POST content type and the
        /// Base64-request log switch from it.
        /// </summary>
        private readonly SysOptions sysOption = SysOptions.Instance;

        /// <summary>
        /// 发送心跳Thread
        /// </summary>
        public void SendHeartbeatThread()
        {
            // A background thread keeps the timer callback short and does not keep the process
            // alive at shutdown. Each call starts a new thread without waiting for earlier ones.
            new Thread(new ThreadStart(SendHeartbeat)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// 发送心跳
        /// </summary>
        protected virtual void SendHeartbeat()
        {
            try
            {
                // The inner JSON holds the index code and the local time. It is Base64-encoded and
                // sent under "request" next to the plain authorization id.
                var data = JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    {
                        "indexCode",
                        _indexCode
                    },
                    {
                        "timestamp",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                    }
                });
                var dictParam = new Dictionary<string, object>
                {
                    {"authorizedId", _authorizeId},
                    {
                        "request",
                        EncodeBase64(data)
                    }
                };

                // An empty or null reply is treated below as the service being unreachable. A
                // non-empty reply must deserialize to ReturnMsg.
                var result = this.Post(_aliveUrl, string.Empty, dictParam, false, false);
                if (_isWritePriberaLog)
                {
                    gdLogger.Trace("活体检测入库：" + result + "; url：" + _aliveUrl);
                }

                if (string.IsNullOrEmpty(result))
                {
                    gdErrLogger.Trace("项目组内网服务访问失败，请确认当前服务IP以及授权码正确！");
                    return;
                }

                // A code of 0 means the heartbeat was accepted and nothing more is done. Any other
                // code is only logged.
                var resultObj = JsonConvert.DeserializeObject<ReturnMsg>(result);
                if (resultObj.code != 0)
                {
                    gdErrLogger.Trace(string.Format("项目组内网接口返回错误代码 >{0:D} < ,错误信息 >{1}< ！", resultObj.code, resultObj.msg));
                }

            }
            catch (Exception ex)
            {
                // Catches every failure of the heartbeat, including an exception while reading a
                // null deserialized reply, so the background thread never ends with an unhandled
                // exception.
                gdErrLogger.Trace("项目组广东高速服务访问失败, err:" + ex.Message);
            }

        }

      #endregion


        #region 上传称重数据

        /// <summary>
        /// 上传称重数据Thread
        /// 执行上传之前，调用 程投中心活体检测接口
        /// </summary>
        /// <param name="dr">称重数据</param>
        public void UpLoadDataThread(DataRow dr)
        {
            // The lambda captures dr and reads it on the new thread after this method has
            // returned, so the caller must not change the row at the same time. The bool result of
            // UpLoadData is discarded.
            new Thread(new ThreadStart(() =>
            {
                UpLoadData(dr);
            })) { IsBackground = true }.Start();

        }

        /// <summary>
        /// 上传称重数据
        /// </summary>
        /// <param name="dr">称重数据</param>
        /// <returns>是否成功</returns>
        protected virtual bool UpLoadData(DataRow dr)
        {

            // Missing values get placeholders: goods type "0", plate "未检出" (not detected) and
            // colour "0". The colour string is later mapped to the PlateColor enum.
            string sn = ConvertHelper.GetString(dr["Serial_number"]);
            var jcTime = ConvertHelper.GetDateTime(dr["checkTime"]);
            string goodsType = ConvertHelper.GetString(dr["Loads"]);
            goodsType = string.IsNullOrEmpty(goodsType) ? "0" : goodsType;
            string plateNo = ConvertHelper.GetString(dr["CarNum"]);
            plateNo = !string.IsNullOrEmpty(plateNo) ? plateNo : "未检出";
            string colorNum = ConvertHelper.GetString(dr["CarNum_Color"]);
            colorNum = !string.IsNullOrEmpty(colorNum) ? colorNum : "0";

            // The axle count is taken from AxleType with the "多轴" text removed, so "6多轴" becomes
            // "6" and then 6.
            int axleNum = ConvertHelper.GetInt(ConvertHelper.GetString(dr["AxleType"]).Replace("多轴", string.Empty));

            // weightSpec and LimitWeight read the same column. weightSpec may be scaled below, but
            // LimitWeight stays unscaled and is used only for the load-rate ratio.
            double weightSpec = ConvertHelper.GetDouble(dr["LimitWeight"]);
            double vehicleWeight = ConvertHelper.GetDouble(dr["Weigh"]);
            double LimitWeight = ConvertHelper.GetDouble(dr["LimitWeight"]);
            // 超限质量，车辆实际载质量超过核定载质量的部分
            double overweight = ConvertHelper.GetDouble(dr["OverWeight"]);
            // 车辆实际轮胎数
            int tyreNums = dr["TyreNum"] == DBNull.Value ? 12 : ConvertHelper.GetInt(dr["TyreNum"]);
            // 是否超限（0-否；1-是）
            int isOverWeight = (overweight > 0) ? 1 : 0;
            // 使用Double.ToString()将数字转换为百分比
            string loadRate = (LimitWeight > 0 ? vehicleWeight / LimitWeight : 0).ToString("p1");
            // The ratio is computed before any scaling, so it is unaffected by units. For example,
            // Weigh 55 and LimitWeight 49 give loadRate of about 112.2%. With XDW "kg" (trimmed,
            // any case), the three sent weights are multiplied by 1000, so 55 becomes 55000.
            if (ConvertHelper.GetString(dr["XDW"]).Trim().ToLower() == "kg")
            {
                weightSpec *= 1000;
                vehicleWeight *= 1000;
                overweight *= 1000;
            }



            try
            {
                var jsonData = new List<UpLoadRalvolinDataModel.ImageArray>();
                var videoData = new List<UpLoadRalvolinDataModel.VideoArray>();

                // "\\00\\" is passed as the media source. In url mode GetImageVideo uses it as the
                // authorizedId of each image upload and of each video URL.
                bool isGot = GetImageVideo(sn, _picturePath, _videoPath, "\\00\\", ref jsonData, ref videoData);
                if (_isWritePriberaLog)
                {
                    if (jsonData != null && videoData != null)
                    {
                        gdLogger.Trace(string.Format("{0} ，获取图片数:{1}，视频数:{2}", sn, jsonData.Count, videoData.Count));
                    }
                    else
                    {
                        gdLogger.Trace(string.Concat("广东（高速非现场）接口: ", sn, "图片视频列表为空"));
                    }
                }

                // Any missing piece counts as a failure: no success flag, or no image, or no
                // video. Counts are consecutive across rows. If rows A, B and C fail, counts 1 to
                // 3 write nothing; D fails at count 4, which is above 3, and is marked done with
                // reason '视频图片为空' (pictures and videos empty). Every later failed row is marked
                // too until a success resets the counter.
                if (!isGot || jsonData == null || jsonData.Count < 1 || videoData == null || videoData.Count < 1)
                {
                    lock (lockObj1)
                    {
                        gd_failureCount++;
                        if (gd_failureCount > 3)
                        {
                            string sql2 = @"UPDATE weight_information SET gd_result_data='Y'
                                                       ,gd_result_time='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + @"'
                                                       ,gd_data_result_data='视频图片为空'
                                                 WHERE serial_number='" + SqlEscape(sn) + @"' ";
                            weight_informationBLL.Instance.Execute(sql2, new object[] { });
                        }
                    }
                    // This early return skips the '视频图片处理失败' (processing failed) update at the end
                    // of the method, so the row keeps whatever status it had unless the counter
                    // marked it.
                    return false;

                }
                else
                {

                    lock (lockObj1)
                    {
                        gd_failureCount = 0;  //超过3次后 ，只要有一次查不到数据导入成功数据，就重置计数器
                    }

                    // Marks the row as in progress (视频图片处理中) before the request, so a crash during
                    // the send leaves that status behind.
                    string sql = "UPDATE weight_information "
                                      + "  SET gd_data_result_data= '视频图片处理中' "
                                      + "     ,gd_result_time='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + @"'"
                                      + " WHERE serial_number='" + SqlEscape(sn) + @"'";
                    weight_informationBLL.Instance.Execute(sql, new object[] { });
                }




                // 限时时间戳生成
                var timestamp = GetTimestamp();
                // The model carries the media lists and fixed values for fields the row does not
                // supply, such as plate type 99 and speed 0.
                UpLoadRalvolinDataModel.VehicleData vehicleData;
                vehicleData = new UpLoadRalvolinDataModel.VehicleData
                {
                    dataId = _prefix + sn,
                    checkId = _checkId,
                    indexCode = _indexCode,
                    checkTime = jcTime,            //--查验时间
                    goodsType = goodsType,         // --货物类型，参照《大件物品分类表》
                    plateNo = plateNo,             //--车牌号码
                    plateColor = EnumHelper.GetEnumModelValue<UpLoadRalvolinDataModel.PlateColor>(colorNum),    //--车牌颜色
                    plateType = 99,
                    vehicleColor = "未知",           // --车身颜色，Sys_VehicleColor表
                    vehicleType = "汽车",            //--车辆型号，Sys_VehicleType表
                    vehicleBrand = "0",           //--车辆品牌，Sys_VehiclkeBrand表
                    laneNo = _laneNum.PadLeft(2, '0'),       //--过车地点，Dat_TollStation表
                    isDangerous = 0,         // --是否危化车，Dat_VehicleCheckData表
                    axleNum = axleNum,             //--车实际轴数
                    axleModel = "多轴",          //--车轴模式，Sys_AxleModel表
                    tyreNums = tyreNums,             // --实际轮胎数
                    limitWeight = weightSpec,           //--质量限值（KG）
                    vehicleWeight = vehicleWeight,       //--质量参数，整车重量(KG)
                    isOverWeight = isOverWeight,         // --是否超限
                    overWeight = overweight,         //--超限质量（KG）
                    loadRate = loadRate,          //--载重率
                    vehicleSpeed = 0,      // --过车速度，单位 : 米/小时
                    imageArray = jsonData,             //--抓拍图片数据，与视频文件二选一必填
                    videoArray = videoData                                                //--附加视频文件，与图片二选一必填  
                };

                // Makes every DateTime property, such as checkTime, serialize as local "yyyy-MM-dd
                // HH:mm:ss" instead of the default ISO form.
                var timeFormat = new IsoDateTimeConverter() { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };


                string returnstr;
                // The full model, media included, is serialized here. This Base64 text is what the
                // request carries.
                var data = JsonConvert.SerializeObject(vehicleData, timeFormat);
                var dictParam = new Dictionary<string, string>
                {
                    {"authorizedId", _authorizeId},
                    {
                        "request",
                        EncodeBase64(data)
                    }
                };

                // When this option is on, the authorization id is URL-encoded as UTF-8 before
                // sending. The heartbeat always sends it as is.
                if (Options.CzAuthorizeIdEnCode)
                {
                    dictParam["authorizedId"] = HttpUtility.UrlEncode(_authorizeId, Encoding.UTF8);
                }

                // An extra form field sent only when the flag is set.
                if (_isSave2Gdzc)
                {
                    dictParam["isGdzc"] = "1";
                }
                // The counts are taken before the lists may be cleared, so the log can still
                // report how many files were found.
                var imgCount = vehicleData.imageArray.Count;
                var videoCount = vehicleData.videoArray.Count;

                // The request was already serialized above, so clearing the arrays here only keeps
                // Base64 media out of the logged copy jsonData1. In url mode the log also shows
                // the URLs.
                if (_fileUploadMode != "url")
                {
                    vehicleData.imageArray = null;
                    vehicleData.videoArray = null;
                }
                var jsonData1 = JsonConvert.SerializeObject(vehicleData, timeFormat);

                // Logs the Base64 request with the authorization id masked as "******".
                if (sysOption.IsWritePriberaBase64Log)
                {
                    LogHelper.Write(sn, string.Format("当前接口:{0}，路径:{1}，授权码:{2}，请求数据（未加密）:{3}", "广东高速非现场执法接口", _gdurl, "******", dictParam["request"]), true);
                }

                if (_isWritePriberaLog)
                {
                    gdLogger.Trace(string.Format("用户请求数据： —{0}—contentType{1}---\r\n当前接口:广东高速非现场执法接口，路径:{2}，授权码:{3}，请求数据:{4}，图片数:{5}，视频数:{6}", sn, sysOption.PostContentType, _gdurl, "******", jsonData1, imgCount, videoCount));
                }

                // The reply is a JSON string. An empty or null result falls through to the failure
                // update.
                returnstr = Post(_gdurl, dictParam, false, _zcReqTimeout, sysOption.PostContentType);

                if (_isWritePriberaLog)
                {
                    gdLogger.Trace(string.Concat(sn, "---广东（非现场执法）接口，路径:", _gdurl, "，返回结果:", returnstr));
                }


                if (!string.IsNullOrEmpty(returnstr))
                {
                    var success = JsonConvert.DeserializeObject<UpLoadRalvolinDataModel.ReturnMsg>(returnstr);
                    // Accepted means rscode 200 without "错误" (error) in the message, or rscode 500
                    // whose message says "数据已存在" (data already exists), which treats a duplicate
                    // as done. A null rsmsg throws here and ends in the failure path.
                    if ((success.rscode == 200 && !success.rsmsg.Contains("错误")) || (success.rscode == 500 && success.rsmsg.Contains("数据已存在")))
                    {
                        string gdResultTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                        string sql = @"UPDATE weight_information SET gd_result_data='Y'
                                               ,gd_result_time='" + gdResultTime + @"'
                                               ,gd_data_result_data='图片视频获取成功'
                                         WHERE serial_number='" + SqlEscape(sn) + @"' ";
                        // True is returned only when the update changed at least one row.
                        // Otherwise the method logs and falls through, and the row is marked
                        // failed even though the service accepted it.
                        if (weight_informationBLL.Instance.Execute(sql, new object[] { }) > 0)
                        {
                            gdLogger.Trace(string.Format("{0}----  广东（高速非现场）接口，上传成功, 返回的状态码为：{1}  --", sn, success.rscode));
                            return true;
                        }
                        gdLogger.Trace("广东（高速非现场）接口: " + sn + "上传成功， 数据库操作错误");
                    }
                    else
                    {
                        // Rejected replies are logged with errorCode and rsmsg and then get the
                        // failure update below.
                        gdLogger.Trace(String.Concat("广东（高速非现场）接口返回错误代码：", success.errorCode, "， 错误信息：", success.rsmsg));
                    }

                }
            }
            catch (Exception ex)
            {
                // Catches exceptions from media collection, serialization, the HTTP call, JSON
                // parsing and the database updates alike.
                gdLogger.Trace("广东（高速非现场）接口: " + sn + "上传异常:" + ex.Message);
            }

            // Reached after any non-success. Only the status text and time change; gd_result_data
            // is left as it was. The try keeps a database error from ending the background thread.
            try
            {
                string sql = "UPDATE weight_information "
                             + "  SET gd_data_result_data= '视频图片处理失败' "
                             + "     ,gd_result_time='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + @"'"
                             + " WHERE serial_number='" + SqlEscape(sn) + @"'";
                weight_informationBLL.Instance.Execute(sql, new object[] { });
            }
            catch (Exception e)
            {
                gdLogger.Trace("广东接口数据库更新错误: " + e.Message);
            }

            return false;

        }

        #endregion


        #region 外廓尺寸检测预警

        /// <summary>
        /// 上传称重数据Thread
        /// </summary>
        /// <param name="dr">称重数据</param>
        public void UpLoadOutVehicleDataThread(DataRow dr)
        {
            // Same threading pattern as UpLoadDataThread; the result is discarded and dr is read
            // on the new thread.
            new Thread(new ThreadStart(() =>
            {
                UpLoadOutVehicleData(dr);
            })) { IsBackground = true }.Start();
        }
        /// <summary>
        /// 上传称重数据
        /// </summary>
        /// <param name="dr">称重数据</param>
        /// <returns>是否成功</returns>
        protected virtual bool UpLoadOutVehicleData(DataRow dr)
        {

            // An empty serial stops here before any folder or database work, with nothing written
            // to the row.
            string sn = ConvertHelper.GetString(dr["Serial_number"]);
            if (string.IsNullOrEmpty(sn))
            {
                gdErrLogger.Error("Serial_number 为空！");
                return false;
            }
            // Traced on every call, whatever the value of _isWritePriberaLog.
            gdLogger.Trace(string.Format("{0} ，同步入查验接口超时标志字段值为{1}", sn, _isWritePriberaLog));
            // sh identifies the matching entry record. It becomes checkDataId in the request and
            // is the key for the ec_sh link written after success.
            string sh = ConvertHelper.GetString(dr[@"sh"]);
            var jcTime = ConvertHelper.GetDateTime(dr["checkTime"]);
            var inTime = ConvertHelper.GetDateTime(dr["checkDataTime"]);
            var checkTime = ConvertHelper.GetDateTime(dr["CarInTime"]);


            // The variable names cross the columns: inTime is read from checkDataTime and
            // checkTime from CarInTime. costTime is the floored number of minutes between them.
            // 10:00:00 to 10:31:40 gives 31.67, then 31, and isOverTime 1; exactly 30 minutes
            // gives 0, and a negative gap floors downward.
            int outTime = ConvertHelper.GetInt(Math.Floor(checkTime.Subtract(inTime).TotalMinutes));
            var isOverTime = outTime > 30 ? 1 : 0;
            string goodsType = ConvertHelper.GetString(dr["Loads"]);
            goodsType = string.IsNullOrEmpty(goodsType) ? "0" : goodsType;
            string plateNo = ConvertHelper.GetString(dr["CarNum"]);
            plateNo = !string.IsNullOrEmpty(plateNo) ? plateNo : "未检出";
            string colorNum = ConvertHelper.GetString(dr["CarNum_Color"]);
            colorNum = !string.IsNullOrEmpty(colorNum) ? colorNum : "0";

            // The axle text and the weights are handled exactly as in UpLoadData.
            int axleNum = ConvertHelper.GetInt(ConvertHelper.GetString(dr["AxleType"]).Replace("多轴", string.Empty));

            double weightSpec = ConvertHelper.GetDouble(dr["LimitWeight"]);
            double vehicleWeight = ConvertHelper.GetDouble(dr["Weigh"]);
            double LimitWeight = ConvertHelper.GetDouble(dr["LimitWeight"]);
            // 超限质量，车辆实际载质量超过核定载质量的部分
            double overweight = ConvertHelper.GetDouble(dr["OverWeight"]);
            // 车辆实际轮胎数
            int tyreNums = dr["TyreNum"] == DBNull.Value ? 12 : ConvertHelper.GetInt(dr["TyreNum"]);
            // 是否超限（0-否；1-是）
            int isOverWeight = (overweight > 0) ? 1 : 0;
            // 使用Double.ToString()将数字转换为百分比
            string loadRate = (LimitWeight > 0 ? vehicleWeight / LimitWeight : 0).ToString("p1");
            // Scaling again happens after loadRate is fixed, so only the sent weights change.
            if (ConvertHelper.GetString(dr["XDW"]).Trim().ToLower() == "kg")
            {
                weightSpec *= 1000;
                vehicleWeight *= 1000;
                overweight *= 1000;
            }



            try
            {

                var jsonData = new List<UpLoadRalvolinDataModel.ImageArray>();
                var videoData = new List<UpLoadRalvolinDataModel.VideoArray>();
                // A single placeholder axle with all values 0 is always sent.
                var axleDataArray = new List<UpLoadRalvolinDataModel.AxleArray>();
                axleDataArray.Add(new UpLoadRalvolinDataModel.AxleArray { axleNo = 1, axleDistance = 0, axleInfo = 0, axleSpeed = 0 });
                // Uses the ef picture and video roots and source "02". Failures add to
                // ec_failureCount under lockObj2, separate from the gd counter, and a fourth
                // consecutive failure marks the row's ec_* columns done.
                if (!GetImageVideo(sn, _efPictruePath, _efVideoPath, "02", ref jsonData, ref videoData) || jsonData == null || jsonData.Count<1 || videoData == null || videoData.Count<1)
                {
                    lock (lockObj2)
                    {
                        ec_failureCount++;
                        if (ec_failureCount > 3)
                        {
                            string sql2 = @"UPDATE weight_information SET ec_result_data='Y'
                                                       ,ec_result_time='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + @"'
                                                       ,ec_data_result_data='视频图片为空'
                                                 WHERE serial_number='" + SqlEscape(sn) + @"' ";
                            weight_informationBLL.Instance.Execute(sql2, new object[] { });
                        }
                    }

                    gdLogger.Trace(string.Format("外廓尺寸检测&预警接口，图片视频获取失败——{0}", sn));
                    return false;

                }
                else
                {

                    lock (lockObj2)
                    {
                        ec_failureCount = 0;  //超过3次后 ，只要有一次查不到数据导入成功数据，就重置计数器
                    }

                    // Status in progress on the ec_* columns, written before the request is built.
                    string sql = "UPDATE weight_information "
                                  + "  SET ec_data_result_data= '视频图片处理中' "
                                  + "     ,ec_result_time='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + @"'"
                                  + " WHERE serial_number='" + SqlEscape(sn) + @"'";
                    weight_informationBLL.Instance.Execute(sql, new object[] { });
                }

                // 限时时间戳生成
                GetTimestamp();
                UpLoadRalvolinDataModel.OutVehicleData vehicleData;
                // outTime is the CarInTime value as text. checkDataId links to the entry record
                // through _prefix plus sh, while dataId uses this record's own serial.
                vehicleData = new UpLoadRalvolinDataModel.OutVehicleData
                {
                    dataId = _prefix + sn,
                    checkId = _checkId,
                    indexCode = _indexCode,
                    outPlateNo = plateNo,
                    isOverTime = isOverTime,                     // 超时进入时间
                    costTime = outTime,
                    outTime = checkTime.ToString("yyyy-MM-dd HH:mm:ss"),
                    //--进站数据
                    checkDataId = _prefix + sh,           //--外键id
                    checkTime = jcTime,            //--查验时间
                    goodsType = goodsType,         // --货物类型，参照《大件物品分类表》
                    plateNo = plateNo,             //--车牌号码
                    plateColor = EnumHelper.GetEnumModelValue<UpLoadRalvolinDataModel.PlateColor>(colorNum),    //--车牌颜色
                    plateType = 99,
                    vehicleColor = "未知",           // --车身颜色，Sys_VehicleColor表
                    vehicleType = "汽车",            //--车辆型号，Sys_VehicleType表
                    vehicleBrand = "0",           //--车辆品牌，Sys_VehiclkeBrand表
                    laneNo = _laneNum.PadLeft(2, '0'),       //--过车地点，Dat_TollStation表
                    isDangerous = 0,         // --是否危化车，Dat_VehicleCheckData表
                    axleNum = axleNum,             //--车实际轴数
                    axleModel = "多轴",          //--车轴模式，Sys_AxleModel表
                    tyreNums = tyreNums,             // --实际轮胎数
                    limitWeight = weightSpec,           //--质量限值（KG）
                    vehicleWeight = vehicleWeight,       //--质量参数，整车重量(KG)
                    isOverWeight = isOverWeight,         // --是否超限
                    overWeight = overweight,         //--超限质量（KG）
                    loadRate = loadRate,          //--载重率
                    vehicleSpeed = 0,      // --过车速度，单位 : 米/小时

                    axleArray = axleDataArray,
                    imageArray = jsonData,             //--抓拍图片数据，与视频文件二选一必填
                    videoArray = videoData                                            //--附加视频文件，与图片二选一必填   
                };

                var timeFormat = new IsoDateTimeConverter() { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };

                // The request is serialized with the media before the arrays are cleared below, as
                // in the gd upload.
                var data = JsonConvert.SerializeObject(vehicleData, timeFormat);
                var dictParam = new Dictionary<string, string>
                {
                    {"authorizedId", _authorizeId},
                    {
                        "request",
                        EncodeBase64(data)
                    }
                };

                if (Options.CzAuthorizeIdEnCode)
                {
                    dictParam["authorizedId"] = HttpUtility.UrlEncode(_authorizeId, Encoding.UTF8);
                }

                if (_isSave2Gdzc)
                {
                    dictParam["isGdzc"] = "1";
                }


                // Counts are taken before clearing so the log can still show them.
                var imgCount = vehicleData.imageArray.Count;
                var videoCount = vehicleData.videoArray.Count;

                if (_fileUploadMode != "url")
                {
                    vehicleData.imageArray = null;
                    vehicleData.videoArray = null;
                }

                // Only the log copy is serialized without media in base64 mode.
                var logData = string.Empty;
                logData = JsonConvert.SerializeObject(vehicleData, timeFormat);

                if (_isWritePriberaLog)
                {
                    gdLogger.Trace(string.Format("用户请求数据： —{0}—\r\n当前接口:广东高速外廓尺寸检测&预警接口，路径:{1}，请求数据:{2}，图片数:{3}，视频数:{4}", sn, _czurl, logData, imgCount, videoCount));
                }


                // This call passes no content type, unlike the gd upload.
                var returnstr = Post(_czurl, dictParam, false, _zcReqTimeout);

                if (_isWritePriberaLog)
                {
                    gdLogger.Trace(sn + "---广东（A车轮廓仪）接口返回结果:" + returnstr);
                }

                if (!string.IsNullOrEmpty(returnstr))
                {
                    var success = JsonConvert.DeserializeObject<UpLoadRalvolinDataModel.ReturnMsg>(returnstr);
                    // Besides the gd rules, a 500 whose message says "检测数据不存在" (inspection data
                    // does not exist) is also accepted.
                    if ((success.rscode == 200 && !success.rsmsg.Contains("错误")) || (success.rscode == 500 && (success.rsmsg.Contains("数据已存在") || success.rsmsg.Contains("检测数据不存在"))))
                    {
                        gdLogger.Trace(sn + "---广东（A车轮廓仪）接口上传成功 ---");
                        string sql = "UPDATE weight_information "
                                         + "  SET ec_result_data='Y' "
                                         + "     ,ec_data_result_data= '图片视频获取成功' "
                                         + "     ,ec_result_time='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + @"'"
                                         + " WHERE serial_number='" + SqlEscape(sn) + @"'";
                        // The status update has to change at least one row before the link is
                        // written and true is returned. If it changes none, the method logs and
                        // falls through to the failure update.
                        if (weight_informationBLL.Instance.Execute(sql, new object[] { }) > 0)
                        {
                            // The ec_sh link from the entry record (sh) to this serial is written
                            // only on a real 200, not on an accepted 500. On this success path the
                            // status is marked done before the return value reports the success.
                            if (success.rscode != 500)
                            {
                                // Writes this serial into ec_sh of every row whose sh matches, and
                                // that can be more than one row. Its result is not checked, and
                                // success is reported even if it changes nothing.
                                sql = @"UPDATE weight_information SET ec_sh='" + SqlEscape(sn) + @"'
                         WHERE sh='" + SqlEscape(sh) + @"'";
                                weight_informationBLL.Instance.Execute(sql, new object[] { });
                            }
                            return true;
                        }
                        gdErrLogger.Trace(string.Format("广东（A车轮廓仪）接口成功, 序列号对应到数据库失败 序列号：{0}", sn));
                    }
                    else
                    {
                        // Rejections go to the error logger with the serial, errorCode and rsmsg,
                        // and then get the failure status below.
                        gdErrLogger.Trace(string.Concat("广东（A车轮廓仪）接口：失败 上传世界数：", sn," 接口返回错误代码：", success.errorCode, "， 错误信息：", success.rsmsg));
                    }

                }
            }
            catch (Exception ex)
            {
                gdLogger.Trace("广东（A车轮廓仪）接口: " + sn + "上传异常:" + ex.Message);
            }

            // Failure status on the ec_* columns. ec_result_data is left as it was, and database
            // errors are caught and logged.
            try
            {
                string sql = "UPDATE weight_information "
                             + "  SET ec_data_result_data= '视频图片处理失败' "
                             + "     ,ec_result_time='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + @"'"
                             + " WHERE serial_number='" + SqlEscape(sn) + @"'";
                weight_informationBLL.Instance.Execute(sql, new object[] { });
            }
            catch (Exception e)
            {
                gdLogger.Trace("广东接口数据库更新错误: " + e.Message);
            }
            return false;
        }

        #endregion


        #region 功能函数

        /// <summary>
        /// 获取图片，视频文件及BASE64编码
        /// </summary>
        /// <param name="serialNumber">序列号</param>
        /// <param name="picPath">图片主路径</param>
        /// <param name="vPath">视频主路径</param>
        /// <param name="source">来源</param>
        /// <param name="imageArray">图片列表</param>
        /// <param name="videoArray">视频列表</param>
        /// <param name="carnum">车牌号码</param>
        /// <returns>是否获取成功</returns>
        public virtual bool GetImageVideo(string serialNumber, string picPath, string vPath, string source,
            ref List<UpLoadRalvolinDataModel.ImageArray> imageArray, ref List<UpLoadRalvolinDataModel.VideoArray> videoArray, string carnum = null)
        {
            // A null or empty serial returns false at once, and the caller's lists are left
            // untouched.
            if (string.IsNullOrEmpty(serialNumber))
            {
                return false;
            }

            try
            {
                // The folder comes from the first 4, 6 and 8 characters of the serial number. For
                // example, serial "12345678001" under picPath "D:/pic" gives
                // "D:/pic/1234/123456/12345678". A serial shorter than 8 characters makes
                // Substring throw, which the catch below turns into false.
                string date = Path.Combine(serialNumber.Substring(0, 4),
                              serialNumber.Substring(0, 6),
                              serialNumber.Substring(0, 8));

                // A missing picture folder fails the whole call before any list is filled.
                string path = Path.Combine(picPath, date);
                if (!Directory.Exists(path))
                {
                    LogHelper.Error("图片文件夹不存在: " + path);
                    return false;
                }

                //图片文件
                string[] files = FileHelper.GetFiles(path, serialNumber + "*.jpg", SearchOption.TopDirectoryOnly);
                LogHelper.Pribera(string.Format("获取图片，[文件夹]：{0}，[序列号]：{1}，[个数]：{2}", path, serialNumber, files.Length));
                // No "<serial>*.jpg" file in the folder's top level means failure.
                if (files == null || files.Length < 1)
                {
                    return false;
                }

                // Entries are appended to the caller's lists. An early return partway through
                // leaves the entries already added in place.
                for (int i = 0; i < files.Length; i++)
                {
                    string fileName = Path.GetFileNameWithoutExtension(files[i]);

                    // Removing the plate text changes both the sent imageName and the marker tests
                    // below.
                    if (!string.IsNullOrWhiteSpace(carnum))
                    {
                        fileName = fileName.Replace(carnum, string.Empty);
                    }

                    // A file that cannot be read fails the whole call. The bytes are used only by
                    // the url-mode upload; base64 mode reads the file again.
                    var imageBytes = KDImage.DecodeToBytes(files[i]);
                    if (imageBytes == null)
                    {
                        return false;
                    }

                    // The first marker that matches wins, so a name containing both "_Z_" and
                    // "_R_" gets "02". "_WJ_" counts only together with "_CWC". A name with no
                    // marker keeps "01".
                    string sCode = "01";
                    if (fileName.Contains("_Z_"))
                    {
                        sCode = "02";
                    }
                    else if (fileName.Contains("_WJ_") && fileName.Contains("_CWC"))
                    {
                        sCode = "03";
                    }
                    else if (fileName.Contains("_R_"))
                    {
                        sCode = "04";
                    }
                    else if (fileName.Contains("_CARBOTTOM_") || fileName.Contains("_TOP_") || fileName.Contains("_WIDTH_"))
                    {
                        sCode = "05";
                    }
                    else if (fileName.Contains("_C_"))
                    {
                        sCode = "01";
                    }
                    else if (fileName.Contains("_CP_"))
                    {
                        sCode = "07";
                    }
                    // In url mode each image is posted to "/image/upload" under _fileUploadUrl,
                    // with source as its authorizedId, and the returned data value is stored as
                    // imageUrl instead of Base64.
                    if (_fileUploadMode == "url")
                    {
                        try
                        {
                            var resultStr = Post(_fileUploadUrl.TrimEnd('/') + "/image/upload", imageBytes, new Dictionary<string, object>
                            {
                                {"fileName", Path.GetFileName(files[i])},
                                {"authorizedId", source}
                            });

                            LogHelper.Error("图片上传返回信息：");

                            // An empty reply, a code other than 200 or an exception skips only
                            // this image. The method can still return true with fewer images, or
                            // none, which the callers' Count checks catch.
                            if (string.IsNullOrEmpty(resultStr))
                            {
                                continue;
                            }

                            // A reply without "code" converts to 0 and is treated as a failed
                            // upload.
                            var result = JObject.Parse(resultStr);
                            if (Convert.ToInt32(result["code"]) != 200)
                            {
                                gdErrLogger.Trace(string.Format("图片上传失败，错误信息{0}", result["data"]));
                                continue;
                            }

                            imageArray.Add(new UpLoadRalvolinDataModel.ImageArray
                            {
                                imageName = fileName + ".jpg",
                                imageFeature = sCode,
                                imageUrl = result["data"].ToString()
                            });


                            continue;
                        }
                        catch (Exception ex)
                        {
                            gdErrLogger.Trace(string.Format("图片上传异常{0}", ex));
                            continue;
                        }
                    }
                    // Base64 mode embeds the encoded image directly in the entry.
                    var imageBase64 = KDImage.DecodeToBase64(files[i]); //读取图片内容并编码
                    imageArray.Add(new UpLoadRalvolinDataModel.ImageArray
                    {
                        imageName = fileName + ".jpg",
                        imageFeature = sCode,
                        imageBase64 = imageBase64
                    });
                }


                //视频文件
                string vPath0 = Path.Combine(vPath, date);
                // The videos use the same dated sub-path under the video root. A missing folder
                // returns false even though images were already added.
                if (!Directory.Exists(vPath0))
                {
                    return false;
                }

                // Any file beginning with the serial number matches, whatever its extension.
                var videoFiles = FileHelper.GetFiles(vPath0, serialNumber + "*", SearchOption.TopDirectoryOnly);
                if (videoFiles == null || videoFiles.Length < 1)
                {
                    return false;
                }

                foreach (var file in videoFiles)
                {
                    var fileName = Path.GetFileName(file);
                    // The whole video is read into memory. A null result fails the whole call.
                    var filebyte = StaticClass.FileToByte(file);

                    if (filebyte == null)
                    {
                        return false;
                    }

                    // In url mode videos are not uploaded. Each gets a link of the form
                    // "<base>/video/transfer/<fileName>?authorizedId=<source>", and the bytes read
                    // above serve only as an existence check.
                    if (_fileUploadMode == "url")
                    {
                        videoArray.Add(new UpLoadRalvolinDataModel.VideoArray
                        {
                            videoName = fileName,
                            videoUrl = _fileUploadUrl.TrimEnd('/') + "/video/transfer/" + fileName + "?authorizedId=" + source
                        });
                        continue;
                    }
                    videoArray.Add(new UpLoadRalvolinDataModel.VideoArray
                    {
                        videoName = fileName,
                        videoBase64 = Convert.ToBase64String(filebyte)
                    });
                }

                // Reached once both folders had at least one matching file. In url mode the image
                // list may still be empty if every upload was skipped.
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions here, including a serial shorter than 8 characters, are logged and
                // reported as false.
                gdLogger.Trace("获取图像文件出错,序列号：" + serialNumber + "；" + ex.Message);
                return false;
            }
        }



        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns>Unix格式时间戳</returns>
        protected virtual string GetTimestamp()
        {
            // Unix time in whole seconds, UTC, as a decimal string; the Int64 conversion leaves
            // the value unchanged.
            return Convert.ToInt64(DateTimeOffset.UtcNow.ToUnixTimeSeconds()).ToString();
        }

        /// <summary>
        /// Base64编码
        /// </summary>
        /// <param name="code">需要编码的字符串</param>
        /// <returns>编码后的字符串</returns>
        protected virtual string EncodeBase64(string code)
        {
            // Encodes the UTF-8 bytes of the text as Base64. A null input throws from GetBytes,
            // outside the try. If the Base64 step failed, the original text would be returned
            // unchanged.
            var bytes = Encoding.UTF8.GetBytes(code);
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
        /// SQL字符串转义
        /// </summary>
        /// <param name="value">字符串</param>
        /// <returns>转义后的字符串</returns>
        private static string SqlEscape(string value)
        {
            // Doubles each single quote for embedding in the SQL literals above, so "a'b" becomes
            // "a''b". Null stays null, which string concatenation turns into empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
    }
}
