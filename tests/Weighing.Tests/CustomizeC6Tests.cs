using System;
using System.Linq;
using Customize;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>
    /// Customizers that needed host members (car file, tare file, device id), loaded by key and driven through the
    /// main window's hooks; their platforms are local stand-ins.
    /// </summary>
    public class CustomizeC6Tests
    {
        public CustomizeC6Tests()
        {
            TestDatabases.Use();
        }

        /// <summary>
        /// The main window with its fields and weighbridges as the plug-in's IMain (the program's plug-in finds the
        /// shown window among the open forms; the window is not shown here so that it starts no services).
        /// </summary>
        internal static MainForm Open(Customizer customizer)
        {
            var main = new MainForm(customizer);
            main.Initialize();
            typeof(Customizer).GetField("mainform", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(customizer, main);
            return main;
        }

        [Fact]
        public void CardReadBringsTheGoodsOfItsCarFile()
        {
            // 刷卡带出货品: a card bound in the local car file puts its supplier, customer and goods into the open
            // weighing; blank values leave the fields alone, an unknown card is reported.
            var card = "C6" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CarFileBLL.Instance.Save(new CarFileModel { CarNumber = "粤C60001", CardId = card, Supplier = "甲厂", Customer = "乙司", Goods = "碎石", Specs = " " });
            var c = Customize2Tests.Load("5833EEBD-4413-4287-AFA0-0A6A3371B9E6");
            using (var main = Open(c))
            {
                main.SetFieldText(MainForm.FieldCarNumber, "粤C60001");
                main.OnCardReceived(card);
                Assert.Equal("碎石", main.GetFieldText("variety"));
                Assert.Equal("甲厂", main.GetFieldText("consigner"));
                Assert.Equal("乙司", main.GetFieldText("consignee"));
                Assert.Null(main.GetFieldText("specification"));
                Assert.Equal("未找到的卡：C6-none", c.AfterCardReceived("C6-none").Notify);
            }
        }

        [Fact]
        public void ConcreteStationKeepsTheTareAndUploadsTheFinishedWeighing()
        {
            // 佛山三水建友混凝土 (zenvovel): the 设置皮重 button keeps the bridge weight as the car's tare, sends it to the
            // platform and weighs again; a finished record goes to the platform after its save; a plate QR code
            // corrects the plate.
            var plate = "粤E" + DateTime.Now.ToString("HHmmss");
            using (new ServicesTests.KeptOptions())
            using (var platform = new Customize2Tests.Platform("{\"code\":200,\"msg\":\"ok\"}"))
            {
                SysOptions.Instance.StableToSave = false; // the weighing the button starts takes the reading as it is
                var v = (global::Customize.zenvovel.VelleLia)Customize2Tests.Load("D0278DFD-477D-4F68-ABEB-C1EDF10E1912");
                v.ApiDomain = platform.Root;
                v.SaveBangEnable = true;
                using (var main = Open(v))
                {
                    main.SetFieldText(MainForm.FieldCarNumber, plate);
                    main.OnMeterWeight(0, new MeterWeightChangedArgs { Weight = 15000 });
                    v.BtnSetTare_Click();
                    var update = platform.Next();
                    Assert.StartsWith("/Shortran/weight/updaVehicleBack.do {\"plate\":\"" + plate + "\",\"weight\":15000", update);
                    // the accepted tare weighs again: the host's weighing asks the platform for the car first
                    Assert.Equal("/Shortran/weight/vehicleid.do {\"plate\":\"" + plate + "\"}", platform.Next());
                    var tare = TareFileBLL.Instance.GetValidTare(plate);
                    Assert.Equal(15000m, tare.Tare);
                    Assert.Equal("-1", tare.vehicleid);

                    var sn = Customize2Tests.SaveRecord(r => { r.car_number = plate; r.data_status = "complete"; r.vin_number = "V77"; r.gross_weight = 40000; r.tare_weight = 15000; });
                    Assert.Null(v.AfterSaved(sn));
                    var bang = platform.Next();
                    Assert.StartsWith("/Shortran/weight/log.do ", bang);
                    Assert.Contains("\"recordid\":\"" + sn + "\",\"plate\":\"" + plate + "\",\"vehicleid\":\"V77\"", bang);
                    for (int i = 0; i < 20 && weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState != 1; i++)
                        System.Threading.Thread.Sleep(100);
                    Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);

                    main.OnQRCodeReceived("{\"code_type\":1,\"car_number\":\"粤E00001\",\"time\":" + DateTimeOffset.Now.ToUnixTimeMilliseconds() + "}");
                    Assert.Equal("粤E00001", main.GetFieldText(MainForm.FieldCarNumber));
                }
            }
        }

        [Fact]
        public void DriverCardFetchesItsJobWithTheStationsDeviceId()
        {
            // 青海墨纳翡丽石油化工 (belvitor): a driver's card is checked with the job service under this station's
            // device id (Weighing.ini [Config] IMEI); the job's tractor becomes the plate and its goods fill the form.
            // The saved record is then reported with the job id.
            new IniFile(GlobalVar.IniPath).Write("Config", "IMEI", "860000000000042");
            var card = "D" + DateTime.Now.ToString("HHmmssfff");
            var job = "{\"Stat\":\"200\",\"Job\":{\"DriverUId\":\"" + card + "\",\"TractorId\":\"青A50001\",\"JobId\":\"J42\",\"GoodsName\":\"柴油\"}}";
            using (var platform = new Customize2Tests.Platform(job))
            {
                var p = (global::Customize.belvitor.PelneTec)Customize2Tests.Load("48C79D6F-0F2B-451E-B527-54D79BB1A6BE");
                p.ApiUrl = platform.Root + "/";
                using (var main = Open(p))
                {
                    main.OnCardReceived(card);
                    var check = platform.Next();
                    Assert.StartsWith("/drvchk ", check);
                    Assert.Contains("\"DeviceId\":\"860000000000042\"", check);
                    Assert.Equal("青A50001", main.GetFieldText(MainForm.FieldCarNumber));
                    Assert.Equal("柴油", main.GetFieldText("DGoodsName"));
                    Assert.Equal("J42", main.Job.JobId);

                    var sn = Customize2Tests.SaveRecord(r => { r.car_number = "青A50001"; r.memo16 = "J42"; r.first_weight_value = 30000; });
                    p.AfterSaved(sn);
                    var weight = platform.Next();
                    Assert.StartsWith("/crswgt ", weight);
                    Assert.Contains("\"JobId\":\"J42\"", weight);
                    Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
                }
            }
        }
    }
}
