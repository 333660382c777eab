/*
 * Screens a vehicle plate when it is recognized at the scale and decides whether weighing may go
 * on, returning a response whose Cancel flag blocks it, along with LED, voice and notify text. For
 * a plate with an unfinished weighing record, AfterNewPlate can hold the vehicle for unloading
 * confirmation. It captures pictures, calls SendUnloadConfirm to upload them to the cloud image
 * service, can call UnloadConfirmSMS to notify contacts, and stores both outcomes in a preset
 * keyed by serial number. For a plate without such a record, it checks sign-in and lab sample
 * status on the matched plan. Attribute-bound options switch each branch on or off, and the static
 * SysOptions is shared by all calls.
 */
using System;
using System.Linq;
using Weighing.Entity;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using Weighing;
using Weighing.Comm;
using Weighing.BLL;

namespace Customize.EvriDex
{
    /// <summary>
    /// The attribute registers this class as a customizer under its key and display name.
    /// </summary>
    [CustomizeKey("02e141b6-b126-468f-a16f-86a41c0362ee", "示例客户智能过磅")]
    public class EvriDex : Customizer
    {

        public EvriDex() { }

        /// <summary>
        /// Shared instance returned by Instanse; the public constructor still allows other
        /// instances, each with its own option values.
        /// </summary>
        private static EvriDex instanse = new EvriDex();

        protected static SysOptions opt = SysOptions.Instance;
        public static EvriDex Instanse { get { return instanse; } }

        private readonly weight_informationBLL bll = weight_informationBLL.Instance;
        private readonly car_planBLL planBLL = car_planBLL.Instance;

        //装卸货状态通知接口
        [Option("NORVEVELLoadingStatusNoticeApi")]
        public string NoticeApi { get; set; }
        //味道系统的检测流程对接
        [Option("NORVEVELSampleCheckFlag")]
        public bool SampleCheckFlag { get; set; }

        //卸货人员确认磅单开启或关闭
        [Option("NORVEVELUnloadCheckFlag")]
        public bool UnloadCheckFlag { get; set; }
        //生产制成
        [Option("XJZHCPCompleteStatuFlag")]
        public bool CPCompleteStatuFlag { get; set; }

        /// <summary>
        /// When on, a notice to the station contacts is sent alongside the picture upload during
        /// unloading confirmation, and its outcome is stored in the preset.
        /// </summary>
        [Option("NORVEVELUnloadSMSFlag")]
        public bool NORVEVELUnloadSMSFlag { get; set; }

        //着用车牌识别头
        [Option("NORVEVELPlateCameraID")]
        public int PlateCameraID { get; set; }

        /// <summary>
        /// Network port id of the camera whose pictures are labelled as the carriage view;
        /// PlateCameraID picks the front view in SendUnloadConfirm.
        /// </summary>
        [Option("NORVEVELCaptureCameraID")]
        public int CaptureCameraID { get; set; }

        /// <summary>
        /// The NORVEVEL presets record each confirmation request by serial number. The MaoZhong
        /// presets carry the per-plate, per-variety exemption.
        /// </summary>
        PresetInfoBLL presetBLL = new PresetInfoBLL(PresetType.NORVEVEL);
        PresetInfoBLL presetBLLUnload = new PresetInfoBLL(PresetType.MaoZhong);
        private readonly NetPortBLL jc_camBLL = NetPortBLL.Instance;
        /// <summary>
        /// Exceptions raised after the unfinished-record lookup are caught and turned into a
        /// cancel, with the message in Notify.
        /// </summary>
        public override CustomizePlateResponse AfterNewPlate(PlateInfo pi)
        {
            string plate = pi.Plate;
            CustomizePlateResponse res = new CustomizePlateResponse();
            res.Cancel = false;
            // A non-null record selects the unloading-confirmation path; null selects the sign-in
            // and lab checks.
            var firstWeighInfo = bll.GetIncompletedOrderByCarNumber(plate);
            try
            {
                if (firstWeighInfo != null)
                {
                    //判断是否开启了卸货确认模式
                    if (UnloadCheckFlag)
                    {
                        var planId = firstWeighInfo.car_serial;
                        var currentPlan = planBLL.GetPlanById(planId);
                        // Looks for a MaoZhong preset matching this plate and the record's variety
                        // in Field30. When one exists with Field30 equal to "Y", Field30_YS
                        // becomes "N", the confirmation step is skipped and the vehicle goes
                        // through.
                        PresetInfoEntity confirm = presetBLLUnload.Get(t => t.Field2 == plate && firstWeighInfo.variety == t.Field30);
                        string Field30_YS = "Y";
                        if (confirm!=null && confirm.Field30 == "Y")
                            Field30_YS = "N";
                        if (Field30_YS=="Y")
                        {
                            //判断二次称重方式为卸货扫码或者人工确认
                            var currentPresetEntity = presetBLL.Get(t => t.Field1 == firstWeighInfo.serial_number && t.Field2 == plate);
                            string serialNumber = firstWeighInfo.serial_number;
                            //二次称重未完成则开始卸货确认模式
                            if (firstWeighInfo.loadingStatus != 3)
                            {
                                CustomizePlateResponse sendCustomerizePlateResponse = new CustomizePlateResponse();
                                var currentDate = DateTime.Now;
                                // Pictures are captured first because SendUnloadConfirm collects
                                // them by currentDate, the time taken just before this call.
                                base.IMain.GetPicture(plate, serialNumber, false, false, firstWeighInfo.PictureTicks);
                                sendCustomerizePlateResponse = SendUnloadConfirm(currentDate, firstWeighInfo, plate);

                                CustomizePlateResponse sendCustomerizePlateResponsSend = new CustomizePlateResponse();
                                // Without the SMS option, the SMS response keeps its freshly
                                // constructed values.
                                if (NORVEVELUnloadSMSFlag)
                                {
                                    sendCustomerizePlateResponsSend = UnloadConfirmSMS(firstWeighInfo);
                                }

                                //记录该车牌已发送过请求
                                if (currentPresetEntity != null)
                                {
                                    // Field3 stores the request time, and Field4 and Field6 mark
                                    // the upload and SMS outcomes as Y or N. Field5 and Field7
                                    // keep their notify texts. For example, an upload failure with
                                    // a successful SMS gives Field4 N and Field6 Y.
                                    currentPresetEntity.Field3 = currentDate.ToString();
                                    if (sendCustomerizePlateResponse.Cancel == true || sendCustomerizePlateResponsSend.Cancel == true)
                                    {
                                        currentPresetEntity.Field4 = sendCustomerizePlateResponse.Cancel ? "N" : "Y";
                                        currentPresetEntity.Field5 = sendCustomerizePlateResponse.Notify;
                                        currentPresetEntity.Field6 = sendCustomerizePlateResponsSend.Cancel ? "N" : "Y";
                                        currentPresetEntity.Field7 = sendCustomerizePlateResponsSend.Notify;
                                        presetBLL.Save(currentPresetEntity, "Field1", currentPresetEntity.Field1);
                                    }
                                    else
                                    {
                                        // With neither response cancelling, both outcomes are
                                        // marked Y and the notify fields are left as they were.
                                        currentPresetEntity.Field4 = "Y";
                                        currentPresetEntity.Field6 = "Y";
                                        presetBLL.Save(currentPresetEntity, "Field1", currentPresetEntity.Field1);
                                    }

                                }
                                else
                                {
                                    // First request for this serial number: a new preset is built
                                    // with the same field layout as above, Field1 holding the
                                    // serial number and Field2 the plate.
                                    PresetInfoEntity preset = new PresetInfoEntity();
                                    preset.Field1 = firstWeighInfo.serial_number;
                                    preset.Field2 = plate;
                                    preset.Field3 = currentDate.ToString();
                                    if (sendCustomerizePlateResponse.Cancel == true || sendCustomerizePlateResponsSend.Cancel == true)
                                    {
                                        preset.Field4 = sendCustomerizePlateResponse.Cancel ? "N" : "Y";
                                        preset.Field5 = sendCustomerizePlateResponse.Notify;
                                        preset.Field6 = sendCustomerizePlateResponsSend.Cancel ? "N" : "Y";
                                        preset.Field7 = sendCustomerizePlateResponsSend.Notify;
                                        presetBLL.Save(preset, "Field1", preset.Field1);
                                    }
                                    else
                                    {
                                        preset.Field4 = "Y";
                                        preset.Field6 = "Y";
                                        presetBLL.Save(preset, "Field1", preset.Field1);
                                    }
                                }

                                // The vehicle is held whatever the upload and SMS outcomes were.
                                // It passes only once the record's loadingStatus is 3. For
                                // example, status 2 is blocked, while status 3 falls through to
                                // the default non-cancel response.
                                res.Cancel = true;
                                res.Led = plate + "未卸货确认";
                                res.Voice = plate + "未卸货确认";
                                res.Notify = plate + "未卸货确认";
                                return res;
                            }
                        }

                    }
                }
                else
                {
                    // With sign-in weighing on, a plan must be matched for the plate and its first
                    // row must have signStatus "Y"; otherwise the vehicle is blocked as not signed
                    // in.
                    if (opt.SignInWeighing) 
                    {
                        LogHelper.Customize($"车牌【{plate}】进入【AfterNewPlate】判断是否已完成签到");
                        int count = 0;
                        DataTable planData = planBLL.MathPlanCarNo(plate, out count, true);
                        if (planData == null || planData.Rows.Count <= 0)
                        {
                            res.Led = plate + "未签到";
                            res.Notify = plate + "未签到";
                            res.Voice = plate + "未签到";
                            res.Cancel = true;
                            return res;
                        }
                        if (planData.Rows[0]["signStatus"].ToString() != "Y")
                        {
                            res.Led = plate + "未签到";
                            res.Notify = plate + "未签到";
                            res.Voice = plate + "未签到";
                            res.Cancel = true;
                            return res;
                        }
                    }

                    // Runs only when the sign-in check has passed or is off. A plan whose
                    // labResult is "Y" while labSampleDate is "N" blocks the vehicle as having no
                    // submitted test data. Unlike the branches above, this does not return early,
                    // but nothing else follows it.
                    if (SampleCheckFlag)
                    {
                        int count = 0;
                        var plan = planBLL.MathPlanCarNo(plate, out count, true).Rows[0];
                        //判断化验结果是否已出
                        if (plan["labResult"].ToString() == "Y" && plan["labSampleDate"].ToString() == "N")
                        {
                            res.Cancel = true;
                            res.Led = plate + "未报送检测数据";
                            res.Voice = plate + "未报送检测数据";
                            res.Notify = plate + "未报送检测数据";
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // A failure blocks the vehicle and reports the exception message instead of
                // letting the vehicle through.
                res.Cancel = true;
                res.Notify = "确认失败：" + ex.Message;
                LogHelper.Error("确认失败：" + ex.Message);
            }

            return res;
        }

        /// <summary>
        /// Uploads the vehicle pictures taken at dateTime to the cloud image service and records
        /// the returned download URLs against the serial number. Cancel is set only when the token
        /// check fails or an exception occurs. A rejected upload or a mismatched URL count still
        /// returns Cancel = false, with nothing recorded.
        /// </summary>
        public CustomizePlateResponse SendUnloadConfirm(DateTime dateTime, weight_informationEntity firstWeighInfo, string carNumber)
        {
            CustomizePlateResponse res = new CustomizePlateResponse();
            res.Cancel = false;
            var serial_number = firstWeighInfo.serial_number;
            try
            {
                // Only ports flagged as in-lane cameras are candidates for the two configured
                // camera ids.
                var netports = jc_camBLL.GetList().Where(t => t.isJcInCam == true).OrderBy(t => t.id);
                // A valid platform token is required before any picture is read or sent.
                if (!KdYunUpload.Instance.CheckTokenV1())
                {
                    LogHelper.Customize("获取云平台token失败");
                    res.Cancel = true;
                    res.Notify = "获取云平台token失败";
                    return res;
                }
                // Either lookup yields null when no listed port has the configured id.
                var camEntity = netports.Where(t => t.id == PlateCameraID).FirstOrDefault();
                var capEntity = netports.Where(t => t.id == CaptureCameraID).FirstOrDefault();
                var dicParams = new Dictionary<string, string>();
                dicParams["code"] = KdYunUpload.Instance.TokenV1.Code;
                var plateUrls = PictureManager.GetPicturesByDateTime(dateTime);

                var pictureTicks = firstWeighInfo.PictureTicks;
                List<Picture> pictureList = new List<Picture>();
                foreach (var item in plateUrls)
                {
                    string pictureData = KDImage.DecodeToBase64(item);
                    Picture entity = new Picture();
                    // A picture counts as the front view when its path carries the capture tag and
                    // the prefix plus the plate camera id. Such a picture is added once, and
                    // continue skips the carriage test for it.
                    if (item.Contains(PictureType.Jc_Cap))
                        if (item.Contains(PictureType.StartWith + camEntity.id.ToString()))
                        {
                            entity.photoType = PictureType.Jc_Cap;
                            entity.photoDesc = "车头";
                            entity.photoData = pictureData;
                            pictureList.Add(entity);
                            continue;
                        }
                    // Otherwise the path must contain the in-lane tag followed by the capture
                    // camera's port name with the capture tag removed; those pictures are labelled
                    // as the carriage view. Pictures matching neither test are not uploaded.
                    if (item.Contains(PictureType.Jc_In_Cam + capEntity.PortName.Replace(PictureType.Jc_Cap, string.Empty)))//包含
                    {
                        entity.photoType = PictureType.Jc_Cap;
                        entity.photoDesc = "车厢";
                        entity.photoData = pictureData;
                        pictureList.Add(entity);
                    }
                }
                var paraDic = new Dictionary<string, object>();

                // The reckon id joins the station id and serial number. For example, station 12
                // and serial A001 give 12-A001-.
                paraDic.Add("reckonId", $"{opt.DordadorStationId}-{serial_number}-");

                // The three arrays stay index-aligned with pictureList, so entry i of FileName,
                // Stage and PageView describes the same picture. Each file name is the serial
                // number, a slash and the photo type.
                var dicCount = pictureList.Count;
                string[] photoTime = new string[dicCount];
                string[] Stage = new string[dicCount];
                string[] PageView = new string[dicCount];

                for (int i = 0; i < dicCount; i++)
                {
                    var dic = pictureList[i];
                    photoTime[i] = $"{serial_number}/{dic.photoType}";
                    Stage[i] = "车辆到厂";
                    PageView[i] = dic.photoData;

                }

                paraDic.Add("Stage", Stage);
                paraDic.Add("PageView", PageView);
                paraDic.Add("FileName", photoTime);
                paraDic["authorizeKey"] = DownloadData.Instance.AuthorizeKey;
                JalleLix.JalleLix _api = new JalleLix.JalleLix();
                string[] UserNames = { opt.DordadorUserName, opt.DordadorPassword, KdYunUpload.Instance.Kedatoken };
                LogHelper.Customize($"准备上传{photoTime.Length}张图片至云平台");
                ResultModel result = _api.UploadImage(opt.DordadorImageURL,
                    paraDic
                    , KdYunUpload.Instance.Kedatoken
                    );
                if (result.Type == ResultType.Success)
                {
                    // The returned data is parsed as a string array of URLs in upload order.
                    var Urls = ((ApiResult)(result)).Data?.ToString().ToObject<string[]>(); //图片URL列表，返回顺序和上传顺序对应
                    // URLs are recorded only when their count equals the number of uploaded
                    // pictures, because each URL is paired with its picture by index. A null array
                    // also fails this test.
                    if (Urls?.Length == photoTime.Length)
                    {
                        List<Sys_UploadEntity> bsaeEntity = new List<Sys_UploadEntity>();
                        for (int i = 0; i < Urls.Length; i++)
                        {
                            var pEntity = new Sys_UploadEntity();
                            pEntity.Create();
                            pEntity.F_SerialNumber = serial_number;
                            pEntity.F_Type = PictureType.Weight;
                            pEntity.F_PicType = Stage[i];
                            // The stored path turns the serial/type file name into backslash form;
                            // for example, A001/x becomes A001\x.
                            pEntity.F_FilePath = photoTime[i].Replace(@"/", @"\");
                            pEntity.F_DownloadUrl = Urls[i];
                            bsaeEntity.Add(pEntity);
                        }
                        // All rows for this upload are saved in one bulk call.
                        Sys_UploadBLL.Instance.BulkSave(bsaeEntity);
                        LogHelper.Customize($"磅单号{serial_number}过磅记录上传图片 云平台返回图片列表URLS完成" + opt.DordadorImageURL);
                    }
                }
            }
            catch (Exception ex)
            {
                res.Cancel = true;
                res.Notify = "上传图片时 -> 发生错误：" + ex.Message;
                LogHelper.Error("上传图片时 -> 发生错误：" + ex.Message);
            }
            return res;
        }

        /// <summary>
        /// Sends the unloading confirmation notice for the serial number to the station contacts.
        /// Cancel is false only when the send reports success, and an exception puts its message in
        /// Notify.
        /// </summary>
        public CustomizePlateResponse UnloadConfirmSMS(weight_informationEntity firstWeighInfo)
        {
            CustomizePlateResponse res = new CustomizePlateResponse();
            res.Cancel = true;
            try
            {
                if (KdYunUpload.Instance.SendToContacts(opt.DordadorStationId, "卸货确认通知", firstWeighInfo.serial_number))
                {
                    res.Cancel = false;
                    res.Notify = "磅单【联系方式通知】已全部发送成功";
                }
                else 
                {
                    res.Cancel = true;
                    res.Notify = "磅单【联系方式通知】发送失败";
                }

            }
            catch (Exception ex)
            {
                LogHelper.CustomizeError("发生错误：" + ex.Message);
                res.Cancel = true;
                res.Notify = ex.Message;
            }
            return res;
        }
    }
}
