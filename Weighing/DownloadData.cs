/*
 * Holds the settings, business-logic objects, error flags and counters of one controller object,
 * reached through the static Instance property, which builds the object once through GetInstance
 * and then returns the cached one. Start marks the controller as running and then starts the
 * schedule, while Stop clears that mark and halts scheduleTimer. GetToken resets the token and
 * then checks it. Several settings are read from AppSettings on each access: WeighInfoSyncEnabled
 * is true only when its key holds exactly "1", so a missing key, "true" or " 1" all give false.
 * CarPlanUrl prefers a value assigned while the program runs.
 */
using Newtonsoft.Json;
using NLog;
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading;
using System.Collections.Generic;
using System.Configuration;
using Weighing.Entity;
using Weighing.BLL;
using HslCommunication.LogNet;
using Aliyun.OSS;
using Weighing.Comm;

namespace Weighing
{
    /// <summary>
    /// 数据下载控制器
    /// </summary>
    [Aop]
    public partial class DownloadData : SyraLixBase
    {
        /// <summary>
        /// Three separate objects of the same business-logic type, created with the controller;
        /// each field holds its own instance, so state kept in one is not seen through the others.
        /// </summary>
        private Weighing.BLL.PresetInfoBLL presetInfoBLL = new Weighing.BLL.PresetInfoBLL();
        private Weighing.BLL.PresetInfoBLL presetInfoTemporaryBLL = new Weighing.BLL.PresetInfoBLL();
        private Weighing.BLL.PresetInfoBLL presetInfoHistoryBLL = new Weighing.BLL.PresetInfoBLL();

        /// <summary>
        /// Static, so this value belongs to the type rather than to the object and is shared by
        /// every DownloadData reference.
        /// </summary>
        private static string clientSn = "";

        private string aliOssBucketName;

        /// <summary>
        /// None of these string settings has an initializer, so each is null until some code
        /// assigns it; code reading them must allow for null.
        /// </summary>
        private string jobNumber;
        private string jobPwd;
        private string AscType;
        private string baseInfoTpl;
        private string jobNumberType;
        private string child_company_id;
        private string customer_id;
        private string product_id;
        private string sign_date;
        private string appId;
        private string carrier_company_id;
        private string 经营方式;
        private string _collectionAccountID;
        private string _payAccountID;
        private string PaymentMethodType;
        private string vehicleDeductionType;
        private string WasteUnitID;
        private string _collectionAccountIDforCowOut;
        private string SubWasteUnitID;
        private string _payAccountIDforCowOut;
        private string mainMaterialID;
        private string MarketID;
        private string CustomerType;
        private string auditSmsPhone;
        private string purchaseUnitID;
        private string entAllowDouble;
        private string supplyReceiverTypeID;
        private string portLandscapeDivision;
        private string marketOccupancyidNo;
        private string companyId;
        private string companyName;
        private string stationId;
        private string stationName;
        private string deviceId;
        private string deviceCode;
        private string clientId;
        private string clientSecret;
        private string refreshToken;
        private string tokenType;
        private string apiBaseUrl;
        private string aliOssEndpoint;
        private string aliOssAccessKeyId;
        private string aliOssAccessKeySecret;
        private string aliOssFolder;
        private string orderApiUrl;
        private string orderV2ApiUrl;
        private string carPlanPicFolder;
        private string lastOrderDownloadTime;

        /// <summary>
        /// Maps each download type to an on/off switch; it starts empty, so a lookup of a type that
        /// was never added finds no entry rather than false.
        /// </summary>
        private Dictionary<DownloadType, bool> DownloadTypeConfig = new Dictionary<DownloadType, bool>();

        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that runs the message loop, so its
        /// handler must not block that thread.
        /// </summary>
        private System.Windows.Forms.Timer heartbeatTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Run flag: Start sets it to true before the schedule begins and Stop sets it back to
        /// false.
        /// </summary>
        private bool isContinueed = false;

        /// <summary>
        /// All of these error flags start false.
        /// </summary>
        private bool isHttpProtocolError = false;
        private bool isHttpError = false;
        private bool isOrderError = false;
        private bool isPresetOrderError = false;
        private bool isWeighInfoError = false;
        private bool isSyncOrderError = false;
        private bool isBasePointError = false;
        private bool isUploadPointDataError = false;
        private bool isGetPointTaskError = false;
        private bool isPOSDeviceStateError = false;
        private bool isUploadPOSDataError = false;
        private bool isWXDeviceStateError = false;
        private bool isUploadWXDataError = false;
        private bool isRegisterError = false;
        private bool isUpdateRegisterError = false;

        /// <summary>
        /// These counters have no initializer and so begin at zero.
        /// </summary>
        private int orderErrorCount;
        private int presetOrderErrorCount;
        private int weighInfoErrorCount;
        private int syncOrderErrorCount;
        private int basePointErrorCount;
        private int uploadPointDataErrorCount;
        private int getPointTaskErrorCount;
        private int posDeviceStateErrorCount;
        private int uploadPosDataErrorCount;
        private int wxDeviceStateErrorCount;

        /// <summary>
        /// NLog looks loggers up by name, so "logerror" and "loginfo" must match the logger rules
        /// in the NLog configuration for their output to reach a target.
        /// </summary>
        private Logger apiErrorLogger = LogManager.GetLogger("logerror");
        private Logger apiInfoLogger = LogManager.GetLogger("loginfo");
        private static DownloadData instance;
        private static readonly object objLock1 = new object();

        /// <summary>
        /// Starts at zero for a new controller object.
        /// </summary>
        private int authFailedCount = 0;
        /// <summary>
        /// Both start as empty strings, not null, so string methods can be called on them before
        /// any response is stored.
        /// </summary>
        private string result = string.Empty;
        private string responseInformation = string.Empty;
        /// <summary>
        /// Unlike the business-logic fields above, this one has no initializer and stays null until
        /// assigned.
        /// </summary>
        private Weighing.BLL.PresetInfoBLL presetBLL;
        private bool AllWeighInfoDownload = false;
        private bool isUploadCarInfoListState = false;

        private bool isDownloadWeiXinPayRecord = false;
        /// <summary>
        /// Keyed by string and empty at first; the dictionary indexer throws for a key that was
        /// never added, while TryGetValue does not.
        /// </summary>
        private Dictionary<string, DateTime> downloadTimeDic = new Dictionary<string, DateTime>();

        /// <summary>
        /// Generic business-logic object typed for PresetInfo10Entity records, created together
        /// with the controller.
        /// </summary>
        private Weighing.BLL.PresetInfo<Weighing.Entity.PresetInfo10Entity> presetBLL10 = new Weighing.BLL.PresetInfo<Weighing.Entity.PresetInfo10Entity>();

        private bool isOrderV2ApiErrorFirst;

        /// <summary>
        /// Read-only, so it can be given a value only during construction and cannot change
        /// afterwards.
        /// </summary>
        private readonly string picSavePath;

        /// <summary>
        /// Private so that outside code cannot call new on this class and must go through Instance,
        /// which creates the object on first access and hands back the same one from then on.
        /// </summary>
        private DownloadData()
        {
        }

        /// <summary>
        /// 车辆计划图片URL
        /// </summary>
        public string CarPlanUrl
        {
            // A value set by a customizer wins; else the address is read from AppSettings.
            get => carPlanUrl ?? ConfigurationManager.AppSettings["Url_GetPicture"];
            // AppSettings is read-only at run time, so the value is kept for this process.
            set => carPlanUrl = value;
        }
        /// <summary>
        /// Stays null until the CarPlanUrl setter runs, and this is what makes the getter fall back
        /// to Url_GetPicture. Assigning null again restores that fallback.
        /// </summary>
        private string carPlanUrl;
        /// <summary>
        /// 获取车辆称重信息Api接口
        /// </summary>
        public string ApiGetWeighInfo
        {
            // Read from AppSettings on every access instead of being kept in a field; the indexer
            // returns null when the key Api_WeighInfo is absent.
            get => ConfigurationManager.AppSettings["Api_WeighInfo"];
            set => ConfigurationManager.AppSettings["Api_WeighInfo"] = value;
        }
        /// <summary>
        /// 称重信息上传后等待时间
        /// </summary>
        private string ApiWeighingDataAfterWaitingTime
        {
            // Handed back as the raw configuration string, null when the key is absent, so any
            // caller that needs a number has to parse it and handle that case.
            get => ConfigurationManager.AppSettings["apiWeighingDataAfterWaitingTime"];
            set => ConfigurationManager.AppSettings["apiWeighingDataAfterWaitingTime"] = value;
        }
        /// <summary>
        /// 请求Token
        /// </summary>
        private string AccessToken() => Token;
        /// <summary>
        /// 称重信息同步标识
        /// </summary>
        public bool WeighInfoSyncEnabled => "1".Equals(ConfigurationManager.AppSettings["WeighInfoSyncEnabled"]);
        /// <summary>
        /// 获取实例
        /// </summary>
        public static DownloadData Instance => instance ?? (instance = GetInstance());
        /// <summary>
        /// 发送数据学习机硬件心跳
        /// </summary>
        public void Heartbeat()
        {

        }
        /// <summary>
        /// 上传设备信息
        /// </summary>
        public bool DeviceInfo(string deviceName, int status, WeighBridge model = null)
        {
            return false;
        }
        /// <summary>
        /// 判断当前秤台是否允许称重
        /// </summary>
        public bool IsAllowWeighing()
        {
            return true;
        }
        /// <summary>
        /// 车辆称重结果信息自动上传(上传回执信息)
        /// </summary>
        public void WeighingInfo(string carNumber, decimal weight, int enter, int leave, List<string> contentList)
        {

        }
        /// <summary>
        /// 线上平台支付订单查询
        /// </summary>
        public PaymentModel QueryPayment(string client_sn) => null;

        /// <summary>
        /// 获取交易机构订单号
        /// </summary>
        public string GetClientSN(string carNumber, string stationId, string serialNumber, decimal weight, decimal amount) => "";

        #region 公有方法

        /// <summary>
        /// 定时上传
        /// </summary>
        private void HeartbeatTimer_Tick(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 判断秤台是否可用
        /// </summary>
        private void AllowWeighing()
        {

        }
        /// <summary>
        /// 设置下载类型配置
        /// </summary>
        /// <param name="downloadType"></param>
        /// <param name="isDownload"></param>
        public void SetDownloadConfig(DownloadType downloadType, bool isDownload)
        {

        }

        /// <summary>
        /// 启动程序
        /// </summary>
        public void Start()
        {
            // The flag is raised before StartSchedule, so it already reads true when the schedule
            // begins.
            this.isContinueed = true;
            StartSchedule();

        }
        /// <summary>
        /// 获取请求Token
        /// </summary>
        public void GetToken()
        {
            // Reset runs first and the check second, so CheckTokenV1 works on the token state that
            // ResetTokenV1 has just left behind.
            ResetTokenV1();
            CheckTokenV1();

        }

        /// <summary>
        /// 上传车辆信息列表
        /// </summary>
        public void UploadCarInfoList()
        {

        }
        /// <summary>
        /// 上传车辆
        /// </summary>
        public void UploadCarInfo(PresetInfo10Entity model)
        {

        }
        /// <summary>
        /// 获取车辆计划图片
        /// </summary>
        public void GetCarPlanPic(string serial_number)
        {

        }
        /// <summary>
        /// 下载车辆计划图片
        /// </summary>
        public void DownloadCarPlanPic(car_planEntity model)
        {

        }

        public void downloadPic(string planId)
        {

        }

        public void downloadPic(string serial_number, string planId)
        {
        }

        private void DownloadPicFile(string serialNumber, string planId, string fileName)
        {
        }
         
        /// <summary>
        /// 停止程序
        /// </summary>
        public void Stop()
        {
            // The flag is cleared before the timer stops. The null-conditional call lets Stop run
            // without an exception when scheduleTimer was never created, for example when Stop is
            // called before Start.
            this.isContinueed = false;
            scheduleTimer?.Stop();
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 计算下载时间
        /// </summary>
        private void CalculateExecutionTime()
        {

        }

        #endregion

        #region ALi Oss file upload
        /// <summary>
        /// 上传授权CODE
        /// </summary>
        public string AuthorizeKey => ConfigurationManager.AppSettings["AuthorizeKey"];
        /// <summary>
        /// 下载电子票相关数据到本地
        /// </summary>
        private void OrderDataDownload()
        {

        }

        public void QrcodeUsed(string id)
        {

        }

        private void WeighInfoCompleteHandle(bool hasData)
        {

        }
        #endregion

        #region New Api

        /// <summary>
        /// 获取预约单数据
        /// </summary>
        public void OrderDownLoad(bool isV2)
        {

        }

        private void DublicateOrder()
        {
            
        }

        /// <summary>
        /// 下载用车数据
        /// </summary>
        private void Ord_DownLoadCarMaintenanceInfo()
        {

        }

        /// <summary>
        /// 预约车次数据
        /// </summary>
        public void OrderCarNumDownLoad()
        {

        }
        /// <summary>
        /// 设备注册
        /// </summary>
        private void ApiRegister()
        {

        }
        /// <summary>
        /// 修改设备注册状态
        /// </summary>
        private void ApiUpdateRegister()
        {

        }

        #endregion

    }
}
