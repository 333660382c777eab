/*
 * Drives the main window's background services end to end: weighings posted to the HTTP API, the
 * query routes over saved tickets, a payment code published on the MQTT screen topic, the paper
 * counter's alarm and translated window titles. Two helpers serve the tests. Stand feeds
 * weighbridge readings until the weight counts as stable, and Until pumps the window's message
 * queue so work handed over from other threads gets run. Most tests change options inside a
 * KeptOptions scope and run their checks in RootFolderCustomizerTests.WithMainWindow, whose post
 * delegate sends JSON to a route and returns the reply text.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>
    /// The services the main window starts: the weighing API and its query routes, the payment code on the
    /// MQTT screen topic, the paper counter's alarm; the windows' titles in another language.
    /// </summary>
    public class ServiceJobsTests
    {
        public ServiceJobsTests()
        {
            // xUnit builds a new instance of the class for each test, so this call runs before
            // every test.
            TestDatabases.Use();
        }

        /// <summary>Readings of weighbridge 1 until it is stable at the weight.</summary>
        internal static void Stand(MainForm main, decimal weight)
        {
            // The bound is inclusive, so StableMinTimes + 1 equal readings are sent; with
            // StableMinTimes 3 that is four readings of the same weight.
            for (int i = 0; i <= SysOptions.Instance.StableMinTimes; i++)
            {
                // The first argument is index 0, which is weighbridge 1.
                main.OnMeterWeight(0, new MeterWeightChangedArgs { Weight = weight });
            }
        }

        /// <summary>Lets the window run what other threads handed to it until the condition holds (10 s at most).</summary>
        static bool Until(Func<bool> done)
        {
            // The condition is checked before each pass, so a condition that already holds costs
            // no wait; at most 100 passes of 100 ms give the 10 s limit.
            for (int i = 0; i < 100 && !done(); i++)
            {
                // Runs the window messages queued by other threads, such as grid refreshes and
                // status text, which would otherwise never run on this test thread.
                Application.DoEvents();
                Thread.Sleep(100);
            }
            // The condition is checked once more after the loop, so a state reached during the
            // last sleep still counts as success.
            return done();
        }

        [Fact]
        public void WeighingPostedToTheApiIsSavedShownInTheGridAndListed()
        {
            using (new ServicesTests.KeptOptions())
            {
                // With StableTime at 0, the weight sent by Stand is expected to be taken at once.
                SysOptions.Instance.StableTime = 0;
                SysOptions.Instance.LaneNum = "6";            // serials of its own lane: the other tests' serials do not count
                // The setting is saved only when missing, so repeated runs on the same database do
                // not add duplicate weighbridges named API-1.
                if (WeighbridgeSettingBLL.Instance.Get(w => w.Name == "API-1") == null)
                {
                    WeighbridgeSettingBLL.Instance.Save(new WeighbridgeSettingEntity { Name = "API-1", WeighbridgeNum = 1 });
                }
                RootFolderCustomizerTests.WithMainWindow(null, (main, post) =>
                {
                    // The plate carries the time down to the second, so each run looks up its own
                    // ticket.
                    var plate = "粤S" + DateTime.Now.ToString("HHmmss");
                    Stand(main, 31000);
                    Assert.Contains("success", post("/api/weigh/weight", "{\"weighNo\":\"API-1\",\"plateNumber\":\"" + plate + "\"}"));

                    // The first weigh of the plate, under the columns the window and the queries read.
                    var saved = weight_informationBLL.Instance.GetIncompletedOrderByCarNumber(plate);
                    // The weight comes from the 31000 given to Stand above.
                    Assert.Equal(31000m, saved.gross_weight);
                    Assert.Equal("API-1", saved.gross_pound_number);
                    var grid = (DataGridView)main.Controls.Find("dgvMain", true)[0];
                    // The grid is filled through the window's message queue, so the test pumps
                    // until a bound row has the saved serial number.
                    Assert.True(Until(() => grid.Rows.Cast<DataGridViewRow>().Any(r => (r.DataBoundItem as weight_informationEntity)?.serial_number == saved.serial_number)));
                    // The startTime field is given as month-day-year, the same form as in the
                    // date-range test below.
                    var list = post("/weight_information/GetWeightList", "{\"pagination\":{\"rows\":10,\"page\":1},\"startTime\":\"" + DateTime.Today.ToString("MM-dd-yyyy") + "\",\"carNumber\":\"" + plate + "\"}");
                    Assert.Contains(saved.serial_number, list);
                });
            }
        }

        /// <summary>Runs body with the program's API server on a free port, its [WebApi] classes bound to the present database.</summary>
        static void WithApi(Action<Func<string, string, string>> body)
        {
            // The port setting is read before it is overwritten, so the finally block can put it
            // back.
            var ini = new IniFile(GlobalVar.IniPath);
            var oldPort = ini.Read("Config", "WebApiPort");
            var port = LowerCaseFolderCustomizerTests.FreePort();
            // The port is written before Start, so the server listens on the port the client below
            // calls.
            ini.Write("Config", "WebApiPort", port);
            try
            {
                ApiHelper.Instance.Start();
                using (var http = new HttpClient())
                {
                    // Blocks on Result, so each call returns the reply body as a string whatever
                    // its status code.
                    body((path, json) => http.PostAsync($"http://127.0.0.1:{port}{path}", new StringContent(json)).Result.Content.ReadAsStringAsync().Result);
                }
            }
            finally
            {
                // Stopping and restoring run even when the body fails, so later tests see the old
                // port.
                ApiHelper.Instance.Stop();
                ini.Write("Config", "WebApiPort", oldPort);
            }
        }

        [Fact]
        public void WeightListOfADateRangeListsTheTicketsWeighedInIt()
        {
            // The range is given month-day-year; weighing_time is saved as yyyy-MM-dd HH:mm:ss.
            void Check(weight_informationBLL bll) => WithApi(post =>
            {
                // A fresh station id made of 8 hex characters keeps other rows out of the count.
                var station = "ST" + Guid.NewGuid().ToString("N").Substring(0, 8);
                foreach (var time in new[] { "2026-12-14 08:10:00", "2026-12-14 17:45:00", "2026-12-15 09:00:00" })
                {
                    // With the time "2026-12-14 08:10:00", Substring(8, 5) gives "14 08" for the
                    // serial and Substring(11, 2) gives "08" for the plate, so each serial is
                    // unique.
                    bll.Save(new weight_informationEntity { serial_number = station + time.Substring(8, 5), car_number = "粤H" + time.Substring(11, 2), station_id = station, weighing_time = time, data_status = "complete" });
                }
                // The range runs from 12-14 to 12-15, yet only 2 of the 3 tickets are expected, so
                // the 09:00 ticket on the 15th must fall outside the listed range.
                var list = post("/weight_information/GetWeightList", "{\"pagination\":{\"rows\":10,\"page\":1},\"startTime\":\"12-14-2026\",\"endTime\":\"12-15-2026\",\"stationId\":\"" + station + "\"}");
                Assert.Contains("\"records\":2,", list);
            });
            Check(weight_informationBLL.Instance);
            // The same check runs against MariaDB with an instance made through the non-public
            // constructor, separate from the shared Instance.
            MariaDbServer.Run(() => Check((weight_informationBLL)Activator.CreateInstance(typeof(weight_informationBLL), true)));
        }

        [Fact]
        public void EnglishTitlesKeepTheUserAndTheTrialMark()
        {
            // An English text file with both titles, the language set as the start sets it from the options, a start
            // without a dongle (a trial).
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // The path is relative, so the current directory set above puts the file under the
            // test's base directory.
            var file = Path.Combine("Languages", "SysLang", "en-US.resx");
            // The writer is disposed before any form is built, so the resource file is complete
            // when it is read.
            using (var writer = new ResXResourceWriter(file))
            {
                writer.AddResource("LoginForm", "Login");
                writer.AddResource("MainForm", "Truck scale");
            }
            // IsTrial is a static property found through reflection, which is why SetValue
            // receives null as the target.
            var trial = typeof(MainForm).Assembly.GetType("Weighing.Program").GetProperty("IsTrial");
            using (new ServicesTests.KeptOptions())
            {
                try
                {
                    trial.SetValue(null, true);
                    SysOptions.Instance.LanguageCode = "en-US";
                    MultiLanguage.Instance.LangCode = SysOptions.Instance.LanguageCode;
                    using (var login = new LoginForm())
                    {
                        login.Show();
                        Assert.Equal("Login (试用版)", login.Text);
                    }
                    MainWindowTests.LogIn();
                    // An empty MainFormTitle leaves the title to the translated MainForm text.
                    SysOptions.Instance.MainFormTitle = string.Empty;
                    // The "[op]" part is the user signed in by MainWindowTests.LogIn above, and
                    // the two spaces sit between the title and that user.
                    RootFolderCustomizerTests.WithMainWindow(null, (main, post) => Assert.Equal("Truck scale  [op] (试用版)", main.Text));
                }
                finally
                {
                    // The trial flag, the resource file and the language are reset even when an
                    // assertion fails.
                    trial.SetValue(null, false);
                    File.Delete(file);
                    MultiLanguage.Instance.LangCode = "zh-CN";
                }
            }
        }

        [Fact]
        public void TwoParameterRoutesAnswerFromSavedRows()
        {
            var plate = "粤T" + DateTime.Now.ToString("HHmmss");
            // The ticket holds a net weight of 20000, which GetLoadingData is expected to return.
            var sn = LowerCaseFolderCustomizerTests.SaveRecord(r => { r.car_number = plate; r.gross_weight = 30000; r.tare_weight = 10000; r.net_weight = 20000; r.data_status = "complete"; });
            var planId = "P" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // memo10 carries the ticket's serial number, which ties the car plan to the ticket for
            // GetCarStorage.
            car_planBLL.Instance.Save(new car_planEntity { KeyId = planId, id = planId, car_number = plate, memo10 = sn, memo2 = "碎石", status = "9" }, planId);
            RootFolderCustomizerTests.WithMainWindow(null, (main, post) =>
            {
                Assert.Contains(sn, post("/weight_information/GetCarNum", "{\"carNumber\":\"" + plate + "\"}"));
                Assert.Contains("20000", post("/weight_information/GetLoadingData", "{\"serialNumber\":\"" + sn + "\",\"carNumber\":\"" + plate + "\"}"));
                Assert.Contains("碎石", post("/car_plan/GetCarStorage", "{\"serialNumber\":\"" + sn + "\",\"carNumber\":\"" + plate + "\"}"));
            });
        }

        [Fact]
        public void PaymentCodeOnTheScreenTopicGoesToThePaymentOfTheSecondWeigh()
        {
            // Without a mosquitto broker the test returns at once and passes.
            if (!ServicesTests.Mosquitto.Available)
            {
                return;
            }
            using (new ServicesTests.KeptOptions())
            using (var broker = new ServicesTests.Mosquitto())
            using (var gateway = new Stubs.Payment.PayGatewayStandIn())
            {
                var opt = SysOptions.Instance;
                opt.StableTime = 0;
                opt.PaymentEnabled = true;
                // A PaymentTimeout of 1 keeps the wait for an unpaid code short, so the retry
                // prompt checked below appears within Until's 10 s.
                opt.PaymentTimeout = 1;
                opt.PaymentApiRoot = gateway.Start();
                gateway.AddTerminal("T300", "key-3");
                opt.PaymentApiSN = "T300";
                opt.PaymentApiSecret = "key-3";
                opt.MqttEnable = true;
                opt.MqttUrl = "127.0.0.1";
                opt.MqttPort = broker.Port;
                opt.MqttUserName = "";
                opt.DordadorStationId = "S16";
                opt.LaneNum = "7";
                RootFolderCustomizerTests.WithMainWindow(null, (main, post) =>
                {
                    var plate = "粤Q" + DateTime.Now.ToString("HHmmss");
                    main.SetFieldText(MainForm.FieldCarNumber, plate);
                    Stand(main, 25000);
                    // The first weigh of 25000 opens the ticket, and its serial number is kept to
                    // look up the payment later.
                    Assert.True(main.Wighing());
                    var sn = main.LastSerialNumber;
                    main.Reset();
                    main.SetFieldText(MainForm.FieldCarNumber, plate);
                    main.SetFieldText("price", "2");
                    // The second weigh of 9000 leaves a net of 25000 - 9000 = 16000, and the
                    // amount entered is 32, which PayBusinessAmount must equal.
                    main.SetFieldText("money", "32");
                    Stand(main, 9000);
                    Assert.True(main.Wighing());

                    // The screen publishes the scanned code (once a second, until the window's subscription has it).
                    WeightPaymentEntity paid = null;
                    int polls = 0;
                    Assert.True(Until(() =>
                    {
                        // Until polls every 100 ms, so publishing on every tenth poll sends the
                        // code about once a second.
                        if (polls++ % 10 == 0)
                        {
                            // S167 in the topic is the station id S16 followed by the lane 7 set
                            // above.
                            MqttBuilder.Instance.Publish("WeighingSystem/S167/D/screen", "134567890123456789");
                        }
                        // The assignment inside the condition keeps the last payment read for the
                        // assertions after the loop.
                        return (paid = WeightPaymentBLL.Instance.GetPaymentBySn(sn)?.FirstOrDefault())?.PaidStatus == (int)PaymentStatusEnum.Unknown;
                    }));
                    Assert.Equal(32m, paid.PayBusinessAmount);
                    // The gateway never marks the code paid, so the payment stays in the Unknown
                    // status.
                    Assert.False(gateway.IsPaid(paid.paySerialNumber));

                    // Still unpaid, the payment asks for a code again; the window is then released for the next truck.
                    var retry = MultiLanguage.Instance.Trans("BillPayment2Retry", "查询失败，请重试");
                    // The prompt can be in any open window, so every open form is searched for a
                    // label with the translated retry text.
                    Assert.True(Until(() => Application.OpenForms.Cast<Form>().Any(f => f.Controls.OfType<Label>().Any(l => l.Text == retry))));
                    main.Reset();
                });
            }
        }

        [Fact]
        public void PaperAlarmIsShownOnlyWithPaperNotificationOn()
        {
            using (new ServicesTests.KeptOptions())
            {
                var paper = ChangePaperBLL.Instance;
                // The three counter values are saved here and put back in the finally block,
                // because ChangePaperBLL.Instance is shared by all tests.
                var (total, notify, current) = (paper.PaperSettings.TotalPaperCnt, paper.PaperSettings.NotifyPaperCnt, paper.CurrentPaperCnt);
                paper.PaperSettings.TotalPaperCnt = 100;
                paper.PaperSettings.NotifyPaperCnt = 50;
                paper.CurrentPaperCnt = 40;
                // The BlockingCollection lets the test wait for alarms raised on another thread.
                var alarms = new System.Collections.Concurrent.BlockingCollection<ChangePaperBLL.PaperAlarmEventArgs>();
                EventHandler<ChangePaperBLL.PaperAlarmEventArgs> onAlarm = (s, e) => alarms.Add(e);
                try
                {
                    RootFolderCustomizerTests.WithMainWindow(null, (main, post) =>
                    {
                        // Added after the window's own handler, so it runs after it.
                        paper.PaperAlarm += onAlarm;
                        var status = main.Controls.Find("lblStatus", true)[0];
                        foreach (var on in new[] { false, true })
                        {
                            SysOptions.Instance.EnablePaperNotification = on;
                            // Each pass sets a new value (55, then 56), both above the
                            // NotifyPaperCnt of 50, and each pass waits for its own alarm.
                            paper.CurrentPaperCnt = on ? 56 : 55;
                            // Taking the alarm proves the window's handler has run, since it was
                            // added first; DoEvents then runs the status update it queued.
                            Assert.True(alarms.TryTake(out _, TimeSpan.FromSeconds(5)));
                            Application.DoEvents();
                            if (on)
                            {
                                Assert.True(Until(() => status.Text.Contains("打印纸剩余")));
                            }
                            else
                            {
                                Assert.DoesNotContain("打印纸剩余", status.Text);
                            }
                        }
                    });
                }
                finally
                {
                    // The handler is removed first, so the values restored below do not add alarms
                    // to the collection.
                    paper.PaperAlarm -= onAlarm;
                    paper.PaperSettings.TotalPaperCnt = total;
                    paper.PaperSettings.NotifyPaperCnt = notify;
                    paper.CurrentPaperCnt = current;
                }
            }
        }
    }
}
