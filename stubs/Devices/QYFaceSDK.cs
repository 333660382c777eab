// Stand-in for the QianYi (芊熠) face-recognition camera SDK binding (a Windows DLL; the class QYFaceSDK is not
// in the tree). Cameras are registered in a table as the SDK does, but no camera can be reached: connecting
// answers "not connected" and every call on an unconnected camera fails, so no callback ever fires.
// Return values: 0 success, -1 bad camera id or arguments, -2 not connected (the stand-in's own codes).
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;

/// <summary>
/// Camera ids count up from 0, and each call to Qfn_AddCamera gives a new id, even for an address
/// already added. No code sets Camera.Connected to true, so every call routed through Connected
/// returns -2 for a registered id and -1 for any other. Callbacks are never stored, and ref structs
/// such as T_PersonTotal or a queried T_VerifyParam come back as they went in. The sync period is
/// stored but never read, and Qfn_DisConnCamera returns 0 for any registered id.
/// </summary>
public static class QYFaceSDK
{
    public const int QFN_OK = 0;
    public const int QFN_ERR_PARAM = -1;
    public const int QFN_ERR_NOT_CONNECTED = -2;

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int FGetImageCBEx(int tHandle, ref T_ImageUserInfo tImageInfo, ref T_PicInfo tPicInfo, IntPtr obj);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int FGetImageNewCb(int tHandle, ref T_ImageDataInfo tImageDataInfo, IntPtr pUser);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int QFN_CONTROLCALLBACKEx(int tHandle, byte ucCtrlConnState, IntPtr obj);

    [StructLayout(LayoutKind.Sequential)]
    public struct T_FrameInfo
    {
        public uint uiFrameId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] acReserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct T_ImageUserInfo
    {
        public ushort usWidth;
        public ushort usHeight;
        public byte ucSnapType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 63)]
        public byte[] acReserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct T_PicInfo
    {
        public IntPtr ptPanoramaPicBuff;
        public uint uiPanoramaPicLen;
        public IntPtr ptFacePicBuff;
        public uint uiFacePicLen;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct T_ImageDataInfo
    {
        public IntPtr ptImageBuff;
        public int uiImgLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 36)]
        public byte[] acPersonId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] acName;
        public byte ucScore;
        public byte ucResult;
        public byte ucDirection;
        public byte ucPassTimeValid;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct T_VerifyParam
    {
        public byte ucSimilarThres;
        public byte ucLiveCheck;
        public byte ucMaskCheck;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 61)]
        public byte[] acReserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct T_PassPeriod
    {
        public uint uiStartTime;
        public uint uiEndTime;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct T_PersonInfo
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 36)]
        public byte[] acPersonId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] acName;
        public int niType;
        public uint uiIcNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] acIdNum;
        public int uiEffectSTime;
        public int uiEffectETime;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public T_PassPeriod[] tPassPeriod;
        public byte acPassWeek;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 240)]
        public byte[] acReserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct T_FaceBinInfo
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 36)]
        public byte[] acFaceID;
        public uint uiImageLen;
        public IntPtr ptImage;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] acReserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct T_PersonDelete
    {
        public int niPersonNum;
        public IntPtr ptPersonIds;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] acReserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct T_PersonDeleteRsp
    {
        public int niSuccessNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 120)]
        public byte[] acReserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct T_PersonTotal
    {
        public int uiPersonNum;
        public int uiFaceNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 120)]
        public byte[] acReserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct T_OnlineOpenDoorMode
    {
        public byte ucMode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] acReserved;
    }

    private sealed class Camera
    {
        public string Ip;
        public bool Connected;
    }

    private static readonly Dictionary<int, Camera> Cameras = new Dictionary<int, Camera>();
    private static int _nextId;
    private static ushort _synTimePeriod;

    /// <summary>Sets how often (seconds) the SDK syncs the cameras' clocks.</summary>
    public static int Qfn_SetSynTimePeriod(ushort usPeriod)
    {
        _synTimePeriod = usPeriod;
        return QFN_OK;
    }

    /// <summary>Registers a camera by IP address; returns its id, or -1 for an invalid address.</summary>
    public static int Qfn_AddCamera(string pcIp)
    {
        if (string.IsNullOrWhiteSpace(pcIp) || !IPAddress.TryParse(pcIp.Trim(), out _)) return -1;
        lock (Cameras)
        {
            var id = _nextId++;
            Cameras[id] = new Camera { Ip = pcIp.Trim() };
            return id;
        }
    }

    public static int Qfn_DelCamera(int tHandle)
    {
        lock (Cameras)
        {
            return Cameras.Remove(tHandle) ? QFN_OK : QFN_ERR_PARAM;
        }
    }

    /// <summary>Connects a registered camera. No camera is reachable through this stand-in.</summary>
    public static int Qfn_ConnCamera(int tHandle, ushort usPort, int niTimeout)
    {
        lock (Cameras)
        {
            return Cameras.ContainsKey(tHandle) ? QFN_ERR_NOT_CONNECTED : QFN_ERR_PARAM;
        }
    }

    public static int Qfn_DisConnCamera(int tHandle)
    {
        lock (Cameras)
        {
            if (!Cameras.TryGetValue(tHandle, out var c)) return QFN_ERR_PARAM;
            c.Connected = false;
            return QFN_OK;
        }
    }

    public static int Qfn_RegImageRecvEx(int tHandle, FGetImageCBEx fCb, IntPtr pUser) => Connected(tHandle);

    public static int Qfn_RegImageRecvNew(int tHandle, FGetImageNewCb fCb, int niType, IntPtr pUser) => Connected(tHandle);

    public static int Qfn_SetControlCallBackEx(int tHandle, QFN_CONTROLCALLBACKEx fCb, IntPtr pUser) => Connected(tHandle);

    public static int Qfn_OnlineOpenDoorMode(int tHandle, ref T_OnlineOpenDoorMode ptMode) => Connected(tHandle);

    public static int Qfn_ImageSnap(int tHandle, ref T_FrameInfo ptFrame) => Connected(tHandle);

    public static int Qfn_QueryVerifyParam(int tHandle, ref T_VerifyParam ptParam) => Connected(tHandle);

    public static int Qfn_VerifyParam(int tHandle, ref T_VerifyParam ptParam) => Connected(tHandle);

    public static int Qfn_PersonCreate(int tHandle, ref T_PersonInfo ptPerson, int niFaceNum, ref T_FaceBinInfo ptFace) => Connected(tHandle);

    public static int Qfn_PersonUpdate(int tHandle, ref T_PersonInfo ptPerson, int niFaceNum, ref T_FaceBinInfo ptFace) => Connected(tHandle);

    public static int Qfn_PersonDelete(int tHandle, ref T_PersonDelete ptPerson, ref T_PersonDeleteRsp ptRsp) => Connected(tHandle);

    public static int Qfn_QueryPersonNum(int tHandle, ref T_PersonTotal ptTotal) => Connected(tHandle);

    private static int Connected(int tHandle)
    {
        lock (Cameras)
        {
            if (!Cameras.TryGetValue(tHandle, out var c)) return QFN_ERR_PARAM;
            return c.Connected ? QFN_OK : QFN_ERR_NOT_CONNECTED;
        }
    }
}
