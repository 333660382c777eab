/*
 * Connects a weighbridge lane to a remote order service through signed JSON POSTs. A timer started
 * in the constructor calls GetOrder every 60 seconds. GetOrder books an order through BookOrder,
 * which confirms it through ConfirmOrder, and then mirrors the order into T15 preset rows by
 * deleting, updating or inserting them by reservation number. When a plate is read,
 * ProcessAfterNewPlate loads the newest preset row for that plate into OrderInfo. ReUpload posts
 * stored weighing records through UploadData and GetDataUpload and marks each one as succeeded or
 * failed. Each request signs its body with GetHeaders, which writes the static t_time and t_random
 * that the caller copies into headers right after, so the two calls must stay adjacent.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Weighing;
using Weighing.BLL;
using Newtonsoft.Json;
using Weighing.Entity;
using Weighing.Comm;
using System.Timers;

namespace Customize.IxriLix
{
    public class IxriLixV1 : CustomizerBase
    {
        /// <summary>
        /// Shared data-access singleton for weighing records. It supplies the serial numbers to
        /// upload, resets error states and records the upload status.
        /// </summary>
        private readonly weight_informationBLL _weight_information = weight_informationBLL.Instance;

        /// <summary>
        /// Start of the current 10-minute window for ResetUploadSate. It is set at construction, so
        /// the first reset can only happen ten minutes after the instance is built.
        /// </summary>
        private DateTime lastResetTime = DateTime.Now;
        private readonly SysOptions bll = SysOptions.Instance;
        private readonly MultiLanguage ml = MultiLanguage.Instance;
        private readonly ChangePaperBLL changePaper = ChangePaperBLL.Instance;

        /// <summary>
        /// Filled through the Option-attributed properties below. Each request URL is ApiDomain
        /// concatenated directly with one endpoint path, with no separator added.
        /// </summary>
        private string _apiDomain;
        private string _apiGetOrder;
        private string _apiConfrimOrder;
        private string _apiWeight;
        private string _warehouseCode;
        private string _appId;
        private string _facilityId;
        private string _appSecret;
        private string _deviceNum;

        public IxriLixV1()
        {
            // Sets the base-class flag ReuploadEnable and then starts the polling timer, so every
            // instance begins polling orders as soon as it is constructed.
            ReuploadEnable = true;
            GetOrderTimer();
        }


        /// <summary>
        /// The static instance is built during type initialisation, and the constructor starts a
        /// 60-second order timer. Every further "new IxriLixV1()" starts one more timer that also
        /// polls orders.
        /// </summary>
        static IxriLixV1 _settingd = new IxriLixV1();

        public static IxriLixV1 Instance
        {
            get { return _settingd; }
        }

        [Option("DGApiDomain")]
        public string ApiDomain
        {
            get { return _apiDomain; }
            set { _apiDomain = value; }
        }

        [Option("DGApiOrderInformation")]
        public string ApiGetOrder
        {
            get { return _apiGetOrder; }
            set { _apiGetOrder = value; }
        }

        [Option("DGApiConfrimOrder")]
        public string ApiConfrimOrder
        {
            get { return _apiConfrimOrder; }
            set { _apiConfrimOrder = value; }
        }

        [Option("DGApiWeight")]
        public string ApiWeight
        {
            get { return _apiWeight; }
            set { _apiWeight = value; }
        }

        [Option("DGWarehouseCode")]
        public string WarehouseCode
        {
            get { return _warehouseCode; }
            set { _warehouseCode = value; }
        }

        [Option("DGAppId")]
        public string AppId
        {
            get { return _appId; }
            set { _appId = value; }
        }

        [Option("FacilityId")]
        public string FacilityId
        {
            get { return _facilityId; }
            set { _facilityId = value; }
        }

        [Option("DGAppSecret")]
        public string AppSecret
        {
            get { return _appSecret; }
            set { _appSecret = value; }
        }

        [Option("DGDeviceNum")]
        public string DeviceNum
        {
            get { return _deviceNum; }
            set { _deviceNum = value; }
        }

        /// <summary>
        /// May first reset error upload states, at most once per 10 minutes, and then uploads the
        /// returned serial numbers one by one. A null list ends the call. An exception for one
        /// serial number is logged, and the loop continues with the next.
        /// </summary>
        public override void ReUpload()
        {
            ResetUploadSate();

            var snList = _weight_information.GetOrderUploadSerialNumbers(100);
            if (snList == null) return;
            foreach (string sn in snList)
            {
                try
                {
                    UploadData(sn);
                }
                catch (Exception ex)
                {
                    LogHelper.Error("上报平台记录错误：" + sn + " :" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Builds the signature from AppId, a 14-character yyyyMMddHHmmss timestamp, a fresh GUID
        /// string, the JSON body and AppSecret, concatenated in that order and passed to
        /// Md5Helper.GetMD5String. It overwrites the static t_time and t_random as a side effect.
        /// Callers must place exactly those values in the headers, because the headers have to
        /// carry the same values that went into the signature.
        /// </summary>
        public string GetHeaders(string body)
        {
            t_time = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            t_random = System.Guid.NewGuid().ToString();
            return Md5Helper.GetMD5String(AppId + t_time + t_random + body + AppSecret);
        }

        /// <summary>
        /// 过磅记录上传
        /// </summary>
        public bool GetDataUpload(weight_informationEntity wi)
        {
            try
            {
                // The lane number comes from SysOptions, and the three weights are converted with
                // ToDecimal before serialisation.
                var url = ApiDomain + ApiWeight;
                var weight = new DGWeight();
                weight.FacilityId = FacilityId;
                weight.FacilityNumber = DeviceNum;
                weight.ResNumber = wi.memo1; //预约单号
                weight.BizType = wi.memo7;  //业务类型 (进货入库、出货出库、 转储。 倒池 、直发 、虚拟称重) 
                weight.DatType = wi.memo5;  //进货入库、出货出库、 转储。 单据类型  
                weight.loadometerNumber = bll.LaneNum;
                weight.WeighedNumber = wi.serial_number;  //计量单流水号(当前称重出场算完成的流水号)
                weight.TruckNumber = wi.car_number;
                weight.GrossWeight = wi.gross_weight.ToDecimal();
                weight.TareWeight = wi.tare_weight.ToDecimal();
                weight.NetWeight = wi.net_weight.ToDecimal();
                if (wi.pound_type == "GROSS")
                {
                    weight.WeighedType = ml.Trans("GROSS", "毛重");
                }
                else if (wi.pound_type == "TARE")
                {
                    weight.WeighedType = ml.Trans("TARE", "皮重");
                }
                else if (wi.pound_type == "NET")
                {
                    weight.WeighedType = ml.Trans("NET", "净重");
                }
                else
                {
                    weight.WeighedType = "";
                }
                weight.WeighedType = wi.pound_type;  //称重类型：GROSS->称毛重(第一次过磅)、TARE->称皮重(第二次过磅)、NET->净重
                weight.WeighedGrossWeightTime = wi.gross_weight_time;
                weight.WeighedTareWeightTime = wi.tare_weight_time;

                string body = JsonExt.SerializeObject(weight);
                LogHelper.Customize("提交重量的接口" + url + ",内容：" + body);

                // All three endpoints use the same header set: the lowercased sign, the t_time and
                // t_random just produced by GetHeaders, and the AppId.
                var hs = new Dictionary<string, string>();
                string MD5GetHeaders = GetHeaders(body);
                hs.Add("sign", MD5GetHeaders.ToLower());
                hs.Add("t_time", t_time);
                hs.Add("appId", this.AppId);
                hs.Add("t_random", t_random);

                // Returns true only for a non-null Result whose Success flag is set. Any HTTP or
                // parse exception goes to the catch and also yields false, so UploadData sees a
                // single failure path.
                var result = JsonExt.DeserializeObject<Result>(HttpHelper.PostText(url, body, HttpContentType.app_json, hs));

                LogHelper.Customize("提交重量的接口返回结果：" + result.ToJson("yyyyMMddHHmmss"));

                if (result != null && result.Success)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("上报过磅数据错误：" + ex.Message);
                return false;
            }
        }


        /// <summary>
        /// Static, so these are shared by every IxriLixV1 instance and every timer callback.
        /// GetHeaders writes them, and the calling method reads them immediately afterwards.
        /// </summary>
        static string t_time;
        static string t_random;
        static string serialNum;


        /// <summary>
        /// 申请订单
        /// </summary>
        public OrderResult BookOrder()
        {
            try
            {
                // Requests one order for the configured warehouse. The body is a JSON object with
                // a single warehouseCode key.
                var url = ApiDomain + ApiGetOrder;
                var hs = new Dictionary<string, string>();

                new PresetInfoBLL();

                Dictionary<string, string> bodyinfo = new Dictionary<string, string>()
                {
                    { "warehouseCode", WarehouseCode }
                };

                string body = JsonExt.SerializeObject(bodyinfo);
                string MD5GetHeaders = GetHeaders(body);
                hs.Add("sign", MD5GetHeaders.ToLower());
                hs.Add("t_time", t_time);
                hs.Add("appId", this.AppId);
                hs.Add("t_random", t_random);

                var obj = JsonExt.DeserializeObject<OrderResult>(HttpHelper.PostText(url, body, HttpContentType.app_json, hs));

                LogHelper.Customize("请求订单返回：" + obj.ToJson("yyyyMMddHHmmss"));

                // On success the order is confirmed by its Data.Id and then returned, whatever
                // ConfirmOrder reports. An unsuccessful result, a null response or an exception
                // gives null.
                if (obj != null && obj.Success)
                {
                    ConfirmOrder(obj.Data.Id);
                    return obj;
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Error("请求订单错：" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// 确认订单
        /// </summary>
        /// <param name="id">订单id</param>
        /// <returns></returns>
        public bool ConfirmOrder(string id)
        {
            try
            {
                // Confirms a booked order by posting its id with the same signing scheme. It
                // returns true only for a non-null successful Result, and false on an unsuccessful
                // result or an exception.
                var url = ApiDomain + ApiConfrimOrder;
                Dictionary<string, string> bodys = new Dictionary<string, string>()
                {
                    { "id", id }
                };

                var hs = new Dictionary<string, string>();

                var body = JsonExt.SerializeObject(bodys);
                string MD5GetHeaders = GetHeaders(body);
                hs.Add("sign", MD5GetHeaders.ToLower());
                hs.Add("t_time", t_time);
                hs.Add("appId", this.AppId);
                hs.Add("t_random", t_random);

                var result = JsonExt.DeserializeObject<Result>(HttpHelper.PostText(url, body, HttpContentType.app_json, hs));

                LogHelper.Customize("确认订单 " + serialNum + "：" + result.ToJson("yyyyMMddHHmmss"));

                if (result != null && result.Success)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.Error("确认订单 " + serialNum + " 错：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 接受订单
        /// </summary>
        public void GetOrder(object sender, ElapsedEventArgs e)
        {
            // Runs on each timer tick. T15 preset rows use Field3 as the reservation-number key
            // and Field2 as the truck plate, which ProcessAfterNewPlate later queries.
            PresetInfoBLL preset = new PresetInfoBLL(PresetType.T15);
            var preset1 = new PresetInfo15Entity();
            try
            {
                var order = BookOrder();

                // A failed booking or a missing order ends this tick. The next attempt comes with
                // the following tick, 60 seconds later.
                if (order == null) return;

                // DataType decides the action. "I" deletes every preset row with this reservation
                // number, "O" rewrites the matching row in place, and any other value inserts a
                // new row.
                if (order.Data.DataType == "I")
                {
                    if (preset.Delete(p => p.Field3 == order.Data.ResNumber) > 0)
                    {
                        LogHelper.Customize("预置订单 " + order.Data.ResNumber + " 已删除");
                    }
                }
                else if (order.Data.DataType == "O")
                {
                    // The update keeps the found row's ID and rewrites Field2 through Field13;
                    // Field1 and Field14 are not assigned on preset2. If no row matches, nothing
                    // is written.
                    var order2 = preset.Get(p => p.Field3 == order.Data.ResNumber);
                    var preset2 = new PresetInfo15Entity();
                    if (order2 != null)
                    {
                        preset2.ID = order2.ID;
                        preset2.Field2 = order.Data.TruckNumber;
                        preset2.Field3 = order.Data.ResNumber;
                        preset2.Field4 = order.Data.WarehouseCode;
                        preset2.Field5 = order.Data.WarehouseName;
                        preset2.Field6 = order.Data.DataType;
                        preset2.Field7 = order.Data.TruckLoadLimitWeight.ToString();
                        preset2.Field8 = order.Data.BizType;
                        preset2.Field9 = order.Data.DriverName;
                        preset2.Field10 = order.Data.DriverMobile;
                        preset2.Field11 = order.Data.CompanyName;
                        preset2.Field12 = order.Data.ItemName;
                        preset2.Field13 = order.Data.GrossWeight.ToString();
                        if (preset.Save(preset2, preset2.ID) > 0)
                        {
                            LogHelper.Customize("预置订单 " + order.Data.ResNumber + " 已更新");
                        }
                        else
                        {
                            LogHelper.Customize("预置订单 " + order.Data.ResNumber + " 未更新");
                        }
                    }
                }
                else
                {
                    if (preset.Get(p => p.Field3 == order.Data.ResNumber) != null)
                    {
                        LogHelper.Customize("订单 " + order.Data.ResNumber + " 已存在");
                    }

                    // Field1 holds the order Id and Field14 the local insertion time as yyyy-MM-dd
                    // HH:mm:ss. Save is called here with a null key, whereas the update branch
                    // passes the existing ID.
                    preset1.Field1 = order.Data.Id;
                    preset1.Field2 = order.Data.TruckNumber;
                    preset1.Field3 = order.Data.ResNumber;
                    preset1.Field4 = order.Data.WarehouseCode;
                    preset1.Field5 = order.Data.WarehouseName;
                    preset1.Field6 = order.Data.DataType;
                    preset1.Field7 = order.Data.TruckLoadLimitWeight.ToString();
                    preset1.Field8 = order.Data.BizType;
                    preset1.Field9 = order.Data.DriverName;
                    preset1.Field10 = order.Data.DriverMobile;
                    preset1.Field11 = order.Data.CompanyName;
                    preset1.Field12 = order.Data.ItemName;
                    preset1.Field13 = order.Data.GrossWeight.ToString();
                    preset1.Field14 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                    if (preset.Save(preset1, null) > 0)
                    {
                        LogHelper.Customize("预置订单 " + order.Data.ResNumber + " 已添加");
                    }
                    else
                    {
                        LogHelper.Customize("预置订单 " + order.Data.ResNumber + " 未添加");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("接受订单错：" + ex.Message);
            }
        }

        /// <summary>
        /// Called for each new plate reading. If the plate equals the current plate and OrderInfo
        /// already has entries, an untouched response is returned at once. Otherwise the plate is
        /// stored as CurrentCarInfo.Plate before the lookup.
        /// </summary>
        public override CustomizePlateResponse ProcessAfterNewPlate(string plate)
        {
            CustomizePlateResponse response = new CustomizePlateResponse();

            // 已经进来了，不需要再次处理
            if (plate == CurrentCarInfo.Plate && OrderInfo.Any())
            {
                TraceLog("本车已经登录过了，无需再次处理");
                return response;
            }

            CurrentCarInfo.Plate = plate;

            // 判断车牌是否来自订单列表，如果是将进行处理
            if (!string.IsNullOrWhiteSpace(plate))
            {
                try
                {
                    PresetInfoBLL service = new PresetInfoBLL(PresetType.T15);
                    // Single quotes are doubled before the plate is formatted into the filter. For
                    // example, plate A'1 gives Field2 = 'A''1' Order BY ID desc, so when several
                    // rows match, the one with the highest ID is used.
                    string key = "Field2 = '{0}' Order BY ID desc";
                    key = string.Format(key, plate.Replace("'", "''"));
                    var order = service.Get(key);
                    if (order != null)
                    {
                        // Copies the preset row into the shared OrderInfo dictionary key by key,
                        // with Batching fixed at "0". Field1, Field13 and Field14 are not copied.
                        OrderInfo["OrderCode"] = order.Field3;
                        OrderInfo["WarehouseCode"] = order.Field4;
                        OrderInfo["WarehouseName"] = order.Field5;
                        OrderInfo["DataType"] = order.Field6;
                        OrderInfo["TruckLoadLimitWeight"] = order.Field7;
                        OrderInfo["BizType"] = order.Field8;
                        OrderInfo["DriverName"] = order.Field9;
                        OrderInfo["DriverMobile"] = order.Field10;
                        OrderInfo["CompanyName"] = order.Field11;
                        OrderInfo["ItemName"] = order.Field12;
                        OrderInfo["Batching"] = "0";
                        response.Cancel = false;
                        response.LEDMessage = plate + "，欢迎";
                        response.VoiceMessage = plate + "，欢迎";
                        response.NotifyMessage = plate + "上磅，考录成功";
                        response.SmallLedMessage = "0";
                    }
                    else
                    {
                        // When no preset row is found, Cancel keeps the response's default value
                        // and OrderInfo keeps whatever it already held.
                        response.LEDMessage = plate + "，不存在车辆";
                        response.VoiceMessage = plate + "，不存在车辆";
                        response.NotifyMessage = plate + "不存在车辆";
                        response.SmallLedMessage = "未找到该车，先绑定再称重";
                    }
                }
                catch (Exception ex)
                {
                    // A lookup error is reported in NotifyMessage with the exception text and is
                    // logged. The LED, voice and small-LED messages stay unset.
                    response.NotifyMessage = "系统提示您" + plate + "上磅失败：" + ex.Message;
                    ErrorLog(ex.Message);
                }
            }
            else
            {
                response.LEDMessage = "车辆卸磅，请等待";
                response.VoiceMessage = "车辆卸磅，请等待";
                response.NotifyMessage = "车辆卸磅，请等待";
                response.SmallLedMessage = "车辆卸磅，请等待";
            }

            return response;

        }

        /// <summary>
        /// Uploads one record by serial number and records the outcome with UpdateZCStatus: 1 after
        /// a successful upload and 2 after a failed one. GetDataUpload catches its own exceptions,
        /// so a null record from Get ends up as status 2 rather than an exception.
        /// </summary>
        public void UploadData(string sn)
        {
            weight_informationBLL blWeight = weight_informationBLL.Instance;
            var wi = blWeight.Get(p => p.serial_number == sn);
            if (GetDataUpload(wi))
            {
                _weight_information.UpdateZCStatus(sn, 1, string.Empty);
                LogHelper.Customize("上报过磅数据成功" + sn);
            }
            else
            {
                _weight_information.UpdateZCStatus(sn, 2, string.Empty);
                LogHelper.Customize("上报过磅数据失败" + sn);
            }
        }

        private void ResetUploadSate()
        {
            // For example, if the last reset was at 10:00, calls at 10:05 do nothing. A call at
            // 10:11 resets the error states, logs the count returned and moves the window start to
            // 10:11.
            if (DateTime.Now > lastResetTime.AddMinutes(10))
            {
                lastResetTime = DateTime.Now;
                var num = _weight_information.ResetErrorZcUploadState();
                LogHelper.Customize($"重置正常数据上传状态，共计{num}条!");
            }
        }


        /// <summary>
        /// 初始化计时器
        /// </summary>
        private void GetOrderTimer()
        {
            // The interval of 60000 ms gives one GetOrder call per minute, repeating because
            // AutoReset is true. System.Timers raises Elapsed on a thread-pool thread, so GetOrder
            // runs off the constructing thread. Ticks from different instances, or a tick running
            // longer than a minute, can overlap.
            System.Timers.Timer timer = new System.Timers.Timer();//实例化Timer类
            timer.Elapsed += new System.Timers.ElapsedEventHandler(GetOrder);//到达时间的时候执行事件
            timer.Interval = 60000;//设置时间间隔
            timer.AutoReset = true;//设置是执行一次（false）还是一直执行(true)
            timer.Enabled = true;//是否执行System.Timers.Timer.Elapsed事件
        }
    }
}
