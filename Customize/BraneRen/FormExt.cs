/*
 * Extension helpers for Windows Forms. Esc closes a form. A form's size is read from the app
 * config INI file under its Name and written back when the form closes. A null-or-empty check is
 * provided for sequences. A button handler on FrmOrderSelector reuses that form's double-click
 * path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Weighing;

namespace Customize.BraneRen
{
    /// <summary>
    /// Window and list helpers the BraneRen forms and API service call.
    /// </summary>
    internal static class FormExt
    {
        /// <summary>
        /// Esc 关闭窗口
        /// </summary>
        public static void EscapeToQuit(this Form form)
        {
            // KeyPreview lets the form see key presses before the focused control does, so Esc
            // closes the form whichever control has focus.
            form.KeyPreview = true;
            form.KeyDown += (s, e) =>
            {
                if (e.KeyCode == System.Windows.Forms.Keys.Escape)
                {
                    form.Close();
                }
            };
        }

        /// <summary>
        /// 窗口大小取自程序配置文件 [FormSize] 窗口名=宽,高，关闭时写回
        /// </summary>
        public static void ConfigSizeByIni(this Form form)
        {
            var ini = new IniFile(GlobalVars.Instance.AppConfigFilePath);
            var size = ini.Read("FormSize", form.Name).Split(',');
            // A stored value such as "800,600" gives w=800 and h=600. A missing key, a single
            // part, a non-number or a zero keeps the designer size.
            if (size.Length == 2 && int.TryParse(size[0], out int w) && int.TryParse(size[1], out int h) && w > 0 && h > 0)
            {
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Size = new System.Drawing.Size(w, h);
            }
            form.FormClosed += (s, e) =>
            {
                // Only a normal-state size is written, so closing while maximized or minimized
                // leaves the previously stored size in place.
                if (form.WindowState == FormWindowState.Normal)
                {
                    ini.Write("FormSize", form.Name, form.Width + "," + form.Height);
                }
            };
        }

        /// <summary>
        /// 非空且有元素
        /// </summary>
        public static bool hasData<T>(this IEnumerable<T> items)
        {
            return items != null && items.Any();
        }
    }

    public partial class FrmOrderSelector
    {
        private void OnViewDetailClick(object sender, System.EventArgs e)
        {
            // The View Detail button goes through the grid's double-click handler and passes null
            // for the mouse arguments.
            OnDataViewMouseDoubleClick(sender, null);
        }
    }
}
