using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ALVIMEX.Devices;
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
        public void HikLedLinesArriveAsGbkAreasOnPort10000()
        {
            using (var standIn = new DeviceStandIn(DeviceProtocol.Led))
            {
                standIn.Start(10000);
                var led = new HikLed { IP = "127.0.0.1" };
                Assert.True(led.DisplayLines(new[] { "粤A12345", "毛重 32.50吨" }));
                var texts = Take(standIn, 4);
                Assert.Equal(new[] { "粤A12345", "毛重 32.50吨", " ", " " }, texts.Select(t => t.Text));
                // lines alternate green (2) and red (1)
                Assert.Equal(new[] { 2, 1, 2, 1 }, texts.Select(t => t.Color));
            }
        }

        [Fact]
        public void Kd8000LedSendsOneCrcCheckedFramePerLine()
        {
            using (var standIn = new DeviceStandIn(DeviceProtocol.KD8000Led))
            {
                var led = new KD8000LED { IP = "127.0.0.1", Port = standIn.Start() };
                Assert.True(led.DisplayLines(new[] { "请上磅", "", "净重 12.3吨" }));
                // one connection per line, so the frames may arrive in any order
                var texts = Take(standIn, 4).OrderBy(t => t.Line).ToList();
                Assert.Equal(new[] { "请上磅", " ", "净重 12.3吨", " " }, texts.Select(t => t.Text));
                Assert.Equal(new[] { 1, 2, 3, 4 }, texts.Select(t => t.Line));
            }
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
