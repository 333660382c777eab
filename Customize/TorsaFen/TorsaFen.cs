/*
 * Uploads non-contact weighing records, with their pictures and videos, to a remote platform over
 * HTTP form posts, and records the outcome of each upload back into the weight_information store.
 * ReUpload drains three pending queues (records, pictures, videos) of up to 100 serial numbers
 * each. UploadOverloadData posts the record first and, only if the platform accepts it, posts that
 * record's pictures and videos. Record uploads also copy the record id into the static WeightId
 * field, which the media uploads in the same call then use to build file names. Endpoint URLs and
 * the station id come from options.
 */
using Customize.Comm;
using HslCommunication.LogNet;
using Weighing;
using Weighing.BLL;
using Weighing.DBContext;
using Weighing.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Weighing.Scale;

namespace Customize.TorsaFen
{
    [CustomizeKey("44F23B9B-ABA8-4532-A6A3-DE07F171820E", "misatec", IsPublic = true)]
    public class TorsaFen : CustomizerBase
    {
        //定义平台 线程不安全
        private static string WeightId;
        /// <summary>
        /// Sets the inherited ReuploadEnable flag at construction, so the shared _instance below
        /// has it set as soon as the class is initialized.
        /// </summary>
        public TorsaFen()
        {
            // 置允许重新上传
            ReuploadEnable = true;
        }
        /// <summary>
        /// Single shared instance, created eagerly when the class is first touched; callers reach
        /// it through Instance.
        /// </summary>
        private static TorsaFen _instance = new TorsaFen();
        public static TorsaFen Instance { get { return _instance; } }
        /// <summary>
        /// Data-access object for the weight_information table; it supplies the pending upload
        /// queues and stores the record upload status.
        /// </summary>
        readonly weight_informationBLL dalBi = weight_informationBLL.Instance;

        /// <summary>
        /// Each endpoint setting can be overridden through the option key in its attribute; the
        /// full URL is always ApiDomain followed by the path, so the domain must not end with a
        /// slash when the path starts with one.
        /// </summary>
        [Option("NMGApiDomain")]
        public string ApiDomain   { get; set; } = "http://overload-platform.example:8082";
        [Option("NMGApiWeightUpload")]
        public string ApiWeightUpload     { get; set; } = "/apiData/gc";
        [Option("NMGApiPicUpload")]
        public string ApiPicUpload  { get; set; } = "/apiData/pic";
        [Option("NMGApiVideoUpload")]
        public string ApiVideoUpload { get; set; } = "/apiData/video";
        [Option("NMGStationId")]
        public string ZcStationId { get; set; } = "非接触式称重";

        /// <summary>
        /// Marks the last stuck-status reset; starting at construction time means the first reset
        /// can happen only after the instance has lived ten minutes.
        /// </summary>
        DateTime TimeUploadTime = DateTime.Now;
        /// <summary>
        /// Registers which record columns are displayed and their Chinese captions; the key list
        /// and the dictionary keys must stay in step, or a shown column has no caption.
        /// </summary>
        public int InitFieldDefinition()
        {
            // 字段定义显示
            var config = new[]
            {
                    "id",
                    "StationId",
                    //称重地点
                    "WeightingLocation",
                    "Speed",
                    "AxlesNumber",
                    "Tyres",
                    "Azimuth",
                    "SectionName"
            };
            // The returned value is the result of SetDisplay; the language update that follows
            // does not affect it.
            int result = FieldDefinitionBLL.Instance.SetDisplay(config);

            var dict = new Dictionary<string, string>() {
                    {"id", "记录编号" },
                    {"StationId", "站点编号" },
                    {"WeightingLocation", "称重地点" },
                    {"Speed", "速度" },
                    {"AxlesNumber", "轴数" },
                    {"Tyres", "轮胎数量" },
                    {"Azimuth", "方位角" },
                    {"SectionName", "车道方向"}
            };

            MultiLanguage.Instance.UpdateCustLang(dict);
            return result;
        }

        /// <summary>
        /// Runs one retry pass: reset stuck statuses if due, then retry up to 100 pending records,
        /// then pending pictures, then pending videos.
        /// </summary>
        public override void ReUpload()
        {
            CheckReUploadTime();

            // Each queued item sits in its own try block, so one failing serial number is logged
            // and the loop moves on to the next.
            var gcQueue = dalBi.GetZcUploadSerialNumbers(100);
            foreach (var item in gcQueue)
            {
                try
                {
                    UploadOverloadData(item);
                }
                catch (Exception ex)
                {
                    ErrorLog("上传数据" + item + "出现异常" + ex.Message);
                }
            }
            // Both media queues are read before any picture is sent, so a video queued during the
            // picture loop waits for the next pass.
            var PictureQueue = dalBi.GetZcUploadPicetures(100);
            var VideoQueue = dalBi.GetZcUploadVideos(100);
            foreach (var item in PictureQueue)
            {
                try
                {
                    UploadOverloadPicture(item);

                }
                catch (Exception ex)
                {
                    ErrorLog("上传图片" + item + "出现异常" + ex.Message);
                }
            }
            foreach (var item in VideoQueue)
            {
                try
                {
                    UploadOverloadVideo(item);
                }
                catch (Exception ex)
                {
                    ErrorLog("上传视频" + item + "出现异常" + ex.Message);
                }
            }
        }

        /// <summary>
        /// 上传超载过程称重信息数据
        /// </summary>
        /// <param name="wi">软件平台称重信息实体</param>
        public bool GetDataUpload(weight_informationEntity wi)
        {
            var result = false;
            // Epoch anchor placed eight hours after the Unix epoch; a weigh time ten seconds after
            // this anchor gives t = 10, so the result equals Unix seconds only when the stored
            // local times are UTC+8.
            DateTime timeStampStart = new DateTime(1970, 1, 1, 8, 0, 0);

            try
            {
                //上传URL
                string url = ApiDomain+ApiWeightUpload;
                //参数结构体
                Weight weight = new Weight();
                //请求头
                Dictionary<string, string> myHeader = new Dictionary<string, string>();
                TW tw = new TW();
                List<TW> twList = new List<TW>();
                weight.id = wi.id;//记录编号
                // Side effect that UploadOverloadData relies on: the media file names it builds
                // after this call read the id through this static field.
                WeightId=weight.id;//备用
                // Convert.ToInt32 rounds the fractional seconds and throws on overflow; an
                // exception lands in the catch below and the method returns false.
                weight.t = Convert.ToInt32((wi.gross_weight_time.ToDateTime() - timeStampStart).TotalSeconds);
                weight.p = wi.car_number;
                // memo1 holds the plate colour text; for example "蓝色" maps to "4", giving cl = 4.
                string type = GetCarNumberType(wi.memo1);
                if (type!=null)
                {
                    weight.cl = type.ToInt32();
                }
               
                weight.w = wi.gross_weight.ToInt32();

                // Strips the axle character so a value such as "3轴" becomes "3" and parses to n =
                // 3; this also writes the stripped value back into the entity.
                if (!string.IsNullOrEmpty(wi.memo2)&&wi.memo2.Contains("轴"))
                {
                    wi.memo2 = wi.memo2.Replace("轴",string.Empty);
                }
                weight.n = wi.memo2.ToInt32();
                weight.gn = wi.gross_pound_number.ToInt32();//当前磅序
                // Only one axle-weight entry is sent, built from memo11 and memo12.
                tw.t = wi.memo11;
                tw.w = wi.memo12.ToInt32();
                twList.Add(tw);
                weight.tw = twList;
                // Joins speed, azimuth and the hundred-metre position from memo8, memo9 and memo10
                // with commas, in that order.
                weight.wh = wi.memo8 + "," + wi.memo9 + "," + wi.memo10;//速度、方位角、百米定位
                weight.did = ZcStationId.ToInt32();//国标站点编号
                string body = weight.SerializeObject();
                // The serialized JSON travels as a single form field named "data".
                myHeader["data"]=body;

                //请求结果
                var jsonResult = HttpHelper.PostFormData(url, myHeader);
                TraceLog("上传数据" + wi.serial_number + "URL:" + url + "HEADER:" + body + "结果：" + jsonResult);
                var response = jsonResult.DeserializeObject<Response>();
                // Success means the platform answered with Code 1; an empty or unparsable reply
                // leaves result false.
                result = response?.Code == 1;
            }
            catch (Exception e)
            {
                // Any failure is logged by serial number and reported as false rather than thrown,
                // so the caller marks the record as failed.
                ErrorLog($"上传数据过程出现异常{wi?.serial_number}：{e.Message}");
            }
            return result;
        }

        /// <summary>
        /// 上传超载过程图片
        /// </summary>
        public void GetPicUpload(byte[] img, string path, string sn)
        {
            // A null image is skipped without changing the picture status in the store.
            if (img != null)
            {
                //上传URL
                string url =ApiDomain + ApiPicUpload;
                List<HttpHelper.FormDataFile> fds = new List<HttpHelper.FormDataFile>();
                HttpHelper.FormDataFile fd = new HttpHelper.FormDataFile();
                // Sent as multipart form data with field name "file" and the generated name (id
                // plus _1, _2 or _3) as the file name.
                fd.ParamName = "file";
                fd.FileName = path;
                fd.Data = img;
                fd.ContentType = HttpContentType.image_jpeg;
                fds.Add(fd);
                TraceLog(string.Format("上传图片，流水{0}，大小{1}",sn,path, img?.Length));
                try
                {
                    string result = HttpHelper.PostFormDataCore(url, null, fds);
                    // With SaveDebugLog off, the image bytes are cleared before the request list
                    // is serialized into the trace log, so the log holds only metadata.
                    if (!base.Options.SaveDebugLog)
                    {
                        RemoveFileData(fds);
                    }
                    TraceLog("上传图片" + url + "参数" + fds?.SerializeObject() + "结果" + result);
                    // Status stored for the picture: 1 when accepted, 4 when the message reports a
                    // duplicate serial, 3 for any other reply, 2 for an empty reply or an
                    // exception.
                    int pictureStatus = 2;
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        Response response = result.DeserializeObject<Response>();
                        // The duplicate check comes before the Code check, so a duplicate reply is
                        // stored as 4 whatever its Code is.
                        if (response.Msg.Contains("重复上传流水"))
                        {
                            pictureStatus = 4;
                        }
                        else if (response.Code == 1)
                        {
                            pictureStatus = 1;
                        }
                        else
                        {
                            pictureStatus = 3;
                        }
                    }
                    else
                    {
                        pictureStatus = 2;
                    }
                    // Written per picture, so for several pictures of one serial number the last
                    // upload's status is what remains.
                    weight_informationBLL.Instance.UpdateZCPictureStatus(sn, pictureStatus);
                }
                catch (Exception e)
                {
                    weight_informationBLL.Instance.UpdateZCPictureStatus(sn, 2);
                    ErrorLog("上传图片过程出现异常：" + e.Message);
                }
            }
        }

        /// <summary>
        /// 上传超载过程视频
        /// </summary>
        public void GetVideoUpload(byte[] video, string path, string sn)
        {
            // Same request and status scheme as GetPicUpload, but the content type is MPEG-4 and
            // the bytes are always cleared before logging.
            try
            {
                //上传URL
                string url = ApiDomain + ApiVideoUpload;
                List<HttpHelper.FormDataFile> fds = new List<HttpHelper.FormDataFile>();
                HttpHelper.FormDataFile fd = new HttpHelper.FormDataFile();
                fd.ParamName = "file";
                fd.FileName = path;
                fd.Data = video;
                fd.ContentType = HttpContentType.video_mpeg4;
                fds.Add(fd);
                TraceLog(string.Format( "上传视频，大小{0}" , fd.FileName, video?.Length));
                // The bytes are cleared only after this post returns, because the request needs
                // them.
                string result = HttpHelper.PostFormDataCore(url, null, fds);
                //清除视频文件流，不然日志文件会很大
                RemoveFileData(fds);
                TraceLog("上传视频" + url + "参数" + fds?.SerializeObject() + "结果" + result);
                int videoStatus = 2;
                // The reply is parsed before the emptiness check; any exception thrown while
                // parsing or reading Msg ends in the catch, which stores status 2.
                Response response = result.DeserializeObject<Response>();
                if (!string.IsNullOrWhiteSpace(result))
                {
                    if (response.Msg.Contains("重复上传流水"))
                    {
                        videoStatus = 4;
                    }
                    else if (response.Code == 1)
                    {
                        videoStatus = 1;
                    }
                    else
                    {
                        videoStatus = 3;
                    }
                }
                weight_informationBLL.Instance.UpdateZCVideoStatus(sn, videoStatus);
            }
            catch (Exception e)
            {
                weight_informationBLL.Instance.UpdateZCVideoStatus(sn, 2);
                ErrorLog("上传视频过程出现异常：" + e.Message);
            }
        }

        /// <summary>
        /// 上传超限信息到平台
        /// </summary>
        public void UploadOverloadData(string sn)
        {
            // Full upload for one serial number: post the record, then its pictures and videos;
            // the record status becomes 1 or 2 by the post result.
            int photoCount = 0;
            var r = weight_informationBLL.Instance.Get(i => i.serial_number == sn);
            TraceLog("UploadOverloadData》》》》》》》》》》》》》");
            // Media are sent only after the record post succeeds, and their names use the id that
            // this call stored in WeightId.
            if (GetDataUpload(r))
            {
                dalBi.UpdateZCStatus(sn, 1);
                TraceLog("上传流水" + sn);
                string[] pictures = PictureManager.GetPicturesBySerialNumber(sn);
                string loadFileName = string.Empty;
                photoCount = 0;
                // Pictures are picked by the position marker in their path; POS001 to POS003
                // become id_1.jpg to id_3.jpg, so a record sends at most one picture per marker
                // position.
                foreach (var picture in pictures)
                {
                    loadFileName = picture;
                    if (loadFileName.Contains("POS001_PHOTO"))
                    {
                        loadFileName = WeightId + "_1.jpg";
                    }
                    else if (loadFileName.Contains("POS002_PHOTO"))
                    {
                        loadFileName = WeightId + "_2.jpg";
                    }
                    else if (loadFileName.Contains("POS003_PHOTO"))
                    {
                        loadFileName = WeightId + "_3.jpg";
                    }
                    else
                    {
                        // Pictures without one of the three markers are neither counted nor
                        // uploaded.
                        continue;
                    }
                    photoCount++;
                    byte[] imgBytes = KDImage.DecodeToBytes(picture);
                    // Branches on the path length, not on the decoded bytes; GetPicUpload itself
                    // skips null bytes.
                    if (picture?.Length > 0)
                    {
                        GetPicUpload(imgBytes, loadFileName, sn);
                    }
                    else
                    {
                        TraceLog("上传流水" + sn + "图片内存地址" + picture);
                    }
                }
                TraceLog(string.Format("上传流水{0}，上传了{1}张图片！", sn,photoCount));

                //上传视频
                string[] videos = VideoManager.GetVideoBySerialNumber(sn);
                TraceLog(string.Format("上传流水{0}，获取到【{1}】个视频！",sn, videos?.Count()));
                foreach (var video in videos)
                {
                    // Every video of the serial number gets the same name, id_1.mp4.
                    loadFileName = WeightId + "_1.mp4";
                    TraceLog("读取视频：" + video);
                    byte[] videoBytes = FileHelper.ReadAllBytes(video);
                    GetVideoUpload(videoBytes, loadFileName, sn);
                }
            }
            else
            {
                // A rejected or failed record post stores status 2 and sends no pictures or
                // videos.
                dalBi.UpdateZCStatus(sn, 2);
                TraceLog("上传流水" + sn+ "数据失败");
            }
        }

        /// <summary>
        /// 上传超限信息到平台
        /// </summary>
        public void UploadOverloadPicture( string sn)
        {
            // Retries only the pictures of a serial number, naming them from the stored record id
            // instead of WeightId, so it does not depend on a record post in the same call.
            string loadFileName = string.Empty;
            var gcxx = weight_informationBLL.Instance.Get(i => i.serial_number == sn);
            string[] pictures = PictureManager.GetPicturesBySerialNumber(sn);
            foreach (var picture in pictures)
            {
                loadFileName = picture;
                if (loadFileName.Contains("POS001_PHOTO"))
                {
                    loadFileName = gcxx.id + "_1.jpg";
                }
                else if (loadFileName.Contains("POS002_PHOTO"))
                {
                    loadFileName = gcxx.id + "_2.jpg";
                }
                else if (loadFileName.Contains("POS003_PHOTO"))
                {
                    loadFileName = gcxx.id + "_3.jpg";
                }
                else
                {
                    continue;
                }
                byte[] imgBytes = KDImage.DecodeToBytes(picture);
                GetPicUpload(imgBytes, loadFileName, sn);
            }
        }
        /// <summary>
        /// 上传超限信息到平台
        /// </summary>
        public void UploadOverloadVideo( string sn)
        {
            //上传视频
            var r = weight_informationBLL.Instance.Get(i => i.serial_number == sn);
            // Retries the videos of a serial number, each named from the stored record id as
            // id_1.mp4.
            string[] videos = VideoManager.GetVideoBySerialNumber(sn);
            TraceLog(string.Format("上传流水{0}，获取到【{1}】个视频！", sn, videos?.Count()));
            foreach (var video in videos)
            {
                string loadFileName = r.id + "_1.mp4";
                TraceLog("读取视频：" + video);
                byte[] videoBytes = FileHelper.ReadAllBytes(video);
                GetVideoUpload(videoBytes, loadFileName, sn);
            }
        }

        #region 公共函数

        /// <summary>
        /// 上传数据任务
        /// </summary>
        void CheckReUploadTime()
        {
            // At most once every ten minutes, asks the data layer to reset upload states that have
            // not changed, so items stuck without a reply return to the queue; the timestamp is
            // updated before the reset.
            if (DateTime.Now > TimeUploadTime.AddMinutes(+10))
            {
                //十分钟做一次判断，10分钟都不上传，大概率是IP使用人数过多，上传出现异常的无响应，导致无法自动恢复为0。
                TimeUploadTime = DateTime.Now;
                var numberOfErrorReset = dalBi.ResetErrorZcUploadState();
                TraceLog(string.Format("上传状态超过10分钟没有变更，自动重置为0的数目{0}", numberOfErrorReset));
            }
           
        }

        /// <summary>
        /// 获取车牌类型
        /// </summary>
        public string GetCarNumberType(string carType)
        {
            string result;
            // Maps plate colour text to the platform's plate type code; unknown text, including
            // null, falls to "0", so the method never returns null.
            switch (carType)
            {
                case "黑色":
                    result = "2";
                    break;
                case "蓝色":
                    result = "4";
                    break;
                case "黄色":
                    result = "3";
                    break;
                case "绿色":
                    result = "5";
                    break;
                case "黄绿":
                    result = "5";
                    break;
                case "农黄":
                    result = "15";
                    break;
                case "农绿":
                    result = "13";
                    break;
                case "农用绿":
                    result = "14";
                    break;
                case "低速黄":
                    result = "11";
                    break;
                case "小型新能源":
                    result = "12";
                    break;
                case "其它":
                    result = "0";
                    break;
                case "大型新能源":
                    result = "15";
                    break;
                default:
                    result = "0";
                    break;
            }
            return result;
        }
        /// <summary>
        /// 去掉发送文件图片的流，避免日志大小
        /// </summary>
        /// <param name="list"></param>
        public void RemoveFileData(List<HttpHelper.FormDataFile> list)
        {
            // Replaces each entry's bytes with an empty array in place, so the same list
            // serializes small afterwards; a null or empty list is left untouched.
            if (list != null && list.Count() > 0)
            {
                for (var i = 0; i < list.Count; i++)
                {
                    list[i].Data = new byte[] { };
                }
            }
        }
        #endregion
        #region 请求参数实体

        /// <summary>
        /// 请求结果
        /// </summary>
        public class Response
        {
            /// <summary>
            /// 返回代码
            /// </summary>
            public int Code { get; set; }
            /// <summary>
            /// 返回消息
            /// </summary>
            public string Msg { get; set; }
            /// <summary>
            /// 过车记录
            /// </summary>
            public string success { get; set; }
        }
        /// <summary>
        /// 图片实体类
        /// </summary>
        public class Picture
        {
            /// <summary>
            /// 图片
            /// </summary>
            public Image image { get; set; }
        }
        /// <summary>
        /// 视频实体类
        /// </summary>
        public class Video
        {
            /// <summary>
            /// 视频
            /// </summary>
            public Image video { get; set; }
        }
        /// <summary>
        /// 重量信息实体
        /// </summary>
        public class Weight
        {
            /// <summary>
            /// 记录编号
            /// </summary>
            public string id { get; set; }
            /// <summary>
            /// 称重日期时间
            /// </summary>
            public long t { get; set; }
            /// <summary>
            /// 车牌号
            /// </summary>
            public string p { get; set; }
            /// <summary>
            /// 车牌颜色类型
            /// </summary>
            public int? cl { get; set; }
            /// <summary>
            /// 重量
            /// </summary>
            public int? w { get; set; }
            /// <summary>
            /// 轴数
            /// </summary>
            public int? n { get; set; }
            /// <summary>
            /// 磅序
            /// </summary>
            public int? gn { get; set; }
            /// <summary>
            /// 轴重
            /// </summary>
            public List<TW> tw { get; set; }
            /// <summary>
            /// 速度、方位角、百米定位
            /// </summary>
            public string wh { get; set; }
            /// <summary>
            /// 站点ID
            /// </summary>
            public int? did { get; set; }
        }
        /// <summary>
        /// 轴重实体
        /// </summary>
        public class TW
        {
            /// <summary>
            /// 轴重量数据列表
            /// </summary>
            public string t { get; set; }
            /// <summary>
            /// 轴重量data数组列表
            /// </summary>
            public int w { get; set; }
        }
        #endregion
    }
}
