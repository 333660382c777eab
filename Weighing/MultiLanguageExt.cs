/*
 * Adds debug-only helpers for collecting translatable text from a form, plus the test that decides
 * which control types carry replaceable text. Because SaveLangDic is marked Conditional("DEBUG"),
 * calls to it disappear from other builds.
 */
namespace Weighing
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// 多语言扩展
    /// </summary>
    public static class MultiLanguageExt
    {
        /// <summary>
        /// 从当前界面搜索可替换文本的控件，迭代收集待替换关键字与文本
        /// </summary>
        /// <param name="container">被迭代的容器</param>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void SaveLangDic(this ContainerControl container)
        {
            var inst = MultiLanguage.Instance;
            if (container != null)
            {
                string fileName = container.GetType().Name;
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // The form's own text is stored under its class name, matching the bare key that
                // Trans uses for the title.
                dic[fileName] = container.Text;

                string key;
                foreach (Control ctl in ControlExt.SubControls(container, false).ToList())
                {
                    key = ctl.Name;
                    if (ctl.IsTextControl())
                    {
                        if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(ctl.Text))
                        {
                            // Control texts are keyed by bare control name with no form prefix;
                            // controls with a blank name or blank text are skipped.
                            dic[ctl.Name] = ctl.Text;
                        }
                        else if (ctl is ToolStrip ts)
                        {
                            foreach (var subCtl in ControlExt.SubMenuItems(ts))
                            {
                                dic[subCtl.Name] = subCtl.Text;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 可替换文本的控件类型
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        internal static bool IsTextControl(this Control b)
        {
            // The "is" tests also match subclasses of these types, so derived buttons or labels
            // count as text controls.
            return b is Label || b is CheckBox || b is RadioButton
                 || b is Button || b is TabPage || b is GroupBox;
        }
    }
}
