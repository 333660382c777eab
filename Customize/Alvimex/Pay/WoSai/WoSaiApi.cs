/*
 * Wraps a payment gateway's HTTP JSON API (activation, check-in, barcode and WAP payment, refund,
 * query, cancel and pre-create) and builds signed payment-link strings. Each request method fills
 * a JObject in a fixed property order, signs it by appending a secret to the serialized text and
 * hashing the result with MD5, then hands the body and signature to Post. Post sends them with an
 * Authorization header made of an identity and the signature. Activation is authorised with the
 * class's own static credentials, while the later calls take a terminal serial number and terminal
 * key from the caller. Replies are parsed and passed through RemoveData, except in Pay, which
 * deserializes them into PayResponse.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Weighing;

namespace Alvimex.Pay.WoSai
{
    public static class WoSaiApi
    {
        /// <summary>
        /// api is the identity placed in the Authorization header and account_id is the secret
        /// appended before hashing, both used only by activation; version is sent only in the
        /// activation body.
        /// </summary>
        private static string api = bi.ady(-284362575);
        private static string account_id = bi.ady(-284362624);
        private static string version = bi.ady(-284362501);
        /// <summary>
        /// Static initialisers run in textual order, so url_base must stay above the URL fields
        /// built from it. If it were moved below them it would still be null there, and each URL
        /// would be just its suffix, because concatenating null yields an empty string.
        /// </summary>
        private static string url_base = bi.ady(-284362558);
        private static string url_activation = url_base + bi.ady(-284362689);
        private static string url_checkin = url_base + bi.ady(-284362748);
        private static string url_pay = url_base + bi.ady(-284362644);
        private static string url_refund = url_base + bi.ady(-284362629);
        private static string url_query = url_base + bi.ady(-284362683);
        private static string url_cancel = url_base + bi.ady(-284361810);
        private static string url_precreate = url_base + bi.ady(-284361800);

        /// <summary>
        /// 沃百富轻收银激活
        /// </summary>
        /// <param name="model">激活参数</param>
        /// <returns></returns>
        public static JObject Activate(ActivateRequest model)
        {
            // Property order is part of the signed text: the signature is the MD5 of this object's
            // serialized form plus account_id, so reordering or renaming properties changes the
            // signature. A property added after the signature is computed would be sent but not
            // covered by it.
            JObject requestBody = new JObject();
            requestBody.Add(new JProperty(bi.ady(-284361855), version));
            requestBody.Add(new JProperty(bi.ady(-284277204), model.code));
            requestBody.Add(new JProperty(bi.ady(-284361838), model.device_id));
            requestBody.Add(new JProperty(bi.ady(-284361758), model.client_sn));
            requestBody.Add(new JProperty(bi.ady(-284361742), model.client_name));
            // These last two properties are always sent as empty strings.
            requestBody.Add(new JProperty(bi.ady(-284361783), string.Empty));
            requestBody.Add(new JProperty(bi.ady(-284361765), string.Empty));
            // ToString uses Newtonsoft's default indented formatting, and the identical text is
            // posted next. Signature and body match because the object is not changed between the
            // two calls.
            string sign = GetMD5Str(requestBody.ToString() + account_id);
            string response = Post(url_activation, requestBody.ToString(), sign, api);
            // The raw reply is logged before parsing, so a reply that is not valid JSON still
            // reaches the log before JObject.Parse throws.
            LogHelper.Debug(bi.ady(-284361943) + response);
            return RemoveData(JObject.Parse(response));
        }

        /// <summary>
        /// 沃百富轻收银激活
        /// </summary>
        /// <param name="code">激活码</param>
        /// <param name="device_id">采集终端号</param>
        /// <param name="client_sn">服务商系统内部订单号</param>
        /// <param name="client_name">客户商户名称</param>
        /// <returns></returns>
        [Obsolete]
        public static JObject Activate(string code, string device_id, string client_sn, string client_name)
        {
            // Builds the same body and signature as the model overload, but does not log the
            // reply.
            JObject requestBody = new JObject();
            requestBody.Add(new JProperty(bi.ady(-284361855), version));
            requestBody.Add(new JProperty(bi.ady(-284277204), code));
            requestBody.Add(new JProperty(bi.ady(-284361838), device_id));
            requestBody.Add(new JProperty(bi.ady(-284361758), client_sn));
            requestBody.Add(new JProperty(bi.ady(-284361742), client_name));
            requestBody.Add(new JProperty(bi.ady(-284361783), string.Empty));
            requestBody.Add(new JProperty(bi.ady(-284361765), string.Empty));
            string sign = GetMD5Str(requestBody.ToString() + account_id);
            string response = Post(url_activation, requestBody.ToString(), sign, api);
            return RemoveData(JObject.Parse(response));
        }

        /// <summary>
        /// 沃百富轻收银签到
        /// </summary>
        /// <param name="terminal_key">密钥</param>
        /// <param name="terminal_sn">终端序列号</param>
        /// <param name="device_id">采集终端号</param>
        /// <returns></returns>
        public static JObject CheckIn(string terminal_key, string terminal_sn, string device_id)
        {
            // Signed with the caller's terminal_key and authorised as terminal_sn rather than with
            // the class credentials; like activation, it ends with two empty properties.
            JObject requestBody = new JObject();
            requestBody.Add(new JProperty(bi.ady(-284361926), terminal_sn));
            requestBody.Add(new JProperty(bi.ady(-284361838), device_id));
            requestBody.Add(new JProperty(bi.ady(-284361783), string.Empty));
            requestBody.Add(new JProperty(bi.ady(-284361765), string.Empty));
            string sign = GetMD5Str(requestBody.ToString() + terminal_key);
            string response = Post(url_checkin, requestBody.ToString(), sign, terminal_sn);
            return RemoveData(JObject.Parse(response));
        }

        /// <summary>
        /// 沃百富轻收银支付
        /// </summary>
        /// <param name="terminal_key">密钥</param>
        /// <param name="terminal_sn">终端序列号</param>
        /// <param name="client_sn">服务商系统内部订单号</param>
        /// <param name="total_amount">订单总金额，单位为元，精确到小数点后两位</param>
        /// <param name="dynamic_id">沃百富终端动态条码</param>
        /// <param name="subject">商品标题</param>
        /// <param name="_operator">操作员</param>
        /// <param name="payWay">支付类型 PAYWAY_ALIPAY（支付宝）、PAYWAY_WXPAY(微信)</param>
        /// <param name="description">商品描述</param>
        /// <param name="notify_url">商户接受通知的url地址</param>
        /// <returns></returns>
        public static PayResponse Pay(string terminal_key, string terminal_sn, string client_sn, string total_amount, string dynamic_id, string subject, string _operator, string payWay, string description = "", string notify_url = "")
        {
            // total_amount is passed through as text, so its exact formatting, e.g. "12.50" rather
            // than "12.5", is what gets signed and sent.
            JObject requestBody = new JObject();
            requestBody.Add(new JProperty(bi.ady(-284361926), terminal_sn));
            requestBody.Add(new JProperty(bi.ady(-284361758), client_sn));
            requestBody.Add(new JProperty(bi.ady(-284361976), total_amount));
            requestBody.Add(new JProperty(bi.ady(-284361961), payWay));
            requestBody.Add(new JProperty(bi.ady(-284361880), dynamic_id));
            requestBody.Add(new JProperty(bi.ady(-284361863), subject));
            requestBody.Add(new JProperty(bi.ady(-284361909), _operator));
            requestBody.Add(new JProperty(bi.ady(-284361894), description));
            // These four properties, including the device field that activation fills, are sent
            // empty.
            requestBody.Add(new JProperty(bi.ady(-284362072), string.Empty));
            requestBody.Add(new JProperty(bi.ady(-284362056), string.Empty));
            requestBody.Add(new JProperty(bi.ady(-284361838), string.Empty));
            requestBody.Add(new JProperty(bi.ady(-284362101), string.Empty));
            requestBody.Add(new JProperty(bi.ady(-284362083), notify_url));
            string sign = GetMD5Str(requestBody.ToString() + terminal_key);
            // The full request body is logged after signing and before sending.
            LogHelper.Debug(bi.ady(-284362006) + requestBody.ToString());
            string response = Post(url_pay, requestBody.ToString(), sign, terminal_sn);
            LogHelper.Debug(bi.ady(-284361993) + response);
            // Unlike the other calls, the reply is deserialized whole without RemoveData, so
            // PayResponse receives the outer reply, including the field that RemoveData would
            // strip or unwrap.
            return Json.ToObject<PayResponse>(response);
        }

        /// <summary>
        /// 沃百富轻收银WAP支付
        /// </summary>
        /// <param name="terminal_key">密钥</param>
        /// <param name="terminal_sn">终端序列号</param>
        /// <param name="client_sn">服务商系统内部订单号</param>
        /// <param name="total_amount">订单总金额，单位为元，精确到小数点后两位</param>
        /// <param name="dynamic_id">沃百富终端动态条码</param>
        /// <param name="subject">商品标题</param>
        /// <param name="_operator">操作员</param>
        /// <param name="payWay">支付类型 PAYWAY_ALIPAY（支付宝）、PAYWAY_WXPAY(微信)</param>
        /// <param name="return_url">支付成功后返回的url</param>
        /// <param name="description">商品描述</param>
        /// <param name="notify_url">商户接受通知的url地址</param>
        /// <returns></returns>
        public static JObject WapPay(string terminal_key, string terminal_sn, string client_sn, string total_amount, string dynamic_id, string subject, string _operator, string return_url, string payWay, string description = "", string notify_url = "")
        {
            // Same body as Pay plus return_url, posted to the same url_pay. It returns the
            // RemoveData result instead of a PayResponse and logs nothing.
            JObject requestBody = new JObject();
            requestBody.Add(new JProperty(bi.ady(-284361926), terminal_sn));
            requestBody.Add(new JProperty(bi.ady(-284361758), client_sn));
            requestBody.Add(new JProperty(bi.ady(-284361976), total_amount));
            requestBody.Add(new JProperty(bi.ady(-284361961), payWay));
            requestBody.Add(new JProperty(bi.ady(-284361880), dynamic_id));
            requestBody.Add(new JProperty(bi.ady(-284361863), subject));
            requestBody.Add(new JProperty(bi.ady(-284361909), _operator));
            requestBody.Add(new JProperty(bi.ady(-284361894), description));
            requestBody.Add(new JProperty(bi.ady(-284362072), string.Empty));
            requestBody.Add(new JProperty(bi.ady(-284362056), string.Empty));
            requestBody.Add(new JProperty(bi.ady(-284361838), string.Empty));
            requestBody.Add(new JProperty(bi.ady(-284362101), string.Empty));
            requestBody.Add(new JProperty(bi.ady(-284362048), return_url));
            requestBody.Add(new JProperty(bi.ady(-284362083), notify_url));

            string sign = GetMD5Str(requestBody.ToString() + terminal_key);
            string response = Post(url_pay, requestBody.ToString(), sign, terminal_sn);
            return RemoveData(JObject.Parse(response));
        }

        /// <summary>
        /// 沃百富轻收银退款
        /// </summary>
        /// <param name="terminal_key">密钥</param>
        /// <param name="terminal_sn">终端序列号</param>
        /// <param name="sn">订单号，沃百富系统订单号和商户订单号二选一，上下单返回的外部交易单号</param>
        /// <param name="client_sn">服务商系统内部订单号</param>
        /// <param name="refund_request_no">退款订单号，服务商内部订单号</param>
        /// <param name="_operator">操作员</param>
        /// <param name="refund_amount">需要退款的金额</param>
        /// <returns></returns>
        public static JObject Refund(string terminal_key, string terminal_sn, string sn, string client_sn, string refund_request_no, string _operator, string refund_amount)
        {
            // Both order identifiers are always included, so a caller supplying only one still
            // sends the other property with whatever value it passes; refund_amount is sent as
            // given text.
            JObject requestBody = new JObject();
            requestBody.Add(new JProperty(bi.ady(-284361926), terminal_sn));
            requestBody.Add(new JProperty(bi.ady(-284362031), sn));
            requestBody.Add(new JProperty(bi.ady(-284361758), client_sn));
            requestBody.Add(new JProperty(bi.ady(-284362202), refund_request_no));
            requestBody.Add(new JProperty(bi.ady(-284361909), _operator));
            requestBody.Add(new JProperty(bi.ady(-284362226), refund_amount));
            string sign = GetMD5Str(requestBody.ToString() + terminal_key);
            string response = Post(url_refund, requestBody.ToString(), sign, terminal_sn);
            return RemoveData(JObject.Parse(response));
        }

        /// <summary>
        /// 订单查询
        /// </summary>
        /// <param name="terminal_key">密钥</param>
        /// <param name="terminal_sn">终端序列号</param>
        /// <param name="sn">订单号，沃百富系统订单号和商户订单号二选一，上下单返回的外部交易单号</param>
        /// <param name="client_sn">服务商系统内部订单号</param>
        /// <param name="refund_request_no">退款订单号，服务商内部订单号</param>
        /// <returns></returns>
        public static JObject Query(string terminal_key, string terminal_sn, string sn, string client_sn, string refund_request_no)
        {
            // Uses the same field names as Refund for the order and refund identifiers, without
            // operator or amount.
            JObject requestBody = new JObject();
            requestBody.Add(new JProperty(bi.ady(-284361926), terminal_sn));
            requestBody.Add(new JProperty(bi.ady(-284362031), sn));
            requestBody.Add(new JProperty(bi.ady(-284361758), client_sn));
            requestBody.Add(new JProperty(bi.ady(-284362202), refund_request_no));
            string sign = GetMD5Str(requestBody.ToString() + terminal_key);
            string response = Post(url_query, requestBody.ToString(), sign, terminal_sn);
            return RemoveData(JObject.Parse(response));
        }

        /// <summary>
        /// 订单撤销
        /// </summary>
        /// <param name="terminal_key">密钥</param>
        /// <param name="terminal_sn">终端序列号</param>
        /// <param name="sn">订单号，沃百富系统订单号和商户订单号二选一，上下单返回的外部交易单号</param>
        /// <param name="client_sn">服务商系统内部订单号</param>
        /// <returns></returns>
        public static JObject Cancel(string terminal_key,string terminal_sn,string sn,string client_sn)
        {
            // Sends only the terminal and the two order identifiers.
            JObject requestBody = new JObject();
            requestBody.Add(new JProperty(bi.ady(-284361926), terminal_sn));
            requestBody.Add(new JProperty(bi.ady(-284362031), sn));
            requestBody.Add(new JProperty(bi.ady(-284361758), client_sn));
            string sign = GetMD5Str(requestBody.ToString() + terminal_key);
            string response = Post(url_cancel, requestBody.ToString(), sign, terminal_sn);
            return RemoveData(JObject.Parse(response));
        }

        /// <summary>
        /// 预下单，生活缴费乘车码
        /// </summary>
        /// <param name="terminal_key">密钥</param>
        /// <param name="terminal_sn">终端序列号</param>
        /// <param name="client_sn">服务商系统内部订单号</param>
        /// <param name="total_amount">订单总金额，单位为元，精确到小数点后两位</param>
        /// <param name="subject">商品标题</param>
        /// <param name="_operator">操作员</param>
        /// <param name="payWay">支付类型 PAYWAY_ALIPAY（支付宝）、PAYWAY_WXPAY(微信)</param>
        /// <param name="subPayWay">二级支付类型 LIFE_PAYMENT（生活缴费）、RIDE_CODE（乘车码）</param>
        /// <param name="payer_uid">用户买家的支付宝账号(乘车码支付时需传值)或openId(微信)</param>
        /// <param name="description">商品描述</param>
        /// <param name="notify_url">商户接受通知的url地址</param>
        /// <returns></returns>
        public static JObject Precreate(string terminal_key, string terminal_sn, string client_sn, string total_amount, string subject, string _operator, string payWay, string subPayWay, string payer_uid = "", string description = "", string notify_url = "")
        {
            // Unlike Pay, there is no dynamic barcode or device field; subPayWay and payer_uid are
            // added instead, and payer_uid is sent even when it keeps its empty default.
            JObject requestBody = new JObject();
            requestBody.Add(new JProperty(bi.ady(-284361926), terminal_sn));
            requestBody.Add(new JProperty(bi.ady(-284361758), client_sn));
            requestBody.Add(new JProperty(bi.ady(-284361976), total_amount));
            requestBody.Add(new JProperty(bi.ady(-284361961), payWay));
            requestBody.Add(new JProperty(bi.ady(-284362214), subPayWay));
            requestBody.Add(new JProperty(bi.ady(-284362133), payer_uid));
            requestBody.Add(new JProperty(bi.ady(-284361863), subject));
            requestBody.Add(new JProperty(bi.ady(-284361909), _operator));
            requestBody.Add(new JProperty(bi.ady(-284361894), description));
            requestBody.Add(new JProperty(bi.ady(-284362072), string.Empty));
            requestBody.Add(new JProperty(bi.ady(-284362056), string.Empty));
            requestBody.Add(new JProperty(bi.ady(-284362101), string.Empty));
            requestBody.Add(new JProperty(bi.ady(-284362083), notify_url));
            string sign = GetMD5Str(requestBody.ToString() + terminal_key);
            string response = Post(url_precreate, requestBody.ToString(), sign, terminal_sn);
            return RemoveData(JObject.Parse(response));
        }

        /// <summary>
        /// 生成支付链接
        /// </summary>
        /// <param name="pay">支付参数</param>
        /// <returns></returns>
        public static string CreatePaymentCode(PayRequest pay)
        {
            // No request is sent here: the link is built and signed locally with the terminal key
            // carried in pay. Because the dictionary is filled by indexer assignment, two equal
            // keys would leave only the later value.
            var data = new Dictionary<string, string>
            {
                [bi.ady(-284361926)] = pay.terminal_sn,
                [bi.ady(-284361758)] = pay.client_sn,
                [bi.ady(-284361976)] = pay.total_amount,
                [bi.ady(-284361863)] = pay.subject,
                [bi.ady(-284361909)] = pay._operator,
                [bi.ady(-284362048)] = pay.notify_url
            };
            // Sorting by key makes the signed string independent of insertion order. OrderBy on
            // string keys uses the default culture-sensitive comparer, not ordinal, and the values
            // are joined raw as key=value pairs.
            var list = data.OrderBy(x => x.Key).Select(kv => $"{kv.Key}={kv.Value}");
            string urlParameter = string.Join(bi.ady(-284238883), list);
            // Signs the joined parameter string plus a fixed separator and the terminal key. The
            // digest is upper-cased only when it is placed in the link, so letter case matters to
            // whoever checks it.
            string sign = GetMD5Str($"{urlParameter}{bi.ady(-284362117)}{pay.terminal_key}");
            string qrCode = $"{bi.ady(-284362161)}{urlParameter}{bi.ady(-284367452)}{sign.ToUpper()}";
            // The finished link, signature included, is written to the debug log.
            LogHelper.Debug(qrCode);
            return qrCode;
        }

        /// <summary>
        /// Every request and the payment link are signed through this one wrapper, so changing the
        /// digest here changes all of them.
        /// </summary>
        private static string GetMD5Str(string str)
        {
            return Md5(str);
        }

        /// <summary>
        /// The reply must carry the field checked here; if it is absent, the indexer returns null
        /// and ToString throws. When that field matches the expected value, the data field is read
        /// as text and parsed into a new object that replaces the wrapper. This works whether data
        /// is a nested object or a string holding JSON. Otherwise the wrapper is returned with data
        /// removed and its other fields kept.
        /// </summary>
        private static JObject RemoveData(JObject jo)
        {
            if (jo[bi.ady(-284367431)].ToString().Equals(bi.ady(-284244684)))
                return JObject.Parse(jo[bi.ady(-284367481)].ToString());
            jo.Remove(bi.ady(-284367481));
            return jo;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the input, so non-ASCII text such as Chinese subjects enters
        /// the digest in its UTF-8 encoding. Each of the 16 MD5 bytes is appended through the
        /// format string.
        /// </summary>
        private static string Md5(string inputString)
        {
            StringBuilder stringBuilder = new StringBuilder();
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(inputString));
            for (int index = 0; index < hash.Length; ++index)
                stringBuilder.AppendFormat(bi.ady(-284367470), hash[index]);
            return stringBuilder.ToString();
        }

        private static string Post(string url, string body, string sign, string umerchant)
        {
            // ContentLength below uses the byte count, not the character count; a two-character
            // subject like 商品 takes 6 UTF-8 bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            HttpWebRequest httpWebRequest = WebRequest.Create(url) as HttpWebRequest;
            httpWebRequest.Method = bi.ady(-284249749);
            httpWebRequest.ContentType = bi.ady(-284244260);
            // The header value is the identity, a separator, then the signature. Activation passes
            // the class-level api identity, and the other calls pass the terminal serial number.
            httpWebRequest.Headers.Add(HttpRequestHeader.Authorization, umerchant + bi.ady(-284249582) + sign);
            httpWebRequest.ContentLength = bytes.Length;
            Stream requestStream = httpWebRequest.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            // Closing the request stream completes the upload before GetResponse is called.
            requestStream.Close();
            HttpWebResponse httpWebResponse;
            try
            {
                httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            }
            catch (Exception ex)
            {
                // Every failure is logged with its full exception text before the code checks
                // whether a reply came back.
                LogHelper.Error(bi.ady(-284367385) + ex.ToString());
                // A non-success status still carries the server's reply, which is read below as
                // the body; a failure with no reply (network) reaches the caller.
                httpWebResponse = (ex as WebException)?.Response as HttpWebResponse;
                if (httpWebResponse == null)
                    throw;
            }
            // The reply is read as UTF-8 to match the request, and the whole reply, success or
            // error, is returned as one string for the caller to parse.
            using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8))
                return streamReader.ReadToEnd();
        }        
    }
}
