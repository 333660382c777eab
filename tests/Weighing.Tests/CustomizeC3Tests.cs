using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>
    /// Customizers of abc, albevex, alnefen and belbetix loaded by key from Plugins/Customize.dll and driven through
    /// the host's hooks against local stand-ins.
    /// </summary>
    public class CustomizeC3Tests
    {
        public CustomizeC3Tests()
        {
            TestDatabases.Use();
        }

        /// <summary>A completed record that the re-upload passes (newest id first) take before the others.</summary>
        static string CompletedRecord(Action<weight_informationEntity> fill) =>
            Customize2Tests.SaveRecord(r => { r.id = "zz" + r.id; r.data_status = weight_statusEnum.complete; fill(r); });

        static string DateDir(string root, string sn) =>
            Directory.CreateDirectory(Path.Combine(root, sn.Substring(0, 4), sn.Substring(0, 6), sn.Substring(0, 8))).FullName;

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
            using (var platform = new Customize2Tests.Platform("{\"res\":\"0\",\"ret\":\"0\",\"url\":\"http://p/v.mp4\"}"))
            {
                var upload = (global::Customize.belbetix.BrileTiaZC)Customize2Tests.Load("0A45A371-3DE5-11F1-8B01-D017C2D38ADF");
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
                var video = platform.Next();
                Assert.StartsWith("/api/upload ", video);
                Assert.Contains(sn + "_1.mp4", video);
                var data = platform.Next();
                Assert.StartsWith("/api/zcdb ", data);
                Assert.Contains("\"checkId\":\"" + sn + "\"", data);
                Assert.Contains("\"axleSum\":6", data);
                Assert.Contains("\"carimage\":\"http://p/1.jpg\"", data);
                Assert.Contains("\"vehiclevidio\":\"http://p/v.mp4\"", data);
                var saved = weight_informationBLL.Instance.GetModelByNo(sn);
                Assert.Equal(1, saved.uploadZcState);
                Assert.Equal("http://p/v.mp4", saved.memo40);
            }
        }

        [Fact]
        public void WarehouseCustomizerTakesDeliveriesAndUploadsTheCompletedWeighing()
        {
            // alnefen: the WMS posts a delivery to the local API; a completed weighing of its order marks it used,
            // and the re-upload pass sends the weighing with a fresh token; code 200 marks it uploaded.
            var order = "PO" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var ini = new IniFile(GlobalVar.IniPath);
            var oldPort = ini.Read("Config", "WebApiPort");
            var port = Customize2Tests.FreePort();
            ini.Write("Config", "WebApiPort", port);
            var wms = (global::Customize.alnefen.JalreZo)Customize2Tests.Load("B4C61DAB-74B0-4FD6-A980-3BBE3377F300");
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

            var sn = CompletedRecord(r => { r.car_number = "鲁B80001"; r.order_serial = order; r.memo11 = "M1"; r.gross_weight = 30000; r.tare_weight = 10000; r.net_weight = 20000; });
            Assert.Null(wms.AfterSaved(sn));
            Assert.Equal(1, global::Customize.alnefen.DeliveryBLL.Instance.GetOrderById(order + "+M1").data_status);

            using (var platform = new Customize2Tests.Platform("{\"accessToken\":\"tok\",\"code\":200}"))
            {
                wms.WmsDomain = platform.Root;
                wms.StationId = "S1";
                wms.Token = null;
                wms.ReUpload();
                Assert.StartsWith("/wms-yeah-web/third-party/getToken ", platform.Next());
                var upload = platform.Next();
                Assert.StartsWith("/wms-yeah-web/third-party/backUploadTicketDetail ", upload);
                Assert.Contains("\"serialNumber\":\"S1" + sn + "\"", upload);
                Assert.Contains("\"orderNumber\":\"" + order + "\"", upload);
                Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
            }
        }
    }
}
