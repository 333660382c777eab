/*
 * Drives a networked LED board that takes each text line as its own command frame. DisplayLines
 * turns up to four lines into draw-info payloads with LedTextDataPack and wraps each with
 * FramePack, which adds a six-byte header and a CRC-16 trailer from Crc16. It hands the frames to
 * SendData, which opens a TCP connection to every comma-separated address in IP on Port.
 * IsSpecialVer only changes the second header byte of each frame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Weighing;

namespace ALVIMEX.Devices
{
    public class KD8000LED
    {
        public int Width { get; set; } = 64;
        public int Height { get; set; } = 64;

        public KD8000LED() { }

        public string IP { get; set; }
        public int Port { get; set; }
        public bool IsSpecialVer { get; set; } = false;

        /// <summary>
        /// Writes data unchanged to each address in IP over its own connection. A failed address is
        /// logged and the rest are still tried, and the result is false if any address failed.
        /// </summary>
        public bool SendData(byte[] data)
        {
            try
            {
                bool allSent = true;
                foreach (var ip in this.IP.Split(','))
                {
                    try
                    {
                        using (var tcpClient = new TcpClient())
                        {
                            tcpClient.Connect(ip, this.Port);

                            using (NetworkStream stream = tcpClient.GetStream())
                            {
                                stream.Write(data, 0, data.Length);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(ex.Message);
                        allSent = false;
                    }
                }
                return allSent;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
            return false;
        }

        public bool DisplayLines(IEnumerable<string> lines)
        {
            try
            {
                var reqFrameDatas = new List<byte[]>();
                var lineArr = lines.ToArray();
                // Always builds four frames, one per row index 0-3. Missing or empty lines are
                // sent as a single space, even rows are green and odd rows are red.
                for (byte i = 0; i < 4; i++)
                {
                    var text = i < lineArr.Length ? lineArr[i] : " ";
                    if (string.IsNullOrEmpty(text)) text = " ";

                    var lineColor = i % 2 == 0 ? LEDColor.Green : LEDColor.Red;
                    var textData = LedTextDataPack(text, i, lineColor);
                    var reqFrameData = FramePack(textData, 0x62);
                    reqFrameDatas.Add(reqFrameData);
                }
                bool allSent = true;
                foreach (var ip in this.IP.Split(','))
                {
                    foreach (var data in reqFrameDatas)
                    {
                        // SendData itself connects to every address in IP, and any false result
                        // makes this method return false.
                        if (!SendData(data)) allSent = false;
                    }
                }


                return allSent;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
            return false;
        }

        #region 数据封装

        /// <summary>
        /// 文本数据封装
        /// </summary>
        /// <param name="text"></param>
        /// <param name="lineIndex"></param>
        /// <returns></returns>
        private byte[] LedTextDataPack(string text, int lineIndex, LEDColor textColor)
        {
            // The payload is a 19-byte draw-info block followed by the GBK text bytes; a null text
            // gives an empty payload.
            List<byte> list = new List<byte>();
            if (text != null)
            {
                Color realColor = textColor == LEDColor.Green ? Color.Green : Color.Red;
                byte[] drawInfo = new byte[19];
                byte[] textBytes = Encoding.GetEncoding("GBK").GetBytes(text);// 编码需要GB2312 不然出现乱码
                drawInfo[0] = (byte)(int)lineIndex;
                // The threshold counts encoded bytes, so 8 bytes is eight ASCII characters or four
                // Chinese ones.
                if (textBytes.Length <= 8)
                {
                    drawInfo[1] = (byte)(int)0x00;
                    drawInfo[2] = (byte)(int)0x01;
                }
                else
                {
                    drawInfo[1] = (byte)(int)0x15;
                    drawInfo[2] = (byte)(int)0x03;
                }
                drawInfo[3] = 0x00;
                drawInfo[4] = (byte)(int)0xFF;
                drawInfo[5] = 0;
                drawInfo[6] = 0;
                drawInfo[7] = (byte)(int)0x03;
                drawInfo[8] = 0x00;
                // RGB of System.Drawing's Green (0,128,0) or Red (255,0,0).
                drawInfo[9] = realColor.R;
                drawInfo[10] = realColor.G;
                drawInfo[11] = realColor.B;

                drawInfo[12] = 0x00;
                drawInfo[13] = 0x00;
                drawInfo[14] = 0x00;
                drawInfo[15] = 0x00;
                drawInfo[16] = (byte)(int)0x00;

                // Single byte, so the length is taken modulo 256.
                drawInfo[17] = (byte)(int)textBytes.Length;
                drawInfo[18] = 0x00;

                list.AddRange(drawInfo);
                list.AddRange(textBytes);
            }
            return list.ToArray();
        }
        /// <summary>
        /// 封装发送数据源
        /// </summary>
        /// <param name="data"></param>
        /// <param name="cmd">如果控制器版本小于3.1.2，需增加133字节的数据头，该类型为0x62</param>
        /// <returns></returns>
        private byte[] FramePack(byte[] data, int cmd)
        {
            // The frame is 00, the CRC-length byte, FF FF, the command, and one payload-length
            // byte, then the payload, then the CRC-16 of everything before it with the low byte
            // first. Null data yields an empty array.
            List<byte> frame = new List<byte>();
            if (data != null)
            {
                frame.AddRange(new byte[6]);

                byte crcLength = (byte)(IsSpecialVer ? 0x88 : 0x64);//136或100
                frame[0] = (byte)(int)0x00;
                frame[1] = (byte)crcLength;//CRC长度
                frame[2] = (byte)(int)0xFF;
                frame[3] = (byte)(int)0xFF;
                frame[4] = (byte)(int)cmd;
                frame[5] = (byte)data.Length;

                frame.AddRange(data);
                //CRC校验低位，...
                ushort crc = Crc16(frame.ToArray());
                frame.Add((byte)(crc & 0xFF));
                frame.Add((byte)((crc & 0xFF00) >> 8));
            }

            return frame.ToArray();
        }

        /// <summary>
        /// 获取CRC16的验证字节
        /// </summary>
        /// <param name="crcData">需要验证的数组</param>
        /// <returns>验证字节</returns>
        private static ushort Crc16(byte[] crcData)
        {

            ushort TempResult;
            ushort ii;

            // Reflected CRC-16 with polynomial 0xA001, start value 0xFFFF and no final XOR, the
            // parameters of CRC-16/MODBUS. For the single byte 0x01: 0xFFFF ^ 0x01 = 0xFFFE, and
            // eight shift/XOR rounds give 0x807E, which FramePack appends as 7E 80.
            TempResult = 0xffff;
            ushort POLY16 = 0xA001;

            for (int cls = 0; cls < crcData.Length; cls++)
            {
                TempResult = (ushort)(TempResult ^ crcData[cls]);
                for (ii = 0; ii < 8; ii++)
                {
                    if ((TempResult & 0x0001) == 1)
                    {
                        TempResult >>= 1;
                        TempResult = (ushort)(TempResult ^ POLY16);
                    }
                    else
                        TempResult >>= 1;
                }
            }
            return (TempResult);
        }

        #endregion
    }
}
