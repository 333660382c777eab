using Customize.Comm;

namespace Customize.MellaVik
{
    /// <summary>
    /// 濮阳中汇一卡通参数设置
    /// </summary>
    public class MellaVikForm : OptionsEditForm
    {
        public MellaVikForm() : base(MellaVik.Instance, "一卡通参数设置")
        {
        }
    }
}
