/*
 * Weighs through the main window while DeviceStandIn listeners sit where the settings rows point,
 * and checks what each device was sent or what the weighing saved: LED step texts, IO relay
 * commands, camera pictures, the axle count and the face engine's start. Most tests save a
 * settings row under a fixed id, weigh through Start and Weigh, then delete the row. The
 * constructor moves weighing to lane 7 and Dispose restores the previous lane, because
 * SysOptions.Instance is shared between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ArcSoft.Pro;
using Newtonsoft.Json.Linq;
using Stubs.Devices;
using Weighing.BLL;
using Weighing.Entity;
using Xunit;

namespace Weighing.Tests
{
    /// <summary>The devices of the settings rows at the main window's weighing steps.</summary>
    public class DeviceJobsTests : IDisposable
    {
        /// <summary>
        /// Holds the lane that was set before this test, which Dispose restores.
        /// </summary>
        readonly string lane;

        /// <summary>
        /// Serials of its own lane: GenSerialNumber counts on from the highest serial that contains the day and lane,
        /// another lane's too, so more records of the default lane can make another test's weighing draw a serial they hold.
        /// </summary>
        public DeviceJobsTests()
        {
            TestDatabases.Use();
            lane = SysOptions.Instance.LaneNum;
            SysOptions.Instance.LaneNum = "7";
        }

        public void Dispose() => SysOptions.Instance.LaneNum = lane;

        /// <summary>
        /// Logs in and builds a window with no customizer. The reader's weight events go to
        /// weighbridge 0 of the window, and the caller feeds its readings through the returned
        /// reader.
        /// </summary>
        static MainForm Start(out MeterReader meter)
        {
            MainWindowTests.LogIn();
            var main = new MainForm(null);
            var reader = new MeterReader("12", "02", "03", "0", "A", "0", "7", true);
            reader.WeightChanged += (s, e) => main.OnMeterWeight(0, e);
            main.Initialize();
            meter = reader;
            return main;
        }

        /// <summary>One weigh of the truck with the plate; the truck drives off after it. Returns the serial number.</summary>
        static string Weigh(MainForm main, MeterReader meter, string plate, int weight)
        {
            main.SetFieldText(MainForm.FieldCarNumber, plate);
            MainWindowTests.Send(meter, weight, SysOptions.Instance.StableMinTimes + 1);
            Assert.True(main.Wighing());
            // The serial is taken before the zero readings that end the cycle.
            var sn = main.LastSerialNumber;
            MainWindowTests.Send(meter, 0, 3);
            return sn;
        }

        /// <summary>
        /// Seconds make the plate differ between runs, but two calls within the same second return
        /// the same plate.
        /// </summary>
        static string Plate(string prefix) => prefix + DateTime.Now.ToString("HHmmss");

        [Fact]
        public void WeighingStepsShowTheStepTextsAndTheStableWeightOnTheLedScreen()
        {
            using (var led = new DeviceStandIn(DeviceProtocol.Led))
            {
                led.Start(10000);
                TestDatabases.Use();
                // Area 1 takes text and area 2 the weight, and the step texts hold placeholders
                // that are filled from the weighing.
                Device_LedBLL.Instance.Save(new Device_LedEntity
                {
                    F_Id = 917, F_ScrrenName = "磅头屏", F_Enable = true, F_Model = "LS", F_IP = "127.0.0.1", IsTrafficLight = true,
                    Areas = "[{AreaId:1,Left:0,Top:0,Width:64,Height:16,ContentType:'文本'},{AreaId:2,Left:0,Top:16,Width:64,Height:16,ContentType:'重量'}]",
                    F_Step1Text = "请上磅 {car_number}", F_Step2Text = "净重 {jingzhong}", F_Step3Text = "一路顺风",
                }, 917);
                var plate = Plate("粤L");
                var texts = new List<string>();
                using (var main = Start(out var meter))
                {
                    Weigh(main, meter, plate, 25000);
                    Weigh(main, meter, plate, 9000);
                    while (led.Texts.TryTake(out var t, 1000)) texts.Add(t.ToString());
                }
                // The row is deleted before the assertion so that a failed comparison still leaves
                // no LED row behind.
                Device_LedBLL.Instance.Delete(r => r.F_Id == 917);
                // Each stable weight reaches area 2 before the step text reaches area 1. The
                // second weigh shows 25000 − 9000 = 16000 for {jingzhong} and then step 3, and the
                // "2:0" frames from the truck leaving are filtered out.
                Assert.Equal(new[] { "2:25000", "1:请上磅 " + plate, "2:9000", "1:净重 16000", "1:一路顺风" }, texts.Where(t => t != "2:0"));
            }
        }

        [Fact]
        public void GatesOpenThroughTheIOModuleAfterTheSecondWeigh()
        {
            using (var io = new DeviceStandIn(DeviceProtocol.IO))
            {
                TestDatabases.Use();
                NetPortBLL.Instance.Save(new NetPortEntity { id = 917, DeviceID = "IO", PortName = "IO1", Enble = true, IP = "127.0.0.1", Port = io.Start().ToString(), Model = "客户端" }, 917);
                var plate = Plate("粤M");
                var sent = new StringBuilder();
                using (var main = Start(out var meter))
                {
                    // Waits until the window has connected to the IO port, so that no relay frame
                    // is lost.
                    Assert.True(io.WaitForPeer(5000));
                    Weigh(main, meter, plate, 25000);
                    // The first weigh's frames are drained and dropped, so only the frames of the
                    // second weigh are compared.
                    while (io.Frames.TryTake(out _, 500)) { }
                    Weigh(main, meter, plate, 9000);
                    while (io.Frames.TryTake(out var frame, 1000)) sent.Append(Encoding.ASCII.GetString(frame));
                }
                NetPortBLL.Instance.Delete(r => r.id == 917);
                Assert.Equal("relay 1 on\r\nrelay 2 on\r\n", sent.ToString());
            }
        }

        /// <summary>
        /// The camera of weighbridge 1 (its WeighbridgeSetting row's CameraIp) takes a picture at each weigh of the main
        /// window and at a /api/weigh/weight weigh (AutoCapture); under PicturePath both picture lookups find them by the
        /// serial: the weighing's (/weight_information/GetPicture, each weigh's) and the plug-ins' (Customize.PictureManager).
        /// </summary>
        [Fact]
        public void PicturesOfTheMainWindowAndOfTheWeighingApiAreFoundByBothPictureLookups()
        {
            // AutoCapture is read first and written back in finally, because the ini file is
            // shared by all tests.
            var ini = new IniFile(GlobalVar.IniPath);
            var autoCapture = ini.Read("WeighApi", "AutoCapture");
            using (new ServicesTests.KeptOptions())
            {
                MainWindowTests.LogIn();
                SysOptions.Instance.PicturePath = Path.Combine(TestDatabases.Folder, "pictures");
                ini.Write("WeighApi", "AutoCapture", "true");
                WeighbridgeSettingBLL.Instance.Save(new WeighbridgeSettingEntity { ID = 917, Name = "1号磅", WeighbridgeNum = 1, CameraIp = "127.0.0.1", Enable = true }, 917);
                try
                {
                    RootFolderCustomizerTests.WithMainWindow(null, (main, post) =>
                    {
                        var plate = Plate("粤N");
                        string sn = null;
                        foreach (var weight in new[] { 25000, 9000 })
                        {
                            main.Reset();
                            main.SetFieldText(MainForm.FieldCarNumber, plate);
                            ServiceJobsTests.Stand(main, weight);
                            Assert.True(main.Wighing());
                            // Both weighs land on one ticket, so the first serial is kept, and it
                            // should hold two pictures.
                            sn = sn ?? main.LastSerialNumber;
                        }
                        main.Reset();
                        var apiPlate = Plate("粤R");
                        ServiceJobsTests.Stand(main, 31000);
                        Assert.Contains("success", post("/api/weigh/weight", "{\"weighNo\":\"1号磅\",\"plateNumber\":\"" + apiPlate + "\"}"));
                        // The API weigh is this plate's first, so its ticket is still incomplete
                        // and can be found by plate.
                        var apiSn = weight_informationBLL.Instance.GetIncompletedOrderByCarNumber(apiPlate).serial_number;
                        foreach (var (serial, weighs) in new[] { (sn, 2), (apiSn, 1) })
                        {
                            var found = JObject.Parse(post("/weight_information/GetPicture", serial))["Data"];
                            Assert.Equal(weighs, found.Count());
                            // Each picture comes back as base64, and its first two bytes must be
                            // FF D8, the JPEG start-of-image marker.
                            Assert.All(found, p => Assert.Equal(new byte[] { 0xFF, 0xD8 }, Convert.FromBase64String((string)p).Take(2)));
                            // The plug-in lookup expects one entry per serial whatever the number
                            // of weighs.
                            Assert.Single(global::Customize.PictureManager.GetPicturesBySerialNumber(serial));
                        }
                    });
                }
                finally
                {
                    WeighbridgeSettingBLL.Instance.Delete(r => r.ID == 917);
                    ini.Write("WeighApi", "AutoCapture", autoCapture);
                }
            }
        }

        [Fact]
        public void AxleCountOfTheAxleMeterIsSavedWithTheWeighing()
        {
            using (var axle = new DeviceStandIn(DeviceProtocol.Axle))
            {
                TestDatabases.Use();
                NetPortBLL.Instance.Save(new NetPortEntity { id = 37, Enble = true, IP = "127.0.0.1", Port = axle.Start().ToString(), Model = "客户端" }, 37);
                string sn;
                using (var main = Start(out var meter))
                {
                    Assert.True(axle.WaitForPeer(5000));
                    axle.SendAxle(6);
                    // The pause gives the axle count time to reach the window before the weigh.
                    System.Threading.Thread.Sleep(500);
                    sn = Weigh(main, meter, Plate("粤P"), 25000);
                }
                NetPortBLL.Instance.Delete(r => r.id == 37);
                Assert.Equal("6", weight_informationBLL.Instance.GetModelByNo(sn).VehicleAxle);
            }
        }

        [Fact]
        public void FaceOptionsStartTheFaceEngineWhichStopsAtTheRefusedActivation()
        {
            TestDatabases.Use();
            var opt = SysOptions.Instance;
            opt.FaceRecogEnabled = true;
            opt.FaceEngineAppId = "app-17";
            opt.FaceEngineSdkKey = "key-17";
            using (Start(out _))
            {
            }
            // The option is switched off before the assertions so later windows do not start the
            // engine. AppId shows that the options reached the engine, and IsInitialized shows
            // that it did not start.
            opt.FaceRecogEnabled = false;
            Assert.Equal("app-17", ArcFacePro.Instance.AppId);
            Assert.False(ArcFacePro.Instance.IsInitialized);
        }
    }
}
