/*
 * Runs the payment terminal check-in under a static lock. It sends the stored serial number,
 * secret and device id through WoSaiPayUtil.CheckIn. On success it saves the returned serial
 * number, key and check-in time back to the shared options. An exception, an error message or a
 * null response ends in false.
 */
using System;

namespace Weighing.BLL.Payment
{
    public class PayHelper
    {
        private static readonly object locker = new object();

        private static readonly SysOptions _sysop = SysOptions.Instance;

        /// <summary>
        /// 终端商户签到
        /// 每台付钱被商户管理软件都需要签到。
        /// 调用此方法会自动存储  PaymentApiSN PaymentApiSecret
        /// </summary>
        public static bool CheckIn()
        {
            try
            {
                lock (locker)
                {
                    // When MqttPaymentStatus is set, no check-in is attempted and the call reports
                    // false.
                    if (_sysop.MqttPaymentStatus) return false;
                    Newtonsoft.Json.Linq.JObject response;
                    string terminal_sn = _sysop.PaymentApiSN;
                    string terminal_key = _sysop.PaymentApiSecret;
                    string terminal_sn_2 = _sysop.PaymentDeviceId;
                    // An empty device id is replaced with a fixed fallback value before the call.
                    if (terminal_sn_2.IsEmpty())
                    {
                        terminal_sn_2 = "123";
                    }
                    response = WoSaiPayUtil.CheckIn(terminal_key, terminal_sn, terminal_sn_2);
                    // The response is cloned so that masking terminal_key for the log leaves the
                    // original intact for reading below.
                    Newtonsoft.Json.Linq.JObject logResponse = response?.DeepClone() as Newtonsoft.Json.Linq.JObject;
                    if (logResponse?["terminal_key"] != null) logResponse["terminal_key"] = "***";
                    LogHelper.Debug("返回结果：" + logResponse);
                    if (response != null)
                    {
                        if (response["err_msg"] != null)
                        {
                            LogHelper.Error("签到失败：");
                            return false;
                        }
                        // A missing terminal_sn or terminal_key makes ToString throw, which the
                        // catch logs and turns into false before anything is saved.
                        terminal_sn = response["terminal_sn"].ToString();
                        terminal_key = response["terminal_key"].ToString();
                        LogHelper.Debug("终端编号：" + terminal_sn);
                        _sysop.LastCheckIn = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        _sysop.PaymentApiSecret = terminal_key;
                        _sysop.PaymentApiSN = terminal_sn;
                        OptionsHelper.Save(_sysop);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("签到失败：", ex);
            }
            return false;

        }
    }
}
