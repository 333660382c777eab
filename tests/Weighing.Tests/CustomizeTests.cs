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
            TestDatabases.Use();
        }

        static T InPluginFolder<T>(Func<T> load)
        {
            var dir = Path.Combine(TestDatabases.Folder, "app-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Plugins"));
            File.Copy(typeof(WeightStableAPI).Assembly.Location, Path.Combine(dir, "Plugins", "Customize.dll"));
            var cwd = Environment.CurrentDirectory;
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
            public readonly BlockingCollectionQueue Requests = new BlockingCollectionQueue();
            public string Root { get; }

            public Platform(string reply)
            {
                this.reply = reply;
                var l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                int port = ((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                Root = $"http://127.0.0.1:{port}/";
                listener.Prefixes.Add(Root);
                listener.Start();
                Task.Run(Serve);
            }

            async Task Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await listener.GetContextAsync(); } catch { return; }
                    string body;
                    using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
                    Requests.Add(ctx.Request.Url.AbsolutePath + " " + body);
                    var bytes = Encoding.UTF8.GetBytes(reply);
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            }

            public void Dispose() => listener.Close();
        }

        sealed class BlockingCollectionQueue : System.Collections.Concurrent.BlockingCollection<string>
        {
            public string Next() => TryTake(out var s, TimeSpan.FromSeconds(10)) ? s : null;
        }

        [Fact]
        public void CustomizerLoadsByItsKeyFromThePluginFolderAndPostsTheStableWeight()
        {
            const string key = "8906350C-80FD-414F-82D6-FE757913F7EA";
            var keys = InPluginFolder(() => Customizer.LoadCustomerKeys().ToList());
            Assert.Contains(keys, k => k.Key == key && k.Name == "Weight_Stable_API");
            var api = Assert.IsType<WeightStableAPI>(InPluginFolder(() => Customizer.LoadCustomizer(key)));

            using (var platform = new Platform("{\"code\":200}"))
            {
                api.ApiDomain = platform.Root + "weight";
                api.AfterStabledUploadEnble = true;
                api.AfterWeightStable(1530, api.CurrentCarInfo);
                var got = platform.Requests.Next();
                Assert.StartsWith("/weight ", got);
                Assert.Contains("\"weight\":1530", got);

                // A weight within the meter's oscillation of the last one sent is not sent again.
                api.AfterWeightStable(1530 + WeighParams.MainParams.Oscillation1 / 2, api.CurrentCarInfo);
                Assert.False(platform.Requests.TryTake(out _, TimeSpan.FromSeconds(1)));
            }
        }

        [Fact]
        public void CustomizerBaseClassRunsThroughTheHostHooks()
        {
            var c = InPluginFolder(() => Customizer.LoadCustomizer("B4C61DAB-74B0-4FD6-A980-3BBE3377FE18"));
            var iot = Assert.IsType<SydeFenIoT>(c);
            var sn = "T" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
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
                Assert.True(SpinWait.SpinUntil(() => bll.GetModelByNo(sn)?.uploadZcState == (int)ThirdUploadState.NetError, 10000));

                // AfterEdited (host) → AfterWeighDataEdited: the update endpoint.
                c.AfterEdited(sn);
                Assert.StartsWith("/xrtms/oss/in/iotUpdateWbData ", platform.Requests.Next());
            }
        }
    }
}
