/*
 * Exposes pending weighing records to TCP clients and takes back their acknowledgements. The
 * single instance is created when the class is first used, and its constructor starts a background
 * task that binds the listener. An accept loop then gives each connection two background threads.
 * One pushes each record the store lists as JSON, at a fixed rhythm. The other reads client JSON
 * requests and routes them by path: acknowledgements set the record's upload status, and re-upload
 * requests reset upload state for a time range and get a reply. The shared stopped flag ends all
 * loops.
 */
using ALVIMEX.Device.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;
using Timer = System.Timers.Timer;

namespace Customize.LanreLix
{
    [CustomizeKey("29B9FBC1-25E3-4DB0-98E0-D2BA841A5C64", "客户甲")]
    public class LanreLix : CustomizerBase
    {
        #region 连接客户端实现数据交换
        private Socket listener;
        private readonly weight_informationBLL weightInfoBll = weight_informationBLL.Instance;
        /// <summary>
        /// Set only by Dispose and checked by every loop before its next iteration. Threads blocked
        /// in Accept, Receive or Sleep see it only after that call returns or fails.
        /// </summary>
        private bool stopped;
        private string socketHost = "127.0.0.1";
        private int socketPort = 2009;
        /// <summary>
        /// Seconds to wait after each full pass over the listed records before querying the store
        /// again.
        /// </summary>
        private int queryInterval = 60;
        /// <summary>
        /// Seconds to wait after sending each single record.
        /// </summary>
        private int sendingInterval = 3;

        /// <summary>
        /// 通信实例
        /// </summary>
        private static LanreLix instance = new LanreLix();

        /// <summary>
        /// 构造方法
        /// </summary>
        private LanreLix()
        {
            // Creating the socket here and binding it later in Launch lets the constructor return
            // without waiting for the bind.
            listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Launch runs on the thread pool, so SocketHost and SocketPort are read whenever it
            // starts. Values assigned after the bind do not move the listener.
            Task.Run(Launch);
        }

        /// <summary>
        /// 通信单例
        /// </summary>
        public static LanreLix Instance
        {
            get { return instance; }
        }

        #region 配置选项

        /// <summary>
        /// 绑定IP
        /// </summary>
        [Option("HYSocketHost")]
        public string SocketHost
        {
            get => socketHost;
            set { socketHost = value; }
        }

        /// <summary>
        /// 监听端口
        /// </summary>
        [Option("HYSocketPort")]
        public int SocketPort
        {
            get => socketPort;
            set { socketPort = value; }
        }

        /// <summary>
        /// 查询重传上传状态间隔（秒）
        /// </summary>
        [Option("HYQueryInterval")]
        public int QueryInterval
        {
            get { return queryInterval; }
            set { queryInterval = value; }
        }

        /// <summary>
        /// 发送重传状态间隔（秒）
        /// </summary>
        [Option("HYSendingInterval")]
        public int SendingInterval
        {
            get { return sendingInterval; }
            set { sendingInterval = value; }
        }

        #endregion 配置选项

        public override void Dispose()
        {
            // Setting stopped first means the Accept failure caused by closing the listener ends
            // AcceptLoop instead of repeating. Per-client threads stop at their next check of
            // stopped or when a socket call fails.
            stopped = true;
            listener.Close();
            base.Dispose();
        }

        /// <summary>
        /// 启动监听
        /// </summary>
        private void StartListening()
        {
            try
            {
                // An unparseable host, or a port of zero or below, skips binding without any log,
                // and no accept thread is started.
                if (IPAddress.TryParse(SocketHost, out IPAddress addr) && SocketPort > 0)
                {
                    listener.Bind(new IPEndPoint(addr, SocketPort));
                    // Allows a backlog of 100 pending connections. The accept thread starts only
                    // after Listen succeeds; a bind failure such as a port already in use lands in
                    // the catch below.
                    listener.Listen(100);
                    new Thread(AcceptLoop) { IsBackground = true }.Start();
                    TraceLog(string.Format(Resources.CP192, CustomizerName, listener.LocalEndPoint));
                }
            }
            catch (Exception ex)
            {
                ErrorLog(string.Format(Resources.CP188, SocketHost, SocketPort, ex.Message));
            }
        }

        /// <summary>
        /// 监听循环
        /// </summary>
        private void AcceptLoop()
        {
            while (!stopped)
            {
                try
                {
                    // Blocks until a client connects. After Dispose closes the listener this
                    // throws, the error is logged, and the stopped check ends the loop.
                    Socket client = listener.Accept();
                    // Receiving and sending run independently on the same socket, so client
                    // replies can arrive while records are still being pushed.
                    new Thread(ReceiveLoop) { IsBackground = true }.Start(client);
                    new Thread(SendWeightInfo) { IsBackground = true }.Start(client);
                }
                catch (Exception ex)
                {
                    ErrorLog(Resources.CP196 + ex.Message);
                }
            }
        }


        /// <summary>
        /// 调度接受服务器数据
        /// </summary>
        /// <param name="b"></param>
        private void ReceiveLoop(object b)
        {
            if (b is Socket client)
            {
                try
                {
                    // Each Receive result is decoded as one complete UTF-8 JSON message, with no
                    // joining or splitting here. A client must send each request whole in one
                    // write no larger than this buffer.
                    byte[] buff = new byte[client.ReceiveBufferSize];
                    while (!stopped)
                    {
                        try
                        {
                            int r = client.Receive(buff);
                            // Zero bytes means the peer shut the connection down, which ends this
                            // reader.
                            if (r < 1)
                            {
                                TraceLog(string.Format(Resources.CP195, client?.RemoteEndPoint));
                                break;
                            }
                            var req = JsonExt.DeserializeObject<HYClientDataModel>(Encoding.UTF8.GetString(buff, 0, r));
                            // A message that deserializes to null is skipped, and the connection
                            // stays open.
                            if (req == null)
                            {
                                TraceLog(CustomizerName + Resources.CP193);
                                continue;
                            }
                            // A missing path is treated as empty and falls to the default branch,
                            // which only logs.
                            switch ((req.Path ?? string.Empty).ToLower())
                            {
                                case ErpPaths.Query:
                                    HandleWeightInfoResponse(client, req);
                                    break;
                                case ErpPaths.Reupload:
                                    HandleWeightInfoReuploadRequest(client, req);
                                    break;
                                default:
                                    TraceLog(CustomizerName + Resources.CP194);
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any other error closes the socket and ends this reader. The sender
                            // thread on the same socket then stops at its next failed Send.
                            client?.Close();
                            ErrorLog(CustomizerName + Resources.CP188 + ex.Message);
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorLog(Resources.CP186 + e.Message);
                }
            }
        }

        /// <summary>
        /// 发送称量信息
        /// </summary>
        /// <param name="obj"></param>
        public void SendWeightInfo(object obj)
        {
            Socket client = obj as Socket;
            EndPoint remoteEP = client?.RemoteEndPoint;
            if (client != null)
            {
                try
                {
                    int bufferSize = client.ReceiveBufferSize;
                    while (!stopped)
                    {
                        // Each pass re-queries the store, so a record is sent again on every pass
                        // for as long as the store keeps listing it.
                        IEnumerable<string> sns = weightInfoBll.GetZcUploadSerialNumbers();
                        foreach (string sn in sns)
                        {
                            var uploadData = (Dictionary<string, object>)weightInfoBll.GetUploadDictionary(sn);
                            string s = JsonExt.SerializeObject(uploadData, false, Resources.CP120);
                            byte[] bs = Encoding.UTF8.GetBytes(s);
                            client.Send(bs);
                            // With SendingInterval 3 and QueryInterval 60, a pass over four
                            // records sends one every 3 seconds, with a pause after the last too,
                            // taking 12 seconds, then waits 60 seconds before the next query.
                            Thread.Sleep(SendingInterval * 1000);
                        }
                        Thread.Sleep(QueryInterval * 1000);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, such as a Send on a closed connection, ends this sender thread
                    // and is only traced.
                    TraceLog(string.Format(Resources.CP187, remoteEP, ex.Message));
                }
            }
        }

        /// <summary>
        /// 收到客户端响应处理服务器的回应处理
        /// </summary>
        /// <param name="resp"></param>
        public void HandleWeightInfoResponse(Socket client, HYClientDataModel resp)
        {
            try
            {
                if (resp == null)
                {
                    return;
                }
                var remoteEP = client?.RemoteEndPoint;
                if (!string.IsNullOrWhiteSpace(resp?.SerialNumber))
                {
                    // Code 0 is the client's success value. Any other code marks the record Fail
                    // and logs the code and message.
                    if (resp?.Code == 0)
                    {
                        //更新为上传成功状态
                        var row = weightInfoBll.UpdateZCStatus(resp.SerialNumber, (int)ZCStatus.Succeed);
                        // A row count of zero means no record matched the serial number, which
                        // gets its own log line.
                        if (row > 0)
                        {
                            TraceLog(string.Format(Resources.CP189, resp.SerialNumber, remoteEP));
                        }
                        else
                        {
                            TraceLog(Resources.CP192 + resp.SerialNumber + Resources.CP191);
                        }
                    }
                    else
                    {
                        weightInfoBll.UpdateZCStatus(resp.SerialNumber, (int)ZCStatus.Fail);
                        TraceLog(string.Format(Resources.CP184, resp.SerialNumber, remoteEP, resp?.Code, resp?.Message));
                    }
                }
                else
                {
                    // A reply without a serial number cannot be tied to a record, so it is logged
                    // whole.
                    ErrorLog(CustomizerName + Resources.CP190 + JsonExt.SerializeObject(resp, false, Resources.CP120));
                }
            }
            catch (Exception ex)
            {
                ErrorLog(ex.Message);
            }
        }

        /// <summary>
        /// 处理重传称重数据
        /// </summary>
        public void HandleWeightInfoReuploadRequest(Socket client, HYClientDataModel resp)
        {
            // Both times must parse as dates. Otherwise the request is dropped silently and the
            // client gets no reply.
            if (client != null && resp != null && DateTime.TryParse(resp.BeginTime, out DateTime tbegin) && DateTime.TryParse(resp.EndTime, out DateTime tend))
            {
                try
                {
                    TraceLog(string.Format(Resources.CP185, client?.RemoteEndPoint, tbegin, tend));
                    var buff = new byte[client.SendBufferSize];
                    //重新传这段时间的数据
                    int r = weightInfoBll.ResetZcUploadState(tbegin, tend);
                    TraceLog(string.Format(Resources.CP192, tbegin, tend, r));
                    // Once the reset returns, the reply carries the success code and echoes the
                    // parsed range so the client can match it to its request.
                    var kdResp = new KDResponse()
                    {
                        Code = (int)KDRespCode.Succeed,
                        Message = string.Format(Resources.CP183, r),
                        Data = new
                        {
                            BeginTime = tbegin,
                            EndTime = tend
                        }
                    };
                    buff = Encoding.UTF8.GetBytes(JsonExt.SerializeObject(kdResp, false, Resources.CP120));
                    client.Send(buff);
                }
                catch (Exception ex)
                {
                    ErrorLog(ex.Message);
                }
            }
        }


        /// <summary>
        /// 启动通知
        /// </summary>
        private void Launch()
        {
            StartListening();
        }

        #endregion 连接客户端实现数据交换
    }

    #region 通信协议

    /// <summary>
    /// 响应格式
    /// </summary>
    public class KDResponse : KDResponse<object>
    {
        /// <summary>
        /// The non-generic form fixes Data to object, so a handler can assign an anonymous object,
        /// as the re-upload reply does.
        /// </summary>
        public KDResponse()
        {
        }
    }

    /// <summary>
    /// The class and new() constraints limit Data to reference types with a parameterless
    /// constructor.
    /// </summary>
    public class KDResponse<T> where T : class, new()
    {
        /// <summary>
        /// 状态码
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// 状态描述
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 附加数据
        /// </summary>
        public T Data { get; set; }
    }

    #endregion 通信协议
}
