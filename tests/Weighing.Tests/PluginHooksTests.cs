using System;
using System.Linq;
using Customize;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;
using static Weighing.Tests.LowerCaseFolderCustomizerTests;

namespace Weighing.Tests
{
    /// <summary>
    /// What the main window hands the plug-in's customizer during a weighing and what it takes back: trucks weighed
    /// twice through the program's window (HostMemberCustomizerTests.Open) with the customizer loaded by key.
    /// </summary>
    public class PluginHooksTests
    {
        public PluginHooksTests()
        {
            TestDatabases.Use();
        }

        /// <summary>The truck of the plate stands on the scale until its weight is stable, then 称重 (F2) is pressed unless the window weighs by itself.</summary>
        internal static bool Weigh(MainForm main, string plate, int kg)
        {
            main.SetFieldText(MainForm.FieldCarNumber, plate);
            for (int i = 0; i <= SysOptions.Instance.StableMinTimes; i++)
                main.OnMeterWeight(0, new MeterWeightChangedArgs { Weight = kg });
            return main.IsAutoWeighing || main.Wighing();
        }

        internal static void DriveOff(MainForm main)
        {
            for (int i = 0; i < 3; i++)
                main.OnMeterWeight(0, new MeterWeightChangedArgs { Weight = 0 });
        }

        /// <summary>Weighing options of these tests (kept and restored by the caller's KeptOptions); serials of their own lane.</summary>
        internal static void Weighbridge()
        {
            SysOptions.Instance.StableTime = 0;
            SysOptions.Instance.LaneNum = "P";
            SysOptions.Instance.DownloadCarPlan = SysOptions.Instance.CarPlanWeighOnly = false;
        }

        [Fact]
        public void PlatformGetsTheFirstAndSecondWeighOfTheTicket()
        {
            // SydeFenIoT (as SymeVan, PelneTec, FENTENIX, TalteDor): the saved ticket carries each weigh under
            // first_weight_value/second_weight_value, and the net weight stands in the fields before the save.
            using (new ServicesTests.KeptOptions())
            using (var platform = new Platform("{\"code\":200}"))
            {
                Weighbridge();
                var iot = (global::Customize.SydeFen.SydeFenIoT)Load("B4C61DAB-74B0-4FD6-A980-3BBE3377FE18");
                iot.ApiDomain = platform.Root + "/";
                iot.ApiAppId = "app";
                iot.ApiSecrect = "secret";
                using (var main = HostMemberCustomizerTests.Open(iot))
                {
                    var plate = "豫S" + DateTime.Now.ToString("HHmmss");
                    Assert.True(Weigh(main, plate, 25000));
                    DriveOff(main);
                    Assert.True(Weigh(main, plate, 9000));
                    Assert.Equal("16000", main.GetFieldText("net_weight"));
                    Sent(platform.Next(), "/xrtms/oss/in/iotUploadWbData", plate, "\"inWeight\":25000", "\"outWeight\":9000", "\"weight\":16000");
                }
            }
        }

        [Fact]
        public void PlanOfThePlugInIsSavedWithTheTicketAndARefusedTruckIsNotWeighed()
        {
            // fenteria: the first weigh of a truck without a plan is refused (AfterNewPlate's Cancel); with a plan,
            // its consignee, consigner and goods (OrderInfo) and its id are saved with the ticket.
            using (new ServicesTests.KeptOptions())
            {
                Weighbridge();
                SysOptions.Instance.IsInOut = true;
                var plate = "辽B" + DateTime.Now.ToString("HHmmss");
                using (var main = HostMemberCustomizerTests.Open(Load("D2ECA0BF-C4EA-4712-AEC7-F840417AE539")))
                {
                    Assert.False(Weigh(main, plate, 30000));
                    Assert.False(weight_informationBLL.Instance.ExistsIncompletedOrder(plate));

                    var plan = DalriraToLorlaviaCustomizerTests.Plan(plate, p => { p.consignee = "乙厂"; p.consigner = "甲矿"; p.variety = "矿石"; });
                    main.OnPlateTyped(plate);
                    Assert.True(main.Wighing());
                    var sn = main.LastSerialNumber;
                    DriveOff(main);
                    Assert.True(Weigh(main, plate, 12000));
                    var saved = weight_informationBLL.Instance.GetModelByNo(sn);
                    Assert.Equal(new[] { "complete", "乙厂", "甲矿", "矿石", plan.id }, new[] { saved.data_status, saved.consignee, saved.consigner, saved.variety, saved.car_serial });
                }
            }
        }

        [Fact]
        public void CompletedTicketIsDueAgainForTheUploadThatSentItsFirstWeigh()
        {
            // GarviTra (as FenlaVia, MIMETORBeltScale): the first weigh is pushed and marked sent; the second weigh
            // puts the ticket back among the pending ones, and the push then sends it with its net weight.
            using (new ServicesTests.KeptOptions())
            using (var platform = new Platform("{\"code\":200,\"msg\":\"ok\"}"))
            {
                Weighbridge();
                var push = (global::Customize.GarviTra.GarviTra)Load("3D556720-30C2-43D0-92AD-2B5B896A902A");
                push.ProdApiUrl = platform.Root;
                using (var main = HostMemberCustomizerTests.Open(push))
                {
                    var plate = "粤E" + DateTime.Now.ToString("HHmmss");
                    Assert.True(Weigh(main, plate, 28000));
                    var sn = main.LastSerialNumber;
                    push.UploadWeight(sn);
                    Sent(platform.Next(), "/inspection/getVehicleData/v2", "\"state\":\"2\"", "\"gross_weight\":28000");
                    Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
                    DriveOff(main);
                    Assert.True(Weigh(main, plate, 10000));
                    Assert.Contains(sn, weight_informationBLL.Instance.GetZcUploadSerialNumbers(int.MaxValue));
                    push.UploadWeight(sn);
                    Sent(platform.Next(), "/inspection/getVehicleData/v2", "\"state\":\"2\"", "\"net_weight\":18000");
                }
            }
        }

        [Fact]
        public void CardAndFieldsOfTheSolidWasteTruckAreSavedWhenWeighedWithF2()
        {
            // nordemex GuFei: the card's preset (memo38/memo37 in OrderInfo) and the chosen solid-waste type let the
            // first weigh through; type, preset and card are saved with the ticket. The next truck's card takes that
            // truck's type, not the saved one's.
            var card = "GF" + DateTime.Now.ToString("HHmmssfff");
            new PresetInfo<PresetInfo10Entity>().Save(new PresetInfo10Entity { Field1 = card, Field2 = "危废", Field16 = "预报38", Field17 = "预报37" }, null);
            using (new ServicesTests.KeptOptions())
            {
                Weighbridge();
                var solidWaste = Load("0B133DC7-7CFD-423C-B800-6B7E2CE6D418");
                using (var main = HostMemberCustomizerTests.Open(solidWaste))
                {
                    main.SetFieldText("free_weights_type", "0");
                    main.OnCardReceived(card);
                    Assert.True(Weigh(main, "粤S" + DateTime.Now.ToString("HHmmss"), 21000));
                    var saved = weight_informationBLL.Instance.GetModelByNo(main.LastSerialNumber);
                    Assert.Equal(new[] { "0", "预报38", "预报37", card }, new[] { saved.free_weights_type, saved.memo38, saved.memo37, saved.card_id });
                    DriveOff(main);
                    main.SetFieldText("free_weights_type", "1");
                    main.OnCardReceived(card);
                    Assert.Equal("灼烧物过磅", solidWaste.OrderInfo["type"]);
                }
            }
        }

        [Fact]
        public void CardThePlugInRefusesIsNotSavedNorTheCardReadBeforeIt()
        {
            // 刷卡带出货品 (CustCardBindingGoods): an unknown card is taken; the card of the truck's car file brings its
            // goods and is refused (Cancel), so the truck is saved with its goods and without a card.
            var plate = "粤G" + DateTime.Now.ToString("HHmmss");
            var card = "CG" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CarFileBLL.Instance.Save(new CarFileModel { CarNumber = plate, CardId = card, Goods = "碎石" });
            using (new ServicesTests.KeptOptions())
            {
                Weighbridge();
                using (var main = HostMemberCustomizerTests.Open(Load("5833EEBD-4413-4287-AFA0-0A6A3371B9E6")))
                {
                    main.OnCardReceived("99999999");
                    main.SetFieldText(MainForm.FieldCarNumber, plate);
                    main.OnCardReceived(card);
                    Assert.True(Weigh(main, plate, 20000));
                    var saved = weight_informationBLL.Instance.GetModelByNo(main.LastSerialNumber);
                    Assert.Equal(new[] { "碎石", null }, new[] { saved.variety, saved.card_id });
                }
            }
        }

        [Fact]
        public void SaveClickOfARefusedTruckIsGoneWhenItLeaves()
        {
            // draverio TalraTix: 称重 alone is held until 保存 is clicked. A truck the TMS refuses, 保存 clicked, drives
            // off; the next truck's 称重 is held again and its 保存 saves its first weigh.
            using (new ServicesTests.KeptOptions())
            using (var refusing = new Platform("{\"Response\":{\"return\":{\"returnFlag\":\"1\",\"ReleaseFlag\":\"0\"}}}"))
            using (var tms = new Platform("{\"Response\":{\"return\":{\"returnFlag\":\"1\",\"ReleaseFlag\":\"1\",\"waybillNo\":\"WB-PH-1\"}}}"))
            {
                Weighbridge();
                var c = (global::Customize.draverio.TalraTix)Load("C12F3E53-3868-11F1-8B01-D017C2D38ADF");
                c.TMSServerUrl = refusing.Root + "/api";
                using (var main = HostMemberCustomizerTests.Open(c))
                {
                    Assert.False(Weigh(main, "鲁A" + DateTime.Now.ToString("HHmmss"), 30000));
                    main.ManualSaving();
                    DriveOff(main);

                    c.TMSServerUrl = tms.Root + "/api";
                    var plate = "鲁B" + DateTime.Now.ToString("HHmmss");
                    Assert.False(Weigh(main, plate, 28000));
                    main.ManualSaving();
                    Assert.Equal(plate, weight_informationBLL.Instance.GetModelByNo(main.LastSerialNumber)?.car_number);
                }
            }
        }

        [Fact]
        public void ScannedCodeOfATruckHeldAtItsSecondWeighPaysItsFeeAndTheTicketIsSaved()
        {
            // lorlavia HkWeighing with automatic weighing: the second weigh (IMain.Step 2) is held as unpaid with the
            // fee of its length; the code scanned then is charged at the gateway (its buyer confirms), and the held
            // truck, weighed again while it stands, is saved with the fee and the payment bound to its ticket, and printed.
            PresetInfo15BLL.Instance.Execute("delete from PresetInfo15");
            PresetInfo15BLL.Instance.InsertByList(new System.Collections.Generic.List<PresetInfo15Entity> { new PresetInfo15Entity { Field1 = "短栏板", Field2 = "12", Field3 = "90" } });
            using (new ServicesTests.KeptOptions())
            using (var gateway = new Stubs.Payment.PayGatewayStandIn())
            {
                Weighbridge();
                var opt = SysOptions.Instance;
                opt.PaymentApiRoot = gateway.Start();
                gateway.AddTerminal("T300", "key-3");
                opt.PaymentApiSN = "T300";
                opt.PaymentApiSecret = "key-3";
                var plate = "浙B" + DateTime.Now.ToString("HHmmss");
                using (var main = HostMemberCustomizerTests.Open(Load("26D6E271-4BB3-4A6B-8D0A-0431D0CA9DEC")))
                {
                    Assert.True(Weigh(main, plate, 9000));
                    var sn = main.LastSerialNumber;
                    DriveOff(main);

                    main.IsAutoWeighing = true;
                    main.SetFieldText("TiXiBar003Edit", "13");
                    Weigh(main, plate, 31000);
                    Assert.Equal(2, main.Step);
                    Assert.Equal("90", main.GetFieldText("money"));
                    Assert.Equal("unfinished", weight_informationBLL.Instance.GetModelByNo(sn).data_status);
                    gateway.ConfirmCode("134567890123456789");
                    main.OnQRCodeReceived("134567890123456789");
                    var payment = Assert.Single(WeightPaymentBLL.Instance.GetList(p => p.CarNo == plate));
                    Assert.True(gateway.IsPaid(payment.paySerialNumber));
                    opt.WeighingSavePrint = true;
                    string shown = null;   // no printer here: the ticket is shown, and closed
                    using (var closer = new System.Windows.Forms.Timer { Interval = 200 })
                    {
                        closer.Tick += (s, e) => { foreach (var f in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).ToList()) { shown = f.Text; f.Close(); } };
                        closer.Start();
                        Assert.True(System.Threading.SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); return main.Step == 3; }, 10000));
                    }
                    Assert.Equal("称重单", shown);
                    var saved = weight_informationBLL.Instance.GetModelByNo(sn);
                    Assert.Equal("complete", saved.data_status);
                    Assert.Equal(90m, saved.money);
                    Assert.Equal(sn, WeightPaymentBLL.Instance.GetList(p => p.CarNo == plate).Single().Serial_Number);
                }
            }
        }

        [Fact]
        public void CargoTheAiRecognisesIsSavedWithTheTicket()
        {
            // GarmeRenAIShiBie: AfterWeighing, asked once the weight is taken, puts the order code and the AI server's
            // cargo type and prediction id into the fields, and the save keeps them.
            using (new ServicesTests.KeptOptions())
            using (var server = new Platform("{\"code\":\"200\",\"data\":{\"type\":\"煤炭\",\"predictionId\":\"PRED-1\"}}"))
            {
                Weighbridge();
                var ai = (global::Customize.GarmeRenAIShiBieHuoWu.GarmeRenAIShiBie)Load("945E3D17-DBDE-458A-B673-E5B60ACE1040");
                ai.ServerAddress = server.Root;
                ai.LaneNumber = "CM101";
                ai.EnableAIDetection = true;
                using (var main = HostMemberCustomizerTests.Open(ai))
                {
                    main.SetFieldText("OrderCode", "DD-601");
                    Assert.True(Weigh(main, "冀E" + DateTime.Now.ToString("HHmmss"), 32000));
                    var saved = weight_informationBLL.Instance.GetModelByNo(main.LastSerialNumber);
                    Assert.Equal(new[] { "DD-601", "煤炭", "PRED-1" }, new[] { saved.GarmeRenTaskId, saved.GarmeRenPlateNumber, saved.GarmeRenPredictionId });
                }
            }
        }
    }
}
