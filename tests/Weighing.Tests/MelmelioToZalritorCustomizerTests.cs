using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Customize;
using Stubs.Devices;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;
using static Weighing.Tests.LowerCaseFolderCustomizerTests;

namespace Weighing.Tests
{
    /// <summary>
    /// Customizers of the lower-case plug-in folders (melmelio … zalritor) and the root ZhiHuiGongDi, loaded by key
    /// from Plugins/Customize.dll and driven through the host's hooks against local stand-ins.
    /// </summary>
    public class MelmelioToZalritorCustomizerTests
    {
        public MelmelioToZalritorCustomizerTests()
        {
            TestDatabases.Use();
        }

        static readonly string TwoMinutesAgo = DateTime.Now.AddMinutes(-2).ToString("yyyy-MM-dd HH:mm:ss");

        static string Sent(Platform platform, string part) => platform.Requests.ToArray().Single(r => r.Contains(part));

        /// <summary>
        /// The record's picture folder (yyyy/yyyyMM/yyyyMMdd from the serial) exists under a picture path of the test's own, as
        /// after a weighing with cameras.
        /// </summary>
        static void PictureFolder(string sn)
        {
            SysOptions.Instance.PicturePath = System.IO.Path.Combine(TestDatabases.Folder, "pictures");
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(SysOptions.Instance.PicturePath, sn.Substring(0, 4), sn.Substring(0, 6), sn.Substring(0, 8)));
        }

        class SmartRoadSettings : IOptions
        {
            [Option("SYTARIXApiClientTicketId")] public string ClientTicketId { get; set; }
        }

        [Fact]
        public void SanitationUploadStampsTheDeviceCodeAndSendsFinishedRecordsInWeighingOrder()
        {
            // melmelio: BeforeSaving stamps the device code into memo10; the retry pass sends finished records older
            // than a minute with first/second weight in weighing order (tare first here); code 1 marks them uploaded.
            var upload = (global::Customize.melmelio.ZenriMex)Load("F46537B2-950C-4E64-B511-A515336371C8");
            var dic = new Dictionary<string, object>();
            upload.BeforeSaving(new DataSaveArgs { Dic = dic, IsFirst = true });
            var sn = SaveRecord(r =>
            {
                r.car_number = "琼B10001"; r.data_status = "complete"; r.memo10 = (string)dic["memo10"];
                r.gross_weight = 30000; r.tare_weight = 10000; r.net_weight = 20000; r.weighing_time = TwoMinutesAgo;
                r.gross_weight_time = TwoMinutesAgo; r.tare_weight_time = DateTime.Now.AddMinutes(-10).ToString("yyyy-MM-dd HH:mm:ss");
            });
            var pictures = SysOptions.Instance.PicturePath;
            PictureFolder(sn);
            using (var platform = new Platform("{\"code\":1}"))
            {
                upload.ApiUpload = platform.Root + "/api/wbupload";
                upload.ReUpload();
                SysOptions.Instance.PicturePath = pictures;
                var got = Sent(platform, sn);
                Assert.StartsWith("/api/wbupload ", got);
                Assert.Contains("\"deviceCode\":\"" + upload.DeviceCode + "\"", got);
                Assert.Contains("\"firstWeight\":10000", got);
                Assert.Contains("\"secondWeight\":30000", got);
                Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
            }
        }

        [Fact]
        public void SiteUploadFetchesATokenAndSendsTheFinishedRecord()
        {
            // ZhiHuiGongDi: with the switch on, the retry pass asks for a token, then sends the finished record
            // (status 15, memo2 as the delivered count); code "0" marks it uploaded.
            var upload = (global::Customize.melritor.ZhiHuiGongDi)Load("33444E01-3D4A-11F1-8B01-D017C2D38ADF");
            var sn = SaveRecord(r => { r.car_number = "川A20001"; r.data_status = "complete"; r.consigner = "供方甲"; r.gross_weight = 32000; r.tare_weight = 12000; r.net_weight = 20000; r.memo2 = "12.5"; });
            using (var platform = new Platform("{\"code\":\"0\",\"data\":{\"accessToken\":\"tk\"}}"))
            {
                upload.ZHGDUrl = platform.Root;
                upload.ZHGDAppId = "app";
                upload.ZHGDUploadEnable = true;
                upload.ReUpload();
                upload.ZHGDUploadEnable = false;
                Assert.Contains(platform.Requests, r => r.StartsWith("/api/common/auth ") && r.Contains("\"appId\": \"app\""));
                var got = Sent(platform, sn);
                Assert.StartsWith("/api/weighbridge/biz/data/synchronization ", got);
                foreach (var f in new[] { "\"suplier\": \"供方甲\"", "\"deliverCount\": 12.5", "\"status\": \"15\"" })
                    Assert.Contains(f, got);
                Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
            }
        }

        [Fact]
        public void OverloadUploadPostsTheWeightFormWithVehicleClassAndExcess()
        {
            // misatec: the retry pass posts each pending record as the form field "weight" (vehicle class from
            // memo1, excess from memo2 without 超, station id); code 1 marks it uploaded.
            var upload = (global::Customize.misatec.TorsaFen)Load("44F23B9B-ABA8-4532-A6A3-DE07F171820E");
            var sn = SaveRecord(r => { r.car_number = "蒙K30001"; r.memo1 = "大型汽车"; r.memo2 = "超5000"; r.gross_weight = 55000; r.gross_weight_time = TwoMinutesAgo; r.gross_pound_number = "2"; });
            var id = weight_informationBLL.Instance.GetModelByNo(sn).id;
            using (var platform = new Platform("{\"Code\":1,\"Msg\":\"ok\"}"))
            {
                upload.ApiDomain = platform.Root;
                upload.ZcStationId = "7";
                upload.ReUpload();
                var got = Sent(platform, id);
                Assert.StartsWith("/pcs/platform/transportinfonm ", got);
                Assert.Contains("name=\"weight\"", got);
                foreach (var f in new[] { "\"p\":\"蒙K30001\"", "\"cl\":1", "\"w\":55000", "\"n\":5000", "\"gn\":2", "\"did\":7" })
                    Assert.Contains(f, got);
                Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
            }
        }

        [Fact]
        public void ContainerGateUploadSendsTheFinishedRecordWithItsToken()
        {
            // norrenia: the retry pass sends a finished record at least 15 s old as gate data (plate and gate code
            // base64, axles from memo2); code 200 marks it uploaded.
            var upload = (global::Customize.norrenia.GdDomesticContainer)Load("246F5D39-9696-4672-AE8E-7AC61DD8AB7A");
            var sn = SaveRecord(r => { r.car_number = "粤E40001"; r.data_status = "complete"; r.memo2 = "6轴"; r.gross_weight = 40000; r.tare_weight = 15000; r.net_weight = 25000; r.weighing_time = TwoMinutesAgo; });
            using (var platform = new Platform("{\"code\":200}"))
            {
                upload.ApiDomain = platform.Root;
                upload.ApiToken = "tk";
                upload.GateCode = "G9";
                upload.UploadLimit = 100;
                upload.ReUpload();
                var got = Sent(platform, Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("粤E40001")));
                Assert.StartsWith("/birds-edgeai-pass/anon/gate/batch/accept ", got);
                Assert.Contains("\"axleNum\":\"6\"", got);
                Assert.Contains("\"gateCode\":\"" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("G9")) + "\"", got);
                Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
            }
        }

        [Fact]
        public void ContainerGateUploadSendsNoHalfBuiltGateDataWhenTheRecordCannotBeConverted()
        {
            // norrenia: a finished record without a tare weight cannot be converted; it is not marked uploaded (the
            // half-built, empty gate data went out and was marked uploaded).
            var upload = (global::Customize.norrenia.GdDomesticContainer)Load("246F5D39-9696-4672-AE8E-7AC61DD8AB7A");
            var sn = SaveRecord(r => { r.car_number = "粤E40002"; r.data_status = "complete"; r.memo2 = "6轴"; r.gross_weight = 40000; r.net_weight = 25000; r.weighing_time = TwoMinutesAgo; });
            using (var platform = new Platform("{\"code\":200}"))
            {
                upload.ApiDomain = platform.Root;
                upload.ApiToken = "tk";
                upload.GateCode = "G9";
                upload.UploadLimit = 100;
                upload.ReUpload();
                Assert.NotEqual(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
            }
        }

        [Fact]
        public void SmartRoadUploadSendsTheFinishedRecordWithTheSystemCode()
        {
            // renmerix: after a save a finished record goes to the weigh path with the account, token and the
            // system code setting; success marks it uploaded.
            Settings(new SmartRoadSettings(), s => s.ClientTicketId = "PC-9");
            var upload = (global::Customize.renmerix.SmartRoad)Load("79F64B2D-371D-4BB6-B003-1C6943EAF321");
            var sn = SaveRecord(r => { r.car_number = "冀B50001"; r.data_status = "complete"; r.gross_weight = 30000; r.tare_weight = 10000; r.net_weight = 20000; r.gross_weight_time = TwoMinutesAgo; });
            using (var platform = new Platform("{\"success\":true}"))
            {
                upload.ApiDomain = platform.Root;
                upload.ApiAccount = "acc";
                upload.ApiSecret = "sec";
                Assert.Equal("PC-9", upload.ApiClientTicketId);
                Assert.Null(upload.AfterSaved(sn));
                var got = platform.Next();
                Assert.StartsWith("/api/wberth/ticket/postWeighing ", got);
                Assert.Contains("\"pno\":\"acc\"", got);
                Assert.Contains(sn + "ZC", got);
                Assert.Contains("PC-9", got);
                Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState == 1, 10000));
            }
        }

        [Fact]
        public void RecordServiceUploadCreatesATokenThenAddsTheSavedRecord()
        {
            // synenia: after a save the customizer creates a token with its key pair, then adds the record with it;
            // code 200 marks it uploaded.
            var upload = (global::Customize.synenia.TaltaRio)Load("990DAC87-11D2-4D09-85DD-2F450AB5CF5F");
            var sn = SaveRecord(r => { r.car_number = "粤A60001"; r.gross_weight = 26000; r.variety = "钢材"; });
            using (var platform = new Platform("{\"code\":200,\"token\":\"tk\"}"))
            {
                upload.ApiDomain = platform.Root;
                upload.AppKey = "key";
                upload.AppSecret = "sec";
                upload.AfterSaved(sn);
                var token = platform.Next();
                Assert.StartsWith("/createtoken ", token);
                Assert.Contains("\"tencentkey\":\"key\"", token);
                var got = platform.Next();
                Assert.StartsWith("/reweigh/add ", got);
                Assert.Contains("\"serialNumber\":\"" + sn + "\"", got);
                Assert.Contains("\"variety\":\"钢材\"", got);
                Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn) is var r && r.uploadZcState == 1 && r.UploadResult == "True", 10000));
            }
        }

        [Fact]
        public void GateCustomizerRetryPassesResendTheDaysFailedUploadAndPublishFinishedTickets()
        {
            // calbedor: the HTTP pass puts a failed weight upload back to waiting when the record was modified within
            // 24 hours (DATE_SUB) and sends it again; once connected to the broker (mosquitto here), the MQTT pass
            // publishes each finished ticket waiting for upload (uploadZcState 0) and marks it sent (3) under its truckNo.
            if (!ServicesTests.Mosquitto.Available) return;
            var sn = SaveRecord(r => { r.car_number = "闽C21001"; r.data_status = "complete"; r.gross_weight = 30000; r.tare_weight = 10000; r.net_weight = 20000; r.weight_uploadstatus = 2; r.modifytime = TwoMinutesAgo; });
            var old = SaveRecord(r => { r.car_number = "闽C21002"; r.weight_uploadstatus = 2; r.modifytime = DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd HH:mm:ss"); });
            using (var broker = new ServicesTests.Mosquitto())
            using (var platform = new Platform("{\"code\":0}"))
            {
                var gate = (global::Customize.calbedor.LanteRix)Load("A1B2C3D4-5E6F-7890-ABCD-EF1234567890");
                gate.HttpEnable = gate.HttpAutoUploadEnabled = gate.Enable = gate.AutoUploadEnabled = true;
                gate.HttpBaseUrl = platform.Root;
                gate.MqttUrl = "127.0.0.1";
                gate.MqttPort = broker.Port;
                gate.UploadTopic = "calbedor/upload";
                try
                {
                    gate.ReUpload();
                    Assert.StartsWith("/iot/gate/api/2 ", Sent(platform, sn));
                    Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).weight_uploadstatus);
                    Assert.Equal(2, weight_informationBLL.Instance.GetModelByNo(old).weight_uploadstatus);
                    Assert.True(SpinWait.SpinUntil(() => { gate.ReUpload(); return weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState == 3; }, 10000));
                    Assert.EndsWith(sn, weight_informationBLL.Instance.GetModelByNo(sn).memo27);
                }
                finally
                {
                    gate.HttpEnable = gate.HttpAutoUploadEnabled = gate.Enable = gate.AutoUploadEnabled = false;
                }
            }
        }

        [Fact]
        public void PlateCustomizerStoresTheBalanceWeighingOfAClearedTruck()
        {
            // SymeVan: after the second weigh is sent and the platform clears the truck, the heavier and the lighter
            // weigh, their difference and times go to the record's balance_* columns and the gate opens.
            var c = (global::Customize.SymeVan.SymeVan)Load("75E24099-F49D-4CCA-8DCD-D4EAC3CEEF4E");
            var sn = SaveRecord(r => { r.car_number = "粤D31001"; r.first_weight_value = 12000; r.second_weight_value = 35000; r.second_weighing_time = TwoMinutesAgo; });
            using (new ServicesTests.KeptOptions())
            using (var platform = new Platform("{\"code\":200,\"result\":{\"response\":\"接收\",\"isCompliant\":1,\"message\":\"合格\"}}"))
            {
                c.ApiDomain = platform.Root + "/";
                PictureFolder(sn);
                Assert.True(((CustomizeSavedResponse)c.AfterSaved(sn)).OpenGate);
                var record = weight_informationBLL.Instance.GetModelByNo(sn);
                Assert.Equal(35000m, record.balance_weight);
                Assert.Equal(12000m, record.balance_weight_2);
                Assert.Equal(23000m, record.balance_weighing);
                Assert.Equal(TwoMinutesAgo, record.balance_weight_time);
            }
        }

        /// <summary>
        /// The view's singleton takes its connection when it is made; kept out of the test method so that Mono does
        /// not make it (with the settings of the moment) when it compiles the test method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void AddOrderToThirdPartyView()
        {
            var view = global::Customize.veldaria.OrderInfoViewBLL.Instance;
            view.Execute("CREATE TABLE IF NOT EXISTS view_order_info (order_id TEXT, order_oid TEXT, plan_number TEXT, variety TEXT, variety_oid TEXT, consignee TEXT, consigner TEXT)");
            view.Execute("INSERT INTO view_order_info (order_id, order_oid, plan_number, variety_oid) VALUES (@0, @1, @2, @3)", "O-1", "OID-1", "PLAN-1", "VOID-1");
        }

        [Fact]
        public void ErpUploadSendsAnSgRecordWithItsOrderFromTheThirdPartyView()
        {
            // veldaria: the retry pass fetches a token, then sends an "SG" record with the plan and oids of its order
            // in the third-party view (here a SQLite file); code 1 marks it uploaded.
            using var kept = new ServicesTests.KeptOptions();
            SysOptions.Instance.OverloadLimitDbType = "SQLite";
            SysOptions.Instance.OverloadLimitDbName = System.IO.Path.Combine(TestDatabases.Folder, "erp");
            var upload = (global::Customize.veldaria.GalroLor)Load("0C741A99-17D6-4F39-9529-F30A3D7DBDD5");
            AddOrderToThirdPartyView();
            var sn = SaveRecord(r => { r.car_number = "晋A70001"; r.data_status = "SG"; r.order_serial = "O-1"; r.gross_weight = 30000; r.tare_weight = 11000; r.net_weight = 19000; });
            using (var platform = new Platform("{\"code\":1,\"data\":\"tk\"}"))
            {
                upload.ApiDomain = platform.Root;
                upload.ApiClientId = "cid";
                upload.ReUpload();
                Assert.StartsWith("/api/owinConnect/executeToken ", platform.Next());
                var got = Sent(platform, sn);
                Assert.StartsWith("/api/owinConnect/execute ", got);
                foreach (var f in new[] { "\"Plannumber\":\"PLAN-1\"", "\"PurchasePlanOID\":\"OID-1\"", "\"InventoryOID\":\"VOID-1\"", "\"Netweight\":19000" })
                    Assert.Contains(f, got);
                Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
            }
        }

        /// <summary>The third-party view, made if missing (the view's singleton kept out of the test method, as above).</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static void EmptyThirdPartyView()
        {
            global::Customize.veldaria.OrderInfoViewBLL.Instance.Execute("CREATE TABLE IF NOT EXISTS view_order_info (order_id TEXT, order_oid TEXT, plan_number TEXT, variety TEXT, variety_oid TEXT, consignee TEXT, consigner TEXT)");
        }

        [Fact]
        public void ErpUploadSendsTheRecordWhoseOrderIsNotInTheThirdPartyView()
        {
            // veldaria: a record whose order the view does not hold still goes to the ERP (without plan and oids) and
            // is marked by its reply (reading the missing order's plan threw, so it was never sent nor marked).
            using var kept = new ServicesTests.KeptOptions();
            SysOptions.Instance.OverloadLimitDbType = "SQLite";
            SysOptions.Instance.OverloadLimitDbName = System.IO.Path.Combine(TestDatabases.Folder, "erp");
            var upload = (global::Customize.veldaria.GalroLor)Load("0C741A99-17D6-4F39-9529-F30A3D7DBDD5");
            EmptyThirdPartyView();
            var sn = SaveRecord(r => { r.car_number = "晋A70002"; r.data_status = "SG"; r.order_serial = "O-NONE"; r.gross_weight = 30000; r.tare_weight = 11000; r.net_weight = 19000; });
            using (var platform = new Platform("{\"code\":1,\"data\":\"tk\"}"))
            {
                upload.ApiDomain = platform.Root;
                upload.ApiClientId = "cid";
                try
                {
                    upload.ReUpload();
                    Assert.StartsWith("/api/owinConnect/execute ", Sent(platform, sn));
                    Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
                }
                finally
                {
                    // The loaded customizer is one for all cases: its token is dropped so the next case fetches its own.
                    ((global::Customize.veldaria.Token)typeof(global::Customize.veldaria.GalroLor).GetField("TokenInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(upload)).Code = null;
                }
            }
        }

        [Fact]
        public void CardCustomizerBindsTheSwipedCardAtTheFirstWeighingAndReleasesItAtTheSecond()
        {
            // obdevio: the card read by the main window's reader is bound to the plate at the first weighing (memo10)
            // and checked and released at the second; without a bound card the second weighing is refused.
            using (var reader = new DeviceStandIn(DeviceProtocol.MHReader) { CardId = "00C0FFEE" })
            {
                NetPortBLL.Instance.Save(new NetPortEntity { id = 61, Enble = true, DeviceID = "UHFReader1", IP = "127.0.0.1", Port = reader.Start().ToString(), Model = "客户端" }, 61);
                try
                {
                    using (var main = new MainForm(null))
                    {
                        main.Show();
                        var card = (global::Customize.obdevio.BelteDor)Load("CEDC979C-F1F8-431F-8739-06914240AAB5");
                        Assert.True(reader.WaitForPeer(5000));
                        main.CardWriter.ReadCard();
                        Assert.True(SpinWait.SpinUntil(() => card.CurrentCardId == "00C0FFEE", 5000));

                        var first = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["car_number"] = "闽F80001" };
                        Assert.False(card.BeforeSaving(new DataSaveArgs { Dic = first, IsFirst = true }).Cancel);
                        Assert.Equal("00C0FFEE", first["memo10"]);
                        var sn = SaveRecord(r => { r.car_number = "闽F80001"; r.memo10 = (string)first["memo10"]; });
                        var second = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["car_number"] = "闽F80001", ["serial_number"] = sn };
                        Assert.False(card.BeforeSaving(new DataSaveArgs { Dic = second, SN = sn }).Cancel);
                        Assert.True(card.BeforeSaving(new DataSaveArgs { Dic = second, SN = sn }).Cancel);
                    }
                }
                finally
                {
                    NetPortBLL.Instance.Delete(r => r.id == 61);
                }
            }
        }

        [Fact]
        public void PaymentCustomizerHoldsAnUnpaidFinishedTicketAtTheExit()
        {
            // zalritor: loading it sets the host's delayed gate opening; after an automatic second weigh the main window
            // keeps the gate shut while BeforeLeaving finds the ticket unpaid, and opens it once successful payments
            // cover its amount (the gate openings are the window's 开闸 log lines).
            var gates = new NLog.Targets.MemoryTarget { Layout = "${message}" };
            var config = NLog.LogManager.Configuration ?? new NLog.Config.LoggingConfiguration();
            config.LoggingRules.Insert(0, new NLog.Config.LoggingRule("File", NLog.LogLevel.Trace, gates));
            NLog.LogManager.Configuration = config;
            int Opened() => gates.Logs.Count(l => l.StartsWith("开闸"));
            using (new ServicesTests.KeptOptions())
            using (var main = new MainForm(null))
            try
            {
                PluginHooksTests.Weighbridge();
                main.Show();
                var pay = (global::Customize.zalritor.JalreRenPay)Load("E5A0900D-E5A0-4917-9622-572B6B280939");
                Assert.True(main.IsGateOpenDelay);
                // the window holds the plug-in it loaded (OnLoad, by CustomizerKey)
                typeof(MainForm).GetField("customizer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(main, pay);
                main.IsAutoWeighing = true;
                var plate = "闽A" + DateTime.Now.ToString("HHmmss");
                PluginHooksTests.Weigh(main, plate, 26000);
                Assert.Equal(1, Opened());
                PluginHooksTests.DriveOff(main);
                main.SetFieldText("money", 100);
                PluginHooksTests.Weigh(main, plate, 11000);
                var sn = main.LastSerialNumber;
                Assert.Equal("complete", weight_informationBLL.Instance.GetModelByNo(sn).data_status);
                Assert.Equal(1, Opened());
                // another ticket saved by hand does not let this unpaid one through
                main.IsAutoWeighing = false;
                pay.BeforeSaving(new DataSaveArgs { Dic = new Dictionary<string, object>(), SN = "M" + sn });
                Assert.True(pay.BeforeLeaving(sn).Cancel);
                main.IsAutoWeighing = true;
                WeightPaymentBLL.Instance.Save(new WeightPaymentEntity { Id = Guid.NewGuid().ToString("N"), Serial_Number = sn, pay_status = 2, perpayment = 100 });
                Assert.True(SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); return Opened() == 2; }, 10000));
            }
            finally
            {
                config.LoggingRules.RemoveAt(0);
                NLog.LogManager.Configuration = config;
            }
        }
    }
}
