/*
 * Connects a weighbridge station to remote order, upload and LES services. Plate reads, card reads
 * and the pre-weighing hook look up an order over HTTP and fill the order fields, and ReUpload
 * posts weighing records with their front and rear image paths. When LesEnabled is on,
 * BeforeWeighing resets a transaction in a lazily built WeighbridgeService and arms a prepared
 * opportunity key. BeforeSaving consumes that key once to trigger a camera capture, and on later
 * saves it gates the save on LES status, retry counts and, for second weighings, a gate release.
 * The pass and subscribers text endpoints feed gate-pass notices and LES event callbacks into the
 * same service, while camera bookkeeping is shared under cameraLock and per-opportunity save state
 * under returnStateLock.
 */
using ALVIMEX.Device;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Weighing;

namespace Customize.MelsaVia
{
    /// <summary>
    /// LES称重定制项目
    /// </summary>
    [CustomizeKey("0601E888-FAFA-4F32-BAB5-D91CD5E71884", "示例客户氨基酸LES项目")]
    [Weighing.Comm.WebApi("api/car")]
    public class MelsaVia : Customizer
    {
        /// <summary>
        /// Guards the one-time construction of weighbridgeService in GetService; the fast path
        /// there reads the two fields below without taking it.
        /// </summary>
        private readonly object serviceLock = new object();
        /// <summary>
        /// Built once by GetService and then reused by the endpoints and save hooks, so they all
        /// share one TransactionRegistry.
        /// </summary>
        private WeighbridgeService weighbridgeService;
        /// <summary>
        /// Set to true once construction finishes; GetService needs both this flag and a non-null
        /// service before it skips the lock.
        /// </summary>
        private bool serviceInitialized = false;
        /// <summary>
        /// When true, TriggerCamera records a capture as pending even if the camera rejected the
        /// trigger.
        /// </summary>
        public bool CameraMockEnabled = false;

        /// <summary>
        /// 获取单例类
        /// </summary>
        public static readonly MelsaVia Instance = new MelsaVia();
        /// <summary>
        /// Record access used for retry uploads, ZC status updates and the periodic error reset.
        /// </summary>
        private readonly Weighing.BLL.weight_informationBLL weightInfoBll = Weighing.BLL.weight_informationBLL.Instance;
        /// <summary>
        /// Starts at construction time, so the first error-state reset in ResetErrorUploadState
        /// happens no sooner than ten minutes after start-up.
        /// </summary>
        private DateTime lastResetTime = DateTime.Now;
        /// <summary>
        /// Supplies the remaining paper count that the reminder timer checks.
        /// </summary>
        private readonly Weighing.BLL.ChangePaperBLL changePaperBll = Weighing.BLL.ChangePaperBLL.Instance;
        /// <summary>
        /// Order state from the latest plate or card lookup, or null when that lookup found
        /// nothing. AfterSaved and ResolveWeightFlag read it, so it reflects the most recent lookup
        /// rather than the record being saved. It is static, so every instance shares it.
        /// </summary>
        private static string lastOrderState;
        private WeighParams weighParams = WeighParams.MainParams;
        /// <summary>
        /// When it holds a value, BeforeSaving uses it as the first-weighing choice instead of
        /// ResolveWeightFlag.
        /// </summary>
        private bool? firstWeighingOverride = null;
        /// <summary>
        /// Replaced by Pass with the flag and plate of each accepted gate-pass request.
        /// </summary>
        private GatePassInfo lastGatePass = new GatePassInfo();

        /// <summary>
        /// LES 接收校验路径
        /// </summary>
        [Option("ReceiveCheckPath")]
        public string LesReceiveCheckPath = "/api/les/receive_check_data";

        /// <summary>
        /// 事件回调前缀
        /// </summary>
        [Option("ReferenceUrl")]
        public string EventReferenceUrl = "/&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*8Yex5EN1mvIDEhqt1-qUFe3S88ejfEF46UO-wLavPJC1Rnbe8fINIgQO6ShP70R2t5+qrTUP7dhdQ1k-IV3e6rKPnPp6PHAyrAGzSfVHAq2BRxd0xWQbuwQX2aUK0FGJGj9iQCvoqt74wGP2sLZ7XfckqnraYZiKX6ySe46wBWVAixKIioEd6ZsUUt24B8h7LdwEXRJl5oSbyWvNi1Njqb0PlaCQq2mU4QEPVYbmsFuDAPWPOALw9I96VK4RCU9ETlWVn1b6qhHYYUK_4P7TN_bkL7JKPwD2dy7K0J-V3jy1pcms1KrxOa4E5rEzeqetVxjaggneIYFNg==*/;

        /// <summary>
        /// Guards pendingCameraKey, pendingCameraTime and preparedOpportunityKey, which the save
        /// hook, BeforeWeighing and the trigger path all read and write.
        /// </summary>
        private readonly object cameraLock = new object();
        /// <summary>
        /// Opportunity key of the latest camera trigger; it is cleared when the trigger is rejected
        /// or throws.
        /// </summary>
        private string pendingCameraKey = string.Empty;
        /// <summary>
        /// Time the latest trigger was accepted. It is DateTime.MinValue while the trigger call is
        /// in flight or when nothing is pending, and IsCameraPending treats that value as not
        /// pending.
        /// </summary>
        private DateTime pendingCameraTime = DateTime.MinValue;
        /// <summary>
        /// Set by BeforeWeighing after an LES reset and cleared by the first BeforeSaving with a
        /// matching key, so the camera is triggered once per weighing.
        /// </summary>
        private string preparedOpportunityKey = string.Empty;
        /// <summary>
        /// Guards returnStates; the TransactionLesReturnState objects it hands out are then changed
        /// by BeforeSaving and HandleLesRetry after the lock is released.
        /// </summary>
        private readonly object returnStateLock = new object();
        /// <summary>
        /// Save-gate state keyed by BuildOpportunityKey. Entries are created on demand, removed
        /// when BeforeWeighing starts the same opportunity again, and pruned after 24 hours.
        /// </summary>
        private readonly Dictionary<string, TransactionLesReturnState> returnStates = new Dictionary<string, TransactionLesReturnState>();


        /// <summary>
        /// Base address that GetOrder, GetDataUpload and PaperChangeReminder prepend to their path
        /// options by plain string concatenation.
        /// </summary>
        private string apiDomain = "/&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*hT5YXUC44if_fQvFYb3WtOteA+5QU+1JQ_a7Yol0sHnWenVAVcDMKafBD8IWJ5g1av+l8V3ZSQgSFAisbs-W+YV46eojzahcZ7-ak55VXF+1JRlp2yGNP9XNbPzOGEkwI1j_UlnWR1rgbS4WJzRfPlXSn9uuWk9w*/;

        /// <summary>
        /// 接口域名
        /// </summary>
        [Option("XHCApiDomain")]
        public string ApiDomain
        {
            get { return apiDomain; }
            set { apiDomain = value; }
        }

        /// <summary>
        /// Path appended to ApiDomain for the order lookup in GetOrder.
        /// </summary>
        private string apiOrderInformation = "/&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*hT5MEK9LdXtJNnakzzmTjVkyRZPyITHOdRPLVlzRF8qhntrFiVZZEyVekPwAsyWfcrq0KSIaDqW8pyhkS54WFnhIyDFNV5Xnh2DJVI3XPcU=*/;

        /// <summary>
        /// 订单信息接口
        /// </summary>
        [Option("XHCApiOrderInformation")]
        public string ApiOrderInformation
        {
            get { return apiOrderInformation; }
            set { apiOrderInformation = value; }
        }

        /// <summary>
        /// Path appended to ApiDomain for posting weighing results in GetDataUpload.
        /// </summary>
        private string apiWeight = "/&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*hT5MEK9LdXtJNnakzzmTjcE9tDQSVBjBcZCqokrKA95EyaSlVQKJGJrbujQAWFnICnLnyElKw7fPRTz930IpmagzgkzkyjKL-p3Ut4x3*/;

        /// <summary>
        /// 称重数据上传接口
        /// </summary>
        [Option("XHCApiWeight")]
        public string ApiWeight
        {
            get { return apiWeight; }
            set { apiWeight = value; }
        }

        /// <summary>
        /// Path appended to ApiDomain for the paper reminder; an empty value turns the reminder
        /// off.
        /// </summary>
        private string apiPrint = "/&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*pMuU9MhPFEY7rE3b+G32vK7+rQi0jezx90ugW7DK3nZGWISEwTYN-s_iivlpXsJfejyZh_QheRBbUI4cJPJ0kAQFVT8x10O5g4H6kG+N*/;


        /// <summary>
        /// Double-checked locking: the unlocked check returns the cached service, and the second
        /// check inside the lock stops two first callers from both building it. The registry
        /// created below is handed to the event processor, the trigger service and the weighbridge
        /// service, so gate passes, LES callbacks and camera triggers all work on the same
        /// transactions.
        /// </summary>
        private WeighbridgeService GetService()
        {
            if (serviceInitialized && weighbridgeService != null)
            {
                return weighbridgeService;
            }

            lock (serviceLock)
            {
                if (serviceInitialized && weighbridgeService != null)
                {
                    return weighbridgeService;
                }

                TransactionRegistry registry = new TransactionRegistry();
                StorageService storageService = new StorageService();
                EventParser parser = new EventParser();
                LesClient lesClient = new LesClient();
                EventProcessingService eventService = new EventProcessingService(parser, registry, storageService, lesClient);
                CameraClient cameraClient = new CameraClient();
                MockCameraService mockCamera = new MockCameraService();
                // The option values are copied into the camera fields only on this first build.
                // Non-positive options leave the 3000 ms and 3-attempt defaults, and later option
                // changes are not picked up here.
                if (RetryIntervalMs > 0)
                {
                    CameraRetryIntervalMs = RetryIntervalMs;
                }

                if (MaxAttempts > 0)
                {
                    CameraMaxAttempts = MaxAttempts;
                }

                TriggerService triggerService = new TriggerService(registry, cameraClient, mockCamera);
                weighbridgeService = new WeighbridgeService(triggerService, eventService, registry);
                serviceInitialized = true;
                return weighbridgeService;
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MelsaVia()
        {
            base.ReuploadEnable = true; // 允许补传
            PaperChangeReminderSendMessage(); // 初始化废纸提醒消息发送器
            Weighing.ApiHelper.Instance.RegisterApi(this); // 注册接口
        }

        /// <summary>
        /// 废纸提醒接口
        /// </summary>
        [Option("XHCApiPrint")]
        public string ApiPrint
        {
            get { return apiPrint; }
            set { apiPrint = value; }
        }

        /// <summary>
        /// 采购打印份数
        /// </summary>
        [Option("XHCPurchasePrintCopies")]
        public int PurchasePrintCopies { get; set; } = 1;
        /// <summary>
        /// 销售打印份数
        /// </summary>
        [Option("XHCSalePrintCopies")]
        public int SalePrintCopies { get; set; } = 3;

        /// <summary>
        /// 抓拍等待时间（毫秒）
        /// </summary>
        [Option("ReadTimeoutMs")]
        public double CameraReadTimeoutMs { get; set; } = 5000;
        /// <summary>
        /// 抓拍设备连接检测超时（毫秒）
        /// </summary>
        public int CameraConnectTimeoutMs = 3000;
        /// <summary>
        /// 抓拍失败后重试间隔（毫秒）
        /// </summary>
        [Option("RetryIntervalMs")]
        public int RetryIntervalMs { get; set; } = 3000;
        /// <summary>
        /// 抓拍失败后重试间隔（毫秒）
        /// </summary>
        public int CameraRetryIntervalMs = 3000;
        /// <summary>
        /// 最多尝试抓拍次数（首次 + 重试）
        /// </summary>
        [Option("MaxAttempts")]
        public int MaxAttempts { get; set; } = 3;
        /// <summary>
        /// 最多尝试抓拍次数（首次 + 重试）
        /// </summary>
        public int CameraMaxAttempts = 3;
        /// <summary>
        /// 本地调试桩抓拍延迟（毫秒）
        /// </summary>
        public int CameraMockDelayMs = 500;
        /// <summary>
        /// 本地调试桩人数
        /// </summary>
        public int CameraMockPersonCount = 2;
        /// <summary>
        /// 本地调试桩置信度
        /// </summary>
        public int CameraMockConfidence = 92;
        /// <summary>
        /// 抓拍通道ID，传给 TriggerService 的 channelId 字段
        /// </summary>
        [Option("CameraChannelId")]
        public string CameraChannelId { get; set; } = string.Empty;
        /// <summary>
        /// 手动抓拍图片保存路径
        /// </summary>
        [Option("ManualSnapshotPath")]
        public string CameraManualSnapshotPath { get; set; } = "/&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*_MhJU0sCigBfN44JifToXEOntCmZb9p3AoTqDupxvGsRBYOwncgzsKl4hKDyT0GD5HUhvznPuuWNUuE3gNL1229BF1Oqrk5fXIxHVmheqQ9yHCZ9aIO4pGGHG6xqkPAK-aNNrTYs9NcRCRSTjGl4PMiPneAHujrfrEobLsq80mk=*/;

        /// <summary>
        /// 抓拍设备基础地址
        /// </summary>
        [Option("HSBaseUrl")]
        public string CameraBaseUrl { get; set; } = string.Empty;
        /// <summary>
        /// LES 追踪开关，默认关闭
        /// </summary>
        [Option("LESEnabled")]
        public bool LesEnabled { get; set; } = false;
        /// <summary>
        /// LES 地址
        /// </summary>
        [Option("LESBaseUrl")]
        public string LesBaseUrl { get; set; } = "/&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*FHDgV5n2＄FMjkZC22j8w97NnepsskX-6O1m0jt4JJLvFx4iZ8MKxaEnQKeh_*/;

        /// <summary>
        /// LES 建立连接超时
        /// </summary>
        public int LesConnectTimeoutMs = 5000;

        /// <summary>
        /// LES 等待响应超时
        /// </summary>
        public int LesReadTimeoutMs = 35000;

        /// <summary>
        /// LES 请求图像模式
        /// </summary>
        public string LesImageMode = "/&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*gUM8hGOL69UkrL822w==*/;

        /// <summary>
        /// LES 测试图像 base64
        /// </summary>
        public string LesTestImageBase64 = string.Empty;

        /// <summary>
        /// 图像保存目录
        /// </summary>
        public string StorageDir = "/&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&data/gatecamera";

        /// <summary>
        /// Gate-pass endpoint: it validates the JSON body, refuses a plate that differs from the
        /// one in the current order, then hands the pass to WeighbridgeService.HandleCarPass. Every
        /// rejection answers code 500 with a reason, and success answers 200 with "accepted".
        /// </summary>
        [TextApi("pass")]
        public ApiResponse Pass(string reqJson)
        {
            ApiResponse apiResponse = new ApiResponse();
            LogHelper.Customize("车辆通行通知请求: " + reqJson);
            try
            {
                WeighbridgeService service = GetService();
                if (service == null)
                {
                    apiResponse.code = 500;
                    apiResponse.msg = "LES service unavailable";
                    return apiResponse;
                }

                CarPassRequest request = Weighing.Json.ToObject<CarPassRequest>(reqJson);
                if (request == null)
                {
                    apiResponse.code = 500;
                    apiResponse.msg = "request body is invalid";
                    return apiResponse;
                }

                // lane and passFlag are nullable, so missing JSON fields are caught here before
                // .Value is read below.
                if (request.lane == null)
                {
                    apiResponse.code = 500;
                    apiResponse.msg = "lane is required";
                    return apiResponse;
                }

                if (request.passFlag == null)
                {
                    apiResponse.code = 500;
                    apiResponse.msg = "passFlag is required";
                    return apiResponse;
                }

                // The plate check applies only while an order is loaded: with no current plate,
                // any carNumber passes. The comparison ignores case, so "abc123" matches "ABC123".
                // A request without carNumber fails whenever a plate is loaded.
                string currentCarNumber = GetOrderInfoText("车牌号1");
                if (!string.IsNullOrEmpty(currentCarNumber) && !string.Equals(request.carNumber, currentCarNumber, StringComparison.OrdinalIgnoreCase))
                {
                    apiResponse.code = 500;
                    apiResponse.msg = "carNumber does not match current truck";
                    return apiResponse;
                }

                service.HandleCarPass(request.carNumber, request.lane.Value, request.passFlag.Value, request.requestTime);
                lastGatePass = new GatePassInfo();
                lastGatePass.passFlag = request.passFlag.Value;
                lastGatePass.carNumber = request.carNumber;
                apiResponse.code = 200;
                apiResponse.msg = "accepted";
                apiResponse.data = null;
            }
            catch (ArgumentException argumentException)
            {
                apiResponse.code = 500;
                apiResponse.msg = argumentException.Message;
            }
            catch (Exception exception)
            {
                LogHelper.Error("车辆通行通知异常: " + exception.Message);
                apiResponse.code = 500;
                apiResponse.msg = "internal error";
            }

            return apiResponse;
        }

        /// <summary>
        /// LES event callback endpoint: the raw body goes to HandleEventCallback. The reply is 200
        /// with an empty message whether or not handling succeeded or a service existed, so
        /// failures show only in the error log.
        /// </summary>
        [TextApi("subscribers")]
        public ApiResponse Subscribers(string reqJson)
        {
            ApiResponse apiResponse = new ApiResponse();
            LogHelper.Customize("LES事件回调: " + reqJson);
            try
            {
                WeighbridgeService service = GetService();
                if (service != null)
                {
                    service.HandleEventCallback(reqJson);
                }
            }
            catch (Exception exception)
            {
                LogHelper.Error("LES事件回调异常: " + exception.Message);
            }

            apiResponse.code = 200;
            apiResponse.msg = string.Empty;
            apiResponse.data = null;
            return apiResponse;
        }

        /// <summary>
        /// 自动ZC上传
        /// </summary>
        public override void ReUpload()
        {
            // Retry pass: it first clears stale error states at most once every ten minutes, then
            // uploads each serial number that the BLL returns for the argument 100.
            ResetErrorUploadState();
            var query = weightInfoBll.GetZcUploadSerialNumbers(100);
            if (query == null)
            {
                return;
            }

            foreach (var sn in query)
            {
                // Each upload has its own try, so one failing record does not stop the rest of the
                // batch. GetDataUpload catches its own errors, so this mainly covers the record
                // and picture lookups in UploadData.
                try
                {
                    UploadData(sn);
                }
                catch (Exception ex)
                {
                    LogHelper.Error("自动上传ZC失败: " + sn + " " + ex.Message);
                }
            }
        }

        /// <summary>
        /// 废纸提醒消息
        /// </summary>
        public void PaperChangeReminder(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Timer callback every 60 seconds. It does nothing when ApiPrint is empty. While
            // RemainPaperCnt stays at or below zero, it posts the lane's full-bin message on every
            // tick, so the message repeats once a minute until the count is raised.
            try
            {
                if (string.IsNullOrEmpty(ApiPrint))
                {
                    return;
                }

                if (changePaperBll.PaperSettings.RemainPaperCnt <= 0)
                {
                    string postUrl = ApiDomain + ApiPrint;
                    string postData = Weighing.Json.ToJson(new Dictionary<string, string>()
                    {
                        { "number", $"{base.opt.LaneNum}号磅废纸仓已满请更换" }
                    });

                    // The reply is only logged; its content does not change anything.
                    Result printResult = Weighing.Json.ToObject<Result>(HttpHelper.PostText(postUrl, postData));
                    LogHelper.Customize("废纸提醒返回: " + Weighing.Json.ToJson(printResult));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed here so a failed post does not affect later
                // ticks.
                LogHelper.Error("废纸提醒返回异常: " + ex.Message);
            }
        }


        /// <summary>
        /// Posts one weighing record to ApiDomain + ApiWeight and records the outcome. A reply
        /// whose status is not -1 sets ZC status 1, a -1 reply marks MEMO1 as '-2', a null reply
        /// changes nothing, and any exception sets ZC status 2. Null weights are sent as "0", and
        /// the order number comes from memo10.
        /// </summary>
        public void GetDataUpload(Weighing.Entity.weight_informationEntity wi, string[] imgList)
        {
            try
            {
                // A null record or an empty upload path returns before anything is logged or
                // marked.
                if (string.IsNullOrEmpty(ApiWeight) || wi is null)
                {
                    return;
                }
                string frontImg = string.Empty;
                string reverseImg = string.Empty;

                // Images are picked by name: a path containing "_0" is the front picture and one
                // containing "_2" is the rear. "_0" is tested first, so a name containing both
                // counts as front, and when several paths match, the last one wins. Missing images
                // are sent as empty strings.
                if (imgList != null)
                {
                    foreach (var item in imgList)
                    {
                        if (item.Contains("_0"))
                        {
                            frontImg = item;
                        }
                        else if (item.Contains("_2"))
                        {
                            reverseImg = item;
                        }
                    }
                }
                LogHelper.Customize("地磅称重完成数据: " + Weighing.Json.ToJson(wi));
                string postUrl = ApiDomain + ApiWeight;
                WeightInformation wins = new WeightInformation
                {
                    orderNum = wi.memo10,
                    tareWeight = wi.tare_weight is null ? "0" : wi.tare_weight.ToString(),
                    grossWeight = wi.gross_weight is null ? "0" : wi.gross_weight.ToString(),
                    netWeight = wi.net_weight is null ? "0" : wi.net_weight.ToString(),
                    front = frontImg,
                    behind = reverseImg,
                    time = wi.weighing_time
                };
                string postData = Weighing.Json.ToJson(wins, Weighing.Json.UnescapedUnicode);
                LogHelper.Customize("ZC成功返回事件上传请求: " + postUrl + " 称重数据: " + postData);
                Result postResult = Weighing.Json.ToObject<Result>(HttpHelper.PostText(postUrl, postData));
                LogHelper.Customize("ZC成功返回事件上传返回: " + Weighing.Json.ToJson(postResult));
                // A reply without __sys__ throws here and ends in the catch, which marks the
                // record with status 2.
                if (postResult != null && postResult.__sys__.status != -1)
                {
                    weightInfoBll.UpdateZCStatus(wi.serial_number, 1, string.Empty);
                    LogHelper.Customize("ZC成功返回事件上传成功: " + wi.serial_number);
                }
                else if (postResult != null && weightInfoBll.Execute("UPDATE NC_WEIGHT_INFORMATION " + $"SET MEMO1='-2' WHERE SERIAL_NUMBER='{wi.serial_number?.Replace("'", "''")}'") > 0)
                {
                    // This branch runs for a -1 reply only when the UPDATE touched a row. Single
                    // quotes in the serial number are doubled before it goes into the SQL text.
                    LogHelper.Customize("ZC返回-1异常更新数据 " + wi.serial_number + " 标记为已处理");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("ZC成功返回事件上传异常: " + ex.Message);
                // wi cannot be null here, because the null case returns inside the try before any
                // call could throw.
                weightInfoBll.UpdateZCStatus(wi.serial_number, 2, string.Empty);
                LogHelper.Customize("ZC失败上传事件: " + wi.serial_number);
            }
        }

        /// <summary>
        /// 打印前，返回打印数量.
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public override CustomizeBeforePrintRespone BeforePrint(string sn)
        {
            // Returns null when the serial number has no record; otherwise the copy count follows
            // pound_type. A type containing "采购" uses PurchasePrintCopies, and anything else uses
            // SalePrintCopies. With the defaults, a purchase ticket prints 1 copy and a sale
            // ticket 3. If PurchasePrintCopies is 0, a purchase ticket falls through to the sale
            // count, and if the chosen count is 0 or less, printCoyies keeps its default.
            CustomizeBeforePrintRespone result = null;
            var wi = Weighing.BLL.weight_informationBLL.Instance.Get(o => o.serial_number == sn);
            if (wi != null)
            {
                result = new CustomizeBeforePrintRespone();
                if ((wi.pound_type ?? string.Empty).ToLower().Contains("采购") && PurchasePrintCopies > 0)
                {
                    result.printCoyies = PurchasePrintCopies;
                }
                else if (SalePrintCopies > 0)
                {
                    result.printCoyies = SalePrintCopies;
                }
            }
            return result;
        }


        /// <summary>
        /// 返回数据后更新采购认定状态  已收货
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public override SavedResponse AfterSaved(string serialNumber)
        {
            // Marks the saved record with SYNC_STATUS = 1 only when the latest lookup's order
            // state was "已完成". The result is null on every path, and SQL errors are logged and
            // swallowed.
            SavedResponse result = null;
            try
            {
                if (lastOrderState == "已完成")
                {

                    // The serial number is quote-escaped and null is treated as empty, so a null
                    // serial updates only rows whose serial is empty.
                    string updateSyncStatusSql = @"UPDATE NC_WEIGHT_INFORMATION
                   SET SYNC_STATUS = 1
                   WHERE SERIAL_NUMBER = '" + (serialNumber ?? string.Empty).Replace("'", "''") + "' ";

                    Weighing.BLL.weight_informationBLL.Instance.Execute(updateSyncStatusSql);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("返回数据后更新采购认定状态异常: " + ex.Message);
            }
            return result;
        }


        /// <summary>
        /// 上传指定流水号的称重数据
        /// </summary>
        /// <param name="sn"></param>
        public void UploadData(string sn)
        {
            // A serial number with no record gives a null entity, which GetDataUpload ignores.
            var wi = Weighing.BLL.weight_informationBLL.Instance.Get(o => o.serial_number == sn);
            var imgs = PictureManager.GetPicturesBySerialNumber(sn);
            GetDataUpload(wi, imgs);
        }

        /// <summary>
        /// 获取车辆订单信息
        /// </summary>
        /// <returns></returns>
        public OrderInformation GetOrder(string carNum, string driverIdentityCard = "")
        {
            // Looks up an order by plate, by card number sent as driverIdentityCard, or by both.
            // It returns null when both inputs are empty, when the reply is null or has status -1,
            // or on any exception. On success, it also finds a finished record (STATUS 4) for the
            // returned plate, loaded within the past 24 hours. If that record carries a different
            // order number in memo10, it is switched to two-step weighing before the order is
            // returned.
            try
            {
                if (!string.IsNullOrEmpty(carNum) || !string.IsNullOrEmpty(driverIdentityCard))
                {
                    string postUrl = ApiDomain + ApiOrderInformation;
                    // Both keys are sent on every request; the one not supplied goes as an empty
                    // string.
                    string postData = Weighing.Json.ToJson(new Dictionary<string, string>()
                    {
                        { "driverIdentityCard", driverIdentityCard },
                        { "wagonNum", carNum }
                    }, Weighing.Json.UnescapedUnicode);

                    LogHelper.Customize("车辆识别请求: " + postData);
                    OrderInformation result = Weighing.Json.ToObject<OrderInformation>(HttpHelper.PostText(postUrl, postData));
                    LogHelper.Customize("车辆识别返回: " + ((result != null) ? Weighing.Json.ToJson(result) : null));
                    if (result != null)
                    {
                        // result is non-null here; a reply without __sys__ throws, and the catch
                        // turns that into a null result.
                        var status = result?.__sys__.status;
                        if (status != -1)
                        {
                            //订单不为空的情况下要检查下之前是否已经进行过订单流程，如果有
                            string sql = "SELECT * FROM NC_WEIGHT_INFORMATION where " +
                                $" CAR_NUMBER = '{result.order.wagonNum?.Replace("'", "''")}' and STATUS = 4 and LOAD_FINISH_TIME > DATEADD(HOUR, -24, GETDATE()); ";

                            // The 24-hour window uses SQL Server's DATEADD and GETDATE, so the
                            // cutoff follows the database clock. The plate comes from the reply
                            // rather than the argument, so card lookups are checked too.
                            var weigh = Weighing.BLL.weight_informationBLL.Instance.Get(sql);
                            if (weigh != null)
                            {
                                // A record carrying the same order number is left unchanged.
                                if (weigh.memo10 != result.order.orderNum)
                                {
                                    //则需要更换流程
                                    weigh.data_status = "2"; // 标记为两步称重
                                    Weighing.BLL.weight_informationBLL.Instance.Save(weigh, weigh.id);
                                    LogHelper.Customize("订单不为空且存在历史称重，需要更换流程，订单号:" + result.order.orderNum);
                                }
                            }
                            return result;
                        }
                        else
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }

                //若都为空
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Error("车辆识别接口异常: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 识别到车牌 地磅
        /// </summary>
        /// <param name="info"></param>
        public override CustomizePlateResponse AfterNewPlate(Weighing.PlateInfo info)
        {
            // Cancel starts true and then becomes "order is null", so the plate is accepted only
            // when an order exists. A missing order clears lastOrderState and asks the operator to
            // check. With an order, OrderInfo gets the business type, a data-source label derived
            // from the order state, and the order fields.
            CustomizePlateResponse result = new CustomizePlateResponse() { Cancel = true };
            string carNum = info.Plate;
            try
            {
                OrderInformation order = GetOrder(carNum);
                result.Cancel = order is null;
                if (order is null)
                {
                    lastOrderState = null;
                    result.Voice = carNum + "未获取到订单，请核对";
                    result.Notify = carNum + "未获取到订单，请核对";
                }

                if (order != null)
                {
                    /*作业类型*/
                    if (order.order.serviceType == 0)
                    {
                        // serviceType 0 is purchase; every other value, including unknown ones, is
                        // treated as sale.
                        OrderInfo["业务类型"] = "采购";
                        OrderInfo["磅单类型"] = "采购入厂称重";
                    }
                    else
                    {
                        OrderInfo["业务类型"] = "销售";
                        OrderInfo["磅单类型"] = "销售出厂称重";
                    }

                    /*订单状态*/
                    if (order.order.orderState == "已完成")
                    {
                        // "已完成" maps to 一步过磅 and "已确认" to 二步预约. ResolveWeightFlag later reads this
                        // 数据来源 text, with lastOrderState below as its fallback.
                        OrderInfo["数据来源"] = "一步过磅";
                    }
                    else if (order.order.orderState == "已确认")
                    {
                        OrderInfo["数据来源"] = "二步预约";
                    }
                    else
                    {
                        OrderInfo["数据来源"] = "暂无订单";
                    }

                    lastOrderState = order.order.orderState;

                    OrderInfo["车牌号1"] = order.order.wagonNum;
                    OrderInfo["订单号"] = order.order.orderNum;
                    OrderInfo["司机姓名"] = order.order.driverName;
                    OrderInfo["产品编码"] = order.order.productCode;
                    OrderInfo["产品名称"] = order.order.productName;
                    OrderInfo["计划吨位"] = order.order.planWeight;
                    OrderInfo["货主"] = order.order.owner;
                    OrderInfo["收货单位"] = order.order.receivingUnit;
                    OrderInfo["发货单位"] = order.order.forwardingUnit;

                }
            }
            catch (Exception ex)
            {
                // GetOrder swallows its own errors, so exceptions here come from writing
                // OrderInfo, and Cancel keeps the value already set above.
                result.Notify = "车牌 " + carNum + "，网络请求异常: " + ex.Message;
                LogHelper.Error(ex.Message);
            }
            return result;
        }


        /// <summary>
        /// 读卡触发
        /// </summary>
        /// <param name="cardId"></param>
        public override CustomizePlateResponse AfterCardReceived(string cardId)
        {
            // Handles cards only when GetCarNumAfterStable is on; otherwise it returns null
            // without storing the card.
            if (!opt.GetCarNumAfterStable)
            {
                return null;
            }

            CustomizePlateResponse result = new CustomizePlateResponse();
            result.Cancel = true;

            // A repeat read of the same card while OrderInfo has entries is cancelled without a
            // new lookup. A repeat read while OrderInfo is empty performs the lookup again.
            if (cardId == CurrentCarInfo.RemoteCardNumber && OrderInfo.Any())
            {
                LogHelper.Customize("读卡重复，已有订单信息，跳过请求");
                return result;
            }

            // Stored before the lookup, so a failed lookup still counts for the repeat check
            // above.
            CurrentCarInfo.RemoteCardNumber = cardId;

            if (!string.IsNullOrWhiteSpace(cardId))
            {
                try
                {
                    /*卡号识别*/
                    OrderInformation order = GetOrder(string.Empty, cardId);
                    // The card goes in as the driverIdentityCard key, with an empty plate.
                    if (order != null)
                    {
                        /*作业类型*/
                        if (order.order.serviceType == 0)
                        {
                            OrderInfo["业务类型"] = "采购";
                            OrderInfo["磅单类型"] = "采购入厂称重";
                        }
                        else
                        {
                            OrderInfo["业务类型"] = "销售";
                            OrderInfo["磅单类型"] = "销售出厂称重";
                        }

                        /*订单状态*/
                        if (order.order.orderState == "已完成")
                        {
                            OrderInfo["数据来源"] = "一步过磅";
                        }
                        else if (order.order.orderState == "已确认")
                        {
                            OrderInfo["数据来源"] = "二步预约";
                        }
                        else
                        {
                            OrderInfo["数据来源"] = "暂无订单";
                        }
                        lastOrderState = order.order.orderState;
                        OrderInfo["车牌号1"] = order.order.wagonNum;
                        OrderInfo["订单号"] = order.order.orderNum;
                        OrderInfo["司机姓名"] = order.order.driverName;
                        OrderInfo["产品编码"] = order.order.productCode;
                        OrderInfo["产品名称"] = order.order.productName;
                        OrderInfo["计划吨位"] = order.order.planWeight;
                        OrderInfo["货主"] = order.order.owner;
                        OrderInfo["收货单位"] = order.order.receivingUnit;
                        OrderInfo["发货单位"] = order.order.forwardingUnit;

                        // The plate comes from the order rather than from a camera read, and
                        // Cancel is cleared only on this path.
                        result.CardNumber = cardId;
                        result.CarPlate = order.order.wagonNum;

                        result.Led = "订单已获取";
                        result.SmallLed = "读卡成功";
                        result.Voice = "订单信息获取成功";
                        result.Notify = "订单信息获取成功";
                        result.Cancel = false;
                    }
                    else
                    {
                        lastOrderState = null;
                        result.Led = "读取订单卡号";
                        result.Voice = "请读取订单卡号" + cardId;
                        result.Notify = "请读取订单卡号" + cardId;
                        result.SmallLed = "若读取不成功，手动刷新";
                        result.Cancel = true;
                    }
                }
                catch (Exception ex)
                {
                    // Cancel stays true from the start, so an error blocks the card.
                    result.Notify = "卡号 " + cardId + "，网络请求异常: " + ex.Message;
                    LogHelper.Error(ex.Message);
                }
            }
            else
            {
                result.Led = "请重试";
                result.Voice = "读卡失败";
                result.Notify = "读卡失败";
                result.SmallLed = "请放置到指定位置";
                result.Cancel = true;
            }

            return result;
        }



        /// <summary>
        /// 自定义实现称重前事件
        /// </summary>
        public override CustomizeResponse BeforeWeighing(WeighEventArgs e)
        {
            // Cancel starts as IMain.IsAutoWeighing, so automatic weighing stops unless an order
            // is found, while manual weighing goes ahead with just a notice. The lookup uses the
            // form's plate and RFID fields, fills the form, and, with LES on, prepares the LES
            // transaction for the save hook.
            CustomizeResponse r = new CustomizeResponse()
            {
                Cancel = IMain.IsAutoWeighing
            };
            string carNum = ((IDataForm)IMain).GetFieldText("车牌号1");
            string cardCode = ((IDataForm)IMain).GetFieldText("TB_RFIDCode");
            // Runs when either the plate or the card field is filled; when both are empty, the
            // initial Cancel value is returned.
            if (!string.IsNullOrEmpty(carNum) || !string.IsNullOrWhiteSpace(cardCode))
            {
                try
                {
                    var dataDic = new Dictionary<string, object>();
                    OrderInformation order = GetOrder(carNum, cardCode);
                    if (order != null)
                    {
                        // flag marks a first weighing: true for "已完成" or "已确认", false for any
                        // other state. It picks weight flag 1 or 2 for the LES reset and the
                        // opportunity key.
                        bool flag = true;
                        /*作业类型*/
                        if (order.order.serviceType == 0)
                        {
                            dataDic["业务类型"] = "采购";
                            dataDic["磅单类型"] = "采购入厂称重";
                        }
                        else
                        {
                            dataDic["业务类型"] = "销售";
                            dataDic["磅单类型"] = "销售出厂称重";
                        }

                        /*订单状态*/
                        if (order.order.orderState == "已完成")
                        {
                            flag = true;
                            dataDic["数据来源"] = "一步过磅";
                        }
                        else if (order.order.orderState == "已确认")
                        {
                            flag = true;
                            dataDic["数据来源"] = "二步预约";
                        }
                        else
                        {
                            flag = false;
                            dataDic["数据来源"] = "暂无订单";
                        }

                        dataDic["车牌号1"] = order.order.wagonNum;
                        dataDic["订单号"] = order.order.orderNum;
                        dataDic["司机姓名"] = order.order.driverName;
                        dataDic["产品编码"] = order.order.productCode;
                        dataDic["产品名称"] = order.order.productName;
                        dataDic["计划吨位"] = order.order.planWeight;
                        dataDic["货主"] = order.order.owner;
                        dataDic["收货单位"] = order.order.receivingUnit;
                        dataDic["发货单位"] = order.order.forwardingUnit;
                        // The encrypted order number is written only by this hook, not by the
                        // plate and card hooks.
                        dataDic["加密订单号"] = order.order.orderNumEncryption;

                        ((IDataForm)IMain).SetFieldText(dataDic);

                        r.Notify = "已获取订单信息";
                        r.Cancel = false;

                        if (LesEnabled)
                        {
                            LogHelper.Customize("LES建立连接");
                            // The key is built from the order's own number and plate. BeforeSaving
                            // rebuilds it from OrderInfo, so the two match only when OrderInfo
                            // holds the same number, plate and first-weighing choice.
                            string opportunityKey = BuildOpportunityKey(order.order.orderNum, order.order.wagonNum, flag);

                            // Dropping the old return state lets a new weighing of the same
                            // opportunity start with zero retries and no recorded release.
                            RemoveReturnState(opportunityKey);
                            WeighbridgeService weighbridgeService = GetService();
                            // The service is reset for this order and weight flag, and for a
                            // second weighing also for the plate's release, before
                            // preparedOpportunityKey is set.
                            weighbridgeService.ResetTransaction(order.order.orderNum, flag ? 1 : 2);
                            if (!flag)
                            {
                                weighbridgeService.ResetCarRelease(order.order.wagonNum);
                            }

                            lock (cameraLock)
                            {
                                // Arms BeforeSaving to trigger the camera on its first save for
                                // this key.
                                preparedOpportunityKey = opportunityKey;
                            }
                        }
                        else
                        {
                            LogHelper.Customize("LES未启用，跳过抓拍流程");
                        }
                    }
                    else
                    {
                        // The notice names cardCode even when the lookup was by plate alone.
                        r.Notify = "卡号" + cardCode + " 请换卡号称重";
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error(ex.Message);
                    r.Notify = ex.Message;
                }
            }

            return r;
        }

        /// <summary>
        /// Polls GetTransactionStatus every 100 ms until it reports one of the four LES statuses
        /// that BeforeSaving acts on (the success value, the retry value and the two rejection
        /// values) or the timeout passes. With 2000 ms, that is about 20 polls. It returns the last
        /// status read, which may be null or still not final, and it blocks the calling thread
        /// meanwhile.
        /// </summary>
        private TransactionStatus WaitForLesStatus(WeighbridgeService service, string noteNo, int weightFlag, int timeoutMs)
        {
            DateTime endTime = DateTime.Now.AddMilliseconds(timeoutMs);
            // The first read happens before the loop, so a timeout of 0 or less still returns one
            // reading.
            TransactionStatus status = service.GetTransactionStatus(noteNo, weightFlag);
            while (DateTime.Now < endTime)
            {
                if (status != null && status.Exists && (string.Equals(status.LesStatus, @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*aj96aVhHF8lJbsfHHhoG_epFkQinIrAa7P3O7VDTDELR/yxUjaRu6lGpE*/, StringComparison.Ordinal)
                    || string.Equals(status.LesStatus, @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*aj96aVhHF8lJbsfHHhoG_epFkQinIrAa7P1CV2I7YmG2_BvPSMUP8DnzJ*/, StringComparison.Ordinal)
                    || string.Equals(status.LesStatus, @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*aj96aVhHF8lJbsfHHhoG_epFkQinIrAa7P9I2bv_+G8n*/, StringComparison.Ordinal)
                    || string.Equals(status.LesStatus, @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*aj96aVhHF8lJbsfHHhoG_epFkQinIrAa7P/gU+TYq60CE+V1qRaGviLjr*/, StringComparison.Ordinal)))
                {
                    return status;
                }

                Thread.Sleep(100);
                status = service.GetTransactionStatus(noteNo, weightFlag);
            }
            return status;
        }

        /// <summary>
        /// Returns true once the retry budget of 3 is spent, so the caller lets the save through.
        /// Otherwise it asks the service for another LES attempt at most every 3 s, cancels the
        /// save and returns false. Trace: the first call sets RetrySentCount to 1 and sends; if
        /// that retry is accepted, the next call raises the count to 2 and may send again, and the
        /// call after that reaches 3 and gives up. An unaccepted retry leaves PendingRetry false,
        /// so the count does not advance and attempts continue every 3 s.
        /// </summary>
        private bool HandleLesRetry(WeighbridgeService service, TransactionLesReturnState returnState, string noteNo, int weightFlag, CustomizeResponse response)
        {
            if (returnState.PendingRetry)
            {
                returnState.PendingRetry = false;
                returnState.RetrySentCount++;
            }
            else if (returnState.RetrySentCount == 0)
            {
                returnState.RetrySentCount = 1;
            }

            if (returnState.RetrySentCount >= 3)
            {
                LogHelper.Error(@"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*xFMVoCPztrVlDPD6V9zhxyMUH_+Yf0crvtnJIaD_BWFgWh8L1m2Tfn_bI9XX3urPZ1zRhsl6Wz2h1UzB_05xwl3p_NWTgyYU6hQqgJhug6sNmQ*/ + returnState.RetrySentCount.ToString() + ", noteNo=" + noteNo + ", flag=" + weightFlag.ToString());
                return true;
            }

            DateTime now = DateTime.Now;
            // A fresh state's LastRetryTime is DateTime.MinValue, so its first call sends at once.
            if (now - returnState.LastRetryTime >= TimeSpan.FromMilliseconds(3000))
            {
                returnState.LastRetryTime = now;
                bool retryAccepted = service.RetryLes(noteNo, weightFlag);
                if (retryAccepted)
                {
                    returnState.PendingRetry = true;
                }

                // The log shows the attempt number as the count plus one, out of 3.
                LogHelper.Error(@"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*_jDHuwrrdNVt-FIJaV54DdD4cGvqr0esGepvqjObjdZJ78Ctvs_fvWKPAaA4_V2kOgmG3l7_*/ + (returnState.RetrySentCount + 1).ToString() + "/" + 3.ToString() + ", noteNo=" + noteNo + ", flag=" + weightFlag.ToString() + ", accepted=" + retryAccepted.ToString());
            }

            response.Cancel = true;
            response.Notify = @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&&"  /*h6ZY_QrGhJLJ04igtr3IwKq_ocZBkMQlzEqw-5LaLuSeRycpg6yGf9iIMs0u11muA0nnFahUWAHl7nWLSJmGQQXds8JIqo_3c+uK_A==*/ + returnState.RetrySentCount.ToString() + "/" + 3.ToString() + ")";
            return false;
        }

        /// <summary>
        /// 保存前拦截，校验抓拍及LES状态
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            // Save gate used only when LesEnabled is on; otherwise the base hook decides. Each
            // return below sets Cancel explicitly, so the IsAutoWeighing default never decides the
            // outcome. The order number, plate and driver come from OrderInfo, and the weight flag
            // comes from firstWeighingOverride or ResolveWeightFlag.
            if (LesEnabled)
            {
                CustomizeResponse r = new CustomizeResponse()
                {
                    Cancel = IMain.IsAutoWeighing
                };
                try
                {
                    WeighbridgeService service = GetService();
                    string noteNo = GetOrderInfoText("订单号");
                    string carNum = GetOrderInfoText("车牌号1");
                    string driverName = GetOrderInfoText("司机姓名");
                    bool isFirst = firstWeighingOverride.HasValue ? firstWeighingOverride.Value : ResolveWeightFlag() == 1;
                    int weightFlag = isFirst ? 1 : 2;
                    if (string.IsNullOrWhiteSpace(noteNo) || string.IsNullOrWhiteSpace(carNum))
                    {
                        r.Cancel = true;
                        r.Notify = "未获取到LES运单号，已阻塞保存";
                        return r;
                    }

                    string opportunityKey = BuildOpportunityKey(noteNo, carNum, isFirst);
                    TransactionLesReturnState lesState = GetReturnState(opportunityKey);
                    TransactionStatus status = service.GetTransactionStatus(noteNo, weightFlag);
                    // lesAccepted needs a registered transaction whose event has arrived;
                    // lesRejected additionally needs one of the two rejection statuses.
                    bool lesAccepted = status != null && status.Exists && status.EventReceived;
                    string lesStatus = status != null && status.Exists ? status.LesStatus : string.Empty;
                    string lesMessage = status != null && status.Exists ? status.LesMessage : string.Empty;
                    bool lesRejected = lesAccepted && (string.Equals(lesStatus, @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*aj96aVhHF8lJbsfHHhoG_epFkQinIrAa7P9I2bv_+G8n*/, StringComparison.Ordinal)
                        || string.Equals(lesStatus, @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*aj96aVhHF8lJbsfHHhoG_epFkQinIrAa7P/gU+TYq60CE+V1qRaGviLjr*/, StringComparison.Ordinal));
                    bool hadNewLocalLesState;
                    // The prepared key is consumed under cameraLock, so only the first save after
                    // BeforeWeighing for this key sees hadNewLocalLesState as true.
                    lock (cameraLock)
                    {
                        hadNewLocalLesState = !string.IsNullOrEmpty(preparedOpportunityKey) && string.Equals(preparedOpportunityKey, opportunityKey, StringComparison.Ordinal);
                        if (hadNewLocalLesState)
                        {
                            preparedOpportunityKey = string.Empty;
                        }
                    }

                    // On that first save without an LES event, the camera is triggered with
                    // allowRetry, so it re-sends even if this key is pending. The save is
                    // cancelled either way; the message only says whether the trigger is within
                    // its pending window, and the operator saves again once LES answers.
                    if (hadNewLocalLesState && !lesAccepted)
                    {
                        LogHelper.Customize("[保存流程] 抓拍已返回，需要重新请求LES, noteNo=" + noteNo + ", carNum=" + carNum + ", flag=" + weightFlag.ToString());
                        TriggerCamera(noteNo, carNum, driverName, isFirst, true);
                        if (!IsCameraPending(noteNo, carNum, isFirst))
                        {
                            r.Cancel = true;
                            r.Notify = "抓拍准备重试中，请稍后重新保存";
                            return r;
                        }

                        r.Cancel = true;
                        r.Notify = "抓拍已完成，等待LES状态";
                        return r;
                    }

                    // A recorded camera failure with no LES event lets the save through with a
                    // notice.
                    if (status != null && status.Exists && status.CameraFailed && !lesAccepted)
                    {
                        LogHelper.Error("[保存流程] 抓拍失败: noteNo=" + noteNo + ", flag=" + weightFlag.ToString() + ", reason=" + (status != null ? status.CameraFailReason : string.Empty));
                        r.Cancel = false;
                        r.Notify = "[抓拍失败]允许保存，透传LES，司机确认";
                        return r;
                    }


                    // The non-short-circuit | gives the same result as || here; with neither flag
                    // set, the transaction is treated as not registered.
                    if (!(lesAccepted | lesRejected))
                    {
                        r.Cancel = true;
                        r.Notify = "称重微交易未登记";
                        return r;
                    }

                    // One rejection status yields "取消计划车" and the other "含不合格物资，阻止出磅"; both block
                    // the save.
                    if (lesRejected)
                    {
                        LogHelper.Error("[保存流程] LES拒绝处理: noteNo=" + noteNo + ", flag=" + weightFlag.ToString() + ", message=" + lesMessage);
                        r.Cancel = true;
                        r.Notify = string.Equals(lesStatus, @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*aj96aVhHF8lJbsfHHhoG_epFkQinIrAa7P/gU+TYq60CE+V1qRaGviLjr*/, StringComparison.Ordinal) ? "取消计划车" : "含不合格物资，阻止出磅";
                        return r;
                    }

                    // Any status other than success gets up to 2 s more to settle. After the wait,
                    // only the retry status goes to HandleLesRetry, which lets the save through
                    // once its budget is spent; both rejection statuses and any other value
                    // cancel.
                    if (!string.Equals(lesStatus, @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*aj96aVhHF8lJbsfHHhoG_epFkQinIrAa7P3O7VDTDELR/yxUjaRu6lGpE*/, StringComparison.Ordinal))
                    {
                        status = WaitForLesStatus(service, noteNo, weightFlag, 2000);
                        lesStatus = status != null && status.Exists ? status.LesStatus : string.Empty;
                        if (!string.Equals(lesStatus, @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*aj96aVhHF8lJbsfHHhoG_epFkQinIrAa7P3O7VDTDELR/yxUjaRu6lGpE*/, StringComparison.Ordinal))
                        {
                            if (string.Equals(lesStatus, @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*aj96aVhHF8lJbsfHHhoG_epFkQinIrAa7P1CV2I7YmG2_BvPSMUP8DnzJ*/, StringComparison.Ordinal))
                            {
                                if (HandleLesRetry(service, lesState, noteNo, weightFlag, r))
                                {
                                    r.Cancel = false;
                                    r.Notify = "地磅不合格，LES已回退";
                                }
                                return r;
                            }

                            if (string.Equals(lesStatus, @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*aj96aVhHF8lJbsfHHhoG_epFkQinIrAa7P9I2bv_+G8n*/, StringComparison.Ordinal))
                            {
                                r.Cancel = true;
                                r.Notify = "含不合格物资，阻止出磅";
                                return r;
                            }

                            if (string.Equals(lesStatus, @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*aj96aVhHF8lJbsfHHhoG_epFkQinIrAa7P/gU+TYq60CE+V1qRaGviLjr*/, StringComparison.Ordinal))
                            {
                                r.Cancel = true;
                                r.Notify = "取消计划车";
                                return r;
                            }

                            r.Cancel = true;
                            r.Notify = "称重微交易状态异常";
                            return r;
                        }
                    }

                    // A first weighing is saved as soon as LES reports success; the gate release
                    // is checked only for second weighings.
                    if (weightFlag == 1)
                    {
                        LogHelper.Customize("[保存流程] 首次称重已完成，保存结果回传LES, noteNo=" + noteNo + ", carNum=" + carNum + ", flag=1");
                        r.Cancel = false;
                        r.Notify = "首次称重已提交，保存结果已回传LES";
                        return r;
                    }

                    // Once a release has been consumed, later saves for the same opportunity pass
                    // without waiting again.
                    if (lesState.BeforeSaveCompleted)
                    {
                        LogHelper.Customize("[保存流程] 二次称重已完成且放行已消费，结果回传LES保存, noteNo=" + noteNo + ", carNum=" + carNum + ", flag=2");
                        r.Cancel = false;
                        r.Notify = "二次称重已提交，保存结果已回传LES";
                        return r;
                    }

                    DateTime now = DateTime.Now;
                    // If a release wait started less than 3 s ago, the save is cancelled at once,
                    // so repeated save clicks do not each block for 2 s.
                    if (lesState.PendingRelease && now - lesState.PendingReleaseTime < TimeSpan.FromMilliseconds(3000))
                    {
                        r.Cancel = true;
                        r.Notify = "二次称重放行确认中";
                        return r;
                    }

                    // Blocks for up to 2 s waiting for a gate-pass result for the plate;
                    // PendingReleaseTime is stamped after the wait, whatever it returns.
                    CarPassResult gatePassResult = service.WaitForCarPassResult(carNum, 2000);
                    lesState.PendingReleaseTime = DateTime.Now;
                    // A release is recorded, ConsumeCarPassResult is called for the plate, and the
                    // save goes ahead.
                    if (gatePassResult.Released)
                    {
                        lesState.BeforeSaveCompleted = true;
                        lesState.ReleaseReceived = false;
                        lesState.PendingRelease = false;
                        service.ConsumeCarPassResult(carNum);
                        LogHelper.Customize("[保存流程] 二次车辆已放行，结果回传LES保存, noteNo=" + noteNo + ", carNum=" + carNum + ", flag=2");
                        r.Cancel = false;
                        r.Notify = "二次称重已提交，保存结果已回传LES";
                        return r;
                    }

                    // A completed pass without release blocks the save and sets ReleaseReceived,
                    // which also keeps this state out of the 24-hour pruning.
                    if (gatePassResult.Completed)
                    {
                        lesState.ReleaseReceived = true;
                        lesState.BeforeSaveCompleted = false;
                        lesState.PendingRelease = false;
                        r.Cancel = true;
                        r.Notify = "本次称重订单已完成";
                        return r;
                    }

                    // With no result yet, the state is flagged pending, so saves in the next 3 s
                    // are refused without waiting.
                    lesState.PendingRelease = true;
                    r.Cancel = true;
                    r.Notify = "二次称重放行确认中";
                    return r;
                }
                catch (Exception ex)
                {
                    // Any exception blocks the save and shows its message.
                    LogHelper.Error("保存拦截异常: " + ex.Message);
                    r.Cancel = true;
                    r.Notify = ex.Message;
                    return r;
                }
            }
            return base.BeforeSaving(args);
        }

        /// <summary>
        /// Empty keys are ignored, and removing a key that is not present does nothing.
        /// </summary>
        private void RemoveReturnState(string opportunityKey)
        {
            if (string.IsNullOrEmpty(opportunityKey))
            {
                return;
            }

            lock (returnStateLock)
            {
                returnStates.Remove(opportunityKey);
            }
        }

        /// <summary>
        /// Prunes expired entries, then returns the stored state for the key or adds a new one for
        /// it, so repeated saves of one opportunity share the same counters and flags.
        /// </summary>
        private TransactionLesReturnState GetReturnState(string opportunityKey)
        {
            lock (returnStateLock)
            {
                RemoveExpiredReturnStates();

                TransactionLesReturnState state;
                if (!returnStates.TryGetValue(opportunityKey, out state))
                {
                    state = new TransactionLesReturnState();
                    returnStates[opportunityKey] = state;
                }

                return state;
            }
        }

        /// <summary>
        /// Called with returnStateLock held. Entries older than 24 hours by CreatedUtc are removed,
        /// except those with ReleaseReceived set, which stay until RemoveReturnState drops them for
        /// the same key. UtcNow matches how CreatedUtc is set.
        /// </summary>
        private void RemoveExpiredReturnStates()
        {
            DateTime expiredBefore = DateTime.UtcNow.AddHours(-24);
            List<string> expiredKeys = new List<string>();
            foreach (KeyValuePair<string, TransactionLesReturnState> item in returnStates)
            {
                if (item.Value.CreatedUtc < expiredBefore && !item.Value.ReleaseReceived)
                {
                    expiredKeys.Add(item.Key);
                }
            }

            for (int i = 0; i < expiredKeys.Count; i++)
            {
                returnStates.Remove(expiredKeys[i]);
            }
        }

        /// <summary>
        /// The order number is trimmed, and the plate is trimmed and upper-cased, with null
        /// becoming empty. So " N1 " with "abc " and "N1" with "ABC" give the same key for the same
        /// weighing. The parts are joined by one separator constant and end with one of two
        /// suffixes, one for first and one for second weighing.
        /// </summary>
        private string BuildOpportunityKey(string noteNo, string carNum, bool isFirst)
        {
            return (noteNo ?? string.Empty).Trim() + (@"&" + @"&" + @"&"  /*D4TJu1RXL5Q*/) + (carNum ?? string.Empty).Trim().ToUpperInvariant() + (@"&" + @"&" + @"&"  /*D4TJu1RXL5Q*/) + (isFirst ? @"&"  /*aj_72WBZZ9o=*/ : @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*D4TJu1V2SnM0H3p55tp6Y8pmVdqgN_OV3EJ0Djek1bz_TCFZQSaipaA=*/);
        }

        /// <summary>
        /// A blank order number or plate is never pending.
        /// </summary>
        private bool IsCameraPending(string noteNo, string carNum, bool isFirst)
        {
            if (string.IsNullOrWhiteSpace(noteNo) || string.IsNullOrWhiteSpace(carNum))
            {
                return false;
            }

            string opportunityKey = BuildOpportunityKey(noteNo, carNum, isFirst);
            lock (cameraLock)
            {
                // Pending requires the latest trigger to be for this key and to have been accepted
                // (its time set). It lasts for the retry window, for example 3000 ms × 3 = 9000 ms
                // after acceptance.
                if (pendingCameraKey != opportunityKey || pendingCameraTime == DateTime.MinValue)
                {
                    return false;
                }

                return (DateTime.Now - pendingCameraTime).TotalMilliseconds <= GetCameraRetryWindowMs();
            }
        }

        /// <summary>
        /// The camera fields win when positive, then the option properties, then 3000 ms and 3
        /// attempts. For example, CameraRetryIntervalMs 0, RetryIntervalMs 2000 and
        /// CameraMaxAttempts 4 give 2000 × 4 = 8000 ms.
        /// </summary>
        private int GetCameraRetryWindowMs()
        {
            int intervalMs = CameraRetryIntervalMs > 0 ? CameraRetryIntervalMs : RetryIntervalMs;
            int attempts = CameraMaxAttempts > 0 ? CameraMaxAttempts : MaxAttempts;
            if (intervalMs <= 0)
            {
                intervalMs = 3000;
            }

            if (attempts <= 0)
            {
                attempts = 3;
            }

            return intervalMs * attempts;
        }

        /// <summary>
        /// A blank order number or plate returns without touching the pending state.
        /// </summary>
        private void TriggerCamera(string noteNo, string carNum, string driverName, bool isFirst, bool allowRetry)
        {
            if (string.IsNullOrWhiteSpace(noteNo) || string.IsNullOrWhiteSpace(carNum))
            {
                return;
            }

            string opportunityKey = BuildOpportunityKey(noteNo, carNum, isFirst);
            lock (cameraLock)
            {
                // Without allowRetry, a trigger for the key already pending is skipped, including
                // one still in flight.
                if (!allowRetry && pendingCameraKey == opportunityKey)
                {
                    return;
                }

                // The key is claimed with a MinValue time before the call, so IsCameraPending
                // reports false until the service accepts.
                pendingCameraKey = opportunityKey;
                pendingCameraTime = DateTime.MinValue;
            }

            try
            {
                WeighbridgeService service = GetService();
                TriggerRequest request = new TriggerRequest();
                request.OrderNum = noteNo;
                request.WeightFlag = isFirst ? 1 : 2;
                request.CarNum = carNum;
                request.Driver = driverName;
                request.ChannelId = CameraChannelId;
                // The service's BeforeSaving receives the request built above, with weight flag 1
                // for a first weighing and 2 otherwise.
                TriggerResponse response = service.BeforeSaving(request);
                // A rejection clears the pending state unless CameraMockEnabled is set, in which
                // case the trigger is treated as accepted.
                if (!response.CameraAccepted && !CameraMockEnabled)
                {
                    lock (cameraLock)
                    {
                        pendingCameraKey = string.Empty;
                        pendingCameraTime = DateTime.MinValue;
                    }
                    LogHelper.Error(string.Format(@"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*xFMVoCPztrVlDPD6V9zhxyMUH_+Yf0crvtnJIaD_BmJCeBRZ192M_JjlcBgYQUtuuInOEwIS-h9t0p4RUL6QN3A==*/ + @"&" + @"&" + @"&" + @"&"  /*DPteeFLJ1lOXwkIEZ0WHhMjZPA_MLO1D90UMAge4ypkcvjonCPVfIL8=*/ + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*DPteeFLJ1lOXwkIEZ0WHhMjZPA_MLO1D_lEoCP0LusxQ2eR4An56Lg==*/ + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*DPteeFLJ1lOXwkIEZ0WHhMjZPA_MLO1D701QCE0Fqd8gawFDx_BEtfY=*/, noteNo, carNum, isFirst ? 1 : 2, response.CameraStatusCode, response.CameraMessage));
                    return;
                }

                lock (cameraLock)
                {
                    pendingCameraTime = DateTime.Now;
                }

                LogHelper.Customize(string.Format(@"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*DPteeFLJ1lOXwkIEZ0WHhMjZPA_MLO1D2fsnYVFVae0jBaQ5Vs3ZOdsHxj8lD55316WrECCBMNLA4_KybqoBg==*/ + @"&" + @"&"  /*DPteeFLJ1lOXwkIEZ0WHhMjZPA_MLO1DA480RetAYBw=*/, noteNo, carNum, isFirst ? 1 : 2));
            }
            catch (Exception ex)
            {
                // An exception also clears the pending state, so a later save can trigger again.
                lock (cameraLock)
                {
                    pendingCameraKey = string.Empty;
                    pendingCameraTime = DateTime.MinValue;
                }
                LogHelper.Error(@"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*HPAS3n53gu3d_q4C0z_KIXEmXkInuPvS4pZW2iSN3nMbgxIGgS_TWg==*/ + @"&" + @"&" + @"&" + @"&"  /*DPteeFLJ1lOXwkIEZ0WHhMjZPA_MLO1D_lEoCP0LusxQ2eR4An56Lg==*/ + ex.Message);
            }
        }

        /// <summary>
        /// Returns null for a missing key, a null value or any exception from the OrderInfo
        /// indexer, so callers only test for null or empty.
        /// </summary>
        private string GetOrderInfoText(string key)
        {
            try
            {
                object value = OrderInfo[key];
                return value?.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// A 数据来源 text containing the first constant means a second weighing, and one containing
        /// the second constant means a first weighing. Without either, a lastOrderState of "已完成"
        /// (case-insensitive) means second, and anything else, including null, means first.
        /// </summary>
        private int ResolveWeightFlag()
        {
            string scenarioCode = GetOrderInfoText("数据来源");
            if (!string.IsNullOrEmpty(scenarioCode))
            {
                if (scenarioCode.Contains(@"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*C2sFcGPgv8biW4MSilIzydD_bq44eT7Dpd1u7dFdAaVzhI8oVQ==*/))
                {
                    return 2;
                }
                if (scenarioCode.Contains(@"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*C2sFcGPgv8biW4MSilIzydD_bq43f1KkDVxOG2Ths5b9HyK45A==*/))
                {
                    return 1;
                }
            }

            if (string.Equals(lastOrderState, "已完成", StringComparison.OrdinalIgnoreCase))
            {
                return 2;
            }

            return 1;
        }

        /// <summary>
        /// Runs at most once every ten minutes. The time is stamped before the reset, so a failing
        /// reset also waits ten minutes, and its exception reaches ReUpload's caller.
        /// </summary>
        private void ResetErrorUploadState()
        {
            if (DateTime.Now > lastResetTime.AddMinutes(10))
            {
                lastResetTime = DateTime.Now;
                int rows = weightInfoBll.ResetErrorZcUploadState();
                LogHelper.Customize(string.Format(@"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&" + @"&"  /*tziZvZnCp2AQo7GAJp91L-rpftb16HWFWd8lCzjKCXWN-jaJREXTKWY8_ac6xSnJ*/, rows));
            }
        }

        /// <summary>
        /// Starts a repeating 60-second timer from the constructor; the timer is held only by this
        /// local and its Elapsed handler.
        /// </summary>
        private void PaperChangeReminderSendMessage()
        {
            System.Timers.Timer timer = new System.Timers.Timer();
            timer.Elapsed += new System.Timers.ElapsedEventHandler(PaperChangeReminder);
            timer.Interval = 60000;
            timer.AutoReset = true;
            timer.Enabled = true;
        }

        /// <summary>
        /// Save-gate progress for one opportunity key, created by GetReturnState and changed by
        /// BeforeSaving and HandleLesRetry.
        /// </summary>
        private sealed class TransactionLesReturnState
        {
            /// <summary>
            /// Set once a gate release has been consumed; later saves of that second weighing pass
            /// straight through.
            /// </summary>
            public bool BeforeSaveCompleted;
            /// <summary>
            /// True while a release wait has found nothing; together with PendingReleaseTime, it
            /// refuses saves for 3 s.
            /// </summary>
            public bool PendingRelease;
            /// <summary>
            /// Set when the pass completed without a release; it exempts the entry from 24-hour
            /// pruning.
            /// </summary>
            public bool ReleaseReceived;
            /// <summary>
            /// Counts LES retries toward the limit of 3 in HandleLesRetry.
            /// </summary>
            public int RetrySentCount;
            /// <summary>
            /// True after the service accepted a retry; the next HandleLesRetry call clears it and
            /// counts that retry.
            /// </summary>
            public bool PendingRetry;
            /// <summary>
            /// Time of the last RetryLes call; MinValue lets the first retry go at once.
            /// </summary>
            public DateTime LastRetryTime = DateTime.MinValue;
            /// <summary>
            /// Time of the last release wait, used for the 3-second refusal window.
            /// </summary>
            public DateTime PendingReleaseTime = DateTime.MinValue;
            /// <summary>
            /// Set at creation in UTC and used only for the 24-hour expiry.
            /// </summary>
            public readonly DateTime CreatedUtc = DateTime.UtcNow;
        }
    }
}
