/*
 * Implements the device-specific half of AbstractVICService as a single static instance, so the
 * base constructor reads its settings once. A binary chunk must begin with 0x02 and carry 0x03 as
 * its second-to-last byte. The text between them is split into space-separated key and value
 * pairs, mapped onto a Vehicle and raised through OnReceiveVehicleInfo, and the payload is also
 * raised as hex through OnReceiveDeviceMsg. A JSON message with cmd "vehicleResult" raises the raw
 * text and a filled Vehicle, and every JSON message reaches OnReceiveDeviceMsg. Detect sends a
 * getParams command whose reply comes back through the receive thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Weighing.Entity;

namespace Weighing.BLL.VIC
{
    /// <summary>
    /// IMI-BES 点云仪通讯服务
    /// </summary>
    public class IMIBESVICService : AbstractVICService
    {
        #region//定义属性/变量

        /// <summary>
        /// 私有构造函数
        /// </summary>
        private IMIBESVICService() { }

        /// <summary>
        /// 单例对象（静态初始化单例，保证对象创建线程安全）
        /// </summary>
        public readonly static IMIBESVICService Instance = new IMIBESVICService();

        /// <summary>
        /// 定义收到点云仪发来的车辆数据属性
        /// </summary>
        public override event EventHandler<string> OnReceiveDeviceMsg;

        /// <summary>
        /// 定义收到点云仪发来的车辆信息属性
        /// </summary>
        public override event EventHandler<Vehicle> OnReceiveVehicleInfo;

        /// <summary>
        /// 定义获取原始点云仪发来的车辆信息数据属性
        /// </summary>
        public override event EventHandler<string> OriginalVehicleInfoReceive;

        /// <summary>
        /// 定义车辆到达数据属性
        /// </summary>
        public override event EventHandler OnVehicleArrive;
        #endregion



        #region//函数/方法

        /// <summary>
        ///  数据解析接口（二进制数据）
        /// </summary>
        protected override void ReceiveVICInfo(byte[] buffer)
        {
            int nLen = buffer.Length;
            LogHelper.Trace(string.Format("接受到车等数据:{0}",buffer));
            if (nLen < 4)
            {
                LogHelper.Trace("数据接收推送处理,数据长度不够:" + nLen.ToString());
                // The sleep runs on the receive thread, so every rejected chunk holds up the next
                // read by a second.
                Thread.Sleep(1000);
                return;
            }
            if (buffer[0] != 0x02)
            {
                LogHelper.Trace("数据接收推送处理,第一个字节不正确:" + Newtonsoft.Json.JsonConvert.SerializeObject(buffer));
                Thread.Sleep(1000);
                return;
            }
            // The end marker is expected one byte before the end, so exactly one byte may follow
            // it.
            if (buffer[nLen - 2] != 0x03)
            {
                LogHelper.Trace("数据接收推送处理,最后一个字节不正确:" + Newtonsoft.Json.JsonConvert.SerializeObject(buffer));
                Thread.Sleep(1000);
                return;
            }

            //确定数据内容
            int pos1 = Array.IndexOf(buffer, (byte)0x02);
            // pos1 is 0 because of the first-byte check, while pos2 is the first 0x03, which can
            // lie before nLen-2. For example, eight bytes 02 a b c d e 03 x give pos2=6 and a
            // five-byte payload taken from index 1 to 5.
            int pos2 = Array.IndexOf(buffer, (byte)0x03);
            byte[] buf = new byte[pos2 - pos1 - 1];
            Array.Copy(buffer, pos1 + 1, buf, 0, pos2 - pos1 - 1);

            // An empty payload is logged and dropped.
            if (buf.Length == 0)
            {
                // Reached when the 0x03 directly follows the 0x02.
                LogHelper.Trace("数据接收推送处理,格式化后,错误:" + Newtonsoft.Json.JsonConvert.SerializeObject(buffer));
                Thread.Sleep(1000);
                return;
            }

            //发送接收到的车辆型号数据
            UnpackVICInfo(buf);

            //发送点云仪报文数据（十六进制）
            if (OnReceiveDeviceMsg != null)
            {
                // BitConverter.ToString puts dashes between bytes, so 0x41 0x42 becomes "41-42"
                // and then "41 42".
                var str = BitConverter.ToString(buf).Replace('-', ' ');
                OnReceiveDeviceMsg?.Invoke(this, str);
            }
        }

        /// <summary>
        /// 数据解析接口(车辆信息)
        /// </summary>
        /// <param name="data">接收到的车辆信息数据</param>
        protected override void UnpackVICInfo(byte[] data)
        {
            // With no vehicle subscriber the payload is not parsed at all, so malformed text
            // raises errors only when someone listens.
            if (OnReceiveVehicleInfo != null)
            {
                var DictionInfo = GetKeyAndValue(data);
                Vehicle info = new Vehicle();
                if (DictionInfo.ContainsKey("W"))
                {
                    // Convert.ToInt32 throws on non-integer text such as 12.5; the exception
                    // reaches the receive loop, which logs it and drops the message. A missing key
                    // leaves that Vehicle property at whatever Vehicle sets by default.
                    info.Width = Convert.ToInt32(DictionInfo["W"]);
                }
                if (DictionInfo.ContainsKey("H"))
                {
                    info.Height = Convert.ToInt32(DictionInfo["H"]);
                }
                if (DictionInfo.ContainsKey("L"))
                {
                    info.Length = Convert.ToInt32(DictionInfo["L"]);
                }
                if (DictionInfo.ContainsKey("dC"))
                {
                    info.Lane = Convert.ToInt32(DictionInfo["dC"]);
                }
                if (DictionInfo.ContainsKey("A"))
                {
                    info.Axles = Convert.ToInt32(DictionInfo["A"]);
                }
                OnReceiveVehicleInfo?.Invoke(this, info);
            }
        }

        /// <summary>
        /// 车辆到达时触发车辆到达事件
        /// </summary>
        /// <param name="data">接收到的数据</param>
        protected virtual void OnVehicleArrived(byte[] data)
        {
            if (OnVehicleArrive != null)
            {
                // Raised with empty EventArgs; the data bytes are not passed on.
                OnVehicleArrive?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// 数据解析接口(分割提取接收数据形成数据字典)
        /// </summary>
        /// <param name="data">接收到的数据</param>
        /// <returns>字典数据</returns>
        private Dictionary<string, string> GetKeyAndValue(byte[] data)
        {
            Dictionary<string, string> dictionInfo = new Dictionary<string, string>();
            // Splits on single spaces, so two spaces in a row produce an empty token that shifts
            // every later key and value.
            var strData = Encoding.UTF8.GetString(data).Split(' ');
            int len = strData.Length;
            if (strData[0].Contains("dW"))
            {
                var temp = strData[0];
                strData[0] = "dW";
                // Trace: the tokens dW, 7, L, 4200 become dW, dW7, L, 4200, giving dW=dW7 and
                // L=4200. A first token containing dW with no second token throws
                // IndexOutOfRangeException.
                strData[1] = temp + strData[1];
            }
            for (int i = 0; i < len; i += 2)
            {
                // Tokens pair up as key then value. An odd count throws IndexOutOfRangeException
                // on the last key, and a repeated key throws ArgumentException; both are caught by
                // the receive loop.
                dictionInfo.Add(strData[i], strData[i + 1]);
            }
            return dictionInfo;
        }

        /// <summary>
        /// 发送探测指令，检测点云仪是否在线
        /// </summary>
        /// <returns>成功与否</returns>
        public override bool Detect()
        {
            bool ret = false;
            try
            {
                //发送测试指令字符串
                string str = Json.ToJson(new Dictionary<string, object> { { "cmd", "getParams" }, { "id", 1 } });
                //发送数据
                byte[] info = Encoding.ASCII.GetBytes(str);
                // SendData sends only while connected, so a disconnected device gets nothing. Any
                // reply arrives through ReceiveVICInfo(string) or the binary parser, depending on
                // ReceptJson.
                SendData(info);

                LogHelper.Trace("发送探针检测车型设备代码是否在线数据:" + str);
            }
            catch (Exception e)
            {
                LogHelper.Error("发送探针检测车型设备代码是否在线数据，失败:  " + e.Message);
            }
            return ret;
        }

        /// <summary>
        /// 数据解析接口（JSON数据）
        /// </summary>
        protected override void ReceiveVICInfo(string str)
        {
            LogHelper.Trace("接收抓拍机数据：" + str);

            if (OnReceiveVehicleInfo != null)
            {
                // retMsg?.cmd keeps a null result from throwing; any cmd other than vehicleResult
                // raises no vehicle event.
                var retMsg = Json.ToObject<IMI_BESVehicle>(str);
                if (retMsg?.cmd == "vehicleResult")
                {
                    //原始数据
                    OriginalVehicleInfoReceive?.Invoke(this, str);
                    //解析数据
                    Vehicle info = new Vehicle
                    {
                        Length = retMsg.length,
                        Width = retMsg.width,
                        Height = retMsg.height,
                        CarriageLength = retMsg.carriageLength,
                        CarriageWidth = retMsg.carriageWidth,
                        CarriageHeight = retMsg.carriageHeight,
                        Axles = retMsg.axleCount,
                    };
                    OnReceiveVehicleInfo?.Invoke(this, info);
                }
            }
            // Raised for every JSON message, whatever its cmd and whether or not a vehicle
            // listener exists.
            OnReceiveDeviceMsg?.Invoke(this, str);
        }
        #endregion
    }
}
