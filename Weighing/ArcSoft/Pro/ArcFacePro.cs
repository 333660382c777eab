/*
 * Wraps the native face engine as one shared instance that activates and initializes a single
 * image-mode engine handle on demand. It uses that handle to crop the first face from an image, to
 * extract a face feature into unmanaged memory, and to compare two such features. The extraction
 * methods call CheckEngineSate first, which runs InitEngine only while IsInitialized is false.
 * ImageEngineHandle is the shared state: the faceEngine property stamps it onto the FaceEngine
 * wrapper on every read, and ReInitEngine and Dispose release it and clear the flag. Pointers from
 * ExtractFeatureToMemory belong to the caller until passed to ReleaseFeatureMemory.
 */
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Drawing.Imaging;
using System.IO;
using Weighing;

namespace ArcSoft.Pro
{
    /// <summary>
    /// Its constructor is private, so Instance is the only object, and its engine handle and flags
    /// are shared by every caller.
    /// </summary>
    public class ArcFacePro
    {
        #region 私有字段
        /// <summary>
        /// 比对结果阈值
        /// </summary>
        private float threshold = 0.8f;

        /// <summary>
        /// 活体检测阈值
        /// </summary>
        private float livingThreshold = 0.7f;

        /// <summary>
        /// 图像质量阈值
        /// </summary>
        private float qualityThreshold = 0.5f;

        /// <summary>
        /// 戴口罩抓取时所需要的相似度，身份证与RGB口罩真人比对阈值
        /// </summary>
        private float maskSimilarityInterception = 0.29f;

        /// <summary>
        /// 戴口罩下，一次人证比对所需要的相似度
        /// </summary>
        private float maskSimilarityThreshold = 0.49f;

        /// <summary>
        /// 比对模型
        /// </summary>
        private ASF_CompareModel compareModel = ASF_CompareModel.ASF_ID_PHOTO;

        /// <summary>
        /// 实际格等引擎
        /// </summary>
        private FaceEngine faceEngineBase = new FaceEngine();

        #endregion

        #region 引擎句柄

        /// <summary>
        /// 图片模式引擎句柄
        /// </summary>
        protected IntPtr ImageEngineHandle = IntPtr.Zero;

        /// <summary>
        /// 视频模式引擎句柄
        /// </summary>
        protected IntPtr VideoEngineHandle = IntPtr.Zero;

        /// <summary>
        /// 视频RGB图像引擎句柄
        /// </summary>
        protected IntPtr VideoRGBImageEngineHandle = IntPtr.Zero;

        /// <summary>
        /// 视频IR图像引擎句柄
        /// </summary>
        protected IntPtr VideoIRImageEngineHanle = IntPtr.Zero;

        #endregion

        #region 公共属性字段

        /// <summary>
        /// 执行库
        /// </summary>
        public FaceEngine faceEngine
        {
            get
            {
                // Each read copies the current ImageEngineHandle into the shared FaceEngine
                // object. Callers therefore see the handle from the latest InitEngine, or
                // IntPtr.Zero after Dispose or ReInitEngine.
                faceEngineBase.pEngine = ImageEngineHandle;
                return faceEngineBase;
            }
        }

        /// <summary>
        /// 激活码
        /// </summary>
        public string ActivateKey { get; set; }

        /// <summary>
        /// 引擎APP Id
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// 引擎 Sdk Key
        /// </summary>
        public string SdkKey { get; set; }

        /// <summary>
        /// 是否使用免费版
        /// </summary>
        public bool IsFreeVersion { get; set; }

        public string Version
        {
            get
            {
                // "-1" stays as the result whenever ASFGetVersion or the string conversion throws;
                // the error is only logged.
                var str = "-1";
                try
                {
                    var version = ArcSdk.ASFGetVersion();
                    // Version.Version is a pointer, and PtrToStringAnsi copies the ANSI text it
                    // points to into a managed string.
                    str = Marshal.PtrToStringAnsi(version.Version);
                }
                catch (Exception ex)
                {
                    LogHelper.Error($"获取SDk版本号出错：" + ex.Message);
                }
                return str;
            }
        }

        /// <summary>
        /// Set to true only after ASFInitEngine returns OK in InitEngine, and reset to false by
        /// ReInitEngine and Dispose.
        /// </summary>
        public bool IsInitialized { get; protected set; } = false;

        #endregion
        #region 公共实例方法

        /// <summary>
        /// 根据错误代码获取说明
        /// </summary>
        /// <param name="code">错误码</param>
        /// <returns>错误码的描述</returns>
        public string GetErrorText(int code)
        {
            // Casting an int to the ArcError enum never fails; a code with no matching member
            // prints as its number.
            return $"错误码：{(ArcError)code} ";
        }

        /// <summary>
        /// 检查引擎实例是否存在，如果不存在则初始化
        /// </summary>
        /// <returns>检查成功返回true，失败返回false</returns>
        public bool CheckEngineSate()
        {
            bool isOk = false;
            if (!IsInitialized)
            {
                // When already initialized this returns true without native calls; otherwise it
                // succeeds only if the full activation and initialization in InitEngine returns
                // OK.
                isOk = InitEngine() == (int)ArcError.OK;
            }
            else
            {
                isOk = true;
            }
            return isOk;
        }

        /// <summary>
        /// 检查引擎实例是否存在，如果不存在则初始化
        /// </summary>
        /// <returns>返回引擎状态</returns>
        public ArcError GetEngineState()
        {
            ArcError result = ArcError.Unknown;
            if (!IsInitialized)
            {
                // The specific activation or init code from InitEngine is passed back, not
                // collapsed to Unknown.
                result = (ArcError)InitEngine();
            }
            else
            {
                result = ArcError.OK;
            }
            return result;
        }
        /// <summary>
        /// 卸载现有引擎并重新初始化
        /// </summary>
        /// <returns>返回初始化结果</returns>
        public ArcError ReInitEngine()
        {
            try
            {
                // The handle is uninitialized only when non-zero and cleared right after, so a
                // second call never releases the same handle twice.
                if (ImageEngineHandle != IntPtr.Zero)
                {
                    ArcSdk.ASFUninitEngine(ImageEngineHandle);
                    ImageEngineHandle = IntPtr.Zero;
                }
            }
            catch (Exception err)
            {
                LogHelper.Error($"重新加载引擎出错:" + err.Message);
            }
            // The flag is reset even if uninitialization threw; without this, InitEngine would
            // short-circuit on the old state and create no new handle.
            IsInitialized = false;
            return (ArcError)InitEngine();
        }

        /// <summary>
        /// 初始化引擎
        /// </summary>
        /// <returns>引擎激活并初始化成功返回0，否则返回无效值</returns>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public int InitEngine()
        {
            ArcError result;
            ArcError startRes = ArcError.Unknown;

            //已经初始化过的情况下直接返回
            if (IsInitialized)
            {
                // Repeated calls are cheap: once initialized the method returns OK without
                // touching native code.
                startRes = ArcError.OK;
            }
            //配置参数检查
            else if (String.IsNullOrWhiteSpace(this.AppId) || String.IsNullOrWhiteSpace(this.SdkKey))
            {
                LogHelper.Trace($"引擎配置无效，请设置AppId和SdkKey");
                // Missing AppId or SdkKey fails with ConfigError before any native call is made.
                startRes = ArcError.ConfigError;
            }
            else
            {
                //激活状态检查
                try
                {
                    // The free edition activates with an empty key; the paid one passes
                    // ActivateKey, with null turned into an empty string so the native call never
                    // receives null.
                    var activeKey = IsFreeVersion ? string.Empty : this.ActivateKey ?? string.Empty;
                    //激活请求
                    result = (ArcError)ArcSdk.ASFOnlineActivation(this.AppId, this.SdkKey, activeKey);
                    //OK：已激活，WasActivated：已经激活过
                    if (result != ArcError.OK && result != ArcError.WasActivated)
                    {
                        // Both OK and WasActivated count as activated; any other code is returned
                        // as is and the engine is not created.
                        startRes = result;
                        LogHelper.Error($"请检查SDK是否配置错误，激活时返回 {result},IsFreeVersion={IsFreeVersion}");
                    }
                    else
                    {
                        //初始化引擎
                        var mode = DetectionMode.ASF_DETECT_MODE_IMAGE;
                        var opf = ASF_OrientPriority.ASF_OP_0_ONLY;
                        ASF_Combined_FR_V3 m;
                        var dfmn = IsFreeVersion ? 30 : 16;
                        // dfmn is 30 on the free edition and 16 otherwise; dsiv is 2. Only the
                        // free branch passes dfmn to native code.
                        var dsiv = 2;
                        //免费SDK对各功能支持有限，若检测到初始化失败请检查参数
                        if (IsFreeVersion)
                        {
                            // The free edition requests only detection and recognition; the paid
                            // mask adds age, gender, image quality and mask detection.
                            m = ASF_Combined_FR_V3.ASF_FACE_DETECT | ASF_Combined_FR_V3.ASF_FACERECOGNITION;
                        }
                        else
                        {
                            m = ASF_Combined_FR_V3.ASF_FACE_DETECT | ASF_Combined_FR_V3.ASF_FACERECOGNITION | ASF_Combined_FR_V3.ASF_AGE
                                 | ASF_Combined_FR_V3.ASF_GENDER | ASF_Combined_FR_V3.ASF_IMAGEQUALITY | ASF_Combined_FR_V3.ASF_MASKDETECT;
                        }

                        //根据是否为免费版本调用不同的方法
                        if (IsFreeVersion)
                        {
                            // Six-argument overload: dfmn lands in detectFaceScaleVal and dsiv in
                            // detectFaceMaxNum, so the free engine uses scale 30 and at most 2
                            // faces.
                            result = (ArcError)ArcSdk.ASFInitEngine((int)mode, (int)opf, dfmn, dsiv, (int)m, ref ImageEngineHandle);
                        }
                        else
                        {
                            // Five-argument overload: dsiv is detectFaceMaxNum (2 faces), and dfmn
                            // is not passed.
                            result = (ArcError)ArcSdk.ASFInitEngine((int)mode, (int)opf, dsiv, (int)m, ref ImageEngineHandle);
                        }

                        if (result != ArcError.OK)
                        {
                            startRes = result;
                            LogHelper.Trace($"引擎初始化失败，返回错误:{result}，IsFreeVersion={IsFreeVersion}");
                            if (IsFreeVersion)
                            {
                                // The process bitness is logged because ArcSdk picks the 32- or
                                // 64-bit native binding from Environment.Is64BitProcess.
                                string platformBitText = Environment.Is64BitProcess ? "x64" : "x86";
                                LogHelper.Trace($"tips:当前平台为{platformBitText}，请检查SDK对应平台是否配置正确");
                            }
                        }
                        else
                        {
                            // This is the only place IsInitialized becomes true. Each failure path
                            // leaves it false, so the next CheckEngineSate retries the whole
                            // activation and initialization.
                            IsInitialized = true;
                            startRes = ArcError.OK;
                            LogHelper.Trace($"引擎初始化成功");
                        }
                    }
                }
                catch (Exception sdkError)
                {
                    LogHelper.Trace($"引擎加载失败：" + sdkError.Message);
                    // With HandleProcessCorruptedStateExceptions, even corrupted-state exceptions
                    // from native code can reach this catch on .NET Framework; they map to
                    // Unknown.
                    startRes = ArcError.Unknown;
                }
            }
            return (int)startRes;
        }

        /// <summary>
        /// 获取图像中的人脸部分图像，
        /// 虹软的镜像资源一定要处理，否则分析将有误差
        /// </summary>
        /// <param name="image">原始图像</param>
        /// <returns>人脸部分图像，失败返回空</returns>
        public Image ExtractFeatureImage(Image image)
        {

            MRECT rect;
            // Null is returned when the engine cannot start, no face is found, or anything throws.
            Image rsValue = null;
            try
            {

                if (CheckEngineSate())
                {
                    // Detection and cropping both use the image returned by FlipImage, not the
                    // caller's original.
                    image = image.FlipImage();
                    //开始检测图像是否有人脸
                    if (IsFreeVersion)
                    {
                        if (FaceUtil.DetectFaceFree(faceEngine, image) > 0)
                        {
                            // The free path detects twice: once to count faces, then again
                            // natively inside GetRectByGraphics. If that second pass finds
                            // nothing, the crop is the whole image.
                            rsValue = image.GetSubImage(GetRectByGraphics(image));
                        }
                        else
                            LogHelper.Error($"没有识别到人脸信息！");
                    }
                    else
                    {
                        //取得图像中的两个位置坐标 
                        if (faceEngine.ASFDetectFacesEx(image, out var multiFaceInfo, ASF_ImagePixelFormat.ASVL_PAF_RGB24_B8G8R8, ASF_DetectModel.ASF_DETECT_MODEL_RGB) == (int)ArcError.OK && multiFaceInfo.faceNum > 0)
                        {
                            // Only the first face is used. MRECT holds edges, so width and height
                            // are differences, e.g. left 40 and right 140 give width 100.
                            rect = multiFaceInfo.faceRects[0];
                            var rect2 = new Rectangle(rect.left, rect.top, rect.right - rect.left, rect.bottom - rect.top);
                            rsValue = image.GetSubImage(rect2);
                        }
                        else
                            LogHelper.Error($"没有识别到人脸信息！");
                    }

                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"获取人脸部分图像失败：" + ex.Message);
            }
            return rsValue;
        }

        /// <summary>
        /// 获取图像中第一个人脸的区域，未检测到人脸时返回整幅图像的区域
        /// </summary>
        /// <param name="b">原始图像</param>
        /// <returns>人脸区域</returns>
        private Rectangle GetRectByGraphics(Image b)
        {
            IntPtr ptrPic, ptrRes;

            // The whole image is the fallback when ReadBMP yields null, detection fails, no face
            // is found, or an exception occurs.
            var rect = new Rectangle(0, 0, b.Width, b.Height);
            ptrPic = IntPtr.Zero;
            ptrRes = IntPtr.Zero;
            try
            {

                ImageInfo imageInfo = ImageUtil.ReadBMP(b);
                if (imageInfo == null)
                    return rect;

                ASF_ImageData imgData = CommonUtil.TransImageDataStructByImageInfo(imageInfo);
                // Two unmanaged blocks are allocated, one for the image description and one for
                // the result; the finally block frees whichever was allocated, on every path.
                ptrPic = MemoryUtil.Malloc(MemoryUtil.SizeOf<ASF_ImageData>());
                MemoryUtil.StructureToPtr(imgData, ptrPic);
                ptrRes = MemoryUtil.Malloc(MemoryUtil.SizeOf<ASF_MultiFaceInfo_Free>());

                if (ArcSdk.ASFDetectFacesEx(faceEngine.pEngine, ptrPic, ptrRes, 1) == (int)ArcError.OK)
                {
                    var mult = MemoryUtil.PtrToStructure<ASF_MultiFaceInfo_Free>(ptrRes);
                    if (mult.faceNum > 0)
                    {
                        // faceRect is a pointer; reading a single MRECT at its start gives the
                        // first face only.
                        var rect2 = MemoryUtil.PtrToStructure<MRECT>(mult.faceRect);
                        rect = new Rectangle(rect2.left, rect2.top, rect2.right - rect2.left, rect2.bottom - rect2.top);

                    }

                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"获取人脸部分图像失败：" + ex.Message);
            }
            finally
            {
                if (ptrPic != IntPtr.Zero)
                    MemoryUtil.Free(ptrPic);
                if (ptrRes != IntPtr.Zero)
                    MemoryUtil.Free(ptrRes);
            }
            return rect;
        }

        /// <summary>
        /// 根据一个图像数据创建相应的人脸特征对象
        /// </summary>
        /// <param name="image">图像数据</param>
        /// <param name="isRegister">是否为注册操作</param>
        /// <returns>创建成功返回相应人脸特征实例，否则返回空</returns>
        public IntPtr ExtractFeatureToMemory(Image image,bool isRegister)
        {
            // A non-zero result is two unmanaged allocations the caller must release with
            // ReleaseFeatureMemory; IntPtr.Zero means failure.
            return ExtractFeatureCore(image, isRegister);
        }

        /// <summary>
        /// 释放从ExtractFeatureToMemory函数活得到的内存资源
        /// </summary>
        /// <param name="feature">人脸特征描述实例</param>
        public void ReleaseFeatureMemory(IntPtr feature)
        {
            try
            {
                if (feature != IntPtr.Zero)
                {
                    // The inner buffer pointer has to be read from the struct before the struct
                    // block is freed. Freeing order mirrors the two AllocHGlobal calls in
                    // ConvertFaceFeature, and the pointer must not be released again.
                    var feature2 = Marshal.PtrToStructure<ASF_FaceFeature>(feature);
                    if (feature2.feature != IntPtr.Zero)
                        Marshal.FreeHGlobal(feature2.feature);
                    Marshal.FreeHGlobal(feature);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"释放从ExtractFeatureToMemory函数活得到的内存资源失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 将图像数据解析为结构化的人脸特征描述
        /// </summary>
        /// <param name="image">原始图像</param>
        /// <param name="isRegister">是否注册用的信息，否则即为识别过程需要的信息</param>
        /// <returns>返回一个解析后的人脸特征描述实例</returns>
        private IntPtr ExtractFeatureCore(Image image, bool isRegister)
        {
            IntPtr result = IntPtr.Zero;
            try
            {

                // A null image or a failed engine start returns IntPtr.Zero without any log entry.
                if (image != null && CheckEngineSate())
                {
                    image = image.FlipImage();
                    if (IsFreeVersion)
                    {
                        FaceFeature feature;
                        int rtnCode = FaceUtil.ExtractFeatureFree(faceEngine, image, out feature);
                        if (rtnCode == (int)ArcError.OK && feature != null && feature.featureSize > 0)
                        {
                            result = ConvertFaceFeature(feature);
                        }
                        else
                        {
                            LogHelper.Error($"获取图片特征数据失败，错误代码为 {rtnCode}");
                        }
                    }
                    else
                    {
                        string tipsStr = string.Empty;
                        int asfRtnCode;

                        SingleFaceInfo faceInfo = new SingleFaceInfo();
                        float similarityThreshold;
                        // The interception value 0.29 is the same for both modes; only the
                        // threshold and the register flag differ.
                        float similarityInterception = 0.29f;
                        ASF_RegisterOrNot registerOrNot;

                        if (isRegister)
                        {
                            // Registration passes threshold 0 with ASF_REGISTER; recognition
                            // passes 0.49 with ASF_RECOGNITION.
                            similarityThreshold = 0;
                            registerOrNot = ASF_RegisterOrNot.ASF_REGISTER;
                        }
                        else
                        {
                            similarityThreshold = 0.49f;
                            registerOrNot = ASF_RegisterOrNot.ASF_RECOGNITION;
                        }

                        // The face info and mask flag it outputs are not used further; only the
                        // feature, tips text and return code matter here.
                        var feature = FaceUtil.ExtractFeature(faceEngine, image, similarityThreshold, similarityInterception, registerOrNot, out faceInfo, out var hasMask, ref tipsStr, out asfRtnCode, 0);

                        // Success needs both an OK code and empty tips text, so any tip rejects
                        // the feature even when the code is OK.
                        if (asfRtnCode == (int)ArcError.OK && string.IsNullOrEmpty(tipsStr))
                        {
                            result = ConvertFaceFeature(feature);
                        }
                        else
                        {
                            LogHelper.Error($"获取图片特征数据失败，错误代码为 {asfRtnCode}");
                        }
                    }
                }
            }
            catch (Exception sdkError)
            {
                LogHelper.Error(sdkError.Message);
            }
            return result;
        }
        private ArcFacePro()
        {

        }

        /// <summary>
        /// Created once when the type is initialized. The engine itself is not started until the
        /// first call that checks or initializes it.
        /// </summary>
        public static readonly ArcFacePro Instance = new ArcFacePro();

        /// <summary>
        /// 将FaceFeature转为FaceFeaturePtr
        /// </summary>
        /// <param name="feature">人脸特征信息</param>
        /// <returns>转为FaceFeaturePtr的结果，为空表示转换失败</returns>
        private IntPtr ConvertFaceFeature(FaceFeature feature)
        {
            // Null, empty, or a featureSize that disagrees with the byte array length is rejected
            // before any allocation.
            if (feature == null || feature.featureSize <= 0 || feature.featureSize != feature.feature?.Length)
            {
                LogHelper.Error($"获取人脸特征码失败。");
                return IntPtr.Zero;
            }
            var result = IntPtr.Zero;
            try
            {
                //人脸特征数据结构转为非托管的内存，这样便于比较的时候使用，不必每次都
                //转一次，从而可以提高速度，其实不转换，使用数组交互也是可以的
                var data = feature.feature;
                // Two blocks are built: a copy of the feature bytes, and an ASF_FaceFeature struct
                // pointing at them. For example, a 512-byte feature gives a 512-byte buffer and a
                // struct with featureSize 512.
                var faceFeaturePtr = Marshal.AllocHGlobal(data.Length);
                Marshal.Copy(data, 0, faceFeaturePtr, data.Length);
                var faceFeaturePtrNative = new ASF_FaceFeature()
                {
                    feature = faceFeaturePtr,
                    featureSize = data.Length
                };
                result = Marshal.AllocHGlobal(Marshal.SizeOf<ASF_FaceFeature>());
                // fDeleteOld is false because the block was just allocated and holds no earlier
                // structure to clean up.
                Marshal.StructureToPtr(faceFeaturePtrNative, result, false);
            }
            catch (Exception ex)
            {
                LogHelper.Error($"人脸特征数据结构转为非托管的内存 " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 卸载功能引擎
        /// </summary>
        public void Dispose()
        {
            try
            {
                // The handle is cleared and IsInitialized reset below, so a later call initializes again.
                if (ImageEngineHandle != IntPtr.Zero)
                    ArcSdk.ASFUninitEngine(ImageEngineHandle);
            }
            catch (Exception ex)
            {
                LogHelper.Error($"卸载引擎失败：" + ex.Message);
            }
            // Cleared outside the try, so the instance returns to the uninitialized state whether
            // or not uninitialization succeeded.
            ImageEngineHandle = IntPtr.Zero;
            IsInitialized = false;
        }

        /// <summary>
        /// 特征值对比
        /// </summary>
        /// <param name="source">原图片特征码</param>
        /// <param name="target">目标图片特征码</param>
        /// <returns>对比值</returns>
        public float FeatureCompare(IntPtr source, IntPtr target)
        {
            float result = 0;

            // Either pointer being zero yields 0 without a native call.
            if (source == IntPtr.Zero || target == IntPtr.Zero)
            {
                return result;
            }

            try
            {
                float confidenceLevel = 0.0f;
                // The compare model is passed as the literal 1, and the score is written into
                // confidenceLevel by reference.
                var rtnCode = (ArcError)ArcSdk.ASFFaceFeatureCompare(ImageEngineHandle, source, target, ref confidenceLevel, 1);
                if (rtnCode == ArcError.OK)
                {

                    // Scores so small that float.ToString uses a negative exponent, such as 1E-05,
                    // are clamped to 0. As a result, 0 covers failure, missing input and near-zero
                    // similarity alike.
                    if (confidenceLevel.ToString().IndexOf("E-") > -1)
                    {
                        confidenceLevel = 0;
                    }
                    result = confidenceLevel;
                }
                else
                {
                    LogHelper.Error($"比对人脸特征数据失败，错误码为：{rtnCode}");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"比对人脸特征数据失败：" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 离线激活
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public int OfflineActivate(string path)
        {
            // 1 is the result if the native call throws; otherwise the native code is returned
            // unchanged.
            int result = 1;

            //将相对路径转化为绝对路径
            path = Path.GetFullPath(path);

            // The relative path is resolved against the current directory by GetFullPath above,
            // which is outside this try, so an invalid path throws to the caller.
            try
            {
                result = ArcSdk.ASFOfflineActivation(path);
            }
            catch (Exception ex)
            {
                LogHelper.Error($"离线激活失败：" + ex.Message);
            }
            return result;
        }
        #endregion
    }
}
