using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Customize;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;
using static Weighing.Tests.Customize2Tests;

namespace Weighing.Tests
{
    /// <summary>
    /// Customizers of the capitalised plug-in folders (and velvinex), loaded by key from Plugins/Customize.dll and
    /// driven through the host's hooks against local stand-ins.
    /// </summary>
    public class CustomizeC1Tests
    {
        public CustomizeC1Tests()
        {
            TestDatabases.Use();
        }

        /// <summary>
        /// The requests a platform got until one names the serial number (a timer pass also sends other pending records).
        /// </summary>
        static string NextFor(Platform platform, string sn)
        {
            for (var got = platform.Next(); got != null; got = platform.Next())
                if (got.Contains(sn)) return got;
            return null;
        }

        /// <summary>
        /// A request went to the path and carries each of the fields.
        /// </summary>
        static void Sent(string request, string path, params string[] fields)
        {
            Assert.StartsWith(path + " ", request);
            foreach (var field in fields) Assert.Contains(field, request);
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
            // scale; one in the queue passes, whether recognised or read from a plan QR code.
            var queue = (global::Customize.DRATENEX.DRATENEX)Load("43cd7aae-b6bd-4fce-b15b-bcf4807c673b");
            queue.HYJCISChekQueue = true;
            QueueInfoBLL.Instance.Save(new QueueInfoEntity { CarNumber = "粤D70001", CompleteStatus = 0 }, null);
            var refused = queue.AfterNewPlate(new PlateInfo { Plate = "粤D70002" });
            Assert.True(refused.Cancel);
            Assert.Equal("粤D70002请你下磅", refused.Voice);
            Assert.False(queue.AfterNewPlate(new PlateInfo { Plate = "粤D70001" }).Cancel);
            Assert.False(queue.OnQRCodeReceived("\uFEFF{\"carNumber\":\"粤D70001\"}").Cancel);
            Assert.True(queue.OnQRCodeReceived("{\"carNumber\":\"粤D70002\"}").Cancel);
        }

        [Fact]
        public void JieBeiCustomizerKeepsTheTareAndPushesTheRecordOnItsTimer()
        {
            // GarviTra: a saved tare ticket updates the vehicle's tare preset; the timer pass pushes pending records
            // (state 1 for a tare) and code 200 marks them uploaded.
            var sn = SaveRecord(r => { r.id = "z" + r.id; r.car_number = "粤E80001"; r.pound_type = "Tare"; r.tare_weight = 8000; r.tare_weight_time = r.weighing_time; });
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
            var sn = SaveRecord(r => { r.id = "z" + r.id; r.car_number = "粤F90001"; r.data_status = "complete"; r.first_weight_value = 30000; r.second_weight_value = 10000; r.gross_weight = 30000; r.second_weighing_time = r.weighing_time; });
            using (var platform = new Platform("{\"status\":true,\"info\":{\"result\":true}}"))
            {
                var push = (global::Customize.FENTENIXUniversityTown.FENTENIXUniversityTown)Load("96e12ca8-acc4-4f83-af19-f6269ae22c2e");
                push.ApiDomain = platform.Root;
                push.ApiPushWeighBill = "/api/pushWeighBill";
                push.ApiToken = "tk";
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
            var sn = SaveRecord(r => { r.id = "z" + r.id; r.car_number = "粤G10001"; r.memo1 = "临时牌"; r.memo2 = "6轴"; r.memo3 = "49000"; r.gross_weight = 55000; });
            using (var platform = new Platform("{\"Code\":200,\"Data\":[{\"illegalCode\":\"IL1\"}]}"))
            {
                var upload = (global::Customize.GardaNix.GardaNix)Load("51C47C90-FA5B-4115-A79E-2C4A6C3765F0");
                upload.ApiDomain = platform.Root;
                upload.Token = "tok";
                upload.ReUpload();
                Sent(NextFor(platform, "粤G10001"), "/api/illegalData/saveIllegalData", "\"plateType\":\"07\"", "\"carAxleCount\":\"6\"", "\"carryWeight\":\"49\"", "\"nowWeight\":\"55\"");
                Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
            }
        }
    }
}
