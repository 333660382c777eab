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
    public class HostMemberCustomizerTests
    {
        public HostMemberCustomizerTests()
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
            var field = typeof(Customizer).GetField("mainform", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            field.SetValue(customizer, main);
            main.Disposed += (s, e) => field.SetValue(customizer, null);   // the customizer (one per key) finds the next test's window
            return main;
        }

        /// <summary>
        /// One pass of a truck: the bridge shows its weight, the operator's save button saves it and the truck drives
        /// off (the cycle ends); gives the ticket's serial number.
        /// </summary>
        static string Pass(MainForm main, decimal weight)
        {
            main.OnMeterWeight(0, new MeterWeightChangedArgs { Weight = weight });
            main.ManualSaving();
            var sn = main.LastSerialNumber;
            main.OnMeterWeight(0, new MeterWeightChangedArgs { Weight = 0 });
            return sn;
        }

        /// <summary>
        /// Options kept for the test, with serial numbers of a lane of its own: other tests' serials of the day do not
        /// count (a longer one would give the next weighing a serial already taken).
        /// </summary>
        static ServicesTests.KeptOptions OwnLane()
        {
            var kept = new ServicesTests.KeptOptions();
            SysOptions.Instance.LaneNum = "6";
            return kept;
        }

        [Fact]
        public void CardReadBringsTheGoodsOfItsCarFile()
        {
            // 刷卡带出货品: a card bound in the local car file puts its supplier, customer and goods into the open
            // weighing; blank values leave the fields alone, an unknown card is reported.
            var card = "C6" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CarFileBLL.Instance.Save(new CarFileModel { CarNumber = "粤C60001", CardId = card, Supplier = "甲厂", Customer = "乙司", Goods = "碎石", Specs = " " });
            var c = LowerCaseFolderCustomizerTests.Load("5833EEBD-4413-4287-AFA0-0A6A3371B9E6");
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
            using (var platform = new LowerCaseFolderCustomizerTests.Platform("{\"code\":200,\"msg\":\"ok\"}"))
            {
                SysOptions.Instance.StableToSave = false; // the weighing the button starts takes the reading as it is
                var v = (global::Customize.zenvovel.VelleLia)LowerCaseFolderCustomizerTests.Load("D0278DFD-477D-4F68-ABEB-C1EDF10E1912");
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

                    var sn = LowerCaseFolderCustomizerTests.SaveRecord(r => { r.car_number = plate; r.data_status = "complete"; r.vin_number = "V77"; r.gross_weight = 40000; r.tare_weight = 15000; });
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
            using (var platform = new LowerCaseFolderCustomizerTests.Platform(job))
            {
                var p = (global::Customize.belvitor.PelneTec)LowerCaseFolderCustomizerTests.Load("48C79D6F-0F2B-451E-B527-54D79BB1A6BE");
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

                    var sn = LowerCaseFolderCustomizerTests.SaveRecord(r => { r.car_number = "青A50001"; r.memo16 = "J42"; r.first_weight_value = 30000; });
                    p.AfterSaved(sn);
                    var weight = platform.Next();
                    Assert.StartsWith("/crswgt ", weight);
                    Assert.Contains("\"JobId\":\"J42\"", weight);
                    Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
                }
            }
        }

        [Fact]
        public void TmsQrCodeGivesTheTicketThePlanItIsUploadedWith()
        {
            // draverio (TalraTix): a plate QR code the TMS releases puts its waybill plan into the weighing; the ticket
            // completed at the second pass goes (TMS on) to the TMS weight API under that waybill and is marked uploaded.
            var plate = "鲁C" + DateTime.Now.ToString("HHmmss");
            var waybill = "WB-C6-" + DateTime.Now.ToString("HHmmssfff");
            using (OwnLane())
            using (var tms = new LowerCaseFolderCustomizerTests.Platform("{\"Response\":{\"return\":{\"returnFlag\":\"1\",\"ReleaseFlag\":\"1\",\"waybillNo\":\"" + waybill + "\",\"netWeight\":\"20\"}}}"))
            {
                var c = (global::Customize.draverio.TalraTix)LowerCaseFolderCustomizerTests.Load("C12F3E53-3868-11F1-8B01-D017C2D38ADF");
                c.TMSServerUrl = tms.Root + "/api";
                c.TMSEnable = true;
                try
                {
                    using (var main = Open(c))
                    {
                        main.OnQRCodeReceived(plate);
                        var sn = Pass(main, 30000);
                        main.OnQRCodeReceived(plate);
                        Assert.Equal(sn, Pass(main, 10000));
                        string upload;
                        while ((upload = tms.Next()) != null && !upload.StartsWith("/api/voucher/query/lanvaniaWZWebAPI ")) { }
                        Assert.Contains("\"waybillNo\":\"" + waybill + "\"", upload);
                        Assert.Contains("\"weightNote\":\"" + sn + "\"", upload);
                        Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
                    }
                }
                finally
                {
                    c.TMSEnable = false;
                }
            }
        }

        [Fact]
        public void QrCodeCustomizerSavesPaidTrucksAfterItsWindowWasClosed()
        {
            // 莞香二维码 (EvnoNix): the QR window a weighing opened is closed when the truck leaves (Reset); each paid
            // truck after it closes that window again in BeforeSaving and its ticket is saved.
            using (OwnLane())
            using (var pay = new LowerCaseFolderCustomizerTests.Platform("{\"code\":0,\"data\":{\"payUrl\":\"" + Guid.NewGuid().ToString("N") + "\",\"isScan\":1,\"payStatus\":1}}"))
            {
                var c = (global::Customize.莞香二维码.EvnoNix)LowerCaseFolderCustomizerTests.Load("11F926D3-6865-4FDD-AFEB-AD8975D5927E");
                c.OrderUrl = pay.Root + "/order";
                c.PayUrl = pay.Root + "/pay";
                c.PushWeightInfoUrl = pay.Root + "/push";
                using (var main = Open(c))
                {
                    c.Reset();
                    c.BeforeWeighing(null);
                    var field = typeof(global::Customize.莞香二维码.EvnoNix).GetField("QRCode", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    System.Windows.Forms.Form qr = null;
                    for (int i = 0; i < 100 && (qr == null || !qr.Visible); i++, System.Threading.Thread.Sleep(100))
                        qr = (System.Windows.Forms.Form)field.GetValue(c);
                    c.Reset();
                    for (int i = 0; i < 100 && qr.IsHandleCreated; i++) System.Threading.Thread.Sleep(100);
                    foreach (var plate in new[] { "粤S26001", "粤S26002" })
                    {
                        main.SetFieldText(MainForm.FieldCarNumber, plate);
                        Assert.Equal(plate, weight_informationBLL.Instance.GetModelByNo(Pass(main, 20000))?.car_number);
                    }
                }
            }
        }

        [Fact]
        public void SupplyChainCardGivesTheWeightUploadItsJobAndNode()
        {
            // 中控供应链 (RalveLor): a card of the card presets brings its plate, job id and node id into the weighing;
            // the saved ticket is reported to the gate service with that job and node.
            var card = "K" + DateTime.Now.ToString("HHmmssfff");
            var plate = "粤R" + DateTime.Now.ToString("HHmmss");
            new PresetInfo<PresetInfo10Entity>().Save(new PresetInfo10Entity { Field1 = card, Field2 = plate, Field9 = "N-C6", Field16 = "J-C6" }, null);
            using (OwnLane())
            using (var platform = new LowerCaseFolderCustomizerTests.Platform("{\"code\":200}"))
            {
                var c = (global::Customize.RalveLor.RalveLor)LowerCaseFolderCustomizerTests.Load("80B9D915-7C9B-4751-985C-0DDD13F823C8");
                c.WeightUrl = platform.Root + "/weight";
                using (var main = Open(c))
                {
                    main.OnCardReceived(card);
                    var sn = Pass(main, 30000);
                    LowerCaseFolderCustomizerTests.Sent(platform.Next(), "/weight", "\"jobId\":\"J-C6\"", "\"nodeId\":\"N-C6\"");
                    Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
                }
            }
        }

        [Fact]
        public void AppointmentMatchedByPlateIsReportedToMesAtTheSecondPass()
        {
            // velvinex (TeltaRio): with appointments required, a plate matches its purchase plan, whose id the ticket
            // keeps; the ticket completed at the second pass is reported to MES as the plan's arrival.
            var plate = "浙C" + DateTime.Now.ToString("HHmmss");
            var plan = DalriraToLorlaviaCustomizerTests.Plan(plate, p => { p.pound_type = "2"; p.status = "审核通过"; p.memo14 = "30"; p.memo15 = "是"; p.memo18 = "01-矿石"; p.memo19 = "G-甲公司"; });
            using (OwnLane())
            using (var mes = new LowerCaseFolderCustomizerTests.Platform("{\"code\":200,\"message\":\"ok\"}"))
            {
                var c = (global::Customize.velvinex.TeltaRio)LowerCaseFolderCustomizerTests.Load("F1E3D978-DD75-418E-AB06-28C646B490AE");
                c.ApiMesUrl = mes.Root;
                c.IsAppointmentVeryfy = true;
                try
                {
                    using (var main = Open(c))
                    {
                        main.SetFieldText(MainForm.FieldCarNumber, plate);
                        var sn = Pass(main, 30000);
                        main.SetFieldText(MainForm.FieldCarNumber, plate);
                        Assert.Equal(sn, Pass(main, 10000));
                        Assert.Equal(plan.id, weight_informationBLL.Instance.GetModelByNo(sn).car_serial);
                        LowerCaseFolderCustomizerTests.Sent(mes.Next(), "/api/TransferRegister/AdmissionList", "\"supplierName\":\"甲公司\"", "\"quantity\":\"30\"", "\"vehicleNo\":\"" + plate + "\"");
                        Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState2);
                    }
                }
                finally
                {
                    c.IsAppointmentVeryfy = false;
                }
            }
        }

        [Fact]
        public void NcCustomizerMarksTheSentTicketAndSendsItAgainAsAChange()
        {
            // elronex (RentaLia): a completed ticket goes to the NC bill service as an insert and is marked sent; sent
            // again (the re-upload), it goes as an overload of that bill.
            int port = LowerCaseFolderCustomizerTests.FreePort();
            using (var nc = new Stubs.Soap.NcBillServiceStandIn($"http://127.0.0.1:{port}/nc/"))
            {
                var c = (global::Customize.elronex.RentaLia)LowerCaseFolderCustomizerTests.Load("E8FF8111-C976-41E4-A895-74CDB9640AB8");
                c.ApiNCWSDL = $"http://127.0.0.1:{port}/nc/service";
                // the client is built from the address in the constructor, as at a start with the address set
                typeof(global::Customize.elronex.RentaLia).GetMethod("ConvertApiToWebService", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(c, null);
                var sn = LowerCaseFolderCustomizerTests.SaveRecord(r => { r.car_number = "粤N60001"; r.data_status = "complete"; r.gross_weight = 30000; r.tare_weight = 10000; r.net_weight = 20000; });
                c.AfterSaved(sn);
                Assert.True(weight_informationBLL.Instance.GetModelByNo(sn).is_upload);
                c.AfterSaved(sn);
                Assert.Equal(new[] { "insert", "overload" }, nc.Bills.Where(b => b.Value.Contains(sn)).Select(b => b.Key));
            }
        }

        [Fact]
        public void NcCustomizerDoesNotSendATicketWhoseItemLinesAreIncomplete()
        {
            // elronex (RentaLia): a ticket with two materials but one batch number is not sent with its first line
            // alone, nor marked sent.
            int port = LowerCaseFolderCustomizerTests.FreePort();
            using (var nc = new Stubs.Soap.NcBillServiceStandIn($"http://127.0.0.1:{port}/nc/"))
            {
                var c = (global::Customize.elronex.RentaLia)LowerCaseFolderCustomizerTests.Load("E8FF8111-C976-41E4-A895-74CDB9640AB8");
                c.ApiNCWSDL = $"http://127.0.0.1:{port}/nc/service";
                typeof(global::Customize.elronex.RentaLia).GetMethod("ConvertApiToWebService", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(c, null);
                var sn = LowerCaseFolderCustomizerTests.SaveRecord(r => { r.car_number = "粤N60002"; r.data_status = "complete"; r.gross_weight = 30000; r.tare_weight = 10000; r.net_weight = 20000; r.memo4 = "M1,M2"; r.memo6 = "S1,S2"; r.memo7 = "B1"; r.memo9 = "30000,30000"; r.memo10 = "10000,10000"; });
                c.AfterSaved(sn);
                Assert.False(weight_informationBLL.Instance.GetModelByNo(sn).is_upload);
                Assert.DoesNotContain(nc.Bills, b => b.Value.Contains(sn));
            }
        }
    }
}
