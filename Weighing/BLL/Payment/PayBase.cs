namespace Weighing.BLL.Payment
{
    using System.ComponentModel;

    /// <summary>
    /// The pay way.
    /// </summary>
    public enum PayWay
{
        /// <summary>
        /// The default.
        /// </summary>
        [Description("默认")] Default = 0,

        /// <summary>
        /// The ali pay.
        /// </summary>
        [Description("支付宝")] AliPay = 1,
        
        /// <summary>
        /// The we chat pay.
        /// </summary>
        [Description("微信")] WeChatPay = 3,

        /// <summary>
        /// The bai du wallet.
        /// </summary>
        [Description("百度钱包")] BaiDuWallet = 4,

        /// <summary>
        /// The jd wallet.
        /// </summary>
        [Description("京东钱包")] JDWallet = 5,

        /// <summary>
        /// The qq wallet.
        /// </summary>
        [Description("QQ钱包")] QqWallet = 6,
    }

    /// <summary>
    /// The sub pay way.
    /// </summary>
    public enum SubPayWay
    {
        /// <summary>
        /// The wap.
        /// </summary>
        [Description("WAP支付")] WAP = 3,
        
        /// <summary>
        /// The applet.
        /// </summary>
        [Description("小程序支付")] Applet = 4,
    }
}
