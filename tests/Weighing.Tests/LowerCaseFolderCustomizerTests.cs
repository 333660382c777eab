using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Customize;
using Stubs.Soap;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>
    /// Customizers of the lower-case plug-in folders, loaded by key from Plugins/Customize.dll the way the program
    /// loads them and driven through the host's hooks. Their outside services are local stand-ins.
    /// </summary>
    public class LowerCaseFolderCustomizerTests
    {
        public LowerCaseFolderCustomizerTests()
        {
            TestDatabases.Use();
        }

        internal static Customizer Load(string key)
        {
            var dir = Path.Combine(TestDatabases.Folder, "app2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Plugins"));
            File.Copy(typeof(global::Customize.eldelix.TalteDor).Assembly.Location, Path.Combine(dir, "Plugins", "Customize.dll"));
            var cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                return Customizer.LoadCustomizer(key);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        internal static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        internal static string SaveRecord(Action<weight_informationEntity> fill)
        {
            var sn = "C2" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var record = new weight_informationEntity
            {
                id = Guid.NewGuid().ToString("N"),
                serial_number = sn,
                first_weighing_time = now,
                weighing_time = now
            };
            fill(record);
            weight_informationBLL.Instance.Save(record);
            return sn;
        }

        /// <summary>
        /// A request ("path body") went to the path and carries each of the fields.
        /// </summary>
        internal static void Sent(string request, string path, params string[] fields)
        {
            Assert.StartsWith(path + " ", request ?? string.Empty);
            Assert.All(fields, f => Assert.Contains(f, request));
        }

        /// <summary>
        /// Writes settings before a customizer's singleton reads them in its constructor (Load adds the rows,
        /// Save updates them).
        /// </summary>
        internal static void Settings<T>(T settings, Action<T> set) where T : IOptions
        {
            settings.Load();
            set(settings);
            settings.Save();
        }

        /// <summary>
        /// Settings read by the SOAP customizer's constructor.
        /// </summary>
        class EarlySettings : IOptions
        {
            [Option("GARTAVIKWebServiceWSDL")] public string TicketService { get; set; }
        }

        class SocketSettings : IOptions
        {
            [Option("HYSocketHost")] public string SocketHost { get; set; }
            [Option("HYSocketPort")] public int SocketPort { get; set; }
            [Option("HYQueryInterval")] public int QueryInterval { get; set; }
            [Option("HYSendingInterval")] public int SendingInterval { get; set; }
        }

        /// <summary>
        /// A platform stand-in answering every POST with one body; hands out "path body" of each request.
        /// </summary>
        internal sealed class Platform : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            readonly string reply;
            public readonly BlockingCollection<string> Requests = new BlockingCollection<string>();
            public string Root { get; }

            public Platform(string reply)
            {
                this.reply = reply;
                Root = $"http://127.0.0.1:{FreePort()}";
                listener.Prefixes.Add(Root + "/");
                listener.Start();
                Task.Run(async () =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext ctx;
                        try { ctx = await listener.GetContextAsync(); } catch { return; }
                        using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                            Requests.Add(ctx.Request.Url.AbsolutePath + " " + r.ReadToEnd());
                        var bytes = Encoding.UTF8.GetBytes(this.reply);
                        ctx.Response.ContentType = "application/json";
                        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        ctx.Response.Close();
                    }
                });
            }

            public string Next() => Requests.TryTake(out var s, TimeSpan.FromSeconds(10)) ? s : null;

            public void Dispose() => listener.Close();
        }

        [Fact]
        public void SoapCustomizerSendsTheSavedWeighingToTheTicketService()
        {
            int ticketPort = FreePort();
            using (var tickets = new WeighTicketServiceStandIn($"http://127.0.0.1:{ticketPort}/v2.0/service.asmx/"))
            {
                Settings(new EarlySettings(), s =>
                {
                    s.TicketService = $"http://127.0.0.1:{ticketPort}/v2.0/service.asmx";
                });
                tickets.AddTicket(new WeighTicketServiceStandIn.Ticket { Lisence = "粤A10001", CardNum = "2001", BusinessType = 2, ProductName = "碎石" });

                // 中控一卡通: the first weighing of a card goes to its ticket as position 1.
                var talteDor = Load("68B7A338-1BEC-42C6-9A5B-C7CBBD87CC0F");
                var sn = SaveRecord(r => { r.car_number = "粤A10001"; r.card_id = "2001"; r.gross_weight = 31000; r.gross_pound_number = "1"; r.gross_weighman = "op"; });
                talteDor.AfterSaved(sn);
                var weighing = Assert.Single(tickets.Weighings);
                Assert.Equal(1, weighing.Position);
                Assert.Equal(31000m, weighing.Weight);
                Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);

                // A card without a ticket is refused and the record is marked failed.
                var sn2 = SaveRecord(r => { r.car_number = "粤A10002"; r.card_id = "9999"; r.gross_weight = 5000; });
                talteDor.AfterSaved(sn2);
                Assert.Equal(2, weight_informationBLL.Instance.GetModelByNo(sn2).uploadZcState);
            }
        }

        [Fact]
        public void HttpUploadCustomizerPostsTheSavedRecordsAxles()
        {
            // lanmefen: after a save the plate, gross weight and the axle count (first character of memo2) go
            // to the platform; a record without axles is not sent.
            var withAxles = SaveRecord(r => { r.car_number = "粤B40001"; r.gross_weight = 49000; r.memo2 = "6轴"; r.memo4 = "0"; });
            var withoutAxles = SaveRecord(r => { r.car_number = "粤B40002"; r.gross_weight = 20000; });
            using (var platform = new Platform("{\"Code\":0}"))
            {
                var upload = (global::Customize.lanmefen.TalnoRexGang)Load("786D1535-D4E8-4EF7-91BE-59EE142243C8");
                upload.ApiSaveTrkAxles = platform.Root + "/api/SaveTrkAxles";
                Assert.Null(upload.AfterSaved(withAxles));
                var got = platform.Next();
                Assert.StartsWith("/api/SaveTrkAxles ", got);
                Assert.Contains("粤B40001", got);
                Assert.Contains("\"Axles\":\"6\"", got);
                upload.AfterSaved(withoutAxles);
                Assert.False(platform.Requests.TryTake(out _, TimeSpan.FromSeconds(1)));
            }
        }

        [Fact]
        public void GateCustomizerAsksThePlatformBeforeTheVehicleLeaves()
        {
            // calbedor: with HTTP on, leaving asks the platform (path 4) about the stored order; its refusal keeps
            // the gate shut and shows the platform's reason.
            var sn = SaveRecord(r => { r.car_number = "闽C20001"; r.data_status = "complete"; r.memo28 = "ORD-7"; });
            using (var platform = new Platform("{\"code\":0,\"msg\":\"ok\",\"data\":{\"matched\":true,\"allowOpenGate\":false,\"reason\":\"未缴费\"}}"))
            {
                var gate = (global::Customize.calbedor.LanteRix)Load("A1B2C3D4-5E6F-7890-ABCD-EF1234567890");
                gate.HttpEnable = true;
                gate.HttpBaseUrl = platform.Root;
                // Within 5 s of the last query (the start counts as one; the customizer may have started in an earlier
                // test, so a first exit makes one) the exit is refused without asking.
                gate.BeforeLeaving(sn);
                platform.Requests.TryTake(out _, TimeSpan.FromSeconds(1));
                Assert.True(gate.BeforeLeaving(sn).Cancel);
                Assert.False(platform.Requests.TryTake(out _, TimeSpan.FromSeconds(1)));
                Thread.Sleep(5000);
                var response = gate.BeforeLeaving(sn);
                var request = platform.Next();
                Assert.StartsWith("/iot/gate/api/4 ", request);
                Assert.Contains("ORD-7", request);
                Assert.True(response.Cancel);
                Assert.Equal("未缴费", response.Led);
            }
        }

        [Fact]
        public void GateCustomizerRefusesAPlateThePlatformDoesNotAccept()
        {
            // calbedor: with HTTP on, a plate without an open ticket is sent as a weigh event; a reply that does not
            // accept it keeps the truck off the scale.
            using (var platform = new Platform("{\"code\":0,\"msg\":\"ok\",\"data\":{\"accepted\":false}}"))
            {
                var gate = (global::Customize.calbedor.LanteRix)Load("A1B2C3D4-5E6F-7890-ABCD-EF1234567890");
                gate.HttpEnable = true;
                gate.HttpBaseUrl = platform.Root;
                try
                {
                    Assert.True(gate.AfterNewPlate(new PlateInfo { Plate = "闽C20101" }).Cancel);
                }
                finally
                {
                    gate.HttpEnable = false;
                }
            }
        }

        [Fact]
        public void GateCustomizerSettingsFormSavesTheValidityDatesAsChinaTime()
        {
            // calbedor: the settings form stores the shown validity dates as UTC+8 wall-clock milliseconds, whatever
            // the machine's zone (an unset date shows today).
            var gate = (global::Customize.calbedor.LanteRix)Load("A1B2C3D4-5E6F-7890-ABCD-EF1234567890");
            gate.ScalesValidSTime = 0;
            using (var form = gate.SettingForm)
            {
                form.Show();
                var closer = new System.Windows.Forms.Timer { Interval = 200 };
                closer.Tick += (s, e) => { foreach (var f in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) f.Close(); };
                closer.Start();
                ((System.Windows.Forms.Button)form.Controls.Find("btnSave", true)[0]).PerformClick();
                closer.Stop();
            }
            Assert.Equal(new DateTimeOffset(DateTime.Today.Ticks, TimeSpan.FromHours(8)).ToUnixTimeMilliseconds(), gate.ScalesValidSTime);
        }

        [Fact]
        public void SanitationCustomizerUploadsTheSavedWeighingWithItsKeys()
        {
            // seltelio: after a save the weighing goes to domain + /ReporterInvoke with the key pair, weights in
            // tonnes for a kg record; the platform's code 200 marks the record uploaded.
            var sn = SaveRecord(r => { r.car_number = "粤H50001"; r.unit1 = "kg"; r.gross_weight = 12000; r.tare_weight = 4000; r.net_weight = 8000; r.memo9 = "G01"; });
            using (var platform = new Platform("{\"code\":200}"))
            {
                var upload = (global::Customize.seltelio.ElleBex)Load("B4C61DAB-74B0-4FD6-A980-3BBE3377FE8D");
                upload.ApiDomain = platform.Root;
                upload.ApiKeyId = "kid";
                upload.ApiSecrect = "sec";
                Assert.Null(upload.AfterSaved(sn));
                var got = platform.Next();
                Assert.StartsWith("/ReporterInvoke ", got);
                Assert.Contains(sn, got);
                Assert.Contains("\"keyId\":\"kid\"", got);
                Assert.Contains("\"inplantWeight\":12", got);
                Assert.Contains("\"garbageType\":\"G01\"", got);
                Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState == 1, 10000));
            }
        }

        [Fact]
        public void SolidWasteCustomizerUploadsCorrectionWeighingsInTonnes()
        {
            // nordemex: after a save a 修正磅 record's net weight goes to the check-weight path in tonnes with the
            // bridge id and auth code; code 200 marks memo20 and the upload state 1.
            var sn = SaveRecord(r => { r.car_number = "粤S60001"; r.memo21 = "修正磅"; r.unit1 = "kg"; r.gross_weight = 20000; r.tare_weight = 7500; r.net_weight = 12500; });
            using (var platform = new Platform("{\"code\":200}"))
            {
                var upload = (global::Customize.nordemex.GuFei)Load("0B133DC7-7CFD-423C-B800-6B7E2CE6D418");
                upload.ApiDomain = platform.Root;
                upload.AuthCode = "auth";
                upload.WeighbridgeId = "WB1";
                Assert.Null(upload.AfterSaved(sn));
                var got = platform.Next();
                Assert.StartsWith("/device/solcCheckWeight ", got);
                Assert.Contains("粤S60001", got);
                Assert.Contains("\"id\":\"WB1\"", got);
                Assert.Contains("\"code\":\"auth\"", got);
                Assert.Contains("\"grossWeight\":12.5", got);
                var saved = weight_informationBLL.Instance.GetModelByNo(sn);
                Assert.Equal("1", saved.memo20);
                Assert.Equal(1, saved.uploadZcState);
            }
        }

        [Fact]
        public void SocketCustomizerRecordsTheClientsUploadResults()
        {
            // welvovio: the customizer's TCP server sends the client the pending records (newest id first) and takes
            // its upload results; code 0 marks the record uploaded, any other code marks it failed.
            int port = FreePort();
            Settings(new SocketSettings(), s => { s.SocketHost = "127.0.0.1"; s.SocketPort = port; s.QueryInterval = 60; s.SendingInterval = 0; });
            var ok = SaveRecord(r => { r.id = "~" + r.id; r.car_number = "粤G30001"; r.net_weight = 8000; });
            var refused = SaveRecord(r => { r.car_number = "粤G30002"; r.net_weight = 9000; });
            Load("29B9FBC1-25E3-4DB0-98E0-D2BA841A5C64");
            using (var client = new TcpClient())
            {
                Assert.True(SpinWait.SpinUntil(() => { try { client.Connect(IPAddress.Loopback, port); return true; } catch (SocketException) { return false; } }, 10000));
                var stream = client.GetStream();
                var sent = new StringBuilder();
                var buffer = new byte[65536];
                stream.ReadTimeout = 10000;
                for (int n = 1; n > 0 && !sent.ToString().Contains("\"serial_number\":\"" + ok + "\""); sent.Append(Encoding.UTF8.GetString(buffer, 0, n)))
                    n = stream.Read(buffer, 0, buffer.Length);
                Assert.Contains("\"serial_number\":\"" + ok + "\",\"plate_number\":\"粤G30001\"", sent.ToString());
                // Each result is sent once the one before is recorded, so no two arrive in one read.
                foreach (var (sn, code, state) in new[] { (ok, 0, 1), (refused, 7, 2) })
                {
                    var result = Encoding.UTF8.GetBytes("{\"Path\":\"/wireless_hyht/toll_station_info/uploadstatus\",\"SerialNumber\":\"" + sn + "\",\"Code\":" + code + "}");
                    stream.Write(result, 0, result.Length);
                    Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState == state, 10000));
                }
            }
        }
    }
}
