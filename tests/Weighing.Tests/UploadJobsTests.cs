using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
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
    }
}
