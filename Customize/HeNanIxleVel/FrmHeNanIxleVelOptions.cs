/*
 * Shows a dialog that, on Load, fills the text box from the shared customizer singleton and, on
 * save, writes the edited address back into that same instance before persisting it through
 * OptionsHelper.Save. Cancel closes the dialog without touching the instance.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Weighing;

namespace Customize.HeNanIxleVel
{
    /// <summary>
    /// Settings dialog for the customer service address; edits the shared HeNanIxleVel instance,
    /// so a saved value is what AfterCardReceived posts to.
    /// </summary>
    public class FrmHeNanIxleVelOptions : Form
    {
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Button yesButton;
        private Button noButton;
        private Label lblUrl;
        private TextBox textBoxUrl;

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lblUrl = new Label();
            this.yesButton = new Button();
            this.noButton = new Button();
            this.textBoxUrl = new TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35.42601f));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 64.57399f));
            this.tableLayoutPanel1.Controls.Add(this.lblUrl, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxUrl, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.noButton, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.yesButton, 1, 5);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new Padding(10);
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(466, 315);
            this.tableLayoutPanel1.TabIndex = 0;
            this.lblUrl.Anchor = AnchorStyles.Right;
            this.lblUrl.AutoSize = true;
            this.lblUrl.Location = new System.Drawing.Point(112, 64);
            this.lblUrl.Name = "lblIxleVelUrl";
            this.lblUrl.Size = new System.Drawing.Size(53, 12);
            this.lblUrl.TabIndex = 4;
            this.lblUrl.Text = "示例客户接口";
            this.yesButton.Anchor = AnchorStyles.None;
            this.yesButton.Location = new System.Drawing.Point(262, 213);
            this.yesButton.Name = "yesButton";
            this.yesButton.Size = new System.Drawing.Size(99, 34);
            this.yesButton.TabIndex = 1;
            this.yesButton.Text = "保存(&Y)";
            this.yesButton.UseVisualStyleBackColor = true;
            this.yesButton.Click += new EventHandler(this.yesButton_Click);
            this.noButton.Anchor = AnchorStyles.None;
            this.noButton.Location = new System.Drawing.Point(262, 260);
            this.noButton.Name = "noButton";
            this.noButton.Size = new System.Drawing.Size(99, 35);
            this.noButton.TabIndex = 2;
            this.noButton.Text = "取消(&C)";
            this.noButton.UseVisualStyleBackColor = true;
            this.noButton.Click += new EventHandler(this.noButton_Click);
            this.textBoxUrl.Anchor = AnchorStyles.Left;
            this.textBoxUrl.Location = new System.Drawing.Point(171, 59);
            this.textBoxUrl.Name = "textBoxIxleVelUrl";
            this.textBoxUrl.Size = new System.Drawing.Size(282, 21);
            this.textBoxUrl.TabIndex = 24;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(466, 315);
            base.Controls.Add(this.tableLayoutPanel1);
            base.Name = "FrmHeNanIxleVelOptions";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "示例公司选项";
            base.Load += new EventHandler(this.FrmOptions_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Holds the singleton reference itself, so an edit made here is seen by every other caller
        /// of HeNanIxleVel.Instance.
        /// </summary>
        private HeNanIxleVel customizer = HeNanIxleVel.Instance;

        public FrmHeNanIxleVelOptions()
        {
            this.InitializeComponent();
        }

        private void FrmOptions_Load(object sender, EventArgs e)
        {
            this.textBoxUrl.Text = this.customizer.IxleVelUrl;
        }

        private void yesButton_Click(object sender, EventArgs e)
        {
            // The instance is updated before Save runs, so after a failed save the new address
            // still stays in memory for the rest of the session.
            this.customizer.IxleVelUrl = this.textBoxUrl.Text;
            int num = OptionsHelper.Save(this.customizer);
            // Save returns a count of saved parameters, and zero or less counts as failure. The
            // dialog then stays open so the user can retry or cancel.
            if (num > 0)
            {
                MessageBox.Show($"成功保存{num}个系统参数");
                this.Close();
            }
            else
            {
                MessageBox.Show("系统参数保存失败");
            }
        }

        private void noButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
