using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using Customize;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>
    /// Customizers of abc, albevex, alnefen, alvenor and belbetix loaded by key from Plugins/Customize.dll and driven through
    /// the host's hooks against local stand-ins.
    /// </summary>
    public class AbcToBelbetixCustomizerTests
    {
        public AbcToBelbetixCustomizerTests()
        {
            TestDatabases.Use();
        }

        /// <summary>A completed record that the re-upload passes (newest id first) take before the others.</summary>
        static string CompletedRecord(Action<weight_informationEntity> fill) =>
            LowerCaseFolderCustomizerTests.SaveRecord(r => { r.id = "zz" + r.id; r.data_status = weight_statusEnum.complete; fill(r); });

        static string DateDir(string root, string sn) =>
            Directory.CreateDirectory(Path.Combine(root, sn.Substring(0, 4), sn.Substring(0, 6), sn.Substring(0, 8))).FullName;

        /// <summary>The main window shown without its start (services, plug-in), so customizers find it as IMain.</summary>
        class MainWindow : MainForm
        {
            public MainWindow() : base(null) { }

            protected override void OnLoad(EventArgs e) => Initialize();
        }

        static void WithMainWindow(Action<MainForm> run)
        {
            using (var main = new MainWindow())
            {
                main.Show();
                run(main);
            }
        }

        /// <summary>Clicks a form's save button, closing the message box it shows.</summary>
        static void ClickSave(Form form, string button)
        {
            var closer = new Timer { Interval = 200 };
            closer.Tick += (s, e) => { foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList()) f.Close(); };
            closer.Start();
            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
            closer.Stop();
        }

        class PortSettings : IOptions
        {
            [Option("GARDAVIOApiDomain")] public string ApiDomain { get; set; }
        }

        [Fact]
        public void BigScaleCustomizerLooksUpTheReservationOfARecognisedPlate()
        {
            // abc: loaded while the main window is open (its constructor reaches IMain), a recognised plate is looked
            // up at /scanCardNo with the bridge number; an allowed reservation lets it through and fills the fields.
            if (WeighbridgeSettingBLL.Instance.Get(w => w.WeighbridgeNum == 1) == null)
            {
                WeighbridgeSettingBLL.Instance.Save(new WeighbridgeSettingEntity { WeighbridgeNum = 1, Morethan = "500" });
            }
            WithMainWindow(main =>
            {
                using (var platform = new LowerCaseFolderCustomizerTests.Platform("{\"data\":{\"status\":0,\"data\":{\"checkWeigh\":\"1\",\"reserveNumber\":\"R-9\"}}}"))
                {
                    var scale = (global::Customize.abc.RalroRoBigScale)LowerCaseFolderCustomizerTests.Load("0A654B73-AA0F-4F7E-B639-13F0DAA64C10");
                    scale.ApiDomain = platform.Root;
                    scale.ApiWeighbridgeNumber = "DB1";
                    var response = scale.BeforeTheProcess(new PlateInfo { Plate = "浙A90001" });
                    LowerCaseFolderCustomizerTests.Sent(platform.Next(), "/scanCardNo", "\"plateNumber\":\"浙A90001\"", "\"weighbridgeNumber\":\"DB1\"");
                    Assert.False(response.Cancel);
                    Assert.Equal("R-9", main.GetFieldText("预约单号"));
                }
            });
        }

        [Fact]
        public void OrderCustomizerRefusesASaveWithoutAnOrderNumberWhenOrdersAreRequired()
        {
            // alvenor: with orders required in its settings form, saving from the main window without an order
            // number is refused.
            WithMainWindow(main =>
            {
                var orders = (global::Customize.alvenor.GongDianJu)LowerCaseFolderCustomizerTests.Load("D4569DC0-38BD-4B4E-819F-D63CE08FDB6D");
                try
                {
                    using (var form = orders.SettingForm)
                    {
                        form.Show();
                        ((CheckBox)form.Controls.Find("checkBox1", true)[0]).Checked = true;
                        ((Button)form.Controls.Find("button1", true)[0]).PerformClick();
                    }
                    Assert.True(orders.IsOrderRequired);
                    var response = orders.BeforeSaving(new DataSaveArgs { Dic = main.GetFieldValues(), IsFirst = true });
                    Assert.True(response.Cancel);
                    Assert.Equal("订单编号不能为空", response.Notify);
                }
                finally
                {
                    orders.IsOrderRequired = false;
                    OptionsHelper.Save(orders);
                }
            });
        }

        [Fact]
        public void PortCustomizerSettingsFormSavesThePlatformItsUploadReaches()
        {
            // albevex: the settings form saves the platform and account; the upload (no host hook calls it) logs in,
            // then posts the record's plate, gross weight, axles ("6G" gives 6) and weighing time there, with as many
            // containers as it lists.
            var sn = LowerCaseFolderCustomizerTests.SaveRecord(r => { r.car_number = "粤S10001"; r.gross_weight = 42000; r.memo4 = "6G"; });
            using (var platform = new LowerCaseFolderCustomizerTests.Platform("{\"code\":0,\"message\":\"ok\"}"))
            {
                var port = (global::Customize.albevex.TelraRo)LowerCaseFolderCustomizerTests.Load("6F4F3E5E-7874-4857-AE17-5FAF1AEC4117");
                using (var form = port.SettingForm)
                {
                    form.Show();
                    foreach (var (box, text) in new[] { ("txtApiDomain", platform.Root), ("txtApiLogin", "/login"), ("txtApiWeightUpload", "/weight"), ("txt_uname", "u1"), ("txtpwd", "p1"), ("txtCreditCode", "CC1") })
                    {
                        form.Controls.Find(box, true)[0].Text = text;
                    }
                    ClickSave(form, "btnSave");
                }
                var saved = new PortSettings();
                saved.Load();
                Assert.Equal(platform.Root, saved.ApiDomain);
                var record = weight_informationBLL.Instance.GetModelByNo(sn);
                Assert.Equal(0, port.GetDataUpload(record).code);
                Assert.Equal("/login {\"userName\":\"u1\",\"passWord\":\"p1\"}", platform.Next());
                LowerCaseFolderCustomizerTests.Sent(platform.Next(), "/weight", "\"carNum\":\"粤S10001\"", "\"carWeight\":42000", "\"axle\":6", "\"code\":\"CC1\"", "\"containerCount\":1,\"containerInfos\":[{", "\"Time\":\"" + record.weighing_time + "\"");
            }
        }

        [Fact]
        public void RoadInspectionCustomizerReUploadsTheVideoThenTheCompletedRecord()
        {
            // belbetix: the re-upload pass sends a completed record's video, then the record with the photo URLs
            // it holds; ret 0 marks it uploaded and the video URL is kept in memo40.
            var sn = CompletedRecord(r => { r.car_number = "桂A70001"; r.gross_weight = 55000; r.memo2 = "6轴"; r.memo38 = "http://p/1.jpg"; r.memo39 = "http://p/2.jpg"; });
            SysOptions.Instance.PicturePath = Path.Combine(TestDatabases.Folder, "c3pictures");
            SysOptions.Instance.VideoPath = Path.Combine(TestDatabases.Folder, "c3videos");
            DateDir(SysOptions.Instance.PicturePath, sn);
            File.WriteAllBytes(Path.Combine(DateDir(SysOptions.Instance.VideoPath, sn), sn + "_1.mp4"), new byte[64]);
            using (var platform = new LowerCaseFolderCustomizerTests.Platform("{\"res\":\"0\",\"ret\":\"0\",\"url\":\"http://p/v.mp4\"}"))
            {
                var upload = (global::Customize.belbetix.BrileTiaZC)LowerCaseFolderCustomizerTests.Load("0A45A371-3DE5-11F1-8B01-D017C2D38ADF");
                upload.LZZCUrl = platform.Root + "/";
                upload.LZZCUploadEnable = true;
                try
                {
                    upload.ReUpload();
                }
                finally
                {
                    upload.LZZCUploadEnable = false;
                }
                LowerCaseFolderCustomizerTests.Sent(platform.Next(), "/api/upload", sn + "_1.mp4");
                LowerCaseFolderCustomizerTests.Sent(platform.Next(), "/api/zcdb", "\"checkId\":\"" + sn + "\"", "\"axleSum\":6", "\"carimage\":\"http://p/1.jpg\"", "\"vehiclevidio\":\"http://p/v.mp4\"");
                var saved = weight_informationBLL.Instance.GetModelByNo(sn);
                Assert.Equal(1, saved.uploadZcState);
                Assert.Equal("http://p/v.mp4", saved.memo40);
            }
        }

        [Fact]
        public void WarehouseCustomizerTakesDeliveriesAndUploadsTheCompletedWeighing()
        {
            // alnefen: the WMS posts a delivery to the local API, which its plate matches from the day's start; a
            // completed weighing of its order marks it used, and the re-upload pass sends the weighing with a fresh
            // token to the WMS set in the settings form; code 200 marks it uploaded.
            var order = "PO" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var ini = new IniFile(GlobalVar.IniPath);
            var oldPort = ini.Read("Config", "WebApiPort");
            var port = LowerCaseFolderCustomizerTests.FreePort();
            ini.Write("Config", "WebApiPort", port);
            var wms = (global::Customize.alnefen.JalreZo)LowerCaseFolderCustomizerTests.Load("B4C61DAB-74B0-4FD6-A980-3BBE3377F300");
            try
            {
                ApiHelper.Instance.Start();
                using (var http = new HttpClient())
                {
                    var request = new HttpRequestMessage(HttpMethod.Post, $"http://127.0.0.1:{port}/api/jalrezo/sendDelivery")
                    {
                        Content = new StringContent("{\"orderNumber\":\"" + order + "\",\"supplierName\":\"供应商\",\"demandOrderSubtable\":[{\"materialCode\":\"M1\",\"materialName\":\"钢材\",\"licensePlate\":\"鲁B80001\"}]}")
                    };
                    request.Headers.Add("Auth", LicenseManage.MD5("YOUR_API_TOKEN_SECRET"));
                    Assert.Contains("\"code\":200", http.SendAsync(request).Result.Content.ReadAsStringAsync().Result);
                }
            }
            finally
            {
                ApiHelper.Instance.Stop();
                ini.Write("Config", "WebApiPort", oldPort);
            }
            Assert.Equal(0, global::Customize.alnefen.DeliveryBLL.Instance.GetOrderById(order + "+M1").data_status);
            Assert.Contains(global::Customize.alnefen.DeliveryBLL.Instance.MatchDelivery("鲁B80001", DateTime.Today), d => d.id == order + "+M1");   // ordered now, matched from today

            var sn = CompletedRecord(r => { r.car_number = "鲁B80001"; r.order_serial = order; r.memo11 = "M1"; r.gross_weight = 30000; r.tare_weight = 10000; r.net_weight = 20000; });
            Assert.Null(wms.AfterSaved(sn));
            Assert.Equal(1, global::Customize.alnefen.DeliveryBLL.Instance.GetOrderById(order + "+M1").data_status);
            var used = new global::Customize.alnefen.DeliveryQueryParam { BeginTime = DateTime.Today, EndTime = DateTime.Today.AddDays(1), data_status = 1 };
            Assert.Contains(global::Customize.alnefen.DeliveryBLL.Instance.Search(used, null), d => d.id == order + "+M1");   // the form's search of the day's used deliveries

            using (var platform = new LowerCaseFolderCustomizerTests.Platform("{\"accessToken\":\"tok\",\"code\":200}"))
            {
                using (var form = wms.SettingForm)
                {
                    form.Show();
                    form.Controls.Find("txtWmsDomain", true)[0].Text = platform.Root;
                    form.Controls.Find("txtStationId", true)[0].Text = " S1 ";
                    ClickSave(form, "btnSave");
                }
                wms.Token = null;
                wms.ReUpload();
                LowerCaseFolderCustomizerTests.Sent(platform.Next(), "/wms-yeah-web/third-party/getToken");
                string sent;   // other tests' completed records (ids "zz…" too) may be sent before this one
                while ((sent = platform.Next()) != null && !sent.Contains(sn)) { }
                LowerCaseFolderCustomizerTests.Sent(sent, "/wms-yeah-web/third-party/backUploadTicketDetail", "\"serialNumber\":\"S1" + sn + "\"", "\"orderNumber\":\"" + order + "\"");
                Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
            }
        }
    }
}
