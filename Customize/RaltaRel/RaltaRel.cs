/*
 * Uploads weighing records, their photos and warning vehicle images from a weighbridge to a remote
 * HTTP service, and retries uploads that failed. Every request is built from ApiDomain plus a
 * configurable path and carries the cached token from _LHToken, which IsTokenValid refreshes
 * through GetTokenFromAPI when it is empty or expired. For a weighing record, UploadWeightData
 * first sends each photo through UploadFile, collects the returned remote paths, then posts the
 * record with those paths via InsertWeighDto and stores the outcome as upload status 1 or 2.
 * ReUpload first calls ResetState, then replays pending weighing records and warning images,
 * logging each failure and moving on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Weighing;
using Weighing.BLL;
using Weighing.BLL.Weighing;
using Weighing.Entity;
using Customize;
using System.Linq.Expressions;
using System.IO;
using Newtonsoft.Json;

namespace Customize.RaltaRel
{
    /// <summary>
    /// 数字化平台（南部）
    /// </summary>
    [CustomizeKey("9AEE91F5-AD73-4CC7-915D-E4D6B56C4EB0", "湖南LH地磅")]
    public partial class RaltaRel : CustomizerBase
    {
        private string _ApiDomain;
        private string _User;
        private string _Password;
        /// <summary>
        /// Data-access singletons used to fetch pending serial numbers, load records and write back
        /// upload status.
        /// </summary>
        private readonly weight_informationBLL weight_InformationBLL = weight_informationBLL.Instance;
        private readonly weight_information_waringBLL weight_Information_WaringBLL = weight_information_waringBLL.Instance;
        /// <summary>
        /// Token shared by every upload call; its Code is passed to HttpHelper.PostText under the
        /// key AccessToken, and its expiry decides when IsTokenValid fetches a new one.
        /// </summary>
        private Token _LHToken = new Token();


        /// <summary>
        /// Initializes a new instance of the <see cref="RaltaRel"/> class.
        /// </summary>
        public RaltaRel()
        {
            // Sets the base-class re-upload flag; ReUpload below is this class's override.
            ReuploadEnable = true;
        }

        /// <summary>
        /// Shared instance created once with the type; it also fixes _StartTime, which ResetState
        /// measures from.
        /// </summary>
        private static readonly RaltaRel _raltaRel = new RaltaRel();
        public static RaltaRel Instance { get { return _raltaRel; } }

        /// <summary>
        /// HTTP服务域名
        /// </summary>
        [Option("LHApiDomain")]
        public string ApiDomain { get => _ApiDomain; set => _ApiDomain = value; }

        /// <summary>
        /// 获取Token的Api路径
        /// </summary>
        [Option("LHApiGetToken")]
        public string ApiGetToken { get; set; } = "/service/htyhName/pad/nqxt/login";

        /// <summary>
        /// 上传文件的Api路径
        /// </summary>
        [Option("LHApiUploadFile")]
        public string ApiUploadFile { get; set; } = "/service/carInterface/carDiscern.do";

        /// <summary>
        /// 上传计重数据的Api路径
        /// </summary>
        [Option("LHApiInsertWeighDto")]
        public string ApiInsertWeighDto { get; set; } = "/service/zhiweiklInterface/upaddWeightInfo";

        /// <summary>
        /// 上传车辆图像的Api路径
        /// </summary>
        [Option("LHApiaddVehiclePortait")]
        public string ApiAddVehiclePortait { get; set; } = "/zhiweikl/picture/addVehiclePortait";

        /// <summary>
        /// HTTP服务登录用户名
        /// </summary>
        [Option("LHApiUser")]
        public string ApiUser
        {
            get { return _User; }

            set { _User = value; }
        }

        /// <summary>
        /// HTTP服务登录密码
        /// </summary>
        [Option("LHApiPassword")]
        public string ApiPassword
        {
            get { return _Password; }

            set { _Password = value; }
        }

        #region 自定义方法

        /// <summary>
        /// 初始化自定义字段
        /// </summary>
        public int InitFieldDefinition()
        {
            //显示控制.
            string[] DisplayFieldNames = new string[] {
                NameOf.get_pdaType_Name,     //能源类型.
                NameOf.get_remarks_Name     //备注.
            };

            //显示控制.
            int res = FieldDefinitionBLL.Instance.SetDisplay(DisplayFieldNames);

            //语言资源.
            Dictionary<string, string> res_langList = new Dictionary<string, string>
            {
                { NameOf.get_pdaType_Name,"{ZH:能源类型}{EN:Energy given type}" },
                { NameOf.get_remarks_Name,"{ZH:备注}{EN:Memo}" }
            };
            // Keys match DisplayFieldNames; each value holds Chinese and English captions in the
            // {ZH:...}{EN:...} form.
            MultiLanguage.Instance.UpdateCustLang(res_langList);

            // Returns the SetDisplay result unchanged; the language update does not affect it.
            return res;
        }

        /// <summary>
        /// 重传送失败的数据.
        /// </summary>
        public override void ReUpload()
        {
            // Must run before the pending lists are read, so records reset here can be picked up
            // in the same pass.
            ResetState();

            // Both lists are read before either loop starts, so records whose status changes
            // during this pass are not fetched again until the next call.
            IEnumerable<string> WeightDataSNList = weight_InformationBLL.GetZcUploadSerialNumbers(100, false);
            IEnumerable<string> ImageShootSNList = weight_Information_WaringBLL.GetZcUploadSerialNumbers(100);

            foreach (string sn in WeightDataSNList)
            {
                try
                {
                    // Each record is wrapped in its own try block, so one failure is logged and
                    // the loop continues with the next serial number.
                    UploadWeightData(sn);
                }
                catch (Exception ex)
                {
                    ErrorLog($"重传计重数据[{sn}]时出错，错误信息：{ex.Message}");
                }
            }

            foreach (string sn in ImageShootSNList)
            {
                try
                {
                    // Null serial numbers are skipped, not passed to UploadShootImage.
                    if (sn != null)
                    {
                        UploadShootImage(sn);
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog($"重传预警图片[{sn}]时出错，错误信息：{ex.Message}");
                }
            }
        }

        #endregion

        #region Api数据交互

        /// <summary>
        /// 在链接中获取token值
        /// </summary>
        /// <returns></returns>
        private string GetTokenFromAPI()
        {
            string token = null;
            try
            {
                // With either part of the URL unset, no request is made and null is returned,
                // which IsTokenValid treats as no token.
                if (!string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(ApiGetToken))//确定已经配置链接.
                {
                    string url = ApiDomain + ApiGetToken;
                    // Uses the decoded password when KDDecode gives a non-null result, otherwise
                    // sends the configured value as it is.
                    string pass = KDCrypto.KDDecode(ApiPassword) ?? ApiPassword;
                    string JSON = new { userName = ApiUser, password = pass }.SerializeObject();

                    string result = HttpHelper.PostText(url, JSON, HttpContentType.app_json);
                    TokenResponse response = result.DeserializeObject<TokenResponse>();
                    TraceLog($"[{CustomizerName}]泸衡系统返回获取token：{response?.Code} {response?.Msg}");

                    // A null or unparsable response yields a null token, not an exception.
                    token = response?.Token;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; the caller only sees a null token.
                TraceLog($"[{CustomizerName}]泸衡系统获取token时出错，错误信息：{ex.Message}");
            }
            return token;
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="path">文件的路径</param>
        public string UploadFile(string path)
        {
            string RemoteFilePath = null;
            // Calling IsTokenValid here may itself make a login request before the upload.
            if (!string.IsNullOrWhiteSpace(path) && IsTokenValid() && !string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(ApiUploadFile))
            {
                string base64 = null;
                // The extension is lowercased, so ".KDIMG" also goes through KDImage; any other
                // extension is read as raw bytes.
                if (Path.GetExtension(path)?.ToLower() == ".kdimg")
                {
                    base64 = KDImage.DecodeToBase64(path);
                }
                else
                {
                    base64 = Weighing.FileHelper.ReadAllBytesToBase64(path);
                }

                if (!string.IsNullOrWhiteSpace(base64))
                {
                    string url = ApiDomain + ApiUploadFile;
                    string carDircernType = "2";
                    // The JSON is built by string formatting, which works because a Base64 string
                    // has no quote or backslash characters.
                    string JSON = $"{{\"image\":\"{base64}\",\"carDircernType\":\"{carDircernType}\"}}";

                    Dictionary<string, string> context_dic = new Dictionary<string, string>();
                    context_dic["AccessToken"] = _LHToken.Code;

                    string result = HttpHelper.PostText(url, JSON, HttpContentType.app_json, context_dic);
                    TraceLog($"泸衡系统返回上传文件[{Path.GetFileName(path)}]结果：{result}");
                    // A null or unparsable response leaves RemoteFilePath null, which
                    // UploadPictures treats as a failed upload.
                    RemoteFilePath = result.DeserializeObject<UploadFileResponse>()?.ReturnData();
                }
                else
                {
                    TraceLog($"泸衡上传文件时编码为Bae64字符串失败，文件路径：{path}");
                }
            }
            return RemoteFilePath;
        }

        /// <summary>
        /// 上传图片文件
        /// </summary>
        /// <param name="paths">图片的路径</param>
        private List<WeighImgDto> UploadPictures(IEnumerable<string> paths)
        {
            List<WeighImgDto> ImageDtoList = new List<WeighImgDto>();

            if (paths != null && paths.Any())
            {
                foreach (string ss in paths)
                {
                    string remoteFilePath = UploadFile(ss);
                    // Files that fail to upload are dropped, so the result can hold fewer entries
                    // than paths, or none.
                    if (!string.IsNullOrWhiteSpace(remoteFilePath))
                    {
                        // Names containing "_fm.jpg" or "_fm.kdimg" get type 30, all others 10;
                        // for example "A1_fm.jpg" gives 30 and "A1_1.jpg" gives 10.
                        int attach_type = (ss.Contains("_fm.jpg") || ss.Contains("_fm.kdimg")) ? 30 : 10;
                        WeighImgDto imageDt = new WeighImgDto { path = remoteFilePath, imgType = attach_type };
                        ImageDtoList.Add(imageDt);
                    }
                }
            }
            return ImageDtoList;
        }

        /// <summary>
        /// 上传重量数据到Api服务
        /// </summary>
        /// <param name="sn">流水号</param>
        public void UploadWeightData(string sn)
        {
            string[] imgs = PictureManager.GetPicturesBySerialNumber(sn);
            // Photos are uploaded before the record, since the record carries their remote paths.
            List<WeighImgDto> ImageDtoList = UploadPictures(imgs);

            // If no record matches, InsertWeighDto returns false and the serial number is marked
            // 2.
            weight_informationEntity weight_InformationEntity = weight_InformationBLL.Get(a => a.serial_number == sn);
            if (InsertWeighDto(weight_InformationEntity, ImageDtoList))
            {
                // Status 1 marks the upload done; status 2 below marks it for retry.
                weight_InformationBLL.UpdateZCStatus(sn, 1);
                TraceLog($"泸衡系统上传计重数据成功：{sn}");
            }
            else
            {
                weight_InformationBLL.UpdateZCStatus(sn, 2);
                TraceLog($"泸衡系统上传计重数据[{sn}]失败，设置自动重传标志.");
            }
        }


        /// <summary>
        /// 推送计量数据
        /// </summary>
        /// <param name="wi">计量实体</param>
        /// <param name="imageDtoList">图片</param>
        public bool InsertWeighDto(weight_informationEntity wi, List<WeighImgDto> imageDtoList)
        {
            bool flag = false;
            try
            {
                // Returns false without a request when the record, URL parts or a token are
                // missing.
                if (wi != null && !string.IsNullOrEmpty(ApiDomain) && !string.IsNullOrEmpty(ApiInsertWeighDto) && IsTokenValid())
                {
                    string url = ApiDomain + ApiInsertWeighDto;

                    // businessType is converted from memo2 and businessDate from update_time; the
                    // other fields copy the record directly.
                    string postContent = new WeighDto()
                    {
                        poundsSingle = wi.serial_number,
                        businessType = wi.memo2.ToInt32(),
                        licensePlate = wi.car_number,
                        businessDate = wi.update_time.ToDate(),
                        consigner = wi.consigner,
                        receivingParty = wi.consignee,
                        materialName = wi.variety,
                        price = wi.price,
                        roughWeight = wi.gross_weight,
                        tareWeight = wi.tare_weight,
                        suttleWeight = wi.net_weight,
                        deductWeight = wi.deduction_weight,
                        practicalWeight = wi.actual_weight,
                        unit = wi.unit1,
                        remarks = wi.remarks,
                        weighImgDtoList = imageDtoList

                    }.SerializeObject();
                    Dictionary<string, string> context_dic = new Dictionary<string, string>();
                    context_dic["AccessToken"] = _LHToken.Code;

                    string result = HttpHelper.PostText(url, postContent, HttpContentType.app_json, context_dic);
                    TraceLog($"泸衡系统返回上传重量数据结果是：{result}");
                    // Success only when the response parses and Code is 200; an empty or
                    // unparsable reply counts as failure.
                    flag = result.DeserializeObject<Response>()?.Code == 200;
                }
            }
            catch (Exception ex)
            {
                // Any exception from serialization, the request or parsing ends here, leaving flag
                // false.
                TraceLog($"泸衡系统上传重量数据[{wi.serial_number}]时出错，错误信息：{ex.Message}");
            }
            return flag;
        }

        /// <summary>
        /// 推送预警照片
        /// </summary>
        /// <param name="wiw">计量实体</param>
        /// <param name="imageList">图片</param>
        /// <param name="videoUrl">视频</param>
        public bool AddVehiclePortrait(weight_information_waring wiw, List<string> imageList, string videoUrl)
        {
            bool flag = false;
            try
            {
                // IsTokenValid is not called here; the request sends whatever _LHToken.Code holds
                // at that moment.
                if (!string.IsNullOrEmpty(ApiDomain) && !string.IsNullOrEmpty(ApiAddVehiclePortait))
                {
                    string url = ApiDomain + ApiAddVehiclePortait;
                    VehiclePortrait vehiclePortrait = new VehiclePortrait()
                    {
                        licencePlate = wiw.car_number,
                        imgSrc = imageList
                    };
                    // A null video URL is sent as an empty string.
                    vehiclePortrait.videoSrc = videoUrl ?? string.Empty;
                    vehiclePortrait.weighDate = wiw.weighing_time.ToDateTime();
                    string postContent = vehiclePortrait.SerializeObject();
                    Dictionary<string, string> context_dic = new Dictionary<string, string>();
                    context_dic["AccessToken"] = _LHToken.Code;

                    string result = HttpHelper.PostText(url, postContent, HttpContentType.app_json, context_dic);
                    TraceLog($"泸衡返回上传车辆图片结果是：{result}");
                    // As with weighing data, only a parsed Code of 200 counts as success.
                    flag = result.DeserializeObject<Response>()?.Code == 200;
                }
            }
            catch (Exception ex)
            {
                ErrorLog($"泸衡上传预警图片时出错，错误信息：{ex.Message}");
            }
            return flag;
        }

        #endregion

        #region 客户端操作

        /// <summary>
        /// Set when the instance is created; ResetState compares the current time against it.
        /// </summary>
        private readonly DateTime _StartTime = DateTime.Now;


        /// <summary>
        /// Token为空或已过期时尝试获取Token
        /// </summary>
        /// <returns>Token的有效标志</returns>
        private bool IsTokenValid()
        {
            bool result = false;

            // Refreshes when there is no token or its expiry has passed; for example, a token set
            // at 10:00 gets 10:29 as its expiry, so a call at 10:30 fetches a new one.
            if (string.IsNullOrWhiteSpace(_LHToken.Code) || _LHToken.ExpireTime < DateTime.Now)
            {
                // Setting Code to a new value also moves ExpireTime to 29 minutes from now.
                _LHToken.Code = GetTokenFromAPI();
                // Valid only if the login call produced a non-blank token.
                result = !string.IsNullOrWhiteSpace(_LHToken.Code);
            }
            else
            {
                // A cached, unexpired token is reused without any request.
                result = true;
            }
            return result;
        }


        /// <summary>
        /// 重置某些异常的状态
        /// </summary>
        private void ResetState()
        {
            //工作时间大于10分钟尝试重置状态.
            if (DateTime.Now > _StartTime.AddMinutes(10))
            {
                // Runs only after the instance has existed for more than 10 minutes; before that
                // no states are reset.
                int count1 = weight_InformationBLL.ResetErrorZcUploadState();
                TraceLog($"重置计重数据超时异常，计{count1}条.");
                // The same counter is reused for the warning-image reset count, after the first
                // count has been logged.
                count1 = weight_Information_WaringBLL.ResetErrorZcUploadFlag();
                TraceLog($"重置预警照片和视频超时异常，计{count1}条.");
            }
        }

        #endregion

    }
}
