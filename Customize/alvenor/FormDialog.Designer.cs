using System;
using System.Windows.Forms;
using System.Drawing;

namespace Customize.alvenor
{
    public partial class FormDialog
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tlp = new TableLayoutPanel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lblMessage = new Label();
            this.tlp_Cancel = new TableLayoutPanel();
            this.tlp.SuspendLayout();
            this.tlp_Cancel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlp
            // 
            this.tlp.ColumnCount = 1;
            this.tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlp.Controls.Add(this.lblMessage, 0, 0);
            this.tlp.Dock = DockStyle.Fill;
            this.tlp.Location = new Point(0, 0);
            this.tlp.Name = "tlp";
            this.tlp.RowCount = 1;
            this.tlp.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlp.Size = new Size(364, 146);
            this.tlp.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.None;
            this.btnOK.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(134)));
            this.btnOK.Location = new Point(46, 15);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(90, 35);
            this.btnOK.TabIndex = 0;
            this.btnOK.TabStop = false;
            this.btnOK.Text = "继续(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.BtnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.None;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(134)));
            this.btnCancel.Location = new Point(228, 15);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(90, 35);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.BtnCancel_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = AnchorStyles.Left;
            this.lblMessage.AutoSize = true;
            this.lblMessage.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(134)));
            this.lblMessage.ForeColor = System.Drawing.Color.Red;
            this.lblMessage.Location = new Point(3, 63);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(64, 19);
            this.lblMessage.TabIndex = 1;
            this.lblMessage.Text = "重量为负是否继续读取";
            // 
            // tlp_Cancel
            // 
            this.tlp_Cancel.ColumnCount = 2;
            this.tlp_Cancel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlp_Cancel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlp_Cancel.Controls.Add(this.btnOK, 0, 0);
            this.tlp_Cancel.Controls.Add(this.btnCancel, 1, 0);
            this.tlp_Cancel.Dock = DockStyle.Bottom;
            this.tlp_Cancel.Location = new Point(0, 146);
            this.tlp_Cancel.Margin = new System.Windows.Forms.Padding(0);
            this.tlp_Cancel.Name = "tlp_Cancel";
            this.tlp_Cancel.RowCount = 1;
            this.tlp_Cancel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tlp_Cancel.Size = new Size(364, 65);
            this.tlp_Cancel.TabIndex = 2;
            // 
            // FormDialog
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(364, 211);
            this.Controls.Add(this.tlp);
            this.Controls.Add(this.tlp_Cancel);
            this.Font = new Font("Microsoft Sans Serif", 12F);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FormDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "确认";
            this.tlp.ResumeLayout(false);
            this.tlp.PerformLayout();
            this.tlp_Cancel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private TableLayoutPanel tlp;
        private Button btnCancel;
        private Button btnOK;
        private Label lblMessage;
        private TableLayoutPanel tlp_Cancel;
    }
}
