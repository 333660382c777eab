/*
 * Builds a four-line text program for a networked LED board and sends it over TCP port 10000 to
 * each address in IP. DisplayLines fills one ProgramBlock with four AreaBlocks, one horizontal
 * band per line. LedProgram.GetBytes serialises the program by asking each block, and each block's
 * areas, for their bytes. ReqFramePack then wraps the result in a 20-byte header and a 4-byte
 * tail. Program and area ids are renumbered from 1 during serialisation, so the values set while
 * building are overwritten.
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
    public class HikLed
    {
        /// <summary>
        /// Board size in pixels. Height is split into four equal bands by integer division, so 64
        /// gives 16-pixel lines and 70 leaves two rows below the fourth band unused.
        /// </summary>
        public int Width { get; set; } = 64;
        public int Height { get; set; } = 64;
        /// <summary>
        /// Turns each line's text into bytes inside AreaBlock; the area length fields use the
        /// encoded byte count, not the character count.
        /// </summary>
        public Encoding Encoding { get; set; } = Encoding.GetEncoding("GBK");

        public HikLed() { }

        /// <summary>
        /// Split on commas on each call; a null value throws inside DisplayLines, which then logs
        /// it and returns false.
        /// </summary>
        public string IP { get; set; }
        /// <summary>
        /// Shows the first four entries of lines, and missing or empty entries become a single
        /// space so every band still gets an area. Returns true only when the frame was written to
        /// every address. Any exception while building, including a null lines, is logged and gives
        /// false.
        /// </summary>
        public bool DisplayLines(IEnumerable<string> lines)
        {
            try
            {
                var program = new LedProgram();
                var block = new ProgramBlock() { ProgramId = 1 };
                program.ProgramBlocks.Add(block);

                var lineArr = lines.ToArray();
                // Integer division: Height 64 gives 16, so line i covers rows i*16 to i*16+15.
                ushort lineHeight = (ushort)(this.Height / 4);
                for (int i = 0; i < 4; i++)
                {
                    var text = i < lineArr.Length ? lineArr[i] : " ";
                    if (string.IsNullOrEmpty(text)) text = " ";

                    // Even lines (first and third) are green and odd lines are red; the colour
                    // becomes FontColor 2 or 1 below.
                    var lineColor = i % 2 == 0 ? LEDColor.Green : LEDColor.Red;
                    // Rectangle.Right and Bottom are exclusive, which is why AreaBlock writes
                    // Right-1 and Bottom-1. For i = 2 with the defaults this yields top 32, bottom
                    // 47 and right 63.
                    var rectangle = new Rectangle(0, (ushort)(i * lineHeight), (ushort)this.Width, lineHeight);
                    // AreaId set here is overwritten, because ProgramBlock.GetBytes numbers areas
                    // 1 to 4 in the order they were added.
                    var area = new AreaBlock(this.Encoding)
                    {
                        AreaId = 1,

                        Actions = 1,
                        Coordinate = rectangle,
                        DataType = 14,
                        FontColor = (byte)(lineColor == LEDColor.Green ? 2 : 1),
                        FontSize = 16,
                        PageDuration = 5,
                        Text = text,

                        Speed = 10
                    };

                    block.AreaBlocks.Add(area);
                }

                // Must run after all areas are added, since the block and area lengths are
                // computed from the final content.
                var bytes = program.GetBytes();
                var reqData = this.ReqFramePack(bytes);
                // IP may hold several addresses separated by commas; a failure on one of them is
                // logged and the later boards are still sent, and the call then returns false.
                bool allSent = true;
                foreach (var ip in this.IP.Split(','))
                {
                    try
                    {
                        using (var tcpClient = new TcpClient())
                        {
                            // Each address gets a fresh connection; the frame is written once and
                            // the connection closes when the using blocks end.
                            tcpClient.Connect(ip, 10000);
                            using (NetworkStream stream = tcpClient.GetStream())
                            {
                                stream.Write(reqData, 0, reqData.Length);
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

        /// <summary>
        /// 封装发送数据源
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private byte[] ReqFramePack(byte[] data)
        {
            // Header is 20 bytes: the 55 AA marker, two zero bytes, 01 00 00 DA, a 16-bit load
            // type, the payload length as 32-bit little-endian, two zero bytes, and the payload
            // length again.
            List<byte> frame = new List<byte>();
            frame.AddRange(new byte[20]);

            byte[] tailerByte = new byte[] { 0x00, 0x00, 0x0d, 0x0a };

            int dataLength = data.Length;
            int dataType = 0;//加载方式

            frame[0] = 0x55;
            frame[1] = 0xAA;

            frame[2] = (byte)(int)0x00;
            frame[3] = (byte)(int)0x00;


            frame[4] = (byte)(int)0x01;
            frame[5] = (byte)(int)0x00;
            frame[6] = (byte)(int)0x00;
            frame[7] = (byte)(int)0xDA;
            frame[8] = (byte)(dataType);
            frame[9] = (byte)(dataType >> 8);

            // Little-endian split: a 300-byte payload gives 2C 01 00 00.
            frame[10] = (byte)(dataLength);
            frame[11] = (byte)(dataLength >> 8);
            frame[12] = (byte)(dataLength >> 16);
            frame[13] = (byte)(dataLength >> 24);

            frame[14] = (byte)(int)0x00;
            frame[15] = (byte)(int)0x00;

            frame[16] = (byte)(dataLength);
            frame[17] = (byte)(dataLength >> 8);
            frame[18] = (byte)(dataLength >> 16);
            frame[19] = (byte)(dataLength >> 24);

            // 以上是协议头

            frame.AddRange(data);
            // The four-byte tail ends with CR LF, so the total frame length is payload + 24.
            frame.AddRange(tailerByte);
            return frame.ToArray();
        }

        // 每个节目含有0到n个区域；每个区域都有其自己的属性和内容
        private class LedProgram
        {
            /// <summary>
            /// Serialised as a one-byte count followed by each block's bytes, so the count is kept
            /// only modulo 256.
            /// </summary>
            public List<ProgramBlock> ProgramBlocks { get; private set; } = new List<ProgramBlock>();

            public byte[] GetBytes()
            {
                var data = new List<byte>();

                data.Add((byte)ProgramBlocks.Count);
                int i = 1;
                foreach (var item in ProgramBlocks)
                {
                    // Ids are reassigned 1, 2, 3 and so on in list order each time GetBytes runs.
                    item.ProgramId = i;
                    data.AddRange(item.GetBytes());
                    i++;
                }

                return data.ToArray();
            }
        }
        private class ProgramBlock
        {
            public int ProgramId { get; set; }

            public List<AreaBlock> AreaBlocks { get; private set; } = new List<AreaBlock>();

            public byte[] GetBytes()
            {
                var data = new List<byte>();


                // 区域数量
                int areaCount = this.AreaBlocks.Count;

                // The 24-byte block header holds the id at 0, the total block length at 1-4 and
                // the area count at 5, with the rest zero. The length is filled in only after the
                // areas are appended.
                data.AddRange(new byte[24]);
                data[0] = (byte)this.ProgramId;
                data[5] = (byte)areaCount;

                int areaId = 1;
                foreach (var area in this.AreaBlocks)
                {
                    area.AreaId = areaId;
                    data.AddRange(area.GetBytes());
                    areaId++;
                }

                // Counts the header plus every area; four areas of 27 bytes (one-byte text) give
                // 24 + 108 = 132.
                int blockLength = data.Count;
                data[1] = (byte)blockLength;
                data[2] = (byte)(blockLength >> 8);
                data[3] = (byte)(blockLength >> 16);
                data[4] = (byte)(blockLength >> 24);


                return data.ToArray();
            }
        }
        private class AreaBlock
        {
            public int AreaId { get; set; } = 1;


            public int Speed { get; set; } = 10;

            public int PageDuration { get; set; } = 5;

            /// <summary>
            /// Unicode stays only when the constructor receives null; DisplayLines always passes
            /// the board's Encoding.
            /// </summary>
            public Encoding Encoding { get; set; } = Encoding.Unicode;

            public AreaBlock(Encoding encoding)
            {
                if (encoding != null)
                {
                    this.Encoding = encoding;
                }
            }
            public byte DataType { get; set; }
            public Rectangle Coordinate { get; set; }
            public byte FontColor { get; set; }
            public byte Actions { get; set; }
            public byte FontSize { get; set; }
            public int TextLength => this.Text?.Length ?? 0;
            public string Text { get; set; }

            public byte[] GetBytes()
            {
                var data = new List<byte>();
                // The 26-byte area header holds the id, the total length at 1-4 (text bytes + 26),
                // the data type, the four edges as 16-bit values, colour, actions, speed, page
                // duration, font size, and the text length from byte 22 on.
                data.AddRange(new byte[26]);

                // Text must not be null here. The encoded length can exceed the character count;
                // under GBK one Chinese character takes two bytes.
                var bytes = this.Encoding.GetBytes(this.Text);
                int textLen = bytes.Length;
                var bytesLen = bytes.Length + 26;
                data[0] = (byte)this.AreaId;
                data[1] = (byte)(bytesLen);
                data[2] = (byte)(bytesLen >> 8);
                data[3] = (byte)(bytesLen >> 16);
                data[4] = (byte)(bytesLen >> 24);

                data[5] = this.DataType;

                data[6] = (byte)Coordinate.Left;
                data[7] = (byte)(Coordinate.Left >> 8);

                data[8] = (byte)Coordinate.Top;
                data[9] = (byte)(Coordinate.Top >> 8);

                data[10] = (byte)(Coordinate.Right - 1);
                data[11] = (byte)((Coordinate.Right - 1) >> 8);

                data[12] = (byte)(Coordinate.Bottom - 1);
                data[13] = (byte)((Coordinate.Bottom - 1) >> 8);
                data[14] = this.FontColor;
                data[15] = 0;
                data[16] = 0;
                data[17] = this.Actions;
                data[18] = 0;
                data[19] = (byte)this.Speed;
                data[20] = (byte)this.PageDuration;
                data[21] = (byte)this.FontSize;
                data[22] = (byte)textLen;
                data[23] = (byte)(textLen >> 8);
                data[24] = (byte)(textLen >> 8);
                data[25] = (byte)(textLen >> 8);
                data.AddRange(bytes);

                return data.ToArray();
            }
        }

    }
}
