/*
 * Card-reader base built on the port device. Subclasses parse the received bytes and report a card
 * number, which is logged and then raised through two events carrying the same number.
 */
using System;

namespace Weighing
{
    /// <summary>
    /// 读卡事件参数
    /// </summary>
    public class CardIDventArgs : EventArgs
    {
        public string CardID { get; set; }
    }

    /// <summary>
    /// 读卡器基类：端口由 PortDevice 打开，子类解析数据后调用 RaiseCardIDReceivedEvent。
    /// </summary>
    public abstract class RFIDReader : PortDevice
    {
        protected RFIDReader() { }

        /// <summary>读到卡号</summary>
        public event EventHandler<CardIDventArgs> CardIDReceived;

        /// <summary>读到卡号（sender, 卡号）</summary>
        public event EventHandler<string> Received;

        /// <summary>
        /// 发送读卡指令；默认无指令（主动上报卡号的读卡器）。
        /// </summary>
        public virtual void ReadCard()
        {
        }

        protected void RaiseCardIDReceivedEvent(string id)
        {
            LogHelper.Trace($"读卡器{DeviceID}读到卡号:{id}");
            // CardIDReceived fires before Received, and each is skipped when it has no
            // subscribers.
            CardIDReceived?.Invoke(this, new CardIDventArgs { CardID = id });
            Received?.Invoke(this, id);
        }
    }
}
