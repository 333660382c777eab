using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Weighing.BLL.VIC;
using Vehicle = Weighing.BLL.VIC.Vehicle;
using Stubs.Platform;
using Weighing.BLL;
using Weighing.Pribera;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>Uploads and cloud sync against the stand-in platform server.</summary>
    public class UploadTests
    {
        /// <summary>
        /// Cloud download (DownloadData started by UploadServices): the scheduler logs in, asks for
        /// the consignees changed since the last download, stores the one the platform sends into
        /// the consignee table and acknowledges it. The price download beside it stops at its
        /// hidden strings on its thread; that must not end the program.
        /// </summary>
        [Fact]
        public void DownloadDataStoresAndAcknowledgesConsignees()
        {
            TestDatabases.Use();
            using (var server = new PlatformServer())
            {
                server.Start();
                // The endpoint paths sit behind the obfuscated string table, so the test names its own routes.
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                typeof(DownloadData).GetField("dbi", flags).SetValue(DownloadData.Instance, "test/consignees");
                typeof(DownloadData).GetField("dbj", flags).SetValue(DownloadData.Instance, "test/consigneesAck");
                server.Require("test/consignees", "stationId", "startTime");
                server.Answer("test/consignees",
                    "{\"code\":0,\"msg\":\"ok\",\"data\":[{\"ID\":7301,\"consignee\":\"上传测试客户\",\"creditLimit\":\"1000\",\"payWayStr\":\"预付\",\"remindAmount\":\"100\",\"balance\":250.5,\"isDelete\":0,\"updateTime\":\"2026-12-01 08:00:00\"}]}");
                var opt = SysOptions.Instance;
                opt.DordadorURL = server.BaseUrl;
                opt.DordadorStationId = "ST01";
                opt.ConsignerDownlaodStartTime = "2026-01-01 00:00:00";
                opt.DownloadConsignee = opt.DownloadCustomerGoodsPrice = true;
                opt.DordadorEnable = true;
                try
                {
                    UploadServices.Start();

                    var ack = server.WaitFor("test/consigneesAck", 15000);
                    Assert.NotNull(ack);
                    Assert.Contains("\"id\":7301", ack.Body);
                    Assert.Contains("ST01", ack.Body);
                    var request = server.WaitFor("test/consignees");
                    Assert.Equal("ST01", request.Fields["stationId"]);
                    Assert.Equal(PlatformServer.Token, request.Headers["token"]);

                    var stored = new PresetInfoBLL(PresetType.Consignee).GetModel("Field9", "7301");
                    Assert.NotNull(stored);
                    Assert.Equal("上传测试客户", stored.Field2);
                    Assert.Equal("250.5", stored.Field10);
                    // after the acknowledgement the next download starts from now
                    Assert.True(SpinWait.SpinUntil(() => opt.ConsignerDownlaodStartTime != "2026-01-01 00:00:00", 5000));
                }
                finally
                {
                    UploadServices.Stop();
                    opt.DownloadConsignee = opt.DownloadCustomerGoodsPrice = false;
                    opt.DordadorURL = string.Empty;
                }
            }
        }

        /// <summary>
        /// Cloud passes with a busy flag: a pass called while an earlier run is still going stays
        /// out and leaves that run's flag set, so the call after it stays out too (the recharge
        /// and deduction uploads would otherwise send the same records twice, the weigh-info
        /// status pass run twice at once).
        /// </summary>
        [Fact]
        public void DownloadDataPassCalledDuringARunLeavesItsBusyFlag()
        {
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var data = DownloadData.Instance;
            var recharging = typeof(DownloadData).GetField("ddo", flags);
            var checking = typeof(DownloadData).GetField("ddt", flags);
            recharging.SetValue(data, true); // a recharge upload run is sending its records
            checking.SetValue(data, true); // a weigh-info status run (started each tick) is querying the cloud
            var deducting = typeof(DownloadData).GetField("ddp", flags);
            deducting.SetValue(data, true); // a deduction record upload run is sending its records
            try
            {
                typeof(DownloadData).GetMethod("RechargeUploadRealTime", flags).Invoke(data, null);
                Assert.True((bool)recharging.GetValue(data));
                typeof(DownloadData).GetMethod("UpdateServerCheckStatus", flags).Invoke(data, null);
                Assert.True((bool)checking.GetValue(data));
                typeof(DownloadData).GetMethod("DownRecord", flags).Invoke(data, null);
                Assert.True((bool)deducting.GetValue(data));
            }
            finally
            {
                recharging.SetValue(data, false);
                checking.SetValue(data, false);
                deducting.SetValue(data, false);
            }
        }

        /// <summary>
        /// Order summary push: the waiting trucks' car numbers go out under their own key, so the
        /// body the platform gets is well-formed JSON.
        /// </summary>
        [Fact]
        public void OrderSummarySendsCarNumbersUnderTheirKey()
        {
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Answer("api/client/updateOrder", "{\"code\":\"SUCCESS\"}");
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                var opt = SysOptions.Instance;
                opt.DordadorIsFixedToken = true;
                opt.DordadorFixedTokenString = PlatformServer.Token;
                typeof(DownloadData).GetField("platformUrl", flags).SetValue(DownloadData.Instance, server.BaseUrl);
                var dto = new OrderSummaryDto { variety = "煤", stationId = "ST01", type = 1, amount = 2, carNumberList = new[] { "粤A1", "粤B2" } };
                try
                {
                    typeof(DownloadData).GetMethod("up_order_summary", flags).Invoke(DownloadData.Instance, new object[] { dto });
                    var body = Newtonsoft.Json.Linq.JObject.Parse(server.WaitFor("api/client/updateOrder").Body);
                    Assert.Equal(new[] { "粤A1", "粤B2" }, body["CarNumberList"].Select(c => (string)c));
                }
                finally
                {
                    opt.DordadorIsFixedToken = false;
                    typeof(DownloadData).GetField("platformUrl", flags).SetValue(DownloadData.Instance, string.Empty);
                }
            }
        }

        /// <summary>
        /// 程投中心 uploaders: the class CzUploadPlatform names is created and started; its timer
        /// sends the heartbeat (authorization code and the Base64 request with the station's index
        /// code) to the address the settings give.
        /// </summary>
        [Fact]
        public void PlatformUploaderChosenByOptionSendsHeartbeat()
        {
            TestDatabases.Use();
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Require("alive", "authorizedId", "request");
                var opt = SysOptions.Instance;
                opt.SendHeartbeatUrl = server.BaseUrl + "alive";
                opt.ZCAuthorizeId = "AUTH-1";
                opt.PriberaId = "P44";
                opt.CzUploadPlatform = "UpLoadFszcData";
                UploadServices.Start();
                object uploader = UploadServices.Uploader;
                try
                {
                    Assert.IsType<UpLoadFszcData>(uploader);
                    var beat = server.WaitFor("alive", 15000);
                    Assert.NotNull(beat);
                    Assert.Equal("AUTH-1", beat.Fields["authorizedId"]);
                    string json = Encoding.UTF8.GetString(Convert.FromBase64String(beat.Fields["request"]));
                    Assert.Contains("\"indexCode\":\"P4402\"", json);
                }
                finally
                {
                    UploadServices.Stop();
                    opt.CzUploadPlatform = string.Empty;
                }
            }
        }
    
        /// <summary>
        /// Vehicle profile collection started with its option: the collector connects to the
        /// profile device the settings name and turns its frame (FF .. 01 len, big-endian
        /// length/width/height, axles, EE) into a vehicle.
        /// </summary>
        [Fact]
        public void VehicleProfileCollectorDecodesDeviceFrame()
        {
            TestDatabases.Use();
            var device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            var opt = SysOptions.Instance;
            opt.VehicleInfoCollectionEnable = true;
            opt.VehicleInfoCollectionIP = "127.0.0.1";
            opt.VehicleInfoCollectionPort = ((IPEndPoint)device.LocalEndpoint).Port;
            opt.VehicleProfileModel = string.Empty;
            Vehicle vehicle = null;
            var got = new ManualResetEventSlim();
            EventHandler<Vehicle> handler = (s, v) => { vehicle = v; got.Set(); };
            VICServiceFactory.Create(opt.VehicleProfileModel).OnReceiveVehicleInfo += handler;
            try
            {
                UploadServices.Start();
                Assert.True(device.Server.Poll(10000000, SelectMode.SelectRead));
                using (var client = device.AcceptTcpClient())
                {
                    byte[] frame = { 0xFF, 0x00, 0x01, 17, 3, 0x01, 0x2C, 0x00, 0xFA, 0x01, 0x90, 2, 1, 1, 30, 6, 0xEE };
                    client.GetStream().Write(frame, 0, frame.Length);
                    Assert.True(got.Wait(10000));
                }
                Assert.Equal(300, vehicle.Length);
                Assert.Equal(250, vehicle.Width);
                Assert.Equal(400, vehicle.Height);
                Assert.Equal(6, vehicle.Axles);
                Assert.Equal(30, ((VICVehicle)vehicle).Speed);
            }
            finally
            {
                VICServiceFactory.Create(opt.VehicleProfileModel).OnReceiveVehicleInfo -= handler;
                UploadServices.Stop();
                opt.VehicleInfoCollectionEnable = false;
                device.Stop();
            }
        }

        /// <summary>
        /// The IMIBES collector turns its text frame (02, "key value" pairs, 03, check byte) into a
        /// vehicle, whatever the length of the text between 02 and 03 (here an even one). Its
        /// settings are given through SetSettings, as the settings program does, so that the
        /// generic collector of the test above keeps its own.
        /// </summary>
        [Fact]
        public void ImibesCollectorDecodesTextFrame()
        {
            TestDatabases.Use();
            var device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            var service = IMIBESVICService.Instance;
            Vehicle vehicle = null;
            var got = new ManualResetEventSlim();
            EventHandler<Vehicle> handler = (s, v) => { vehicle = v; got.Set(); };
            service.OnReceiveVehicleInfo += handler;
            try
            {
                Assert.True(service.SetSettings("127.0.0.1", ((IPEndPoint)device.LocalEndpoint).Port, true, "IMIBES", false));
                service.Start();
                Assert.True(device.Server.Poll(10000000, SelectMode.SelectRead));
                using (var client = device.AcceptTcpClient())
                {
                    var text = Encoding.ASCII.GetBytes("W 25 H 380");
                    var frame = new byte[] { 0x02 }.Concat(text).Concat(new byte[] { 0x03, 0x00 }).ToArray();
                    client.GetStream().Write(frame, 0, frame.Length);
                    Assert.True(got.Wait(10000));
                }
                Assert.Equal(25, vehicle.Width);
                Assert.Equal(380, vehicle.Height);
            }
            finally
            {
                service.OnReceiveVehicleInfo -= handler;
                service.Stop();
                service.SetSettings("127.0.0.1", 0, false, string.Empty, false);
                device.Stop();
            }
        }
    
        /// <summary>
        /// The IMIBES collector in JSON mode hands on a message longer than one read, with its
        /// Chinese text intact, as one message.
        /// </summary>
        [Fact]
        public void ImibesCollectorJoinsJsonMessageAcrossReads()
        {
            TestDatabases.Use();
            var device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            var service = IMIBESVICService.Instance;
            string message = null;
            var got = new ManualResetEventSlim();
            EventHandler<string> handler = (s, m) => { message = m; got.Set(); };
            service.OriginalVehicleInfoReceive += handler;
            EventHandler<Vehicle> listener = (s, v) => { }; // the raw message is raised only while vehicles are listened for
            service.OnReceiveVehicleInfo += listener;
            var sendTime = typeof(AbstractVICService).GetField("_sendTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            try
            {
                Assert.True(service.SetSettings("127.0.0.1", ((IPEndPoint)device.LocalEndpoint).Port, true, "IMIBES", true));
                sendTime.SetValue(service, DateTime.Now.AddSeconds(-15)); // connect on the first tick, as after a start
                service.Start();
                Assert.True(device.Server.Poll(10000000, SelectMode.SelectRead));
                var json = "{\"cmd\":\"vehicleResult\",\"plate\":\"粤A12345\",\"note\":\"" + new string('x', 1200) + "\",\"length\":300}";
                using (var client = device.AcceptTcpClient())
                {
                    var bytes = Encoding.UTF8.GetBytes(json);
                    client.GetStream().Write(bytes, 0, bytes.Length);
                    Assert.True(got.Wait(5000));
                }
                Assert.Equal(json, message);
            }
            finally
            {
                service.OriginalVehicleInfoReceive -= handler;
                service.OnReceiveVehicleInfo -= listener;
                service.Stop();
                sendTime.SetValue(service, DateTime.Now.AddSeconds(-15));
                service.SetSettings("127.0.0.1", 0, false, string.Empty, false);
                device.Stop();
            }
        }

        /// <summary>
        /// Cloud platform client (KdYunUpload): it logs in with the configured user and sends the
        /// unloading notice for a ticket with the station and serial number, under the token the
        /// login gave.
        /// </summary>
        [Fact]
        public void CloudClientLogsInAndSendsTheNotice()
        {
            TestDatabases.Use();
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Require("station_consignee/sendToContacts", "station_id", "type", "value");
                var opt = SysOptions.Instance;
                opt.DordadorURL = server.BaseUrl;
                opt.DordadorStationId = "ST02";
                opt.DordadorUserName = "user1";
                opt.DordadorPassword = "pw1";
                try
                {
                    KdYunUpload.Instance.ResetTokenV1();
                    Assert.True(KdYunUpload.Instance.SendToContacts("ST02", "卸货确认通知", "20261214001"));

                    var login = server.WaitFor("odoo/web/login");
                    Assert.Equal("user1", login.Fields["username"]);
                    var notice = server.WaitFor("station_consignee/sendToContacts");
                    Assert.Equal("20261214001", notice.Fields["value"]);
                    Assert.Equal("ST02", notice.Fields["station_id"]);
                    Assert.Equal(PlatformServer.Token, notice.Headers["token"]);
                }
                finally
                {
                    opt.DordadorURL = string.Empty;
                }
            }
        }

        /// <summary>
        /// Transport-platform uploader (UpLoadJyptData, chosen by CzUploadPlatform): the completed
        /// ticket gets the station's id, so the timer's scan picks it as waiting, signs in, checks the waybill of the
        /// truck and sends the ticket built from the record under the token; the record is then
        /// marked uploaded (uploadZcState 1).
        /// </summary>
        [Fact]
        public void TransportPlatformUploadsSavedTicketAndMarksIt()
        {
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Answer("checkWayBill", "{\"code\":0,\"data\":{\"electronicNumber\":\"E01\",\"sandSiteCode\":\"SS1\",\"waybillNo\":\"W0001\"}}");
                server.Require("grossWeigh", "serialNumber", "vehicleNum", "waybillNo", "stationId");
                try
                {
                    var sn = StartJyptWithTicket(server, "粤B56789");
                    Assert.IsType<UpLoadJyptData>(UploadServices.Uploader);

                    Assert.Equal("password", server.WaitFor("oauth/token").Fields["grant_type"]);
                    Assert.Equal("粤B56789", server.WaitFor("checkWayBill").Fields["vehicleNo"]);
                    var ticket = server.WaitFor("grossWeigh");
                    Assert.NotNull(ticket);
                    Assert.Equal(sn, ticket.Fields["serialNumber"]);
                    Assert.Equal("W0001", ticket.Fields["waybillNo"]);
                    Assert.Equal(30000m, decimal.Parse(ticket.Fields["netWeight"]));
                    Assert.Equal("发货甲", ticket.Fields["consigner"]);
                    Assert.Equal("收货乙", ticket.Fields["consignee"]);
                    Assert.Equal("Bearer jy-token", ticket.Headers["Authorization"]);
                    Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState == 1, 10000));
                }
                finally
                {
                    StopJypt();
                }
            }
        }

        /// <summary>
        /// A truck the transport platform knows no waybill for: nothing is sent and the ticket is
        /// marked failed (uploadZcState 2), so the scan does not pick it again.
        /// </summary>
        [Fact]
        public void TransportPlatformMarksTicketWithoutWaybillFailed()
        {
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Answer("checkWayBill", "{\"code\":1,\"msg\":\"no waybill\"}");
                try
                {
                    var sn = StartJyptWithTicket(server, "粤B00001");
                    Assert.NotNull(server.WaitFor("checkWayBill"));
                    Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState == 2, 10000));
                    Assert.Null(server.WaitFor("grossWeigh", 500));
                }
                finally
                {
                    StopJypt();
                }
            }
        }

        /// <summary>Starts UpLoadJyptData of station JY01 against the server, saves a completed ticket as the main window does and lets the timer scan.</summary>
        private static string StartJyptWithTicket(PlatformServer server, string plate)
        {
            TestDatabases.Use();
            server.Answer("oauth/token", "{\"access_token\":\"jy-token\"}");
            var opt = SysOptions.Instance;
            opt.JyptRequestUrl = server.BaseUrl;
            opt.JyptTokenApi = "oauth/token";
            opt.JyptCheckWayBillInfoApi = "checkWayBill";
            opt.JyptGrossWeighApi = "grossWeigh";
            opt.JyptStationId = "JY01";
            opt.JyptIsOpenUpLoadData = true;
            opt.CzUploadPlatform = "UpLoadJyptData";
            var sn = "JY-" + Guid.NewGuid().ToString("N").Substring(0, 10); // no date in it: GenSerialNumber continues from any serial containing today's date
            System.Windows.Forms.Application.DoEvents();
            UploadServices.Start();
            weight_informationBLL.Instance.SaveDict(new System.Collections.Generic.Dictionary<string, object>
            {
                ["serial_number"] = sn, ["car_number"] = plate, ["variety"] = "河砂", ["gross_weight"] = 45000m, ["tare_weight"] = 15000m,
                ["consigner"] = "发货甲", ["consignee"] = "收货乙",
                ["net_weight"] = 30000m, ["weighing_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ["data_status"] = "complete"
            });
            UploadServices.Saved(sn, false);
            UploadPlatformTests.PumpUntil(server, "checkWayBill");
            return sn;
        }

        private static void StopJypt()
        {
            UploadServices.Stop();
            SysOptions.Instance.CzUploadPlatform = string.Empty;
            SysOptions.Instance.JyptRequestUrl = string.Empty;
            SysOptions.Instance.JyptIsOpenUpLoadData = false;
        }

        /// <summary>
        /// Video evidence (GDZCVideoService), started by the program's start with GDZCVideoEnabled: it logs in to the
        /// recorder and to the video platform over TCP with the point, card and auth id in a CRC16 frame, takes the token
        /// from the platform's framed reply, lists the recorder's files of the asked time span, and for a file request
        /// downloads the recording, uploads it with its MD5 and answers with that MD5; an upload that fails is answered
        /// as failed, without an MD5. When the platform closes the link,
        /// the service stops reading it and its timer logs in again on a new link.
        /// </summary>
        [Fact]
        public void VideoServiceUploadsTheRecordingThePlatformAsksFor()
        {
            TestDatabases.Use();
            var peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            HKVideoHelper.RecordFolder = System.IO.Path.Combine(TestDatabases.Folder, "NVR" + Guid.NewGuid().ToString("N"));
            var recording = System.IO.Path.Combine(HKVideoHelper.RecordFolder, "ch01", "rec01.mp4");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(recording));
            System.IO.File.WriteAllText(recording, "recorded frames");
            System.IO.File.SetLastWriteTime(recording, new DateTime(2026, 12, 1, 8, 5, 0));
            var opt = SysOptions.Instance;
            using (var server = new PlatformServer())
            {
                server.Start();
                opt.GDZCVideoEnabled = true;
                opt.GDZCVideoNetIP = opt.GDZCCameraIP = "127.0.0.1";
                opt.GDZCVideoNetPort = ((IPEndPoint)peer.LocalEndpoint).Port;
                opt.GDZCCameraPort = 8000;
                opt.GDZCCameraLoginId = "admin";
                opt.CameraChannel = 1;
                opt.VideoUploadUrl = server.BaseUrl + "video/";
                opt.GDZCVideoPointNo = "P01";
                opt.GDZCVideoCardNo = "C02";
                opt.GDZCVideoAuthId = "A03";
                try
                {
                    UploadServices.Start();
                    using (var client = peer.AcceptTcpClient())
                    {
                        var stream = client.GetStream();
                        stream.ReadTimeout = 20000;
                        Assert.Equal("ABFDP01C02A03", ReadVideoFrame(stream));
                        WriteVideoFrame(stream, "ABFD0000TK01");
                        // The service reads one frame per receive: the query goes once the login reply is taken.
                        Thread.Sleep(1000);
                        WriteVideoFrame(stream, "ABF12026-12-01 08:00:002026-12-01 08:10:00");
                        var entry = "rec01.mp4|".PadRight(64, '0');
                        Assert.Equal("ABF10001" + entry + "TK01", ReadVideoFrame(stream));
                        WriteVideoFrame(stream, "ABF3" + entry + "P01-1.mp4");
                        var answer = ReadVideoFrame(stream);
                        var upload = server.WaitFor("video/P01-1.mp4");
                        Assert.Contains("recorded frames", upload.Body);
                        Assert.Equal("TK01", upload.Fields["taskID"]);
                        Assert.Equal("ABF30000" + entry + upload.Fields["fileMD5"] + "TK01", answer);
                        server.Dispose();
                        WriteVideoFrame(stream, "ABF3" + entry + "P01-2.mp4");
                        Assert.Equal("ABF30001" + entry + "TK01", ReadVideoFrame(stream));
                    }
                    var again = peer.AcceptTcpClientAsync();
                    Assert.True(again.Wait(15000));
                    using (var client = again.Result)
                    {
                        client.GetStream().ReadTimeout = 5000;
                        Assert.Equal("ABFDP01C02A03", ReadVideoFrame(client.GetStream()));
                    }
                }
                finally
                {
                    UploadServices.Stop();
                    opt.GDZCVideoEnabled = false;
                    peer.Stop();
                }
            }
        }

        // "68" + length of the hex text (4 hex digits) + payload as hex + CRC16 + "16", as ASCII text.
        internal static string ReadVideoFrame(NetworkStream stream)
        {
            var buffer = new byte[2048];
            var text = Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
            Assert.StartsWith("68", text);
            Assert.EndsWith("16", text);
            var hex = text.Substring(6, text.Length - 12);
            Assert.Equal(hex.Length, Convert.ToInt32(text.Substring(2, 4), 16));
            var payload = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
            Assert.Equal(CRC16.Crc16_ccitt_false(payload).ToString("x4"), text.Substring(text.Length - 6, 4));
            return Encoding.ASCII.GetString(payload);
        }

        internal static void WriteVideoFrame(NetworkStream stream, string payload)
        {
            var bytes = Encoding.ASCII.GetBytes(payload);
            var hex = string.Concat(bytes.Select(b => b.ToString("X2")));
            var frame = Encoding.ASCII.GetBytes("68" + hex.Length.ToString("X4") + hex + CRC16.Crc16_ccitt_false(bytes).ToString("x4") + "16");
            stream.Write(frame, 0, frame.Length);
        }
    }
}
