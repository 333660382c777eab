/*
 * Sends weighing records to a TCP service as hex-encoded commands and reads back its hex reply.
 * Connection settings are copied from Options in the constructor. ConnectHikIoTService opens a
 * socket when none is connected. UpLoadWeighingDataToHikIoT builds the command from a
 * HikIoTDataModel's property values, sends it, reads one reply and closes the socket in its
 * finally block, so each upload uses a fresh connection. Helper queries read a ticket count and an
 * axle count from the database, and ChangeIoTUploadStatus marks a record after repeated failures
 * using a static counter.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using NLog;
using Weighing.Comm;
using Weighing.BLL;
using Weighing;

namespace Weighing.Pribera
{
    /// <summary>
    /// 上传地磅数据到称重接口.
    /// </summary>
    public class UpLoadHikIoTData : UpLoadCityIoTData
    {
        private Boolean _isUpLoad;

        /// <summary>
        /// One socket per instance: null until the first connect, and closed but still non-null
        /// after TryCloseConn, which the Connected check in ConnectHikIoTService treats as needing
        /// a new socket.
        /// </summary>
        private Socket _socket = null;

        /// <summary>
        /// _ipAddress must parse as an IP literal and _port as an integer, or connecting throws and
        /// is logged.
        /// </summary>
        private String _ipAddress = String.Empty;
        private String _port = String.Empty;
        private String _chan = String.Empty;
        private String _secret = String.Empty;
        private String _devCode = String.Empty;

        /// <summary>
        /// 记录信息.
        /// </summary>
        protected NLog.Logger logTrace = NLog.LogManager.GetLogger("ARMTCP_Trace");
        /// <summary>
        /// 记录异常信息.
        /// </summary>
        protected NLog.Logger logError = NLog.LogManager.GetLogger("ARMTCP_Error");

        public UpLoadHikIoTData()
        {
            _isUpLoad = Options.HikIoTUpLoadData;
            _ipAddress = Options.HikIoTIp;
            _port = Options.HikIoTPort;
            _chan = Options.HikIoTChan;
            _secret = Options.HikIoTSecret;
            _devCode = Options.HikIoTDevCode;
        }

        /// <summary>
        /// The lock and counter are static, so all instances share one failure count.
        /// </summary>
        static object objHikIoT = new object();
        static int nRecordHikIot = 0;

        /// <summary>
        /// 连接海康接口-服务器.
        /// </summary>
        public Boolean ConnectHikIoTService()
        {
            try
            {
                // An existing socket is reused only while it is still connected; otherwise a new
                // one replaces it.
                if ((_socket == null) || (!_socket.Connected))
                {
                    _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    // With these 30-second timeouts, Send and Receive throw when the peer stalls
                    // longer, and UpLoadWeighingDataToHikIoT turns that into a null result.
                    _socket.SendTimeout = 30000;
                    _socket.ReceiveTimeout = 30000;
                    IPEndPoint ipe = new IPEndPoint(IPAddress.Parse(_ipAddress), Convert.ToInt32(_port));
                    _socket.Connect(ipe);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any parse or connect error is logged and reported as false instead of thrown.
                logError.Error("连接海康服务器失败：" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 关闭通讯端口.
        /// </summary>
        public void TryCloseConn()
        {
            if (_socket != null)
            {
                try
                {
                    if (_socket.Connected)
                    {
                        try
                        {
                            // Shutdown errors are swallowed so that Close still runs.
                            _socket.Shutdown(SocketShutdown.Both);
                        }
                        catch
                        {
                        }
                    }

                    _socket.Close();
                }
                catch (Exception ex)
                {
                    logError.Error("海康IoT关闭连接出现异常：" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// 上传称重数据到海康IoT平台上.
        /// </summary>
        /// <param name="model">历史流水.</param>
        /// <returns></returns>
        private String UpLoadWeighingDataToHikIoT(HikIoTDataModel model)
        {
            try
            {
                /* 获取模型中所有属性的字符串，然后以十六进制的方式发送过去 */
                StringBuilder builder=new StringBuilder();
                // Values are joined in the order GetPropertyInfoArray returns the properties, each
                // cast to string, with no separators.
                PropertyInfo[] pInfoList = CityIoTHelper.GetPropertyInfoArray<HikIoTDataModel>(model);
                foreach (PropertyInfo item in pInfoList)
                {
                    builder.Append((string)CityIoTHelper.GetPropertyValue(item,model));
                }

                /* 先要查找连接上通讯端口才可以执行上面上传车辆称重数据命令 */
                ConnectHikIoTService();

                // The connect result is not checked; if connecting failed, Send throws and the
                // method returns null.
                String strCmdData = builder.ToString();
                logTrace.Trace("CMD上传IOT指令：" + strCmdData);
                // The joined text is read as hex digits and turned into raw bytes by StrToHexByte
                // before sending.
                _socket.Send(CityIoTHelper.StrToHexByte(strCmdData));

                // 接收数据
                byte[] result = new byte[1024];
                // A single Receive reads at most 1024 bytes.
                int receiveLength = _socket.Receive(result);   // 阻塞接收，三十秒超时，会抛出异常，时间可自行设置
                // Only the receiveLength bytes actually received are hex-encoded.
                String strValue = CityIoTHelper.ToHexString(result, receiveLength);
                logTrace.Trace("IOT返回数据：" + strValue);

                return strValue;
            }
            catch (Exception ex)
            {
                logTrace.Trace("上传指令失败：" + ex.Message);
                // Any failure in building, sending or receiving yields null.
                return null;
            }
            finally
            {
                // Runs on success and on failure, so no socket stays open between uploads.
                TryCloseConn();
            }
        }

        /// <summary>
        /// 上传数据.
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        protected override Boolean UpLoadData(DataRow dr)
        {
            // Row-based upload is not used by this class; it always reports false.
            return false;
        }

        /// <summary>
        /// 上传数据.
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        protected override Boolean UpLoadOutVehicleData(DataRow dr)
        {
            return false;

        }

        /// <summary>
        /// 通道上线口令.
        /// </summary>
        /// <returns></returns>
        protected override void SendHeartbeat()
        {
        }

        /// <summary>
        /// 判断是否需要上传高速公路称重数据.
        /// </summary>
        /// <param name="wNumber">小票号.</param>
        /// <param name="licenseNo">车牌号.</param>
        /// <returns></returns>
        private String GetJudgeHighWayCode(String wNumber, String licenseNo)
        {
            String strResult = "";
            // Reads CCpath from the first wCard row whose ticketNo matches wNumber and converts it
            // to an int.
            String strCCPath = "select top 1 CCpath from wCard where ticketNo='" + wNumber + "'";
            DataTable dataTable = weight_informationBLL.Instance.GetDataTable(strCCPath);
            if (dataTable.Rows.Count > 0)
            {
                int nTicket = Convert.ToInt32(dataTable.Rows[0][0]);
                // A value of 3 gives "ticket:count'3'"; when no row matches, the result stays an
                // empty string.
                strResult = string.Format("ticket:count'{0}'", nTicket);
            }

            return strResult;
        }

        /// <summary>
        /// 获取几轴数据.
        /// </summary>
        /// <param name="wNumber"></param>
        /// <returns></returns>
        private int GetGroundSensor(string wNumber)
        {
            int nAxle = 0;
            // The query takes the Axis of the first GroundSensor row without any filter; an empty
            // table gives 0.
            string strSql = "select top 1 Axis from GroundSensor";
            DataTable dataTable = weight_informationBLL.Instance.GetDataTable(strSql);
            if (dataTable.Rows.Count > 0)
            {
                nAxle = Convert.ToInt32(dataTable.Rows[0][0]);
            }

            return nAxle;
        }

        /// <summary>
        /// 记录重复上传3次自动修改上传数据库状态.
        /// </summary>
        /// <returns></returns>
        private bool ChangeIoTUploadStatus(string wNumber)
        {
            lock (objHikIoT)
            {
                // Calls one to three return false. The fourth call marks the row with uploadstatus
                // 2, resets the counter to 0 and returns true, so the next cycle starts again.
                nRecordHikIot++;
                if (nRecordHikIot > 3)
                {
                    string strSql = "update weight_information set uploadstatus=2,uploadtime='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where wNumber ='" + wNumber + "'";
                    weight_informationBLL.Instance.Execute(strSql);

                    nRecordHikIot = 0;
                    return true;
                }

                return false;
            }
        }
    }
}
