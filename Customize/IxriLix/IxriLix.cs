/*
 * Connects the weighing program to an external order platform over signed HTTP calls, keeping a
 * local preset table in step with it. BeforeWeighing looks up the newest unfinished preset for the
 * car number, copies its fields into the main form and picks gross or tare. ProcessAfterSaving
 * first marks the matching preset finished, then uploads the saved record on a background task.
 * ReUpload pulls one open order into the preset table and confirms it, then resets stale upload
 * states and resends pending records. Every request is signed by Headers, and each upload outcome
 * is written back to the weighing record's upload state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;
using Weighing.BaseType;
using Weighing.DB;
using Weighing.Script;

namespace Customize.IxriLix
{
    /// <para>用户自定义code。</para>
    [CustomizeKey("F5084CF3-AFD1-4551-AE03-0670A231500D", "恒远项目")]
    public class IxriLix : CustomizerBase
    {
        /// <summary>
        /// The constructor is private, and the shared object is reached through Instance, which
        /// wraps Singleton&lt;IxriLix&gt;.
        /// </summary>
        private IxriLix()
        {
            this.ReuploadEnable = true;
        }

        #region 常量

        #endregion

        #region  字段

        /// <summary>
        /// Gives typed access to the PresetInfo15Entity table. The order sync uses it through Get,
        /// Save and Delete, and the finished-mark update uses it through raw SQL via its Dapper
        /// member.
        /// </summary>
        readonly PresetInfo<PresetInfo15Entity> _presetInfoBLL = new(); // 预置数据BLL
        #endregion

        #region 属性
        private string _WarehouseCode;
        /// <summary>
        /// Each request URL is ApiDomain with one of the three paths below appended, for example
        /// ApiDomain + ApiSaveData for weight uploads.
        /// </summary>
        [Weighing.Option("DGApiDomain")]
        public string ApiDomain { get; set; } = "http://platform.example/api";
        [Weighing.Option("DGApiOrderInformation")]
        public string ApiGetOpenOrder { get; set; } = "/thirdPartyWeightCollect/getOrder";

        [Weighing.Option("DGApiConfrimOrder")]
        public string ApiConfrimOrder { get; set; } = "/thirdPartyWeightCollect/takeEffect";

        [Weighing.Option("DGApiWeight")]
        public string ApiSaveData { get; set; } = "/thirdPartyWeightCollect/weigh";

        /// <summary>
        /// Split on commas with empty entries dropped. When it is null or has no codes,
        /// GetOpenOrder returns null without sending any request.
        /// </summary>
        [Weighing.Option("DGWarehouseCode")]
        public string WarehouseCode { get => _WarehouseCode; set => _WarehouseCode = value; }//仓库编码,多个用“,”隔开
        private string _AppId;
        /// <summary>
        /// AppId is sent in the appId header and also goes into the signature string. AppSecret
        /// goes only into the signature and never into a header or body.
        /// </summary>
        [Weighing.Option("DGAppId")]
        public string AppId { get => _AppId; set => _AppId = value; }//密钥ID
        private string _FacilityId;
        /// <summary>
        /// Sent as FacilityId in every weight upload body.
        /// </summary>
        [Weighing.Option("FacilityId")]
        public string FacilityId { get => _FacilityId; set => _FacilityId = value; }//设备类型ID
        private string _AppSecret;
        [Weighing.Option("DGAppSecret")]
        public string AppSecret { get => _AppSecret; set => _AppSecret = value; }//密钥
        private string _DeviceNum;
        /// <summary>
        /// Sent as FacilityNumber in every weight upload body.
        /// </summary>
        [Weighing.Option("DGDeviceNum")]
        public string DeviceNum { get => _DeviceNum; set => _DeviceNum = value; }//衡器编码

        /// <summary>
        /// When true and the main form is auto weighing, a car with no matching preset makes
        /// BeforeWeighing cancel the weighing.
        /// </summary>
        private bool _OrderRequiredInAutoWeigh;
        /// <summary>
        /// 自动称重时，需要单据
        /// </summary>
        [Weighing.Option("OrderRequiredInAutoWeigh")]
        public bool OrderRequiredInAutoWeigh
        {
            get => _OrderRequiredInAutoWeigh;
            set => _OrderRequiredInAutoWeigh = value;
        }

        /// <summary>
        /// Defaults to true. A record with a blank memo1 (order number) is then not posted and is
        /// marked 部分内容未上传. With false, such records are posted with an empty ResNumber.
        /// </summary>
        bool _UploadOrderWeightOnly = true;
        [Weighing.Option("UploadOrderWeightOnly")]
        public bool UploadOrderWeightOnly
        {
            get => _UploadOrderWeightOnly;
            set => _UploadOrderWeightOnly = value;
        }
        #endregion

        #region 界面初始化设置

        /// <summary>
        /// Applies the custom field captions and visibility, and reports success even when
        /// UpdateUILang logged an error.
        /// </summary>
        public override bool InitUI()
        {
            UpdateUILang();
            return true;
        }

        /// <summary>
        /// Builds a fresh list on every read, holding one button whose Click opens the preset table
        /// view.
        /// </summary>
        public override IEnumerable<Button> MainButtons
        {
            get
            {
                var list = new List<Button>();
                Button btn = new Button
                {
                    Text = "高层单号"
                };
                btn.Click += Btn_Click;
                list.Add(btn);
                return list;
            }
        }
        /// <summary>
        /// Reads the BLL singleton on each access rather than caching it in a field.
        /// </summary>
        private weight_informationBLL _weightInfoBLL => weight_informationBLL.Instance;

        public static IxriLix Instance => Singleton<IxriLix>.Instance;

        #region 检查数据 称重前验证车牌

        /// <summary>
        ///   称重前操作，回传Cancel = true则会停止称重，
        /// </summary>
        public override CustomizeResponse BeforeWeighing(WeighEventArgs e)
        {
            // A new response is returned unchanged for a blank car number, so weighing goes on
            // with no message.
            var customizeResponse = new CustomizeResponse();
            try
            {
                var carNumber = e.CarNumber;
                if (string.IsNullOrWhiteSpace(carNumber)) return customizeResponse;

                // 查找对应运单
                var presetInfo = GetPresetInfoByCarNumber(carNumber);
                // With no preset found, the message appears only on the first weight. The weighing
                // is cancelled only in auto mode and only when OrderRequiredInAutoWeigh is on;
                // manual weighing continues.
                if (presetInfo == null)
                {
                    if (e.IsFirstWeight)
                    {
                        customizeResponse.NotifyMessage = $"{carNumber}不存在";
                    }
                    if (OrderRequiredInAutoWeigh && IMain.IsAutoWeighing)
                    {
                        customizeResponse.Cancel = true;
                    }
                    return customizeResponse;
                }

                // Converts the preset to a field dictionary and pushes it into the main form's
                // fields before the pound type is chosen.
                var dic = presetInfo.ModelConvertToDictionary();
                IMain?.SetFieldText(dic, true);
                // Field8 "2" or "采购出厂" sets Gross, and any other value sets Tare. For example, a
                // preset found by GetPresetInfoByCarNumber has field8 '2', so it gives Gross.
                switch (presetInfo.Field8)
                {
                    case "2":
                    case "采购出厂":
                        IMain.SetPoundType(PoundTypes.Gross);
                        break;
                    default:
                        IMain.SetPoundType(PoundTypes.Tare);
                        break;
                }
            }
            catch (Exception ex)
            {
                // An exception only produces a message. Cancel keeps whatever value it had, so an
                // error alone does not stop the weighing.
                customizeResponse.NotifyMessage = $"恒远自定义出错{ex.Message}";
            }
            return customizeResponse;
        }



        public override CustomizeSavedResponse? ProcessAfterSaving(string serialNumber)
        {
            // Runs synchronously so the preset is marked finished before the upload starts. The
            // upload then runs on the thread pool and null returns at once; UploadWeight(string)
            // catches and logs its own errors.
            ProcessPresetInfo(serialNumber);
            Task.Run(() => UploadWeight(serialNumber));
            return null;
        }

        #endregion

        #endregion
        public override void ReUpload()
        {
            // Order sync runs before retries. Because GetOpenOrder returns at most one order, each
            // call brings in one order at most.
            UploadOpenedOrder();
            UploadUfoWeight();
        }

        #region 方法
        #region 更新多语言

        private void UpdateUILang()
        {
            try
            {
                // Keys here are shown as visible fields and given display orders counting up from
                // 10 in enumeration order, for example B_CarNumber 10, B_Driver 11, up to B_Field2
                // 20.
                var dic = new Dictionary<string, string>()
                {
                    {"B_CarNumber","车辆自编号" },
                    {"B_Driver","司机名称" },
                    {"B_Supplier","供应商" },
                    {"B_Receiver","收货单位" },
                    {"B_Principal","负责人" },
                    {"B_IDCard","身份证号" },
                    {"B_CellPhone","电话号码" },
                    {"B_ProdArea","产地" },
                    { "B_Emission","排量" },
                    { "B_Field1","单据类型" },
                    { "B_Field2","供应渠道" }
                };

                FieldDefinitionBLL.Instance.ShowFields(dic.Keys);

                MultiLanguage.Instance.UpdateCustLang(dic);

                var showFieldsViewBLL = ShowFieldsViewBLL.Instance;
                var showFields = new List<ShowFieldsViewEntity>();
                var displayOrder = 10;
                foreach (var item in dic)
                {
                    var showField = new ShowFieldsViewEntity()
                    {
                        FieldsName = item.Key,
                        LangName = item.Value,
                        ShowFlag = true,
                        DisplayOrder = displayOrder
                    };
                    showFields.Add(showField);
                    displayOrder++;
                }
                showFieldsViewBLL.SetShowFlag(showFields);
                IMain?.RefreshFieldBox();

                // A second caption set under keys without the underscore. It also names extra
                // columns such as BField16 to BField18, which UpdatePresetInfoFinished fills.
                var data = new Dictionary<string, string>()
                {
                    { "BCarNumber", "车辆自编号" },
                    { "BDriver", "司机名称" },
                    { "BSupplier", "供应商" },
                    { "BReceiver", "收货单位" },
                    { "BPrincipal", "负责人" },
                    { "BIDCard", "身份证号" },
                    { "BCellPhone", "电话号码" },
                    { "BProdArea", "产地" },
                    { "BEmission", "排量" },
                    { "BField1", "单据类型" },
                    { "BField2", "供应渠道" },
                    { "BField3", "单据编号" },
                    { "BField4", "来往单位" },
                    { "BField5", "仓库信息" },
                    { "BField7", "毛重时间" },
                    { "BField16", "外部表单号" },
                    { "BField17", "外部序号" },
                    { "BField18", "外部完成时间" }
                };
                // Works on a copy so that adding the 预置信息 caption, which is shown as 高层单号, leaves
                // data untouched.
                var sdatas = data.ToDictionary(o => o.Key, o => o.Value);
                sdatas["预置信息"] = "高层单号";
                MultiLanguage.Instance.UpdateCustLang(sdatas);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failed caption update never stops InitUI.
                ErrorLog("多语言刷新错误" + ex.Message);
            }
        }

        #endregion

        #region 高层获取单据和交易数据

        /// <summary>
        /// 获取高层打开的单号
        /// </summary>
        private void UploadOpenedOrder()
        {
            try
            {
                var order = GetOpenOrder();
                if (order == null)
                {
                    return;
                }
                var resNumber = order?.ResNumber;
                // An order with a blank ResNumber is dropped here without a confirm call.
                if (string.IsNullOrWhiteSpace(resNumber))
                {
                    return;
                }
                // DataType "1" means a deletion. The preset whose Field1 equals the order Id is
                // removed. The order is confirmed even when no local row matched.
                if (order.DataType == "1")
                {
                    if (_presetInfoBLL.Delete(o => o.Field1 == order.Id) > 0)
                    {
                        TraceLog($"已删除单号{resNumber}");
                    }
                    ConfirmOrder(order);
                }
                else
                {
                    // Upserts by order number: an existing preset whose Field3 equals ResNumber is
                    // updated, otherwise a new entity is filled and saved.
                    var presetInfo = _presetInfoBLL.Get(o => o.Field3 == resNumber) ?? new PresetInfo15Entity();
                    if (presetInfo != null)
                    {
                        order.ModelConvertToModel(presetInfo);
                        // The order is confirmed only when the save affected rows. A failed save
                        // leaves it unconfirmed.
                        if (_presetInfoBLL.Save(presetInfo, presetInfo.ID) > 0)
                        {
                            TraceLog($"增改单号{resNumber}保存成功");
                            ConfirmOrder(order);
                        }
                        else
                        {
                            TraceLog($"已删除单号{resNumber}失败");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog($"获取打开的单出错{ex.Message}");
            }
        }

        /// <summary>
        /// 获取打开的单据
        /// </summary>
        /// <returns></returns>
        public DGOrder? GetOpenOrder()
        {
            OrderResult? orderResult = null;
            string[]? warehouseCodes;
            string? currentWarehouseCode;
            DGOrder? openOrder = null;
            try
            {
                // Posts once per warehouse code with the body {WarehouseCode: code}. The body
                // string is built once and used both for the signature and as the request content.
                string url = ApiDomain + ApiGetOpenOrder;
                warehouseCodes = WarehouseCode?.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (warehouseCodes == null || warehouseCodes.Length == 0)
                {
                    return null;
                }
                foreach (var code in warehouseCodes)
                {
                    currentWarehouseCode = code;
                    var myData = new { WarehouseCode = currentWarehouseCode };
                    var param = myData.SerializeObject();
                    var dic = Headers(param);
                    var res = HttpHelper.PostText(url, param, HttpContentType.app_json, dic);
                    TraceLog($"获取单据：{url}参数{param}返回：{res}");
                    orderResult = res.DeserializeObject<OrderResult>();
                    // A later successful code overwrites an earlier one. For example, with "A,B"
                    // where both return data, B's order is returned. If an exception stops the
                    // loop, the order found so far is still returned.
                    if (orderResult?.Data != null && orderResult?.Success == true && orderResult.Success)
                    {
                        openOrder = orderResult.Data;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog($"获取单据数据出错" + ex.Message);
            }
            return openOrder;
        }

        /// <summary>
        /// 确认单据
        /// </summary>
        /// <param name="order"></param>
        public void ConfirmOrder(DGOrder order)
        {
            string res;
            string? param;
            string? url;
            // Read before the null check so both log lines can include the order number.
            var orderNo = order?.ResNumber;
            try
            {
                if (order == null)
                {
                    return;
                }
                var id = order.Id;
                url = ApiDomain + ApiConfrimOrder;
                var myData = new { Id = id };
                param = myData.SerializeObject();
                var dic = Headers(param);
                res = HttpHelper.PostText(url, param, HttpContentType.app_json, dic);
                TraceLog($"确认单据：{url}参数{param}返回{res}");
                // Success is written with ErrorLog. A non-success reply appears only in the trace
                // line above.
                var result = res.DeserializeObject<Result>();
                if (result?.Success == true)
                {
                    ErrorLog($"单据{orderNo}确认成功");
                }
            }
            catch (Exception ex)
            {
                ErrorLog($"单据{orderNo}确认失败" + ex.Message);
            }



        }

        /// <summary>
        /// 构造头部
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        Dictionary<string, string> Headers(string param)
        {
            var headers = new Dictionary<string, string>();

            // The timestamp uses local time with seconds precision, and the nonce is a new GUID
            // per request, so no two calls reuse a signature input.
            string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string nonce = Guid.NewGuid().ToString();
            // The order is AppId, timestamp, nonce, body, AppSecret. The body must be the exact
            // string posted, or the signature will not match it. A null AppId or AppSecret
            // concatenates as an empty string.
            string signStr = AppId + timestamp + nonce + param + AppSecret;

            // 生成 MD5 签名
            string sign = Md5Helper.GetMD5String(signStr).ToLower();
            headers["sign"] = sign;
            headers["timestamp"] = timestamp;
            headers["appId"] = AppId;
            headers["nonce"] = nonce;
            return headers;
        }

        #endregion

        #region 与高层交易数据交互
        /// <summary>
        /// 补传未上传的数据
        /// </summary>
        private void UploadUfoWeight()
        {
            try
            {
                // Runs before the query so the pending batch is read after any state reset.
                FixUploadStateForTimeout();
                // Passes a limit of 100. Records are sent one at a time, and each failure is
                // caught inside UploadWeight(string), so the loop goes on.
                var weightinformationSerialNumbers = _weightInfoBLL.GetZcUploadSerialNumbers(100);
                if (weightinformationSerialNumbers == null) return;
                foreach (var serialNumber in weightinformationSerialNumbers)
                {
                    UploadWeight(serialNumber);
                }
            }
            catch (Exception ex)
            {
                ErrorLog("补传出错" + ex.Message);
            }
        }
        private void FixUploadStateForTimeout()
        {
            // Resets are done only when more than 10 minutes have passed since LastReUploadTime.
            // For example, a last run at 10:00 and now 10:11 triggers a reset, while 10:09 does
            // not.
            var now = LastReUploadTime;
            if (DateTime.Now > now.AddMinutes(10))
            {
                var updateCount = _weightInfoBLL.ResetErrorZcUploadState();
                TraceLog($"更新异常上传记录共{updateCount}条");
            }
        }

        /// <summary>
        /// 要求高层上传重量
        /// </summary>
        /// <param name="sn"></param>
        public void UploadWeight(string sn)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(sn)) return;
                // A record that is not found gives null, which the overload below returns on
                // without any state change.
                var weightinformation = _weightInfoBLL.Get(o => o.serial_number == sn);
                UploadWeight(weightinformation);
            }
            catch (Exception ex)
            {
                ErrorLog($"上传或保存数据出错{ex.Message}");
            }
        }

        /// <summary>
        /// 上传重量
        /// </summary>
        /// <param name="wi"></param>
        public void UploadWeight(weight_informationEntity? wi)
        {
            DGWeight myData;
            string result;
            string param;
            string url;
            try
            {
                if (wi == null) return;
                var serialNumber = wi.serial_number;
                if (string.IsNullOrWhiteSpace(wi.memo1) && UploadOrderWeightOnly)
                {
                    SetZcUploadState(serialNumber, ThirdUploadState.部分内容未上传);
                    TraceLog($"{serialNumber}保存回传高层，但无单号，不回传");
                    return;
                }
                url = ApiDomain + ApiSaveData;
                // Field mapping: memo1 becomes ResNumber, memo7 becomes BizType, memo5 becomes
                // DatType, and the lane number becomes loadometerNumber. Gross, tare and net
                // weights are converted to decimal.
                myData = new DGWeight()
                {
                    FacilityId = FacilityId,
                    FacilityNumber = DeviceNum,
                    ResNumber = wi.memo1,
                    BizType = wi.memo7,
                    DatType = wi.memo5,
                    loadometerNumber = Options.LaneNum,

                    WeighedNumber = wi.serial_number,

                    TruckNumber = wi.car_number,
                    GrossWeight = wi.gross_weight.ToDecimal(),
                    TareWeight = wi.tare_weight.ToDecimal(),
                    NetWeight = wi.net_weight.ToDecimal(),
                    WeighedType = wi.pound_type,

                    WeighedGrossWeightTime = wi.gross_weight_time,
                    WeighedTareWeightTime = wi.tare_weight_time,
                };
                // For data_status "4" only one reading is sent. All three weights are zeroed, then
                // the record's gross_weight is placed as gross or tare, timed by
                // first_weighing_time.
                if (wi.data_status == "4")
                {
                    // The parse is case-insensitive, and an unparsable or null pound_type leaves
                    // the enum's default value. For example, pound_type "tare" with gross_weight
                    // 15000 sends TareWeight 15000 with gross and net 0.
                    Enum.TryParse<PoundTypes>(wi.pound_type ?? string.Empty, true, out var poundType);
                    myData.GrossWeight = myData.TareWeight = myData.NetWeight = 0;
                    switch (poundType)
                    {
                        case PoundTypes.Gross:
                            myData.GrossWeight = wi.gross_weight.ToDecimal();
                            myData.WeighedGrossWeightTime = wi.first_weighing_time;
                            break;
                        case PoundTypes.Tare:
                            myData.TareWeight = wi.gross_weight.ToDecimal();
                            myData.WeighedTareWeightTime = wi.first_weighing_time;
                            break;
                        default:
                            myData.TareWeight = wi.gross_weight.ToDecimal();
                            myData.WeighedTareWeightTime = wi.first_weighing_time;
                            break;
                    }
                }

                param = myData.SerializeObject();
                var headers = Headers(param);
                result = HttpHelper.PostText(url, param, HttpContentType.app_json, headers);
                TraceLog($"重量回传：{url}参数{param}返回{result}");
                // There are three outcomes: a success reply gives 成功, any other reply gives
                // 有内容传输异常, and an empty reply gives 回传高层系统异常. An exception leaves the state
                // unchanged and is only logged.
                if (!string.IsNullOrWhiteSpace(result))
                {
                    var ret = result.DeserializeObject<Result>();
                    if (ret?.Success == true)
                    {
                        TraceLog($"{serialNumber}保存回传高层成功");
                        SetZcUploadState(serialNumber, ThirdUploadState.成功);
                    }
                    else
                    {
                        TraceLog($"{serialNumber}保存回传高层失败");
                        SetZcUploadState(serialNumber, ThirdUploadState.有内容传输异常);
                    }
                }
                else
                {
                    TraceLog($"{serialNumber}回传高层为空");
                    SetZcUploadState(serialNumber, ThirdUploadState.回传高层系统异常);
                }

            }
            catch (Exception ex)
            {
                ErrorLog($"上传或保存数据出错{ex.Message}");
            }
        }

        #endregion

        #endregion
        /// <summary>
        /// Re-applies the finished mark across all presets. For each preset's order number, it
        /// takes a weighing record whose memo1 matches, and UpdatePresetInfoFinished acts only when
        /// that record has data_status "2".
        /// </summary>
        public void FixOrderUsedFlag()
        {
            try
            {
                // Field3 holds the order number from the sync, and it is matched against memo1 here.
                // Blank values are skipped.
                var diList = _presetInfoBLL.GetList().Select(ConvertToOrder);
                foreach (var di in diList)
                {
                    if (string.IsNullOrWhiteSpace(di)) continue;
                    var wi = _weightInfoBLL.Get(o => o.memo1 == di);
                    UpdatePresetInfoFinished(wi);
                }
            }
            catch (Exception ex)
            {
                ErrorLog(ex.Message);
            }
        }

        #region 预置数据处理
        private PresetInfo15Entity? GetPresetInfoByCarNumber(string carNumber)
        {
            PresetInfo15Entity? presetInfo = null;
            if (!string.IsNullOrWhiteSpace(carNumber))
            {
                // Single quotes are doubled so the car number stays inside the SQL string literal.
                var safeCarNumber = carNumber.Replace("'", "''");
                // Picks the newest preset with field8 '2' whose field16 is null or empty for this
                // car. Once UpdatePresetInfoFinished sets field16 to 已完成, that preset no longer
                // matches.
                string sql = $"select {_presetInfoBLL.TOP(1)} * from {PresetInfo15Entity.___TableName} where field8='2' and {_presetInfoBLL.IsNull}(field16, '') = '' and car_number='{safeCarNumber}' order by create_time desc {_presetInfoBLL.LIMIT(1)}";
                presetInfo = _presetInfoBLL.Get(sql);
            }
            return presetInfo;
        }


        /// <summary>
        /// 更新预置信息表字段16为已完成，并更新表字段17和内容
        /// </summary>
        /// <param name="serialNumber"></param>
        private void ProcessPresetInfo(string serialNumber)
        {
            if (string.IsNullOrWhiteSpace(serialNumber)) return;
            var wi = _weightInfoBLL.GetModelByNo(serialNumber);
            // Only records with data_status "2" mark a preset finished. A missing record or any
            // other status is just traced.
            if (wi?.data_status == "2")
            {
                UpdatePresetInfoFinished(wi);
            }
            else
            {
                TraceLog($"预置信息更新成功:不存在{serialNumber}或未完成");
            }
        }

        private void UpdatePresetInfoFinished(weight_informationEntity? wi)
        {
            // A null record also returns here, because the null-conditional read gives null, which
            // is not "2".
            if (wi?.data_status != "2") return;
            var serialNumber = wi.serial_number;
            var orderNo = wi.memo1;
            if (string.IsNullOrWhiteSpace(orderNo))
            {
                TraceLog($"{serialNumber}无单号，不更新预置信息");
                return;
            }
            // The update is parameterized and touches every preset whose field3 equals the
            // record's memo1, so duplicate order numbers are all marked together.
            string sql = $"update {PresetInfo15Entity.___TableName} set field16=@Field16, field17=@Field17, field18=@Field18 where field3=@Field3";
            var presetInfo = new PresetInfo15Entity()
            {
                Field16 = "已完成",
                Field17 = serialNumber ?? string.Empty,
                Field18 = wi.second_weighing_time ?? wi.gross_weight_time,
                Field3 = orderNo
            };
            // Zero affected rows, for example when no preset carries this order number, is only
            // logged as a failure.
            if (_presetInfoBLL.Dapper.ExecuteBySql(sql, presetInfo) > 0)
            {
                TraceLog($"{orderNo}预置信息更新成功");
                return;
            }
            TraceLog($"{orderNo}预置信息更新失败");
        }


        private static string? ConvertToOrder(PresetInfo15Entity presetInfo15)
        {
            // Returns the preset's order number, which FixOrderUsedFlag matches against memo1.
            return presetInfo15.Field3;
        }


        private void Btn_Click(object? sender, EventArgs e)
        {
            // Opens the preset table by the 预置信息 key, which UpdateUILang maps to the same caption
            // as the button.
            IMain?.ShowPresetTable("预置信息");
        }

        #endregion
    }

}
