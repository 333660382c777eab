/*
 * Connects a weighing station to a remote job service and to locally stored card presets. When a
 * plate is read, AfterNewPlate asks the JobUrl endpoint whether the truck has a job. When a card
 * is read, AfterCardReceived looks up a preset record instead. Both paths fill the same OrderInfo
 * keys and decide whether weighing may go on. BeforeSaving accepts a record only when it carries a
 * card id. After saving, AfterSaved posts the stored weighing record to WeightUrl and marks the
 * upload status. The single Instance holds the two URLs that the nested RequestApi reads on every
 * call.
 */
using Weighing;
using Weighing.BLL;
using Weighing.Entity;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using Weighing.Comm;

namespace Customize.RalveLor
{
    /// <summary>
    /// The attribute gives this customizer a fixed key and a display name.
    /// </summary>
    [CustomizeKey("80B9D915-7C9B-4751-985C-0DDD13F823C8", "中控供应链")]
    public class RalveLor : Customizer
    {
        #region 实例模式

        /// <summary>
        /// The constructor is private, so callers must go through Instance, and RequestApi reads
        /// JobUrl and WeightUrl from that same object.
        /// </summary>
        private RalveLor()
        {
        }
        private static RalveLor _instance = null;
        private static readonly object _locker = new object();

        /// <summary>
        /// Each read of SettingForm builds a new form instance.
        /// </summary>
        public override Form SettingForm => new RalveLorForm();
        ///<summary>
        /// 获取实例(双锁定[Double-Checked Locking]模式 确保线程安全)
        /// </summary>
        public static RalveLor Instance
        {
            get
            {
                // This first check skips the lock on every call after the instance exists.
                if (_instance == null)
                {
                    lock (_locker)
                    {
                        // A second check inside the lock stops two threads that both saw null from
                        // each building an instance.
                        if (_instance == null)
                            _instance = new RalveLor();
                    }
                }
                return _instance;
            }
        }
        #endregion

        #region 参数

        private string _jobUrl;
        /// <summary>
        /// The Option attribute names the setting that fills this property. GetJobId posts its
        /// query to this URL.
        /// </summary>
        [Option("JobUrl")]
        public string JobUrl { get => _jobUrl; set => _jobUrl = value; }
        private string _weightUrl;
        /// <summary>
        /// UploadWeight posts each saved record to this URL.
        /// </summary>
        [Option("WeightUrl")]
        public string WeightUrl { get => _weightUrl; set => _weightUrl = value; }



        /// <summary>
        /// Defaults to true, so AfterNewPlate opens the gate for an accepted job unless the setting
        /// turns this off.
        /// </summary>
        private bool _openGateIfJobExists = true;

        [Option("Zk_OpenGateIfJobExists")]
        public bool OpenGateIfJobExists { get => _openGateIfJobExists; set => _openGateIfJobExists = value; }

        #endregion

        /// <summary>
        /// Used only by AfterCardReceived to find a preset record whose Field1 equals the card id.
        /// </summary>
        private PresetInfo<PresetInfo10Entity> _presetInfoBLL = new PresetInfo<PresetInfo10Entity>();
        /// <summary>
        /// Shared client for GetJobId calls; AfterSaved builds its own RequestApi instead.
        /// </summary>
        private RequestApi _apiRequest = new RequestApi();

        public override CustomizePlateResponse AfterNewPlate(PlateInfo info)
        {
            RalveLor.JobParamModel paramModel;
            CustomizePlateResponse response = new CustomizePlateResponse();
            // The response starts cancelled, so weighing goes on only where a later step sets
            // Cancel to false.
            response.Cancel = true;
            string plate = info?.Plate;
            if (string.IsNullOrWhiteSpace(plate))
            {
                response.Notify = Resource.NotHaveCardPlateInfo;
                return response;
            }

            try
            {
                int from = info.From;
                // first is true when the plate has no incomplete order, and GetJobId turns it into
                // actionId "1"; otherwise it sends "2".
                bool first = weight_informationBLL.Instance.ExistsIncompletedOrder(plate) == false;
                var returnModel = _apiRequest.GetJobId(plate, first);
                if (returnModel.Type == Weighing.Comm.ResultType.Success)
                {
                    // Data is turned back into text and parsed as a list; a null or empty list
                    // leaves the response cancelled with no message.
                    List<JobParamModel> paramModelList = returnModel.Data.ToString().ToList<JobParamModel>();
                    if (paramModelList?.Count > 0)
                    {
                        // Only the first entry supplies the text fields; the whole list is used
                        // only for the weight total.
                        paramModel = paramModelList[0];
                        string jobid = paramModel.jobId;
                        if (!paramModel.needWeigh)
                        {
                            LogHelper.Trace($"是否第一次过磅:{first}；入厂已完成，{jobid} ==> needWeigh:{paramModel.needWeigh}");
                            // The job says no weighing is needed, so the response stays cancelled
                            // and the notice tells the driver to leave.
                            response.Notify = plate + Resource.Separator + returnModel.Message + "请先离开";
                        }
                        else
                        {
                            response.Cancel = false;

                            // Example: entries with orderWeight 12.5 and 7.5 give 20, which is
                            // stored below; a total of 0 or less falls back to the first entry's
                            // own weight.
                            decimal sum = paramModelList.Sum(p => p.orderWeight);
                            OrderInfo[Resource.OrderId] = jobid;
                            // The tractor id from the reply goes under the OrderJson key, the same
                            // key AfterCardReceived fills with the preset's plate.
                            OrderInfo[Resource.OrderJson] = paramModel.tractorId;
                            OrderInfo[Resource.ProviderName] = paramModel.supplier;
                            OrderInfo[Resource.ReceiverName] = paramModel.receiver;
                            OrderInfo[Resource.GoodsName] = paramModel.goodsName;
                            OrderInfo[Resource.GoodsId] = paramModel.goodsCode;
                            OrderInfo[Resource.原单标识] = paramModel.loadingId;
                            OrderInfo[Resource.订单号] = paramModel.nodeId;
                            OrderInfo[Resource.料槽编号] = paramModel.tankId;
                            OrderInfo[Resource.OrderWeight] = sum > 0 ? sum : paramModel.orderWeight;
                            OrderInfo[Resource.采购单Id] = paramModel.jobId;
                            OrderInfo[Resource.Field14] = paramModel.trailerId;
                            // A jobType of "3" selects the outbound label; any other value, null
                            // included, selects the inbound label.
                            OrderInfo[Resource.Field16] = paramModel.jobType == "3" ? Resource.采购订单出厂 : Resource.采购订单入厂;
                            OrderInfo[Resource.GoodsAlias] = paramModel.goodsAlias;
                            // goodsAlias fills both the alias and the description keys.
                            OrderInfo[Resource.GoodsDesc] = paramModel.goodsAlias;
                            OrderInfo[Resource.Field12] = paramModel.driverName;

                            LogHelper.Trace($"是否第一次过磅:{first}；{jobid} ==> needWeigh:{paramModel.needWeigh}");

                            // The gate opens only when the option is on and IMain.Step is below 2;
                            // the plate's From value tells which gate.
                            if (OpenGateIfJobExists && IMain.Step < 2)
                            {
                                IMain?.ControlProcessGate(1, from);
                                LogHelper.Trace("自动开门:" + jobid);
                            }
                        }
                    }
                }
                else
                {
                    // A failed lookup shows the service message three ways: on the LED with a
                    // bring-card prompt, as voice, and as a notice with a wait prompt.
                    string message = returnModel.Message;
                    response.Led = plate + Resource.Separator + message + Resource.PleaseBringCard;
                    response.Voice = plate + Resource.Separator + message;
                    response.Notify = plate + Resource.Separator + message + Resource.Wait10Second;
                }
            }
            catch (Exception ex)
            {
                // On an exception the response stays cancelled and carries only the exception
                // text.
                response.Notify = ex.Message;
                LogHelper.Error(Resource.CallCrossEvenError + ex.Message);
            }

            // Outside automatic weighing the response is always allowed to go on, overriding every
            // result above except the early return for a blank plate.
            if (!IMain.IsAutoWeighing)
            {
                response.Cancel = false;
            }

            return response;
        }

        /// <summary>
        /// Has three outcomes: a known card fills OrderInfo from its preset and returns its plate;
        /// an unknown non-empty card records only the card id; an empty card is cancelled with a
        /// prompt.
        /// </summary>
        public override CustomizePlateResponse AfterCardReceived(string cardId)
        {
           // Field1 holds the card id and Field2 holds the plate.
           var presetInfo = _presetInfoBLL.Get(p => p.Field1 == cardId);
            CustomizePlateResponse response;
            if (presetInfo != null)
            {
                // The card number is stored on the current car before the fields are filled, so it
                // is set even on this accepted path.
                this.CurrentCarInfo.RemoteCardNumber = cardId;
                
                //车牌号
                string plate = presetInfo.Field2;

                OrderInfo[Resource.CardId] = presetInfo.Field1;
                OrderInfo[Resource.OrderJson] = plate;
                OrderInfo[Resource.ProviderName] = presetInfo.Field4;
                OrderInfo[Resource.ReceiverName] = presetInfo.Field5;
                OrderInfo[Resource.GoodsName] = presetInfo.Field6;
                OrderInfo[Resource.GoodsId] = presetInfo.Field7;
                OrderInfo[Resource.原单标识] = presetInfo.Field8;
                OrderInfo[Resource.订单号] = presetInfo.Field9;
                OrderInfo[Resource.料槽编号] = presetInfo.Field10;
                OrderInfo[Resource.OrderWeight] = presetInfo.Field14;                
                OrderInfo[Resource.采购单Id] = presetInfo.Field16;
                OrderInfo[Resource.Field14] = presetInfo.Field17;
                OrderInfo[Resource.Field16] = presetInfo.Field18;
                // Field22 is written only when it is not blank; otherwise the alias and
                // description keys keep whatever OrderInfo already held.
                if (!string.IsNullOrWhiteSpace(presetInfo.Field22))
                {
                    OrderInfo[Resource.GoodsDesc] = presetInfo.Field22;
                    OrderInfo[Resource.GoodsAlias] = presetInfo.Field22;
                }
                OrderInfo[Resource.DesignatedWay] = presetInfo.Field13;
                OrderInfo[Resource.Field12] = presetInfo.Field12;

                // Only this path sets CarPlate; the unknown-card path below leaves it unset.
                response = new CustomizePlateResponse() { CarPlate = plate };
                response.Cancel = false;
                response.Notify = plate + Resource.Remind_TransportConditions;
                // Both accepting paths set the same two process statuses so weighing continues by
                // card.
                IMain.SetProcessStatus(Resource.卡磅, true);
                IMain.SetProcessStatus(Resource.AutoWeighing, true);
                return response;
            }

            LogHelper.Trace(Resource.识别到磁卡未经验证的磁卡 + Resource.磁卡Id + cardId);
            if (!cardId.IsEmpty())
            {
                // An unknown card is still accepted; only its id is recorded, with no order
                // fields.
                this.CurrentCarInfo.RemoteCardNumber = cardId;
                OrderInfo[Resource.CardId] = cardId;
                string note = $"磁卡:{Resource.NoPlateInfo}";
                // The plate is empty here, so the notice starts with the separator.
                string plate = string.Empty;
                LogHelper.Trace(note);
                response = new CustomizePlateResponse()
                {
                    Notify = plate + Resource.Separator + note
                };
                response.Cancel = false;
                IMain.SetProcessStatus(Resource.卡磅, true);
                IMain.SetProcessStatus(Resource.AutoWeighing, true);
            }
            else
            {
                response = new CustomizePlateResponse()
                {
                    Led = "请您先停车",
                    Voice = Resource.Remind_BringCardCloseCarWindow,
                    Notify = Resource.Remind_BringCardCloseCarWindow
                };
                // With no card id at all, weighing is stopped and the driver is asked to stop and
                // bring the card.
                response.Cancel = true;
            }
            return response;
        }

        /// <summary>
        /// 保存数据前
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            CustomizeResponse response = new CustomizeResponse();

            Dictionary<string, object> dic = args.Dic;
            // This catches both a missing CardId key and an empty value; either one cancels the
            // save with the order-id notice.
            if (dic.ContainsKey(Resource.CardId) && !dic[Resource.CardId].IsEmpty())
            {
                response.Cancel = false;
                return response;
            }
            else
            {
                response.Cancel = true;
                response.Notify = Resource.orderIdCenstNull;
                response.Voice = Resource.orderIdCenstNull;
                response.Led = Resource.PlzKeepLicensePlateWindowClosed;
                return response;
            }
        }

        /// <summary>
        /// A successful upload sets the status to 1 and a failed reply sets it to 2 with a notice.
        /// An exception is only logged, so the status stays unchanged and the response has no
        /// notice.
        /// </summary>
        public override SavedResponse AfterSaved(string serialNumber)
        {
            SavedResponse response = new SavedResponse();
            try
            {
                // A fresh RequestApi is built here rather than using the _apiRequest field.
                var r = new RequestApi().UploadWeight(serialNumber);
                if (r.Type.Equals(ResultType.Success))
                {
                    weight_informationBLL.Instance.UpdateZCStatus(serialNumber, 1, string.Empty);
                    LogHelper.Trace("中控上传复磅信息:" + serialNumber + " Success.");
                }
                else
                {
                    weight_informationBLL.Instance.UpdateZCStatus(serialNumber, 2, string.Empty);
                    LogHelper.Trace("中控上传复磅信息:" + serialNumber + " Error=>" + r.Message);
                    response.Notify = serialNumber + Resource.Separator + r.Message;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("中控上传复磅信息:" + ex.Message);

            }
            return response;
        }

        public override void ReUpload()
        {
        }
        public override void Dispose()
        {
            // Clearing the singleton makes the next Instance read build a new object with default
            // option values.
            _instance = null;
            base.Dispose();
        }

        /// <summary>
        /// Request body for GetJobId: the device, the action ("1" or "2") and the plate sent as
        /// tractorId.
        /// </summary>
        public class JobModel
        {
            private string _deviceId;
            private string _actionId;
            private string _tractorId;

            public string deviceId { get => _deviceId; set => _deviceId = value; }
            public string actionId { get => _actionId; set => _actionId = value; }
            public string tractorId { get => _tractorId; set => _tractorId = value; }
        }
        /// <summary>
        /// One entry of the job list returned in the reply's data; AfterNewPlate copies its fields
        /// into OrderInfo, and needWeigh decides whether weighing may go on.
        /// </summary>
        public class JobParamModel
        {
            private string _nodeId;
            private string _jobType;
            private string _jobId;
            private string _supplier;
            private string _receiver;
            private string _goodsAlias;
            private string _goodsCode;
            private string _goodsName;
            private decimal _orderWeight;
            private string _driverName;
            private string _tractorId;
            private string _trailerId;
            private string _loadingId;
            private string _tankId;
            private bool _needWeigh;

            public string nodeId { get => _nodeId; set => _nodeId = value; }
            public string jobType { get => _jobType; set => _jobType = value; }
            public string jobId { get => _jobId; set => _jobId = value; }
            public string supplier { get => _supplier; set => _supplier = value; }
            public string receiver { get => _receiver; set => _receiver = value; }
            public string goodsAlias { get => _goodsAlias; set => _goodsAlias = value; }
            public string goodsCode { get => _goodsCode; set => _goodsCode = value; }
            public string goodsName { get => _goodsName; set => _goodsName = value; }
            public decimal orderWeight { get => _orderWeight; set => _orderWeight = value; }
            public string driverName { get => _driverName; set => _driverName = value; }
            public string tractorId { get => _tractorId; set => _tractorId = value; }
            public string trailerId { get => _trailerId; set => _trailerId = value; }
            public string loadingId { get => _loadingId; set => _loadingId = value; }
            public string tankId { get => _tankId; set => _tankId = value; }
            public bool needWeigh { get => _needWeigh; set => _needWeigh = value; }
        }
        /// <summary>
        /// Adds event fields to the job request; eventTime defaults to the construction time as a
        /// 14-digit yyyyMMddHHmmss string.
        /// </summary>
        public class UpOrDownModel : JobModel
        {
            private string _eventType;
            private string _operator;
            private string _eventTime = DateTime.Now.ToString("yyyyMMddHHmmss");

            public string eventType { get => _eventType; set => _eventType = value; }
            public string Operator { get => _operator; set => _operator = value; }
            public string eventTime { get => _eventTime; set => _eventTime = value; }
        }
        /// <summary>
        /// Body posted by UploadWeight: the event fields plus the job, weight, completion state,
        /// node and unit.
        /// </summary>
        public class WeightModel : UpOrDownModel
        {
            private string _jobId;
            private decimal _weight;
            private string _stat;
            private string _nodeId;
            private string _unitName;

            public string jobId { get => _jobId; set => _jobId = value; }
            public decimal weight { get => _weight; set => _weight = value; }
            public string stat { get => _stat; set => _stat = value; }
            public string nodeId { get => _nodeId; set => _nodeId = value; }
            public string unitName { get => _unitName; set => _unitName = value; }
        }

        /// <summary>
        /// Reply envelope from both endpoints; only a code of 200 counts as success, and data
        /// carries the payload.
        /// </summary>
        public class ReturnModel
        {
            private int _code;
            private object _data;
            private string _message;

            public int code { get => _code; set => _code = value; }
            public object data { get => _data; set => _data = value; }
            public string message { get => _message; set => _message = value; }
        }

        /// <summary>
        /// Uses the Success and Error helpers inherited from BaseResult to wrap each reply in a
        /// ResultModel.
        /// </summary>
        public class RequestApi : BaseResult
        {
            /// <summary>
            /// 获取采购作业ID
            /// </summary>
            /// <param name="carNumber"></param>
            /// <returns></returns>
            public ResultModel GetJobId(string carNumber, bool isFirst)
            {
                try
                {
                    JobModel param = new JobModel();
                    param.deviceId = "YOUR_DEVICE_ID";
                    // "1" marks the plate's first weighing and "2" a later one.
                    param.actionId = isFirst ? "1" : "2";
                    param.tractorId = carNumber;

                    string data = param.ToJson("yyyyMMddHHmmss");
                    // 查询作业&通知下单
                    var returnJson = HttpHelper.PostText(RalveLor.Instance.JobUrl, data, "application/json");
                    LogHelper.Debug("中控采购-查询作业&通知下单：CarNumber:" + carNumber + "==>actionId:" + param.actionId + "==>Response:" + returnJson + "==>Request:" + data);
                    // An empty reply skips parsing and reaches the request-failed error at the
                    // end.
                    if (!returnJson.IsEmpty())
                    {
                        ReturnModel returnModel = returnJson.ToObject<ReturnModel>();
                        // If parsing yields null, the code test fails and Error gets a null
                        // message.
                        if (returnModel?.code == 200)
                        {
                            return Success("获取数据", returnModel.data);
                        }
                        return Error(returnModel?.message, null);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error("查询作业&通知下单：", ex);
                }
                return Error("查询作业&通知下单：请求失败", null);
            }
            /// <summary>
            /// 卡口交易通知
            /// </summary>
            /// <param name="serialNumber"></param>
            /// <returns></returns>
            public ResultModel UploadWeight(string serialNumber)
            {
                try
                {
                    // The saved record is read back by serial number; an unknown serial returns
                    // the not-found error without posting.
                    var entity = weight_informationBLL.Instance.Get(w => w.serial_number == serialNumber);
                    if (entity == null)
                    {
                        return Error("数据不存在", null);
                    }
                    WeightModel param = new WeightModel();
                    // The defaults describe the first weighing: the gross pound, the first weight
                    // value, actionId "1" and the inbound event.
                    param.deviceId = entity.gross_pound_number;
                    param.Operator = UserLoginManager.UserName;
                    param.actionId = "1";
                    param.eventType = "weightInPound";
                    param.weight = entity.first_weight_value.ToDecimal();
                    // A positive tare marks a second weighing, which switches to the tare pound,
                    // the second weight value, actionId "2" and the outbound event. With a tare of
                    // 0 the first-weighing values stay.
                    if (entity.tare_weight > 0)
                    {
                        param.deviceId = entity.tare_pound_number;
                        param.weight = entity.second_weight_value.ToDecimal();
                        param.actionId = "2";
                        param.eventType = "weightOutPound";
                    }
                    // memo16 and memo9 supply the job id and node id.
                    param.jobId = entity.memo16;
                    param.nodeId = entity.memo9;
                    param.unitName = entity.unit1;
                    // Either of the two completion status strings sends stat "2"; every other
                    // status sends "1".
                    if (entity.data_status == "交易完成" || entity.data_status == "完成")
                    {
                        param.stat = "2";
                    }
                    else
                    {
                        param.stat = "1";
                    }

                    string data = param.ToJson("yyyyMMddHHmmss");
                    var returnJson = HttpHelper.PostText(RalveLor.Instance.WeightUrl, data, "application/json");
                    LogHelper.Debug("中控采购—卡口交易通知：serialNumber:" + serialNumber + "==>Response:" + returnJson + "==>Request:" + data);

                    if (!returnJson.IsEmpty())
                    {
                        ReturnModel returnModel = returnJson.ToObject<ReturnModel>();
                        if (returnModel?.code == 200)
                        {
                            return Success("获取数据", returnModel.data);
                        }
                        return Error(returnModel?.message, null);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error("卡口交易通知：", ex);
                }
                // Reached after an exception or an empty reply.
                return Error("调用异常", null);
            }
        }
    }
}
