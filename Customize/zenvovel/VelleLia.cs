/*
 * Links the weighing workstation to an ERP over JSON HTTP posts. Before weighing it looks up
 * vehicles and delivery orders and fills form fields from them or from local tare files. Before
 * saving it blocks on the real-time net-weight deviation read from the qdlsj control, and it
 * uploads completed weighing records. AfterSaved either posts a weighbridge log or schedules an
 * upload, and OnTimer re-uploads the serial numbers the record store hands back, recording each
 * outcome as an upload status on the local record. Every ERP call goes through HttpPost, which
 * returns null on failure. GetVehicle and GetYield share a 15-second MemoryCache of raw replies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Weighing;
using Weighing.Comm;
using Weighing.Entity;
using Weighing.BLL;
using System.Drawing;
using System.Runtime.Caching;
using System.Threading;
using System.ServiceModel;

namespace Customize.zenvovel
{
    [CustomizeKey("D0278DFD-477D-4F68-ABEB-C1EDF10E1912", "佛山三水建友混凝土")]
    public class VelleLia : Customizer
    {
        /// <summary>
        /// 缓存
        /// </summary>
        public readonly MemoryCache Cache = new MemoryCache("VelleLia");

        /// <summary>
        /// Shared data-access object for local weighing records; every record lookup, upload-status
        /// change and retry list in this class goes through it.
        /// </summary>
        private readonly weight_informationBLL wibll = weight_informationBLL.Instance;

        /// <summary>
        /// The constructor is private, so Instance is the object hosts use; the Cache and the
        /// timer's reset timestamp belong to that one object.
        /// </summary>
        private VelleLia()
        {

        }
        public static readonly VelleLia Instance = new VelleLia();
        /// <summary>
        /// 接口域名
        /// </summary>
        [Option("VelleLiaDomain")]
        public string ApiDomain { get; set; } = @"";
        /// <summary>
        /// 实时净重偏差值（最小）
        /// </summary>
        [Option("JyMinNetErrorPercent")]
        public float MinNetErrorPercent { get; set; } = -1.5f;
        /// <summary>
        /// 实时净重偏差值（最大）
        /// </summary>
        [Option("JyMaxNetErrorPercent")]
        public float MaxNetErrorPercent { get; set; } = 2f;
        /// <summary>
        /// 上传地磅日志
        /// </summary>
        [Option("JySaveLineEnable")]
        public bool SaveLineEnable { get; set; } = false;

        /// <summary>
        /// 上传称重记录
        /// </summary>
        [Option("JySaveBang")]
        public bool SaveBangEnable { get; set; } = false;

        #region 属性
        /// <summary>
        /// Each path is joined to ApiDomain by plain string concatenation, so ApiDomain needs the
        /// scheme and host without a trailing slash.
        /// </summary>
        private const string API_SAVE_LINE = "/Shortran/weight/saveWeightLog.do"; // 地磅日志上传 
        private const string API_GET_VEHICLE = "/Shortran/weight/vehicleid.do"; // 车辆二维码风机查询
        private const string API_GET_YIELD = "/Shortran/weight/query/outtask.do"; // 车辆开单查询
        private const string API_SAVE_VEHICLE_BANG = "/Shortran/weight/log.do"; // 称重记录上传
        private const string API_UPDATE_TARE_WEIGHT = "/Shortran/weight/updaVehicleBack.do"; // 更新回空皮重
        #endregion

        #region Button
        /// <summary>
        /// 按钮
        /// </summary>
        public override IEnumerable<Button> Buttons
        {
            get
            {
                // A new Button with its own Click subscription is built on every read of Buttons,
                // so each read yields a distinct control.
                var b = new Button { Text = "设置皮重" };
                b.Click += BtnSetTare_Click;

                return new Button[] { b };
            }
        }
       #endregion

        #region 业务接口类

        /// <summary>
        /// 称重前
        /// </summary>
        /// <param name="e"></param>
        public override CustomizeResponse BeforeWeighing(WeighEventArgs e)
        {
            // Cancel starts unset, so an empty plate skips every check and weighing proceeds; each
            // blocking path below sets Cancel together with its messages.
            var result = new CustomizeResponse();
            // 检查称重类型方向 (1 出厂 2 进厂,默认1)
            var direction = e.Direction;

            // 车牌
            var plate = IMain.GetFieldText("car_number");//车牌字段
            if (!(string.IsNullOrWhiteSpace(plate)))
            {
                // 根据车牌读取车辆信息 code 0成功，400失败
                var vi = GetVehicle(plate);
                // 扩展-车辆信息
                var vifs = vi.ToFieldDic();

                // 读取车牌信息为空并关闭键盘，阻止称重
                if (vifs == null || vifs.Count < 1)
                {
                    // An empty field dictionary means GetVehicle gave nothing usable for this
                    // plate, so weighing is blocked in both directions with LED, voice and
                    // on-screen text.
                    result.Led = $"{plate}已停用";
                    result.Voice = $"{plate}不可用";
                    result.Notify = $"{plate}不可用";
                    result.Cancel = true;
                }
                else
                {
                    // Direction 2 is entry; any other value takes the exit branch, which needs a
                    // stored tare.
                    if (direction == 2)// 进厂模式，车辆信息赋值
                    {
                        // 读取进厂动态开单数据
                        var model = wibll.GetUndoneWeighByPlate(plate);
                        // Entry weighing needs an unfinished local record for this plate; without
                        // one the driver is told to leave the scale and the method returns at
                        // once.
                        if (model == null)
                        {
                            result.Led = plate + "无称重记录";
                            result.Voice = plate + "，该车无称重记录，请联系监管人员";
                            result.Notify = plate + "无称重记录，请退出磅";
                            result.Cancel = true;
                            return result;
                        }
                        // GetYield receives the open record's vin_number as the ERP vehicle id and
                        // its first weighing time as tareTime.
                        var firstWeightTime = model.first_weighing_time;
                        var vehicleId = model.vin_number;
                        var yeild = GetYield(vehicleId, firstWeightTime);

                        if (yeild == null)
                        {
                            result.Notify = $"未读取到{plate}于{firstWeightTime}的开单信息";
                            // A missing order blocks only automatic weighing; in manual mode the
                            // operator is warned but may still weigh.
                            if (IMain.IsAutoWeighing) result.Cancel = true;
                        }
                        else
                        {
                            // Order fields are written straight into the form; the vehicle fields
                            // in vifs are not applied on entry.
                            var yfs = yeild.ToFieldDic();
                            IMain.SetFieldText(yfs);
                        }
                    }
                    else// 出厂模式，车辆信息赋值
                    {
                        // Exit mode needs both a tare field on the form and a local tare; either
                        // gap gives the same message, logs it and cancels.
                        if (IMain.FieldExists("tare"))
                        {
                            // 读取本地车辆皮重
                            var tareFile = TareFileBLL.Instance.GetValidTare(plate);
                            // Only a positive tare from GetValidTare is accepted; zero or no
                            // record blocks the exit weighing.
                            if (tareFile != null && tareFile.Tare > 0)
                            {
                                // 车辆皮重赋值
                                IMain.SetFieldText("tare", tareFile.Tare);
                            }
                            else
                            {
                                var notify = "该车无皮重记录，请先称重";
                                result.Notify = notify;
                                result.Cancel = true;
                                LogHelper.Customize(notify);
                                return result;
                            }
                        }
                        else
                        {
                            var notify = "该车无皮重记录，请先称重";
                            result.Notify = notify;
                            result.Cancel = true;
                            LogHelper.Customize(notify);
                            return result;
                        }

                        // 本地该车辆最近一次出厂的称重记录
                        var taskId = wibll.GetLastCompletedByCar(plate);
                        // The plate's last completed local record supplies the first-weigh fields;
                        // without one, weighing continues with just the tare and the vehicle
                        // fields.
                        if (taskId != null)
                        {
                            // 车辆进厂称重信息-赋值
                            var taskIdFs = taskId.ToFirstWeighFieldDic();
                            IMain.SetFieldText(taskIdFs);
                        }

                        // 车辆信息赋值
                        IMain.SetFieldText(vifs);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The weight argument is not used; after each weighing only the deviation display on the
        /// qdlsj control is refreshed.
        /// </summary>
        public override void AfterWeighing(double weight)
        {
            // 检查误差值
            CheckError();
        }

        /// <summary>
        /// 保存前
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            var result = new CustomizeResponse();
            // Any exception is logged and swallowed and the response built so far is returned, so
            // a failure here blocks saving only if Cancel was already set.
            try
            {
                var plate = IMain.GetFieldText("car_number");//车牌字段
                var limitControl = IMain.GetFieldControl("qdlsj");
                // The check runs only when a plate is present and the form has the qdlsj control;
                // otherwise the save goes ahead untouched.
                if (!string.IsNullOrWhiteSpace(plate) && limitControl != null)
                {
                    var netStr = ControlHelper.Instance.Read(limitControl, "netErrorPercent");
                    // An empty or unparsable value leaves net at 0, which lies inside the default
                    // range of -1.5 to 2 and so takes the white reset branch.
                    float.TryParse(netStr, out float net);
                    // Below the minimum the save is always cancelled; e.g. with MinNetErrorPercent
                    // at -1.5, a reading of -2.3 cancels and turns the control red.
                    if (net < MinNetErrorPercent)
                    {
                        result.Cancel = true;
                        // Invoke runs the color change on the control's UI thread and also works
                        // when the caller is already on it.
                        limitControl.Invoke(new Action(() =>
                        {
                            limitControl.BackColor = Color.Red;
                            limitControl.ForeColor = Color.White;
                        }));
                        result.Voice = $"{plate}实时净重偏差小于允许值";
                        result.Led = $"{plate}偏小禁止过磅";
                        result.Notify = $"实时净重偏差值{netStr}%，小于最小设置值：{MinNetErrorPercent}%";
                    }
                    else if (net > MaxNetErrorPercent)
                    {
                        var isAuto = IMain.IsAutoWeighing;
                        var counter = IMain.SaveClickCounter;
                        // Above the maximum, only early attempts are held back: in automatic mode
                        // while SaveClickCounter is 0, in manual mode while it is 0 or 1. E.g.
                        // manual mode, net 2.6 against a maximum of 2, counter 1: the inner test
                        // is false, its negation true, so Cancel is set and OnceSaveClickChance
                        // becomes false. A counter of 2 lets the save through.
                        if (!(isAuto && counter > 0 || !isAuto && counter > 1))
                        {
                            result.Cancel = true;
                            result.Notify = $"实时净重偏差值{netStr}%，大于最大设置值：{MaxNetErrorPercent}%";
                            limitControl.Invoke(new Action(() =>
                            {
                                limitControl.BackColor = Color.Red;
                                limitControl.ForeColor = Color.White;
                            }));
                            // 2023年07月21日改为除最后一次计量外，其余情况禁止手动计量
                            IMain.OnceSaveClickChance = isAuto;
                        }
                    }
                    else
                    {
                        limitControl.Invoke(new Action(() =>
                        {
                            limitControl.BackColor = Color.White;
                            limitControl.ForeColor = Color.Black;
                        }));
                    }
                    // The text is refreshed in every branch, cancelled ones included, so an empty
                    // reading shows only a percent sign.
                    limitControl.Invoke(new Action(() =>
                    {
                        limitControl.Text = $"{netStr}%";
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }

            return result;
        }

        public override SavedResponse AfterSaved(string serialNumber)
        {
            // A record whose data_status is complete, in any letter case, is uploaded in the
            // background; any other status sends only the weighbridge log for its vin_number.
            var wi = wibll.GetModelByNo(serialNumber);
            if (wi != null)
            {
                if (wi.data_status?.ToLower() == "complete")
                {
                    // The upload runs on a pool thread after a 3-second pause and is not awaited,
                    // so AfterSaved returns at once; UploadWeighInfo catches its own exceptions.
                    Task.Run(() =>
                    {
                        Thread.Sleep(3000);
                        return UploadWeighInfo(wi);
                    }); // 延时任务
                }
                else
                {
                    SaveLine(wi.vin_number);
                }
            }

            // Null is returned on every path, so this hook never supplies a SavedResponse.
            return null;
        }

        /// <summary>
        /// 键盘接收到二维码信息
        /// </summary>
        /// <param name="qrCode"></param>
        /// <returns>true 代表需要取消后续逻辑</returns>
        public override CustomizeResponse OnQRCodeReceived(string qrCode)
        {
            var r = new CustomizeResponse();
            // Cancel is set before the text is even parsed, so the host's default QR handling
            // never runs, whether or not QRCodeHandler accepts the code.
            r.Cancel = true;// 阻止后续逻辑
            QRCodeHandler(qrCode);
            return r;
        }

        /// <summary>
        /// 开单取消后系统界面重置
        /// </summary>
        public override void Reset()
        {
            // The base reset runs first; then the deviation control's background and text are
            // cleared, while its ForeColor is left as it was. Any exception is logged, not thrown.
            base.Reset();
            try
            {
                var limitControl = IMain?.GetFieldControl("qdlsj");
                limitControl.Invoke(new Action(() =>
                {
                    limitControl.BackColor = Color.White;
                }));
                limitControl.Invoke(new Action(() =>
                {
                    limitControl.Text = "";
                }));
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
        }

        /// <summary>
        /// Starts one hour in the past, so the first OnTimer tick after start-up already passes the
        /// 5-minute test and resets the error states.
        /// </summary>
        DateTime dtResetErrorWeighingState = DateTime.Now.AddHours(-1);
        /// <summary>
        /// 定时器
        /// </summary>
        protected override void OnTimer()
        {
            try
            {
                // Nothing runs unless the ReuploadEnable option is on.
                if (!ReuploadEnable) return;

                // ResetErrorZcUploadState runs at most once per 5 minutes; e.g. ticks at minute 0
                // and minute 3 reset only at minute 0, and the next reset happens at the first
                // tick after minute 5.
                if ((DateTime.Now - dtResetErrorWeighingState).TotalMinutes > 5)
                {
                    dtResetErrorWeighingState = DateTime.Now;
                    wibll.ResetErrorZcUploadState();
                }

                // The serial numbers from GetZcUploadSerialNumbers, called with 1000, are reloaded
                // and uploaded one after another on this call. An exception from the lookup skips
                // the rest of the list until the next tick.
                var sns = wibll.GetZcUploadSerialNumbers(1000);
                foreach (var sn in sns)
                {
                    var wi = wibll.GetModelByNo(sn);
                    UploadWeighInfo(wi);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"[OnTimer]{ex.Message}");
            }

        }
        #endregion

        #region 接口
        /// <summary>
        /// 地磅日志上传
        /// </summary>
        /// <param name="vehicleId"></param>
        /// <returns></returns>
        public ErpResponse SaveLine(string vehicleId)
        {
            // The result starts as a failure message and is replaced by the ERP reply only when
            // one arrives and parses; every other exit leaves a message that says why.
            var result = new ErpResponse { msg = "地磅日志上传失败" };
            string retJson = string.Empty;
            string url = string.Empty;
            try
            {
                // Without a vehicle id no request is sent; the callers here pass the record's
                // vin_number.
                if (!string.IsNullOrWhiteSpace(vehicleId))
                {
                    if (SaveLineEnable == true)
                    {
                        var reqData = new { vehicleid = vehicleId };
                        var json = reqData.ToJson();
                        url = ApiDomain + API_SAVE_LINE;
                        DateTime dtCallApi = DateTime.Now;
                        retJson = HttpPost(url, json);
                        double dbTimeSpan = (DateTime.Now - dtCallApi).TotalSeconds;
                        // HttpPost returns null only after catching an exception. A null within 3
                        // seconds is a fast failure and gets one more attempt, while a slower
                        // failure such as a timeout is not retried, so the caller never waits
                        // twice. E.g. a refused connection after 0.2 s is retried; a failure after
                        // 10 s is not.
                        if (retJson == null && dbTimeSpan < 3)
                        {
                            retJson = HttpPost(url, json);
                        }
                        LogHelper.Customize($"提交到【SaveLine】{json}，返回数据：\n{retJson}");
                        
                        // 默认IIS超时10秒，如果请求时间小于3秒自动重发1次，以免服务卡顿、重启数据
                        if (string.IsNullOrWhiteSpace(retJson))
                        {
                            result.msg = "地磅日志上传失败";
                        }
                        else
                        {
                            var temp = retJson.ToObject<ErpResponse>();
                            if (temp == null)
                            {
                                result.msg = "JSON解析失败";
                            }
                            else
                            {
                                // A parsed reply replaces result entirely, so both msg and code
                                // then come from the ERP.
                                result = temp;
                            }
                        }
                    }
                    else
                    {
                        result.msg = "地磅日志未开启";
                        LogHelper.Customize(result?.ToJson());
                    }
                }
                else
                {
                    result.msg = "车辆ID（op_id）为空";
                }
            }
            catch (Exception ex)
            {
                result.msg = $"调用服务异常：{ex.Message}";
                LogHelper.Error($"[SaveLine]{ex.Message}\n{url}");
            }

            return result;
        }

        public VehicleInfo GetVehicle(string plate)
        {
            // Returns the first vehicle in the ERP reply, or null for an empty plate, an empty
            // data list, an unparsed reply or any exception.
            VehicleInfo result = null;
            string cacheKey = "vehicle-" + plate;
            string retJson = string.Empty;
            string url = string.Empty;
            try
            {
                if (!string.IsNullOrWhiteSpace(plate))
                {
                    var json = new { plate }.ToJson();
                    url = ApiDomain + API_GET_VEHICLE;

                    // 缓存
                    DateTime dtCallApi = DateTime.Now;
                    // Replies are cached per plate, so repeated lookups for one truck within 15
                    // seconds reuse the stored JSON instead of posting again.
                    retJson = Cache.Get(cacheKey)?.ToString();
                    if (string.IsNullOrWhiteSpace(retJson))
                    {
                        retJson = HttpPost(url, json);
                        double dbTimeSpan = (DateTime.Now - dtCallApi).TotalSeconds;
                        // Same fast-failure retry rule as SaveLine.
                        if (retJson == null && dbTimeSpan < 3)
                        {
                            retJson = HttpPost(url, json);
                        }
                        LogHelper.Customize($"提交到【GetVehicle】{json}，返回数据：\n{retJson}");
                        
                        // Only non-empty replies are cached, so a failed call is tried again on
                        // the next lookup. The entry expires 15 seconds after it was stored,
                        // however often it is read.
                        if (!string.IsNullOrWhiteSpace(retJson))
                        {
                            // 默认15秒缓存
                            var absoluteExpiration = DateTime.Now.AddSeconds(15);
                            Cache.Set(cacheKey, retJson, absoluteExpiration);
                        }
                    }

                    var jvr = retJson.ToObject<JyVehicleReseponse>();
                    result = jvr?.data?.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"{ex.Message}\n{url}");
            }

            return result;
        }

        // tarTime皮重称重时间 格式：yyyy-MM-dd HH:mm:ss
        public YieldInfo GetYield(string vehicleId, string tareTime)
        {
            YieldInfo result = null;
            // The cache key holds only the vehicle id, so within 15 seconds a call for the same
            // vehicle with a different tareTime gets the stored reply.
            string cacheKey = "yield-" + vehicleId;
            var url = string.Empty;
            var retJson = string.Empty;
            try
            {
                if (!string.IsNullOrWhiteSpace(vehicleId))
                {
                    // The anonymous object's property names, vehicleId and tareTime, become the
                    // JSON keys sent to the ERP.
                    var json = new { vehicleId, tareTime }.ToJson();
                    url = ApiDomain + API_GET_YIELD;

                    // 缓存
                    DateTime dtCallApi = DateTime.Now;
                    retJson = Cache.Get(cacheKey)?.ToString();
                    if (string.IsNullOrWhiteSpace(retJson))
                    {
                        retJson = HttpPost(url, json);
                        double dbTimeSpan = (DateTime.Now - dtCallApi).TotalSeconds;
                        if (retJson == null && dbTimeSpan < 3)
                        {
                            retJson = HttpPost(url, json);
                        }
                        LogHelper.Customize($"提交到【GetYield】{json}，返回数据：\n{retJson}");
                        
                        if (!string.IsNullOrWhiteSpace(retJson))
                        {
                            // 默认15秒缓存
                            var absoluteExpiration = DateTime.Now.AddSeconds(15);
                            Cache.Set(cacheKey, retJson, absoluteExpiration);
                        }
                    }

                    var jyr = retJson.ToObject<JyYieldResponse>();
                    // Only the first order in the reply is used.
                    result = jyr?.data?.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"{ex.Message}\n{url}");
            }

            return result;
        }

        /// <summary>
        /// 上传车辆称重记录
        /// </summary>
        /// <param name="bang"></param>
        /// <returns></returns>
        public ErpResponse SaveVehicleBang(VehicleBang bang)
        {
            // A null bang returns this default failure message without sending anything; an empty
            // ApiDomain is reported and logged before any request.
            var result = new ErpResponse { msg = "称重记录上传失败" };
            var url = string.Empty;
            try
            {
                if (bang != null)
                {
                    if (!string.IsNullOrWhiteSpace(ApiDomain))
                    {
                        var json = bang.ToJson();
                        url = ApiDomain + API_SAVE_VEHICLE_BANG;
                        DateTime dtCallApi = DateTime.Now;
                        var retJson = HttpPost(url, json);
                        double dbTimeSpan = (DateTime.Now - dtCallApi).TotalSeconds;
                        // Same fast-failure retry rule as SaveLine.
                        if (retJson == null && dbTimeSpan < 3)
                        {
                            retJson = HttpPost(url, json);
                        }
                        LogHelper.Customize($"提交到【SaveVehicleBang】{json}，返回数据：\n{retJson}");
                        var temp = retJson.ToObject<ErpResponse>();
                        if (temp != null)
                        {
                            result = temp;
                        }
                        else
                        {
                            result.msg = "JSON解析失败";
                        }
                    }
                    else
                    {
                        result.msg = "称重接口域名为空";
                        LogHelper.Customize(result?.ToJson());
                    }

                }
            }
            catch (Exception ex)
            {
                // An exception puts its raw message into msg.
                result.msg = ex.Message;
                LogHelper.Error($"{ex.Message}\n{url}");
            }

            return result;
        }

        /// <summary>
        /// 更新回空皮重
        /// </summary>
        /// <param name="plate"></param>
        /// <param name="weight"></param>
        /// <returns></returns>
        public ErpResponse UpdateTareWeight(string plate, decimal weight)
        {
            // The request goes out only with a plate, a positive weight and a configured domain;
            // otherwise this default message is returned. Unlike the other posts there is a single
            // attempt and no retry.
            var result = new ErpResponse { msg = "称重记录上传失败" };
            try
            {
                if (!string.IsNullOrWhiteSpace(plate) && weight > 0 && !string.IsNullOrWhiteSpace(ApiDomain))
                {
                    var url = ApiDomain + API_UPDATE_TARE_WEIGHT;
                    var json = new { plate = plate, weight = weight }.ToJson();
                    var retJson = HttpPost(url, json);
                    LogHelper.Customize($"提交到【UpdateTareWeight】{json}，返回数据：\n{retJson}");
                    var temp = retJson.ToObject<ErpResponse>();
                    if (temp != null)
                    {
                        result = temp;
                    }
                    else
                    {
                        result.msg = "JSON解析失败";
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"{ex.Message}");
            }

            return result;
        }

        /// <summary>
        /// 称重记录上传
        /// </summary>
        /// <param name="wi"></param>
        /// <returns></returns>
        public bool UploadWeighInfo(weight_informationEntity wi)
        {
            // Returns true only when SaveVehicleBang answers with code 0 or 200. Each outcome for
            // a complete record is written back as a ZC status: 1 uploaded, 2 any other positive
            // code, 3 a negative code, 4 upload switched off.
            bool result = false;
            try
            {
                if (wi != null)
                {
                    var sn = wi.serial_number;
                    int updateResult = 0;
                    // Records that are not complete are only logged and keep their current status.
                    if (wi.data_status?.ToLower() == "complete")
                    {
                        if (SaveBangEnable)
                        {
                            // 依据系统称重记录表实体生成 车辆称重记录保存数据模型实体
                            var bang = wi?.ToVehicleBang();
                            // ToVehicleBang maps the local record onto the ERP request model.
                            var sr = SaveVehicleBang(bang);
                            LogHelper.Customize(sr?.ToJson());
                            if (sr.code == 0 || sr.code == 200)
                            {
                                result = true;// 标志成功，提示用户
                                LogHelper.Customize($"SN:{sn}上传成功，更新本地状态");
                                updateResult = wibll.UpdateZCStatus(sn, 1);
                            }
                            else
                            {
                                LogHelper.Customize($"SN:{sn}上传失败，原因：" + sr?.msg);
                                if (sr.code > 0)
                                    updateResult = wibll.UpdateZCStatus(sn, 2);
                                else
                                    updateResult = wibll.UpdateZCStatus(sn, 3);//接口没有返回，继续重传，不提醒用户
                            }
                        }
                        else
                        {
                            updateResult = wibll.UpdateZCStatus(sn, 4);//设置不上传到云端
                        }
                    }
                    else
                    {
                        LogHelper.Customize(string.Format("SN:{0}状态为{1}，忽略", sn, updateResult > 0));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"[UploadWeighInfo]{ex.Message}");
            }

            return result;
        }


        /// <summary>
        /// 处理二维码信息
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public bool QRCodeHandler(string text)
        {
            var result = false;
            // Expects JSON shaped like WeighingQRCode; other text, or a code_type other than the
            // plate type, returns false with no message.
            var obj = text.ToObject<WeighingQRCode>();
            if (obj != null)
            {
                if (obj.code_type == WeighingQRType.车牌码)
                {
                    var plate = obj.car_number;
                    if (!string.IsNullOrWhiteSpace(plate))
                    {
                        // The time is in Unix milliseconds, and a code younger than 50 minutes is
                        // accepted. E.g. one made 12 minutes ago gives 12 < 50 and the plate is
                        // corrected, while one from 55 minutes ago shows the expired message. A
                        // future timestamp gives a negative age and is accepted.
                        var date = DateTimeHelper.FromUnixTimeMilliseconds(obj.time);
                        var timeSpan = DateTime.Now - date;
                        if (timeSpan.TotalMinutes < 50)
                        {
                            var notify = "收到二维码车牌：" + plate;
                            IMain.CorrectPlate(plate);
                            IMain.ShowMsg(notify);
                            LogHelper.Customize(notify);
                            result = true;
                        }
                        else
                        {
                            IMain.ShowMsg("二维码已过期");
                        }

                    }
                    else
                    {
                        IMain.ShowMsg("车牌信息有误");
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 发布修改车牌请求
        /// </summary>
        /// <param name="plate"></param>
        public void SendModifyPlateReques(string plate)
        {
            // An empty plate publishes nothing.
            if (string.IsNullOrWhiteSpace(plate))
                return;
            try
            {
                var vars = new ModifyCarNumberModel()
                {
                    carNumber = plate,
                    staionId = opt.DordadorStationId
                };
                // Station id and lane number are joined with no separator; e.g. station S01 and
                // lane 2 give YXC_YKZ/S012/index1/query. The payload carries the station id alone.
                var topic = $"YXC_YKZ/{opt.DordadorStationId}{opt.LaneNum}/index1/query";

                // Errors while building or publishing are logged, not thrown.
                MqttBuilder.Instance.Publish(topic, vars.ToJson());
            }
            catch (Exception ex)
            {
                LogHelper.Error("[SendModifyPlateReques]" + ex.Message);
            }
        }
        #endregion

        #region 功能性函数
        /// <summary>
        /// 检查误差值
        /// </summary>
        private void CheckError()
        {
            // Applies the same range test as BeforeSaving without cancelling anything, so the
            // deviation is colored as soon as weighing ends, before any save.
            try
            {
                // 检查限量情况
                var limitControl = IMain?.GetFieldControl("qdlsj");
                if (limitControl != null)
                {
                    var sNetErrorPercent = ControlHelper.Instance.Read(limitControl, "netErrorPercent");

                    float.TryParse(sNetErrorPercent, out float fNetErrorPercent);
                    if (fNetErrorPercent < MinNetErrorPercent)
                    {
                        limitControl.Invoke(new Action(() =>
                        {
                            limitControl.BackColor = Color.Red;
                            limitControl.ForeColor = Color.White;
                        }));
                    }
                    else if (fNetErrorPercent > MaxNetErrorPercent)
                    {
                        limitControl.Invoke(new Action(() =>
                        {
                            limitControl.BackColor = Color.Red;
                            limitControl.ForeColor = Color.White;
                        }));
                    }
                    else if (!string.IsNullOrEmpty(sNetErrorPercent)) // 确保有值，再重置样式
                    {
                        // An empty reading parses as 0 and would look in range; requiring text
                        // here keeps the previous colors until a real value arrives.
                        limitControl.Invoke(new Action(() =>
                        {
                            limitControl.BackColor = Color.White;
                            limitControl.ForeColor = Color.Black;
                        }));
                    }

                    // The text is written even when the reading is empty, which shows only a
                    // percent sign.
                    limitControl.Invoke(new Action(() =>
                    {
                        limitControl.Text = $"{sNetErrorPercent}%";
                    }));
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
        }

        /// <summary>
        /// 设置皮重(允许客户单击本按钮)
        /// </summary>
        public void BtnSetTare_Click(object sender = null, EventArgs e = null)
        {
            // The current bridge weight becomes the plate's tare. If a tare already exists the
            // operator must confirm, and answering No returns without any message.
            string notify;
            try
            {
                var plate = IMain.GetFieldText("car_number");
                // Read before the plate check, so the tare is whatever the scale shows at the
                // moment of the click.
                var tare = IMain.BridgeWeight.ToDecimal();
                if (string.IsNullOrWhiteSpace(plate))
                {
                    notify = "车牌不可为空";
                }
                else
                {
                    var tareFile = TareFileBLL.Instance.GetTare(plate);
                    if (tareFile != null)
                    {
                        var result = MessageBox.Show($"{plate}已有皮重记录{tareFile.Tare}kg,确认修改吗", "修改", MessageBoxButtons.YesNo);
                        if (result != System.Windows.Forms.DialogResult.Yes)
                            return;
                    }
                    // The local tare file is saved first and the ERP update follows only if that
                    // succeeds; a failed upload leaves the new local value in place.
                    var saveRes = TareFileBLL.Instance.SaveTare(plate, tare);
                    if (saveRes)
                    {
                        notify = $"{plate}修改皮重为{tare}kg";
                        // Only code 200 counts as success here, whereas UploadWeighInfo also
                        // accepts 0; on success Wighing is called to weigh again.
                        if (UpdateTareWeight(plate, tare)?.code == 200)
                        {
                            notify += "，上传成功";
                            IMain?.Wighing(); //触发重新称重
                        }
                        else
                        {
                            notify += "，上传失败";
                        }                        
                    }
                    else
                    {
                        notify = $"{plate}修改皮重失败";
                    }
                    LogHelper.Customize(notify);
                    IMain.ShowMsg(notify);
                }

            }
            catch (Exception ex)
            {
                notify = ex.Message;
                LogHelper.Error(ex.Message);
            }

            // Reached on every path except the No answer; on the save path this shows the message
            // a second time after the call above.
            IMain.ShowMsg(notify);
        }

        /// <summary>
        /// 保存车辆皮重文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemberTare_Click(object sender, EventArgs e)
        {
            try
            {
                // The menu item's Tag must hold the DataGridView whose current row is acted on,
                // and its id column holds the record's serial number.
                var dg = (sender as ToolStripMenuItem)?.Tag as DataGridView;
                var row = dg?.CurrentRow;
                if (row != null)
                {
                    if (dg.Columns.Contains("id"))
                    {
                        var sn = row?.Cells["id"]?.Value?.ToString();
                        if (!string.IsNullOrWhiteSpace(sn))
                        {
                            var wi = wibll.GetModelByNo(sn);
                            // Tare starts as the gross weight and is replaced by the record's tare
                            // weight when that is positive and smaller. E.g. gross 31500 with tare
                            // 14200 gives 14200; tare 0 gives 31500.
                            var tare = wi.gross_weight.Value.ToInt32();
                            int wiTare = wi.tare_weight.ToInt32();
                            if (wiTare > 0 && wiTare < tare)
                            {
                                tare = wiTare;
                            }
                            // Same order as the tare button: save locally, then upload, and only
                            // code 200 counts as an uploaded tare.
                            var res = TareFileBLL.Instance.SaveTare(wi.car_number, tare);
                            var msg = res ? $"{wi.car_number}修改皮重为{tare}kg" : $"修改失败";
                            if (res)
                            {
                                if (UpdateTareWeight(wi.car_number, tare)?.code == 200)
                                {
                                    msg += "，上传成功";
                                }
                                else
                                {
                                    msg += "，上传失败";
                                }
                            }
                            MessageBox.Show(msg);
                        }
                    }
                    else
                    {
                        MessageBox.Show("缺少id列");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                LogHelper.Error(ex.Message);
            }
        }

        /// <summary>
        /// 本条记录立即上传到云端
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UploadOneToCloud_Click(object sender, EventArgs e)
        {
            try
            {
                var dg = (sender as ToolStripMenuItem)?.Tag as DataGridView;
                var row = dg?.CurrentRow;
                if (row != null)
                {
                    if (dg.Columns.Contains("id"))
                    {
                        // Sends only the weighbridge log through SaveLine for the record's
                        // vin_number. The completion test here is case-sensitive, unlike the one
                        // in AfterSaved.
                        var sn = row.Cells["id"].Value?.ToString();
                        var wi = wibll.GetModelByNo(sn);
                        if (wi.data_status == "complete")
                        {
                            var sr = SaveLine(wi.vin_number);
                            MessageBox.Show(sr?.msg);
                        }
                        else
                        {
                            MessageBox.Show("该记录不符合上传条件");
                        }
                    }
                    else
                    {
                        MessageBox.Show("缺少id列");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                LogHelper.Error(ex.Message);
            }
        }

        /// <summary>
        /// 本条记录立即上传到云端
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UploadWeightLog_Click(object sender, EventArgs e)
        {
            try
            {
                var dg = (sender as ToolStripMenuItem)?.Tag as DataGridView;
                var row = dg?.CurrentRow;
                if (row != null)
                {
                    // Completion and SaveBangEnable are checked here so the operator gets a
                    // specific message, rather than UploadWeighInfo setting status 4 without a
                    // word. A record that is not found does nothing.
                    var sn = row?.Cells["id"]?.Value?.ToString();
                    var wi = wibll.GetModelByNo(sn);
                    if (wi != null)
                    {
                        if (wi.data_status != "complete")
                        {
                            MessageBox.Show($"{sn}称重未完成，不满足数据上传条件");
                            return;
                        }
                        if (SaveBangEnable)
                        {
                            MessageBox.Show(UploadWeighInfo(wi) ? "上传成功" : "上传失败");
                        }
                        else
                        {
                            MessageBox.Show("该客户未开启称重记录上传选项");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                LogHelper.Error(ex.Message);
            }
        }
        #endregion

        #region 网络请求

        /// <summary>
        /// Post请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="content">json格式数据{key:value} </param>
        /// <returns></returns>
        private static String HttpPost(String url, String content)
        {
            String result = null;
            try
            {
                // This setting is process-wide and is reassigned on every call, so it governs
                // every later HttpWebRequest connection in the process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                //实例化一个HttpWebRequest对象，负责与服务器交互    
                HttpWebRequest httprequest = (HttpWebRequest)WebRequest.Create(url);
                httprequest.Method = "POST";
                //设置请求上传数据的类型
                httprequest.ContentType = "application/json; charset=UTF-8";
                //设置上传的数据長度
                byte[] bContent = Encoding.UTF8.GetBytes(content);
                // ContentLength is the UTF-8 byte count, not the string length; e.g. a
                // two-character Chinese plate in the JSON adds 6 bytes, not 2.
                httprequest.ContentLength = bContent.Length;
                //将请求的参数以httprequest.GetRequestStream()方式传输给Web服务器 
                using (Stream stream = httprequest.GetRequestStream())
                {
                    stream.Write(bContent, 0, bContent.Length);
                    //用httprequest.GetResponse()方式来接收服务器端返回的信息
                    StreamReader datastream = new StreamReader(((HttpWebResponse)httprequest.GetResponse()).GetResponseStream(), Encoding.UTF8);
                    using (datastream)
                    {
                        result = datastream.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                // Each failure is logged with its URL and reaches callers only as null, which is
                // the value their retry checks test for.
                LogHelper.Error($"[{url}]{ex.Message}");
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Tare records whose vehicleid is -1 get the ERP id looked up by plate; lookups go through
        /// GetVehicle's cache and retry rule, and records the ERP does not know keep -1.
        /// </summary>
        public void UpdateVehicleIdFromErp()
        {
            try
            {
                var tareBLL = TareFileBLL.Instance;
                var list = tareBLL.GetList().Where(w => w.vehicleid == "-1");
                foreach (var item in list)
                {
                    var vi = GetVehicle(item.CarNumber);
                    if (!string.IsNullOrWhiteSpace(vi?.vehicleid))
                    {
                        // The update is keyed by the plate value the ERP returned, not by
                        // item.CarNumber.
                        tareBLL.UpdateVehicleId(vi.plate, vi.vehicleid);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here stops the remaining records until the next call.
                LogHelper.Error(ex.Message);
            }
        }
    }
}
