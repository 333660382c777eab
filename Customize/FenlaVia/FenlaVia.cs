/*
 * Sends finished weighing records to a remote platform on each timer tick. Pending serial numbers
 * are read from the weighing store. For each record, an API key is fetched from the auth code
 * once, a login token is obtained and cached for ten minutes, the record's single plate picture is
 * uploaded as multipart form data, and the returned file path is published over MQTT as JSON with
 * the plate number and weight. The key, the token and its expiry live in instance fields shared
 * across records, so the order key, then token, then upload has to hold. The constructor enables
 * MQTT and subscribes to the topic that later publishes go to.
 */
using Weighing;
using Customize.浙建.Models;
using Weighing.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Weighing.BLL;

namespace Customize.FenlaVia
{
    /// <summary>
    /// 浙建自定义模块
    /// 实现浙建项目的核心对接功能，包括认证、密钥管理、Token管理、文件上传和MQTT发布
    /// </summary>
    [CustomizeKey("9666193E-1E5C-4A4E-AC30-ABD4886801F7", "浙建")]
    public class FenlaVia : Customizer
    {

        #region 属性定义

        /// <summary>
        /// Created on the first read of Instance.
        /// </summary>
        private static FenlaVia instance;
        /// <summary>是否已获取密钥</summary>
        private bool keyObtained;
        /// <summary>
        /// Moment after which GetToken logs in again. It is set ten minutes after each login
        /// attempt, whether or not that attempt returned a token.
        /// </summary>
        private DateTime tokenExpireTime;
        /// <summary>
        /// Cached token sent as the upload header. It is null after a failed login, which makes
        /// GetToken log in again on its next call.
        /// </summary>
        private string accessToken;

        /// <summary>
        /// Store used to list pending serial numbers, load records and reset failed uploads.
        /// </summary>
        private Weighing.BLL.weight_informationBLL weightBll = Weighing.BLL.weight_informationBLL.Instance;
        /// <summary>
        /// Lock object for the double-checked creation in Instance.
        /// </summary>
        private static readonly object syncRoot = new object();

        public static FenlaVia Instance
        {
            get
            {
                // The first check skips the lock once the instance exists. The second check,
                // inside the lock, stops two threads that both saw null from each creating one.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new FenlaVia();
                        }
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// Key returned by GetKeyByAuthCode and sent as the key header at login. It stays empty
        /// until a fetch succeeds, and GetToken passes it to LoginWithKey even while empty.
        /// </summary>
        private string apiKey = string.Empty;
        /// <summary>生产环境API地址</summary>
        [OptionAttribute("ProdApiUrl")]
        public string ProdApiUrl
        {
            get => prodApiUrl;
            set => prodApiUrl = value;
        }
        /// <summary>
        /// Base address that is joined to each endpoint path by plain concatenation. No separator
        /// is added, so each path option needs its own leading slash.
        /// </summary>
        private string prodApiUrl = "http://203.0.113.1:9090";
        [OptionAttribute("TestApiUrl")]
        public string TestApiUrl
        {
            get => testApiUrl;
            set => testApiUrl = value;
        }
        private string testApiUrl = "http://203.0.113.2:8081";
        [OptionAttribute("SystemCode")]
        public string SystemCode
        {
            get => systemCode;
            set => systemCode = value;
        }
        private string systemCode = "FT001";
        [OptionAttribute("AuthCode")]
        public string AuthCode
        {
            get => authCode;
            set => authCode = value;
        }
        private string authCode = "<auth-code>";
        [OptionAttribute("AuthCodeToKeyApi")]
        public string AuthCodeToKeyApi
        {
            get => authCodeToKeyApi;
            set => authCodeToKeyApi = value;
        }
        private string authCodeToKeyApi = "/api/2.0/app/systemConnect/paConnect";
        [OptionAttribute("LoginApi")]
        public string LoginApi
        {
            get => loginApi;
            set => loginApi = value;
        }
        private string loginApi = "/api/2.0/app/sys/login";
        [OptionAttribute("FileUploadApi")]
        public string FileUploadApi
        {
            get => fileUploadApi;
            set => fileUploadApi = value;
        }
        private string fileUploadApi = "/api/app/paBaseSearch/uploadFile";
        #endregion

        #region MQTT配置

        /// <summary>MQTT用户名</summary>
        [OptionAttribute("MqttUsername")]
        public string MqttUsername
        {
            get => mqttUsername;
            set => mqttUsername = value;
        }
        private string mqttUsername = "user";
        /// <summary>MQTT密码</summary>
        [OptionAttribute("MqttPassword")]
        public string MqttPassword
        {
            get => mqttPassword;
            set => mqttPassword = value;
        }
        private string mqttPassword = "password";
        /// <summary>MQTT客户端地址</summary>
        [OptionAttribute("MqttClientAddress")]
        public string MqttClientAddress
        {
            get => mqttClientAddress;
            set => mqttClientAddress = value;
        }
        private string mqttClientAddress = "203.0.113.2";

        /// <summary>MQTT客户端端口</summary>
        [OptionAttribute("MqttClientPort")]
        public string MqttClientPort
        {
            get => mqttClientPort;
            set => mqttClientPort = value;
        }
        /// <summary>
        /// Kept as text and parsed with int.Parse in InitMqttOptions, so a non-numeric value throws
        /// a FormatException during construction.
        /// </summary>
        private string mqttClientPort = "1883";

        /// <summary>订阅主题</summary>
        [OptionAttribute("SubscribedTopic")]
        public string SubscribedTopic
        {
            get => subscribedTopic;
            set => subscribedTopic = value;
        }
        /// <summary>
        /// Topic used both for the subscription opened in the constructor and for every record that
        /// UploadWeight publishes.
        /// </summary>
        private string subscribedTopic = "pa_internet_topic";
        #endregion

        #region 项目特定参数

        /// <summary>称重计量设备ID</summary>
        [OptionAttribute("WeighbridgeId")]
        public string WeighbridgeId
        {
            get => weighbridgeId;
            set => weighbridgeId = value;
        }
        /// <summary>
        /// Sent as equip_no in each MQTT payload, and empty unless configured.
        /// </summary>
        private string weighbridgeId = string.Empty;
        #endregion

        #region API登录凭据

        /// <summary>API登录用户名</summary>
        [OptionAttribute("ApiLoginUsername")]
        public string ApiLoginUsername
        {
            get => apiLoginUsername;
            set => apiLoginUsername = value;
        }
        /// <summary>
        /// Sent as user_no at login, and empty by default, like the password below.
        /// </summary>
        private string apiLoginUsername = string.Empty;
        /// <summary>API登录密码</summary>
        [OptionAttribute("ApiLoginPassword")]
        public string ApiLoginPassword
        {
            get => apiLoginPassword;
            set => apiLoginPassword = value;
        }
        private string apiLoginPassword = string.Empty;
        #endregion

        #region 构造函数

        /// <summary>
        /// 初始化浙建自定义模块
        /// </summary>
        public FenlaVia()
        {
            InitMqttOptions();
            // MQTT已启用，注册主题以便接收回复（如果需要）
            Weighing.BLL.MqttBuilder.Instance.Start();
            Weighing.BLL.MqttBuilder.Instance.Subscribe(SubscribedTopic);
        }
        protected override void OnTimer()
        {
            // Each tick runs one pass: it resets stale error records, then uploads the pending
            // batch.
            UploadPendingWeights();
        }
        private void InitMqttOptions()
        {
            // 启用MQTT发布功能
            opt.MqttEnable = true;
            // 如果MQTT配置为空，从自定义配置初始化
            if (string.IsNullOrWhiteSpace(opt.MqttUrl))
            {
                // Filled only when no MQTT address is set, so an address configured elsewhere is
                // kept together with its port and credentials.
                opt.MqttUrl = MqttClientAddress;
                opt.MqttPort = int.Parse(MqttClientPort);
                opt.MqttUserName = MqttUsername;
                opt.MqttPassword = MqttPassword;
            }
            // The options are saved on every construction, even when only MqttEnable was changed.
            Weighing.OptionsHelper.Save(opt);
        }
        /// <summary>
        /// 获取密钥
        /// 根据authcode调用PA接口获取apk路径后对应的密钥
        /// 接口：POST /api/2.0/app/systemConnect/paConnect
        /// </summary>
        /// <param name="authCode">authcode（授权码）</param>
        /// <returns>密钥，失败返回空字符串</returns>
        public string GetKeyByAuthCode(string authCode)
        {
            string url=ProdApiUrl + AuthCodeToKeyApi;
            string requestJson=string.Empty;
            string responseJson=string.Empty;
            try
            {
                // 构建密钥获取请求
                var request = new GetKeyRequest
                {
                    system_no = SystemCode,
                    auth_code = authCode
                };

                // 序列化请求
                requestJson = Json.ToJson(request, "");

                // 发送POST请求
                responseJson = HttpHelper.PostText(url, requestJson, "application/json");
                LogHelper.Customize("[GetKey] 请求URL: " + url);
                // An empty reply returns an empty key without an error log. Only a parsed reply
                // with code 0 and non-null data counts as success.
                if (!string.IsNullOrEmpty(responseJson))
                {
                    var getKeyResponse = Json.ToObject<GetKeyResponse>(responseJson);
                    if (getKeyResponse?.data != null && getKeyResponse?.code == 0)
                    {
                        LogHelper.Customize("[GetKey] 获取Key成功, msg: " + getKeyResponse?.msg + "");
                        return getKeyResponse.data.key;
                    }
                    LogHelper.Error("[GetKey] 获取Key失败, 响应: " + responseJson + "");
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                LogHelper.Error("[GetKey] 获取Key异常: " + ex.Message + "");
                // Network and parse failures are swallowed, so callers get the same empty string
                // as for a rejected auth code. UploadWeight treats empty as not obtained and tries
                // again on the next record.
                return string.Empty;
            }
        }
        /// <summary>
        /// Login with key to get token
        /// API: POST /api/2.0/app/sys/login
        /// Header: key = key obtained from auth code
        /// </summary>
        /// <param name="key">Key obtained from auth code</param>
        /// <returns>LoginResponse with access_token if successful</returns>
        public LoginResponse LoginWithKey(string key)
        {
            string url=ProdApiUrl + LoginApi;
            string requestJson=string.Empty;
            string responseJson=string.Empty;
            try
            {
                // Build login request
                var request = new LoginRequest
                {
                    user_no = ApiLoginUsername,
                    password = ApiLoginPassword,
                    login_type = "PA",
                    system_no = SystemCode
                };

                // Build headers with key
                Dictionary<string, string> headers = new Dictionary<string, string> { { "key", key } };

                // Serialize request
                requestJson = Json.ToJson(request, "");

                // Send POST request
                responseJson = HttpHelper.PostText(url, requestJson, "application/json", headers);
                // Header values are logged as *** so the key is kept out of the log.
                LogHelper.Customize("[LoginWithKey] URL: " + url + ", Headers: " + string.Join(", ", headers.Select((KeyValuePair<string, string> h) => h.Key + "=***")));
                if (!string.IsNullOrEmpty(responseJson))
                {
                    var loginResponse = Json.ToObject<LoginResponse>(responseJson);
                    // Returns the whole response so GetToken can read data.access_token. Any other
                    // code, or missing data, yields null.
                    if (loginResponse?.data != null && loginResponse?.code == 0)
                    {
                        LogHelper.Customize("[LoginWithKey] 登录成功, msg: " + loginResponse?.msg + "");
                        return loginResponse;
                    }
                    LogHelper.Error("[LoginWithKey] 登录失败, 响应: " + responseJson + "");
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Error("[LoginWithKey] 登录异常: " + ex.Message + "");
                return null;
            }
        }
        /// <summary>
        /// 上传文件
        /// API: POST /api/app/paBaseSearch/uploadFile
        /// 使用multipart/form-data格式，包含文件和token头
        /// </summary>
        /// <param name="token">登录成功后返回的access_token</param>
        /// <param name="filePath">待上传的文件路径</param>
        /// <returns>UploadFileResponse，成功返回文件路径</returns>
        public UploadFileResponse UploadFile(string token, string filePath)
        {
            string text=ProdApiUrl + FileUploadApi;
            string responseJson=string.Empty;
            try
            {
                // Build upload request
                var request = new UploadFileRequest
                {
                    pic_file_apk = filePath
                };

                // Build headers with token
                var headers = new Dictionary<string, string> { { "token", token } };

                // Send POST request using multipart/form-data with file
                // Text fields can be empty dictionary, file is added as a field
                var textFields = new Dictionary<string, string>();
                // Each pair is a form field name and a local file path. A null path from
                // GetPlateImageFile is passed through unchanged.
                var fileFields = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("pic_file_apk", filePath)
                };
                responseJson = HttpHelper.PostFormData(text, textFields, fileFields, headers, null, 100000);
                // Unlike the header, the file path and the full response are logged as they are.
                LogHelper.Customize("[UploadFile] URL: " + text + ", Headers: " + string.Join(", ", headers.Select((KeyValuePair<string, string> h) => h.Key + "=***")) + ", TextFields: " + string.Join(", ", textFields.Select((KeyValuePair<string, string> f) => f.Key + "=" + f.Value)) + ", FileFields: " + string.Join(", ", fileFields.Select((KeyValuePair<string, string> f) => f.Key + "=" + f.Value)) + " | FilePath=" + filePath + ", 响应: " + responseJson + "");
                if (!string.IsNullOrEmpty(responseJson))
                {
                    var uploadResponse = Json.ToObject<UploadFileResponse>(responseJson);
                    // A non-null return therefore always carries code 0 and non-null data, which
                    // UploadWeight relies on when it reads file_path.
                    if (uploadResponse?.data != null && uploadResponse?.code == 0)
                    {
                        LogHelper.Customize("[UploadFile] 上传成功, msg: " + uploadResponse?.msg + "");
                        return uploadResponse;
                    }
                    LogHelper.Error("[UploadFile] 上传失败, 响应: " + responseJson + "");
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Error("[UploadFile] 上传异常: " + ex.Message + "");
                return null;
            }
        }
        /// <summary>
        /// 获取车牌图片文件
        /// 浙建接口要求发送单张图片，需要筛选车牌图片
        /// </summary>
        /// <param name="e">称重信息对象</param>
        /// <returns>车牌图片路径，无则返回第一张存在的图片</returns>
        private string GetPlateImageFile(weight_informationEntity e)
        {
            // 优先查找包含stationid的车牌图片（前后抓拍都算）
            string paths = null;
            // Lists the pictures stored for the record's serial number under the configured
            // picture path. A null list is counted as zero files.
            IEnumerable<string> pictureFilesBySerialNumber = PictureManager.GetFileListBySerial(e.serial_number, opt.PicturePath);
            int num = ((pictureFilesBySerialNumber != null) ? pictureFilesBySerialNumber.Count() : 0);
            string text = e?.stationid;
            if (string.IsNullOrWhiteSpace(text))
            {
                _ = opt.stationid;
            }
            bool flag=false;
            if (pictureFilesBySerialNumber != null && num > 0)
            {
                // Matches the literal text "stationid" in each path, not the record's station
                // value. When at least one path matches, only the matching paths are kept;
                // otherwise every file stays a candidate.
                flag = pictureFilesBySerialNumber.Any((string p) => p.Contains("stationid"));
                if (flag)
                {
                    pictureFilesBySerialNumber = pictureFilesBySerialNumber.Where((string p) => p.Contains("stationid"));
                }
                // Picks the first candidate that exists on disk. For example, with a.jpg missing
                // and b.jpg present, the result is b.jpg. The result is null when no file is
                // listed or none exists.
                paths = pictureFilesBySerialNumber.FirstOrDefault((string p) => System.IO.File.Exists(p));
            }
            // When the record's stationid is null, the log shows null followed by the configured
            // station id; otherwise it shows only the record's value.
            LogHelper.Customize($"[UploadFile] GetPlateImageFile: serialNumber={e.serial_number}, " + $"foundFiles={num}, hasStationId={flag}, returned={paths ?? "null"}, " + $"stationid={e?.stationid ?? "null | configStationid=" + opt.stationid}");
            return paths;
        }
        /// <summary>
        /// 获取Token（已登录后的可用token），如果过期则重新登录
        /// </summary>
        private string GetToken()
        {
            // Logs in when no token is cached or the ten-minute window has passed. For example, a
            // login at time t serves every call until t plus ten minutes.
            if (string.IsNullOrEmpty(accessToken) || DateTime.Now > tokenExpireTime)
            {
                LoginResponse loginResponse = LoginWithKey(apiKey);
                accessToken = loginResponse?.data?.access_token;
                // The expiry is set even when login fails. The null token still forces a new login
                // on the next call, so a failed login adds no wait.
                tokenExpireTime = DateTime.Now.AddMinutes(10.0);
            }
            return accessToken;
        }
        /// <summary>
        /// 定时获取待上传数据并处理
        /// </summary>
        private void UploadPendingWeights()
        {
            ResetErrorUploads();
            // Passes 100 when asking for pending serial numbers. The sequence is enumerated twice,
            // once by Count and once by the loop.
            IEnumerable<string> zcUploadSerialNumbers = weightBll.GetZcUploadSerialNumbers(100);
            int? num = ((zcUploadSerialNumbers != null) ? new int?(zcUploadSerialNumbers.Count()) : ((int?)null));
            if (zcUploadSerialNumbers != null && num.GetValueOrDefault() > 0)
            {
                LogHelper.Customize($"[Timer] 找到 {num} 条待上传数据");
                foreach (string item in zcUploadSerialNumbers)
                {
                    // Records are uploaded one after another. An exception from UploadWeight is
                    // not caught here, so it ends the rest of this tick's batch.
                    UploadWeight(item);
                }
            }
        }
        private void ResetErrorUploads()
        {
            // Resets records in error state only when more than ten minutes have passed since
            // LastReUploadTime. This method does not update that time itself.
            if (DateTime.Now > this.LastReUploadTime.AddMinutes(10.0))
            {
                // The count of reset records is logged only when it is positive.
                int num = weightBll.ResetErrorZcUploadState();
                if (num > 0)
                {
                    LogHelper.Customize($"[ReUpload] 重置 {num} 条错误称重记录");
                }
            }
        }
        /// <summary>
        /// 上传称重数据
        /// 流程：Login → 获取Token → UploadFile(token, 单张车牌图片) → 拼装Json报文 → MQTT发布
        /// </summary>
        /// <param name="sn">称重记录流水号</param>
        public void UploadWeight(string sn)
        {
            weight_informationEntity entity = weightBll.GetModelByNo(sn);
            string fileResponse = string.Empty;
            // The key is fetched once per instance. A failed fetch leaves keyObtained false, so
            // the next record tries again.
            if (!keyObtained)
            {
                apiKey = GetKeyByAuthCode(AuthCode);
                keyObtained = !string.IsNullOrEmpty(apiKey);
            }

            // 步骤3: 获取车牌图片并上传
            string plateImageFile = GetPlateImageFile(entity);
            UploadFileResponse uploadResponse;
            // The token comes from the cache or from a fresh login. If that login failed, the
            // token is null and is still sent.
            string token = GetToken();
            uploadResponse = UploadFile(token, plateImageFile);
            if (uploadResponse != null)
            {
                fileResponse = uploadResponse?.data?.file_path;
            }
            else
            {
                // The retry goes through GetToken again, which logs in anew only if the cached
                // token is empty or expired. Otherwise the same token is sent a second time.
                var token1 = GetToken();
                var uploadResponse1 = UploadFile(token1, plateImageFile);
                if (uploadResponse1 == null || uploadResponse1.code != 0)
                {
                    LogHelper.Error("[UploadWeight] 上传 异常");
                    // Returning here skips the publish and leaves the record's upload state
                    // unchanged.
                    return;
                }
                fileResponse = uploadResponse1.data?.file_path;
            }

            // 步骤5: 拼装Json报文发送到MQTT
            var jsonPayload = Json.ToJson(new FenlaViaMqttModels
            {
                project_id = string.Empty, // 由服务端提供
                truck_no = entity.car_number,
                weight = entity.gross_weight.ToString(),
                authkey = "<authkey>",
                date = entity.second_weighing_time.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss"),
                pic = fileResponse,
                equip_no = WeighbridgeId,
                system_source = "FT001",
                record_id = 0
            }, "");

            // The payload carries the gross weight as text, the second weighing time formatted as
            // yyyy-MM-dd HH:mm:ss, the uploaded picture path, a fixed system_source and a
            // record_id of 0.
            MqttBuilder.Instance.Publish(SubscribedTopic, jsonPayload);
            // After this log line the record is given upload state 1. That point is reached only
            // when the picture upload succeeded, on the first try or on the retry.
            LogHelper.Info($"[UploadWeight] MQTT消息已发布到主题: {SubscribedTopic}, 内容: {jsonPayload}");

            // 更新上传状态
            SetZcUploadState(sn, 1);
        }

        #endregion
    }
}
