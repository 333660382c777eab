/*
 * Keeps a TCP link to a platform that asks this station for camera recordings, and answers its
 * requests through the HKVideoHelper camera calls. A timer ticks every 10 s. When the service is
 * enabled but not connected, a tick logs into the camera and calls ConnectSmcService, which
 * connects and sends the ABFD validation frame. Once ValidateToken stores a token and sets
 * isConnected, ConnectSmcService starts ReceiveRun on a background thread. About every sixth tick
 * CheckSmcConnectionState sends an ABFB frame and clears isConnected on failure, so a later tick
 * reconnects. ReceiveRun hands each received chunk to ReceiveHandle on the thread pool, which
 * dispatches by the four-char payload tag and replies through SendStrToSMCPlatform, with every
 * frame built the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NLog;
using Weighing.Comm;
using System.IO;
using Newtonsoft.Json;
namespace Weighing.BLL
{
    /// <summary>
    /// 固废中心视频相关功能
    /// </summary>
    public class GDZCVideoService : PostBase
    {
        /// <summary>
        /// Read once from SysOptions in the constructor; when false, Start leaves the timer off and
        /// CheckSmcConnectionState returns at once.
        /// </summary>
        private bool enabled = false;
        private string netIp = string.Empty;
        private int netPort = 0;
        private string pointNo = string.Empty;
        private string cardNo = string.Empty;
        private string authId = string.Empty;
        private string uploadServer = string.Empty;
        /// <summary>
        /// Empty until ValidateToken accepts a reply; ShakeHands refuses to send while it is empty,
        /// and every reply frame and upload carries it.
        /// </summary>
        private string token = string.Empty;
        private string cameraIP = string.Empty;

        private int cameraPort = 0;
        private string cameraId = string.Empty;

        private string cameraPwd = string.Empty;
        private int cameraChannel = 1;
        /// <summary>
        /// Camera session handle; -1 means not logged in, so VideoLogin only logs in while it is
        /// negative and Stop sets it back after LogOut.
        /// </summary>
        private int userId = -1;

        private Socket mSocket = null;

        /// <summary>
        /// Shared by the timer, the receive thread and the handlers: ValidateToken sets it, and
        /// Stop, a failed health check or a closed link clear it; ReceiveRun loops only while it is
        /// true.
        /// </summary>
        private bool isConnected = false;

        private SysOptions svBase = SysOptions.Instance;
        Logger platformInfo = LogManager.GetLogger("VideoPlatformInfo");
        Logger platformError = LogManager.GetLogger("VideoPlatformError");

        private System.Timers.Timer timer { get; set; }

        /// <summary>
        /// Guards the tick counter and the reconnect step, so two overlapping timer callbacks do
        /// not both log in and connect.
        /// </summary>
        private object _timerLock = new object();
        /// <summary>
        /// Counts timer ticks since the last health check.
        /// </summary>
        private int _rtimes = 0;

        public GDZCVideoService()
        {
            enabled = svBase.GDZCVideoEnabled;
            netIp = svBase.GDZCVideoNetIP;
            netPort = svBase.GDZCVideoNetPort;
            pointNo = svBase.GDZCVideoPointNo;
            cardNo = svBase.GDZCVideoCardNo;
            authId = svBase.GDZCVideoAuthId;
            uploadServer = svBase.VideoUploadUrl;
            cameraIP = svBase.GDZCCameraIP;
            cameraPort = svBase.GDZCCameraPort;
            cameraId = svBase.GDZCCameraLoginId;
            cameraPwd = svBase.CameraPwd;
            cameraChannel = svBase.CameraChannel;
            // The timer stays off until Start; System.Timers.Timer raises Elapsed on a thread-pool
            // thread, so ticks can overlap a slow reconnect.
            timer = new System.Timers.Timer();
            timer.Interval = 10 * 1000;// 10秒一次检测
            timer.Enabled = false;
            timer.Elapsed += Timer_Elapsed;
        }

        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                lock (_timerLock)
                {
                    _rtimes++;
                }
                // With the 10 s interval this runs the health check about once a minute.
                if (_rtimes >= 6)//每6次检测一次连接状态
                {
                    CheckSmcConnectionState();
                    lock (_timerLock)
                    {
                        _rtimes = 0;
                    }
                }
                if (enabled && !isConnected)
                {
                    lock (_timerLock)
                    {
                        // Checked again inside the lock because another tick may have reconnected
                        // while this one waited.
                        if (enabled && !isConnected)
                        {
                            // The camera login comes first so the handlers have a userId when
                            // requests arrive; a Connect failure throws into the catch below, and
                            // the next tick tries again.
                            VideoLogin();
                            ConnectSmcService();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                platformError.Error("定时检测内部错误：" + ex.ToString());
            }
        }
        /// <summary>
        /// 长连接断开后自动检测并重新连接smc服务器
        /// </summary>
        public void CheckSmcConnectionState()
        {
            if (mSocket == null || !enabled)
            {
                return;
            }

            // The old mode is saved so the finally block can restore it for ReceiveRun, whose
            // reads block.
            var blockingState = mSocket.Blocking;
            bool ret = false;
            try
            {
                // In non-blocking mode the Receive inside ShakeHands throws instead of waiting
                // when no reply has arrived yet.
                mSocket.Blocking = false;//防止长时间阻塞
                ret = ShakeHands();
                if (ret)
                {
                    platformInfo.Trace("CheckSmcConnectionState：smc平台连接正常。");
                }
                else
                {
                    platformError.Trace("CheckSmcConnectionState：smc平台连接断开，可能是因为底层的TCP连接已经关闭...");
                }
            }
            catch (SocketException e)
            {
                // This error code counts as a live link, the same as a good handshake reply; any
                // other socket error counts as broken.
                if (e.NativeErrorCode.Equals(10035))
                {
                    ret = true;
                    platformInfo.Trace("CheckSmcConnectionState：smc平台连接正常...");
                }
                else
                {
                    platformInfo.Trace("CheckSmcConnectionState：smc平台连接断开，Code = {0}。"+e.NativeErrorCode.ToString());
                    ret = false;
                }
            }
            catch (Exception ex)
            {
                platformInfo.Trace("CheckSmcConnectionState：smc平台连接断开，可能是因为底层的TCP连接已经关闭...");
                platformError.Error("CheckSmcConnectionState：smc平台连接断开错误：" + ex.ToString());
                ret = false;
            }
            finally
            {
                mSocket.Blocking = blockingState;
            }
            // Only the flag is cleared here; the next tick sees it and runs VideoLogin and
            // ConnectSmcService again.
            if (!ret)//已经断开，重新连接
            {
                lock (_timerLock)
                {
                    isConnected = false;// 服务器退出等原因断开
                }
            }
        }

        public void Start()
        {
            try
            {
                // The timer runs only when the service is enabled; the first connect attempt comes
                // with the first tick, 10 s later.
                timer.Enabled = enabled;
            }
            catch (Exception ex)
            {
                platformError.Error("Start内部错误：" + ex.ToString());
            }
        }

        public void Stop()
        {
            try
            {
                // Closing the socket and clearing isConnected makes the receive thread's blocking
                // Receive fail and its loop end.
                CloseSmcService();
                isConnected = false;
                if (userId > -1)
                {
                    HKVideoHelper.LogOut(userId);
                    userId = -1;
                }
                timer.Enabled = false;
            }
            catch (Exception ex)
            {
                platformError.Error("StopServerSocket内部错误：" + ex.ToString());
            }
        }

        private void VideoLogin()
        {
            if (userId < 0)
            {
                // The result of HKVideoHelper.Login is stored as is; while it is negative, each
                // reconnect tries again.
                userId = HKVideoHelper.Login(cameraIP, cameraPort, cameraId, cameraPwd);
            }
        }
        /// <summary>
        /// 连接固废智慧平台
        /// </summary>
        public void ConnectSmcService()
        {
            // A fresh socket replaces one that is null or no longer connected; IPAddress.Parse
            // throws on a malformed netIp and Connect throws when the platform cannot be reached.
            if (mSocket == null || !mSocket.Connected)
            {
                //平台地址和端口
                mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint ep = new IPEndPoint(IPAddress.Parse(netIp), netPort);
                mSocket.Connect(ep);
                platformInfo.Trace("smc平台重新连接成功...");
            }

            if (mSocket != null && mSocket.Connected)
            {
                //验证token
                if (ValidateToken())
                {
                    platformInfo.Trace("smc平台握手成功...");
                    //开启一个线程不停的接收固废智慧平台的命令数据
                    Thread th = new Thread(new ThreadStart(ReceiveRun))
                    {
                        IsBackground = true
                    };
                    th.Start();
                }
            }
            else
            {
                platformInfo.Trace("smc平台连接失败...");
            }
        }

        /// <summary>
        /// 关闭解除链接
        /// </summary>
        private void CloseSmcService()
        {
            if (mSocket != null)
            {
                try
                {
                    if (mSocket.Connected)
                    {
                        try
                        {
                            // Shutdown can throw on a link the peer already dropped; that is
                            // ignored so Close still runs and mSocket still becomes null.
                            mSocket.Shutdown(SocketShutdown.Both);
                        }
                        catch
                        { }
                    }
                    mSocket.Close();
                    // A null socket makes ConnectSmcService build a new one and makes
                    // CheckSmcConnectionState skip its check.
                    mSocket = null;
                }
                catch (Exception ex)
                {
                    platformError.Error("CloseSmcService：" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// 响应握手
        /// </summary>
        private bool ShakeHands()
        {
            // Without a token from ValidateToken there is nothing to send, so the link counts as
            // broken.
            if (token.IsEmpty())
            {
                LogHelper.Debug("token为空，不能执行Validate");
                return false;
            }
            // Frames are ASCII text: "68", four hex digits giving the payload's hex-char count,
            // the payload as hex, four lowercase hex digits of CRC, then "16". For "ABFB" plus
            // token "T1" the payload is "414246425431" (12 chars), so the frame is "68" + "000C" +
            // payload + CRC + "16", 24 chars.
            StringBuilder sb = new StringBuilder("68");
            string data = StringToHexString("ABFB" + token, Encoding.Default);
            // The length is the hex string's length, twice the byte count, split into a high and a
            // low byte.
            byte[] tempData = new byte[] { (byte)((data.Length & 0xFF00) >> 8), (byte)data.Length };
            sb.Append(BitConverter.ToString(tempData).Replace("-", string.Empty));
            sb.Append(data);

            // The CRC covers only the payload bytes, not the head or the length.
            int result = CRC16.Crc16_ccitt_false(DecodeHexStr(data));
            byte[] Crc16 = new byte[] { (byte)((result & 0xFF00) >> 8), (byte)result };
            sb.Append(BitConverter.ToString(Crc16).Replace("-", string.Empty).ToLower());
            sb.Append("16");


            string sendData = sb.ToString();
            platformInfo.Trace("ShakeHands：" + sendData);
            byte[] buffer = Encoding.Default.GetBytes(sendData);
            mSocket.Send(buffer);


            byte[] rBuffer = new byte[1024];
            int length = mSocket.Receive(rBuffer);
            string str = Encoding.Default.GetString(rBuffer, 0, length);
            platformInfo.Trace("ShakeHands返回：" + str);
            // Twenty chars is the smallest frame holding the 12 framing chars and an 8-hex-char
            // payload; only the length and the two markers are checked before the payload is cut
            // out.
            if (str?.Length < 20 || !str.StartsWith("68") || !str.EndsWith("16"))
            {
                return false;
            }
            // The payload sits between the 6-char head ("68" + length) and the 6-char tail (CRC + "16").
            string pdata = str.Substring(6, str.Length - 12);
            platformInfo.Trace("pdata："+pdata);
            // The hex payload is turned back into text so its four-char tag can be compared.
            string tdata = Encoding.Default.GetString(DecodeHexStr(pdata));
            platformInfo.Trace("tdata：" + tdata);
            if (!tdata.StartsWith("ABFB"))
            {
                platformInfo.Trace("返回："+tdata);
                return false;
            }
            return true;
        }

        private bool ValidateToken()
        {
            StringBuilder sb = new StringBuilder("68");
            // The validation payload is the ABFD tag followed by pointNo, cardNo and authId with
            // no separators, framed the same way as in ShakeHands.
            string data = StringToHexString("ABFD" + pointNo + cardNo + authId, Encoding.Default);
            byte[] tempData = new byte[] { (byte)((data.Length & 0xFF00) >> 8), (byte)data.Length };
            sb.Append(BitConverter.ToString(tempData).Replace("-", string.Empty));
            sb.Append(data);

            int result = CRC16.Crc16_ccitt_false(DecodeHexStr(data));
            byte[] Crc16 = new byte[] { (byte)((result & 0xFF00) >> 8), (byte)result };
            sb.Append(BitConverter.ToString(Crc16).Replace("-", string.Empty).ToLower());
            sb.Append("16");

            string sendData = sb.ToString();
            platformInfo.Trace("ValidateToken：" + sendData);
            byte[] buffer = Encoding.Default.GetBytes(sendData);
            mSocket.Send(buffer);
            platformInfo.Trace("ValidateToken命令：" + BitConverter.ToString(buffer).Replace('-', ' '));

            byte[] rBuffer = new byte[1024];
            int length = mSocket.Receive(rBuffer);
            string str = Encoding.Default.GetString(rBuffer, 0, length);
            platformInfo.Trace("ValidateToken返回：" + str);
            if (str?.Length < 20 || !str.StartsWith("68") || !str.EndsWith("16"))
            {
                return false;
            }
            string pdata = str.Substring(6, str.Length - 12);
            platformInfo.Trace("pdata：" + pdata);
            string tdata = Encoding.Default.GetString(DecodeHexStr(pdata));
            platformInfo.Trace("tdata：" + tdata);
            if (!tdata.StartsWith("ABFD"))
            {
                platformInfo.Trace("返回：" + tdata);
                return false;
            }
            // The reply payload is the tag, a four-char result code, then the token; for
            // "ABFD0000XYZ" the result is "0000" and token becomes "XYZ".
            string result1 = tdata.Substring(4, 4);
            if (result1 != "0000")
            {
                platformInfo.Trace("ValidateToken结果：" + result1);
                return false;
            }
            token = tdata.Substring(8);
            platformInfo.Trace("返回token：" + token);
            // Setting this lets ReceiveRun loop and stops the timer from reconnecting.
            isConnected = true;
            return true;
        }

        #region----字符串转16进制字节数组----
        /// <summary>
        /// 字符串转16进制
        /// </summary>
        /// <param name="str"></param>
        /// <param name="encode"></param>
        /// <returns></returns>
        private static string StringToHexString(string str, Encoding encode)
        {
            StringBuilder builder = new StringBuilder();
            string strchat = str;
            for (int i = 0; i < strchat.Length; i++)
            {
                char tt = (char)strchat[i];
                // Each char becomes two uppercase hex digits of the byte CharToByte returns, so
                // "AB" gives "4142".
                builder.Append(string.Format("{0:X2}", CharToByte(tt)));
            }
            return builder.ToString();
        }
        /// <summary>
        /// 16进制字符串转字节数组
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        private static byte[] DecodeHexStr(string hex)
        {
            List<byte> bytes = new List<byte>();
            // Reads pairs of hex digits; the bound i < Length - 1 drops a trailing odd digit, so
            // "41422" gives {0x41, 0x42}, and a non-hex pair makes Convert.ToByte throw.
            for (int i = 0; i < hex.Length - 1; i += 2)
            {
                byte bytehex = Convert.ToByte(hex.Substring(i, 2), 16);
                bytes.Add(bytehex);
            }
            return bytes.ToArray();
        }

        private static byte CharToByte(char charNum)
        {
            string NumberString = charNum.ToString();
            // Only the first byte of the char's Encoding.Default bytes is kept.
            byte byteValue = Encoding.Default.GetBytes(NumberString)[0];
            return byteValue;
        }
        #endregion

        #region----长连接接收服务端数据----
        /// <summary>
        /// crc
        /// </summary>
        /// <param name="data"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private short Crc16_ccitt_false(byte[] data, int length)
        {
            // Bitwise CRC starting at 0 with polynomial 0x1021: for each bit of each byte, high
            // bit first, it doubles crc16, XORs in the polynomial when the old top bit was set,
            // and XORs it again when the data bit is set. The compound assignments cast back to
            // short, so the doubling drops the bit above bit 15. It reads length bytes from data,
            // so length must not exceed data.Length.
            short i;
            short j = 0;
            short crc16 = 0;
            for (j = 0; j != length; j++)
            {
                for (i = 0x80; i != 0; i /= 2)
                {
                    if ((crc16 & 0x8000) != 0)
                    {
                        crc16 *= 2;
                        crc16 ^= 0x1021;
                    }
                    else
                    {
                        crc16 *= 2;
                    }

                    if ((data[j] & i) != 0)
                    {
                        crc16 ^= 0x1021;
                    }
                }
            }
            return crc16;
        }

        private byte[] getBytes(string s)
        {
            return Encoding.Default.GetBytes(s);
        }
        /// <summary>
        /// 运行完成处理接收命令
        /// </summary>
        private void ReceiveRun()
        {
            // The loop ends when isConnected is cleared or the platform closes the link. A Receive
            // error is logged to the console and retried after 1 s.
            while (isConnected)
            {
                try
                {
                    platformInfo.Trace("Thread Receiving ...");
                    // Each Receive result, up to 2048 bytes, is treated as one whole frame:
                    // ReceiveHandle gets exactly the bytes one call returned, with no joining or
                    // splitting across reads.
                    byte[] recBuff = new byte[2048];
                    int size = mSocket.Receive(recBuff);
                    if (size == 0) { CloseSmcService(); isConnected = false; break; } // the platform closed the link: the timer connects again
                    // Copying only size bytes keeps the unused buffer zeros out of the frame text,
                    // which must end with "16".
                    byte[] recData = recBuff.Take(size).ToArray();
                    platformInfo.Trace("接受：" + BitConverter.ToString(recData));

                    //开启线程处理数据
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ReceiveHandle), recData); //扔到线程池处理，理论可以异步同步效果不一样
                }
                catch (Exception e)
                {
                    Console.WriteLine("ReceiveError：" + e.ToString());
                    Thread.Sleep(1000);
                }
            }
        }

        private void ReceiveHandle(object state)
        {
            try
            {
                // ReceiveHandle runs on pool threads, so several frames can be handled at once and
                // their replies can go out in any order.
                byte[] recData = state as byte[];
                if (recData == null)
                {
                    platformInfo.Trace("接收的数据为null》");
                    return;
                }
                //// 帧头判断
                string rec = Encoding.Default.GetString(recData);
                // A frame that fails this check gets no reply.
                if (rec?.Length < 20 || !rec.StartsWith("68") || !rec.EndsWith("16"))
                {
                    platformInfo.Trace("接收的数据不符合帧格式：" + rec);
                    return;
                }
                //////取出具体传输消息
                string pdata = rec.Substring(6, rec.Length - 12);
                platformInfo.Trace("pdata：" + pdata);
                string tdata = Encoding.Default.GetString(DecodeHexStr(pdata));
                platformInfo.Trace("tdata：" + tdata);
                //信息数据包
                string mtype = tdata.Substring(0, 4);
                LogHelper.Trace("mtype=" + mtype);
                switch (mtype)
                {
                    case "ABFE": //设置抓拍刻录视频时间
                        // Two decimal digits follow the tag, so "ABFE05" sets 5 minutes;
                        // non-digits make Convert.ToInt32 throw.
                        int minutes = Convert.ToInt32(tdata.Substring(4, 2));
                        SetRecordMinutesHandle(minutes);
                        break;

                    case "ABF1":  //检查是否有需要抓拍的时间段 : 
                        // Two fixed 19-char times follow the tag at offsets 4 and 23, so the
                        // payload needs at least 42 chars; DateTime.TryParse uses the current
                        // culture, and a failed parse sends no reply.
                        string sTime = tdata.Substring(4, 19);
                        string eTime = tdata.Substring(23, 19);
                        if (DateTime.TryParse(sTime, out DateTime bTime) && DateTime.TryParse(eTime, out DateTime finTime))
                        {
                            RecordRequireHandle(bTime, finTime);
                        }
                        else
                        {
                            platformInfo.Trace("检查是否有需要抓拍的时间段 开始时间解释 出错：" + sTime + ":" + eTime);
                        }

                        break;
                    case "ABF3": // 视频上传 
                        // Chars 4 to 67 are the 64-char requested name, the width
                        // RecordRequireHandle pads names to; the rest is the name appended to the
                        // upload URL.
                        string fileName = tdata.Substring(4, 64);
                        string trueFileName = tdata.Substring(68);
                        RecordFileRequireHandle(fileName, trueFileName);
                        break;
                    case "ABFB": // 握手 
                        platformInfo.Trace("握手返回：" + tdata);
                        break;
                    default:
                        platformInfo.Trace("不识别的消息类型：" + tdata);
                        break;
                }
            }
            catch (Exception ex)
            {
                platformError.Error("ReceiveHandle内部错误：" + ex.ToString());
            }
        }

        private void SetRecordMinutesHandle(int minutes)
        {
            platformInfo.Trace("设置录像截取时间长度：" + minutes.ToString());
            // The reply is "ABFE", then "0000" if the camera accepted the length or "0001" if not,
            // then the token.
            string result = HKVideoHelper.SetVideoPacketMinutes(userId, (uint)minutes) ? "0000" : "0001";
            string rStr = "ABFE" + result + token;
            platformInfo.Trace("设置录像截取时间长度返回结果：");
            SendStrToSMCPlatform(rStr);
        }

        private void RecordRequireHandle(DateTime sTime, DateTime eTime)
        {
            List<string> rRecordList = HKVideoHelper.FindVideoFileList(userId, cameraChannel, sTime, eTime);
            StringBuilder Resultdata = new StringBuilder("ABF1");
            // The count goes out as four uppercase hex digits, so 12 files give "000C".
            Resultdata.Append(rRecordList.Count.ToString("X4"));
            foreach (var ls in rRecordList)
            {
                // Each name gets a "|" and is right-padded with '0' to 64 chars, so "a.mp4"
                // becomes "a.mp4|" plus 58 zeros; PadRight does not shorten a longer name.
                Resultdata.Append((ls + "|").PadRight(64, '0'));
            }
            Resultdata.Append(token);
            platformInfo.Trace("RecordRequireHanding：");
            SendStrToSMCPlatform(Resultdata.ToString());
        }


        private void RecordFileRequireHandle(string fName, string fLocalName)
        {
            platformInfo.Trace("请求视频文件：fName=" + fName + ",localName = " + fLocalName);
            StringBuilder sb;
            // Downloads go into a RecordFile folder beside the executable, created on first use.
            string dataFileName = Path.Combine(Application.StartupPath, "RecordFile");
            if (!Directory.Exists(dataFileName))
            {
                Directory.CreateDirectory(dataFileName);
            }
            bool isSuccess = false;
            // The camera lookup uses the name up to its first '.'.
            string reqName = fName.Split('.')[0];
            // A new random name for each request keeps parallel requests from writing to the same
            // file.
            string realFullName = Path.Combine(dataFileName, Guid.NewGuid().ToString("N") + ".mp4");
            platformInfo.Trace("reqName：" + reqName);
            isSuccess = HKVideoHelper.GetVideoFileByName(userId, reqName, realFullName);
            //找到视频文件
            Guid taskId = Guid.Empty;
            // Until an upload succeeds, the reply slot holds Guid.Empty in "N" form, 32 '0' chars,
            // the same width as the MD5 that replaces it on success.
            string uploadUrl = taskId.ToString("N");
            if (isSuccess)
            {
                // FFMPEGHelper runs on realFullName before the upload reads that same path.
                FFMPEGHelper.TransCodeToH264(realFullName);
                //上传
                uploadUrl = SendVideoRecord(fLocalName, realFullName);
                if (string.IsNullOrWhiteSpace(uploadUrl))
                {
                    isSuccess = false;
                }

            }
            sb = new StringBuilder("ABF3");
            sb.Append(isSuccess ? "0000" : "0001");
            // After the tag and status, the reply echoes the 64-char requested name, then the
            // 32-char slot and the token.
            sb.Append(fName);
            sb.Append(uploadUrl);
            sb.Append(token);
            platformInfo.Trace("响应视频文件请求：");
            SendStrToSMCPlatform(sb.ToString());
            // The local copy is removed after the reply, whether or not the download and upload
            // worked.
            DeleteLocalFile(realFullName);

        }
        private void DeleteLocalFile(string realFullName)
        {
            try
            {
                // Errors here are logged and not thrown, so a failed delete never stops the
                // request handling that called it.
                if (string.IsNullOrWhiteSpace(realFullName))
                {
                    return;
                }
                if (File.Exists(realFullName))
                {
                    File.Delete(realFullName);
                }
            }
            catch (Exception ex)
            {
                platformError.Error("DeleteLocalFile错误：" + ex.ToString());
            }
        }
        /// <summary>
        /// 上传视频并取得视频md5
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="localFileName"></param>
        private string SendVideoRecord(string fileName, string localFileName)
        {
            //定义接口文档
            string postUrl = uploadServer + fileName;
            // postUrl joins uploadServer and fileName with no separator, so any separator has to
            // be part of uploadServer.
            platformInfo.Trace("定义接口文档1：postUrl:" + postUrl + ";localFileName:" + localFileName);
            byte[] fileData = StaticClass.FileToByte(localFileName);

            // A null read aborts before hashing; a failed post (empty result) returns no MD5.
            if (fileData == null)
            {
                platformInfo.Trace("读取文件为空：" + localFileName);
                return string.Empty;
            }
            string fileMD5 = this.CreateMD5(fileData);
            Dictionary<string, object> postData = new Dictionary<string, object>();
            // The form fields send the session token as taskID and the local GUID file name, not
            // the name the platform asked for.
            postData.Add("taskID", token);
            postData.Add("fileMD5", fileMD5);
            postData.Add("fileName", Path.GetFileName(localFileName));
            string postResult = Post(postUrl, fileData, postData);
            platformInfo.Trace("定义接口文档2：postUrl:" + postUrl + ";postData:" + JsonConvert.SerializeObject(postData)+";postResult:"+ postResult);
            // On success the caller gets the MD5, which RecordFileRequireHandle sends back in the
            // URL slot.
            return string.IsNullOrEmpty(postResult) ? string.Empty : fileMD5;
        }


        /// <summary>
        /// 获取单个文件的MD5值！
        /// </summary>
        /// <param name="fileData"></param>
        /// <returns></returns>
        private string CreateMD5(byte[] fileData)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider get_md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // A 16-byte MD5 hash becomes 32 lowercase hex chars.
            byte[] hash_byte = get_md5.ComputeHash(fileData);
            System.Text.StringBuilder md = new System.Text.StringBuilder();
            for (int i = 0; i < hash_byte.Length; i++)
            {
                // Bytes are formatted with "x2".
                md.Append(hash_byte[i].ToString("x2"));
            }
            return (md.ToString());
        }

        private string Byte2Str(IEnumerable<byte> data)
        {
            List<byte> temp = new List<byte>();
            foreach (var value in data)
            {
                // Every zero byte is dropped wherever it sits, so {0x41, 0x00, 0x42} gives "AB".
                if (value != 0x00)
                {
                    temp.Add(value);
                }
            }
            return Encoding.Default.GetString(temp.ToArray());
        }

        #endregion
        #region---发送给智慧平台公用方法-----
        /// <summary>
        /// 同智慧平台的smc连接发送数据
        /// </summary>
        /// <param name="sendstr"></param>
        private void SendStrToSMCPlatform(string sendstr)
        {
            try
            {
                StringBuilder sb = new StringBuilder("68");
                // Framed like ShakeHands and ValidateToken, but sent without waiting for a reply,
                // because replies arrive through ReceiveRun.
                string data = StringToHexString(sendstr, Encoding.Default);
                byte[] tempData = new byte[] { (byte)((data.Length & 0xFF00) >> 8), (byte)data.Length };
                sb.Append(BitConverter.ToString(tempData).Replace("-", string.Empty));
                sb.Append(data);

                int result = CRC16.Crc16_ccitt_false(DecodeHexStr(data));
                byte[] Crc16 = new byte[] { (byte)((result & 0xFF00) >> 8), (byte)result };
                sb.Append(BitConverter.ToString(Crc16).Replace("-", string.Empty).ToLower());
                sb.Append("16");


                string sendData = sb.ToString();
                platformInfo.Trace("SendStrToSMCPlatform：" + sendData);
                string rStr = sb.ToString();
                platformInfo.Trace("发送数据：" + rStr);
                byte[] buffer = Encoding.Default.GetBytes(rStr);
                // Send errors, including a null mSocket after Stop, are logged in the catch and
                // not passed on, so the handlers never learn whether a reply went out.
                mSocket.Send(buffer);
                platformInfo.Trace("返回数据：" + BitConverter.ToString(buffer).Replace('-', ' '));
            }
            catch (Exception ex)
            {
                platformError.Error("SendStrToSMCPlatform错误：" + ex.ToString() + ";sendStr" + sendstr);
            }
        }

        #endregion
    }
}
