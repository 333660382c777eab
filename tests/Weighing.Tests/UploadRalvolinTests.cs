using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Stubs.Platform;
using Weighing.BLL;
using Weighing.Entity;
using Weighing.Pribera;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>
    /// The 程投中心 uploaders (UpLoadRalvolinData, its subclasses and the standalone _SZ, _JY and
    /// 压铸云 uploaders) against the stand-in platform server: each is chosen by CzUploadPlatform,
    /// started by UploadServices and handed the saved record by UploadServices.Saved, as the main
    /// window does after a weigh.
    /// </summary>
    public class UploadRalvolinTests : IDisposable
    {
        private static readonly byte[] Jpeg = { 0xFF, 0xD8, 0xFF, 0xD9 };
        private readonly PlatformServer server = new PlatformServer();
        private readonly SysOptions opt = SysOptions.Instance;

        public UploadRalvolinTests()
        {
            TestDatabases.Use();
            server.Start();
            opt.WeighingUrl = server.BaseUrl + "weighing";
            opt.OutVehicleUrl = server.BaseUrl + "outVehicle";
            opt.CzUploadUrl = server.BaseUrl + "overload";
            opt.SendHeartbeatUrl = server.BaseUrl + "alive";
            opt.ZCAuthorizeId = "AUTH-1";
            // The base class reads it once per process (UploadTests uses the same value).
            opt.PriberaId = "P44";
            var media = Path.Combine(TestDatabases.Folder, "ralvolin");
            opt.PicturePath = opt.EFPicturePath = Path.Combine(media, "pic");
            opt.VideoPath = opt.EFVideoPath = Path.Combine(media, "video");
        }

        public void Dispose()
        {
            UploadServices.Stop();
            opt.CzUploadPlatform = opt.WeighingUrl = opt.OutVehicleUrl = opt.CzUploadUrl = opt.SendHeartbeatUrl = string.Empty;
            server.Dispose();
        }

        /// <summary>
        /// UpLoadRalvolinData: the record saved at the first weigh goes out as the weighing (entry
        /// check) data with its picture and video, built from the record, and is marked uploaded
        /// (gd_result_data 'Y'); after the second weigh the out-vehicle data carries the entry
        /// record's id and the exit status is written.
        /// </summary>
        [Fact]
        public void RalvolinSendsSavedRecordAtEntryAndExit()
        {
            server.Require("weighing", "authorizedId", "request");
            server.Require("outVehicle", "authorizedId", "request");
            var sn = StartAndSave("UpLoadRalvolinData", "_C_1.jpg", Jpeg, ".mp4");

            var entry = server.WaitFor("weighing");
            Assert.Equal("AUTH-1", entry.Fields["authorizedId"]);
            var data = Base64Json(entry.Fields["request"]);
            Assert.Equal("P44" + sn, (string)data["dataId"]);
            Assert.Equal("粤A12345", (string)data["plateNo"]);
            Assert.Equal("钢材", (string)data["goodsType"]);
            Assert.Equal(45000d, (double)data["vehicleWeight"]);
            Assert.Equal(sn + "_C_1.jpg", (string)data["imageArray"][0]["imageName"]);
            Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).gd_result_data == "Y", 5000));

            weight_informationBLL.Instance.UpdateField(sn, "second_weighing_time", "2020-01-01 08:40:00");
            UploadServices.Saved(sn, false);
            var exit = Base64Json(server.WaitFor("outVehicle").Fields["request"]);
            Assert.Equal("P44" + sn, (string)exit["checkDataId"]);
            Assert.Equal(1, (int)exit["isOverTime"]);
            Thread.Sleep(500);
            Assert.Equal("图片视频获取成功", weight_informationBLL.Instance.GetModelByNo(sn).ec_data_result_data);
        }

        /// <summary>
        /// UpLoadRalvolinData: a truck within its limit (45000 of 49000, no excess) goes out as not
        /// over the limit, with its load rate the weight over the limit (91.8 %).
        /// </summary>
        [Fact]
        public void RalvolinSendsTruckWithinLimitAsNotOverWithItsLoadRate()
        {
            server.Require("weighing", "authorizedId", "request");
            var sn = StartAndSave("UpLoadRalvolinData", "_C_1.jpg", Jpeg, ".mp4");
            Assert.NotNull(server.WaitFor("weighing"));

            var row = weight_informationBLL.Instance.GetDataTable("select * from v_UpLoadRalvolinData where serial_number=@0", sn).Rows[0];
            row["LimitWeight"] = 49000;
            row["OverWeight"] = 0;
            ((UpLoadRalvolinData)UploadServices.Uploader).UpLoadDataThread(row);
            Assert.True(SpinWait.SpinUntil(() => server.Received.FindAll(r => r.Path == "weighing").Count == 2, 5000));
            var data = Base64Json(server.Received.FindLast(r => r.Path == "weighing").Fields["request"]);
            Assert.Equal(0, (int)data["isOverWeight"]);
            Assert.StartsWith("91.8", (string)data["loadRate"]);
        }

        /// <summary>
        /// UpLoadFszcData (佛山超限超载, on the 程投中心 base): the entry check data built from the
        /// record goes out, and the record found by its order number is marked sent
        /// (upload_ym_status 1).
        /// </summary>
        [Fact]
        public void FoshanSendsEntryCheckAndMarksOrder()
        {
            server.Require("overload", "authorizeId", "data");
            var sn = StartAndSave("UpLoadFszcData", "_C_1.jpg", Jpeg, ".mp4");

            var request = server.WaitFor("overload");
            Assert.Equal("AUTH-1", request.Fields["authorizeId"]);
            var data = Base64Json(request.Fields["data"]);
            Assert.Equal("P44" + sn, (string)data["dataId"]);
            Assert.Equal("粤A12345", (string)data["plateNo"]);
            Assert.Equal(45000d, (double)data["vehicleWeight"]);
            Assert.Equal("IN", (string)data["isDirect"]);
            Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).upload_ym_status == 1, 5000));
        }

        /// <summary>
        /// UpLoadHDWzcData (恒大微服务, on the 程投中心 base): the record goes out as JSON with the
        /// site code, plate, weight and picture; on the platform's positive count the record found
        /// by its number is marked sent (uploadstatus 1) with the signature timestamp.
        /// </summary>
        [Fact]
        public void HdwSendsRecordAndMarksIt()
        {
            server.Require("weighing", "sDetectCode", "sPlateName", "sBase64HeadData");
            server.Answer("weighing", "1");
            opt.LaneNum = "1";
            // Its site type is the index code as a number; the process-wide one here is "P4402".
            var indexCode = typeof(UpLoadRalvolinData).GetField("_indexCode", BindingFlags.NonPublic | BindingFlags.Static);
            var saved = indexCode.GetValue(null);
            indexCode.SetValue(null, "4402");
            try
            {
                var sn = StartAndSave("UpLoadHDWzcData", "_C_1.jpg", Jpeg, ".mp4");

                var request = server.WaitFor("weighing");
                Assert.StartsWith("P44", request.Fields["sDetectCode"]);
                Assert.EndsWith(sn.Substring(sn.Length - 4), request.Fields["sDetectCode"]);
                Assert.Equal("粤A12345", request.Fields["sPlateName"]);
                Assert.Equal("45000", request.Fields["nTotalWeight"]);
                Assert.Equal(Convert.ToBase64String(Jpeg), request.Fields["sBase64HeadData"]);
                Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).uploadstatus == 1, 5000));
                Assert.NotNull(weight_informationBLL.Instance.GetModelByNo(sn).uploadcode);
            }
            finally
            {
                indexCode.SetValue(null, saved);
                opt.LaneNum = string.Empty;
            }
        }

        /// <summary>
        /// UpLoadRalvolinData_SZ (深圳): the record goes out with its picture (stored as gzip of the
        /// Base64 text) and video under the authorization header and is marked uploaded
        /// (uploadZcState 1); after the second weigh the exit data refers to it and the exit state
        /// is marked (OutUploadState 1).
        /// </summary>
        [Fact]
        public void ShenzhenSendsSavedRecordAndMarksIt()
        {
            server.Require("weighing", "inforContent");
            var sn = StartAndSave("UpLoadRalvolinData_SZ", "-F1.jpg", PackedPicture(), ".avi");

            var request = server.WaitFor("weighing");
            Assert.Equal("AUTH-1", request.Headers["X-IMID-Authorize"]);
            var data = Base64Json(request.Fields["inforContent"]);
            Assert.Equal(sn, (string)data["dataId"]);
            Assert.Equal("P44", (string)data["checkId"]);
            Assert.Equal("粤A12345", (string)data["plateNo"]);
            Assert.Equal(45000d, (double)data["vehicleWeight"]);
            Assert.Equal("PLATE_SMALL", (string)data["imageArray"][0]["imageFeature"]);
            Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState == 1, 5000));

            UploadServices.Saved(sn, false);
            var exit = Base64Json(server.WaitFor("outVehicle").Fields["inforContent"]);
            Assert.Equal(sn, (string)exit["checkDataId"]);
            Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).OutUploadState == 1, 5000));
        }

        /// <summary>
        /// UpLoadRalvolinData_SZ: an exit row whose plate was read otherwise at the exit
        /// (OutWeighingCode) goes out with that plate as the exit plate, beside the entry's plate.
        /// </summary>
        [Fact]
        public void ShenzhenSendsPlateReadAtExit()
        {
            server.Require("weighing", "inforContent");
            var sn = StartAndSave("UpLoadRalvolinData_SZ", "-F1.jpg", PackedPicture(), ".avi");
            Assert.NotNull(server.WaitFor("weighing"));

            var row = weight_informationBLL.Instance.GetDataTable("select * from v_UpLoadRalvolinData_SZ where serial_number=@0", sn).Rows[0];
            row["OutWeighingCode"] = "粤A54321";
            ((UpLoadRalvolinData_SZ)UploadServices.Uploader).UpLoadOutVehicleDataThread(row);
            var exit = Base64Json(server.WaitFor("outVehicle").Fields["inforContent"]);
            Assert.Equal("粤A54321", (string)exit["outPlateNo"]);
            Assert.Equal("粤A12345", (string)exit["plateNo"]);
        }

        /// <summary>
        /// UpLoadRalvolinData_SZ: a record the platform answers it already has (code 500) is marked uploaded.
        /// </summary>
        [Fact]
        public void ShenzhenMarksRecordThePlatformAlreadyHasAsUploaded()
        {
            server.Answer("weighing", "{\"code\":500,\"msg\":\"该数据应该已经存在\"}");
            var sn = StartAndSave("UpLoadRalvolinData_SZ", "-F1.jpg", PackedPicture(), ".avi");
            Assert.NotNull(server.WaitFor("weighing"));
            Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState == 1, 5000));
        }

        /// <summary>
        /// UpLoadRalvolinData_SZ with CzAuthorizeIdEnCode: every upload carries the authorization
        /// code URL-encoded once, the second as the first.
        /// </summary>
        [Fact]
        public void ShenzhenEncodesAuthorizationOncePerUpload()
        {
            server.Require("weighing", "inforContent");
            opt.ZCAuthorizeId = "AUTH 1";
            opt.CzAuthorizeIdEnCode = true;
            try
            {
                var sn = StartAndSave("UpLoadRalvolinData_SZ", "-F1.jpg", PackedPicture(), ".avi");
                Assert.NotNull(server.WaitFor("weighing"));
                UploadServices.Saved(sn, true);
                Assert.True(SpinWait.SpinUntil(() => server.Received.FindAll(r => r.Path == "weighing").Count == 2, 5000));
                Assert.All(server.Received.FindAll(r => r.Path == "weighing"), r => Assert.Equal("AUTH+1", r.Headers["X-IMID-Authorize"]));
            }
            finally
            {
                opt.CzAuthorizeIdEnCode = false;
            }
        }

        /// <summary>
        /// UpLoadRalvolinData_JY: the entry data built from the record goes out under the cx-auth
        /// key and signature (MD5 of the secret and the timestamp); the ticket is marked uploaded
        /// (uploadZcState 1) and, having no net weight yet, stamped for collection (ZCUploadTime).
        /// After the second weigh the exit data of the ticket's gate order (order_number) goes out
        /// with the order's exit picture, and the order's upload state is written with that request.
        /// </summary>
        [Fact]
        public void JySendsSignedEntryDataAndMarksIt()
        {
            server.Require("weighing", "EXIT_ID", "PLATE", "IMAGE_ARRAY");
            opt.JYSystemid = "SYS";
            opt.JYSiteid = "SITE";
            opt.JYAuthAppKey = "APPKEY";
            opt.JYSecrectKey = "SECRET";
            var sn = StartAndSave("UpLoadRalvolinData_JY", "_front.jpg", PackedPicture(), ".mp4");

            var request = server.WaitFor("weighing");
            Assert.Equal("SYSSITE" + sn, request.Fields["EXIT_ID"]);
            Assert.Equal("粤A12345", request.Fields["PLATE"]);
            Assert.Equal(45000d, double.Parse(request.Fields["TOTAL_NET_FULL"]));
            Assert.Equal("APPKEY", request.Headers["cx-auth-appkey"]);
            Assert.Equal(Weighing.Comm.Md5Helper.Md5("SECRET" + request.Headers["cx-auth-timestamp"]), request.Headers["cx-auth-signature"]);
            Assert.Equal("FRONT_IMAGE", (string)JObject.Parse(request.Body)["IMAGE_ARRAY"][0]["imgFeature"]);
            Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState == 1, 5000));
            Assert.NotNull(weight_informationBLL.Instance.GetModelByNo(sn).ZCUploadTime);

            var order = "2020010109" + sn.Substring(8);
            weight_informationBLL.Instance.UpdateField(sn, "order_number", order);
            EntranceGuardInfoBLL.Instance.Save(new EntranceGuardInfoEntity { ID = new Random().Next(100000, int.MaxValue), serial_number = order, in_carnumber = "粤A12345", upload_status = 0 }, null);
            var exitPictures = Path.Combine(opt.EFPicturePath, "2020", "202001", "20200101");
            Directory.CreateDirectory(exitPictures);
            File.WriteAllBytes(Path.Combine(exitPictures, order + "_front.jpg"), PackedPicture());
            UploadServices.Saved(sn, false);
            var exit = server.WaitFor("outVehicle");
            Assert.Equal("SYSSITE" + sn, exit.Fields["EXIT_ID"]);
            Assert.Equal("粤A12345", exit.Fields["PLATE"]);
            Assert.True(SpinWait.SpinUntil(() => EntranceGuardInfoBLL.Instance.Get(e => e.serial_number == order).upload_time == exit.Headers["cx-auth-timestamp"], 5000));
        }

        /// <summary>
        /// UpLoadGdData_YaZhuYun (压铸云; it reads its address and sign code from the stored
        /// settings): nothing goes out at the first weigh; the completed ticket goes out after the
        /// second, built from the record, and is marked uploaded once the platform answers Code 200.
        /// </summary>
        [Fact]
        public void YaZhuYunSendsCompletedTicketAndMarksIt()
        {
            server.Require("yzy", "messageID", "SignCode", "Data");
            server.Answer("yzy", "{\"Code\":200,\"Message\":\"ok\"}");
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
                opt.ApiAddress = string.Empty;
                opt.Save();
            }
        }

        /// <summary>
        /// Chooses the uploader, saves a first-weigh record of 粤A12345 (45000, 钢材) as the main window does, with a picture
        /// and a video in the folders the settings name (yyyy/yyyyMM/yyyyMMdd of the serial),
        /// starts the uploads and hands the record on as after the first weigh.
        /// </summary>
        private string StartAndSave(string platform, string pictureSuffix, byte[] picture, string videoSuffix)
        {
            opt.CzUploadPlatform = platform;
            // A past date: GenSerialNumber continues from any serial containing today's date.
            var sn = "20200101" + new Random().Next(100000, 999999);
            foreach (var root in new[] { opt.PicturePath, opt.VideoPath })
            {
                var dir = Path.Combine(root, "2020", "202001", "20200101");
                Directory.CreateDirectory(dir);
                File.WriteAllBytes(Path.Combine(dir, sn + (root == opt.PicturePath ? pictureSuffix : videoSuffix)), root == opt.PicturePath ? picture : new byte[] { 1, 2, 3 });
            }
            // saved as the main window saves a weighing: only the fields it has
            weight_informationBLL.Instance.SaveDict(new System.Collections.Generic.Dictionary<string, object>
            {
                ["serial_number"] = sn, ["car_number"] = "粤A12345", ["variety"] = "钢材", ["gross_weight"] = 45000m,
                ["weighing_time"] = "2020-01-01 08:00:00", ["first_weighing_time"] = "2020-01-01 08:00:00", ["data_status"] = "unfinished"
            });
            UploadServices.Start();
            UploadServices.Saved(sn, true);
            return sn;
        }

        /// <summary>A picture file as SZ and JY find them stored: gzip of the picture's Base64 text.</summary>
        private static byte[] PackedPicture()
        {
            using (var packed = new MemoryStream())
            {
                using (var gzip = new GZipStream(packed, CompressionMode.Compress))
                {
                    var text = Encoding.UTF8.GetBytes(Convert.ToBase64String(Jpeg));
                    gzip.Write(text, 0, text.Length);
                }
                return packed.ToArray();
            }
        }

        // A Base64 JSON field; the stand-in reads unencoded form bodies as forms, so a '+' arrives as a space.
        private static JObject Base64Json(string text)
        {
            return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(text.Replace(' ', '+'))));
        }
    }
}
