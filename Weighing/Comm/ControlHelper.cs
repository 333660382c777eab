/*
 * Reads named text values that a control keeps in its Tag as a dictionary.
 */
using System.Collections;
using System.Windows.Forms;

namespace Weighing
{
    /// <summary>
    /// 读取挂在控件上的命名值（控件 Tag 为字典时按键取值）
    /// </summary>
    public class ControlHelper
    {
        public static readonly ControlHelper Instance = new ControlHelper();

        private ControlHelper()
        {
        }

        /// <summary>
        /// 控件上键为 key 的值的文本；控件为空、Tag 不是字典或没有该键时返回空串
        /// </summary>
        public string Read(Control control, string key)
        {
            if (control == null || key == null) return string.Empty;
            // Tag is read through Invoke when called off the UI thread, because WinForms controls
            // belong to their creating thread.
            object tag = control.InvokeRequired ? control.Invoke(new System.Func<object>(() => control.Tag)) : control.Tag;
            return (tag as IDictionary)?[key]?.ToString() ?? string.Empty;
        }
    }
}
