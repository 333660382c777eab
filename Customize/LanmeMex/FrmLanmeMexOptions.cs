/*
 * Passes the LanmeMex singleton and a display text to the shared options editor base form.
 */
using Customize.Comm;

namespace Customize.LanmeMex
{
    /// <summary>
    /// 示例泰国工厂参数设置
    /// </summary>
    public class FrmLanmeMexOptions : OptionsEditForm
    {
        public FrmLanmeMexOptions() : base(LanmeMex.Instance, "示例泰国工厂参数设置")
        {
        }
    }
}
