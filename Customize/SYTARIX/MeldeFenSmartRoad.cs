/*
 * Sends finished weighing records and their camera pictures to an external platform over HTTP, and
 * tracks the outcome in two upload states per record. After a record is saved, its weigh data is
 * posted in the background. If that succeeds and the record's picture state is still Await, its
 * pictures are posted next. ReUpload retries both kinds in batches read from the database. Every
 * post goes through UploadTestData, which wraps the items in a signed request envelope and logs a
 * masked copy of the exchange. The photo URLs in the weigh record and the photo names sent with
 * the pictures are built from the same serial-based folder path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Weighing;
using Weighing.Entity;

namespace Customize.SYTARIX
{
    /// <summary>
    /// renmerix
    /// </summary>
    [CustomizeKey("79F64B2D-371D-4BB6-B003-1C6943EAF321", "renmerix", IsPublic = true)]
    public class MeldeFenSmartRoad : CustomizerBase
    {
        static MeldeFenSmartRoad s_instance;
        readonly Weighing.BLL.weight_informationBLL bll = Weighing.BLL.weight_informationBLL.Instance;
        /// <summary>
        /// Starts an hour in the past, so the first ReUpload call already passes the ten-minute
        /// check and calls the reset at once.
        /// </summary>
        DateTime m_LastRestConfigTime = DateTime.Now.AddHours(-1);
        /// <summary>
        /// Base URL for attachment paths. The serial-derived folder and a fixed file name are
        /// appended to it, both for the weigh record's photo fields and for each uploaded picture's
        /// photoName.
        /// </summary>
        const string FileHttpPath = "http://203.0.113.218:8088/ZY3/attach/";
        public MeldeFenSmartRoad()
        {
        }
        static readonly object locker = new object();
        public static MeldeFenSmartRoad Instance
        {
            get
            {
                // Double-checked locking. The outer check skips the lock once the instance exists,
                // and the inner check stops two threads that both saw null from each creating an
                // instance.
                if (s_instance == null) { lock (locker) { if (s_instance == null) { s_instance = new MeldeFenSmartRoad(); } } }
                return s_instance;
            }
        }
        /// <summary>
        /// 信息交换平台域名
        /// </summary>
        [Option("SYTARIXApiDomain")]
        public string ApiDomain
        { get; set; } = "http://platform.example:10237";
        /// <summary>
        /// 地磅称重信息
        /// </summary>
        [Option("SYTARIXApiApiUploadWeigh")]
        public string ApiUploadWeigh { get; set; } = "/api/ticket/addTicket";
        /// <summary>
        /// 上传图片
        /// </summary>
        [Option("SYTARIXApiUploadPicture")]
        public string ApiUploadPicture { get; set; } = "/api/ticket/addTicketAttach";
        [Option("SYTARIXApiAccount")]
        public string ApiAccount { get; set; } = "YOUR_ACCOUNT";
        [Option("SYTARIXApiSecret")]
        public string ApiSecret { get; set; } = "YOUR_API_SECRET";
        [Option("SYTARIXApiToken")]
        public string ApiToken { get; set; } = "YOUR_API_TOKEN";

        /// <summary>
        /// 地磅PC端的唯一认证ID
        /// </summary>
        public string ApiClientTicketId { get; private set; } = "YOUR_CLIENT_TICKET_ID";

        #region HttpApi
        public override CustomizeSavedResponse ProcessAfterSaving(string serialNumber)
        {
            // The upload runs on a thread-pool task, so saving returns at once without waiting on
            // the network. Null is returned immediately, and upload results show up only in the
            // record's upload states and the log.
            Task.Run(delegate { UploadWeighInfo(serialNumber); });
            return null;
        }
        public override void ReUpload()
        {
            try
            {
                // Called on every retry pass, but it acts at most once per ten minutes.
                ResetErrorUploadState();
                // Weigh data comes first. Each serial goes through the full UploadWeighInfo path,
                // which can also post that record's pictures when the weigh upload succeeds.
                var input = bll.GetZcUploadSerialNumbers(100, true);
                int? length = input?.Count();
                if (length > 0)
                {
                    TraceLog($"获取上传数据{length}");
                    foreach (var item in input)
                    {
                        UploadWeighInfo(item);
                    }
                }
                // A second batch is fetched by picture-upload state and sent picture-only.
                // UploadPicutre itself skips any record whose picture state is not Await.
                input = bll.GetUploadSerialsByZcState2(100, true);
                length = input?.Count();
                if (length > 0)
                {
                    TraceLog($"获取上传图片{length}");

                    foreach (var serial in input)
                    {
                        var i1 = bll.GetModelByNo(serial);
                        UploadPicutre(i1);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the whole pass, so the remaining serials in the batch wait for
                // the next call.
                ErrorLog("补传异常" + ex.Message);
            }
        }
        void ResetErrorUploadState()
        {
            // Example: with the last reset at 10:00, a call at 10:05 does nothing, while a call at
            // 10:11 (11 minutes later) updates the timestamp and calls the reset.
            if ((DateTime.Now - m_LastRestConfigTime).TotalMinutes > 10)
            {
                m_LastRestConfigTime = DateTime.Now;
                bll.ResetErrorZcUploadState();
            }
        }
        /// <summary>
        /// 上传称重
        /// </summary>
        /// <param name="sn"></param>
        public void UploadWeighInfo(string sn)
        {
            // Checks run in this order: a non-blank serial, complete credentials, a configured
            // weigh path, then a record that exists with status finish in any letter case. When
            // the record or its status is null, the method returns without changing any state.
            if (string.IsNullOrWhiteSpace(sn))
            {
                return;
            }
            if (!UploadTestProperties())
            {
                TraceLog("启动全国重点营运车辆联网联控平台数据上传失败");
                return;
            }
            if (string.IsNullOrWhiteSpace(this.ApiUploadWeigh))
            {
                TraceLog("配置信息“基础上传地址”不能为空，请找厂家");
                return;
            }
            var wi = bll.GetModelByNo(sn);
            if (wi?.data_status?.ToLower() != "finish")
            {
                return;
            }
            BhwsrWeigh input = UploadTestWeighItem(wi);
            BhwsrWeigh[] items = new BhwsrWeigh[] { input };
            // Trailing slashes are trimmed from the domain and the path is appended unchanged, so
            // the configured path must start with a slash, as its default does.
            string requestAddr = ApiDomain.Trim('/') + ApiUploadWeigh;
            string response = UploadTestData(requestAddr, items);
            // A null or blank response means the post threw or returned nothing, because
            // UploadTestData logs and swallows exceptions. That case is recorded as Unkonwn rather
            // than Error.
            if (!string.IsNullOrWhiteSpace(response))
            {
                var responseObj = response.DeserializeObject<ValdelinResponse>();
                if (responseObj?.success == true)
                {
                    TraceLog(sn + "上传成功");
                    SetZcUploadState(sn, ThirdUploadState.Finish);
                    // A missing picture state counts as 0 through GetValueOrDefault. Pictures
                    // follow only an accepted weigh upload.
                    if (wi.uploadZcState2.GetValueOrDefault() == (int)ThirdUploadState.Await)
                    {
                        UploadPicutre(wi);
                    }
                }
                else
                {
                    TraceLog(sn + "上传失败，" + responseObj?.msg);
                    SetZcUploadState(sn, ThirdUploadState.Error);
                }
            }
            else
            {
                SetZcUploadState(sn, ThirdUploadState.Unkonwn);
                TraceLog(sn + "上传超时");
            }

        }
        public void UploadPicutre(weight_informationEntity wi)
        {
            string sn = wi.serial_number;
            // Uses the same credential check as the weigh upload.
            if (string.IsNullOrWhiteSpace(sn) || !UploadTestProperties())
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(this.ApiUploadPicture))
            {
                TraceLog("配置信息“基础上传图片地址”不能为空，请找厂家");
                return;
            }
            if (((int?)wi.uploadZcState2).ToInt32() != (int)ThirdUploadState.Await)
            {
                return;
            }
            // When no photos are found, the record is marked NoneSchedule, so later calls skip it
            // because its state is no longer Await.
            var wps = GetSerialPictures(wi)?.Photos;
            if (wps == null || wps.Count() <= 0)
            {
                SetZcUploadState2(sn, ThirdUploadState.NoneSchedule);
                TraceLog(sn + "没有找到图片");
                return;
            }
            string requestAddr = ApiDomain.Trim('/') + ApiUploadPicture;
            // All photos of the record go in one request. The response is read as in
            // UploadWeighInfo, but the outcome is written to the picture state.
            string response = UploadTestData(requestAddr, wps);
            if (!string.IsNullOrWhiteSpace(response))
            {
                var responseObj = response.DeserializeObject<ValdelinResponse>();
                if (responseObj?.success == true)
                {
                    TraceLog(sn + "图片上传成功");
                    SetZcUploadState2(sn, ThirdUploadState.Finish);
                }
                else
                {
                    TraceLog(sn + "图片上传失败，" + responseObj?.msg);
                    SetZcUploadState2(sn, ThirdUploadState.Error);
                }
            }
            else
            {
                SetZcUploadState2(sn, ThirdUploadState.Unkonwn);
                TraceLog(sn + "上传超时");
            }
        }
        string UploadTestData<TItems>(string requestAddress, IEnumerable<TItems> dataItems)
        {
            // Returns the raw response text. It returns null when dataItems is null or when the
            // post itself throws. An exception raised after the post still returns the text
            // already received.
            string response = null;
            try
            {
                if (dataItems != null)
                {
                    DateTime time = DateTime.Now;
                    // ts is the call time as 14 digits, year through second. The same DateTime
                    // value also feeds the signature.
                    string ts = time.ToString("yyyyMMddHHmmss");
                    // The signature covers the serialized item list. That same JSON text is stored
                    // in dataItems, so it becomes an escaped string inside the envelope's JSON.
                    string sn = CreateSignature(time, dataItems.SerializeObject());
                    ValdelinRequest request = new ValdelinRequest()
                    {
                        pno = ApiAccount,
                        tn = ApiToken,
                        ts = ts,
                        sn = sn,
                        dataItems = dataItems.SerializeObject()
                    };
                    string jsonData = request.SerializeObject();
                    response = HttpHelper.PostText(requestAddress, jsonData, HttpContentType.app_json);
                    // Only picture uploads match this cast. Weigh items are BhwsrWeigh and skip
                    // the rewrite.
                    var items1 = dataItems as IEnumerable<ElratroPictureData>;
                    if (items1 != null)
                    {
                        // Rewrites the photo fields on the same objects that were just posted, so
                        // the log line shows only each image's length. This happens after the
                        // post, so the platform has already received the full Base64.
                        TestPropertyPictureToBase64Count(items1);
                        request.dataItems = dataItems.SerializeObject();
                        jsonData = request.SerializeObject();
                    }
                    // The token is masked and the envelope is serialized again for the log line,
                    // which overwrites the jsonData built in the previous step.
                    request.tn = "******";
                    jsonData = request.SerializeObject();
                    // The log tag is the last URL segment, for example addTicket for the default
                    // weigh path.
                    TraceLog($"上传下载数据,{requestAddress.Split('/').LastOrDefault()}:" + jsonData + "\r\n" + "收到：" + response);
                }

            }
            catch (Exception ex)
            {
                ErrorLog("上传请求异常：" + ex.Message);
            }
            return response;
        }

        void TestPropertyPictureToBase64Count(IEnumerable<ElratroPictureData> items1)
        {
            if (items1 != null && items1.Count() > 0)
            {
                foreach (var item in items1)
                {
                    // Example: a 12000-character Base64 photo becomes a message containing 12000.
                    // A null photo leaves the number blank.
                    item.photo = $"图片从Base64转换压缩得到{item.photo?.Length}位Base64字符";
                }
            }
        }
        #endregion
        #region 扩展
        public string CreateSignature(DateTime time, string data)
        {
            // MD5 over the secret, then the DateTime in its default ToString form, then the
            // serialized data, encoded as UTF-8.
            return Weighing.Comm.Md5Helper.GetMD5String($"{ApiSecret}{time}{data}", Encoding.UTF8);
        }
        BhwsrWeigh UploadTestWeighItem(Weighing.Entity.weight_informationEntity input)
        {
            BhwsrWeigh item = null;
            // Returns null for a record that is not finished, or when building the item throws;
            // the exception is logged.
            if (input?.data_status == "finish")
            {
                try
                {
                    string ticketSn = input.serial_number;
                    string stationId = input.stationid;
                    if (string.IsNullOrWhiteSpace(stationId))
                    {
                        stationId = this.Options.stationid;
                    }
                    // The folder path comes from the serial: characters 0–3, then 4–5, then 6–7,
                    // then the whole serial. For example, ABCDEFGH9 gives ABCD/EF/GH/ABCDEFGH9/
                    // under the base URL. A serial shorter than 8 characters throws here and is
                    // caught below.
                    string pptr = FileHttpPath + ticketSn.Substring(0, 4) + "/" + ticketSn.Substring(4, 2) + "/" + ticketSn.Substring(6, 2) + "/" + ticketSn + "/";
                    // Dashes are removed from id. ticketSn is the serial with 01 appended, which
                    // matches the picture ticketSn in GetSerialPictures. addTime falls back to the
                    // gross time when there is no tare time. The photo file numbers 1–4 match the
                    // ones used for the uploaded pictures.
                    var rInput = new BhwsrWeigh()
                    {
                        id = input.id.Replace("-", string.Empty),
                        ticketSn = input.serial_number + "01",
                        stationName = this.Options.StationName,
                        clientTicketId = ApiClientTicketId,
                        stationId = stationId.ToInt32(),
                        lorryNumber = input.car_number,
                        roughWeight = input.gross_weight?.ToString(),
                        tareWeight = input.tare_weight?.ToString(),
                        netWeight = input.net_weight?.ToString(),
                        roughTime = input.gross_weight_time,
                        addTime = input.tare_weight_time ?? input.gross_weight_time,
                        photoLorryNumber = pptr + "1.jpg",
                        photoFront = pptr + "4.jpg",
                        photoGoods = pptr + "3.jpg",
                        photoBehind = pptr + "2.jpg",
                    };
                    item = rInput;
                }
                catch (Exception ex)
                {
                    ErrorLog("构建平台要求的数据格式出现异常：" + ex.Message);
                }
            }
            return item;
        }
        bool UploadTestProperties()
        {
            // Checks the domain, account, secret and client ticket id in that order, and logs only
            // the first blank one.
            bool resulte = true;
            if (string.IsNullOrWhiteSpace(this.ApiDomain))
            {
                resulte = false;
                TraceLog("配置“域名”不能空");
            }
            else if (string.IsNullOrWhiteSpace(this.ApiAccount))
            {
                resulte = false;
                TraceLog("配置“用户名”不能空");
            }
            else if (string.IsNullOrWhiteSpace(ApiSecret))
            {
                resulte = false;
                TraceLog("配置“密钥”不能空");
            }
            else if (string.IsNullOrWhiteSpace(ApiClientTicketId))
            {
                resulte = false;
                TraceLog("配置“车辆唯一认证ID”不能空");
            }

            return resulte;
        }
        BwhWeighPictures GetSerialPictures(Weighing.Entity.weight_informationEntity wi)
        {
            // Returns an object even for a blank serial or on error. Any slot without a matching
            // file is left as an empty picture object.
            BwhWeighPictures item = new BwhWeighPictures();
            string sn = wi?.serial_number;
            if (!string.IsNullOrWhiteSpace(sn))
            {
                try
                {
                    string pptr = FileHttpPath + sn.Substring(0, 4) + "/" + sn.Substring(4, 2) + "/" + sn.Substring(6, 2) + "/" + sn + "/";
                    // No image is read unless the picture store lists files for the serial.
                    var paths = PictureManager.GetFileListBySerial(sn, this.Options.PicturePath);
                    if (paths != null && paths.Count() > 0)
                    {
                        string stationid1 = wi.stationid;
                        if (string.IsNullOrWhiteSpace(stationid1)) { stationid1 = this.Options.stationid; }


                        // When any file ends with the full-scene suffix, only medium-scene files
                        // are kept, so the camera lookups below choose among those.
                        if (paths.Any(t => t.EndsWith(Weighing.ConfigKeys.CameraPosion.FullScene))) { paths = paths.Where(t => t.EndsWith(Weighing.ConfigKeys.CameraPosion.MediumScene)); }
                        string path = null;
                        string ticketSn = sn + "01";
                        // Camera-to-slot mapping: Front to lorry number (1.jpg), Side1 to front
                        // (4.jpg), Side2 to behind (2.jpg), Bonnet to goods (3.jpg). The first
                        // matching file wins.
                        path = paths.FirstOrDefault(t => t.EndsWith(Weighing.ConfigKeys.CameraPosion.Front));
                        if (path != null)
                        {
                            item.PhotoLorryNumber.ticketSn = ticketSn;
                            item.PhotoLorryNumber.stationId = stationid1;
                            item.PhotoLorryNumber.photoName = pptr + "1.jpg";
                            item.PhotoLorryNumber.photo = KDImage.DecodeToBase64(path);
                        }
                        path = paths.FirstOrDefault(t => t.EndsWith(Weighing.ConfigKeys.CameraPosion.Side1));
                        if (path != null)
                        {
                            item.PhotoFront.ticketSn = ticketSn;
                            item.PhotoFront.stationId = stationid1;
                            item.PhotoFront.photoName = pptr + "4.jpg";
                            item.PhotoFront.photo = KDImage.DecodeToBase64(path);
                        }
                        path = paths.FirstOrDefault(t => t.EndsWith(Weighing.ConfigKeys.CameraPosion.Side2));
                        if (path != null)
                        {
                            item.PhotoBehind.ticketSn = ticketSn;
                            item.PhotoBehind.stationId = stationid1;
                            item.PhotoBehind.photoName = pptr + "2.jpg";
                            item.PhotoBehind.photo = KDImage.DecodeToBase64(path);
                        }
                        path = paths.FirstOrDefault(t => t.EndsWith(Weighing.ConfigKeys.CameraPosion.Bonnet));
                        if (path != null)
                        {
                            item.PhotoGoods.ticketSn = ticketSn;
                            item.PhotoGoods.stationId = stationid1;
                            item.PhotoGoods.photoName = pptr + "3.jpg";
                            item.PhotoGoods.photo = KDImage.DecodeToBase64(path);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure partway through leaves the earlier slots filled and the later ones
                    // empty.
                    ErrorLog(sn + "查找图片出错" + ex.Message);
                }
            }
            return item;
        }

        int SetZcUploadState2(string sn, ThirdUploadState state)
        {
            // Writes the picture upload state to its own column, separate from the weigh state set
            // by SetZcUploadState, and returns the BLL's result unchanged.
            return bll.UpdateField(sn, nameof(weight_informationEntity.uploadZcState2), state.ToInt32());
        }
        #endregion
    }
}
