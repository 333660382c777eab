using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ALVIMEX.Devices;
using ArcSoft.Pro;
using Stubs.Devices;
using Weighing;
using Xunit;

namespace Weighing.Tests
{
    public class DeviceTests
    {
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
            var lines = new[] { "粤A12345", "毛重 32.50吨" };
            // HikLed and LSLED's area frames go to port 10000 of the controller, KD8000 to its own port.
            using (var standIn = new DeviceStandIn(DeviceProtocol.Led))
            using (var kdStandIn = new DeviceStandIn(DeviceProtocol.KD8000Led))
            {
                standIn.Start(10000);
                Assert.True(new HikLed { IP = "127.0.0.1" }.DisplayLines(lines));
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
                Assert.Equal(new[] { "1:粤A12345", "2:毛重 32.50吨" }, Take(standIn, 2).Select(t => t.ToString()));

                var kd = new KD8000LED { IP = "127.0.0.1", Port = kdStandIn.Start() };
                Assert.True(kd.DisplayLines(new[] { "请上磅", "", "净重 12.3吨" }));
                // one connection per line, so the frames may arrive in any order
                var texts = Take(kdStandIn, 4).OrderBy(t => t.Line).ToList();
                Assert.Equal(new[] { "请上磅", " ", "净重 12.3吨", " " }, texts.Select(t => t.Text));
            }
        }

        [Fact]
        public void FaceClassesReportTheAbsentDevice()
        {
            var camera = new QYFaceCamera { IP = "127.0.0.1", Port = 8000 };
            Assert.False(camera.Open());
            Assert.False(camera.IsOnline);
            Assert.Equal(-1, camera.CameraId);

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
                for (int i = 0; i < 100 && !(System.IO.File.Exists(A) && System.IO.File.Exists(B)); i++) Thread.Sleep(50);
            }
            public void Dispose()
            {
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
                reader.CardIDReceived += (s, e) => byArgs = e.CardID;
                reader.Received += (s, id) => { byString = id; got.Set(); };
                reader.Run();
                for (int i = 0; i < 100 && !reader.Connected; i++) Thread.Sleep(50);
                reader.ReadCard();
                Assert.True(got.Wait(5000));
                Assert.Equal("00C0FFEE", byArgs);
                Assert.Equal("00C0FFEE", byString);
            }
        }
    }
}
