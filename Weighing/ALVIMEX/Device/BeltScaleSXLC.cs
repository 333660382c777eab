/*
 * Talks to a belt scale meter over a Modbus RTU style protocol, through a serial port, a socket
 * client, or both. Callers use the shared instance. SendCommand builds one request per meter
 * address: a read of six registers, or a single-coil write for zeroing. Each frame is written on
 * its own background thread, and SXLCAfterSended fires after each write. Replies are handed back
 * to ReceivedData, which checks the CRC and decodes accumulation, speed and flow. The same CRC
 * routine serves both frame building and reply checking, with the low byte first.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using Weighing;
using Weighing.SocketUtil;
using System.Threading;
using System.Linq;


namespace ALVIMEX.Device
{
    public class BeltScaleSXLC
    {
        private BeltScaleSXLC() { }

        static BeltScaleSXLC _meterSXLC;

        /// <summary>
        /// Created on the first read of MeterSXLC; the constructor is private, so this is how the
        /// instance is obtained.
        /// </summary>
        public static BeltScaleSXLC MeterSXLC
        {
            get
            {
                if (_meterSXLC == null)
                {
                    _meterSXLC = new BeltScaleSXLC();
                }
                return _meterSXLC;
            }
        }

        /// <summary>
        /// 接收时处理，返回数据中包含仪表地址，接收时得到仪表地址
        /// </summary>
        /// <param name="receiveddata"></param>
        /// <param name="weighbridgeIndex">单个串口接多个地址称，根据仪表地址找到仪表</param>
        /// <returns></returns>
        public double ReceivedData(byte[] receiveddata, out int weighbridgeIndex)
        {
            // -1 is the value returned when the reply is too short, fails its CRC, or throws.
            double accTotalWeight = -1;
            weighbridgeIndex = 0;
            try
            {
                if (receiveddata.Length != 0)
                {
                    // The first byte of a reply is the meter address, so on a shared port it tells
                    // which meter answered; it is set even when the frame later fails the CRC.
                    weighbridgeIndex = receiveddata[0];
                }
                Dictionary<string, double> receivedmassdic = ReceivedData(receiveddata);
                if (receivedmassdic != null)
                {
                    // The other overload always fills this key, so a rejected frame yields -1
                    // here.
                    accTotalWeight = receivedmassdic["accumulation"];
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(string.Format("山西力创皮带称取数据报错：{0},仪表:{1}", ex.Message, weighbridgeIndex));
            }

            return accTotalWeight;
        }

        /// <summary>
        /// 返回流量，速度，累积
        /// </summary>
        /// <param name="receiveddata"></param>
        /// <returns></returns>
        public Dictionary<string, double> ReceivedData(byte[] receiveddata)
        {
            // All three keys start at -1 so callers can index them without checking and see -1 for
            // a rejected frame.
            Dictionary<string, double> receivedmassdic = new Dictionary<string, double>();
            receivedmassdic.Add("accumulation", -1);
            receivedmassdic.Add("speed", -1);
            receivedmassdic.Add("flow", -1);

            // 17 bytes = address, function, byte count, 12 data bytes (three 4-byte values) and 2
            // CRC bytes, matching a read of six registers; bytes after the 17th are ignored and
            // bytes 1 and 2 are not checked.
            if (receiveddata == null || receiveddata.Length < 17)
            {
                return receivedmassdic;
            }
            // The CRC covers bytes 0 to 14 and is sent low byte first, at index 15, then the high
            // byte at 16.
            ushort tcrc = this.CRC(receiveddata, 15);
            byte crcLo = (byte)(tcrc & (0xFF));
            byte crcHi = (byte)((tcrc & (0xFF00)) >> 8);
            if (crcLo != receiveddata[15] || crcHi != receiveddata[16])
            {
                return receivedmassdic;
            }

            //累积
            var tbs1 = receiveddata.Skip(3).Take(4).Reverse().ToArray();
            //速度
            var tbs2 = receiveddata.Skip(7).Take(4).Reverse().ToArray();
            //流量
            var tbs4 = receiveddata.Skip(11).Take(4).Reverse().ToArray();
            // Example: accumulation bytes 00 00 30 39 reverse to 39 30 00 00, giving 12345, scaled
            // to 12.345; speed is scaled by 0.1 and flow by 0.001.
            receivedmassdic["accumulation"] = BitConverter.ToInt32(tbs1, 0) * 0.001;
            receivedmassdic["speed"] = BitConverter.ToInt32(tbs2, 0) * 0.1;
            receivedmassdic["flow"] = BitConverter.ToInt32(tbs4, 0) * 0.001;
            return receivedmassdic;
        }

        // 读寄存器04H（累积/速度/流量）
        public byte[] GetWeightCommand(byte address, StartAddress startAddress)
        {
            // Frame: address, function 04 (read input registers), start register high byte 0 and
            // low byte from GetStartAddress, count 6 registers (12 data bytes), then CRC low and
            // high; e.g. address 1 with H0008 gives 01 04 00 08 00 06 plus CRC.
            byte[] sendData = new byte[8];
            sendData[0] = address;
            sendData[1] = 0x04;
            sendData[2] = 0;
            sendData[3] = this.GetStartAddress(startAddress);
            sendData[4] = 0;
            sendData[5] = 0x06;
            ushort crc = CRC(sendData, 6);
            sendData[6] = CRCHL(crc, false);
            sendData[7] = CRCHL(crc, true);
            return sendData;
        }

        // 重量清零
        // 示例:03 05 20 02 FF 00 2C 6A重量清零
        public byte[] GetZeroCommand(byte address, byte addressL, byte addressH = 32 /*hex 20*/)
        {
            // Function 05 writes a single coil at addressH:addressL and FF 00 switches it on; with
            // the default high byte 0x20 and the low byte 4 passed by SendCommand, the coil is
            // 0x2004.
            byte[] sendData = new byte[8];
            sendData[0] = address;
            sendData[1] = 0x05;
            sendData[2] = addressH;
            sendData[3] = addressL;
            sendData[4] = 0xFF;
            sendData[5] = 0x00;
            ushort crc = CRC(sendData, 6);
            sendData[6] = CRCHL(crc, false);
            sendData[7] = CRCHL(crc, true);
            return sendData;
        }

        /// <summary>
        /// 发送命令给皮带秤
        /// </summary>
        /// <param name="sp"></param>
        /// <param name="sc"></param>
        /// <param name="addresses"></param>
        /// <param name="commandType"></param>
        public void SendCommand(SerialPort sp, SocketClient sc, byte[] addresses, CommandType commandType)
        {
            // Any type other than Zero reads weights, always starting at register 0x08.
            if (commandType == CommandType.Zero)
            {
                SendZeroCommand(sp, sc, addresses, 4);
                return;
            }
            SendWeightCommand(sp, sc, addresses, StartAddress.H0008);
        }
        /// <summary>
        /// 发请求清零
        /// </summary>
        /// <param name="sp"></param>
        /// <param name="sc"></param>
        /// <param name="addresses"></param>
        /// <param name="zeroAddress"></param>
        public void SendZeroCommand(SerialPort sp, SocketClient sc, byte[] addresses, byte zeroAddress)
        {
            string msg = "";
            try
            {
                // The 200 ms pause comes before each frame on the caller's thread, so n addresses
                // block the caller about n × 200 ms; it spaces out thread starts, while the writes
                // themselves run on their own threads.
                foreach (byte addr in addresses)
                {
                    Thread.Sleep(200);
                    byte[] sendData = GetZeroCommand(addr, zeroAddress);
                    if (sendData != null)
                    {
                        // msg keeps the last frame built so the error log can show it.
                        msg = BitConverter.ToString(sendData).Replace(" - ", " ");
                        SendCommandThread(sp, sc, sendData);
                    }
                    else
                    {
                        LogHelper.Debug("山西力创取到要发送清零指令为null");
                    }
                }
            }
            catch (Exception ex)
            {

                LogHelper.Error(string.Format("山西力创皮带称发数据报错：{0},发送清零数据：{1},仪表:{2}", ex.Message, msg, addresses.ToInt32()));
            }
        }
        /// <summary>
        /// 发送请求取数据
        /// </summary>
        /// <param name="sp"></param>
        /// <param name="sc"></param>
        /// <param name="addresses">仪表地址数组</param>
        public void SendWeightCommand(SerialPort sp, SocketClient sc, byte[] addresses, StartAddress startAddress)
        {
            string msg = "";
            try
            {
                // Same pacing as SendZeroCommand: one read request per meter address, each handed
                // to its own thread.
                foreach (byte addr in addresses)
                {
                    Thread.Sleep(200);
                    byte[] sendData = GetWeightCommand(addr, startAddress);
                    if (sendData != null)
                    {
                        msg = BitConverter.ToString(sendData).Replace(" - ", " ");
                        SendCommandThread(sp, sc, sendData);
                    }
                    else
                    {
                        LogHelper.Debug("山西力创取到要发送取重量指令为null");
                    }

                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(string.Format("山西力创皮带称发数据报错：{0},发送取重量数据：{1},仪表:{2}", ex.Message, msg, addresses.ToInt32()));
            }
        }

        public  void SendCommandThread(SerialPort sp, SocketClient sc, byte[] addresses)
        {
            // The parameter holds a frame, not meter addresses; the thread is a background thread
            // so it does not keep the process alive, and its exceptions are caught inside
            // SendCommand.
            Thread pptSendThrd = new Thread(() =>
            {
                SendCommand(sp, sc, addresses);
            })
            { IsBackground = true };
            pptSendThrd.Start();
        }
        public delegate void SXLCAfterSendedHandle(byte[] data);
        /// <summary>
        /// Raised on the sending background thread with the frame bytes, after the write attempts,
        /// even when the port was closed and no socket was connected; handlers run on that thread.
        /// </summary>
        public event SXLCAfterSendedHandle SXLCAfterSended;
        /// <summary>
        /// 发送指令
        /// </summary>
        /// <param name="sp"></param>
        /// <param name="sc"></param>
        /// <param name="sendData">要发送的数据</param>
        protected void SendCommand(SerialPort sp, SocketClient sc, byte[] sendData)
        {
            string sendstring = "";
            try
            {
                sendstring = BitConverter.ToString(sendData).Replace(" - ", " ");
                if (SysOptions.Instance.SaveDebugLog)
                {
                    LogHelper.Debug("山西力创准备发送指令:" + sendstring);
                }
                // sp must not be null: a null port throws here, skipping the socket send and the
                // event, and the catch only logs it; when both are available the frame goes to the
                // port and the socket.
                if (sp.IsOpen)
                {
                    sp.Write(sendData, 0, sendData.Length);
                }
                if (sc != null && sc.Connected)
                {
                    sc.Send(sendData);
                }
                if (SXLCAfterSended != null)
                {
                    SXLCAfterSended(sendData);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("山西力创皮带称发数据报错：" + ex.Message + ",发送数据：" + sendstring);
            }



        }

        #region 私有方法
        /// <summary>
        /// Splits a CRC into the byte the frame needs; frames place the low byte first, then the
        /// high byte.
        /// </summary>
        private byte CRCHL(ushort crc, bool isHigh)
        {
            if (isHigh)
            {
                return (byte)((crc & 0xFF00) >> 8);
            }
            else
            {
                return (byte)(crc & 0x00FF);
            }
        }

        /// <summary>
        /// CRC-16 as used by Modbus RTU: start at 0xFFFF, XOR in each byte, then for eight
        /// bit-steps shift right and XOR with the reflected polynomial 0xA001 when the shifted-out
        /// bit was 1; only the first nLength bytes are covered.
        /// </summary>
        private ushort CRC(byte[] buf, int nLength)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < nLength; i++)
            {
                crc ^= buf[i];
                for (int j = 0; j < 8; j++)
                {
                    if ((Convert.ToBoolean(crc & 0x01)))
                    {
                        crc >>= 1;
                        crc &= 0x7FFF;
                        crc ^= 0xA001;
                    }
                    else
                    {
                        crc >>= 1;
                        crc &= 0x7FFF;
                    }
                }
            }
            return (crc);
        }

        /// <summary>
        /// 起始地址
        /// </summary>
        /// <param name="addr"></param>
        /// <returns></returns>
        public byte GetStartAddress(StartAddress addr)
        {
            // Each enum value n maps to register 2n, e.g. H000a (5) to 0x0a; an unlisted value
            // gives 0; only the low byte is returned, the frame's high byte being 0.
            byte ret = 0;
            switch (addr)
            {
                case StartAddress.H0000:
                    ret = 0x00;
                    break;
                case StartAddress.H0002:
                    ret = 0x02;
                    break;
                case StartAddress.H0004:
                    ret = 0x04;
                    break;
                case StartAddress.H0006:
                    ret = 0x06;
                    break;
                case StartAddress.H0008:
                    ret = 0x08;
                    break;
                case StartAddress.H000a:
                    ret = 0x0a;
                    break;
                case StartAddress.H000c:
                    ret = 0x0c;
                    break;
                case StartAddress.H000e:
                    ret = 0x0e;
                    break;
                case StartAddress.H0010:
                    ret = 0x10;
                    break;
                case StartAddress.H0012:
                    ret = 0x12;
                    break;
                case StartAddress.H0014:
                    ret = 0x14;
                    break;
                case StartAddress.H0016:
                    ret = 0x16;
                    break;
                case StartAddress.H0018:
                    ret = 0x18;
                    break;
                case StartAddress.H001a:
                    ret = 0x1a;
                    break;
                default:
                    break;
            }
            return ret;
        }

        #endregion

        #region Helper

        public enum CommandType
        {
            Weight = 0, Zero = 1
        }

        /// <summary>
        /// 起始地址
        /// </summary>
        public enum StartAddress
        {
            /// <summary>
            /// Values are ordinals, not register numbers; GetStartAddress converts them.
            /// </summary>
            H0000 = 0, H0002 = 1, H0004 = 2, H0006 = 3, H0008 = 4, H000a = 5, H000c = 6,
            H000e = 7, H0010 = 8, H0012 = 9, H0014 = 10, H0016 = 11, H0018 = 12, H001a = 13
        }

        #endregion
    }
}
