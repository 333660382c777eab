/*
 * Drives a TCP device whose settings come from a NetPortEntity record. Init copies the stored
 * enable flag, names, model, address and port into the inherited PortDevice fields, and Run starts
 * the base port only when that record enabled it. Incoming bytes are received but ignored.
 */
using System;
using System.ComponentModel.Design;
using Weighing.Entity;

namespace Weighing.BLL
{
    public class ZqwlIOHelper : PortDevice
    {
        private bool _enabled;//继电器或光栅是否启用

        public ZqwlIOHelper()
        {
            _portType = KDPortType.Tcp;
        }

        public bool Enabled
        {
            get { return _enabled; }
        }

        private void SetEnabled(bool b)
        {
            _enabled = b;
        }

        private void InitPort(int netPortId)
        {
            // If no record matches, the fields keep their current values and _enabled keeps its
            // value, which stays false unless an earlier load set it, so Run does nothing in that
            // case.
            NetPortEntity o = NetPortBLL.Instance.GetModel(netPortId) as NetPortEntity;
            if (o != null)
            {
                SetEnabled(o.Enble);
                DeviceID = o.PortName;
                // The entity's PortName goes to DeviceID and its DeviceID goes to DeviceName,
                // crossed as written.
                DeviceName = o.DeviceID;
                Model = o.Model;
                COMOrIP = o.IP;
                // The port string is converted with 0 given as the fallback argument.
                BaudOrPort = global::Weighing.Utils.StrToInt(o.Port, 0);
                // The device acts as a server when its model text contains "服务器".
                IsServer = Model.Contains("服务器");
            }
            LogHelper.Trace("启动网络接口:" + DeviceName);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="netPortId">注意这里是网络指令集Id</param>
        public void Init(int netPortId)
        {
            // Errors while loading the port are logged and swallowed, so InitAndRun still goes on
            // to call Run.
            try
            {
                InitPort(netPortId);
                LogHelper.Trace($"启动磅房{netPortId}");
            }
            catch (Exception ex)
            {
                LogHelper.Error($"启动磅房{netPortId}异常" + ex.ToString());
            }
        }

        public override void Run()
        {
            if (Enabled)
            {
                base.Run();
                LogHelper.Trace("启动网络接口服务:" + DeviceID + "端口=");
            }
        }

        public void InitAndRun(int netPortId)
        {
            Init(netPortId);
            Run();
        }

        /// <summary>
        /// The override has an empty body, so received data is discarded here.
        /// </summary>
        protected override void OnDataReceived(byte[] data)
        {

        }
    }
}
