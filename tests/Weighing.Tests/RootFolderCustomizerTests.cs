using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Customize;
using MySqlConnector;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>
    /// Customizers of the root-level plug-in folders (MIMETORBeltScale, MiveNex, Peldavex, QuavaVan, RalroRo,
    /// SerialPacketAdapter, GarmeRenAIShiBieHuoWu and the underscore folders), loaded by key and driven through
    /// the host's hooks against local stand-ins.
    /// </summary>
    public class RootFolderCustomizerTests
    {
        public RootFolderCustomizerTests()
        {
            TestDatabases.Use();
        }

        /// <summary>A record still waiting for upload, listed first by the re-upload query (newest id first).</summary>
        static string Waiting(Action<weight_informationEntity> fill) =>
            LowerCaseFolderCustomizerTests.SaveRecord(r => { r.id = "zz" + Guid.NewGuid().ToString("N"); fill(r); });

        static int State(string sn) => weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState;

        /// <summary>
        /// The program's main window with the customizer, shown as the program shows it (it starts the local API
        /// server on a free port); the body gets the window (the customizer's IMain) and a poster to that server.
        /// </summary>
        internal static void WithMainWindow(Customizer customizer, Action<MainForm, Func<string, string, string>> body)
        {
            var ini = new IniFile(GlobalVar.IniPath);
            var oldPort = ini.Read("Config", "WebApiPort");
            var port = LowerCaseFolderCustomizerTests.FreePort();
            ini.Write("Config", "WebApiPort", port);
            var main = new MainForm(customizer);
            try
            {
                main.Show();
                using (var http = new HttpClient())
                {
                    body(main, (path, json) => http.PostAsync($"http://127.0.0.1:{port}{path}", new StringContent(json)).Result.Content.ReadAsStringAsync().Result);
                }
            }
            finally
            {
                main.Close();
                ini.Write("Config", "WebApiPort", oldPort);
            }
        }

        [Fact]
        public void ApplianceCustomizerResendsCompleteTicketsWithItsToken()
        {
            // RalroRo: a re-upload pass signs in, then pushes each complete waiting ticket with the token;
            // the platform's IsError false marks it uploaded.
            var sn = Waiting(r => { r.car_number = "粤E70001"; r.data_status = "complete"; r.gross_weight = 30000; r.tare_weight = 10000; r.net_weight = 20000; r.memo2 = "顺运物流"; });
            using (var platform = new LowerCaseFolderCustomizerTests.Platform("{\"IsError\":false,\"Data\":{\"Token\":\"T1\",\"Expired\":\"2099-01-01T00:00:00\"}}"))
            {
                var upload = (global::Customize.RalroRo.RalroRo)LowerCaseFolderCustomizerTests.Load("0A654B73-AA0F-4F7E-B639-13F0DAA64C39");
                upload.ApiDomain = platform.Root;
                upload.ApiGetToken = "/token";
                upload.ApiPushWeighBill = "/bill";
                upload.User = "u1";
                upload.invOrgId = "ORG1";
                upload.ReUpload();
                var requests = platform.Requests.ToArray();
                Assert.StartsWith("/token {\"userName\":\"u1\"", requests[0]);
                var push = Assert.Single(requests, q => q.Contains(sn));
                Assert.StartsWith("/bill ", push);
                Assert.Contains("\"netWeight\":\"20000", push);
                Assert.Contains("\"transportUnit\":\"顺运物流\"", push);
                Assert.Contains("\"invOrgId\":\"ORG1\"", push);
                Assert.Equal(1, State(sn));
                upload.ReuploadEnable = false; // its timer would push the suite's later records to the closed stand-in
            }
        }

        [Fact]
        public void BeltScaleCustomizerWritesWaitingRecordsToTheLabTable()
        {
            // MIMETORBeltScale: a re-upload pass inserts each waiting record into the lab's MySQL table (id without
            // hyphens, the configured create user) and marks it uploaded; a deleted record is not written.
            if (!MariaDbServer.Available) return;
            using (var server = new MariaDbServer())
            {
                var cs = $"Server=127.0.0.1;Port={server.Port};User ID=root;SslMode=Disabled";
                using (var c = new MySqlConnection(cs))
                {
                    c.Open();
                    new MySqlCommand("create database lab character set utf8mb4; create table lab.qy_product_lab_weight (id varchar(64) primary key, measure_time datetime, material_id varchar(64), material_name varchar(64), weight varchar(32), scale_name varchar(64), serial_number varchar(64), delete_flag varchar(8), create_time datetime, create_user varchar(64), update_time datetime, update_user varchar(64), gross varchar(32), tare varchar(32))", c).ExecuteNonQuery();
                }
                var sn = Waiting(r => { r.data_status = "normal"; r.variety = "石灰石"; r.gross_weight = 30000; r.tare_weight = 12000; r.net_weight = 18000; });
                var deleted = Waiting(r => { r.data_status = "delete"; r.net_weight = 5000; });
                var belt = (global::Customize.MIMETORBeltScale.MIMETORBeltScale)LowerCaseFolderCustomizerTests.Load("F55BE808-AAA2-11F1-8091-D017C2D38ADF");
                belt.MimetorEnable = true;
                belt.MimetorDbIp = "127.0.0.1";
                belt.MimetorDbPort = server.Port;
                belt.MimetorDbName = "lab";
                belt.MimetorDbUser = "root";
                belt.MimetorDbPwd = LicenseManage.Encode("pw");
                belt.ReUpload();
                using (var c = new MySqlConnection(cs + ";Database=lab"))
                {
                    c.Open();
                    using (var reader = new MySqlCommand("select id, material_name, weight, delete_flag, create_user from qy_product_lab_weight where serial_number=@sn", c) { Parameters = { new MySqlParameter("@sn", sn) } }.ExecuteReader())
                    {
                        Assert.True(reader.Read());
                        Assert.DoesNotContain("-", reader.GetString(0));
                        Assert.Equal("石灰石", reader.GetString(1));
                        Assert.StartsWith("18000", reader.GetString(2));
                        Assert.Equal("1", reader.GetString(3));
                        Assert.Equal(global::Customize.MIMETORBeltScale.MIMETORBeltScale.DefaultCreateUser, reader.GetString(4));
                    }
                    Assert.Equal(0L, new MySqlCommand($"select count(*) from qy_product_lab_weight where serial_number='{deleted}'", c).ExecuteScalar());
                }
                Assert.Equal(1, State(sn));
                Assert.Equal(0, State(deleted));
                belt.MimetorEnable = false;
            }
        }

        [Fact]
        public void EnergyDeptCustomizersSyncPresetsAndPostTheTareWithThePlansCode()
        {
            // MiveNex: the download pass asks the platform for the five preset lists with the access code and stores every
            // row, once however many passes run; the upload pass reads the waiting plans and weighings without failing,
            // and posts a weighing's tare with its plan's QR code, marking the record uploaded.
            using (var platform = new LowerCaseFolderCustomizerTests.Platform("{\"ok\":true,\"result\":[{\"Code\":\"MZ7\",\"Name\":\"动力煤\",\"ID\":\"K7\"},{\"Code\":\"MZ8\",\"Name\":\"焦煤\",\"ID\":\"K8\"}]}"))
            {
                var download = (global::Customize.MiveNex.EnergyDeptIoT_Download)LowerCaseFolderCustomizerTests.Load("B4C61DAB-74B0-4FD6-A980-3BBE3377F100");
                download.ApiDomain = platform.Root;
                download.ApiSecrect = "sec";
                download.ReUpload();
                var lists = Enumerable.Range(0, 5).Select(i => platform.Next()).ToList();
                Assert.Equal(new[] { "coal_type", "coal_kind", "sale_info", "sale_purpose", "contract" }, lists.Select(q => q.Split('/')[3]));
                Assert.All(lists, q => Assert.Contains("\"AccessCode\": \"sec\"", q));
                Assert.Equal("动力煤", new PresetInfoBLL(PresetType.DisplayInput10).GetModel("Field1", "MZ7")?.Field2);
                Assert.Equal("焦煤", new PresetInfoBLL(PresetType.DisplayInput13).GetModel("Field1", "MZ8")?.Field2);
                download.ReUpload();
                Assert.Equal(5, Enumerable.Range(0, 5).Count(i => platform.Next() != null));
                Assert.Single(new PresetInfoBLL(PresetType.DisplayInput10).GetList(p => p.Field1 == "MZ7"));

                var planId = "PL" + Guid.NewGuid().ToString("N").Substring(0, 8);
                car_planBLL.Instance.Save(new car_planEntity { KeyId = planId, id = planId, car_number = "蒙K80001", memo17 = "QR-80001" }, planId);
                var sn = LowerCaseFolderCustomizerTests.SaveRecord(r => { r.car_number = "蒙K80001"; r.car_serial = planId; r.tare_weight = 15000; });
                var upload = (global::Customize.MiveNex.EnergyDeptIoT_Upload)LowerCaseFolderCustomizerTests.Load("B4C61DAB-74B0-4FD6-A980-3BBE3377F101");
                upload.ApiDomain = platform.Root;
                upload.ApiSecrect = "sec";
                // a failed tare (2) is put back (0) by the weighings' reset of the same pass, which the plans' reset runs before
                var failed = LowerCaseFolderCustomizerTests.SaveRecord(r => { r.car_number = "蒙K80004"; r.uploadZcState = 2; });
                upload._lastFailureResetTime = DateTime.MinValue;
                upload.ReUploadAll(); // the pass after the UKey/GPS read: waiting plans (their bills need customer presets), then weighings
                Assert.Equal(0, State(failed));
                Assert.NotNull(upload.PostTareInfo(sn) as global::Customize.MiveNex.UploadResponse);
                var tare = platform.Next();
                Assert.StartsWith("/api/eeds-industry/interface/sysOrderWeighData/PostTareInfo ", tare);
                Assert.Contains("\"QrCodeText\":\"QR-80001\"", tare);
                Assert.Contains("\"VoucherNo\":\"" + planId + "\"", tare);
                Assert.Contains("\"CurbWeight\":\"15000", tare);
                Assert.Equal(1, State(sn));
            }
        }

        [Fact]
        public void EnergyDeptUkeyReadFailsWhenTheServiceNeverReplies()
        {
            // MiveNex: the UKey read that starts the upload pass fails, instead of waiting for ever, when the local UKey
            // service (port 8080) takes the request and never replies.
            var ukey = new WebSocketSharp.Server.WebSocketServer("ws://127.0.0.1:8080");
            ukey.AddWebSocketService<SilentService>("/influent-api/websocket/getEvidence");
            ukey.Start();
            try
            {
                Assert.Throws<AggregateException>(() => global::Customize.MiveNex.SocketHelper.GetUkeyDataAsync().Wait(15000));
            }
            finally
            {
                ukey.Stop();
            }
        }

        class SilentService : WebSocketSharp.Server.WebSocketBehavior { }

        [Fact]
        public void SiteApiSetsTheAllowedNumberOfWeighings()
        {
            // Peldavex: its api/sys route on the program's local API server stores the absolute count as the
            // number of entries.
            var opt = SysOptions.Instance;
            var old = opt.NumberOfEntries;
            try
            {
                WithMainWindow(LowerCaseFolderCustomizerTests.Load("B4C61DAB-74B0-4FD6-A980-3BBE33771234"), (main, post) =>
                {
                    Assert.Contains("\"status\":\"ok\"", post("/api/sys/setCarAmountLimited", "{\"AmountLimited\":-3}"));
                    Assert.Equal(3, opt.NumberOfEntries);
                });
            }
            finally
            {
                opt.NumberOfEntries = old;
                OptionsHelper.Save(opt);
            }
        }

        [Fact]
        public void DeviceApiSwitchesTheTrafficLightAndAsksThePlatformAboutANewPlate()
        {
            // DeviceControlAPI: its control route switches the main window's traffic light; a new plate goes to the
            // platform, whose "不允许过磅" cancels the weighing.
            var api = (global::Customize.外设控制服务.DeviceControlAPI)LowerCaseFolderCustomizerTests.Load("F09014EF-95BF-11EF-9EEA-A41A3A396E43");
            WithMainWindow(api, (main, post) =>
            {
                Assert.Contains("\"Code\":200", post("/api/device/control", "{\"Key\":\"open-traffic-light\",\"Val\":true}"));
                Assert.True(main.Itrafficlightopen1);
            });
            using (var platform = new LowerCaseFolderCustomizerTests.Platform("{\"code\":200,\"openGate\":\"不允许过磅\"}"))
            {
                api.DeviceUploadApiDomain = platform.Root;
                api.DeviceUploadAppId = "app1";
                var response = api.AfterNewPlate(new PlateInfo { Plate = "粤F90001", PlateColor = "蓝", InOrOut = 0 });
                var request = platform.Next();
                Assert.StartsWith("/charge/plate/info ", request);
                Assert.Contains("粤F90001", request);
                Assert.True(response.Cancel);
            }
        }

        [Fact]
        public void DeviceApiSendsThePicturesAndVideosOfARecord()
        {
            // DeviceControlAPI: its picture and video routes send the files saved for the record the serial number
            // names; a serial number holding a supplier code such as GY_01 names pictures of two underscore parts,
            // and a video may be named by a plain serial number and a single suffix.
            var api = (global::Customize.外设控制服务.DeviceControlAPI)LowerCaseFolderCustomizerTests.Load("F09014EF-95BF-11EF-9EEA-A41A3A396E43");
            var pictureSn = "202403151GY_01" + Guid.NewGuid().ToString("N").Substring(0, 6);
            var videoSn = "202403151" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string pictures = SysOptions.Instance.PicturePath, videos = SysOptions.Instance.VideoPath;
            SysOptions.Instance.PicturePath = Path.Combine(TestDatabases.Folder, "devicepictures") + "/";
            SysOptions.Instance.VideoPath = Path.Combine(TestDatabases.Folder, "devicevideos") + "/";
            try
            {
                foreach (var (root, sn, file) in new[] { (SysOptions.Instance.PicturePath, pictureSn, pictureSn + "0.jpg"), (SysOptions.Instance.VideoPath, videoSn, videoSn + "_1.mp4") })
                {
                    LowerCaseFolderCustomizerTests.SaveRecord(r => r.serial_number = sn);
                    var folder = Path.Combine(root, sn.Substring(0, 4), sn.Substring(0, 6), sn.Substring(0, 8));
                    Directory.CreateDirectory(folder);
                    File.WriteAllBytes(Path.Combine(folder, file), new byte[] { 1, 2, 3 });
                }
                var result = api.GetPicture("{\"SerialNumber\":\"" + pictureSn + "\"}");
                Assert.Equal(200, result.Code);
                Assert.Single(((global::Customize.外设控制服务.DeviceControlAPI.GetFileResponse)result.Data).Files);
                result = api.GetVideo("{\"SerialNumber\":\"" + videoSn + "\"}");
                Assert.Equal(200, result.Code);
                Assert.Equal(videoSn + "_1.mp4", Assert.Single(((global::Customize.外设控制服务.DeviceControlAPI.GetFileResponse)result.Data).Files).FileName);
            }
            finally
            {
                SysOptions.Instance.PicturePath = pictures;
                SysOptions.Instance.VideoPath = videos;
            }
        }

        [Fact]
        public void SmallScaleCustomizerFillsAnEmptyPlateWithTheDefault()
        {
            // Dalbera (美的小地磅): with the default-plate option on, a weighing with an empty plate field takes the
            // default plate; a typed plate stays. With the option off, the empty field stays empty.
            var scale = LowerCaseFolderCustomizerTests.Load("31250F97-2D72-44E8-9090-5C2C9560B749");
            WithMainWindow(scale, (main, post) =>
            {
                try
                {
                    SysOptions.Instance.IsSetDefaultCarNumber = true;
                    main.SetFieldText(MainForm.FieldCarNumber, "");
                    main.Wighing();
                    Assert.Equal(SysOptions.Instance.DefaultCarNumber, main.GetFieldText(MainForm.FieldCarNumber));
                    main.SetFieldText(MainForm.FieldCarNumber, "粤A55555");
                    scale.BeforeWeighing(new WeighEventArgs { IsFirst = true });
                    Assert.Equal("粤A55555", main.GetFieldText(MainForm.FieldCarNumber));
                }
                finally
                {
                    SysOptions.Instance.IsSetDefaultCarNumber = false;
                }
                main.SetFieldText(MainForm.FieldCarNumber, "");
                scale.BeforeWeighing(new WeighEventArgs { IsFirst = true });
                Assert.Equal("", main.GetFieldText(MainForm.FieldCarNumber));
            });
        }

        [Fact]
        public void CargoRecognitionCustomizerPutsTheAnalysedCargoIntoTheOrder()
        {
            // GarmeRenAIShiBie: after a weighing the order code and lane go to the AI server; its cargo type and
            // prediction id fill the order fields.
            var ai = (global::Customize.GarmeRenAIShiBieHuoWu.GarmeRenAIShiBie)LowerCaseFolderCustomizerTests.Load("945E3D17-DBDE-458A-B673-E5B60ACE1040");
            using (var platform = new LowerCaseFolderCustomizerTests.Platform("{\"code\":\"200\",\"data\":{\"type\":\"钢渣\",\"predictionId\":\"P9\"}}"))
            {
                ai.ServerAddress = platform.Root;
                ai.LaneNumber = "CM101";
                ai.EnableAIDetection = true;
                WithMainWindow(ai, (main, post) =>
                {
                    main.SetFieldText("OrderCode", "DD-501");
                    ai.AfterWeighing(20000);
                    var request = platform.Next();
                    Assert.StartsWith("/cname/api/detectPhoto ", request);
                    Assert.Contains("\"taskId\":\"DD-501\"", request);
                    Assert.Equal("DD-501", main.GetFieldText("GarmeRenTaskId"));
                    Assert.Equal("钢渣", main.GetFieldText("GarmeRenPlateNumber"));
                    Assert.Equal("P9", main.GetFieldText("GarmeRenPredictionId"));
                });
            }
        }

        [Fact]
        public void WeighingPlatformCustomizerSendsTheRecordWithItsVideo()
        {
            // QuavaVan: a re-upload pass sends a waiting record that has a video: the vehicle data, then the file,
            // then the form upload; ret 1 marks it uploaded.
            var opt = SysOptions.Instance;
            var oldVideo = opt.VideoPath;
            var oldPictures = opt.PicturePath;
            var sn = Waiting(r => { r.car_number = "粤S10001"; r.gross_weight = 46000; r.memo2 = "unit:6"; r.memo1 = "黄牌"; r.gross_pound_number = "1"; });
            opt.VideoPath = Path.Combine(TestDatabases.Folder, "video-" + Guid.NewGuid().ToString("N"));
            opt.PicturePath = Path.Combine(TestDatabases.Folder, "pictures-" + Guid.NewGuid().ToString("N"));
            var day = Path.Combine(opt.VideoPath, sn.Substring(0, 4), sn.Substring(0, 6), sn.Substring(0, 8));
            Directory.CreateDirectory(day);
            Directory.CreateDirectory(Path.Combine(opt.PicturePath, sn.Substring(0, 4), sn.Substring(0, 6), sn.Substring(0, 8)));
            File.WriteAllBytes(Path.Combine(day, sn + "_1.mp4"), new byte[] { 0, 0, 0, 24, 102, 116, 121, 112 });
            try
            {
                using (var platform = new LowerCaseFolderCustomizerTests.Platform("{\"ret\":1}"))
                {
                    var upload = (global::Customize.QuavaVan.QuavaVan)LowerCaseFolderCustomizerTests.Load("23B2828C-99BF-4B94-87EF-70776CA9847B");
                    upload.ApiDomain = platform.Root;
                    upload.sid = "S01";
                    upload.siteName = "示例站";
                    upload.ReUpload();
                    var requests = platform.Requests.ToArray();
                    var vehicle = Assert.Single(requests, q => q.StartsWith("/api/VehicleData/AddVehicleData ") && q.Contains("粤S10001"));
                    Assert.Contains("\"nTotalAxle\":6", vehicle);
                    Assert.Contains("\"nPlateColor\":2", vehicle);
                    Assert.Contains("\"sid\":\"S01\"", vehicle);
                    Assert.Contains(requests, q => q.StartsWith("/api/VehicleData/UploadPicture ") && q.Contains("_mp4Video_"));
                    Assert.Contains(requests, q => q.StartsWith("/api/VehicleData/UploadVehicleData ") && q.Contains("粤S10001"));
                    Assert.Equal(1, State(sn));
                    upload.ReuploadEnable = false;
                }
            }
            finally
            {
                opt.VideoPath = oldVideo;
                opt.PicturePath = oldPictures;
            }
        }

        [Fact]
        public void SerialPacketCustomizerOpensItsSavedPortOnTheTimer()
        {
            // SerialPacketAdapter: the timer sends the day's and the running net totals on the serial port set in its
            // settings; the first tick applies the saved port and line settings before opening it.
            var port = Path.Combine(TestDatabases.Folder, "no-such-port");
            var adapter = (global::Customize.SerialPacketAdapter.SerialPacketAdapter)LowerCaseFolderCustomizerTests.Load("508C6CAF-E8DA-44BD-A3E4-315D53CC911F");
            adapter.SPApt_SerialPort = port;
            adapter.SPApt_BaudRate = "19200";
            adapter.SPApt_Parity = "Even";
            // today's totals pass the packet's uint range in grams (4,300 t): they are capped, the tick still sends
            var big = LowerCaseFolderCustomizerTests.SaveRecord(r => { r.unit1 = "kg"; r.net_weight = 4300000; r.create_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); });
            adapter.TimerInterval = 1;
            try
            {
                Assert.True(SpinWait.SpinUntil(() => adapter.SerialPort.Parity == System.IO.Ports.Parity.Even, 5000));
                Assert.Equal(port, adapter.SerialPort.PortName);
                Assert.Equal(19200, adapter.SerialPort.BaudRate);
            }
            finally
            {
                weight_informationBLL.Instance.Execute("DELETE FROM weight_information WHERE serial_number=@0", big);
                adapter.TimerInterval = 3600;
            }
        }
    }
}
