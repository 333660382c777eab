using System;
using System.Text;
using Stubs.Platform;
using Weighing.BLL;
using Weighing.Pribera;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>Uploads and cloud sync against the stand-in platform server.</summary>
    public class UploadTests
    {
        /// <summary>
        /// Cloud download (DownloadData started by UploadServices): the scheduler logs in, asks for
        /// the consignees changed since the last download, stores the one the platform sends into
        /// the consignee table and acknowledges it.
        /// </summary>
        [Fact]
        public void DownloadDataStoresAndAcknowledgesConsignees()
        {
            TestDatabases.Use();
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Require("api/ipc/downloadConsignee", "stationId", "startTime");
                server.Answer("api/ipc/downloadConsignee",
                    "{\"code\":0,\"msg\":\"ok\",\"data\":[{\"ID\":7301,\"consignee\":\"上传测试客户\",\"creditLimit\":\"1000\",\"payWayStr\":\"预付\",\"remindAmount\":\"100\",\"balance\":250.5,\"isDelete\":0,\"updateTime\":\"2026-12-01 08:00:00\"}]}");
                var opt = SysOptions.Instance;
                opt.DordadorURL = server.BaseUrl;
                opt.DordadorStationId = "ST01";
                opt.ConsignerDownlaodStartTime = "2026-01-01 00:00:00";
                opt.DownloadConsignee = true;
                opt.DordadorEnable = true;
                try
                {
                    UploadServices.Start();

                    var ack = server.WaitFor("api/ipc/consigneeDownSign", 15000);
                    Assert.NotNull(ack);
                    Assert.Contains("\"id\":7301", ack.Body);
                    Assert.Contains("ST01", ack.Body);
                    var request = server.WaitFor("api/ipc/downloadConsignee");
                    Assert.Equal("ST01", request.Fields["stationId"]);
                    Assert.Equal(PlatformServer.Token, request.Headers["token"]);

                    var stored = new PresetInfoBLL(PresetType.Consignee).GetModel("Field9", "7301");
                    Assert.NotNull(stored);
                    Assert.Equal("上传测试客户", stored.Field2);
                    Assert.Equal("250.5", stored.Field10);
                }
                finally
                {
                    UploadServices.Stop();
                    opt.DownloadConsignee = false;
                    opt.DordadorURL = string.Empty;
                }
            }
        }

        /// <summary>
        /// 程投中心 uploaders: the class CzUploadPlatform names is created and started; its timer
        /// sends the heartbeat (authorization code and the Base64 request with the station's index
        /// code) to the address the settings give.
        /// </summary>
        [Fact]
        public void PlatformUploaderChosenByOptionSendsHeartbeat()
        {
            TestDatabases.Use();
            using (var server = new PlatformServer())
            {
                server.Start();
                server.Require("alive", "authorizedId", "request");
                var opt = SysOptions.Instance;
                opt.SendHeartbeatUrl = server.BaseUrl + "alive";
                opt.ZCAuthorizeId = "AUTH-1";
                opt.PriberaId = "P44";
                object uploader = UploadServices.StartPlatformUploader("UpLoadFszcData");
                try
                {
                    Assert.IsType<UpLoadFszcData>(uploader);
                    var beat = server.WaitFor("alive", 15000);
                    Assert.NotNull(beat);
                    Assert.Equal("AUTH-1", beat.Fields["authorizedId"]);
                    string json = Encoding.UTF8.GetString(Convert.FromBase64String(beat.Fields["request"]));
                    Assert.Contains("\"indexCode\":\"P4402\"", json);
                }
                finally
                {
                    ((UpLoadRalvolinData)uploader).Stop();
                }
            }
        }
    }
}
