/*
 * Connects a weighbridge to a remote order service, and uses the service's compliance verdict to
 * decide whether the gate opens after a second weighing. ProcessAfterNewPlate looks up the plate
 * and fills OrderInfo. BeforeSavingInProcess rewrites the record fields before saving.
 * ProcessAfterSaving rereads the saved record, posts the first or second weighing with its photos,
 * and then, for a second weighing, polls the compliance endpoint until it gets a verdict. Each
 * upload result is stored on the record as state 1 (accepted) or 2 (failed), and ReUpload resends
 * pending records. Reset ends a running poll by clearing the shared _isCheckState flag.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Customize.SymeVan
{
    [CustomizeKey("75E24099-F49D-4CCA-8DCD-D4EAC3CEEF4E", "fenredex")]
    public class SymeVan : CustomizerBase
    {
        /// <summary>
        /// Holds the single instance, built on first access by Instance. Dispose sets it back to
        /// null, so the next Instance access builds a fresh object with default settings.
        /// </summary>
        private static SymeVan _instance;
        private readonly weight_informationBLL _weight_informationBLL = weight_informationBLL.Instance;
        /// <summary>
        /// Set to true just before ProcessAfterSaving starts its compliance poll. Reset sets it to
        /// false, and the poll loop checks it before each request, so a Reset from another call
        /// stops the wait.
        /// </summary>
        private bool _isCheckState;
        /// <summary>
        /// Every request URL is built by plain concatenation of this domain and an endpoint path,
        /// with no separator added. One of the two must therefore carry the slash, for example a
        /// domain ending in "/" followed by "api/poundService/firstWeighting".
        /// </summary>
        private string _apiDomain;
        /// <summary>
        /// Time of the last reset of failed upload states. It starts at construction time, so the
        /// first reset can happen no sooner than ten minutes after the instance is created.
        /// </summary>
        private DateTime dt_resetErrorZcUploadState = DateTime.Now;
        /// <summary>
        /// Default relative paths, which the matching Option properties can replace. If a path is
        /// set to blank, the method that uses it returns early and sends no request.
        /// </summary>
        private string _apiGetInfo = "api/poundService/chooseWeightDetail";
        private string _apiFirstWeigh = "api/poundService/firstWeighting";
        private string _apiWeightResult = "api/poundService/updateWeighting";
        private string _apiIsCompliant = "api/poundService/iscompliant";

        private SymeVan()
        {
            ReuploadEnable = false;
        }

        private static readonly object _object = new object();
        /// <summary>
        /// Double-checked locking. The outer test skips the lock once the instance exists. The
        /// inner test stops a second thread that passed the outer test, while the first thread was
        /// still constructing, from building another instance.
        /// </summary>
        public static SymeVan Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_object)
                    {
                        if (_instance == null)
                        {
                            _instance = new SymeVan();
                        }
                    }
                }
                return _instance;
            }
        }


        /// <summary>
        /// An empty domain disables every request in this class. The order lookup then returns
        /// null, and both uploads report failure without touching the record.
        /// </summary>
        [Option("ZENDANEXApiDomain")]
        public string ApiDomain
        {
            get => _apiDomain;
            set => _apiDomain = value;
        }
        [Option("ZENDANEXApiApiGetInfo")]
        public string ApiGetInfo
        {
            get => _apiGetInfo;
            set => _apiGetInfo = value;
        }
        [Option("ZENDANEXApiFirstWeigh")]
        public string ApiFirstWeigh
        {
            get => _apiFirstWeigh;
            set => _apiFirstWeigh = value;
        }
        [Option("ZENDANEXApiWeightResult")]
        public string ApiWeightResult
        {
            get => _apiWeightResult;
            set => _apiWeightResult = value;
        }
        [Option("ZENDANEXApiIsCompliant")]
        public string ApiIsCompliant
        {
            get => _apiIsCompliant;
            set => _apiIsCompliant = value;
        }

        private bool _allowUnknowCar;
        /// <summary>
        /// When false, a plate with no order found, or a lookup that failed, is cancelled. When
        /// true, such a car is still let through.
        /// </summary>
        [Option("ZENDANEXAllowUnknowCar")]
        public bool AllowUnknowCar
        {
            get { return _allowUnknowCar; }
            set { _allowUnknowCar = value; }
        }

        /// <summary>
        /// Five of these names match the OrderInfo keys filled by ProcessAfterNewPlate, and "type"
        /// matches as well. The carNumber key is left out of the display list.
        /// </summary>
        public int InitFieldDefinition()
        {
            string[] array = new string[] {
                "goods",
                "receiver",
                "sender",
                "type",
                "remark",
                "weighman",
            };
            return Weighing.BLL.FieldDefinitionBLL.Instance.SetDisplay(array);
        }

        /// <summary>
        /// Clearing the flag stops a compliance poll in ProcessAfterSaving at its next loop check.
        /// That takes at most about one request plus the 500 ms sleep.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this._isCheckState = false;
        }

        /// <summary>
        /// 新车牌
        /// </summary>
        /// <param name="plate">车牌</param>
        /// <returns></returns>
        public override CustomizePlateResponse ProcessAfterNewPlate(string plate)
        {
            // A repeated plate is cancelled only while OrderInfo holds entries. A plate whose
            // earlier lookup found nothing can therefore be looked up again on the next capture.
            CustomizePlateResponse response = new CustomizePlateResponse();
            if (plate == CurrentCarInfo.Plate && this.OrderInfo.Any())
            {  //若车牌相同,则取消二次抓拍
                response.Cancel = true;
                TraceLog("相同车牌,做取消处理");
                return response;
            }
            CurrentCarInfo.Plate = plate;

            // Default response, which is kept when the plate is blank, when the lookup returns
            // null (for example, no domain is set), or when an exception is thrown. The catch
            // block changes only NotifyMessage, so Cancel stays equal to !AllowUnknowCar.
            response = new CustomizePlateResponse()
            {
                Cancel = !AllowUnknowCar,
                LEDMessage = "欢迎光临",
                VoiceMessage = "欢迎光临",
                NotifyMessage = $"抓拍成功",
            };
            if (!string.IsNullOrWhiteSpace(plate))
            {
                try
                {
                    var goodsInfo = GetOrderResponse(plate);
                    if (goodsInfo != null)
                    {
                        var goods = goodsInfo.result;
                        if (goods != null)
                        {
                            // OrderInfo is cleared only when the server returns a result. On the
                            // no-result branch below, entries from an earlier car are left in
                            // place.
                            this.OrderInfo.Clear();

                            if (!string.IsNullOrWhiteSpace(goods.carNumber))
                            {
                                // The server's plate replaces the captured one in the messages, in
                                // CarPlate and in OrderInfo. For example, a capture of A12345
                                // answered with A12346 logs a mismatch and shows A12346.
                                // CurrentCarInfo.Plate keeps the captured value set above.
                                if (goods.carNumber != plate)
                                {
                                    TraceLog("车牌返回值不一致,重新取车牌");
                                }
                                plate = goods.carNumber;
                                response.CarPlate = goods.carNumber;
                                OrderInfo["carNumber"] = goods.carNumber;
                            }
                            
                            OrderInfo["goods"] = goods.goods;
                            OrderInfo["type"] = goods.type;
                            OrderInfo["remark"] = goods.remark;
                            OrderInfo["weighman"] = goods.weighman;
                            OrderInfo["receiver"] = goods.receiver;
                            OrderInfo["sender"] = goods.sender;

                            // A found order always lets the car proceed, whatever AllowUnknowCar
                            // says. Only NotifyMessage also carries qty.
                            response.Cancel = false;
                            response.LEDMessage = $"{plate}\r\n{goods.type}\r\n{goods.goods}\r\n{goods.remark}";
                            response.VoiceMessage = $"{plate}，{goods.type}，{goods.goods}，{goods.remark}";
                            response.NotifyMessage = $"{plate}，{goods.type}，{goods.goods}，{goods.qty}，{goods.remark}";
                        }
                        else
                        {
                            // The server answered but gave no result. Its msg text is shown to the
                            // operator.
                            response.Cancel = !AllowUnknowCar;
                            response.LEDMessage = "未查询到车辆信息";
                            response.VoiceMessage = "未查询到车辆信息";
                            response.NotifyMessage = $"{plate}，{goodsInfo.msg}";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the notification text changes here, and Cancel keeps its default.
                    response.NotifyMessage = ($"获取货物品名失败:{plate}，{ex.Message}");
                    ErrorLog(ex.Message);
                }
            }
            return response;
        }

        /// <summary>
        /// 保存前
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public override CustomizeResponse BeforeSavingInProcess(WeighDataSaveEventArgs args)
        {
            // Any exception inside, such as a missing key or a null car_number, is logged, and
            // saving continues with the dictionary as it was left at that point.
            var dicData = args.DataDic;
            if (dicData != null && dicData.Count() > 0)
            {
                try
                {
                    var weightState = dicData["weight_state"]?.ToString();
                    // Every record not already in state "6" is moved to "6" on this save.
                    // car_number is copied to car_number_finally, and the three removed keys are
                    // left out of what is saved. The method always returns null.
                    if (weightState != "6") //已二次称重，自动保存数据库
                    {
                        var plateNo = dicData["car_number"].ToString();

                        dicData["weight_state"] = "6";
                        dicData["car_number_finally"] = dicData["car_number"];
                        dicData["license_id"] = dicData["license_id"];
                        dicData.Remove("car_number_rec");
                        dicData.Remove("gross_weight_time");
                        dicData.Remove("gross_weight_user");
                    }
                }
                catch (Exception e)
                {
                    ErrorLog("结果异常:" + e.Message);
                }
            }
            return null;
        }


        /// <summary>
        /// Always false here. Whether the gate opens comes only from the OpenGate flags in the
        /// responses built by ProcessAfterSaving.
        /// </summary>
        public override bool IsOpenGateAfterSaved(string serialNumber)
        {
            return false;
        }

        public override CustomizeSavedResponse ProcessAfterSaving(string serialNumber)
        {
            // Stays null when the serial number is blank, when the record is not found, when an
            // exception is thrown, or when the compliance poll ends without a verdict.
            CustomizeSavedResponse response = null;
            if (!string.IsNullOrWhiteSpace(serialNumber))
            {
                try
                {
                    // Blocks the calling thread for two seconds before the saved record is read
                    // back.
                    Thread.Sleep(2000);

                    var model = _weight_informationBLL.GetModelByNo(serialNumber);

                    var carPlate = model?.car_number;

                    if (model != null)
                    {
                        var isSuccess = false;
                        // A record with no second weight is treated as a first weighing. Otherwise
                        // the second-weighing path runs.
                        if (!model.second_weight_value.HasValue)    //首次称重
                        {
                            isSuccess = UploadFirstWeightInfo(model);  //向企业服务器上传首次称重信息
                            // Rounds to whole kilograms. For example, 15234.6 is shown as 15235公斤.
                            var weightValueInfo = $"{Math.Round(model.first_weight_value.ToDouble(), 0).ToString()}公斤";
                            response = new CustomizeSavedResponse
                            {
                                LEDMessage = $"{carPlate}\r\n{weightValueInfo}，称重过磅已完成",
                                VoiceMessage = $"{carPlate}，{weightValueInfo}，称重过磅已完成",
                                NotifyMessage = $"{carPlate}，{weightValueInfo}，{(isSuccess ? "已上报" : "未上报")}",
                                OpenGate = true,
                                TurnGreenLight = true,
                            };
                        }
                        else //二次称重
                        {
                            //保存自定义字段、输出单据到企业服务器
                            ProcessMessages(null, $"{carPlate}，保存自定义字段、输出单据到服务器", $"{carPlate}，保存自定义字段、输出单据到服务器");
                            isSuccess = UploadSecondWeightInfo(model);  //向企业服务器上传二次称重信息
                        }
                        // A failed upload on either path replaces any response built so far with a
                        // closed gate and a red light.
                        if (!isSuccess)
                        {
                            response = new CustomizeSavedResponse
                            {
                                LEDMessage = $"{carPlate}称重过磅数据上传失败",
                                VoiceMessage = $"{carPlate}称重过磅数据上传失败",
                                NotifyMessage = $"{carPlate}称重过磅数据上传失败",
                                OpenGate = false,
                                TurnGreenLight = false,
                            };
                        }
                        else if(model.second_weight_value.HasValue)
                        {
                            // The compliance poll runs only for a second weighing whose upload the
                            // server accepted.
                            ZENDANEXIsCompliantResponse march_response = null;
                            var dt_wait = DateTime.Now; //等待检查超时
                            _isCheckState = true;
                            // Polls until the server answers 0 (refusal), 1 (pass) or 2 (exception),
                            // Reset clears _isCheckState, or 100 minutes pass. A null response
                            // keeps the loop going. The calling thread is blocked for the whole wait.
                            while (march_response?.result?.isCompliant != 0 && march_response?.result?.isCompliant != 1 && march_response?.result?.isCompliant != 2 && _isCheckState)
                            {
                                //超时
                                if((DateTime.Now - dt_wait).TotalMinutes >= 100)
                                {
                                    break;
                                }
                                // Each pass makes one POST and then sleeps 500 ms. Over the
                                // 100-minute limit that is at most about 12000 requests.
                                march_response = GetIsCompliantResponse(model.car_number, serialNumber);
                                Thread.Sleep(500);
                            }
                            // The response shown is the last one received. After a timeout or a
                            // Reset this is usually a null result, which falls through the
                            // switch and leaves response null.
                            if (march_response != null)
                            {
                                // Cases 0 and 2 leave OpenGate and TurnGreenLight unset. Only case
                                // 1 opens the gate and prints the report.
                                var resultInfo = march_response?.result;
                                switch (march_response?.result?.isCompliant)
                                {
                                    //不符合
                                    case 0:
                                        response = new CustomizeSavedResponse
                                        {
                                            LEDMessage = $"准出车辆二次称重超标，不予放行",
                                            VoiceMessage = $"{carPlate}\r\n{resultInfo.message}，不符合出车条件",
                                            NotifyMessage = $"{carPlate}\r\n{resultInfo.message}，不符合出车条件，准出车辆重车超标，不放行",

                                        };
                                        break;
                                    //符合
                                    case 1:
                                        var weightValueInfo = $"{model.second_weight_value.ToInt32().ToString()}公斤";

                                        // Writes the gross, tare and net fields to the record
                                        // before the pass message is built. A failure there is
                                        // only logged.
                                        UpdateBalanceWeight(serialNumber);
                                        response = new CustomizeSavedResponse
                                        {
                                            LEDMessage = $"{carPlate}\r\n{weightValueInfo}\r\n{resultInfo?.message},欢迎下次光临",
                                            VoiceMessage = $"{carPlate}，{weightValueInfo}，{resultInfo?.message}，过磅成功，{resultInfo?.message}，欢迎下次光临",
                                            NotifyMessage = $"{carPlate}，{weightValueInfo}，{resultInfo?.message}，欢迎下次光临",
                                            PrintReport = true,
                                            OpenGate = true,
                                            TurnGreenLight = true,
                                        };
                                        break;
                                    //异常
                                    case 2:
                                        response = new CustomizeSavedResponse
                                        {
                                            LEDMessage = $"{carPlate}上传二次称重数据结果过，请联系管理员",
                                            VoiceMessage = $"{carPlate}上传二次称重数据结果过，请联系管理员",
                                            NotifyMessage = $"{carPlate}，未输出磅单",
                                        };
                                        break;
                                }
                            }
                        }
                        // Which log text is chosen depends only on whether a second weight exists,
                        // not on the upload or verdict outcome.
                        TraceLog(!model.second_weight_value.HasValue ? 
                            "保存成功回写的自定义信息已完成" :
                            "保存成功回写的自定义信息发送失败，具体信息：" + JsonExt.SerializeObject(response, false, null,false));
                    }
                }
                catch (Exception e)
                {
                    // The exception is logged, and whatever response was built before it, possibly
                    // null, is returned.
                    TraceLog("保存成功回写的自定义信息失败：" + e.Message);
                }
            }
            return response;
        }

        public override void Dispose()
        {
            // Clearing the static field before the base Dispose makes Instance build a new object
            // on its next use.
            _instance = null;
            base.Dispose();
        }

        #region http

        #region 获取派车单

        /// <summary>
        /// Has no try/catch, so HTTP and JSON errors propagate to ProcessAfterNewPlate, which turns
        /// them into a notification.
        /// </summary>
        private ZENDANEXOrderResponse GetOrderResponse(string plate)
        {
            ZENDANEXOrderResponse resp = null;

            var url = ApiDomain + ApiGetInfo;
            var goodsRequest = new ZENDANEXRequest { carNumber = plate, };
            // The URL is built before this check, but nothing is sent when the domain or path is
            // blank. The result is then null.
            if (string.IsNullOrWhiteSpace(ApiDomain) || string.IsNullOrWhiteSpace(ApiGetInfo))
            {
                return resp;
            }
            // Runs before ToStringDictionary, so whatever it sets on the request reaches the
            // posted form fields.
            goodsRequest.GenerateSecret();
            var dic = goodsRequest.ToStringDictionary();
            var responseStr = HttpHelper.PostFormData(url, dic, null, null, null);
            TraceLog($"获取验证码信息:{JsonExt.SerializeObject(dic, false, null,false)},返回结果：{responseStr}");
            resp = JsonExt.DeserializeObject<ZENDANEXOrderResponse>(responseStr);

            return resp;
        }

        /// <summary>
        /// The response envelope for the order lookup. Its result carries the order fields copied
        /// into OrderInfo.
        /// </summary>
        public class ZENDANEXOrderResponse : ZENDANEXResponse<ZENDANEXOrderResult>
        {

        }

        /// <summary>
        /// Field names match the JSON keys returned by the lookup endpoint. qty is used only in the
        /// notification text.
        /// </summary>
        public class ZENDANEXOrderResult
        {
            private string _carNumberAfter = string.Empty;
            public string carNumber { get; set; }

            public string carNumberAfter { get => _carNumberAfter; set => _carNumberAfter = value; }
            public string type { get; set; }
            public string goods { get; set; }
            public string qty { get; set; }
            public string remark { get; set; }
            public string receiver { get; set; }
            public string sender { get; set; }
            public string weighman { get; set; }
        }
        #endregion

        #region 上传首次称重信息

        /// <summary>
        /// 上传首次称重信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool UploadFirstWeightInfo(weight_informationEntity model)
        {
            // Returns false without changing the upload state when the configuration or the serial
            // number is missing. Only a completed request reaches the state update below.
            bool isSuccess = false;
            string serialNumber = model?.serial_number;
            if (string.IsNullOrWhiteSpace(ApiDomain) || string.IsNullOrWhiteSpace(ApiFirstWeigh) || string.IsNullOrWhiteSpace(serialNumber))
            {
                return isSuccess;
            }
            try
            {
                var url = ApiDomain + ApiFirstWeigh;
                var info = new ZENDANEXFirstWeighInfo
                {
                    poundNumber = serialNumber,
                    carNumber = model.car_number,
                    weightOne = model.first_weight_value?.ToString(),
                    weightOneTime = model.first_weighing_time,
                };
                info.GenerateSecret();

                var dic = info.ToStringDictionary();

                // Sends first-weighing photos only, meaning paths without "_Second". Each is
                // posted under the same form field name "file". The query is lazy, so Count() and
                // the POST each run the filter.
                var files = PictureManager.GetPicturesBySerialNumber(serialNumber)
                    .Where(c=>! c.Contains("_Second"))
                    .Select(c => new KeyValuePair<string, string>("file", c));

                TraceLog($"文件个数：{files.Count()}");
                var responseStr = HttpHelper.PostFormData(url, dic, files, null, null);
                TraceLog($"首次称重信息上传:{JsonExt.SerializeObject(info, false, null,false)},返回结果：{responseStr}");

                // Success means only that result.response equals "接收" exactly. Any other text, a
                // null result, or unparseable JSON counts as failure.
                isSuccess = (JsonExt.DeserializeObject<ZENDANEXWeighResponse>(responseStr)?.result?.response == "接收");

                // Records 1 for accepted and 2 for failed on the weighing record. Exceptions
                // thrown before this line leave the stored state unchanged.
                int zcUploadState = isSuccess ? 1 : 2;
                var succ = _weight_informationBLL.UpdateZCStatus(serialNumber, zcUploadState, string.Empty) > 0;
                TraceLog($"更新上报状态，流水号:{serialNumber},上报结果{isSuccess.SuccessMsg()},状态={zcUploadState},更新结果：{succ.SuccessMsg()}");
            }
            catch (Exception ex)
            {
                ErrorLog($"发送请求时发生异常：" + ex.Message);
            }
            return isSuccess;
        }

        /// <summary>
        /// Inherits timestamp, secret and carNumber from ZENDANEXRequest, so the posted form
        /// carries those along with the first-weighing fields.
        /// </summary>
        public class ZENDANEXFirstWeighInfo : ZENDANEXRequest
        {
            private string _poundNumber;
            private string _weightOne;
            private string _weightOneTime;

            public string poundNumber
            {
                get => _poundNumber;
                set => _poundNumber = value;
            }

            /// <summary>
            /// 第一次过称重量（千克）
            /// </summary>
            public string weightOne
            {
                get => _weightOne;
                set => _weightOne = value;
            }
            /// <summary>
            /// 第一次称重时间格式（YYYY-MM-DD HH:MI:SS）
            /// </summary>
            public string weightOneTime
            {
                get => _weightOneTime;
                set => _weightOneTime = value;
            }
        }

        #endregion 上传首次称重信息

        #region 上传二次称重信息

        /// <summary>
        /// 上传二次称重信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool UploadSecondWeightInfo(weight_informationEntity model)
        {
            // Same early exit as the first upload. A missing domain, path or serial number returns
            // false and does not touch the stored state.
            bool isSuccess = false;
            string serialNumber = model?.serial_number;
            if (string.IsNullOrWhiteSpace(ApiDomain) || string.IsNullOrWhiteSpace(ApiWeightResult) || string.IsNullOrWhiteSpace(serialNumber))
            {
                return isSuccess;
            }
            try
            {
                var url = ApiDomain + ApiWeightResult;
                var info = new ZENDANEXSecondWeightInfo
                {
                    poundNumber = serialNumber,
                    carNumber = model.car_number,
                    weightOne = model.first_weight_value.ToString(),
                    weightOneTime = model.first_weighing_time,
                    weightTwo = model.second_weight_value.ToString(),
                    weightTwoTime = model.second_weighing_time,
                };
                info.GenerateSecret();

                var dic = info.ToStringDictionary();

                // Sends only photos whose path contains "_Second", the complement of the set
                // chosen for the first upload.
                var files = PictureManager.GetPicturesBySerialNumber(serialNumber)
                    .Where(c => c.Contains("_Second"))
                    .Select(c => new KeyValuePair<string, string>("file", c));

                TraceLog($"文件个数：{files.Count()}");
                int weightResponse;
                var responseStr = HttpHelper.PostFormData(url, dic, files, null, null);
                TraceLog($"发送二次称重信息:{JsonExt.SerializeObject(dic, false, null,false)},返回结果：{responseStr}");
                isSuccess = (JsonExt.DeserializeObject<ZENDANEXWeighResponse>(responseStr)?.result?.response == "接收");

                var successMsg = "失败";
                // Same mapping as the first upload: 2 unless the server accepted, 1 when it did.
                weightResponse = 2;
                if(isSuccess)
                {
                    successMsg = "成功";
                    weightResponse = 1;
                }

                // A count above zero from the update is logged as success. The upload result
                // itself does not depend on this update.
                var succ = _weight_informationBLL.UpdateZCStatus(serialNumber, weightResponse, string.Empty) > 0 ? "成功" : "失败";
                TraceLog($"更新上报状态，流水号:{serialNumber},上报结果{successMsg},状态={weightResponse},更新结果：{succ}");
            }
            catch (Exception ex)
            {
                ErrorLog($"发送请求时发生异常：" + ex.Message);
            }
            return isSuccess;
        }

        /// <summary>
        /// 上传二次称重信息
        /// </summary>
        public class ZENDANEXSecondWeightInfo : ZENDANEXRequest
        {
            /// <summary>
            /// The form adds both weights and both times to the inherited timestamp, secret and
            /// carNumber.
            /// </summary>
            private string _weightOne;
            private string _weightTwo;
            private string _weightOneTime;
            private string _weightTwoTime;
            private string _poundNumber;

            /// <summary>
            /// 第一次过称重量（千克）
            /// </summary>
            public string weightOne
            {
                get => _weightOne;
                set => _weightOne = value;
            }

            /// <summary>
            /// 第二次过称重量（千克）
            /// </summary>
            public string weightTwo
            {
                get => _weightTwo;
                set => _weightTwo = value;
            }

            /// <summary>
            /// 第一次称重时间格式（YYYY-MM-DD HH:MI:SS）
            /// </summary>
            public string weightOneTime
            {
                get => _weightOneTime;
                set => _weightOneTime = value;
            }

            /// <summary>
            /// 第二次称重时间格式（YYYY-MM-DD HH:MI:SS）
            /// </summary>
            public string weightTwoTime
            {
                get => _weightTwoTime;
                set => _weightTwoTime = value;
            }

            public string poundNumber
            {
                get => _poundNumber;
                set => _poundNumber = value;
            }
        }

        /// <summary>
        /// Shared by both uploads. Only result.response is read, to decide whether the server
        /// accepted.
        /// </summary>
        public class ZENDANEXWeighResponse : ZENDANEXResponse<ZENDANEXWeightResult>
        {
        }

        public class ZENDANEXWeightResult
        {
            private string _response;
            public string response
            {
                get => _response;
                set => _response = value;
            }
        }
        #endregion

        #region 符合出厂条件检查

        /// <summary>
        /// 获取符合出厂条件信息
        /// </summary>
        /// <param name="plate"></param>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        private ZENDANEXIsCompliantResponse GetIsCompliantResponse(string plate, string serialNumber)
        {
            // Returns null on missing settings, plate or serial number, or on any exception. A
            // null answer keeps the poll loop running, so one failed request does not end the
            // wait.
            ZENDANEXIsCompliantResponse resp = null;

            if (!string.IsNullOrWhiteSpace(ApiDomain) && 
                !string.IsNullOrWhiteSpace(ApiIsCompliant) 
                && !string.IsNullOrWhiteSpace(plate) 
                && !string.IsNullOrWhiteSpace(serialNumber))
            {
                try
                {
                    var url = ApiDomain + ApiIsCompliant;
                    var isCompliantReq = new ZENDANEXIsCompliantRequest { carNumber = plate, poundNumber = serialNumber };
                    isCompliantReq.GenerateSecret();
                    var dic = isCompliantReq.ToStringDictionary();
                    var responseStr = HttpHelper.PostFormData(url, dic, null, null, null);
                    TraceLog($"出厂条件检查:{JsonExt.SerializeObject(dic, false, null,false)},返回结果：{responseStr}");
                    resp = JsonExt.DeserializeObject<ZENDANEXIsCompliantResponse>(responseStr);
                }
                catch (Exception ex)
                {
                    ErrorLog("发送，符合出厂条件检查请求时发生异常：" + ex.Message);
                }
            }
            return resp;
        }

        public class ZENDANEXIsCompliantRequest : ZENDANEXRequest
        {
            private string _poundNumber;

            public string poundNumber
            {
                get => _poundNumber;
                set => _poundNumber = value;
            }
        }

        public class ZENDANEXIsCompliantResponse : ZENDANEXResponse<IsCompliantResult>
        {
        }

        /// <summary>
        /// Deserialized verdict. The poll loop reads only isCompliant, and the messages use the
        /// message text.
        /// </summary>
        public class IsCompliantResult
        {
            string _carNumber;
            private string _poundNumber;

            /// <summary>
            /// Defaults to 0. A result object that comes back without an isCompliant value is
            /// therefore read as a refusal and stops the poll.
            /// </summary>
            private int _isCompliant;
            private string _message;
            public string carNumber
            {
                get => _carNumber;
                set => _carNumber = value;
            }
            public string poundNumber
            {
                get => _poundNumber;
                set => _poundNumber = value;
            }

            public int isCompliant
            {
                get => _isCompliant;
                set => _isCompliant = value;
            }
            public string message
            {
                get => _message;
                set => _message = value;
            }
        }

        #endregion

        #region 第一次过称、二次称重，符合出厂检查 的请求、返回 基类对象

        /// <summary>
        /// code starts at -1 and stays -1 when the JSON omits it. The decisions in this class read
        /// only result fields and never read code.
        /// </summary>
        public class ZENDANEXResponse<T> where T : class, new()
        {
            private int _code = -1;
            private string _msg;
            private T _result;

            public int code
            {
                get => _code;
                set => _code = value;
            }

            /// <summary>
            /// 返回信息
            /// </summary>
            public string msg
            {
                get => _msg;
                set => _msg = value;
            }
            /// <summary>
            /// 返回数据
            /// </summary>
            public T result
            {
                get => _result;
                set => _result = value;
            }
        }

        /// <summary>
        /// Non-generic form with an untyped result, for replies whose result is not read.
        /// </summary>
        public class ZENDANEXResponse : ZENDANEXResponse<object>
        {

        }

        public class ZENDANEXRequest
        {
            /// <summary>
            /// Stamped when the request object is built. Every call builds a new request, so each
            /// POST carries its own time.
            /// </summary>
            private long _timestamp = DateTimeHelper.GetUnixTimestamp();
            /// <summary>
            /// 时间戳
            /// </summary>
            public long timestamp
            {
                get => _timestamp;
                set => _timestamp = value;
            }

            /// <summary>
            /// 秘钥
            /// </summary>
            private string _secret;
            public string secret
            {
                get => _secret;
                set => _secret = value;
            }

            private string _carNumber;
            public string carNumber
            {
                get => _carNumber;
                set => _carNumber = value;
            }
        }
        #endregion

        #endregion

        #region private

        private void ResetErrorZcUploadState()
        {
            // Runs at most once every ten minutes. For example, after a reset at minute 0, a call
            // at minute 5 does nothing, and a call at minute 11 resets again and moves the mark to
            // minute 11.
            if (DateTime.Now > dt_resetErrorZcUploadState.AddMinutes(10))
            {
                dt_resetErrorZcUploadState = DateTime.Now;
                var ret = _weight_informationBLL.ResetErrorZcUploadState();
                TraceLog($"指标上传重置{ret}条错误记录");
            }
        }

        private void UpdateBalanceWeight(string serialNumber)
        {
            // Rereads the record, so the values come from what is stored, not from the model held
            // by ProcessAfterSaving.
            var weightInfo = _weight_informationBLL.GetModelByNo(serialNumber);
            if(weightInfo != null && weightInfo.second_weight_value.HasValue)
            {
                try
                {
                    // Throws if the first weight is null. The exception is caught below and only
                    // logged.
                    decimal weight = weightInfo.first_weight_value.Value;
                    decimal weight2 = weightInfo.second_weight_value.Value;
                    string firstTime = weightInfo.first_weighing_time;
                    string secondTime = weightInfo.second_weighing_time;
                    // The heavier reading is placed first, together with its time. For example, a
                    // first weight of 15000 and a second of 42000 become 42000 and 15000 with
                    // their times swapped, giving a net of 27000.
                    if (weight < weight2)
                    {
                        decimal dd = weight;
                        weight = weight2;
                        weight2 = dd;
                        string ss = firstTime;
                        firstTime = secondTime;
                        secondTime = ss;
                    }
                    var balanceWeight = weight - weight2;
                    // Single quotes in the interpolated strings are doubled so they stay inside
                    // the SQL literals.
                    var sqlReport = $"update weight_information set balance_weight = {weight}, balance_weight_2 = {weight2}, balance_weighing = {balanceWeight}, balance_weight_time = '{firstTime?.Replace("'", "''")}', balance_weighing_time = '{secondTime?.Replace("'", "''")}',balance_weight_user = '示例用户' where serial_number = '{weightInfo.serial_number?.Replace("'", "''")}'";
                    
                    _weight_informationBLL.Dapper.Execute(sqlReport);
                }
                catch (Exception e)
                {
                    ErrorLog(e.Message);
                }
            }
        }

        public override void ReUpload()
        {
            ResetErrorZcUploadState();
            // Passes 100 and false to the BLL, which chooses which records come back.
            foreach (var serialNumber in _weight_informationBLL.GetZcUploadSerialNumbers( 100, false))
            {
                try
                {
                    // Resends both uploads for each record. When both requests complete, the
                    // second upload's state update is the one that remains. Exceptions are caught
                    // per record, so the loop moves on to the next serial number.
                    var weightInfo = _weight_informationBLL.GetModelByNo(serialNumber);
                    UploadFirstWeightInfo(weightInfo);
                    UploadSecondWeightInfo(weightInfo);
                }
                catch (Exception e)
                {
                    ErrorLog("重发指标出错:" + e.Message);
                }
            }
        }

        #endregion
    }
}
