/*
 * Tests of the program's service layer, one feature per test: the Quartz scheduler, shell commands
 * and logging, the script engine, the MQTT client and its embedded broker, language export and
 * import, the HTTP API host, the payment gateway flow, control-process export, the paper counter,
 * the second database, maintenance archiving, and balance and deduction transactions. Most tests
 * first call TestDatabases.Use and then work through the BLL singletons. Tests that change the
 * shared SysOptions.Instance wrap themselves in KeptOptions, which snapshots every option and
 * writes them back afterwards. Tests that need an outside broker or database server return early
 * when it is absent or its port is taken.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Quartz;
using Quartz.Impl;
using SydaDor.Scheduler;
using Xunit;

namespace Weighing.Tests
{
    public class ServicesTests
    {
        /// <summary>
        /// A job type that Quartz builds from the type itself, not from an instance the test holds.
        /// Each run reports itself through the static semaphore, so the test can count runs no
        /// matter which instance executed.
        /// </summary>
        public class CountingTask : ITask
        {
            /// <summary>
            /// Starts at zero, so each WaitAsync in the test succeeds only after one matching
            /// Release from a job run.
            /// </summary>
            public static readonly SemaphoreSlim Ran = new SemaphoreSlim(0);

            public Task Execute(IJobExecutionContext context)
            {
                // One release per execution; a trigger that fires twice gives two releases, one
                // for each awaited WaitAsync.
                Ran.Release();
                return Task.CompletedTask;
            }

            public void OpenForm()
            {
            }

            public string GetPluginName() => "counting";
        }

        [Fact]
        public async Task SchedulerRunsAnITaskJob()
        {
            // The scheduler gets its own instance name, so the factory builds a scheduler for this
            // test under that name.
            var props = new NameValueCollection { ["quartz.scheduler.instanceName"] = "ServicesTests" };
            var scheduler = await new StdSchedulerFactory(props).GetScheduler();
            try
            {
                // This instance is used only to read the plugin name, which becomes the job's
                // identity.
                var task = new CountingTask();
                var job = JobBuilder.Create<CountingTask>().WithIdentity(task.GetPluginName()).Build();
                // StartNow with a one-second interval and a repeat count of 1 gives two firings in
                // all: one at once and one a second later.
                var trigger = TriggerBuilder.Create().StartNow().WithSimpleSchedule(x => x.WithIntervalInSeconds(1).WithRepeatCount(1)).Build();
                await scheduler.ScheduleJob(job, trigger);
                await scheduler.Start();
                // Each wait allows up to ten seconds, and the two waits together prove the job ran
                // twice.
                Assert.True(await CountingTask.Ran.WaitAsync(TimeSpan.FromSeconds(10)));
                Assert.True(await CountingTask.Ran.WaitAsync(TimeSpan.FromSeconds(10)));
            }
            finally
            {
                // Passing true waits for running jobs to finish before shutdown returns, so no job
                // is still running after the test.
                await scheduler.Shutdown(true);
            }
        }
    
        [Fact]
        public void RunCmdRunsTheCommandInTheShellAndLogWritesUnderTheProgramFolder()
        {
            // A unique name under the temp folder keeps parallel or repeated runs from reading
            // each other's output.
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "runcmd-" + Guid.NewGuid().ToString("N"));
            // The command string relies on shell redirection, so the file exists only if RunCmd
            // really hands the text to a shell.
            ExecuteHelper.RunCmd("echo ok > " + file);
            // Trim removes the trailing newline and any space the echo leaves before the
            // redirection.
            Assert.Equal("ok", System.IO.File.ReadAllText(file).Trim());
            System.IO.File.Delete(file);

            // The log folder is created in advance under the program's base directory, which is
            // where the log file is expected to appear.
            var dir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
            System.IO.Directory.CreateDirectory(dir);
            LogHelper.Write("services-test", "line");
            // Only the end of the file is compared, because the written line may carry text before
            // the message.
            Assert.EndsWith("line", System.IO.File.ReadAllText(System.IO.Path.Combine(dir, "services-test.txt")).Trim());
            // A second message of the same day is added after the first, not written over it.
            LogHelper.Write("services-test", "next");
            var lines = System.IO.File.ReadAllLines(System.IO.Path.Combine(dir, "services-test.txt"));
            // Reading the last two lines checks that the second write was appended after the first
            // one.
            Assert.EndsWith("line", lines[lines.Length - 2]);
            Assert.EndsWith("next", lines[lines.Length - 1]);
        }
    
        [Fact]
        public void ScriptHelperRunsTheFileAndEvaluatesAFormulaWithPluginFunctions()
        {
            // The price row is inserted with createdate bound to parameter @0, here the current
            // time, and a CustPrice of 12.5.
            TestDatabases.Use();
            // A customer price as the platform sends it, in the price columns the schema ships; formula.js is the shipped one.
            Weighing.BLL.weight_informationBLL.Instance.Execute("INSERT INTO custgoodsinfo (custname, goodsname, custattribute, goodsattribute, status, StopStatus, CustPrice, createdate, syncversion) VALUES ('客户A', '碎石', 1, 1, 0, 0, 12.5, @0, '5')", DateTime.Now);
            // The script file comes from the test's output folder next to the test assembly.
            var file = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "formula.js");
            // The expression calls a formula function that reads the price and a plugin function,
            // then joins their results with a bar. With 10 and the price 12.5, amount gives 125,
            // and SayHello('x') gives hello:x.
            var result = new SydaDor.ScriptEngine.ScriptHelper().Execute("amount(10, Formula.GetPrice('客户A', '碎石')) + '|' + DemoScript.SayHello('x')", file);
            Assert.Equal("125|hello:x", result);
        }
    
        /// <summary>Puts back every option a test changes (and saves them when the test saved).</summary>
        internal sealed class KeptOptions : IDisposable
        {
            /// <summary>
            /// Only readable and writable properties without index parameters are taken, because
            /// those are the only ones that can be read and set back with a plain GetValue and
            /// SetValue.
            /// </summary>
            private readonly System.Reflection.PropertyInfo[] props = typeof(SysOptions).GetProperties()
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0).ToArray();
            /// <summary>
            /// Values are held in the same order as props, so index i of each array belongs to the
            /// same option.
            /// </summary>
            private readonly object[] values;

            public KeptOptions()
            {
                // The snapshot is taken at construction, so a test must create this object before
                // it changes any option.
                values = props.Select(p => p.GetValue(SysOptions.Instance)).ToArray();
            }

            public void Dispose()
            {
                // Every property is written back, not only the ones that changed, and then Save
                // stores them, so options a test saved are stored again with their old values.
                for (int i = 0; i < props.Length; i++) props[i].SetValue(SysOptions.Instance, values[i]);
                SysOptions.Instance.Save();
            }
        }

        /// <summary>Debian's mosquitto on a free loopback port, for the time of a test.</summary>
        internal sealed class Mosquitto : IDisposable
        {
            private readonly System.Diagnostics.Process process;
            private readonly string dir;
            public int Port { get; }

            /// <summary>
            /// Tests that need the broker return early when the binary is not installed at this
            /// path.
            /// </summary>
            public static bool Available => System.IO.File.Exists("/usr/sbin/mosquitto");

            public Mosquitto()
            {
                // Binding to port 0 lets the operating system pick a free loopback port. The
                // listener is stopped straight away so that mosquitto can bind that port.
                var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                probe.Start();
                Port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "mosquitto-" + Guid.NewGuid().ToString("N"));
                System.IO.Directory.CreateDirectory(dir);
                var conf = System.IO.Path.Combine(dir, "mosquitto.conf");
                // The config makes the broker listen only on loopback at the chosen port, accept
                // clients without credentials and keep nothing on disk.
                System.IO.File.WriteAllText(conf, $"listener {Port} 127.0.0.1\nallow_anonymous true\npersistence false\n");
                process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("/usr/sbin/mosquitto", "-c " + conf)
                { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
                // The constructor tries to connect up to 50 times, 100 ms apart, so it waits about
                // five seconds for the broker before it gives up.
                for (int i = 0; i < 50; i++)
                {
                    try
                    {
                        // The first connection that succeeds ends the constructor; the probe
                        // client is closed at once.
                        using (var c = new System.Net.Sockets.TcpClient()) { c.Connect(System.Net.IPAddress.Loopback, Port); return; }
                    }
                    catch (System.Net.Sockets.SocketException) { Thread.Sleep(100); }
                }
                throw new InvalidOperationException("mosquitto did not start");
            }

            public void Dispose()
            {
                // Kill throws InvalidOperationException when the process has already exited, and
                // that case is ignored so the temp folder is still removed.
                try { process.Kill(); process.WaitForExit(2000); } catch (InvalidOperationException) { }
                System.IO.Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void MqttBuilderSubscribesEnabledDeviceTopicsAndScreenThroughMosquitto()
        {
            TestDatabases.Use();
            // The database is prepared first; without a local mosquitto the test ends here and
            // passes.
            if (!Mosquitto.Available) return;
            // Disposal runs in reverse order: the broker stops first, then every option is put
            // back.
            using (new KeptOptions())
            using (var broker = new Mosquitto())
            {
                var opt = SysOptions.Instance;
                opt.MqttEnable = true;
                opt.MqttUrl = "127.0.0.1";
                opt.MqttPort = broker.Port;
                opt.MqttUserName = "";
                opt.DordadorStationId = "S9";
                // The topics below hold S92, that is the station id S9 followed by the lane number
                // 2.
                opt.LaneNum = "2";
                opt.PaymentEnabled = true;
                // Two devices are saved: d1 is enabled with code gate, and d2 is disabled with
                // code off. Only the gate topic should come back.
                Weighing.BLL.MqttDeviceBLL.Instance.Save(new Weighing.Entity.MqttDeviceEntity { DeviceId = "d1", F_Code = "gate", F_Enable = true });
                Weighing.BLL.MqttDeviceBLL.Instance.Save(new Weighing.Entity.MqttDeviceEntity { DeviceId = "d2", F_Code = "off", F_Enable = false });
                var received = new System.Collections.Concurrent.BlockingCollection<MqttMessage>();
                var mqtt = Weighing.BLL.MqttBuilder.Instance;
                // The handler copies each received message into a blocking collection, so the test
                // can wait on it with a timeout.
                mqtt.Received += (s, e) => received.Add((MqttMessage)e.Object);
                mqtt.Start();
                try
                {
                    // Subscriptions are made once connected; publish until the first one comes back.
                    MqttMessage msg = null;
                    // There are up to 50 rounds of 200 ms, about ten seconds in all. Both topics
                    // are published again in each round because nothing comes back until the
                    // subscriptions exist.
                    for (int i = 0; i < 50 && msg == null; i++)
                    {
                        mqtt.Publish("WeighingSystem/S92/D/off", "no");
                        mqtt.Publish("WeighingSystem/S92/D/gate", "open");
                        received.TryTake(out msg, TimeSpan.FromMilliseconds(200));
                    }
                    Assert.NotNull(msg);
                    // The first message to arrive must be the gate topic; the off message is
                    // published first in each round, so an off subscription would have shown up
                    // here.
                    Assert.Equal("WeighingSystem/S92/D/gate", msg.Topic);
                    Assert.Equal("open", msg.Payload);
                    mqtt.Publish("WeighingSystem/S92/D/screen", "paid");
                    Assert.True(received.TryTake(out msg, TimeSpan.FromSeconds(5)));
                    // Gate messages from earlier rounds may still be queued. The loop skips them
                    // until the screen message arrives, and fails if any off message shows up on
                    // the way.
                    while (msg.Topic != "WeighingSystem/S92/D/screen" && received.TryTake(out msg, TimeSpan.FromSeconds(5)))
                    {
                        Assert.NotEqual("WeighingSystem/S92/D/off", msg.Topic);
                    }
                    Assert.Equal("paid", msg.Payload);
                }
                finally
                {
                    // MQTT is turned off before the broker is killed; KeptOptions restores the
                    // rest when it is disposed.
                    opt.MqttEnable = false;
                }
            }
        }

        [Fact]
        public void EmbeddedBrokerAcceptsOnlyItsAccountAndRelaysMessages()
        {
            // The embedded broker's port is fixed; a broker already running here (a mosquitto service) takes it.
            try
            {
                // Binding 1883 on every address and releasing it at once only checks that the port
                // is free. If the bind fails, the test returns without running.
                var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Any, 1883);
                probe.Start();
                probe.Stop();
            }
            catch (System.Net.Sockets.SocketException)
            {
                return;
            }
            // A helper with no Ip set and only a user name and password acts as the server side in
            // this test.
            var server = new MqttHelper { UserName = "station", Password = "secret" };
            server.StartServer();
            try
            {
                // The half-second pause gives the server time to start listening before any client
                // connects.
                Thread.Sleep(500);
                // The intruder has the right user name but a wrong password. Its Connected event
                // must never fire.
                var intruder = new MqttHelper { Ip = "127.0.0.1", Port = 1883, ClientId = "intruder", UserName = "station", Password = "wrong" };
                var intruderIn = new ManualResetEventSlim();
                intruder.Connected += (s, e) => intruderIn.Set();
                intruder.Start();

                var client = new MqttHelper { Ip = "127.0.0.1", Port = 1883, ClientId = "lane1", UserName = "station", Password = "secret" };
                var connected = new ManualResetEventSlim();
                var received = new System.Collections.Concurrent.BlockingCollection<MqttMessage>();
                client.Connected += (s, e) => connected.Set();
                client.Received += (s, e) => received.Add((MqttMessage)e.Object);
                client.Start();
                // The test goes on only after the valid client is connected, waiting at most ten
                // seconds.
                Assert.True(connected.Wait(TimeSpan.FromSeconds(10)));
                client.Subscribe("screen");
                // The pause gives the subscription time to take effect, because a message
                // published before it would not be delivered.
                Thread.Sleep(300);
                client.Publish("screen", "paid");
                Assert.True(received.TryTake(out var msg, TimeSpan.FromSeconds(10)));
                Assert.Equal("paid", msg.Payload);
                // This is checked only after a full publish and receive round trip, which gives
                // the intruder's connection attempt time to settle.
                Assert.False(intruderIn.IsSet);
                client.Stop();
                intruder.Stop();
            }
            finally
            {
                server.StopServer();
            }
        }
    
        [Fact]
        public void LanguageExportIsReadBackByImport()
        {
            // The language files are looked up from the current directory, so it is set to the
            // program's base folder first.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var lang = MultiLanguage.Instance;
            lang.UpdateCustLang("ServicesTests.Key", "导出的文字");
            // The export is taken while the key still holds the custom text.
            var exported = lang.Export();
            lang.UpdateCustLang("ServicesTests.Key", "");
            // Trans is given the key itself as the fallback. Getting the key back shows that
            // setting an empty text removed the entry.
            Assert.Equal("ServicesTests.Key", lang.Trans("ServicesTests.Key", "ServicesTests.Key"));

            // Importing the exported text must bring the custom entry back.
            lang.Import(exported);
            Assert.Equal("导出的文字", lang.Trans("ServicesTests.Key"));
            // The key is cleared again so the next part starts without it.
            lang.UpdateCustLang("ServicesTests.Key", "");

            // A custom file that cannot be read (cut off) is left as it is, not replaced by the new entry alone.
            var file = lang.CustLangFile;
            // Any existing custom file is kept in memory; null means there was none, and the
            // finally block then deletes the file instead of restoring it.
            var kept = System.IO.File.Exists(file) ? System.IO.File.ReadAllText(file) : null;
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            // The XML is cut off after the first value and has no closing tags, so it cannot be
            // parsed.
            System.IO.File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><root><data name=\"A\"><value>a</value>");
            try
            {
                lang.UpdateCustLang("ServicesTests.Key", "导出的文字");
                // The file must still end with the cut-off text, which shows the update did not
                // rewrite it.
                Assert.EndsWith("<value>a</value>", System.IO.File.ReadAllText(file));
            }
            finally
            {
                if (kept == null) System.IO.File.Delete(file); else System.IO.File.WriteAllText(file, kept);
            }
        }
    
        /// <summary>
        /// The class route segment svc and the method name echo give the URL /svc/echo that the
        /// test posts to.
        /// </summary>
        [Weighing.Comm.WebApi("svc")]
        public class EchoApi
        {
            /// <summary>
            /// The test expects this route to refuse a request without the Auth header and to
            /// refuse GET.
            /// </summary>
            [TextApi("echo", true, "POST")]
            public object Echo(string body) => new { got = body };
        }

        /// <summary>
        /// Asks the operating system for a free loopback port and releases it straight away, so the
        /// caller can give that port to another listener.
        /// </summary>
        internal static int FreePort()
        {
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            var port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        [Fact]
        public void ApiHostRoutesByWebApiAndTextApiNamesAndChecksTheAuthHeader()
        {
            TestDatabases.Use();
            // The port setting is read first so the finally block can write the old value back to
            // the ini file.
            var ini = new IniFile(GlobalVar.IniPath);
            var oldPort = ini.Read("Config", "WebApiPort");
            var port = FreePort();
            // The host has to find the new port in the ini file, so it is written before Start.
            ini.Write("Config", "WebApiPort", port);
            try
            {
                // Start runs first, then the extra class is registered on the running host;
                // RegisterApi returns true when that succeeds.
                ApiHelper.Instance.Start();
                Assert.True(ApiHelper.Instance.RegisterApi(new EchoApi()));
                using (var http = new System.Net.Http.HttpClient())
                {
                    var url = $"http://127.0.0.1:{port}/svc/echo";
                    // This request has no Auth header, and the reply must hold the host's
                    // missing-token error text.
                    var noAuth = http.PostAsync(url, new System.Net.Http.StringContent("x")).Result.Content.ReadAsStringAsync().Result;
                    Assert.Contains("请求未携带Token验证信息", noAuth);

                    var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Post, url) { Content = new System.Net.Http.StringContent("x") };
                    // The header value is the MD5 of the configured token text, worked out by the
                    // same helper the program uses.
                    request.Headers.Add("Auth", LicenseManage.MD5("YOUR_API_TOKEN_SECRET"));
                    Assert.Equal("{\"got\":\"x\"}", http.SendAsync(request).Result.Content.ReadAsStringAsync().Result);

                    // The same route called as GET with a query string, and with a valid header,
                    // must be refused because the route allows only POST.
                    var get = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, url + "?a=1");
                    get.Headers.Add("Auth", LicenseManage.MD5("YOUR_API_TOKEN_SECRET"));
                    Assert.Contains("GET不被允许", http.SendAsync(get).Result.Content.ReadAsStringAsync().Result);

                    // The [WebApi] classes of Weighing.dll answer from the database.
                    var sn = "API" + Guid.NewGuid().ToString("N").Substring(0, 12);
                    // A weighing record with a unique serial number gives the built-in route
                    // something to return.
                    Weighing.BLL.weight_informationBLL.Instance.Save(new Weighing.Entity.weight_informationEntity { serial_number = sn, car_number = "粤A12345", gross_weight = 45000m, data_status = "complete" });
                    // The request body is the serial number itself. No Auth header is sent, and
                    // the reply must still hold the record's car number.
                    var model = http.PostAsync($"http://127.0.0.1:{port}/weight_information/GetModel", new System.Net.Http.StringContent(sn)).Result.Content.ReadAsStringAsync().Result;
                    Assert.Contains("粤A12345", model);
                    // An unknown scale number makes the built-in weigh route answer with its
                    // missing-configuration error.
                    var weigh = http.PostAsync($"http://127.0.0.1:{port}/api/weigh/weight", new System.Net.Http.StringContent("{\"weighNo\":\"NO-SUCH-SCALE\"}")).Result.Content.ReadAsStringAsync().Result;
                    Assert.Contains("地磅编号对应配置不存在", weigh);
                }
            }
            finally
            {
                // The host is stopped and the old port is written back even if an assertion
                // failed.
                ApiHelper.Instance.Stop();
                ini.Write("Config", "WebApiPort", oldPort);
            }
        }
    
        [Fact]
        public void PaymentProcessStaysUnpaidAgainstTheGatewayUntilItSaysPaid()
        {
            TestDatabases.Use();
            using (new KeptOptions())
            using (var gateway = new Stubs.Payment.PayGatewayStandIn())
            {
                var opt = SysOptions.Instance;
                // Start gives the root URL of the local gateway, and the payment calls are sent
                // there.
                opt.PaymentApiRoot = gateway.Start();
                gateway.AddTerminal("T100", "key-1");
                opt.PaymentApiSN = "T100";
                opt.PaymentApiSecret = "key-1";
                // MqttPaymentStatus is turned off, which leaves the payment status flow below to
                // the direct gateway calls.
                opt.MqttPaymentStatus = false;

                // Check-in is signed with the stored key; the gateway's new key is stored.
                Assert.True(Weighing.BLL.Payment.PayHelper.CheckIn());
                // After check-in, the stored secret must equal the new key the gateway now holds
                // for terminal T100.
                Assert.Equal(gateway.GetTerminalKey("T100"), opt.PaymentApiSecret);

                // The payment step of the weighing: the code is sent, the gateway keeps the order unpaid.
                opt.ManualPay = false;
                // The payment timeout is set to 2, and it applies to the process created below.
                opt.PaymentTimeout = 2;
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                var process = new Weighing.BLL.Process.PaymentProcess(null);
                var sn = "SVC" + Guid.NewGuid().ToString("N").Substring(0, 10);
                // The order is for a price of 2 and a weight of 10, which makes an amount of 20.
                process.BeginPayment(new Weighing.Entity.WeightPaymentModel { serial_number = sn, price = 2, weight = 10, amount = 20 });
                Assert.Equal(PaymentStatusEnum.Waiting, process.PaymentStatus);
                // Sending the payment code keeps the status at Waiting, because the gateway has
                // not marked the order paid.
                process.ReceivePayCode("134567890123456789");
                Assert.Equal(PaymentStatusEnum.Waiting, process.PaymentStatus);
                // The client serial number is read from the payment row the process saved; Single
                // requires exactly one row for this weighing.
                var clientSn = Weighing.BLL.WeightPaymentBLL.Instance.GetPaymentBySn(sn).Single().paySerialNumber;
                Assert.False(gateway.IsPaid(clientSn));

                gateway.MarkPaid(clientSn);
                // Once the gateway marks the order paid, one query pass is enough to switch the
                // status to Paid.
                process.QueryPaymentResult(clientSn, 1);
                Assert.Equal(PaymentStatusEnum.Paid, process.PaymentStatus);

                // The key from before the check-in no longer signs: the gateway refuses it.
                opt.PaymentApiSecret = "key-1";
                // Putting back the key from before check-in makes the status query fail, because
                // the gateway now signs with the new key.
                Assert.Equal(PaymentStatusEnum.Failure, Weighing.BLL.WeightPaymentBLL.Instance.QueryPaymentStatus(clientSn));

                // A call the gateway answers with a non-success status (404 here) gives the gateway's own reply.
                var refund = Weighing.BLL.Payment.WoSaiPayUtil.Refund(gateway.GetTerminalKey("T100"), "T100", string.Empty, clientSn, "R1", "InterfaceMan", "1");
                Assert.Equal("FAIL", refund["err_code"]?.ToString());

                // With no client to poll, the result query gives up after its passes instead of spinning.
                var idle = new Weighing.BLL.Process.PaymentProcess(null);
                // A process created with null does the result query with 2 passes. It has to
                // finish inside ten seconds on a worker thread, otherwise Wait returns false.
                Assert.True(Task.Run(() => idle.GetPaymentResult(new ModifyCarPlanModel(), 2)).Wait(10000));
            }
        }
    
        [Fact]
        public void ExportedControlProcessesAreReadBackByImport()
        {
            TestDatabases.Use();
            var bll = Weighing.BLL.ControlProcessBLL.Instance;
            var name = "svc-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The name gets a random suffix so the process row is unique, and GateOpen_1 starts as
            // DO1.
            bll.Save(new Weighing.Entity.ControlProcessEntity { ProcessName = name, GateOpen_1 = "DO1" });
            var json = bll.Export();
            // The field is changed after the export, so only an import can bring DO1 back.
            bll.SetFieldValue("GateOpen_1", "changed", name);

            // Import returns how many rows it took; it must be positive, and the row must then
            // hold its exported value again.
            Assert.True(bll.Import(json) > 0);
            Assert.Equal("DO1", bll.Get(x => x.ProcessName == name).GateOpen_1);
        }
    
        [Fact]
        public void PaperCounterAlarmsOnceTheRemainderReachesTheThreshold()
        {
            TestDatabases.Use();
            using (new KeptOptions())
            {
            var paper = Weighing.BLL.ChangePaperBLL.Instance;
            // The current settings are saved in a tuple so the finally block can put them back.
            var (total, notify, current) = (paper.PaperSettings.TotalPaperCnt, paper.PaperSettings.NotifyPaperCnt, paper.CurrentPaperCnt);
            paper.PaperSettings.TotalPaperCnt = 100;
            paper.PaperSettings.NotifyPaperCnt = 50;
            // With 100 sheets in total and a threshold of 50, a count of 49 leaves 51 sheets,
            // above the threshold. This is set before the handler is attached, so no alarm is
            // caught from it.
            paper.CurrentPaperCnt = 49;
            var alarms = new System.Collections.Concurrent.BlockingCollection<Weighing.BLL.ChangePaperBLL.PaperAlarmEventArgs>();
            EventHandler<Weighing.BLL.ChangePaperBLL.PaperAlarmEventArgs> onAlarm = (s, e) => alarms.Add(e);
            paper.PaperAlarm += onAlarm;
            try
            {
                // A count of 50 leaves 100 − 50 = 50 sheets, which reaches the threshold and gives
                // the first alarm with RemainPapers 50.
                paper.CurrentPaperCnt = 50;
                // Alarms are collected through a blocking collection, and each wait allows up to
                // five seconds.
                Assert.True(alarms.TryTake(out var first, TimeSpan.FromSeconds(5)));
                Assert.Equal(50, first.RemainPapers);
                Assert.True(first.IsFirtAlarm);
                // A count of 51 leaves 49 sheets, still below the threshold, and the alarm that
                // follows is marked as not the first.
                paper.CurrentPaperCnt = 51;
                Assert.True(alarms.TryTake(out var second, TimeSpan.FromSeconds(5)));
                Assert.False(second.IsFirtAlarm);
                // Setting the counter also updates the stored option PN_CurrentPaperCnt.
                Assert.Equal(51, SysOptions.Instance.PN_CurrentPaperCnt);
            }
            finally
            {
                // The handler is detached before the old values are put back, so restoring them
                // raises no alarm in this test.
                paper.PaperAlarm -= onAlarm;
                paper.PaperSettings.TotalPaperCnt = total;
                paper.PaperSettings.NotifyPaperCnt = notify;
                paper.CurrentPaperCnt = current;
            }
            }
        }
    
        [Fact]
        public void OverloadLimitRecordsGoToTheSecondDatabase()
        {
            TestDatabases.Use();
            // Without a local MariaDB the test returns after preparing the main database.
            if (!MariaDbServer.Available) return;
            using (new KeptOptions())
            using (var server = new MariaDbServer())
            {
                // The overload-control database belongs to another system: it exists before the program connects.
                using (var c = new MySqlConnector.MySqlConnection($"Server=127.0.0.1;Port={server.Port};User ID=root;Password="))
                {
                    // The root account with an empty password is used to create the database and
                    // its table before the program connects.
                    c.Open();
                    var cmd = c.CreateCommand();
                    cmd.CommandText = "CREATE DATABASE overload_test; CREATE TABLE overload_test.T_WeightInfo (ID INT AUTO_INCREMENT PRIMARY KEY, FSerialNumber VARCHAR(64), F_Upload_v_weight_info VARCHAR(32))";
                    cmd.ExecuteNonQuery();
                }
                var opt = SysOptions.Instance;
                // These options point the second connection at the test server's port and
                // database.
                opt.OverloadLimitDbType = "MySQL";
                opt.OverloadLimitDbIp = "127.0.0.1";
                opt.OverloadLimitDbPort = server.Port;
                opt.OverloadLimitDbName = "overload_test";
                opt.OverloadLimitDbUserId = "root";
                opt.OverloadLimitDbPwd = "";
                var sn = "S" + Guid.NewGuid().ToString("N").Substring(0, 12);
                var bll = new Weighing.BLL.ThirdParty.TWeightInfoBLL();
                // Save must report at least one affected row, and Get must then find the row by
                // its serial number on that server.
                Assert.True(bll.Save(new Weighing.Entity.ThirdParty.TWeightInfoEntity { FSerialNumber = sn }) > 0);
                Assert.NotNull(bll.Get(x => x.FSerialNumber == sn));
            }
        }
    
        [Fact]
        public void MaintenanceArchivesTheOldMonthAndCopiesTheSqliteFile()
        {
            TestDatabases.Use();
            using (new KeptOptions())
            {
                var opt = SysOptions.Instance;
                opt.IsBackupWeighingData = true;
                // With two months kept, records from two months back are the ones the backup moves
                // out.
                opt.BackupWeighingMonth = 2;
                var db = Weighing.BLL.weight_informationBLL.Instance;
                // The old timestamp is the 15th of the month two months before now, at eight in
                // the morning.
                var old = DateTime.Now.AddMonths(-2).ToString("yyyy-MM") + "-15 08:00:00";
                // Row 901 gets the old timestamp and row 902 the current time.
                db.Execute("INSERT INTO t_car_in_out_records (fd_id, createTime) VALUES (@0, @1), (@2, @3)", "901", old, "902", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                Weighing.BLL.car_planBLL.Instance.Save(new Weighing.Entity.car_planEntity { No = "903", PDT = old });

                Maintenance.Backup();
                // Afterwards the live table must hold only 902, so 901 has been moved out.
                Assert.Equal(new[] { "902" }, db.GetFieldDistinct("t_car_in_out_records", "fd_id"));
                // The moved rows must be found in the archive tables named here.
                Assert.Contains("901", db.GetFieldDistinct("t_car_in_out_records_09", "fd_id"));
                Assert.Contains("903", db.GetFieldDistinct("car_plan_09", "No"));

                Maintenance.LocalDBBackup();
                // The local backup file name carries today's date in yyyyMMdd form under the DBBak
                // folder.
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DBBak", "WeighingRecordSys_" + DateTime.Today.ToString("yyyyMMdd") + ".db")));
            }
        }
    
        [Fact]
        public void RechargeGivesTheBalanceBackAndLockClosesThePeriod()
        {
            TestDatabases.Use();
            // A random customer number keeps this test's balance rows apart from earlier runs.
            var cust = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.True(Weighing.BLL.RechangeInfoHisBLL.Instance.Recharge(new Weighing.Entity.RechangeInfoHisEntity { CustName = "客户" + cust, CustNumber = cust, RechangeValue = 100, CurrentAmount = 100, CreateTime = DateTime.Now }));
            Assert.Equal(100m, Weighing.BLL.RechangeInfoHisBLL.Instance.GetBalanceByCustNumber(cust));
            // A confirmed delivery after the recharge is taken off the balance by name.
            Weighing.BLL.RechangeInfoHisBLL.Instance.Execute("INSERT INTO vw_Verify_OrderInfo (SettlementCustomerName, UnitPrice, SettlementWeight, Save_Date, State, ispass) VALUES (@0, 10, 3, @1, 3, 1)", "客户" + cust, DateTime.Now.AddMinutes(1));
            // The delivery dated after the recharge costs 10 × 3 = 30, so the balance by name goes
            // from 100 to 70.
            Assert.Equal(70m, new SydaDor.ScriptEngine.Formula().GetBalance("客户" + cust));

            var balance = Weighing.BLL.BalanceBLL.Instance;
            // Two transactions five minutes in the past: 100 of type 2 and 30 of type 1.
            foreach (var tr in new[] { new { type = 2, amount = 100m }, new { type = 1, amount = 30m } })
            {
                balance.Execute("INSERT INTO t_info_transaction (cust_name, cust_number, tr_type, tr_amount, opera_type, state, tr_end_time, timestamp) VALUES (@0, @1, @2, @3, 1, 1, @4, @4)",
                    "客户B" + cust, cust, tr.type, tr.amount, DateTime.Now.AddMinutes(-5).ToString("yyyy-MM-dd HH:mm:ss"));
            }
            var end = DateTime.Now.AddDays(1);
            // The close up to tomorrow succeeds with code 200, and the closed amount must come to
            // 100 − 30 = 70.
            Assert.Equal(200, balance.Lock(end).Code);
            Assert.Equal(70m, Convert.ToDecimal(balance.GetDataTable("select amount from t_info_balance_data where cust_code = @0", cust).Rows[0][0]));
            // A later close exists, so an earlier one is refused.
            Assert.Equal(500, balance.Lock(end.AddHours(-1)).Code);
            // Re-collecting after the close keeps the later flagged card's timestamp a number of seconds.
            var closed = Utils.GetTimestamp(end);
            balance.Execute("INSERT INTO t_info_card (cust_name, balance_flag, timestamp) VALUES (@0, 1, @1)", "客户B" + cust, closed + 60);
            // Collecting the data again from the close time must succeed with code 200.
            Assert.Equal(200, balance.InitData(closed).Code);
            var stamp = Convert.ToInt64(balance.GetDataTable("select timestamp from t_info_card where cust_name = @0", "客户B" + cust).Rows[0][0]);
            // The card's timestamp must now lie within a minute of the present, so the value a day
            // ahead has been replaced.
            Assert.InRange(stamp, Utils.GetTimestamp(DateTime.Now.AddMinutes(-1)), Utils.GetTimestamp(DateTime.Now.AddMinutes(1)));

            // By number the balance is the newest row's, though an older one was saved first.
            var cust2 = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The older recharge of 100 is saved first with a time one hour back, and the newer
            // one with 150 is saved after it.
            Weighing.BLL.RechangeInfoHisBLL.Instance.Recharge(new Weighing.Entity.RechangeInfoHisEntity { CustName = "客户" + cust2, CustNumber = cust2, RechangeValue = 100, CurrentAmount = 100, CreateTime = DateTime.Now.AddHours(-1) });
            Weighing.BLL.RechangeInfoHisBLL.Instance.Recharge(new Weighing.Entity.RechangeInfoHisEntity { CustName = "客户" + cust2, CustNumber = cust2, RechangeValue = 50, CurrentAmount = 150, CreateTime = DateTime.Now });
            Assert.Equal(150m, Weighing.BLL.RechangeInfoHisBLL.Instance.GetBalanceByCustNumber(cust2));
        }

        [Fact]
        public void DeductionTransactionWritesTheTicketAndTheRechargeRowInItself()
        {
            // The deduction's transaction holds the database's write lock, so a ticket or recharge
            // row written on another connection waited for it and failed.
            TestDatabases.Use();
            var deductions = Weighing.BLL.T_ConsigneeDeductionRecordBLL.Instance;
            var sn = "DT" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var deduction = new Weighing.Entity.CustDeductionModel { CustName = "客户" + sn, OldCustName = "客户" + sn, SerialNumber = sn };
            var ticket = new Weighing.Entity.weight_informationEntity { serial_number = sn, car_number = "粤D" + sn.Substring(sn.Length - 5), data_status = "complete", weighing_time = "2024-08-15 10:20:30" };
            // The deduction and the ticket row are written in one call, and the ticket must then
            // be readable by its serial number.
            Assert.Equal(ResultCode.Success, deductions.UpdateDeductionTransWithModel(deduction, ticket, sn).Code);
            Assert.NotNull(Weighing.BLL.weight_informationBLL.Instance.GetModelByNo(sn));

            var sn2 = sn + "2";
            // The dictionary form writes a second ticket with its own serial number, again inside
            // the deduction's transaction.
            Assert.Equal(ResultCode.Success, deductions.UpdateDeductionTransWithDic(deduction, new System.Collections.Generic.Dictionary<string, object> { { "serial_number", sn2 }, { "car_number", ticket.car_number } }).Code);
            Assert.NotNull(Weighing.BLL.weight_informationBLL.Instance.GetModelByNo(sn2));

            // A deduction record and a recharge row for the same customer are needed before both
            // update statements can act on them.
            deductions.CreateDeduction(sn, new Weighing.Entity.CustInfoModel { CustName = deduction.CustName, CustCode = sn }, 100, -10, "扣款", "admin");
            Weighing.BLL.RechangeInfoHisBLL.Instance.Recharge(new Weighing.Entity.RechangeInfoHisEntity { CustName = deduction.CustName, CustNumber = sn, RechangeValue = 100, CurrentAmount = 100, CreateTime = DateTime.Now });
            // Both statements take the customer name as @0 and run together in one call, which
            // must return Success.
            Assert.Equal(ResultCode.Success, deductions.UpdateDeductionTransWith2Sql(deduction.CustName,
                "UPDATE T_ConsigneeDeductionRecord SET Description = '扣款已核对' WHERE CustName = @0", "UPDATE RechangeInfoHis SET CurrentAmount = 90 WHERE CustName = @0").Code);
            // The second statement set CurrentAmount to 90, and the balance by number must read
            // that value.
            Assert.Equal(90m, Weighing.BLL.RechangeInfoHisBLL.Instance.GetBalanceByCustNumber(sn));
        }
    }
}
