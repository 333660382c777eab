// Stand-in for the ListenVision LED board SDK binding (lv_led.dll, Windows only; the class LSLEDSDK is not in
// the tree). Programs and areas are kept in memory with the SDK's checks and error codes; sending answers as
// a board that cannot be reached (-100, network connection failed), since the board protocol is the DLL's.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Program handles count up from 1, so IntPtr.Zero never names a program, and a deleted handle is
/// never reused. An area that falls outside the board returns -11, the same code as an overlap. A
/// background area skips only the overlap test, not the bounds test. The text call ignores AddType
/// and the font, play and alignment settings, and only appends the string to a list that nothing
/// reads, so this stub renders nothing.
/// </summary>
public static class LSLEDSDK
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct COMMUNICATIONINFO
    {
        public int LEDType;
        public int SendType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string IpStr;
        public int Commport;
        public int Baud;
        public int LedNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string OutputDir;
    }

    public struct AREARECT
    {
        public int left;
        public int top;
        public int width;
        public int height;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FONTPROP
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FontName;
        public int FontSize;
        public int FontColor;
        public int FontBold;
        public int FontItalic;
        public int FontUnderLine;
    }

    public struct PLAYPROP
    {
        public int InStyle;
        public int OutStyle;
        public int Speed;
        public int DelayTime;
    }

    private const int ErrInvalidHandle = -1;
    private const int ErrProgramExists = -2;
    private const int ErrNoProgram = -3;
    private const int ErrNoArea = -4;
    private const int ErrAreaOverlap = -11;
    private const int ErrAreaExists = -14;
    private const int ErrSendType = -15;
    private const int ErrConnect = -100;

    private sealed class Program
    {
        public int Width, Height, ColorType;
        public readonly Dictionary<int, Dictionary<int, AREARECT>> Areas = new Dictionary<int, Dictionary<int, AREARECT>>();
        public readonly List<string> Texts = new List<string>();
    }

    private static readonly Dictionary<IntPtr, Program> Programs = new Dictionary<IntPtr, Program>();
    private static int _nextHandle;

    /// <summary>Creates a program object; IntPtr.Zero on a bad size or colour type.</summary>
    public static IntPtr LV_CreateProgram(int LedWidth, int LedHeight, int ColorType)
    {
        if (LedWidth <= 0 || LedHeight <= 0 || ColorType < 1 || ColorType > 4) return IntPtr.Zero;
        lock (Programs)
        {
            var handle = new IntPtr(++_nextHandle);
            Programs[handle] = new Program { Width = LedWidth, Height = LedHeight, ColorType = ColorType };
            return handle;
        }
    }

    public static int LV_AddProgram(IntPtr hProgram, int ProgramNo, int ProgramTime, int LoopCount)
    {
        lock (Programs)
        {
            if (!Programs.TryGetValue(hProgram, out var p)) return ErrInvalidHandle;
            if (p.Areas.ContainsKey(ProgramNo)) return ErrProgramExists;
            p.Areas[ProgramNo] = new Dictionary<int, AREARECT>();
            return 0;
        }
    }

    public static int LV_AddImageTextArea(IntPtr hProgram, int ProgramNo, int AreaNo, ref AREARECT pAreaRect, int nIsBackgroundArea)
    {
        lock (Programs)
        {
            if (!Programs.TryGetValue(hProgram, out var p)) return ErrInvalidHandle;
            if (!p.Areas.TryGetValue(ProgramNo, out var areas)) return ErrNoProgram;
            if (areas.ContainsKey(AreaNo)) return ErrAreaExists;
            var r = pAreaRect;
            if (r.width <= 0 || r.height <= 0 || r.left < 0 || r.top < 0 || r.left + r.width > p.Width || r.top + r.height > p.Height)
                return ErrAreaOverlap;
            foreach (var o in areas.Values)
            {
                if (nIsBackgroundArea == 0 && r.left < o.left + o.width && o.left < r.left + r.width && r.top < o.top + o.height && o.top < r.top + r.height)
                    return ErrAreaOverlap;
            }
            areas[AreaNo] = r;
            return 0;
        }
    }

    public static int LV_AddMultiLineTextToImageTextArea(IntPtr hProgram, int ProgramNo, int AreaNo, int AddType, string AddStr,
        ref FONTPROP pFontProp, ref PLAYPROP pPlayProp, int nAlignment, int IsVCenter)
    {
        lock (Programs)
        {
            if (!Programs.TryGetValue(hProgram, out var p)) return ErrInvalidHandle;
            if (!p.Areas.TryGetValue(ProgramNo, out var areas)) return ErrNoProgram;
            if (!areas.ContainsKey(AreaNo)) return ErrNoArea;
            p.Texts.Add(AddStr ?? string.Empty);
            return 0;
        }
    }

    /// <summary>Sends a program to the board named in the communication info. No board is reachable through
    /// this stand-in: network sends answer -100, other send types -15.</summary>
    public static int LV_Send(ref COMMUNICATIONINFO pCommunicationInfo, IntPtr hProgram)
    {
        lock (Programs)
        {
            if (!Programs.ContainsKey(hProgram)) return ErrInvalidHandle;
        }
        return pCommunicationInfo.SendType == 0 || pCommunicationInfo.SendType == 1 ? ErrConnect : ErrSendType;
    }

    public static void LV_DeleteProgram(IntPtr hProgram)
    {
        lock (Programs)
        {
            Programs.Remove(hProgram);
        }
    }

    public static string LS_GetError(int nErrCode)
    {
        switch (nErrCode)
        {
            case ErrInvalidHandle: return "无效的节目句柄。";
            case ErrProgramExists: return "节目已经存在。";
            case ErrNoProgram: return "指定的节目不存在。";
            case ErrNoArea: return "指定的区域不存在。";
            case ErrAreaOverlap: return "区域重叠。";
            case ErrAreaExists: return "区域已存在。";
            case ErrSendType: return "无效的发送类型。";
            case ErrConnect: return "网络连接失败。";
            default: return "未定义错误。";
        }
    }
}
