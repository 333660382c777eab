/*
 * Sums net weights from stored weighing records and sends them over a serial port as a fixed
 * 12-byte frame. On each timer call, the daily and cumulative totals are queried through
 * weight_informationBLL, converted to the fixed gram unit and clamped into uint fields. The totals
 * are then packed with a CRC-16/MODBUS checksum and written to the port, which is opened with the
 * saved options if it is not already open. The two total fields are shared state, so they must be
 * refreshed before the packet is built from them. Send and open failures are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Windows.Forms;
using Weighing;
using Weighing.Entity;
using Weighing.BLL;

namespace Customize.SerialPacketAdapter
{
    /// <summary>
    /// 串口数据包对接
    /// </summary>
    [CustomizeKey("508C6CAF-E8DA-44BD-A3E4-315D53CC911F", "串口数据包对接")]
    public class SerialPacketAdapter: Customizer
    {
        /// <summary>
        /// Lazily created shared instance; because the constructor is public, instances made
        /// directly with new do not go through it.
        /// </summary>
        private static SerialPacketAdapter _instance;

        private readonly static object _objLock = new object();

        /// <summary>
        /// Starts with default port settings; ConnSerialPort overwrites its name and framing from
        /// the SPApt_ options before opening it.
        /// </summary>
        private SerialPort _serialPort = new SerialPort();

        private weight_informationBLL weightInfoBLL = weight_informationBLL.Instance;

        /// <summary>
        /// 单位（固定） g / kg
        /// </summary>
        private string unit = "g";

        /// <summary>
        /// Totals in the unit held by `unit`; each is overwritten by its query method and read when
        /// the packet is built, so both hold the values from the latest send.
        /// </summary>
        private uint todayNetWeightTotal;
        private uint totalNetWeight;

        public SerialPacketAdapter()
        {
        }

        public SerialPort SerialPort
        {
            get { return _serialPort; }
            set { _serialPort = value; }
        }

        public static SerialPacketAdapter Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once an instance exists,
                // and the inner test stops two threads that both passed the outer test from each
                // creating one.
                if (_instance == null)
                {
                    lock (_objLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new SerialPacketAdapter();
                        }
                    }
                }
                return _instance;
            }
        }


        /// <summary>
        /// 串口号
        /// </summary>
        [Option("SPApt_SerialPort")]
        public string SPApt_SerialPort { get; set; } = string.Empty;
        /// <summary>
        /// 波特率
        /// </summary>
        [Option("SPApt_BaudRate")]
        public string SPApt_BaudRate { get; set; } = "9600";
        /// <summary>
        /// 数据位
        /// </summary>
        [Option("SPApt_DataBits")]
        public string SPApt_DataBits { get; set; } = "8";
        /// <summary>
        /// 停止位
        /// </summary>
        [Option("SPApt_StopBits")]
        public string SPApt_StopBits { get; set; } = "One";
        /// <summary>
        /// 奇偶校验
        /// </summary>
        [Option("SPApt_Parity")]
        public string SPApt_Parity { get; set; } = "None";

        /// <summary>
        /// A new options form is created on every read of this property.
        /// </summary>
        public override Form SettingForm => new SerialPacketAdapterOptions();


        /// <summary>
        /// 定时器执行方法
        /// </summary>
        protected override void OnTimer()
        {
            // Each call re-queries both totals and writes one packet; any exception from the send
            // escapes to the caller.
            FetchDataAndSendSerialPacket();
        }

        /// <summary>
        /// CRC16 MODBUS校验
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="length">参与校验的长度</param>
        private ushort Crc16Modbus(byte[] data, int length)
        {
            // CRC-16/MODBUS: start at 0xFFFF, xor each byte into the low bits, then shift right
            // eight times, xoring 0xA001 whenever the dropped bit was 1; with length 0 the result
            // stays 0xFFFF.
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 1) == 1)
                        crc = (ushort)((crc >> 1) ^ 0xA001);
                    else
                        crc >>= 1;
                }
            }
            return crc;
        }

        /// <summary>
        /// 获取当天净重总和数据
        /// </summary>
        private void GetDailyTotalNetWeight()
        {
            DateTime currentTimeDate = DateTime.Now;
            currentTimeDate = currentTimeDate.Date;
            // For a call at 14:30, the window runs from 00:00:00 to 23:59:59 of the same day,
            // passed to the query as formatted text.
            string startTime = currentTimeDate.ToString("yyyy-MM-dd HH:mm:ss");
            currentTimeDate = DateTime.Now.Date;
            currentTimeDate = currentTimeDate.AddDays(1).AddSeconds(-1);
            string endTime = currentTimeDate.ToString("yyyy-MM-dd HH:mm:ss");
            LogHelper.Customize($"startTime: {startTime}  -  endTime: {endTime}");

            List<weight_informationEntity> weightList = weight_informationBLL.Instance.GetWeighingList(startTime, endTime);
            // An empty list sums to 0, which the clamp below keeps as 0.
            decimal sumToday = weightList.Sum(v => ConvertByUnit(v));
            // Clamp into uint: negative sums become 0, sums at or above 4,294,967,295 become
            // uint.MaxValue, and anything else is truncated, so 1234.9 becomes 1234.
            todayNetWeightTotal = sumToday <= 0 ? 0u : sumToday >= uint.MaxValue ? uint.MaxValue : (uint)sumToday;

        }
        /// <summary>
        /// 获取系统累计至今所有净重总和数据
        /// </summary>
        private void GetTotalNetWeight()
        {
            // A fixed start date marks the beginning of the cumulative range, so records before it
            // are not counted; the end is today at 23:59:59, as in the daily window.
            DateTime currentTimeDate1 = new DateTime(2025, 1, 1, 0, 0, 0, DateTimeKind.Local);
            string startTime1 = currentTimeDate1.ToString("yyyy-MM-dd HH:mm:ss");
            DateTime endTimeDate1 = DateTime.Now;
            endTimeDate1 = endTimeDate1.Date.AddDays(1).AddSeconds(-1);
            string endTime1 = endTimeDate1.ToString("yyyy-MM-dd HH:mm:ss");
            LogHelper.Customize($"startTime: {startTime1}  -  endTime: {endTime1}");
            List<weight_informationEntity> weightListAll = weight_informationBLL.Instance.GetWeighingList(startTime1, endTime1);
            decimal sumAll = weightListAll.Sum(v => ConvertByUnit(v));
            // Same clamp as the daily total.
            totalNetWeight = sumAll <= 0 ? 0u : sumAll >= uint.MaxValue ? uint.MaxValue : (uint)sumAll;
        }


        /// <summary>
        /// 创建MODBUS数据包
        /// </summary>
        /// <param name="dailyNetWeight">当天净重数据值</param>
        /// <param name="cumulativeNetWeight">至今累计净重数据值</param>
        /// <returns></returns>
        public byte[] CreateSerialDataPacket(uint dailyNetWeight, uint cumulativeNetWeight)
        {
            //组装命令发送的数据（数值转二进制数组）
            byte[] data = new byte[]
            {
                //ASCII 就是 STX (Start of Text)
                0x02,// 开始符为包头 到日统计总重 为主体内容 后面为CRC添加 结束符为包尾
                //todayNetWeight
                (byte)(dailyNetWeight >> 24),
                (byte)(dailyNetWeight >> 16),
                (byte)(dailyNetWeight >> 8),
                (byte)dailyNetWeight,
                //totalNetWeight
                (byte)(cumulativeNetWeight >> 24),
                (byte)(cumulativeNetWeight >> 16),
                (byte)(cumulativeNetWeight >> 8),
                (byte)cumulativeNetWeight,
                0,  // crc Lo
                0,  // crc Hi
                //ASCII 就是 ETX (End of Text)
                0x03// 结束符
            };
            //截取 crc
            var dataCrc = new byte[9];
            // Frame layout: index 0 is STX, 1–4 the daily total big-endian, 5–8 the cumulative
            // total big-endian, 9–10 the CRC and 11 ETX. The CRC covers only the first nine bytes,
            // STX included; for example, a daily total of 1500 gives bytes 00 00 05 DC at indexes
            // 1–4.
            Array.Copy(data, 0, dataCrc, 0, 9);
            //CRC添加
            var res = Crc16Modbus(dataCrc.ToArray(), dataCrc.Length);
            // The CRC is stored low byte first, so 0x1234 puts 34 at index 9 and 12 at index 10.
            data[9] = (byte)(res); // crc Lo
            data[10] = (byte)(res >> 8);  // crc Hi

            return data;
        }

        /// <summary>
        /// 获取和发送MODBUS数据包
        /// </summary>
        private void FetchDataAndSendSerialPacket()
        {
            // Both totals are queried first because CreateSerialDataPacket is passed the fields
            // these calls set.
            try
            {
                //获取当天净重总和数据
                GetDailyTotalNetWeight();
                //获取系统累计至今所有净重总和数据
                GetTotalNetWeight();

                //创建MODBUS数据包
                byte[] packetData = CreateSerialDataPacket(todayNetWeightTotal, totalNetWeight);

                // The port is opened lazily here with the saved options (ConnSerialPort applies them).
                if (!SerialPort.IsOpen)
                    ConnSerialPort();

                SerialPort.Write(packetData, 0, packetData.Length);

                LogHelper.Customize($"串口{SerialPort.PortName}写入数据成功");
            }
            catch (Exception ex)
            {
                LogHelper.Error($"发送数据错误{ex.Message}");
                // The bare throw keeps the original stack trace so the caller still sees the
                // failure.
                throw;
            }
        }

        /// <summary>
        /// 将指定数据由串口发送（参考用例）
        /// </summary>
        public void Test_FetchDataAndSendSerialPacket(uint todayNetWeightTotal, uint totalNetWeight)
        {
            // Sends caller-supplied totals instead of queried ones, and opens the port with
            // whatever settings it currently has, without reapplying the SPApt_ options.
            try
            {
                //创建MODBUS数据包
                byte[] packetData = CreateSerialDataPacket(todayNetWeightTotal, totalNetWeight);

                if (!SerialPort.IsOpen)
                    SerialPort.Open();

                SerialPort.Write(packetData, 0, packetData.Length);

                LogHelper.Customize($"串口{SerialPort.PortName}写入数据成功");
            }
            catch (Exception ex)
            {
                LogHelper.Error($"发送数据错误{ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        public void ConnSerialPort()
        {
            try
            {
                // PortName cannot be changed while the port is open, so an open port is closed
                // before the settings are reapplied.
                if (SerialPort.IsOpen)
                    SerialPort.Close();
                SerialPort.PortName = SPApt_SerialPort;
                // int.Parse throws on a non-numeric baud rate or data-bits string; the catch below
                // logs that exception and rethrows it.
                SerialPort.BaudRate = int.Parse(SPApt_BaudRate);
                SerialPort.DataBits = int.Parse(SPApt_DataBits);
                // Unrecognised stop-bits or parity names fall back to One and None instead of
                // failing.
                SerialPort.StopBits = Enum.TryParse(SPApt_StopBits, out StopBits stopBits) ? stopBits : StopBits.One;
                SerialPort.Parity = Enum.TryParse(SPApt_Parity, out Parity parity) ? parity : Parity.None;

                if (!SerialPort.IsOpen)
                    SerialPort.Open();

                if (SerialPort.IsOpen)
                    LogHelper.Customize($"串口{SerialPort.PortName}打开成功");
            }
            catch (Exception ex)
            {
                // If the failure happened before PortName was assigned, the logged name is the
                // previous one.
                LogHelper.Error($"{SerialPort.PortName}串口错误请检查{ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// 净重单位转换
        /// </summary>
        /// <param name="weightDetail">称重记录</param>
        private decimal ConvertByUnit(weight_informationEntity weightDetail)
        {
            //如果称重记录单位是kg(千克)，系数单位是g(克)，则转换为G
            if (weightDetail.unit1?.ToLower() == "kg" && this.unit?.ToLower() == "g")
            {
                // A kg record with a gram target is scaled up, so 2.5 kg becomes 2500; a null
                // net_weight counts as 0.
                return weightDetail.net_weight.GetValueOrDefault() * 1000;
            }

            //如果称重记录单位是g(克)，系数单位是kg(千克)，则转换为KG
            if (weightDetail.unit1?.ToLower() == "g" && this.unit?.ToLower() == "kg")
            {
                // A g record with a kg target is scaled down; decimal division keeps the fraction,
                // so 2500 g becomes 2.5.
                return weightDetail.net_weight.GetValueOrDefault() / 1000;
            }

            // Any other pairing, including a null or unrecognised unit1, returns the weight
            // unchanged.
            return weightDetail.net_weight.GetValueOrDefault();
        }
    }
}
