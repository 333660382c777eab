/*
 * Sends weighing records and their captured images to a remote platform that authenticates with a
 * digest-style challenge followed by a session cookie. PostAuth reads a nonce and realm from a 401
 * challenge and hashes them with the app key and secret into an Authorization header. It then
 * stores the cookie returned in the reply payload. PostAlive posts the terminal number as a
 * heartbeat and re-runs PostAuth whenever the reply or the connection fails. UpLoadThread runs
 * PostWeightInfo on a background thread, which loads the record, rebuilds its images from
 * compressed files, builds the JSON model and posts both as multipart form data. Every request
 * shares the singleton's nonce, realm and cookie fields, so PostAuth must have succeeded before an
 * upload carries valid credentials.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Pribera
{
    /// <summary>
    /// 海康威视数据上传（陕西）
    /// </summary>
    [Aop]
    public partial class UpLoadHikVisionzcData : PostBase
    {
        protected NLog.Logger logTrace = NLog.LogManager.GetCurrentClassLogger(); //每次获取的对象不同  
        protected NLog.Logger logError = NLog.LogManager.GetLogger("logerror");
        private UpLoadHikVisionzcData() { }

        #region 平台地址
        /// <summary>
        /// These initializers copy static settings once, when the singleton is constructed, so
        /// later changes to those settings do not reach the existing instance.
        /// </summary>
        private string postUrl = imgUrlPath;
        private string terminalId = terminalNo;
        /// <summary>
        /// 地点编码
        /// </summary>
        private string placeCode = countryCode;
        /// <summary>
        /// 场站编码
        /// </summary>
        private string stationCode = siteCode;
        /// <summary>
        /// 检查点编码
        /// </summary>
        private string checkPointCode = laneCode;
        private string deviceCode;
        private string authUri = safetyAuthPath;
        /// <summary>
        /// apikey
        /// </summary>
        private string appKey = AppKey;
        /// <summary>
        /// 应用密钥
        /// </summary>
        private string appSecretKey = AppSecretKey;
        #endregion

        /// <summary>
        /// Guards the first construction in Instance so that concurrent callers share one object
        /// and one set of credential fields.
        /// </summary>
        private static readonly object lockHelper = new object();
        private static UpLoadHikVisionzcData _instance = null;

        private string postAuthKeyUrl = authUrlPath;
        private string imgDir = imgBaseDir;
        private string vehiclePicUrl = GetVehiclePicPostDataUrl;
        private string postAliveUrl = aliveUrlPath;
        /// <summary>
        /// Session cookie taken from the payload of a successful authentication reply. PostAuth
        /// clears it at the start of each attempt and sends it as the Cookie header on heartbeats
        /// and uploads.
        /// </summary>
        private string authentication;
        /// <summary>
        /// Overwritten from each 401 Digest challenge. If a challenge lacks one of these values, or
        /// none arrives, the previous value stays and is reused in the next token.
        /// </summary>
        private string nonce;
        /// <summary>
        /// reaml
        /// </summary>
        private string AppRealm = AppRealm_;
        /// <summary>
        /// Set only when the first authentication request answers 302. The second, credentialed
        /// request is then sent to this address instead of postUrl.
        /// </summary>
        private string locationUrl;

        public static UpLoadHikVisionzcData Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops a second thread that waited on the lock from building
                // another object.
                if (_instance == null)
                {
                    lock (lockHelper)
                    {
                        if (_instance == null)
                        {
                            _instance = new UpLoadHikVisionzcData();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// 补传线程
        /// </summary>
        /// <param name="serial_number">流水号</param>
        public void ReUpLoadThread(string serial_number)
        {
            // Re-uploads go through the same path as first uploads. Whether a record is sent again
            // depends only on the serial number passed in.
            UpLoadThread(serial_number);
        }
        /// <summary>
        /// 上传称重数据线程
        /// </summary>
        /// <param name="serial_number">流水号</param>
        public void UpLoadThread(string serial_number)
        {
            // Each upload gets its own background thread, so the caller never blocks on HTTP and
            // the thread will not keep the process alive at exit. PostWeightInfo catches its own
            // exceptions, so a failed upload only logs.
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                PostWeightInfo(serial_number);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        #region 海康威视（需要提供appKey、appSecretKey、terminalId等参数）
        /// <summary>
        /// 生成SocketToken
        /// </summary>
        /// <returns></returns>
        private string GetHikVisionSocketToken()
        {
            // Hashes in three stages. md1 combines the app key, current nonce and secret, md2
            // combines the fixed method GET with authUri, and md3 combines md1, realm and md2. The
            // same authUri and GET go into the hash whichever URL is actually posted to.
            string md1 = Md5Helper.Md5(appKey + ":" + nonce + ":" + appSecretKey);
            string md2 = Md5Helper.Md5("GET" + ":" + authUri);
            string md3 = Md5Helper.Md5(md1 + ":" + AppRealm + ":" + md2);
            // Produces a header value without a scheme word, for example
            // username="k",nonce="n",realm="r",uri="u",response="<md3>".
            return "username=\"" + appKey + "\",nonce=\"" + nonce + "\",realm=\"" + AppRealm + "\",uri=\"" + authUri + "\",response=\"" + md3 + "\"";
        }
        /// <summary>
        /// 心跳
        /// </summary>
        public void PostAlive()
        {
            try
            {
                // An empty cookie is only logged. The heartbeat is still sent, and the platform's
                // rejection then triggers re-authentication below.
                if (authentication.IsEmpty())
                {
                    LogHelper.Debug("心跳认证信息为空");
                }
                StringContent content = new StringContent(GetPostAliveJson());
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
                content.Headers.Add("Cookie", authentication);
                var client = new HttpClient();
                // Blocks on .Result, so the heartbeat is synchronous for the calling thread.
                HttpResponseMessage response = client.PostAsync(postAliveUrl, content).Result; //获取返回值
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    string kxjson = response.Content.ReadAsStringAsync().Result;
                    LogHelper.Debug("海康威视数据上传平台返回：{@kxjson}", kxjson);
                    JObject jj = kxjson.ToJObject();
                    // A 200 reply with any errCode other than "0" is treated as an expired
                    // session. If errCode is absent, the exception goes to the catch below, which
                    // also re-authenticates.
                    if (jj["errCode"].ToString() != "0")
                    {
                        PostAuth();
                    }
                }
                else
                {
                    // Any non-200 status and, below, any exception both end in a fresh PostAuth. A
                    // broken session therefore recovers on the next heartbeat.
                    PostAuth();
                    LogHelper.Debug("海康威视数据上传平台返回：返回状态码{@StatusCode}", response.StatusCode);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("心跳访问连接失败", ex);
                PostAuth();
            }
        }
        private string GetPostAliveJson()
        {
            // Serializes to a single-property object, {"terminalNo":"<terminalId>"}. The same body
            // is also posted in both authentication requests.
            var data = new
            {
                terminalNo = terminalId
            };
            return data.ToJson("camelCase");
        }
        /// <summary>
        /// 认证（失败时再试三次；之后由心跳再次认证）
        /// </summary>
        public void PostAuth(int retry = 0)
        {
            try
            {
                // Cleared first, so a failed attempt leaves no stale cookie or redirect target for
                // heartbeats and uploads to use.
                authentication = string.Empty;
                locationUrl = string.Empty;
                HttpResponseMessage response;
                string url = postUrl;
                string[] strInfo;
                HttpResponseMessage responseAuth;
                string str;
                JObject j;
                string keyJson = GetPostAliveJson();
                StringContent contentkey = new StringContent(keyJson);
                contentkey.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
                HttpClient clientStart = new HttpClient();
                // This first request carries no credentials. It exists only to get a 401 challenge
                // or a 302 redirect.
                response = clientStart.PostAsync(url, contentkey).Result; //获取返回值

                LogHelper.Debug("开始认证->返回：{@StatusCode},{@response}", url, response.Headers.ToJson("camelCase"));

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    AuthenticationHeaderValue wwwAuthenticate = response.Headers.WwwAuthenticate.FirstOrDefault(f => f.ToString().Contains("Digest"));
                    if (wwwAuthenticate != null)
                    {
                        // Splits the challenge parameters on commas and each pair on "=", then
                        // strips quotes. For example, realm="r1",nonce="n1" sets AppRealm to r1
                        // and nonce to n1. Other keys are ignored.
                        foreach (var item in wwwAuthenticate.Parameter.SplitString(","))
                        {
                            strInfo = item.SplitString("=");
                            if (strInfo.Length > 1)
                            {
                                string val1 = strInfo[1].Replace("\"", string.Empty);
                                switch (strInfo[0])
                                {
                                    case "nonce":
                                        nonce = val1;
                                        break;
                                    case "realm":
                                        AppRealm = val1;
                                        break;
                                }
                            }
                        }
                    }
                    else
                    {
                        LogHelper.Error("访问认证地址PostAuthKey失败");
                    }
                }
                else if (response.StatusCode == HttpStatusCode.Found)
                {
                    // A 302 supplies the address for the credentialed request. In that case nonce
                    // and realm keep their earlier values.
                    string slocationUrl = response.Headers.Location.ToString();
                    locationUrl = slocationUrl;
                }
                // Short pause between the challenge and the credentialed request.
                System.Threading.Thread.Sleep(300);
                if (!locationUrl.IsEmpty()) url = locationUrl;
                string token = GetHikVisionSocketToken();
                LogHelper.Pribera("认证token已生成");
                // The token is built only after the challenge has been parsed, because it hashes
                // the nonce and realm just stored.
                using (var clientSoket = new HttpClient(new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip }))
                {
                    clientSoket.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", token); // the token has no scheme: Add refuses it
                    StringContent contentSoket = new StringContent(keyJson);
                    contentSoket.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
                    responseAuth = clientSoket.PostAsync(url, contentSoket).Result; //获取返回值
                    if (responseAuth.IsSuccessStatusCode)
                    {
                        str = responseAuth.Content.ReadAsStringAsync().Result;
                        LogHelper.Debug("海康威视数据上传平台认证结果：{@str}", str);
                        j = str.ToJObject();
                        // The cookie is stored only when the reply is a success status and success
                        // is true. Any other result leaves authentication empty until the next
                        // heartbeat calls PostAuth again.
                        if (string.Equals(j["success"].ToString(), "true", StringComparison.OrdinalIgnoreCase)) // a JSON true reads "True"
                        {
                            authentication = j["payload"]["Cookie"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("收发送心跳数据发生错误：{@ex}", ex);
                System.Threading.Thread.Sleep(500);
                logTrace.Trace("重新发送认证");
                // Only exceptions are retried. With retry starting at 0 there are at most four
                // attempts in total, each after a 500 ms pause.
                if (retry < 3) PostAuth(retry + 1);
            }
        }
        /// <summary>
        /// 上传称重信息
        /// </summary>
        /// <param name="serial_number">流水号</param>
        public void PostWeightInfo(string serial_number)
        {
            try
            {
                LogHelper.Pribera($"补传称重数据->serial_number：{serial_number}");
                // A serial number with no stored record ends the upload without touching any
                // upload status.
                var weighentity = Weighing.BLL.weight_informationBLL.Instance.Get(a => a.serial_number == serial_number);
                if (weighentity == null)
                {
                    logTrace.Trace("提交的流水号在数据中查询不到：" + serial_number);
                    return;
                }
                var tvimage = new List<HVImage>();
                string guidstr = Guid.NewGuid().ToString();
                // Without at least one image file the upload is abandoned. No request is sent and
                // the status stays unchanged.
                if (!RealPictures(serial_number, ref guidstr, ref tvimage))
                {
                    logTrace.Trace("图片缺失");
                    return;
                }
                logTrace.Debug($"图片数量->{tvimage.Count}");
                // GetJsonModel rethrows its exceptions, so a failure while building the model
                // lands in this method's catch.
                string json = GetJsonModel(weighentity, tvimage).ToJson("camelCase");
                logTrace.Debug($"最终数据->{json}");

                string url = vehiclePicUrl;
                //认证token
                string nonce = GetHikVisionSocketToken();
                //分隔符
                string boundary = "----" + DateTime.Now.Ticks.ToString("x");
                // A fresh token is hashed from the current nonce and realm and sent with the
                // stored cookie. Both therefore depend on the last successful PostAuth.
                var socketClient = (HttpWebRequest)WebRequest.Create(new Uri(url)); //实例化 HttpWebRequest
                socketClient.Method = "POST";
                // The boundary is derived from the current tick count in hex, so each request gets
                // its own separator.
                socketClient.ContentType = "multipart/form-data;" + " " + "boundary=" + boundary;
                socketClient.Accept = "application/json , text/plain , */*";
                socketClient.KeepAlive = true;
                socketClient.Headers.Add("Authorization", nonce);
                socketClient.Headers.Add("Cookie", authentication);
                // The closing delimiter is boundary plus "--", written once after the last image
                // part.
                byte[] endBoundaryBytes = System.Text.Encoding.GetEncoding("utf-8").GetBytes("--" + boundary + "--" + "\r\n");
                byte[] res = System.Text.Encoding.GetEncoding("utf-8").GetBytes("\r\n");
                using (Stream ss = socketClient.GetRequestStream())
                {
                    // Begins with a CRLF before the first delimiter. The JSON part, named
                    // vehicleInfo, carries its own Content-Length header.
                    StringBuilder sb = new StringBuilder("\r\n");
                    sb.Append("--" + boundary + "\r\n");
                    sb.Append("Cache-Control:no-cache" + "\r\n" + "Content-Disposition: form-data;" + " " + "name=\"vehicleInfo\"\r\n");
                    // Content-Length counts UTF-8 bytes, not characters, so non-ASCII text in the
                    // JSON is measured correctly.
                    sb.Append("Content-Length:" + Encoding.UTF8.GetBytes(json.ToCharArray()).Length + "\r\n");
                    sb.Append("\r\n");
                    sb.Append(json + "\r\n");
                    string strValue = sb.ToString();
                    logTrace.Debug($"查看postData1->{strValue}");
                    byte[] arrValue = System.Text.Encoding.GetEncoding("utf-8").GetBytes(strValue);
                    ss.Write(arrValue, 0, arrValue.Length);
                    StringBuilder sbImgHeader = new StringBuilder();
                    foreach (var img in tvimage)
                    {
                        sbImgHeader.Clear();
                        sbImgHeader.Append("--" + boundary + "\r\n");
                        // Each image becomes one vehiclePicFile part. The extra vehiclePicID
                        // header carries the same uuid that the JSON refers to, which links every
                        // file to its ID in the model.
                        sbImgHeader.Append("Cache-Control: no-cache\r\n" + "Content-Disposition: form-data;" + " " + "name=" + "\"" + "vehiclePicFile" + "\"" + "; filename=\"image.jpg\"\r\n" + "Content-Type:image/jpeg;charset=UTF-8\r\n");
                        sbImgHeader.Append("Content-Length:" + img.imageBytes.Length + "\r\n");
                        sbImgHeader.Append("vehiclePicID:" + img.uuid + "\r\n");
                        sbImgHeader.Append("\r\n");
                        string strImgheader = sbImgHeader.ToString();
                        logTrace.Debug($"查看postData2->{strImgheader}");
                        byte[] arrImgHeader = System.Text.Encoding.GetEncoding("utf-8").GetBytes(strImgheader);
                        ss.Write(arrImgHeader, 0, arrImgHeader.Length);
                        // The raw JPEG bytes follow the part headers, and a CRLF ends the part
                        // before the next delimiter.
                        ss.Write(img.imageBytes, 0, img.imageBytes.Length);
                        ss.Write(res, 0, res.Length);
                    }
                    ss.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
                }
                // The response is read as UTF-8. A non-success HTTP status makes GetResponse
                // throw, which is handled by the outer catch.
                using (StreamReader sr = new StreamReader((socketClient.GetResponse() as System.Net.HttpWebResponse).GetResponseStream(), System.Text.Encoding.GetEncoding("utf-8")))
                {
                    string result = sr.ReadToEnd();
                    LogHelper.Debug("海康威视数据上传平台返回发送车辆图片数据返回：{@result}", result);
                    JObject jj = result.ToJObject();
                    if (string.Equals(jj["success"].ToString(), "true", StringComparison.OrdinalIgnoreCase)) // a JSON true reads "True"
                    {
                        // When success is true but errCode is not "0", nothing is updated, so the
                        // record keeps its earlier status.
                        if (jj["errCode"].ToString() == "0")
                        {

                            // Status 1 marks the record as uploaded. The return value counts
                            // updated rows, and zero is logged as a failed update.
                            if (Weighing.BLL.weight_informationBLL.Instance.UpdateZCStatus(weighentity.serial_number, 1, string.Empty) > 0)
                            {
                                logTrace.Trace("称单：" + weighentity.serial_number + " 更新上传状态成功");
                            }
                            else
                            {
                                logTrace.Trace("称单：" + weighentity.serial_number + " 更新上传状态失败");
                            }
                        }
                    }
                    else
                    {
                        // A false success value re-authenticates first and then marks the record
                        // with status 4.
                        PostAuth();
                        logTrace.Trace("称单：" + weighentity.serial_number + " 上传称重记录失败");
                        Weighing.BLL.weight_informationBLL.Instance.UpdateZCStatus(weighentity.serial_number, 4, string.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception along the way, including a missing success or errCode field, ends
                // here with only a log entry and no status change.
                logTrace.Error<Exception>($"上传称写完毕", ex);
            }
        }
        /// <summary>
        /// 海康威视图片路径
        /// </summary>
        /// <param name="serial_number">流水号</param>
        /// <param name="guidstr">图片编码前缀</param>
        /// <param name="tvimage">图片集合</param>
        /// <returns></returns>
        private bool RealPictures(string serial_number, ref string guidstr, ref List<HVImage> tvimage)
        {
            if (string.IsNullOrEmpty(serial_number))
                return false;
            try
            {
                // The folder comes from prefixes of the serial number. For serial ABCDEFGH99, the
                // path is imgDir + ABCD/ABCDEF/ABCDEFGH/. A serial shorter than 8 characters
                // throws in Substring and is caught below as false.
                string dir = imgDir + serial_number.Substring(0, 4) + "/" + serial_number.Substring(0, 6) + "/" + serial_number.Substring(0, 8) + "/";
                if (!Directory.Exists(dir))
                {
                    return false;
                }
                // Only files in that folder whose names start with the serial and end in .json are
                // used. The filesystem returns them in no guaranteed order.
                string[] files = FileHelper.GetFiles(dir, serial_number + "*.json", SearchOption.TopDirectoryOnly);
                if (files == null || files.Length < 1)
                {
                    return false;
                }
                int i = 1;
                foreach (var filePath in files)
                {
                    string name = Path.GetFileNameWithoutExtension(filePath);
                    byte[] buff = StaticClass.FileToByte(filePath);
                    // A single unreadable file fails the whole set, even if earlier images were
                    // already added.
                    if (buff == null) return false;
                    // Each file holds gzip-compressed UTF-8 text of base64. The text is
                    // decompressed, then base64-decoded to get the JPEG bytes.
                    byte[] imgBytes = GZipUtils.Decompress(buff);
                    imgBytes = Convert.FromBase64String(Encoding.UTF8.GetString(imgBytes));
                    // IDs are the shared GUID plus a 1-based counter, so three files yield guid1,
                    // guid2 and guid3. imageName keeps the file name with .jpg in place of .json.
                    tvimage.Add(new HVImage() { uuid = guidstr + i.ToString(), imageName = name + ".jpg", imageBytes = imgBytes });
                    i++;
                }
                return true;
            }
            catch (Exception ex)
            {
                logTrace.Trace("称称单：" + serial_number + "，编码图片数据发生错误：" + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 海康威视json
        /// </summary>
        /// <param name="weighentity"></param>
        /// <param name="tvimage"></param>
        /// <returns></returns>
        private UpLoadHikVisionDataModel GetJsonModel(weight_informationEntity weighentity, List<HVImage> tvimage)
        {
            UpLoadHikVisionDataModel model = new UpLoadHikVisionDataModel();
            try
            {
                model.dataType = "vehicleRcogResult";
                // recvTime and sendTime are the current time, while dateTime below comes from the
                // record's weighing time.
                model.recvTime = Utils.UtcTime(DateTime.Now);
                model.sendTime = Utils.UtcTime(DateTime.Now);
                model.dateTime = Utils.UtcTime(weighentity.weighing_time.ToDateTime());
                model.ipAddress = "127.0.0.1";
                model.portNo = "554";
                model.channelID = 1;
                model.eventType = "1";
                model.eventDescription = "1";
                var vehicleRcogResults = new List<VehicleRcogResult>();
                //目标物特征
                Dictionary<string, object> dictionaryt = new Dictionary<string, object>();
                // A new targetID is generated on every call, so a re-upload of the same record
                // sends a different target ID.
                dictionaryt["targetID"] = Guid.NewGuid().ToString();
                dictionaryt["enterTime"] = Utils.UtcTime(weighentity.weighing_time.ToDateTime());
                dictionaryt["enterX"] = placeCode; //地点编码
                dictionaryt["enterY"] = stationCode; //场站编码
                dictionaryt["enterZ"] = checkPointCode; //检查点编码(分车道通行点)
                dictionaryt["flag"] = 1;
                dictionaryt["deviceCode"] = deviceCode;
                dictionaryt["duration"] = 30;
                dictionaryt["recogSceneType"] = "1";//识别场景类型
                // The count covers every image, including the scene image.
                dictionaryt["vechPicNum"] = tvimage.Count;  //车辆图片数量
                // The scene image is the first image whose name contains "1". When there is none,
                // the upload continues without sceneImgID.
                var sceneImg = tvimage.FirstOrDefault(f => f.imageName.Contains("1"));
                if (sceneImg != null)
                {
                    dictionaryt["sceneImgID"] = sceneImg.uuid; //场景图编码
                }
                else
                {
                    LogHelper.Pribera($"{weighentity.serial_number }->找不到道路场景图片");//道路场景图
                }
                // Every image not chosen by the "1" test gets a numbered key starting at 2. For
                // example, two such images become vechPicID2 and vechPicID3.
                var tvimage1 = tvimage.Where(f => !f.imageName.Contains("1")).ToList();
                int n = 2;
                foreach (var img in tvimage1)
                {
                    dictionaryt[$"vechPicID{n}"] = img.uuid; //车辆图片编码
                    n++;
                }

                Target target = new Target();
                if (target.vehicle == null)
                {
                    target.vehicle = new Vehicle();
                }
                // The plate color comes from memo1, mapped to a PlateColor value and sent as that
                // value's description.
                string plateColor = EnumHelper.GetDescription(((MemoModel)weighentity).memo1.GetEnumModel<PlateColor>());
                target.vehicle.plateNo = new VehicleInfo { value = weighentity.car_number, confidence = 100 };
                target.vehicle.plateType = new VehicleInfo { value = "1", confidence = 100 };
                target.vehicle.plateColor = new VehicleInfo { value = plateColor, confidence = 100 };  //车牌颜色
                target.vehicle.vehicleType = new VehicleInfo { value = "1", confidence = 100 };
                VehicleWeight vehicleWeight = new VehicleWeight();
                // memo2 has its suffix character removed before parsing, so "6" plus that suffix
                // gives 6 axles. The value 2 is the argument given to StrToInt for this field.
                vehicleWeight.axleNum = (((MemoModel)weighentity)?.memo2?.Replace("轴", string.Empty)).StrToInt(2); //车辆轴数
                // Memo and gross weights are multiplied by 0.001. For example, a gross weight of
                // 49000 becomes 49.0, and a memo4 of 1500 becomes 1.5.
                vehicleWeight.overWeight = ((MemoModel)weighentity).memo4.StrToInt(0) * 0.001;//超载重量
                vehicleWeight.weight = weighentity.gross_weight.ToDouble() * 0.001;
                vehicleWeight.limitWeight = ((MemoModel)weighentity).memo3.StrToInt(0) * 0.001;
                // The overweight flag is "1" only when the converted overweight amount is
                // positive.
                vehicleWeight.isOverWeight = vehicleWeight.overWeight > 0 ? "1" : "0";
                string targetPicUrl = string.Empty;
                // The image whose name contains "_0.jpg" is preferred. Otherwise the first image
                // is used, which always exists because RealPictures returns true only after adding
                // at least one image.
                var picNetUrl = tvimage.FirstOrDefault(f => f.imageName.Contains("_0.jpg"));
                if (picNetUrl == null)
                {
                    targetPicUrl = tvimage[0].uuid;
                    LogHelper.Pribera($"找不到过磅抓拍图片，统一为第一张图片");
                }
                else
                    targetPicUrl = picNetUrl.uuid;
                vehicleRcogResults.Add(new VehicleRcogResult()
                {
                    targetPicUrl = targetPicUrl,
                    target = new List<Target>() { target },
                    targetAttrs = dictionaryt,
                    vehicleWeight = vehicleWeight
                });
                model.vehicleRcogResult = vehicleRcogResults;
            }
            catch (Exception ex)
            {
                LogHelper.Pribera($"生成称重数据发生异常{ex.Message}");
                // Rethrows after logging, so PostWeightInfo stops before any request is built.
                throw;
            }
            return model;
        }
        #endregion


    }
}
