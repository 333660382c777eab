/*
 * Holds DownloadData's shared state and glue: loggers, preset BLL handles, settings read at start,
 * per-download switches, a one-second timer, busy flags and counters, and endpoint path fields.
 * StartSchedule copies options into the switch table, creates the timer once and hands over to
 * RunTimer, whose ticks reach Timer_Tick. Many members only forward to a differently named method,
 * so a call under either name runs the same code. Tokens are read through the Token property,
 * which calls CheckTokenV1 before returning TokenV1.Code. The remaining bodies are background
 * loops and single download or receipt calls that post to platformUrl plus a path and log the
 * outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using NLog;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing
{
    /// <summary>
    /// The missing part of DownloadData: the loggers, BLL handles, busy flags, counters and
    /// endpoint paths that DownloadData's first-commit pieces use under their obfuscated names, and the members
    /// those files call under a second name. The names are declared as they are; none is decoded.
    /// Endpoint paths are plain paths named after the job of the method that uses them (the
    /// original strings sit in the encrypted string table); "{0}{1}" joins get a leading '/',
    /// "{0}/{1}" joins none. The platform base address is SysOptions.DordadorURL.
    /// </summary>
    public partial class DownloadData
    {
        #region loggers and handles
        /// <summary>成功信息</summary>
        private readonly Logger downloadLogger = LogManager.GetLogger("Download");
        /// <summary>失败信息</summary>
        private Logger errorLogger = LogManager.GetLogger("Error");

        /// <summary>发货方（PresetInfo1）</summary>
        private readonly PresetInfoBLL consignerBll = new PresetInfoBLL(PresetType.发货方);
        /// <summary>收货方/客户（PresetInfo2）</summary>
        private readonly PresetInfoBLL consigneeBll = new PresetInfoBLL(PresetType.Consignee);
        /// <summary>物料（PresetInfo3）</summary>
        private readonly PresetInfoBLL goodsBll = new PresetInfoBLL(PresetType.Goods);
        /// <summary>规格（PresetInfo4）</summary>
        private readonly PresetInfoBLL specificationBll = new PresetInfoBLL(PresetType.Specification);
        /// <summary>车辆识别上传（PresetInfo10，Field20 = 上传标记）</summary>
        private readonly PresetInfo<PresetInfo10Entity> vehiclePresets = new PresetInfo<PresetInfo10Entity>();

        /// <summary>单例与锁</summary>
        private static DownloadData singleton;
        /// <summary>
        /// Lock object kept beside the static singleton field.
        /// </summary>
        private static readonly object singletonLock = new object();
        #endregion

        #region settings read at start
        /// <summary>平台地址</summary>
        private string platformUrl = string.Empty;
        /// <summary>站点编号</summary>
        private string dak = string.Empty;
        /// <summary>授权码（编码后）</summary>
        private string ddm;
        /// <summary>服务地址</summary>
        private string serviceUrl;
        /// <summary>下一次预置同步时间</summary>
        private string nextSyncTime;
        /// <summary>平台下发的上一次车辆状态</summary>
        private string lastVehicleStatus;
        #endregion

        #region schedule: switches, timer, busy flags, stall counters
        /// <summary>每种下载是否开启</summary>
        private readonly Dictionary<DownloadType, bool> downloadSwitches = Enum.GetValues(typeof(DownloadType)).Cast<DownloadType>().ToDictionary(t => t, t => false);
        /// <summary>调度定时器（每秒一拍）</summary>
        private System.Timers.Timer scheduleTimer;
        /// <summary>拍数</summary>
        private int tickCount;
        /// <summary>
        /// Flags and counters used by the schedule. Of these, only dcv is set in this file: true
        /// while DriverDownLoad runs, false afterwards.
        /// </summary>
        private bool dcg, dch, dci, dcj, dck, dcl, dcm, dcn, dco, dcp, dcq, dcr, dcs, dct, dcu, dcv;
        private int dcw, dcx, dcy, dcz, dda, ddb, ddc, ddd, dde, ddf;
        private bool ddo, ddp, ddq, ddt;
        /// <summary>每个流水号最近一次预警上传时间</summary>
        private readonly Dictionary<string, DateTime> lastAlarmUploadTimes = new Dictionary<string, DateTime>();
        /// <summary>两个下载步骤之间的等待（毫秒）</summary>
        private int httpRetryTimeCheck = 1000;
        #endregion

        #region endpoint paths
        private string dam;
        private string dan;
        private string dao;
        private string dap;
        private string daq;
        private string dar;
        private string das;
        private string dat;
        private string dau;
        private string dav;
        private string dax;
        private string day;
        private string daz;
        private string dba;
        private string dbb;
        private string dbc;
        private string dbd;
        private string dbe;
        private string dbf;
        private string dbg;
        private string dbh;
        private string dbi;
        private string dbj;
        private string dbk;
        private string dbl;
        private string dbm;
        private string dbn;
        private string dbo;
        private string dbp;
        private string dbq;
        private string dbr;
        private string dbs;
        private string dbt;
        private string dbu;
        private string dbv;
        private string dbw;
        private string dbx;
        private string dcc;
        private string ddl;
        private string ddu;
        private string consignerSignUrl;
        /// <summary>
        /// These paths are joined to platformUrl as "{0}/{1}" after its trailing '/' is trimmed; a
        /// base "B/" and a path "p" give "B/p".
        /// </summary>
        private readonly string ConsigneeTransRecordUrl;
        private readonly string ConsigneeTransRecordSignUrl;
        private readonly string DriverUrl;
        #endregion

        #region tokens
        /// <summary>当前令牌（V1）；无效时先登录取得</summary>
        private string Token
        {
            get
            {
                // Every read first calls CheckTokenV1, so reading Token is not a plain field
                // access. A null code comes back as an empty string.
                CheckTokenV1();
                return TokenV1.Code ?? string.Empty;
            }
            // Setting writes TokenV1.Code directly, without the check.
            set => TokenV1.Code = value;
        }

        /// <summary>
        /// GetCurrentToken, CurrentAuthToken and CurrentToken all read Token, so all three run the
        /// same V1 check.
        /// </summary>
        private string GetCurrentToken() => Token;

        /// <summary>JSON 请求助手使用的令牌</summary>
        internal string CurrentAuthToken => Token;

        private string CurrentToken() => Token;

        /// <summary>
        /// The V2 counterpart: calls CheckTokenV2, then returns TokenV2's code, or an empty string
        /// for null.
        /// </summary>
        private string CurrentTokenV2()
        {
            CheckTokenV2();
            return TokenV2.Code ?? string.Empty;
        }

        /// <summary>
        /// Reads the stored V1 code through GetTokenV1Code, skipping the CheckTokenV1 step that
        /// Token performs.
        /// </summary>
        private string ddv() => GetTokenV1Code() ?? string.Empty;

        /// <summary>保存令牌（传空即清除）</summary>
        private void ddv(string value) => SetTokenV1Code(value);

        /// <summary>表单提交的内容类型（作为令牌头一并发出）</summary>
        private string WebFormContentType() => "application/x-www-form-urlencoded";

        /// <summary>
        /// The four-argument form passes false as the last argument of the five-argument Post.
        /// </summary>
        private string Post(string url, string token, Dictionary<string, object> dic, bool withJson) => Post(url, token, dic, withJson, false);
        #endregion

        #region start
        /// <summary>
        /// Reads the platform settings, switches on the downloads the options ask for and starts
        /// the one-second schedule (SignedDate through Timer_Tick).
        /// </summary>
        private void StartSchedule()
        {
            // Null options become empty strings, so the later TrimEnd and string.Format calls on
            // platformUrl and dak do not meet null.
            platformUrl = Options.DordadorURL ?? string.Empty;
            dak = Options.DordadorStationId ?? string.Empty;
            // SetServiceUrl receives the raw option, which may be null.
            SetServiceUrl(Options.DordadorURL);
            // Each switch starts false from its initializer and is set here from its option. Any
            // DownloadType not assigned below stays false.
            downloadSwitches[DownloadType.Heartbeat] = Options.IsCloudHeartEnabled;
            downloadSwitches[DownloadType.QrCode] = Options.DownloadQRCode;
            downloadSwitches[DownloadType.Order] = Options.DownLoadOrder;
            downloadSwitches[DownloadType.CarPlan] = Options.DownloadCarPlan;
            downloadSwitches[DownloadType.Consigner] = Options.DownloadConsigner;
            downloadSwitches[DownloadType.Consignee] = Options.DownloadConsignee;
            downloadSwitches[DownloadType.ConsigneeDeduction] = Options.DownloadConsigneeDeduction;
            downloadSwitches[DownloadType.CustomerGoodsPrice] = Options.DownloadCustomerGoodsPrice;
            downloadSwitches[DownloadType.ConsignerPrice] = Options.DownloadConsignerPrice;
            downloadSwitches[DownloadType.CarNumbers] = Options.DownloadCarNumbers;
            downloadSwitches[DownloadType.RechargeRecord] = Options.DownloadRechargeRecord;
            downloadSwitches[DownloadType.Goods] = Options.DownloadGoods;
            downloadSwitches[DownloadType.DriverFace] = Options.DownloadDriverInfo;
            // The timer and its Elapsed handler are created only once, so a second StartSchedule
            // call adds no second handler. It still resets tickCount and calls RunTimer again.
            if (scheduleTimer == null)
            {
                // System.Timers.Timer raises Elapsed on a thread-pool thread, so Timer_Tick runs
                // off the UI thread. With AutoReset, ticks can overlap if one outlasts a second.
                scheduleTimer = new System.Timers.Timer(1000) { AutoReset = true };
                scheduleTimer.Elapsed += (s, e) => Timer_Tick(s, e);
            }
            tickCount = 0;
            RunTimer();
        }
        #endregion

        #region members called under a second name
        /// <summary>
        /// Each forwarder below only calls the method that does the work, so behaviour changes
        /// belong in the target.
        /// </summary>
        private void UploadData() => SignedDate();
        private void AutoDownload() => RunTimer();
        private void Searchdata() => HasCarToDoor();
        private void DownLoadOrder(bool isV2) => RefreshOrder(isV2);
        private void RefreshOrderTask() => Refresh4();
        private void UpdateOrderStatus(string jsonstr, bool flag) => UpdateOrderInfo(jsonstr, flag);
        /// <summary>磅单列表回执：与 Refresh4 相同，用 CurrentToken 与站点编号</summary>
        private void UpdateOrderInfo(string jsonstr) => UpdateOrderInfo(jsonstr, true);
        private void DownLoadCarPlan() => CarPlanDownload();
        private void DownLoadConsigner() => ConsignerDownload();
        private void ConsignerDownLoad() => ConsignerDownload();
        private void DownLoadConsignee() => DownloadPresetInfoData();
        private void ConsigneeDownLoad() => DownloadPresetInfoData();
        private void DownLoadConsigneeDeduction() => ConsigneeCheck();
        private void DownLoadPlateResult() => RefreshPreset();
        private void BaseInfoTask() => RefreshPreset();
        private void DownLoadOrderSummary() => UpdateScreenOrder();
        private void DownLoadCustomerGoodsPrice() => DownloadCustGoodsPricesData();
        private void DownLoadConsignerPrice() => DownloadConsignerPriceData();
        private void DownLoadCarNumbers() => DownloadCarNumberData();
        private void DownLoadRechargeRecord() => DownloadCustomerRecharge();
        private void DownLoadGoods() => DownloadVarietyInfo();
        private void DownLoadSpec() => DownloadSpecification();
        private void DownloadVideoQrCode() => DownloadQrCodeInfo();
        private void GetDriverFace() => dhe();
        private void DownloadWeighing() => DownloadWeightInfo();
        private void UploadDeductionRecords() => DownRecord();
        /// <summary>发货方价格：带 dco 判断的启动</summary>
        private void dfy() => dgz();
        private void dgw() => DownloadCarNumber();
        private void dhp() => UpdateServerCheckStatus();
        /// <summary>发货方价格下载线程（两个下载线程的 catch 查隐藏字符串表，查不到时抛出：在此记下，不让后台线程结束程序）</summary>
        private void ConsignerPriceThread() => Logged(dgy);
        /// <summary>收货方价格下载线程</summary>
        private void ConsigneePriceThread() => Logged(dha);
        /// <summary>
        /// Only this one call is guarded. After an exception the wrapped method is not retried; the
        /// thread running it just returns.
        /// </summary>
        private static void Logged(Action pass) { try { pass(); } catch (Exception e) { LogHelper.Error(e); } }
        /// <summary>
        /// Overloads sharing a name pick their target by argument types. For example, ddv(type,
        /// wiNo) goes to UploadAlarmData1, and ddv(type, wiNo, files) goes to UploadAlarmData.
        /// </summary>
        private void ddw(DownSignList signList) => SetPresetInfoUpdate(signList);
        private void ddw(OrderSummaryDto dto) => up_order_summary(dto);
        private bool ddv(AlarmTypeEnum type, string wiNo, List<AlarmFileModel> files) => UploadAlarmData(type, wiNo, files);
        private void ddv(AlarmTypeEnum type, string wiNo) => UploadAlarmData1(type, wiNo);
        private void ddv(string url, string fileName, string planId) => DownloadPlanPicture(url, fileName, planId);
        private void ddv(ConsigneeTransRecordDownLoad data) => ConsigneeTransRecordDownLoad(data);
        private void ddz(string content) => SendBackWeightInfo(content);
        private void client_recharge(RechangeInfoHisEntity entity) => UploadRecharge(entity);
        private List<AlarmFileModel> GetFirstWeightAlarmFiles(string serialNumber) => GetAlarmFiles(serialNumber);
        private OrderSummaryDto GetOrderSummaryDto(string variety, int type, IEnumerable<WeightSummaryData> summary) => GetOrderSummary(variety, type, summary);
        private void PushOrderSummary(OrderSummaryDto dto) => up_order_summary(dto);
        private void SendMessageSignNew(string param) => dej(param);
        private void ConsigneeGoodsDataListUpdateContent(List<CloudGoodsModel> list) => UploadGoods(list);
        private void ConsigneeSpecDataListUpdateContent(List<CloudSpecModel> list) => UploadSpecs(list);

        /// <summary>计划单保存后回执（按计划编号回传已下载）</summary>
        public void CarPlanCallback(string planId) => DownCarPlan(planId);

        /// <summary>计划单使用/作废后回传状态</summary>
        public void CarPlanCallback(string planId, bool isUse) => UploadCarPlanState(planId, 0, isUse);
        #endregion

        #region small bodies the callers imply
        /// <summary>报警视频和截图上传线程：逐条上传未上传的预警记录</summary>
        private void AlarmUploadLoop()
        {
            // Runs forever on its caller's thread. An exception in one pass, including a null list
            // from GetUploadList, is logged and the loop continues after the pause.
            while (true)
            {
                try
                {
                    // The list is fetched again each pass, so rows added meanwhile are picked up;
                    // a row still listed next pass is handed to SendMessage again.
                    foreach (var c in WaringBll.Instance.GetUploadList())
                    {
                        SendMessage(c);
                    }
                }
                catch (Exception ex)
                {
                    errorLogger.Trace("报警上传异常: " + ex.Message);
                }
                // The five-second pause also follows a failed pass, so errors do not make the loop
                // spin.
                Thread.Sleep(TimeSpan.FromSeconds(5));
            }
        }

        /// <summary>品种订单监听：每分钟推送一次品种汇总</summary>
        private void ListenVarietyOrder()
        {
            // There is no try/catch here, so an exception from UpdateScreenOrder ends the loop and
            // the thread running it.
            while (true)
            {
                UpdateScreenOrder();
                Thread.Sleep(TimeSpan.FromMinutes(1));
            }
        }

        /// <summary>下载一个客户（"0" = 全部）的充值记录并入账</summary>
        private void DownloadCustomerRecharge(string consigneeId)
        {
            try
            {
                string url = string.Format("{0}/{1}", platformUrl.TrimEnd('/'), ConsigneeTransRecordUrl);
                var dic = new Dictionary<string, object>
                {
                    ["authorizeKey"] = AuthorizeKey,
                    ["stationId"] = dak,
                    ["consigneeId"] = consigneeId
                };
                // The form dictionary is sent with the V1 token read through Token.
                string result = Post(url, Token, dic, false, false);
                LogHelper.Download("下载客户充值记录 " + consigneeId + " 返回=" + result);
                // When result.IsEmpty() holds, the method returns without logging an error or
                // calling GetToken.
                if (result.IsEmpty()) return;
                var data = JsonConvert.DeserializeObject<ConsigneeTransRecordDownLoad>(result);
                // Records are booked only for code 0 with at least one row; code 0 with an empty
                // list does nothing.
                if (data?.code == 0 && data.data != null && data.data.Count > 0)
                {
                    ConsigneeTransRecordDownLoad(data);
                }
                else if (data?.code != 0)
                {
                    GetToken();
                    errorLogger.Trace("下载客户充值记录失败:" + data?.msg);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a JSON error, also calls GetToken.
                GetToken();
                errorLogger.Trace("下载客户充值记录失败:" + ex.Message);
            }
        }

        /// <summary>充值记录入账后回执</summary>
        private void ConsigneeUpdateContent(List<ConsigneeTransRecordModel> list)
        {
            try
            {
                // One receipt covers every record in the list, each marked isDownload 1.
                var sign = new DownSignList { authorizeKey = AuthorizeKey, stationId = dak };
                foreach (var item in list)
                {
                    sign.downSign.Add(new DownSignModel { id = item.id.ToInt32(), isDownload = 1 });
                }
                string url = string.Format("{0}/{1}", platformUrl.TrimEnd('/'), ConsigneeTransRecordSignUrl);
                // The receipt is sent as serialised JSON text with the last argument true, while
                // the download above posts a form dictionary.
                string result = Post(url, Token, JsonConvert.SerializeObject(sign), true);
                LogHelper.Download("客户充值回执返回=" + result);
            }
            catch (Exception ex)
            {
                // A failure is only logged; unlike the download, GetToken is not called and
                // nothing retries.
                errorLogger.Trace("客户充值回执失败:" + ex.Message);
            }
        }

        /// <summary>下载司机信息（含人脸照片地址）并记入预置司机表</summary>
        private void DriverDownLoad()
        {
            // Set before the try, so the finally clears it on every exit, including the early
            // returns and exceptions.
            dcv = true;
            try
            {
                string url = string.Format("{0}/{1}", platformUrl.TrimEnd('/'), DriverUrl);
                var dic = new Dictionary<string, object> { ["authorizeKey"] = AuthorizeKey, ["stationId"] = dak };
                string result = Post(url, Token, dic, false, false);
                if (result.IsEmpty()) return;
                // Weighing.DriverDownLoad names the reply type; the bare name inside this class
                // would resolve to this method.
                var down = JsonConvert.DeserializeObject<Weighing.DriverDownLoad>(result);
                // A null reply also takes this branch, since null?.code != 0 holds.
                if (down?.code != 0)
                {
                    GetToken();
                    errorLogger.Trace("下载司机信息失败:" + down?.msg);
                    return;
                }
                // Drivers are stored as preset rows of type 通知司机, keyed by the platform id in
                // Field9.
                var bll = new PresetInfoBLL(PresetType.通知司机);
                foreach (var d in down.data ?? new List<DriverInfo>())
                {
                    // Looked up by Field9, so a known driver's existing entity is overwritten
                    // field by field; an unknown id starts from a new entity.
                    var entity = bll.GetModel("Field9", d.id.ToString()) ?? new PresetInfoEntity();
                    entity.Field1 = d.name;
                    entity.Field2 = d.phone;
                    entity.Field3 = d.idnumber;
                    entity.Field4 = d.faceImg;
                    entity.Field5 = d.driverSignImg;
                    entity.Field9 = d.id.ToString();
                    entity.Field10 = d.updateTime;
                    bll.Save(entity, "Field9", entity.Field9, true);
                }
                // Logs 0 when data is null.
                downloadLogger.Trace($"下载司机信息{down.data?.Count ?? 0}条");
            }
            catch (Exception ex)
            {
                GetToken();
                errorLogger.Trace("下载司机信息失败:" + ex.Message);
            }
            finally
            {
                dcv = false;
            }
        }
        #endregion
    }

    /// <summary>
    /// 计划单状态回传（car_planBLL 调用 UploadData.Instance.CarPlanCallback），由 DownloadData 完成。
    /// </summary>
    public static class UploadData
    {
        /// <summary>
        /// Reads DownloadData.Instance on every access, so both names reach the same object.
        /// </summary>
        public static DownloadData Instance => DownloadData.Instance;
    }
}

namespace Weighing
{
    public partial class DownloadData
    {
        /// <summary>订单汇总上传后标记其磅单（is_upload_cloud；state 2 = 平台已接收）</summary>
        private void UpdateUploadsummaryState(IEnumerable<WeightSummaryData> items, int state)
        {
            // Blank serial numbers are skipped and duplicates collapse, so each serial is updated
            // once; for example, A, A, "" gives one update for A.
            foreach (var sn in items.Select(i => i.SerialNumber).Where(s => !string.IsNullOrEmpty(s)).Distinct())
            {
                // is_upload_cloud becomes true only for state 2; any other state writes false.
                weight_informationBLL.Instance.Execute("update weight_information set is_upload_cloud=@0 where serial_number=@1", state == 2, sn);
            }
        }
    }

    /// <summary>
    /// ToDate passes a DateTime through unchanged and hands any other value to the ToDateTime
    /// extension.
    /// </summary>
    internal static class DownloadDataExt
    {
        /// <summary>日期值（DateTime 原样，其余按文本转换）</summary>
        public static DateTime ToDate(this object value) => value is DateTime d ? d : value.ToDateTime();
    }
}
