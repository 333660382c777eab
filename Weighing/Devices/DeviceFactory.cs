/*
 * Builds the LED screens, axle-weight instruments, network IO modules and card readers from the
 * enabled rows of three settings tables, and starts each port device as soon as it is created.
 * DeviceFactory.Create fills one DeviceSet from the LED, NetPort and CommPort tables in that
 * order. A failure in one table is logged, and the remaining tables still load. DeviceSet then
 * sends display and traffic-light calls to every screen, and on Dispose it stops the port devices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALVIMEX.Device;
using ALVIMEX.Devices;
using Weighing.BLL;
using Weighing.Entity;

namespace Weighing.Devices
{
    /// <summary>
    /// 由设置表创建的设备：LED 屏（Device_Led）、轴重仪/网络IO（NetPort）、读卡器（CommPort/NetPort）。
    /// </summary>
    public class DeviceSet : IDisposable
    {
        public List<LedScreen> Leds { get; } = new List<LedScreen>();
        public List<AINetAxle> Axles { get; } = new List<AINetAxle>();
        public List<ZqwlIOHelper> IOModules { get; } = new List<ZqwlIOHelper>();
        public List<RFIDReader> CardReaders { get; } = new List<RFIDReader>();

        /// <summary>第一台读卡器（IMain.CardWriter）</summary>
        public RFIDReader CardReader => CardReaders.FirstOrDefault();

        /// <summary>所有屏显示同样的行；有一块屏成功即为 true。</summary>
        public bool LedDisplayLines(IEnumerable<string> lines, LEDColor color = LEDColor.Red, LedShowColorType showColorType = LedShowColorType.各行颜色不同)
        {
            // A null sequence becomes an empty array, so every screen receives the same
            // materialized lines.
            var arr = lines?.ToArray() ?? new string[0];
            var ok = false;
            foreach (var led in Leds)
                ok |= led.DisplayLines(arr, color, showColorType);
            return ok;
        }

        /// <summary>各屏显示自己第 step 步的模板文本（{字段} 取 values）。</summary>
        public bool LedDisplayStep(int step, IDictionary<string, string> values)
        {
            var ok = false;
            foreach (var led in Leds)
                ok |= led.DisplayStep(step, values);
            return ok;
        }

        /// <summary>交通灯方式的屏在“重量”区域显示重量。</summary>
        public void SetMeterWeight(string weight)
        {
            foreach (var led in Leds) led.SetMeterWeight(weight);
        }

        /// <summary>所有交通灯方式的屏同时红或绿。</summary>
        public void SetTrafficLight(bool isRed)
        {
            foreach (var led in Leds) led.SetTrafficLight(isRed);
        }

        /// <summary>
        /// IMain.TurnGreenLight：交通灯方式的屏按顺序为 1 号、2 号灯。
        /// </summary>
        public void TurnGreenLight(bool light1Green, bool light2Green)
        {
            // Only traffic-light screens are counted. With three such screens the third is left
            // unchanged, and with one screen only light1Green applies.
            var lights = Leds.Where(l => l.IsTrafficLight).ToList();
            for (int i = 0; i < lights.Count && i < 2; i++)
                lights[i].SetTrafficLight(!(i == 0 ? light1Green : light2Green));
        }

        public void Dispose()
        {
            // Axles are cast to PortDevice so the three lists join into one sequence. LED screens
            // are not stopped here.
            foreach (var d in Axles.Cast<PortDevice>().Concat(IOModules).Concat(CardReaders))
                d.Stop();
        }
    }

    /// <summary>
    /// 程序启动时调用 DeviceFactory.Create()：读取启用的设置行，创建并启动设备。
    /// </summary>
    public static class DeviceFactory
    {
        public static DeviceSet Create()
        {
            var set = new DeviceSet();
            // Each table load is wrapped by Try. Devices added before an exception stay in the
            // set, and the later tables still load.
            Try("Device_Led", () => AddLeds(set, Device_LedBLL.Instance.GetList()));
            Try("NetPort", () => AddNetPortDevices(set, NetPortBLL.Instance.GetList()));
            Try("CommPort", () => AddCommPortDevices(set, CommPortBLL.Instance.GetList()));
            return set;
        }

        public static void AddLeds(DeviceSet set, IEnumerable<Device_LedEntity> rows)
        {
            // A screen whose CreateAreas fails is still added to set.Leds.
            foreach (var row in rows.Where(r => r.F_Enable))
            {
                var led = new LedScreen(row);
                Try(row.F_ScrrenName, led.CreateAreas);
                set.Leds.Add(led);
            }
        }

        /// <summary>
        /// NetPort 行：id 37/38（AINetAxle.Init 的轴重仪行）或 DeviceID 为 Axle1/Axle2 → 轴重仪；
        /// DeviceID 为 IO → 网络IO；UHFReader1/2 → 网口读卡器。DeviceID 可写名称或 CommPortDeviceID 的数值。
        /// </summary>
        public static void AddNetPortDevices(DeviceSet set, IEnumerable<NetPortEntity> rows)
        {
            foreach (var row in rows.Where(r => r.Enble))
            {
                var kind = Kind(row.DeviceID);
                // Rows with id 37 or 38 become axle instruments whatever their DeviceID. Only the
                // row id is passed to InitAndRun.
                if (row.id == 37 || row.id == 38 || kind == CommPortDeviceID.Axle1 || kind == CommPortDeviceID.Axle2)
                {
                    var axle = new AINetAxle();
                    axle.InitAndRun(row.id);
                    set.Axles.Add(axle);
                }
                else if (kind == CommPortDeviceID.IO)
                {
                    var io = new ZqwlIOHelper();
                    io.InitAndRun(row.id);
                    set.IOModules.Add(io);
                }
                else if (kind == CommPortDeviceID.UHFReader1 || kind == CommPortDeviceID.UHFReader2)
                {
                    var reader = new MHReader(Convert.ToString(row.Model).Contains("服务"))
                    {
                        DeviceID = kind.ToString(),
                        DeviceName = row.PortName,
                        COMOrIP = row.IP,
                        BaudOrPort = int.TryParse(row.Port, out var port) ? port : 0,
                    };
                    reader.Run();
                    set.CardReaders.Add(reader);
                }
            }
        }

        /// <summary>
        /// CommPort 行：ID（或 DeviceID）为 UHFReader1/UHFReader2 → 串口读卡器（ComName、ComBaudrate）。
        /// </summary>
        public static void AddCommPortDevices(DeviceSet set, IEnumerable<CommPortEntity> rows)
        {
            foreach (var row in rows.Where(r => r.Enble))
            {
                // ID is checked first as a defined CommPortDeviceID value. DeviceID decides only
                // when ID is not defined.
                var kind = Enum.IsDefined(typeof(CommPortDeviceID), row.ID) ? (CommPortDeviceID)row.ID : Kind(row.DeviceID);
                if (kind == CommPortDeviceID.UHFReader1 || kind == CommPortDeviceID.UHFReader2)
                {
                    var reader = new MHReader(false)
                    {
                        DeviceID = kind.ToString(),
                        DeviceName = row.PortName,
                        COMOrIP = row.ComName,
                        BaudOrPort = int.TryParse(Convert.ToString(row.ComBaudrate), out var baud) ? baud : 9600,
                    };
                    reader.Run();
                    set.CardReaders.Add(reader);
                }
            }
        }

        private static CommPortDeviceID? Kind(object deviceId)
        {
            // Enum.TryParse also accepts numeric text that names no member, such as "99", so
            // IsDefined rejects it. Names match case-insensitively, and a null deviceId becomes
            // empty text, which fails to parse.
            return Enum.TryParse(Convert.ToString(deviceId), true, out CommPortDeviceID id) && Enum.IsDefined(typeof(CommPortDeviceID), id)
                ? id : (CommPortDeviceID?)null;
        }

        private static void Try(string what, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // Only the message is logged. The exception is swallowed, so Create returns a set
                // even when a table fails.
                LogHelper.Error($"创建设备失败({what}):{ex.Message}");
            }
        }
    }
}
