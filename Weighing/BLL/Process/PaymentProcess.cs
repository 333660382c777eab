/*
 * Drives one payment at a time through PaymentStatusEnum states and reports progress through the
 * IMain given to the constructor. BeginPayment stores the payment, sets Waiting and prompts the
 * user, but only while the status is still the default. ReceivePayCode accepts a scanned code only
 * in Waiting, marks the payment Pending and submits it through WeightPaymentBLL. It then either
 * settles the status or polls QueryPaymentResult. GetPaymentResult instead polls the clients
 * registered through AddClient via DownloadData. Reset returns every field to its starting value
 * so the next BeginPayment can begin a new payment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.BLL.Process
{
    public class PaymentProcess
    {
        /// <summary>
        /// Receives every progress message; it may be null, in which case messages are dropped.
        /// </summary>
        private IMain processMessage = null;

        private static SysOptions options = SysOptions.Instance;

        /// <summary>
        /// 支付重试次数
        /// </summary>
        private int _RetryCount = 180;

        /// <summary>
        /// 已重试次数
        /// </summary>
        private int RetryCount = 0;

        /// <summary>
        /// 款项确认状态
        /// </summary>
        private bool _isMoneyConfirmed;

        /// <summary>
        /// 付款状态
        /// </summary>
        private PaymentStatusEnum _paymentStatus;

        private bool _hideWeight;

        /// <summary>
        /// 待支付的过磅信息
        /// </summary>
        private WeightPaymentModel _payingWeight = new WeightPaymentModel();

        /// <summary>
        /// 已注册的客户端
        /// </summary>
        private Dictionary<string, ModifyCarPlanModel> Clients = new Dictionary<string, ModifyCarPlanModel>();

        // MultiLanguage
        private readonly MultiLanguage multiLanguage = MultiLanguage.Instance;

        public PaymentProcess(IMain processMessage)
        {
            this.processMessage = processMessage;
        }

        public bool IsMoneyConfirmed
        {
            get { return _isMoneyConfirmed; }
            set { _isMoneyConfirmed = value; }
        }
        public PaymentStatusEnum PaymentStatus
        {
            get { return _paymentStatus; }
            set { _paymentStatus = value; }
        }
        public WeightPaymentModel PayingWeight
        {
            get { return _payingWeight; }
        }
        /// <summary>
        /// Registers a client for GetPaymentResult to poll; a repeated client_sn keeps its first
        /// model.
        /// </summary>
        public void AddClient(string client_sn, ModifyCarPlanModel model)
        {
            if (!Clients.ContainsKey(client_sn))
            {
                Clients.Add(client_sn, model);
            }
        }

        public bool HideWeight { get => _hideWeight; set => _hideWeight = value; }

        /// <summary>
        /// 开始付款
        /// </summary>
        public void BeginPayment(WeightPaymentModel paymentInfo)
        {
            try
            {
                // Clearing first means clients registered for an earlier payment are not polled
                // for this one.
                Clients.Clear();
                LogHelper.Trace($"进入扫码支付逻辑:{Json.ToJson(paymentInfo, "yyyy-MM-dd HH:mm:ss")}");
                if (paymentInfo == null)
                {
                    // This message is shown only when RetryCount is a multiple of 10. Because
                    // finally still counts this call, a caller retrying with null input sees it on
                    // the first call and then on every tenth.
                    ProcessPaymentInf(multiLanguage.Trans("BeginPayment", "入参不能为空") ?? string.Empty, 10);
                    return;
                }
                if (paymentInfo.amount <= 0)
                {
                    ProcessPaymentInf(multiLanguage.Trans("BeginPayment", "付款金额不能为0") ?? string.Empty, 10);
                    return;
                }
                // Only the default status starts a payment; in any other state the call falls
                // through to finally, which counts it toward the retry limit.
                if (this.PaymentStatus == default(PaymentStatusEnum))
                {
                    _payingWeight = paymentInfo;

                    RetryCount = 0;
                    this.PaymentStatus = PaymentStatusEnum.Waiting;

                    // With ManualPay off, the amount is shown in currency format with two
                    // decimals; with it on, the user is asked to scan the QR code.
                    if (!options.ManualPay)
                    {
                        ProcessPaymentInf(multiLanguage.Trans("BeginPayment", "正在付款") + "\r\n\r\n" + paymentInfo.amount.ToString("C2") + multiLanguage.Trans("BeginPayment2", "，请稍候"), true);
                    }
                    else
                    {
                        ProcessPaymentInf(multiLanguage.Trans("Please_Scan_the_QRCode", "请扫描二维码进行付款") ?? string.Empty, true);
                    }

                }
                return;
            }
            catch (Exception ex)
            {
                LogHelper.Error("收货支付出错", ex);
                ProcessPaymentInf(multiLanguage.Trans("QRCodeError", "付款出错，请联系管理员") ?? string.Empty, true);
                // Raises RetryCount to at least 170, so finally leaves it at 171. Ten more calls
                // that don't restart the payment then take it to 181, past the limit of 180, and
                // the status becomes Failed.
                ProcessRetryCount(10);
            }
            finally
            {
                // Every call that ends without Paid counts one retry, including the early returns;
                // once RetryCount exceeds 180 the status turns Failed.
                if (this.PaymentStatus != PaymentStatusEnum.Paid)
                {
                    // 已重试次数
                    RetryCount++;
                    if (RetryCount > _RetryCount)
                    {
                        PaymentStatus = PaymentStatusEnum.Failed;
                    }
                }
            }
        }

        /// <summary>
        /// 接收付款码
        /// </summary>
        /// <param name="payCode"></param>
        public void ReceivePayCode(string payCode)
        {
            try
            {
                if (payCode.IsEmpty())
                {
                    ProcessPaymentInf(multiLanguage.Trans("QRCodeError", "付款码为空，付款失败") ?? string.Empty, RetryCount);
                    return;
                }

                // Codes received in any other state are ignored. Moving to Pending before the
                // remote call keeps a second code from being submitted for the same payment.
                if (PaymentStatus == PaymentStatusEnum.Waiting)
                {
                    PaymentStatus = PaymentStatusEnum.Pending; //付款中
                    _payingWeight.paymentCode = payCode;

                    var ret = WeightPaymentBLL.Instance.CodePayment(_payingWeight);
                    if (ret.Code == ResultCode.ok)
                    {
                        if (ret.Data.PaidStatus == (int)PaymentStatusEnum.Paid)
                        {
                            PaymentStatus = PaymentStatusEnum.Paid;
                        }
                        else if (ret.Data.PaidStatus == (int)PaymentStatusEnum.Failed)
                        {
                            ProcessPaymentInf(multiLanguage.Trans("BeginPayment3", "付款失败") ?? string.Empty, true);
                            // A failed charge goes back to Waiting so that another code can be
                            // scanned.
                            PaymentStatus = PaymentStatusEnum.Waiting;
                        }
                        else
                        {
                            // The charge is neither paid nor failed yet, so the status is polled
                            // by the returned serial number, once a second, for up to
                            // options.PaymentTimeout attempts.
                            QueryPaymentResult(ret.Data.paySerialNumber, options.PaymentTimeout);
                        }
                    }
                    else
                    {
                        ProcessPaymentInf(multiLanguage.Trans("BeginPayment3", "付款失败") ?? string.Empty, true);
                        PaymentStatus = PaymentStatusEnum.Waiting;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("收货支付出错", ex);
                ProcessPaymentInf(multiLanguage.Trans("QRCodeError", "付款出错，请联系管理员") ?? string.Empty, true);
                ProcessRetryCount(10);
            }
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            Clients.Clear();
            RetryCount = 0;
            _payingWeight = new WeightPaymentModel();
            PaymentStatus = default(PaymentStatusEnum);
            // IsMoneyConfirmed starts true when the IsMoneyDiag option is off and false when it is
            // on.
            IsMoneyConfirmed = !options.IsMoneyDiag;
            this.processMessage?.HideProcessMsg();

        }

        /// <summary>
        /// Holds the time of the last throttled warning and is shared by ShowPaymentState and
        /// GetPaymentResult. It starts at construction, so neither shows the warning within five
        /// seconds of creating the object.
        /// </summary>
        DateTime scanContinueTime = DateTime.Now;
        public void ShowPaymentState(string item = "ConfrimResult")
        {
            var curTime = DateTime.Now;
            // Shows the warning at most once every five seconds; calls in between do nothing.
            if (curTime.AddSeconds(-5) > scanContinueTime)
            {
                scanContinueTime = curTime;
                ProcessPaymentInf(multiLanguage.Trans(item, "连续扫描将导致付款失败") ?? string.Empty, true);
            }
        }

        /// <summary>
        /// 查询付款结果
        /// </summary>
        public void GetPaymentResult(ModifyCarPlanModel planModel,int qty)
        {
            // count goes up once per client polled, not once per pass, so qty caps the total
            // number of queries. A pass that counts no client still counts once.
            var count = 0;
            while (count < qty)
            {
                var passStart = count;
                var curTime = DateTime.Now;
                if (curTime.AddSeconds(-5) > scanContinueTime)
                {
                    scanContinueTime = curTime;
                    ProcessPaymentInf(multiLanguage.Trans("QRCodeResult", "连续扫描将导致付款失败") ?? string.Empty, true);
                }

                //判断客户端状态
                foreach (var Client in Clients.ToArray())
                {
                    LogHelper.Debug(string.Format("{0} car：{1} {2} loop:{3} {4}", multiLanguage.Trans("BillPayment2", "查询付款中"), planModel.carNumber, multiLanguage.Trans("QueryPayment", "结果，请勿操作"), Client.Key, this.Clients.Count));
                    //获取付款状态
                    var paymentapyresult = DownloadData.Instance.QueryPayment(Client.Key);
                    if (paymentapyresult != null)
                    {
                        // An OrderStatus of 3 counts as paid: the reported amount is copied into
                        // planModel and the poll ends at once.
                        if (paymentapyresult.OrderStatus == 3)
                        {
                            planModel.amount = paymentapyresult.Amount;
                            PaymentStatus = PaymentStatusEnum.Paid;
                            ProcessPaymentInf(multiLanguage.Trans("BillPayment3", "付款成功") ?? string.Empty, true);
                            return;
                        }
                        else if (paymentapyresult.OrderStatus == (int)PaymentStatusEnum.Failed)
                        {

                            ProcessPaymentInf(multiLanguage.Trans("BeginPayment3", "付款失败") ?? string.Empty, true);
                            PaymentStatus = PaymentStatusEnum.Failed;
                            break;
                        }
                        else if (paymentapyresult.OrderStatus == (int)PaymentStatusEnum.NoPayment)
                        {
                            ProcessPaymentInf(multiLanguage.Trans("BeginPayment5", "付款失败") + "\r\n\r\n", true);
                            PaymentStatus = PaymentStatusEnum.Failed;
                            break;
                        }
                        else
                        {
                            PaymentStatus = PaymentStatusEnum.Waiting;
                        }
                    }

                    //继续等待
                    count++;
                    if (count < qty)
                    {
                        Thread.Sleep(1000);
                    }
                }
                // With no clients registered, each pass counts once and sleeps a second. For
                // example, qty 5 gives four one-second sleeps before the query-failure message.
                if (count == passStart)
                {
                    count++;
                    if (count < qty)
                    {
                        Thread.Sleep(1000);
                    }
                }
            }


            // Running out of attempts leaves the status at Waiting and asks the user to retry.
            if (count >= qty)
            {
                PaymentStatus = PaymentStatusEnum.Waiting;
                ProcessPaymentInf(multiLanguage.Trans("BillPayment2Retry", "查询失败，请重试") ?? string.Empty, true);
                return;
            }
        }

        /// <summary>
        /// 查询重试
        /// </summary>
        public void QueryPaymentResult(string paymentCode, int retrys)
        {
            // Tries up to retrys times, one second apart, with no sleep after the last try. For
            // example, retrys 3 queries at about 0, 1 and 2 seconds. A Paid or Failed result stops
            // early, with Failed going back to Waiting; any other result keeps waiting.
            var count = 0;
            while (count < retrys)
            {
                ProcessPaymentInf(multiLanguage.Trans("QRCodeResult", "连续扫描将导致付款失败") ?? string.Empty, true);
                var ret = WeightPaymentBLL.Instance.QueryPaymentStatus(paymentCode);
                if (ret == PaymentStatusEnum.Paid)
                {
                    PaymentStatus = PaymentStatusEnum.Paid; //支付成功
                    ProcessPaymentInf(multiLanguage.Trans("BillPayment3", "付款成功") ?? string.Empty, true);
                    break;
                }
                else if (ret == PaymentStatusEnum.Failed)
                {

                    ProcessPaymentInf(multiLanguage.Trans("BeginPayment3", "付款失败") ?? string.Empty, true);
                    PaymentStatus = PaymentStatusEnum.Waiting;
                    break;
                }

                //继续等待
                count++;
                if (count < retrys)
                {
                    Thread.Sleep(1000);
                }
            }

            // Count reaches retrys only when the loop runs out; an early break leaves it below
            // retrys.
            if (count >= retrys)
            {
                PaymentStatus = PaymentStatusEnum.Waiting;
                ProcessPaymentInf(multiLanguage.Trans("BillPayment2Retry", "查询失败，请重试") ?? string.Empty, true);
            }
        }


        /// <summary>
        /// 设置重试
        /// </summary>
        /// <param name="qty"></param>
        private void ProcessRetryCount(int qty)
        {
            // Never lowers RetryCount. With qty 10 the floor is 170, so ten more counted calls
            // stay within the 180 limit and the eleventh passes it.
            var max = _RetryCount - qty;
            if (RetryCount < max)
            {
                RetryCount = max;
            }
        }

        /// <summary>
        /// The append flag is passed unchanged to IMain.ShowProcessMsg.
        /// </summary>
        private void ProcessPaymentInf(string msg, bool append)
        {
            if (this.processMessage != null)
            {
                this.processMessage.ShowProcessMsg(msg, append);
            }
        }


        /// <summary>
        /// Throttles repeated messages by RetryCount. With delayCount 10, the message appears when
        /// RetryCount is 0, 10, 20 and so on, and always without append.
        /// </summary>
        private void ProcessPaymentInf(string msg, int delayCount)
        {
            if (RetryCount % delayCount == 0)
            {
                ProcessPaymentInf(msg, false);
            }
        }


    }
}
