/*
 * Plugs a ready-mix plant's weighing rules into the host weighing screen through the
 * CustomizerBase hooks, and exposes a single shared instance. Before a weighing, it looks up the
 * plate through a JSON HTTP API. An inbound weighing needs a stored valid tare. An outbound
 * weighing needs an unfinished record plus a yield record from the server. Before saving, the
 * memo19 percent field is checked against two thresholds. After saving, records whose data_status
 * reads UploadSuccess are uploaded in the background; the rest send a save-line request. ReUpload
 * retries pending uploads. Every request goes through UploadStringCore, which returns null on
 * failure. Lookups cache raw replies for 15 seconds in one shared MemoryCache.
 */
using KdService;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.Caching;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Customize.VelleLia
{
    /// <summary>
    /// The attribute gives this customizer a fixed GUID key and a display name.
    /// </summary>
    [CustomizeKey("D0278DFD-477D-4F68-ABEB-C1EDF10E1912", "示例搅拌站")]
    public class VelleLia : CustomizerBase
    {

        /// <summary>
        /// The cache, the reset timer and the option values below belong to this one object,
        /// because the constructor is private and every caller goes through Instance.
        /// </summary>
        public static readonly VelleLia Instance = new VelleLia();
        /// <summary>
        /// 上传状态
        /// </summary>
        public enum JyUploadStatus
        {
            /// <summary>
            /// 未上传
            /// </summary>
            [Description("未上传")]
            Default = 0,
            /// <summary>
            /// 上传成功
            /// </summary>
            [Description("成功")]
            UploadSuccess = 1,
            /// <summary>
            /// 上传失败
            /// </summary>
            [Description("失败")]
            UploadFailed = 2,

            /// <summary>
            /// 上传被拒绝
            /// </summary>
            [Description("数据错误")]
            UploadDenied = 3,

            /// <summary>
            /// 禁止上传
            /// </summary>
            [Description("禁用上传")]
            UploadForbidden = 4
        }
        /// <summary>
        /// 根据二维码修正车牌
        /// </summary>
        [Option("ModifyPlateByQRCode")]
        public bool ModifyPlateByQRCode { get; set; } = true;

        /// <summary>
        /// API接口的域名
        /// </summary>
        [Option("VelleLiaDomain")]
        public string ApiDomain
        {
            get { return apiDomain; }
            set
            {
                apiDomain = (value ?? string.Empty).Trim().Trim('/');
            }
        }
        /// <summary>
        /// 净重小于原材料总重量的误差百分比则禁止保存
        /// </summary>
        [Option("JyMinNetErrorPercent")]
        public float MinNetErrorPercent { get => minNetErrorPercent; set => minNetErrorPercent = value; }

        /// <summary>
        /// 净重大于原材料总重量的误差百分比则提示重复保存
        /// </summary>
        [Option("JyMaxNetErrorPercent")]
        public float MaxNetErrorPercent { get => maxNetErrorPercent; set => maxNetErrorPercent = value; }

        /// <summary>
        /// 保存线
        /// </summary>
        [Option("JySaveLineEnable")]
        public bool SaveLineEnable { get => saveLineEnable; set => saveLineEnable = value; }

        /// <summary>
        /// 保存砰
        /// </summary>
        [Option("JySaveBang")]
        public bool SaveBangEnable { get => saveBangEnable; set => saveBangEnable = value; }

        /// <summary>
        /// The shared business-logic object used for every read and status update of weighing
        /// records in this class.
        /// </summary>
        private readonly weight_informationBLL _weightBLL = weight_informationBLL.Instance;

        /// <summary>
        /// Holds the raw JSON replies from GetVehicle and GetYield, keyed by a method prefix plus
        /// the plate or vehicle id. Each entry expires 15 seconds after it was written.
        /// </summary>
        private readonly MemoryCache cache = new MemoryCache("yujing");

        /// <summary>
        /// Starts one hour in the past, so the first ReUpload call is already past its 5-minute
        /// window and resets error states at once.
        /// </summary>
        private DateTime timeClear = DateTime.Now.AddHours(-1);
        /// <summary>
        /// The default API root is assigned to the field directly. It does not pass through the
        /// ApiDomain setter, so it is not trimmed.
        /// </summary>
        private string apiDomain = "http://203.0.113.10:8081";
        /// <summary>
        /// A memo19 percent below this value blocks saving and turns the field red. With the
        /// default, -2 is blocked and -1 is allowed.
        /// </summary>
        private float minNetErrorPercent = -1.5f;
        /// <summary>
        /// A memo19 percent above this value stops the first save attempt and turns the field
        /// yellow. With the default, 2.5 is stopped once and 2 passes.
        /// </summary>
        private float maxNetErrorPercent = 2;
        /// <summary>
        /// While false, SaveLine sends nothing and only returns a message saying the feature is
        /// disabled.
        /// </summary>
        private bool saveLineEnable = false;
        /// <summary>
        /// While false, UploadWeighInfo sends nothing and marks the record as UploadForbidden
        /// instead.
        /// </summary>
        private bool saveBangEnable = false;

        /// <summary>
        /// Relative endpoint paths, each appended to ApiDomain just before a request is made.
        /// </summary>
        private readonly string saveLineUrl = "/api/SaveLine";
        private readonly string getPlanByPlateUrl = "/api/GetVehicle";
        private readonly string getArrivalUrl = "/api/GetYield";
        private readonly string saveBangUrl = "/api/SaveVehicleBang";
        private readonly string updateTareUrl = "/api/UpdateTareWeight";

        private VelleLia()
        {
        }

        /// <summary>
        /// 初始化控件，如果当前称重模式不支持此物料，则返回false
        /// 不影响其他方法执行。
        /// </summary>
        /// <returns>true：支持  false：不支持</returns>
        public override bool InitUI()
        {
            // The field set is rebuilt before the field box is refreshed, so the refresh shows the
            // new names, order and formulas.
            InitFieldDefinitions();
            var op = base.Options;
            // Turns on keeping field text after a save on every initialisation, so values loaded
            // before weighing stay visible afterwards.
            op.SaveOption(x => x.KeepFieldTextAfterSaved, true);
            // The null-conditional lets initialisation finish even when no main window is attached
            // yet.
            IMain?.RefreshFieldBox();
            return true;
        }

        /// <summary>
        /// 设置窗口
        /// </summary>
        public override Form SettingForm => new FrmVelleLiaOptions();

        /// <summary>
        /// 称重窗体中的按钮
        /// </summary>
        public override IEnumerable<Button> MainButtons
        {
            get
            {
                // A new button, with its own Click subscription, is built each time this property
                // is read.
                var btn = new Button()
                {
                    Text = "设置皮重",
                };
                btn.Click += BtnSetTare_Click;
                return new Button[] { btn };
            }
        }

        /// <summary>
        /// 采集数据表格的右键菜单
        /// </summary>
        public override IEnumerable<ToolStripMenuItem> GridMenus
        {
            get
            {
                // The handlers below read a DataGridView from the clicked item's Tag. If no grid
                // is there, they do nothing.
                var rst = new List<ToolStripMenuItem>();

                var item = new ToolStripMenuItem("设置历史皮重");
                rst.Add(item);
                item.Click += this.BtnSetTareHistory_Click;

                item = new ToolStripMenuItem("重传保存文件");
                rst.Add(item);
                // This item runs BtnBangUpload_Click, which resends the save-line request for the
                // selected row.
                item.Click += BtnBangUpload_Click;

                item = new ToolStripMenuItem("重传上传貌似");
                rst.Add(item);
                // This item runs BtnBangSave_Click, which resends the weighing record for the
                // selected row through UploadWeighInfo.
                item.Click += BtnBangSave_Click;

                return rst;
            }
        }

        /// <summary>
        /// 称重完成前触发的事件
        /// </summary>
        public override CustomizeResponse BeforeWeighing(WeighEventArgs e)
        {
            var rst = new CustomizeResponse();
            // An empty plate skips every check, and the response goes back uncancelled.
            var plate = IMain.GetFieldText(m => m.car_number);
            if (!string.IsNullOrWhiteSpace(plate))
            {
                // The vehicle record comes from the API, or from the 15-second cache. A null or
                // empty field dictionary means the plate has no archive, and the weighing is
                // cancelled with the same text on the LED, the voice and the notice.
                var vehicleDic = GetVehicle(plate).ToFieldDic();
                if (vehicleDic == null || vehicleDic.Count < 1)
                {
                    rst.LEDMessage = $"{plate}档案不存在";
                    rst.VoiceMessage = $"{plate}档案不存在";
                    rst.NotifyMessage = $"{plate}档案不存在";
                    rst.Cancel = true;
                }
                else
                {
                    if (e.Direction == InOutDirection.Out)
                    {

                        // An outbound weighing needs an earlier unfinished weighing of this plate.
                        // Without one, the weighing is cancelled and the method returns at once.
                        var last = _weightBLL.GetUndoneWeighByPlate(plate);
                        if (last == null)
                        {
                            rst.LEDMessage = $"{plate}无对应皮重";
                            rst.VoiceMessage = $"{plate}无对应皮重";
                            rst.NotifyMessage = $"{plate}无对应皮重，禁止称量";
                            rst.Cancel = true;
                            return rst;
                        }
                        else
                        {
                            // The first weighing time is sent as gross_time to GetYield, and
                            // vin_number is sent as the vehicle id.
                            var arrivalTime = last.first_weighing_time;
                            //原材料
                            var arrivalYield = last.vin_number;
                            //根据毛重判断原材料是否已收货
                            var rWeigh = GetYield(arrivalYield, arrivalTime);
                            //未收货
                            if (rWeigh is null)
                            {
                                // In manual mode a missing yield only raises a notice, so the
                                // operator can still continue. Only automatic weighing is
                                // cancelled.
                                rst.NotifyMessage = $"{arrivalTime}称量的{plate}未要货或已保存成功";
                                if (IMain.IsAutoWeighing)
                                {
                                    rst.Cancel = true;
                                }
                            }
                            else
                            {
                                // The yield record's fields are written into the field boxes.
                                var dic = rWeigh.ToFieldDic();
                                IMain.SetFieldText(dic, true);
                            }
                        }
                    }
                    else //进厂称重
                    {
                        // An inbound weighing is cancelled with the same "no tare" notice in two
                        // cases: when the deduction_weight field is absent, and when no valid
                        // positive tare is stored for the plate.
                        if (IMain.FieldExists(x => x.deduction_weight))
                        {
                            var tare = TareFileBLL.Instance.GetValidTare(plate);
                            if (tare?.Tare > 0)
                            {
                                // A stored tare that is positive is placed into deduction_weight.
                                // A null tare record fails the check and takes the cancel branch.
                                IMain.SetFieldText(x => x.deduction_weight, tare.Tare);
                            }
                            else
                            {
                                var msg = "无皮重";
                                rst.NotifyMessage = msg;
                                rst.Cancel = true;
                                LogHelper.Trace(msg);
                                return rst;
                            }
                        }
                        else
                        {
                            var msg = "无皮重";
                            rst.NotifyMessage = msg;
                            rst.Cancel = true;
                            LogHelper.Trace(msg);
                            return rst;
                        }

                        //载入最近一次下磅称重
                        var last = _weightBLL.GetLastCompletedWeighByPlate(plate);
                        if (last != null)
                        {
                            // The previous completed weighing supplies the first-weigh fields. The
                            // vehicle archive is applied afterwards.
                            var dic = last.ToFirstWeighFieldDic();
                            IMain.SetFieldText(dic, true);
                        }

                        IMain.SetFieldText(vehicleDic, true);
                    }
                }
            }
            return rst;
        }
        /// <summary>
        /// 称重完成后触发的事件
        /// </summary>
        public override void AfterWeighing(double weight, Dictionary<string, string> dic)
        {
            // The weight and dictionary arguments are not used. Only the memo19 colour is
            // refreshed.
            VelleLiaFieldEvent();
        }

        /// <summary>
        /// 入库前修正称重数据的事件
        /// </summary>
        public override CustomizeResponse BeforeSavingInProcess(WeighDataSaveEventArgs args)
        {
            var rst = new CustomizeResponse();
            try
            {
                var plate = IMain.GetFieldText(x => x.car_number);
                // memo19 holds the percent difference that decides whether saving may go ahead.
                // The checks run only when a plate exists and that control is a ComboBox.
                var txtNetError = IMain.GetFieldControl(x => x.memo19) as ComboBox;
                if (!string.IsNullOrWhiteSpace(plate) && txtNetError != null)
                {
                    var netErr = txtNetError.GetText();
                    // If parsing fails, percent stays 0. Zero lies between the default thresholds,
                    // so empty or unreadable text takes the green branch.
                    float.TryParse(netErr, out float percent);
                    if (percent < MinNetErrorPercent)
                    {
                        rst.Cancel = true;
                        txtNetError.SetBackColor(System.Drawing.Color.Red);
                        rst.VoiceMessage = $"{plate}毛皮相差过大，禁止保存";
                        rst.LEDMessage = $"{plate}毛皮相差过大";
                        rst.NotifyMessage = $"皮重小于毛重的{netErr}%,低于{MinNetErrorPercent}%禁止保存";
                    }
                    else if (percent > MaxNetErrorPercent)
                    {
                        var auto = IMain.IsAutoWeighing;
                        var cc = IMain.SaveClickCounter;

                        //第一次保存拦截提示重复保存
                        if (!((auto && cc > 0) || (!auto && cc > 1)))
                        {
                            rst.Cancel = true;
                            rst.NotifyMessage = $"皮重大于毛重的{netErr}%,超过{MaxNetErrorPercent}%再次点击保存或按F10将保存";
                            txtNetError.SetBackColor(System.Drawing.Color.Yellow);
                            // OnceSaveClickChance is true only in automatic mode, and false after
                            // a manual block.
                            IMain.OnceSaveClickChance = auto;
                        }
                    }
                    else
                    {
                        txtNetError.SetBackColor(System.Drawing.Color.Green);
                    }
                    // The foreground is reset to black on every branch, whatever the background
                    // colour.
                    txtNetError.SetForeColor(System.Drawing.Color.Black);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged. The uncancelled response is returned, so the save
                // goes ahead.
                LogHelper.Error(ex.Message);
            }
            return rst;
        }
        /// <summary>
        /// 入库后处理数据的事件
        /// </summary>
        public override CustomizeSavedResponse ProcessAfterSaving(string serialNumber)
        {
            // The record is reloaded from storage by serial number, so the status test uses the
            // saved values.
            var model = _weightBLL.GetModelByNo(serialNumber);
            if (model != null)
            {
                // The stored data_status text is compared, ignoring case, with the enum name
                // "UploadSuccess", not with its number. A match uploads the record on the thread
                // pool, so the save does not wait for HTTP. Any other status sends the save-line
                // request synchronously with vin_number.
                if (model.data_status?.ToLower() == JyUploadStatus.UploadSuccess.ToString().ToLower())
                {
                    Task.Run(() => UploadWeighInfo(model));
                }
                else
                {
                    SaveLine(model.vin_number);
                }
            }
            // Returns null, so there is never a saved-response object for the host.
            return null;
        }

        public override CustomizeResponse OnQRCodeReceived(string qrCode)
        {
            var rst = new CustomizeResponse();
            //截取后执行正常称重
            rst.Cancel = true;
            QRCodeHandler(qrCode);
            return rst;
        }



        public override void Reset()
        {
            // Restores memo19's default colours from the skin dictionary. Any exception from the
            // lookup or the colouring is logged and not rethrown.
            base.Reset();
            try
            {
                var txtLiushui = IMain?.GetFieldControl(x => x.memo19) as ComboBox;
                txtLiushui.SetBackColor(SkinHelper.ColorDic["liushui_background"]);
                txtLiushui.SetForeColor(SkinHelper.ColorDic["liushui_foreground"]);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
        }
        /// <summary>
        /// 定时执行任务
        /// </summary>
        public override void ReUpload()
        {
            try
            {
                //每5分钟重置一次错误数据
                if ((DateTime.Now - timeClear).TotalMinutes > 5)
                {
                    timeClear = DateTime.Now;
                    _weightBLL.ResetErrorZcUploadState();
                }

                // Up to 1000 serial numbers are fetched and uploaded one at a time on the calling
                // thread. An exception raised outside UploadWeighInfo ends the rest of the batch.
                var sns = _weightBLL.GetZcUploadSerialNumbers(1000, true);
                foreach (var sn in sns)
                {
                    var wi = _weightBLL.GetModelByNo(sn);
                    UploadWeighInfo(wi);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("后台上报发生错误：" + ex.Message);
            }
        }

        /// <summary>
        /// 上报保存日志
        /// </summary>
        /// <param name="vehicleId">车辆id</param>
        /// <returns></returns>
        public ErpResponse SaveLine(string vehicleId)
        {
            // This default message is what callers see whenever neither the server reply nor a
            // branch below replaces it.
            var rst = new ErpResponse() { msg = "处理错误" };

            var url = string.Empty;
            try
            {
                // An empty vehicle id returns at once with a message and sends no request.
                if (!string.IsNullOrWhiteSpace(vehicleId))
                {
                    if (SaveLineEnable)
                    {
                        var data = new { vehicle_id = vehicleId }.SerializeObject();
                        url = ApiDomain + saveLineUrl;
                        var flag = DateTime.Now;
                        // Example: a first attempt that fails after 1.2 s is sent again. A failure
                        // that took 10 s is not retried, so at most two requests go out.
                        var html = UploadStringCore(url, data);
                        //API不稳定，如果3秒内请求失败，则进行第二次请求。
                        var sec = (DateTime.Now - flag).TotalSeconds;
                        if (html == null && sec < 3)
                        {
                            html = UploadStringCore(url, data);
                        }
                        LogHelper.Customize($"保存线[{data}],返回结果{html}");
                        // An empty reply, or a null reply after the retry, is reported as empty
                        // server data.
                        if (string.IsNullOrWhiteSpace(html))
                        {
                            rst.msg = "服务器返回了空数据";
                        }
                        else
                        {
                            var apiRst = html.DeserializeObject<ErpResponse>();
                            if (apiRst == null)
                            {
                                rst.msg = "解析数据发生错误";
                            }
                            else
                            {
                                // A parsed reply replaces the default object, so its code and msg
                                // reach the caller unchanged.
                                rst = apiRst;
                            }
                        }
                    }
                    else
                    {
                        // No request is sent. The returned object keeps its default fields with
                        // this message.
                        rst.msg = "配置禁用，直接返回成功";
                        LogHelper.Customize(rst?.SerializeObject(false));
                    }
                }
                else
                {
                    rst.msg = "无计划明细ID";
                }
            }
            catch (Exception ex)
            {
                // Unexpected exceptions are turned into the message and logged with the URL that
                // was used.
                rst.msg = "服务器无响应" + ex.Message;
                LogHelper.Customize($"请求保存线数据发生错误:{ex.Message}，Url:{url}");
            }
            return rst;
        }


        /// <summary>
        /// 调用API获取计划信息
        /// </summary>
        /// <param name="plate"></param>
        /// <returns></returns>
        public VehicleInfo GetVehicle(string plate)
        {
            VehicleInfo rst = null;
            // The cache key uses only the plate, so repeat lookups of the same plate within 15
            // seconds share one server reply.
            var key = "GetVehicle" + plate;
            var url = string.Empty;
            try
            {
                if (!string.IsNullOrWhiteSpace(plate))
                {
                    var data = new { arrival_plate = plate }.SerializeObject();
                    url = ApiDomain + getPlanByPlateUrl;

                    var start = DateTime.Now;
                    // A cached reply skips the HTTP call. Only an empty cache entry leads to a
                    // request.
                    var html = cache.Get(key)?.ToString();
                    if (string.IsNullOrWhiteSpace(html))
                    {
                        html = UploadStringCore(url, data);
                        //API不稳定，如果3秒内请求失败，则进行第二次请求。
                        var sec = (DateTime.Now - start).TotalSeconds;
                        // The same retry rule as SaveLine applies: the second try happens only if
                        // the first failed within 3 seconds.
                        if (html == null && sec < 3)
                        {
                            html = UploadStringCore(url, data);
                        }
                        LogHelper.Customize($"车辆[{data}],返回结果{html}");
                        // Only non-empty replies are cached, so a failed lookup is tried against
                        // the server again on the next call.
                        if (!string.IsNullOrWhiteSpace(html))
                        {
                            var time = DateTime.Now.AddSeconds(15);
                            cache.Set(key, html, time);
                        }
                    }

                    var rawJo = html.DeserializeObject<JyVehicleReseponse>();
                    // Only the first entry of the reply's data list is used. A missing or empty
                    // list gives null.
                    rst = rawJo?.data?.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Customize($"获取榜单发生错误:{ex.Message}，Url:{url}");
            }
            return rst;
        }

        /// <summary>
        /// 调用API获取任务数据
        /// </summary>
        /// <param name="vehicleId"></param>
        /// <returns></returns>
        public YieldInfo GetYield(string vehicleId, string tareTime)
        {
            YieldInfo rst = null;
            // The key uses the vehicle id alone. Within the 15-second window, a second call for
            // the same id reuses the earlier reply, whatever tareTime it passes.
            var key = "GetArrival" + vehicleId;
            var url = string.Empty;
            try
            {
                if (!string.IsNullOrWhiteSpace(vehicleId))
                {
                    // The caller's tareTime is sent as gross_time alongside the vehicle id.
                    var data = new { vehicle_id = vehicleId, gross_time = tareTime }.SerializeObject();
                    url = ApiDomain + getArrivalUrl;

                    var start = DateTime.Now;
                    var html = cache.Get(key)?.ToString();
                    if (string.IsNullOrWhiteSpace(html))
                    {
                        html = UploadStringCore(url, data);
                        //API不稳定，如果3秒内请求失败，则进行第二次请求。
                        var sec = (DateTime.Now - start).TotalSeconds;
                        if (html == null && sec < 3)
                        {
                            html = UploadStringCore(url, data);
                        }
                        LogHelper.Customize($"到货[{data}],返回结果{html}");
                        if (!string.IsNullOrWhiteSpace(html))
                        {
                            var time = DateTime.Now.AddSeconds(15);
                            cache.Set(key, html, time);
                        }
                    }

                    // A reply that cannot be read, or has no entries, gives null. BeforeWeighing
                    // treats null as not yet delivered.
                    var rawJo = html.DeserializeObject<JyYieldResponse>();
                    rst = rawJo?.data?.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Customize($"获取到货数据发生错误:{ex.Message}，Url:{url}");
            }
            return rst;
        }

        /// <summary>
        /// 调用API上传称重数据
        /// 400:数据错误，重试也无法通过。
        /// 500：服务器错误，重试有机会成功。
        /// </summary>
        /// <param name="bang">称重实体</param>
        /// <returns></returns>
        public ErpResponse SaveVehicleBang(VehicleBang bang)
        {
            var rst = new ErpResponse() { msg = "处理错误" };
            var url = string.Empty;
            try
            {
                if (bang != null)
                {
                    // An empty ApiDomain acts as the disabled state: no request is sent and the
                    // default object is returned with this message.
                    if (!string.IsNullOrWhiteSpace(ApiDomain))
                    {
                        // Null properties are left out of the JSON body.
                        var data = bang.SerializeObject(ignoreNull: true);
                        url = ApiDomain + saveBangUrl;
                        var flag = DateTime.Now;
                        var html = UploadStringCore(url, data);
                        //API不稳定，如果3秒内请求失败，则进行第二次请求。
                        var sec = (DateTime.Now - flag).TotalSeconds;
                        // Same retry rule as SaveLine: a failure within 3 seconds is tried once
                        // more.
                        if (html == null && sec < 3)
                        {
                            html = UploadStringCore(url, data);
                        }

                        LogHelper.Customize($"提交过程数据[{data}],返回结果{html}");
                        // The reply is parsed without an empty check. If parsing yields null, the
                        // message becomes the parse error. If it throws, the catch puts the
                        // exception text in msg.
                        var apiRst = html.DeserializeObject<ErpResponse>();
                        if (apiRst != null)
                        {
                            rst = apiRst;
                        }
                        else
                        {
                            rst.msg = "解析数据发生错误";
                        }
                    }
                    else
                    {
                        rst.msg = "配置禁用，直接返回成功";
                        LogHelper.Customize(rst?.SerializeObject(false));
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text replaces the default message, so UploadWeighInfo logs it as
                // the failure reason.
                rst.msg = ex.Message;
                LogHelper.Customize($"添加称重频次数据发生错误:{ex.Message}，Url:{url}");
            }
            return rst;
        }

        /// <summary>
        /// 调用API上传刷卡的过磅皮重
        /// </summary>
        /// <param name="plate">车牌</param>
        /// <param name="weight">数量</param>
        /// <returns></returns>
        public ErpResponse UpdateTareWeight(string plate, int weight)
        {
            var rst = new ErpResponse() { msg = "处理错误" };
            try
            {
                // All three conditions must hold, or the default object is returned with no
                // request. A tare of 0 is never sent.
                if (!string.IsNullOrWhiteSpace(plate) && weight > 0 && !string.IsNullOrWhiteSpace(ApiDomain))
                {
                    var url = ApiDomain + updateTareUrl;
                    var data = new { plate = plate, pre_weight = weight }.SerializeObject();
                    // A single attempt with no retry, unlike the other API calls.
                    var html = UploadStringCore(url, data);

                    LogHelper.Customize($"修改指定车牌皮重[{data}],返回结果{html}");
                    var apiRst = html.DeserializeObject<ErpResponse>();
                    if (apiRst != null)
                    {
                        rst = apiRst;
                    }
                    else
                    {
                        rst.msg = "解析数据发生错误";
                    }
                }
            }
            catch
            {
                // The same fixed text is logged for any exception, and the default object is
                // returned.
                LogHelper.Error($"修改皮重请求返回空值");
            }
            return rst;
        }

        /// <summary>
        /// 初始化字段定义
        /// </summary>
        private void InitFieldDefinitions()
        {
            // Each entry gives a field's name, caption and display slot (forderid). Some entries
            // also carry a formula, a digit format, a formula range or a background colour. The
            // list is applied to the field store at the end.
            var defs = new List<FieldDefinitionEntity>();

            //Rownum车号
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 11,
                FieldName = "car_number",
                Fieldaliasname = "车号",
            });
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 12,
                FieldName = "customer_name",
                Fieldaliasname = "供应商",
            });
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 13,
                FieldName = "goods_name",
                Fieldaliasname = "货物名称",
            });
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 14,
                FieldName = "consignee_unit_name",
                Fieldaliasname = "工程名称",
            });
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 15,
                FieldName = "consignee_name",
                Fieldaliasname = "采购员",
            });


            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 46,
                FieldName = "vehicle_owner",
                Fieldaliasname = "车主",
            });

            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 16,
                FieldName = "net_weight",
                Fieldaliasname = "净重",
                Digits = "-,2",
            });
            //净重2
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 17,
                FieldName = "net_weight2",
                Fieldaliasname = "扣杂量",
                Digits = "-,2",
            });

            //当前模式：单车
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 18,
                FieldName = "memo18",
                Fieldaliasname = "工作模式",
                Formula = "GetGwdWorkingMode(860)",
                Digits = "-,2",
                FormulaLimit = "800-899",
            });


            //备用2(界面隐藏)
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 33,
                FieldName = "memo10",
                Fieldaliasname = "备用2",
                Formula = "GetGwdJieqi(34)",
                Digits = "-,2",
                FormulaLimit = "800-899",
            });

            //端口
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 40,
                FieldName = "lane_id",
                Fieldaliasname = "端口",
            });

            //载入磅房后对应改成磅房名称
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 27,
                FieldName = "scale_house_name",
                Fieldaliasname = "称重地点",
            });

            //流程
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 28,
                FieldName = "memo19",
                Fieldaliasname = "流程",
                Formula = "GetGwdNetErr(37,42)",
                Digits = "-,2",
                FormulaLimit = "800-899",
            });

            //称重时间
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 22,
                FieldName = "maintain_time",
                Fieldaliasname = "称重时间",
            });

            //数据状态
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 23,
                FieldName = "data_status_name",
                Fieldaliasname = "数据状态",
            });

            //称重操作员
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 20,
                FieldName = "operators_name",
                Fieldaliasname = "称重员",
            });

            //称重时间1
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 21,
                FieldName = "first_weighing_time",
                Fieldaliasname = "称重时间1",
            });

            //称重时间2
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 30,
                FieldName = "second_weighing_time",
                Fieldaliasname = "称重时间2",
            });

            //是否修正载重
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 31,
                FieldName = "if_check_weighing",
                Fieldaliasname = "是否修正载重",
            });

            //称重方式
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 10,
                FieldName = "weighing_method_name",
                Fieldaliasname = "称重方式",
            });

            //是否砼要货
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 41,
                FieldName = "memo12",
                Fieldaliasname = "是否砼要货",
            });

            //称重工作
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 32,
                FieldName = "work_type_name",
                Fieldaliasname = "称重工作",
            });

            //上传状态
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 36,
                FieldName = "uploaded",
                Fieldaliasname = "上传状态",
            });

            //终端名称
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 42,
                FieldName = "terminal_name",
                Fieldaliasname = "终端名称",
            });

            //磅站名称
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 43,
                FieldName = "scale_house_name",
                Fieldaliasname = "磅站名称",
            });

            //磅秤名称
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 44,
                FieldName = "scale_name",
                Fieldaliasname = "磅秤名称",
            });

            //磅秤编号
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 45,
                FieldName = "scale_sn",
                Fieldaliasname = "磅秤编号",
            });

            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 26,
                FieldName = "memo4",
                Fieldaliasname = "标识",
                Formula = "GetGwdBiaoshi(404,559)",
                Digits = "-,2",
                FormulaLimit = "800-899",
            });
            //加号
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 24,
                FieldName = "symbol_plus",
                Fieldaliasname = "亏损超方",
                Formula = "+",
                BackColor = Color.FromArgb(255, 0, 128).ToArgb(),
                FormulaLimit = "800-899",
            });

            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 37,
                FieldName = "setting_cec_rate",
                Fieldaliasname = "设定超方",
                BackColor = Color.FromArgb(0, 128, 255).ToArgb(),
                Formula = "-",
                FormulaLimit = "800-899",
            });

            //扣亏损所得方量
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 34,
                FieldName = "submitUnit",
                Fieldaliasname = "清车",
                Formula = "GetGwdClearCar(835)",
                FormulaLimit = "800-899",
            });

            //合同亏损超方
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 25,
                FieldName = "memo20",
                Fieldaliasname = "合同亏损超方",
                Formula = "GetGwdHtKuisun(1232)",
                Digits = "-,2",
                FormulaLimit = "800-899",
            });

            //理论方量
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 38,
                FieldName = "memo11",
                Fieldaliasname = "理论方量",
                Formula = "GetGwdLilunFangliang(1529)",
                Digits = "-,2",
                FormulaLimit = "800-899",
            });

            //合同超方
            defs.Add(new FieldDefinitionEntity()
            {
                forderid = 35,
                FieldName = "memo29",
                Fieldaliasname = "合同超方",
                Formula = "GetGwdHtChaofang(1614)",
                Digits = "-,2",
                FormulaLimit = "800-899",
            });



            // Every field is hidden first, then only the listed names are shown and made visible.
            // Fields left off the list stay hidden after each initialisation.
            var fbz = FieldDefinitionBLL.Instance;
            fbz.HideAllFields();
            fbz.ShowFields(defs.Select(x => x.FieldName));
            fbz.SetVisible(defs.Select(x => x.FieldName), true);
            fbz.SetBackColor(defs);
            // Foreground colours are cleared on the definitions after the background colours are
            // applied and before formulas and display order are set.
            defs.ForEach(x => x.ForeColor = null);
            fbz.SetFormulas(defs);
            fbz.SetDisplayOrder(defs);

            //修改界面中文名称
            var langDic = defs.GroupBy(x => x.FieldName).ToDictionary(g => g.Key, g => g.First().Fieldaliasname);

            // Pushes the captions into the language table, so the screen shows these labels.
            MultiLanguage.Instance.UpdateCustLang(langDic);
        }

        /// <summary>
        /// 上传称重数据
        /// </summary>
        public bool UploadWeighInfo(weight_informationEntity wi)
        {
            // The result is true only when the server accepted the record with code 0 or 200.
            var b = false;
            try
            {
                if (wi != null)
                {
                    var no = wi.serial_number;
                    var updateCount = 0;
                    //“过皮”时上传
                    if (wi.data_status?.ToLower() == JyUploadStatus.UploadSuccess.ToString().ToLower())
                    {
                        if (SaveBangEnable)
                        {
                            // rst is never null here, because SaveVehicleBang always returns an
                            // object.
                            var item = wi.ToVehicleBang();
                            var rst = SaveVehicleBang(item);
                            LogHelper.Customize(rst?.SerializeObject(false));
                            //第一次传
                            if (rst.code == 0 || rst.code == 200)
                            {
                                b = true;
                                LogHelper.Customize($"榜单数据[{no}]提交成功");
                                updateCount = _weightBLL.UpdateZCStatus(no, (int)JyUploadStatus.UploadSuccess);
                                LogHelper.Customize($"{no}上线成功 SQL 执行结果{updateCount > 0}");
                            }
                            else
                            {
                                LogHelper.Customize($"榜单数据[{no}]提交失败:{rst?.msg}");
                                //更新数据库中的上传记录，失败2做重传标记
                                if (rst.code > 0)
                                {
                                    updateCount = _weightBLL.UpdateZCStatus(no, (int)JyUploadStatus.UploadFailed);
                                    LogHelper.Customize($"{no}上线提交数据错误 SQL 执行结果{updateCount > 0}");
                                }
                                else
                                {
                                    updateCount = _weightBLL.UpdateZCStatus(no, (int)JyUploadStatus.UploadDenied);
                                    LogHelper.Customize($"{no}上线失败未知原因 SQL 执行结果{updateCount > 0}");
                                }
                            }
                        }
                        else
                        {
                            // With the option off, the record is marked 4 (UploadForbidden) and
                            // nothing is sent.
                            updateCount = _weightBLL.UpdateZCStatus(no, (int)JyUploadStatus.UploadForbidden);
                            LogHelper.Customize($"{no}配置禁用榜单上传 SQL 执行结果{updateCount > 0}");
                        }
                    }
                    else
                    {
                        LogHelper.Customize($"{no}没有过磅，不需要榜单上传 SQL 执行结果{updateCount > 0}");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and the method returns false, so ReUpload keeps going
                // through its list.
                LogHelper.Error("上传至示例搅拌站服务器发生错误 " + ex.Message);
            }
            return b;
        }

        /// <summary>
        /// 解析来自二维码
        /// </summary>
        /// <param name="text"></param>
        public bool QRCodeHandler(string text)
        {
            var r = false;
            string msg;
            // The scanned text is read as JSON. Unparsable text, and codes that are not vehicle
            // codes, return false without any message.
            var obj = JsonExt.DeserializeObject<WeighingQRCode>(text);

            if (obj != null && obj.code_type == WeighingQRType.Vehicle)
            {
                var plate = obj.car_number;
                if (!string.IsNullOrWhiteSpace(plate))
                {
                    // The code's time is in Unix milliseconds. It is accepted when it is less than
                    // 50 minutes old: 49 minutes passes and 51 minutes is rejected. A time in the
                    // future gives a negative age and also passes.
                    var access_time = DateTimeHelper.FromUnixTimeMilliseconds(obj.time);
                    if ((DateTime.Now - access_time).TotalMinutes < 50)
                    {

                        msg = $"收到{plate}的二维码请求，来自【二维码】";
                        // The plate on screen is replaced with the plate from the code, and the
                        // request is shown and logged.
                        IMain.CorrectPlate(plate);
                        IMain.ShowMsg(msg);
                        LogHelper.Customize(msg);
                        r = true;

                    }
                    else
                    {
                        IMain.ShowMsg("二维码二维码超时");
                    }
                }
                else
                {
                    IMain.ShowMsg("物流车牌无效");
                }
            }

            return r;
        }

        /// <summary>
        /// 发送修正车牌申请
        /// </summary>
        /// <param name="plate"></param>
        public void SendModifyPlateReques(string plate)
        {
            if (!string.IsNullOrWhiteSpace(plate))
            {
                try
                {
                    // The request carries the plate and the configured station id.
                    var req = new ModifyCarNumberModel()
                    {
                        carNumber = plate,
                        staionId = Options.DordadorStationId
                    };

                    // The topic joins a fixed prefix, the station id, the lane number and "/-1".
                    var topic = $"Gwd{Options.DordadorStationId}{Options.LaneNum}/-1";

                    MqttBuilder.Instance.Publish(topic, req.SerializeObject());
                }
                catch (Exception ex)
                {
                    // Publish failures are logged and not rethrown.
                    LogHelper.Error($"请求修正车牌号失败{ex.Message}");
                }
            }
        }

        /// <summary>
        /// 称重数据字段值改变
        /// </summary>
        private void VelleLiaFieldEvent()
        {
            try
            {
                // The colours follow the same thresholds as BeforeSavingInProcess, but nothing is
                // blocked here.
                var txtLiushui = IMain?.GetFieldControl(x => x.memo19) as ComboBox;
                if (txtLiushui != null)
                {
                    var temp = txtLiushui.GetText();
                    // Unparsable text gives 0. Example: "" matches no branch and keeps its current
                    // background, while "abc" also reads as 0 but is not empty, so it turns green.
                    float.TryParse(temp, out float percent);
                    if (percent < MinNetErrorPercent)
                    {
                        txtLiushui.SetBackColor(System.Drawing.Color.Red);
                    }
                    else if (percent > MaxNetErrorPercent)
                    {
                        txtLiushui.SetBackColor(System.Drawing.Color.Yellow);
                    }
                    else if (!string.IsNullOrEmpty(temp))
                    {
                        txtLiushui.SetBackColor(System.Drawing.Color.Green);
                    }
                    txtLiushui.SetForeColor(System.Drawing.Color.Black);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
        }

        /// <summary>
        /// 设置皮重
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtnSetTare_Click(object sender = null, EventArgs e = null)
        {
            string msg;
            try
            {
                var plate = IMain.GetFieldText(x => x.car_number);
                // The current bridge weight is cut to whole kilograms: 9.8 becomes 9, which fails
                // the 10 kg minimum.
                var tare = (int)IMain.BridgeWeight;
                if (string.IsNullOrWhiteSpace(plate))
                {
                    msg = "车牌号为空禁止修改";
                }
                else if (tare < 10)
                {
                    msg = $"示重{tare}小于10kg设置皮重无效";
                }
                else
                {
                    var oldFile = TareFileBLL.Instance.GetTare(plate);
                    if (oldFile != null)
                    {
                        //存在时询问是否修改
                        var mb = TimeoutMessageBox.Show($"确定将{plate}的皮重{oldFile.Tare}修改为{(int)tare}，操作不可逆？", "操作确认", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2, 5000);
                        if (mb != DialogResult.Yes)
                        {
                            return;
                        }
                    }
                    // The tare is stored locally first. The remote update is sent only after the
                    // local save succeeds.
                    if (TareFileBLL.Instance.SaveTare(plate, tare))
                    {
                        msg = $"【{plate}】设置为【{tare}】成功";

                        var json = UpdateTareWeight(plate, tare);
                        if (json?.code == 200)
                        {
                            msg += "，设置秤台皮重成功";

                            // A 200 reply from the server starts a weighing through IMain.
                            IMain?.Wighing();
                        }
                        else
                        {
                            msg += "，设置秤台皮重失败";
                        }
                    }
                    else
                    {
                        msg = $"{plate}操作失败";
                    }
                    LogHelper.Trace(msg);
                    IMain.ShowMsg(msg);
                }
            }
            catch (Exception ex)
            {
                // Any exception's text becomes the message shown below.
                msg = ex.Message;
            }
            IMain.ShowMsg(msg);
        }

        #region 菜单事件
        private void BtnSetTareHistory_Click(object sender = null, EventArgs e = null)
        {
            try
            {
                var item = sender as ToolStripMenuItem;
                var grid = item?.Tag as DataGridView;
                var row = grid?.CurrentRow;
                if (row != null)
                {
                    if (grid.Columns.Contains("serial_number"))
                    {
                        // The row's serial number is used to reload the full record from storage.
                        var no = row?.Cells["serial_number"]?.Value?.ToString();
                        if (!string.IsNullOrWhiteSpace(no))
                        {
                            var wi = _weightBLL.GetModelByNo(no);
                            // A null gross weight throws here, and the catch shows the exception
                            // text in a message box.
                            var netWeight = wi.gross_weight.Value.ToInt32();
                            var tare = wi.tare_weight.ToInt32();
                            // The gross weight is the fallback. A positive tare below it is used
                            // instead. Example: gross 30000 and tare 12000 saves 12000. A tare of
                            // 0, or of 30000 or more, saves 30000.
                            if (tare > 0 && tare < netWeight)
                            {
                                netWeight = tare;
                            }
                            var b = TareFileBLL.Instance.SaveTare(wi.car_number, netWeight);
                            var msg = b ? $"设置历史数据皮重{wi.car_number}为{netWeight}成功" : $"设置历史数据皮重失败";
                            if (b)
                            {
                                // The remote update is sent only after the local tare is saved,
                                // and its outcome is added to the message.
                                var json = UpdateTareWeight(wi.car_number, netWeight);
                                if (json?.code == 200)
                                {
                                    msg += "，设置秤台皮重成功";
                                }
                                else
                                {
                                    msg += "，设置秤台皮重失败";
                                }
                            }

                            MessageBox.Show(msg);
                        }
                    }
                    else
                    {
                        MessageBox.Show("序列号不存在");
                    }
                }
            }
            catch (Exception exx)
            {
                MessageBox.Show(exx.Message);
            }
        }

        private void BtnBangUpload_Click(object sender = null, EventArgs e = null)
        {
            var grid = (sender as ToolStripMenuItem)?.Tag as DataGridView;
            var row = grid?.CurrentRow;
            try
            {
                if (row != null)
                {
                    if (grid.Columns.Contains("vin_number"))
                    {
                        var vin = row.Cells["serial_number"].Value?.ToString();
                        var model = _weightBLL.GetModelByNo(vin);
                        // The status comparison is case-sensitive here, unlike in
                        // ProcessAfterSaving.
                        if (model.data_status == JyUploadStatus.UploadSuccess.ToString())
                        {
                            // Only the server's message from SaveLine is shown to the user.
                            var json = SaveLine(model.vin_number);
                            MessageBox.Show(json?.msg);
                        }
                        else
                        {
                            MessageBox.Show("数据不完整，配置中心请刷新计划");
                        }
                    }
                    else
                    {
                        MessageBox.Show("获取Rownum失败");
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors appear in a message box that closes by itself after 5 seconds.
                TimeoutMessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 5000);
            }
        }

        private void BtnBangSave_Click(object sender = null, EventArgs e = null)
        {
            var grid = (sender as ToolStripMenuItem)?.Tag as DataGridView;
            var row = grid?.CurrentRow;
            try
            {
                if (row != null)
                {
                    var no = row.Cells["serial_number"].Value?.ToString();
                    var model = _weightBLL.GetModelByNo(no);
                    if (model != null)
                    {
                        // This case-sensitive check runs before the option check. A record that is
                        // not in UploadSuccess status is never resent from here.
                        if (model.data_status != JyUploadStatus.UploadSuccess.ToString())
                        {
                            MessageBox.Show($"车号{no}未过磅不能回传");
                        }
                        else
                        {
                            // The option is checked before calling UploadWeighInfo. With it off,
                            // the record is not marked UploadForbidden; only a message is shown.
                            if (SaveBangEnable)
                            {
                                var b = UploadWeighInfo(model);
                                MessageBox.Show(b ? "提交成功" : "提交失败");
                            }
                            else
                            {
                                MessageBox.Show("禁用榜单回传");
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                TimeoutMessageBox.Show(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 5000);
            }
        }

        #endregion

        /// <summary>
        /// 上传
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private static string UploadStringCore(string url, string data)
        {
            // Null means the request failed. Callers use null to decide whether to retry.
            string html = null;
            try
            {
                // This sets the protocols for the whole process on each call, so it affects every
                // later request in the application.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 |
                                                       SecurityProtocolType.Tls12;

                var direct = (HttpWebRequest)WebRequest.Create(url);
                direct.Method = "POST";
                direct.ContentType = "application/json";
                // ContentLength is the number of UTF-8 bytes, not characters. For example, a plate
                // with one Chinese character counts that character as 3 bytes.
                var bs = System.Text.Encoding.UTF8.GetBytes(data);
                direct.ContentLength = bs.Length;
                using (var reqStream = direct.GetRequestStream())
                {
                    reqStream.Write(bs, 0, bs.Length);

                    // A reply with an error status makes GetResponse throw a WebException. The
                    // catch then returns null, so a server error looks the same as a network
                    // failure to callers.
                    using (var resStream = ((HttpWebResponse)direct.GetResponse()).GetResponseStream())
                    using (StreamReader sr = new StreamReader(resStream, Encoding.UTF8))
                    {
                        html = sr.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure is logged with its URL and swallowed.
                LogHelper.Error($"请求Api[{url}]数据时发生错误，错误信息：{ex.Message}");
            }
            return html;
        }

        /// <summary>
        /// 更新车牌皮重信息
        /// </summary>
        public void UpdateVehicleIdFromErp()
        {
            try
            {
                var bll = TareFileBLL.Instance;
                // Only tare records with VehicleId 0 are looked up. Each lookup goes through
                // GetVehicle, so repeat plates within 15 seconds use the cache.
                foreach (var tare in bll.GetList().Where(x => x.VehicleId == 0))
                {
                    var vh = GetVehicle(tare.CarNumber);
                    if (!string.IsNullOrWhiteSpace(vh?.vehicleid))
                    {
                        // The update is keyed by the plate returned by the server, and records
                        // without a vehicle id in the reply are skipped.
                        bll.UpdateVehicleId(vh.plate, vh.vehicleid);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining records and is only logged.
                LogHelper.Error(ex.Message);
            }
        }
    }
}
