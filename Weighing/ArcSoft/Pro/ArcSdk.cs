using System;

namespace ArcSoft.Pro
{
    #region 静态方法
    /// <summary>
    /// Static dispatcher that sends every call to the 32-bit or the 64-bit native binding,
    /// depending on the process bitness.
    /// </summary>
    public static class ArcSdk
    {
        /// <summary>
        /// 是否64位进程
        /// </summary>
        private static readonly bool Is64bitProcess = Environment.Is64BitProcess;

        /// <summary>
        /// 激活引擎
        /// </summary>
        /// <param name="appId">APP ID </param>
        /// <param name="sdkKey">SDK Key</param>
        /// <param name="activeKey">SDK 激活码</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFOnlineActivation(string appId, string sdkKey, string activeKey)
        {
            // Both bindings must be deployable, but only the one matching the process is loaded,
            // on its first call.
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFOnlineActivation(appId, sdkKey, activeKey);
            }
            else
            {
                return ArcSdk32.ASFOnlineActivation(appId, sdkKey, activeKey);
            }
        }

        /// <summary>
        /// 激活引擎
        /// </summary>
        /// <param name="appId">APP ID </param>
        /// <param name="sdkKey">SDK Key</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFOnlineActivation(string appId, string sdkKey)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFOnlineActivation(appId, sdkKey);
            }
            else
            {
                return ArcSdk32.ASFOnlineActivation(appId, sdkKey);
            }
        }

        /// <summary>
        /// 初始化引擎
        /// </summary>
        /// <param name="detectMode">VIDEO模式/IMAGE模式, ASF_DetectionMode 的 ASF_DETECT_MODE_IMAGE 或 ASF_DETECT_MODE_VIDEO</param>
        /// <param name="detectFaceOrientPriority">检测脸部的角度优先值, ASF_VideoModeOrientPriority 的 ASF_OP_0_HIGHER_EXT，ASF_OrientPriority 的 ASF_OP_0_ONLY 等等</param>
        /// <param name="detectFaceMaxNum">最大需要检测的人脸个数,取值范围[1-50], 建议值为5</param>
        /// <param name="combinedMask">用户选择需要检测的功能组合，可单个或多个,推荐详见Enum注释</param>
        /// <param name="pEngine">初始化完返回的引擎指针，用于调用引擎各功能的句柄</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFInitEngine(int detectMode, int detectFaceOrientPriority, int detectFaceMaxNum, int combinedMask, ref IntPtr pEngine)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFInitEngine(detectMode, detectFaceOrientPriority, detectFaceMaxNum, combinedMask, ref pEngine);
            }
            else
            {
                return ArcSdk32.ASFInitEngine(detectMode, detectFaceOrientPriority, detectFaceMaxNum, combinedMask, ref pEngine);
            }
        }

        /// <summary>
        /// 初始化引擎
        /// </summary>
        /// <param name="detectMode">VIDEO模式/IMAGE模式, ASF_DetectionMode 的 ASF_DETECT_MODE_IMAGE 或 ASF_DETECT_MODE_VIDEO</param>
        /// <param name="detectFaceOrientPriority">检测脸部的角度优先值, ASF_VideoModeOrientPriority 的 ASF_OP_0_HIGHER_EXT，ASF_OrientPriority 的 ASF_OP_0_ONLY 等等</param>
        /// <param name="detectFaceScaleVal">用于数值化表示的最小人脸尺寸[2，32]。 例如传入VAL为16，代表检测出来的人脸框中短的边length>=BUFFER_SIZE/16即有效。 例如：图片宽为width，高为height，则判定为有效人脸的宽高为：人脸width = image_width/16 人脸height = image_height/16 则面积与原图面积之比为1/256</param>
        /// <param name="detectFaceMaxNum">最大需要检测的人脸个数,取值范围[1-50], 建议值为5</param>
        /// <param name="combinedMask">用户选择需要检测的功能组合，可单个或多个,推荐详见Enum注释</param>
        /// <param name="pEngine">初始化完返回的引擎指针，用于调用引擎各功能的句柄</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFInitEngine(int detectMode, int detectFaceOrientPriority, int detectFaceScaleVal, int detectFaceMaxNum, int combinedMask, ref IntPtr pEngine)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFInitEngine(detectMode, detectFaceOrientPriority, detectFaceScaleVal, detectFaceMaxNum, combinedMask, ref pEngine);
            }
            else
            {
                return ArcSdk32.ASFInitEngine(detectMode, detectFaceOrientPriority, detectFaceScaleVal, detectFaceMaxNum, combinedMask, ref pEngine);
            }
        }

        /// <summary>
        /// 设置人脸的遮挡参数  V3.0暂时无此功能
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="shelterThreshhold">遮挡阈值，推荐值为 0.85</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
       public static int ASFSetFaceShelterParam(IntPtr pEngine, float shelterThreshhold)
        {
            // A plain Exception is thrown, so callers that catch Exception will log it as a
            // general failure.
            throw new Exception("3.0版本无此方法");
        }

        /// <summary>
        /// 检测图像中所有人脸的信息
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="width">图像宽度，注意：宽度必须是4的倍数</param>
        /// <param name="height">图像高度</param>
        /// <param name="format">图像颜色空间</param>
        /// <param name="imgData">图像数据,图像数据必须是完整的解码后的数据，比如RGB</param>
        /// <param name="detectedFaces">人脸检测结果实例</param>
        /// <param name="detectModel">人脸检测引擎，用于设置使用哪个引擎进行检测，该枚举定义详见ArcEnum定义</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFDetectFaces(IntPtr pEngine, int width, int height,
            int format, IntPtr imgData, IntPtr detectedFaces, int detectModel = 1)
        {

            if (Is64bitProcess)
            {
                return ArcSdk64.ASFDetectFaces(pEngine, width, height, format, imgData, detectedFaces, detectModel);
            }
            else
            {
                return ArcSdk32.ASFDetectFaces(pEngine, width, height, format, imgData, detectedFaces, detectModel);
            }
        }

        /// <summary>
        /// 检测图像中所有人脸的 3D 角度信息
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="width">图像宽度，注意：min(320, min(width, height)) * MaxDetectFaceNumber/4 >= width * height * 3/2 </param>
        /// <param name="height">图像高度</param>
        /// <param name="format">图像颜色空间</param>
        /// <param name="imgData">图像数据,图像数据必须是完整的解码后的数据，比如RGB</param>
        /// <param name="detectedFaces">人脸检测结果实例 人脸检测结果中，人脸框数量大于1才可以进行 3 D 角度提取</param>
        /// <param name="combinedMask">用户选择需要检测的功能组合，必须为 ENGINE_MASK 中的子集或全集</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFProcess(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr detectedFaces, int combinedMask)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFProcess(pEngine, width, height, format, imgData, detectedFaces, combinedMask);
            }
            else
            {
                return ArcSdk32.ASFProcess(pEngine, width, height, format, imgData, detectedFaces, combinedMask);
            }
        }

        /// <summary>
        /// 两个人脸特征比对
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="faceFeature1">人脸特征，类型为 ASF_FaceFeature</param>
        /// <param name="faceFeature2">人脸特征，类型为 ASF_FaceFeature</param>
        /// <param name="confidenceLevel">置信度 [0.0f--1.0f]</param>
        /// <param name="compareModel">比对模型(人证比对,生活照比对,生活照和证件照两两比对),</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFFaceFeatureCompare(IntPtr pEngine, IntPtr faceFeature1,
            IntPtr faceFeature2, ref float confidenceLevel,int compareModel)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFFaceFeatureCompare(pEngine, faceFeature1, faceFeature2, ref confidenceLevel, compareModel);
            }
            else
            {
                return ArcSdk32.ASFFaceFeatureCompare(pEngine, faceFeature1, faceFeature2, ref confidenceLevel, compareModel);
            }
        }

        /// <summary>
        /// 对指定人脸进行年龄检测,此接口支持调用不同引擎进行检测，配置不同引擎，其检测结果存储在同一个实例中,需要在此之前调用ASFInitEngine接口变更配置
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="ageInfo">年龄检测结果</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFGetAge(IntPtr pEngine, IntPtr ageInfo)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFGetAge(pEngine, ageInfo);
            }
            else
            {
                return ArcSdk32.ASFGetAge(pEngine, ageInfo);
            }
        }

        /// <summary>
        /// 对指定人脸进行性别检测,此接口支持调用不同引擎进行检测，配置不同引擎，其检测结果存储在同一个实例中,需要在此之前调用ASFInitEngine接口变更配置
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="genderInfo">性别检测结果</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFGetGender(IntPtr pEngine, IntPtr genderInfo)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFGetGender(pEngine, genderInfo);
            }
            else
            {
                return ArcSdk32.ASFGetGender(pEngine, genderInfo);
            }
        }

        /// <summary>
        /// 对指定人脸进行活体检测
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="livenessInfo">活体检测结果</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFGetLivenessScore(IntPtr pEngine, IntPtr livenessInfo)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFGetLivenessScore(pEngine, livenessInfo);
            }
            else
            {
                return ArcSdk32.ASFGetLivenessScore(pEngine, livenessInfo);
            }
        }

        /// <summary>
        /// 红外数据活体检测
        /// </summary>
        /// <param name="pEngine">智能视频引擎</param>
        /// <param name="width">红外图像宽度</param>
        /// <param name="height">红外图像高度</param>
        /// <param name="format">红外图片颜色空间</param>
        /// <param name="imgData">红外图片数据,红外图像数据必须是完整的解码后的数据，比如Y</param>
        /// <param name="faceInfo">红外图像中人脸信息</param>
        /// <param name="combinedMask">用户选择需要检测的功能组合，必须为 ENGINE_MASK 中的子集或全集</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFProcess_IR(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr faceInfo, int combinedMask)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFProcess_IR(pEngine, width, height, format, imgData, faceInfo, combinedMask);
            }
            else
            {
                return ArcSdk32.ASFProcess_IR(pEngine, width, height, format, imgData, faceInfo, combinedMask);
            }
        }

        /// <summary>
        /// 红外数据活体检测结果获取
        /// </summary>
        /// <param name="pEngine">智能视频引擎</param>
        /// <param name="irLivenessInfo">红外活体检测结果</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFGetLivenessScore_IR(IntPtr pEngine, IntPtr irLivenessInfo)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFGetLivenessScore_IR(pEngine, irLivenessInfo);
            }
            else
            {
                return ArcSdk32.ASFGetLivenessScore_IR(pEngine, irLivenessInfo);
            }
        }

        /// <summary>
        /// 指定人脸框获取人脸关键点（不支持此功能，请联系开发者更新SDK版本）
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="LandMarkInfo">人脸关键点</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFGetFaceLandMark(IntPtr pEngine, IntPtr LandMarkInfo)
        {
            // The 3.0 libraries have no landmark call; this always throws.
            throw new Exception("3.0版本无此方法");
        }

        /// <summary>
        /// 卸载功能引擎
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFUninitEngine(IntPtr pEngine)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFUninitEngine(pEngine);
            }
            else
            {
                return ArcSdk32.ASFUninitEngine(pEngine);
            }
        }

        /// <summary>
        /// 获取版本信息
        /// </summary>
        /// <returns>返回ASF引擎版本号及构建信息</returns>
        public static ASF_VERSION ASFGetVersion()
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFGetVersion();
            }
            else
            {
                return ArcSdk32.ASFGetVersion();
            }
        }

        /// <summary>
        /// 检测图像中所有人脸的信息
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="imgData">图像数据,图像数据必须是完整的解码后的数据，比如RGB</param>
        /// <param name="detectedFaces">人脸检测结果实例</param>
        /// <param name="detectModel">人脸检测引擎，用于设置使用哪个引擎进行检测，该枚举定义详见ArcEnum定义</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFDetectFacesEx(IntPtr pEngine, IntPtr imgData, IntPtr detectedFaces, int detectModel = 1)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFDetectFacesEx(pEngine, imgData, detectedFaces, detectModel);
            }
            else
            {
                return ArcSdk32.ASFDetectFacesEx(pEngine, imgData, detectedFaces, detectModel);
            }
        }

        /// <summary>
        /// 处理调整角度之后的人脸数据
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="width">图像宽度，注意：宽度必须是4的倍数</param>
        /// <param name="height">图像高度</param>
        /// <param name="format">图像颜色空间</param>
        /// <param name="imgData">图像数据,图像数据必须是完整的解码后的数据，比如RGB</param>
        /// <param name="detectedFaces">人脸检测结果实例</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFUpdateFaceData(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr detectedFaces)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFUpdateFaceData(pEngine, width, height, format, imgData, detectedFaces);
            }
            else
            {
                return ArcSdk32.ASFUpdateFaceData(pEngine, width, height, format, imgData, detectedFaces);
            }
        }

        /// <summary>
        /// 处理调整角度之后的人脸数据
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="imgData">图像数据,图像数据必须是完整的解码后的数据，比如RGB</param>
        /// <param name="detectedFaces">人脸检测结果实例</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFUpdateFaceDataEx(IntPtr pEngine, IntPtr imgData, IntPtr detectedFaces)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFUpdateFaceDataEx(pEngine, imgData, detectedFaces);
            }
            else
            {
                return ArcSdk32.ASFUpdateFaceDataEx(pEngine, imgData, detectedFaces);
            }
        }

        /// <summary>
        /// 对指定人脸进行图像质量检测
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="imgData">图像数据,图像数据必须是完整的解码后的数据，比如RGB</param>
        /// <param name="faceInfo">人脸信息</param>
        /// <param name="isMask">是否戴口罩</param>
        /// <param name="confidenceLevel">检测函数输出的置信度 [0.0f--1.0f]</param>
        /// <param name="detectModel">满足检测条件的人脸，用于对比的图像类型，该枚举定义详见ArcEnum定义</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFImageQualityDetectEx(IntPtr pEngine, IntPtr imgData, IntPtr faceInfo, int isMask, ref float confidenceLevel, int detectModel = 1)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFImageQualityDetectEx(pEngine, imgData, faceInfo, isMask, ref confidenceLevel, detectModel);
            }
            else
            {
                return ArcSdk32.ASFImageQualityDetectEx(pEngine, imgData, faceInfo, isMask, ref confidenceLevel, detectModel);
            }
        }

        /// <summary>
        /// 对指定人脸进行图像质量检测
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="width">图像宽度，注意：宽度必须是4的倍数</param>
        /// <param name="height">图像高度</param>
        /// <param name="format">图像颜色空间</param>
        /// <param name="imgData">图像数据,图像数据必须是完整的解码后的数据，比如RGB</param>
        /// <param name="faceInfo">人脸信息</param>
        /// <param name="isMask">是否戴口罩</param>
        /// <param name="confidenceLevel">检测函数输出的置信度 [0.0f--1.0f]</param>
        /// <param name="detectModel">满足检测条件的人脸，用于对比的图像类型，该枚举定义详见ArcEnum定义</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFImageQualityDetect(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr faceInfo, int isMask, ref float confidenceLevel, int detectModel = 1)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFImageQualityDetect(pEngine, width, height, format, imgData, faceInfo, isMask, ref confidenceLevel, detectModel);
            }
            else
            {
                return ArcSdk32.ASFImageQualityDetect(pEngine, width, height, format, imgData, faceInfo, isMask, ref confidenceLevel, detectModel);
            }
        }

        /// <summary>
        /// 检测图像中所有人脸的 3D 角度信息
        /// </summary>
        /// <param name="hEngine">引擎指针</param>
        /// <param name="imgData">图像数据,图像数据必须是完整的解码后的数据，比如RGB</param>
        /// <param name="detectedFaces">人脸检测结果实例</param>
        /// <param name="combinedMask">用户选择需要检测的功能组合，必须为 ENGINE_MASK 中的子集或全集</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFProcessEx(IntPtr hEngine, IntPtr imgData, IntPtr detectedFaces, int combinedMask)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFProcessEx(hEngine, imgData, detectedFaces, combinedMask);
            }
            else
            {
                return ArcSdk32.ASFProcessEx(hEngine, imgData, detectedFaces, combinedMask);
            }
        }

        /// <summary>
        /// 指定人脸进行红外/彩色双目活体检测
        /// </summary>
        /// <param name="hEngine">引擎指针</param>
        /// <param name="imgData">图像数据,图像数据必须是完整的解码后的数据，比如RGB</param>
        /// <param name="detectedFaces">人脸检测结果实例</param>
        /// <param name="combinedMask">用户选择需要检测的功能组合，必须为 ENGINE_MASK 中的子集或全集</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFProcessEx_IR(IntPtr hEngine, IntPtr imgData, IntPtr detectedFaces, int combinedMask)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFProcessEx_IR(hEngine, imgData, detectedFaces, combinedMask);
            }
            else
            {
                return ArcSdk32.ASFProcessEx_IR(hEngine, imgData, detectedFaces, combinedMask);
            }
        }

        /// <summary>
        /// 人脸特征提取
        /// </summary>
        /// <param name="hEngine">引擎指针</param>
        /// <param name="imgData">图像数据,图像数据必须是完整的解码后的数据，比如RGB</param>
        /// <param name="faceInfo">人脸检测结果实例</param>
        /// <param name="registerOrNot">是否用于注册，必须是 ASF_RegisterOrNot 中的值</param>
        /// <param name="mask">人脸口罩特征提取的结果，返回的数值类型为 ASF_MASK。当使用 FR 2.1模型时，传入为 NULL </param>
        /// <param name="feature">特征指针</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFFaceFeatureExtractEx(IntPtr hEngine, IntPtr imgData, IntPtr faceInfo, int registerOrNot, int mask, IntPtr feature)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFFaceFeatureExtractEx(hEngine, imgData, faceInfo, registerOrNot, mask, feature);
            }
            else
            {
                return ArcSdk32.ASFFaceFeatureExtractEx(hEngine, imgData, faceInfo, registerOrNot, mask, feature);
            }
        }

        /// <summary>
        /// 人脸特征提取
        /// </summary>
        /// <param name="hEngine">智能视频引擎</param>
        /// <param name="imgData">图像数据,图像数据必须是完整的解码后的数据，比如RGB</param>
        /// <param name="faceInfo">人脸检测结果实例</param>
        /// <param name="feature">特征指针</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFFaceFeatureExtractEx(IntPtr hEngine, IntPtr imgData, IntPtr faceInfo, IntPtr feature)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFFaceFeatureExtractEx(hEngine, imgData, faceInfo, feature);
            }
            else
            {
                return ArcSdk32.ASFFaceFeatureExtractEx(hEngine, imgData, faceInfo, feature);
            }
        }

        /// <summary>
        /// 人脸特征提取
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="width">图像宽度，注意：宽度必须是4的倍数</param>
        /// <param name="height">图像高度</param>
        /// <param name="format">图像颜色空间</param>
        /// <param name="imgData">图像数据,图像数据必须是完整的解码后的数据，比如RGB</param>
        /// <param name="faceInfo">人脸检测结果实例</param>
        /// <param name="registerOrNot">是否用于注册，必须是 ASF_RegisterOrNot 中的值</param>
        /// <param name="mask">人脸口罩特征提取的结果，返回的数值类型为 ASF_MASK。当使用 FR 2.1模型时，传入为 NULL </param>
        /// <param name="faceFeature">特征指针</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFFaceFeatureExtract(IntPtr pEngine, int width, int height, int format, IntPtr imgData, IntPtr faceInfo, int registerOrNot, int mask, IntPtr faceFeature)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFFaceFeatureExtract(pEngine, width, height, format, imgData, faceInfo, registerOrNot, mask, faceFeature);
            }
            else
            {
                return ArcSdk32.ASFFaceFeatureExtract(pEngine, width, height, format, imgData, faceInfo, registerOrNot, mask, faceFeature);
            }
        }

        /// <summary>
        /// 对指定人脸进行戴口罩检测
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="maskInfo">口罩检测结果</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFGetMask(IntPtr pEngine, IntPtr maskInfo)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFGetMask(pEngine, maskInfo);
            }
            else
            {
                return ArcSdk32.ASFGetMask(pEngine, maskInfo);
            }
        }

        /// <summary>
        /// 获取激活文件信息
        /// </summary>
        /// <param name="activeFileInfo">产生的激活文件信息</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFGetActiveFileInfo(IntPtr activeFileInfo)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFGetActiveFileInfo(activeFileInfo);
            }
            else
            {
                return ArcSdk32.ASFGetActiveFileInfo(activeFileInfo);
            }
        }

        /// <summary>
        /// 离线激活接口
        /// </summary>
        /// <param name="filePath">授权文件路径 开发者必须保证filePath可写 filePath路径长度要小于260字符</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFOfflineActivation(string filePath)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFOfflineActivation(filePath);
            }
            else
            {
                return ArcSdk32.ASFOfflineActivation(filePath);
            }
        }

        /// <summary>
        /// 获取设备信息
        /// </summary>
        /// <param name="deviceInfo">机器码</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFGetActiveDeviceInfo(ref IntPtr deviceInfo)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFGetActiveDeviceInfo(ref deviceInfo);
            }
            else
            {
                return ArcSdk32.ASFGetActiveDeviceInfo(ref deviceInfo);
            }
        }

        /// <summary>
        /// 设置人脸参数
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="threshhold">阈值指针，可自定义人脸属性检测时的阈值</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFSetFaceAttributeParam(IntPtr pEngine, IntPtr threshhold)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFSetFaceAttributeParam(pEngine, threshhold);
            }
            else
            {
                return ArcSdk32.ASFSetFaceAttributeParam(pEngine, threshhold);
            }
        }

        /// <summary>
        /// 设置单个活体(RGB或IR)检测阈值
        /// </summary>
        /// <param name="pEngine">引擎指针</param>
        /// <param name="threshold">阈值</param>
        /// <returns>执行成功返回 MOK（0），失败返回错误码</returns>
        public static int ASFSetLivenessParam(IntPtr pEngine, IntPtr threshold)
        {
            if (Is64bitProcess)
            {
                return ArcSdk64.ASFSetLivenessParam(pEngine, threshold);
            }
            else
            {
                return ArcSdk32.ASFSetLivenessParam(pEngine, threshold);
            }
        }
    }
    #endregion
}
