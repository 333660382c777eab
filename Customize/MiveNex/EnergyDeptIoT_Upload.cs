/*
 * Uploads weighbridge data to a remote HTTP API in two streams: car plans are sent as coal bills,
 * and weight records are sent as a tare message and later a gross message. ReUpload refreshes the
 * UKey and GPS strings that every tare and gross message carries, then ReUploadAll sends car plans
 * first and weight records second. Each batch first resets failed states (at most once per five
 * minutes) and then loads the pending rows. It builds a model from preset lookup tables, posts it
 * as JSON through PostR, and writes an upload state back: 1 for accepted, 2 for no or unparsable
 * reply, 3 for rejected. ReUploadFor_WeightInfo stores a batch time, timestamp and directory in
 * instance fields, and the tare and gross converters read those fields to build the picture path.
 */
using System;
using System.IO;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;
using System.Collections.Concurrent;
using FluentFTP;

namespace Customize.MiveNex
{
    /// <summary>
    /// Process-wide uploader reached only through Instance, because the constructor is private. Its
    /// option properties, batch fields and reset timers are therefore shared by every caller.
    /// </summary>
    [CustomizeKey("B4C61DAB-74B0-4FD6-A980-3BBE3377F101", "鄂尔多斯能源局物联")]
    public class EnergyDeptIoT_Upload : Customizer
    {
        /// <summary>
        /// Lazily created single instance; it stays null until Instance is first read.
        /// </summary>
        private static EnergyDeptIoT_Upload _o;
        private readonly SysOptions _sysOptions = SysOptions.Instance;
        private readonly weight_informationBLL _weightInfoBLL = weight_informationBLL.Instance;
        #region 配置
        /// <summary>
        /// Access code sent as AccessCode in every model. PostR also needs it to be non-blank
        /// before it sends anything, and it is masked with asterisks in the logs.
        /// </summary>
        [Option("EEDSIoTSecrect")]
        public string ApiSecrect { get; set; }
        /// <summary>
        /// Base address that PostR joins to one of the route constants below; if it is blank,
        /// nothing is posted.
        /// </summary>
        [Option("EEDSIoTDomain")]
        public string ApiDomain { get; set; } = "http://203.0.113.10:6601";
        /// <summary>
        /// Passed to the weight-record query so that only rows for this value are fetched.
        /// </summary>
        [Option("EEDSIoTWeighingPN")]
        public int ApiWeighingPN { get; set; }
        /// <summary>
        /// Replaced by ReUpload on each run; copied into the Ukey field of tare and gross models.
        /// </summary>
        [Option("EEDSIoTUKey")]
        public string ApiUkey { get; set; }
        /// <summary>
        /// Replaced by ReUpload after the UKey read succeeds; copied into the Gps field of tare and
        /// gross models.
        /// </summary>
        [Option("EEDSIoGPS")]
        public string ApiGPS { get; set; }
        /// <summary>
        /// Route for car-plan bills. CheckCoalBill compares doc_url against this exact string to
        /// decide whether to convert the plan.
        /// </summary>
        public string ApiPostCoalBill { get; } = "/api/eeds-industry/interface/sysOrder/PostCoalBill";
        /// <summary>
        /// Route for tare messages. CheckR uses it both to pick ToTareEntity and to choose the log
        /// tag passed to SetZcUploadState.
        /// </summary>
        public string ApiPostTareInfo { get; } = "/api/eeds-industry/interface/sysOrderWeighData/PostTareInfo";
        /// <summary>
        /// Route for gross messages. CheckR picks ToGrossEntity when doc_url equals this string.
        /// </summary>
        public string ApiPostGrossInfo { get; } = "/api/eeds-industry/interface/sysOrderWeighData/PostGrossInfo";
        /// <summary>
        /// Site segment used both in the local directory and in the picture path of tare and gross
        /// models.
        /// </summary>
        private readonly string _localServerWeighRecord = "SITEID11150200000046";
        /// <summary>
        /// Batch time formatted "yyyyMMddHHmmssfff"; it is set once per ReUploadFor_WeightInfo run,
        /// so every record in one batch shares the same directory.
        /// </summary>
        private string _uploadTime;
        /// <summary>
        /// Batch timestamp that forms part of the picture file name; like _uploadTime, it is shared
        /// by all records of a batch.
        /// </summary>
        private string _timestamp;
        /// <summary>
        /// Per-record local directory, set just before the tare or gross upload of that record. The
        /// converters read it when building the picture path.
        /// </summary>
        private string _localActionDir;
        private readonly int FTPCD = 8891;
        private readonly string _ftpServer = "203.0.113.10";
        private readonly string _ftpUser = "ftpuser";
        /// <summary>
        /// Time of the last weight-record reset. It starts at DateTime.MinValue, so the first
        /// ResetFailedStateForWeightInfo call always resets.
        /// </summary>
        public DateTime _lastFailureResetTime;
        /// <summary>
        /// Separate timer for car-plan resets, so the two resets never block each other's
        /// five-minute window.
        /// </summary>
        private DateTime _lastCarPlanFailureResetTime;
        /// <summary>
        /// Guards only the creation of the single instance.
        /// </summary>
        public static readonly object _lock = new object();
        public static EnergyDeptIoT_Upload Instance
        {
            get
            {
                // The first check skips the lock once the instance exists. The second check inside
                // the lock stops two threads that both saw null from creating two instances.
                if (null == _o)
                {
                    lock (_lock)
                    {
                        if (null == _o)
                            _o = new EnergyDeptIoT_Upload();
                    }
                }
                return _o;
            }
        }
        #endregion
        /// <summary>
        /// Private, so the only way to get an instance is the Instance property.
        /// </summary>
        private EnergyDeptIoT_Upload()
        {

        }
        /// <summary>
        /// 重新获取UKey状态和车辆定位系统信息
        /// </summary>
        public async override void ReUpload()
        {
            // Both reads share one try, so a failed UKey read also leaves ApiGPS holding its
            // previous value.
            try
            {
                ApiUkey = await SocketHelper.GetUkeyDataAsync();
                ApiGPS = await SocketHelper.GetGpsData();
            }
            catch (Exception ex)
            {
                // The error is only logged; the upload below still runs with whatever UKey and GPS
                // values the properties already held.
                LogHelper.Error("【鄂尔多斯获取地磅UKey数据失败】" + ex.Message);
            }

            LogHelper.Customize("【地磅UKey数据】" + ApiUkey);
            LogHelper.Customize("【地磅车辆定位系统信息】" + ApiGPS);
            // Runs after both awaits, so the new UKey and GPS values are in place before any model
            // is built. As an async void method, callers cannot await this or catch its
            // exceptions.
            ReUploadAll();
        }
        /// <summary>
        /// Car plans go first; weight records follow in the same thread, so a slow plan batch
        /// delays the weighing batch.
        /// </summary>
        public void ReUploadAll()
        {
            ReUplaodFor_CarPlan();
            ReUploadFor_WeightInfo();
        }
        /// <summary>
        /// 重新获取失败订单，然后再次上传
        /// </summary>
        public void ReUploadFor_WeightInfo()
        {
            // Runs before the query, so records just returned to state 0 can be picked up in this
            // same batch.
            ResetFailedStateForWeightInfo();
            // Passes 100, the configured ApiWeighingPN and an empty string to the business layer;
            // only rows it returns are processed.
            var weightInformationList = _weightInfoBLL.GetDataForEEDS(100, ApiWeighingPN, string.Empty);
            LogHelper.Customize($"【耿马能源局需要发送的数据 {weightInformationList?.Count}】");
            //生成ftp发送文件
            _uploadTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            _timestamp = Utils.GetTimestamp(false).ToString();
            FtpClient client = null;
            try
            {
                // If the query returns null, the foreach throws and the catch below logs it. An
                // exception on any record also ends the loop for the remaining records.
                foreach (var item in weightInformationList)
                {
                    var fileName = $"{ApiSecrect}{item.car_number}{_timestamp}.jpg";
                    // Written per record before PostTareInfo or PostGrossInfo, because
                    // ToTareEntity and ToGrossEntity read this field instead of taking a
                    // parameter.
                    _localActionDir = $"./ApplyCarInfo/{_localServerWeighRecord}/{_uploadTime}/";//day: local weihth record path。
                    var tmpFilePath = Path.Combine(_localActionDir, fileName);
                    LogHelper.Customize($"【计重日志:{item.serial_number}】开始进行FTP文件写入，路径为{tmpFilePath}");
                    /*去皮*/
                    if (item.uploadZcState == 0)
                    {
                        LogHelper.Customize($"【发送去皮数据：】 {item.serial_number}");
                        // CheckR returns the UploadResponse only on success and a boxed false
                        // otherwise. The "as" cast turns false into null, so the counter and
                        // memo29 are updated only after an accepted tare.
                        var response = PostTareInfo(item.serial_number) as UploadResponse;
                        if (response != null)
                        {
                            int upload_count = item.upload_count + 1;
                            var ff = weight_informationBLL.Instance.UpdateField(item.serial_number, "upload_count", 1);
                            // Stores the server's result in memo29; for a record whose gross is
                            // sent later, the gross model reads the tare id from memo30.
                            var result = weight_informationBLL.Instance.UpdateField(item.serial_number, "memo29", response.result);
                            LogHelper.Customize($"【发送去皮数据:{ff},收到返回:{result},{item.serial_number},第{upload_count}次，结果{response.result}】");
                        }
                    }
                    /**毛重写入**/
                    if (item.uploadZcState2 == 0 && !string.IsNullOrWhiteSpace(item.memo30))
                    {
                        LogHelper.Customize($"【发送毛重数据：】 {item.serial_number}");
                        // Same cast as the tare branch: a null response means CheckR failed and
                        // has already stored state 2 or 3, or returned before any state change.
                        var response = PostGrossInfo(item.serial_number) as UploadResponse;
                        if (response != null)
                        {
                            //成功之后表示毛重结束
                            int upload_count = item.upload_count + 1;
                            int upload = weight_informationBLL.Instance.UpdateField(item.serial_number, "upload_count", upload_count);
                            LogHelper.Customize($"【发送毛重数据:{upload},{item.serial_number},第{upload_count}次，结果{upload_count}】");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Disconnects only a connected client before logging, so the catch also works when
                // no client was opened.
                if (client != null && client.IsConnected)
                {
                    client.Disconnect();
                }
                LogHelper.Error("【网络传输失败】" + e.Message);
            }
        }
        /// <summary>
        /// 重新上传车辆信息
        /// </summary>
        public void ReUplaodFor_CarPlan()
        {
            // This runs before the weight-info reset inside ReUploadAll. Each reset keeps its
            // own five-minute timer.
            ResetFailedStateForCarPlan();
            // Passes 100 to the plan query; its rows carry the ids that PostCoalBill sends.
            var carPlanInfoList = car_planBLL.Instance.GetDataForEEDS(100);
            if (carPlanInfoList?.Count > 0)
            {
                LogHelper.Customize($"【耿马能源局需要发送的数据 {carPlanInfoList?.Count}】");
            }
            try
            {
                // The result of PostCoalBill is ignored, and CheckCoalBill catches its own errors,
                // so one failed plan does not stop the loop. A null list throws here and is caught
                // below.
                foreach (var item in carPlanInfoList)
                {
                    PostCoalBill(item.id);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("【网络传输失败】" + ex.Message);
            }
        }
        /// <summary>
        /// 校验参数并上传数据
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="doc_url"></param>
        /// <returns></returns>
        public object CheckR(string sn, string doc_url)
        {
            // The record's car_serial holds the plan id; the plan supplies the QR text that both
            // models send.
            weight_informationEntity item = _weightInfoBLL.GetModelByNo(sn);
            LogHelper.Customize("主单号：" + item?.car_serial);
            // Also covers a missing record, because item?.car_serial is null then. Both early
            // returns leave the upload state untouched, so the record stays pending for the next
            // batch.
            if (string.IsNullOrWhiteSpace(item?.car_serial))
            {
                LogHelper.Customize($"请先把重量信息设置【车牌】，再重新保存数据");
                return false;
            }
            var planInfo = car_planBLL.Instance.GetPlanById(item?.car_serial);
            LogHelper.Customize($"上传的二维码：" + planInfo?.memo17);
            // A plan without memo17 is not sent and its state is not changed, so it is retried on
            // each cycle until the QR text is present.
            if (string.IsNullOrWhiteSpace(planInfo?.memo17))
            {
                LogHelper.Customize($"{item?.car_serial}：未获取二维码，请检查附近是否有地磅系统UKey。");
                return false;
            }
            try
            {
                // If doc_url matches neither route, a plain object is posted. If a converter
                // returns null, PostR sends nothing and returns null, which leads to state 2
                // below.
                object t = new object();
                if (doc_url == ApiPostTareInfo)
                {
                    LogHelper.Customize("准备进入去皮转换");
                    t = ToTareEntity(item, planInfo);
                }
                if (doc_url == ApiPostGrossInfo)
                {
                    LogHelper.Customize("准备进入毛重转换");
                    t = ToGrossEntity(item, planInfo);
                }
                string res = PostR(t, doc_url);
                string tmd = string.Empty;
                // Log tag passed as the third argument to SetZcUploadState; any doc_url other than
                // the tare route is tagged as gross.
                tmd = doc_url == ApiPostTareInfo ? "【发送去皮数据】" : "【发送毛重数据】";
                if (string.IsNullOrWhiteSpace(res))
                {
                    //上传过程出错
                    int result6 = weight_informationBLL.Instance.SetZcUploadState(sn, 2, tmd);
                    LogHelper.Customize($"NON匹配{sn}，返回数据{result6}，请求URL{doc_url},更新位置{tmd},失败原因{tmd}");
                    return false;
                }
                // A reply that cannot be parsed into UploadResponse is also treated as state 2.
                UploadResponse response = Json.ToObject<UploadResponse>(res);
                if (response == null)
                {
                    int result6 = weight_informationBLL.Instance.SetZcUploadState(sn, 2, tmd);
                    LogHelper.Customize($"NON匹配{sn}，返回数据{result6}，请求URL{doc_url},更新位置{tmd},失败原因{tmd}");
                    return false;
                }
                // State 1 on ok and state 3 when the server answered but rejected the message;
                // only state 1 returns the response object to the caller.
                if (response.ok)
                {
                    //上传正常
                    int result = weight_informationBLL.Instance.SetZcUploadState(sn, 1, tmd);
                    LogHelper.Customize($"{sn}，更新数据{result}，请求URL{doc_url},更新位置{tmd},失败原因{tmd}");
                    return response;
                }
                else
                {
                    int result6 = weight_informationBLL.Instance.SetZcUploadState(sn, 3, tmd);
                    LogHelper.Customize($"{sn}，更新数据{result6}，请求URL{doc_url},更新位置{tmd},失败原因{tmd}");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a throw from a converter outside its own try, is logged
                // and reported as false without changing the state.
                LogHelper.Error(sn + "。" + doc_url + "上传失败：" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Posts one car plan as a coal bill and returns true only when the server accepts it. The
        /// plan's state is set through SetZcUploadState with the same 1, 2 and 3 meanings as
        /// CheckR.
        /// </summary>
        public bool CheckCoalBill(string carPlanId, string doc_url)
        {
            // May be null. ToCoalBillEntity then returns the empty CoalBillModel it starts with,
            // and that model is what gets posted.
            var planInfo = car_planBLL.Instance.GetPlanById(carPlanId);
            try
            {
                LogHelper.Customize($"主单号:{planInfo?.id}匹配成功");
                // Starts as an empty model, so when doc_url is not the coal-bill route, an empty
                // bill is posted instead of null.
                CoalBillModel t = new CoalBillModel();
                if (doc_url == ApiPostCoalBill)
                {
                    t = ToCoalBillEntity(planInfo);
                    LogHelper.Customize($"准备进入订单转换:{t?.VoucherNo}");
                }
                // ToLogJson masks the access code before the model is written to the log.
                LogHelper.Customize($"即将上传的数据为:{ToLogJson(t)}");
                string res = PostR(t, doc_url); ;
                if (string.IsNullOrWhiteSpace(res))
                {
                    //上传过程出错
                    int result6 = SetZcUploadState(carPlanId, 2, string.Empty);
                    LogHelper.Customize($"NON匹配{carPlanId}，返回数据{result6}请求URL{doc_url}");
                    return false;
                }
                UploadResponse response = Json.ToObject<UploadResponse>(res);
                if (response == null)
                {
                    int result6 = SetZcUploadState(carPlanId, 2, string.Empty);
                    LogHelper.Customize($"NON匹配{carPlanId}，返回数据{result6}请求URL{doc_url}");
                    return false;
                }

                if (response.ok)
                {
                    //上传正常
                    int result = SetZcUploadState(carPlanId, 1, response.result.ToString());
                    LogHelper.Customize($"{carPlanId}，订单号{response.result}，更新数据{result}请求URL{doc_url}");
                    return true;
                }
                else
                {
                    // State 3 marks a reply that parsed but was not ok, so it stays apart from the
                    // state 2 used for missing replies.
                    int result6 = SetZcUploadState(carPlanId, 3, string.Empty);
                    LogHelper.Customize($"{carPlanId}，更新数据{result6}请求URL{doc_url}");
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(carPlanId + "。" + doc_url + "上传失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Serializes the model to JSON and posts it to the domain plus route, returning the raw
        /// reply text. It returns null when the model is null or when the domain or access code is
        /// blank; callers store state 2 in that case.
        /// </summary>
        private string PostR<T>(T t, string doc_url)
        {
            LogHelper.Customize($"开始进行数据发送");
            string res = null;
            UploadResponse u = new UploadResponse();
            if (t != null && !string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(ApiSecrect))
            {
                LogHelper.Customize($"数据不为空，并且URL和密钥也不为空");
                var url = ApiDomain.Trim('/') + doc_url;
                string json = Json.ToJson(t);
                res = HttpHelper.PostText(url, json);//接口为form表单格式
                // The ApiSecrect check above ensures Replace gets a non-empty value, so the access
                // code can be masked in the log.
                LogHelper.Customize($"发送数据成功,URL为{url}{doc_url},发送数据为{json?.Replace(ApiSecrect, "******")}，返回数据{res}");
            }
            return res;
        }
        /// <summary>
        /// 日志中使用的数据，隐藏密钥
        /// </summary>
        private string ToLogJson(object value)
        {
            // Returns null for null input, so the log shows an empty value instead of throwing.
            if (value == null)
            {
                return null;
            }
            string json = Json.ToJson(value);
            // string.Replace throws ArgumentException for an empty old value, so with no access
            // code configured the JSON is returned unmasked.
            if (string.IsNullOrEmpty(json) || string.IsNullOrEmpty(ApiSecrect))
            {
                return json;
            }
            return json.Replace(ApiSecrect, "******");
        }
        /// <summary>
        /// 上传订单数据
        /// </summary>
        /// <returns></returns>
        public bool PostCoalBill(string carPlanId)
        {
            // Bound to the coal-bill route, so CheckCoalBill always converts the plan with
            // ToCoalBillEntity.
            return CheckCoalBill(carPlanId, ApiPostCoalBill);
        }
        /// <summary>
        /// 上传去皮数据
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public object PostTareInfo(string sn)
        {
            // Binds CheckR to the tare route; the return is an UploadResponse on success or false.
            return CheckR(sn, ApiPostTareInfo);
        }
        /// <summary>
        /// 上传毛重数据
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public object PostGrossInfo(string sn)
        {
            // Binds CheckR to the gross route; the caller casts the result to UploadResponse and
            // treats null as failure.
            return CheckR(sn, ApiPostGrossInfo);
        }
        /// <summary>
        /// 重置超时的车牌单状态
        /// </summary>
        public void ResetFailedStateForWeightInfo()
        {
            //每5分钟重置一次超时的状态
            var now = DateTime.Now;
            // Example: 301 seconds after the last reset the check passes. At 300 seconds it does
            // not, because the comparison is strictly greater.
            var timeDiff = (now - _lastFailureResetTime).TotalSeconds;
            if (timeDiff > (5 * 60))
            {
                // Tare and gross states are reset by separate calls, and each count is logged only
                // when non-zero.
                int count1 = _weightInfoBLL.ResetErrorZcUploadState();
                int count2 = _weightInfoBLL.ResetErrorZcUploadState2();
                if (count1 > 0)
                {
                    LogHelper.Customize($"去皮数据过期{count1}条记录的状态");
                }
                if (count2 > 0)
                {
                    LogHelper.Customize($"毛重数据过期{count2}条记录的状态");
                }
                // The timer moves only when a reset runs; calls within the window change nothing.
                _lastFailureResetTime = DateTime.Now;
            }
        }
        /// <summary>
        /// 重置超时的车牌单状态
        /// </summary>
        public void ResetFailedStateForCarPlan()
        {
            //每5分钟重置一次超时的状态
            var now = DateTime.Now;
            // Uses its own timer field, so a plan reset does not delay the weight reset, or the
            // other way round.
            var timeDiff = (now - _lastCarPlanFailureResetTime).TotalSeconds;
            if (timeDiff > (5 * 60))
            {
                // The business layer decides which plan rows count as stale; this method only
                // limits how often it is asked.
                int count = car_planBLL.Instance.ResetErrorZcUploadState();
                if (count > 0)
                {
                    LogHelper.Customize($"{count}条记录的状态被重置");
                }
                _lastCarPlanFailureResetTime = DateTime.Now;
            }
        }
        /// <summary>
        /// 去皮信息
        /// </summary>
        /// <param name="wi"></param>
        /// <returns></returns>
        public TareInfoModel ToTareEntity(weight_informationEntity wi, car_planEntity cp)
        {
            // Returned unchanged if wi is null, so the caller then posts an empty tare model.
            TareInfoModel model = new TareInfoModel();
            #region 上传图片。需要ftp把图片直接放到对应的云端地址中
            // Built outside the try from the shared batch fields (_localActionDir, _timestamp).
            // Outside ReUploadFor_WeightInfo, the picture name reuses whatever values the last
            // batch left there.
            var tmpFilePath = "http://203.0.113.10:6601/" + $"{_localServerWeighRecord}/{_localActionDir}" + "/" + $"{ApiSecrect}{wi.car_number}{_timestamp}.jpg";
            #endregion
            try
            {
                if (wi != null)
                {
                    LogHelper.Customize($"去皮信息上传{wi.tare_weight},车牌信息{wi.car_number}");
                    LogHelper.Customize($"查询计划信息=》{cp.id}-{cp.memo17}");
                    // Axle, longitude and latitude are fixed values. VoucherNo and QrCodeText come
                    // from the plan, so the tare message points to the same plan id that the coal
                    // bill sent as its VoucherNo.
                    model = new TareInfoModel()
                    {
                        AccessCode = ApiSecrect,//密钥
                        VehiclePlate = wi.car_number,//车牌号
                        CurbWeight = wi.tare_weight.ToString(),//皮重
                        Axle = "1",//车轴数
                        Gps = ApiGPS,//车辆定位设备加密信息
                        Ukey = ApiUkey,//地磅Ukey数据
                        VoucherNo = cp.id,//单号
                        Longitude = "0",//经度
                        Latitude = "0",//维度
                        QrCodeText = cp.memo17,//车辆GPS信息 
                        TarePic = tmpFilePath
                    };
                }
            }
            catch (Exception ex)
            {
                // Any exception in building the model returns null, so PostR skips the request and
                // CheckR stores state 2.
                LogHelper.Customize($"计划录入出错：{ex.Message},数据{ToLogJson(model)}");
                return null;
            }
            return model;
        }
        /// <summary>
        /// 毛重信息
        /// </summary>
        /// <param name="wi"></param>
        /// <returns></returns>
        public GrossInfoModel ToGrossEntity(weight_informationEntity wi, car_planEntity cp)
        {
            // Like the tare converter, this returns an empty model when wi is null and null
            // whenever a required lookup is missing.
            GrossInfoModel model = new GrossInfoModel();
            // Same picture path rule as the tare converter, so it relies on the batch fields set
            // in ReUploadFor_WeightInfo.
            var tmpFilePath = "http://203.0.113.10:6601/" + $"{_localServerWeighRecord}/{_localActionDir}" + "/" + $"{ApiSecrect}{wi.car_number}{_timestamp}.jpg";
            try
            {
                if (wi != null)
                {
                    LogHelper.Customize($"毛重信息收货单号{wi.consignee},订单货物id{wi.variety},流水号id{wi.id},车牌号{wi.car_number}，planMemo17已取得:{cp.memo17}");
                    // All lookups below go through this one preset service, each filtered by a
                    // different id_k group.
                    DBService<PresetInfoEntity> wb = new PresetInfoBLL();
                    if (string.IsNullOrWhiteSpace(wi.consignee))
                    {
                        LogHelper.Customize($"【wi.consignee】为空");
                        return null;
                    }
                    // First hop: the record's consignee is matched on remark in group 1100.
                    // Field28 of that row is sent as CustomerName, and its Field27 is used later
                    // for the area lookup.
                    var const_customer = wb.GetModel("remark", wi.consignee, "id_k=1100");//接收单位编号
                    if (const_customer == null)
                    {
                        LogHelper.Customize(wi.consignee + "，合同信息未配置");
                        return null;
                    }
                    if (string.IsNullOrWhiteSpace(const_customer.Field28))
                    {
                        LogHelper.Customize($"【const_customer】的【Field28】为空");
                        return null;
                    }
                    string customerId = const_customer.Field28;//单位编号
                    LogHelper.Customize($"货种{wi.consignee}在remark:{const_customer.Field2},取得key_name:{const_customer.Field28}");
                    if (string.IsNullOrWhiteSpace(wi.variety))
                    {
                        LogHelper.Customize($"【wi.variety】为空");
                        return null;
                    }
                    // Second hop: the variety is matched in group 1200. Field24 becomes the
                    // contract code, Field27 selects the sale type, and Field25 selects the
                    // supplier row.
                    var const_product = wb.GetModel("remark", wi.variety, "id_k=1200");//订单货物
                    if (const_product == null)
                    {
                        LogHelper.Customize($"【const_product】为null");
                        return null;
                    }
                    if (string.IsNullOrWhiteSpace(const_product.Field24))
                    {
                        LogHelper.Customize($"【const_product】的【Field24】为空");
                        return null;
                    }
                    string contractCode = const_product.Field24;//订单编号
                    if (string.IsNullOrWhiteSpace(const_product.Field27))
                    {
                        LogHelper.Customize($"【const_product】的【Field27】为空");
                        return null;
                    }
                    // Third hop: the product's Field27 is matched in group 2100; Field1 of that
                    // row is sent as SaleType.
                    var const_sale = wb.GetModel("remark", const_product.Field27, "id_k=2100");//订单类型
                    if (const_sale == null)
                    {
                        LogHelper.Customize($"【const_sale】为null");
                        return null;
                    }
                    string saleType = const_sale.Field1;//订单类型
                    LogHelper.Customize($"货种{wi.variety}取得合同编码:{const_product.Field24},订单类型:{const_sale.Field1}");
                    if (string.IsNullOrWhiteSpace(const_product.Field25))
                    {
                        LogHelper.Customize($"【const_product】的【Field25】为空");
                        return null;
                    }
                    // The supplier row is found by info_code instead of remark; its Field2 is
                    // required and sent as ProductID.
                    var const_supplier = wb.GetModel("info_code", const_product.Field25, "id_k=1300");//供方
                    if (const_supplier == null)
                    {
                        LogHelper.Customize($"【const_supplier】为null");
                        return null;
                    }
                    if (string.IsNullOrWhiteSpace(const_supplier.Field2))
                    {
                        LogHelper.Customize($"【const_supplier】的【Field2】为空");
                        return null;
                    }
                    string productId = const_supplier.Field2;//货品
                    // Field6 (heat value) and Field4 (unit price) are only logged when blank and
                    // are not required. The model is still built with empty values.
                    if (string.IsNullOrWhiteSpace(const_supplier.Field6))
                    {
                        LogHelper.Customize($"【const_supplier】的【Field6】为空");
                    }
                    var heatValue = const_supplier.Field6;//货品热量
                    if (string.IsNullOrWhiteSpace(const_supplier.Field4))
                    {
                        LogHelper.Customize($"【const_supplier】的【Field4】为空");
                    }
                    string singlePrice = const_supplier.Field4;//单价
                    LogHelper.Customize($"货品{const_product.Field25}取得Field2:{const_supplier.Field2},Field6:{const_supplier.Field6},Field4:{const_supplier.Field4}");
                    if (string.IsNullOrWhiteSpace(const_customer.Field27))
                    {
                        LogHelper.Customize($"【const_customer】的【Field27】为空");
                        return null;
                    }
                    // Last hop: the customer's Field27 is matched in group 1400. Both Field1 and
                    // Field2 must be present, and they are sent as the division id and name.
                    var const_area = wb.GetModel("remark", const_customer.Field27, "id_k=1400");//领域
                    if (const_area == null)
                    {
                        LogHelper.Customize($"【const_area】为null");
                        return null;
                    }
                    if (string.IsNullOrWhiteSpace(const_area.Field1))
                    {
                        LogHelper.Customize($"【const_area】的【Field1】为空");
                        return null;
                    }
                    string DivisionId = const_area.Field1;//领域id
                    if (string.IsNullOrWhiteSpace(const_area.Field2))
                    {
                        LogHelper.Customize($"【const_area】的【Field2】为空");
                        return null;
                    }
                    string DivisionName = const_area.Field2;//领域名称
                    LogHelper.Customize($"单位{const_customer.Field27}取得Field1:{const_area.Field1},Field2:{const_area.Field2}");

                    // The gross weight comes from memo13 and the tare id from memo30.
                    // ReUploadFor_WeightInfo checks memo30 before calling this, so VehicleTareID
                    // is not blank on that path.
                    model = new GrossInfoModel()
                    {
                        AccessCode = ApiSecrect,//tocken
                        VehiclePlate = wi.car_number,//车牌号
                        VehicleTareID = wi.memo30,//去皮对应的id号
                        GrossWeight = wi.memo13,//称重操作的毛重数据
                        SinglePrice = singlePrice,
                        CustomerName = customerId,//收货人名
                        ContractCode = contractCode,//合同编码
                        ProductID = productId,//货品名
                        HeatValue = heatValue,//货品热量
                        HandlerID = "1", //操作人
                        DivisionID = DivisionId,//领域id
                        DivisionName = DivisionName,//领域名称
                        Axle = "1",//车轴数
                        Gps = ApiGPS,//车辆定位系统信息
                        Ukey = ApiUkey,//地磅统一信息
                        SaleType = saleType,//称重业务类型
                        Longitude = "0",//经度
                        Latitude = "0",//维度
                        QrCodeText = cp.memo17,//车辆GPS信息 
                        GrossPic = tmpFilePath
                    };
                }
            }
            catch (Exception ex)
            {
                // Any exception returns null, which CheckR records as state 2 after PostR declines
                // to send.
                LogHelper.Customize($"计重数据录入出错：{ex.Message},数据{ToLogJson(model)}");
                return null;
            }
            return model;
        }
        /// <summary>
        /// 订单信息
        /// </summary>
        /// <param name="wi"></param>
        /// <returns></returns>
        public CoalBillModel ToCoalBillEntity(car_planEntity wi)
        {
            // Returned empty when wi is null. CheckCoalBill then still posts this model, because
            // PostR only rejects null.
            CoalBillModel model = new CoalBillModel();
            try
            {
                if (wi != null)
                {
                    LogHelper.Customize($"即将上传订单信息收货单号{wi.consignee},订单货物id{wi.variety},流水号id{wi.id},车牌号{wi.car_number}");
                    DBService<PresetInfoEntity> wb = new PresetInfoBLL();
                    if (string.IsNullOrWhiteSpace(wi.consignee))
                    {
                        LogHelper.Customize($"【wi.consignee】为空");
                        return null;
                    }
                    else
                    {
                        // The same consignee lookup as the gross converter, in group 1100, with
                        // Field28 as the customer id.
                        var const_customer = wb.GetModel("remark", wi.consignee, "id_k=1100");
                        if (const_customer == null)
                        {
                            LogHelper.Customize(wi.consignee + "，【const_customer】为null");
                            return null;
                        }
                        if (string.IsNullOrWhiteSpace(const_customer.Field28))
                        {
                            LogHelper.Customize($"【const_customer】的【Field28】为空");
                            return null;
                        }
                        string customerId = const_customer.Field28;//单位编号
                        LogHelper.Customize($"货种{wi.consignee}取得key_name:{const_customer.Field28}");
                        if (string.IsNullOrWhiteSpace(wi.variety))
                        {
                            LogHelper.Customize($"【wi.variety】为空");
                            return null;
                        }
                        else
                        {
                            // The variety is matched in group 1200. Field25 and Field24 are both
                            // required, and the supplier lookup uses Field25.
                            var const_product = wb.GetModel("remark", wi.variety, "id_k=1200");
                            if (const_product == null)
                            {
                                LogHelper.Customize($"【const_product】为null");
                                return null;
                            }
                            if (string.IsNullOrWhiteSpace(const_product.Field25))
                            {
                                LogHelper.Customize($"【const_product】的【Field25】为空");
                                return null;
                            }
                            var const_supplier = wb.GetModel("info_code", const_product.Field25, "id_k=1300");//供方
                            if (const_supplier == null)
                            {
                                LogHelper.Customize($"【const_supplier】为null");
                                return null;
                            }
                            // The product's Field25 is sent as ProductName, while the supplier row
                            // found with it supplies ProductID.
                            string saleType = const_product.Field25;
                            if (string.IsNullOrWhiteSpace(const_supplier.Field2))
                            {
                                LogHelper.Customize($"【const_supplier】的【Field2】为空");
                                return null;
                            }
                            string supplierId = const_supplier.Field2;//供方
                            if (string.IsNullOrWhiteSpace(const_product.Field24))
                            {
                                LogHelper.Customize($"【const_product】的【Field24】为空");
                                return null;
                            }
                            // Field24 fills both orderNo and ContractCode in the model below.
                            string productId = const_product.Field24;//订单编号
                            LogHelper.Customize($"货种{wi.variety}取得Field25:{const_product.Field25},Field2:{const_supplier.Field2},Field24:{const_product.Field24}");
                            // The plan id fills both VoucherNo and CipcherText. Blank driver name
                            // or phone are replaced with fixed placeholder text so neither field
                            // is sent empty.
                            model = new CoalBillModel()
                            {
                                AccessCode = ApiSecrect,//tocken
                                VoucherNo = wi.id,
                                VehiclePlate = wi.car_number,
                                orderNo = productId,
                                CustomerName = customerId,//收货人名
                                ProductName = saleType,//货品名
                                CipcherText = wi.id,//二维码文本（用计重流水号）
                                ContractCode = productId,//合同编码（统一码，唯一）
                                ProductID = supplierId,//计量对象
                                DriverName = string.IsNullOrWhiteSpace(wi.driver) ? "未录入司机姓名" : wi.driver,//司机名
                                DriverPhone = string.IsNullOrWhiteSpace(wi.phone) ? "未录入司机电话" : wi.phone//司机电话
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure returns null, and CheckCoalBill marks the plan with state 2 because
                // PostR sends nothing for null.
                LogHelper.Customize($"订单录入出错：{ex.Message},数据{ToLogJson(model)}");
                return null;
            }
            return model;
        }
        /// <summary>
        /// Writes a car plan's upload state through car_planBLL. CheckCoalBill uses it with 1, 2
        /// and 3, passing the server result as QrCode only on success.
        /// </summary>
        protected int SetZcUploadState(string id, int state, string QrCode = "")
        {
            return car_planBLL.Instance.SetZcUploadState(id, state.ToInt32(), QrCode);
        }
    }
}
