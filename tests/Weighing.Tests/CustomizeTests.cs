using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Customize;
using Customize.SydeFen;
using Customize.WeightStableAPI;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>
    /// The plug-in as the program loads it: Customizer.LoadCustomizer finds the class by its key in
    /// Plugins/Customize.dll under the working folder, then the host drives its hooks. The outside
    /// platforms are a local HttpListener.
    /// </summary>
    public class CustomizeTests
    {
        public CustomizeTests()
        {
            // xUnit builds a new instance for every test, so the test databases are selected
            // before each test body runs.
            TestDatabases.Use();
        }

        /// <summary>
        /// Each call gets its own GUID-named folder, so copying the DLL never meets an existing
        /// file. The value returned by load is passed back unchanged.
        /// </summary>
        static T InPluginFolder<T>(Func<T> load)
        {
            var dir = Path.Combine(TestDatabases.Folder, "app-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Plugins"));
            // The assembly that defines WeightStableAPI is the plug-in assembly, copied under the
            // file name the loader looks for.
            File.Copy(typeof(WeightStableAPI).Assembly.Location, Path.Combine(dir, "Plugins", "Customize.dll"));
            // As in the program, the language texts are loaded from the program folder before the plug-in.
            _ = MultiLanguage.Instance;
            var cwd = Environment.CurrentDirectory;
            // The working folder is changed only around load and restored in finally, even if load
            // throws, so relative paths in the rest of the test are unaffected.
            Environment.CurrentDirectory = dir;
            try
            {
                return load();
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        /// <summary>
        /// A platform stand-in: answers each request with the given body and hands out what it got.
        /// </summary>
        sealed class Platform : IDisposable
        {
            readonly HttpListener listener = new HttpListener();
            readonly string reply;
            /// <summary>
            /// Each entry is the request's absolute path, a space, then the raw body, e.g. "/weight
            /// {...}". That is why tests match with StartsWith("/path ") and Contains on JSON
            /// fragments.
            /// </summary>
            public readonly BlockingCollectionQueue Requests = new BlockingCollectionQueue();
            public string Root { get; }

            public Platform(string reply)
            {
                this.reply = reply;
                // Binding to port 0 makes the OS choose a free loopback port. The TcpListener is
                // stopped at once so HttpListener can take that same port.
                var l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                int port = ((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                // The trailing "/" is required for an HttpListener prefix. Tests append names such
                // as "weight", which arrive as the path "/weight".
                Root = $"http://127.0.0.1:{port}/";
                listener.Prefixes.Add(Root);
                listener.Start();
                // Serve runs in the background without being awaited, so the constructor returns
                // as soon as the listener is accepting.
                Task.Run(Serve);
            }

            /// <summary>
            /// Loops until Dispose closes the listener; the pending GetContextAsync then throws and
            /// the catch ends the loop. Every request, whatever its path, gets the same reply with
            /// a JSON content type.
            /// </summary>
            async Task Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await listener.GetContextAsync(); } catch { return; }
                    string body;
                    using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
                    // The request is queued before the reply is written, so a test that has taken
                    // it from Next knows it arrived even if the client later fails on the answer.
                    Requests.Add(ctx.Request.Url.AbsolutePath + " " + body);
                    var bytes = Encoding.UTF8.GetBytes(reply);
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            }

            /// <summary>
            /// After Dispose, Root names a port where nothing listens. One test relies on this to
            /// get a URL that always fails.
            /// </summary>
            public void Dispose() => listener.Close();
        }

        sealed class BlockingCollectionQueue : System.Collections.Concurrent.BlockingCollection<string>
        {
            /// <summary>
            /// Waits at most 10 seconds and returns null on timeout, so a request that never comes
            /// fails an assertion instead of hanging the test.
            /// </summary>
            public string Next() => TryTake(out var s, TimeSpan.FromSeconds(10)) ? s : null;
        }

        [Fact]
        public void CustomizerLoadsByItsKeyFromThePluginFolderAndPostsTheStableWeight()
        {
            const string key = "8906350C-80FD-414F-82D6-FE757913F7EA";
            var keys = InPluginFolder(() => Customizer.LoadCustomerKeys().ToList());
            // The key must first be listed with the name Weight_Stable_API before loading by that
            // key is checked to give exactly WeightStableAPI.
            Assert.Contains(keys, k => k.Key == key && k.Name == "Weight_Stable_API");
            var api = Assert.IsType<WeightStableAPI>(InPluginFolder(() => Customizer.LoadCustomizer(key)));

            using (var platform = new Platform("{\"code\":200}"))
            {
                // ApiDomain is used as the full URL here, so the request path is "/weight".
                api.ApiDomain = platform.Root + "weight";
                api.AfterStabledUploadEnble = true;
                api.AfterWeightStable(1530, api.CurrentCarInfo);
                var got = platform.Requests.Next();
                Assert.StartsWith("/weight ", got);
                Assert.Contains("\"weight\":1530", got);

                // A weight within the meter's oscillation of the last one sent is not sent again.
                api.AfterWeightStable(1530 + WeighParams.MainParams.Oscillation1 / 2, api.CurrentCarInfo);
                // An absent request can only be shown by waiting. One second is the window in
                // which a second post of a weight within half the oscillation above 1530 would
                // have to appear.
                Assert.False(platform.Requests.TryTake(out _, TimeSpan.FromSeconds(1)));
            }
        }

        [Fact]
        public void CustomizerBaseClassRunsThroughTheHostHooks()
        {
            var c = InPluginFolder(() => Customizer.LoadCustomizer("B4C61DAB-74B0-4FD6-A980-3BBE3377FE18"));
            var iot = Assert.IsType<SydeFenIoT>(c);
            // A GUID-based serial keeps this record apart from other tests' records in the shared
            // database.
            var sn = "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var bll = weight_informationBLL.Instance;
            bll.Save(new weight_informationEntity
            {
                id = Guid.NewGuid().ToString("N"),
                serial_number = sn,
                car_number = "豫A12345",
                gross_weight = 30000,
                tare_weight = 10000,
                net_weight = 20000,
                data_status = "complete",
                weighing_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            });

            // Every request is refused with code 500, which is what makes the upload state end as
            // NetError.
            using (var platform = new Platform("{\"code\":500,\"msg\":\"busy\"}"))
            {
                iot.ApiDomain = platform.Root;
                iot.ApiAppId = "app";
                iot.ApiSecrect = "secret";
                // AfterSaved (host) → ProcessAfterSaving: uploaded off the UI thread; a refusal is
                // recorded as NetError for the retry pass.
                Assert.Null(c.AfterSaved(sn));
                var got = platform.Requests.Next();
                Assert.StartsWith("/xrtms/oss/in/iotUploadWbData ", got);
                Assert.Contains("豫A12345", got);
                // The request is taken first and only then is the state polled, because the state
                // is written off the UI thread after the reply is handled.
                Assert.True(SpinWait.SpinUntil(() => bll.GetModelByNo(sn)?.uploadZcState == (int)ThirdUploadState.NetError, 10000));

                // AfterEdited (host) → AfterWeighDataEdited: the update endpoint.
                c.AfterEdited(sn);
                Assert.StartsWith("/xrtms/oss/in/iotUpdateWbData ", platform.Requests.Next());
            }
        }

        [Fact]
        public void CustomizerOfTheWeighingNamespaceUploadsTheSavedTicketWithAToken()
        {
            // LanmeMex: Weighing.CustomizeKey / Weighing.CustomizerBase; AfterSaved (host) → ProcessAfterSaving.
            var c = InPluginFolder(() => Customizer.LoadCustomizer("DE174D25-F17B-49CC-B426-80B734DAD94D"));
            var lm = Assert.IsType<global::Customize.LanmeMex.LanmeMex>(c);
            var bll = weight_informationBLL.Instance;
            // Passing null as the order builds the ticket without an order that the second half of
            // the test needs.
            string Save(string order)
            {
                var sn = "L" + Guid.NewGuid().ToString("N").Substring(0, 12);
                bll.Save(new weight_informationEntity
                {
                    id = Guid.NewGuid().ToString("N"),
                    serial_number = sn,
                    car_number = "粤C20001",
                    order_serial = order,
                    gross_weight = 30000,
                    tare_weight = 12000,
                    net_weight = 18000,
                    data_status = "DATA_STATUS",
                    weighing_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                });
                return sn;
            }

            // One reply has to serve both the token request and the upload, so it carries code 0
            // and a token in data.
            using (var platform = new Platform("{\"code\":0,\"data\":\"tk1\"}"))
            {
                lm.ApiDomain = platform.Root;
                lm.ReuploadEnable = true;
                var sn = Save("D-001");
                Assert.Null(c.AfterSaved(sn));
                // The token request must come before the upload; Next returns them in arrival
                // order.
                Assert.StartsWith("/model/common/selectToken ", platform.Requests.Next());
                var upload = platform.Requests.Next();
                Assert.StartsWith("/uploadDeliveryNotice ", upload);
                Assert.Contains("\"deliveryBarcode\":\"D-001\"", upload);
                Assert.Contains("\"netWeight\":18000", upload);

                // A ticket without an order is not sent and is kept from the retry pass.
                var none = Save(null);
                c.AfterSaved(none);
                // State 3 is polled first. The 300 ms wait that follows shows that no request went
                // out for this ticket.
                Assert.True(SpinWait.SpinUntil(() => bll.GetModelByNo(none)?.uploadZcState == 3, 10000));
                Assert.False(platform.Requests.TryTake(out _, TimeSpan.FromMilliseconds(300)));
            }
        }

        [Fact]
        public void PlateCustomizerTakesTheTruckOrderFromThePlatformAndHoldsUnknownTrucks()
        {
            // SymeVan: AfterNewPlate (host) → ProcessAfterNewPlate; the platform's plate replaces the recognised one.
            var c = InPluginFolder(() => Customizer.LoadCustomizer("75E24099-F49D-4CCA-8DCD-D4EAC3CEEF4E"));
            var sv = Assert.IsType<global::Customize.SymeVan.SymeVan>(c);
            // With unknown cars not allowed, a plate the platform has no order for must cancel the
            // weighing.
            sv.AllowUnknowCar = false;
            using (var platform = new Platform("{\"code\":200,\"result\":{\"carNumber\":\"粤D30001\",\"goods\":\"碎石\",\"type\":\"销售\"}}"))
            {
                sv.ApiDomain = platform.Root;
                var r = c.AfterNewPlate(new PlateInfo { Plate = "粤D3000I" });
                Assert.StartsWith("/api/poundService/chooseWeightDetail ", platform.Requests.Next());
                Assert.False(r.Cancel);
                Assert.Equal("粤D30001", r.CarPlate);
                Assert.Equal("碎石", c.OrderInfo["goods"]);
            }
            using (var platform = new Platform("{\"code\":500,\"msg\":\"无订单\"}"))
            {
                sv.ApiDomain = platform.Root;
                c.Reset();
                // A code 500 reply, meaning no order, together with AllowUnknowCar false gives
                // Cancel true.
                Assert.True(c.AfterNewPlate(new PlateInfo { Plate = "粤D39999" }).Cancel);
            }
        }

        [Fact]
        public void CustomizerThatSetsThePlanAddressLoadsByItsKey()
        {
            // elronex: its constructor hands its plan address to DownloadData, which the plan download reads.
            var c = Assert.IsType<global::Customize.elronex.RentaLia>(InPluginFolder(() => Customizer.LoadCustomizer("E8FF8111-C976-41E4-A895-74CDB9640AB8")));
            // Comparing against the shared DownloadData instance shows the constructor changed
            // global state, not just its own property.
            Assert.Equal(c.RENRIZAApiCarPlan, DownloadData.Instance.CarPlanUrl);
        }

        [Fact]
        public void PrintCustomizerGivesTheSaleCopiesForATicketWithoutPoundType()
        {
            // MelsaVia: BeforePrint (host Print) on a ticket saved with no pound type chosen.
            var c = Assert.IsType<global::Customize.MelsaVia.MelsaVia>(InPluginFolder(() => Customizer.LoadCustomizer("0601E888-FAFA-4F32-BAB5-D91CD5E71884")));
            var sn = "M" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // The record sets no pound_type, which is the case under test.
            weight_informationBLL.Instance.Save(new weight_informationEntity { id = Guid.NewGuid().ToString("N"), serial_number = sn, car_number = "粤E10001", gross_weight = 30000, tare_weight = 10000, net_weight = 20000, data_status = "complete", weighing_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            Assert.Equal(c.SalePrintCopies, c.BeforePrint(sn).printCoyies);
        }

        [Fact]
        public void CameraEventReleasesTheWaitingSecondWeighing()
        {
            // MelsaVia: a camera event matched to a second weighing's trigger releases the thread waiting for it.
            var melsa = global::Customize.MelsaVia.MelsaVia.Instance;
            var storageDir = melsa.StorageDir;
            // The shared MelsaVia instance writes under StorageDir. It is pointed at the test
            // folder and restored in finally so later tests see the original value.
            melsa.StorageDir = TestDatabases.Folder;
            try
            {
                var registry = new global::Customize.MelsaVia.TransactionRegistry();
                var events = new global::Customize.MelsaVia.EventProcessingService(new global::Customize.MelsaVia.EventParser(), registry, new global::Customize.MelsaVia.StorageService(), null);
                var service = new global::Customize.MelsaVia.WeighbridgeService(null, events, registry);
                // Trigger id 7 is registered for order O-7 with weight flag 2, which the event
                // below names.
                registry.RegisterTrigger(registry.GetOrCreate(new global::Customize.MelsaVia.TriggerRequest { OrderNum = "O-7", WeightFlag = 2 }), 7, null, 1);
                // The waiter starts before the callback and may wait up to 5000 ms. Result blocks
                // until it returns, and true means it was released rather than timed out.
                var waiter = Task.Run(() => service.WaitForRelease("O-7", 2, 5000));
                service.HandleEventCallback("{\"triggerId\":7,\"notificationType\":1}");
                Assert.True(waiter.Result);
            }
            finally
            {
                melsa.StorageDir = storageDir;
            }
        }

        [Fact]
        public void SupplyChainCustomizerPostsTheSecondPassOfTheSavedRecord()
        {
            // RalveLor: AfterSaved (host) posts the gate event built from the saved record; the reply marks it uploaded.
            var c = Assert.IsType<global::Customize.RalveLor.RalveLor>(InPluginFolder(() => Customizer.LoadCustomizer("80B9D915-7C9B-4751-985C-0DDD13F823C8")));
            var sn = "R" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var bll = weight_informationBLL.Instance;
            // The saved fields map to the asserted JSON: tare_pound_number P2 to deviceId, memo16
            // to jobId, memo9 to nodeId, and second_weight_value 12000 to weight.
            bll.Save(new weight_informationEntity { id = Guid.NewGuid().ToString("N"), serial_number = sn, car_number = "粤F10001", gross_weight = 30000, tare_weight = 12000, net_weight = 18000, second_weight_value = 12000, tare_pound_number = "P2", memo16 = "JOB-7", memo9 = "N9", data_status = "完成", weighing_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            using (var platform = new Platform("{\"code\":200}"))
            {
                c.WeightUrl = platform.Root + "weight";
                Assert.Null(c.AfterSaved(sn).Notify);
                var got = platform.Requests.Next();
                Assert.StartsWith("/weight ", got);
                foreach (var f in new[] { "\"deviceId\":\"P2\"", "\"actionId\":\"2\"", "\"eventType\":\"weightOutPound\"", "\"jobId\":\"JOB-7\"", "\"nodeId\":\"N9\"", "\"stat\":\"2\"", "\"weight\":12000" })
                    Assert.Contains(f, got);
                // The state is read without polling, so it must already be set when AfterSaved has
                // returned and the request has been taken.
                Assert.Equal(1, bll.GetModelByNo(sn).uploadZcState);
            }
        }

        [Fact]
        public void QrCodeCustomizerShowsTheQrCodeOfTheNextOrder()
        {
            // _____ (EvnoNix): after the host's reset, BeforeWeighing shows the next order's QR code in a new window.
            var c = Assert.IsType<global::Customize.莞香二维码.EvnoNix>(InPluginFolder(() => Customizer.LoadCustomizer("11F926D3-6865-4FDD-AFEB-AD8975D5927E")));
            // QRCode is a private field that holds the window shown, read through reflection.
            var window = typeof(global::Customize.莞香二维码.EvnoNix).GetField("QRCode", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            object shown = null;
            foreach (var order in new[] { "1", "2" })
                using (var platform = new Platform("{\"code\":0,\"data\":{\"payUrl\":\"http://pay/" + order + Guid.NewGuid().ToString("N") + "\"}}"))
                {
                    c.OrderUrl = platform.Root + "order";
                    c.PayUrl = platform.Root + "pay";
                    c.Reset();
                    c.BeforeWeighing(null);
                    // The wait succeeds only for a focused form other than the one from the
                    // previous pass.
                    Assert.True(SpinWait.SpinUntil(() => window.GetValue(c) is System.Windows.Forms.Form f && f != shown && f.Focused, 10000));   // shown in full, so a close reaches it
                    shown = window.GetValue(c);
                }
            // The last Reset after the loop is the host's reset following the final weighing.
            c.Reset();
        }

        [Fact]
        public void QrCodeCustomizerPushesTheWeightBeforeSavingAndLetsThePaidTicketThrough()
        {
            // _____ (EvnoNix): BeforeWeighing (host) opens the pound order, again at the next weighing when the order
            // service gave none; BeforeSaving refuses an empty plate, pushes the weight and asks for payment; a push the
            // network lost is made again at the next save.
            var c = Assert.IsType<global::Customize.莞香二维码.EvnoNix>(InPluginFolder(() => Customizer.LoadCustomizer("11F926D3-6865-4FDD-AFEB-AD8975D5927E")));
            string down;
            using (var gone = new Platform("")) down = gone.Root;
            using (var platform = new Platform("{\"code\":0,\"data\":{\"isScan\":1,\"payStatus\":1,\"poundOrderId\":\"O-1\",\"carNumber\":\"粤H10001\"}}"))
            {
                c.OrderUrl = down + "order";
                c.PayUrl = platform.Root + "pay";
                c.PushWeightInfoUrl = down + "push";
                c.Reset();
                c.BeforeWeighing(null);
                Assert.StartsWith("/pay ", platform.Requests.Next());
                c.OrderUrl = platform.Root + "order";
                // Once the order URL works, the next BeforeWeighing asks for the order again and
                // then for payment, in that order.
                Assert.False(c.BeforeWeighing(null).Cancel);
                Assert.StartsWith("/order ", platform.Requests.Next());
                Assert.StartsWith("/pay ", platform.Requests.Next());

                var args = new DataSaveArgs { Dic = new System.Collections.Generic.Dictionary<string, object> { ["gross_weight"] = 12345.6m, ["car_number"] = "粤H10001", ["serial_number"] = "A7" } };
                // Differs from args only by the empty car_number.
                var noPlate = new DataSaveArgs { Dic = new System.Collections.Generic.Dictionary<string, object> { ["gross_weight"] = 12345.6m, ["car_number"] = "", ["serial_number"] = "A7" } };
                Assert.Equal("车牌号码不能为空", c.BeforeSaving(noPlate).Notify);
                // The push URL is still down, so this save fails with the network message.
                Assert.Equal("推送过磅信息失败，请检查网络！", c.BeforeSaving(args).Notify);
                c.PushWeightInfoUrl = platform.Root + "push";
                var r = c.BeforeSaving(args);
                var push = platform.Requests.Next();
                // poundId is read from the plug-in's static currentPoundId, and authCode carries
                // the serial number A7.
                Assert.StartsWith("/push poundId=" + global::Customize.莞香二维码.EvnoNix.currentPoundId + "&carNumber=%E7%B2%A4H10001&authCode=A7&", push);   // form-encoded
                Assert.EndsWith("&amount=1234600", push);
                Assert.StartsWith("/pay ", platform.Requests.Next());
                Assert.False(r.Cancel);
                Assert.Equal("O-1", c.OrderInfo["OrderId"]);
            }
        }

        [Fact]
        public void PluginGetSendsEachQueryValueWhole()
        {
            // the plug-in's HttpHelper.Get with a query dictionary (as EvnoNix asks): a value holding '&', '=', a space or
            // Chinese reaches the server as it was given
            using (var server = new Stubs.Platform.PlatformServer())
            {
                server.Start();
                // The value holds '&', '=', a space and a Chinese character; unescaped, it would
                // split into the extra field "b".
                Assert.NotNull(HttpHelper.Get(server.BaseUrl + "q", new System.Collections.Generic.Dictionary<string, object> { ["poundId"] = "粤H 1&b=2", ["n"] = 3 }));
                var got = server.WaitFor("q");
                Assert.Equal("粤H 1&b=2", got.Fields["poundId"]);
                // No "b" key shows that '&' and '=' were escaped rather than read as separators.
                Assert.False(got.Fields.ContainsKey("b"));
                // The integer 3 arrives as the text "3".
                Assert.Equal("3", got.Fields["n"]);
            }
        }
    }
}
