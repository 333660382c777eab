/*
 * Controls an LED board in two ways. Plain multi-line display goes through the LSLEDSDK functions:
 * DisplayLinesCore creates a program handle, adds one image-text area per line, sends it to IP and
 * deletes the program. When IsTrafficLight is set, text instead goes into preconfigured Areas
 * selected by ContentType, and SetCodeAreaText sends them as a %disp command string inside a raw
 * frame over TCP port 10000. CreateCodeArea sends the area layout itself the same way, built by
 * CreateAreaData, CreateProgramData and CreateDisplayData. Width, Height and ColorType feed both
 * paths.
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
    using static LSLEDSDK;

    public class LSLED
    {

        /// <summary>
        /// Number of equal-height rows in SDK mode; Height / TotalLines is integer division.
        /// </summary>
        public int TotalLines { get; set; } = 4;
        public string FontName { get; set; } = "宋体";
        public int FontSize { get; set; } = 9;
        public LSLED() { }

        public int Width { get; set; }
        public int Height { get; set; }

        public string IP { get; set; }

        /// <summary>
        /// Passed to LV_CreateProgram and written into the layout header; values above 1 also allow
        /// 0x0000ff00 as a text colour.
        /// </summary>
        public int ColorType { get; set; }

        public string TextAlign { get; set; }

        /// <summary>
        /// 文字距
        /// </summary>
        public int WordPoint { get; set; }

        public bool IsTrafficLight { get; set; }

        /// <summary>
        /// Area layout for traffic-light mode. Entries are picked by ContentType ("红绿灯", "重量",
        /// "文本") and their AreaId goes into the %disp command.
        /// </summary>
        public LedArea[] Areas { get; set; }


        /// <summary>
        /// Does nothing unless IsTrafficLight is set and an area has ContentType "红绿灯". It then
        /// shows a dot in colour 0 for red or 1 otherwise. Returns true whenever it returns,
        /// including when no area matched.
        /// </summary>
        public bool SetTrafficLight(bool isRed)
        {
            if (this.IsTrafficLight)
            {
                var area = this.Areas?.FirstOrDefault(x => x.ContentType == "红绿灯");
                if (area != null)
                {
                    int color = isRed ? 0 : 1;
                    area.Text = "●";
                    area.Color = color;
                    this.SetCodeAreaText(area);
                }
            }
            return true;
        }
        /// <summary>
        /// A null or empty weight is ignored. Otherwise only the area whose ContentType is "重量" is
        /// updated, without checking IsTrafficLight.
        /// </summary>
        public void SetMeterWeight(string weight)
        {
            if (!string.IsNullOrEmpty(weight))
            {
                var area = this.Areas?.FirstOrDefault(x => x.ContentType == "重量");
                if (area != null)
                {
                    area.Text = weight;

                    this.SetCodeAreaText(area);
                }
            }
        }
        public bool DisplayLines(IEnumerable<string> lines)
        {
            return this.DisplayLines(lines, LEDColor.Red);
        }
        /// <summary>
        /// A ColorType above 1 forces 0x0000ff00 regardless of the colour asked for; in the default
        /// 各行颜色不同 mode this colour is replaced per row anyway.
        /// </summary>
        public bool DisplayLines(IEnumerable<string> lines, LEDColor color, LedShowColorType ledShowColorType = LedShowColorType.各行颜色不同)
        {
            int screenColor = this.ColorType > 1 || color == LEDColor.Green ? 0x0000ff00 : 0x000000ff;
            return this.DisplayLinesCore(lines, screenColor, ledShowColorType);
        }
        public bool DisplayLinesCore(IEnumerable<string> lines, int screenColor, LedShowColorType ledShowColorType = LedShowColorType.各行颜色不同)
        {
            var success = false;
            // Null lines count as no lines, so every row gets empty text.
            lines = lines ?? new string[0];
            try
            {
                // Traffic-light mode: the k-th "文本" area gets the k-th line (or a space),
                // optionally centred, and all these areas go out in one %disp frame instead of an
                // SDK program. A null Areas throws here and the method returns false.
                if (this.IsTrafficLight)
                {
                    var areas = this.Areas.Where(x => x.ContentType == "文本");
                    var newAreas = new List<LedArea>();
                    int i = 0;
                    foreach (var item in areas)
                    {
                        var text = lines != null ? lines.ElementAtOrDefault(i) : null;
                        if (string.IsNullOrEmpty(text)) text = " ";
                        item.Text = text;

                        if (this.TextAlign == "Center")
                        {
                            // item.Width is the area's own width; this.Width is used only if the
                            // item is null.
                            item.Text = this.PadLeft(item.Text, item?.Width ?? this.Width);
                        }
                        newAreas.Add(item);
                        i++;
                    }

                    return this.SetCodeAreaText(newAreas.ToArray());
                }


                int programNo = 1;
                // Program number 1 is used for LV_AddProgram and for every area added below.
                var handle = this.CreateProgram(programNo);

                #region 创建节目
                // A zero handle means CreateProgram did not get a valid program, and nothing has
                // been sent.
                if (handle == IntPtr.Zero)
                {
                    LogHelper.Error("创建节目失败");
                    return false;
                }
                #endregion

                // 设置区域属性
                AREARECT reRectArea = new AREARECT();
                // Each row is Height / TotalLines pixels high, e.g. 64 / 4 = 16, and its top moves
                // to i * 16 inside the loop.
                reRectArea.height = this.Height / this.TotalLines;
                reRectArea.width = this.Width;
                reRectArea.left = 0;
                reRectArea.top = 0;



                // 定义字体属性，并将其加入节目中
                FONTPROP reMessageFont = new FONTPROP();

                /*  字体名称 */
                reMessageFont.FontName = this.FontName;

                /*  字体大小 */
                reMessageFont.FontSize = this.FontSize;
                /*  字体颜色 */
                reMessageFont.FontColor = screenColor;
                /*  是否粗体，1：粗体 0：非粗体 */
                reMessageFont.FontBold = 0;


                // 定义出入场属性 輸入項必須交對
                PLAYPROP rePlayProp = new PLAYPROP();
                /* 	0 直接显示、1 快速打开、2 向左移入、3 向右移入、4 向上移入、5 向下移入、6 向左下移入、
                        7 向左上移入、8 向右下移入、9 向右上移入、10 中间移入、11 向左移出、 12 向右移出、
                        13 向上移出、14 向下移出、15 向左下移出、16 向左上移出、17 向右下移出、18 向右上移出、
                        19 中间移出、20 闪烁、21 画横线开、22 画竖线开、23 中间展开、24 左右移入、25 上下移入 */
                rePlayProp.InStyle = 0;
                /* 停留时间，单位为秒 */
                rePlayProp.DelayTime = 3;
                /* 移动速度,范围[1,16],数字越小越慢 */
                rePlayProp.Speed = 4;

                // 设置文字距
                int wordPoint = this.WordPoint == 0 ? 0 : this.WordPoint;
                // Holds SDK return codes: 0 means success and any other value is passed to
                // LS_GetError for the log.
                int reMultiLineTextIndex = -1;

                // 每行显示的区域加入节目
                for (int i = 0; i < this.TotalLines; i++)
                {
                    // Missing lines become empty strings here, unlike traffic-light mode, which
                    // uses a space.
                    var text = i < lines.Count() ? lines.ToArray()[i] : string.Empty;
                    // 添加判断，使文字居中显示(一个字节占两点，西文字符占一点，故一个汉字占用两个西文字符)
                    if (this.TextAlign == "Center")
                    {
                        // Centring estimate: each GBK byte counts as WordPoint + 1 pixels, and an
                        // odd byte count is rounded up. With WordPoint 0, Width 64 and text "AB中"
                        // (4 bytes), 60 pixels are free, so ceil(60 / 2 / 1) = 30 spaces are
                        // prepended.
                        int charPixelCount = wordPoint + 1;
                        int charCount = System.Text.Encoding.GetEncoding("GBK").GetByteCount(text);
                        if (charCount % 2 == 1)
                        {
                            charCount++;
                        }
                        int charTotalPixelCount = charCount * charPixelCount;
                        double empyty = this.Width - charTotalPixelCount;
                        int headEmptyCount = 0;
                        if (empyty > 0)
                        {
                            headEmptyCount = (int)Math.Ceiling(empyty / 2 / charPixelCount);
                        }
                        if (headEmptyCount > 0)
                        {
                            text = text.PadLeft(text.Count() + headEmptyCount);
                        }
                    }

                    if (ledShowColorType == LedShowColorType.各行颜色不同)
                    {
                        reMessageFont.FontName = this.FontName;
                        reMessageFont.FontSize = this.FontSize;
                        // Overrides screenColor per row: odd rows use 0x0000ff00 only when
                        // ColorType > 1, and every other row uses 0x000000ff.
                        reMessageFont.FontColor = (this.ColorType > 1 && i % 2 == 1) ? 0x0000ff00 : 0x000000ff;
                        reMessageFont.FontBold = 0;
                    }


                    reRectArea.top = i * reRectArea.height;

                    // Area numbers start at 1 and follow the row order; the same number is used to
                    // add the text to that area.
                    var itemArea = i + 1;
                    // Each row first gets an image-text area and then its text. A non-zero code
                    // from either step is logged and ends the method with false.
                    reMultiLineTextIndex = LV_AddImageTextArea(handle, programNo, itemArea, ref reRectArea, 0);
                    if (reMultiLineTextIndex != 0)
                    {
                        LogHelper.Trace(LS_GetError(reMultiLineTextIndex));
                        return false;
                    }

                    // 创建包含内容的节目区域
                    reMultiLineTextIndex = LV_AddMultiLineTextToImageTextArea(handle, programNo, itemArea, 0,
                        text, ref reMessageFont, ref rePlayProp, 0, 0);
                    if (reMultiLineTextIndex != 0)
                    {
                        LogHelper.Trace(LS_GetError(reMultiLineTextIndex));
                        return false;
                    }
                }

                // 准备传输的参数
                COMMUNICATIONINFO reCommunInfo = new COMMUNICATIONINFO();

                // IP is handed to the SDK as one string.
                reCommunInfo.IpStr = this.IP;
                reCommunInfo.SendType = 0;
                reCommunInfo.LedNumber = 1;

                // 传输数据
                reMultiLineTextIndex = LV_Send(ref reCommunInfo, handle);
                // Only the LV_Send result decides the return value; the program is deleted
                // afterwards whether or not sending succeeded.
                success = reMultiLineTextIndex == 0;
                if (!success)
                {
                    LogHelper.Error(LS_GetError(reMultiLineTextIndex));


                }


                // 删除节目
                LV_DeleteProgram(handle);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
            return success;
        }

        /// <summary>
        /// Returns IntPtr.Zero when LV_AddProgram reports a non-zero code. Exceptions are logged
        /// and whatever handle was obtained is returned; a caller given a non-zero handle releases
        /// it with LV_DeleteProgram.
        /// </summary>
        private IntPtr CreateProgram(int programNo = 0)
        {
            IntPtr programHandle = IntPtr.Zero;

            try
            {
                // 创建节目
                programHandle = LV_CreateProgram(this.Width, this.Height, this.ColorType);
                // 节目中添加编号为PROGRAM_NO的单基色节目
                var reMultiLineTextIndex = LV_AddProgram(programHandle, programNo, 0, 1);
                if (reMultiLineTextIndex != 0)
                {
                    LogHelper.Trace(LS_GetError(reMultiLineTextIndex));
                    programHandle = IntPtr.Zero;
                    return programHandle;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }

            return programHandle;
        }

        /// <summary>
        /// Sends the area layout: one 27-byte record per area, wrapped as program 0 inside a
        /// display header, then framed with command 00 DA. Connection errors are not caught here
        /// and reach the caller.
        /// </summary>
        public void CreateCodeArea(IEnumerable<LedArea> areas)
        {
            var areaDataArray = new List<byte[]>();
            foreach (var area in areas)
            {
                var areaData = this.CreateAreaData(area);
                areaDataArray.Add(areaData);
            }
            var programArray = new List<byte[]>();
            var program0 = this.CreateProgramData(0, areaDataArray);
            programArray.Add(program0);
            var displayData = this.CreateDisplayData(programArray);
            var displayFrames = CreateFrames(displayData, new byte[] { 0x00, 0xDA });
            foreach (var framce in displayFrames)
            {
                using (var tcpClient = new TcpClient())
                {
                    tcpClient.Connect(this.IP, 10000);
                    using (NetworkStream stream = tcpClient.GetStream())
                    {
                        stream.Write(framce, 0, framce.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Sends all given areas in a single %disp string, framed with command 00 D9, to IP on port
        /// 10000; IP is not split on commas here. Returns false only for a null or empty array, and
        /// connection errors reach the caller.
        /// </summary>
        public bool SetCodeAreaText(params LedArea[] areas)
        {
            bool success = false;
            if (areas != null && areas.Length > 0)
            {
                var dataList = CreateCodeAreaData(areas);
                var frames = CreateFrames(dataList, new byte[] { 0x00, 0xD9 });

                foreach (var framce in frames)
                {
                    using (var tcpClient = new TcpClient())
                    {
                        tcpClient.Connect(this.IP, 10000);
                        using (NetworkStream stream = tcpClient.GetStream())
                        {
                            stream.Write(framce, 0, framce.Length);
                        }
                    }
                }
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Frame layout: 55 AA 00 00, 01 01, two command bytes, zero bytes at 8-13, the data length
        /// as 32 bits at 14-17 and again as 16 bits at 18-19, the data from byte 20, and 00 00 0D
        /// 0A at the end. The frame is therefore data + 24 bytes.
        /// </summary>
        private static List<byte[]> CreateFrames(byte[] data, byte[] cmd)
        {
            var list = new List<byte[]>();
            try
            {
                // bytes长度 = 数据长度 + 包头长度
                var bytes = new byte[data.Length + 24];
                Array.Copy(new byte[] { 0x55, 0xaa, 0x00, 0x00 }, 0, bytes, 0, 4);
                bytes[4] = 0x01;
                bytes[5] = 0x01;
                Array.Copy(cmd, 0, bytes, 6, 2);
                Array.Copy(new byte[4], 0, bytes, 10, 4);
                // BitConverter follows the machine's byte order, which is little-endian on common
                // .NET platforms.
                Array.Copy(BitConverter.GetBytes(data.Length), 0, bytes, 14, 4);
                Array.Copy(BitConverter.GetBytes(data.Length), 0, bytes, 18, 2);
                Array.Copy(data, 0, bytes, 20, data.Length);
                Array.Copy(new byte[] { 0x00, 0x00, 0x0d, 0x0a }, 0, bytes, bytes.Length - 4, 4);
                list.Add(bytes);

            }
            catch (Exception ex)
            {
                // Any exception, such as a null data array, is printed to the console and leaves
                // the list empty, so callers then send nothing.
                Console.WriteLine(ex.Message);
            }

            return list;

        }


        private byte[] CreateCodeAreaData(params LedArea[] areas)
        {
            StringBuilder str = new StringBuilder();
            foreach (var area in areas)
            {
                // Colour 1 is marked with ';' and any other value with ':'. For example, area 2
                // with colour 1 and text "12.5" gives %disp2;012.5.
                string colorIdentifier = area.Color == 1 ? ";" : ":";
                str.Append(string.Format("%disp{0}{1}0{2}", area.AreaId, colorIdentifier, area.Text));
            }

            // Several areas are concatenated with no separator before encoding.
            return Encoding.GetEncoding("GBK").GetBytes(str.ToString());
        }

        /// <summary>
        /// The 30-byte display header holds Width and Height as 16-bit values at 16 and 18,
        /// ColorType at 20 and the program count at 21, with other bytes zero; the program records
        /// follow.
        /// </summary>
        private byte[] CreateDisplayData(IEnumerable<byte[]> programs)
        {
            var data = new List<byte>();

            var bWidth = BitConverter.GetBytes((short)Width);
            var bHeight = BitConverter.GetBytes((short)Height);
            var topData = new byte[30];
            Array.Copy(bWidth, 0, topData, 16, 2);
            Array.Copy(bHeight, 0, topData, 18, 2);
            topData[20] = (byte)this.ColorType;
            topData[21] = (byte)programs.Count();

            data.AddRange(topData);

            foreach (var program in programs)
            {
                data.AddRange(program);
            }

            return data.ToArray();

        }
        private byte[] CreateProgramData(byte programId, IEnumerable<byte[]> areas)
        {
            var data = new List<byte>();

            // The length covers the 25-byte header plus all area records; two 27-byte areas give
            // 79.
            var programLen = 25 + areas.Sum(x => x.Length);
            var programData = new byte[25];
            programData[0] = programId;
            Array.Copy(BitConverter.GetBytes(programLen), 0, programData, 1, 4);
            // The area count is kept in one byte.
            programData[5] = (byte)areas.Count();

            data.AddRange(programData);
            foreach (var area in areas)
            {
                data.AddRange(area);
            }

            return data.ToArray();
        }
        /// <summary>
        /// Builds a layout record that always carries the text "0" and area id byte 1. Position
        /// comes from the area's inclusive Right and Bottom; colour 1 becomes 0x02 and any other
        /// colour 0x01.
        /// </summary>
        private byte[] CreateAreaData(LedArea area)
        {
            string text = "0";
            var bytes = Encoding.GetEncoding("GBK").GetBytes(text);
            var bTextLen = BitConverter.GetBytes(text.Length);
            // One text byte plus the 26-byte header gives 27 bytes per area.
            var areaLen = bytes.Length + 26;
            byte[] data = new byte[areaLen];
            data[0] = 1;
            Array.Copy(BitConverter.GetBytes(areaLen), 0, data, 1, 4);
            data[5] = 0x0e;
            Array.Copy(BitConverter.GetBytes((short)area.Left), 0, data, 6, 2);
            Array.Copy(BitConverter.GetBytes((short)area.Top), 0, data, 8, 2);
            Array.Copy(BitConverter.GetBytes((short)area.Right), 0, data, 10, 2);
            Array.Copy(BitConverter.GetBytes((short)area.Bottom), 0, data, 12, 2);
            byte color = area.Color == 1 ? (byte)0x02 : (byte)0x01;
            data[14] = color;
            data[17] = 0x01;
            data[18] = 0x04;
            data[19] = 0x03;
            data[21] = (byte)area.FontSize;
            Array.Copy(bTextLen, 0, data, 22, 4);
            Array.Copy(bytes, 0, data, 26, bytes.Length);
            return data;
        }

        /// <summary>
        ///  区域内文字显示居中
        /// </summary>
        /// <param name="str">字符串</param>
        /// <param name="maxWidth">区域宽度</param>
        /// <returns></returns>
        private string PadLeft(string str, int maxWidth)
        {
            // Estimates the text width in pixels and prepends spaces for half the spare width;
            // text wider than maxWidth comes back unpadded. With WordPoint 2 and maxWidth 64,
            // "12.5t" has 5 characters below 256, so its width is (5 - 5/2) * 2 + 4 = 10. Then (64
            // - 10) / 2 = 27, and round(28 / 2) = 14 spaces are added.
            str = str?.TrimEnd();
            var resStr = str;
            var strWidth = (str.Length - str.Count(x => x < 256) / 2) * this.WordPoint + str.Length - 1;

            int headEmptyCount = (maxWidth - strWidth) / 2;
            if (headEmptyCount > 0)
            {
                int charPixelCount = (int)Math.Round((headEmptyCount + 1) / (this.WordPoint * 0.5 + 1));
                resStr = str.PadLeft(str.Length + charPixelCount);
            }
            return resStr;
        }
    }
}
