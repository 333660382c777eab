using System.ComponentModel;
using System.Reflection;

namespace Customize.dalrira
{
    /// <summary>
    /// MES 合重流程中称重记录的状态，Text() 给出写入 weight_information.data_status 的值
    /// </summary>
    public enum MesOrderStatus
    {
        /// <summary>
        /// 待提交：新建的后续记录，等待下一次过磅
        /// </summary>
        [Description("unfinished")]
        ToSubmit,

        /// <summary>
        /// 称重完成
        /// </summary>
        [Description("complete")]
        FinishWeight
    }

    public static class MesOrderStatusExt
    {
        /// <summary>
        /// 状态对应的 data_status 文本
        /// </summary>
        public static string Text(this MesOrderStatus status)
        {
            var field = typeof(MesOrderStatus).GetField(status.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? status.ToString();
        }
    }
}
