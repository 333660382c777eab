/*
 * Connects a weighing station to a remote supervision platform. It re-sends stored weighing
 * records whose upload state is 0, sends a heartbeat every five minutes, and gathers each record's
 * images and videos as base64 text. Endpoints, station identity and credentials come from string
 * options, and every HTTP call goes through the shared Post helper. That helper builds the request
 * body by hand and returns an empty string on any failure. The single instance starts the
 * heartbeat timer from its private constructor. It resets failed upload states at most once every
 * ten minutes before each re-upload pass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Text;
using System.Timers;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Newtonsoft.Json;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;
using Weighing.Pribera;

namespace Customize.lanlarel
{
    /// <summary>
    /// 广东省佛山市《dratadex》 
    /// </summary>
    [CustomizeKey("8024D751-EE99-4AA1-99A0-79F584F9A3F7", "dratadex")]
    public partial class PelleVoSD : Customizer
    {
        /// <summary>
        /// The one shared instance, created when the class is first used; its constructor starts
        /// the heartbeat timer.
        /// </summary>
        private static PelleVoSD _instance = new PelleVoSD();
        /// <summary>
        /// Data-access object for weight_information rows, used both to read the record to re-send
        /// and to reset failed upload states.
        /// </summary>
        readonly private weight_informationBLL bll_upload = weight_informationBLL.Instance;

        /// <summary>
        /// Time of the last bulk reset of failed upload states. It starts at construction, so the
        /// first reset can happen no sooner than ten minutes after the instance exists.
        /// </summary>
        private DateTime lastResetErrorStateTime = DateTime.Now;

        private PelleVoSD()
        {            
            // Set on the base class so the host can call ReUpload.
            base.ReuploadEnable = true;
            //佛山顺德城区联单平台，定时上传服务器心跳
            if (!_optionloaded)
            {
                // The timer object is not stored, so once started the heartbeat keeps running for
                // the life of the process.
                BeginSendHeartbeats();
                _optionloaded = true;
            }                
        }

        private static object _mylock = new object();
        private static int record = 0;

        /// <summary>
        /// 站别前缀
        /// </summary>
        protected static string _prefix = "SDXHC"; 
        /// <summary>
        /// Relative folder names for saved pictures and videos.
        /// </summary>
        protected string _picturePath = @"Image\";
        protected string _videoPath = @"Video\";

        /// <summary>
        /// Static flag checked by the constructor before it starts the heartbeat timer.
        /// </summary>
        private static bool _optionloaded=false;
        /// <summary>
        /// 顺德装船联合监管系统抓拍图片保存格式值
        /// </summary>
        string[] LocalPicType = new string[] {"OTHER",
                                             "CAPT",//抓拍图片根据场内小车识别算法得出的抓拍最佳图片
                                             "VIDE",//视频
                                             "CROP" //抓拍图片所对应的司机图片
                                        };
        /// <summary>
        /// 实例
        /// </summary>
        public static PelleVoSD Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 装船联合监管系统的url地址
        /// </summary>
        [OptionAttribute("SDXHCZCURL")]
        public string ZCURL { get; set; }

        /// <summary>
        /// 装船联合监管系统的上传文件url地址
        /// </summary>
        [OptionAttribute("SDXHCZCURLFile")]
        public string ZCURLFile { get; set; }

        /// <summary>
        /// 装船联合监管系统的站别ID
        /// </summary>
        [OptionAttribute("SDXHCZCStaionId")]
        public string ZCStaionId { get; set; }

        /// <summary>
        /// 装船联合监管系统的站别编码
        /// </summary>
        [OptionAttribute("SDXHCZCStationSite")]
        public string ZCStationSite { get; set; }

        /// <summary>
        /// 装船联合监管系统的称重通道
        /// </summary>
        [OptionAttribute("SDXHCZCLaneNum")]
        public string ZCLaneNum { get; set; }

        /// <summary>
        /// 装船联合监管系统的获取授权token用户名
        /// </summary>
        [OptionAttribute("SDXHCUploadUserName")]
        public string UploadUserName { get; set; }

        /// <summary>
        /// 装船联合监管系统的获取授权token密码
        /// </summary>
        [OptionAttribute("SDXHCUploadPassword")]
        public string UploadPassword { get; set; }

        /// <summary>
        /// 装船联合监管系统的授权id
        /// </summary>
        [OptionAttribute("SDXHCZCAuthorizeId")]
        public string ZCAuthorizeId { get; set; }

        /// <summary>
        /// 装船联合监管系统的图片源路径
        /// </summary>
        [OptionAttribute("SDXHCZCLocalPicUrl")]
        public string ZCLocalPicUrl { get; set; }


        /// <summary>
        ///前缀编码
        /// </summary>
        [OptionAttribute("SDXHCPrefixCode")]
        public string PrefixCode { get; set; }


        /// <summary>
        /// 装船联合监管授权Id
        /// </summary>
        [OptionAttribute("SDXHCGDYIZC_AuthorizeId")]
        public string GDYIZC_AuthorizeId { get; set; }

        /// <summary>
        /// 佛山顺德城区联单平台文件上传地址
        /// </summary>
        [OptionAttribute("SDXHCFileUploadUrl")]
        public string FileUploadUrl { get; set; }

        /// <summary>
        /// 佛山顺德城区联单平台过磅通知地址
        /// </summary>
        [OptionAttribute("SDXHCWeighingUrl")]
        public string WeighingUrl { get; set; }

        /// <summary>
        /// 佛山顺德城区联单平台出厂通知地址
        /// </summary>
        [OptionAttribute("SDXHCOutVehicleUrl")]
        public string OutVehicleUrl { get; set; }

        /// <summary>
        /// Timeout option held as text; no code in this class reads it.
        /// </summary>
        [OptionAttribute("SDXHCNum_TimeOut")]
        public string Num_TimeOut { get; set; }

        /// <summary>
        /// 佛山顺德城区联单平台集控端向云备案地址
        /// </summary>
        [OptionAttribute("SDXHCSendHeartbeatUrl")]
        public string SendHeartbeatUrl { get; set; }

        /// <summary>
        /// Backing field for EnableScreenSecurity; it defaults to false.
        /// </summary>
        private bool _enablescreensecurity = false;
        /// <summary>
        /// 启用图像安全（抓拍图像默认上传不做保密处理）
        /// </summary>
        [OptionAttribute("SDXHCEnableScreenSecurity")]
        public bool EnableScreenSecurity { get => _enablescreensecurity; set => _enablescreensecurity = value; }
        #region 佛山顺德装船联合监管

        /// <summary>
        /// 补传数据（未上传成功的数据）
        /// </summary>
        public override void ReUpload()
        {
            // 解决偶现不上传场景
            CheckLastResetTimeReady();

            // Despite its name, this variable holds the whole SELECT statement.
            var tableName = string.Empty;
            // Single quotes are doubled so the station values can sit inside the SQL string
            // literals below, e.g. O'Hara becomes O''Hara.
            var stationId = Convert.ToString(opt.stationid)?.Replace("'", "''");
            var stationName = Convert.ToString(opt.StationName)?.Replace("'", "''");

            // Only the row-limiting syntax differs between the two databases. Any database type
            // other than MySQL gets the SQL Server form.
            switch (DatabaseHelper.DbType)
            {
                // Picks the newest row (highest id) for this station whose ErrorKDUploadState is
                // 0, so each call re-sends at most one record.
                case DatabaseType.SQLSERVER:
                default:
                    tableName = $"select top 1 * from [weight_information] where stationid = '{stationId}' and " +
                        $"StationName = '{stationName}' and ErrorKDUploadState = 0 order by id desc";
                    break;
                // MySQL has no TOP, so "limit 0,1" returns the same single newest row.
                case DatabaseType.MYSQL:
                    tableName = $"select * from weight_information where stationid = '{stationId}' and " +
                     $"StationName = '{stationName}' and ErrorKDUploadState = 0 order by id desc limit 0,1";
                    break;
            }

            DataTable dt = bll_upload.GetDataTable(tableName);
            // An empty or null result ends the pass after logging the query, so nothing is sent.
            if (dt == null || dt.Rows.Count <= 0)
            {
                LogHelper.CustomizeError("暂无记录的佛山顺德重传记录：\r\n" + tableName);
                return;
            }

            try
            {
                // Only the first row is ever used, because the query returns at most one.
                UpLoadData(dt.Rows[0]);
            }
            catch (Exception ex)
            {
                // The exception is logged with the row and swallowed, so one failing record does
                // not stop later passes.
                LogHelper.Error(string.Format("顺德卸货场重传记录：{0}，{1}", dt.Rows[0], ex.Message));
            }
        }

        /// <summary>
        /// 更新最近一次重传时间
        /// </summary>
        private void CheckLastResetTimeReady()
        {
            // Example: if the last reset was at minute 0, a call at minute 5 does nothing and a
            // call at minute 11 resets states and moves the marker to minute 11.
            if(DateTime.Now > lastResetErrorStateTime.AddMinutes(10))
            {
                // Returns how many rows were put back to state 0, which makes them visible again
                // to the ReUpload query.
                var resetCount = bll_upload.ResetErrorKdUploadState();
                LogHelper.Trace($"顺德卸货场重传操作将错误上传状态重置为0：{resetCount}条记录");
                // The marker moves only after a reset, so the check runs on every ReUpload call
                // but acts at most once per ten minutes.
                lastResetErrorStateTime = DateTime.Now;
            }
        }

        /// <summary>
        /// 心跳定时器（5分钟一次）
        /// </summary>
        private void BeginSendHeartbeats()
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the handler runs
            // apart from the UI thread.
            System.Timers.Timer aTimer = new System.Timers.Timer();
            aTimer.Elapsed += ATimer_Elapsed;
            // Set the Interval to 5 minutes.
            aTimer.Interval = 5 * 60 * 1000;
            // AutoReset keeps it firing every interval instead of once.
            aTimer.AutoReset = true;
            aTimer.Enabled = true;
        }

        /// <summary>  
        /// 循环处理
        /// </summary>  
        private void ATimer_Elapsed(object source, ElapsedEventArgs e)
        {
            
            // Declared outside the try so the raw response stays in scope for the checks below.
            string Json = null;
            try
            {
                // The heartbeat path is appended straight to the base address, so one of the two
                // values must supply the joining slash.
                string url = ZCURL + SendHeartbeatUrl;
                // The inner payload holds the station id and the local time. It is serialized here
                // and then base64-encoded as the weightParam value below.
                string strJson = JsonConvert.SerializeObject(new Dictionary<string, object>()
                {                    
                   { "staionId", ZCStaionId},//平台提供的站点Id
                    {"creatTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},
                });

                // The outer body sent to the platform, with the authorization id and the encoded
                // payload.
                Dictionary<string, object> jObj = new Dictionary<string, object>()
                {
                    { "authorizeId", GDYIZC_AuthorizeId},
                    { "weightParam", GetBase64String(strJson)},


                };
                // Sent as a JSON object with no access token. Post returns an empty string on any
                // failure, which the next check catches.
                Json = Post(url, string.Empty, jObj, true, false);
                LogHelper.Customize($"定时章建平台，定时上传服务器心跳返回：{Json}  上传服务器地址{url}");
                if (string.IsNullOrEmpty(Json))
                {
                    LogHelper.CustomizeError("定时章建平台，定时上传服务器心跳返回值为空");
                    return;
                }

                // The platform signals success with code 0; any other code is only logged, and the
                // timer keeps firing.
                ReturnMsg returns = JsonConvert.DeserializeObject<ReturnMsg>(Json);

                if (returns.code != 0)
                {
                    LogHelper.CustomizeError($"定时章建平台，定时上传服务器心跳返回errorcode:{returns.code} http错误码, errmsg:{returns.msg}");
                }
            }
            catch (Exception err)
            {
                // Exceptions are caught here because an exception escaping an Elapsed handler
                // would be lost on the timer thread.
                LogHelper.CustomizeError($"定时章建平台，定时上传服务器心跳异常 {err.Message} ");

            }
        }

        /// <summary>
        /// 上送图片和视屏
        /// </summary>
        /// <param name="id">记录编号</param>
        /// <param name="completeFile">图片根目录</param>
        /// <param name="videoPath">视频根目录</param>
        /// <param name="UploadId">上传编号</param>
        /// <param name="imageArray">图片集合</param>
        /// <param name="videoArray">视频集合</param>
        private bool ImageVideoUploadBase64String(string id, string completeFile, string videoPath, string UploadId
                , ref List<UpLoadRalvolinDataModel.ImageArray> imageArray, ref List<UpLoadRalvolinDataModel.VideoArray> videoArray)
        {
            // With no record id there is nothing to search for, so the method fails at once.
            if (string.IsNullOrEmpty(id))
            {
                return false;
            }
            try
            {
                // The folder is built from the first 4, 6 and 8 characters of the id. For id
                // "ABCDEFGH12", the path is completeFile + "ABCD\ABCDEF\ABCDEFGH\". An id shorter
                // than 8 characters makes Substring throw, and the catch below turns that into
                // false.
                string LocalPicPath = completeFile + id.Substring(0, 4) + @"\" + id.Substring(0, 6) + @"\" + id.Substring(0, 8) + @"\";     //图片、视频文件路径

                if (!Directory.Exists(LocalPicPath))
                {
                    LogHelper.Error($"文件夹目录不存在：{LocalPicPath}");
                    return false;
                }
                // Matches every file whose name begins with the id, in that folder only.
                string[] files = FileHelper.GetFiles(LocalPicPath, id + "*", SearchOption.TopDirectoryOnly);
                LogHelper.Trace($"文件夹下属目录：{LocalPicPath} 通过Id搜索到数量{id} 成功{files.Length}条");
                // A folder with no matching files counts as failure, so a record with no images is
                // never reported as complete.
                if (files == null || files.Length < 1)
                {
                    return false;
                }
                // This local hides the class's LocalPicType array of the same name within this
                // method.
                string LocalPicType;//图片特征类型
                string CaptureNum;//抓拍流水
                foreach (var d in files)//添加图片
                {
                    CaptureNum = Path.GetFileNameWithoutExtension(d);
                    //img
                    byte[] byt = StaticClass.FileToByte(d);
                    // One unreadable file fails the whole call. Items already added to imageArray
                    // stay in the caller's list.
                    if (byt == null)
                    {
                        return false;
                    }
                    // Branches are tried in order and the first match wins. A name containing
                    // "capt" becomes CAPT, and one with both "crop" and "CAM3" becomes CROP. A
                    // name with CAM1, CAM2 or CAM3, or with "crop", becomes OTHER. A name with
                    // CAM4 becomes CROP only when none of those earlier tests matched, e.g.
                    // "id_CAM4_x" is CROP but "id_CAM4_crop" is OTHER.
                    LocalPicType = "OTHER";
                    if (CaptureNum.Contains("capt"))
                    {
                        LocalPicType = "CAPT";
                    }
                    else if (CaptureNum.Contains("crop") && CaptureNum.Contains("CAM3"))
                    {
                        LocalPicType = "CROP";
                    }
                    else if (CaptureNum.Contains("CAM1"))
                    {
                        LocalPicType = "OTHER";
                    }
                    else if(CaptureNum.Contains("capt")||CaptureNum.Contains("CAM2") || CaptureNum.Contains("CAM3"))
                    {
                        LocalPicType = "OTHER";
                    }
                    else if(CaptureNum.Contains("crop"))
                    {
                        LocalPicType = "OTHER";
                    }
                    else if (CaptureNum.Contains("CAM4"))
                    {
                        LocalPicType = "CROP";
                    }


                    // Image files are stored gzip-compressed. The decompressed bytes are read as
                    // UTF-8 text and sent as-is as the image's base64 field, so the stored content
                    // is already base64 text.
                    byte[] decomPressInfo = GZipUtils.Decompress(byt);
                    String picstr = System.Text.Encoding.UTF8.GetString(decomPressInfo);

                    // Every image is reported with a .jpg name, whatever extension the stored file
                    // had.
                    imageArray.Add(new UpLoadRalvolinDataModel.ImageArray
                    {
                        imageName = CaptureNum + ".jpg",
                        imageFeature = LocalPicType,
                        imageBase64 = picstr
                    });
                }

                //videos
                {
                    // The video folder uses the same year-style nesting from the id as the picture
                    // folder, under the video root.
                    string videozj = videoPath + id.Substring(0, 4) + @"\" + id.Substring(0, 6) + @"\" + id.Substring(0, 8) + @"\";
                    // A missing video folder or no .mp4 files also returns false, even after all
                    // images were collected.
                    if (!Directory.Exists(videozj))
                    {
                        return false;
                    }
                    string[] filesmp4 = FileHelper.GetFiles(videozj, id + "*.mp4", SearchOption.TopDirectoryOnly);
                    if (filesmp4 == null || filesmp4.Length < 1)
                    {
                        return false;
                    }
                    //添加视频
                    foreach (var p in filesmp4)
                    {
                        string s1 = Path.GetFileName(p); //获取视频路径
                        // Unlike the images, video files are read raw and base64-encoded here,
                        // with no decompression.
                        byte[] bytest = StaticClass.FileToByte(p);
                        if (bytest == null)
                        {
                            return false;
                        }
                        videoArray.Add(new UpLoadRalvolinDataModel.VideoArray
                        {
                            videoName = s1,
                            videoBase64 = Convert.ToBase64String(bytest),
                        });
                    }
                }

                // True only when at least one image and one video were found and every file could
                // be read.
                return true;


            }
            catch (Exception ex)
            {
                // Any exception is logged, and the method then returns false.
                LogHelper.CustomizeError("顺德装船智能管理系统异常" + ex.Message);
            }
            // Reached only after the catch block, when some step threw.
            return false;
        }


        /// <summary>
        /// 时间戳
        /// </summary>
        /// <returns></returns>
        private string GetTimeStamp()
        {
            // 获取时间戳
            long ticks = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;

            // The cast has already dropped the fractional seconds. Example: 90.7 seconds past the
            // Unix epoch gives "90".
            return Convert.ToInt64(ticks).ToString();
        }

        /// <summary>
        /// 转换base64编码
        /// </summary>
        /// <param name="Json">字符串</param>
        private string GetBase64String(string Json)
        {
            // Example: "{}" becomes bytes 7B 7D, which encode to "e30=".
            byte[] encbuff = Encoding.UTF8.GetBytes(Json);
            try
            {
                Json = Convert.ToBase64String(encbuff);
            }
            catch
            {
            }
            // If encoding throws, the original text is returned unchanged.
            return Json;
        }

        public string GetVehicleColor(string strColor)
        {
            // Removing "牌" lets both "蓝" and "蓝牌" map to "2". "军警牌" becomes "军警" and maps to "7".
            strColor = strColor.Replace("牌", string.Empty);
            // Any value not in the table, after the strip, returns "0".
            string mycarclor = "0";
            var list = new Dictionary<string, string>
            {
                { "蓝", "2" },//2-蓝牌
                { "黄", "1" },//1-黄牌
                { "黑", "5" },//5-黑牌
                { "白", "4" },//4-白牌
                { "绿", "3" },//3-绿牌
                { "无", "6" },//6-其他类型
                { "军警", "7" },//7-军牌
                { "军用", "7" },//7-军牌
                { "警", "7" },//7-警牌
                { "未知", "0" }//0-未知
            };
            // The lookup is exact and case-sensitive, with no trimming. A null argument throws at
            // the Replace call above.
            if (list.ContainsKey(strColor))
            {
                mycarclor = list[strColor];
            }
            return mycarclor;
        }

        public string GetVehicleType(string vehicleType)
        {
            // Unmatched types fall back to "1", the same code as "未知".
            string mycartype = "1";
            // Several spellings map to one code, e.g. "2轴货车", "货车（2轴）" and "二轴货车" all give "25".
            // The bracketed keys use full-width parentheses, so half-width brackets will not
            // match.
            var list = new Dictionary<string, string>
            {
                {"2轴货车", "25"},//25-二轴货车
                {"3轴货车","26"},//26-三轴货车
                {"4轴货车","27"},//27-四轴货车
                {"5轴货车","28"},//28-五轴货车
                {"6轴货车","29"},//29-六轴货车
                {"轿车","21"},//21-汽车
                {"公交车","22"},//22-公共汽车
                {"非机动车","23"},//23-非机动车
                {"摩托车","24"},//24-摩托车
                {"拖拉机","45"},//45-拖拉机
                {"货车（2轴）","25"},
                {"货车（3轴）","26"},
                {"货车（4轴）","27"},
                {"货车（5轴）","28"},
                {"货车（6轴）","29"},
                {"汽车","21"},
                {"轿车（小型车）","21"},
                {"公交车（大型）","22"},
                {"非机动车（自行车）","23"},
                {"摩托车（三轮）","24"},
                {"拖拉机（拖拉机）","45"},

                {"二轴货车", "25"},//25-二轴货车
                {"三轴货车","26"},//26-三轴货车
                {"四轴货车","27"},//27-四轴货车
                {"五轴货车","28"},//28-五轴货车
                {"六轴货车","29"},//29-六轴货车
                //#special
                {"包装箱以上", "45"},
                {"包装箱", "45"},
                {"包装袋以上", "45"},
                {"包装袋", "45"},
                {"散装以上", "45"},
                {"散装", "45"},
                {"集装箱", "45"},
                {"未知", "1"}
            };
            // The key must match exactly, so extra spaces or other wording give the default "1".
            if (list.ContainsKey(vehicleType))
            {
                mycartype = list[vehicleType];
            }
            return mycartype;
        }

        public int GetPlateType(string plateType)
        {
            // Codes here differ from GetVehicleColor. Nothing is stripped, so "蓝牌" gives 1 while
            // "蓝" gives 19, and unmatched input gives 99.
            int cpvalue = 99;
            var list = new Dictionary<string, int>
            {
                {"蓝牌", 1},//（平台提供）1-蓝牌   必填
                {"黄牌",2},//（平台提供）2-黄牌   必填
                {"黑牌",3},//（平台提供）3-黑牌   必填
                {"白牌",4},//（平台提供）4-白牌   必填
                {"绿牌",5},//（平台提供）5-绿牌   必填
                {"无牌",6},//（平台提供）6-其他   必填
                {"军牌",7},
                {"单层黄牌",8},
                {"单层蓝牌",9},
                {"双层黄牌",10},
                {"双层蓝牌",11},
                {"农黄牌",12},
                {"军警",13},
                {"双层农黄牌",14},
                {"民航牌",15},
                {"使馆蓝牌",16},
                {"使馆黑牌",17},
                {"农用牌",18},
                {"蓝",19},
                {"黄",20},
                {"黑",21},
                {"白",22},
                {"绿",23},
                {"无",24},
                {"未知",99}
            };
            // Exact-match lookup; a null argument throws ArgumentNullException from the
            // dictionary.
            if (list.ContainsKey(plateType))
            {
                cpvalue = list[plateType];
            }
            return cpvalue;
        }


        /// <summary>   
        /// POST提交数据   
        /// </summary>   
        /// <param name="url">请求的地址</param>   
        /// <param name="token">访问令牌</param>   
        /// <param name="dic">要POST的数据</param>   
        /// <param name="WithJson">是否以Json提交</param>   
        /// <param name="jsonList">是否为Json数组</param>   
        /// <returns></returns>   
        public string Post(string url, string token, Dictionary<string, object> dic, bool WithJson, bool jsonList /*json数组*/)
        {
            // The request body is assembled by hand from the dictionary instead of by a
            // serializer.
            var data = new StringBuilder();
            string json = null;

            string result = string.Empty;
            try
            {
                // ServicePointManager is process-wide, so this setting also affects every later
                // HTTP request in the process.
                if (url?.ToLower().StartsWith("https") == true)
                {
                    //在发送post请求之前加上下面这句代码 
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                }

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);

                // The header is added only for a non-empty token; the heartbeat passes an empty
                // string and sends none.
                if (!string.IsNullOrEmpty(token))
                {
                    req.Headers.Add("access_token", token);
                }
                req.Method = "POST";
                if (WithJson)
                {
                    req.ContentType = "application/json";
                }
                else
                {
                    req.ContentType = "application/x-www-form-urlencoded";
                }


                // Counts written pairs so that a separator goes before every pair but the first.
                int i = 0;
                if (dic != null)
                {
                    foreach (KeyValuePair<string, object> kvp in dic)
                    {
                        if (WithJson)
                        {
                            if (i > 0)
                            {
                                data.Append(',');
                            }
                            // Every value is written between quotes through its ToString, so
                            // numbers and booleans arrive as strings. Example:
                            // {"authorizeId":"a1","weightParam":"e30="}.
                            data.AppendFormat("\"{0}\":\"{1}\"", kvp.Key, kvp.Value);
                        }
                        else
                        {
                            if (i > 0)
                            {
                                data.Append('&');
                            }
                            // Form mode writes key=value pairs joined by '&', e.g. a=1&b=2, with
                            // values inserted as they are.
                            data.AppendFormat("{0}={1}", kvp.Key, kvp.Value);
                        }
                        i++;
                    }
                }

                byte[] bys;
                if (WithJson)
                {
                    if (!string.IsNullOrEmpty(data.ToString()))
                    {
                        // With jsonList the same key/value pairs are wrapped in brackets instead
                        // of braces.
                        json = "{" + data.ToString() + "}";
                        if (jsonList)//数组
                        {
                            json = "[" + data.ToString() + "]";
                        }
                    }
                    else
                    {
                        // A null or empty dictionary in JSON mode sends an empty body.
                        json = string.Empty;
                    }
                    bys = Encoding.UTF8.GetBytes(json);
                }
                else
                {
                    // In form mode json stays empty, so error logs show no body for form requests.
                    json = string.Empty;
                    bys = Encoding.UTF8.GetBytes(data.ToString());
                }
                // ContentLength must be set before the request stream is opened, and must equal
                // the byte count written.
                req.ContentLength = bys.Length;
                using (Stream reqStream = req.GetRequestStream())
                {
                    reqStream.Write(bys, 0, bys.Length);
                    reqStream.Close();
                }

                // A non-success HTTP status makes GetResponse throw a WebException. That case
                // reaches the catch below, and the response body is not read.
                using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
                {
                    using (Stream resStream = res.GetResponseStream())
                    {
                        using (StreamReader sr = new StreamReader(resStream, Encoding.UTF8))
                        {
                            // The response is decoded as UTF-8 whatever charset the server
                            // declares.
                            result = sr.ReadToEnd();
                        }
                    }

                }
            }
            catch (WebException ex)
            {
                // Network and HTTP-status errors are logged with the URL and the JSON body that
                // was sent.
                LogHelper.Error("lanlarel装船联合监管系统请求返回值 " + ex.Message + "  urlStr:" + url + ",json:" + json);
            }
            catch (Exception ex)
            {
                LogHelper.Error("装船联合监管系统请求返回值 " + ex.Message + "  urlStr:" + url + ",json:" + json);
            }

            // Stays empty after any failure, so callers treat an empty result as a failed call.
            return result;
        }
        #endregion
    }
}
