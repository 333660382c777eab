/*
 * Customizer for the weighing program that exchanges delivery notices and weighing records with a
 * remote JSON API over HTTP POST. After a record is saved, or on ReUpload, UploadWeigh(string)
 * loads the record by serial number and maps it to a DalberaWeight. The private UploadWeigh
 * overload then obtains a token through CheckToken, posts the record through Request, and writes
 * the upload state back through bll. All calls go through the single Instance and share one token
 * object, so a fetched token is reused across the button, background uploads and retries until it
 * expires.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using Weighing;

namespace Customize.LanmeMex
{
    /// <summary>
    /// 泰国工厂客户化流程
    /// </summary>
    [Weighing.CustomizeKey("DE174D25-F17B-49CC-B426-80B734DAD94D", "示例泰国工厂")]
    public class LanmeMex : Weighing.CustomizerBase
    {
        private readonly Weighing.MultiLanguage multLang = Weighing.MultiLanguage.Instance;
        readonly Weighing.BLL.weight_informationBLL bll = Weighing.BLL.weight_informationBLL.Instance;

        /// <summary>
        /// One token for the whole singleton, read and refreshed by the UI thread and by background
        /// upload tasks alike.
        /// </summary>
        readonly DalberaToken token = new DalberaToken();

        private string apiDomain = "http://weighing-api.example/Vnjd";

        /// <summary>
        /// The constructor is private, so Instance is the only object of this class.
        /// </summary>
        private LanmeMex()
        {
            Options.SaveOption(o => o.AppVersion, "APP_VERSION");
        }

        public static readonly LanmeMex Instance = new LanmeMex();

        [Weighing.Option("DalberaApiDomain")]
        public string ApiDomain
        {
            get { return apiDomain; }
            set { apiDomain = value?.Trim('/'); }
        }
        /// <summary>
        /// Endpoint paths are joined to ApiDomain by plain string concatenation, so each must begin
        /// with '/'.
        /// </summary>
        [Weighing.Option("DalberaApiSelectDelivery")] public string ApiSelectDelivery { get; set; } = "/selectDeliveryNotice";
        [Weighing.Option("DalberaApiUploadBill")] public string ApiUploadBill { get; set; } = "/uploadDeliveryNotice";
        [Weighing.Option("DalberaApiToken")] public string ApiToken { get; set; } = "/model/common/selectToken";
        [Weighing.Option("DalberaApiUser")] public string ApiUser { get; set; } = "YOUR_API_USER";
        [Weighing.Option("DalberaApiPassword")] public string ApiPassword { get; set; } = "YOUR_API_PASSWORD";
        [Weighing.Option("DalberaStorageId")] public string StorageId { get; set; }

        [Weighing.Option("NotAutoSaveUnknownCar")] public bool NotAutoSaveUnknownCar { get; set; } = false;

        public override bool InitUI()
        {
            ImportUIFromResouce();
            return true;
        }

        public override Form SettingForm
        {
            get { return new FrmLanmeMexOptions(); }
        }

        public override IEnumerable<Button> MainButtons
        {
            // Each read of this property builds a new list with a new button and handler, so it
            // should be read once when the UI is built.
            get
            {
                List<Button> btns = new List<Button>();
                Button btnQueryMes = new Button();
                btnQueryMes.Text = multLang.Trans("访问网络", "网络共享");
                btnQueryMes.Click += btnQueryMes_Click;
                btns.Add(btnQueryMes);
                return btns;
            }
        }

        public override Weighing.CustomizeSavedResponse ProcessAfterSaving(string serialNumber)
        {
            // The upload runs on a thread-pool task so saving is not delayed. The null result is
            // returned before the upload finishes, and the outcome is recorded only as the
            // record's upload state.
            Task.Run(() =>
            {
                UploadWeigh(serialNumber);
            });
            return null;
        }

        public override void ReUpload()
        {
            try
            {
                // The serials are uploaded one after another. An exception leaves the remaining
                // serials for the next call and is only logged.
                var lst = bll.GetZcUploadSerialNumbers(100, true);
                foreach (var sn in lst)
                {
                    UploadWeigh(sn);
                }
            }
            catch (Exception ex)
            {
                ErrorLog(ex.Message);
            }
        }

        /// <summary>
        /// 显示客户化界面字段
        /// </summary>
        private void ImportUIFromResouce()
        {
            Dictionary<string, string> fields = new Dictionary<string, string>()
            {
                { "FIELD_01", "CAPTION_01" },
                { "FIELD_02", "CAPTION_02" },
                { "FIELD_03", "CAPTION_03" },
                { "FIELD_04", "CAPTION_04" },
                { "FIELD_05", "CAPTION_05" },
                { "FIELD_06", "CAPTION_06" },
                { "FIELD_07", "CAPTION_07" },
                { "FIELD_08", "CAPTION_08" },
                { "FIELD_09", "CAPTION_09" },
                { "FIELD_10", "CAPTION_10" },
                { "FIELD_11", "CAPTION_11" }
            };
            if (multLang.IsDefaultLang)
                multLang.Refresh();
            // The field box is refreshed only when ShowFields reports a positive count. IMain is
            // accessed null-conditionally because it may not be set yet.
            if (Weighing.BLL.FieldDefinitionBLL.Instance.ShowFields(fields.Keys) > 0)
            {
                IMain?.RefreshFieldBox();
            }
        }

        private void btnQueryMes_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog is modal. Closing it without a selection leaves SelectedDelivery
                // null, and the fields are then left untouched.
                using (FrmDeliveryQuery frm = new FrmDeliveryQuery(null, null))
                {
                    frm.ShowDialog();
                    DeliveryModel d = frm.SelectedDelivery;
                    if(d != null)
                    {
                        Dictionary<string, object> items = d.ToFieldItems();
                        IMain.SetFieldText(items, true);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #region ==========Api===========

        private bool CheckToken()
        {
            // A token is fetched only when the held one is blank or expired. A failed fetch yields
            // an empty string, which keeps IsValid false, so the next call retries.
            if (!token.IsValid)
            {
                var t = GetToken();
                token.Code = t;
            }
            return token.IsValid;
        }

        /// <summary>
        /// 获取token
        /// </summary>
        public string GetToken()
        {
            string retValue = string.Empty;
            try
            {
                // The token request carries no token header because Request receives null. Any
                // failure, including a blank domain or path, gives an empty string rather than an
                // exception.
                if (!string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(ApiToken))
                {
                    var url = ApiDomain + ApiToken;

                    var user = new DalberaUserModel() { mlsUser = ApiUser, mlsPwd = ApiPassword };
                    var postdata = user?.SerializeObject();
                    var str = Request(url, postdata, null);
                    if (string.IsNullOrWhiteSpace(str))
                    {
                        TraceLog($"**获取Token时返回数据为空");
                        return retValue;
                    }

                    // Only code 0 counts as success. Response.code defaults to -1, so a reply
                    // without a code field is treated as failure and the token stays empty.
                    var resTokken = str.DeserializeObject<Response>();
                    //响应结果具有data数据时,返回data
                    if (resTokken?.code == 0)
                    {
                        retValue = resTokken.data?.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog($"获取Token时出错,原因:" + ex.Message);
            }
            return retValue;
        }

        public DeliveryListResponse GetDeliveryList(DeliveryQueryModel req)
        {
            DeliveryListResponse res = new DeliveryListResponse();
            var res2 = new List<DeliveryModel>();
            // The list is preset to empty so every failure path returns a response with an empty
            // list and a msg, never null.
            res.data.list = res2;
            try
            {
                if(req != null)
                {
                    if (!string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(ApiSelectDelivery))
                    {
                        var url = ApiDomain + ApiSelectDelivery;
                        string postdata = req.SerializeObject();
                        // Sends the currently held token.Code as it stands, without calling
                        // CheckToken.
                        string str = Request(url, postdata, token.Code);
                        TraceLog("GetDeliveryListByMes请求:" + postdata + ",响应结果:" + str);
                        if (!string.IsNullOrWhiteSpace(str))
                        {
                            var resObj = str.DeserializeObject<DeliveryListResponse>();
                            if(resObj != null)
                            {
                                // If data or list is missing, the null-conditional chain yields
                                // null, the comparison is false, and the empty preset response is
                                // returned with a message.
                                if (resObj.data?.list?.Count() > 0)
                                {
                                    return resObj;
                                }
                            }
                            res.msg = multLang.Trans("返回数据为空:", "Result is empty:");
                        }
                        else
                        {
                            res.msg = multLang.Trans("未获取到相应结果:", "Result is empty:");
                        }
                    }
                }
                else
                {
                    res.msg = "请求实体为空";
                }
            }
            catch (Exception ex)
            {
                res.msg = ex.Message;
                ErrorLog(res.msg);
            }
            return res;
        }

        public void UploadWeigh(string sn)
        {
            // When network upload is disabled the record is left in its current upload state.
            if (!ReuploadEnable)
            {
                TraceLog("**未启用网络连接,不进行上传");
                return;
            }
            var weighInfo = bll.GetWeighInfoBySerial(sn);
            // Only records whose data_status equals "DATA_STATUS" are uploaded; any other status,
            // or an unknown serial, does nothing.
            if (weighInfo?.data_status == "DATA_STATUS")
            {
                //前面检查保证有订单才会进入对方接口
                if (!string.IsNullOrWhiteSpace(weighInfo?.order_serial))
                {
                    DalberaWeight request = weighInfo.ToDalberaWeight();
                    UploadWeigh(request);
                }
                else
                {
                    TraceLog(sn + " 未自动匹配系统订单,直接标记为已上传状态");
                    // Records without an order are marked 禁止上传 so they are not sent to the remote
                    // API.
                    bll.SetZcUploadState(sn, (int)weigh.UploadStatusType.禁止上传);
                }
            }
        }

        /// <summary>
        /// The upload state is written against req.fbillNumber, which takes the place of the serial
        /// number used by UploadWeigh(string). Code 0 sets 上传成功, any other code sets 等待上传, and an
        /// empty reply sets 上传失败. An exception leaves the state unchanged.
        /// </summary>
        private void UploadWeigh(DalberaWeight req)
        {
            if (req != null)
            {
                try
                {
                    // The result of CheckToken is ignored. If no token could be obtained, the post
                    // still goes out, and Request omits the header because the code is blank.
                    CheckToken();
                    string str = null;
                    var url = ApiDomain + ApiUploadBill;
                    var postdata = req.SerializeObject();
                    str = Request(url, postdata, token.Code);
                    TraceLog("上传数据:" + postdata + ",响应结果:" + str);
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        Response resObj = str.DeserializeObject<Response>();
                        if (resObj?.code == 0)
                        {
                            TraceLog($"{req.fbillNumber}磅单上传成功");
                            bll.SetZcUploadState(req.fbillNumber, (int)weigh.UploadStatusType.上传成功);
                        }
                        else
                        {
                            var msg = $"{req.fbillNumber}磅单上传时出错,原因:" + (resObj.errMsg ?? resObj.msg);
                            bll.SetZcUploadState(req.fbillNumber, (int)weigh.UploadStatusType.等待上传);
                            TraceLog(msg);
                        }
                    }
                    else
                    {
                        bll.SetZcUploadState(req.fbillNumber, (int)weigh.UploadStatusType.上传失败);
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog($"上传磅单至远程服务器时出错,原因:" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns the response body, or null on any error. HTTP error statuses also land here
        /// because GetResponse throws a WebException for them, so callers treat null or blank as no
        /// reply.
        /// </summary>
        private string Request(string url, string req, string token)
        {
            string retValue = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/json;charset=utf-8";

                byte[] postBytes = Encoding.UTF8.GetBytes(req);

                // The content length is the UTF-8 byte count, not the character count. Chinese
                // text takes three bytes per character, so the string length would be too short.
                request.ContentLength = postBytes.Length;
                if (!string.IsNullOrWhiteSpace(token))
                {
                    request.Headers.Add("token", token);
                }
                using (Stream reqStream = request.GetRequestStream())
                {
                    reqStream.Write(postBytes, 0, postBytes.Length);
                    using (StreamReader sr = new StreamReader(request.GetResponse().GetResponseStream(), Encoding.UTF8))
                    {
                        // The response is read while the request stream is still open, inside its
                        // using block, and both streams are disposed afterwards.
                        retValue = sr.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog(nameof(url) + "," + url + "=>" + ex.Message);
            }
            return retValue;
        }
        #endregion
    }
}
