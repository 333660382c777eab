/*
 * Passes the RalveLor singleton and a display text to the shared options editor base form.
 */
using Customize.Comm;

namespace Customize.RalveLor
{
    /// <summary>
    /// 中控供应链参数设置
    /// </summary>
    public class RalveLorForm : OptionsEditForm
    {
        public RalveLorForm() : base(RalveLor.Instance, "中控供应链参数设置")
        {
        }
    }
}
