/*
 * Uploads completed weighing records and periodic heartbeats to a remote HTTP service for one
 * configured site. A saved record is uploaded on a background task through ProcessAfterSaving.
 * Each timer tick sends a heartbeat when one is due, resets error upload states at most every five
 * minutes, then retries up to 100 pending serial numbers. Each upload loads the record, builds a
 * GateData payload with detection values, container entries, up to three images and any videos as
 * Base64, posts it with the token header, and writes the outcome back as the record's upload
 * state. ApiDomain, ApiToken and GateCode must all be set before any request is made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Timers;
using System.Data;
using System.Collections.Concurrent;
using System.Drawing.Imaging;
using System.Threading;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;
using System.Threading.Tasks;
using Weighing.Comm;
using System.Data.Common;

namespace Customize.Gddc
{
    /// <summary>
    ///     norrenia
    /// </summary>
    [CustomizeKey("246F5D39-9696-4672-AE8E-7AC61DD8AB7A", "norrenia", IsPublic = true)]
    public partial class GdDomesticContainer : CustomizerBase
    {
        /// <summary>
        /// Starts at DateTime.MinValue, so the first timer tick always finds the interval exceeded
        /// and sends a heartbeat.
        /// </summary>
        private DateTime lastHeartTime;

        public static GdDomesticContainer _instance;

        /// <summary>
        /// API访问服务地址域名 
        /// </summary>
        private string apiDomain = (1558639623).py();

        /// <summary>
        /// 请求接口访问令牌
        /// </summary>
        private string apiToken;

        /// <summary>
        /// 站点编码
        /// </summary>
        private string gateCode;

        /// <summary>
        /// 获取主地磅重量数据地址
        /// </summary>
        private string apiGateData = (1558639652).py();

        /// <summary>
        /// 心跳数据上传地址
        /// </summary>
        private string apiHeartBeat = (1558639856).py();


        /// <summary>
        /// 数据库操作类
        /// </summary>
        private readonly weight_informationBLL weightBll = weight_informationBLL.Instance;

        /// <summary>
        /// Set an hour in the past so the first ClearOldData call already exceeds the five-minute
        /// gap and resets error states at once.
        /// </summary>
        private DateTime lastCleanErronousTime = DateTime.Now.AddHours(-1);

        /// <summary>
        /// Seconds between heartbeats, compared against TotalSeconds in ProcessHeartBeat: 300 means
        /// at most one heartbeat every five minutes, and in practice the first tick after that.
        /// </summary>
        private int heartBeatInterval = 300;

        /// <summary>
        /// 操作编码模式
        /// </summary>
        private Encoding encoding = Encoding.UTF8;

        /// <summary>
        /// API访问服务地址域名 
        /// </summary>
        [Option("GddcApiDomain")]
        public string ApiDomain { get => apiDomain; set => apiDomain = value; }

        /// <summary>
        /// 请求接口访问令牌
        /// </summary>
        [Option("GddcApiToken")]
        public string ApiToken { get => apiToken; set => apiToken = value; }

        /// <summary>
        /// 站点编码
        /// </summary>
        [Option("GddcApiGateCode")]
        public string GateCode { get => gateCode; set => gateCode = value; }

        /// <summary>
        /// 获取主地磅重量数据地址
        /// </summary>
        [Option("GddcApiGateData")]
        public string ApiGateData { get => apiGateData; set => apiGateData = value; }

        /// <summary>
        /// 心跳数据上传地址
        /// </summary>
        [Option("GddcApiHeartBeat")]
        public string ApiHeartBeat { get => apiHeartBeat; set => apiHeartBeat = value; }

        public int HeartBeatInterval => heartBeatInterval;
        private void SetHeartBeatInterval(int value)
        {
            heartBeatInterval = value;
        }

        
        /// <summary>
        /// 操作编码模式
        /// </summary>
        public Encoding Encoding { get => encoding; set => encoding = value; }


        /// <summary>
        ///     窗体初始化。
        /// </summary>
        /// <returns>返回真表示调用成功；返回假表示调用失败。</returns>
        public override bool InitUI()
        {
            // The result of initUi is ignored, so InitUI reports success even when no field rows
            // were changed.
            initUi();

            return true;
        }



        private GdDomesticContainer()
        {
            // Sets the base class's upload interval to 30 and turns re-upload on for the single
            // instance.
            UploadInterval = 30;
            ReuploadEnable = true;
        }


        private static readonly object lockObject = new object();

        public static GdDomesticContainer Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both saw null from each creating one.
                if (_instance == null)
                {
                    lock (lockObject)
                    {
                        if (_instance == null)
                        {
                            _instance = new GdDomesticContainer();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        ///     设置界面实例。
        /// </summary>
        public override Form SettingForm => new FrmGdDomesticContainer();

        /// <summary>
        ///     定时器处理函数。
        /// </summary>
        protected override void OnTimer()
        {
            // Order per tick: heartbeat first, then the periodic error-state reset, then ReUpload,
            // so the reset runs before the retry pass in the same tick.
            ProcessHeartBeat();

            ClearOldData();

            //  处理上传
            ReUpload();
        }

        //  重传所有失败及未上传的数据
        public override void ReUpload()
        {
            // At most 100 serial numbers are fetched per call; a larger backlog drains over later
            // ticks.
            var serialNumbers = weightBll.GetZcUploadSerialNumbers(100, true);
            if (serialNumbers?.Count() > 0)
            {
                TraceLog(string.Format((1558639768).py(), serialNumbers?.Count()));
                // Settings are checked once before the loop so a missing setting logs one message
                // per tick instead of one per record; SetStateResult checks them again for each
                // record.
                if (CheckConditions())
                {
                    foreach (var rec in serialNumbers)
                    {
                        // Records are uploaded one after another inside this call, so a slow
                        // server lengthens the whole retry pass.
                        UploadWeighInfo(rec);
                    }
                }
                else
                {
                    TraceLog((1558639805).py());
                }
            }
        }

        /// <summary>
        ///     保存数据后处理。
        /// </summary>
        /// <param name="serialNumber">序列号。</param>
        /// <returns>返回相关操作结果。</returns>
        public override CustomizeSavedResponse ProcessAfterSaving(string serialNumber)
        {

            // The upload runs on a thread-pool task and null is returned at once, so saving never
            // waits for the network; any failure is only logged by UploadWeighInfo.
            Task.Run(() => UploadWeighInfo(serialNumber));
            return null;
        }


        /// <summary>
        ///     后台线程上传称重记录。
        /// </summary>
        /// <param name="sn">重量id。</param>
        public void UploadWeighInfo(string sn)
        {
            try
            {
                var info = weightBll.GetModelByNo(sn);

                // Only records whose lower-cased data_status equals the configured value go
                // further; any other record is left alone with its upload state unchanged.
                if (info?.data_status?.ToLower() == (1558616271).py())
                {
                    // A record that passes the status test but has a net weight of zero or less is
                    // marked state 4 instead of being sent.
                    if (info != null && info.net_weight > 0)
                    {
                        // A null payload means assembly threw and was logged; the record's upload
                        // state is then left as it was.
                        var gateData = AssembleUploadData(info);
                        if (gateData != null)
                        {
                            TraceLog(string.Format((1558640496).py(), sn, gateData.imageList?.Count(), gateData.videoList?.Count()) + string.Format((1558640391).py(), gateData.containerInfoList?.Count(), gateData.containerInfoList?.Sum(c => c.confirmID)));
                            SetStateResult(sn, gateData);
                        }
                    }
                    else
                    {
                        //  不符合上传条件的数据，设为数据不符合规范状态
                        SetZcUploadState(sn, 4);
                    }
                }
            }
            catch (Exception ez)
            {
                ErrorLog((1558640420).py() + sn + (1558616905).py() + ez.Message);
            }
        }

        private bool initUi()
        {
            // Seven result fields are registered as displayed, each with an alias; the same list
            // feeds the display settings, the show flags and the custom language aliases.
            List<FieldDefinitionEntity> fieldList = new List<FieldDefinitionEntity>()
            {
                new FieldDefinitionEntity(){FieldName= (1558617025).py(), Fieldaliasname = (1558640591).py(), is_dispaly = true},
                new FieldDefinitionEntity(){FieldName= (1558616989).py(), Fieldaliasname = (1558640632).py(),is_dispaly = true},
                new FieldDefinitionEntity(){FieldName= (1558616969).py(), Fieldaliasname = (1558640617).py(),is_dispaly = true},
                new FieldDefinitionEntity(){FieldName= (1558616998).py(), Fieldaliasname = (1558640542).py(),is_dispaly = true},
                new FieldDefinitionEntity(){FieldName= (1558616319).py(), Fieldaliasname = (1558640527).py(),is_dispaly = true},
                new FieldDefinitionEntity(){FieldName= (1558616296).py(), Fieldaliasname = (1558640572).py(),is_dispaly = true},
                new FieldDefinitionEntity(){FieldName= (1558616659).py(), Fieldaliasname = (1558640557).py(),is_dispaly = true}
            };

            var effectRows = FieldDefinitionBLL.Instance.SetDisplayFields(fieldList);
            var visibleFields = fieldList.Select(c => new ShowFieldsViewEntity()
            {
                FieldName = c.FieldName,
                is_dispaly = c.is_dispaly
            });
            ShowFieldsViewBLL.Instance.SetShowFlag(visibleFields);

            //多语言设置
            var custLangDatas = fieldList.ToKeyValuePairs(c => c.FieldName, c => c.Fieldaliasname);
            MultiLanguage.Instance.UpdateCustLang(custLangDatas);

            var ret = effectRows > 0;
            // The field box is refreshed only when SetDisplayFields reports changed rows, and only
            // if IMain is set.
            if (ret) IMain?.RefreshFieldBox();
            return ret;
        }

        /// <summary>
        /// 标记数据上传结果
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="gateData"></param>
        private void SetStateResult(string sn, GateData gateData)
        {
            if (gateData != null)
            {
                if (CheckConditions())
                {
                    // Trim('/') drops slashes at both ends of the domain, so the path setting must
                    // carry its own leading slash: domain "host/" and path "/gate" give
                    // "host/gate".
                    var url = $"{ApiDomain.Trim('/')}{ApiGateData}";
                    var jsonData = gateData.SerializeObject(false, (1558611200).py(), false);
                    var response = HttpPost(url, jsonData);
                    // Must run after HttpPost: it overwrites every Base64 image and video string
                    // in gateData with a formatted length, so the server receives full data while
                    // the trace below serializes only the shortened object.
                    LogGateData(gateData);
                    TraceLog($"{(1558640194).py()}{url}{(1558640244).py()}{gateData?.SerializeObject(false, (1558611200).py(), false)}{(1558611425).py()}{response}");

                    // The reply maps to upload states: code 200 gives 1, any other parsed code,
                    // for example 500, gives 3, and a body that does not parse into a Response
                    // gives 2.
                    var res = response.DeserializeObject<Response>();
                    if (res != null)
                    {
                        if (res.code == 200)
                        {
                            TraceLog(sn + (1558613433).py());
                            SetZcUploadState(sn, 1);
                        }
                        else
                        {
                            TraceLog(sn + (1558640231).py());
                            SetZcUploadState(sn, 3);
                        }
                    }
                    else
                    {
                        TraceLog(sn + (1558613065).py());
                        SetZcUploadState(sn, 2);
                    }
                }
                else
                {
                    // With a setting missing no request is made and the record's state is not
                    // changed.
                    TraceLog((1558639805).py());
                }
            }

        }

        /// <summary>
        /// 处理心跳
        /// </summary>
        private void ProcessHeartBeat()
        {
            try
            {
                // lastHeartTime is updated before the request is sent, so a failed heartbeat is
                // not retried until a full interval has passed again.
                if ((DateTime.Now - lastHeartTime).TotalSeconds > HeartBeatInterval)
                {
                    lastHeartTime = DateTime.Now;
                    if (CheckConditions())
                    {
                        // The heartbeat is wrapped twice: the gate code and construction-time
                        // timestamp are serialized to JSON, that JSON is Base64-encoded with
                        // Encoding, and the result is sent as the data field of a second JSON
                        // object.
                        var heatbeatdata = new HeartBeatData()
                        {
                            gateCode = GateCode,
                        }.SerializeObject(false, (1558611200).py(), false);
                        string Base64data = CommonExtentions.ToBase64(heatbeatdata, Encoding);
                        var data = new HeartBeat()
                        {
                            data = Base64data
                        }.SerializeObject(false, (1558611200).py(), false);
                        var url = $"{ApiDomain.Trim('/')}{ApiHeartBeat}";
                        var response = HttpPost(url, data);
                        if ((DateTime.Now - lastHeartTime).TotalMinutes > 30)
                        {
                            TraceLog((1558640148).py() + url + (1558640244).py() + data + (1558611425).py() + response);
                        }
                        var res = response?.DeserializeObject<Response>();
                        // Only code 200 counts as success; a null response or an unparsable body
                        // is logged the same way as a server-side failure.
                        if (res != null && res.code == 200)
                        {
                            TraceLog((1558640143).py());
                        }
                        else
                        {
                            TraceLog((1558640160).py());
                        }
                    }
                }
            }
            catch (Exception ez)
            {
                ErrorLog((1558640341).py() + ez.Message);
            }

        }


        private bool CheckConditions()
        {
            var ret = true;
            // Checks run in the order domain, token, gate code, and only the first missing setting
            // is logged before false is returned.
            if (string.IsNullOrWhiteSpace(ApiDomain))
            {
                ret = false;
                TraceLog((1558640372).py());
            }
            else if (string.IsNullOrWhiteSpace(ApiToken))
            {
                ret = false;
                TraceLog((1558640279).py());
            }
            else if (string.IsNullOrWhiteSpace(GateCode))
            {
                ret = false;
                TraceLog((1558640304).py());
            }
            return ret;
        }

        private string HttpPost(string url, string data)
        {

            var headers = new Dictionary<string, string>();
            // The token travels in a single request header whose name is the configured string; no
            // other headers are added here.
            headers[(1558629756).py()] = ApiToken;
            return HttpHelper.PostText(url, data, HttpContentType.app_json, headers, null);
        }

        /// <summary>
        ///     从数据库中清除相关例行周期性信息。
        /// </summary>
        private void ClearOldData(object sender, ElapsedEventArgs e)
        {
            var timer = sender as System.Timers.Timer;
            try
            {
                timer.Enabled = false;
            }
            catch (Exception ez)
            {
                ErrorLog((1558638931).py() + ez.Message);
            }
            finally
            {
                timer.Enabled = true;
            }
        }

      

        /// <summary>
        ///  组装上传数据
        /// </summary>
        private GateData AssembleUploadData(weight_informationEntity info)
        {
            // Stays null if anything below throws, which makes UploadWeighInfo skip sending.
            GateData gateData = null;
            try
            {
                var weighingTime = info.weighing_time.ToDateTime();
                if (info != null)
                {
                    // In the detection built below, weightingSerial joins GateCode with the
                    // weighing time's millisecond timestamp, plate and gate code are
                    // Base64-encoded with Encoding, gateTime keeps the raw weighing_time string,
                    // and the tare and gross weights are read through .Value, so a null weight
                    // throws and the catch returns null.
                    gateData = new GateData();

                    //  处理箱货信息
                    var ccList = ProcessCCInFo(info);
                    // containerNum later uses ccList?.Count() ?? 1: a null list gives 1, an empty
                    // list gives 0, and three containers give 3.
                    if (ccList?.Count() > 0)
                    {
                        gateData.containerInfoList.AddRange(ccList);
                    }

                    //  检测信息
                    var gateDetection = new GateDetection()
                    {
                        weightingSerial = string.Format((1558638922).py(), GateCode, weighingTime.ToMillisecondTimestamp()),
                        licensePlate = info.car_number.ToBase64(Encoding),
                        axleNum = info.memo2.MatchBeginInt(),
                        vehicleWeight = info.tare_weight.Value,
                        totalWeight = info.gross_weight.Value,
                        gateCode = GateCode.ToBase64(Encoding),
                        gateWay = 2,      //  统一用出闸
                        gateTime = info.weighing_time,
                        containerNum = ccList?.Count() ?? 1,
                    };
                    gateData.gateDetection = gateDetection;

                    //  需要准备四张图片：     || 1起始状态（没有箱体），2内箱信息，3车牌识别，4其他状态原始摄像头抓拍的图片
                    var imgList = this.PictureManager.GetFileListBySerial(info.serial_number, Options.PicturePath).Where(c => c.IsImage());
                    // The first path containing the first marker becomes the single image of the
                    // first type; without such a path no image of that type is sent.
                    var fistImg = imgList.FirstOrDefault(c => c.Contains((2045249783).py()));          //  1.起始状态（没有箱体）
                    if (fistImg!=null)
                    {
                        //  添加1.起始状态（没有箱体）
                        ImageInfo image = new ImageInfo()
                        {
                            imageType = (1558638967).py(),
                            imageBase64 = fistImg.DecodeToBase64(),
                        };
                        gateData.imageList.Add(image);
                    }
                    
                    // Paths holding either marker are excluded.
                    var otherImgList = imgList.Where(c => !c.Contains((2045249783).py()) && !c.Contains((2045249799).py()));        //  去掉 1.起始状态（没有箱体）与 2.箱体识别图
                    // At most two of the remaining photos are taken in listing order, so imageList
                    // holds at most three entries: five remaining photos still add only two.
                    var count = Math.Min(2, otherImgList.Count());
                    if (count > 0)
                    {
                        otherImgList = otherImgList.Take(count);        //  取其他两张抓拍图
                        foreach (var item in otherImgList)
                        {
                            ImageInfo image = new ImageInfo()
                            {
                                imageType = (1558638972).py(),
                                imageBase64 = item.DecodeToBase64(),
                            };
                            gateData.imageList.Add(image);
                        }
                    }
                    TraceLog(string.Format((1558638949).py(), info.serial_number, gateData.imageList?.Count() ?? 0));

                    //  视频只需要要准备1实称并且该三秒视频
                    var videoList = this.PictureManager.GetFileListBySerial(info.serial_number, Options.VideoPath);
                    if (videoList != null && videoList.Count() > 0)
                    {
                        TraceLog(string.Format((1558638856).py(), info.serial_number, videoList?.Count()));
                        var startTime = info.weighing_time.ToDateTime();
                        // Every video gets the same window, from the weighing time to 30 seconds
                        // later, formatted with the same pattern used for serialization.
                        var endTime = startTime.AddSeconds(30);         //  结束时间没什么用，可以随机给一个
                        foreach (var str in videoList)
                        {
                            var videoData = GetVideoData(str);
                            // Files that are missing or fail to read yield null and are skipped,
                            // so the video list can be shorter than the file list.
                            if (videoData?.Length > 0)
                            {
                                VideoInfo video = new VideoInfo()
                                {
                                    videoStartTime = startTime.ToString((1558611200).py()),
                                    videoEndTime = endTime.ToString((1558611200).py()),
                                    videoBase64 = videoData,
                                };
                                gateData.videoList.Add(video);
                            }
                        }
                    }
                }
            }
            catch (Exception ez)
            {
                ErrorLog((1558638891).py() + ez.Message);
                // Any partly built payload is dropped so that only a fully assembled record is
                // sent.
                gateData = null;
            }
            return gateData;
        }

        private string GetVideoData(string fileName)
        {
            // Returns null when the file is absent or reading fails; errors are logged rather than
            // thrown.
            string ret = null;
            try
            {
                if (FileHelper.FileExists(fileName))
                {
                    ret = Convert.ToBase64String(System.IO.File.ReadAllBytes(fileName));
                }
            }
            catch (Exception ez)
            {
                ErrorLog((1558639037).py() + fileName + (1558616905).py() + ez.Message);
            }
            return ret;
        }

        private void SetZcUploadState(string sn, int state)
        {
            weightBll.SetZcUploadState(sn, state);     //0:待上传;1:已经上传;2:上传错误;3:服务器处理错误;4.数据不符合规范                  
        }

        private void ClearOldData()
        {
            // The time stamp is set before the reset runs, so the database call happens at most
            // once per five minutes, whether it succeeds or not.
            if ((DateTime.Now - lastCleanErronousTime).TotalMinutes > 5)        //  每5分钟清理一次
            {
                lastCleanErronousTime = DateTime.Now;
                weightBll.ResetErrorZcUploadState();
            }
        }

        /// <summary>
        /// 打印日志
        /// </summary>
        private void LogGateData(GateData gateData)
        {
            if (gateData != null)
            {
                try
                {
                    // The replacements are made in place on the same objects that were serialized
                    // for sending, so gateData no longer holds usable media after this call.
                    for (int i = 0; i < gateData.imageList.Count; i++)
                    {
                        gateData.imageList[i].imageBase64 = string.Format((1558638684).py(), gateData.imageList[i].imageBase64?.Length ?? 0);
                    }
                    for (int i = 0; i < gateData.videoList.Count; i++)
                    {
                        gateData.videoList[i].videoBase64 = string.Format((1558638684).py(), gateData.videoList[i].videoBase64?.Length ?? 0);
                    }
                    for (int i = 0; i < gateData.containerInfoList.Count; i++)
                    {
                        for (int j = 0; j < gateData.containerInfoList[i].imageList.Count; j++)
                        {
                            gateData.containerInfoList[i].imageList[j].imageBase64 = string.Format((1558638684).py(), gateData.containerInfoList[i].imageList[j].imageBase64?.Length ?? 0);
                        }
                    }
                }
                catch (Exception ez)
                {

                    ErrorLog((1558638719).py() + ez.Message);
                }
            }
            
        }
    }
}
