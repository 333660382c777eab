/*
 * Shows a modal confirmation box on the owner's UI thread and returns the button chosen: Yes for
 * continue, No for cancel, and Cancel if the window is closed another way.
 */
using System;
using System.Windows.Forms;

namespace Customize.alvenor
{
    public partial class FormDialog : Form
    {
        public FormDialog()
        {
            InitializeComponent();

            this.Icon = System.Drawing.SystemIcons.Warning;

            Weighing.SkinHelperExt.SetSubSkin(this);
        }

        private void BtnCancel_Click(Object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
        }

        private void BtnOK_Click(Object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
        }

        public static DialogResult Show(Form owner, String msg, String title)
        {
            // Invoke blocks the caller until the dialog closes, so Show can be called from a
            // worker thread; owner must already have a window handle.
            return (DialogResult)owner.Invoke(new Func<DialogResult>(() =>
            {
                var f = new FormDialog
                {
                    lblMessage = { Text = msg },
                    Text = title,
                };
                var ret = f.ShowDialog(owner);
                return ret;
            }));
        }
    }
}
