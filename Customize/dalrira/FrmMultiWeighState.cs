/*
 * Shows a small fixed dialog with two buttons. Each button stores its MultiWeighState in
 * WeighState and closes the dialog with OK. Closing the window any other way leaves WeighState at
 * Unknown, and ShowDialog does not return OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Weighing;

namespace Customize
{
    /// <summary>
    /// 选择本车合重过磅状态的对话框；关闭而未选择时为 Unknown
    /// </summary>
    public class FrmMultiWeighState : Form
    {
        private readonly Button btnComplete = new Button();
        private readonly Button btnUnknown = new Button();

        /// <summary>
        /// 选择的状态
        /// </summary>
        public MultiWeighState WeighState { get; private set; } = MultiWeighState.Unknown;

        public FrmMultiWeighState()
        {
            Text = "过磅状态";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(300, 90);

            btnComplete.Text = "合重完成";
            btnComplete.SetBounds(20, 25, 120, 40);
            btnComplete.Click += (s, e) => Choose(MultiWeighState.Complete);

            btnUnknown.Text = "普通过磅";
            btnUnknown.SetBounds(160, 25, 120, 40);
            // Both this button and closing the window leave Unknown, so callers tell the two apart
            // only by the dialog result.
            btnUnknown.Click += (s, e) => Choose(MultiWeighState.Unknown);

            Controls.Add(btnComplete);
            Controls.Add(btnUnknown);
        }

        private void Choose(MultiWeighState state)
        {
            WeighState = state;
            // For a modal form, setting DialogResult already closes it. Close also covers the case
            // where the form was opened with Show.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
