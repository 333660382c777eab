using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Stubs.Platform;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>The 程投中心 uploaders (UpLoadRalvolinData and its family) against the stand-in platform server.</summary>
    public class UploadRalvolinTests
    {
        public UploadRalvolinTests()
        {
            TestDatabases.Use();
        }

        /// <summary>
        /// UpLoadRalvolinData chosen by CzUploadPlatform: the record saved at the first weigh goes
        /// out as the weighing (entry check) data with its picture and video, built from the
        /// record, and is marked uploaded (gd_result_data 'Y'); after the second weigh the
        /// out-vehicle data carries the entry record's id and the exit status is written.
        /// </summary>
        [Fact]
        public void RalvolinSendsSavedRecordAtEntryAndExit()
        {
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Require("weighing", "authorizedId", "request");
                server.Require("outVehicle", "authorizedId", "request");
                var opt = SysOptions.Instance;
                opt.WeighingUrl = server.BaseUrl + "weighing";
                opt.OutVehicleUrl = server.BaseUrl + "outVehicle";
                opt.SendHeartbeatUrl = server.BaseUrl + "alive";
                opt.ZCAuthorizeId = "AUTH-1";
                opt.PriberaId = "P44";
                opt.CzUploadPlatform = "UpLoadRalvolinData";
                var sn = SaveRecordWithMedia("_C_1.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }, ".mp4");
                try
                {
                    UploadServices.Start();
                    UploadServices.Saved(sn, true);

                    var entry = server.WaitFor("weighing");
                    Assert.Equal("AUTH-1", entry.Fields["authorizedId"]);
                    var data = Request(entry);
                    Assert.Equal("P44" + sn, (string)data["dataId"]);
                    Assert.Equal("粤A12345", (string)data["plateNo"]);
                    Assert.Equal("钢材", (string)data["goodsType"]);
                    Assert.Equal(45000d, (double)data["vehicleWeight"]);
                    Assert.Equal(sn + "_C_1.jpg", (string)data["imageArray"][0]["imageName"]);
                    Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).gd_result_data == "Y", 5000));

                    weight_informationBLL.Instance.UpdateField(sn, "second_weighing_time", "2020-01-01 08:40:00");
                    UploadServices.Saved(sn, false);
                    var exit = Request(server.WaitFor("outVehicle"));
                    Assert.Equal("P44" + sn, (string)exit["checkDataId"]);
                    Assert.Equal(1, (int)exit["isOverTime"]);
                    Thread.Sleep(500);
                    Assert.Equal("视频图片处理中", weight_informationBLL.Instance.GetModelByNo(sn).ec_data_result_data);
                }
                finally
                {
                    UploadServices.Stop();
                    opt.CzUploadPlatform = string.Empty;
                }
            }
        }

        /// <summary>
        /// UpLoadRalvolinData_SZ (深圳): the record saved at the first weigh goes out with its
        /// picture (stored as gzip of the Base64 text) and video under the authorization header,
        /// built from the record, and the record is marked uploaded (uploadZcState 1).
        /// </summary>
        [Fact]
        public void ShenzhenSendsSavedRecordAndMarksIt()
        {
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Require("weighing", "inforContent");
                var opt = SysOptions.Instance;
                opt.WeighingUrl = server.BaseUrl + "weighing";
                opt.ZCAuthorizeId = "AUTH-SZ";
                opt.CzUploadPlatform = "UpLoadRalvolinData_SZ";
                var sn = SaveRecordWithMedia("-F1.jpg", PackedPicture(), ".avi");
                try
                {
                    UploadServices.Start();
                    UploadServices.Saved(sn, true);

                    var request = server.WaitFor("weighing");
                    Assert.Equal("AUTH-SZ", request.Headers["X-IMID-Authorize"]);
                    var data = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(request.Fields["inforContent"].Replace(' ', '+'))));
                    Assert.Equal(sn, (string)data["dataId"]);
                    Assert.Equal("粤A12345", (string)data["plateNo"]);
                    Assert.Equal(45000d, (double)data["vehicleWeight"]);
                    Assert.Equal("PLATE_SMALL", (string)data["imageArray"][0]["imageFeature"]);
                    Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState == 1, 5000));
                }
                finally
                {
                    UploadServices.Stop();
                    opt.CzUploadPlatform = string.Empty;
                }
            }
        }

        /// <summary>
        /// UpLoadFszcData (佛山超限超载, on the 程投中心 base): the record saved at the first weigh goes
        /// out as the entry check data built from the record, and the record found by its order
        /// number is marked sent (upload_ym_status 1).
        /// </summary>
        [Fact]
        public void FoshanSendsEntryCheckAndMarksOrder()
        {
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Require("fszc", "authorizeId", "data");
                var opt = SysOptions.Instance;
                opt.CzUploadUrl = server.BaseUrl + "fszc";
                opt.SendHeartbeatUrl = server.BaseUrl + "alive";
                opt.ZCAuthorizeId = "AUTH-FS";
                opt.PriberaId = "P44";
                opt.CzUploadPlatform = "UpLoadFszcData";
                var sn = SaveRecordWithMedia("_C_1.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }, ".mp4");
                try
                {
                    UploadServices.Start();
                    UploadServices.Saved(sn, true);

                    var request = server.WaitFor("fszc");
                    Assert.Equal("AUTH-FS", request.Fields["authorizeId"]);
                    var data = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(request.Fields["data"])));
                    Assert.Equal("P44" + sn, (string)data["dataId"]);
                    Assert.Equal("粤A12345", (string)data["plateNo"]);
                    Assert.Equal(45000d, (double)data["vehicleWeight"]);
                    Assert.Equal("IN", (string)data["isDirect"]);
                    Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).upload_ym_status == 1, 5000));
                }
                finally
                {
                    UploadServices.Stop();
                    opt.CzUploadPlatform = string.Empty;
                }
            }
        }

        /// <summary>
        /// UpLoadGdData_YaZhuYun (压铸云; it reads its address and sign code from the stored
        /// settings): nothing goes out at the first weigh; the completed ticket goes out after the
        /// second, built from the record, and is marked uploaded once the platform answers Code 200.
        /// </summary>
        [Fact]
        public void YaZhuYunSendsCompletedTicketAndMarksIt()
        {
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Require("yzy", "messageID", "SignCode", "Data");
                server.Answer("yzy", "{\"Code\":200,\"Message\":\"ok\"}");
                var opt = SysOptions.Instance;
                opt.ApiAddress = server.BaseUrl + "yzy";
                opt.SignCode = "SIGN-1";
                opt.Save();
                opt.CzUploadPlatform = "UpLoadGdData_YaZhuYun";
                var sn = "20200102" + new Random().Next(100000, 999999);
                weight_informationBLL.Instance.Save(new weight_informationEntity
                {
                    serial_number = sn, car_number = "粤B22222", variety = "铝锭", consigner = "供料商A",
                    gross_weight = 45000m, tare_weight = 15000m, net_weight = 30000m, unit1 = "kg",
                    gross_weight_time = "2020-01-02 08:00:00", tare_weight_time = "2020-01-02 08:30:00", data_status = "complete"
                });
                try
                {
                    UploadServices.Start();
                    UploadServices.Saved(sn, true);
                    UploadServices.Saved(sn, false);

                    var body = JObject.Parse(server.WaitFor("yzy").Body);
                    Assert.Equal(sn, (string)body["messageID"]);
                    Assert.Equal("SIGN-1", (string)body["SignCode"]);
                    Assert.Equal("粤B22222", (string)body["Data"]["CarNumber"]);
                    Assert.Equal("供料商A", (string)body["Data"]["SupplierName"]);
                    Assert.Equal(30000m, (decimal)body["Data"]["NetWeight"]);
                    Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState == 1, 5000));
                    Assert.Single(server.Received, r => r.Path == "yzy");
                }
                finally
                {
                    UploadServices.Stop();
                    opt.CzUploadPlatform = string.Empty;
                    opt.ApiAddress = string.Empty;
                    opt.Save();
                }
            }
        }

        /// <summary>
        /// UpLoadRalvolinData_JY: the record saved at the first weigh goes out as the entry data,
        /// built from the record, under the cx-auth key and the signature (MD5 of the secret and
        /// the timestamp), and is marked uploaded (uploadZcState 1) and stamped (ZCUploadTime).
        /// </summary>
        [Fact]
        public void JySendsSignedEntryDataAndMarksIt()
        {
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Require("weighing", "EXIT_ID", "PLATE", "IMAGE_ARRAY");
                var opt = SysOptions.Instance;
                opt.WeighingUrl = server.BaseUrl + "weighing";
                opt.JYSystemid = "SYS";
                opt.JYSiteid = "SITE";
                opt.JYAuthAppKey = "APPKEY";
                opt.JYSecrectKey = "SECRET";
                opt.CzUploadPlatform = "UpLoadRalvolinData_JY";
                var sn = SaveRecordWithMedia("_front.jpg", PackedPicture(), ".mp4");
                try
                {
                    UploadServices.Start();
                    UploadServices.Saved(sn, true);

                    var request = server.WaitFor("weighing");
                    Assert.Equal("SYSSITE" + sn, request.Fields["EXIT_ID"]);
                    Assert.Equal("粤A12345", request.Fields["PLATE"]);
                    Assert.Equal(45000d, double.Parse(request.Fields["TOTAL_NET_FULL"]));
                    Assert.Equal("APPKEY", request.Headers["cx-auth-appkey"]);
                    Assert.Equal(Weighing.Comm.Md5Helper.Md5("SECRET" + request.Headers["cx-auth-timestamp"]), request.Headers["cx-auth-signature"]);
                    Assert.Equal("FRONT_IMAGE", (string)JObject.Parse(request.Body)["IMAGE_ARRAY"][0]["imgFeature"]);
                    Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState == 1, 5000));
                    // No net weight yet at the first weigh: the ticket is stamped for the picture/video collection.
                    Assert.NotNull(weight_informationBLL.Instance.GetModelByNo(sn).ZCUploadTime);
                }
                finally
                {
                    UploadServices.Stop();
                    opt.CzUploadPlatform = string.Empty;
                }
            }
        }

        /// <summary>A picture file as SZ and JY find them stored: gzip of the picture's Base64 text.</summary>
        private static byte[] PackedPicture()
        {
            using (var packed = new MemoryStream())
            {
                using (var gzip = new GZipStream(packed, CompressionMode.Compress))
                {
                    var text = Encoding.UTF8.GetBytes(Convert.ToBase64String(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }));
                    gzip.Write(text, 0, text.Length);
                }
                return packed.ToArray();
            }
        }

        /// <summary>
        /// Saves a first-weigh record of 粤A12345 (45000, 钢材) with a picture and a video under the
        /// entry and exit folders the settings name (yyyy/yyyyMM/yyyyMMdd of the serial).
        /// </summary>
        private static string SaveRecordWithMedia(string pictureSuffix, byte[] picture, string videoSuffix)
        {
            var opt = SysOptions.Instance;
            var media = Path.Combine(TestDatabases.Folder, "ralvolin");
            opt.PicturePath = opt.EFPicturePath = Path.Combine(media, "pic");
            opt.VideoPath = opt.EFVideoPath = Path.Combine(media, "video");
            // A past date: GenSerialNumber continues from any serial containing today's date.
            var sn = "20200101" + new Random().Next(100000, 999999);
            foreach (var root in new[] { opt.PicturePath, opt.VideoPath })
            {
                var dir = Path.Combine(root, "2020", "202001", "20200101");
                Directory.CreateDirectory(dir);
                File.WriteAllBytes(Path.Combine(dir, sn + (root == opt.PicturePath ? pictureSuffix : videoSuffix)), root == opt.PicturePath ? picture : new byte[] { 1, 2, 3 });
            }
            weight_informationBLL.Instance.Save(new weight_informationEntity
            {
                serial_number = sn, car_number = "粤A12345", variety = "钢材", gross_weight = 45000m,
                weighing_time = "2020-01-01 08:00:00", first_weighing_time = "2020-01-01 08:00:00", data_status = "unfinished"
            });
            return sn;
        }

        // The Base64 request; the stand-in reads the body as a form, so a '+' arrives as a space.
        private static JObject Request(PlatformServer.Request request)
        {
            return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(request.Fields["request"].Replace(' ', '+'))));
        }
    }
}
