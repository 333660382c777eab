using System;
using System.Linq;
using System.Text;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;

namespace Weighing.Tests
{
    public class MainWindowTests
    {
        /// <summary>An XK3190-A9 frame as the meter stand-in sends it.</summary>
        static byte[] Frame(int weight)
        {
            var body = (weight < 0 ? "-" : "+") + Math.Abs(weight).ToString("000000") + "0";
            int x = body.Aggregate(0, (a, c) => a ^ c);
            Func<int, char> hex = n => (char)(n < 10 ? n + 48 : n + 55);
            return Encoding.ASCII.GetBytes("\u0002" + body + hex(x >> 4) + hex(x & 15) + "\u0003");
        }

        internal static void Send(MeterReader meter, int weight, int times)
        {
            for (int i = 0; i < times; i++)
            {
                var f = Frame(weight);
                meter.Feed(f, f.Length);
            }
        }

        /// <summary>Logs the operator in; a stable weight is taken at once and no car plan is needed.</summary>
        internal static void LogIn()
        {
            TestDatabases.Use();
            UsersBLL.Instance.Save(new UsersEntity { UserID = Guid.NewGuid().ToString(), UserName = "op", Password = LicenseManage.Encode("1") }, null);
            Assert.NotNull(LoginForm.Login("op", "1"));
            SysOptions.Instance.StableTime = 0;
            SysOptions.Instance.DownloadCarPlan = false;
            SysOptions.Instance.CarPlanWeighOnly = false;
        }

        /// <summary>The main window as user op opens it, fed by the test's indicator (not shown, so it starts no services).</summary>
        internal static MainForm Open(out MeterReader meter)
        {
            LogIn();
            var reader = meter = new MeterReader("12", "02", "03", "0", "A", "0", "7", true);
            var main = new MainForm(null);
            reader.WeightChanged += (s, e) => main.OnMeterWeight(0, e);
            main.Initialize();
            return main;
        }

        [Fact]
        public void TruckWeighedTwiceIsSavedWithItsNetWeight()
        {
            using (new ServicesTests.KeptOptions())
            using (var main = Open(out var meter))
            {
                SysOptions.Instance.LaneNum = "M";   // serials of its own lane: two first weighs here
                var plate = "粤B" + DateTime.Now.ToString("HHmmss");

                main.SetFieldText(MainForm.FieldCarNumber, plate);
                Send(meter, 25000, SysOptions.Instance.StableMinTimes + 1);
                Assert.Equal(25000f, main.GetStableWeight(0));
                Assert.Equal(1, main.Step);   // a truck stands on the scale
                Assert.True(main.Wighing());
                var sn = main.LastSerialNumber;
                Assert.Equal(3, main.Step);
                Assert.False(main.Wighing());  // weighed again before it leaves: no second weigh

                Send(meter, 0, 3);            // the truck drives off: the cycle ends
                Assert.Equal(0, main.Step);

                main.SetFieldText(MainForm.FieldCarNumber, plate);
                Send(meter, 9000, SysOptions.Instance.StableMinTimes + 1);
                Assert.True(main.Wighing());
                Assert.Equal(sn, main.LastSerialNumber);

                var saved = weight_informationBLL.Instance.GetModelByNo(sn);
                Assert.Equal("complete", saved.data_status);
                Assert.Equal(25000m, saved.gross_weight);
                Assert.Equal(9000m, saved.tare_weight);
                Assert.Equal(16000m, saved.net_weight);
                Assert.Equal(saved.update_time, saved.modifytime);   // calbedor retries a failed upload for a day after it

                // The next truck, weighed before the scale went to zero: its first weigh has no net weight.
                main.SetFieldText(MainForm.FieldCarNumber, "粤C" + DateTime.Now.ToString("HHmmss"));
                Send(meter, 26000, SysOptions.Instance.StableMinTimes + 1);
                Assert.True(main.Wighing());
                Assert.Null(weight_informationBLL.Instance.GetModelByNo(main.LastSerialNumber).net_weight);
            }
        }
    

        [Fact]
        public void SecondWeighWithAnAmountWaitsForTheScannedCodeAndStaysUnpaid()
        {
            LogIn();
            using (var gateway = new Stubs.Payment.PayGatewayStandIn())
            {
                var opt = SysOptions.Instance;
                opt.PaymentEnabled = true;
                var lane = opt.LaneNum;
                opt.LaneNum = "9";            // serials of its own lane: the other tests' serials do not count
                opt.ManualPay = false;
                opt.MqttPaymentStatus = false;
                opt.PaymentTimeout = 1;
                opt.PaymentApiRoot = gateway.Start();
                gateway.AddTerminal("T200", "key-2");
                opt.PaymentApiSN = "T200";
                opt.PaymentApiSecret = "key-2";
                var meter = new MeterReader("12", "02", "03", "0", "A", "0", "7", true);
                using (var main = new MainForm(null))
                {
                    meter.WeightChanged += (s, e) => main.OnMeterWeight(0, e);
                    main.Initialize();
                    var plate = "粤P" + DateTime.Now.ToString("HHmmss");
                    main.SetFieldText(MainForm.FieldCarNumber, plate);
                    Send(meter, 25000, opt.StableMinTimes + 1);
                    Assert.True(main.Wighing());
                    var sn = main.LastSerialNumber;
                    Send(meter, 0, 3);

                    main.SetFieldText(MainForm.FieldCarNumber, plate);
                    main.SetFieldText("price", "2");
                    main.SetFieldText("money", "32");
                    Send(meter, 9000, opt.StableMinTimes + 1);
                    Assert.True(main.Wighing());

                    // The scanned code pays the amount; the gateway keeps it unpaid, so the payment waits for another code.
                    main.OnQRCodeReceived("134567890123456789");
                    WeightPaymentEntity paid = null;
                    for (int i = 0; i < 100 && paid?.PaidStatus != (int)PaymentStatusEnum.Unknown; i++)
                    {
                        System.Threading.Thread.Sleep(100);
                        paid = WeightPaymentBLL.Instance.GetPaymentBySn(sn)?.SingleOrDefault();
                    }
                    Assert.Equal(32m, paid.PayBusinessAmount);
                    Assert.False(gateway.IsPaid(paid.paySerialNumber));
                }
                opt.PaymentEnabled = false;
                opt.LaneNum = lane;
            }
        }
    }
}
