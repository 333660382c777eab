/*
 * Uploads weighing records to a remote service as signed JSON POSTs carrying text read from
 * gzip-compressed image files and base64-encoded videos, then records the outcome in the local
 * database. There are two record paths. Entry records are keyed by WeighID and use the entry media
 * folders. Exit records are keyed by OrderNo and merge exit media with the entry media of the same
 * weighing. A heartbeat posts to a second endpoint. Work usually runs on background threads
 * through one lazily created singleton. Each path keeps its own static failure counter, guarded by
 * its own lock object.
 */
namespace Weighing.Pribera
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using Newtonsoft.Json;
    using Weighing;
    using Weighing.BLL;
    using Weighing.Comm;

    [AopAttribute]
    public partial class UpLoadRalvolinData_JY :PostBase
    {
        private string Province;
        private string Systemid;
        private string Siteid;
        private string cxAuthAppKey;
        private string cxSecrectKey;
        private int SuperLimitRate;
        private string UploadUrl;
        private string OutUploadUrl;
        private string UploadUrl2;
        /// <summary>
        /// Root folders for entry media. GetFilesFromRegex appends year, year-month and date
        /// subfolders taken from the ticket number.
        /// </summary>
        private string JYLoadImgPath;
        private string JYLoadVideoPath;
        /// <summary>
        /// Root folders for exit media, used only by the exit path, which also searches the entry
        /// folders by WeighID.
        /// </summary>
        private string JYLoadOutImgPath;
        private string JYLoadOutVideoPath;
        /// <summary>
        /// When true, payload summaries and raw responses are written to the trace logger.
        /// </summary>
        private bool DebugMode;
        /// <summary>
        /// Identity guards ZCUploadErrorTimes and Identity_2 guards ZCUploadErrorTimes_2, so
        /// concurrent upload threads update each counter one at a time.
        /// </summary>
        private static readonly object Identity = new object();
        private static readonly object Identity_2 = new object();
        private NLog.Logger logger;
        private NLog.Logger errorLogger;
        /// <summary>
        /// These counters are static and count failures across all tickets, not per ticket. Each
        /// media read that fails or finds no image adds one, and any such read that succeeds resets
        /// it to zero.
        /// </summary>
        private static int ZCUploadErrorTimes = 0;
        private static int ZCUploadErrorTimes_2 = 0;
        private static UpLoadRalvolinData_JY _instace = null;
        private static readonly object _instaceLock = new object();

        public static UpLoadRalvolinData_JY Instance
        {
            get
            {
                // Double-checked locking: the unlocked test skips the lock once the instance
                // exists, and the second test inside the lock stops two racing threads from both
                // constructing one.
                if (_instace == null)
                {
                    lock (_instaceLock)
                    {
                        if (_instace == null)
                        {
                            _instace = new UpLoadRalvolinData_JY();
                        }
                    }
                }
                return _instace;
            }
        }
        public void UploadTest(string sn)
        {
            // Quotes are doubled so the ticket can sit inside the N'' string literal below.
            var snLiteral = (sn ?? string.Empty).Replace("'", "''");
            // Columns are aliased to names UpLoadData reads, with ID fixed at -1 and WeightOut
            // reused as WeightJZ. The ID feeds the COLLECT_TIME second offset in UpLoadData.
            var sql = $"SELECT -1 AS ID,WeighID,'' AS CMRJ,'' AS DDMRJ,'' AS SerialNumber,Plate,WeightOutTime AS WeightUpDateTime,NumberTypeOut,NumberOut,Convert(varchar(32),WeightInTime,120) AS FirstWeighTime,Convert(varchar(32),WeightInTime,120) AS SecondWeighTime,0 AS ShareNo,'' AS ArriveSignal,AccountNo,WeightIn,WeightOut,WeightOut AS WeightJZ,PriceCode AS UnitPriceCode,'' as Remard3,8.0 as UnitPrice,1.00 as NumberNoOut,0.00 as WeightInJZ,NumberNoOut as NumberIn FROM weight_information WHERE WeighID=N'{snLiteral}' ORDER BY ID DESC";
            var dt=weight_informationBLL.Instance.GetDataTable(sql);
            // Only the newest matching row is uploaded. If no row matches, Rows[0] throws here.
            UpLoadData(dt.Rows[0]);
        }
        public void UpLoadDataThread(DataRow dr)
        {
            // The bool result of UpLoadData is discarded. A background thread does not keep the
            // process alive, so an upload in progress can be cut off at shutdown.
            Thread thread = new Thread(() => UpLoadData(dr));
            thread.IsBackground = true;
            thread.Start();
        }
        public bool UpLoadData(DataRow dr)
        {
            String eticketNo = ConvertHelper.GetString(dr["WeighID"]);

            DateTime WeightUpDateTime = ConvertHelper.GetDateTime(dr["WeightUpDateTime"]);
            string Plate = ConvertHelper.GetString(dr["Plate"]);
            // Missing plates and plate colours fall back to the inherited defaults before the
            // colour is mapped to a PlateColor value.
            Plate = string.IsNullOrEmpty(Plate) ? DefaultPlate : Plate;
            string Color = ConvertHelper.GetString(dr["NumberOut"]);
            Color = !string.IsNullOrEmpty(Color) ? Color : DefaultNumberOut;
            // The direction is stored as text such as "Direction2". Stripping the word leaves "2",
            // which becomes 2 and is sent as PAY_NO.
            int direction = ConvertHelper.GetInt(ConvertHelper.GetString(dr["NumberNoOut"]).Replace("Direction", string.Empty));
            // The row ID, with 1 passed as the fallback, later shifts COLLECT_TIME by that many
            // seconds.
            int tid = Utils.StrToInt(dr["ID"].ToString(), 1);
            // A zero direction only stamps ZCUploadTime. The upload still goes ahead.
            if (direction == 0)
            {
                LogHelper.Debug($"检查磅没有离开方向，上传目录采集", null);
                UpLoadImgVideo(eticketNo);
            }
            double AccountNo = ConvertHelper.GetDouble(dr["AccountNo"]);
            double netWeight = ConvertHelper.GetDouble(dr["WeightJZ"]);
            // A zero net weight likewise stamps ZCUploadTime without stopping the upload.
            if (netWeight == 0)
            {
                LogHelper.Debug($"磅上无净重,上传目录采集", null);
                UpLoadImgVideo(eticketNo);
            }
            double WeightIn = ConvertHelper.GetDouble(dr["WeightIn"]);

            double WeightOut = ConvertHelper.GetDouble(dr["WeightOut"]);
            double WeightTotal = ConvertHelper.GetDouble(dr["WeightTotal"]);

            double WeightOutJZ = WeightOut;
            // MAX_LOAD_EXIT is 1 when the outgoing weight exceeds WeightTotal, otherwise 0. Both
            // values are compared before any unit scaling.
            int illegalCode = WeightOutJZ > WeightTotal ? 1 : 0;
            // The remark keeps WeightOut in its stored unit with three decimals, so 12.5 becomes
            // "12.500", even when the kg branch below runs.
            string Remark = WeightOutJZ.ToString("0.000");

            // When Remard2 is "kg" after trimming and lower-casing, the three totals sent are
            // multiplied by 1000, so 12.5 becomes 12500. WeightOut and the remark are left
            // unscaled.
            if (ConvertHelper.GetString(dr["Remard2"]).Trim().ToLower() == "kg")
            {
                AccountNo = AccountNo * 1000;
                netWeight = netWeight * 1000;
                WeightIn = WeightIn * 1000;
            }

            try
            {
                List<Imgs> imageArray = new List<Imgs>();
                List<Videos> videoArray = new List<Videos>();
                // Image search uses the bare "*" suffix, while video search is limited to ".mp4"
                // files.
                string[] picFiles = GetFilesFromRegex(eticketNo, JYLoadImgPath, false);
                string[] videoFiles = GetFilesFromRegex(eticketNo, JYLoadVideoPath, true);
                bool result = GetImageVideo(picFiles, videoFiles, ref imageArray, ref videoArray);
                if (DebugMode)
                {
                    if (imageArray != null && videoArray != null)
                    {
                        logger.Trace(string.Format("获取图片视频{0} {1} {2}", eticketNo, imageArray.Count, videoArray.Count));
                    }
                    else
                    {
                        logger.Trace("获取图片视频" + eticketNo + "为空");
                    }
                }
                // A failed read or an empty image list aborts the upload without stamping
                // ZCUploadTime. From the fourth failure in a row onward, each further failure sets
                // ZC status 4 on whichever ticket failed.
                if (!result || imageArray == null || imageArray.Count < 1)
                {
                    lock (Identity)
                    {
                        ZCUploadErrorTimes++;
                        if (ZCUploadErrorTimes > 3)
                        {
                            weight_informationBLL.Instance.UpdateZCStatus(eticketNo, 4, string.Empty);
                        }
                    }
                    return false;
                }
                else
                {
                    lock (Identity)
                    {
                        ZCUploadErrorTimes = 0;
                    }
                }

                // One timestamp is used for both the auth header and its signature. On success the
                // same value is also stored with the status.
                var requestTime = GetTimestamp();
                // EXIT_ID joins system id, site id and ticket. COLLECT_TIME adds tid seconds, so
                // ID 5 moves it five seconds past WeightUpDateTime.
                var dict = new Dictionary<string, Object>()
                {
                    { "EXIT_ID", Systemid + Siteid + eticketNo},
                    { "SITEID", Siteid},
                    { "SYSTEMID", Systemid},
                    { "PLATE", Plate},
                    { "PLATE_COLOR", EnumHelper.GetEnumModelValue<UpLoadRalvolinDataModel.PlateColor>(Color)},
                    { "WB_RFID", 99},
                    { "VEH_TYPE", "Z99"},
                    { "VEHICLE_TYPE", EtictetType},
                    { "ACCELERATOR", 0},
                    { "SUPER_LIMIT_RATE", SuperLimitRate},
                    { "MAX_LOAD_EXIT", illegalCode},
                    { "PAY_NO", direction},
                    { "TOTAL_NET_FULL", WeightIn},
                    { "TOTAL_NET_EMPTY", AccountNo},
                    { "TOTAL_NET_PERSIST", netWeight},
                    { "COLLECT_TIME", WeightUpDateTime.AddSeconds(tid)},
                    { "FUNC", "0"},
                    { "EXIT_TYPE", "2"},
                    { "URL", "0"},
                    { "LEFT_WHELL_EMPTY", "0"},
                    { "RIGHT_WHELL_EMPTY", "0"},
                    { "TOTAL_AXLES", "0"},
                    { "remark", Remark},
                    { "LEFT_WHELL_NET_EMPTY", 0d},
                    { "LEFT_WHELL_NET_PERSIST", 0d},
                    { "RIGHT_WHELL_NET_EMPTY", 0d},
                    { "WHEELS", "0"},
                    { "RIGHT_WHELL_NET_PERSIST", 0d},
                    { "TOTAL_WEIGHT_LIMIT", 0d},
                    { "TOTAL_OVER_LIMIT", 0d},
                    { "AXES", 0d},
                    { "LEFT_WHELL_NET_FULL", 0d},
                    { "RIGHT_WHELL_NET_FULL", 0d},
                    { "CARDINAL", "0"}
                };
                // Serialized before the media lists are added, so the debug log shows only the
                // record fields, not the large image and video data.
                var json = Json.ToJson(dict);
                dict.Add("IMAGE_ARRAY", imageArray);
                dict.Add("VIDEO_ARRAY", videoArray);

                // The signature is derived from the secret and this exact timestamp, so the two
                // headers must carry the same value.
                var header = new Dictionary<string, String>()
                {
                    { "cx-auth-appkey", cxAuthAppKey},
                    { "cx-auth-timestamp",requestTime},
                    { "cx-auth-signature",GetSignature(requestTime) }
                };
                if (DebugMode)
                    logger.Trace(string.Format("入口{0} {1} 数据:{2} 图片{3} 视频{4}", eticketNo, UploadUrl, json, imageArray.Count, videoArray.Count));

                // This second serialization includes IMAGE_ARRAY and VIDEO_ARRAY and is the body
                // actually sent.
                var respString = PostHeaders(UploadUrl, header, Json.ToJson(dict), 2);

                if (DebugMode)
                    logger.Trace("示例公司_JY" + eticketNo + " " + UploadUrl + " 返回数据： " + respString);
                // If the response lacks "message" or "code", ToString on the missing token throws
                // and the catch below handles it like any other failure.
                if (!respString.IsEmpty())
                {
                    var msgObj = Json.ToJObject(respString);
                    string message = msgObj["message"].ToString();
                    string code = msgObj["code"].ToString();
                    if (code == "0")
                    {
                        // Status 1 is stored with the request timestamp. True is returned only if
                        // a local row was actually updated.
                        if (weight_informationBLL.Instance.UpdateZCStatus(eticketNo, 1, requestTime) > 0)
                        {
                            logger.Trace("入口" + eticketNo + "上传成功");
                            return true;
                        }
                        logger.Trace("示例公司_JY" + eticketNo + "上传成功，更新本地状态失败");
                    }
                    else if (code == "-1")
                    {
                        LogHelper.Debug("示例公司_JY{0}上传失败 {1}", eticketNo, message);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Trace("示例公司_JY" + eticketNo + "上传出错" + ex.Message);
            }
            // Every path that does not return true ends here: a non-zero code, an empty response,
            // a failed status update or an exception. Each one stamps ZCUploadTime before
            // returning false.
            UpLoadImgVideo(eticketNo);
            return false;
        }

        private void UpLoadImgVideo(string eticketNo)
        {
            // Only ZCUploadTime is updated, set to the current local time as a "yyyy-MM-dd
            // HH:mm:ss" string, for the row whose WeighID equals the ticket.
            weight_informationBLL.Instance.Execute("UPDATE weight_information SET ZCUploadTime=@0 WHERE WeighID=@1", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), eticketNo);
        }

        private string[] GetFilesFromRegex(string eticketNo, string path, bool isVideo)
        {
            try
            {
                // Files sit under year, year-month and date folders built from the ticket's
                // leading characters. For a ticket that starts with yyyyMMdd, the path is
                // path/yyyy/yyyyMM/yyyyMMdd. A ticket shorter than 8 characters throws here,
                // which is caught and yields an empty list.
                string dir = Path.Combine(path, eticketNo.Substring(0, 4), eticketNo.Substring(0, 6), eticketNo.Substring(0, 8));
                // For images the pattern becomes ticket plus "*", which matches files with any
                // extension in the image folder.
                string pattern = "*";
                if (isVideo)
                {
                    pattern = "*.mp4";
                }
                // Only the date folder itself is searched, not its subfolders.
                return FileHelper.GetFiles(dir, eticketNo + pattern, SearchOption.TopDirectoryOnly);
            }
            catch (Exception ex)
            {
                LogHelper.Error("获取图片视频文件出错", ex);
            }
            return new string[0];
        }

        /// <summary>
        /// Appends one entry per file to the caller's lists and returns true only if every file was
        /// read. Being protected virtual, a derived class can replace how media is loaded.
        /// </summary>
        protected virtual bool GetImageVideo(string[] picFiles, string[] videoFiles, ref List<Imgs> imageArray, ref List<Videos> videoArray)
        {
            try
            {
                foreach (string picFile in picFiles)
                {
                    string imgName = Path.GetFileNameWithoutExtension(picFile);
                    byte[] picBytes = StaticClass.FileToByte(picFile);
                    // Returning early leaves the lists partly filled, but callers treat false as a
                    // failure and do not send them.
                    if (picBytes == null)
                    {
                        return false;
                    }
                    // The name checks are case-sensitive and tried in order, so "x_front_plate" is
                    // FRONT_IMAGE. A side image needs both "side" and "left". A name matching none
                    // stays OTHER_IMAGE.
                    string imgFeature = "OTHER_IMAGE";
                    if (imgName.Contains("front"))
                    {
                        imgFeature = "FRONT_IMAGE";
                    }
                    else if (imgName.Contains("side") && imgName.Contains("left"))
                    {
                        imgFeature = "SIDE_IMAGE";
                    }
                    else if (imgName.Contains("tail"))
                    {
                        imgFeature = "TAIL_IMAGE";
                    }
                    else if (imgName.Contains("plate"))
                    {
                        imgFeature = "PLATE_IMAGE";
                    }
                    // Image files are expected to hold gzip-compressed text. The decompressed
                    // UTF-8 string is sent as imgUrl, not the raw bytes.
                    byte[] data = GZipUtils.Decompress(picBytes);
                    string imgUrl = Encoding.UTF8.GetString(data);
                    imageArray.Add(new Imgs()
                    {
                        imgName = imgName + ".jpg",
                        imgFeature = imgFeature,
                        imgType = "EXIT_DEFAULT_IMAGE",
                        imgUrl = imgUrl
                    });
                }
                foreach (string videoFile in videoFiles)
                {
                    string videoName = Path.GetFileName(videoFile);
                    byte[] videoBytes = StaticClass.FileToByte(videoFile);
                    if (videoBytes == null)
                    {
                        return false;
                    }
                    // Videos keep their full file name and are sent as base64 of the raw file
                    // bytes, with no decompression.
                    videoArray.Add(new Videos()
                    {
                        videoName = videoName,
                        videoType = "EXIT_DEFAULT_VIDEO",
                        videoUrl = Convert.ToBase64String(videoBytes)
                    });
                }
                return true;
            }
            catch (Exception ex)
            {
                logger.Trace("读取图片视频出错" + ex.Message);
                return false;
            }
        }

        public void SendHeartbeatThread()
        {
            Thread thread = new Thread(SendHeartbeat);
            thread.IsBackground = true;
            thread.Start();
        }
        /// <summary>
        /// Posts the system id with FUNC HEART_BEAT to UploadUrl2, signed the same way as uploads.
        /// Errors are only logged and nothing is returned.
        /// </summary>
        public void SendHeartbeat()
        {
            try
            {
                Dictionary<String, Object> dictBody = new Dictionary<string, object>()
                {
                    {"SYSTEMID", Systemid },
                    {"FUNC","HEART_BEAT"}
                };
                var reqstTime = GetTimestamp();
                var dictHearder = new Dictionary<string, string>()
                {
                    { "cx-auth-appkey", cxAuthAppKey},
                    { "cx-auth-timestamp",reqstTime},
                    { "cx-auth-signature",GetSignature(reqstTime) }
                };
                var respString = PostHeaders(UploadUrl2, dictHearder, dictBody, true, false, 2);
                LogHelper.Debug("SendHeartbeat:{0}", Json.ToJson(dictBody));
                if (DebugMode)
                    logger.Trace("发送心跳: " + respString + " " + UploadUrl2);
                // An empty response is logged as no reply. A non-zero code in the parsed reply is
                // logged with its message.
                if (String.IsNullOrEmpty(respString))
                {
                    errorLogger.Trace("发送心跳请求无响应: ");
                    return;
                }

                ReturnMsg msg = JsonConvert.DeserializeObject<ReturnMsg>(respString);
                if (msg.code != 0)
                {
                    errorLogger.Trace(string.Format("发送心跳失败 {0} {1}", msg.code, msg.msg));
                }
            }
            catch (Exception excp)
            {
                errorLogger.Trace("发送心跳接口调用出错了: " + excp.Message);
            }
        }

        /// <summary>
        /// Virtual so a derived class can supply the timestamp. The same string is signed and sent
        /// in the header.
        /// </summary>
        protected virtual string GetTimestamp() => DateTimeHelper.ConvertDateTimeInt(DateTime.Now).ToString();
        /// <summary>
        /// MD5 of the secret key followed by the timestamp. The order matters, because swapping the
        /// two parts gives a different hash.
        /// </summary>
        private string GetSignature(string timestamp) => Md5Helper.Md5(cxSecrectKey + timestamp);
        /// <summary>
        /// Returns the base64 of the UTF-8 bytes, or the input unchanged if conversion throws. The
        /// byte conversion sits outside the try, so a null input throws to the caller.
        /// </summary>
        protected virtual string EncodeBase64(string code)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(code);
            try
            {
                code = Convert.ToBase64String(bytes);
            }
            catch
            {
            }
            return code;
        }

        public void UpLoadOutVehicleDataThread(DataRow dr)
        {
            // The result is discarded, and the background thread can be cut off at process exit.
            Thread thread = new Thread(() => UpLoadData_2020_NAKENT_OutVehicle(dr));
            thread.IsBackground = true;
            thread.Start();
        }
        /// <summary>
        /// Uploads an exit record keyed by OrderNo. Status moves through
        /// EntranceGuardInfoBLL.UploadStatus: 4 before the post, then 1 on success or 2 on failure.
        /// On success weight_total is also marked uploaded.
        /// </summary>
        private bool UpLoadData_2020_NAKENT_OutVehicle(DataRow dr)
        {
            LogHelper.Debug("出口出厂数据上传", null);
            String eticketNo = ConvertHelper.GetString(dr["OrderNo"]);
            // Without an order number nothing is read or posted and no status changes.
            if (eticketNo.IsEmpty())
            {
                LogHelper.Debug("UpLoadData_2020_NAKENT_OutVehicle{0}", eticketNo);
                return false;
            }
            // This one timestamp is the auth timestamp, the signature input and the code passed
            // with every status update in this call.
            String GuarderCode = GetTimestamp();
            // ShareNo, with 1 passed as the fallback, is both the status key and the COLLECT_TIME
            // offset in seconds.
            int shareNo = Utils.StrToInt(dr["ShareNo"].ToString(), 1);

            string WeighID = ConvertHelper.GetString(dr["WeighID"]);
            DateTime WeightUpDateTime = ConvertHelper.GetDateTime(dr["WeightUpDateTime"]);

            string Plate = ConvertHelper.GetString(dr["Plate"]);
            Plate = string.IsNullOrEmpty(Plate) ? DefaultPlate : Plate;
            string Color = ConvertHelper.GetString(dr["NumberOut"]);
            Color = !string.IsNullOrEmpty(Color) ? Color : DefaultNumberOut;
            int direction = ConvertHelper.GetInt(ConvertHelper.GetString(dr["NumberNoOut"]).Replace("Direction", string.Empty));

            double AccountNo = ConvertHelper.GetDouble(dr["AccountNo"]);
            double netWeight = ConvertHelper.GetDouble(dr["WeightJZ"]);
            double WeightIn = ConvertHelper.GetDouble(dr["WeightIn"]);
            double WeightOut = ConvertHelper.GetDouble(dr["WeightOut"]);
            double WeightTotal = ConvertHelper.GetDouble(dr["WeightTotal"]);

            int illegalCode = WeightOut > WeightTotal ? 1 : 0;
            string Remark = WeightOut.ToString("0.000");

            if (ConvertHelper.GetString(dr["Remard2"]).Trim().ToLower() == "kg")
            {
                AccountNo = AccountNo * 1000;
                netWeight = netWeight * 1000;
                WeightIn = WeightIn * 1000;
            }

            try
            {
                List<Imgs> imageArray = new List<Imgs>();
                List<Videos> videoArray = new List<Videos>();
                // Exit media is looked up by order number in the exit folders, entry media by
                // WeighID in the entry folders.
                string[] picFiles = GetFilesFromRegex(eticketNo, JYLoadOutImgPath, false);
                string[] videoFiles = GetFilesFromRegex(eticketNo, JYLoadOutVideoPath, true);

                string[] picFilesInPath = GetFilesFromRegex(WeighID, JYLoadImgPath, false);
                string[] videoFilesInPath = GetFilesFromRegex(WeighID, JYLoadVideoPath,true);
                // Exit files come first in the merged arrays, so they come first in the uploaded
                // lists too.
                picFiles = picFiles.Concat(picFilesInPath).ToArray();
                videoFiles = videoFiles.Concat(videoFilesInPath).ToArray();

                bool result = GetImageVideo(picFiles, videoFiles, ref imageArray, ref videoArray);
                // This path uses its own counter and lock. From the fourth failure in a row onward
                // it sets status 4 and returns without setting status 2.
                if (!result || imageArray == null || imageArray.Count < 1)
                {
                    lock (Identity_2)
                    {
                        ZCUploadErrorTimes_2++;
                        if (ZCUploadErrorTimes_2 > 3)
                        {
                            EntranceGuardInfoBLL.Instance.UploadStatus(eticketNo, 4, GuarderCode, shareNo);
                        }
                    }
                    return false;
                }
                else
                {
                    LogHelper.Debug(string.Format("获取图片视频{0} {1} {2}", result, imageArray?.Count, videoArray?.Count), null);

                    lock (Identity_2)
                    {
                        ZCUploadErrorTimes_2 = 0;
                    }
                }

                // Status 4 is written before posting. The outcome then replaces it with 1 or 2
                // unless an update fails.
                EntranceGuardInfoBLL.Instance.UploadStatus(eticketNo, 4, GuarderCode, shareNo);
                var dict = new Dictionary<string, Object>()
                {
                    { "EXIT_ID", Systemid + Siteid + WeighID},
                    { "SITEID", Siteid},
                    { "SYSTEMID", Systemid},
                    { "EXIT_TYPE", "2"},
                    { "PLATE", Plate},
                    { "PLATE_COLOR", EnumHelper.GetEnumModelValue<UpLoadRalvolinDataModel.PlateColor>(Color)},
                    { "WB_RFID", 99},
                    { "VEH_TYPE", "Z99"} ,
                    { "VEHICLE_TYPE", EtictetType},
                    { "ACCELERATOR", 0},
                    { "SUPER_LIMIT_RATE", SuperLimitRate},
                    { "MAX_LOAD_EXIT", illegalCode},
                    { "PAY_NO", direction},
                    { "TOTAL_NET_FULL", WeightIn},
                    { "TOTAL_NET_EMPTY", AccountNo},
                    { "TOTAL_NET_PERSIST", netWeight},
                    { "COLLECT_TIME", WeightUpDateTime.AddSeconds(shareNo)},
                    { "FUNC", "0"},
                    { "URL", "0"},
                    { "LEFT_WHELL_EMPTY", "0"},
                    { "RIGHT_WHELL_EMPTY", "0"},
                    { "TOTAL_AXLES", "0"},
                    { "remark", Remark},
                    { "LEFT_WHELL_NET_EMPTY", 0d},
                    { "LEFT_WHELL_NET_PERSIST", 0d},
                    { "RIGHT_WHELL_NET_EMPTY", 0d},
                    { "WHEELS", "0"},
                    { "RIGHT_WHELL_NET_PERSIST", 0d},
                    { "TOTAL_WEIGHT_LIMIT", 0d},
                    { "TOTAL_OVER_LIMIT", 0d},
                    { "AXES", 0d},
                    { "LEFT_WHELL_NET_FULL", 0d},
                    { "RIGHT_WHELL_NET_FULL", 0d},
                    { "CARDINAL", "0"}
                };
                var json = Json.ToJson(dict);
                dict.Add("IMAGE_ARRAY", imageArray);
                dict.Add("VIDEO_ARRAY", videoArray);

                var header = new Dictionary<string, String>()
                {
                    { "cx-auth-appkey", cxAuthAppKey},
                    { "cx-auth-timestamp",GuarderCode},
                    { "cx-auth-signature",GetSignature(GuarderCode) }
                };
                if (DebugMode)
                    logger.Trace(string.Format("出口{0} {1} 数据:{2} 图片{3} 视频{4}", eticketNo, OutUploadUrl, json, imageArray.Count, videoArray.Count));
                var respString = PostHeaders(OutUploadUrl, header, Json.ToJson(dict), 2);

                if (!respString.IsEmpty())
                {
                    var msgObj = Json.ToJObject(respString);
                    string message = msgObj["message"].ToString();
                    string code = msgObj["code"].ToString();
                    if (code == "0")
                    {
                        logger.Trace("出口出厂数据上传成功");
                        // weight_total is updated only after the exit status update reports at
                        // least one row. It receives UploadStatus 1 and the order number, for the
                        // ID of a weight_information row with this WeighID whose flag is not 1.
                        if (EntranceGuardInfoBLL.Instance.UploadStatus(eticketNo, 1, GuarderCode, shareNo) > 0)
                        {
                            string str = "update weight_total set UploadStatus=1,OrderNo=@0 where ID=(select top(1) ID from weight_information where weighid=@1 and flag!=1)";
                            weight_informationBLL.Instance.Execute(str, eticketNo, WeighID);
                            return true;
                        }
                        errorLogger.Trace("出厂数据上传出错，更新状态失败" + eticketNo);
                    }
                    else if (code == "-1")
                    {
                        errorLogger.Trace("出口" + eticketNo + "出厂数据上传失败," + message);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Trace("出口" + eticketNo + "图片视频写入出错" + ex.Message);
            }
            // Every failure after media was loaded ends here: a non-zero code, an empty reply, a
            // failed status update or an exception. Each one sets status 2 with the same timestamp
            // code.
            EntranceGuardInfoBLL.Instance.UploadStatus(eticketNo, 2, GuarderCode, shareNo);
            return false;
        }
    }
}
