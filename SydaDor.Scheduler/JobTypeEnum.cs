using System.ComponentModel;

namespace SydaDor.Scheduler
{
    /// <summary>
    /// Explicit numeric values let stored settings map back to job kinds, so renumbering members
    /// breaks saved jobs; Description text supplies display labels.
    /// </summary>
    public enum JobTypeEnum
    {
        /// <summary>
        /// 程序集
        /// </summary>
        [Description("程序集")]
        Assembly = 0,
        /// <summary>
        /// Http请求
        /// </summary>
        [Description("Http请求")]
        Http = 1,
        /// <summary>
        /// 邮件
        /// </summary>
        [Description("邮件")]
        Email = 2,
        /// <summary>
        /// Mqtt
        /// </summary>
        [Description("Mqtt")]
        Mqtt = 3,
    }
}
