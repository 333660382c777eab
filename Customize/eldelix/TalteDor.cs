/*
 * Connects a weighbridge to a remote ticket web service. When a plate is recognized or a card is
 * read, it asks the service for the vehicle's tickets. It picks one ticket by its Position and by
 * whether the vehicle already has an incomplete weighing, then caches that ticket's card, parties,
 * product and remark in OrderInfo. BeforeSaving copies the cached card into the record being saved
 * and can block the save. AfterSaved pushes the saved weighing back to the service and marks the
 * record as pushed or failed.
 */
using Weighing;
using Newtonsoft.Json;
using System;
using System.Text.RegularExpressions;
using Weighing.BLL;
using Weighing.Entity;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Linq;

namespace Customize.eldelix
{
    /// <summary>
    /// 客户自定义
    /// </summary>
    [CustomizeKey("68B7A338-1BEC-42C6-9A5B-C7CBBD87CC0F", "中控一卡通")]
    public class TalteDor : Customizer
    {
        #region Params

        /// <summary>
        /// Proxy built by InitializeWebService during construction. It stays null if that setup
        /// throws; every later service call then throws, and the calling method catches and logs
        /// it, so lookups return null and uploads return an error result.
        /// </summary>
        private ServiceClient Client;

        /// <summary>
        /// 地磅地磅卡验证成功消息
        /// </summary>
        [Option("GARTAVIKCardMsg")]
        public string CardMsg { get; set; } = "ID卡验证成功,可以过磅!";

        /// <summary>
        /// 地磅过磅备注必填
        /// </summary>
        [Option("GARTAVIKNeedRemark")]
        public bool NeedRemark { get; set; }

        /// <summary>
        /// 云平台数据接口之车牌识别免校验
        /// </summary>
        [Option("GARTAVIKNoApiAccessByPlate")]
        public bool NoApiAccessByPlate { get; set; }

        /// <summary>
        /// 卡必填
        /// </summary>
        [Option("GARTAVIKNeedCardId")]
        public bool NeedCardId { get; set; }

        /// <summary>
        /// WSDL访问地址，类似这样“http://127.0.0.1/v2.0/service.asmx”
        /// </summary>
        [Option("GARTAVIKWebServiceWSDL")]
        public string WebServiceWSDLUrl { get; set; } = "http://127.0.0.1/v2.0/service.asmx";

        /// <summary>
        /// 云平台数据ApiService
        /// </summary>
        public string ApiIService
        {
            get
            {
                // Appended to WebServiceWSDLUrl to form the endpoint address in
                // InitializeWebService.
                return "?/IService";
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Private, so Instance is the only object. Instance field initializers, including the
        /// WebServiceWSDLUrl default and _bll, run before this body. The client is therefore built
        /// from the property's initial value, and this code does not rebuild it if the property
        /// changes later.
        /// </summary>
        private TalteDor()
        {
            InitializeWebService();
        }

        /// <summary>
        /// 保证惟一性
        /// </summary>
        public static readonly TalteDor Instance = new TalteDor();
        private weight_informationBLL _bll = weight_informationBLL.Instance;

        /// <summary>
        /// 车牌自动识别处理
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public override CustomizePlateResponse AfterNewPlate(PlateInfo info)
        {
            // The plate is stored in CurrentCarInfo before any check, so it is kept even on the
            // early return below. Cancel starts true: the plate is rejected unless the lookup
            // succeeds, the option skips the lookup, or weighing is not automatic.
            var plate = info.Plate;
            var response = new CustomizePlateResponse { Cancel = true };
            CurrentCarInfo.CarNumber = plate;
            if (NoApiAccessByPlate)
            {
                response.Cancel = false;
                return response;
            }
            // 车牌识别自动识别读取称重数据库状态
            var isFirstWeigh = _bll.GetIncompletedOrderByCarNumber(plate) == null;
            // A vehicle with no incomplete order counts as on its first weighing, and this flag
            // decides which ticket Positions are accepted below.
            response = new CustomizePlateResponse { Cancel = true, Led = plate + "车牌识别成功", Voice = plate + "车牌识别成功", Notify = plate + "车牌识别成功" };
            // A null result (the lookup threw) or any Code other than 1 goes to the failure
            // branch, where the missing Info shows as an empty string.
            var ret = GetTicketList(plate, isFirstWeigh);
            if (ret?.Code == 1)
            {
                response.Cancel = false;
                response.Led = plate + "读取提货单成功";
                response.Voice = plate + "读取提货单成功";
                response.Notify = plate + "读取提货单成功";
                AutoTicket ticket = null;
                // A first weighing takes the first ticket whose Position is 1 or 3; a later
                // weighing takes one whose Position is 2 or 5. For example, tickets at Positions 2
                // and 3 on a first weighing yield the Position 3 ticket. With no match, Cancel is
                // already false but OrderInfo is left as it was.
                if (isFirstWeigh)
                {
                    ticket = ret.Data?.FirstOrDefault(r => r.Position == 1 || r.Position == 3);
                }
                else
                {
                    ticket = ret.Data?.FirstOrDefault(r => r.Position == 2 || r.Position == 5);
                }
                LogHelper.Customize($"IsFirstWeigh: {isFirstWeigh}, Data: {ticket?.ToJson("data")}");
                if (ticket != null)
                {
                    response.CarPlate = ticket?.Lisence;
                    // Caches the ticket so BeforeSaving can take its card number for the saved
                    // record.
                    UpdateOrderInfo(ticket);

                }
            }
            else
            {
                response.Led = plate + "车牌验证失败," + ret?.Info + ",请联系管理员";
                response.Voice = plate + "车牌验证失败," + ret?.Info + ",请联系管理员";
                response.Notify = plate + "车牌验证失败," + ret?.Info + ",请联系管理员";
            }
            // When weighing is not automatic, the plate is never rejected, even after a failed
            // lookup; only the messages report the failure.
            if (!IMain.IsAutoWeighing)
            {
                response.Cancel = false;
            }
            return response;
        }

        /// <summary>
        /// 卡号自动识别处理
        /// </summary>
        /// <param name="cardId"></param>
        /// <returns></returns>
        public override CustomizePlateResponse AfterCardReceived(string cardId)
        {
            var response = new CustomizePlateResponse();

            // 卡号读取称重数据库状态
            var isFirstWeigh = _bll.GetIncompletedOrderByCardId(cardId) == null;
            CurrentCarInfo.RemoteCardNumber = cardId;
            // Replaces the response built above. Cancel stays true until a matching ticket is
            // found, so a successful lookup with no matching Position still rejects the card while
            // showing the read-success message.
            response = new CustomizePlateResponse { Cancel = true, Led = cardId + "卡号读取成功", Voice = cardId + "卡号读取成功", Notify = cardId + "卡号读取成功" };
            // Only digits pass, and an empty string also matches because of the * quantifier:
            // "0012" passes, while "A012" is rejected before any service call. The card number and
            // incomplete-order lookup above have already run by this point.
            if (!Regex.IsMatch(cardId, "^[0-9]*$"))
            {
                response.Led = "卡号格式错误";
                response.Voice = "卡号格式错误";
                response.Notify = "卡号格式错误";
                return response;
            }
            // The card number is sent to the service in its card parameter.
            var ret = GetTicketListByCard(cardId);
            if (ret?.Code == 1)
            {
                AutoTicket ticket = null;
                // Same Position rule as plate handling, but here Cancel is cleared only when a
                // ticket actually matches.
                if (isFirstWeigh)
                {
                    ticket = ret.Data?.FirstOrDefault(r => r.Position == 1 || r.Position == 3);
                }
                else
                {
                    ticket = ret.Data?.FirstOrDefault(r => r.Position == 2 || r.Position == 5);
                }
                LogHelper.Customize($"IsFirstWeigh: {isFirstWeigh}");
                if (ticket != null)
                {
                    var plateNumber = ticket?.Lisence;
                    response.CarPlate = plateNumber;
                    response.Cancel = false;
                    response.Led = plateNumber + "读取提货单成功," + CardMsg;
                    response.Voice = plateNumber + "读取提货单成功," + CardMsg;
                    response.Notify = plateNumber + "读取提货单成功," + CardMsg;
                    UpdateOrderInfo(ticket);
                }
            }
            else
            {
                response.Led = cardId + "卡号验证失败," + ret?.Info + ",请联系管理员";
                response.Voice = cardId + "卡号验证失败," + ret?.Info + "，请联系管理员";
                response.Notify = cardId + "卡号验证失败," + ret?.Info + "，请联系管理员";
            }
            return response;
        }

        /// <summary>
        /// 保存地磅称重记录之前
        /// </summary>
        /// <param name="args"></param>
        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            // Relies on OrderInfo having been filled by UpdateOrderInfo from an earlier plate or
            // card event. When no cached CardId exists and NeedCardId is set, the save is
            // cancelled.
            var saveDic = args.Dic;
            var response = new CustomizeResponse();
            if (OrderInfo.ContainsKey("CardId"))
            {
                saveDic["card_id"] = OrderInfo["CardId"];
            }
            else if (NeedCardId)
            {
                response.Cancel = true;
                response.Notify = "预刷卡数据错误";
                response.Voice = "预刷卡数据错误";
                response.Led = "无预刷卡数据";
            }
            // Runs only when the record carries a remarks entry. Notify is appended to, so when
            // both checks fail it holds the card message followed by the remarks message.
            if (saveDic.ContainsKey("remarks") && NeedRemark)
            {
                saveDic.TryGetValue("remarks", out object remark);
                if (string.IsNullOrWhiteSpace(remark?.ToString()))
                {
                    response.Cancel = true;
                    response.Notify += MultiLanguage.Instance.Trans("remarks") + "不能为空";
                }
            }
            return response;
        }

        /// <summary>
        /// 保存地地磅称重记录之后
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public override SavedResponse AfterSaved(string serialNumber)
        {
            SavedResponse response = new SavedResponse();
            try
            {
                // A blank serial number skips the upload and returns an empty response.
                if (!string.IsNullOrWhiteSpace(serialNumber))
                {
                    DataResult ret = UploadWeightInfo(serialNumber);
                    // The status becomes 1 only for Code 1. A null result, or the exception result
                    // built in UploadWeightInfo, sets status 2 and puts a notice on the response.
                    if (ret?.Code == 1)
                    {
                        _bll.UpdateZCStatus(serialNumber, 1, string.Empty);
                        LogHelper.Customize($"{nameof(UploadWeightInfo)}, 编号:{serialNumber},推送成功");
                    }
                    else
                    {
                        _bll.UpdateZCStatus(serialNumber, 2, string.Empty);
                        LogHelper.Customize($"{nameof(UploadWeightInfo)}, 编号:{serialNumber},推送失败,{ret?.Info}");
                        response.Notify = $"{serialNumber},推送失败,{ret?.Info}";
                    }
                }
            }
            catch (Exception ex)
            {
                // UploadWeightInfo catches its own exceptions, so only failures from the status
                // update or logging reach here; the response is returned without a notice.
                LogHelper.Error("称重数据接入帮助提示:" + ex.Message);
            }
            return response;
        }

        /// <summary>
        /// 重新推送
        /// </summary>
        public override void ReUpload()
        {

        }

        /// <summary>
        /// 获取提货单列表
        /// </summary>
        /// <param name="plate"></param>
        /// <param name="isFirstWeigh"></param>
        /// <returns></returns>
        public DataAutoTickets GetTicketList(string plate, bool isFirstWeigh)
        {
            DataAutoTickets data = null;
            try
            {
                // Queries by plate alone, passing empty card and ticket-number arguments. An
                // exception is logged and null is returned, which callers treat as a failed
                // lookup.
                var strCardId = string.Empty;
                var strWtno = string.Empty;
                data = Client.GetWeighTickets(plate, strCardId, strWtno);
                LogHelper.Customize($"Plate: {plate}, CardId: {strCardId}, Wtno: {strWtno}, Response: {data?.ToJson("data")}");
            }
            catch (Exception ex)
            {
                LogHelper.Customize("获取提货单列表发生异常: " + ex.Message);
            }
            return data;
        }

        private DataAutoTickets GetTicketListByCard(string cardId)
        {
            DataAutoTickets data = null;
            try
            {
                // The same service call as the plate lookup, with the card in the second argument
                // and the other two empty.
                data = Client.GetWeighTickets(string.Empty, cardId, string.Empty);
                LogHelper.Customize($"CardId: {cardId}, Response: {data?.ToJson("data")}");
            }
            catch (Exception ex)
            {
                LogHelper.Customize("获取提货单列表发生异常: " + ex.Message);
            }
            return data;
        }

        /// <summary>
        /// 数据上传
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public DataResult UploadWeightInfo(string serialNumber)
        {
            DataResult data = null;
            // Returns null for a blank serial number, and AfterSaved then marks the record as
            // failed.
            if (!string.IsNullOrWhiteSpace(serialNumber))
            {
                try
                {
                    weight_informationEntity weighInfo = _bll.GetModelByNo(serialNumber);
                    ModWeight mod;
                    // With no second weight, Position 1 is sent with the gross pound, weight,
                    // weighman and first weighing time.
                    if (weighInfo.second_weight_value == null)
                    {
                        mod = new ModWeight
                        {
                            Loader = weighInfo.gross_pound_number,
                            Position = 1,
                            Weight = weighInfo.gross_weight.Value,
                            Man = weighInfo.gross_weighman,
                            Time = weighInfo.first_weighing_time,
                            Valid = true,
                            Unitcode = string.Empty,
                        };
                    }
                    else
                    {

                        // If the first weight is larger, the tare pound, weight and weighman are
                        // sent; otherwise the gross ones are. For example, first 30000 and second
                        // 12000 sends the tare values, while first 12000 and second 30000, or two
                        // equal weights, send the gross values.
                        var isFirst = weighInfo.first_weight_value.Value > weighInfo.second_weight_value.Value;
                        mod = new ModWeight
                        {
                            Loader = isFirst ? weighInfo.tare_pound_number : weighInfo.gross_pound_number,  // 磅号
                            Position = 2,  // 称重次数
                            Weight = isFirst ? weighInfo.tare_weight.Value : weighInfo.gross_weight.Value,// 重量
                            Man = isFirst ? weighInfo.tare_weighman : weighInfo.gross_weighman,  // 称重人员
                            Time = weighInfo.weighing_time,  // 称重时间
                            Valid = true,  // 保留字段
                            Unitcode = string.Empty, // 保留字段
                        };
                    }
                    var cardNumber = weighInfo.card_id;// 卡号
                    data = Client.AddWeighToTicket(mod, cardNumber);
                    LogHelper.Customize($"Mod: {mod?.ToJson("data")}, Card: {cardNumber}, Response: {data?.ToJson("data")}");

                }
                catch (Exception ex)
                {
                    // A missing record, or a null weight whose .Value throws, ends here. It
                    // becomes a result carrying the exception's HResult and message, so AfterSaved
                    // can report it.
                    data = new DataResult()
                    {
                        Code = ex.HResult,
                        Info = "称重数据接入发生异常: " + ex.Message
                    };
                    LogHelper.Customize("数据推送异常: " + ex.Message);
                }
            }
            return data;
        }

        /// <summary>
        /// 初始化webservice服务
        /// </summary>
        private void InitializeWebService()
        {
            try
            {
                // The endpoint is the configured URL with ApiIService appended, created for
                // IService over BasicHttpBinding.
                var serviceUrl = WebServiceWSDLUrl + ApiIService;
                var serviceEndpoint = WebServiceHelper.CreateServiceEndpoint(typeof(IService), serviceUrl, WebServiceHelper.BindingTypes.BasicHttpBinding);
                Client = new ServiceClient(serviceEndpoint);
            }
            catch (Exception ex)
            {
                LogHelper.Customize("初始化WebService服务发生异常: " + ex.Message);
            }
        }

        /// <summary>
        /// 缓存业务数据
        /// </summary>
        /// <param name="ticket"></param>
        private void UpdateOrderInfo(AutoTicket ticket)
        {
            // Overwrites the same six keys on each call; the CardId and remarks keys are the ones
            // BeforeSaving reads back.
            if (ticket != null)
            {
                OrderInfo["CardId"] = ticket.CardNum;
                // BusinessType 2 is recorded as 销售, with SettlePart as Client and ClientPart as
                // Operator. Any other value is recorded as 采购, with the two parts swapped.
                if (ticket.BusinessType == 2)
                {
                    OrderInfo["BusinessType"] = "销售";
                    OrderInfo["Client"] = ticket.SettlePart;
                    OrderInfo["Operator"] = ticket.ClientPart;
                }
                else
                {
                    OrderInfo["BusinessType"] = "采购";
                    OrderInfo["Client"] = ticket.ClientPart;
                    OrderInfo["Operator"] = ticket.SettlePart;
                }
                OrderInfo["Product"] = ticket.ProductName;
                OrderInfo["remarks"] = ticket.Remark;
                LogHelper.Customize("更新缓存数据: " + OrderInfo.ToJson("data"));
            }
        }
        #endregion
    }
}
