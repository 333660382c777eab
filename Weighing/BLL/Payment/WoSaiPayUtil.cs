/*
 * Wraps a payment gateway's HTTP API. Each public method builds a JSON body with its properties in
 * a fixed order and signs it as the MD5 of the serialized body followed by a key. It posts the
 * body, signature and a caller identifier through PayHttpHelper, then unwraps the reply with
 * WoSaiResponse. Activation uses the access key and endpoint from SysOptions, while later calls
 * are signed with the caller's terminal_key and identified by terminal_sn. The signature covers
 * the exact text of param.ToString(), so the body must not change between signing and posting.
 * CreatePaymentCode is the exception: it signs a sorted query string locally and sends nothing.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Weighing.Comm;

namespace Weighing.BLL.Payment
{
    public static class WoSaiPayUtil
    {
        /// <summary>
        /// These getters re-read SysOptions.Instance on every access, so changed settings apply to
        /// the next request.
        /// </summary>
        private static string endpoint => SysOptions.Instance.PaymentActivateEndpoint;
        private static string key => SysOptions.Instance.PaymentActivateKey;
        private static string AccessId => SysOptions.Instance.PaymentAccessId;
        private static string root => SysOptions.Instance.PaymentApiRoot;
        /// <summary>
        /// The API root must end with a slash, because each relative path is appended to it with no
        /// separator; for example, a root ending in "/gw/" gives ".../gw/api/Activate".
        /// </summary>
        private static string activateUrl => root + "api/Activate";
        private static string checkInUrl => root + "api/CheckIn";
        private static string payUrl => root + "api/Pay";
        private static string refundUrl => root + "api/Refund";
        private static string queryUrl => root + "api/Query";
        private static string cancelUrl => root + "api/Cancel";
        private static string precreateUrl => root + "api/Precreate";

        /// <summary>
        /// 激活返回：code、device_id、client_sn、
        /// client_name、表示成功，不需要激活，激活成功
        /// return 其他失败，激活失败
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static JObject Activate(ActivateRequest model)
        {
            // JObject keeps insertion order, so the signed text depends on the order of these Add
            // calls; adding the same property name twice throws.
            JObject param = new JObject();
            param.Add(new JProperty("access_id", AccessId));
            param.Add(new JProperty("code", model.code));
            param.Add(new JProperty("device_id", model.device_id));
            param.Add(new JProperty("client_sn", model.client_sn));
            param.Add(new JProperty("client_name", model.client_name));
            // response_type and response_record_id are sent empty; the same two names come back in
            // the reply and are read by WoSaiResponse.
            param.Add(new JProperty("response_type", string.Empty));
            param.Add(new JProperty("response_record_id", string.Empty));
            // The signature is the Md5 of the serialized JSON joined directly to the settings key
            // with no separator, and the same param.ToString() text is then posted.
            string sign = Md5(param.ToString() + key);
            // Activation is signed with the key from settings and identified by endpoint; later calls use
            // the terminal's own key and serial instead.
            var str= PayHttpHelper.HttpPost(activateUrl, param.ToString(), sign, endpoint);
            // The raw reply is logged before parsing, so a body that is not valid JSON still
            // reaches the debug log before JObject.Parse throws.
            LogHelper.Debug("WoSaiPayUtil|Activate:" + str);
            return WoSaiResponse(JObject.Parse(str));
        }

        /// <summary>
        /// Sends the same request as the ActivateRequest overload, built from loose arguments, but
        /// does not log the reply.
        /// </summary>
        [Obsolete]
        public static JObject Activate(string code,string device_id, string client_sn, string client_name)
        {
            JObject param = new JObject();
            param.Add(new JProperty("access_id", AccessId));
            param.Add(new JProperty("code", code));
            param.Add(new JProperty("device_id", device_id));
            param.Add(new JProperty("client_sn", client_sn));
            param.Add(new JProperty("client_name", client_name));
            param.Add(new JProperty("response_type", string.Empty));
            param.Add(new JProperty("response_record_id", string.Empty));
            string sign = Md5(param.ToString() + key);
            return WoSaiResponse(JObject.Parse(PayHttpHelper.HttpPost(activateUrl, param.ToString(), sign, endpoint)));
        }

        /// <summary>
        /// 商户签到，根据
        /// </summary>
        /// <param name="terminal_key"></param>
        /// <param name="terminal_sn"></param>
        /// <param name="device_id"></param>
        /// <returns></returns>
        public static JObject CheckIn(string terminal_key, string terminal_sn, string device_id)
        {
            JObject param = new JObject();
            // Check-in sends no access_id; the terminal is named by terminal_sn and authenticated
            // by signing with its terminal_key.
            param.Add(new JProperty("terminal_sn", terminal_sn));
            param.Add(new JProperty("device_id", device_id));
            param.Add(new JProperty("response_type", string.Empty));
            param.Add(new JProperty("response_record_id", string.Empty));
            string sign = Md5(param.ToString() + terminal_key);
            return WoSaiResponse(JObject.Parse(PayHttpHelper.HttpPost(checkInUrl, param.ToString(), sign, terminal_sn)));
        }

        /// <summary>
        /// 被扫商户 生产二维码信息
        /// </summary>
        /// <param name="terminal_key"></param>
        /// <param name="terminal_sn"></param>
        /// <param name="client_sn"></param>
        /// <param name="total_amount"></param>
        /// <param name="dynamic_id"></param>
        /// <param name="subject"></param>
        /// <param name="_operator"></param>
        /// <param name="payWay"></param>
        /// <param name="description"></param>
        /// <param name="notify_url"></param>
        /// <returns></returns>
        public static JObject Pay(string terminal_key, string terminal_sn, string client_sn, string total_amount, string dynamic_id, string subject, string _operator, string payWay, string description = "", string notify_url = "")
        {
            // total_amount is passed through as a string without conversion or checks, so the
            // caller must already format it as the gateway expects.
            JObject param = new JObject();
            param.Add(new JProperty("terminal_sn", terminal_sn));
            param.Add(new JProperty("client_sn", client_sn));
            param.Add(new JProperty("total_amount", total_amount));
            param.Add(new JProperty("payway", payWay));
            param.Add(new JProperty("dynamic_id", dynamic_id));
            param.Add(new JProperty("subject", subject));
            param.Add(new JProperty("operator", _operator));
            param.Add(new JProperty("description", description));
            param.Add(new JProperty("extra_params", string.Empty));
            param.Add(new JProperty("goods_detail", string.Empty));
            param.Add(new JProperty("device_id", string.Empty));
            param.Add(new JProperty("return_param", string.Empty));
            param.Add(new JProperty("notify_url", notify_url));
            string sign = Md5(param.ToString() + terminal_key);
            // Only the unsigned body is logged here; the signature and terminal_key are not
            // written.
            LogHelper.Debug("WoSaiPayUtil|Pay_req:" + param.ToString());
            var str=PayHttpHelper.HttpPost(payUrl, param.ToString(), sign, terminal_sn);
            LogHelper.Debug("WoSaiPayUtil|Pay_rep:" + str);
            return WoSaiResponse(JObject.Parse(str));
        }

        /// <summary>
        /// 被扫商户 
        /// </summary>
        /// <param name="terminal_key"></param>
        /// <param name="terminal_sn"></param>
        /// <param name="client_sn"></param>
        /// <param name="total_amount"></param>
        /// <param name="dynamic_id"></param>
        /// <param name="subject"></param>
        /// <param name="_operator"></param>
        /// <param name="return_url"></param>
        /// <param name="payWay"></param>
        /// <param name="description"></param>
        /// <param name="notify_url"></param>
        /// <returns></returns>
        public static JObject WapPay(string terminal_key, string terminal_sn, string client_sn, string total_amount,
            string dynamic_id, string subject, string _operator, string return_url, string payWay, string description = "", string notify_url = "")
        {
            // Builds the same body as Pay, with return_url added before notify_url, and posts it
            // to the same Pay endpoint, without the request and reply logging that Pay does.
            JObject param = new JObject();
            param.Add(new JProperty("terminal_sn", terminal_sn));
            param.Add(new JProperty("client_sn", client_sn));
            param.Add(new JProperty("total_amount", total_amount));
            param.Add(new JProperty("payway", payWay));
            param.Add(new JProperty("dynamic_id", dynamic_id));
            param.Add(new JProperty("subject", subject));
            param.Add(new JProperty("operator", _operator));
            param.Add(new JProperty("description", description));
            param.Add(new JProperty("extra_params", string.Empty));
            param.Add(new JProperty("goods_detail", string.Empty));
            param.Add(new JProperty("device_id", string.Empty));
            param.Add(new JProperty("return_param", string.Empty));
            param.Add(new JProperty("return_url", return_url));
            param.Add(new JProperty("notify_url", notify_url));
            string sign = Md5(param.ToString() + terminal_key);
            return WoSaiResponse(JObject.Parse(PayHttpHelper.HttpPost(payUrl, param.ToString(), sign, terminal_sn)));
        }

        /// <summary>
        ///被扫 商户 
        /// </summary>
        /// <param name="terminal_key"></param>
        /// <param name="terminal_sn"></param>
        /// <param name="sn"></param>
        /// <param name="client_sn"></param>
        /// <param name="refund_request_no"></param>
        /// <param name="_operator"></param>
        /// <param name="refund_amount"></param>
        /// <returns></returns>
        public static JObject Refund(string terminal_key, string terminal_sn, string sn, string client_sn, string refund_request_no
            , string _operator, string refund_amount)
        {
            JObject param = new JObject();
            // The original payment is named by sn and client_sn under terminal_sn;
            // refund_request_no and refund_amount are passed through as strings.
            param.Add(new JProperty("terminal_sn", terminal_sn));
            param.Add(new JProperty("sn", sn));
            param.Add(new JProperty("client_sn", client_sn));
            param.Add(new JProperty("refund_request_no", refund_request_no));
            param.Add(new JProperty("operator", _operator));
            param.Add(new JProperty("refund_amount", refund_amount));
            string sign = Md5(param.ToString() + terminal_key);
            return WoSaiResponse(JObject.Parse(PayHttpHelper.HttpPost(refundUrl, param.ToString(), sign, terminal_sn)));
        }

        public static JObject Query(string terminal_key, string terminal_sn, string sn, string client_sn, string refund_request_no)
        {
            JObject param = new JObject();
            // Sends the same identifiers as Refund but without operator and refund_amount.
            param.Add(new JProperty("terminal_sn", terminal_sn));
            param.Add(new JProperty("sn", sn));
            param.Add(new JProperty("client_sn", client_sn));
            param.Add(new JProperty("refund_request_no", refund_request_no));
            string sign = Md5(param.ToString() + terminal_key);
            return WoSaiResponse(JObject.Parse(PayHttpHelper.HttpPost(queryUrl, param.ToString(), sign, terminal_sn)));
        }

        public static JObject Cancel(string terminal_key, string terminal_sn, string sn, string client_sn)
        {
            JObject param = new JObject();
            // Only terminal_sn, sn and client_sn are sent; empty values are still posted as
            // properties and are part of the signed text.
            param.Add(new JProperty("terminal_sn", terminal_sn));
            param.Add(new JProperty("sn", sn));
            param.Add(new JProperty("client_sn", client_sn));
            string sign = Md5(param.ToString() + terminal_key);
            return WoSaiResponse(JObject.Parse(PayHttpHelper.HttpPost(cancelUrl, param.ToString(), sign, terminal_sn)));
        }

        public static JObject Precreate(string terminal_key, string terminal_sn, string client_sn, string total_amount,
            string subject, string _operator, string payWay, string subPayWay, string payer_uid = "", string description = "", string notify_url = "")
        {
            // Unlike Pay, there is no dynamic_id or device_id, and subPayway and payer_uid are
            // added; the camel-cased name subPayway is part of the signed text as written.
            JObject param = new JObject();
            param.Add(new JProperty("terminal_sn", terminal_sn));
            param.Add(new JProperty("client_sn", client_sn));
            param.Add(new JProperty("total_amount", total_amount));
            param.Add(new JProperty("payway", payWay));
            param.Add(new JProperty("subPayway", subPayWay));
            param.Add(new JProperty("payer_uid", payer_uid));
            param.Add(new JProperty("subject", subject));
            param.Add(new JProperty("operator", _operator));
            param.Add(new JProperty("description", description));
            param.Add(new JProperty("extra_params", string.Empty));
            param.Add(new JProperty("goods_detail", string.Empty));
            param.Add(new JProperty("return_param", string.Empty));
            param.Add(new JProperty("notify_url", notify_url));
            string sign = Md5(param.ToString() + terminal_key);
            return WoSaiResponse(JObject.Parse(PayHttpHelper.HttpPost(precreateUrl, param.ToString(), sign, terminal_sn)));
        }

        public static string CreatePaymentCode(PayRequest pay)
        {
            // Unlike the JSON requests, this signs a key=value string, and return_url takes its
            // value from pay.notify_url.
            var paramDict = new System.Collections.Generic.Dictionary<string, string>
            {
                {"terminal_sn",pay.terminal_sn },
                {"client_sn",pay.client_sn },
                {"total_amount",pay.total_amount },
                {"subject",pay.subject },
                {"operator",pay._operator },
                {"return_url",pay.notify_url }
            };

            // Keys are sorted with the default string comparer, giving client_sn, operator,
            // return_url, subject, terminal_sn, total_amount; for example, client_sn "A1" and
            // operator "op" start the string "client_sn=A1&operator=op&...". Values are inserted
            // as they are, with no URL encoding.
            var param = System.Linq.Enumerable.OrderBy(paramDict, p => p.Key).Select(p => p.Key + "=" + p.Value);
            var paramStr = string.Join("&", param);
            // The signature covers the sorted string plus "&key=" and the terminal key, and is
            // uppercased only when appended; the key itself does not appear in the returned code.
            string sign = Md5(paramStr + "&key=" + pay.terminal_key);
            string paymentCode = "weixin://wxpay/s/An4baqw#sn=" + paramStr + "&sign=" + sign.ToUpper();
            LogHelper.Debug(paymentCode);
            return paymentCode;
        }

        private static string Md5(string str)
        {
            return Md5Helper.Md5(str);
        }

        private static JObject WoSaiResponse(JObject responseObj)
        {
            // A reply must contain response_type, because a missing property indexes to null and
            // ToString then throws. When the type is exactly "OBJECT", response_record_id holds a
            // JSON string that is parsed and returned in place of the wrapper.
            if (responseObj["response_type"].ToString().Equals("OBJECT"))
            {
                return JObject.Parse(responseObj["response_record_id"].ToString());
            }
            else
            {
                // Any other type returns the wrapper itself with response_record_id removed, so
                // callers read result fields from the top level in both cases.
                responseObj.Remove("response_record_id");
                return responseObj;
            }
        }

    }


}
