/*
 * Settings dialog for the shared ElleBex instance. It shows the endpoint, key id, secret, reupload
 * switch and reupload interval, then writes them back and persists them when Save is clicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Weighing;
using static System.Collections.Specialized.BitVector32;

namespace Customize.seltelio
{
    public class FormSetting : Form
    {
        private IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private TextBox txtSecrect;
        private TextBox txtKeyId;
        private Label lblKeyId;
        private Label lblBaseApi;
        private TextBox txtBaseApi;
        private Label lblSecrect;
        private Button btnSave;
        private CheckBox chkReupload;
        private Label lblInterval;
        private TextBox txtInterval;

        /// <summary>
        /// Edits act directly on the singleton, so whatever is saved here is what the uploader
        /// reads.
        /// </summary>
        ElleBex customize = ElleBex.Instance;

        public FormSetting()
        {
            InitializeComponent();
        }

        private void FormSetting_Load(object sender, EventArgs e)
        {
            this.txtBaseApi.Text = customize.ApiDomain;

            this.txtKeyId.Text = customize.ApiKeyId;
            this.txtSecrect.Text = customize.ApiSecrect;
            this.chkReupload.Checked=customize.ReuploadEnable;
            this.txtInterval.Text=customize.TimerInterval.ToString();
        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Only the key id and secret are trimmed; the endpoint is stored as typed. All values
            // are written to the singleton before saving, so they stay in memory even if the save
            // below fails.
            customize.ApiDomain = this.txtBaseApi.Text;
          
            customize.ApiKeyId = this.txtKeyId.Text.Trim();
            customize.ApiSecrect = this.txtSecrect.Text.Trim();
            customize.ReuploadEnable = this.chkReupload.Checked;
            customize.TimerInterval = this.txtInterval.Text.ToInt32();

            // The dialog closes only when OptionsHelper.Save reports a positive result. Otherwise
            // it stays open and shows an error box.
            if (OptionsHelper.Save(customize) > 0)
            { // 保存成功
                Close();
            }
            else
            { // 保存失败
                MessageBox.Show("保存失败！");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.txtSecrect = new TextBox();
            this.txtKeyId = new TextBox();
            this.lblKeyId = new Label();
            this.lblBaseApi = new Label();
            this.txtBaseApi = new TextBox();
            this.lblSecrect = new Label();
            this.chkReupload = new CheckBox();
            this.lblInterval = new Label();
            this.txtInterval = new TextBox();
            this.btnSave = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 27.55776F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 72.44224F));
            this.tableLayoutPanel1.Controls.Add(this.txtSecrect, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtKeyId, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblKeyId, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblBaseApi, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtBaseApi, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblSecrect, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.chkReupload, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblInterval, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.txtInterval, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.btnSave, 1, 6);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new Padding(5);
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new Size(536, 315);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // txtSecrect
            // 
            this.txtSecrect.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtSecrect.Location = new Point(152, 94);
            this.txtSecrect.Name = "txtSecrect";
            this.txtSecrect.Size = new Size(376, 21);
            this.txtSecrect.TabIndex = 5;
            // 
            // txtKeyId
            // 
            this.txtKeyId.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtKeyId.Location = new Point(152, 54);
            this.txtKeyId.Name = "txtKeyId";
            this.txtKeyId.Size = new Size(376, 21);
            this.txtKeyId.TabIndex = 4;
            // 
            // lblKeyId
            // 
            this.lblKeyId.Anchor = AnchorStyles.Right;
            this.lblKeyId.AutoSize = true;
            this.lblKeyId.Location = new Point(111, 59);
            this.lblKeyId.Name = "lblKeyId";
            this.lblKeyId.Size = new Size(35, 12);
            this.lblKeyId.TabIndex = 2;
            this.lblKeyId.Text = "KeyId：";
            // 
            // lblBaseApi
            // 
            this.lblBaseApi.Anchor = AnchorStyles.Right;
            this.lblBaseApi.AutoSize = true;
            this.lblBaseApi.Location = new Point(81, 19);
            this.lblBaseApi.Name = "lblBaseApi";
            this.lblBaseApi.Size = new Size(65, 12);
            this.lblBaseApi.TabIndex = 0;
            this.lblBaseApi.Text = "接口地址：";
            // 
            // txtBaseApi
            // 
            this.txtBaseApi.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtBaseApi.Location = new Point(152, 14);
            this.txtBaseApi.Name = "txtBaseApi";
            this.txtBaseApi.Size = new Size(376, 21);
            this.txtBaseApi.TabIndex = 1;
            // 
            // lblSecrect
            // 
            this.lblSecrect.Anchor = AnchorStyles.Right;
            this.lblSecrect.AutoSize = true;
            this.lblSecrect.Location = new Point(117, 99);
            this.lblSecrect.Name = "lblSecrect";
            this.lblSecrect.Size = new Size(29, 12);
            this.lblSecrect.TabIndex = 3;
            this.lblSecrect.Text = "密钥：";
            // 
            // chkReupload
            // 
            this.chkReupload.Anchor = AnchorStyles.Left;
            this.chkReupload.AutoSize = true;
            this.chkReupload.Location = new Point(152, 137);
            this.chkReupload.Name = "chkReupload";
            this.chkReupload.Size = new Size(72, 16);
            this.chkReupload.TabIndex = 7;
            this.chkReupload.Text = "启用补传";
            this.chkReupload.UseVisualStyleBackColor = true;
            // 
            // lblInterval
            // 
            this.lblInterval.Anchor = AnchorStyles.Right;
            this.lblInterval.AutoSize = true;
            this.lblInterval.Location = new Point(75, 179);
            this.lblInterval.Name = "lblInterval";
            this.lblInterval.Size = new Size(71, 12);
            this.lblInterval.TabIndex = 10;
            this.lblInterval.Text = "补传间隔：";
            // 
            // txtInterval
            // 
            this.txtInterval.Anchor = AnchorStyles.Left;
            this.txtInterval.Location = new Point(152, 174);
            this.txtInterval.Name = "txtInterval";
            this.txtInterval.Size = new Size(94, 21);
            this.txtInterval.TabIndex = 11;
            this.txtInterval.TextAlign = HorizontalAlignment.Center;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = AnchorStyles.None;
            this.btnSave.Location = new Point(279, 255);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(121, 45);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // FormSetting
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(536, 315);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FormSetting";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "参数设置";
            this.Load += new EventHandler(this.FormSetting_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
