using System;
using System.Linq;
using Customize;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;
using static Weighing.Tests.Customize2Tests;

namespace Weighing.Tests
{
    /// <summary>
    /// What the main window hands the plug-in's customizer during a weighing and what it takes back: trucks weighed
    /// twice through the program's window (CustomizeC6Tests.Open) with the customizer loaded by key.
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
                using (var main = CustomizeC6Tests.Open(iot))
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
            // fenteria: the second weigh of a truck without a plan is refused (AfterNewPlate's Cancel); with a plan,
            // its consignee, consigner and goods (OrderInfo) and its id are saved with the ticket.
            using (new ServicesTests.KeptOptions())
            {
                Weighbridge();
                SysOptions.Instance.IsInOut = true;
                var plate = "辽B" + DateTime.Now.ToString("HHmmss");
                using (var main = CustomizeC6Tests.Open(Load("D2ECA0BF-C4EA-4712-AEC7-F840417AE539")))
                {
                    Assert.True(Weigh(main, plate, 30000));
                    var sn = main.LastSerialNumber;
                    DriveOff(main);
                    Assert.False(Weigh(main, plate, 12000));
                    Assert.Equal("unfinished", weight_informationBLL.Instance.GetModelByNo(sn).data_status);

                    var plan = CustomizeC4Tests.Plan(plate, p => { p.consignee = "乙厂"; p.consigner = "甲矿"; p.variety = "矿石"; });
                    main.OnPlateTyped(plate);
                    Assert.True(main.Wighing());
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
                using (var main = CustomizeC6Tests.Open(push))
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
            // first weigh through; type, preset and card are saved with the ticket.
            var card = "GF" + DateTime.Now.ToString("HHmmssfff");
            new PresetInfo<PresetInfo10Entity>().Save(new PresetInfo10Entity { Field1 = card, Field2 = "危废", Field16 = "预报38", Field17 = "预报37" }, null);
            using (new ServicesTests.KeptOptions())
            {
                Weighbridge();
                using (var main = CustomizeC6Tests.Open(Load("0B133DC7-7CFD-423C-B800-6B7E2CE6D418")))
                {
                    main.SetFieldText("free_weights_type", "0");
                    main.OnCardReceived(card);
                    Assert.True(Weigh(main, "粤S" + DateTime.Now.ToString("HHmmss"), 21000));
                    var saved = weight_informationBLL.Instance.GetModelByNo(main.LastSerialNumber);
                    Assert.Equal(new[] { "0", "预报38", "预报37", card }, new[] { saved.free_weights_type, saved.memo38, saved.memo37, saved.card_id });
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
                using (var main = CustomizeC6Tests.Open(Load("5833EEBD-4413-4287-AFA0-0A6A3371B9E6")))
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
    }
}
