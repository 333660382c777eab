/*
 * Sends saved weighing records to an external platform as signed JSON, through one upload endpoint
 * for new records and one update endpoint for edited ones. Saving and editing hooks hand the work
 * to the thread pool, so the caller is never held up by the HTTP call. Each send loads the record,
 * maps it to one order, signs appId plus timestamp with the secret, posts it, and stores an upload
 * state taken from the reply. ReUpload resends pending serial numbers and, at most every 300
 * seconds, resets failed states so they come round again. Connection settings live on one lazily
 * built instance that the settings form edits in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using weight_informationEntity = Weighing.Entity.weight_informationEntity;

namespace Customize.SydeFen
{

    [CustomizeKey("B4C61DAB-74B0-4FD6-A980-3BBE3377FE18", "示例平台物联", IsPublic = true)]
    public class SydeFenIoT : CustomizerBase
    {
        /// <summary>
        /// Backing field for Instance; it stays null until first read.
        /// </summary>
        private static SydeFenIoT _api;
        private SydeFenIoT() { }

        /// <summary>
        /// Guards only the creation in Instance; uploads themselves take no lock.
        /// </summary>
        public static readonly object _lock = new object();

        /// <summary>
        /// 实例
        /// </summary>
        public static SydeFenIoT Instance
        {
            get
            {
                // Double-checked: the outer test skips the lock once built, and the inner test
                // stops two threads that both saw null from each creating an instance.
                if (_api == null)
                {
                    lock (_lock)
                    {
                        if (_api == null)
                            _api = new SydeFenIoT();
                    }
                }
                return _api;
            }
        }

        [Option("HNJiuDingIoTAppId")]
        public string ApiAppId { get => _ApiAppId; set => _ApiAppId = value; }

        [Option("HNJiuDingIoTSecrect")]
        public string ApiSecrect { get => _ApiSecrect; set => _ApiSecrect = value; }

        [Option("HNJiuDingIoTDomain")]
        public string ApiDomain { get => _ApiDomain; set => _ApiDomain = value; }

        /// <summary>
        /// Relative paths that UploadWbData and UpdateWbData append to the trimmed domain.
        /// </summary>
        public string ApiUploadWbData { get => _ApiUploadWbData; }
        public string ApiUpdateWbData { get => _ApiUpdateWbData; }

        string _ApiAppId;
        string _ApiSecrect;
        /// <summary>
        /// Starts as a bare scheme, which still passes the non-blank check in the senders.
        /// </summary>
        string _ApiDomain = "http://";

        readonly weight_informationBLL _bll = weight_informationBLL.Instance;
        readonly string _ApiUploadWbData = "/xrtms/oss/in/iotUploadWbData";
        readonly string _ApiUpdateWbData = "/xrtms/oss/in/iotUpdateWbData";


        #region --兼容编号类型一致的接口--


        /// <summary>
        /// Returns null at once; any exception thrown inside UploadWeightData is caught and logged
        /// there, not here.
        /// </summary>
        public override CustomizeSavedResponse ProcessAfterSaving(string serialNumber)
        {
            //不能阻塞主线程
            Task.Run(() => { UploadWeightData(serialNumber); });
            return null;
        }

        /// <summary>
        /// Fire-and-forget like ProcessAfterSaving, but it goes to the update endpoint.
        /// </summary>
        public override void AfterWeighDataEdited(string serialNumber)
        {
            Task.Run(() => { UpdateWeightData(serialNumber); });
        }
        #endregion --兼容编号类型一致的接口--

        /// <summary>
        /// MinValue makes the first ReUpload call run CheckTemporaryStorage straight away.
        /// </summary>
        DateTime _CheckTimerTime = DateTime.MinValue;
        /// <summary>
        /// 重传
        /// </summary>
        public override void ReUpload()
        {
            try
            {
                // Runs before fetching serial numbers, so rows just reset can be picked up in this
                // same pass.
                CheckTemporaryStorage();

                var swSNs = _bll.GetZcUploadSerialNumbers(100, true);
                if (swSNs != null && swSNs.Count() > 0)
                    TraceLog($"被重传的sn数量={swSNs?.Count()}");
                // Resends one by one on the calling thread; each UploadWeightData catches its own
                // errors, so one failing record does not stop the rest.
                foreach (var sn in swSNs)
                {
                    UploadWeightData(sn);
                }
            }
            catch (Exception ex)
            {
                ErrorLog(CustomizerName + "ReUpload错误：" + ex.Message);
            }
        }

        /// <summary>
        /// Does nothing for a missing record or one whose net weight is not above zero; a null
        /// net_weight also fails the lifted &gt; 0 test. Reply code 200 sets Success, any other
        /// parsed code sets NetError, and an empty or unparsable reply sets Exception. When an
        /// exception is caught, it is only logged and the state is left unchanged.
        /// </summary>
        public void UploadWeightData(string sn)
        {
            {
                var wi = _bll.GetModelByNo(sn);
                if (wi != null && wi.net_weight > 0)
                {
                    try
                    {
                        var huanweiRequest = new HeNan_WbData();
                        List<OrderList> orderList = wi.ToOrderList();
                        huanweiRequest.orderList = orderList;
                        huanweiRequest.appId = ApiAppId;
                        // Milliseconds since the Unix epoch in UTC, sent as a string of digits.
                        huanweiRequest.timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
                        // Field order and names must match what the platform verifies, e.g.
                        // "appId=A1&timestamp=1234&key=K"; the secret is hashed but never sent.
                        var _sg = $"appId={ApiAppId}&timestamp={huanweiRequest.timestamp}&key={ApiSecrect}";
                        huanweiRequest.sign = Md5Helper.GetMD5String(_sg, Encoding.UTF8);
                        var result = UploadWbData(huanweiRequest);
                        // Also empty when UploadWbData skipped the send because a setting is
                        // blank, so missing configuration ends in the Exception state.
                        if (!string.IsNullOrWhiteSpace(result))
                        {
                            var response = result.DeserializeObject<HeNan_Response>();
                            if (response != null)
                            {
                                if (response.code == 200)
                                {
                                    TraceLog(sn + "数据上传成功。");
                                    SetZcUploadState(sn, ThirdUploadState.Success);
                                }
                                else
                                {
                                    TraceLog(sn + "请求错误。");
                                    SetZcUploadState(sn, ThirdUploadState.NetError);
                                }
                            }
                            else
                            {
                                TraceLog(sn + "数据上传成功。");
                                SetZcUploadState(sn, ThirdUploadState.Exception);
                            }
                        }
                        else
                        {
                            TraceLog(sn + "数据上传成功。");
                            SetZcUploadState(sn, ThirdUploadState.Exception);
                        }
                    }
                    catch (Exception ex)
                    {
                        ErrorLog(sn + "上传中出现错误：" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Same steps and state mapping as UploadWeightData, but it posts to the update path and
        /// logs failures as update errors.
        /// </summary>
        public void UpdateWeightData(string sn)
        {
            var wi = _bll.GetModelByNo(sn);
            if (wi != null && wi.net_weight > 0)
            {
                try
                {
                    var huanweiRequest = new HeNan_WbData();
                    List<OrderList> orderList = wi.ToOrderList();
                    huanweiRequest.orderList = orderList;
                    huanweiRequest.appId = ApiAppId;
                    huanweiRequest.timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
                    // Uses the same signing string as the upload, so both endpoints check the same
                    // appId, timestamp and secret.
                    var _sg = $"appId={ApiAppId}&timestamp={huanweiRequest.timestamp}&key={ApiSecrect}";
                    huanweiRequest.sign = Md5Helper.GetMD5String(_sg, Encoding.UTF8);
                    var result = UpdateWbData(huanweiRequest);
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        var response = result.DeserializeObject<HeNan_Response>();
                        if (response != null)
                        {
                            if (response.code == 200)
                            {
                                TraceLog(sn + "数据上传成功。");
                                SetZcUploadState(sn, ThirdUploadState.Success);
                            }
                            else
                            {
                                TraceLog(sn + "请求错误。");
                                SetZcUploadState(sn, ThirdUploadState.NetError);
                            }
                        }
                        else
                        {
                            TraceLog(sn + "数据上传成功。");
                            SetZcUploadState(sn, ThirdUploadState.Exception);
                        }
                    }
                    else
                    {
                        TraceLog(sn + "数据上传成功。");
                        SetZcUploadState(sn, ThirdUploadState.Exception);
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog(sn + "更新中出现错误：" + ex.Message);
                }
            }
        }

        string UploadWbData(HeNan_WbData huanweiRequest)
        {
            string result = null;
            if (huanweiRequest != null && !string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(ApiAppId) && !string.IsNullOrWhiteSpace(ApiSecrect))
            {
                var _url = ApiDomain.Trim('/') + ApiUploadWbData;
                var data = huanweiRequest.SerializeObject();
                result = HttpHelper.PostText(_url, data, HttpContentType.app_json);
                // Logs the full JSON body and the reply for each request sent.
                TraceLog("请求已发送：" + _url + "\r\n" + data + "\r\n" + "收到响应：" + result);
            }
            return result;
        }


        /// <summary>
        /// Mirror of UploadWbData with the same blank checks, posting to ApiUpdateWbData.
        /// </summary>
        string UpdateWbData(HeNan_WbData huanweiRequest)
        {
            string result = null;
            if (huanweiRequest != null && !string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(ApiAppId) && !string.IsNullOrWhiteSpace(ApiSecrect))
            {
                var url = ApiDomain.Trim('/') + ApiUpdateWbData;
                var data = huanweiRequest.SerializeObject();
                result = HttpHelper.PostText(url, data, HttpContentType.app_json);
                TraceLog("请求已发送：" + url + "\r\n" + data + "\r\n" + "收到响应：" + result);
            }
            return result;
        }


        /// <summary>
        /// 检查暂时存储
        /// </summary>
        void CheckTemporaryStorage()
        {
            // Throttles the reset to once per 300 seconds across calls, e.g. ReUpload calls 60
            // seconds apart reset only every fifth time.
            if ((DateTime.Now - _CheckTimerTime).TotalSeconds > 300)
            {
                // The return value is taken as the number of rows reset for another upload.
                var existCount = _bll.ResetErrorZcUploadState();
                if (existCount > 0)
                {
                    TraceLog($"存在暂时未上传的数据 {existCount} 行，已做处理，等待重上传。");
                }
                // Updated even when nothing was reset, so the next check still waits the full 300
                // seconds.
                _CheckTimerTime = DateTime.Now;
            }
        }
    }
}
