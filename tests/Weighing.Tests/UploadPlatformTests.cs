using System;
using Stubs.Platform;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>Platform uploaders and the cloud ticket upload, each against the stand-in platform server.</summary>
    public class UploadPlatformTests
    {
        public UploadPlatformTests()
        {
            TestDatabases.Use();
        }

        /// <summary>A saved ticket (no date in its number: GenSerialNumber continues from serials with today's date).</summary>
        private static weight_informationEntity SaveTicket(string plate, Action<weight_informationEntity> more = null)
        {
            var now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var record = new weight_informationEntity
            {
                serial_number = "UP" + Guid.NewGuid().ToString("N").Substring(0, 10), car_number = plate, variety = "碎石",
                consigner = "发货甲", consignee = "收货乙", gross_weight = 46000m, tare_weight = 16000m, net_weight = 30000m,
                first_weighing_time = now, second_weighing_time = now, weighing_time = now, update_time = now,
                gross_weighman = "张三", data_status = "complete"
            };
            more?.Invoke(record);
            weight_informationBLL.Instance.Save(record);
            return record;
        }

        /// <summary>
        /// Cloud ticket upload (the 60 s pass UploadServices runs with the cloud platform on): the
        /// pass reads today's waiting tickets from the platform view, signs in and sends the ticket
        /// with the platform's field names under the token; the ticket is then marked sent (upload_flag 0).
        /// </summary>
        [Fact]
        public void CloudUploadSendsWaitingTicketAndMarksIt()
        {
            using (new ServicesTests.KeptOptions())
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Require("api/weight", "station_id", "weighingcode", "c_licence", "gross_weight");
                var opt = SysOptions.Instance;
                opt.DordadorURL = server.BaseUrl;
                opt.DordadorStationId = "ST09";
                opt.DordadorUserName = "user9";
                opt.DordadorApiUploadWeight = "/api/weight";
                opt.DordadorUpLoadData = true;
                opt.DordadorUpLoadPicture = false;
                opt.DordadorUpLoadVideo = false;
                opt.UploadCenterWeight = false;
                var ticket = SaveTicket("粤C10001", r => r.upload_flag = 1);
                KdYunUpload.Instance.ResetTokenV1();

                UploadServices.CloudUpload();

                var sent = server.WaitFor("api/weight");
                Assert.Equal(PlatformServer.Token, sent.Fields["sign"]);
                Assert.Equal(ticket.serial_number, sent.Fields["weighingcode"]);
                Assert.Equal("粤C10001", sent.Fields["c_licence"]);
                Assert.Equal("ST09", sent.Fields["station_id"]);
                Assert.Equal(46000m, decimal.Parse(sent.Fields["gross_weight"]));
                Assert.Equal(0, weight_informationBLL.Instance.GetModelByNo(ticket.serial_number).upload_flag);
            }
        }
    }
}
