/*
 * Wraps a face recognition camera reached through the native QYFaceSDK, and Connect must succeed
 * first because CameraId starts at -1. Connect adds the device by IP, connects it and registers
 * three callbacks whose delegates are created once in the constructor. Recognition results arrive
 * in NewFaceCallBack and are copied into FaceEventArgs for FaceReceived, while link changes arrive
 * in ControlStateCallBack and drive IsOnline and DeviceStateChanged. Capture starts a snapshot and
 * polls _manualCapture, which ManualCaptureCallBack fills. The person, count and threshold methods
 * run under one lock and return the SDK code, 1 when no device id is held, or 6 when an argument
 * fails validation.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Weighing
{
    /// <summary>
    /// 芊熠人脸识别摄像头(通过 SDK 与设备通讯)
    /// 仅识别, 开闸由系统主动触发
    /// </summary>
    public class QYFaceCamera : Device
    {
        /// <summary>
        /// 人脸图片允许的最大字节数
        /// </summary>
        public const int MaxFaceImageBytes = 512000;

        /// <summary>
        /// 识别结果事件
        /// </summary>
        public event EventHandler<FaceEventArgs> FaceReceived;

        /// <summary>
        /// 连接状态变化通知
        /// </summary>
        public event Action<bool> DeviceStateChanged;

        /// <summary>
        /// SDK 设备 id, -1 表示未连接
        /// </summary>
        public int CameraId { get; private set; } = -1;

        /// <summary>
        /// Serializes the threshold, person and count SDK calls so that only one of them talks to
        /// the device at a time; Connect and Capture do not take it.
        /// </summary>
        private readonly object _sdkLock = new object();

        /// <summary>
        /// 保存回调委托引用, 防止被GC回收
        /// 否则内存被回收后就会出现访问错误
        /// </summary>
        private readonly QYFaceSDK.FGetImageCBEx CbManualGetImage;
        /// <summary>
        /// Passed to Qfn_RegImageRecvNew in Connect; it feeds FaceReceived.
        /// </summary>
        private readonly QYFaceSDK.FGetImageNewCb CbNewFaceImage;
        /// <summary>
        /// Passed to Qfn_SetControlCallBackEx in Connect; it feeds IsOnline and DeviceStateChanged.
        /// </summary>
        private readonly QYFaceSDK.QFN_CONTROLCALLBACKEx CbControlState;

        // 手动抓拍图片
        private byte[] _manualCapture;

        public QYFaceCamera()
        {
            // The delegates are built once here, so every reconnect registers the same instances
            // again.
            CbNewFaceImage = new QYFaceSDK.FGetImageNewCb(NewFaceCallBack);
            CbManualGetImage = new QYFaceSDK.FGetImageCBEx(ManualCaptureCallBack);
            CbControlState = new QYFaceSDK.QFN_CONTROLCALLBACKEx(ControlStateCallBack);
            QYFaceSDK.Qfn_SetSynTimePeriod((ushort)60);
        }

        /// <summary>
        /// 是否注册实时识别结果上报(含离线记录续传)
        /// </summary>
        public bool EnableRecognitionEvent { get; set; } = true;

        /// <summary>
        /// 设备 IP
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 设备端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 设备用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 设备密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public Encoding Encoding { get; set; }

        /// <summary>
        /// 设备是否在线
        /// </summary>
        public bool IsOnline { get; private set; }

        /// <summary>
        /// 打开设备
        /// </summary>
        /// <returns></returns>
        public bool Open()
        {
            // Open adds nothing of its own and returns exactly what Connect returns.
            return Connect();
        }

        /// <summary>
        /// 手动抓拍
        /// </summary>
        /// <returns></returns>
        public byte[] Capture()
        {
            // Any exception is logged, and the method then returns whatever _manualCapture holds,
            // which may be null.
            try
            {
                // Clearing the field first lets the polling loop tell a fresh image from one left
                // by an earlier snapshot.
                _manualCapture = null;
                QYFaceSDK.T_FrameInfo ptFrame = default(QYFaceSDK.T_FrameInfo);

                // The image is not returned here; it arrives later through ManualCaptureCallBack,
                // which was registered in Connect.
                int ret = QYFaceSDK.Qfn_ImageSnap(CameraId, ref ptFrame);
                if (ret != 0)
                {
                    LogHelper.Error("手动抓拍失败");
                }
                else
                {
                    // 图片从抓拍回调返回, 等待最多 500ms
                    for (int i = 0; (_manualCapture == null || _manualCapture.Length < 1) && i < 5; i++)
                    {
                        // There are at most five 100 ms waits, and the loop exits early once the
                        // callback has stored a non-empty array. If nothing arrives, the method
                        // returns null.
                        Thread.Sleep(100);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
            return _manualCapture;
        }

        /// <summary>
        /// 连接设备
        /// </summary>
        /// <returns></returns>
        public bool Connect()
        {
            try
            {
                // An existing id is reused, so a second Connect call only reconnects. A new device
                // is added only when no id is held and IP is not blank.
                if (CameraId < 0 && !string.IsNullOrWhiteSpace(IP))
                {
                    CameraId = QYFaceSDK.Qfn_AddCamera(IP);
                }

                if (CameraId < 0)
                {
                    LogHelper.Error("连接芊熠人脸识别失败");
                    return false;
                }

                // If the connect fails, the device is deleted and the id is reset to -1, so the
                // next Connect starts again from Qfn_AddCamera.
                int ret = QYFaceSDK.Qfn_ConnCamera(CameraId, (ushort)Port, 10);
                if (ret != 0)//返回0表示正常
                {
                    QYFaceSDK.Qfn_DelCamera(CameraId);
                    CameraId = -1;
                    LogHelper.Error("连接芊熠人脸识别失败");
                    return false;
                }

                // 注册手动抓拍回调
                if (QYFaceSDK.Qfn_RegImageRecvEx(CameraId, CbManualGetImage, IntPtr.Zero) != 0)
                {
                    LogHelper.Error("注册芊熠人脸识别事件失败");
                    // The device is disconnected and then deleted before the id is cleared, which
                    // undoes both earlier steps.
                    QYFaceSDK.Qfn_DisConnCamera(CameraId);
                    QYFaceSDK.Qfn_DelCamera(CameraId);
                    CameraId = -1;
                    return false;
                }

                // 实时识别结果推送
                if (EnableRecognitionEvent
                    && QYFaceSDK.Qfn_RegImageRecvNew(CameraId, CbNewFaceImage, 1, IntPtr.Zero) != 0)
                {
                    // A failed registration here is only logged. Connect still succeeds, but
                    // FaceReceived will not fire.
                    LogHelper.Error("注册获取上报的图片实时识别结果和离线记录续传失败");
                }

                // 连接状态回调
                QYFaceSDK.Qfn_SetControlCallBackEx(CameraId, CbControlState, IntPtr.Zero);

                // 禁止设备自行开闸, 由系统主动触发
                var mode = new QYFaceSDK.T_OnlineOpenDoorMode
                {
                    ucMode = 2, // 2:仅识别,不自开闸
                    acReserved = new byte[3]
                };
                // A failure here is only traced and does not fail the connection.
                int ret2 = QYFaceSDK.Qfn_OnlineOpenDoorMode(CameraId, ref mode);
                if (ret2 != 0)
                {
                    LogHelper.Trace($"设置设备开闸模式(仅识别,不自开闸)失败,ret={ret2}");
                }

                // IsOnline is set here, so a later report of state 2 from ControlStateCallBack
                // raises no DeviceStateChanged until the state has first changed.
                IsOnline = true;
            }
            catch (Exception ex)
            {
                LogHelper.Error($"连接芊熠人脸识别出错:{ex.Message}");
            }
            // Success is judged by the id and not by IsOnline. If an exception occurs after the id
            // is assigned, the method still returns true.
            return CameraId >= 0;
        }

        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <returns></returns>
        public void Close()
        {
        }

        /// <summary>
        /// The method runs on a call from the SDK. Every exception is caught and logged, so none
        /// travels back into the native caller, and it always returns 0.
        /// </summary>
        private int NewFaceCallBack(int tHandle, ref QYFaceSDK.T_ImageDataInfo tImageDataInfo, IntPtr pUser)
        {
            try
            {
                // Reports with no image buffer or with a length of 0 are dropped and raise no
                // event.
                if (tImageDataInfo.ptImageBuff != IntPtr.Zero && tImageDataInfo.uiImgLen > 0)
                {
                    byte[] data = new byte[tImageDataInfo.uiImgLen];
                    // The native buffer is copied into a managed array, so handlers never hold the
                    // SDK pointer.
                    Marshal.Copy(tImageDataInfo.ptImageBuff, data, 0, tImageDataInfo.uiImgLen);

                    // The fixed-length byte fields are zero-padded, so Trim('\0') strips the
                    // padding after decoding.
                    var pid = Encoding.Default.GetString(tImageDataInfo.acPersonId)?.Trim('\0');
                    var name = Encoding.Default.GetString(tImageDataInfo.acName)?.Trim('\0');

                    var args = new FaceEventArgs
                    {
                        PersonId = pid,
                        PersonName = name,
                        Image = data,
                        Score = tImageDataInfo.ucScore,
                        MatchResult = tImageDataInfo.ucResult,
                        Direction = tImageDataInfo.ucDirection,
                        PassTimeValid = tImageDataInfo.ucPassTimeValid
                    };

                    FaceReceived?.Invoke(this, args);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("芊熠人脸识别抓拍回调处理异常:" + ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Only the panorama picture is kept, and tImageInfo is ignored. Storing the array in
        /// _manualCapture is what ends the wait loop in Capture.
        /// </summary>
        private int ManualCaptureCallBack(int tHandle, ref QYFaceSDK.T_ImageUserInfo tImageInfo,
            ref QYFaceSDK.T_PicInfo tPicInfo, IntPtr obj)
        {
            int ret = 0;
            try
            {
                // 手动抓拍使用全景图
                if (tPicInfo.ptPanoramaPicBuff != IntPtr.Zero && tPicInfo.uiPanoramaPicLen != 0)
                {
                    byte[] data = new byte[tPicInfo.uiPanoramaPicLen];
                    Marshal.Copy(tPicInfo.ptPanoramaPicBuff, data, 0, (int)tPicInfo.uiPanoramaPicLen);
                    _manualCapture = data;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("芊熠人脸识别抓拍回调处理异常:" + ex.Message);
            }
            return ret;
        }

        private int ControlStateCallBack(int tHandle, byte ucCtrlConnState, IntPtr obj)
        {
            try
            {
                // Only state value 2 counts as online. Every other value counts as offline.
                bool online = ucCtrlConnState == 2;
                // The event fires only on a transition, so repeated reports of the same state are
                // silent.
                if (IsOnline != online)
                {
                    IsOnline = online;
                    DeviceStateChanged?.Invoke(online);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("芊熠连接状态回调处理异常:" + ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// 设置相似度阈值
        /// </summary>
        /// <param name="similarThres">阈值(参照设备说明)</param>
        /// <returns></returns>
        public int SetVerifyThreshold(byte similarThres)
        {
            lock (_sdkLock)
            {
                if (CameraId < 0)
                {
                    return 1;
                }

                QYFaceSDK.T_VerifyParam arg = default(QYFaceSDK.T_VerifyParam);
                // The current verify parameters are read first so that only the threshold changes
                // and the other fields are written back as the device reported them.
                int ret = QYFaceSDK.Qfn_QueryVerifyParam(CameraId, ref arg);
                if (ret != 0)
                {
                    return ret;
                }

                arg.ucSimilarThres = similarThres;
                return QYFaceSDK.Qfn_VerifyParam(CameraId, ref arg);
            }
        }

        /// <summary>
        /// 注册新人脸(Qfn_PersonCreate)
        /// </summary>
        /// <param name="personId">人员唯一ID(ASCII)</param>
        /// <param name="name">姓名(GBK)</param>
        /// <param name="faceJpg">人脸图片数据</param>
        /// <returns></returns>
        public int CreatePerson(string personId, string name, byte[] faceJpg)
        {
            if (string.IsNullOrWhiteSpace(personId))
            {
                // Validation happens before the lock is taken, so bad input returns 6 without
                // waiting on other SDK calls.
                return 6;
            }

            // For example, a 600000-byte JPEG exceeds MaxFaceImageBytes (512000) and returns 6,
            // and so does an empty or null array.
            if (faceJpg == null || faceJpg.Length == 0 || faceJpg.Length > MaxFaceImageBytes)
            {
                return 6;
            }

            lock (_sdkLock)
            {
                if (CameraId < 0)
                {
                    return 1;
                }

                var person = BuildPersonInfo(personId, name);

                var img = new QYFaceSDK.T_FaceBinInfo
                {
                    acFaceID = FitBytes(GetBytes(personId), 36),
                    uiImageLen = (uint)faceJpg.Length,
                    ptImage = IntPtr.Zero,
                    acReserved = new byte[32]
                };

                // The JPEG is copied to unmanaged memory for the SDK, and the finally block frees
                // it even if the SDK call throws.
                img.ptImage = Marshal.AllocHGlobal(faceJpg.Length);
                int ret;
                var sw = Stopwatch.StartNew();
                try
                {
                    Marshal.Copy(faceJpg, 0, img.ptImage, faceJpg.Length);
                    // The argument 1 is passed as the count alongside the single image built
                    // above.
                    ret = QYFaceSDK.Qfn_PersonCreate(CameraId, ref person, 1, ref img);
                }
                finally
                {
                    Marshal.FreeHGlobal(img.ptImage);
                }
                // If the SDK call throws, this point is never reached, so no timing is logged and
                // the exception goes to the caller.
                sw.Stop();
                LogSdkCall($"Qfn_PersonCreate({personId})", ret, sw.ElapsedMilliseconds);
                return ret;
            }
        }

        /// <summary>
        /// 更新人脸(Qfn_PersonUpdate)
        /// </summary>
        /// <returns></returns>
        public int UpdatePerson(string personId, string name, byte[] faceJpg)
        {
            if (string.IsNullOrWhiteSpace(personId))
            {
                return 6;
            }

            if (faceJpg == null || faceJpg.Length == 0 || faceJpg.Length > MaxFaceImageBytes)
            {
                return 6;
            }

            lock (_sdkLock)
            {
                if (CameraId < 0)
                {
                    return 1;
                }

                var person = BuildPersonInfo(personId, name);

                var img = new QYFaceSDK.T_FaceBinInfo
                {
                    acFaceID = FitBytes(GetBytes(personId), 36),
                    uiImageLen = (uint)faceJpg.Length,
                    ptImage = IntPtr.Zero,
                    acReserved = new byte[32]
                };

                // The allocation and free follow the same pattern as in CreatePerson, differing
                // only in which SDK call is made.
                img.ptImage = Marshal.AllocHGlobal(faceJpg.Length);
                int ret;
                var sw = Stopwatch.StartNew();
                try
                {
                    Marshal.Copy(faceJpg, 0, img.ptImage, faceJpg.Length);
                    ret = QYFaceSDK.Qfn_PersonUpdate(CameraId, ref person, 1, ref img);
                }
                finally
                {
                    Marshal.FreeHGlobal(img.ptImage);
                }
                sw.Stop();
                LogSdkCall($"Qfn_PersonUpdate({personId})", ret, sw.ElapsedMilliseconds);
                return ret;
            }
        }

        /// <summary>
        /// 删除人员(Qfn_PersonDelete)
        /// </summary>
        /// <returns></returns>
        public int DeletePerson(string personId)
        {
            if (string.IsNullOrWhiteSpace(personId))
            {
                return 6;
            }

            lock (_sdkLock)
            {
                if (CameraId < 0)
                {
                    return 1;
                }

                var person = new QYFaceSDK.T_PersonDelete
                {
                    niPersonNum = 1,
                    ptPersonIds = Marshal.StringToHGlobalAnsi(personId),
                    acReserved = new byte[128]
                };

                // The SDK fills rsp, but only ret is returned to the caller.
                var rsp = new QYFaceSDK.T_PersonDeleteRsp { acReserved = new byte[120] };
                int ret;
                var sw = Stopwatch.StartNew();
                try
                {
                    ret = QYFaceSDK.Qfn_PersonDelete(CameraId, ref person, ref rsp);
                }
                finally
                {
                    Marshal.FreeHGlobal(person.ptPersonIds);
                }
                sw.Stop();
                LogSdkCall($"Qfn_PersonDelete({personId})", ret, sw.ElapsedMilliseconds);
                return ret;
            }
        }

        /// <summary>
        /// 查询设备人脸数量(Qfn_QueryPersonNum)
        /// </summary>
        /// <returns></returns>
        public int QueryPersonNum(out int personNum, out int faceNum)
        {
            // The outputs are zeroed first, so they read 0 when the device is not connected or the
            // query fails.
            personNum = 0;
            faceNum = 0;

            lock (_sdkLock)
            {
                if (CameraId < 0)
                {
                    return 1;
                }

                var tot = new QYFaceSDK.T_PersonTotal { acReserved = new byte[120] };
                int ret = QYFaceSDK.Qfn_QueryPersonNum(CameraId, ref tot);
                if (ret == 0)
                {
                    personNum = tot.uiPersonNum;
                    faceNum = tot.uiFaceNum;
                }
                return ret;
            }
        }

        private static QYFaceSDK.T_PersonInfo BuildPersonInfo(string personId, string name)
        {
            // The id is zero-padded or cut to 36 bytes and the name to 20 bytes, matching the
            // fixed widths of the SDK fields.
            return new QYFaceSDK.T_PersonInfo
            {
                acPersonId = FitBytes(GetBytes(personId), 36),
                acName = FitBytes(TruncateNameGbk(name, 20), 20),
                niType = 1,
                uiIcNum = 0,
                acIdNum = new byte[32],
                uiEffectSTime = -1,
                uiEffectETime = -1,
                tPassPeriod = new QYFaceSDK.T_PassPeriod[3],
                acPassWeek = 0xFE,
                acReserved = new byte[240]
            };
        }

        private static byte[] GetBytes(string value)
        {
            try
            {
                // A null value becomes empty and then produces an all-zero field after FitBytes.
                // Encoding.Default is used only if the ASCII conversion throws.
                return Encoding.ASCII.GetBytes(value ?? string.Empty);
            }
            catch
            {
                return Encoding.Default.GetBytes(value ?? string.Empty);
            }
        }

        /// <summary>
        /// 姓名按GBK截断到字段长度
        /// </summary>
        private static byte[] TruncateNameGbk(string name, int maxBytes)
        {
            try
            {
                // For example, "a" followed by ten double-byte characters encodes to 21 bytes. The
                // first 20 bytes end with the lead byte of the tenth character, which is above
                // 0x7F, so 19 bytes are returned.
                var bytes = Encoding.GetEncoding("GB2312").GetBytes(name ?? string.Empty);
                if (bytes.Length <= maxBytes)
                {
                    return bytes;
                }

                var result = new byte[maxBytes];
                Array.Copy(bytes, result, maxBytes);
                // 若截断处落在双字节字符上, 则退一位
                if (result[maxBytes - 1] > 0x7F && maxBytes > 1)
                {
                    return result.Take(maxBytes - 1).ToArray();
                }
                return result;
            }
            catch
            {
                // The fallback runs if the GB2312 encoding cannot be obtained or used. It cuts the
                // Encoding.Default bytes to maxBytes with no character check.
                var bytes = Encoding.Default.GetBytes(name ?? string.Empty);
                return bytes.Length <= maxBytes ? bytes : bytes.Take(maxBytes).ToArray();
            }
        }

        private static byte[] FitBytes(byte[] src, int len)
        {
            // The result is always exactly len bytes. For example, a 5-byte source with len 36
            // gives 5 copied bytes and 31 zeros, and a 40-byte source keeps its first 36 bytes.
            var result = new byte[len];
            if (src != null)
            {
                Array.Copy(src, result, Math.Min(src.Length, len));
            }
            return result;
        }

        private static void LogSdkCall(string name, int ret, long ms)
        {
            // SDK 调用耗时过长时单独记错误, 便于定位
            if (ms > 5000)
            {
                // The threshold is strict: a call that takes 5000 ms is traced, and one that takes
                // 5001 ms is logged as an error.
                LogHelper.Error($"{name} 返回ret={ret}, 耗时{ms}ms(疑似挂起, 请排查设备网络/固件)");
            }
            else
            {
                LogHelper.Trace($"{name} 返回ret={ret}, 耗时{ms}ms");
            }
        }
    }

    /// <summary>
    /// 人脸识别事件参数
    /// </summary>
    public class FaceEventArgs : EventArgs
    {
        /// <summary>
        /// 人员ID
        /// </summary>
        public string PersonId { get; set; }

        /// <summary>
        /// 人员姓名
        /// </summary>
        public string PersonName { get; set; }

        /// <summary>
        /// 抓拍图片
        /// </summary>
        public byte[] Image { get; set; }

        /// <summary>
        /// 相似度
        /// </summary>
        public byte Score { get; set; }

        /// <summary>
        /// 比对结果
        /// </summary>
        public byte MatchResult { get; set; }

        /// <summary>
        /// 通行方向
        /// </summary>
        public byte Direction { get; set; }

        /// <summary>
        /// 通行时间是否有效
        /// </summary>
        public byte PassTimeValid { get; set; }
    }
}
