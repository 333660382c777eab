/*
 * Pushes completed weighing records from the local weighing database to a smart construction site
 * platform over HTTP. ReUpload is the entry point: when ZHGDUploadEnable is on, it occasionally
 * resets failed records, fetches a batch of pending serial numbers from weight_informationBLL and
 * hands each one to UploadWeight. UploadWeight gets an access token from GetToken and maps the
 * record into WeighbridgeData. It then attaches a departure photo as Base64, posts the JSON and
 * writes Success or Error back through SetZcUploadState. Endpoint paths, device id and app
 * credentials live in fields that the option-bound properties overwrite, and the single eagerly
 * created Instance shares them across all calls.
 */
using RabbitMQ.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Weighing.BLL;

namespace Customize
{
    namespace melritor
    {
        /// <summary>
        /// 智慧工地地磅数据上传
        /// </summary>
        [CustomizeKey("33444E01-3D4A-11F1-8B01-D017C2D38ADF", "melritor")]
        public class ZhiHuiGongDi : Customizer
        {
            private IConnection _connection;
            private IModel _channel;

            /// <summary>
            /// Shared BLL singleton, used both to read weighing records and to write back their
            /// upload state.
            /// </summary>
            private readonly weight_informationBLL bllWeightInfo = weight_informationBLL.Instance;

            /// <summary>
            /// Each request URL is this base joined to one of the two paths below by plain string
            /// concatenation, so slashes must be split between them exactly once.
            /// </summary>
            private string _ZHGDUrl = "http://203.0.113.10:8091/obsweb";      // 基础路径
            private string _ZHGDDBApi = "/api/weighbridge/biz/data/synchronization"; // 地磅称重数据
            private string _ZHGDTokenApi = "/api/common/auth";               // 鉴权接口

            // 密钥
            private string _ZHGDDeviceId = "YOUR_DEVICE_ID"; //设备id


            private string _ZHGDAppId = "YOUR_APP_ID";     // 凭证id
            private string _ZHGDAppSecret = "YOUR_APP_SECRET"; // 密钥

            /// <summary>
            /// 空构造实例，这样是为了保证饿汉单例
            /// </summary>
            private ZhiHuiGongDi()
            {
                // Turns on re-upload in the base Customizer. Actual uploading is further gated by
                // ZHGDUploadEnable, which starts false.
                this.ReuploadEnable = true; // 上传开关
            }

            /// <summary>
            /// 实例化地磅数据中心对象
            /// </summary>
            public static readonly ZhiHuiGongDi Instance = new ZhiHuiGongDi();


            /// <summary>
            /// Off by default, so ReUpload does nothing until the option sets it to true.
            /// </summary>
            private bool _ZHGDUploadEnable = false;

            /// <summary>
            /// Each property from here down wraps one field under the Weighing.Option key shown, so
            /// configured values replace the field defaults above.
            /// </summary>
            [Weighing.Option("ZHGDUploadEnable")]
            public bool ZHGDUploadEnable
            {
                get { return _ZHGDUploadEnable; }
                set { _ZHGDUploadEnable = value; }
            }


            [Weighing.Option("ZHGDUrl")]
            public string ZHGDUrl
            {
                get { return _ZHGDUrl; }
                set { _ZHGDUrl = value; }
            }


            [Weighing.Option("ZHGDDBApi")]
            public string ZHGDDBApi
            {
                get { return _ZHGDDBApi; }
                set { _ZHGDDBApi = value; }
            }

            [Weighing.Option("ZHGDTokenApi")]
            public string ZHGDTokenApi
            {
                get { return _ZHGDTokenApi; }
                set { _ZHGDTokenApi = value; }
            }

            [Weighing.Option("ZHGDDeviceId")]
            public string ZHGDDeviceId
            {
                get { return _ZHGDDeviceId; }
                set { _ZHGDDeviceId = value; }
            }

            [Weighing.Option("ZHGDAppId")]
            public string ZHGDAppId
            {
                get { return _ZHGDAppId; }
                set { _ZHGDAppId = value; }
            }

            [Weighing.Option("ZHGDAppSecret")]
            public string ZHGDAppSecret
            {
                get { return _ZHGDAppSecret; }
                set { _ZHGDAppSecret = value; }
            }

            #region 补传
            /// <summary>
            /// All exceptions are caught and logged here, and UploadWeight catches its own per
            /// record, so one failing serial does not stop the rest of the batch.
            /// </summary>
            public override void ReUpload()
            {
                try
                {
                    if (ZHGDUploadEnable)
                    {
                        // Runs before the pending query. At most once every 300 seconds it asks
                        // the BLL to reset failed upload states.
                        ResetZcUploadErrorStateByTime(); // 补传上传失败的数据
                        // 查询未上传的数据
                        var result = bllWeightInfo.GetZcUploadSerialNumbers(100, true, false);
                        // Guards against both a null and an empty batch. Each Count() call
                        // enumerates the result again.
                        if (result != null && result.Count() > 0)
                        {
                            Weighing.LogHelper.Customize($"共计{result?.Count()}个未上传数据待补传.");
                            foreach (var item in result)
                            {
                                // Serials are handled one after another, and every call requests
                                // its own token, so a batch of n serials makes n token requests
                                // plus n upload requests.
                                this.UploadWeight(item);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                    Weighing.LogHelper.Error("智慧工地补传：" + ex.Message);
                }
            }
            #endregion 


            #region 上传获取token
            /// <summary>
            /// 获取上传数据的token值
            /// </summary>
            /// <returns></returns>
            public string GetToken()
            {
                Weighing.LogHelper.Customize("智慧工地获取token...");

                string url = ZHGDUrl + ZHGDTokenApi;
                var param = new
                {
                    appId = ZHGDAppId,
                    appSecret = ZHGDAppSecret
                };

                // The body is JSON carrying appId and appSecret, serialized with the same ToJson
                // mode as the upload body.
                string backInfo = Weighing.Json.ToJson(param, 1);

                // There is no try block here, so network or parsing exceptions reach the caller.
                // In UploadWeight they land in the catch that marks the record Error.
                string strVerification = HttpHelper.PostText(url, backInfo, Encoding.UTF8);

                // Only the appId is logged; the secret is left out of the log.
                Weighing.LogHelper.Customize($"智慧工地获取token.  url:{url}, appId:{ZHGDAppId}");

                var result = Weighing.Json.ToObject<ResponseMsg<ResponseToken>>(strVerification);

                if (result != null)
                {
                    // Success needs the string code "0" and a non-null data object; anything else
                    // logs a failure. accessToken itself may still be null, which UploadWeight
                    // rejects through IsNullOrEmpty.
                    if (result.data != null && result.code == "0")
                    {
                        var token = result.data;
                        Weighing.LogHelper.Customize("智慧工地获取token成功.");
                        return token.accessToken;
                    }
                    else
                    {
                        Weighing.LogHelper.Customize("智慧工地获取token失败.");
                    }
                }
                else
                {
                    Weighing.LogHelper.Customize("智慧工地获取token,回传数据为空");
                }

                // An empty string is the failure signal that UploadWeight checks.
                return string.Empty;
            }

            #endregion 上传获取token

            #region 单条称重数据上传
            /// <summary>
            ///  单条称重数据上传
            /// </summary>
            /// <param name="sn"></param>
            public void UploadWeight(string sn)
            {
                try
                {
                    #region 获取token值
                    // On token failure it returns before the record is read and without calling
                    // SetZcUploadState, so the record's upload state stays as it was.
                    string strToken = GetToken();
                    if (string.IsNullOrEmpty(strToken))
                    {
                        Weighing.LogHelper.Customize("智慧工地获取token失败");
                        return;
                    }
                    #endregion

                    #region 构建数据+上传

                    var entity = bllWeightInfo.GetModelByNo(sn);

                    // The null-conditional also catches a missing record. A null entity compares
                    // unequal to complete (the host's finished weighing), so it is skipped and its
                    // state is left unchanged.
                    if (entity?.data_status != Weighing.weight_statusEnum.complete)
                    {
                        Weighing.LogHelper.Customize($"{sn}未完成称重,无法上传数据");

                        return;
                    }

                    // memo2 holds the delivered count as text, parsed with the current culture. If
                    // it is null or not a number, deliverCount stays 0: "12.5" gives 12.5, and ""
                    // gives 0.
                    decimal.TryParse(entity.memo2, out decimal deliverCount);

                    // Nullable weights and counts fall back to 0, so a record with no deduction
                    // sends 0 rather than null even though those target properties are nullable.
                    var request = new WeighbridgeData()
                    {
                        uniqueId = entity.serial_number,//磅单的唯一id
                        deviceId = ZHGDDeviceId,
                        receiveNo = entity.serial_number,
                        suplier = entity.consigner,
                        carNo = entity.car_number,
                        enterTime = entity.first_weighing_time,
                        leaveTime = entity.second_weighing_time,
                        weightGross = entity.gross_weight ?? 0,
                        weightTare = entity.tare_weight ?? 0,
                        weightNet = entity.net_weight ?? 0,
                        weightDeduct = entity.deduction_weight ?? 0,
                        deliverWeight = entity.actual_weight ?? 0,
                        deliverCount = deliverCount,
                        materialName = entity.variety,
                        materialCode = string.Empty,
                        materialSpec = entity.specification,
                        deviationResult = 0,
                        actualCount = entity.capacity ?? 0,
                        ratio = entity.coefficient ?? 0,
                        unit = entity.unit1,
                        part = string.Empty,
                        status = entity.data_status == Weighing.weight_statusEnum.complete ? "15" : "1",
                    };

                    // Serialized before the photo is attached, so this copy, used only in the log
                    // line below, carries no Base64 image.
                    string json = Weighing.Json.ToJson(request, 1);


                    // Picture file paths stored for this serial. A null result skips the image
                    // step and leaves data.pic and data.picName null.
                    var strimgPath = PictureManager.GetPicturesBySerialNumber(entity.serial_number);

                    if (strimgPath != null)
                    {

                        foreach (var item in strimgPath)
                        {
                            // Only paths containing "离开后" are used. If several match, each one
                            // overwrites the previous, so the last matching path in the list is
                            // sent.
                            if (item.Contains("离开后"))
                            {
                                var fileInfo = new System.IO.FileInfo(item);
                                if (fileInfo != null)
                                {
                                    // The whole image file is inlined as Base64 into the nested
                                    // data object, which makes postJson far larger than the logged
                                    // json.
                                    request.data.pic = Weighing.KDImage.DecodeToBase64(item);
                                    request.data.picName = fileInfo.Name;
                                }
                            }
                        }
                    }

                    string postJson = Weighing.Json.ToJson(request, 1);

                    Weighing.LogHelper.Customize("智慧工地请求参数 单据号：" + sn);

                    // The token travels in this key/value map passed to PostText alongside the
                    // body, not inside the JSON.
                    var keyValues = new Dictionary<string, string>
                    {
                        { "accessToken", strToken }
                    };
                    string url = ZHGDUrl + ZHGDDBApi;

                    string result = HttpHelper.PostText(url, postJson, Encoding.UTF8, keyValues);
                    Weighing.LogHelper.Customize($"智慧工地上传磅单 url:{url},parame:{json} - value:{result}");

                    var model = Weighing.Json.ToObject<ResponseMsg<ResponseData>>(result);

                    if (model != null)
                    {
                        // Only the string code "0" counts as success; every other code marks the
                        // record Error and logs whichever of error_desc, msg and message came
                        // back.
                        if (model.code == "0")
                        {
                            //更新数据库上传状态
                            bllWeightInfo.SetZcUploadState(sn, (int)UploadState.Success, string.Empty); // 记录上传状态
                            Weighing.LogHelper.Customize($"智慧工地上传成功{sn}");

                        }
                        else
                        {
                            bllWeightInfo.SetZcUploadState(sn, (int)UploadState.Error, string.Empty); //记录上传状态
                            Weighing.LogHelper.Customize($"智慧工地上传失败:{sn} {model.error_desc},{model.msg},{model.message}");
                        }
                    }
                    else
                    {
                        // A response that is empty or cannot be parsed into ResponseMsg is also
                        // marked Error.
                        bllWeightInfo.SetZcUploadState(sn, (int)UploadState.Error, string.Empty); //记录上传状态
                        Weighing.LogHelper.Customize(sn + "智慧工地回传数据为空");
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    //更新数据库上传状态
                    bllWeightInfo.SetZcUploadState(sn, (int)UploadState.Error, string.Empty); // 记录上传状态
                    // Reached by exceptions from GetToken, the database, image encoding or the
                    // POST. The record has already been marked Error before the full exception is
                    // logged.
                    Weighing.LogHelper.Error($"智慧工地上传异常：{sn}-{ex}");
                }
            }
            #endregion

            #region 依据上传时间重置上传状态
            /// <summary>
            /// 依据上传时间重置上传状态
            /// </summary>
            private void ResetZcUploadErrorStateByTime()
            {
                // LastReUploadTime comes from Customizer and moves only when a reset runs. If the
                // last reset was at 10:00:00, a check at 10:04:00 (240 s) skips, while one at
                // 10:05:01 (301 s) resets and moves the timestamp.
                if ((DateTime.Now - this.LastReUploadTime).TotalSeconds > 300)
                {
                    // Returns how many records were reset; the count is logged only when positive.
                    int successNum = bllWeightInfo.ResetErrorZcUploadState();
                    if (successNum > 0)
                    {
                        Weighing.LogHelper.Customize($"智慧工地单据重置上传状态：共计{successNum}个");
                    }
                    this.LastReUploadTime = DateTime.Now;
                }
            }
            #endregion 依据上传时间重置上传状态


            #region 资源释放
            /// <summary>
            /// Adds no cleanup of its own and defers entirely to Customizer.Dispose.
            /// </summary>
            public override void Dispose()
            {
                base.Dispose();
            }
            #endregion
            /// <summary>
            /// Request body that UploadWeight fills and serializes with Weighing.Json, with the
            /// picture fields nested under data.
            /// </summary>
            public class WeighbridgeData
            {
                public WeighbridgeData()
                {
                    // The constructor pre-creates data so UploadWeight can set pic and picName
                    // without a null check.
                    this.data = new DevicePicData();
                }
                public string uniqueId { get; set; }
                public string deviceId { get; set; }
                public string receiveNo { get; set; }
                public string suplier { get; set; }
                public string carNo { get; set; }
                public string enterTime { get; set; }
                public string leaveTime { get; set; }
                public decimal weightGross { get; set; }
                public decimal weightTare { get; set; }
                public decimal weightNet { get; set; }
                public decimal? weightDeduct { get; set; }
                public decimal? deliverWeight { get; set; }
                public decimal? deliverCount { get; set; }
                public string materialName { get; set; }
                public string materialCode { get; set; }
                public string materialSpec { get; set; }
                public int deviationResult { get; set; }
                public decimal actualCount { get; set; }
                public decimal ratio { get; set; }
                public string unit { get; set; }
                public string part { get; set; }
                public string status { get; set; }
                public DevicePicData data { get; set; }
            }

            public class DevicePicData
            {
                public string picName { get; set; }
                public string pic { get; set; }
            }

            /// <summary>
            /// Shared envelope for both token and upload responses. Of its fields, only code, data,
            /// msg, message and error_desc are read in this class.
            /// </summary>
            public class ResponseMsg<T> where T : class, new()
            {
                public string code { get; set; }
                public T data { get; set; }
                public string msg { get; set; }
                public string errorCode { get; set; }
                public int error_code { get; set; }
                public string message { get; set; }
                public bool success { get; set; }
                public string error_desc { get; set; }
                public bool status { get; set; }
            }

            /// <summary>
            /// Token payload; GetToken returns its accessToken.
            /// </summary>
            public class  ResponseToken
            {
                public string accessToken { get; set; }
            }

            /// <summary>
            /// The upload response's data is never read. This empty type only satisfies the class
            /// and new() constraint on ResponseMsg.
            /// </summary>
            public class ResponseData
            {
            }
        }

    }



}
