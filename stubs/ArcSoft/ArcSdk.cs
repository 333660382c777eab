// Stand-in for the ArcSoft ArcFace 3.x SDK (libarcsoft_face_engine / its 32- and 64-bit C# bindings ArcSdk32 and
// ArcSdk64, which the tree calls through ArcSdk): the engine needs the vendor's native library and an online
// activation, neither of which can be had here. Every call answers with the SDK's error codes as on a machine
// where the SDK cannot be activated: activation fails (activation server not reachable), so no engine is ever
// created and every engine call on a null handle answers MERR_INVALID_PARAM.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ArcSoft.Pro
{
    /// <summary>The 32-bit binding (libarcsoft_face_engine, ArcFace 3.x): answered by <see cref="ArcEngineStandIn"/>.</summary>
    public static class ArcSdk32
    {
        public static int ASFOnlineActivation(string appId, string sdkKey, string activeKey) => ArcEngineStandIn.ASFOnlineActivation(appId, sdkKey, activeKey);

        public static int ASFOnlineActivation(string appId, string sdkKey) => ArcEngineStandIn.ASFOnlineActivation(appId, sdkKey);

        public static int ASFInitEngine(int detectMode, int detectFaceOrientPriority, int detectFaceMaxNum, int combinedMask, ref IntPtr pEngine) => ArcEngineStandIn.ASFInitEngine(detectMode, detectFaceOrientPriority, detectFaceMaxNum, combinedMask, ref pEngine);

        public static int ASFInitEngine(int detectMode, int detectFaceOrientPriority, int detectFaceScaleVal, int detectFaceMaxNum, int combinedMask, ref IntPtr pEngine) => ArcEngineStandIn.ASFInitEngine(detectMode, detectFaceOrientPriority, detectFaceScaleVal, detectFaceMaxNum, combinedMask, ref pEngine);

        public static int ASFDetectFaces(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr detectedFaces, int detectModel = 1) => ArcEngineStandIn.ASFDetectFaces(pEngine, width, height, format, imgData, detectedFaces, detectModel);

        public static int ASFProcess(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr detectedFaces, int combinedMask) => ArcEngineStandIn.ASFProcess(pEngine, width, height, format, imgData, detectedFaces, combinedMask);

        public static int ASFFaceFeatureCompare(IntPtr pEngine, IntPtr faceFeature1, IntPtr faceFeature2, ref float confidenceLevel,int compareModel) => ArcEngineStandIn.ASFFaceFeatureCompare(pEngine, faceFeature1, faceFeature2, ref confidenceLevel, compareModel);

        public static int ASFGetAge(IntPtr pEngine, IntPtr ageInfo) => ArcEngineStandIn.ASFGetAge(pEngine, ageInfo);

        public static int ASFGetGender(IntPtr pEngine, IntPtr genderInfo) => ArcEngineStandIn.ASFGetGender(pEngine, genderInfo);

        public static int ASFGetLivenessScore(IntPtr pEngine, IntPtr livenessInfo) => ArcEngineStandIn.ASFGetLivenessScore(pEngine, livenessInfo);

        public static int ASFProcess_IR(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr faceInfo, int combinedMask) => ArcEngineStandIn.ASFProcess_IR(pEngine, width, height, format, imgData, faceInfo, combinedMask);

        public static int ASFGetLivenessScore_IR(IntPtr pEngine, IntPtr irLivenessInfo) => ArcEngineStandIn.ASFGetLivenessScore_IR(pEngine, irLivenessInfo);

        public static int ASFUninitEngine(IntPtr pEngine) => ArcEngineStandIn.ASFUninitEngine(pEngine);

        public static ASF_VERSION ASFGetVersion() => ArcEngineStandIn.ASFGetVersion();

        public static int ASFDetectFacesEx(IntPtr pEngine, IntPtr imgData, IntPtr detectedFaces, int detectModel = 1) => ArcEngineStandIn.ASFDetectFacesEx(pEngine, imgData, detectedFaces, detectModel);

        public static int ASFUpdateFaceData(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr detectedFaces) => ArcEngineStandIn.ASFUpdateFaceData(pEngine, width, height, format, imgData, detectedFaces);

        public static int ASFUpdateFaceDataEx(IntPtr pEngine, IntPtr imgData, IntPtr detectedFaces) => ArcEngineStandIn.ASFUpdateFaceDataEx(pEngine, imgData, detectedFaces);

        public static int ASFImageQualityDetectEx(IntPtr pEngine, IntPtr imgData, IntPtr faceInfo, int isMask, ref float confidenceLevel, int detectModel = 1) => ArcEngineStandIn.ASFImageQualityDetectEx(pEngine, imgData, faceInfo, isMask, ref confidenceLevel, detectModel);

        public static int ASFImageQualityDetect(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr faceInfo, int isMask, ref float confidenceLevel, int detectModel = 1) => ArcEngineStandIn.ASFImageQualityDetect(pEngine, width, height, format, imgData, faceInfo, isMask, ref confidenceLevel, detectModel);

        public static int ASFProcessEx(IntPtr hEngine, IntPtr imgData, IntPtr detectedFaces, int combinedMask) => ArcEngineStandIn.ASFProcessEx(hEngine, imgData, detectedFaces, combinedMask);

        public static int ASFProcessEx_IR(IntPtr hEngine, IntPtr imgData, IntPtr detectedFaces, int combinedMask) => ArcEngineStandIn.ASFProcessEx_IR(hEngine, imgData, detectedFaces, combinedMask);

        public static int ASFFaceFeatureExtractEx(IntPtr hEngine, IntPtr imgData, IntPtr faceInfo, int registerOrNot, int mask, IntPtr feature) => ArcEngineStandIn.ASFFaceFeatureExtractEx(hEngine, imgData, faceInfo, registerOrNot, mask, feature);

        public static int ASFFaceFeatureExtractEx(IntPtr hEngine, IntPtr imgData, IntPtr faceInfo, IntPtr feature) => ArcEngineStandIn.ASFFaceFeatureExtractEx(hEngine, imgData, faceInfo, feature);

        public static int ASFFaceFeatureExtract(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr faceInfo, int registerOrNot, int mask, IntPtr faceFeature) => ArcEngineStandIn.ASFFaceFeatureExtract(pEngine, width, height, format, imgData, faceInfo, registerOrNot, mask, faceFeature);

        public static int ASFGetMask(IntPtr pEngine, IntPtr maskInfo) => ArcEngineStandIn.ASFGetMask(pEngine, maskInfo);

        public static int ASFGetActiveFileInfo(IntPtr activeFileInfo) => ArcEngineStandIn.ASFGetActiveFileInfo(activeFileInfo);

        public static int ASFOfflineActivation(string filePath) => ArcEngineStandIn.ASFOfflineActivation(filePath);

        public static int ASFGetActiveDeviceInfo(ref IntPtr deviceInfo) => ArcEngineStandIn.ASFGetActiveDeviceInfo(ref deviceInfo);

        public static int ASFSetFaceAttributeParam(IntPtr pEngine, IntPtr threshhold) => ArcEngineStandIn.ASFSetFaceAttributeParam(pEngine, threshhold);

        public static int ASFSetLivenessParam(IntPtr pEngine, IntPtr threshold) => ArcEngineStandIn.ASFSetLivenessParam(pEngine, threshold);
    }

    /// <summary>The 64-bit binding (libarcsoft_face_engine, ArcFace 3.x): answered by <see cref="ArcEngineStandIn"/>.</summary>
    public static class ArcSdk64
    {
        public static int ASFOnlineActivation(string appId, string sdkKey, string activeKey) => ArcEngineStandIn.ASFOnlineActivation(appId, sdkKey, activeKey);

        public static int ASFOnlineActivation(string appId, string sdkKey) => ArcEngineStandIn.ASFOnlineActivation(appId, sdkKey);

        public static int ASFInitEngine(int detectMode, int detectFaceOrientPriority, int detectFaceMaxNum, int combinedMask, ref IntPtr pEngine) => ArcEngineStandIn.ASFInitEngine(detectMode, detectFaceOrientPriority, detectFaceMaxNum, combinedMask, ref pEngine);

        public static int ASFInitEngine(int detectMode, int detectFaceOrientPriority, int detectFaceScaleVal, int detectFaceMaxNum, int combinedMask, ref IntPtr pEngine) => ArcEngineStandIn.ASFInitEngine(detectMode, detectFaceOrientPriority, detectFaceScaleVal, detectFaceMaxNum, combinedMask, ref pEngine);

        public static int ASFDetectFaces(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr detectedFaces, int detectModel = 1) => ArcEngineStandIn.ASFDetectFaces(pEngine, width, height, format, imgData, detectedFaces, detectModel);

        public static int ASFProcess(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr detectedFaces, int combinedMask) => ArcEngineStandIn.ASFProcess(pEngine, width, height, format, imgData, detectedFaces, combinedMask);

        public static int ASFFaceFeatureCompare(IntPtr pEngine, IntPtr faceFeature1, IntPtr faceFeature2, ref float confidenceLevel,int compareModel) => ArcEngineStandIn.ASFFaceFeatureCompare(pEngine, faceFeature1, faceFeature2, ref confidenceLevel, compareModel);

        public static int ASFGetAge(IntPtr pEngine, IntPtr ageInfo) => ArcEngineStandIn.ASFGetAge(pEngine, ageInfo);

        public static int ASFGetGender(IntPtr pEngine, IntPtr genderInfo) => ArcEngineStandIn.ASFGetGender(pEngine, genderInfo);

        public static int ASFGetLivenessScore(IntPtr pEngine, IntPtr livenessInfo) => ArcEngineStandIn.ASFGetLivenessScore(pEngine, livenessInfo);

        public static int ASFProcess_IR(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr faceInfo, int combinedMask) => ArcEngineStandIn.ASFProcess_IR(pEngine, width, height, format, imgData, faceInfo, combinedMask);

        public static int ASFGetLivenessScore_IR(IntPtr pEngine, IntPtr irLivenessInfo) => ArcEngineStandIn.ASFGetLivenessScore_IR(pEngine, irLivenessInfo);

        public static int ASFUninitEngine(IntPtr pEngine) => ArcEngineStandIn.ASFUninitEngine(pEngine);

        public static ASF_VERSION ASFGetVersion() => ArcEngineStandIn.ASFGetVersion();

        public static int ASFDetectFacesEx(IntPtr pEngine, IntPtr imgData, IntPtr detectedFaces, int detectModel = 1) => ArcEngineStandIn.ASFDetectFacesEx(pEngine, imgData, detectedFaces, detectModel);

        public static int ASFUpdateFaceData(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr detectedFaces) => ArcEngineStandIn.ASFUpdateFaceData(pEngine, width, height, format, imgData, detectedFaces);

        public static int ASFUpdateFaceDataEx(IntPtr pEngine, IntPtr imgData, IntPtr detectedFaces) => ArcEngineStandIn.ASFUpdateFaceDataEx(pEngine, imgData, detectedFaces);

        public static int ASFImageQualityDetectEx(IntPtr pEngine, IntPtr imgData, IntPtr faceInfo, int isMask, ref float confidenceLevel, int detectModel = 1) => ArcEngineStandIn.ASFImageQualityDetectEx(pEngine, imgData, faceInfo, isMask, ref confidenceLevel, detectModel);

        public static int ASFImageQualityDetect(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr faceInfo, int isMask, ref float confidenceLevel, int detectModel = 1) => ArcEngineStandIn.ASFImageQualityDetect(pEngine, width, height, format, imgData, faceInfo, isMask, ref confidenceLevel, detectModel);

        public static int ASFProcessEx(IntPtr hEngine, IntPtr imgData, IntPtr detectedFaces, int combinedMask) => ArcEngineStandIn.ASFProcessEx(hEngine, imgData, detectedFaces, combinedMask);

        public static int ASFProcessEx_IR(IntPtr hEngine, IntPtr imgData, IntPtr detectedFaces, int combinedMask) => ArcEngineStandIn.ASFProcessEx_IR(hEngine, imgData, detectedFaces, combinedMask);

        public static int ASFFaceFeatureExtractEx(IntPtr hEngine, IntPtr imgData, IntPtr faceInfo, int registerOrNot, int mask, IntPtr feature) => ArcEngineStandIn.ASFFaceFeatureExtractEx(hEngine, imgData, faceInfo, registerOrNot, mask, feature);

        public static int ASFFaceFeatureExtractEx(IntPtr hEngine, IntPtr imgData, IntPtr faceInfo, IntPtr feature) => ArcEngineStandIn.ASFFaceFeatureExtractEx(hEngine, imgData, faceInfo, feature);

        public static int ASFFaceFeatureExtract(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr faceInfo, int registerOrNot, int mask, IntPtr faceFeature) => ArcEngineStandIn.ASFFaceFeatureExtract(pEngine, width, height, format, imgData, faceInfo, registerOrNot, mask, faceFeature);

        public static int ASFGetMask(IntPtr pEngine, IntPtr maskInfo) => ArcEngineStandIn.ASFGetMask(pEngine, maskInfo);

        public static int ASFGetActiveFileInfo(IntPtr activeFileInfo) => ArcEngineStandIn.ASFGetActiveFileInfo(activeFileInfo);

        public static int ASFOfflineActivation(string filePath) => ArcEngineStandIn.ASFOfflineActivation(filePath);

        public static int ASFGetActiveDeviceInfo(ref IntPtr deviceInfo) => ArcEngineStandIn.ASFGetActiveDeviceInfo(ref deviceInfo);

        public static int ASFSetFaceAttributeParam(IntPtr pEngine, IntPtr threshhold) => ArcEngineStandIn.ASFSetFaceAttributeParam(pEngine, threshhold);

        public static int ASFSetLivenessParam(IntPtr pEngine, IntPtr threshold) => ArcEngineStandIn.ASFSetLivenessParam(pEngine, threshold);
    }

    /// <summary>The answers of the stand-in engine, shared by both bindings.</summary>
    internal static class ArcEngineStandIn
    {
        private static ASF_VERSION? _version;

        public static int ASFOnlineActivation(string appId, string sdkKey, string activeKey) =>
            string.IsNullOrEmpty(activeKey) ? ASFOnlineActivation(appId, sdkKey)
                : string.IsNullOrWhiteSpace(appId) || string.IsNullOrWhiteSpace(sdkKey) ? (int)ArcError.InvalidParam
                : (int)ArcError.NetworkCouldntConnectServer;

        /// <summary>
        /// Credentials that pass the blank check never activate here, because the answer is always
        /// NetworkCouldntConnectServer; the SDK contacts the activation server and returns MOK (0)
        /// on success.
        /// </summary>
        public static int ASFOnlineActivation(string appId, string sdkKey) =>
            string.IsNullOrWhiteSpace(appId) || string.IsNullOrWhiteSpace(sdkKey) ? (int)ArcError.InvalidParam
                : (int)ArcError.NetworkCouldntConnectServer;

        /// <summary>An activation file cannot be verified without the vendor library: a missing file is an
        /// invalid parameter, any other file fails activation.</summary>
        public static int ASFOfflineActivation(string filePath) =>
            string.IsNullOrWhiteSpace(filePath) || !File.Exists(filePath) ? (int)ArcError.InvalidParam : (int)ArcError.ActivationFail;

        public static int ASFInitEngine(int detectMode, int detectFaceOrientPriority, int detectFaceMaxNum, int combinedMask, ref IntPtr pEngine) =>
            ASFInitEngine(detectMode, detectFaceOrientPriority, 16, detectFaceMaxNum, combinedMask, ref pEngine);

        /// <summary>
        /// Even with every parameter inside the checked ranges, no engine is created: pEngine is
        /// left as IntPtr.Zero and NotActivated is returned, while the activated SDK hands out a
        /// working handle. Every later engine call made with that handle therefore fails.
        /// </summary>
        public static int ASFInitEngine(int detectMode, int detectFaceOrientPriority, int detectFaceScaleVal, int detectFaceMaxNum, int combinedMask, ref IntPtr pEngine)
        {
            pEngine = IntPtr.Zero;
            if (detectFaceMaxNum < 1 || detectFaceMaxNum > 50 || detectFaceScaleVal < 2 || detectFaceScaleVal > 32 || combinedMask == 0)
            {
                return (int)ArcError.InvalidParam;
            }
            return (int)ArcError.NotActivated;
        }

        /// <summary>
        /// Any handle, null or not, gives an error code here and nothing is released, while the SDK
        /// releases a live engine and answers MOK.
        /// </summary>
        public static int ASFUninitEngine(IntPtr pEngine) => Engine(pEngine);

        public static ASF_VERSION ASFGetVersion()
        {
            if (_version == null)
            {
                _version = new ASF_VERSION
                {
                    Version = Marshal.StringToHGlobalAnsi("0.0.0 (stand-in, no ArcFace engine)"),
                    BuildDate = Marshal.StringToHGlobalAnsi(string.Empty),
                    CopyRight = Marshal.StringToHGlobalAnsi(string.Empty)
                };
            }
            return _version.Value;
        }

        /// <summary>
        /// A non-null pointer is never filled here and the answer is NotActivated, while the
        /// activated SDK writes the activation file's details into it.
        /// </summary>
        public static int ASFGetActiveFileInfo(IntPtr activeFileInfo) =>
            activeFileInfo == IntPtr.Zero ? (int)ArcError.InvalidParam : (int)ArcError.NotActivated;

        /// <summary>
        /// The SDK writes device information for offline activation here, while the stub returns a
        /// null pointer and Unsupported.
        /// </summary>
        public static int ASFGetActiveDeviceInfo(ref IntPtr deviceInfo)
        {
            deviceInfo = IntPtr.Zero;
            return (int)ArcError.Unsupported;
        }

        /// <summary>
        /// The detection, processing, attribute, quality and feature calls below ignore their
        /// image, face and output arguments. Their result depends only on the handle, and no output
        /// buffer is ever written, while the SDK fills these buffers on success.
        /// </summary>
        public static int ASFDetectFaces(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr detectedFaces, int detectModel) => Engine(pEngine);
        public static int ASFDetectFacesEx(IntPtr pEngine, IntPtr imgData, IntPtr detectedFaces, int detectModel) => Engine(pEngine);
        public static int ASFProcess(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr detectedFaces, int combinedMask) => Engine(pEngine);
        public static int ASFProcessEx(IntPtr hEngine, IntPtr imgData, IntPtr detectedFaces, int combinedMask) => Engine(hEngine);
        public static int ASFProcess_IR(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr faceInfo, int combinedMask) => Engine(pEngine);
        public static int ASFProcessEx_IR(IntPtr hEngine, IntPtr imgData, IntPtr detectedFaces, int combinedMask) => Engine(hEngine);
        /// <summary>
        /// The similarity is always set to 0 and an error code is returned, while the SDK writes
        /// the similarity of the two compared features.
        /// </summary>
        public static int ASFFaceFeatureCompare(IntPtr pEngine, IntPtr faceFeature1, IntPtr faceFeature2, ref float confidenceLevel, int compareModel)
        {
            confidenceLevel = 0;
            return Engine(pEngine);
        }
        public static int ASFGetAge(IntPtr pEngine, IntPtr ageInfo) => Engine(pEngine);
        public static int ASFGetGender(IntPtr pEngine, IntPtr genderInfo) => Engine(pEngine);
        public static int ASFGetMask(IntPtr pEngine, IntPtr maskInfo) => Engine(pEngine);
        public static int ASFGetLivenessScore(IntPtr pEngine, IntPtr livenessInfo) => Engine(pEngine);
        public static int ASFGetLivenessScore_IR(IntPtr pEngine, IntPtr irLivenessInfo) => Engine(pEngine);
        public static int ASFUpdateFaceData(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr detectedFaces) => Engine(pEngine);
        public static int ASFUpdateFaceDataEx(IntPtr pEngine, IntPtr imgData, IntPtr detectedFaces) => Engine(pEngine);
        public static int ASFImageQualityDetect(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr faceInfo, int isMask, ref float confidenceLevel, int detectModel)
        {
            confidenceLevel = 0;
            return Engine(pEngine);
        }
        public static int ASFImageQualityDetectEx(IntPtr pEngine, IntPtr imgData, IntPtr faceInfo, int isMask, ref float confidenceLevel, int detectModel)
        {
            confidenceLevel = 0;
            return Engine(pEngine);
        }
        public static int ASFFaceFeatureExtract(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr faceInfo, int registerOrNot, int mask, IntPtr faceFeature) => Engine(pEngine);
        public static int ASFFaceFeatureExtractEx(IntPtr hEngine, IntPtr imgData, IntPtr faceInfo, int registerOrNot, int mask, IntPtr feature) => Engine(hEngine);
        public static int ASFFaceFeatureExtractEx(IntPtr hEngine, IntPtr imgData, IntPtr faceInfo, IntPtr feature) => Engine(hEngine);
        public static int ASFSetFaceAttributeParam(IntPtr pEngine, IntPtr threshhold) => Engine(pEngine);
        public static int ASFSetLivenessParam(IntPtr pEngine, IntPtr threshold) => Engine(pEngine);

        /// <summary>No engine handle is ever handed out: a null handle is an invalid parameter, any other a bad state.</summary>
        private static int Engine(IntPtr handle) => handle == IntPtr.Zero ? (int)ArcError.InvalidParam : (int)ArcError.BadState;
    }
}
