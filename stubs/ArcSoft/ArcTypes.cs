// Stand-in for the ArcSoft ArcFace 3.x SDK types and the demo utility classes built on them (FaceEngine,
// ImageInfo, ImageUtil, MemoryUtil, CommonUtil, FaceUtil): the error codes, enums and native structs of the SDK,
// and the managed helpers that prepare images for it and read its results. The engine itself is the stand-in
// in ArcSdk.cs, so the helpers run up to the first engine call and pass its error code on.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ArcSoft.Pro
{
    /// <summary>SDK return codes (MOK, MERR_*, MERR_ASF_*), plus ConfigError for a missing AppId/SdkKey.</summary>
    public enum ArcError
    {
        ConfigError = -2,
        OK = 0,
        Unknown = 1,
        InvalidParam = 2,
        Unsupported = 3,
        NoMemory = 4,
        BadState = 5,
        FeatureUnsupportedOnInit = 0x11001,
        FeatureUninited = 0x11002,
        ActivationFail = 0x16001,
        WasActivated = 0x16002,
        NotActivated = 0x16003,
        ScaleNotSupport = 0x16004,
        ActiveFileSdkTypeMismatch = 0x16005,
        DeviceMismatch = 0x16006,
        ParamNull = 0x16008,
        NetworkCouldntResolveHost = 0x17001,
        NetworkCouldntConnectServer = 0x17002,
        NetworkConnectTimeout = 0x17003,
        NetworkUnknownError = 0x17004
    }

    public enum DetectionMode : uint
    {
        ASF_DETECT_MODE_VIDEO = 0x00000000,
        ASF_DETECT_MODE_IMAGE = 0xFFFFFFFF
    }

    public enum ASF_OrientPriority
    {
        ASF_OP_0_ONLY = 0x1,
        ASF_OP_90_ONLY = 0x2,
        ASF_OP_270_ONLY = 0x3,
        ASF_OP_180_ONLY = 0x4,
        ASF_OP_ALL_OUT = 0x5
    }

    [Flags]
    public enum ASF_Combined_FR_V3
    {
        ASF_NONE = 0x0,
        ASF_FACE_DETECT = 0x1,
        ASF_FACERECOGNITION = 0x4,
        ASF_AGE = 0x8,
        ASF_GENDER = 0x10,
        ASF_FACE3DANGLE = 0x20,
        ASF_FACELANDMARK = 0x40,
        ASF_LIVENESS = 0x80,
        ASF_IMAGEQUALITY = 0x200,
        ASF_IR_LIVENESS = 0x400,
        ASF_FACESHELTER = 0x800,
        ASF_MASKDETECT = 0x1000,
        ASF_UPDATE_FACEDATA = 0x2000
    }

    public enum ASF_CompareModel
    {
        ASF_LIFE_PHOTO = 0x1,
        ASF_ID_PHOTO = 0x2
    }

    public enum ASF_RegisterOrNot
    {
        ASF_RECOGNITION = 0x0,
        ASF_REGISTER = 0x1
    }

    public enum ASF_DetectModel
    {
        ASF_DETECT_MODEL_RGB = 0x1
    }

    public enum ASF_ImagePixelFormat
    {
        ASVL_PAF_RGB24_B8G8R8 = 0x201,
        ASVL_PAF_I420 = 0x601,
        ASVL_PAF_NV12 = 0x801,
        ASVL_PAF_NV21 = 0x802,
        ASVL_PAF_YUYV = 0x501,
        ASVL_PAF_GRAY = 0x701,
        ASVL_PAF_DEPTH_U16 = 0xc02
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ASF_VERSION
    {
        public IntPtr Version;
        public IntPtr BuildDate;
        public IntPtr CopyRight;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ASF_MultiFaceInfo_Free
    {
        public IntPtr faceRect;
        public IntPtr faceOrient;
        public int faceNum;
        public IntPtr faceID;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ASF_SingleFaceInfo
    {
        public MRECT faceRect;
        public int faceOrient;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ASF_FaceFeature
    {
        public IntPtr feature;
        public int featureSize;
    }

    /// <summary>ASVLOFFSCREEN: up to four planes with their pitches.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ASF_ImageData
    {
        public uint u32PixelArrayFormat;
        public int i32Width;
        public int i32Height;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public IntPtr[] ppu8Plane;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public int[] pi32Pitch;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ASF_MaskInfo
    {
        public IntPtr maskArray;
        public int num;
    }

    /// <summary>Managed copy of a detection result.</summary>
    public class MultiFaceInfo
    {
        public MRECT[] faceRects = new MRECT[0];
        public int[] faceOrients = new int[0];
        public int[] faceID = new int[0];
        public int faceNum;
    }

    public class SingleFaceInfo
    {
        public MRECT faceRect;
        public int faceOrient;
    }

    /// <summary>Managed copy of a face feature.</summary>
    public class FaceFeature
    {
        public byte[] feature;
        public int featureSize;
    }

    /// <summary>An image in native memory as the engine takes it (24-bit BGR, 4-byte aligned width).</summary>
    public class ImageInfo
    {
        public IntPtr imgData;
        public int width;
        public int height;
        public ASF_ImagePixelFormat format;
        public int widthStep;
    }

    public static class MemoryUtil
    {
        public static IntPtr Malloc(int len) => Marshal.AllocHGlobal(len);

        public static void Free(IntPtr p) => Marshal.FreeHGlobal(p);

        public static int SizeOf<T>() => Marshal.SizeOf<T>();

        public static void StructureToPtr<T>(T t, IntPtr ptr) => Marshal.StructureToPtr(t, ptr, false);

        public static T PtrToStructure<T>(IntPtr ptr) => Marshal.PtrToStructure<T>(ptr);

        public static void Copy(byte[] source, int startIndex, IntPtr destination, int length) => Marshal.Copy(source, startIndex, destination, length);

        public static void Copy(IntPtr source, byte[] destination, int startIndex, int length) => Marshal.Copy(source, destination, startIndex, length);
    }

    public static class ImageUtil
    {
        /// <summary>Copies an image into native memory as 24-bit BGR rows, the width cut to a multiple of 4 as the
        /// engine requires. Null for a null image or one narrower than 4 pixels; free imgData with MemoryUtil.Free.</summary>
        public static ImageInfo ReadBMP(Image image)
        {
            if (image == null) return null;
            var width = image.Width - image.Width % 4;
            var height = image.Height;
            if (width <= 0 || height <= 0) return null;
            using (var bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.DrawImage(image, new Rectangle(0, 0, width, height), new Rectangle(0, 0, width, height), GraphicsUnit.Pixel);
                }
                var data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                try
                {
                    var rowBytes = width * 3;
                    var buffer = new byte[rowBytes * height];
                    for (var y = 0; y < height; y++)
                    {
                        Marshal.Copy(data.Scan0 + y * data.Stride, buffer, y * rowBytes, rowBytes);
                    }
                    var info = new ImageInfo
                    {
                        width = width,
                        height = height,
                        format = ASF_ImagePixelFormat.ASVL_PAF_RGB24_B8G8R8,
                        widthStep = rowBytes,
                        imgData = MemoryUtil.Malloc(buffer.Length)
                    };
                    MemoryUtil.Copy(buffer, 0, info.imgData, buffer.Length);
                    return info;
                }
                finally
                {
                    bmp.UnlockBits(data);
                }
            }
        }
    }

    public static class CommonUtil
    {
        /// <summary>The SDK's image structure for a single-plane image.</summary>
        public static ASF_ImageData TransImageDataStructByImageInfo(ImageInfo imageInfo)
        {
            var data = new ASF_ImageData
            {
                u32PixelArrayFormat = (uint)imageInfo.format,
                i32Width = imageInfo.width,
                i32Height = imageInfo.height,
                ppu8Plane = new IntPtr[4],
                pi32Pitch = new int[4]
            };
            data.ppu8Plane[0] = imageInfo.imgData;
            data.pi32Pitch[0] = imageInfo.widthStep;
            return data;
        }
    }

    /// <summary>An engine handle with the calls the host makes on it.</summary>
    public class FaceEngine
    {
        public IntPtr pEngine = IntPtr.Zero;

        /// <summary>Detects the faces of an image; the result is copied out of native memory.</summary>
        public int ASFDetectFacesEx(Image image, out MultiFaceInfo multiFaceInfo,
            ASF_ImagePixelFormat imageFormat = ASF_ImagePixelFormat.ASVL_PAF_RGB24_B8G8R8,
            ASF_DetectModel detectModel = ASF_DetectModel.ASF_DETECT_MODEL_RGB)
        {
            multiFaceInfo = new MultiFaceInfo();
            var imageInfo = ImageUtil.ReadBMP(image);
            if (imageInfo == null) return (int)ArcError.InvalidParam;
            imageInfo.format = imageFormat;
            var pImage = IntPtr.Zero;
            var pResult = IntPtr.Zero;
            try
            {
                pImage = MemoryUtil.Malloc(MemoryUtil.SizeOf<ASF_ImageData>());
                MemoryUtil.StructureToPtr(CommonUtil.TransImageDataStructByImageInfo(imageInfo), pImage);
                pResult = MemoryUtil.Malloc(MemoryUtil.SizeOf<ASF_MultiFaceInfo_Free>());
                var code = Environment.Is64BitProcess
                    ? ArcSdk64.ASFDetectFacesEx(pEngine, pImage, pResult, (int)detectModel)
                    : ArcSdk32.ASFDetectFacesEx(pEngine, pImage, pResult, (int)detectModel);
                if (code != (int)ArcError.OK) return code;
                var native = MemoryUtil.PtrToStructure<ASF_MultiFaceInfo_Free>(pResult);
                multiFaceInfo.faceNum = native.faceNum;
                multiFaceInfo.faceRects = new MRECT[native.faceNum];
                multiFaceInfo.faceOrients = new int[native.faceNum];
                multiFaceInfo.faceID = new int[native.faceNum];
                var rectSize = MemoryUtil.SizeOf<MRECT>();
                for (var i = 0; i < native.faceNum; i++)
                {
                    multiFaceInfo.faceRects[i] = MemoryUtil.PtrToStructure<MRECT>(native.faceRect + i * rectSize);
                    if (native.faceOrient != IntPtr.Zero) multiFaceInfo.faceOrients[i] = Marshal.ReadInt32(native.faceOrient, i * 4);
                    if (native.faceID != IntPtr.Zero) multiFaceInfo.faceID[i] = Marshal.ReadInt32(native.faceID, i * 4);
                }
                return code;
            }
            finally
            {
                if (pImage != IntPtr.Zero) MemoryUtil.Free(pImage);
                if (pResult != IntPtr.Zero) MemoryUtil.Free(pResult);
                MemoryUtil.Free(imageInfo.imgData);
            }
        }

        /// <summary>Extracts the feature of one detected face.</summary>
        public int ASFFaceFeatureExtractEx(Image image, SingleFaceInfo face, ASF_RegisterOrNot registerOrNot, out FaceFeature feature,
            int hasMask = 0, ASF_ImagePixelFormat imageFormat = ASF_ImagePixelFormat.ASVL_PAF_RGB24_B8G8R8)
        {
            feature = new FaceFeature();
            var imageInfo = ImageUtil.ReadBMP(image);
            if (imageInfo == null || face == null) return (int)ArcError.InvalidParam;
            imageInfo.format = imageFormat;
            var pImage = IntPtr.Zero;
            var pFace = IntPtr.Zero;
            var pFeature = IntPtr.Zero;
            try
            {
                pImage = MemoryUtil.Malloc(MemoryUtil.SizeOf<ASF_ImageData>());
                MemoryUtil.StructureToPtr(CommonUtil.TransImageDataStructByImageInfo(imageInfo), pImage);
                pFace = MemoryUtil.Malloc(MemoryUtil.SizeOf<ASF_SingleFaceInfo>());
                MemoryUtil.StructureToPtr(new ASF_SingleFaceInfo { faceRect = face.faceRect, faceOrient = face.faceOrient }, pFace);
                pFeature = MemoryUtil.Malloc(MemoryUtil.SizeOf<ASF_FaceFeature>());
                var code = Environment.Is64BitProcess
                    ? ArcSdk64.ASFFaceFeatureExtractEx(pEngine, pImage, pFace, (int)registerOrNot, hasMask, pFeature)
                    : ArcSdk32.ASFFaceFeatureExtractEx(pEngine, pImage, pFace, (int)registerOrNot, hasMask, pFeature);
                if (code != (int)ArcError.OK) return code;
                var native = MemoryUtil.PtrToStructure<ASF_FaceFeature>(pFeature);
                feature.featureSize = native.featureSize;
                feature.feature = new byte[native.featureSize];
                MemoryUtil.Copy(native.feature, feature.feature, 0, native.featureSize);
                return code;
            }
            finally
            {
                if (pImage != IntPtr.Zero) MemoryUtil.Free(pImage);
                if (pFace != IntPtr.Zero) MemoryUtil.Free(pFace);
                if (pFeature != IntPtr.Zero) MemoryUtil.Free(pFeature);
                MemoryUtil.Free(imageInfo.imgData);
            }
        }

        /// <summary>Whether one face wears a mask (ASFProcessEx with ASF_MASKDETECT, then ASFGetMask).</summary>
        public int ASFMaskDetectEx(Image image, SingleFaceInfo face, out bool hasMask)
        {
            hasMask = false;
            var imageInfo = ImageUtil.ReadBMP(image);
            if (imageInfo == null || face == null) return (int)ArcError.InvalidParam;
            var pImage = IntPtr.Zero;
            var pFaces = IntPtr.Zero;
            var pRect = IntPtr.Zero;
            var pOrient = IntPtr.Zero;
            var pMask = IntPtr.Zero;
            try
            {
                pImage = MemoryUtil.Malloc(MemoryUtil.SizeOf<ASF_ImageData>());
                MemoryUtil.StructureToPtr(CommonUtil.TransImageDataStructByImageInfo(imageInfo), pImage);
                pRect = MemoryUtil.Malloc(MemoryUtil.SizeOf<MRECT>());
                MemoryUtil.StructureToPtr(face.faceRect, pRect);
                pOrient = MemoryUtil.Malloc(4);
                Marshal.WriteInt32(pOrient, face.faceOrient);
                pFaces = MemoryUtil.Malloc(MemoryUtil.SizeOf<ASF_MultiFaceInfo_Free>());
                MemoryUtil.StructureToPtr(new ASF_MultiFaceInfo_Free { faceRect = pRect, faceOrient = pOrient, faceNum = 1 }, pFaces);
                var mask = (int)ASF_Combined_FR_V3.ASF_MASKDETECT;
                var code = Environment.Is64BitProcess
                    ? ArcSdk64.ASFProcessEx(pEngine, pImage, pFaces, mask)
                    : ArcSdk32.ASFProcessEx(pEngine, pImage, pFaces, mask);
                if (code != (int)ArcError.OK) return code;
                pMask = MemoryUtil.Malloc(MemoryUtil.SizeOf<ASF_MaskInfo>());
                code = Environment.Is64BitProcess ? ArcSdk64.ASFGetMask(pEngine, pMask) : ArcSdk32.ASFGetMask(pEngine, pMask);
                if (code != (int)ArcError.OK) return code;
                var info = MemoryUtil.PtrToStructure<ASF_MaskInfo>(pMask);
                hasMask = info.num > 0 && Marshal.ReadInt32(info.maskArray) == 1;
                return code;
            }
            finally
            {
                foreach (var p in new[] { pImage, pFaces, pRect, pOrient, pMask })
                {
                    if (p != IntPtr.Zero) MemoryUtil.Free(p);
                }
                MemoryUtil.Free(imageInfo.imgData);
            }
        }

        /// <summary>Image quality of one face, 0..1.</summary>
        public int ASFImageQualityDetectEx(Image image, SingleFaceInfo face, out float quality, int isMask = 0)
        {
            quality = 0;
            var imageInfo = ImageUtil.ReadBMP(image);
            if (imageInfo == null || face == null) return (int)ArcError.InvalidParam;
            var pImage = IntPtr.Zero;
            var pFace = IntPtr.Zero;
            try
            {
                pImage = MemoryUtil.Malloc(MemoryUtil.SizeOf<ASF_ImageData>());
                MemoryUtil.StructureToPtr(CommonUtil.TransImageDataStructByImageInfo(imageInfo), pImage);
                pFace = MemoryUtil.Malloc(MemoryUtil.SizeOf<ASF_SingleFaceInfo>());
                MemoryUtil.StructureToPtr(new ASF_SingleFaceInfo { faceRect = face.faceRect, faceOrient = face.faceOrient }, pFace);
                return Environment.Is64BitProcess
                    ? ArcSdk64.ASFImageQualityDetectEx(pEngine, pImage, pFace, isMask, ref quality)
                    : ArcSdk32.ASFImageQualityDetectEx(pEngine, pImage, pFace, isMask, ref quality);
            }
            finally
            {
                if (pImage != IntPtr.Zero) MemoryUtil.Free(pImage);
                if (pFace != IntPtr.Zero) MemoryUtil.Free(pFace);
                MemoryUtil.Free(imageInfo.imgData);
            }
        }
    }

    /// <summary>Face helpers of the host: detect, check and extract in one call.</summary>
    public static class FaceUtil
    {
        /// <summary>Number of faces found (free edition), 0 when none is found or detection fails.</summary>
        public static int DetectFaceFree(FaceEngine engine, Image image)
        {
            if (engine == null || image == null) return 0;
            return engine.ASFDetectFacesEx(image, out var info) == (int)ArcError.OK ? info.faceNum : 0;
        }

        /// <summary>Feature of the first face (free edition); returns the SDK code.</summary>
        public static int ExtractFeatureFree(FaceEngine engine, Image image, out FaceFeature feature)
        {
            feature = null;
            if (engine == null || image == null) return (int)ArcError.InvalidParam;
            var code = engine.ASFDetectFacesEx(image, out var info);
            if (code != (int)ArcError.OK) return code;
            if (info.faceNum < 1) return (int)ArcError.Unknown;
            var face = new SingleFaceInfo { faceRect = info.faceRects[0], faceOrient = info.faceOrients[0] };
            return engine.ASFFaceFeatureExtractEx(image, face, ASF_RegisterOrNot.ASF_RECOGNITION, out feature);
        }

        /// <summary>Feature of the largest face, with the mask and quality checks of the paid edition. The SDK code
        /// goes to rtnCode; a face that fails a check leaves a reason in tips (and null is returned).</summary>
        public static FaceFeature ExtractFeature(FaceEngine engine, Image image, float similarityThreshold, float similarityInterception,
            ASF_RegisterOrNot registerOrNot, out SingleFaceInfo singleFaceInfo, out bool hasMask, ref string tips, out int rtnCode, int faceIndex)
        {
            singleFaceInfo = new SingleFaceInfo();
            hasMask = false;
            rtnCode = (int)ArcError.InvalidParam;
            if (engine == null || image == null) return null;
            rtnCode = engine.ASFDetectFacesEx(image, out var info);
            if (rtnCode != (int)ArcError.OK) return null;
            if (info.faceNum < 1 || faceIndex < 0 || faceIndex >= info.faceNum)
            {
                tips = "没有检测到人脸";
                return null;
            }
            singleFaceInfo.faceRect = info.faceRects[faceIndex];
            singleFaceInfo.faceOrient = info.faceOrients[faceIndex];
            rtnCode = engine.ASFMaskDetectEx(image, singleFaceInfo, out hasMask);
            if (rtnCode != (int)ArcError.OK) return null;
            rtnCode = engine.ASFImageQualityDetectEx(image, singleFaceInfo, out var quality, hasMask ? 1 : 0);
            if (rtnCode != (int)ArcError.OK) return null;
            // Quality must reach the threshold for a bare face, or the lower interception value for a masked one.
            if (quality < (hasMask ? Math.Min(similarityThreshold, similarityInterception) : similarityThreshold))
            {
                tips = "图像质量过低";
                return null;
            }
            rtnCode = engine.ASFFaceFeatureExtractEx(image, singleFaceInfo, registerOrNot, out var feature, hasMask ? 1 : 0);
            return rtnCode == (int)ArcError.OK ? feature : null;
        }
    }
}
