/*
 * Pushes weighing records that an external HTTP API has not yet accepted, as two JSON posts per
 * serial number. ReUpload resets errored upload states at most once every ten minutes, then
 * fetches pending serials and hands each to UploadWeightData. UploadWeightData loads the record,
 * calls UploadPushWeighBill, and stores state 1 on success or 2 on failure under the ZcPlatform
 * key. UploadPushWeighBill builds an entry record and an exit record, attaches base64 photos,
 * posts both and checks each parsed Response. The API settings are option-bound properties on the
 * shared Instanse object, which the settings form also reads and saves.
 */
using Weighing;
using Weighing.BLL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Customize.FENTENIXUniversityTown
{
    [CustomizeKey("96e12ca8-acc4-4f83-af19-f6269ae22c2e", "示例客户")]
    public class FENTENIXUniversityTown : Customizer
    {
        /// <summary>
        /// Cached data-access singleton used for every record query and upload-state update in this
        /// class.
        /// </summary>
        private readonly weight_informationBLL weight_informationBLL = weight_informationBLL.Instance;
        /// <summary>
        /// Start of the ten-minute reset window; it is set at construction, so the first reset
        /// happens only after ten minutes have passed.
        /// </summary>
        private DateTime _LastResetTime = DateTime.Now;
        /// <summary>
        /// Platform key passed to every SetZcUploadState call, which keeps this customer's upload
        /// state apart from other platforms.
        /// </summary>
        private const string ZcPlatform = "uploadZcState2";
        #region 构造函数

        public FENTENIXUniversityTown()
        {
            base.ReuploadEnable = true;
        }
        #endregion

        #region 单例
        /// <summary>
        /// Shared instance that the settings form edits, so saved API settings are the values used
        /// for uploading.
        /// </summary>
        private static FENTENIXUniversityTown instanse = new FENTENIXUniversityTown();

        public static FENTENIXUniversityTown Instanse => instanse;
        #endregion

        #region 系统属性
        /// <summary>
        /// 接口域名
        /// </summary>
        [Option("ZTGBAUTApiDomain")]
        public string ApiDomain { get; set; }

        /// <summary>
        /// 接口密钥
        /// </summary>
        [Option("ZTGBAUTApiToken")]
        public string ApiToken { get; set; }


        /// <summary>
        /// 上传称重单接口地址
        /// </summary>
        [Option("ZTGBAUTApiPushWeighBill")]
        public string ApiPushWeighBill { get; set; }

        #endregion

        #region 补传数据
        /// <summary>
        /// 补传未上传的数据
        /// </summary>
        public override void ReUpload()
        {
            // Runs before the query so that records whose state was just reset can be picked up in
            // the same pass.
            DoResetErrorZcUploadState();
            IEnumerable<string> sns = weight_informationBLL.GetUploadSerialsByZcState2(1, true);
            // A null result means nothing is uploaded; an empty sequence does the same through the
            // loop.
            if (sns != null)
            {
                foreach (string sn in sns)
                {
                    // Each serial is wrapped on its own, so one failing record is logged and the
                    // remaining serials are still tried.
                    try
                    {
                        UploadWeightData(sn);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("提交示例客户接口通知：" + sn + "，异常：" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 上传
        /// </summary>
        public void UploadWeightData(string sn)
        {
            var wi = weight_informationBLL.Get(m => m.serial_number == sn);
            // A false result includes the case where any API setting is blank, so such records are
            // marked 2 without any request being sent.
            if (UploadPushWeighBill(wi))
            {
                weight_informationBLL.SetZcUploadState(sn, 1, ZcPlatform, string.Empty);
                LogHelper.Customize("示例客户上传成功,流水单号：" + sn);
            }
            else
            {
                // State 2 is the error state; DoResetErrorZcUploadState later sets such records
                // back to be retried.
                weight_informationBLL.SetZcUploadState(sn, 2, ZcPlatform, string.Empty);
                LogHelper.Customize("示例客户上传成功,流水单号：" + sn + "失败");
            }
        }

        /// <summary>
        /// 10分钟，重置一次匹配超时的流水
        /// </summary>
        private void DoResetErrorZcUploadState()
        {
            // Throttle: with the window starting at 08:00, a call at 08:05 does nothing and a call
            // at 08:11 resets and moves the window to 08:11.
            if (DateTime.Now > _LastResetTime.AddMinutes(10))
            {
                _LastResetTime = DateTime.Now;
                int cnt = weight_informationBLL.ResetErrorZcUploadState2();
                LogHelper.Trace(string.Format("设置了{0}条异常流水上传状态为重传", cnt));
            }
        }

        /// <summary>
        /// 上传称重信息
        /// </summary>
        /// <param name="wi"></param>
        public bool UploadPushWeighBill(Weighing.Entity.weight_informationEntity wi)
        {
            bool firstRes = false;
            bool secondRes = false;
            bool res = false;
            try
            {
                // All three settings must be non-blank; otherwise nothing is posted and the method
                // returns false.
                if (!string.IsNullOrWhiteSpace(this.ApiDomain) && !string.IsNullOrWhiteSpace(this.ApiPushWeighBill) && !string.IsNullOrWhiteSpace(this.ApiToken))
                {
                    LogHelper.Customize(wi.serial_number + ": 获取称重图片");

                    // Parts are joined with no separator and no escaping: domain "A/" and path
                    // "push" with token "T" give "A/push?token=T".
                    string apiUrl = this.ApiDomain + this.ApiPushWeighBill + "?token=" + this.ApiToken;

                    // One record per weighing: the first weighing is sent as entry "进" and the
                    // second as exit "出", each with its own time and weight.
                    PushWeighInfo pushFirstWeigh = new PushWeighInfo();
                    PushWeighInfo pushSecondWeigh = new PushWeighInfo();

                    pushFirstWeigh.licensePlate = wi.car_number;
                    pushSecondWeigh.licensePlate = wi.car_number;

                    pushFirstWeigh.time = wi.first_weighing_time;
                    pushSecondWeigh.time = wi.second_weighing_time;

                    pushFirstWeigh.direction = "进";
                    pushSecondWeigh.direction = "出";

                    decimal? firstWeight = wi.first_weight_value;
                    decimal? secondWeight = wi.second_weight_value;
                    decimal? gross_weight = wi.gross_weight;

                    pushFirstWeigh.deviceNo = wi.stationid;
                    pushSecondWeigh.deviceNo = wi.stationid;
                    pushFirstWeigh.deviceName = wi.stationname;
                    pushSecondWeigh.deviceName = wi.stationname;
                    pushFirstWeigh.weight = firstWeight;
                    pushSecondWeigh.weight = secondWeight;

                    // Marks which record carries the gross weight: with first 30.5 and gross 30.5
                    // the tabs are 1 and 2; with first 12 and gross 30.5 they are 2 and 1. If both
                    // are null they compare equal and the first record gets 1.
                    if (firstWeight == gross_weight)
                    {
                        pushFirstWeigh.weightTab = 1;
                        pushSecondWeigh.weightTab = 2;
                    }
                    else
                    {
                        pushFirstWeigh.weightTab = 2;
                        pushSecondWeigh.weightTab = 1;
                    }

                    // A null picture list is treated as empty, so both images fall back to empty
                    // strings below.
                    List<string> images = (PictureManager.GetPicturesBySerialNumber(wi.serial_number) ?? new string[0]).ToList();

                    foreach (string image in images)
                    {
                        // Paths are matched by substring on the photo type name; if several paths
                        // match, the last one in the list wins.
                        if (image.Contains(PhotoType.Entrance.ToString()))
                        {
                            pushFirstWeigh.img = KDImage.DecodeToBase64(image);
                        }

                        if (image.Contains(PhotoType.Exit.ToString()))
                        {
                            pushSecondWeigh.img = KDImage.DecodeToBase64(image);
                        }
                    }

                    // Missing photos are sent as empty strings rather than null.
                    if (pushFirstWeigh.img == null)
                    {
                        pushFirstWeigh.img = string.Empty;
                    }
                    if (pushSecondWeigh.img == null)
                    {
                        pushSecondWeigh.img = string.Empty;
                    }

                    string firstData = Json.ToJson(pushFirstWeigh, Json.JsonConvertSettings);
                    string secondData = Json.ToJson(pushSecondWeigh, Json.JsonConvertSettings);

                    // The second post is sent even if this first one fails, so a retry sends both
                    // records again.
                    string response = HttpHelper.PostText(apiUrl, firstData, "application/json");
                    LogHelper.Customize("第一次称重" + wi.serial_number + ":上传称重信息反馈: " + response);
                    Response res1 = Json.ToObject<Response>(response);
                    // A null info in a successful reply makes this line throw, and the catch below
                    // then turns it into a false result.
                    if (res1 != null && res1.status && res1.info.result)
                    {
                        firstRes = true;
                    }

                    string response2 = HttpHelper.PostText(apiUrl, secondData, "application/json");
                    LogHelper.Customize("第二次称重" + wi.serial_number + ":上传称重信息反馈: " + response2);
                    Response res2 = Json.ToObject<Response>(response2);
                    if (res2 != null && res2.status && res2.info.result)
                    {
                        secondRes = true;
                    }

                    // The record counts as uploaded only when both posts succeed.
                    if (secondRes && firstRes)
                    {
                        res = true;
                    }

                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("上传示例客户" + wi.serial_number + "未传数据到接口,异常：" + ex.Message);
            }
            // Stays false on any exception, blank setting or rejected post.
            return res;
        }
        #endregion
    }
}
