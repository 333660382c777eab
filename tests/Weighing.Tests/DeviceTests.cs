using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ALVIMEX.Devices;
using ArcSoft.Pro;
using Stubs.Devices;
using Weighing;
using Weighing.BLL;
using Weighing.Devices;
using Weighing.Entity;
using Weighing.SocketUtil;
using ALVIMEX.Device;
using Xunit;

namespace Weighing.Tests
{
    public class DeviceTests
    {
        /// <summary>
        /// Waits up to five seconds for each text, so a full wait can reach count times five
        /// seconds; the failure message reports how many had arrived before the wait ran out.
        /// </summary>
        private static List<LedText> Take(DeviceStandIn standIn, int count)
        {
            var list = new List<LedText>();
            for (int i = 0; i < count; i++)
            {
                Assert.True(standIn.Texts.TryTake(out var t, 5000), $"only {i} of {count} texts arrived");
                list.Add(t);
            }
            return list;
        }

        [Fact]
        public void EachLedTypePutsTheLinesOnItsController()
        {
            // A plate line and a weight line; each LED class must pass them on unchanged and pad
            // them to its own line count.
            var lines = new[] { "粤A12345", "毛重 32.50吨" };
            // HikLed and LSLED's area frames go to port 10000 of the controller, KD8000 to its own port.
            using (var standIn = new DeviceStandIn(DeviceProtocol.Led))
            using (var kdStandIn = new DeviceStandIn(DeviceProtocol.KD8000Led))
            {
                standIn.Start(10000);
                Assert.True(new HikLed { IP = "127.0.0.1" }.DisplayLines(lines));
                // Four texts for two input lines: the controller always gets four areas, and the
                // last two hold a single space.
                var hik = Take(standIn, 4);
                Assert.Equal(new[] { "粤A12345", "毛重 32.50吨", " ", " " }, hik.Select(t => t.Text));
                Assert.Equal(new[] { 2, 1, 2, 1 }, hik.Select(t => t.Color)); // green, red, green, red

                var ls = new LSLED
                {
                    IP = "127.0.0.1",
                    IsTrafficLight = true,
                    Areas = new[] { new LedArea(0, 0, 64, 16) { AreaId = 1, ContentType = "文本" }, new LedArea(0, 16, 64, 16) { AreaId = 2, ContentType = "文本" } },
                };
                Assert.True(ls.DisplayLines(lines));
                // LedText.ToString joins the area id and the text with a colon, as the expected
                // strings show.
                Assert.Equal(new[] { "1:粤A12345", "2:毛重 32.50吨" }, Take(standIn, 2).Select(t => t.ToString()));

                var kd = new KD8000LED { IP = "127.0.0.1", Port = kdStandIn.Start() };
                // The empty middle line arrives as a single space, and the three lines are padded
                // to four, as with HikLed.
                Assert.True(kd.DisplayLines(new[] { "请上磅", "", "净重 12.3吨" }));
                // one connection per line, so the frames may arrive in any order
                var texts = Take(kdStandIn, 4).OrderBy(t => t.Line).ToList();
                Assert.Equal(new[] { "请上磅", " ", "净重 12.3吨", " " }, texts.Select(t => t.Text));
            }
        }

        [Fact]
        public void FaceClassesReportTheAbsentDevice()
        {
            // The test relies on nothing listening on local port 8000: Open then returns false,
            // IsOnline stays false and CameraId keeps -1.
            var camera = new QYFaceCamera { IP = "127.0.0.1", Port = 8000 };
            Assert.False(camera.Open());
            Assert.False(camera.IsOnline);
            Assert.Equal(-1, camera.CameraId);

            // The made-up AppId and SdkKey must be rejected: InitEngine returns a code other than
            // ArcError.OK and IsInitialized stays false.
            var arc = ArcFacePro.Instance;
            arc.AppId = "app";
            arc.SdkKey = "key";
            Assert.NotEqual((int)ArcError.OK, arc.InitEngine());
            Assert.False(arc.IsInitialized);
        }

        /// <summary>A socat pseudo-terminal pair: the host opens A, the stand-in B.</summary>
        private sealed class PtyPair : IDisposable
        {
            private readonly System.Diagnostics.Process _socat;
            public readonly string A, B;
            public PtyPair()
            {
                var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "pty" + Guid.NewGuid().ToString("N"));
                System.IO.Directory.CreateDirectory(dir);
                A = System.IO.Path.Combine(dir, "A");
                B = System.IO.Path.Combine(dir, "B");
                _socat = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("socat",
                    $"pty,raw,echo=0,link={A} pty,raw,echo=0,link={B}") { UseShellExecute = false });
                // Polls up to 100 times at 50 ms, about five seconds, for both links; if they
                // never appear the constructor still returns, and the failure shows when a port is
                // opened.
                for (int i = 0; i < 100 && !(System.IO.File.Exists(A) && System.IO.File.Exists(B)); i++) Thread.Sleep(50);
            }
            public void Dispose()
            {
                // Kill can throw once socat has exited; the exception is ignored so that Dispose
                // does not throw.
                try { _socat.Kill(); } catch { }
            }
        }

        [Fact]
        public void MHReaderOnSerialLineRaisesCardNumber()
        {
            using (var pty = new PtyPair())
            using (var standIn = new DeviceStandIn(DeviceProtocol.MHReader) { CardId = "00C0FFEE" })
            using (var reader = new MHReader(false) { DeviceID = "UHFReader1", COMOrIP = pty.A, BaudOrPort = 9600 })
            {
                standIn.StartSerial(pty.B);
                string byArgs = null, byString = null;
                var got = new ManualResetEventSlim();
                // got is set only by Received, so byArgs is checked on the assumption that
                // CardIDReceived fires no later than Received.
                reader.CardIDReceived += (s, e) => byArgs = e.CardID;
                reader.Received += (s, id) => { byString = id; got.Set(); };
                reader.Run();
                // ReadCard is sent only after Connected turns true or about five seconds pass.
                for (int i = 0; i < 100 && !reader.Connected; i++) Thread.Sleep(50);
                reader.ReadCard();
                Assert.True(got.Wait(5000));
                Assert.Equal("00C0FFEE", byArgs);
                Assert.Equal("00C0FFEE", byString);
            }
        }

        [Fact]
        public void BeltScaleReadsAccumulationSpeedAndFlowOverTheSocket()
        {
            TestDatabases.Use();
            using (var standIn = new DeviceStandIn(DeviceProtocol.BeltScale) { Accumulation = 1234.567, Speed = 1.5, Flow = 80.25 })
            using (var sc = new SocketClient("127.0.0.1", standIn.Start()))
            {
                var replies = new System.Collections.Concurrent.BlockingCollection<byte[]>();
                sc.DataReceived += (c, d) => replies.Add(d);
                Assert.True(sc.Connect());
                var meter = BeltScaleSXLC.MeterSXLC;
                // the code writes to the serial port only when it is open, so a closed one sends by socket alone
                meter.SendCommand(new System.IO.Ports.SerialPort(), sc, new byte[] { 3 }, BeltScaleSXLC.CommandType.Weight);
                Assert.True(replies.TryTake(out var reply, 5000));
                // The dictionary form gives all three values by key; the out form gives the
                // accumulation and the address, which comes back as the 3 sent in the command.
                var values = meter.ReceivedData(reply);
                Assert.Equal(1234.567, values["accumulation"], 3);
                Assert.Equal(1.5, values["speed"], 3);
                Assert.Equal(80.25, values["flow"], 3);
                Assert.Equal(1234.567, meter.ReceivedData(reply, out int address), 3);
                Assert.Equal(3, address);
                reply[16] ^= 0xFF; // a damaged CRC leaves the defaults
                // -1 is what the out form returns when the CRC check fails.
                Assert.Equal(-1, meter.ReceivedData(reply, out _));
            }
        }

        [Fact]
        public void DeviceFactoryMakesTheLedAndAxleMeterOfTheSettingsRows()
        {
            TestDatabases.Use();
            using (var ledStandIn = new DeviceStandIn(DeviceProtocol.KD8000Led))
            using (var axleStandIn = new DeviceStandIn(DeviceProtocol.Axle))
            {
                // Row 901 is an enabled KD8000 screen whose IP field holds host and port together;
                // F_Step2Text is the template for step 2, with placeholders in braces and lines
                // split on CRLF.
                Device_LedBLL.Instance.Save(new Device_LedEntity
                {
                    F_Id = 901, F_ScrrenName = "出口屏", F_Enable = true, F_Model = "KD8000-LED屏", F_IP = "127.0.0.1:" + ledStandIn.Start(),
                    F_Step2Text = "车牌号：{car_number}\r\n净重：{jingzhong}\r\n",
                }, 901);
                NetPortBLL.Instance.Save(new NetPortEntity { id = 37, Enble = true, IP = "127.0.0.1", Port = axleStandIn.Start().ToString(), Model = "客户端" }, 37);

                using (var devices = DeviceFactory.Create())
                {
                    // the weighing step's template, filled with the ticket's values
                    Assert.True(devices.LedDisplayStep(2, new Dictionary<string, string> { { "car_number", "粤B88888" }, { "jingzhong", "30.20" } }));
                    var texts = Take(ledStandIn, 4).OrderBy(t => t.Line).Select(t => t.Text);
                    // Placeholders are replaced by the dictionary values and the two filled lines
                    // are padded to four with spaces.
                    Assert.Equal(new[] { "车牌号：粤B88888", "净重：30.20", " ", " " }, texts);

                    // Assert.Single fails unless exactly one axle meter was made, so another
                    // enabled network port row in the shared database would break this test.
                    var axle = Assert.Single(devices.Axles);
                    var got = new ManualResetEventSlim();
                    AxleEventArgs args = null;
                    axle.OnReceiveAxleNum += (s, e) => { args = e; got.Set(); };
                    Assert.True(axleStandIn.WaitForPeer(5000));
                    axleStandIn.SendAxle(6, 1);
                    Assert.True(got.Wait(5000));
                    Assert.Equal(6, args.AxleNum);
                    Assert.Equal(1, args.Direction); // as the device sends it (0 or 1)
                    Assert.Equal(6, axle.LastAxleNum);
                }
            }
            // the rows point at stand-ins that are gone now; other tests share this database
            Device_LedBLL.Instance.Delete(r => r.F_Id == 901);
            NetPortBLL.Instance.Delete(r => r.id == 37);
        }

        /// <summary>An IMain that records the calls made on it (the main window is not needed here).</summary>
        internal sealed class MainRecorder : System.Runtime.Remoting.Proxies.RealProxy
        {
            /// <summary>
            /// Each entry is the method name with its in-arguments joined by commas, so a call with
            /// a, b and 0 is logged as Name(a,b,0).
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public MainRecorder() : base(typeof(IMain)) { }
            /// <summary>
            /// Every IMain call made on this transparent proxy is routed to Invoke.
            /// </summary>
            public IMain Main => (IMain)GetTransparentProxy();
            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                Calls.Add(call.MethodName + "(" + string.Join(",", call.InArgs) + ")");
                var ret = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                // Returns the default of the return type: null for void and reference types, a
                // zero-filled value for value types (false for bool, 0 for int), so each call on
                // the recorder returns its type's default and has no other effect.
                return new System.Runtime.Remoting.Messaging.ReturnMessage(ret == typeof(void) ? null : (ret.IsValueType ? Activator.CreateInstance(ret) : null), null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void PlcGoodsCodeSelectsTheGoodsAndAnnouncesThem()
        {
            TestDatabases.Use();
            // Goods preset 501 is named 碎石, while PLC product P501 points to goods id 501 under
            // the name 石料.
            new PresetInfoBLL(PresetType.AllGoods).Save(new PresetInfoEntity { ID = 501, Field2 = "碎石", Field10 = "1" }, "ID", 501);
            T_PLC_ProductBLL.Instance.Save(new T_PLC_ProductEntity { ID = 501, Code = "P501", GoodsId = "501", GoodsName = "石料" }, 501);
            var main = new MainRecorder();
            var goods = new GoodsSelectBLL(main.Main);
            goods.BeginSelect();

            // An unknown code shows the not-found message on the LED and leaves the selection
            // Ready with nothing chosen.
            goods.PLCSelect("P999");
            Assert.Contains("LedDisplay(未找到对应名称,,,,0)", main.Calls);
            Assert.False(goods.GoodsSelected);
            Assert.Equal(ActionStatus.Ready, goods.SelectStatus);

            goods.PLCSelect("P501");
            Assert.True(goods.GoodsSelected);
            Assert.Equal("碎石", goods.SelectedGoods.GoodsName); // the preset's name replaces the PLC table's
            Assert.Contains("LedDisplay(选择物料,碎石,请装车,,0)", main.Calls);
        }

        [Fact]
        public void GoodsPromptRepeatsEveryRepeatNumberOfCalls()
        {
            var main = new MainRecorder();
            var goods = new GoodsSelectBLL(main.Main);
            // With a repeat of 3, the prompt is shown on calls 0, 3 and 6 of the seven, so the LED
            // receives it three times.
            var prompted = Enumerable.Range(0, 7).Select(_ => goods.NotifyToSelect(3)).ToArray();
            Assert.Equal(new[] { true, false, false, true, false, false, true }, prompted);
            Assert.Equal(3, main.Calls.Count(c => c == "LedDisplay(请选择或扫描物料,,,,0)"));
        }

        [Fact]
        public void PicturesOfATicketAreFoundInItsDateFolders()
        {
            var root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "pics" + Guid.NewGuid().ToString("N"));
            // The folders run year, year-month and date under the root, which is the layout
            // GetPicturesBySerialNumber searches.
            var day = System.IO.Path.Combine(root, "2024", "202401", "20240105");
            System.IO.Directory.CreateDirectory(day);
            // Two pictures of serial 202401050012, one picture of another serial and a video of
            // the same serial: only the two images may be returned, so both the serial match and
            // the file type matter.
            foreach (var f in new[] { "202401050012_1.jpg", "202401050012_2.png", "202401050013_1.jpg", "202401050012.mp4" })
                System.IO.File.WriteAllText(System.IO.Path.Combine(day, f), "x");

            // The names are sorted so that the check does not depend on the order the search
            // returns them in.
            var pictures = PictureManager.GetPicturesBySerialNumber("202401050012", root).Select(System.IO.Path.GetFileName).OrderBy(n => n);
            Assert.Equal(new[] { "202401050012_1.jpg", "202401050012_2.png" }, pictures);
        }
    }
}
