/*
 * Uploads weighing records for one station to an HTTP API and sends a periodic station heartbeat.
 * ReUpload resets stuck states when due and fetches pending serial numbers. For each one,
 * UploadData gathers the pictures and video into typed GetUploadFile entries and calls
 * GetDataUpload, which posts the JSON record. Only if that succeeds does it call GetPictureUpload
 * for each file and then GetNowDataUpload for a form-data copy of the record. Each step writes an
 * upload status back through weight_informationBLL. The static startTime set by GetDataUpload is
 * read by GetNowDataUpload, so the two must run in that order for the same record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Timers;
using Customize.Comm;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.QuavaVan
{
    /// <summary>
    /// Registers the customizer under a fixed key and display name; the constructor is private, so
    /// instances come from the static Instance field.
    /// </summary>
    [CustomizeKey("23B2828C-99BF-4B94-87EF-70776CA9847B", "示例称重平台")]
    public class QuavaVan : Customizer
    {
        /// <summary>
        /// Creating this instance runs the private constructor, which changes process-wide HTTPS
        /// settings and starts the heartbeat timer.
        /// </summary>
        public static readonly QuavaVan Instance = new QuavaVan();

        /// <summary>
        /// Static guard so SendSiteHeartTask starts the heartbeat timer at most once per process.
        /// </summary>
        private static bool init = false;

        /// <summary>
        /// Shared data-access object through which records are read and their upload and picture
        /// statuses are written.
        /// </summary>
        private readonly weight_informationBLL weight_informationBLL =
            weight_informationBLL.Instance;

        #region 超限标准

        /// <summary>
        /// Static limit values shared by all callers; GetDataUpload sends speedLimit as
        /// dLimitSpeed, while the height, length and width limits it sends come from the record's
        /// memo fields instead.
        /// </summary>
        public static int axle;
        public static string criterionID;
        public static int driveShaft;
        public static double heightLimit;
        public static double lengthLimit;
        public static double speedLimit;
        public static int tyre;
        public static int vehicleType;
        public static int vehicleTypeCode;
        public static double weightLimit;
        public static double wideLimit;

        #endregion

        #region 计数器等

        /// <summary>
        /// Static, so it holds the time of the most recent GetDataUpload call; GetNowDataUpload
        /// reuses it for sPrecheckID, which is why UploadData calls GetDataUpload first.
        /// </summary>
        private static DateTime startTime;
        /// <summary>
        /// Set when the instance is built and compared in ResetErrorZcUploadState; nothing in this
        /// class advances it, so once ten minutes have passed every ReUpload call performs the
        /// reset.
        /// </summary>
        private DateTime SafeProductTimer = DateTime.Now;

        #endregion

        #region Option属性

        /// <summary>
        /// Station id; it goes into request bodies, sPrecheckID and every generated image and video
        /// name.
        /// </summary>
        [Option("DGDLsid")] public string sid { get; set; } //站点唯一识别id

        [Option("DGDLsiteName")] public string siteName { get; set; } //站点名称

        /// <summary>
        /// Read when SendSiteHeartTask configures the timer, which happens in the constructor.
        /// </summary>
        [Option("DGDHeartTime")] public int HeartTime { get; set; } = 60000; //安监上传心跳信号的间隔时间（单位：毫秒）

        [Option("DGDLtxtUploadInterval")]
        public int txtUploadInterval { get; set; } //上传txt文件的时间间隔（单位：毫秒，取值范围1-60000）

        /// <summary>
        /// Joined to each endpoint path below by plain concatenation, so a trailing slash here
        /// produces a double slash before the path.
        /// </summary>
        [Option("DGDLApiDomain")] public string ApiDomain { get; set; } //Api前域名

        [Option("DGDLLoginRegisterEx")]
        public string LoginRegisterEx { get; set; } = "/api/VehicleData/LoginRegister_EX"; //登录验证接口

        [Option("DGDGetALLCriterions")]
        public string GetALLCriterions { get; set; } = "/api/VehicleData/GetALLCriterions"; //获取所有超限预置数据标准接口

        [Option("DGDLAddVehicleData")]
        public string AddVehicleData { get; set; } = "/api/VehicleData/AddVehicleData"; //上传车辆称重录像过车数据

        [Option("DGDLUploadPicture")]
        public string UploadPicture { get; set; } = "/api/VehicleData/UploadPicture"; //上传图片

        [Option("DGDLGetDateTime")] public string GetDateTime { get; set; } = "/api/VehicleData/GetDateTime"; //获取服务器时间

        [Option("DGDLUploadVehicleData")]
        public string UploadVehicleData { get; set; } = "/api/VehicleData/UploadVehicleData"; //上传车辆称重录像过车数据

        [Option("DGDLSendSiteHeart")]
        public string SendSiteHeart { get; set; } = "/api/VehicleData/SendSiteHeart"; //发送站点在线信号

        [Option("DGDLwebsocket")] public string websocket { get; set; } //车道ws指令地址

        #endregion

        #region 属性

        /// <summary>
        /// Read from the base options on every access; used for nLaneID, sPrecheckID and the
        /// generated file names.
        /// </summary>
        public int LaneNum
        {
            get => opt.LaneNum.ToInt32();
        }

        #endregion

        #region ReUpload() 定时重传数据库错误信息

        /// <summary>
        /// Retry pass run with ReuploadEnable set in the constructor: it first resets stuck upload
        /// states when due, then runs the full upload for each pending serial number.
        /// </summary>
        public override void ReUpload()
        {
            ResetErrorZcUploadState();
            // At most 100 serial numbers per pass; a null result means nothing to do and ends the
            // pass.
            var uploadSerialNumbers = weight_informationBLL.GetZcUploadSerialNumbers(100, false, false);
            if (uploadSerialNumbers == null)
            {
                return;
            }

            foreach (var uploadSerialNumber in uploadSerialNumbers)
            {
                // Each record has its own try, so one failing serial number is logged and the loop
                // continues with the next.
                try
                {
                    UploadData(uploadSerialNumber);
                }
                catch (Exception e)
                {
                    LogHelper.Error("流水" + uploadSerialNumber + "上传失败，原因：" + e.Message);
                }
            }
        }

        #endregion

        #region GetDataUpload 上传车辆称重录像过车数据

        /// <summary>
        /// Builds the main vehicle record from the weighing entity and the typed file list, and
        /// posts it as JSON. Returns true only when the reply parses and ret is 1. Statuses
        /// written: 1 on success, 4 when no video entry exists, 5 on a rejected reply, 2 on an
        /// unparseable reply or any exception.
        /// </summary>
        public bool GetDataUpload(weight_informationEntity wi, List<GetUploadFile> fileList)
        {
            var result = false;
            try
            {
                // Stored in the static field so the same day prefix can be reused by
                // GetNowDataUpload.
                startTime = DateTime.Now;

                //当前流水号
                var serial_number = wi.serial_number;

                // Endpoint for the JSON vehicle record.
                var url = ApiDomain + AddVehicleData;

                //上传数据
                InsertVehicleDataBean insertVehicleDataBean;
                insertVehicleDataBean = new InsertVehicleDataBean();
                var vd = new VEHICLEDATA();

                //付值
                wi.memo8 = DataIsNull(wi.memo8);
                wi.memo9 = DataIsNull(wi.memo9);
                wi.memo10 = DataIsNull(wi.memo10);

                // The memo fields are trimmed of a trailing comma first; memo10 is height, memo8
                // length and memo9 width.
                vd.dLimitHeight = wi.memo10.ToDouble();
                vd.dLimitLength = wi.memo8.ToDouble();
                vd.dLimitSpeed = speedLimit;
                vd.dLimitWidth = wi.memo9.ToDouble();
                vd.dRatiorWidth = 0;
                // The default path converts to tonnes: gross_weight 25000 gives dWeight 25, and
                // memo3 and memo4 are divided the same way. The kg branch below overwrites these
                // with raw values, so unit kg sends 25000. The ratio is rounded, e.g. memo5 1.234
                // gives 1.23.
                vd.dLimitWeight = wi.memo3.ToDouble() / 1000;
                vd.dOverWeight = wi.memo4.ToDouble() / 1000;
                vd.dRatiorWeight = Math.Round(wi.memo5.ToDouble(), 2);
                vd.dWeight = wi.gross_weight.ToDouble() / 1000;
                if (wi.unit1 == "kg" || wi.unit1 == "unit:kg")
                {
                    vd.dWeight = wi.gross_weight.ToDouble();
                    vd.dLimitWeight = wi.memo3.ToDouble();
                    vd.dOverWeight = wi.memo4.ToDouble();
                }

                // The lane name sent is the record's gross_pound_number, not LaneNum.
                vd.nLaneID = LaneNum.ToInt32();
                vd.sLaneName = wi.gross_pound_number;

                // nTotalAxle  //总轴数
                if (!string.IsNullOrEmpty(wi.memo2))
                {
                    // The axle count is parsed only when memo2 carries the unit: prefix, e.g.
                    // unit:6 gives 6; a plain 6 leaves nTotalAxle at its default.
                    if (wi.memo2.Contains("unit:"))
                    {
                        vd.nTotalAxle = wi.memo2.Replace("unit:", string.Empty).ToInt32();
                    }
                }
                else
                {
                    // Empty axle data sets status 5 but does not return, so the record is still
                    // built and posted, and a later branch can overwrite the status.
                    this.weight_informationBLL.UpdateZCStatus(serial_number, 5, string.Empty);
                    LogHelper.Customize("流水号：" + wi.serial_number + "轴数不能为空，故终止上传");
                }

                // nPlateColor //颜色
                vd.nPlateColor = GetCarColor(wi.memo1);
                // The video window starts at weighing_time and ends ten seconds later, written in
                // the same pattern used for the JSON dates.
                vd.sDateTime = wi.weighing_time.ToString();
                vd.videoStartTime = wi.weighing_time;
                vd.videoEndTime = wi.weighing_time.ToDateTime().AddSeconds(10).ToString("yyyy-MM-ddTHH:mm:ss.fffZ");

                // Any positive overweight sets nWeightTrue to 1; otherwise it keeps its default.
                if (vd.dOverWeight > 0)
                {
                    vd.nWeightTrue = 1;
                }

                vd.sHostName = siteName; // sHostName //主机机名(超限站名)
                vd.sPlateName = wi.car_number; // sPlateName // 车牌号


                // The id is the eight-digit day, the last three characters of the serial number,
                // 00, the lane and sid; e.g. a serial ending 123 on lane 2 with sid S1 gives
                // <yyyyMMdd>123002S1.
                vd.sPrecheckID = startTime.ToString("yyyyMMdd")                          // 预检单号
                                                + serial_number.Substring(wi.serial_number.Length - 3, 3)
                                                + "00"
                                                + LaneNum                           // 车道编码
                                                + sid;

                // Only each entry's type matters here: it is recognized by the tag in its name,
                // and the field gets a name built from weighing time, lane and sid. Tags are
                // tested in this order and the first match wins, so a second file of the same type
                // overwrites the field.
                if (fileList != null)
                {
                    foreach (GetUploadFile g in fileList)
                    {
                        if (g.gFileName.Contains("_zp"))
                        {
                            vd.sPVImage = wi.weighing_time.ToDateTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ") +
                                          ".000Z/ePoliceImg_" + LaneNum + "_" + sid + ".jpg";
                        }
                        else if (g.gFileName.Contains("_sv1sp"))
                        {
                            vd.sV1Image = wi.weighing_time.ToDateTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ") +
                                          ".000Z/ePoliceSv1Img_" + LaneNum + "_" + sid + ".jpg";
                        }
                        else if (g.gFileName.Contains("_pasp"))
                        {
                            vd.sPaImage = wi.weighing_time.ToDateTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ") +
                                          ".000Z/ePolicePaImg_" + LaneNum + "_" + sid + ".jpg";
                        }
                        else if (g.gFileName.Contains("_zstp"))
                        {
                            vd.sSVImage = wi.weighing_time.ToDateTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ") +
                                          ".000Z/ePoliceSvImg_" + LaneNum + "_" + sid + ".jpg";
                        }
                        else if (g.gFileName.Contains("_mp4"))
                        {
                            // _mp4 entries fill sV1Video, which the check below requires.
                            vd.sV1Video = wi.weighing_time.ToDateTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ") +
                                          ".000Z/ePoliceSv1Video_" + LaneNum + "_" + sid + ".mp4";
                        }
                    }
                }

                // A record without a video entry, including one with a null file list, is marked
                // status 4 and not posted.
                if (string.IsNullOrWhiteSpace(vd.sV1Video))
                {
                    weight_informationBLL.UpdateZCStatus(serial_number, 4, string.Empty);
                    LogHelper.Customize(serial_number + "没有mp4视频文件,故终止上传。");
                    return false;
                }


                insertVehicleDataBean.sid = sid;
                insertVehicleDataBean.gVehicleData = vd;

                // Dates in the body use the same pattern as the generated names.
                var str = insertVehicleDataBean.ToJson("yyyy-MM-ddTHH:mm:ss.fffZ");

                var data = HttpHelper.PostText(url, str);
                LogHelper.Customize("接口" + str + "返回值：" + data);

                // A reply that does not parse leaves objData null and leads to status 2.
                var objData = data.ToObject<Return>();
                if (objData != null)
                {
                    if (objData.ret == 1)
                    {
                        result = true;
                        // Status 1 marks the record as uploaded; UploadData writes it again after
                        // this returns.
                        weight_informationBLL.UpdateZCStatus(serial_number, 1, string.Empty);
                    }
                    else
                    {
                        LogHelper.Customize("GetDataUpload返回失败：" + data);
                        weight_informationBLL.UpdateZCStatus(serial_number, 5, string.Empty);
                        LogHelper.Customize("流水号：" + wi.serial_number + "轴数不能为空，故终止上传");
                    }
                }
                else
                {
                    weight_informationBLL.UpdateZCStatus(serial_number, 2, string.Empty);
                }
            }
            catch (Exception e)
            {
                // Any exception ends here with status 2, for example Substring on a serial number
                // shorter than three characters.
                LogHelper.Error("违规上传错误：" + e.Message);

                weight_informationBLL.UpdateZCStatus(wi.serial_number, 2, string.Empty);
            }

            return result;
        }

        #endregion

        #region DataIsNull 数据类型检测并解除结尾的逗号

        /// <summary>
        /// Returns an empty string for null or empty input. If a comma appears anywhere, only the
        /// last character is dropped, e.g. 4.2, becomes 4.2; text without a comma is returned
        /// unchanged.
        /// </summary>
        public string DataIsNull(string content)
        {
            var newContent = string.Empty;
            if (!string.IsNullOrEmpty(content))
            {
                if (content.Contains(","))
                {
                    newContent = content.Substring(0, content.Length - 1);
                }
                else
                {
                    newContent = content;
                }
            }

            return newContent;
        }

        #endregion

        #region GetNowDataUpload 上传车辆称重录像过车数据

        /// <summary>
        /// Second post of the same record as multipart form data, with the image files attached and
        /// flat text fields. It returns true only on ret 1, and writes no status except 5 for empty
        /// axle data. UploadData ignores its return value.
        /// </summary>
        public bool GetNowDataUpload(weight_informationEntity wi, List<GetUploadFile> fileList)
        {
            var result = false;
            try
            {
                //当前流水号
                var serial_number = wi.serial_number;
                // Endpoint for the form-data copy of the record.
                var url = ApiDomain + UploadVehicleData;
                var listFileData = new List<HttpHelper.FormDataFile>();
                int isOverWeight = 0;
                //图片等
                var carNumber = wi.car_number;
                // These names are computed once and used both as attachment file names and as
                // field values.
                var PVImage = wi.weighing_time.ToDateTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ") +
                              ".000Z/ePoliceImg_" + LaneNum + "_" + sid + ".jpg";
                var V1Image = wi.weighing_time.ToDateTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ") +
                              ".000Z/ePoliceSv1Img_" + LaneNum + "_" + sid + ".jpg";
                var PaImage = wi.weighing_time.ToDateTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ") +
                              ".000Z/ePolicePaImg_" + LaneNum + "_" + sid + ".jpg";
                var SVImage = wi.weighing_time.ToDateTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ") +
                              ".000Z/ePoliceSvImg_" + LaneNum + "_" + sid + ".jpg";

                // Only the four image tags are attached, and _mp4 entries are skipped. A null list
                // throws here; the catch logs it and false is returned.
                foreach (GetUploadFile g in fileList)
                {
                    var file = new HttpHelper.FormDataFile();
                    if (g.gFileName.Contains("_zp"))
                    {
                        file.ParamName = "ePoliceImg";
                        file.FileName = PVImage;
                        file.Data = g.file;
                        listFileData.Add(file);
                    }
                    else if (g.gFileName.Contains("_sv1sp"))
                    {
                        file.ParamName = "ePoliceSv1Img";
                        file.FileName = V1Image;
                        file.Data = g.file;
                        listFileData.Add(file);
                    }
                    else if (g.gFileName.Contains("_pasp"))
                    {
                        file.ParamName = "ePolicePaImg";
                        file.FileName = PaImage;
                        file.Data = g.file;
                        listFileData.Add(file);
                    }
                    else if (g.gFileName.Contains("_zstp"))
                    {
                        file.ParamName = "ePoliceSvImg";
                        file.FileName = SVImage;
                        file.Data = g.file;
                        listFileData.Add(file);
                    }
                }

                // The overweight flag comes from memo4 directly: any value above zero sends 1.
                if (wi.memo4.ToDouble() > 0)
                {
                    isOverWeight = 1;
                }

                // A record carrying the no-plate marker is sent with plate name -2.
                if (wi.car_number == "无车牌")
                {
                    carNumber = "-2";
                }

                // GetDataUpload may already have trimmed these on the same entity; a value that
                // still contains a comma loses one more last character.
                wi.memo8 = DataIsNull(wi.memo8);
                wi.memo9 = DataIsNull(wi.memo9);
                wi.memo10 = DataIsNull(wi.memo10);

                var dict = new Dictionary<string, string>();

                // Unlike GetDataUpload, this strips the unit: prefix and writes the result back to
                // the entity; a plain value is sent as it is.
                if (!string.IsNullOrEmpty(wi.memo2))
                {
                    if (wi.memo2.Contains("unit:"))
                    {
                        wi.memo2 = wi.memo2.Replace("unit:", string.Empty);
                    }
                }
                else
                {
                    this.weight_informationBLL.UpdateZCStatus(serial_number, 5, string.Empty);
                    LogHelper.Customize("流水号：" + wi.serial_number + "轴数不能为空，故终止上传");
                }

                // The default path divides by 1000 and rounds only the overweight: 25000 and
                // 1234.5 become 25 and 1.23. With unit kg, the raw gross_weight text and memo4
                // rounded to two places are sent instead.
                dict.Add("dWeight", (wi.gross_weight.ToDouble() / 1000).ToString());
                dict.Add("dOverWeight", (Math.Round(wi.memo4.ToDouble() / 1000, 2)).ToString());
                if (wi.unit1 == "kg" || wi.unit1 == "unit:kg")
                {
                    dict["dWeight"] = wi.gross_weight.ToString();
                    dict["dOverWeight"] = Math.Round(wi.memo4.ToDouble(), 2).ToString();
                }

                dict.Add("nTotalAxle", wi.memo2);
                dict.Add("nWeightTrue", isOverWeight.ToString());
                // memo5 is sent unrounded here, unlike dRatiorWeight in GetDataUpload; a null
                // memo5 is stored as a null value.
                dict.Add("dRatiorWeight", wi.memo5?.ToString());
                dict.Add("sDateTime", wi.weighing_time.ToString());
                dict.Add("sHostName", siteName.ToString());
                dict.Add("sPVImage", PVImage);
                dict.Add("nPlateColor", GetCarColor(wi.memo1).ToString());
                dict.Add("sPlateName", carNumber);
                dict.Add("sV1Image", V1Image);
                // Reuses the startTime set by GetDataUpload, so the id matches the JSON record
                // when this runs right after it, as in UploadData.
                dict.Add("sPrecheckID", startTime.ToString("yyyyMMdd") + serial_number.Substring(wi.serial_number.Length - 3, 3) + "00" + LaneNum + sid);
                // Most of the remaining fields are sent as empty strings, including the video
                // name; only the height, length and width limits below carry values.
                dict.Add("sV1Video", "");
                dict.Add("sSPImage", "");
                dict.Add("sSVImage", "");
                dict.Add("dLimitHeight", wi.memo10.ToDouble().ToString());
                dict.Add("dLimitLength", wi.memo8.ToDouble().ToString());
                dict.Add("dLimitSpeed", "");
                dict.Add("sHighestSpeed", "");
                dict.Add("dLimitWidth", wi.memo9.ToDouble().ToString());
                dict.Add("sPaImage", "");
                dict.Add("sHeadImage", "");
                dict.Add("sTaillightImage", "");
                dict.Add("TailImage", "");
                dict.Add("dRatiorWidth", "");
                dict.Add("sLaneName", "");
                dict.Add("dLimitWeight", "");
                dict.Add("nHeadWareCode", "");
                dict.Add("nTrailerWareCode", "");
                dict.Add("nTotalTrailers", "");
                dict.Add("IR", "");

                // Same ten-second window as the video range in GetDataUpload.
                dict.Add("violationStartTime", wi.weighing_time);
                dict.Add("violationEndTime", wi.weighing_time.ToDateTime().AddSeconds(10).ToString("yyyy-MM-ddTHH:mm:ss.fffZ"));

                LogHelper.Customize("开始上传照片信息：" +  dict.ToJson("yyyy-MM-ddTHH:mm:ss.fffZ".ToString()));

                // Timeout of 100000 ms. The reply must parse and carry ret 1 to return true;
                // otherwise the reply text is logged.
                var stringS = HttpHelper.PostFormDataCore(url, dict, listFileData, null, null, 100000);
                var obj = stringS.ToObject<Return>();
                if (obj != null)
                {
                    if (obj.ret == 1)
                    {
                        LogHelper.Customize("照片信息上传成功,返回值：" + stringS);
                        result = true;
                    }
                    else
                    {
                        LogHelper.Customize("照片信息上传失败,返回值：" + stringS);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("违规上传错误：" + e.Message);
            }

            return result;
        }

        #endregion

        #region GetPictureUpload 上传图片

        /// <summary>
        /// Posts each typed file separately to the picture endpoint, with its name, size in
        /// kilobytes and weighing time as form fields.
        /// </summary>
        public bool GetPictureUpload(List<GetUploadFile> fileList)
        {
            var result = false;
            try
            {
                var url = ApiDomain + UploadPicture;
                var dict = new Dictionary<string, string>();
                var stringJson = string.Empty;
                var allSucceeded = true;

                // Each file is posted alone. Every reply must report success for the result to be true.
                // An empty list leaves stringJson empty and the result false.
                foreach (GetUploadFile g in fileList)
                {
                    // The list and dictionary are rebuilt for each file, so each request carries
                    // exactly one file and its own fields.
                    var listFileData = new List<HttpHelper.FormDataFile>();
                    dict = new Dictionary<string, string>();
                    var file = new HttpHelper.FormDataFile();
                    dict.Add("filename", g.gFileName);
                    dict.Add("filelength", g.gLength.ToString());
                    dict.Add("sDateTime", g.sDateTime);
                    file.ParamName = "file";
                    file.FileName = g.gFileName;
                    file.Data = g.file;
                    listFileData.Add(file);

                    stringJson = HttpHelper.PostFormDataCore(url, dict, listFileData, null, null, 100000);
                    LogHelper.Customize("图片返回值" + stringJson);
                    var reply = stringJson.ToObject<Return>();
                    if (reply == null || reply.ret != 1)
                    {
                        allSucceeded = false;
                    }
                }

                LogHelper.Customize("请求到服务器的当前时间" + url);

                // The last reply is parsed again. Together with allSucceeded, a failure on any
                // file or an unparseable last reply keeps the result false.
                var obj = stringJson.ToObject<Return>();
                if (obj != null)
                {
                    if (obj.ret == 1 && allSucceeded)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                        LogHelper.Customize("图片上传失败" + stringJson);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions, including a null list, are logged and return false.
                LogHelper.Error("照片错误：" + e.Message);
            }

            return result;
        }

        #endregion

        #region UploadData 根据流水号获取上传所需数据

        /// <summary>
        /// Uploads one record by serial number h. A failed record post writes no picture status and
        /// leaves the record for a later ReUpload. On success, picture status becomes 1 if every
        /// file upload succeeded and 2 otherwise.
        /// </summary>
        private void UploadData(string h)
        {
            var fileMessage = new List<GetUploadFile>();
            var data = new Dictionary<string, string>();

            var weight_informationBLL = Weighing.BLL.weight_informationBLL.Instance;
            // GetJpgJSON looks the same record up again for each file.
            var wi = weight_informationBLL.Get(x => x.serial_number == h);


            string[] pictures = PictureManager.GetPicturesBySerialNumber(h); // 抓拍照片 pvp,sv1p,pap,spp
            string[] videoPath = (string[])Customize.Comm.VideoManager.GetVideoBySerialNumber(h); // 录像文件 mp4

            // Pictures come first and videos after, so entries are added in that order.
            var totalPath = pictures.Concat(videoPath);
            bool pictureUpload = false;

            // 照片数据
            fileMessage = new List<GetUploadFile>();
            data = new Dictionary<string, string>();
            // Tags are matched against the full path in this order, and a path matching none of
            // them is skipped. The mp4 test is separate, so one path can yield both an image entry
            // and a video entry.
            foreach (var picPath in totalPath)
            {
                if (picPath.Contains("zp"))
                {
                    GetUploadFile g_pv = GetJpgJSON(h, picPath, "_zp");
                    fileMessage.Add(g_pv);
                }
                else if (picPath.Contains("sv1sp"))
                {
                    GetUploadFile g_v1 = GetJpgJSON(h, picPath, "_sv1sp");
                    fileMessage.Add(g_v1);
                }
                else if (picPath.Contains("pasp"))
                {
                    GetUploadFile g_pa = GetJpgJSON(h, picPath, "_pasp");
                    fileMessage.Add(g_pa);
                }
                else if (picPath.Contains("zstp"))
                {
                    GetUploadFile g_sv = GetJpgJSON(h, picPath, "_zstp");
                    fileMessage.Add(g_sv);
                }

                if (picPath.Contains("mp4"))
                {
                    GetUploadFile g_video = GetJpgJSON(h, picPath, "_mp4");
                    fileMessage.Add(g_video);
                }
            }

            if (GetDataUpload(wi, fileMessage))
            {
                weight_informationBLL.UpdateZCStatus(h, 1, string.Empty);
                // With no files, pictureUpload stays false and picture status becomes 2.
                if (fileMessage.Count > 0)
                {
                    pictureUpload = GetPictureUpload(fileMessage);
                }

                //上传图片
                GetNowDataUpload(wi, fileMessage);

                if (pictureUpload)
                {
                    weight_informationBLL.UpdateZCPictureStatus(h, 1, string.Empty);
                }
                else
                {
                    weight_informationBLL.UpdateZCPictureStatus(h, 2, string.Empty);
                }
            }
            else
            {
                LogHelper.Customize("流水号：" + h + "上传失败,等待重传");
            }
        }

        #endregion

        #region GetJpgJSON 获得照片文件信息

        /// <summary>
        /// Reads one file and names it from weighing time, tag w, lane and sid. For example, _zp on
        /// lane 2 with sid S1 gives &lt;time&gt;.000Z/ePolice_zp_2_S1.jpg, and _mp4 gives
        /// ePolice_mp4Video_2_S1.mp4. The tag inside the name is what the upload methods later
        /// match on.
        /// </summary>
        private GetUploadFile GetJpgJSON(string h, string path, string w)
        {
            var weight_informationBLL = Weighing.BLL.weight_informationBLL.Instance;

            var fileInfo = (FileInfo)null;
            var wi = weight_informationBLL.Get(x => x.serial_number == h);

            var g = new GetUploadFile();
            if (w == "_mp4")
            {
                // Video bytes are read from the file as they are; images go through
                // KDImage.DecodeToBytes.
                g.file = StaticClass.FileToByte(path);
                g.gFileName = wi.weighing_time.ToDateTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ") + ".000Z/ePolice" +
                              w + "Video_" + LaneNum + "_" + sid + ".mp4";
            }
            else
            {
                g.file = KDImage.DecodeToBytes(path);
                g.gFileName = wi.weighing_time.ToDateTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ") + ".000Z/ePolice" +
                              w + "_" + LaneNum + "_" + sid + ".jpg";
            }

            g.sDateTime = wi.weighing_time.ToString();
            fileInfo = new FileInfo(path);
            if (fileInfo.Exists && fileInfo != null)
            {
                // The size is sent in whole kilobytes rounded up, e.g. 1500 bytes gives 2; a
                // missing file leaves gLength at its default.
                g.gLength = (int)Math.Ceiling(fileInfo.Length / 1024.0);
            }

            LogHelper.Customize(h + "," + path + ",拼接名字:" + w);
            return g;
        }

        #endregion

        #region ResetErrorZcUploadState 重置上传状态

        private void ResetErrorZcUploadState()
        {
            //10分钟后, 不是1111111错误的, 应该是发送还没成功的, 而且未完全成功的, 进行重新发送
            if (DateTime.Now > SafeProductTimer.AddMinutes(10))
            {
                // The value returned by the reset is only logged.
                var Row = weight_informationBLL.ResetErrorZcUploadState();
                LogHelper.Customize(string.Format("ret={0}", Row));
            }
        }

        #endregion

        #region GetCarColor 车牌颜色  

        /// <summary>
        /// Maps the plate color text to a code: 0 stays 0, the blue, yellow and black plate names
        /// give 1, 2 and 3, and anything else, including null, gives 255.
        /// </summary>
        public int GetCarColor(string carColor)
        {
            var itype = 0xff;
            switch (carColor)
            {
                case "0":
                    itype = 0;
                    break;
                case "蓝牌":
                    itype = 1;
                    break;
                case "黄牌":
                    itype = 2;
                    break;
                case "黑牌":
                    itype = 3;
                    break;
                default:
                    itype = 0xff;
                    break;
            }

            return itype;
        }

        #endregion

        #region TrustAllCertificates https 证书校验

        /// <summary>
        /// Changes settings for all ServicePointManager-based connections in the process. The
        /// callback accepts a server certificate only when no policy errors were reported,
        /// Expect100Continue is enabled, and TLS 1.2 is the only protocol allowed.
        /// </summary>
        public void TrustAllCertificates()
        {
            ServicePointManager.ServerCertificateValidationCallback =
                (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        #endregion

        #region SendSiteHeartTask 安监平台发送心跳定时任务

        /// <summary>
        /// Starts a repeating timer that calls TimerElapsed every HeartTime milliseconds on a
        /// thread-pool thread, with no first call at start-up.
        /// </summary>
        private void SendSiteHeartTask()
        {
            System.Timers.Timer t = new System.Timers.Timer();
            t.Elapsed += new System.Timers.ElapsedEventHandler(TimerElapsed); //到达时间的时候执行事件；
            t.Interval = HeartTime; //设置间隔时间；
            t.AutoReset = true; //设置是执行一次（false）还是一直执行(true)；
            t.Enabled = true;
        }

        #endregion

        #region SendSiteHeart 发送站点在线信号

        /// <summary>
        /// Posts the station id, name and current local time as JSON. A reply whose ret is not 1 is
        /// logged; an unparseable reply is ignored, and exceptions are logged so the timer keeps
        /// running.
        /// </summary>
        private void TimerElapsed(object source, ElapsedEventArgs e)
        {
            try
            {
                var url = ApiDomain + SendSiteHeart;
                SendSiteHeartBean heartBean = new SendSiteHeartBean();
                heartBean.sid = sid;
                heartBean.siteName = siteName;
                heartBean.dateTime = DateTime.Now.ToString();

                string str = heartBean.ToJson("yyyy-MM-ddTHH:mm:ss.fffZ");
                LogHelper.Customize("站点心跳请求：" + str);
                var data = HttpHelper.PostText(url, str);

                var obj = data.ToObject<Return>();
                if (obj != null)
                {
                    if (obj.ret != 1)
                    {
                        LogHelper.Customize("站点心跳请求返回值：" + data);
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.Error("She'fa'diTimeError:" + exception.Message);
            }
        }

        #endregion


        #region init()

        /// <summary>
        /// Sets the HTTPS settings, turns on the base class retry flag, and starts the heartbeat
        /// once, guarded by the static init flag.
        /// </summary>
        private QuavaVan()
        {
            TrustAllCertificates();
            ReuploadEnable = true; //开启重传

            if (!init)
            {
                SendSiteHeartTask();
                init = true;
            }
        }

        #endregion
    }
}
