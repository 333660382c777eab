/*
 * Uploads completed weighing records to a remote HTTP API as JSON and sends periodic heartbeats to
 * the same domain. A timer callback drives it all: each tick may send a heartbeat, may ask the
 * data layer to reset errored upload states, and then fetches a batch of serial numbers and
 * uploads each one. For each record, the weighing entity becomes a GateData payload with detection
 * fields, base64 pictures and base64 videos. The payload is posted with the token as the
 * Authorization header, and the response decides which upload state is stored back. The domain,
 * token and gate code must all be set before any request is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Weighing;
using HslCommunication;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Customize.norrenia
{
    [CustomizeKey("246F5D39-9696-4672-AE8E-7AC61DD8AB7A", "norrenia")]
    public partial class GdDomesticContainer : Customizer
    {
        #region Singleton

        /// <summary>
        /// Private, so the static Instance below is the only object. It sets the inherited
        /// TimerInterval to 30.
        /// </summary>
        private GdDomesticContainer()
        {
            this.TimerInterval = 30;
        }
        public static readonly GdDomesticContainer Instance = new GdDomesticContainer();

        #endregion

        #region 配置项

        #region 网络配置

        [Option("GddcApiDomain")]
        public string ApiDomain
        {
            get { return apiDomain; }
            set { apiDomain = value; }
        }

        [Option("GddcApiToken")]
        public string ApiToken
        {
            get { return apiToken; }
            set { apiToken = value; }
        }
        [Option("GddcApiGateCode")]
        public string GateCode
        {
            get { return gateCode; }
            set { gateCode = value; }
        }

        [Option("GddcApiGateData")]
        public string ApiGateData
        {
            get { return apiGateData; }
            set { apiGateData = value; }
        }
        [Option("GddcApiHeartBeat")]
        public string ApiHeartBeat
        {
            get { return apiHeartBeat; }
            set { apiHeartBeat = value; }
        }

        [Option]
        public int UploadLimit
        {
            get { return uploadLimit; }
            set { uploadLimit = value; }
        }

        /// <summary>
        /// Time of the last heartbeat attempt. It starts at DateTime.MinValue, so the elapsed time
        /// on the first tick is huge and the first heartbeat goes out at once.
        /// </summary>
        private DateTime heartBeatTime;

        /// <summary>
        /// Seconds between heartbeats, compared with TotalSeconds in HeartBeat; the default of 300
        /// means five minutes. There is no public setter, so only SetHeartBeatInterval changes it.
        /// </summary>
        public int HeartBeatInterval { get { return heartBeatInterval; } }

        private void SetHeartBeatInterval(int interval)
        {
            this.heartBeatInterval = interval;
        }

        /// <summary>
        /// Text encoding used when base64-encoding the plate, the gate code and the heartbeat JSON;
        /// it defaults to UTF-8.
        /// </summary>
        public Encoding Encoding { get => encoding; set => encoding = value; }
        #endregion


        #endregion

        #region 功能入口

        /// <summary>
        /// Each tick runs three steps in this order, and each step applies its own throttle:
        /// heartbeat, periodic reset of errored upload states, then the upload batch.
        /// </summary>
        protected override void OnTimer()
        {
            this.HeartBeat();
            this.ResetErrorZcUploadState();
            this.ReUpload();
        }

        #endregion

        #region 上传重试补偿

        /// <summary>
        /// Asks the data layer for at most UploadLimit serial numbers and uploads them one by one.
        /// If the query returns null, c is null and "null &gt; 0" is false, so nothing is logged or
        /// sent. Config is checked once before the loop, so a missing setting skips the whole batch
        /// with a single log line.
        /// </summary>
        public override void ReUpload()
        {
            var items = weightInformationBLL.GetZcUploadSerialNumbers(UploadLimit, true, false);
            int? c = items?.Count();
            if (c > 0)
            {
                LogHelper.Customize($"补偿上传间称信息:{c}条");
                if (!CheckConfig())
                {
                    LogHelper.Customize("补偿上传间称信息未取得上传授权，取消上传！");
                    return;
                }
                foreach (var item in items)
                {
                    this.UploadWeighInfo(item);
                }
            }
        }

        #endregion

        #region 上传间称信息

        /// <summary>
        /// 上传间称信息
        /// </summary>
        /// <param name="sn"></param>
        public void UploadWeighInfo(string sn)
        {
            try
            {
                var model = weightInformationBLL.GetModelByNo(sn);
                // Waits until 15 seconds after the weighing time. Example: a record weighed at
                // 10:00:00 returns early on a tick at 10:00:10 and proceeds on one at 10:00:16. If
                // weighing_time is null or unparsable, the bound becomes DateTime.MinValue and the
                // check passes. This early return writes no upload state.
                if (DateTime.Now < (DateTime.TryParse(model?.weighing_time, out var wt) ? wt.AddSeconds(15) : DateTime.MinValue))
                {
                    LogHelper.Customize(sn + " 尚未满15秒不上传间称信息");
                    return;
                }
                // Only records whose lower-cased status equals the complete value go further. Any
                // other status returns without touching the upload state.
                if (model?.data_status?.ToLower() == weight_statusEnum.complete)
                {
                    // A positive net weight builds and sends the payload, while a zero, negative
                    // or missing net weight stores state 4 and sends nothing. If GetGateData
                    // returns null, nothing is sent and no state is written.
                    if (model?.net_weight > 0)
                    {
                        var info = GetGateData(model);
                        if (info != null)
                        {
                            var cIndex = info.containerInfoList?.Count;
                            var iIndex = info.imageList?.Count;
                            // These counts only feed the log line. gIndex sums thirdSignalGain
                            // across containers, and each of the four values is null when its list
                            // is null.
                            var gIndex = info.containerInfoList?.Sum(x => x.thirdSignalGain);
                            var vIndex = info.videoList?.Count;
                            LogHelper.Customize($"间称数据({sn})成功获取，IndCount：{cIndex}，ImgCount：{iIndex}，ThSignalGain：{gIndex}，VdoCount：{vIndex}");
                            UploadGateData(sn, info);
                            return;
                        }
                    }
                    else
                    {
                        SetZcUploadState(sn, 4);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception while loading or converting is logged with the serial number and
                // swallowed, so one bad record does not stop the ReUpload loop.
                LogHelper.Error($"数据上传失败(sn:{sn})" + ex.Message);
                return;
            }
        }

        private void UploadGateData(string sn, GateData data)
        {
            if (data != null)
            {
                //数据校验
                if (!CheckConfig())
                {
                    LogHelper.Customize("补偿上传间称信息未取得上传授权，取消上传！");
                    return;
                }

                // The endpoint is plain string concatenation of domain and path; no separator is
                // inserted between them.
                string action = ApiDomain + ApiGateData;
                // The request body is serialized before SimplificationData runs, because that call
                // overwrites the base64 fields of the same objects with length markers. Swapping
                // the order would send markers instead of media.
                string formData = Json.ToJson(data, "yyyy-MM-dd HH:mm:ss.fff");
                string strPostResult = PostContent(action, formData);
                // Replaces every base64 string with a marker of its length so the log line stays
                // short. For example, a 40000-character picture becomes "[BASE64DATA:40000]".
                SimplificationData(ref data);
                LogHelper.Customize("敞开数据上传: " + action + " 请求 " + (data != null ? Json.ToJson(data, "yyyy-MM-dd HH:mm:ss.fff") : null) + " 返回 " + strPostResult);
                // Response code 200 stores state 1, any other code stores 3, and a reply that does
                // not parse into a Response stores 2.
                var rs = Json.ToObject<Response>(strPostResult);
                if (rs != null)
                {
                    if (rs.code == 200)
                    {
                        LogHelper.Customize($"{sn} 广交上传间称信息成功");
                        SetZcUploadState(sn, 1);
                    }
                    else
                    {
                        LogHelper.Customize($"{sn} 广交上传间称信息失败");
                        SetZcUploadState(sn, 3);
                    }
                }
                else
                {
                    LogHelper.Customize($"{sn} 广交上传间称信息规则错误");
                    SetZcUploadState(sn, 2);
                }
            }
        }

        #endregion

        #region 心跳

        /// <summary>
        /// Sends at most one heartbeat per HeartBeatInterval seconds. The payload is built in two
        /// layers: HeartBeatData (gate code and its creation time) is serialized to JSON, and that
        /// JSON is base64-encoded with Encoding. The result is wrapped as the data field of a
        /// HeartBeat object, and that object is what gets posted. Failures are only logged.
        /// </summary>
        void HeartBeat()
        {
            try
            {
                //重置时间
                if ((DateTime.Now - heartBeatTime).TotalSeconds > this.HeartBeatInterval)
                {
                    // The time is stamped before the config check, so a missing setting is retried
                    // only after the next full interval, not on every tick.
                    heartBeatTime = DateTime.Now;

                    //数据校验
                    if (!CheckConfig())
                        return;

                    string json = new HeartBeatData
                    {
                        gateCode = GateCode
                    }.ToJson("yyyy-MM-dd HH:mm:ss.fff");
                    string base64 = CommonExtentions.ToBase64(json, this.Encoding);

                    string data = new HeartBeat
                    {
                        data = base64
                    }.ToJson("yyyy-MM-dd HH:mm:ss.fff");

                    string action = ApiDomain + ApiHeartBeat;
                    string strPostResult = PostContent(action, data);
                    if ((DateTime.Now - heartBeatTime).TotalMinutes > 30) LogHelper.Customize($"心跳上送: {action} 请求 {data} 返回 {strPostResult}");
                    // A null POST result is treated as a failure instead of being parsed.
                    var result = strPostResult != null ? Json.ToObject<Response>(strPostResult) : null;
                    if (result?.code == 200)
                    {
                        LogHelper.Customize($"广交心跳连接成功。");
                    }
                    else
                    {
                        LogHelper.Customize($"广交心跳连接失败。");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("广交心跳获取异常：" + ex.Message);
            }
        }

        /// <summary>
        ///  添加检查配置参数方法
        /// </summary>
        /// <returns></returns>
        private bool CheckConfig()
        {
            // Checks domain, token and gate code in that order and stops at the first blank one,
            // so each call logs at most one missing setting. Whitespace-only values count as
            // blank.
            bool bResult = true;

            if (string.IsNullOrWhiteSpace(ApiDomain))
            {
                bResult = false;
                LogHelper.Customize("未配置接口域名GddcApiDomain。");
            }

            else if (string.IsNullOrWhiteSpace(ApiToken))
            {
                bResult = false;
                LogHelper.Customize("未配置接口域名GddcApiToken");
            }
            else if (string.IsNullOrWhiteSpace(GateCode))
            {
                bResult = false;
                LogHelper.Customize("未配置接口参数GddcApiGateCode");
            }
            return bResult;
        }
        #endregion



        #region 上传处理
        /// <summary>
        /// 上传提交
        /// </summary>
        /// <param name="action"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private string PostContent(string action, string data)
        {
            //添加头部
            Dictionary<string, string> headers = new Dictionary<string, string>();
            // The token is sent as the raw Authorization value, with no scheme prefix added.
            headers["Authorization"] = ApiToken;

            var strPostResult = HttpHelper.PostText(action, data, "application/json;charset=UTF-8", headers, null);
            return strPostResult;
        }
        /// <summary>
        /// 将本地表数据转成接口数据
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private GateData GetGateData(weight_informationEntity e)
        {
            // Stays null when an exception occurs, so UploadWeighInfo skips the upload instead of
            // sending a partial payload.
            GateData result = null;
            try
            {
                DateTime wwt = e.weighing_time.ToDateTime();
                if (e != null)
                {
                    result = new GateData();

                    // Container entries come from getContainerInfoList and are appended only when
                    // that list is non-empty.
                    List<ContainerInfo> ContainerInfoList = getContainerInfoList(e);
                    if (ContainerInfoList?.Count > 0)
                    {
                        result.containerInfoList.AddRange(ContainerInfoList);
                    }

                    //检测信息
                    GateDetection gate = new GateDetection
                    {
                        weightingSerial = $"{this.GateCode}{DateTimeHelper.ToMillisecondTimestamp(wwt)}",
                        licensePlate = CommonExtentions.ToBase64(e.car_number, this.Encoding),
                        axleNum = RegExpHelper.MatchBeginInt(((MemoModel)e).memo2).ToString(),
                        vehicleWeight = e.tare_weight.Value,
                        totalWeight = e.gross_weight.Value,
                        gateCode = CommonExtentions.ToBase64(this.GateCode, this.Encoding),//配置文件
                        gateWay = 2,//通道号
                        gateTime = e.weighing_time,//称重时间
                        containerNum = ContainerInfoList != null ? ContainerInfoList.Count() : 1
                    };
                    // weightingSerial is the gate code followed by the millisecond timestamp of
                    // the weighing time. The plate and gate code are sent as base64 text in
                    // Encoding, and axleNum is the leading integer parsed from memo2. The channel
                    // is fixed at 2, and containerNum is the container list size, or 1 when the
                    // list is null. Tare and gross use .Value, so a missing weight throws and the
                    // whole conversion returns null.
                    result.gateDetection = gate;

                    //图片信息
                    IEnumerable<string> files_tmp = PictureManager.GetFileListBySerial(e.serial_number, opt.PicturePath).Where(x => x.Contains("Snap_,"));
                    // Only file names containing "Snap_," are considered. The first of these that
                    // also contains "_Picture1" is sent as image type "1".
                    string f1 = files_tmp.FirstOrDefault(x => x.Contains("Snap_,") && x.Contains("_Picture1"));
                    if (f1 != null)
                    {
                        ImageInfo info = new ImageInfo
                        {
                            imageType = "1",
                            imageBase64 = KDImage.DecodeToBase64(f1),
                        };
                        result.imageList.Add(info);
                    }
                    // Up to two files containing "_Picture" are sent as type "2", taken in the
                    // order the picture lookup returns them. The Picture1 file also matches this
                    // filter. So Picture1, Picture2 and Picture3 would give type 1 = Picture1 and
                    // type 2 = Picture1 and Picture2.
                    IEnumerable<string> files_tmp2 = files_tmp.Where(x => x.Contains("_Picture"));
                    int cnt = Math.Min(2, files_tmp2.Count());
                    if (cnt > 0)
                    {
                        files_tmp2 = files_tmp2.Take(cnt);
                        foreach (var f in files_tmp2)
                        {
                            ImageInfo info = new ImageInfo
                            {
                                imageType = "2",
                                imageBase64 = KDImage.DecodeToBase64(f),
                            };
                            result.imageList.Add(info);
                        }
                    }

                    LogHelper.Customize($"敞开抓拍图片({e.serial_number}):{result.imageList?.Count ?? 0}");

                    //视频信息
                    IEnumerable<string> files = PictureManager.GetFileListBySerial(e.serial_number, opt.VideoPath);
                    // Every video file for the serial is read whole, and each non-empty result
                    // becomes one entry. All entries share the same window, from the weighing time
                    // to 30 seconds after it. Missing or unreadable files give null and are
                    // skipped.
                    if (files != null && files.Count() > 0)
                    {
                        LogHelper.Customize($"敞开视频({e.serial_number}):{files?.Count()}");
                        var dtm = e.weighing_time.ToDateTime();
                        var dtm2 = dtm.AddSeconds(30);
                        foreach (string file in files)
                        {
                            var base64 = FileToBase64(file);
                            if (base64?.Length > 0)
                            {
                                VideoInfo info = new VideoInfo
                                {
                                    videoStartTime = dtm.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                    videoEndTime = dtm2.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                                    videoBase64 = base64,
                                };
                                result.videoList.Add(info);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.Error("转换敞开数据异常：" + ex.Message);
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Returns null for a blank path, a missing file or a failed read; only the failed read is
        /// logged.
        /// </summary>
        private string FileToBase64(string filepath)
        {
            string result = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(filepath) && File.Exists(filepath))
                {
                    result = Convert.ToBase64String(File.ReadAllBytes(filepath));
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"读取文件 {filepath} 失败：{ex.Message}");
            }
            return result;
        }

        /// <summary>
        /// Starts one hour in the past, so the first tick already exceeds the 5-minute gap and
        /// triggers a reset.
        /// </summary>
        private DateTime dt = DateTime.Now.AddHours(-1);

        /// <summary>
        /// Asks the data layer to reset errored upload states at most once every 5 minutes.
        /// </summary>
        private void ResetErrorZcUploadState()
        {
            if ((DateTime.Now - dt).TotalMinutes > 5)
            {
                dt = DateTime.Now;
                weightInformationBLL.ResetErrorZcUploadState();
            }
        }

        #region 简化数据

        /// <summary>
        /// Covers top-level images, videos and each container's images, turning a null string into
        /// a length of 0. If an exception occurs, it is logged; fields replaced before it keep
        /// their markers and the rest keep their data.
        /// </summary>
        private void SimplificationData(ref GateData result)
        {
            if (result != null)
            {
                try
                {
                    for (int i = 0; i < result.imageList.Count; i++)
                    {
                        result.imageList[i].imageBase64 = $"[BASE64DATA:{result.imageList[i].imageBase64?.Length ?? 0}]";
                    }
                    for (int j = 0; j < result.videoList.Count; j++)
                    {
                        result.videoList[j].videoBase64 = $"[BASE64DATA:{result.videoList[j].videoBase64?.Length ?? 0}]";
                    }
                    for (int j = 0; j < result.containerInfoList.Count; j++)
                    {
                        for (int i = 0; i < result.containerInfoList[j].imageList.Count; i++)
                        {
                            result.containerInfoList[j].imageList[i].imageBase64 = $"[BASE64DATA:{result.containerInfoList[j].imageList[i].imageBase64?.Length ?? 0}]";
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error($"简化敞开数据异常：" + ex.Message);
                }
            }
        }
        #endregion
        /// <summary>
        /// Data-layer singleton used for record lookup, the pending-upload query, resetting errored
        /// states and storing upload states.
        /// </summary>
        private readonly weight_informationBLL weightInformationBLL = weight_informationBLL.Instance;
        private string apiDomain = "https://api.example";
        private string apiToken;
        private string gateCode;
        private string apiGateData = "/birds-edgeai-pass/anon/gate/batch/accept";
        private string apiHeartBeat = "/birds-edgeai-pass/weight/terminal/active";
        /// <summary>
        /// Maximum number of serial numbers fetched per ReUpload call.
        /// </summary>
        private int uploadLimit = 10;
        private int heartBeatInterval = 300;
        private Encoding encoding = Encoding.UTF8;


        #endregion

    }

    #region 内部成员

    /// <summary>
    /// Reply shape parsed for both endpoints. This class reads only code, with 200 treated as
    /// success.
    /// </summary>
    public class Response
    {
        private bool _success;
        private int _code;
        private string _message;
        private Object _data;

        public bool success { get => _success; set => _success = value; }
        public int code { get => _code; set => _code = value; }
        public string message { get => _message; set => _message = value; }
        public object data { get => _data; set => _data = value; }
    }

    public class ImageInfo
    {
        private string _imageBase64;
        private string _imageType;
        public string imageBase64 { get => _imageBase64; set => _imageBase64 = value; }
        public string imageType { get => _imageType; set => _imageType = value; }
    }


    public class VideoInfo
    {
        private string _videoBase64;
        private string _videoStartTime;
        private string _videoEndTime;
        public string videoBase64 { get => _videoBase64; set => _videoBase64 = value; }
        public string videoStartTime { get => _videoStartTime; set => _videoStartTime = value; }
        public string videoEndTime { get => _videoEndTime; set => _videoEndTime = value; }
    }

    /// <summary>
    /// Outer heartbeat body; data holds the base64 of the serialized HeartBeatData.
    /// </summary>
    public class HeartBeat
    {
        private string _data;

        public string data { get => _data; set => _data = value; }
    }

    public class HeartBeatData
    {
        private string _gateCode;
        /// <summary>
        /// Set at construction, so each heartbeat carries the time its HeartBeatData object was
        /// created.
        /// </summary>
        private string _hearTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
        public string gateCode { get => _gateCode; set => _gateCode = value; }
        public string hearTime { get => _hearTime; set => _hearTime = value; }
    }
    #endregion

}
