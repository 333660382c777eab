using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using Customize;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;
using static Weighing.Tests.LowerCaseFolderCustomizerTests;

namespace Weighing.Tests
{
    /// <summary>
    /// Customizers of dalrira, draverio, elrolix, evlalor, fenteria, jaldaro and lorlavia, loaded by key from
    /// Plugins/Customize.dll and driven through the host's hooks against local stand-ins.
    /// </summary>
    public class DalriraToLorlaviaCustomizerTests
    {
        public DalriraToLorlaviaCustomizerTests()
        {
            TestDatabases.Use();
        }

        /// <summary>
        /// The main window as the hooks see it: the form's fields, the bridge state and the calls made on it.
        /// </summary>
        sealed class MainWindow : RealProxy
        {
            public readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
            public readonly Dictionary<string, object> State = new Dictionary<string, object>();
            public readonly List<string> Calls = new List<string>();

            public MainWindow(Customizer customizer) : base(typeof(IMain))
            {
                typeof(Customizer).GetField("mainform", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(customizer, GetTransparentProxy());
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var ret = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                object value = null;
                if (call.MethodName == "GetFieldText")
                    value = Fields.TryGetValue((string)call.InArgs[0], out var v) ? v?.ToString() : null;
                else if (call.MethodName == "SetFieldText" && call.InArgs.Length == 2)
                    Fields[(string)call.InArgs[0]] = call.InArgs[1];
                else if (call.MethodName.StartsWith("get_"))
                    State.TryGetValue(call.MethodName.Substring(4), out value);
                else if (call.MethodName.StartsWith("set_"))
                    State[call.MethodName.Substring(4)] = call.InArgs[0];
                else
                    Calls.Add(call.MethodName + "(" + string.Join(",", call.InArgs) + ")");
                if (value == null && ret != typeof(void) && ret.IsValueType) value = Activator.CreateInstance(ret);
                return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void OverloadCustomizerUploadsTheTicketByHandWithItsToken()
        {
            // evlalor: the hand upload signs in, then posts the ticket (plate colour, axles, station code from the
            // credit code) with the token; code 0 marks it uploaded.
            var sn = SaveRecord(r => { r.car_number = "皖A70001"; r.gross_weight = 49000; r.memo1 = "黄色"; r.memo2 = "6轴"; r.memo3 = "49"; });
            using (var platform = new Platform("{\"code\":0,\"msg\":\"ok\",\"data\":\"tk-9\"}"))
            {
                var upload = (global::Customize.evlalor.IXNOVIKUpload)Load("1504ec6c-824b-4c8a-a2ea-c5e85a2fe96b");
                upload.HYJCZCURL = platform.Root + "/";
                upload.IXNOVIKUserID = "u1";
                upload.IXNOVIKPassword = "p1";
                upload.IXNOVIKSocialcreditcode = "91340100X";
                Assert.False(upload.UploadByHand(sn).Cancel);
                Assert.Contains("\"userid\":\"u1\"", platform.Next());
                var ticket = platform.Next();
                Assert.StartsWith("/addweigh ", ticket);
                foreach (var f in new[] { "\"weighid\":\"" + sn + "\"", "\"stationcode\":\"91340100X001\"", "\"plantno\":\"皖A70001\"", "\"plantcolor\":\"黄牌\"", "\"axle\":6" })
                    Assert.Contains(f, ticket);
                Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
            }
        }

        [Fact]
        public void TmsCustomizerTakesThePlanAtTheGateAndUploadsTheSavedWeight()
        {
            // draverio: a plate the TMS releases gets a local plan from its waybill; with TMS on, the saved record of that
            // plan goes to the TMS weight API and its reply marks it uploaded; with TMS off it is not sent.
            using (var tms = new Platform("{\"Response\":{\"return\":{\"returnFlag\":\"1\",\"ReleaseFlag\":\"1\",\"waybillNo\":\"WB-C4-1\",\"orderNos\":\"FH1,FH2\",\"netWeight\":\"20\",\"consignee\":\"甲厂\"}}}"))
            {
                var c = (global::Customize.draverio.TalraTix)Load("C12F3E53-3868-11F1-8B01-D017C2D38ADF");
                c.TMSServerUrl = tms.Root + "/api";
                Assert.False(c.AfterNewPlate(new PlateInfo { Plate = "鲁B10001" }).Cancel);
                Assert.StartsWith("/api/voucher/query/lanvaniaMJWebAPI ", tms.Next());
                var plan = car_planBLL.Instance.GetPlanById("WB-C4-1");
                Assert.Equal("鲁B10001", plan.car_number);
                Assert.Equal("FH1,FH2", plan.memo37);
                // The truck's next arrival on the same waybill rewrites its plan.
                Assert.False(c.AfterNewPlate(new PlateInfo { Plate = "鲁B10001" }).Cancel);
                tms.Next();
                Assert.Single(car_planBLL.Instance.GetList(p => p.id == "WB-C4-1"));

                var sn = SaveRecord(r => { r.car_number = "鲁B10001"; r.car_serial = "WB-C4-1"; r.data_status = "complete"; r.gross_weight = 30000; r.tare_weight = 10000; r.net_weight = 20000; });
                c.AfterSaved(sn);
                Assert.Empty(tms.Requests);
                c.TMSEnable = true;
                try
                {
                    c.AfterSaved(sn);
                    var upload = tms.Next();
                    Assert.StartsWith("/api/voucher/query/lanvaniaWZWebAPI ", upload);
                    Assert.Contains("\"waybillNo\":\"WB-C4-1\"", upload);
                    Assert.Contains("\"weightNote\":\"" + sn + "\"", upload);
                    Assert.Equal(1, weight_informationBLL.Instance.GetModelByNo(sn).uploadZcState);
                }
                finally
                {
                    c.TMSEnable = false;
                }
            }
        }

        [Fact]
        public void TmsCustomizerPrintsSixRowsForEachErpBill()
        {
            // draverio: with ERP on, printing a ticket queries its bills; each bill prints six rows from the ticket,
            // the first with its entry's unit price (memo11) and row vehicle field (memo28).
            var sn = SaveRecord(r => { r.car_number = "鲁B10002"; r.memo37 = "FH9"; });
            using (var erp = new Platform("{\"status\":true,\"errorCode\":\"0\",\"data\":{\"rows\":[{\"billno\":\"FH9\",\"billentry\":[{\"qty\":5,\"fjd_fentryselfs0254\":20,\"priceandtax\":3.5,\"auxpty\":{\"id\":\"A1\"}}]}]}}"))
            {
                var c = (global::Customize.draverio.TalraTix)Load("C12F3E53-3868-11F1-8B01-D017C2D38ADF");
                c.ERPQueryApi = erp.Root + "/erp";
                c.ERPEnable = true;
                try
                {
                    var rows = Assert.Single(c.BeforePrint(sn).printLists).dt.Rows;
                    Assert.Equal(6, rows.Count);
                    Assert.Equal("3.5", rows[0]["memo11"].ToString());
                    Assert.Equal("20", rows[0]["memo28"].ToString());
                }
                finally
                {
                    c.ERPEnable = false;
                }
            }
        }

        internal static car_planEntity Plan(string plate, Action<car_planEntity> fill)
        {
            var plan = new car_planEntity { id = "P" + Guid.NewGuid().ToString("N").Substring(0, 10), car_number = plate, pound_type = "1", status = "1", created_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            fill(plan);
            car_planBLL.Instance.Save(plan);
            return plan;
        }

        [Fact]
        public void PlanCustomizerHoldsATruckWithoutAFullPlanAndFreesThePlanAfterTheSecondPass()
        {
            // fenteria: a truck without an open weighing needs a plan with consignee, consigner and variety; the
            // full plan's filled fields go into the order, and after the save (in/out mode) the plan is free again.
            var plan = Plan("辽A30001", p => { p.consignee = "乙厂"; p.consigner = "甲矿"; });
            var c = Load("D2ECA0BF-C4EA-4712-AEC7-F840417AE539");
            var held = c.AfterNewPlate(new PlateInfo { Plate = "辽A30001" });
            Assert.True(held.Cancel);
            Assert.Equal("辽A30001车未安排完整", held.Led);

            plan.variety = "矿石";
            plan.memo6 = "GH-9";
            car_planBLL.Instance.Save(plan, plan.KeyId);
            Assert.False(c.AfterNewPlate(new PlateInfo { Plate = "辽A30001" }).Cancel);
            Assert.Equal("矿石", c.OrderInfo["variety"]);
            Assert.Equal("GH-9", c.OrderInfo["memo6>供货单号"]);
            Assert.False(c.OrderInfo.ContainsKey("memo7>是否返水"));

            var sn = SaveRecord(r => { r.car_number = "辽A30001"; r.data_status = "unfinished"; });
            using (new ServicesTests.KeptOptions())
            {
                SysOptions.Instance.IsInOut = true;
                weight_informationBLL.Instance.Execute("update weight_information set car_serial=@0 where serial_number=@1", plan.id, sn);
                Assert.Null(c.AfterSaved(sn));
                Assert.Equal("0", car_planBLL.Instance.GetPlanById(plan.id).status);
            }
        }

        [Fact]
        public void QrCustomizerRefusesAnOutOfRangeNetWeightAndVoidsThatTicketAtTheReset()
        {
            // jaldaro: a second pass outside 397..403 is refused with the over/short tip and voided at the next
            // reset; a saved gross pass marks the truck's plan (its QR card) used.
            var c = Load("BC513476-6132-4E26-89DF-A82D62B500B7");
            var main = new MainWindow(c);
            var sn = SaveRecord(r => { r.car_number = "云D40001"; r.data_status = "unfinished"; });
            main.Fields["net_weight"] = "405";
            var refused = c.BeforeSaving(new DataSaveArgs { SN = sn, IsFirst = false });
            Assert.True(refused.Cancel);
            Assert.Equal("净重超量", refused.Voice);
            Assert.Contains("5", refused.Notify);
            c.Reset();
            Assert.Equal("expire", weight_informationBLL.Instance.GetModelByNo(sn).data_status);

            var plan = Plan("云D40002", p => { });
            var gross = SaveRecord(r => { r.car_number = "云D40002"; r.data_status = "complete"; });
            Assert.Null(c.AfterSaved(gross));
            Assert.Equal(2, car_planBLL.Instance.GetPlanById(plan.id).is_used);
        }

        [Fact]
        public void FeeCustomizerChargesThePaymentCodeAndHoldsTheUnpaidTicket()
        {
            // lorlavia: a plan QR fills the form; the car length picks the fee from the price rules; a payment
            // code at step 2 goes to the pay gateway (which leaves it unpaid) and the automatic save stays held.
            PresetInfo15BLL.Instance.Execute("delete from PresetInfo15");
            PresetInfo15BLL.Instance.InsertByList(new List<PresetInfo15Entity> { new PresetInfo15Entity { Field1 = "短栏板", Field2 = "12", Field3 = "90" }, new PresetInfo15Entity { Field1 = "大泵车", Field2 = "16", Field3 = "120" } });
            using (new ServicesTests.KeptOptions())
            using (var gateway = new Stubs.Payment.PayGatewayStandIn())
            {
                var opt = SysOptions.Instance;
                opt.PaymentApiRoot = gateway.Start();
                gateway.AddTerminal("T200", "key-2");
                opt.PaymentApiSN = "T200";
                opt.PaymentApiSecret = "key-2";
                var c = Load("26D6E271-4BB3-4A6B-8D0A-0431D0CA9DEC");
                var main = new MainWindow(c);
                c.Reset();
                main.State["Step"] = 1;
                main.State["IsAutoWeighing"] = true;
                main.State["BridgeWeight"] = 31000.0;
                Assert.True(c.OnQRCodeReceived("{\"id\":7,\"carNumber\":\"浙A50001\",\"memo1\":\"泵车\",\"memo5\":\"15\"}").Cancel);
                Assert.Contains("CorrectPlate(浙A50001)", main.Calls);
                Assert.Equal("泵车", main.Fields["memo1"]);

                main.Fields["car_number"] = "浙A50001";
                main.Fields["TiXiBar003Edit"] = "13";
                var held = c.BeforeSaving(new DataSaveArgs { Dic = new Dictionary<string, object>() });
                Assert.True(held.Cancel);
                Assert.Equal(90m, main.Fields["money"]);
                Assert.Equal("车辆浙A50001未支付90,不能打印磅单", held.Notify);

                main.State["Step"] = 2;
                c.OnQRCodeReceived("134567890123456789");
                var payment = Assert.Single(WeightPaymentBLL.Instance.GetList(p => p.CarNo == "浙A50001"));
                Assert.Equal(90m, payment.PayAmount);
                Assert.False(gateway.IsPaid(payment.paySerialNumber));
                Assert.Equal(1, payment.PaidStatus);
                Assert.True(c.BeforeSaving(new DataSaveArgs { Dic = new Dictionary<string, object>() }).Cancel);
            }
        }

        class MesSettings : IOptions
        {
            [Option("DordadorXny_ApiServiceEnabled")] public bool ApiServiceEnabled { get; set; }
        }

        [Fact]
        public void MesCustomizerTakesOrdersOnItsApiHoldsUnmatchedTrucksAndClosesTheWeighedLine()
        {
            // dalrira: the MES posts an order to the local API; a truck with an order but no batch number is
            // held; the finished weighing of an order line closes that line and opens the follow-up pass.
            Settings(new MesSettings(), s => s.ApiServiceEnabled = true);
            var ini = new IniFile(GlobalVar.IniPath);
            var oldPort = ini.Read("Config", "WebApiPort");
            var port = FreePort();
            ini.Write("Config", "WebApiPort", port);
            using (new ServicesTests.KeptOptions())
            try
            {
                var c = Load("576E7EB7-ED8C-40B5-8906-FC87DDAB4247");
                ApiHelper.Instance.Start();
                using (var http = new System.Net.Http.HttpClient())
                {
                    var order = "{\"docNumber\":\"MES-C4\",\"carNumber\":\"闽J60001\",\"spcType\":\"Busi_miscWeightRd\",\"stationid\":\"S1\",\"list\":[{\"docLineNumber\":\"1\",\"materialCode\":\"M1\"}]}";
                    var reply = http.PostAsync($"http://127.0.0.1:{port}/MesWeight/MesOrder", new System.Net.Http.StringContent(order)).Result.Content.ReadAsStringAsync().Result;
                    Assert.Contains("已创建记录1条", reply);
                }
                var lines = global::Customize.dalrira.MesOrderBLL.Instance;
                Assert.Equal("M1", lines.GetOrderById("MES-C41").materialCode);

                var main = new MainWindow(c);
                main.Fields["car_number"] = "闽J60001";
                var held = c.BeforeSaving(new DataSaveArgs { Dic = new Dictionary<string, object>(), IsFirst = true });
                Assert.True(held.Cancel);
                Assert.Equal("闽J60001未获取批次号", held.Led);

                // A lane of its own, so the follow-up's generated serial cannot meet other tests' serials of today.
                SysOptions.Instance.LaneNum = "C4";
                var sn = SaveRecord(r => { r.car_number = "闽J60001"; r.data_status = "complete"; r.memo11 = "MES-C4"; r.memo17 = "Busi_miscWeightRd"; r.order_serial = "MES-C41"; r.second_weight_value = 12000; r.second_weighing_time = "2026-01-02 03:04:05"; });
                c.AfterSaved(sn);
                Assert.Equal(1, lines.GetOrderById("MES-C41").data_status);
                var follow = Assert.Single(weight_informationBLL.Instance.GetList(w => w.car_number == "闽J60001" && w.data_status == "unfinished"));
                Assert.Equal(12000m, follow.gross_weight);
                Assert.Equal("S1", follow.stationid);
                Assert.Equal("MES-C4", follow.memo11);
            }
            finally
            {
                ApiHelper.Instance.Stop();
                ini.Write("Config", "WebApiPort", oldPort);
            }
        }

        class UploadSettings : IOptions
        {
            [Option("UploadWeightUrl")] public string UploadWeightUrl { get; set; }
        }

        [Fact]
        public void UploadCustomizerSettingsFormSavesTheAddressesItsTokenRequestUses()
        {
            // elrolix: the settings form (the host's SettingForm) saves the addresses and account, then drops the
            // cached token, so the next token comes from the saved token address with the saved account.
            using (var platform = new Platform("{\"code\":200,\"token\":\"tk-c4\"}"))
            {
                var c = (global::Customize.elrolix.MinoDex)Load("A64D72D4-A948-490B-BF7E-8575F78B8388");
                using (var form = c.SettingForm)
                {
                    form.Show();
                    System.Windows.Forms.Control Find(string name) => form.Controls.Find(name, true)[0];
                    Find("TxtTokenUrl").Text = platform.Root + "/Api/gettoken";
                    Find("TxtUploadUrl").Text = platform.Root + "/Api/AddWeightInformation";
                    Find("TxtAppUuid").Text = "app-c4";
                    Find("TxtAdminMob").Text = "13900000004";
                    ((System.Windows.Forms.Button)Find("BtnSubmit")).PerformClick();
                }
                var saved = new UploadSettings();
                saved.Load();
                Assert.Equal(platform.Root + "/Api/AddWeightInformation", saved.UploadWeightUrl);
                Assert.Equal("tk-c4", c.Token);
                var request = platform.Next();
                Assert.StartsWith("/Api/gettoken ", request);
                Assert.Contains("\"appUuid\":\"app-c4\"", request);
                Assert.Contains("\"adminmob\":\"13900000004\"", request);
            }
        }
    }
}
