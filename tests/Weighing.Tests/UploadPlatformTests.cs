using System;
using System.Linq;
using Stubs.Platform;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>Platform uploaders and the cloud ticket upload, each against the stand-in platform server.</summary>
    public class UploadPlatformTests
    {
        public UploadPlatformTests()
        {
            TestDatabases.Use();
        }

        /// <summary>A saved ticket (no date in its number: GenSerialNumber continues from serials with today's date).</summary>
        private static weight_informationEntity SaveTicket(string plate, Action<weight_informationEntity> more = null)
        {
            var now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var record = new weight_informationEntity
            {
                serial_number = "UP" + Guid.NewGuid().ToString("N").Substring(0, 10), car_number = plate, variety = "碎石",
                consigner = "发货甲", consignee = "收货乙", gross_weight = 46000m, tare_weight = 16000m, net_weight = 30000m,
                first_weighing_time = now, second_weighing_time = now, weighing_time = now, update_time = now,
                gross_weighman = "张三", data_status = "complete"
            };
            more?.Invoke(record);
            weight_informationBLL.Instance.Save(record);
            return record;
        }

        /// <summary>The value read once it is the expected one (uploaders mark records on their own threads), else the last one read within 5 s.</summary>
        private static string Eventually(string expected, Func<object> read)
        {
            string value = null;
            for (int i = 0; i < 50 && (value = Convert.ToString(read())) != expected; i++) System.Threading.Thread.Sleep(100);
            return value;
        }

        /// <summary>A stored picture of the ticket: root/yyyy/yyyyMM/yyyyMMdd-style folders from the serial number's first 4, 6 and 8 characters.</summary>
        private static void StoreFile(string root, string sn, string name, byte[] bytes)
        {
            var folder = System.IO.Path.Combine(root, sn.Substring(0, 4), sn.Substring(0, 6), sn.Substring(0, 8));
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(folder, name), bytes);
        }

        /// <summary>
        /// Cloud ticket upload (the 60 s pass UploadServices runs with the cloud platform on): the
        /// pass reads today's waiting tickets from the platform view, signs in and sends the ticket
        /// with the platform's field names under the token; the ticket is then marked sent (upload_flag 0).
        /// </summary>
        [Fact]
        public void CloudUploadSendsWaitingTicketAndMarksIt()
        {
            using (new ServicesTests.KeptOptions())
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Require("api/weight", "station_id", "weighingcode", "c_licence", "gross_weight");
                var opt = SysOptions.Instance;
                opt.DordadorURL = server.BaseUrl;
                opt.DordadorStationId = "ST09";
                opt.DordadorUserName = "user9";
                opt.DordadorApiUploadWeight = "/api/weight";
                opt.DordadorUpLoadData = true;
                opt.DordadorUpLoadPicture = false;
                opt.DordadorUpLoadVideo = false;
                opt.UploadCenterWeight = false;
                var ticket = SaveTicket("粤C10001", r => r.upload_flag = 1);
                KdYunUpload.Instance.ResetTokenV1();

                UploadServices.CloudUpload();

                var sent = server.WaitFor("api/weight");
                Assert.Equal(PlatformServer.Token, sent.Fields["sign"]);
                Assert.Equal(ticket.serial_number, sent.Fields["weighingcode"]);
                Assert.Equal("粤C10001", sent.Fields["c_licence"]);
                Assert.Equal("ST09", sent.Fields["station_id"]);
                Assert.Equal(46000m, decimal.Parse(sent.Fields["gross_weight"]));
                Assert.Equal(0, weight_informationBLL.Instance.GetModelByNo(ticket.serial_number).upload_flag);
            }
        }

        /// <summary>
        /// Exit record uploader (UpLoadDGCTData, chosen by CzUploadPlatform): when the second
        /// weighing is saved, the join hands it the finished ticket and it posts the task number,
        /// exit time, plate and plate colour to the upload address.
        /// </summary>
        [Fact]
        public void ExitRecordUploaderSendsFinishedTicket()
        {
            using (new ServicesTests.KeptOptions())
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Require("dgct", "weighTaskId", "exitTime", "plate");
                var opt = SysOptions.Instance;
                opt.CzUploadUrlFile = server.BaseUrl + "dgct";
                opt.CzUploadPlatform = "UpLoadDGCTData";
                var ticket = SaveTicket("粤C20002", r => r.memo1 = "黄色");
                try
                {
                    UploadServices.Start();
                    UploadServices.Saved(ticket.serial_number, false);

                    var sent = server.WaitFor("dgct");
                    Assert.Equal(ticket.serial_number, sent.Fields["weighTaskId"]);
                    Assert.Equal("粤C20002", sent.Fields["plate"]);
                    Assert.Equal("黄色", sent.Fields["plateType"]);
                    Assert.Equal(ticket.weighing_time, sent.Fields["exitTime"]);
                    Assert.Equal("3", sent.Fields["useflag"]);
                }
                finally
                {
                    UploadServices.Stop();
                }
            }
        }

        /// <summary>
        /// Shaanxi (Hikvision) uploader: started, it signs in with the terminal number (its token
        /// names the app key as username and the realm as realm) and keeps alive with the cookie
        /// the platform hands out; the finished ticket goes out as the multipart vehicle record
        /// (recognition result built from the ticket, plus its stored pictures); the platform's
        /// success marks it uploaded (uploadZcState 1); a ticket without axle count (memo2) goes out
        /// with 2 axles. A sign-in the platform keeps answering with bad data ends after its retries
        /// (the keep-alive signs in again).
        /// </summary>
        [Fact]
        public void HikVisionUploaderSendsTicketWithPicturesAndMarksIt()
        {
            using (new ServicesTests.KeptOptions())
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Answer("hik/vehiclePic", "{\"success\":true,\"errCode\":\"0\"}");
                server.Answer("hik/auth", "{\"success\":true,\"payload\":{\"Cookie\":\"HIK-C1\"}}");
                server.Answer("hik/alive", "{\"errCode\":\"0\"}");
                var dir = System.IO.Path.Combine(TestDatabases.Folder, "hikimg") + "/";
                var opt = SysOptions.Instance;
                opt.HikVisionImgUrlPath = server.BaseUrl + "hik/auth";
                opt.HikVisionAliveUrlPath = server.BaseUrl + "hik/alive";
                opt.HikVisionTerminalNo = "T-61";
                opt.HikVisionGetVehiclePicPostDataUrl = server.BaseUrl + "hik/vehiclePic";
                opt.HikVisionImgBaseDir = dir;
                opt.HikVisionCountryCode = "610100";
                opt.HikVisionAppKey = "AK-61";
                opt.HikVisionAppRealm = "R-61";
                opt.CzUploadPlatform = "UpLoadHikVisionzcData";
                var ticket = SaveTicket("陕A30003", r => { r.memo1 = "蓝色"; r.memo2 = "2轴"; });
                var sn = ticket.serial_number;
                var picture = System.Text.Encoding.UTF8.GetBytes(Convert.ToBase64String(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }));
                StoreFile(dir, sn, sn + "_1.json", GZipUtils.Compress(picture));
                try
                {
                    UploadServices.Start();
                    Assert.Equal("T-61", server.WaitFor("hik/auth").Fields["terminalNo"]);
                    Assert.Equal("HIK-C1", server.WaitFor("hik/alive").Headers["Cookie"]);
                    var token = server.Received.First(r => r.Path == "hik/auth" && r.Headers.ContainsKey("Authorization")).Headers["Authorization"];
                    Assert.Contains("username=\"AK-61\"", token);
                    Assert.Contains("realm=\"R-61\"", token);
                    UploadServices.Saved(sn, false);

                    var sent = server.WaitFor("hik/vehiclePic");
                    Assert.Contains("\"value\":\"陕A30003\"", sent.Fields["vehicleInfo"]);
                    Assert.Contains("\"enterX\":\"610100\"", sent.Fields["vehicleInfo"]);
                    Assert.Contains("\"weight\":46.0", sent.Fields["vehicleInfo"]);
                    Assert.Equal("1", Eventually("1", () => weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState));

                    var bare = SaveTicket("陕A30004").serial_number;
                    StoreFile(dir, bare, bare + "_1.json", GZipUtils.Compress(picture));
                    UploadServices.Saved(bare, false);
                    Assert.Equal("1", Eventually("1", () => weight_informationBLL.Instance.GetModelByNo(bare).uploadZcState));
                    Assert.Contains("\"axleNum\":2", server.Received.Last(r => r.Path == "hik/vehiclePic").Fields["vehicleInfo"]);

                    server.Answer("hik/auth", "no json");
                    var signIn = new System.Threading.Thread(() => Weighing.Pribera.UpLoadHikVisionzcData.Instance.PostAuth()) { IsBackground = true };
                    signIn.Start();
                    Assert.True(signIn.Join(15000));
                }
                finally
                {
                    UploadServices.Stop();
                }
            }
        }

        /// <summary>
        /// Starts the upload services and waits for the request on a thread with a message queue,
        /// as the main window's thread (its message loop ticks the uploaders' Windows Forms timers;
        /// a timer enabled on a thread without a queue does not start).
        /// </summary>
        private static PlatformServer.Request StartAndPumpUntil(PlatformServer server, string path)
        {
            System.Windows.Forms.Application.DoEvents();
            UploadServices.Start();
            return PumpUntil(server, path);
        }

        /// <summary>Lets the Windows Forms timers of the uploaders tick (as the main window's message loop does) until the request comes.</summary>
        internal static PlatformServer.Request PumpUntil(PlatformServer server, string path, int timeoutMs = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            PlatformServer.Request request;
            while ((request = server.Received.FirstOrDefault(r => r.Path == path)) == null && DateTime.Now < end)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            return request;
        }

        /// <summary>
        /// Road-administration data centre (UpLoadYsData, chosen by CzUploadPlatform): once started,
        /// its timer asks the centre for the session with the station's authorization code in the
        /// path and the request time. (The class sends no weighing record.)
        /// </summary>
        [Fact]
        public void RoadDataCentreUploaderAsksForSession()
        {
            using (new ServicesTests.KeptOptions())
            using (var server = new PlatformServer())
            {
                server.Start();
                var opt = SysOptions.Instance;
                opt.CzUploadUrl = server.BaseUrl;
                opt.ZCAuthorizeId = "YS-AUTH";
                opt.CzUploadPlatform = "UpLoadYsData";
                try
                {
                    var ask = StartAndPumpUntil(server, "dms-api/system/server/sessionIds/YS-AUTH");
                    Assert.NotNull(ask);
                    Assert.True(DateTime.TryParse(ask.Fields["C-DATETIME"], out _));
                }
                finally
                {
                    UploadServices.Stop();
                }
            }
        }

        /// <summary>
        /// 众成 dynamic-scale uploader (UpLoadHltwData, chosen by CzUploadPlatform): its timer picks
        /// the ticket still marked waiting (ReportTime = HltwIsupdate), signs in, sends the vehicle
        /// record built from the ticket under the token and stamps ReportTime with the upload date.
        /// </summary>
        [Fact]
        public void HltwUploaderSendsWaitingTicketAndStampsIt()
        {
            using (new ServicesTests.KeptOptions())
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Answer("hltw/login", "{\"Code\":0,\"Token\":\"hl-token\",\"ExpiresTime\":\"2099-01-01 00:00:00\"}");
                var opt = SysOptions.Instance;
                opt.HltwIP = server.BaseUrl + "hltw";
                opt.HltwLogin = "login";
                opt.HltwDiBangCheng = "scale";
                opt.HltwIsupdate = "0";
                opt.HltwIsOpen = true;
                opt.HltwUserName = "hl";
                opt.CzUploadPlatform = "UpLoadHltwData";
                var ticket = SaveTicket("粤C40004", r =>
                {
                    r.SN = r.serial_number; r.TrainPlateNumber = r.car_number; r.GoodsName = "碎石"; r.WeighType = "公车";
                    r.First = 46000m; r.Second = 16000m; r.Net = 30000m; r.FirstWeightTime = r.first_weighing_time; r.SecondWeightTime = r.second_weighing_time;
                    r.ReportTime = "0";
                });
                try
                {
                    var sent = StartAndPumpUntil(server, "hltw/scale");
                    Assert.NotNull(sent);
                    Assert.Equal("hl", server.WaitFor("hltw/login").Fields["username"]);
                    Assert.Equal("Basic hl-token", sent.Headers["Authorization"]);
                    Assert.Contains("\"Rule\":\"" + ticket.serial_number + "\"", sent.Body);
                    Assert.Contains("\"Plate\":\"粤C40004\"", sent.Body);
                    Assert.Contains("\"Wttype\":\"1\"", sent.Body);
                    Assert.Contains("\"Net\":30000.0", sent.Body);
                    var today = DateTime.Now.ToString("yyyy-MM-dd");
                    Assert.Equal(today, Eventually(today, () => weight_informationBLL.Instance.GetModelByNo(ticket.serial_number).ReportTime));
                }
                finally
                {
                    UploadServices.Stop();
                }
            }
        }

        /// <summary>
        /// Fuzhou overload uploader (UpLoadFgzcData, chosen by CzUploadPlatform): its timer's scan
        /// picks the station's waiting ticket of today, uploads its picture, then the vehicle
        /// record built from the ticket (plate, weight, axles, lane, picture address); the
        /// platform's "000000" marks it uploaded (UploadState 1).
        /// </summary>
        [Fact]
        public void FuzhouUploaderSendsTodaysTicketWithPictureAndMarksIt()
        {
            using (new ServicesTests.KeptOptions())
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Answer("fgzc/picture", "{\"succeed\":true,\"path\":\"/p/1.jpg\"}");
                server.Answer("fgzc/data", "000000");
                var opt = SysOptions.Instance;
                opt.CzUploadUrl = server.BaseUrl + "fgzc/data";
                opt.CzUploadUrlFile = server.BaseUrl + "fgzc/picture";
                opt.stationid = "ST07";
                opt.LaneNum = "2";
                opt.IsUpLoadData = true;
                opt.PicturePath = System.IO.Path.Combine(TestDatabases.Folder, "fgzc") + "/";
                opt.CzUploadPlatform = "UpLoadFgzcData";
                try
                {
                    System.Windows.Forms.Application.DoEvents();
                    UploadServices.Start();
                    var ticket = SaveTicket("闽A50005", r =>
                    {
                        r.WEIGHINFO = r.serial_number; r.CarName = r.car_number; r.Weight = 46000m; r.cl = "3轴";
                        r.WeightDateTime = r.weighing_time; r.Station = "ST07"; r.UploadState = 0; r.memo_fgz = "0";
                    });
                    var sn = ticket.serial_number;
                    StoreFile(opt.PicturePath, sn, sn + ".CloseUp.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
                    Weighing.Pribera.PublicUploadDataCommClass.count = 0; // the pass runs once a minute: its turn now

                    var sent = PumpUntil(server, "fgzc/data");
                    Assert.Equal(sn + "_CloseUp.jpg", server.WaitFor("fgzc/picture").Fields["fileName"]);
                    Assert.Contains("\"carPlateNum\":\"闽A50005\"", sent.Fields["requestParameter"]);
                    Assert.Contains("\"weight\":46000.0", sent.Fields["requestParameter"]);
                    Assert.Contains("\"axle\":3", sent.Fields["requestParameter"]);
                    Assert.Contains("\"trackNo\":2", sent.Fields["requestParameter"]);
                    Assert.Contains("\"pic1\":\"/p/1.jpg\"", sent.Fields["requestParameter"]);
                    Assert.Equal("1", Eventually("1", () => weight_informationBLL.Instance.GetModelByNo(sn).UploadState));
                }
                finally
                {
                    UploadServices.Stop();
                }
            }
        }

        /// <summary>
        /// Cloud picture and video upload through OSS (the same 60 s pass with pictures or videos
        /// on and OSS upload chosen): the station asks the cloud platform for an OSS token, puts
        /// the ticket's file into the bucket under the station and serial number with the token's
        /// keys, records the signed download address and marks the ticket (upload_flag 0).
        /// </summary>
        [Theory]
        [InlineData(false, "plant_picture")]
        [InlineData(true, "plant_video")]
        public void CloudUploadPutsTicketFileIntoOss(bool video, string folder)
        {
            using (new ServicesTests.KeptOptions())
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Answer("open-api/weighing/getOssToken", "{\"code\":0,\"data\":{\"accessKeyId\":\"AK1\",\"accessKeySecret\":\"SK1\",\"securityToken\":\"ST1\",\"expiration\":\"2099-01-01 00:00:00\"}}");
                var opt = SysOptions.Instance;
                opt.DordadorURL = opt.DordadorImageURL = opt.OssEndpoint = server.BaseUrl;
                opt.DordadorStationId = "ST09";
                opt.DordadorUpLoadData = false;
                opt.DordadorUpLoadPicture = !video;
                opt.DordadorUpLoadVideo = video;
                opt.EnableOssUpload = true;
                opt.IsUploadVideoDelay = opt.UploadCenterWeight = false;
                opt.PicturePath = opt.VideoPath = System.IO.Path.Combine(TestDatabases.Folder, "cloudfiles") + "/";
                var sn = SaveTicket("粤C60006", r => r.upload_flag = 1).serial_number;
                StoreFile(opt.PicturePath, sn, sn + (video ? "#1##1.mp4" : "#扫描##1.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });

                UploadServices.CloudUpload();

                var put = server.Received.FirstOrDefault(r => r.Method == "PUT");
                Assert.NotNull(put);
                Assert.StartsWith("syspicture/" + folder + "/ST09/" + sn + "/", put.Path);
                Assert.StartsWith("OSS AK1:", put.Headers["Authorization"]);
                Assert.Equal("ST1", put.Headers["x-oss-security-token"]);
                var record = Sys_UploadBLL.Instance.Get(e => e.F_SerialNumber == sn);
                Assert.StartsWith(server.BaseUrl + "syspicture/" + folder + "/ST09/" + sn + "/", record.F_DownloadUrl);
                Assert.Equal(0, weight_informationBLL.Instance.GetModelByNo(sn).upload_flag);
            }
        }

        /// <summary>
        /// Day closing upload (the same 60 s cloud pass): a closing not yet sent goes to the
        /// platform with the station and its time under the login token, and is marked sent.
        /// </summary>
        [Fact]
        public void CloudUploadSendsDayClosing()
        {
            using (new ServicesTests.KeptOptions())
            using (var server = new PlatformServer())
            {
                server.Start();
                var opt = SysOptions.Instance;
                opt.DordadorURL = server.BaseUrl;
                opt.DordadorStationId = "ST09";
                opt.DordadorUpLoadData = opt.DordadorUpLoadPicture = opt.DordadorUpLoadVideo = opt.UploadCenterWeight = false;
                // an old, unique time stamp: the closing must not count as the latest one elsewhere
                var stamp = new Random().Next(1000, 1000000);
                BalanceBLL.Instance.Save(new BalanceEntity { balance_number = "B1", balance_time = new DateTime(2026, 11, 30, 23, 0, 0), timestamp = stamp, upload_flag = 0 });
                KdYunUpload.Instance.ResetTokenV1();

                UploadServices.CloudUpload();

                var sent = server.Received.Single(r => r.Path == "station_balance/settle" && r.Fields["time"] == "2026-11-30 23:00:00");
                Assert.Equal("ST09", sent.Fields["stationId"]);
                Assert.Equal(PlatformServer.Token, sent.Headers["Token"]);
                Assert.Equal(1, BalanceBLL.Instance.Get(b => b.timestamp == stamp).upload_flag);
                BalanceBLL.Instance.Execute("delete from t_info_balance where timestamp = @0", stamp);
            }
        }

        /// <summary>
        /// Soldalix platform uploader (UpLoadSoldalixData, chosen by CzUploadPlatform, settings in
        /// [GKConfig] of Weighing.ini): its timer's pass takes the lane's ticket that was tared and
        /// not yet sent from the other program's ticket table, signs in, posts the ticket with the
        /// token and marks it sent there (SendSuccess 1).
        /// </summary>
        [Fact]
        public void SoldalixUploaderSendsTaredTicketAndMarksIt()
        {
            var ini = new IniFile(GlobalVar.IniPath);
            var settings = new[] { "APIUrl", "Login", "UploadURL", "IsUploadFail", "SecretKey", "UserName", "PassWord" };
            using (new ServicesTests.KeptOptions())
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Answer("sd/login", "{\"Code\":0,\"token\":\"sd-token\"}");
                var values = new[] { server.BaseUrl + "sd", "/login", "/weigh", "true", "SITE7", "sd", "pw" };
                for (int i = 0; i < settings.Length; i++) ini.Write("GKConfig", "soldalix" + settings[i], values[i]);
                SysOptions.Instance.LaneNum = "3";
                SysOptions.Instance.CzUploadPlatform = "UpLoadSoldalixData";
                var sn = SaveTicket("粤C70007", r =>
                {
                    r.WeightID = r.serial_number; r.CarNumber = r.car_number; r.Goods = "碎石"; r.CrossWeight = "46000"; r.Tare = "16000"; r.NetWeigth = "30000";
                }).serial_number;
                var tared = DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss");
                weight_informationBLL.Instance.Execute("insert into t_weight_infomation (WeightID, carleave, laneNumber, CrossWeightTime, TareTime) values (@0, 0, '3', @1, @1)", sn, tared);
                try
                {
                    var sent = StartAndPumpUntil(server, "sd/weigh");
                    Assert.NotNull(sent);
                    Assert.Equal("sd", server.WaitFor("sd/login").Fields["username"]);
                    Assert.Equal("sd-token", sent.Fields["jwt"]);
                    Assert.Contains("\"Serial\":\"" + sn + "\"", sent.Body);
                    Assert.Contains("\"CarNumber\":\"粤C70007\"", sent.Body);
                    Assert.Contains("\"NetWeigth\":30000.0", sent.Body);
                    Assert.Contains("\"SiteID\":\"SITE7\"", sent.Body);
                    Assert.Equal("1", Eventually("1", () => weight_informationBLL.Instance.GetDataTable("select SendSuccess from t_weight_infomation where WeightID = @0", sn).Rows[0][0]));
                }
                finally
                {
                    UploadServices.Stop();
                    foreach (var key in settings) ini.Write("GKConfig", "soldalix" + key, key == "IsUploadFail" ? "false" : string.Empty);
                }
            }
        }

        /// <summary>
        /// 大勾尺 overload uploader (UpLoadDgzcData, chosen by CzUploadPlatform): the completed
        /// ticket handed on after the second weigh is checked in, its close-up picture and video
        /// are uploaded, then the vehicle record built from the ticket goes out with the session
        /// id; the capture record is marked sent (producedata.UL_State 1).
        /// </summary>
        [Fact]
        public void DgzcUploaderSendsTicketWithPictureAndVideoAndMarksIt()
        {
            using (new ServicesTests.KeptOptions())
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Answer("dgzc/check", "{\"ret\":1}");
                server.Answer("dgzc/login", "{\"ret\":1,\"data\":{\"sid\":\"S-1\",\"siteId\":\"SITE1\"}}");
                server.Answer("dgzc/picture", "{\"ret\":1,\"data\":{\"file\":\"/srv/f1\"}}");
                server.Answer("dgzc/vehicle", "{\"ret\":1}");
                var opt = SysOptions.Instance;
                opt.DgzcHost = server.BaseUrl + "dgzc";
                opt.DgzcCheckConnectURL = "check";
                opt.DgzcLoginRegisterURL = "login";
                opt.DgzcPictureURL = "picture";
                opt.DgzcVehiDataURL = "vehicle";
                opt.DgzcHostID = "H1";
                opt.DgzcDataPath = System.IO.Path.Combine(TestDatabases.Folder, "dgzcpic") + "/";
                opt.VideoPath = System.IO.Path.Combine(TestDatabases.Folder, "dgzcvideo") + "/";
                opt.CzUploadPlatform = "UpLoadDgzcData";
                var sn = SaveTicket("粤C80008", r =>
                {
                    r.SN = r.serial_number; r.CaptureDateTime = DateTime.Now.AddMinutes(-2).ToString("yyyy-MM-dd HH:mm:ss"); r.PlateNumbers = r.car_number;
                    r.PlateColor = "黄"; r.VehicleAxle = "3轴"; r.Weight = 46000m; r.LimitWeight = "49000";
                }).serial_number;
                weight_informationBLL.Instance.Execute("insert into producedata (SN, UL_State) values (@0, '0')", sn);
                StoreFile(opt.DgzcDataPath, sn, sn + ".CloseUp.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
                StoreFile(opt.VideoPath, sn, sn + ".mp4", new byte[] { 0, 0, 0, 0x18 });
                try
                {
                    UploadServices.Start();
                    UploadServices.Saved(sn, false);

                    var sent = server.WaitFor("dgzc/vehicle");
                    Assert.Equal("S-1", sent.Fields["sid"]);
                    Assert.Contains("\"sPlateName\":\"粤C80008\"", sent.Body);
                    Assert.Contains("\"nPlateColor\":\"1\"", sent.Body);
                    Assert.Contains("\"nTotalAxle\":\"3\"", sent.Body);
                    Assert.Contains("\"dWeight\":\"46", sent.Body);
                    Assert.Contains("\"sPVImage\":\"" + sn + "_", sent.Body);
                    Assert.Contains("_Video.mp4\"", sent.Body);
                    Assert.Equal(2, server.Received.Count(r => r.Path == "dgzc/picture"));
                    Assert.Equal("1", Eventually("1", () => weight_informationBLL.Instance.GetDataTable("select UL_State from producedata where SN = @0", sn).Rows[0][0]));
                }
                finally
                {
                    UploadServices.Stop();
                }
            }
        }

        /// <summary>
        /// Cloud upload of the overload-check records (the same 60 s pass with UploadCenterWeight
        /// set): the pass takes the record not yet sent from T_WeightInfo in the overload database,
        /// signs in, sends the fields built from its row of v_weight_info and stamps the record
        /// with the upload time.
        /// </summary>
        [Fact]
        public void CloudUploadSendsOverloadRecordAndStampsIt()
        {
            using (new ServicesTests.KeptOptions())
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Require("api/overload", "stationId", "license", "serialNumber");
                var opt = SysOptions.Instance;
                opt.DordadorURL = server.BaseUrl;
                opt.DordadorStationId = "ST09";
                opt.DordadorUserName = "user9";
                opt.DordadorApiUploadWeight = "/api/overload";
                opt.DordadorUpLoadData = opt.UploadCenterWeight = true;
                // the overload database: here the business database, where the schema makes T_WeightInfo and v_weight_info
                opt.OverloadLimitDbType = "SQLite";
                opt.OverloadLimitDbName = System.IO.Path.Combine(TestDatabases.Folder, "data");
                weight_informationBLL.Instance.GetModelByNo("none"); // the business database's schema is made on its first use
                var sn = "OL" + Guid.NewGuid().ToString("N").Substring(0, 10);
                var overload = Weighing.BLL.ThirdParty.TWeightInfoBLL.Instance;
                overload.Execute("insert into T_WeightInfo (FSerialNumber, fcphm, fAxleNumber, FWeightCount, Fzczl, FChaoZaiLevel, Fleaveweightime) values (@0, @1, '6', '49', '55', @2, @3)",
                    sn, "粤C90009", "严重超限", "2026-11-30 08:15:30");

                UploadServices.CloudUpload();

                Assert.Equal("user9", server.WaitFor("open-api/weighing/query-device").Fields["account"]);
                var sent = server.WaitFor("api/overload");
                Assert.Equal(sn, sent.Fields["serialNumber"]);
                Assert.Equal("粤C90009", sent.Fields["license"]);
                Assert.Equal("6", sent.Fields["axisCount"]);
                Assert.Equal("55", sent.Fields["realTotalWeight"]);
                Assert.Equal("2", sent.Fields["overLoadLevel"]);
                Assert.Equal("08:15:30", sent.Fields["weightTime"]);
                var mark = overload.Get(x => x.FSerialNumber == sn).F_Upload_v_weight_info;
                Assert.True(DateTime.TryParse(mark, out _), mark);
            }
        }
    }
}
