/*
 * Bridges the weighing program to a remote transport-task service over JSON HTTP, so that vehicles
 * are released, weighed and saved only against a task that service knows about. A plate (typed or
 * recognized) or a swiped driver card asks the service for a task. The returned task is written
 * into the form fields and the shared order data, and those fields are later saved with the
 * weighing record. Before saving, automatic weighings without a driver card id are refused unless
 * the pickup-overweight rule lets them through. After saving, and again in the re-upload pass, the
 * record is posted back and its upload status is set to 1 on success or 2 on a rejected reply.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Weighing;
using Weighing.Entity;
using Weighing.BLL;
using Weighing.Comm;

namespace Customize.belvitor
{
    /// <summary>
    /// The attribute registers this customizer under a fixed key, and the host locates it through
    /// the static Instance property, since the constructor is private.
    /// </summary>
    [CustomizeKey("48C79D6F-0F2B-451E-B527-54D79BB1A6BE", "青海墨纳翡丽石油化工")]
    public class PelneTec : Customizer
    {
        /// <summary>
        /// Base address of the task service; every RequestApi call reads it through
        /// PelneTec.Instance and trims a trailing slash before appending the endpoint name, so a
        /// base ending in "/" and one without give the same request path.
        /// </summary>
        private string apiUrl;
        [Option("ApiUrl")]
        public string ApiUrl
        {
            get
            {
                return this.apiUrl;
            }
            set
            {
                this.apiUrl = value;
            }
        }

        /// <summary>
        /// Shared client used by the plate and card handlers; the save-time upload and the
        /// re-upload pass create their own RequestApi instead, which works the same way because the
        /// class holds no state.
        /// </summary>
        private RequestApi _requestApi = new RequestApi();

        /// <summary>
        /// 允许提货车辆在无运输任务时按重量放行保存
        /// </summary>
        private bool enableUnloadNotSave = true;
        /// <summary>
        /// Read by BeforeSaving only; when false, an automatic weighing without a driver card id is
        /// always refused, whatever the weight.
        /// </summary>
        [Option("EnableUnloadNotSave")]
        public bool EnableUnloadNotSave
        {
            get { return enableUnloadNotSave; }
            set { enableUnloadNotSave = value; }
        }

        /// <summary>
        /// 对于使用卸货未保存的，超过此值视为过磅
        /// </summary>
        private decimal overloadWeighing = 49000M;
        /// <summary>
        /// 对于使用卸货未保存的，超过此值视为过磅
        /// </summary>
        [Option("OverloadWeighing")]
        public decimal OverloadWeighing
        {
            get { return overloadWeighing; }
            set { overloadWeighing = value; }
        }

        /// <summary>
        /// Private so that the only instance is the one built by Instance; the timer interval of 20
        /// is handed to the base class.
        /// </summary>
        private PelneTec()
        {
            base.TimerInterval = 20;
        }

        /// <summary>
        /// Lazily created singleton; LockHelper guards only its first construction.
        /// </summary>
        private static PelneTec _instance = null;
        private static readonly object LockHelper = new object();
        public static PelneTec Instance
        {
            get
            {
                // Double-checked test: the outer check skips the lock once the instance exists,
                // and the inner check stops two threads that both saw null from building two
                // instances.
                if (_instance == null)
                {
                    lock (LockHelper)
                    {
                        if (_instance == null)
                            _instance = new PelneTec();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Runs the plate check again with whatever plate is in the form at weighing time, so task
        /// data is reloaded into the fields; the response returned here is a fresh default one, not
        /// the plate check's result.
        /// </summary>
        public override CustomizeResponse BeforeWeighing(WeighEventArgs e)
        {
            CustomizeResponse response = new CustomizeResponse();
            try
            {
                // If IMain is not an IDataForm the plate text is null, and AfterNewPlate then
                // queries the service with a null plate.
                string plateText = (IMain as IDataForm)?.GetFieldText("PlateNumber");
                AfterNewPlate(new PlateInfo() { Plate = plateText });
            }
            catch (Exception ex)
            {
                // Any exception from the plate check is only logged, so weighing continues with
                // the default response.
                LogHelper.Error(ex.Message);
            }
            return response;
        }

        /// <summary>
        /// Decides whether a plate may enter: first the meter sanity checks, then a task lookup
        /// whose action depends on whether the plate already has an unfinished order. Only a
        /// successful lookup clears Cancel.
        /// </summary>
        public override CustomizePlateResponse AfterNewPlate(Weighing.PlateInfo info)
        {
            CustomizePlateResponse response = new CustomizePlateResponse();
            string plateNumber = info.Plate;
            // Defaults to refusing entry, so every early return below that does not set Cancel
            // still blocks the vehicle.
            response.Cancel = true;

            double nowWeight = IMain.BridgeWeight;

            // The weight range checks run only when the MeterException option is on; otherwise any
            // bridge reading goes straight to the task lookup.
            if (opt.MeterException)
            {
                // A negative reading, for example -20, blocks entry and the same text goes to the
                // LED, the on-screen notice and the voice.
                if (nowWeight < 0)
                {
                    const string labText1 = "地磅重量小于0";
                    response.Cancel = true;
                    response.Led = labText1;
                    response.Notify = labText1;
                    response.Voice = labText1;
                    return response;
                }

                // The configured maximum is in kilograms. When the bridge reports in grams it is
                // multiplied by 1000 before comparing; for example, a setting of 60000 becomes a
                // limit of 60000000 in that case.
                float maxLimit = opt.MeterWeight;
                // 标定值为公斤，地磅值为克
                if (IMain.BridgeUnit == "g")
                {
                    maxLimit = opt.MeterWeight * 1000f;
                }
                // Compared in the bridge's own unit; with a limit of 60000 kg and a gram bridge, a
                // reading of 61000000 exceeds 60000000 and is refused with that limit in the
                // message.
                if (nowWeight > maxLimit)
                {
                    string labText2 = string.Format("地磅重量超过设定的最大值[{0}{1}]", maxLimit, IMain.BridgeUnit);
                    response.Cancel = true;
                    response.Led = labText2;
                    response.Notify = labText2;
                    response.Voice = labText2;
                    return response;
                }
            }

            // A plate with no incomplete order in the local table counts as a first weighing;
            // GetJobId turns this flag into the action code it sends.
            bool isFirst = !weight_informationBLL.Instance.ExistsIncompletedOrder(plateNumber);

            // The call is synchronous, so the plate handler waits for the HTTP round trip before
            // answering.
            var jobResult = _requestApi.GetJobId(plateNumber, isFirst);
            if (jobResult.Type == ResultType.success)
            {
                // The service may succeed without a task object; then the vehicle is still
                // released but no fields are filled.
                JobParamModel param = jobResult.Data as JobParamModel;
                if (param != null)
                {
                    setTaskInfo(param);
                }
                response.Cancel = false;
                response.Led = plateNumber + "放行";
                response.Notify = plateNumber + "放行";
                // Logs the first-weighing flag together with the task returned, which ties a
                // release to the lookup that allowed it.
                LogHelper.Trace($"{isFirst}Task#{Json.ToJson(jobResult.Data)}");
            }
            else
            {
                // On failure the service's Stat text or a local error message is shown; null is
                // turned into an empty string so the display calls get a value.
                string labText3 = jobResult.Message;
                response.Cancel = true;
                response.Led = labText3 ?? string.Empty;
                response.Voice = labText3 ?? string.Empty;
                response.Notify = labText3 ?? string.Empty;
                return response;
            }

            return response;
        }

        /// <summary>
        /// 卡刷完流程
        /// </summary>
        /// <param name="cardId"></param>
        /// <returns></returns>
        public override CustomizePlateResponse AfterCardReceived(string cardId)
        {
            // Validates a swiped driver card against the service, and releases the vehicle only
            // when the returned task is bound to that same card, setting the plate from the task's
            // tractor id.
            CustomizePlateResponse response = new CustomizePlateResponse();
            // An empty card id is refused at once, with no service call, and the LED text also
            // tells the driver to take the card back.
            if (cardId.IsEmpty())
            {
                const string labText = "卡无效";
                response.Cancel = true;
                response.Led = labText + ", 请取卡";
                response.Voice = labText ?? string.Empty;
                response.Notify = labText ?? string.Empty;
                return response;
            }
            // Sends the card id as the driver id; the service answers with the task assigned to
            // that driver, if there is one.
            var result = _requestApi.CheckJob(cardId);
            if (result.Type == ResultType.success)
            {
                response.Cancel = false;
                JobParamModel param = result.Data as JobParamModel;
                if (param != null)
                {
                    string notifyText = "任务开单";
                    // A task whose driver card id differs from the swiped one, including a null
                    // one, keeps the vehicle blocked even though the service call succeeded.
                    if (param.DriverUId != cardId)
                    {
                        response.Cancel = true;
                        notifyText = "该司机可未分配提货任务";
                    }
                    else
                    {
                        response.Cancel = false;
                        // Returning CarPlate gives the host the plate from the task, so a card
                        // swipe can stand in for plate recognition.
                        response.CarPlate = param.TractorId;
                        setTaskInfo(param);
                        LogHelper.Trace($"added#ready#{param.TractorId}#{param.DriverId}#{param.JobId}");
                    }
                    response.Led = notifyText ?? string.Empty;
                    response.Voice = notifyText ?? string.Empty;
                    response.Notify = notifyText ?? string.Empty;
                }
                // When the service succeeds but sends no task, Cancel stays false and no message
                // is set, so the vehicle is released silently with no fields filled.
                return response;
            }
            else
            {
                // A failed check passes the message through unchanged, with no null guard.
                string labText = result.Message;
                response.Cancel = true;
                response.Led = labText;
                response.Voice = labText;
                response.Notify = labText;
                return response;
            }
        }

        /// <summary>
        /// Copies a task into the weighing context: IMain.Job gets the task id and state, and the
        /// task fields go into OrderInfo under the form's field names, some of them generic fields
        /// such as memo16 and memo15.
        /// </summary>
        private void setTaskInfo(JobParamModel e)
        {
            // Holds the task id and state on the main window for later steps.
            IMain.Job = new Weighing.Entity.JobModel() { JobId = e.JobId, State = e.Stat };

            // 主要用于保存到数据库中
            OrderInfo["DriverUId"] = e.DriverUId;
            OrderInfo["PlateNumber"] = e.TractorId;
            OrderInfo["SalerName"] = e.Supplier;
            OrderInfo["AddressName"] = e.Receiver;
            OrderInfo["DGoodsName"] = e.GoodsName;
            OrderInfo["client"] = e.LoadingId;
            OrderInfo["s_goodname"] = e.NodeId;
            OrderInfo["s_code"] = e.TankId;
            OrderInfo["le_weight"] = e.OrderWeight;
            OrderInfo["memo16"] = e.JobId;
            OrderInfo["Handman"] = e.TrailerId;
            OrderInfo["SFieldCode"] = e.JobType;
            OrderInfo["memo15"] = e.DriverId;
            OrderInfo["Driver"] = e.DriverName;

            // Copies OrderInfo into a new Dictionary before passing it to the form, so the form
            // receives the current entries rather than the shared collection.
            Dictionary<string, object> dic = OrderInfo.ToDictionary(m => m.Key, m => m.Value);

            (IMain as IDataForm)?.SetFieldText(dic);
        }

        /// <summary>
        /// Save gate for automatic weighings: a record that carries a driver card id is always
        /// saved, and one without is saved only under the pickup-overweight rule; manual weighings
        /// are never blocked here.
        /// </summary>
        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            CustomizeResponse result = new CustomizeResponse();
            // Only automatic weighing is checked; an operator saving by hand always gets Cancel
            // false from the else branch.
            if (IMain.IsAutoWeighing)
            {
                Dictionary<string, object> data = args.Dic;
                // DriverUId is filled only by setTaskInfo, so a non-empty value here means the
                // record came from a task lookup.
                if (data.ContainsKey("DriverUId") && !data["DriverUId"].IsEmpty())
                {
                    result.Cancel = false;
                    return result;
                }

                if (EnableUnloadNotSave)
                {
                    string orderType = (IMain as IDataForm)?.GetFieldText("SFieldCode");
                    // An unparsable or empty CarWeight becomes 0, which never exceeds the
                    // threshold. With the default 49000, a pickup at 52000 is saved and one at
                    // 48000 is refused; SFieldCode holds the task's JobType copied in by
                    // setTaskInfo.
                    decimal carWeight = Utils.StrToDecimal((IMain as IDataForm)?.GetFieldText("CarWeight"), decimal.Zero);

                    // 允许卸车未保存车辆
                    if (orderType == "提货" && carWeight > OverloadWeighing)
                    {
                        result.Cancel = false;
                        result.Notify = "非运输任务过磅";
                        result.Voice = "非运输任务过磅";
                        result.Led = "非运输过磅";
                        return result;
                    }
                }
                // Reached when there is no driver card id and the pickup rule did not apply, for
                // example because it is switched off, the order type is different, or the weight
                // is at or below the threshold.
                result.Cancel = true;
                result.Notify = "非运输任务车辆不能过磅";
                result.Voice = "非运输任务车辆不能过磅";
                result.Led = "非运输不能过";
            }
            else
            {
                result.Cancel = false;
            }
            return result;
        }

        /// <summary>
        /// Uploads the saved record and records the outcome in the local status column; a voice
        /// prompt from the service is passed to the operator and driver.
        /// </summary>
        public override SavedResponse AfterSaved(string serialNumber)
        {
            SavedResponse res = new SavedResponse();
            try
            {
                // UploadWeight reloads the record by serial number, so it has to run after the
                // save has committed the row.
                ResultModel result = new RequestApi().UploadWeight(serialNumber);
                if (result.Type == ResultType.success)
                {
                    // Status 1 marks a successful upload; ReUpload selects only rows whose status
                    // is null or 0, so this row is not sent again.
                    weight_informationBLL.Instance.UpdateZCStatus(serialNumber, 1);
                    LogHelper.Trace("Serial_Number#" + serialNumber + "#cxbzzl#send#success.");

                    JobParamModel param = result.Data as JobParamModel;
                    if (param != null && !param.SecondWeighVoice.IsEmpty())
                    {
                        LogHelper.Trace("Serial_Number#" + serialNumber + " get voice#" + param.SecondWeighVoice + "#to client");
                        res.Notify = param.SecondWeighVoice;
                        res.Voice = param.SecondWeighVoice;
                    }
                    return res;
                }
                else
                {
                    // Status 2 marks a rejected upload; since ReUpload selects only status null or
                    // 0, this row is not picked up by that pass either.
                    weight_informationBLL.Instance.UpdateZCStatus(serialNumber, 2);
                    LogHelper.Trace("Serial_Number#" + serialNumber + "#cxbzzl#send#fail." + result.Message);
                    res.Notify = serialNumber + "uploaded, " + result.Message;
                    res.Voice = result.Message;
                    return res;
                }
            }
            catch (Exception ex)
            {
                // An exception leaves the status column untouched and the response without any
                // message, so nothing is shown for this save.
                LogHelper.Error("Serial_Number#cxbzzl#Exception#" + ex.Message);
            }
            return res;
        }

        /// <summary>
        /// Retries records that have never been given an upload result, one request each, in the
        /// order the list returns them.
        /// </summary>
        public override void ReUpload()
        {
            RequestApi api = new RequestApi();
            // The filter treats a null status as 0, so rows saved before the column was set are
            // included.
            foreach (weight_informationEntity entity in weight_informationBLL.Instance.GetList("isnull(ZC_Status,0)=0"))
            {
                string serialNumber = entity.serial_number;
                try
                {
                    // Each record has its own try block, so one failing request or one bad row
                    // does not stop the rest of the loop.
                    ResultModel result = api.UploadWeight(serialNumber);
                    if (result.Type == ResultType.success)
                    {
                        weight_informationBLL.Instance.UpdateZCStatus(serialNumber, 1);
                        LogHelper.Trace("Serial_Number#" + serialNumber + "#cxbzzl#send#success");
                    }
                    else
                    {
                        weight_informationBLL.Instance.UpdateZCStatus(serialNumber, 2);
                        LogHelper.Trace("Serial_Number#" + serialNumber + "#cxbzzl#send#fail#" + result.Message);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error("Serial_Number#" + serialNumber + "#cxbzzl#Exception#" + ex.Message);
                }
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }
        /// <summary>
        /// Request body for the driver check endpoint; it is serialized as it stands, so the
        /// property names set the JSON keys.
        /// </summary>
        public class CheckModel
        {
            private string deviceId;

            private string actionId;

            private string driverUid;

            private string eventType;

            private string @operator;

            /// <summary>
            /// Set once when the object is built, as local time in year-month-day
            /// hour:minute:second form, so the timestamp sent is the moment the request object was
            /// created.
            /// </summary>
            private string eventTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            public string DeviceId
            {
                get
                {
                    return this.deviceId;
                }

                set
                {
                    this.deviceId = value;
                }
            }

            public string ActionId
            {
                get
                {
                    return this.actionId;
                }

                set
                {
                    this.actionId = value;
                }
            }

            public string DriverUid
            {
                get
                {
                    return this.driverUid;
                }

                set
                {
                    this.driverUid = value;
                }
            }

            public string EventType
            {
                get
                {
                    return this.eventType;
                }

                set
                {
                    this.eventType = value;
                }
            }

            public string Operator
            {
                get
                {
                    return this.@operator;
                }

                set
                {
                    this.@operator = value;
                }
            }

            public string EventTime
            {
                get
                {
                    return this.eventTime;
                }

                set
                {
                    this.eventTime = value;
                }
            }
        }

        /// <summary>
        /// Request body for the task lookup, with device id, action code and tractor id;
        /// UpOrDownModel and WeightModel build on it for the other endpoints.
        /// </summary>
        public class JobModel
        {
            private string deviceId;

            private string actionId;

            private string tractorId;

            public string DeviceId
            {
                get
                {
                    return this.deviceId;
                }

                set
                {
                    this.deviceId = value;
                }
            }

            public string ActionId
            {
                get
                {
                    return this.actionId;
                }

                set
                {
                    this.actionId = value;
                }
            }

            public string TractorId
            {
                get
                {
                    return this.tractorId;
                }

                set
                {
                    this.tractorId = value;
                }
            }
        }

        /// <summary>
        /// Task object returned in ReturnModel.Job; setTaskInfo copies most of it into the form,
        /// AfterCardReceived compares DriverUId with the card, and AfterSaved reads
        /// SecondWeighVoice.
        /// </summary>
        public class JobParamModel
        {
            private string nodeId;

            private string jobType;

            private string jobId;

            private string supplier;

            private string receiver;

            private string goodsName;

            private decimal orderWeight;

            private string driverId;

            private string driverUId;

            private string driverName;

            private string tractorId;

            private string trailerId;

            private string loadingId;

            private string tankId;

            private string house1GoodsName;

            private decimal house1Plan;

            private string house2GoodsName;

            private decimal house2Plan;

            private string house3GoodsName;

            private decimal house3Plan;

            private string printTime;

            private string sealCode;

            private string string1Field;

            private string string2Field;

            private decimal decimal1Field;

            private decimal decimal2Field;

            private string secondWeighVoice;

            /// <summary>
            /// Task state, copied into IMain.Job.State by setTaskInfo.
            /// </summary>
            private string stat;

            public string NodeId
            {
                get
                {
                    return this.nodeId;
                }

                set
                {
                    this.nodeId = value;
                }
            }

            public string JobType
            {
                get
                {
                    return this.jobType;
                }

                set
                {
                    this.jobType = value;
                }
            }

            public string JobId
            {
                get
                {
                    return this.jobId;
                }

                set
                {
                    this.jobId = value;
                }
            }

            public string Supplier
            {
                get
                {
                    return this.supplier;
                }

                set
                {
                    this.supplier = value;
                }
            }

            public string Receiver
            {
                get
                {
                    return this.receiver;
                }

                set
                {
                    this.receiver = value;
                }
            }

            public string GoodsName
            {
                get
                {
                    return this.goodsName;
                }

                set
                {
                    this.goodsName = value;
                }
            }

            public decimal OrderWeight
            {
                get
                {
                    return this.orderWeight;
                }

                set
                {
                    this.orderWeight = value;
                }
            }

            public string DriverId
            {
                get
                {
                    return this.driverId;
                }

                set
                {
                    this.driverId = value;
                }
            }

            public string DriverUId
            {
                get
                {
                    return this.driverUId;
                }

                set
                {
                    this.driverUId = value;
                }
            }

            public string DriverName
            {
                get
                {
                    return this.driverName;
                }

                set
                {
                    this.driverName = value;
                }
            }

            public string TractorId
            {
                get
                {
                    return this.tractorId;
                }

                set
                {
                    this.tractorId = value;
                }
            }

            public string TrailerId
            {
                get
                {
                    return this.trailerId;
                }

                set
                {
                    this.trailerId = value;
                }
            }

            public string LoadingId
            {
                get
                {
                    return this.loadingId;
                }

                set
                {
                    this.loadingId = value;
                }
            }

            public string TankId
            {
                get
                {
                    return this.tankId;
                }

                set
                {
                    this.tankId = value;
                }
            }

            public string House1GoodsName
            {
                get
                {
                    return this.house1GoodsName;
                }

                set
                {
                    this.house1GoodsName = value;
                }
            }

            public decimal House1Plan
            {
                get
                {
                    return this.house1Plan;
                }

                set
                {
                    this.house1Plan = value;
                }
            }

            public string House2GoodsName
            {
                get
                {
                    return this.house2GoodsName;
                }

                set
                {
                    this.house2GoodsName = value;
                }
            }

            public decimal House2Plan
            {
                get
                {
                    return this.house2Plan;
                }

                set
                {
                    this.house2Plan = value;
                }
            }

            public string House3GoodsName
            {
                get
                {
                    return this.house3GoodsName;
                }

                set
                {
                    this.house3GoodsName = value;
                }
            }

            public decimal House3Plan
            {
                get
                {
                    return this.house3Plan;
                }

                set
                {
                    this.house3Plan = value;
                }
            }

            public string PrintTime
            {
                get
                {
                    return this.printTime;
                }

                set
                {
                    this.printTime = value;
                }
            }

            public string SealCode
            {
                get
                {
                    return this.sealCode;
                }

                set
                {
                    this.sealCode = value;
                }
            }

            public string String1Field
            {
                get
                {
                    return this.string1Field;
                }

                set
                {
                    this.string1Field = value;
                }
            }

            public string String2Field
            {
                get
                {
                    return this.string2Field;
                }

                set
                {
                    this.string2Field = value;
                }
            }

            public decimal Decimal1Field
            {
                get
                {
                    return this.decimal1Field;
                }

                set
                {
                    this.decimal1Field = value;
                }
            }

            public decimal Decimal2Field
            {
                get
                {
                    return this.decimal2Field;
                }

                set
                {
                    this.decimal2Field = value;
                }
            }

            public string SecondWeighVoice
            {
                get
                {
                    return this.secondWeighVoice;
                }

                set
                {
                    this.secondWeighVoice = value;
                }
            }

            public string Stat
            {
                get
                {
                    return this.stat;
                }

                set
                {
                    this.stat = value;
                }
            }
        }

        /// <summary>
        /// Wraps the four service endpoints: each builds a request object, posts it as JSON, logs
        /// the request and reply, and turns the reply into a ResultModel through the base Success
        /// and Error helpers.
        /// </summary>
        public class RequestApi : BaseResult
        {
            /// <summary>
            /// Looks up the task for a plate; success requires a reply whose Stat is "200", and the
            /// task object is returned as the result data.
            /// </summary>
            public ResultModel GetJobId(string carNumber, bool isFirst)
            {
                try
                {
                    JobModel em = new JobModel();
                    em.DeviceId = Settings.IMEI;
                    // The action code is chosen by the first-weighing flag worked out in
                    // AfterNewPlate from the local incomplete orders.
                    em.ActionId = isFirst == true ? "360" : "365";
                    em.TractorId = carNumber;
                    string postStr = Json.ToJson(em);
                    // Blocks until the service replies; an exception from the post, for example an
                    // unreachable host, goes to the catch and ends as the generic failure.
                    string result = HttpHelper.PostText(Instance.ApiUrl.TrimEnd('/') + "/getjobid", postStr, "application/json", null, null);
                    LogHelper.Debug("getjobid#" + carNumber + "#Action#" + em.ActionId + "#" + result + "#[postdata]#" + postStr);
                    if (!result.IsEmpty())
                    {
                        ReturnModel returnModel = Json.ToObject<ReturnModel>(result);
                        // Any Stat other than "200" is returned as the error message, so the
                        // operator sees the service's status code itself.
                        if (returnModel != null && returnModel.Stat == "200")
                        {
                            return base.Success("取任务成功", returnModel.Job);
                        }
                        else
                        {
                            return base.Error(returnModel.Stat);
                        }
                    }
                }
                catch (Exception e)
                {
                    LogHelper.Error("请求任务接口异常", e);
                }
                // Reached after an exception or an empty reply body.
                return base.Error("任务获取失败");
            }

            /// <summary>
            /// Checks a driver card against the service and returns the driver's task; the reply is
            /// handled the same way as in GetJobId.
            /// </summary>
            public ResultModel CheckJob(string cardId)
            {
                try
                {
                    // The action and event codes are fixed here, and the card id goes in
                    // DriverUid; EventTime is filled in when the object is built.
                    CheckModel checkModel = new CheckModel()
                    {
                        DeviceId = Settings.IMEI,
                        ActionId = "356",
                        DriverUid = cardId,
                        EventType = "361"
                    };
                    string postStr = Json.ToJson(checkModel);
                    string result = HttpHelper.PostText(Instance.ApiUrl.TrimEnd('/') + "/drvchk", postStr, "application/json", null, null);
                    LogHelper.Debug("drvchk#" + cardId + "#" + result + "#[postdata]#" + postStr);
                    if (!result.IsEmpty())
                    {
                        ReturnModel returnModel = Json.ToObject<ReturnModel>(result);
                        if (returnModel != null && returnModel.Stat == "200")
                        {
                            return base.Success("取任务成功", returnModel.Job);
                        }
                        else
                        {
                            return base.Error(returnModel.Stat);
                        }
                    }
                }
                catch (Exception e)
                {
                    LogHelper.Error("验证司机身份异常", e);
                }
                return base.Error("任务获取失败");
            }

            /// <summary>
            /// Posts a direction record for a vehicle, filling the operator from the logged-in
            /// user; unlike the other calls, a non-200 reply is returned with the whole reply text.
            /// </summary>
            public ResultModel UpOrDownRecord(string carNumber, bool isUp = true)
            {
                try
                {
                    UpOrDownModel em = new UpOrDownModel();
                    em.DeviceId = Settings.IMEI;
                    // isUp picks between two pairs of action and event codes, and both fields
                    // switch together.
                    em.ActionId = isUp == true ? "356" : "373";
                    em.TractorId = carNumber;
                    em.EventType = isUp == true ? "361" : "374";
                    em.Operator = UserLoginManager.UserName;
                    string postStr = Json.ToJson(em);
                    string result = HttpHelper.PostText(Instance.ApiUrl.TrimEnd('/') + "/direction", postStr, "application/json", null, null);
                    LogHelper.Debug("car#" + carNumber + "#Action#" + em.ActionId + "#" + result + "#[postdata]#" + postStr);
                    if (!result.IsEmpty())
                    {
                        ReturnModel returnModel = Json.ToObject<ReturnModel>(result);
                        if (returnModel != null && returnModel.Stat == "200")
                        {
                            return base.Success("取任务成功", returnModel.Job);
                        }
                        else
                        {
                            // The raw reply is put in the message so it can be seen in full when
                            // the status is not "200".
                            return base.Error("请求接口失败#" + result);
                        }
                    }
                }
                catch (Exception e)
                {
                    LogHelper.Error("上下线接口异常", e);
                }
                return base.Error("司机在线状态失败");
            }

            /// <summary>
            /// Builds the weight report from the stored record: a record with no tare yet reports
            /// the first weight from the gross scale, and one with tare reports the second weight
            /// from the tare scale with different codes.
            /// </summary>
            public ResultModel UploadWeight(string serialNumber)
            {
                try
                {
                    // The record is read back from the local table; an unknown serial number
                    // returns an error without any HTTP call.
                    var wz = weight_informationBLL.Instance.Get(m => m.serial_number == serialNumber);
                    if (wz == null)
                    {
                        return base.Error("任务不存在");
                    }
                    // The scale number is sent as the device id here, not the terminal id used by
                    // the other endpoints.
                    WeightModel wm = new WeightModel();
                    wm.DeviceId = wz.gross_pound_number;
                    wm.Operator = UserLoginManager.UserName;
                    wm.ActionId = "360";
                    wm.EventType = "365";
                    wm.Weight = wz.first_weight_value.ToDecimal();
                    //若有皮重，那么就是出厂
                    if (wz.tare_weight > 0)
                    {
                        // A tare weight above zero means the record has both weighings, so the
                        // second weighing's scale, weight and codes replace the first weighing's
                        // values set above.
                        wm.DeviceId = wz.tare_pound_number;
                        wm.Weight = wz.second_weight_value.ToDecimal();
                        wm.ActionId = "365";
                        wm.EventType = "369";
                    }
                    wm.JobId = wz.memo16;
                    wm.NodeId = wz.memo9;
                    wm.DriverId = wz.icid;
                    wm.TractorId = wz.car_number;
                    // Records whose data status is one of the two card-swipe values are sent with
                    // Stat "14", and every other record with "13".
                    if (wz.data_status == "刷卡" || wz.data_status == "菜单刷卡")
                        wm.Stat = "14";
                    else
                        wm.Stat = "13";
                    string postStr = Json.ToJson(wm);
                    string result = HttpHelper.PostText(Instance.ApiUrl.TrimEnd('/') + "/crswgt", postStr, "application/json", null, null);
                    LogHelper.Debug("crswgt#" + serialNumber + "#" + result + "#[postdata]#" + postStr);
                    if (!result.IsEmpty())
                    {
                        ReturnModel returnModel = Json.ToObject<ReturnModel>(result);
                        if (returnModel != null && returnModel.Stat == "200")
                        {
                            return base.Success("取任务成功", returnModel.Job);
                        }
                        else
                        {
                            return base.Error(returnModel.Stat);
                        }
                    }
                }
                catch (Exception e)
                {
                    LogHelper.Error("请求接口异常", e);
                }
                return base.Error("请求接口异常");
            }
        }

        /// <summary>
        /// Reply envelope shared by all endpoints: Stat "200" means success and Job holds the task,
        /// which may be null.
        /// </summary>
        public class ReturnModel
        {
            private string stat;

            private JobParamModel job;

            public string Stat
            {
                get
                {
                    return this.stat;
                }

                set
                {
                    this.stat = value;
                }
            }

            public JobParamModel Job
            {
                get
                {
                    return this.job;
                }

                set
                {
                    this.job = value;
                }
            }
        }

        /// <summary>
        /// Adds event code, operator and creation time to the lookup fields; its EventTime is fixed
        /// when the object is built, like CheckModel's.
        /// </summary>
        public class UpOrDownModel : JobModel
        {
            private string eventType;

            private string @operator;

            private string eventTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            public string EventType
            {
                get
                {
                    return this.eventType;
                }

                set
                {
                    this.eventType = value;
                }
            }

            public string Operator
            {
                get
                {
                    return this.@operator;
                }

                set
                {
                    this.@operator = value;
                }
            }

            public string EventTime
            {
                get
                {
                    return this.eventTime;
                }

                set
                {
                    this.eventTime = value;
                }
            }
        }

        /// <summary>
        /// Weight report body; it inherits device, action, tractor, event, operator and time, and
        /// adds the job, weight and the optional status, node and driver fields that UploadWeight
        /// fills from the record.
        /// </summary>
        public class WeightModel : UpOrDownModel
        {
            private string jobId;

            private decimal weight;

            /// <summary>
            /// 以下可空
            /// </summary>
            private string stat;

            private string nodeId;

            private string driverId;

            public string JobId
            {
                get
                {
                    return this.jobId;
                }

                set
                {
                    this.jobId = value;
                }
            }

            public decimal Weight
            {
                get
                {
                    return this.weight;
                }

                set
                {
                    this.weight = value;
                }
            }

            public string Stat
            {
                get
                {
                    return this.stat;
                }

                set
                {
                    this.stat = value;
                }
            }

            public string NodeId
            {
                get
                {
                    return this.nodeId;
                }

                set
                {
                    this.nodeId = value;
                }
            }

            public string DriverId
            {
                get
                {
                    return this.driverId;
                }

                set
                {
                    this.driverId = value;
                }
            }
        }
    }
}
