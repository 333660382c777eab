/*
 * Takes one payment through WoSaiPayUtil and maps the gateway reply to a PaymentResult. Pay starts
 * from Failure, converts yuan to fen, and calls the gateway with the secret and terminal serial
 * from SysOptions. It then reads err_code and the result object: USERPAYING gives Unknown,
 * otherwise the result status chooses Success, Unknown or the default Failure. Exceptions inside
 * the call are logged and returned as a Failure message.
 */
using System;
using Weighing;
using Weighing.BLL.Payment;

namespace Alvimex.Pay
{
    /// <summary>
    /// 收钱吧付款码支付：经主程序的 WoSaiPayUtil 下单，终端号与密钥取自系统设置（签到后保存的 PaymentApiSN / PaymentApiSecret）。
    /// </summary>
    public class WoSaiPay : ICodePay
    {
        public static readonly WoSaiPay Instance = new WoSaiPay();

        private WoSaiPay()
        {
        }

        /// <summary>
        /// 用付款码收款。金额按元传入，网关按分收取，不足 1 分按 1 分。
        /// </summary>
        public PaymentResult Pay(PaymentRequest request)
        {
            // Failure is the default, so any path that sets nothing else reports failure,
            // including a null request, which throws inside the try.
            var result = new PaymentResult { ClientOrder = request?.ClientOrder, Status = PaymentStatus.Failure };
            try
            {
                var opt = SysOptions.Instance;
                // Rounding is half away from zero: 12.345 yuan becomes 1234.5 and then 1235 fen,
                // while 0.004 yuan becomes 0 and is raised to 1.
                var fen = (int)Math.Round(request.Amount * 100, MidpointRounding.AwayFromZero);
                if (fen < 1) fen = 1;
                var response = WoSaiPayUtil.Pay(opt.PaymentApiSecret, opt.PaymentApiSN, request.ClientOrder, fen.ToString(), request.PaymentCode,
                    request.Subject, "InterfaceMan", Weighing.BLL.Payment.EnumHelper.GetValue(PayWay.Default));
                var errCode = response?["err_code"]?.ToString();
                var data = response?["result"];
                // The message uses err_code_des first, then error_message, then the bare error
                // code.
                result.Message = response?["err_code_des"]?.ToString() ?? response?["error_message"]?.ToString() ?? errCode;
                result.PaymentId = data?["sn"]?.ToString();
                result.PaymentWay = data?["payway"]?.ToString();
                if (errCode == "USERPAYING")
                {
                    // 顾客尚在确认，结果未定
                    result.Status = PaymentStatus.Unknown;
                }
                else if (errCode != "SYSTEMERROR" && errCode != "FAIL" && data != null && data.HasValues)
                {
                    // When err_code is SYSTEMERROR or FAIL, or the result is empty, the status
                    // stays Failure. Within a usable result, SUCCESS means success, the four
                    // listed final statuses keep Failure, and any other status, including a
                    // missing one, is Unknown.
                    var status = data["status"]?.ToString();
                    if (status == "SUCCESS")
                        result.Status = PaymentStatus.Success;
                    else if (status != "EXCEPTION_FAILURE" && status != "FAILURE" && status != "REVOKED" && status != "CLOSED")
                        result.Status = PaymentStatus.Unknown;
                }
            }
            catch (Exception ex)
            {
                result.Message = "支付异常:" + ex.Message;
                LogHelper.Error("付款码支付异常", ex);
            }
            return result;
        }
    }
}
