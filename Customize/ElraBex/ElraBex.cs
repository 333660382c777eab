/*
 * Sends locally stored weighing bills, with their photos, to a remote HTTP service, and tells that
 * service about bills deleted locally. ReUpload is the retry entry point: it may first reset
 * failed records, then it takes two batches of serial numbers from the local store and runs each
 * one through the upload path (UploadWeightData, then UploadPushWeighBill) or the delete path
 * (DelWeightData, then UploadDelWeighBill), writing the outcome back as the record's upload state.
 * Both HTTP paths call EnsureToken first. EnsureToken reuses the access token cached in mToken and
 * fetches a new one through GetToken when the cached one is blank or past its expiry. The nested
 * classes are the JSON shapes sent and received.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Weighing;

namespace Customize.ElraBex
{
    [CustomizeKey("F2B15741-A21C-4DD7-BCB5-255CA7676C40", "示例公司")]
    public class ElraBex : CustomizerBase
    {
        private string mApiAppId;
        private string mApiSecret;
        /// <summary>
        /// Shared data-access object used for every read of a weighing record and every write of
        /// its upload state.
        /// </summary>
        private readonly Weighing.BLL.weight_informationBLL weight_BLL = Weighing.BLL.weight_informationBLL.Instance;
        /// <summary>
        /// Starts at construction time, so the first reset of failed records can happen only once
        /// ten minutes have passed after the object is created.
        /// </summary>
        private DateTime mLastResetFailedTime = DateTime.Now;
        /// <summary>
        /// A new Token has a null Code, so the first EnsureToken call always fetches a token.
        /// </summary>
        private Token mToken = new Token();

        public ElraBex()
        {
            this.ReuploadEnable = true;
        }


        /// <summary>
        /// Created eagerly when the type initializes. The constructor is public, so other instances
        /// can exist, and each has its own token cache and reset timer.
        /// </summary>
        private static ElraBex instanse = new ElraBex();
        public static ElraBex Instanse
        {
            get { return instanse; }
        }

        /// <summary>
        /// api域名
        /// </summary>
        [Option("TMApiDomain")]
        public string ApiDomain { get; set; } = "https://gateway.example";
        /// <summary>
        /// 获取token接口
        /// </summary>
        [Option("TMApiGetToken")]
        public string ApiGetToken { get; set; } = "/api/weigh-exc/x/auth/token";
        /// <summary>
        /// 推送过磅单接口
        /// </summary>
        [Option("TMApiPushWeighBill")]
        public string ApiPushWeighBill { get; set; } = "/api/weigh-exc/x/weigh";
        /// <summary>
        /// 推送图片接口
        /// </summary>
        [Option("TMApiPushWeighImg")]
        public string ApiPushWeighImg { get; set; } = "/api/weigh-exc/x/pushWeighImg";
        /// <summary>
        /// 删除接口
        /// </summary>
        [Option("TMApiDelWeighBill")]
        public string ApiDelWeighBill { get; set; } = "/api/weigh-exc/x/weigh/del";
        /// <summary>
        /// appid
        /// </summary>
        [Option("TMApiAppId")]
        public string ApiAppId
        {
            get { return mApiAppId; }
            set
            {
                mApiAppId = value;
            }
        }
        /// <summary>
        /// secret
        /// </summary>
        [Option("TMApiSecret")]
        public string ApiSecret
        {
            get { return mApiSecret; }
            set
            {
                mApiSecret = value;
            }
        }

        /// <summary>
        /// Marks the consigner and memo1 columns of weight_information as displayed and registers
        /// their custom language labels. It returns whatever SetDisplay returned.
        /// </summary>
        public int InitFieldDefinition()
        {
            string attConsigner = "weight_information.forwarding_unit";
            string attConstruction = "weight_information.memo1";

            var ret = Weighing.BLL.FieldDefinitionBLL.Instance.SetDisplay(new[]
            {
                attConsigner,
                attConstruction
            });

            var langKVs = new Dictionary<string, string>()
            {
                { attConsigner,"发货单位" },
                { attConstruction,"工程名称" }
            };

            MultiLanguage.Instance.UpdateCustLang(langKVs);

            return ret;
        }
        /// <summary>
        /// Both batches are fetched before either loop runs. Each serial number's record is read
        /// again and its data_status is checked. A pending upload is sent only if the record is not
        /// marked Del, and an obsolete entry triggers a remote delete only if it is still marked
        /// Del. A failure on one serial number is logged and the loop moves on to the next; a null
        /// batch is skipped.
        /// </summary>
        public override void ReUpload()
        {
            ResetErrorUploadState();

            var uploadSNs = weight_BLL.GetZcUploadSerialNumbers(100);

            var retSNs = weight_BLL.GetObsoleteSerialNumbers(100);

            if (uploadSNs != null)
            {
                foreach (var sn in uploadSNs)
                {
                    try
                    {
                        // If Get finds no record, reading data_status throws, and the catch below
                        // logs that serial number.
                        if (weight_BLL.Get(t => t.serial_number == sn).data_status != (int)Weighing.Entity.weight_informationEntity.WeighDataState.Del)
                        {
                            UploadWeightData(sn);
                        }
                    }
                    catch (Exception e)
                    {
                        Weighing.LogHelper.Error("重新上传推送记录失败,serial_number=" + sn + ",err=" + e.Message);
                    }
                }
            }

            if (retSNs != null)
            {
                foreach (var sn in retSNs)
                {
                    try
                    {
                        if (weight_BLL.Get(t => t.serial_number == sn).data_status == (int)Weighing.Entity.weight_informationEntity.WeighDataState.Del)
                        {
                            DelWeightData(sn);
                        }
                    }
                    catch (Exception e)
                    {
                        Weighing.LogHelper.Error("重新上传删除记录失败,serial_number=" + sn + ",err=" + e.Message);
                    }
                }
            }
        }



        /// <summary>
        /// Returns the token string, or null when the domain or path is blank, when the response
        /// lacks a token, or when any exception occurs; an exception is logged, not rethrown. The
        /// expiresIn value from the response is not read, so Token's own 29-minute timer alone
        /// decides when to refetch.
        /// </summary>
        public string GetToken()
        {
            string code = null;

            try
            {
                if (!string.IsNullOrWhiteSpace(ApiDomain) &&
                    !string.IsNullOrWhiteSpace(ApiGetToken))
                {
                    // Keeps the stored value if KDDecode returns null; otherwise the decoded value
                    // replaces ApiSecret.
                    ApiSecret = KDCrypto.KDDecode(ApiSecret) ?? ApiSecret;

                    // The app id and secret are sent as query parameters on a GET request.
                    var param = HttpHelper.ToHttpParamString(new Tuple<string, string>(ApiAppId, ApiSecret));

                    var retText = HttpHelper.Get(ApiDomain + ApiGetToken + "?" + param);
                    LogHelper.Trace($"{CustomizerKey}-GetToken-返回长度:{retText?.Length}");

                    var ret = retText.DeserializeObject<TokenResponse>();

                    // TokenResponse.body is typed as object, so it is serialized back to JSON and
                    // parsed again as LoginResponse to reach the token field.
                    var loginResponse = ret == null ? null : Weighing.Json.ToJson(ret.body).DeserializeObject<LoginResponse>();
                    code = loginResponse?.token;
                }
            }
            catch (Exception e)
            {
                LogHelper.Trace($"{CustomizerKey}-GetToken-异常:{e.Message}");
            }

            return code;
        }

        /// <summary>
        /// When the domain, path or token is missing, nothing is sent and the record's upload state
        /// is left as it was. An exception is only logged, so the state is also left unchanged.
        /// Otherwise the state becomes Upload on response code 200, and Error on an empty response
        /// or any other code.
        /// </summary>
        public void UploadPushWeighBill(Weighing.Entity.weight_informationEntity wi,
            List<WeighImg>weighImgList)
        {
            var sn = wi?.serial_number;
            var resetSN = sn;
            try
            {
                if (!string.IsNullOrWhiteSpace(ApiDomain) &&
                    !string.IsNullOrWhiteSpace(ApiPushWeighBill) &&
                    EnsureToken())
                {
                    string url = ApiDomain + ApiPushWeighBill;
                    // The Unix epoch is converted to local clock time, so subtracting it from a
                    // local timestamp gives epoch milliseconds. For example, a gross time one
                    // second after that converted epoch yields grossTimeL 1000.
                    DateTime UTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
                    var weight = new PushWeighBill
                    {
                        weighCode = wi.serial_number,
                        plateNumber = wi.car_number,
                        forwardingUnit = wi.consigner,
                        consigneeUnit = wi.consignee,
                        construction = wi.memo1,
                        materialName = wi.variety,
                        materialSpec = wi.specification,
                        grossWeight = wi.gross_weight.ToDouble(),
                        tareWeight = wi.tare_weight.ToDouble(),
                        netWeight = wi.net_weight.ToDouble(),
                        weightUnit = wi.unit1,
                        grossTimeL = (long)(wi.gross_weight_time.ToDateTime() - UTime).TotalMilliseconds,
                        tareTimeL = wi.tare_weight_time == null ? 0L : (long)(wi.tare_weight_time.ToDateTime() - UTime).TotalMilliseconds,
                        weighStationCode = wi.stationid,
                        thirdWeighId = wi.id,
                        remark = wi.remarks,
                        weighImgs = weighImgList,
                        source = ApiAppId
                    };

                    // The full request body, including the base64 images, is serialized before
                    // anything is cleared.
                    var parms = weight.SerializeObject();

                    // Images are removed only after the request body was built, so the logged copy
                    // leaves out the large image data while the request still carries it.
                    weight.weighImgs = null;
                    var logStr = weight.SerializeObject();
                    LogHelper.Customize($"提交过磅单上传数据：{wi.serial_number} 参数：{logStr}");
                    var headers = new Dictionary<string, string>();
                    headers[@"X-Access-Token"] = mToken.Code;
                    var resultData = HttpHelper.PostText(url, parms, HttpContentType.app_json, headers);
                    LogHelper.Customize($"提交过磅单上传数据：{wi.serial_number} 结果：{resultData}");
                    if (string.IsNullOrWhiteSpace(resultData))
                    {
                        weight_BLL.SetZcUploadState(resetSN, (int)Weighing.BLL.weight_informationBLL.ZcUploadState.Error);
                        TraceLog($"{resetSN}-上传结果为空");
                    }
                    else
                    {
                        var response = resultData.DeserializeObject<Response>();
                        if (response?.Code == 200)
                        {
                            weight_BLL.SetZcUploadState(resetSN, (int)Weighing.BLL.weight_informationBLL.ZcUploadState.Upload);
                            TraceLog($"{resetSN}-上传成功");
                        }
                        else
                        {
                            weight_BLL.SetZcUploadState(resetSN, (int)Weighing.BLL.weight_informationBLL.ZcUploadState.Error);
                            TraceLog($"{resetSN}-上传失败:{response?.message}");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Trace($"{CustomizerKey}-PushWeight-异常:{resetSN}-{e.Message}");
            }
        }
        /// <summary>
        /// The bill is identified to the service by the record id, sent as thirdWeighId, matching
        /// the thirdWeighId sent on upload. Returns true only for response code 200, and false for
        /// missing configuration, no token, any other code, or an exception. It does not touch
        /// local state; DelWeightData records the result.
        /// </summary>
        public bool UploadDelWeighBill(Weighing.Entity.weight_informationEntity wi)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(ApiDomain) &&
                    !string.IsNullOrWhiteSpace(ApiDelWeighBill) &&
                    EnsureToken())
                {
                    var url = ApiDomain + ApiDelWeighBill;
                    var del = new DelWeighBill()
                    {
                        thirdWeighId = wi.id,
                        source = ApiAppId
                    };
                    var jsonData = Weighing.JsonExt.SerializeObject(del, false, "", false);

                    // Same access-token header as the upload request.
                    var headers = new Dictionary<string, string> {
                        [@"X-Access-Token"] = mToken.Code
                    };

                    var resultData = HttpHelper.PostText(url, jsonData, HttpContentType.app_json, headers);
                    LogHelper.Trace("UploadDelWeight-返回:" + resultData);
                    var ret = resultData.DeserializeObject<Response>();
                    return ret?.Code == 200;
                }
            }
            catch (Exception e)
            {
                LogHelper.Trace("UploadDelWeight-异常:" + wi.serial_number + "-" + e.Message);
            }

            return false;
        }


        /// <summary>
        /// Loads the record and its picture paths, and turns each picture into a JPEG data URI for
        /// the upload payload.
        /// </summary>
        public void UploadWeightData(string sn)
        {
            var snTmp = sn;
            string[] PicPathList = PictureManager.GetPicturesBySerialNumber(snTmp);
            var model = Weighing.BLL.weight_informationBLL.Instance.Get(t => t.serial_number == snTmp);

            var imgList = new List<WeighImg>();
            const string imgHead = "data:image/jpeg;base64,";

            foreach (var path in PicPathList)
            {
                var imageImg = new WeighImg();
                // A path containing 全景 is sent as image type 2; every other path is sent as type
                // 1.
                imageImg.imageType = path.Contains("全景") ? 2 : 1;
                imageImg.image = imgHead + KDImage.DecodeToBase64(path);
                imgList.Add(imageImg);
            }

            UploadPushWeighBill(model, imgList);
        }

        /// <summary>
        /// A successful remote delete is stored as state Upload, and a failed one as Error, through
        /// UpdateZCStatus with an empty third argument.
        /// </summary>
        public void DelWeightData(string sn)
        {
            var snTmp = sn;
            var model = Weighing.BLL.weight_informationBLL.Instance.Get(t => t.serial_number == snTmp);
            if (UploadDelWeighBill(model))
            {
                weight_BLL.UpdateZCStatus(snTmp, (int)Weighing.BLL.weight_informationBLL.ZcUploadState.Upload, string.Empty);
                LogHelper.Trace($"{snTmp}-删除成功");
            }
            else
            {
                weight_BLL.UpdateZCStatus(snTmp, (int)Weighing.BLL.weight_informationBLL.ZcUploadState.Error, string.Empty);
                LogHelper.Trace($"{snTmp}-删除失败");
            }
        }

        /// <summary>
        /// 每10分钟重置一次上传出错的记录
        /// </summary>
        private void ResetErrorUploadState()
        {
            // The check is strictly greater, so after a reset at time T, every call up to and
            // including T plus ten minutes does nothing.
            if (DateTime.Now > this.mLastResetFailedTime.AddMinutes(10))
            {
                this.mLastResetFailedTime = DateTime.Now;
                var restRet = this.weight_BLL.ResetErrorZcUploadState();
                LogHelper.Trace($"上传出错的重置：{restRet}行");
            }
        }

        /// <summary>
        /// token为空或过期时重新获取
        /// </summary>
        private bool EnsureToken()
        {
            bool ok = false;
            // Refetches when the code is blank or already past its expiry. When the fetch returns
            // null, the code becomes null, so the next call tries again.
            if (string.IsNullOrWhiteSpace(mToken.Code) || mToken.ExpireTime < DateTime.Now)
            {
                mToken.Code = GetToken();
                ok = !string.IsNullOrWhiteSpace(mToken.Code);
            }
            else
            {
                ok = true;
            }
            return ok;
        }

        /// <summary>
        /// JSON body of the delete request; only the id and the source app id are sent.
        /// </summary>
        public class DelWeighBill
        {
            public string thirdWeighId { get; set; }
            public string source { get; set; }
            
        }

        public class PushWeighImg
        {
            public string thirdWeighId { get; set; }
            public string source { get; set; }
            public List<WeighImg> weighImgs { get; set; }
        }

        /// <summary>
        /// image holds a full data URI, not bare base64; imageType is 1 or 2 as set in
        /// UploadWeightData.
        /// </summary>
        public class WeighImg
        {
            public string image { get; set; }
            public int? imageType { get; set; }
        }

        public class OtherResponse : Response
        {
            public bool body;
        }

        /// <summary>
        /// Upload payload. The weights are doubles, the two times are milliseconds since the epoch,
        /// and source carries the app id.
        /// </summary>
        public class PushWeighBill
        {
            public string weighCode { get; set; }
            public string plateNumber { get; set; }
            public string forwardingUnit { get; set; }
            public string consigneeUnit { get; set; }
            public string construction { get; set; }
            public string materialName { get; set; }
            public string materialSpec { get; set; }
            public double? grossWeight { get; set; }
            public double? tareWeight { get; set; }
            public double? netWeight { get; set; }
            public string weightUnit { get; set; }
            public long? grossTimeL { get; set; }
            public long? tareTimeL { get; set; }
            public string lpId { get; set; }
            public string weighStationCode { get; set; }
            public string thirdWeighId { get; set; }
            public string source { get; set; }
            public string remark { get; set; }
            public List<WeighImg> weighImgs { get; set; }
        }
        /// <summary>
        /// Both the upload and the delete paths treat Code 200 as success.
        /// </summary>
        public class Response
        {
            public int Code { get; set; }


            public string message { get; set; }
        }

        /// <summary>
        /// Only token is read from this shape.
        /// </summary>
        public class LoginResponse
        {
            public string expiresIn { get; set; }
            public string token { get; set; }
        }

        /// <summary>
        /// body is left untyped because GetToken converts it to LoginResponse afterwards.
        /// </summary>
        public class TokenResponse : Response
        {
            public object body { get; set; }
        }

        /// <summary>
        /// Holds the cached access token and the local time after which EnsureToken replaces it.
        /// </summary>
        public class Token
        {
            private string mCode;
            private DateTime mTokenExpireTime = DateTime.Now.AddMinutes(29);

            public string Code
            {
                get => mCode;
                set
                {
                    // Assigning a value equal to the current code leaves the expiry unchanged. Any
                    // new value, null included, restarts the 29-minute window from now.
                    if (value != mCode)
                    {
                        mCode = value;
                        ExpireTime = DateTime.Now.AddMinutes(29);
                    }
                }
            }

            /// <summary>
            /// token过期时间
            /// </summary>
            public DateTime ExpireTime
            {
                get { return mTokenExpireTime; }
                set { mTokenExpireTime = value; }
            }
        }
    }
}
