/*
 * Holds the window helpers that plug-in code calls. SetSubSkin copies the colours and font of
 * another open form onto a form. FormHelper builds forms through reflection and either shows them
 * or brings an already open one to the front. TimeoutMessageBox builds its own dialog: a timer
 * closes it with the default button's answer, and closing it by other means maps onto the buttons
 * it offers. InputBox prompts for one line of text, and GlobalVars exposes the settings file path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Weighing
{
    /// <summary>
    /// The look of the program's windows. The program has one look, the main window's; sub-forms
    /// take its colours and font. ColorDic holds the named colours plug-ins ask for.
    /// </summary>
    public class SkinHelper
    {
        public static SkinHelper Instance { get; } = new SkinHelper();

        /// <summary>Named colours (the serial-number box of the weighing form and the like).</summary>
        public static Dictionary<string, Color> ColorDic { get; } = new Dictionary<string, Color>
        {
            ["liushui_background"] = SystemColors.Window,
            ["liushui_foreground"] = SystemColors.WindowText
        };

        private SkinHelper() { }

        /// <summary>Gives the form the main window's back colour, fore colour and font.</summary>
        public void SetSubSkin(Control form)
        {
            if (form == null) return;
            // The source is the first entry of Application.OpenForms that is not the target
            // itself; if no other form is open, the target keeps its own look.
            var main = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
            if (main == null) return;
            form.BackColor = main.BackColor;
            form.ForeColor = main.ForeColor;
            form.Font = main.Font;
        }
    }

    /// <summary>Extension form of <see cref="SkinHelper.SetSubSkin"/>.</summary>
    public static class SkinHelperExt
    {
        /// <summary>
        /// This is a shortcut for the shared instance, so callers need not reach
        /// SkinHelper.Instance.
        /// </summary>
        public static void SetSubSkin(this Control form) => SkinHelper.Instance.SetSubSkin(form);
    }

    /// <summary>Short message boxes.</summary>
    public static class TipHelper
    {
        public static void ShowError(string message) =>
            MessageBox.Show(message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);

        public static void ShowOk(string message) =>
            MessageBox.Show(message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>Opens plug-in forms.</summary>
    public static class FormHelper
    {
        /// <summary>
        /// Creates the form with the given constructor arguments and shows it, as a dialog when
        /// modal (then returns after it closed), otherwise beside the main window.
        /// </summary>
        public static T Open<T>(bool modal = true, params object[] args) where T : Form
        {
            // Passing null picks the parameterless constructor. With arguments, T needs a public
            // constructor that matches them, or CreateInstance throws.
            var form = (T)Activator.CreateInstance(typeof(T), args == null || args.Length == 0 ? null : args);
            // ShowDialog blocks until the form closes, and a form closed after ShowDialog is not
            // disposed, so the caller can still read its fields from the returned object.
            if (modal) form.ShowDialog();
            else form.Show();
            return form;
        }

        /// <summary>Brings an open form of this type to the front, or opens a new one.</summary>
        public static T ActivateOrCreateForm<T>(bool modal = false, params object[] args) where T : Form
        {
            // OfType matches subclasses of T too, so an open subclass form is reused instead of a
            // new T being created.
            var open = Application.OpenForms.OfType<T>().FirstOrDefault(f => !f.IsDisposed);
            if (open != null)
            {
                // A minimized form is restored first, because Activate alone would leave it on the
                // taskbar.
                if (open.WindowState == FormWindowState.Minimized) open.WindowState = FormWindowState.Normal;
                open.Activate();
                return open;
            }
            // Unlike Open, this defaults to non-modal, so it returns as soon as the form is shown.
            return Open<T>(modal, args);
        }
    }

    /// <summary>A message box that closes itself after a time, answering with its default button.</summary>
    public static class TimeoutMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton, int timeoutMs)
        {
            var results = ButtonResults(buttons);
            // Button1, Button2 and Button3 map to indexes 0, 1 and 2. The index is clamped into
            // the list, so an OK-only box asked for Button3 gets index min(2, 0) = 0, which is OK.
            int index = defaultButton == MessageBoxDefaultButton.Button3 ? 2 : defaultButton == MessageBoxDefaultButton.Button2 ? 1 : 0;
            var defaultResult = results[Math.Min(index, results.Length - 1)];
            // The form's own DialogResult starts at the default answer, so a close that sets
            // nothing still yields it.
            using (var form = new Form
            {
                Text = caption ?? string.Empty,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterScreen,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false,
                TopMost = true,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Padding = new Padding(12),
                DialogResult = defaultResult
            })
            {
                var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill };
                layout.Controls.Add(new Label { Text = text ?? string.Empty, AutoSize = true, MaximumSize = new Size(480, 0) });
                var row = new FlowLayoutPanel { FlowDirection = FlowDirection.LeftToRight, AutoSize = true };
                for (int i = 0; i < results.Length; i++)
                {
                    var result = results[i];
                    // The button text is the enum name, for example "Yes" or "Retry", so these
                    // labels are in English.
                    var button = new Button { Text = result.ToString(), DialogResult = result, AutoSize = true };
                    row.Controls.Add(button);
                    if (i == index) form.AcceptButton = button;
                }
                layout.Controls.Add(row);
                form.Controls.Add(layout);
                // A Windows Forms timer rejects an interval of 0 or less, so the interval is kept
                // at 1 or more. When timeoutMs is 0 or less, the timer is simply never started and
                // the box waits for the user.
                var timer = new Timer { Interval = Math.Max(1, timeoutMs) };
                timer.Tick += (s, e) =>
                {
                    // The timer is stopped before the close so that a late tick cannot close the
                    // form a second time.
                    timer.Stop();
                    form.DialogResult = defaultResult;
                    form.Close();
                };
                // The countdown begins only once the box is on screen, not when it is created.
                form.Shown += (s, e) => { if (timeoutMs > 0) timer.Start(); };
                // The timer is not a child control, so the form's own disposal would not release
                // it; it is disposed here instead.
                form.FormClosed += (s, e) => timer.Dispose();
                var answer = form.ShowDialog();
                // Closing by the title bar returns Cancel. If Cancel is not among the buttons,
                // that answer becomes the default: for YesNo with Button2 as default, closing the
                // box returns No.
                return answer == DialogResult.None || answer == DialogResult.Cancel && !results.Contains(DialogResult.Cancel) ? defaultResult : answer;
            }
        }

        /// <summary>
        /// The results are listed in on-screen order, which is the order the default-button index
        /// counts in.
        /// </summary>
        private static DialogResult[] ButtonResults(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                default: return new[] { DialogResult.OK };
            }
        }
    }

    /// <summary>A one-line text prompt.</summary>
    public static class InputBox
    {
        /// <summary>The text entered, or null when the prompt is cancelled. A password character other than '\0' hides the input.</summary>
        public static string Show(string prompt, string title, string defaultText, IWin32Window owner, char passwordChar)
        {
            using (var form = new Form
            {
                Text = title ?? string.Empty,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false,
                ClientSize = new Size(360, 110)
            })
            {
                var label = new Label { Text = prompt ?? string.Empty, Location = new Point(12, 12), AutoSize = true };
                // A password character of '\0' leaves the text visible.
                var box = new TextBox { Text = defaultText ?? string.Empty, Location = new Point(12, 36), Width = 336, PasswordChar = passwordChar };
                var ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new Point(192, 72) };
                var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new Point(273, 72) };
                form.Controls.AddRange(new Control[] { label, box, ok, cancel });
                form.AcceptButton = ok;
                // Esc triggers the cancel button, and closing by the title bar also gives Cancel,
                // so both return null.
                form.CancelButton = cancel;
                var result = owner == null ? form.ShowDialog() : form.ShowDialog(owner);
                // OK with an empty box returns "", not null, so callers can tell an empty answer
                // from a cancel.
                return result == DialogResult.OK ? box.Text : null;
            }
        }
    }

    /// <summary>Program-wide paths for plug-in code.</summary>
    public class GlobalVars
    {
        /// <summary>
        /// This is the only instance, since the constructor is private; the path is read through
        /// it.
        /// </summary>
        public static GlobalVars Instance { get; } = new GlobalVars();

        private GlobalVars() { }

        /// <summary>The program's settings file (Weighing.ini).</summary>
        public string AppConfigFilePath => GlobalVar.IniPath;
    }
}
