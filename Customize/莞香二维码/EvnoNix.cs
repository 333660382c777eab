/*
 * Runs a pay-before-print weighing flow. Before weighing, it gets a pound id and an order link
 * from a web service and shows the link as a full-screen QR window. Weighing may start only once
 * the service reports that the code was scanned. Before saving, it checks the weight and plate,
 * pushes the weighing record for that pound id, and allows the save only when the service reports
 * the order paid. The pound id, push flag and last-shown link are static, so all instances share
 * them; Reset clears them for the next vehicle, and BeforeSaving relies on the id that GetOrder
 * set.
 */
using System;
using System.Threading.Tasks;
using System.Net;
using System.Web;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace Customize.莞香二维码
{
    [CustomizeKey("11F926D3-6865-4FDD-AFEB-AD8975D5927E", "莞香二维码")]
    public class EvnoNix : Customizer
    {
        /// <summary>
        /// The QR window in use, set on a background task by RefreshQR, closed by BeforeSaving on
        /// payment and by Reset; null when no window is held.
        /// </summary>
        private FrmEvnoNixQRCode QRCode;
        /// <summary>
        /// Pound id of the last weighing push; BeforeSaving compares it with currentPoundId to skip
        /// a repeat push.
        /// </summary>
        private static string lastOrderId;
        /// <summary>
        /// Last link handed to RefreshQR, so the same link returned again does not open another
        /// window.
        /// </summary>
        private static string lastOrderId1;
        /// <summary>
        /// Id of the current weighing order, empty or null when there is none; GetOrder sets it,
        /// the push and status queries send it, and Reset clears it.
        /// </summary>
        public static string currentPoundId;
        /// <summary>
        /// Name of the first enabled weighbridge, sent as vcpAppType with each push; null when no
        /// bridge is enabled.
        /// </summary>
        private readonly string WeighbridId;
        private string orderUrl;
        /// <summary>
        /// Service address for creating orders, called by GetOrder with a GET carrying poundId.
        /// </summary>
        [Weighing.Option("GXOrderUrl")]
        public string OrderUrl
        {
            get { return this.orderUrl; }
            set { this.orderUrl = value; }
        }


        private string pushWeightInfoUrl;
        /// <summary>
        /// Address that BeforeSaving posts the form-encoded weighing record to.
        /// </summary>
        [Weighing.Option("GXPushWeightInfoUrl")]
        public string PushWeightInfoUrl
        {
            get { return this.pushWeightInfoUrl; }
            set { this.pushWeightInfoUrl = value; }
        }

        private int payOrderTimeout;
        /// <summary>
        /// Set from the settings window as an integer converted from its text box.
        /// </summary>
        [Weighing.Option("GXPayOrderTimeout")]
        public int PayOrderTimeout
        {
            get { return this.payOrderTimeout; }
            set { this.payOrderTimeout = value; }
        }

        private string payUrl;
        /// <summary>
        /// Address queried by GetPayStatus for the scan and payment state.
        /// </summary>
        [Weighing.Option("GXPayUrl")]
        public string PayUrl
        {
            get { return this.payUrl; }
            set { this.payUrl = value; }
        }
        /// <summary>
        /// Shared instance built with the default constructor, so it carries the bridge name; the
        /// settings window edits this object.
        /// </summary>
        private static EvnoNix _instance = new EvnoNix();

        /// <summary>
        /// False after a failed or rejected push, which makes the next BeforeSaving push again for
        /// the same pound id; set back to true after the push step passes and by Reset.
        /// </summary>
        public static bool pushStatus = true;

        public static EvnoNix Instance
        {
            get { return _instance; }
        }
        public EvnoNix()
        {
            WeighbridId = Weighing.BLL.WeighbridgeSettingBLL.Instance.FirstEnableBridge?.WeighbridgeName;
        }

        /// <summary>
        /// Adopts an existing QR window and routes its RefreshEvent to RefreshEventHandler, which
        /// redraws that window.
        /// </summary>
        public EvnoNix(FrmEvnoNixQRCode frmQRCode)
        {
            this.QRCode = frmQRCode;
            frmQRCode.RefreshEvent += RefreshEventHandler;
        }

        /// <summary>
        /// Gets or reuses the order and shows its QR when the link is new, then asks the service
        /// whether the code was scanned (mode 0). Only isScan == 1 lets weighing go on; any other
        /// value, including -1 for no answer, cancels it.
        /// </summary>
        public override CustomizeResponse BeforeWeighing(WeighEventArgs e)
        {
            var res = new CustomizeResponse();
            var timeout = this.PayOrderTimeout;
            // 获取订单信息
            string qrcodeUrl = GetOrder();

            if (!string.IsNullOrEmpty(qrcodeUrl))
            {
                if (qrcodeUrl != lastOrderId1)
                {
                    lastOrderId1 = qrcodeUrl;

                    RefreshQR(qrcodeUrl);
                }
            }

            // 状态检测
            var pstatus = GetPayStatus(currentPoundId, 0);

            if (pstatus == 1)
            {
                res.Notify = "请开始称重";
                res.Voice = "请开始称重";
                res.Led = "请开始称重";
            }
            else
            {
                res.Cancel = true;
                res.Notify = $"请扫码生成订单";
                res.Voice = "请扫码生成订单";
                res.Led = "请扫码生成订单";
            }
            return res;
        }
        /// <summary>
        /// Checks run in order and the first failure cancels: gross weight above zero, plate
        /// present, weighing record pushed, then payment status. Only payStatus == 1 closes the QR
        /// window and lets the record save.
        /// </summary>
        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            var res = new CustomizeResponse();
            // A missing gross_weight and a value of 0 or less are both rejected before anything is
            // sent.
            if (!args.Dic.ContainsKey("gross_weight") || Weighing.BaseTypeExt.ToDouble(args.Dic["gross_weight"]) <= 0)
            {
                res.Cancel = true;
                res.Notify = $"请压磅确保重量大于0方可打印";
                res.Voice = "请压磅确保重量大于0方可打印";
                res.Led = "请压磅确保重量大于0方可打印";
                return res;
            }
            // 车牌检测
            if (string.IsNullOrWhiteSpace(CheckDic(args.Dic, "car_number")))
            {
                res.Cancel = true;
                res.Notify = "车牌号码不能为空";
                res.Voice = "车牌号码不能为空";
                res.Led = "车牌号码不能为空";
                return res;
            }
            // Weighing data is pushed once per poundId, and pushed again for the same id after the
            // previous push failed or the service rejected it.
            if (lastOrderId != currentPoundId || !pushStatus)
            {
                lastOrderId = currentPoundId;
                var url = this.PushWeightInfoUrl;
                var jdata = new Dictionary<string, object> {
                        { "poundId",Weighing.BaseTypeExt.ToInt64(currentPoundId)},
                        { "carNumber",CheckDic(args.Dic,"car_number")},
                        { "authCode",CheckDic(args.Dic,"serial_number")},
                        { "poundTime",CheckDic(args.Dic,"weighing_time")},
                        { "vcpAppType",WeighbridId},//(实际对接称重台的标识，便于日志分析)
                         };
                // The amount is the gross weight rounded to a whole number, with halves away from
                // zero, then multiplied by 100 and sent as text: 12.5 becomes 13 and is sent as
                // "1300", while 12.4 becomes 12 and is sent as "1200".
                decimal cont = Math.Round(Weighing.BaseTypeExt.ToDecimal(CheckDic(args.Dic, "gross_weight")), MidpointRounding.AwayFromZero);
                jdata.Add("amount", (Weighing.BaseTypeExt.ToInt32(cont*100)).ToString());
                // Post returns an empty string on a WebException, which the next check treats as a
                // network failure.
                var json = this.Post(url, jdata, false);
                Weighing.LogHelper.Customize("推送数据[url=" + url + "][data=" + Weighing.Json.ToJson(jdata) + "],result：" + json);
                if (string.IsNullOrEmpty(json))
                {
                    pushStatus = false;
                    res.Cancel = true;
                    res.Notify = "推送过磅信息失败，请检查网络！";
                    res.Voice = "推送过磅信息失败，请检查网络！";
                    res.Led = "推送过磅信息失败，请检查网络！";
                    return res;
                }
                // Any code other than 0 in the reply counts as rejected, and its msg is shown to
                // the operator.
                Response resp = Weighing.Json.ToObject<Response>(json);
                if (resp.code != 0)
                {
                    pushStatus = false;
                    res.Cancel = true;
                    res.Notify = "推送过磅信息失败," + resp.msg;
                    res.Voice = "推送过磅信息失败";
                    res.Led = "推送过磅信息失败";
                    return res;
                }
            }
            // Reached when this id was already pushed or the push just succeeded, so the flag is
            // reset before the payment query.
            pushStatus = true;
            // Mode 1 reads payStatus and also records the service's order id and plate in
            // OrderInfo.
            var pstatus = GetPayStatus(currentPoundId, 1);
            if (pstatus == 1)
            {
                if (QRCode != null)
                {
                    QRCode.CloseForm();
                }
                res.Cancel = false;
                res.Notify = "付款成功，配合打印纸";
                res.Voice = "付款成功，配合打印纸";
                res.Led = "付款成功，配方打印纸";
                return res;
            }
            else
            {
                res.Cancel = true;
                res.Notify = $"请扫描生成订单的二维码,完成支付！";
                res.Voice = "请扫描生成订单的二维码,完成支付！";
                res.Led = "请扫描生成订单的二维码,完成支付！";
                return res;
            }
        }

        /// <summary>
        /// 获取支付状态
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public int GetPayStatus(string orderId, int status)
        {
            var url = this.PayUrl;
            int Status = -1;
            var jdata = new Dictionary<string, object> { };
            jdata.Add("poundId", orderId);
            var res = HttpHelper.Get(url, jdata);
            PayOrderData po = Weighing.Json.ToObject<PayResponse>(res)?.data;
            if (po != null)
            {
                if (status == 0)
                {
                    Status = po.isScan;
                }
                else
                {
                    Status = po.payStatus;
                    OrderInfo["OrderId"] = po.poundOrderId;
                    OrderInfo["PlateNumber"] = po.carNumber;
                }
            }
            Weighing.LogHelper.Customize("请求URL【" + this.PayUrl + "】，返回值【" + res);
            return Status;
        }
        /// <summary>
        /// 刷新二维码
        /// </summary>
        /// <param name="orderId"></param>
        private void RefreshQR(string orderId)
        {
            // The dialog runs on a background task so BeforeWeighing is not blocked; ShowDialog
            // runs its own message loop there. If a QR window already exists it is closed and
            // forgotten rather than replaced.
            Task.Run(() =>
            {
                if (QRCode != null)
                {
                    QRCode.CloseForm();
                    QRCode = null;
                }
                else
                {
                    // The link from the service is appended to a fixed prefix, and the whole
                    // string is what the window encodes as its QR image.
                    string url = "alipays://platformapi/startapp?appId=20000067&showпорыва搭=YES&open=1&url=" + orderId;
                    QRCode = new FrmEvnoNixQRCode(url);
                    _ = QRCode.ShowDialog();
                }
            });
        }

        /// <summary>
        /// 获取订单号
        /// </summary>
        public string GetOrder()
        {
            var order = new Order();
            string result;
            var url = this.OrderUrl;
            string qrUrl = null;
            if (string.IsNullOrEmpty(currentPoundId))
            {
                var jdata = new Dictionary<string, object> { };
                // A new poundId is created only when none is current, from the timestamp with its
                // first three digits dropped; later calls return null until Reset. An id the
                // service gave no order for is dropped, so the next call requests a new one.
                currentPoundId = Weighing.Utils.GetTimestamp(true).ToString().Substring(3);
                jdata.Add("poundId", currentPoundId);
                result = HttpHelper.Get(url, jdata);
                Weighing.LogHelper.Customize("请求URL[" + Weighing.Json.ToJson(jdata) + "],返回值【" + result);
                OrderData od = Weighing.Json.ToObject<OrderResponse>(result)?.data;
                if (od != null)
                {
                    qrUrl = od.payUrl;
                }
                else
                {
                    currentPoundId = string.Empty;
                }
            }
            return qrUrl;
        }

        /// <summary>
        /// Ends the current order: the next GetOrder creates a fresh pound id, the push flag
        /// returns to true, any QR window is closed, and OrderInfo is replaced with an empty
        /// dictionary.
        /// </summary>
        public override void Reset()
        {
            currentPoundId = string.Empty;
            pushStatus = true;
            if (QRCode != null)
            {
                QRCode.CloseForm();
                QRCode = null;
            }
            Weighing.LogHelper.Customize("已经清空orderId");
            OrderInfo = new System.Collections.Concurrent.ConcurrentDictionary<string, object>();
        }
        /// <summary>
        /// Returns the value's text for a present key and an empty string for a missing one, so
        /// callers can test for blank values.
        /// </summary>
        public string CheckDic(Dictionary<string, object> dic, string key)
        {
            return (dic.ContainsKey(key)) ? dic[key].ToString() : string.Empty;
        }
        /// <summary>
        /// Handler for the window's RefreshEvent; RefreshPic marshals the new image onto the
        /// window's UI thread.
        /// </summary>
        public void RefreshEventHandler(string url)
        {
            this.QRCode.RefreshPic(url);
        }
        /// <summary>
        /// Web接口交互模块
        /// </summary>
        public override Form SettingForm
        {
            get { return new FormSetting(); }
        }
        /// <summary>
        /// 以POST方式发送数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dic"></param>
        /// <param name="WithJson"></param>
        /// <param name="timeOutMin"></param>
        /// <param name="contentType"></param>
        /// <returns></returns>
        public string Post(string url, Dictionary<string, object> dic, bool WithJson, int timeOutMin = 2, string contentType = "application/x-www-form-urlencoded")
        {

            string result = string.Empty;
            try
            {
                if (url?.ToLower().StartsWith("https") == true)
                {
                    // Adds TLS 1.2 to the process-wide protocol set without removing the protocols
                    // already enabled.
                    ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                }

                var req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "POST";
                req.Proxy = null;
                req.Timeout = 60000 * timeOutMin;
                // With KeepAlive off the connection closes after each call; with Expect100Continue
                // off the body is sent at once instead of waiting for a 100 reply.
                req.KeepAlive = false;
                req.ServicePoint.Expect100Continue = false;

                if (WithJson)
                {
                    req.ContentType = "application/json";
                }
                else
                {
                    req.ContentType = contentType;
                }


                var str = new StringBuilder();

                var i = 0;
                foreach (var item in dic)
                {
                    if (i > 0)
                        str.Append('&');

                    // Keys are joined as written and values URL-encoded (UTF-8), so a plate in
                    // Chinese or a value holding '&' or '=' reaches the server as one value.
                    str.AppendFormat("{0}={1}", item.Key, Uri.EscapeDataString(Convert.ToString(item.Value)));

                    i++;
                }

                // ContentLength is set from the UTF-8 byte count before the body is written,
                // because HttpWebRequest requires the written bytes to match it.
                byte[] bytes = Encoding.UTF8.GetBytes(str.ToString());
                req.ContentLength = bytes.Length;

                using (Stream stream = req.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }

                using (var response = (HttpWebResponse)req.GetResponse())
                using (var stream = response.GetResponseStream())
                using (var sr = new StreamReader(stream, Encoding.UTF8))
                {
                    result = sr.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                Weighing.LogHelper.Error("Post提交出错", ex);
            }

            return result;
        }
    }
    public class Order
    {
        private string _poundOrderId;
        public string poundOrderId
        {
            get { return _poundOrderId; }
            set { _poundOrderId = value; }
        }
        private string _carNumber;
        public string carNumber
        {
            get { return _carNumber; }
            set { _carNumber = value; }
        }
        private string _poundTime;
        public string poundTime
        {
            get { return _poundTime; }
            set { _poundTime = value; }
        }
        private string _poundNum;
        public string poundNum
        {
            get { return _poundNum; }
            set { _poundNum = value; }
        }
        private string _poundId;
        public string poundId
        {
            get { return _poundId; }
            set { _poundId = value; }
        }
        private string _amount;
        public string amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        private string _authCode;
        public string authCode
        {
            get { return _authCode; }
            set { _authCode = value; }
        }
    }
}
