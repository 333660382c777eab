/*
 * Connects the weighing program with an outside warehouse service in both directions. Inbound,
 * SendDelivery stores posted delivery orders as one DeliveryEntity per sub-item. A stored
 * delivery's fields are written into the weighing form when a plate is read or an operator picks
 * an order in FormDelivery. Outbound, completed weighing records are converted by ToYpWeight,
 * their photos are uploaded to S3-style storage through AWSS3Helper, and the result is posted with
 * a bearer token that GetToken refreshes once TokenExpires seconds have passed. AfterSaved marks a
 * delivery as used, ReUpload retries pending uploads, and each outcome is written back through
 * SetZcUploadState, all on the one shared JalreZo.Instance.
 */
using Alvimex.AWS;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Web;
using System.Net.Http;
using System.IO;
using System.Data;
using ALVIMEX.Device;

#pragma warning disable CS1591

namespace Customize.alnefen
{
    /// <summary>
    /// Reply shape for the upload endpoint, parsed with ToObject&lt;Response&gt;. SendDelivery also
    /// returns one: code 200 on success, 404 when the API is switched off, and 500 otherwise.
    /// </summary>
    public class Response
    {
        public int code { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Shape of the GetToken reply. Only a non-blank accessToken is kept, and message is logged
    /// when accessToken is missing.
    /// </summary>
    public class TokenResponse
    {
        public string accessToken { get; set; }

        public string refreshToken { get; set; }

        public string message { get; set; }
    }

    /// <summary>
    /// Weight扩展
    /// </summary>
    public static class WeightExt
    {
        /// <summary>
        /// Copies weighing fields into the upload payload, and a null record gives null. Because r
        /// is created before the copies, an exception part way through is logged and a partly
        /// filled object is returned, not null. UploadWeight later overwrites serialNumber with the
        /// station-prefixed value.
        /// </summary>
        public static YpWeight ToYpWeight(this weight_informationEntity wi)
        {
            YpWeight r = null;

            try
            {
                if (wi != null)
                {
                    r = new YpWeight();

                    r.carNumber = wi.car_number;
                    r.serialNumber = wi.serial_number;

                    r.poundType = wi.pound_type;
                    r.customerName = wi.consignee;
                    r.productName = wi.variety;

                    r.totalWeight = wi.gross_weight;
                    r.tareWeight = wi.tare_weight;
                    r.netWeight = wi.net_weight;
                    r.specification = wi.specification;
                    r.firstTimeWeight = wi.first_weight_value;
                    r.secondTimeWeight = wi.second_weight_value;

                    r.orderNumber = wi.order_serial;
                    // OrderType is always sent as an empty string.
                    r.OrderType = string.Empty;

                    r.textField1 = wi.memo1;
                    r.textField2 = wi.memo2;
                    r.textField3 = wi.memo3;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("WeightExt.ToYpWeight Exception: " + ex.Message);
            }

            return r;
        }

        /// <summary>
        /// Builds a map from form field names to values for IMain.SetFieldText. A null order yields
        /// an empty map, so nothing on the form changes.
        /// </summary>
        public static Dictionary<string, object> ToFieldDic(this DeliveryEntity order)
        {
            var r = new Dictionary<string, object>();

            if (order != null)
            {
                r["WD_SupplierName"] = order.supplierName; // 供应商名称
                r["WD_goodsName"] = order.materialName; // 物料名称
                r["WD_specification"] = order.specification; // 规格
                r["WD_OrderNumber"] = order.orderNumber; // 订单编号

                r["WD_ProviderName_txt"] = order.supplierCode; // 供应商编码

                r["WD_goodsNumber_txt"] = order.materialCode; // 物料编码
                r["WD_WarehouseName"] = order.warehouseName; // 仓库名称
                r["WD_WarehouseAdressNum_txt"] = order.warehouseCode; // 仓库编码
                r["WD_SendNum"] = order.erpOrderNumber; // ERP编码

                r["WD_RFID_Num_txt"] = order.erpOrderNumber_pk; // ERP主键
                r["WD_BatchNumber_txt"] = order.batchNumber; // 批次号
            }

            return r;
        }

        /// <summary>
        /// 将DeliveryEntity数据填充到weight_informationEntity对象中
        /// </summary>
        /// <param name="del">发运单实体</param>
        /// <param name="wi">待填充的称重信息实体</param>
        public static void FillDeliveryInWeight(this DeliveryEntity del, weight_informationEntity wi)
        {
            // Copies delivery data into a weighing record's columns and does nothing if either
            // argument is null. memo11 receives the material code, which ExecuteSetDeliveryUsed
            // joins with the order number to rebuild the delivery id.
            if (del != null && wi != null)
            {
                wi.consigner = del.supplierName;
                wi.variety = del.materialName;
                wi.specification = del.specification;
                wi.order_serial = del.orderNumber;

                wi.memo10 = del.supplierCode;       // 供应商编码
                wi.memo11 = del.materialCode;       // 物料编码
                wi.memo12 = del.warehouseName;      // 仓库名称
                wi.memo13 = del.warehouseCode;      // 仓库编码
                wi.memo14 = del.erpOrderNumber;     // ERP编码
                wi.memo15 = del.erpOrderNumber_pk;  // ERP主键
                wi.memo16 = del.batchNumber;        // 批次号
            }
        }
    }

    [WebApi("api/jalrezo")]
    [CustomizeKey("B4C61DAB-74B0-4FD6-A980-3BBE3377F300", "alnefen")]
    public class JalreZo : Customizer
    {
        /// <summary>
        /// The constructor is private, so Instance is the only object. Registering it with
        /// ApiHelper here makes its attributed API methods, such as SendDelivery, available once
        /// the singleton exists.
        /// </summary>
        private JalreZo()
        {
            ApiHelper.Instance.RegisterApi(this);
        }

        /// <summary>
        /// The single shared instance. The token, timestamps and option values live on it, so every
        /// caller sees the same state.
        /// </summary>
        public static readonly JalreZo Instance = new JalreZo();

        private readonly weight_informationBLL BWeighing = weight_informationBLL.Instance;
        private readonly DeliveryBLL BDelivery = DeliveryBLL.Instance;

        /// <summary>
        /// 提供发运单查询接口
        /// </summary>
        [Option("Jalrezo_IsDeliveryApiEnabled")]
        public bool IsDeliveryApiEnabled { get; set; } = true;

        /// <summary>
        /// 自动称重中是否需要发运单称重
        /// </summary>
        [Option("Jalrezo_IsDeliveryInAuto")]
        public bool IsDeliveryInAuto { get; set; }

        /// <summary>
        /// 人工称重中是否需要发运单称重
        /// </summary>
        [Option("Jalrezo_IsDeliveryInManual")]
        public bool IsDeliveryInManual { get; set; }

        /// <summary>
        /// 是否忽略货物名称
        /// true:  获取发运单时忽略物料名称
        /// false: 获取发运单时以称重界面物料名称为准
        /// </summary>
        [Option("Jalrezo_IgnoreDeliveryGoods")]
        public bool IgnoreDeliveryGoods { get; set; } = true;

        /// <summary>
        /// Station ID
        /// </summary>
        [Option("JalrezoStationId")]
        public string StationId
        {
            get => _stationId;
            // The setter trims, so stray spaces in the configured value never reach the upload.
            // The option must hold a string, because Trim is called on whatever is assigned.
            set => _stationId = value.Trim();
        }
        /// <summary>
        /// Prepended to every uploaded serialNumber.
        /// </summary>
        private string _stationId;

        [Option("JalrezoWmsDomain")]
        public string WmsDomain { get; set; } = "http://wms.example";

        [Option("JalrezoApiAddWeightInfo")]
        public string ApiAddWeightInfo { get; set; } = "/wms-yeah-web/third-party/backUploadTicketDetail";

        [Option("JalrezoApiGetToken")]
        public string ApiGetToken { get; set; } = "/wms-yeah-web/third-party/getToken";

        [Option("JalrezoApiKey")]
        public string ApiKey { get; set; } = "YOUR_API_KEY";

        [Option("JalrezoApiUserName")]
        public string ApiUserName { get; set; } = "api_user";

        [Option("JalrezoApiPassword")]
        public string ApiPassword { get; set; } = "YOUR_API_PASSWORD";

        /// <summary>
        /// Lifetime in seconds of a fetched token, enforced by the Token getter. With 300, a token
        /// set at time t reads as null from t+300 s onward.
        /// </summary>
        [Option("JalrezoTokenExpires")]
        public int TokenExpires { get; set; } = 300;

        /// <summary>
        /// The default embeds a Guid drawn once when the singleton is built. Unless the option is
        /// set, every photo uploaded by this instance goes under the same random folder.
        /// </summary>
        [Option("JalrezoPicturePathPrefix")]
        public string PicturePathPrefix { get; set; } = $"pictures/{Guid.NewGuid()}";

        [Option("JalrezoAwsDomain")]
        public string AwsDomain { get; set; } = "http://oss.example";

        [Option("JalrezoAwsSignatureVersion")]
        public string AwsSignatureVersion { get; set; } = "v4";

        [Option("AwsForcePathStyle")]
        public bool AwsForcePathStyle { get; set; } = true;

        [Option("JalrezoAwsAccessKey")]
        public string AwsAccessKey { get; set; } = "YOUR_ACCESS_KEY";

        [Option("JalrezoAwsSecretKey")]
        public string AwsSecretKey { get; set; } = "";

        [Option("JalrezoAwsBucketName")]
        public string AwsBucketName { get; set; } = "weighing-bucket";

        /// <summary>
        /// Passed unchanged to UploadObjectAndGetURL as the expiry argument for each returned link.
        /// </summary>
        [Option("JalrezoPresignedUrlExpires")]
        public int PresignedUrlExpires { get; set; } = 731;

        /// <summary>
        /// 发运单超时天数，是指从配送日期起多少天内有效
        /// </summary>
        [Option("JalrezoDeliveryExpires")]
        public int DeliveryExpires { get; set; } = 24;

        /// <summary>
        /// Starts at DateTime.MinValue, so the first FailureReset call always runs the reset.
        /// </summary>
        public DateTime _lastFailureResetTime;

        string _token = null;
        /// <summary>
        /// 标识接口访问令牌，超过TokenExpires秒后失效。
        /// </summary>
        public string Token
        {
            // Expiry is checked on every read. Once TokenExpires seconds have passed since the
            // last set, the cached value is dropped and null is returned, which makes
            // CheckingToken fetch a new token. Before any set, _tokenTime is DateTime.MinValue and
            // the value is null.
            get
            {
                if (DateTime.Now > _tokenTime.AddSeconds(TokenExpires))
                {
                    _token = null;
                }

                return _token;
            }
            set
            {
                // Setting stamps the current time, so each successful GetToken restarts the expiry
                // window.
                _tokenTime = DateTime.Now;
                _token = value;
            }
        }
        DateTime _tokenTime;

        /// <summary>
        /// A new list and button are built on every read. The button opens the manual delivery
        /// picker through 人工获取发运单.
        /// </summary>
        public override IEnumerable<Button> Buttons
        {
            get
            {
                var list = new List<Button>();

                var button = new Button { Text = "发运单测试" };

                button.Click += 人工获取发运单;

                list.Add(button);

                return list;
            }
        }

        /// <summary>
        /// Fills the form from a delivery for a newly read plate when the current mode's option
        /// allows it. Because &amp;&amp; binds tighter than ||, the test reads (auto and
        /// IsDeliveryInAuto) or (manual and IsDeliveryInManual).
        /// </summary>
        public override CustomizePlateResponse AfterNewPlate(PlateInfo pi)
        {
            bool auto = IMain.IsAutoWeighing;

            if (auto && IsDeliveryInAuto
                || !auto && IsDeliveryInManual)
            {
                //自动模式下识别的车牌号立即拿去匹配发运单
                获取发运单(pi.Plate);
            }

            return null;
        }

        /// <summary>
        /// Runs after a record is saved. When the record is complete and order_serial holds an
        /// order number, the matching delivery is marked used. Any exception is logged and
        /// swallowed, and null is always returned.
        /// </summary>
        public override SavedResponse AfterSaved(string sn)
        {
            try
            {
                var entity = BWeighing.GetModelByNo(sn);

                LogHelper.Customize($@"AfterSaved: sn={sn}, car_number={entity.car_number}, gross_weight={entity?.gross_weight}, tare_weight={entity?.tare_weight}, net_weight={entity.net_weight}");

                string orderNumber = entity.order_serial; //称重凭证号是订单编号
                bool isWeighComplete = entity.data_status == weight_statusEnum.complete;

                if (!string.IsNullOrWhiteSpace(orderNumber) && isWeighComplete)
                {
                    //获取发运单已使用
                    ExecuteSetDeliveryUsed(entity, orderNumber);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("开始执行YouPai.cs AfterSaved出错" + ex);
            }

            return null;
        }

        /// <summary>
        /// FailureReset runs first, at most once every 300 s, to reset records in the error upload
        /// state. Then each serial number returned by GetZcUploadSerialNumbers is uploaded in turn.
        /// </summary>
        public override void ReUpload()
        {
            try
            {
                FailureReset();

                var ls = BWeighing.GetZcUploadSerialNumbers(100
                    , true
                    , false
                    );

                if (ls?.Count() > 0)
                {
                    LogHelper.Customize($"启动程序后自动上传历史记录。Count={ls?.Count()}");

                    // UploadWeight catches its own errors per record. An exception from
                    // GetModelByNo in UploadWeight(string), however, escapes to the catch below
                    // and ends the loop.
                    foreach (var sn in ls)
                    {
                        UploadWeight(sn);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"程序启动后ReUpload执行失败. {ex.Message}");
            }
        }

        /// <summary>
        /// 获取发运单信息
        /// </summary>
        /// <param name="plate"></param>
        private void 获取发运单(string plate)
        {
            // Looks for a delivery only when the plate is non-blank and the plate has no
            // unfinished weighing, so a vehicle with an open weighing is not refilled.
            // MatchDelivery is queried with today's date.
            try
            {
                if (!string.IsNullOrWhiteSpace(plate)
                    && BWeighing.GetUndoneWeighByPlate(plate) == null)
                {
                    var list = BDelivery.MatchDelivery(plate, DateTime.Today);

                    // Only a single match is applied. Zero or several matches leave the form as it
                    // is.
                    if (list.Count() == 1)
                    {
                        var dt = list.FirstOrDefault();

                        获取发运单(dt);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("获取发运单失败,因为" + ex.Message);
            }
        }

        /// <summary>
        /// 更新失败状态，方便重启程序重传。
        /// </summary>
        private void FailureReset()
        {
            // Throttles the reset: a call 100 s after the last reset does nothing, and the next
            // reset runs only after 300 s have passed. The timestamp is updated even when no rows
            // changed.
            if ((DateTime.Now - _lastFailureResetTime).TotalSeconds > 300)
            {
                var i = BWeighing.ResetErrorZcUploadState();

                if (i > 0)
                {
                    LogHelper.Customize($"重年程序，发送上次失败的记录{i}条。");
                }

                _lastFailureResetTime = DateTime.Now;
            }
        }

        /// <summary>
        /// 上传数据
        /// </summary>
        /// <param name="sn">称重单号</param>
        public void UploadWeight(string sn)
        {
            // A null result from GetModelByNo is handled by the overload below, which returns
            // early.
            var wi = BWeighing.GetModelByNo(sn);
            UploadWeight(wi);
        }

        /// <summary>
        /// 上传数据
        /// </summary>
        /// <param name="wi">称重Model</param>
        public void UploadWeight(weight_informationEntity wi)
        {
            // wi?.data_status is null for a null record, so both null and incomplete records
            // return without any change to their upload state.
            string sn = wi?.serial_number;

            try
            {
                if (wi?.data_status != weight_statusEnum.complete)
                {
                    return;
                }

                //首先判断以前是否已经成功送单
                if (wi?.upload_count > 0)
                {
                    // A record already counted as uploaded is only re-marked with state 1 and is
                    // not sent again.
                    LogHelper.Customize($"{sn} 已上传成功。退出接口。");
                    SetZcUploadState(sn, 1);
                    return;
                }

                // No request is sent without a token, and the upload state is left unchanged.
                if (!CheckingToken())
                {
                    LogHelper.Customize($"获取Token失败，上传终止。");
                    return;
                }

                var token = Token;

                var reqWeight = wi.ToYpWeight();
                // Adds the station prefix: StationId "S01" and serial "000123" give "S01000123".
                reqWeight.serialNumber = StationId + wi.serial_number;
                // Photo links come from UploadAnPathListToOss. A storage failure yields fewer
                // links or none, but the upload still goes ahead.
                reqWeight.carImage = UploadAnPathListToOss(sn);

                var url = WmsDomain + ApiAddWeightInfo;
                var json = reqWeight.ToJson("&");
                var headers = new Dictionary<string, string>();
                headers["XX-APIKEY"] = ApiKey;
                // The token goes in a header named Token as "Bearer " plus the token, next to the
                // API key header.
                headers["Token"] = "Bearer " + token;

                var resultOfUpload = HttpHelper.PostText(
                    url
                    , json
                    , "application/json"
                    , headers
                    , null
                    );

                LogHelper.Customize("接口名称：" + url + "\n"
                    + "提交的数据：" + json + "\n"
                    + "接口返回值：" + resultOfUpload
                    );

                var response = resultOfUpload.ToObject<Response>();

                // Upload states written back: 1 when the service answers code 200, 3 for any other
                // code, and 2 when the reply cannot be parsed into a Response.
                if (response != null)
                {
                    if (response?.code == 200)
                    {
                        LogHelper.Customize($"{sn} 上传接口返回：成功");
                        SetZcUploadState(sn, 1);
                        DayLogBLL.Instance.WriteLog($"{sn} 上传接口返回：成功");
                    }
                    else
                    {
                        LogHelper.Customize($"{sn} 上传接口返回：{response?.message}");
                        SetZcUploadState(sn, 3);
                    }
                }
                else
                {
                    //json解析失败
                    LogHelper.Customize($"{sn} 上传接口返回：null");
                    SetZcUploadState(sn, 2);
                }
            }
            catch (Exception ex)
            {
                // After an exception, nothing is written to the upload state.
                LogHelper.Error("接口名称：" + sn + "。" + ex.Message);
            }
        }

        /// <summary>
        /// Uploads each photo found for the serial number and returns the links the storage gives
        /// back. A blank AwsDomain skips storage entirely and returns an empty list. Because ls
        /// fills as it goes, an exception keeps the links already obtained and drops the rest.
        /// </summary>
        private List<string> UploadAnPathListToOss(string sn)
        {
            List<string> r;
            var ls = new List<string>();

            try
            {
                if (!string.IsNullOrWhiteSpace(AwsDomain))
                {
                    r = GetFileListFromIWeightModelByISerial(sn);

                    if (r != null && r.Count() > 0)
                    {
                        var aws = new AWSS3Helper(new S3Option()
                        {
                            ServiceURL = AwsDomain,
                            AccessKey = AwsAccessKey,
                            SecretKey = AwsSecretKey,
                            ForcePathStyle = AwsForcePathStyle,
                            SignatureVersion = AwsSignatureVersion,
                        });

                        foreach (var path in r)
                        {
                            var fileName = Path.GetFileNameWithoutExtension(path);
                            var ossFilePath = PicturePathPrefix + "/" + fileName + ".jpg";
                            var data = KDImage.DecodeToBytes(path);
                            var objectUrl = aws.UploadObjectAndGetURL(
                                data
                                , ossFilePath
                                , AwsBucketName
                                , PresignedUrlExpires
                                );

                            // Blank links are skipped, so the result can be shorter than the file
                            // list.
                            if (!string.IsNullOrWhiteSpace(objectUrl))
                            {
                                ls.Add(objectUrl);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("调用OSS上传图片失败。" + ex.Message);
            }

            return ls;
        }

        /// <summary>
        /// Returns at most four photo paths for a serial number, in the fixed order +1, +2, +3,
        /// then the bare serial. A blank serial or a read error gives an empty list.
        /// </summary>
        private List<string> GetFileListFromIWeightModelByISerial(string sn)
        {
            IEnumerable<string> enFiles;
            int i;

            var ls = new List<string>();

            if (!string.IsNullOrWhiteSpace(sn))
            {
                try
                {
                    enFiles = PictureManager.GetFileListBySerial(sn, opt.PicturePath);

                    // The extension test upper-cases first, so .jpg and .JPG both pass.
                    enFiles = enFiles.Where(f => Path.GetExtension(f)?.ToUpper() == ".JPG");

                    if (enFiles.Count(f => Path.GetExtension(f)?.ToUpper() == ".MP4") > 0)
                    {
                        enFiles = enFiles.Where(f => Path.GetExtension(f)?.ToUpper() == ".MP4");
                    }

                    // Each suffix is matched as "<sn><suffix>@" inside the path. For sn "W100" the
                    // patterns are "W100+1@", "W100+2@", "W100+3@" and "W100@". The trailing @
                    // keeps "W100@" from matching files of other serials such as "W1000@". Only
                    // the first hit per pattern is kept.
                    var suffix = new[] { "+1", "+2", "+3", "" };

                    for (i = 0; i < suffix.Length; i++)
                    {
                        var fileName = suffix[i];
                        var fi = enFiles.FirstOrDefault(l => l.Contains(
                            $"{sn}{fileName}@"
                            ));

                        if (!string.IsNullOrWhiteSpace(fi))
                        {
                            ls.Add(fi);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error("读取照片路径失败。" + ex);
                }
            }

            return ls;
        }

        /// <summary>
        /// Fetches a token only when the cached one is missing or expired, then reports whether a
        /// token is available afterward.
        /// </summary>
        private bool CheckingToken()
        {
            if (string.IsNullOrWhiteSpace(Token))
            {
                GetToken();
            }

            return !string.IsNullOrWhiteSpace(Token);
        }

        /// <summary>
        /// 获取Token
        /// </summary>
        public void GetToken()
        {

            // Posts userName and pwd as JSON with the API key header. Only a non-blank accessToken
            // replaces Token and restarts its expiry window. A failed call leaves Token unchanged
            // and logs the reply's message. Exceptions are logged and swallowed, so callers learn
            // of failure only through Token.
            try
            {
                var url = WmsDomain + ApiGetToken;
                var json = new Dictionary<string, object>
                {
                    ["userName"] = ApiUserName,
                    ["pwd"] = ApiPassword,
                }.ToJson("&");
                var headers = new Dictionary<string, string>();
                headers["XX-APIKEY"] = ApiKey;

                var result = HttpHelper.PostText(
                    url
                    , json
                    , "application/json"
                    , headers
                    , null
                    );

                LogHelper.Customize("接口名称：" + url + "\n"
                   + "接口返回值：" + result
                   );

                var response = result.ToObject<TokenResponse>();
                var accessToken = response?.accessToken;

                if (!string.IsNullOrWhiteSpace(accessToken))
                {
                    LogHelper.Customize("获取Token成功。");
                    Token = accessToken;
                }
                else
                {
                    //记录原因
                    LogHelper.Customize("获取Token失败。原因：" + response?.message);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("接口名称：" + ex.Message);
            }
        }

        /// <summary>
        /// 将称重记录按发运单重合称重
        /// 客户自行决定并写入：发运单物料编码和状态
        /// </summary>
        /// <param name="ent"></param>
        private void 获取发运单(weight_informationEntity ent, string orderNumber)
        {
            // Creates a new weighing record for the same vehicle from a completed one, using its
            // second weight as the gross weight, when deliveries of this order are still pending
            // (data_status 0). With no pending delivery, nothing is inserted and the total count
            // is logged.
            if (ent.data_status != nameof(enumWeightStatus.称量完成))
            {
                return;
            }

            try
            {
                var list = BDelivery.GetDeliveryByOrder(orderNumber);

                int cnt = list.Count();

                var list2 = list.Where(f => f.data_status == 0);

                if (list2 != null && list2.Count() > 0)
                {
                    string dateTime = ent.second_weighing_time;

                    // The tare side's pound number and weighman become the gross side's. The
                    // status 已刷新毛重, together with the first-weight fields, makes the new record
                    // one that already holds its gross weight.
                    var deliveryWeight = new weight_informationEntity()
                    {
                        id = Guid.NewGuid().ToString(),
                        stationid = ent.stationid,
                        stationname = ent.stationname,
                        car_number = ent.car_number, //此处不需要改车牌号
                        pound_type = ent.pound_type,
                        data_status = nameof(enumWeightStatus.已刷新毛重),
                        gross_weight = ent.second_weight_value,
                        gross_weight_time = dateTime,
                        first_weighing_time = dateTime,
                        weighing_time = dateTime,
                        update_time = dateTime,
                        gross_pound_number = ent.tare_pound_number,
                        gross_weighman = ent.tare_weighman,
                        first_weight_value = ent.second_weight_value,
                        update_user = ent.update_user,
                        weighing_type = ent.weighing_type,
                        unit1 = ent.unit1,
                        weighing_mode = ent.weighing_mode,
                        memo11 = orderNumber,
                    };

                    // Delivery details are copied only when exactly one pending delivery exists.
                    // FillDeliveryInWeight then overwrites memo11 with the material code,
                    // replacing the order number set above. With several pending deliveries,
                    // memo11 keeps the order number.
                    if (list2 != null && list2.Count() == 1)
                    {
                        var dt = list2.FirstOrDefault();

                        if (dt != null)
                        {
                            dt.FillDeliveryInWeight(deliveryWeight);
                        }
                    }

                    // A fresh serial number is assigned just before the insert, and an Insert
                    // return above zero is taken as success.
                    deliveryWeight.serial_number = BWeighing.GenSerialNumber();
                    int k = BWeighing.Dapper.Insert(deliveryWeight);

                    if (k > 0)
                    {
                        LogHelper.Customize($"根据编码创建 未下磅 的称重记录：{deliveryWeight.serial_number}, {deliveryWeight.gross_weight}");
                    }
                    else
                    {
                        LogHelper.Customize($"根据编码创建 未下磅 的称重记录：失败 ");
                    }
                }
                else
                {
                    LogHelper.Customize($"根据订单号 {orderNumber} 获取到发运单{cnt}个，但页未完善或都已登记。");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"根据订单号获取发运单失败, {ex}");
            }
        }

        /// <summary>
        /// 人工获取发运单
        /// </summary>
        private void 人工获取发运单(object sender, EventArgs e)
        {
            // Reads the plate from the form field Wd_Car_number and opens FormDelivery with it.
            // When a plate is present, the dialog is queried up front. Errors are shown in a
            // message box.
            try
            {
                string plate = IMain?.GetFieldText("Wd_Car_number");

                var dlg = FormHelper.Open<FormDelivery>(false, plate);

                //预先查询
                if (!string.IsNullOrWhiteSpace(plate))
                {
                    dlg.QueryDataForWeighing(plate);
                }

                // The selection is applied only when the dialog closes, through this handler.
                dlg.FormClosed += 人工获取发运单_FormClosed;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Closing the dialog without a selected order leaves the form untouched.
        /// </summary>
        private void 人工获取发运单_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                var form = sender as FormDelivery;
                var entity = form?.SelectedOrder;

                if (entity != null)
                {
                    获取发运单(entity);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
        }

        /// <summary>
        /// 自动获取发运单
        /// 存在IMain不为Null
        /// </summary>
        private void 获取发运单(DeliveryEntity order)
        {
            // Writes the delivery's fields into the weighing form, and a null order does nothing.
            // With IgnoreDeliveryGoods on, the goods name is removed first, so the material
            // already on the form is kept. IMain must be non-null here.
            if (order != null)
            {
                var dic = order.ToFieldDic();

                if (IgnoreDeliveryGoods)
                {
                    dic.Remove("WD_goodsName");
                }

                IMain.SetFieldText(dic);
            }
        }

        /// <summary>
        /// 发运单使用登记为[已使用]
        /// </summary>
        /// <param name="orderNumber"></param>
        private void ExecuteSetDeliveryUsed(weight_informationEntity ent, string orderNumber)
        {
            try
            {
                // Rebuilds the delivery id in the same form SendDelivery uses, order number plus
                // "+" plus material code: "A1" with memo11 "M7" gives "A1+M7". The affected-row
                // count is logged.
                string id = orderNumber + "+" + ent.memo11;
                int fx = BDelivery.SetUsedStatus(id, true);
                LogHelper.Customize($"{id} 登记为使用，受影响行={fx}。");
            }
            catch (Exception ex)
            {
                LogHelper.Error($"登记使用日志异常 {ex}");
            }
        }

        /// <summary>
        /// Stores a posted delivery order as one row per sub-item. Returns 404 when
        /// IsDeliveryApiEnabled is off and 200 when at least one row is saved. Otherwise it returns
        /// 500, which covers unparsable JSON, an empty sub-item list, zero saved rows, or an
        /// exception whose message is returned.
        /// </summary>
        [TextApi("sendDelivery", "POST")]
        public Response SendDelivery(string json)
        {
            var r = new Response() { code = 500 };

            try
            {
                if (!IsDeliveryApiEnabled)
                {
                    r.code = 404;
                    r.message = "未开启接口";
                    return r;
                }

                var delivery = json.ToObject<Delivery>();

                if (delivery != null)
                {
                    var subTables = delivery.demandOrderSubtable;
                    if (subTables?.Count() > 0)
                    {
                        int subtable = 0;
                        foreach (var subItem in delivery.demandOrderSubtable)
                        {
                            var DeliveryEnt = new DeliveryEntity();

                            // The sub-item's serialNumberSubtable is replaced in place by its JSON
                            // text before it is copied.
                            subItem.serialNumberSubtable = subItem.serialNumberSubtable.ToJson("&");

                            DeliveryEnt.applicant = delivery.applicant;                                 // input 发运单
                            DeliveryEnt.contactPerson = delivery.contactPerson;                         // input 发运单
                            DeliveryEnt.contactPhone = delivery.contactPhone;                           // input 发运单
                            DeliveryEnt.createBy = delivery.createBy;                                   // input 发运单
                            DeliveryEnt.deliveryDate = delivery.deliveryDate;                           // input 发运单
                            DeliveryEnt.erpOrderNumber = delivery.erpOrderNumber;                       // input 发运单
                            DeliveryEnt.erpOrderNumber_pk = delivery.erpOrderNumber_pk;                 // input 发运单
                            DeliveryEnt.licensePlate = delivery.licensePlate;                           // input 发运单
                            DeliveryEnt.orderDate = delivery.orderDate;                                 // input 发运单
                            DeliveryEnt.orderNumber = delivery.orderNumber;                             // input 发运单
                            DeliveryEnt.supplierCode = delivery.supplierCode;                           // input 发运单
                            DeliveryEnt.supplierName = delivery.supplierName;                           // input 发运单
                            DeliveryEnt.warehouseCode = delivery.warehouseCode;                         // input 发运单
                            DeliveryEnt.warehouseName = delivery.warehouseName;                         // input 发运单
                            DeliveryEnt.licensePlate = subItem.licensePlate;                            // input 发运单
                            DeliveryEnt.auxiliaryUnit = subItem.auxiliaryUnit;                          // input 发运单
                            DeliveryEnt.auxiliaryUnitQuantity = subItem.auxiliaryUnitQuantity;          // input 发运单
                            DeliveryEnt.batchNumber = subItem.batchNumber;                              // input 发运单
                            DeliveryEnt.mainUnit = subItem.mainUnit;                                    // input 发运单
                            DeliveryEnt.materialCode = subItem.materialCode;                            // input 发运单
                            DeliveryEnt.materialName = subItem.materialName;                            // input 发运单
                            DeliveryEnt.materialSort = subItem.materialSort;                            // input 发运单
                            DeliveryEnt.model = subItem.model;                                          // input 发运单
                            DeliveryEnt.orderQuantity = subItem.orderQuantity;                          // input 发运单
                            DeliveryEnt.ordersTotalNumber = subItem.ordersTotalNumber;                  // input 发运单
                            DeliveryEnt.serialNumberSubtable = subItem.serialNumberSubtable?.ToString(); // input 发运单
                            DeliveryEnt.specification = subItem.specification;                          // input 发运单
                            DeliveryEnt.weight = subItem.weight;                                        // input 发运单
                            // This last assignment decides the plate: the sub-item's own, or the
                            // header's when the sub-item's is null.
                            DeliveryEnt.licensePlate = subItem.licensePlate ?? delivery.licensePlate;   // input 发运单
                            // The id joins order number and material code, "A1" and "M7" giving
                            // "A1+M7". ExecuteSetDeliveryUsed rebuilds the same key.
                            DeliveryEnt.id = DeliveryEnt.orderNumber + "+" + DeliveryEnt.materialCode;

                            if (BDelivery.SaveDelivery(DeliveryEnt) > 0)
                            {
                                DayLogBLL.Instance.WriteLog("发运单登记订单号" + DeliveryEnt.orderNumber + "+" + DeliveryEnt.materialName);
                                // Only rows for which SaveDelivery returned more than zero count
                                // toward the success message.
                                subtable++;
                            }
                        }

                        if (subtable > 0)
                        {
                            r.code = 200;
                            r.message = $"success. {subtable}条。";
                            return r;
                        }

                        r.message = "发运单入库数量=0";
                        return r;
                    }
                }

                r.message = "发运单数据格式异常";
            }
            catch (Exception ex)
            {
                r.message = ex.Message;
                LogHelper.Error($"Error: {ex}");
            }

            return r;
        }
    }
}
