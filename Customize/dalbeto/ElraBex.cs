/*
 * Pushes weighing bills with their photos to a third-party HTTP API, sends void notices for
 * deleted bills, and records each result as an upload state through the BLL. ReUpload drives the
 * work. It may first reset upload states, then reads up to 100 pending and up to 100 obsolete
 * serial numbers. Pending bills that are not deleted go through UploadWeightData to
 * UploadPushWeighBill. Deleted bills go through DelWeightData to UploadDelWeighBill. Both pushes
 * first call TokenIsAvailable, which reuses the cached Token or fetches a new one through
 * GetToken, and send it as a request header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Weighing.BLL;
using Weighing.Entity;
using Weighing;

namespace Customize.dalbeto
{
    /// <summary>
    /// 土木公司专项定制
    /// </summary>
    [CustomizeKey("F2B15741-A21C-4DD7-BCB5-255CA7676C40", "dalbeto")]
    public partial class ElraBex : Customizer
    {
        /// <summary>
        /// Shared instance. Token and reUploadFixErrTime are per instance, so only callers of
        /// Instanse share the cached token and reset timer.
        /// </summary>
        public static readonly ElraBex Instanse = new ElraBex();

        /// <summary>
        /// API域名
        /// </summary>
        [Option(key: "TMApiDomain")]
        public string ApiDomain { get; set; } = "http://weighbridge-api.example";

        /// <summary>
        /// 获取TOKEN API，示例：/sso/signin.do
        /// </summary>
        [Option(key: "TMApiGetToken")]
        public string ApiGetToken { get; set; } = "/sso/signin.do";

        /// <summary>
        /// 上传过磅单数据API路径，示例：:/ext/weighbridge/callback.do
        /// </summary>
        [Option(key: "TMApiPushWeighBill")]
        public string ApiPushWeighBill { get; set; } = "/ext/weighbridge/callback.do";

        /// <summary>
        /// 上传过磅图片API路径，示例：:/ext/weighbridge/upload.do
        /// </summary>
        [Option(key: "TMApiPushWeighImg")]
        public string ApiPushWeighImg { get; set; } = "/ext/weighbridge/upload.do";

        /// <summary>
        /// 作废过磅单通知API路径，示例：:/ext/weighbridge/invalidcallback.do
        /// </summary>
        [Option(key: "TMApiDelWeighBill")]
        public string ApiDelWeighBill { get; set; } = "/ext/weighbridge/invalidcallback.do";

        /// <summary>
        /// API接口的AppId
        /// </summary>
        [Option(key: "TMApiAppId")]
        public string ApiAppId { get; set; }

        /// <summary>
        /// API接口的密钥
        /// </summary>
        [Option(key: "TMApiSecret")]
        public string ApiSecret { get; set; }

        /// <summary>
        /// BLL singleton used to read bills and to write the upload and delete states.
        /// </summary>
        private weight_informationBLL bll = weight_informationBLL.Instance;

        /// <summary>
        /// Set at construction, so the first reset in FixErrReUpload happens only once 10 minutes
        /// have passed after that.
        /// </summary>
        DateTime reUploadFixErrTime = DateTime.Now;//上次重新上传异常数据的时间

        /// <summary>
        /// Token信息
        /// </summary>
        TokenInfo Token = new TokenInfo();

        /// <summary>
        /// 构造函数
        /// </summary>
        public ElraBex()
        {
            // Turns on the re-upload flag inherited from Customizer.
            ReuploadEnable = true;
        }

        #region method

        /// <summary>
        /// 重新上传
        /// </summary>
        public override void ReUpload()
        {
            // Runs before the batches are read. At most every 10 minutes it resets upload states
            // through the BLL.
            FixErrReUpload();

            //获取待上传的单据
            IEnumerable<string> upserials = bll.GetZcUploadSerialNumbers(100);
            //获取失效的单据
            IEnumerable<string> flserials = bll.GetObsoleteSerialNumbers(100);

            // Each call handles at most 100 pending and 100 obsolete serial numbers. A null list
            // is skipped.
            if (upserials != null)
            {
                foreach (var sn in upserials)
                {
                    // Any exception for one serial number, from the lookup or the upload, is
                    // logged and the loop continues with the next one.
                    try
                    {
                        var item = bll.Get(w => w.serial_number == sn);

                        if (item.data_status != stringHelper.c8(2711))
                        {//已经删除的不再上传，如果之前上传则再上传一个删除（作废）的标记，否则不用管

                            //上传过磅单和视频图片
                            UploadWeightData(sn);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error($"重新上传数据异常：{sn} {ex.Message}");
                    }
                }
            }

            // Obsolete bills are handled after the pending ones. A delete notice is sent only when
            // the status equals the same deleted marker tested above.
            if (flserials != null)
            {
                foreach (var sn in flserials)
                {
                    try
                    {
                        var item = bll.Get(w => w.serial_number == sn);

                        if (item.data_status == stringHelper.c8(2711))
                        {//只有被删除的数据才需要上传删除操作
                            DelWeightData(sn);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error($"重新上传删除数据异常：{sn} {ex.Message}");
                    }
                }
            }

        }

        /// <summary>
        /// 获取第三方Token
        /// </summary>
        /// <returns>成功返回Token不成功返回null</returns>
        public string GetToken()
        {
            // Stays null on every failure path, so callers treat null as "no token".
            string token = null;

            try
            {
                // When the domain or the token path is blank, no request is made and null is
                // returned.
                if (!string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(ApiGetToken))
                {
                    string url = ApiDomain + ApiGetToken + "?username=" + ApiAppId + "&password=" + ApiSecret;
                    const string token_key = "code";

                    string json = HttpHelper.Get(url);
                    LogHelper.Customize("获取token返回：" + json);

                    TokenResponse response = Json.ToObject<TokenResponse>(json);
                    if (response != null)
                    {
                        // The body is serialized again, passing the "code" key, and then parsed as
                        // LoginResponse. Its token becomes the result, or null if either parse
                        // gives null.
                        LoginResponse loginResponse = Json.ToObject<LoginResponse>(Json.ToJson(response.body, token_key));
                        token = loginResponse?.token;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, and the method then returns null.
                LogHelper.Customize("获取token异常：" + ex.Message);
            }
            return token;
        }

        /// <summary>
        /// 将过磅单信息带过磅时所有照片推送至第三方
        /// </summary>
        /// <param name="wi">过磅单实体</param>
        /// <param name="weighImgList">过磅单照片列表</param>
        public void UploadPushWeighBill(weight_informationEntity wi, List<WeighImg> weighImgList)
        {
            // The 1970-01-01 epoch converted to local time. Subtracting it from a local time gives
            // Unix milliseconds. For example, in UTC+8 this is 1970-01-01 08:00, and a gross time
            // of 1970-01-02 08:00 yields 86,400,000.
            DateTime timestampBegin = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            string api = null;

            // Read null-safely so the catch block can still log the serial number.
            string id = wi?.serial_number;
            try
            {
                if (!string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(ApiPushWeighBill))
                {
                    // Without a usable token the method returns and leaves the upload state
                    // unchanged.
                    if (!TokenIsAvailable()) return;

                    api = ApiDomain + ApiPushWeighBill;

                    PushWeighBill pwb = new PushWeighBill();
                    pwb.weighCode = wi.serial_number;//称重单号
                    pwb.plateNumber = wi.car_number;//车牌号
                    pwb.forwardingUnit = wi.consigner;//发货单位
                    pwb.consigneeUnit = wi.consignee;//收货单位
                    pwb.construction = wi.memo1;//工程名称
                    pwb.materialName = wi.variety;//物料名称
                    pwb.materialSpec = wi.specification;//物料规格
                    pwb.grossWeight = wi.gross_weight.ToDouble();//毛重值（单位吨）
                    pwb.tareWeight = wi.tare_weight.ToDouble();//皮重值（单位吨）
                    pwb.netWeight = wi.net_weight.ToDouble();//净重值（单位吨）
                    pwb.weightUnit = wi.unit1;//重量单位
                    pwb.grossTimeL = (long)(wi.gross_weight_time.ToDateTime() - timestampBegin).TotalMilliseconds;//毛重时间描述，时间戳（13位）单位（毫秒）
                    // A missing tare time is sent as 0 rather than a timestamp.
                    pwb.tareTimeL = wi.tare_weight_time == null ? 0L : (long)(wi.tare_weight_time.ToDateTime() - timestampBegin).TotalMilliseconds;//皮重时间描述，时间戳（13位）单位（毫秒）

                    pwb.weighStationCode = wi.stationid;//和CodeStation关联，并对应终端location字段
                    pwb.thirdWeighId = wi.id;//过磅单标识
                    pwb.remark = wi.remarks;//备注
                    pwb.weighImgs = weighImgList;
                    pwb.source = ApiAppId;
                    // This body, including the base64 images, is what gets posted.
                    string content = Json.ToJson(pwb, Json.DefaultConfig);

                    // The images are removed only to build the log text, so the large image data
                    // does not reach the log.
                    pwb.weighImgs = null;
                    string desc = Json.ToJson(pwb, Json.DefaultConfig);
                    LogHelper.Customize($"上传单号 {wi.serial_number} 数据：{desc}");

                    // The cached token is sent under the header key nameK9.
                    Dictionary<string, string> header = new Dictionary<string, string>
                    {
                        { nameK9,Token.Code }
                    };

                    //上传重量最终数据
                    string json = HttpHelper.PostText(api, content, stringHelper.nameK10, header);
                    LogHelper.Customize($"上传单号 {wi.serial_number} 返回：{json}");

                    // The result maps to upload states. An empty reply gives 2, a parsed Code of
                    // 200 gives 1, and anything else gives 3, including a non-empty reply that
                    // does not parse.
                    if (string.IsNullOrWhiteSpace(json))
                    {
                        bll.SetZcUploadState(id, 2);
                        LogHelper.Customize($"{id}称重数据推送成功且无返回值");
                    }
                    else
                    {
                        Response response = Json.ToObject<Response>(json);
                        if (response?.Code == 200)
                        {
                            //记录已上传（数据推送成功）
                            bll.SetZcUploadState(id, 1);
                            LogHelper.Customize($"{id}称重数据推送成功");
                        }
                        else
                        {
                            bll.SetZcUploadState(id, 3);
                            LogHelper.Customize($"{id}称重数据推送失败错误信息：" + response?.message);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // On an exception the upload state is not changed, only logged.
                LogHelper.Customize($"{id}称重数据推送异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 删除通知第三方数据
        /// </summary>
        /// <param name="wi">过磅单实体</param>
        /// <returns>true成功false失败</returns>
        public bool UploadDelWeighBill(weight_informationEntity wi)
        {
            string api = null;

            try
            {
                // Returns false when the domain or path is blank, when no token is available, when
                // the code is not 200, or when an exception occurs.
                if (!string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(ApiDelWeighBill))
                {
                    if (!TokenIsAvailable()) return false;

                    api = ApiDomain + ApiDelWeighBill;
                    DelWeighBill dwb = new DelWeighBill();
                    // The void notice carries only the bill id and the AppId as source.
                    dwb.thirdWeighId = wi.id;//三方系统称重唯一标识

                    dwb.source = ApiAppId;
                    string content = Json.ToJson(dwb, Json.DefaultConfig);

                    Dictionary<string, string> header = new Dictionary<string, string>
                    {
                        { nameK9,Token.Code }
                    };

                    string json = HttpHelper.PostText(api, content, stringHelper.nameK10, header);
                    LogHelper.Customize($"删除通知返回：{json}");

                    Response response = Json.ToObject<Response>(json);
                    if (response?.Code == 200)
                    {
                        //删除通知推送成功
                        return true;
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.Customize($"{wi?.serial_number}删除通知数据推送异常：" + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// 上传过重数据
        /// </summary>
        /// <param name="sn"></param>
        public void UploadWeightData(string sn)
        {
            List<WeighImg> images = new List<WeighImg>();

            // One WeighImg is built per picture path found for the serial number, each as a JPEG
            // data URI.
            string[] ary = PictureManager.GetPicturesBySerialNumber(sn);
            string wi = "data:image/jpeg;base64,";

            var modelall = weight_informationBLL.Instance.Get(p => p.serial_number == sn);//查询数据库中相关的数据

            foreach (var item in ary)
            {
                WeighImg image = new WeighImg();

                // Type 2 when the path contains the marker from _eK3.V(768), otherwise 1.
                image.imageType = item.Contains(_eK3.V(768)) ? 2 : 1;
                image.image = wi + KDImage.DecodeToBase64(item);

                images.Add(image);

            }

            // The bill and all its images are pushed in one request.
            UploadPushWeighBill(modelall, images);
        }

        /// <summary>
        /// 删除推送
        /// </summary>
        /// <param name="sn"></param>
        public void DelWeightData(string sn)
        {
            var modelall = weight_informationBLL.Instance.Get(p => p.serial_number == sn);//查询数据库中相关的数据
            // A successful notice sets the delete status to 1. A failure, including a missing
            // token or an exception, sets it to 2.
            if (UploadDelWeighBill(modelall))
            {
                bll.UpdateZCStatus(sn, 1);
                LogHelper.Customize($"{stringHelper.nameK4}{sn}");
            }
            else
            {
                bll.UpdateZCStatus(sn, 2);
                LogHelper.Customize($"{stringHelper.nameK5}{sn}{stringHelper.nameK8}");
            }
        }

        /// <summary>
        /// 修复异常上传
        /// </summary>
        private void FixErrReUpload()
        {
            // For example, after a reset at 09:00 the next one runs on the first call after 09:10.
            if (DateTime.Now > reUploadFixErrTime.AddMinutes(10))//重置上传中的数据
            {
                // The timestamp is moved before the reset, so even if the reset throws, the next
                // attempt still waits 10 minutes.
                reUploadFixErrTime = DateTime.Now;
                // The number of rows reset is formatted into the log message.
                int rcount = bll.ResetErrorZcUploadState();
                LogHelper.Customize(string.Format(nameK3, rcount));
            }
        }

        /// <summary>
        /// Token是否有效
        /// </summary>
        /// <returns></returns>
        private bool TokenIsAvailable()
        {
            bool ret = false;
            // Refreshes when the code is empty or expired. A token set at 10:00 is reused until
            // 10:29.
            if (string.IsNullOrWhiteSpace(Token.Code) || Token.ExpireTime < DateTime.Now)
            {
                // If GetToken returns the same token, the setter does not extend the expiry, so
                // the next call fetches again. A null result leaves Code empty, so the next call
                // also retries.
                Token.Code = GetToken();
                ret = !string.IsNullOrWhiteSpace(Token.Code);
            }
            else
            {
                ret = true;
            }
            return ret;
        }

        #endregion

        /// <summary>
        /// 第三方Token
        /// </summary>
        public class TokenInfo
        {
            string code = null;
            /// <summary>
            /// Token
            /// </summary>
            public string Code
            {
                get => code;
                set
                {
                    if (value != code)
                    {
                        code = value;
                        // The expiry is reset only when the code actually changes, always to 29
                        // minutes from the change.
                        ExpireTime = DateTime.Now.AddMinutes(29);
                    }
                }
            }

            /// <summary>
            /// The initial expiry is counted from construction. While the code is empty it is not
            /// used, because emptiness already forces a refresh.
            /// </summary>
            DateTime expireTime = DateTime.Now.AddMinutes(29);
            /// <summary>
            /// 过期时间
            /// </summary>
            public DateTime ExpireTime
            {
                get => expireTime;
                set => expireTime = value;
            }
        }
    }
}
