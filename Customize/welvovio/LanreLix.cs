/*
 * Runs a TCP server that pushes pending weighing records to connected clients and takes back their
 * upload results and reupload requests. The first use of Instance creates the listening socket and
 * starts it on the thread pool. Each accepted connection then gets one thread that reads JSON
 * commands and one that loops over queued serial numbers, sending each record as UTF-8 JSON. The
 * accept loop and both per-client threads poll the shared _Cancel flag, which Dispose sets, and
 * the receive side writes status changes back through weight_informationBLL.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;
using static System.Net.Mime.MediaTypeNames;

namespace Customize.welvovio
{
    [CustomizeKey("29B9FBC1-25E3-4DB0-98E0-D2BA841A5C64", "湛江浩洋海鲜市场")]
    public class LanreLix : Customizer
    {
        private Socket _ServerSocket = null;
        /// <summary>
        /// Checked only between blocking calls, so setting it does not by itself wake a thread
        /// waiting in Accept or Receive.
        /// </summary>
        private bool _Cancel = false;
        private readonly weight_informationBLL _WieghtInfo = weight_informationBLL.Instance;

        
        #region Configuration

        private string _SocketHost = "0.0.0.0";
        [Option("HYSocketHost")]
        public string SocketHost { get => _SocketHost; set => _SocketHost = value; }

        private int _SocketPort = 2009;
        [Option("HYSocketPort")]
        public int SocketPort { get => _SocketPort; set => _SocketPort = value; }

        /// <summary>
        /// Seconds to wait after a full pass over a batch before querying again.
        /// </summary>
        private int _QueryInterval = 60;
        [Option("HYQueryInterval")]
        public int QueryInterval { get => _QueryInterval; set => _QueryInterval = value; }

        /// <summary>
        /// Seconds between two records sent to the same client.
        /// </summary>
        private int _SendingInterval = 3;
        [Option("HYSendingInterval")]
        public int SendingInterval { get => _SendingInterval; set => _SendingInterval = value; }

        #endregion


        public static readonly LanreLix Instance = new LanreLix();

        /// <summary>
        /// StartService runs on the thread pool, so it reads SocketHost and SocketPort when it
        /// runs, not when this constructor returns.
        /// </summary>
        private LanreLix()
        {
            _ServerSocket = new Socket(
                AddressFamily.InterNetwork,
                SocketType.Stream,
                ProtocolType.Tcp);
            Task.Run(StartService);
        }

        public override void Dispose()
        {
            _Cancel = true;
            // Closing the listener makes the blocked Accept throw; that loop logs the error, sees
            // _Cancel and ends. Sockets of clients that are already connected are not closed here.
            _ServerSocket.Close();
            base.Dispose();
        }

        /// <summary>
        /// 启动 Socket 服务
        /// </summary>
        private void StartSocketService()
        {
            try
            {
                // If the host does not parse or the port is 0 or less, startup is skipped with no
                // log. Bind errors, such as a port already in use, are logged in the catch, with
                // no retry.
                if (IPAddress.TryParse(SocketHost, out IPAddress ipAddress) &&
                    SocketPort > 0)
                {
                    _ServerSocket.Bind(new IPEndPoint(ipAddress, SocketPort));
                    _ServerSocket.Listen(100);

                    Thread acceptThread = new Thread(AcceptConnection) { IsBackground = true };
                    acceptThread.Start();

                    LogHelper.Customize($"海洋潮玩定制程序socket服务已启动: \n{_ServerSocket.LocalEndPoint}");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"海洋潮玩定制程序socket服务启动失败：\n【{SocketHost}:{SocketPort}】{ex.Message}");
            }
        }

        /// <summary>
        /// 监听接收连接
        /// </summary>
        private void AcceptConnection()
        {
            // Accept blocks until a client connects. Any exception is logged and the loop tries
            // again unless _Cancel is set.
            while (!_Cancel)
            {
                try
                {
                    Socket client = _ServerSocket.Accept();

                    // Reading and sending run on separate background threads that share one
                    // socket. They do not keep the process alive.
                    Thread receiveThread = new Thread(ConnectionReceive) { IsBackground = true };
                    receiveThread.Start(client);

                    Thread sendThread = new Thread(SendWeightInfo) { IsBackground = true };
                    sendThread.Start(client);
                }
                catch (Exception ex)
                {
                    LogHelper.Error($"海洋潮玩定制程序监听TCP通信失败：" + ex.Message);
                }
            }
        }

        /// <summary>
        /// 处理接收到的消息
        /// </summary>
        /// <param name="e"></param>
        private void ConnectionReceive(object e)
        {
            if (e is Socket client)
            {
                try
                {
                    // Each Receive result is decoded and parsed as exactly one JSON message of at
                    // most ReceiveBufferSize bytes.
                    byte[] arrRecMsg = new byte[client.ReceiveBufferSize];
                    while (!_Cancel)
                    {
                        try
                        {
                            var bytes = client.Receive(arrRecMsg);
                            // Zero bytes means the peer closed its side, so this socket is closed
                            // and the thread ends. The send thread for the same client stops when
                            // its next Send throws.
                            if (bytes < 1)
                            {
                                LogHelper.Customize($"用户停止发送：[{client?.RemoteEndPoint}]");
                                client.Close();
                                break;
                            }

                            var clientData = Encoding.UTF8.GetString(arrRecMsg, 0, bytes).ToObject<HYClientDataModel>();
                            if (clientData == null)
                            {
                                LogHelper.Customize($"处理异常：解析失败！");
                                // A message that does not parse is skipped and the connection
                                // stays open.
                                continue;
                            }

                            string apiPath = clientData.Path ?? "";
                            // Paths are compared case-insensitively; a missing Path becomes empty
                            // and falls to the default branch.
                            switch (apiPath.ToLower())
                            {
                                case "/wireless_hyht/toll_station_info/uploadstatus":// 上传结果
                                    HandleWeightInfoResponse(client, clientData);
                                    break;
                                case "/wireless_hyht/toll_station_info/reupload":// 重传
                                    HandleWeightInfoReuploadRequest(client, clientData);
                                    break;
                                default:
                                    LogHelper.Customize($"处理异常：无匹配api!");
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any error inside the loop, such as a reset connection, closes this
                            // client and ends the thread.
                            client?.Close();
                            LogHelper.Error($"海洋潮玩定制程序接收TCP通信失败：" + ex.Message);
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error($"海洋潮玩定制程序处理TCP通信失败：" + ex.Message);
                }
            }
        }

        /// <summary>
        /// 处理称重信息发送
        /// </summary>
        /// <param name="obj"></param>
        public void SendWeightInfo(object obj)
        {
            Socket client = obj as Socket;
            var remoteEndPoint = client?.RemoteEndPoint;
            if (client != null)
            {
                try
                {
                    var recBufferSize = client.ReceiveBufferSize;
                    while (!_Cancel)
                    {
                        // Every connection runs this query on its own, so the same record can be
                        // sent to more than one client.
                        var sns = _WieghtInfo.GetZcUploadSerialNumbers(100, false, false);

                        // With the defaults, a full batch of 100 takes 300 s of sending pauses,
                        // and QueryInterval adds 60 s before the next query.
                        foreach (var sn in sns)
                        {
                            var uploadDic = _WieghtInfo.GetUploadDictionary(sn);
                            var uploadJson = uploadDic.ToJson();
                            var dataByte = Encoding.UTF8.GetBytes(uploadJson);
                            client.Send(dataByte);
                            Thread.Sleep(SendingInterval * 1000);
                        }
                        Thread.Sleep(QueryInterval * 1000);
                    }
                }
                catch (Exception ex)
                {
                    // A failed Send, for example after the receive thread closed the socket, ends
                    // this client's loop.
                    LogHelper.Customize($"海洋潮玩定制程序发送称重信息失败 ：\n【{remoteEndPoint}】{ex.Message}");
                }
            }
        }

        /// <summary>
        /// 处理上传结果
        /// </summary>
        /// <param name="client"></param>
        /// <param name="resp"></param>
        public void HandleWeightInfoResponse(Socket client, HYClientDataModel resp)
        {
            try
            {
                if (resp == null)
                    return;
                var remoteEndPoint2 = client?.RemoteEndPoint;
                // 1.验证参数
                if (string.IsNullOrWhiteSpace(resp?.SerialNumber))
                {
                    // A result without a serial number is logged and ignored.
                    LogHelper.Error($"收到上传结果参数：" + resp.ToJson());
                    return;
                }
                // 2.处理上传结果
                if (resp?.Code == 0)
                {// 上传成功
                    // Code 0 sets status 1; a row count of 0 or less means no record has that
                    // serial number.
                    var rep = _WieghtInfo.UpdateZCStatus(resp.SerialNumber, 1);
                    if (rep > 0)
                        LogHelper.Customize($"收到上传成功结果：{resp.SerialNumber} {remoteEndPoint2}");
                    else
                        LogHelper.Customize($"收到上传成功结果：{resp.SerialNumber},无相关记录 ");
                }
                else
                {
                    // Any other code sets status 2 and logs the client's message.
                    _WieghtInfo.UpdateZCStatus(resp.SerialNumber, 2);
                    LogHelper.Customize($"收到上传失败结果：{resp.SerialNumber}\n【{remoteEndPoint2}】({resp?.Code}){resp?.Message}");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
        }

        /// <summary>
        /// 处理补传请求
        /// </summary>
        /// <param name="client"></param>
        /// <param name="resp"></param>
        public void HandleWeightInfoReuploadRequest(Socket client, HYClientDataModel resp)
        {
            // A request missing either time, or with a time that does not parse, is dropped
            // without a reply.
            if (client != null && resp != null &&
                DateTime.TryParse(resp.BeginTime, out DateTime beginTime) &&
                DateTime.TryParse(resp.EndTime, out DateTime endTime))
            {
                try
                {
                    LogHelper.Customize($"收到重传{client?.RemoteEndPoint}\n{beginTime}~{endTime}");
                    byte[] sendBuffer = new byte[client.SendBufferSize];
                    // 设置补传信息上传状态
                    int count = _WieghtInfo.ResetZcUploadState(beginTime, endTime);
                    LogHelper.Customize($"函数设置状态 ({beginTime}~{endTime})={count}");
                    // count is the value ResetZcUploadState returns for the range and is echoed
                    // back to the client.
                    KDResponse response = new KDResponse { Code = 0, Message = $"补传信息在队列中，等待中:{count}", Data = new { beginTime, endTime } };
                    sendBuffer = Encoding.UTF8.GetBytes(response.ToJson());
                    client.Send(sendBuffer);
                }
                catch (Exception ex)
                {
                    LogHelper.Error(ex.Message);
                }
            }
        }

        private void StartService()
        {
            StartSocketService();
        }
    }

    /// <summary>
    /// Reply envelope for reupload requests; Code is always 0 here, and Data carries the parsed
    /// time range back.
    /// </summary>
    public class KDResponse
    {
        private int _Code;
        public int Code { get { return _Code; } set { _Code = value; } }

        private string _Message;
        public string Message { get { return _Message; } set { _Message = value; } }

        private object _Data;
        public object Data { get { return _Data; } set { _Data = value; } }
    }
}
