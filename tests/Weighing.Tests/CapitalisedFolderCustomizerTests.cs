using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Customize;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;
using static Weighing.Tests.LowerCaseFolderCustomizerTests;

namespace Weighing.Tests
{
    /// <summary>
    /// Customizers of the capitalised plug-in folders (and velvinex), loaded by key from Plugins/Customize.dll and
    /// driven through the host's hooks against local stand-ins.
    /// </summary>
    public class CapitalisedFolderCustomizerTests
    {
        public CapitalisedFolderCustomizerTests()
        {
            TestDatabases.Use();
        }

        /// <summary>
        /// The requests a platform got until one names the serial number (a pass also sends other pending records;
        /// ids starting with '~' put this test's records first in the passes' newest-id-first order).
        /// </summary>
        static string NextFor(Platform platform, string sn)
        {
            for (var got = platform.Next(); got != null; got = platform.Next())
                if (got.Contains(sn)) return got;
            return null;
        }

        /// <summary>
        /// Lets the customizer's own timer run its pass (as the program does, every TimerInterval seconds), then
        /// slows it again so it does not touch other tests' records.
        /// </summary>
        static void Ticking(Customizer customizer, Action whileTicking)
        {
            customizer.TimerInterval = 1;
            try { whileTicking(); }
            finally { customizer.TimerInterval = 86400; }
        }

        [Fact]
        public void QueueCustomizerTurnsAwayAPlateWithoutPlanSlipOrQueueEntry()
        {
            // DRATENEX: with the queue check on, a plate with no preset plan, open slip or queue entry is sent off the
            // scale; one in the queue or with a rail plan passes, whether recognised or read from a plan QR code.
            var queue = (global::Customize.DRATENEX.DRATENEX)Load("43cd7aae-b6bd-4fce-b15b-bcf4807c673b");
            queue.HYJCISChekQueue = true;
            QueueInfoBLL.Instance.Save(new QueueInfoEntity { CarNumber = "粤D70001", CompleteStatus = 0 }, null);
            var refused = queue.AfterNewPlate(new PlateInfo { Plate = "粤D70002" });
            Assert.True(refused.Cancel);
            Assert.Equal("粤D70002请你下磅", refused.Voice);
            Assert.False(queue.AfterNewPlate(new PlateInfo { Plate = "粤D70001" }).Cancel);
            new PresetInfoBLL(PresetType.铁路计划运输计划单).Save(new PresetInfoEntity { Field1 = "粤D70003" }, "Field1", "粤D70003");
            Assert.False(queue.AfterNewPlate(new PlateInfo { Plate = "粤D70003" }).Cancel);
            Assert.False(queue.OnQRCodeReceived("\uFEFF{\"carNumber\":\"粤D70001\"}").Cancel);
            Assert.True(queue.OnQRCodeReceived("{\"carNumber\":\"粤D70002\"}").Cancel);
        }

        [Fact]
        public void JieBeiCustomizerKeepsTheTareAndPushesTheRecordOnItsTimer()
        {
            // GarviTra: a saved tare ticket updates the vehicle's tare preset; the timer pass pushes pending records
            // (state 1 for a tare) and code 200 marks them uploaded.
            var sn = SaveRecord(r => { r.id = "~" + r.id; r.car_number = "粤E80001"; r.pound_type = "Tare"; r.tare_weight = 8000; r.tare_weight_time = r.weighing_time; });
            using (var platform = new Platform("{\"code\":200,\"msg\":\"ok\"}"))
            {
                var push = (global::Customize.GarviTra.GarviTra)Load("3D556720-30C2-43D0-92AD-2B5B896A902A");
                Assert.Null(push.AfterSaved(sn));
                Assert.Equal("8000", PresetInfo10BLL.Instance.GetByCar("粤E80001").Field9.Split('.')[0]);
                push.ProdApiUrl = platform.Root;
                Ticking(push, () =>
                {
                    Sent(NextFor(platform, sn), "/inspection/getVehicleData/v2", "\"veh_no\":\"粤E80001\"", "\"state\":\"1\"");
                    Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState == 1, 10000));
                });
            }
        }

        [Fact]
        public void UniversityTownCustomizerPushesEntryAndExitOfARecord()
        {
            // FENTENIXUniversityTown: a completed record not yet sent goes out as two weighings (entry, exit) with the
            // token; both accepted mark its second upload state 1.
            var sn = SaveRecord(r => { r.id = "~" + r.id; r.car_number = "粤F90001"; r.data_status = "complete"; r.first_weight_value = 30000; r.second_weight_value = 10000; r.gross_weight = 30000; r.second_weighing_time = r.weighing_time; });
            using (var platform = new Platform("{\"status\":true,\"info\":{\"result\":true}}"))
            {
                var push = (global::Customize.FENTENIXUniversityTown.FENTENIXUniversityTown)Load("96e12ca8-acc4-4f83-af19-f6269ae22c2e");
                push.ApiDomain = platform.Root;
                push.ApiPushWeighBill = "/api/pushWeighBill";
                push.ApiToken = "tk";
                push.ReuploadEnable = false; // its timer would push the suite's later records to the closed stand-in
                push.ReUpload();
                Sent(NextFor(platform, "粤F90001"), "/api/pushWeighBill", "\"direction\":\"进\"", "\"weightTab\":1");
                Sent(NextFor(platform, "粤F90001"), "/api/pushWeighBill", "\"direction\":\"出\"", "\"weight\":10000");
                Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState2);
            }
        }

        [Fact]
        public void OverloadCustomizerUploadsThePendingRecordInTonnes()
        {
            // GardaNix: the re-upload pass sends a pending record to the LF platform (axles without 轴, weights in
            // tonnes, plate type code); code 200 marks it uploaded.
            var sn = SaveRecord(r => { r.id = "~" + r.id; r.car_number = "粤G10001"; r.memo1 = "临时牌"; r.memo2 = "6轴"; r.memo3 = "49000"; r.gross_weight = 55000; });
            // its one capture picture (a picture path naming 抓拍) is sent once
            var pictures = SysOptions.Instance.PicturePath;
            SysOptions.Instance.PicturePath = System.IO.Path.Combine(TestDatabases.Folder, "抓拍");
            Action<string> capture = s =>
            {
                var folder = System.IO.Path.Combine(SysOptions.Instance.PicturePath, s.Substring(0, 4), s.Substring(0, 6), s.Substring(0, 8));
                System.IO.Directory.CreateDirectory(folder);
                System.IO.File.WriteAllBytes(System.IO.Path.Combine(folder, s + ".jpg"), new byte[] { 1, 2, 3 });
            };
            capture(sn);
            var upload = (global::Customize.GardaNix.GardaNix)Load("51C47C90-FA5B-4115-A79E-2C4A6C3765F0");
            using (var platform = new Platform("{\"Code\":200,\"Data\":[{\"illegalCode\":\"IL1\"}]}"))
            {
                upload.ApiDomain = platform.Root;
                upload.Token = "tok";
                upload.ReuploadEnable = false;
                upload.ReUpload();
                Sent(NextFor(platform, "粤G10001"), "/api/illegalData/saveIllegalData", "\"plateType\":\"07\"", "\"carAxleCount\":\"6\"", "\"carryWeight\":\"49\"", "\"nowWeight\":\"55\"");
                Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
                Assert.Single(platform.Requests.ToArray(), r => r.StartsWith("/api/picData/savePicData "));
            }
            // a reply of code 200 without items gives the next record no code, so its picture does not carry the
            // code of the record before
            var next = SaveRecord(r => { r.car_number = "粤G10002"; r.gross_weight = 30000; });
            capture(next);
            using (var platform = new Platform("{\"Code\":200,\"Data\":[]}"))
            {
                upload.ApiDomain = platform.Root;
                upload.UploadOverloadData(next);
                SysOptions.Instance.PicturePath = pictures;
                Assert.DoesNotContain("IL1", Assert.Single(platform.Requests.ToArray(), r => r.StartsWith("/api/picData/savePicData ")));
            }
        }

        [Fact]
        public void CardCustomizerSignalsThePendingOrderOfTheCardsVehicle()
        {
            // HeNanIxleVel: a card whose preset plate is the plate typed for the vehicle on the scale posts the pending
            // order number of the customer's table (a SQLite file here) to the signal URL; a card of another vehicle is
            // refused.
            using (new ServicesTests.KeptOptions())
            using (var platform = new Platform("{}"))
            {
                SysOptions.Instance.OverloadLimitDbType = "SQLite";
                SysOptions.Instance.OverloadLimitDbName = System.IO.Path.Combine(TestDatabases.Folder, "customer");
                var orders = new ThirdPartyDB<global::Customize.HeNanIxleVel.HeNanIxleVelWeight>();
                orders.Execute("create table if not exists HeNanIxleVelWeight (DanHao text, Lisence text, Status integer)");
                orders.Execute("insert into HeNanIxleVelWeight values ('DH-1', '豫A30001', 1), ('DH-2', '豫A30001', 0)");
                new PresetInfo<PresetInfo10Entity>().Save(new PresetInfo10Entity { Field1 = "C3001", Field2 = "豫A30001" }, null);
                var card = (global::Customize.HeNanIxleVel.HeNanIxleVel)Load("A02B90AB-A173-45A9-80D7-218AB6F70E53");
                card.IxleVelUrl = platform.Root + "/signal";
                using (var main = HostMemberCustomizerTests.Open(card))
                {
                    // the plate typed in the main window is the vehicle on the scale; an accepted card goes into the form
                    main.OnPlateTyped("豫A30001");
                    main.OnCardReceived("C3001");
                    Assert.Equal("/signal {\"danhao\":\"DH-2\"}", platform.Next());
                    Assert.Equal("C3001", main.GetFieldText("card_id"));
                    main.OnPlateTyped("豫A30002");
                    Assert.True(card.AfterCardReceived("C3001").Cancel);
                    Assert.True(card.AfterCardReceived("C9999").Cancel);
                }
            }
        }

        [Fact]
        public void PortalCustomizerLetsAReservedTruckInAndSendsItsGateRecord()
        {
            // MellaVik: a recognised plate with a reservation asks the portal with the reserved plate (Field21); its
            // answer "允许" lets the truck queue and its process method id is written to the plate's unfinished weighing.
            // The re-upload pass sends an allowed gate record with the material and carrier codes, marks it sent and
            // updates the same weighing.
            weight_informationBLL.Instance.Execute("create table if not exists WQzzZZ_weight_information (field6 text, field16 text, field64 text)");
            weight_informationBLL.Instance.Execute("insert into WQzzZZ_weight_information (field64) values ('豫J40001')");
            var reservations = new PresetInfo<PresetInfo10Entity>();
            reservations.Save(new PresetInfo10Entity { Field2 = "豫J40001", Field21 = "豫J40001挂", Field6 = "煤", Field4 = "顺达" }, null);
            new PresetInfo<PresetInfo3Entity>().Save(new PresetInfo3Entity { Field2 = "煤", Field3 = "M01" }, null);
            new PresetInfo<PresetInfo1Entity>().Save(new PresetInfo1Entity { Field2 = "顺达", Field3 = "V07" }, null);
            var portal = (global::Customize.MellaVik.MellaVik)Load("0DBBEDE8-941A-40AB-9A74-E6913AB172B4");
            using (var platform = new Platform("{\"code\":200,\"data\":{\"businessId\":5,\"processMethodId\":\"PM5\",\"message\":\"允许\"}}"))
            using (HostMemberCustomizerTests.Open(portal))   // an allowed truck meets the window's auto-weighing check
            {
                portal.ApiUrl = platform.Root + "/";
                var response = portal.AfterNewPlate(new PlateInfo { Plate = "豫J40001" });
                Sent(platform.Next(), "/proc/validProcessMethodUsableStatus/validProcessMethodUsableStatus", "豫J40001挂");
                Assert.False(response.Cancel);
                Assert.Equal("豫J40001,可进入磅房等待叫号", response.Led);
                Assert.Equal(1L, weight_informationBLL.Instance.ExecuteScalar("select count(1) from WQzzZZ_weight_information where field64 = '豫J40001' and field16 = 'PM5'"));
            }
            // Any other portal message refuses the truck: the gate stays shut and it is told it is outside release time.
            using (var platform = new Platform("{\"code\":200,\"data\":{\"businessId\":5,\"message\":\"请排队\"}}"))
            {
                portal.ApiUrl = platform.Root;
                var response = portal.AfterNewPlate(new PlateInfo { Plate = "豫J40001" });
                Assert.True(response.Cancel);
                Assert.Equal("豫J40001,不在放行时间请排队", response.Led);
            }
            var sn = "EG" + Guid.NewGuid().ToString("N").Substring(0, 10);
            EntranceGuardInfoBLL.Instance.Save(new EntranceGuardInfoEntity { ID = new Random().Next(100000, int.MaxValue), serial_number = sn, in_carnumber = "豫J40001", upload_status = 0, create_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }, null);
            using (var platform = new Platform("{\"code\":200,\"data\":[{\"businessId\":6,\"processMethodId\":\"PM9\"}]}"))
            {
                portal.ApiUrl = platform.Root;
                portal.ReUpload();
                Sent(NextFor(platform, sn), "/proc/addApprovalNote/addApprovalNote", "\"prodCode\":\"M01\"", "\"vendorCode\":\"V07\"", "\"licensePlate\":\"豫J40001\"");
                Assert.Equal(1, EntranceGuardInfoBLL.Instance.Get(e => e.serial_number == sn).upload_status);
                Assert.Equal(1L, weight_informationBLL.Instance.ExecuteScalar("select count(1) from WQzzZZ_weight_information where field64 = '豫J40001' and field16 = 'PM9'"));
            }
        }

        [Fact]
        public void AppointmentCustomizerDownloadsPlansAndReportsAPurchaseArrivalToMes()
        {
            // velvinex: the timer pass takes a token from the secure centre and saves the day's appointments as car
            // plans; a complete weighing of a purchase plan that asks for it goes to MES (supplier and material
            // after their '-'), and MES code 200 sets the record's MES state 1.
            var appointments = "{\"code\":\"0\",\"data\":{\"access_token\":\"T1\",\"total\":1,\"pageNo\":1,\"list\":[{\"invoiceId\":\"INV7\",\"visitorId\":\"V7\",\"visitPurpose\":\"采购\",\"plateNo\":\"浙A50001\",\"visitorStatus\":1,"
                + "\"extensions\":{\"sfsccgdhd\":\"是\",\"hwmcjbh\":\"01-矿石\",\"ghgsmcjbh\":\"G-甲公司\",\"gysph\":\"B7\",\"shsl\":\"30\"}}]}}";
            using (var centre = new Platform(appointments))
            using (var mes = new Platform("{\"code\":200,\"message\":\"ok\"}"))
            {
                var plans = (global::Customize.velvinex.TeltaRio)Load("F1E3D978-DD75-418E-AB06-28C646B490AE");
                plans.SecureCenterIP = "127.0.0.1";
                plans.SecureCenterPort = new Uri(centre.Root).Port;
                plans.SecureCenterIsHttps = false;
                plans.ApiMesUrl = mes.Root;
                Ticking(plans, () =>
                {
                    Sent(centre.Next(), "/artemis/api/tvs/v1/oauth/token");
                    Sent(centre.Next(), "/artemis/api/tvs/v1/visitor/page", "\"pageNo\":1");
                    Assert.True(SpinWait.SpinUntil(() => car_planBLL.Instance.GetPlanById("INV7V7") != null, 10000));
                });
                Assert.Equal("审核通过", car_planBLL.Instance.GetPlanById("INV7V7").status);
                var sn = SaveRecord(r => { r.car_number = "浙A50001"; r.data_status = "complete"; r.car_serial = "INV7V7"; });
                Assert.Null(plans.AfterSaved(sn));
                Sent(mes.Next(), "/api/TransferRegister/AdmissionList", "\"supplierName\":\"甲公司\"", "\"materialName\":\"矿石\"", "\"quantity\":\"30\"", "\"vehicleNo\":\"浙A50001\"");
                Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState2);
            }
        }

        [Fact]
        public void AppointmentCustomizerSavesThePastedAppointmentsAsPlans()
        {
            // velvinex: the settings form's pasted reply of the secure centre (DownloadAppointments) is saved as car
            // plans, as the timer pass saves its own (whose next download it would delay: its time is put back).
            var invoice = "INV" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var plans = (global::Customize.velvinex.TeltaRio)Load("F1E3D978-DD75-418E-AB06-28C646B490AE");
            var last = typeof(global::Customize.velvinex.TeltaRio).GetField("lastDownloadTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var lastDownload = last.GetValue(plans);
            try
            {
                Assert.True(plans.DownloadAppointments("{\"code\":\"0\",\"data\":{\"total\":1,\"pageNo\":1,\"list\":[{\"invoiceId\":\"" + invoice + "\",\"visitorId\":\"V8\",\"visitPurpose\":\"采购\",\"plateNo\":\"浙A50002\",\"visitorStatus\":1}]}}"));
            }
            finally
            {
                last.SetValue(plans, lastDownload);
            }
            Assert.Equal("浙A50002", car_planBLL.Instance.GetPlanById(invoice + "V8")?.car_number);
        }

        [Fact]
        public void ZhejiangCustomizerPublishesTheWeighingWithItsUploadedPlatePicture()
        {
            // FenlaVia: the timer pass gets a key for the auth code, logs in with it, uploads the record's plate
            // picture and publishes the weighing with the platform's file path over MQTT (mosquitto here); the record
            // is then marked uploaded.
            if (!ServicesTests.Mosquitto.Available) return;
            using (new ServicesTests.KeptOptions())
            using (var broker = new ServicesTests.Mosquitto())
            using (var platform = new Platform("{\"code\":0,\"msg\":\"ok\",\"data\":{\"key\":\"K1\",\"access_token\":\"T1\",\"file_path\":\"/pa/1.jpg\"}}"))
            {
                var opt = SysOptions.Instance;
                opt.MqttUrl = "127.0.0.1";
                opt.MqttPort = broker.Port;
                opt.MqttUserName = "";
                opt.PicturePath = System.IO.Path.Combine(TestDatabases.Folder, "pictures");
                var sn = DateTime.Now.ToString("yyyyMMdd") + new Random().Next(100000, 999999);
                var day = System.IO.Path.Combine(opt.PicturePath, sn.Substring(0, 4), sn.Substring(0, 6), sn.Substring(0, 8));
                System.IO.Directory.CreateDirectory(day);
                System.IO.File.WriteAllText(System.IO.Path.Combine(day, sn + ".jpg"), "jpg");
                SaveRecord(r => { r.id = "~" + r.id; r.serial_number = sn; r.car_number = "浙B60001"; r.gross_weight = 41000; r.second_weighing_time = r.weighing_time; });
                var listener = new MqttHelper { Ip = "127.0.0.1", Port = broker.Port, ClientId = "c1-listener" };
                var published = new System.Collections.Concurrent.BlockingCollection<string>();
                listener.Received += (s, e) => published.Add(((MqttMessage)e.Object).Payload);
                listener.Start();
                Assert.True(SpinWait.SpinUntil(() => listener.IsConnected, 5000));
                listener.Subscribe("pa_internet_topic");
                var zhejiang = (global::Customize.FenlaVia.FenlaVia)Load("9666193E-1E5C-4A4E-AC30-ABD4886801F7");
                zhejiang.ProdApiUrl = platform.Root;
                zhejiang.WeighbridgeId = "WB9";
                Ticking(zhejiang, () =>
                {
                    Sent(platform.Next(), "/api/2.0/app/systemConnect/paConnect", "\"system_no\":\"FT001\"");
                    Sent(platform.Next(), "/api/2.0/app/sys/login", "\"login_type\":\"PA\"");
                    Sent(NextFor(platform, sn), "/api/app/paBaseSearch/uploadFile", "pic_file_apk");
                    string message = null;
                    Assert.True(SpinWait.SpinUntil(() => published.TryTake(out message) && message.Contains("浙B60001"), 10000));
                    Assert.Contains("\"pic\":\"/pa/1.jpg\"", message);
                    Assert.Contains("\"equip_no\":\"WB9\"", message);
                    Assert.True(SpinWait.SpinUntil(() => weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState == 1, 10000));
                });
                listener.Stop();
            }
        }

        [Fact]
        public void UnloadCustomizerHoldsATruckUntilItsUnloadIsConfirmed()
        {
            // EvriDex: with unload confirmation on, a truck back with an unfinished ticket is held; the main window
            // takes its pictures and the confirmation request is recorded by serial number (here the cloud token is
            // missing, so the upload is recorded as failed with the reason).
            using (new ServicesTests.KeptOptions())
            {
                SysOptions.Instance.DordadorIsFixedToken = true;
                SysOptions.Instance.DordadorFixedTokenString = "";
                KdYunUpload.Instance.ResetTokenV1();
                var sn = SaveRecord(r => { r.car_number = "鲁C70001"; r.data_status = "unfinished"; r.variety = "玉米"; r.create_time = r.weighing_time; });
                var unload = (global::Customize.EvriDex.EvriDex)Load("02e141b6-b126-468f-a16f-86a41c0362ee");
                var main = new DeviceTests.MainRecorder();
                typeof(Customizer).GetField("mainform", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(unload, main.Main);
                unload.UnloadCheckFlag = true;
                var held = unload.AfterNewPlate(new PlateInfo { Plate = "鲁C70001" });
                Assert.True(held.Cancel);
                Assert.Equal("鲁C70001未卸货确认", held.Led);
                Assert.Contains(main.Calls, c => c.StartsWith("GetPicture(鲁C70001," + sn + ","));
                var request = new PresetInfoBLL(PresetType.NORVEVEL).Get(p => p.Field1 == sn);
                Assert.Equal("鲁C70001", request.Field2);
                Assert.Equal("N", request.Field4);
                Assert.Equal("获取云平台token失败", request.Field5);
            }
        }
    }
}
