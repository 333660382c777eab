/*
 * Sends overload weighing records, their pictures and their videos to a supervision platform over
 * HTTP form posts. It also records each outcome as an upload status through weight_informationBLL.
 * UploadOverloadData is the main path: it loads the record by serial number and posts its JSON
 * through GetDataUpload. Only if that succeeds does it post the matching pictures and videos, each
 * of which writes its own status. ReUpload retries pending records, pictures and videos in
 * batches, after an occasional reset of failed states. The shared static lastWeightId carries the
 * id of the last record posted, and the picture and video file names are built from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Weighing;

using Weighing.BLL;
using Weighing.Entity;

using Newtonsoft.Json;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;
using Customize.Comm;

namespace Customize.misatec
{
    [CustomizeKey("44F23B9B-ABA8-4532-A6A3-DE07F171820E", "misatec")]
    public class TorsaFen : Customizer
    {
        /// <summary>
        /// Shared data-access singleton, used for status updates and for the queries that feed
        /// ReUpload.
        /// </summary>
        weight_informationBLL bll = weight_informationBLL.Instance;

        public TorsaFen()
        {
            // Tells the base Customizer that this customizer takes part in re-upload, so ReUpload
            // can be called for it.
            ReuploadEnable = true;
        }

        /// <summary>
        /// Eagerly created single instance, reached through Instance; constructing other instances
        /// is still possible because the constructor is public.
        /// </summary>
        private static TorsaFen m_instance = new TorsaFen();
        public static TorsaFen Instance
        {
            get
            {
                return m_instance;
            }
        }

        /// <summary>
        /// Starts at construction time, so RefreshErrorState does its first reset only once ten
        /// minutes have passed since the instance was created.
        /// </summary>
        DateTime ErrorStateClearDate = DateTime.Now;

        //域名
        [Option("NMGApiDomain")]
        public string ApiDomain { get; set; } = "http://overload-platform.example";

        //上传称重信息
        [Option("NMGApiWeightUpload")]
        public string ApiWeightUpload { get; set; } = "/pcs/platform/transportinfonm";

        //上传图像
        [Option("NMGApiPicUpload")]
        public string ApiPicUpload { get; set; } = "/pcs/platform/uploadimg";


        /// <summary>
        /// Each endpoint path is appended directly to ApiDomain, so configured paths need their
        /// leading slash and the domain must not end with one.
        /// </summary>
        [Option("NMGApiVideoUpload")]
        public string ApiVideoUpload { get; set; } = "/pcs/platform/uploadvideo";

        /// <summary>
        /// 称重站ID,监督平台分配的站唯一标识
        /// </summary>
        [Option("NMGStationId")]
        public string ZcStationId { get; set; } = "1";

        /// <summary>
        /// 重新上传
        /// </summary>
        public override void ReUpload()
        {
            // Runs first so that records reset from an error state can already show up in the
            // batches queried below.
            RefreshErrorState();
            // Takes at most 100 pending serial numbers per call; each one goes through the full
            // record, picture and video path.
            var sn = bll.GetZcUploadSerialNumbers(100, false,false);
            foreach (var item in sn)
            {
                try
                {
                    UploadOverloadData(item);
                }
                catch (Exception ex)
                {
                    LogHelper.Error("重新上传超限异常:" + item + "," + ex.Message);
                }
            }

            // Both picture and video batches are read before either loop runs, so status changes
            // made by the picture loop do not affect which videos are retried here.
            var pic = bll.GetZcUploadPicetures(100,false);
            var videos = bll.GetZcUploadVideos(100, false);
            foreach (var item in pic)
            {
                try
                {
                    UploadOverloadPicture(item);
                }
                catch (Exception ex)
                {
                    LogHelper.Error("重新上传图片异常:" + item + "," + ex.Message);
                }
            }

            foreach (var item in videos)
            {
                try
                {
                    UploadOverloadVideo(item);
                }
                catch (Exception ex)
                {
                    LogHelper.Error("重新上传视频异常:" + item + "," + ex.Message);
                }
            }
        }


        /// <summary>
        /// 上传称重数据
        /// </summary>
        /// <param name="wi"></param>
        /// <returns></returns>
        public bool GetDataUpload(weight_informationEntity wi)
        {
            // Stays false unless the platform answers with Code 1, so any exception, an unparsable
            // reply or another code all count as failure.
            bool Upload = false;

            // Epoch shifted by eight hours, so a local time is turned into Unix seconds as if the
            // local zone were UTC+8; for example, a gross time of 1970-01-02 08:00 gives 86400.
            DateTime startTime = new DateTime(1970, 1, 1, 8, 0, 0); //格林威治计算是添加8小时

            try
            {
                string url = ApiDomain + ApiWeightUpload;

                Weight weight = new Weight();
                Dictionary<string, string> arr = new Dictionary<string, string>();
                TW tw = new TW();
                List<TW> lst = new List<TW>();


                weight.id =wi.id;

                #region
                // Set before the post and whether or not it succeeds; UploadOverloadData and
                // UploadOverloadVideo later read this static field to name the uploaded files.
                lastWeightId = weight.id;
                #endregion

                weight.t = Convert.ToInt32((wi.gross_weight_time.ToDateTime() - startTime).TotalSeconds);

                weight.p = wi.car_number;
                // GetCarNumberType returns a non-null code for every input, so cl is always set.
                string _carType = GetCarNumberType(wi.memo1);
                if (_carType != null)
                {
                    weight.cl = _carType.ToInt32();
                }

                weight.w = wi.gross_weight.ToInt32();
                // Strips the overload marker character so that a value such as "超1500" becomes
                // "1500" before it is converted to an integer.
                if(!string.IsNullOrEmpty(wi.memo2)&& wi.memo2.Contains("超"))
                {
                    wi.memo2 = wi.memo2.Replace("超", string.Empty);
                }
                weight.n = wi.memo2.ToInt32();//超限值
                weight.gn = wi.gross_pound_number.ToInt32();

                tw.t = wi.memo11;
                // The integer from memo12 passes through double and back unchanged, so the result
                // equals memo12.ToInt32().
                tw.w = Convert.ToInt32(Convert.ToDouble(wi.memo12.ToInt32())); 
                // The platform expects a list, but only one TW entry is ever built per record.
                lst.Add(tw);

                weight.tw = lst;

                // Joins three memo fields with hyphens, so empty memos still leave the separators,
                // as in "--".
                weight.wh = wi.memo8 + "-" + wi.memo9 + "-" + wi.memo10;
                weight.did = ZcStationId.ToInt32();//监督站点ID

                // Serialized with the lower-first-letter option, and sent as the single form field
                // "weight" rather than as a JSON body.
                var postdata1 =Json.ToJson(weight,Json.LowerFirstLetter);
                arr["weight"] = postdata1;

                var result = HttpHelper.PostFormData(url, arr, null, null, null,100000);

                LogHelper.Customize("上传称重数据" + wi.serial_number + "," + url+","+postdata1 + " 返回:" + result);


                Response res = Json.ToObject<Response>(result);
               
                if (res != null && res.Code == 1)
                {
                    Upload = true;
                }
                
                return Upload;

            }
            catch (Exception ex)
            {
                // Also reached when wi is null, because wi.id throws above; the null-conditional
                // keeps this log line itself from throwing.
                LogHelper.Error("=>" + wi?.serial_number+"," + ex.Message);
            }

            return Upload;

        }


        /// <summary>
        /// 上传图片
        /// </summary>
        /// <returns></returns>
        public void GetPicUpload(byte[] img,string path,string sn)
        {
            // A null image returns without a post and without a status update, so that picture's
            // status stays as it was.
            if (img != null)
            {
                string url = ApiDomain + ApiPicUpload;


                #region 图片附件采用自己写的方法。
                List<HttpHelper.FormDataFile> files = new List<HttpHelper.FormDataFile>();
                HttpHelper.FormDataFile form = new HttpHelper.FormDataFile();
                // Pictures use the form field "files", while videos use "file".
                form.ParamName = "files"; //文件参数名
                // FileName carries the platform-side name built by the caller, such as
                // "<id>_0.jpg", not the local path.
                form.FileName = path; //判别图片类型
                form.Data = img;
                form.ContentType = "image/jpeg"; //图片的mime类型
                files.Add(form);
                #endregion

                LogHelper.Customize($"上传超限图片，运单={sn},图片{path}，大小={img?.Length}");

                try
                {
                    var postdata11 = HttpHelper.PostFormDataCore(url, null, files, null, null, 100000);


                    // Image bytes are cleared only when debug logging is off, so the JSON logged
                    // below contains the full image data only in debug mode.
                    if (!opt.SaveDebugLog)
                    {
                       RemoveFileData(files);
                    }

                    LogHelper.Customize("上传图片:" + url + "," + (files != null ? Json.ToJson(files,Json.LowerFirstLetter) : null) + " 返回:" + postdata11);
                    // Status codes written below: 1 accepted, 2 no reply or an exception, 3
                    // rejected with another code, 4 a reply whose message contains the
                    // wrong-address phrase.
                    int upState = 2;
                    if (!string.IsNullOrWhiteSpace(postdata11))
                    {
                        Response res = Json.ToObject<Response>(postdata11);
                        // The message check runs before the Code check, so a reply containing that
                        // phrase is recorded as 4 even if its Code is 1.
                        if (res.Msg.Contains("请求地址不对"))
                        {
                            upState = 4;
                        }
                        else if(res.Code == 1) 
                        {
                            upState = 1;
                        }
                        else
                        {
                            upState=3;
                        }
                    }
                    else 
                    {
                        upState = 2;
                    }
                        weight_informationBLL.Instance.UpdateZCPictureStatus(sn, upState, string.Empty);
                }
                catch (Exception ex)
                {
                    // Any failure, including a reply that cannot be parsed, leaves the picture
                    // marked 2, the same as an empty reply.
                    weight_informationBLL.Instance.UpdateZCPictureStatus(sn, 2, string.Empty);
                    LogHelper.Error("上传图片异常," + ex.Message);
                }
            }
        }
        /// <summary>
        /// 上传视频
        /// </summary>
        public void GetVideoUpload(byte[] video,string path,string sn)
        {
            try
            {
                // Uses the same status mapping as GetPicUpload, but it is stored through
                // UpdateZCVideoStatus.
                string url = ApiDomain + ApiVideoUpload;

                #region 图片附件采用自己写的方法。
                List<HttpHelper.FormDataFile> files = new List<HttpHelper.FormDataFile>();
                HttpHelper.FormDataFile form = new HttpHelper.FormDataFile();
                form.ParamName = "file"; //文件参数名
                form.FileName = path;
                form.Data = video;
                form.ContentType = "video/avi";
                files.Add(form);

                #endregion

                LogHelper.Customize($"上传视频，视频={path}，大小={video?.Length}");
                var postdata11 = HttpHelper.PostFormDataCore(url, null, files, null, null, 100000);

            // Unlike pictures, video bytes are always cleared before logging, whatever the debug
            // setting.
            RemoveFileData(files);
            LogHelper.Customize("上传视频:" + url + "," + (files != null ? Json.ToJson(files, Json.LowerFirstLetter) : null) + " 返回:" + postdata11);
                

                int upState = 2;
                // Parsed before the empty-reply check; if parsing throws, the catch below records
                // status 2.
                var res = Json.ToObject<Response>(postdata11);
                if (!string.IsNullOrWhiteSpace(postdata11))
                {

                    if (res.Msg.Contains("请求地址不对"))
                    {
                        upState = 4;
                    }
                    else if (res.Code == 1)
                    {
                        upState = 1;
                    }
                    else
                    {
                        upState = 3;
                    }

                }
                weight_informationBLL.Instance.UpdateZCVideoStatus(sn, upState, string.Empty);
            }
            catch (Exception ex)
            {
                weight_informationBLL.Instance.UpdateZCVideoStatus(sn, 2, string.Empty);
                LogHelper.Error("上传视频异常," + ex.Message);
            }
        }


        public void UploadOverloadData(string sn)
        {
             weight_informationBLL db = weight_informationBLL.Instance;
             // If no record matches, wi is null; GetDataUpload then catches the resulting
             // exception and returns false, so the record is marked 2.
             weight_informationEntity wi = db.Get(w => w.serial_number == sn);
             LogHelper.Customize("开始上传超限数据....");
             if (GetDataUpload(wi))
             {
                 // The record is marked uploaded before any picture or video is sent; their
                 // failures only affect their own statuses.
                 bll.UpdateZCStatus(sn, 1, string.Empty);
                 LogHelper.Customize("开始上传超限图片...." + sn);
                 var picFiles = PictureManager.GetPicturesBySerialNumber(sn);
                 var picCount = 0;
                 foreach (var item in picFiles)
                 {
                     var upFileName = item;
                     // Only three picture kinds are sent, matched by substring in the local path;
                     // the plate picture is named "<id>.jpg", the head "<id>_0.jpg" and the back
                     // "<id>_2.jpg". Any other picture is skipped.
                     if (upFileName.Contains("Overload_CarNumPic"))
                     {
                         upFileName = lastWeightId + ".jpg";
                     }
                     else if (upFileName.Contains("Overload_CarHeadPic"))
                     {
                         upFileName = lastWeightId + "_0.jpg";
                     }
                     else if (upFileName.Contains("Overload_CarBackPic"))
                     {
                         upFileName = lastWeightId + "_2.jpg";
                     }
                     else
                     {
                         continue;
                     }

                     // Counted before the bytes are checked, so pictures that decode to nothing
                     // are still included in the logged count.
                     picCount++;

                     var img = KDImage.DecodeToBytes(item);

                     if (img?.Length > 0)
                     {
                        GetPicUpload(img, upFileName,sn);
                     }
                     else
                     {
                         LogHelper.Customize($"超限图片没有找到可上传的图片，运单号={sn},图片地址={item}");
                     }
                 }

                LogHelper.Customize($"运单号={sn}，更新【{picCount}】张超限图片上传状态....");
                var videos = VideoManager.GetVideoBySerialNumber(sn);
                LogHelper.Customize($"【{videos?.Count()}】段超限录像.." + sn);
                foreach (var item in videos)
                {
                    // Every video of the record gets the same name "<id>.avi", so several videos
                    // are each posted under one file name.
                    var upFileName = lastWeightId + ".avi";
                    LogHelper.Customize("开始上传超限录像.." + item);
                    // Reads the whole file into memory; a missing file throws out of this method,
                    // and ReUpload's catch logs it.
                    var _Video= System.IO.File.ReadAllBytes(item);


                    GetVideoUpload(_Video, upFileName,sn);
                }
             }
             else
             {
                 // Status 2 marks the record as failed; RefreshErrorState may later reset such
                 // records so that ReUpload picks them up again.
                 bll.UpdateZCStatus(sn, 2, string.Empty);
                LogHelper.Customize("超限登记途失败.." + sn);
             }
        }


        public void UploadOverloadPicture(string sn)
        {
            weight_informationBLL db = weight_informationBLL.Instance;
            weight_informationEntity wi = db.Get(w => w.serial_number == sn);

            var picFiles = PictureManager.GetPicturesBySerialNumber(sn);

            foreach (var item in picFiles)
            {
                var upFileName = item;
                if (upFileName.Contains("Overload_CarNumPic"))
                {
                    // Same naming as UploadOverloadData, but taken from the loaded record's id
                    // instead of lastWeightId. Images that fail to decode are passed on, and
                    // GetPicUpload ignores null.
                    upFileName = wi.id + ".jpg";
                }
                else if (upFileName.Contains("Overload_CarHeadPic"))
                {
                    upFileName = wi.id + "_0.jpg";
                }
                else if (upFileName.Contains("Overload_CarBackPic"))
                {
                    upFileName = wi.id + "_2.jpg";
                }
                else
                {
                    continue;
                }
                var img = KDImage.DecodeToBytes(item);
                GetPicUpload(img, upFileName,sn);
            }
        }

        public void UploadOverloadVideo(string sn)
        {
            weight_informationBLL db = weight_informationBLL.Instance;
            weight_informationEntity wi = db.Get(w => w.serial_number == sn);

            var videos = VideoManager.GetVideoBySerialNumber(sn);
            LogHelper.Customize($"【{videos?.Count()}】段超限录像" + sn);
            foreach (var item in videos)
            {
                // Named from lastWeightId, which is the id of the record most recently sent by
                // GetDataUpload, not from the record loaded above.
                var upFileName = lastWeightId+".avi";
                LogHelper.Customize("开始上传超限录像.." + item);
                var _Video = System.IO.File.ReadAllBytes(item);

                GetVideoUpload(_Video, upFileName,sn);
            }
        }



        //超限错误状态记录
        private void RefreshErrorState()
        {
            // Throttles the reset to at most once per ten minutes, however often ReUpload runs.
            if (DateTime.Now > ErrorStateClearDate.AddMinutes(10))//10分钟才刷新一次。
            {
                var resetCount = bll.ResetErrorZcUploadState();
                ErrorStateClearDate = DateTime.Now;
                LogHelper.Customize($"清空超限数据重传状态，重传数量={resetCount}");
            }
        }

        public string GetCarNumberType(string carType)
        {

            // Matching is exact and case-sensitive, so labels must match character for character,
            // including the mixed bracket style in the small-car label. Codes 4 and 10 have no
            // case here; null and unknown inputs both fall to the default "10".
            switch (carType)
            {
                //大型汽车
                case "1":
                case "黄牌(大型汽车)":
                case "大车":
                case "大型汽车":
                    return "1";


                //小型汽车
                case "2":
                case "蓝牌(小型汽车）":
                case "小车":
                case "小型汽车":

                    return "2";

                case "3":
                case "黄牌(普通挂车)":
                case "挂车":
                case "普通挂车":
                case "黄牌挂车":
                    return "3";

                case "5":
                case "蓝牌挂车":
                case "蓝牌挂车(运输拖拉机)":
                case "蓝牌挂车(20吨时代)":
                case "大拖挂":
                    return "5";


                case "6":
                case "烟黄牌(农用拖拉机)":
                case "烟黄牌挂车":
                case "垃圾车":
                case "农用拖拉机":
                    return "6";

                case "7":
                case "黄牌(危化品物流车)":
                case "牵引车(黄)":
                case "牵引车(绿)":
                case "牵引车":
                case "危化品物流车":
                    return "7";
                case "8":
                case "绿牌(货车)":
                case "绿牌货车":
                    return "8";
                case "9":
                case "绿牌(危化品物流车)":
                    return "9";

                default:
                    return "10";

            }
        }



        public class Picture
        {
            /// <summary>
            /// Image holder with no use in this class.
            /// </summary>
            private Image _image;

            public Image image
            {
                get { return _image; }
                set { _image = value; }
            }
        }


        /// <summary>
        /// Despite the property name, it holds an Image; it is not referenced by the upload code.
        /// </summary>
        public class Video
        {
            private Image _image;

            public Image video
            {
                get { return _image; }
                set { _image = value; }
            }
        }

        /// <summary>
        /// One entry of the weight's tw list: t comes from memo11 and w from memo12.
        /// </summary>
        public class TW
        {
            private string _t;
            private int _w;

            public string t
            {
                get { return _t; }
                set { _t = value; }
            }

            public int w
            {
                get { return _w; }
                set { _w = value; }
            }
        }
        /// <summary>
        /// Payload for the weight upload. Property names are single letters because they are
        /// serialized as written; the nullable fields are written as null when left unset.
        /// </summary>
        public class Weight
        {
            private string _id;
            private long _t;
            private string _p;

            private int? _cl;
            private int? _w;
            private int? _n;
            
            private int? _gn;
            private List<TW> _tw;

            private string _wh;
            private int? _did;

            public string id
            {
                get { return _id; }
                set { _id = value; }
            }

            public long t
            {
                get { return _t; }
                set { _t = value; }
            }
            public string p
            {
                get { return _p; }
                set { _p = value; }
            }

            public int? cl
            {
                get
                {
                    return _cl;
                }
                set
                {
                    _cl = value;
                }
            }

            public int? w
            {
                get
                {
                    return _w;
                }
                set
                {
                    _w = value;
                }
            }

            public int? n
            {
                get
                {
                    return _n;
                }
                set
                {
                    _n = value;
                }
            }

            public int? gn
            {
                get
                {
                    return _gn;
                }
                set
                {
                    _gn = value;
                }
            }

            public List<TW> tw
            {
                get
                {
                    return _tw;
                }

                set
                {
                    _tw = value;
                }
            }

            public string wh
            {
                get
                {
                    return _wh;
                }

                set
                {
                    _wh = value;
                }
            }
            public int? did
            {
                get
                {
                    return _did;
                }

                set
                {
                    _did = value;
                }
            }
        }

        /// <summary>
        /// Platform reply; only Code and Msg are read, and Code 1 means accepted.
        /// </summary>
        public class Response
        {
            private int _Code;
            private string _Msg;
            private string _success;

            public int Code
            {
                get
                {
                    return _Code;
                }
                set
                {
                    _Code = value;
                }
            }
            public string Msg
            {
                get
                {
                    return _Msg;
                }
                set
                {
                    _Msg = value;
                }
            }
            public string success
            {
                get
                {
                    return _success;
                }
                set
                {
                    _success = value;
                }
            }
        }

        /// <summary>
        /// Static, so the value is shared by every instance and overwritten by each GetDataUpload
        /// call.
        /// </summary>
        static string lastWeightId;

        /// <summary>
        /// Replaces each file's data with an empty array in place, so later logging of the list
        /// stays small; names and content types are kept.
        /// </summary>
        public void RemoveFileData(List<HttpHelper.FormDataFile> list)
        {
            if (list != null && list.Count() > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].Data = new byte[0];
                }
            }
        }
    }
}
