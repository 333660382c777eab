using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Weighing.BLL;
using Weighing.Comm;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>The stand-ins for outside libraries (stubs/), exercised through the project's own callers.</summary>
    public class StubsTests
    {
        private static int FreePort()
        {
            // Port 0 lets the system pick a free loopback port, which is read back and released
            // for the caller to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            var sw = Stopwatch.StartNew();
            // The condition is checked before the clock, so a condition that holds at the deadline
            // still returns true; it is polled every 20 ms.
            while (!condition())
            {
                if (sw.ElapsedMilliseconds > milliseconds) return false;
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>Debian's mosquitto on a loopback port, for one test; it can be stopped and started again on the
        /// same port.</summary>
        private sealed class Mosquitto : IDisposable
        {
            /// <summary>
            /// The config file is written once and reused by every Start, so a restart binds the
            /// same Port.
            /// </summary>
            private readonly string _conf;
            private Process _process;

            public Mosquitto()
            {
                Port = FreePort();
                _conf = Path.GetTempFileName();
                File.WriteAllText(_conf, $"listener {Port} 127.0.0.1\nallow_anonymous true\n");
                Start();
            }

            public int Port { get; }

            public void Start()
            {
                _process = Process.Start(new ProcessStartInfo("/usr/sbin/mosquitto", "-c " + _conf)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                });
                // Start returns only once a TCP connect to the port succeeds, or fails the test
                // after 5 s.
                Assert.True(WaitFor(() =>
                {
                    try
                    {
                        using (new TcpClient("127.0.0.1", Port)) return true;
                    }
                    catch (SocketException)
                    {
                        return false;
                    }
                }), "mosquitto did not start");
            }

            public void Stop()
            {
                // Waiting for the exit frees the port before a later Start binds it again.
                if (!_process.HasExited) _process.Kill();
                _process.WaitForExit();
            }

            public void Dispose()
            {
                Stop();
                File.Delete(_conf);
            }
        }

        [Fact]
        public void MqttHelperReconnectsBeforePublishingAfterTheBrokerRestarts()
        {
            using (var broker = new Mosquitto())
            {
                // Messages reported by the client are collected here and used as the failure text
                // of the assertions.
                var log = new ConcurrentQueue<string>();
                var mqtt = new MqttHelper { Ip = "127.0.0.1", Port = broker.Port, ClientId = "weighing-" + Guid.NewGuid().ToString("N") };
                var connected = new ManualResetEventSlim();
                mqtt.MqttMessage += (s, e) => log.Enqueue(e.Object as string);
                mqtt.Connected += (s, e) => connected.Set();
                mqtt.Start();
                Assert.True(connected.Wait(5000), string.Join("\n", log));
                broker.Stop();
                // The publish below must come after the client has seen the disconnect, so that
                // the reconnect happens within the publish.
                Assert.True(WaitFor(() => !mqtt.IsConnected), "the client did not notice the broker going away");
                broker.Start();

                mqtt.Publish("weigh/2", "after restart");

                // The client reports its own publish through MqttMessage, so this text in the log
                // shows the message was sent after the restart.
                Assert.True(WaitFor(() => log.Any(l => l != null && l.Contains("发布数据 after restart"))), string.Join("\n", log));
                Assert.True(mqtt.IsConnected);

                // Without a publish, the client connects again by itself once the broker is back.
                broker.Stop();
                Assert.True(WaitFor(() => !mqtt.IsConnected), "the client did not notice the broker going away");
                broker.Start();
                // This wait is allowed 20 s because the client reconnects on its own schedule,
                // without a publish to trigger it.
                Assert.True(WaitFor(() => mqtt.IsConnected, 20000), string.Join("\n", log));
                mqtt.Stop();
            }
        }

        [Fact]
        public void OssHelperPutsTheFileWithTheOssSignature()
        {
            var port = FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            string method = null, path = null, authorization = null, expected = null, body = null;
            var server = new Thread(() =>
            {
                // The thread serves exactly one request, records what came in and closes the
                // response.
                var ctx = listener.GetContext();
                var req = ctx.Request;
                method = req.HttpMethod;
                path = req.Url.AbsolutePath;
                authorization = req.Headers["Authorization"];
                body = new StreamReader(req.InputStream).ReadToEnd();
                // The string to sign has the OSS header form: method, an empty Content-MD5,
                // content type, Date and the resource path, one per line.
                var toSign = $"{req.HttpMethod}\n\n{req.ContentType}\n{req.Headers["Date"]}\n{req.Url.AbsolutePath}";
                using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes("secret")))
                {
                    // The expected header is "OSS " + access key id + ":" + Base64 of the
                    // HMAC-SHA1 of that string, keyed with the secret.
                    expected = "OSS keyid:" + Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(toSign)));
                }
                ctx.Response.AddHeader("ETag", "\"e1\"");
                ctx.Response.Close();
            });
            server.Start();
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            File.WriteAllText(file, "picture");
            try
            {
                var oss = new OssHelper("keyid", "secret", null);
                // The endpoint is fixed to Aliyun in OssHelper; the test points its client at the local listener.
                typeof(OssHelper).GetField("client", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(oss, new Aliyun.OSS.OssClient($"http://127.0.0.1:{port}", "keyid", "secret", null));

                oss.Upload(@"2024\05\A-1.jpg", file);

                // Joining the server thread makes the captured variables safe to read.
                Assert.True(server.Join(5000));
                Assert.Equal("PUT", method);
                // Backslashes become slashes and dashes underscores; the bucket is syspicture.
                Assert.Equal("/syspicture/2024/05/A_1.jpg", path);
                Assert.Equal(expected, authorization);
                Assert.Equal("picture", body);
            }
            finally
            {
                listener.Close();
                File.Delete(file);
            }
        }

        [Fact]
        public void VoiceHelperSpeaksThroughEspeakToTheWaveFileSetting()
        {
            var wav = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wav");
            // The environment variable names the wave file that VoiceHelper writes to.
            Environment.SetEnvironmentVariable("SPEECH_OUTPUT_WAV", wav);
            try
            {
                ALVIMEX.Device.VoiceHelper.Instance.Speak("京A12345 请下磅");

                var bytes = File.ReadAllBytes(wav);
                // A WAV file starts with "RIFF" at byte 0 and "WAVE" at byte 8.
                Assert.Equal("RIFF", Encoding.ASCII.GetString(bytes, 0, 4));
                Assert.Equal("WAVE", Encoding.ASCII.GetString(bytes, 8, 4));
                Assert.True(bytes.Length > 10000, "no speech in " + wav);
            }
            finally
            {
                // Clearing the variable keeps later speech out of the deleted file.
                Environment.SetEnvironmentVariable("SPEECH_OUTPUT_WAV", null);
                File.Delete(wav);
            }
        }
    }
}
