/*
 * Sends weighing data to a TCP service: the property values of a CityIoTDataModel are
 * concatenated, converted to bytes and sent, and the first reply is read back as a hex string. The
 * constructor copies the connection settings from Options; ConnectCityIoTService opens the socket
 * on demand, and TryCloseConn closes it after each SendMsg. Helper methods query
 * weight_information for a row's logid or the smallest numeric sid. ReConn counts errors in a
 * static counter shared by all instances and rewrites AddDate on the fourth error.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Weighing.Comm;
using Weighing.Model;
using Weighing.BLL;
using System.Net.Sockets;
using System.Net;
using System.Reflection;

namespace Weighing.Pribera
{
    public class UpLoadCityIoTData : UpLoadRalvolinData
    {
        private Boolean upLoadState = false;//是否上传数据

        private string ralvolinIP = string.Empty;
        private string ralvolinPort = "1978";
        private string ralvolinStationid = string.Empty;
        private string ralvolinStationsite = string.Empty;

        private string ralvolinPrefixCode = string.Empty;
        private string ralvolinUploadLocalPicUrl = string.Empty;

        public UpLoadCityIoTData()
        {
            //防止中途修改参数，提高可控性和不被影响
            upLoadState = Options.IsUpLoadData;
            // CzUploadUrl must hold a bare IPv4 address, because ConnectCityIoTService passes it
            // to IPAddress.Parse.
            ralvolinIP = Options.CzUploadUrl;
            // The port comes from CzUploadUrlFile and replaces the 1978 default; it must convert
            // with Convert.ToInt32, or connecting fails.
            ralvolinPort = Options.CzUploadUrlFile;

            ralvolinStationid = Options.stationid;
            ralvolinStationsite = Options.StationSite;
            ralvolinPrefixCode = Options.PrefixCode;

            ralvolinUploadLocalPicUrl = Options.CzUploadLocalPicUrl;

        }

        Socket clientSocket;

        private static object lockObj = new object();
        /// <summary>
        /// The counter is static, so errors from any instance add to the same total; ReConn reads
        /// and changes it only under lockObj.
        /// </summary>
        private static int errorNum = 0;

        public bool ConnectCityIoTService()
        {
            try
            {
                // A socket that is still connected is reused; a null or disconnected one is
                // replaced with a new IPv4 TCP socket whose send and receive time out after 30
                // seconds.
                if (clientSocket == null || !clientSocket.Connected)
                {
                    clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    clientSocket.SendTimeout = 1000 * 30;
                    clientSocket.ReceiveTimeout = 1000 * 30;
                    IPEndPoint serverIP = new IPEndPoint(IPAddress.Parse(ralvolinIP), Convert.ToInt32(ralvolinPort));
                    clientSocket.Connect(serverIP);
                }
                return true;
            }
            catch (Exception e)
            {
                LogHelper.Error("连接广佛高速测试服务器数据时发生异常：" + e.ToString());
                // Parse, conversion and connect failures all end here, and the method returns
                // false instead of throwing.
                return false;
            }
        }

        public void TryCloseConn()
        {
            if (clientSocket != null)
            {
                try
                {
                    if (clientSocket.Connected)
                    {
                        try
                        {
                            
                            // Shutdown errors are swallowed so that Close below still runs.
                            clientSocket.Shutdown(SocketShutdown.Both);
                        }
                        catch
                        {
                        }
                    }
                    // clientSocket is not set to null; after Close, Connected is false, so the
                    // next connect builds a new socket.
                    clientSocket.Close();
                }
                catch (Exception e)
                {
                    LogHelper.Error("资源释放时异常：" + e.ToString());
                }
            }
        }

        string SendMsg(CityIoTDataModel cdm)
        {
            try
            {
                StringBuilder strRequestData = new StringBuilder();
                // Values are appended in the order the helper returns the properties, so that
                // order defines the byte layout that is sent.
                foreach (PropertyInfo p in CityIoTHelper.GetPropertyInfoArray(cdm))
                {
                    strRequestData.Append(CityIoTHelper.GetPropertyValue(p, cdm));
                }
                // The result is not checked; if connecting failed, the Send below throws and the
                // catch returns null.
                ConnectCityIoTService();
                clientSocket.Send(CityIoTHelper.StrToHexByte(strRequestData.ToString()));
                //接收
                byte[] bufferIoTrecv = new byte[1024];
                // A single Receive reads up to 1024 bytes; any part of the reply that arrives
                // after that read is not collected.
                int iLentest = clientSocket.Receive(bufferIoTrecv); //返回数据长度
                string strHexRecvIot = CityIoTHelper.ToHexString(bufferIoTrecv, iLentest);
                LogHelper.Trace("广佛数据返回：" + strHexRecvIot);
                return strHexRecvIot;
            }
            catch (Exception ex)
            {
                LogHelper.Trace("广佛高速发送数据异常：" + ex.Message);
                return null;
            }
            finally
            {
                //断开连接
                TryCloseConn();
            }
        }

        /// <summary>
        /// 取得大上面的一个数据状态
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="currentDate"></param>
        /// <returns></returns>
        private string GetFlag(string sid, string currentDate)
        {
            string ret = "1";
            // Single quotes are doubled to keep sid inside the SQL literal; for example, O'B
            // becomes 'O''B'.
            string strSql = "Select logid  From weight_information Where sid = '" + (sid ?? string.Empty).Replace("'", "''") + "'";
            DataTable dt = Weighing.BLL.weight_informationBLL.Instance.GetDataTable(strSql);
            if (dt.Rows.Count > 0)
            {
               // Only the first row's logid is used; when no row matches, the method returns "1".
               int iNum= System.Convert.ToInt32(dt.Rows[0][0]);
                ret =string.Format("{0}",iNum);
            }

            return ret;
        }

        //获取第一个序列号
        private int GetTheOne(string currentDate)
        {
            int iNum = 0;
            // isnull turns an empty table into 0; a sid that cannot be cast to int makes the query
            // fail.
            string strSql = "Select isnull(min(cast(sid as int)),0) From weight_information";
            DataTable dt = Weighing.BLL.weight_informationBLL.Instance.GetDataTable(strSql);
            if (dt.Rows.Count > 0)
            {
                iNum = System.Convert.ToInt32(dt.Rows[0][0]);
            }

            return iNum;
        }

        private bool ReConn(string currentDate)
        {
            lock (lockObj)
            {
                errorNum++;
                // The first three calls return false. The fourth raises errorNum to 4, runs the
                // update, resets the count to 0 and returns true.
                if (errorNum > 3)
                {
                    // Rows dated on or after currentDate get today's date at 00:00:00.
                    string strUpSql = "Update weight_information Set AddDate='" + DateTime.Now.ToString("yyyy-MM-dd 00:00:00") + "' Where AddDate >= '" + (currentDate ?? string.Empty).Replace("'", "''") + "'";
                    Weighing.BLL.weight_informationBLL.Instance.Execute(strUpSql);
                    errorNum = 0;
                    return true;
                }
            }

            return false;
        }
    }
}
