using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Stubs.Platform;
using Weighing.BLL;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>Uploads joined to the program's save, against the stand-in platform.</summary>
    public class UploadJobsTests
    {
        public UploadJobsTests()
        {
            TestDatabases.Use();
        }

        /// <summary>
        /// UpLoadZZData (chosen by CzUploadPlatform): nothing goes out at the first weigh; the
        /// completed ticket, saved as the main window saves it, is queued and goes out with its
        /// fields, its pictures and video; the platform's code 200 marks the queue row sent (2).
        /// </summary>
        [Fact]
        public void ZZUploaderSendsCompletedTicketAndMarksItsQueueRow()
        {
            var opt = SysOptions.Instance;
            using (new ServicesTests.KeptOptions())
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Answer("zz", "{\"code\":200,\"message\":\"ok\"}");
                opt.WeighingUrl = server.BaseUrl + "zz";
                opt.PicturePath = Path.Combine(TestDatabases.Folder, "zzpic") + "/";
                opt.VideoPath = Path.Combine(TestDatabases.Folder, "zzvideo") + "/";
                opt.CzUploadPlatform = "UpLoadZZData";
                opt.PriberaId = "P44"; // its base class reads it once per process (UploadRalvolinTests uses the same value)
                var sn = "20200103" + new Random().Next(100000, 999999);
                foreach (var (root, name, bytes) in new[] { (opt.PicturePath, sn + "_Front.jpg", GZipUtils.Compress(Encoding.UTF8.GetBytes("front-picture"))), (opt.VideoPath, sn + ".mp4", new byte[] { 1, 2, 3 }) })
                {
                    Directory.CreateDirectory(Path.Combine(root, "2020", "202001", "20200103"));
                    File.WriteAllBytes(Path.Combine(root, "2020", "202001", "20200103", name), bytes);
                }
                weight_informationBLL.Instance.SaveDict(new Dictionary<string, object>
                {
                    ["serial_number"] = sn, ["car_number"] = "豫A66666", ["consigner"] = "发货丙", ["variety"] = "碎石", ["gross_weight"] = 46000m,
                    ["tare_weight"] = 16000m, ["net_weight"] = 30000m, ["unit1"] = "kg", ["weighing_time"] = "2020-01-03 08:00:00", ["data_status"] = "complete"
                });
                try
                {
                    UploadServices.Start();
                    UploadServices.Saved(sn, true);
                    UploadServices.Saved(sn, false);

                    var body = JObject.Parse(server.WaitFor("zz").Body);
                    Assert.Equal(sn, (string)body["serialNumber"]);
                    Assert.Equal("豫A66666", (string)body["carNumber"]);
                    Assert.Equal("发货丙", (string)body["consigner"]);
                    Assert.Equal(30000d, (double)body["netWeight"]);
                    Assert.Equal("front-picture", (string)body["frontPic"]);
                    Assert.Equal("AQID", (string)body["weightVideo"]);
                    Assert.Single(server.Received, r => r.Path == "zz");
                    Assert.True(System.Threading.SpinWait.SpinUntil(() => "2" == Convert.ToString(weight_informationBLL.Instance.ExecuteScalar("select uploadState from UploadState where serialNumber = @0", sn)), 5000));
                }
                finally
                {
                    UploadServices.Stop();
                }
            }
        }

        /// <summary>Takes the video service's next sign-in (within its 10 s tick), answers it with the token and closes the link.</summary>
        private static void SignIn(TcpListener peer, string token)
        {
            var signIn = peer.AcceptTcpClientAsync();
            Assert.True(signIn.Wait(15000));
            using (var client = signIn.Result)
            {
                var stream = client.GetStream();
                stream.ReadTimeout = 5000;
                Assert.Equal("ABFDP01C02A03", UploadTests.ReadVideoFrame(stream));
                UploadTests.WriteVideoFrame(stream, "ABFD0000" + token);
            }
        }

        /// <summary>
        /// GDZCVideoService signs in to the video platform again after each time the platform closes the link, also
        /// when the close meets its connection check (CheckSmcConnectionState, every sixth tick of its 10 s timer).
        /// </summary>
        [Fact]
        public void VideoServiceSignsInAgainAfterEveryCloseOfThePlatform()
        {
            var peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            var opt = SysOptions.Instance;
            using (new ServicesTests.KeptOptions())
            {
                opt.GDZCVideoEnabled = true;
                opt.GDZCVideoNetIP = opt.GDZCCameraIP = "127.0.0.1";
                opt.GDZCVideoNetPort = ((IPEndPoint)peer.LocalEndpoint).Port;
                opt.GDZCVideoPointNo = "P01";
                opt.GDZCVideoCardNo = "C02";
                opt.GDZCVideoAuthId = "A03";
                try
                {
                    UploadServices.Start();
                    for (int close = 0; close < 2; close++)
                    {
                        SignIn(peer, "TK0" + close);
                        Thread.Sleep(500); // the service has read the close
                        UploadServices.Video.CheckSmcConnectionState();
                    }
                    SignIn(peer, "TK09");
                }
                finally
                {
                    UploadServices.Stop();
                    peer.Stop();
                }
            }
        }
    }
}
