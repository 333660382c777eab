/*
 * Reads JSON axle-count messages from a network axle device, keeps the latest count and raises
 * OnReceiveAxleNum for each valid one. Init copies port settings from NetPortBLL into the
 * PortDevice base, Run connects only if the port is enabled, and received bytes arrive at
 * OnDataReceived, which passes them to Process. Process and Reset write LastAxleNum and
 * lastSendTime under lockAxle.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using System.Timers;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// 以太网轴重仪
    /// </summary>
    [Aop]
    public class AINetAxle : PortDevice
    {
        private readonly object lockAxle = new object();
        private DateTime lastSendTime = DateTime.Now;

        public AINetAxle() { }

        #region MyRegion
        Timer heartTimer;
        private bool enabled;
        public bool Enabled
        {
            get { return enabled; }
            private set { enabled = value; }
        }
        private int? lastAxleNum;
        public int? LastAxleNum
        {
            get
            {
                return lastAxleNum;
            }
            private set
            {
                lastAxleNum = value;
            }
        }
        public event EventHandler<AxleEventArgs> OnReceiveAxleNum;
        #endregion

        #region Methods

        #region common

        /// <summary>
        /// Must run before Run, since Enabled stays false until a port record is found.
        /// </summary>
        public void Init(int netPortId)
        {
            NetPortEntity netPort = NetPortBLL.Instance.Get(t => t.id == netPortId);
            string deviceId = string.Empty;
            // Only ids 37 and 38 set a DeviceID; any other id leaves it empty.
            if (netPortId == 37)
                deviceId = GlobalVar.PortEntryW1AxleOUT;
            else if (netPortId == 38)
                deviceId = GlobalVar.PortEntryW2AxleOUT;
            if (netPort != null)
            {
                this.Enabled = netPort.Enble;
                this.DeviceID = deviceId;
                this.DeviceName = netPort.DeviceID;
                this.Model = netPort.Model;
                this.COMOrIP = netPort.IP;
                this.BaudOrPort = Utils.StrToInt(netPort.Port, 0);
                // The port acts as server only when its Model text equals the server label
                // exactly.
                this.IsServer = this.Model == "服务端";
            }
        }
        public override void Run()
        {
            if (this.Enabled)
            {
                base.Run();
                LogHelper.Trace("端口{DeviceID}已连接".Replace("{DeviceID}", this.DeviceID));
            }
        }
        public void InitAndRun(int netPortId)
        {
            Init(netPortId);
            Run();
        }
        /// <summary>
        /// HasValue is checked outside the lock, so a count set right after the check survives the
        /// reset.
        /// </summary>
        public void Reset()
        {
            if (LastAxleNum.HasValue)
            {
                lock (lockAxle)
                {
                    LastAxleNum = null;
                }
            }
        }
        private void SetAxle(int num)
        {
            try
            {
                LastAxleNum = num;
                LogHelper.Trace("轴重仪接收到数据#" + num);
            }
            catch (Exception ex)
            {
                LogHelper.Error("轴重仪接收数据处理失败#"+num + ex.ToString());
            }
        }
        protected override void OnDataReceived(byte[] data)
        {
            Process(this, data);
        }
        #endregion

        void Process(object sender, byte[] buffer)
        {
            try
            {
                // 格口地磅:{"type":"00","direction":"00","axleNum":"00"}
                var text = Encoding.Default.GetString(buffer);
                LogHelper.Trace($"接收到轴重仪的消息{text}");
                var obj = JObject.Parse(text);
                // Types 0 and 1 pass this check, but only type 0 is handled below; type 1 is
                // dropped without a log.
                if (!int.TryParse(obj["type"].ToString(), out var type)||type<0||type>1)
                {
                    LogHelper.Trace($"收到非轴重消息的数据！{text}");
                    return;
                }
                // 其他类型的直接抛弃
                if (type == 0)
                {
                    if(!int.TryParse(obj["axleNum"].ToString(), out var axleNum))
                    {
                        LogHelper.Trace($"收到非轴重消息的数据！{text}");
                        return ;
                    }
                    // A direction that does not parse is passed on as 0.
                    int.TryParse(obj["direction"].ToString(),out var dir);
                    // 2021/02/05 轴重接收线程修改
                    lock (lockAxle)
                    {
                        LastAxleNum = axleNum;
                    }
                    // Handlers run on the receiving thread and outside the lock.
                    if (OnReceiveAxleNum != null)
                    {
                        AxleEventArgs args = new AxleEventArgs();
                        args.AxleNum = axleNum;
                        args.Direction = dir;
                        OnReceiveAxleNum(this, args);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("轴重仪数据处理异常#" + ex.ToString());
            }
            finally
            {
                // 2021/02/05 轴重接收线程修改
                lock (lockAxle)
                {
                    // Updated after every message, including rejected or failed ones.
                    lastSendTime = DateTime.Now;
                }
            }
        }

        void HeartTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Only reads Enabled; any exception is logged so it does not leave the timer
                // callback.
                _ = Enabled;
            }
            catch (Exception ex)
            {
                LogHelper.Error("轴重仪，心跳定时器异常#" + ex.ToString());
            }
        }

        #endregion
    }
}
