/*
 * Connects a weighbridge station to an external web service through a SOAP-style client, built
 * once per singleton instance from the WSDL base URL plus a fixed service path. When a plate is
 * recognised or a card is read, it asks the service for tickets, picks the first open and valid
 * one, and copies its card number, parties, product and remark into OrderInfo. Before a record is
 * saved, that stored card number is written into the save data, and a blank remark can block the
 * save. After saving, the local order is looked up by serial number, its newest weighing is sent
 * back to the service, and the upload status is recorded locally.
 */
using System;
using System.Linq;
using System.Collections.Concurrent;
using System.Threading;
using System.Text.RegularExpressions;

using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.TalteDor
{
    [CustomizeKey("68B7A338-1BEC-42C6-9A5B-C7CBBD87CC0F", "中控一卡通")]
    public sealed class TalteDor : CustomizerBase
    {
        #region constructor

        /// <summary>
        /// Cleared by Dispose, so the next Instance access builds a fresh object and a fresh
        /// service client.
        /// </summary>
        private static TalteDor _instance = null;
        private static readonly object lockHelper = new object();
        /// <summary>
        /// Built once in the constructor and stays null if endpoint creation threw; every service
        /// call then fails inside its caller's catch.
        /// </summary>
        private ServiceClient ClientService;
        /// <summary>
        /// Local order store, used to test for an incomplete order (first or second weighing) and
        /// to read saved orders for upload.
        /// </summary>
        private weight_informationBLL OrderBll = weight_informationBLL.Instance;

        private TalteDor()
        {
            // Field initialisers run before this body, so the client uses the default
            // WebServiceWSDLUrl; setting that option later does not rebuild the client.
            initWebServiceClient();
        }

        public static TalteDor Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (lockHelper)
                    {
                        _instance = new TalteDor();
                    }
                }
                return _instance;
            }
        }

        #endregion constructor

        /// <summary>
        /// Suffix appended to the LED, voice and notify texts when a card lookup finds a ticket.
        /// </summary>
        private string cardMsg = "业务号卡";
        private bool needRemark = false;
        /// <summary>
        /// When true, plate recognition skips the service lookup and lets the vehicle proceed.
        /// </summary>
        private bool noApiAccessByPlate = false;
        /// <summary>
        /// When true, a save is cancelled if no card number "Kh" was filled into OrderInfo.
        /// </summary>
        private bool needCardId = false;
        private string webServiceWSDLUrl = "http://203.0.113.10:8081";

        [Option("SDTYCardMsg")]
        public string CardMsg
        {
            get { return cardMsg; }
            set { cardMsg = value; }
        }

        [Option("SDTYNeedRemark")]
        public bool NeedRemark
        {
            get { return needRemark; }
            set { needRemark = value; }
        }

        [Option("SDTYNoApiAccessByPlate")]
        public bool NoApiAccessByPlate
        {
            get { return noApiAccessByPlate; }
            set { noApiAccessByPlate = value; }
        }

        [Option("SDTYNeedCardId")]
        public bool NeedCardId
        {
            get { return needCardId; }
            set { needCardId = value; }
        }

        [Option("SDTYWebServiceWSDL")]
        public string WebServiceWSDLUrl
        {
            get { return webServiceWSDLUrl; }
            set { webServiceWSDLUrl = value; }
        }

        /// <summary>
        /// Appended to WebServiceWSDLUrl in initWebServiceClient to form the endpoint address.
        /// </summary>
        public string ApiIService { get { return "/WebPlatform/services/Service"; } }

        /// <summary>
        /// 车牌识别后触发查询默认提单
        /// </summary>
        /// <param name="plate"></param>
        /// <returns></returns>
        public override CustomizePlateResponse ProcessAfterNewPlate(string plate)
        {
            var response = new CustomizePlateResponse();
            response.Cancel = true;

            // The plate is recorded before any early return, so it is kept even when the lookup is
            // skipped.
            CurrentCarInfo.Plate = plate;
            if (NoApiAccessByPlate)
            {
                response.Cancel = false;
                return response;
            }

            // No incomplete order for this plate means this is the first weighing. An existing one
            // means the vehicle is returning for its second weighing.
            var isFirstWeigh = OrderBll.GetIncompletedOrderByCarNumber(plate) == null;
            response = new CustomizePlateResponse()
            {
                Cancel = true,
                LEDMessage = plate + "查询中...",
                VoiceMessage = plate + "卡正在核实",
                NotifyMessage = plate + "卡正在核实"
            };
            // A null result, from a caught exception, fails the Code check below, and its Info
            // concatenates as empty text.
            var result = GetTicketList(plate, isFirstWeigh);
            if (result?.Code == 1)
            {
                response.Cancel = false;
                response.LEDMessage = plate + "查询成功";
                response.VoiceMessage = plate + "卡核实通过";
                response.NotifyMessage = plate + "卡核实通过";
                AutoTicket ticket = null;
                if (isFirstWeigh)
                {
                    // First weighing takes the first valid, unclosed ticket with non-negative
                    // party ids whose AttachMethod is not "QP"; the second-weighing branch
                    // excludes "MP" instead. Tickets are taken in the order the service returns
                    // them.
                    ticket = result.Data?.FirstOrDefault(x => x.Valid == 1 && x.Closed == 0 && x.ClientPart >= 0 && x.SettlePart >= 0 && x.AttachMethod != "QP");
                }
                else
                {
                    ticket = result.Data?.FirstOrDefault(x => x.Valid == 1 && x.Closed == 0 && x.ClientPart >= 0 && x.SettlePart >= 0 && x.AttachMethod != "MP");
                }
                TraceLog(string.Format("IsFirstWeigh==>{0},Ticket==>{1}", isFirstWeigh, ticket?.SerializeObject()));
                // A successful query with no matching ticket still lets the vehicle proceed, but
                // leaves OrderInfo and CarPlate unchanged.
                if (ticket != null)
                {
                    response.CarPlate = ticket?.Lisence;
                    FillOrderInfoByApiTicket(ticket);
                }
            }
            else
            {
                // On failure Cancel stays true, unless the manual-weighing check below clears it.
                response.LEDMessage = plate + "卡核实失败：" + result?.Info + "，请驾驶至手动过磅线";
                response.VoiceMessage = plate + "卡核实失败:" + result?.Info + "，请驾驶至手动过磅线";
                response.NotifyMessage = plate + "卡核实失败:" + result?.Info + "，请驾驶至手动过磅线";
            }
            //非自动称重模式，读卡或识别完后车辆可继续前行
            if (!IMain.IsAutoWeighing)
            {
                response.Cancel = false;
            }
            return response;
        }

        /// <summary>
        /// 读卡号后触发查询默认提单
        /// </summary>
        /// <param name="cardId"></param>
        /// <returns></returns>
        public override CustomizePlateResponse ProcessAfterNewCard(string cardId)
        {
            var response = new CustomizePlateResponse();

            // The incomplete-order test is keyed by card id here, not by plate.
            var isFirstWeigh = OrderBll.GetIncompletedOrderByCardId(cardId) == null;
            CurrentCarInfo.CardId = cardId;
            response = new CustomizePlateResponse()
            {
                Cancel = true,
                LEDMessage = cardId + "读卡成功",
                VoiceMessage = cardId + "卡正在核实",
                NotifyMessage = cardId + "卡正在核实"
            };
            // Only digits pass: "00123" continues, "A12" returns at once with Cancel true and no
            // service call.
            if (!Regex.IsMatch(cardId, @"^[0-9]*$"))
            {
                response.LEDMessage = "业务卡格式错误";
                response.VoiceMessage = "业务卡格式错误";
                response.NotifyMessage = "业务卡格式错误";
                return response;
            }
            // The card id is passed where the plate would go, so the service lookup is keyed by
            // card number.
            var result = GetTicketList(cardId, isFirstWeigh);
            if (result?.Code == 1)
            {
                var ticket = isFirstWeigh
                    ? result.Data?.FirstOrDefault(x => x.Valid == 1 && x.Closed == 0 && x.ClientPart >= 0 && x.SettlePart >= 0 && x.AttachMethod != "QP")
                    : result.Data?.FirstOrDefault(x => x.Valid == 1 && x.Closed == 0 && x.ClientPart >= 0 && x.SettlePart >= 0 && x.AttachMethod != "MP");
                TraceLog(string.Format("IsFirstWeigh==>{0}", isFirstWeigh));
                // Unlike the plate path, Cancel is cleared only when a ticket is found, and this
                // method has no manual-weighing override.
                if (ticket != null)
                {
                    var car = ticket?.Lisence;
                    response.CarPlate = car;
                    response.Cancel = false;
                    response.LEDMessage = car + "核实成功" + CardMsg;
                    response.VoiceMessage = car + "卡核实通过" + CardMsg;
                    response.NotifyMessage = car + "卡核实通过" + CardMsg;
                    FillOrderInfoByApiTicket(ticket);
                }
            }
            else
            {
                response.LEDMessage = cardId + "卡核实失败：" + result?.Info + "，请驾驶至手动称重线";
                response.VoiceMessage = cardId + "卡核实失败:" + result?.Info + "，请驾驶至手动称重线";
                response.NotifyMessage = cardId + "卡核实失败:" + result?.Info + "，请驾驶至手动称重线";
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
            var dic = args.DataDic;
            var response = new CustomizeResponse();
            // "Kh" is present only after FillOrderInfoByApiTicket ran for a ticket. Otherwise the
            // save proceeds unless NeedCardId is set.
            if (OrderInfo.ContainsKey("Kh"))
            {
                dic["Kh"] = OrderInfo["Kh"];
            }
            else if (NeedCardId)
            {
                response.Cancel = true;
                response.NotifyMessage = "请设定业务卡号Kh";
                response.VoiceMessage = "请设定业务卡号Kh";
                response.LEDMessage = "请设定业务卡号Kh";
            }
            // This check runs even after the "Kh" check has cancelled. Its message is appended to
            // NotifyMessage, while the voice and LED texts keep only the card-number message.
            if (dic.ContainsKey("CarBrand") && NeedRemark)
            {
                dic.TryGetValue("Remark", out object carBrand);
                if (string.IsNullOrWhiteSpace(carBrand?.ToString()))
                {
                    response.Cancel = true;
                    response.NotifyMessage = response.NotifyMessage + MultiLanguage.Instance.Trans("Remark", string.Empty) + "不能为空";
                }
            }
            return response;
        }

        /// <summary>
        /// 保存后
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public override CustomizeSavedResponse ProcessAfterSaving(string serialNumber)
        {
            var response = new CustomizeSavedResponse();
            try
            {
                // A blank serial number returns an empty response without uploading or touching
                // the status.
                if (!string.IsNullOrWhiteSpace(serialNumber))
                {
                    var result = UploadWeightInfo(serialNumber);
                    if (result?.Code == 1)
                    {
                        // Status 1 marks a successful upload and 2 a failed one; an exception
                        // below leaves the status unchanged.
                        OrderBll.UpdateZCStatus(serialNumber, 1, string.Empty);
                        TraceLog("serialNumber==>" + serialNumber + "==>上传称重信息成功");
                    }
                    else
                    {
                        OrderBll.UpdateZCStatus(serialNumber, 2, string.Empty);
                        TraceLog("serialNumber==>" + serialNumber + "==>上传称重信息失败==>" + result?.Info);
                        // Only a failed upload fills NotifyMessage; success returns an empty
                        // response.
                        response.NotifyMessage = serialNumber + "称重数据上传失败:" + result?.Info;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the status update or logging are logged only, so the caller
                // still gets a normal response.
                ErrorLog("称重数据时异常=>" + ex.Message);
            }
            return response;
        }

        public override void ReUpload()
        {
        }

        public override void Dispose()
        {
            _instance = null;
            base.Dispose();
        }

        /// <summary>
        /// 获取提单列表
        /// </summary>
        /// <returns></returns>
        public DataAutoTickets GetTicketList(string plate, bool isFirstWeigh)
        {
            // Stays null if the call throws. Callers read null as a failed lookup.
            DataAutoTickets result = null;
            try
            {
                // Storage and yard ids are always sent empty, so the lookup rests on the plate or
                // card key alone.
                string storageId = string.Empty;
                string yardId = string.Empty;
                result = ClientService.GetWeighTickets(plate, storageId, yardId);
                TraceLog("GetTicketList==>" + plate + ",storageId==>" + storageId + ",YardId==>" + yardId + "," + (result?.SerializeObject()));
            }
            catch (Exception ex)
            {
                TraceLog("准入验证错误" + CustomizerName + "=>" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 上传过磅信息
        /// </summary>
        /// <returns></returns>
        public DataResult UploadWeightInfo(string serialNumber)
        {
            DataResult result = null;
            // A blank serial number returns null, which ProcessAfterSaving counts as a failure and
            // records as status 2.
            if (!string.IsNullOrWhiteSpace(serialNumber))
            {
                try
                {
                    var order = OrderBll.GetModelByNo(serialNumber);
                    string plate = order?.car_number;
                    var weight = order?.second_weight_value;
                    ModWeight weightinfo = new ModWeight();
                    // With no second weight, only the first weighing exists, sent as position 1
                    // using the gross fields.
                    if (weight == null)
                    {
                        weightinfo.Loader = order.gross_pound_number;
                        weightinfo.Position = 1;
                        weightinfo.Weight = order.gross_weight.Value;
                        weightinfo.Man = order.gross_weighman;
                        weightinfo.Time = order.first_weighing_time;
                        weightinfo.Valid = true;
                        weightinfo.Unitcode = string.Empty;
                    }
                    else
                    {
                        // The lighter reading is the tare. Example: first 30, second 12 gives
                        // isFirst true, so the tare fields are sent; first 12, second 30 sends the
                        // gross fields. Equal weights also take the gross branch.
                        var isFirst = order.first_weight_value.Value > order.second_weight_value.Value;
                        weightinfo.Loader = isFirst ? order.tare_pound_number : order.gross_pound_number;
                        weightinfo.Position = 2;
                        weightinfo.Weight = isFirst ? order.tare_weight.Value : order.gross_weight.Value;
                        weightinfo.Man = isFirst ? order.tare_weighman : order.gross_weighman;
                        weightinfo.Time = order.weighing_time;
                        weightinfo.Valid = true;
                        weightinfo.Unitcode = string.Empty;
                    }
                    // The upload is keyed by the order's card id, not its plate.
                    var cardId = order.card_id;
                    result = ClientService.AddWeighToTicket(weightinfo, cardId);
                    TraceLog("UploadWeightInfo_Param==>" + weightinfo?.SerializeObject() + ",CardId==>" + cardId + "," + "==>Result==>" + result?.SerializeObject());
                }
                catch (Exception ex)
                {
                    // A missing order or empty weight value surfaces here as an exception. Its
                    // HResult becomes a nonzero Code, so callers see a failure.
                    result = new DataResult { Code = (int)ex.HResult, Info = "上传称重信息错误；" + ex.Message };
                    TraceLog("TerminalWebService_UploadWeightInfo_" + CustomizerName + "=>" + ex.Message);
                }
            }
            return result;
        }

        /// <summary>
        /// 重新上传数据
        /// </summary>
        /// <returns></returns>
        public DataResult ReUploadWeightInfo(string serialNumber)
        {
            DataResult result = null;
            try
            {
                var order = OrderBll.GetModelByNo(serialNumber);
                // An unknown serial number sends nothing and returns null.
                if (order != null)
                {
                    string plate = order?.car_number;
                    ModWeight weightinfo = new ModWeight();
                    weightinfo.Loader = order.gross_pound_number;
                    weightinfo.Position = 1;
                    weightinfo.Weight = order.gross_weight.Value;
                    weightinfo.Man = order.gross_weighman;
                    weightinfo.Time = order.first_weighing_time;
                    weightinfo.Valid = true;
                    weightinfo.Unitcode = string.Empty;
                    var cardId = order.card_id;
                    result = ClientService.AddWeighToTicket(weightinfo, cardId);
                    TraceLog("UploadWeightInfo_Param==>" + weightinfo?.SerializeObject() + ",CardId==>" + cardId + "," + "==>Result==>" + result?.SerializeObject());
                    if (order.tare_weight.HasValue)
                    {
                        // Pauses 100 ms between the two calls to the service.
                        Thread.Sleep(100);
                        weightinfo = new ModWeight();
                        weightinfo.Loader = order.tare_pound_number;
                        weightinfo.Position = 2;
                        weightinfo.Weight = order.tare_weight.Value;
                        weightinfo.Man = order.tare_weighman;
                        weightinfo.Time = order.weighing_time;
                        weightinfo.Valid = true;
                        weightinfo.Unitcode = string.Empty;
                        result = ClientService.AddWeighToTicket(weightinfo, cardId);
                        TraceLog("UploadWeightInfo_Param==>" + weightinfo?.SerializeObject() + ",CardId==>" + cardId + "," + "==>Result==>" + result?.SerializeObject());
                    }
                }
            }
            catch (Exception ex)
            {
                result = new DataResult { Code = (int)ex.HResult, Info = "上传称重信息错误；" + ex.Message };
                TraceLog("TerminalWebService_UploadWeightInfo_" + CustomizerName + "=>" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 初始化WebService Client
        /// </summary>
        private void initWebServiceClient()
        {
            try
            {
                // Example: the default base URL plus ApiIService gives the base followed by
                // "/WebPlatform/services/Service".
                string url = WebServiceWSDLUrl + ApiIService;
                var serverpoint = WebServiceHelper.CreateServiceEndpoint(typeof(IService), url, WebServiceHelper.BindingTypes.BasicHttpBinding);
                ClientService = new ServiceClient(serverpoint);
            }
            catch (Exception ex)
            {
                // Failure is only logged; ClientService stays null.
                TraceLog("读取WebSerivce出错 => " + CustomizerName + "=>" + ex.Message);
            }
        }

        /// <summary>
        /// 填充配置信息
        /// </summary>
        /// <param name="bill"></param>
        private void FillOrderInfoByApiTicket(AutoTicket bill)
        {
            if (bill != null)
            {
                OrderInfo["Kh"] = bill.CardNum;
                // Business type 2 is treated as a purchase: SettlePart is the supplier and
                // ClientPart the customer. Any other type is a sale and swaps the two.
                if (bill.BusinessType == 2)
                {
                    OrderInfo["CarType"] = "采购订单";
                    OrderInfo["SupplierID"] = bill.SettlePart;
                    OrderInfo["CustomerID"] = bill.ClientPart;
                }
                else
                {
                    OrderInfo["CarType"] = "销售订单";
                    OrderInfo["SupplierID"] = bill.ClientPart;
                    OrderInfo["CustomerID"] = bill.SettlePart;
                }
                OrderInfo["ProductName"] = bill.ProductName;
                OrderInfo["Remark"] = bill.Remark;
                TraceLog("FillOrderInfoApi()==>" + OrderInfo.SerializeObject(false));
            }
        }
    }
}
