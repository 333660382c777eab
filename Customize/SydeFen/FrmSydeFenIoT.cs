/*
 * Settings dialog that edits the shared SydeFenIoT instance: Load copies its domain, app id,
 * secret, resend flag and upload interval into the controls, and Save writes them back. After
 * writing back, it persists them through SaveDBOptions and reports the returned row count. Cancel
 * only closes the form, so values already saved stay as they are.
 */
using Weighing;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Customize.SydeFen
{
    public class FrmSydeFenIoT : Form
    {
        private IContainer components = null;

        private TableLayoutPanel tableLayoutPanel1;
        private TextBox txtSecrect;
        private TextBox txtAppId;
        private Label lblAppId;
        private Label lblDomain;
        private TextBox txtDomain;
        private Label lblSecrect;
        private Button btnCancel;
        private TableLayoutPanel tableLayoutPanel2;
        private Button btnSave;
        private CheckBox chkResendEnable;
        private Label lblInterval;
        private TextBox txtInterval;
        /// <summary>
        /// Edits go straight into the shared singleton, so other users of SydeFenIoT see the values
        /// before SaveDBOptions persists them.
        /// </summary>
        SydeFenIoT _api = SydeFenIoT.Instance;
        public FrmSydeFenIoT()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs after InitializeComponent wires this handler, so every control exists when the
        /// current singleton values are copied in.
        /// </summary>
        private void FrmSydeFenIoT_Load(object sender, EventArgs e)
        {
            txtDomain.Text = _api.ApiDomain;
            txtAppId.Text = _api.ApiAppId;
            txtSecrect.Text = _api.ApiSecrect;

            chkResendEnable.Checked = _api.ReuploadEnable;
            txtInterval.Text = _api.UploadInterval.ToString();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            _api.ApiDomain = txtDomain.Text.Trim().Trim('/');
            _api.ApiAppId = txtAppId.Text.Trim();
            _api.ApiSecrect = txtSecrect.Text.Trim();
            _api.ReuploadEnable = chkResendEnable.Checked;
            _api.UploadInterval = txtInterval.Text.ToInt32(10);
            // Success is judged only by a positive affected-row count, so a save that changes zero
            // rows is reported as a failure.
            var r = _api.SaveDBOptions();
            if (r > 0)
            {
                MessageBox.Show($"参数保存成功！影响行数={r}。");
            }
            else
            {
                MessageBox.Show("参数保存失败！");
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        #region WinForm

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region 界面代码
        /// <summary>
        /// Two-column grid with right-anchored labels in column 0 and inputs in column 1. The
        /// checkbox sits in row 3, the interval in row 4, and the Save/Cancel panel in row 6,
        /// spanning both columns.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txtSecrect = new System.Windows.Forms.TextBox();
            this.txtAppId = new System.Windows.Forms.TextBox();
            this.lblAppId = new System.Windows.Forms.Label();
            this.lblDomain = new System.Windows.Forms.Label();
            this.txtDomain = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblSecrect = new System.Windows.Forms.Label();
            this.chkResendEnable = new System.Windows.Forms.CheckBox();
            this.lblInterval = new System.Windows.Forms.Label();
            this.txtInterval = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 27.55776F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 72.44224F));
            this.tableLayoutPanel1.Controls.Add(this.txtSecrect, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtAppId, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblAppId, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblDomain, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtDomain, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblSecrect, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.chkResendEnable, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblInterval, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.txtInterval, 1, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(5);
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(536, 315);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // txtSecrect
            // 
            this.txtSecrect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSecrect.Location = new System.Drawing.Point(152, 94);
            this.txtSecrect.Name = "txtSecrect";
            this.txtSecrect.Size = new System.Drawing.Size(376, 21);
            this.txtSecrect.TabIndex = 5;
            // 
            // txtAppId
            // 
            this.txtAppId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAppId.Location = new System.Drawing.Point(152, 54);
            this.txtAppId.Name = "txtAppId";
            this.txtAppId.Size = new System.Drawing.Size(376, 21);
            this.txtAppId.TabIndex = 4;
            // 
            // lblAppId
            // 
            this.lblAppId.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblAppId.AutoSize = true;
            this.lblAppId.Location = new System.Drawing.Point(111, 59);
            this.lblAppId.Name = "lblAppId";
            this.lblAppId.Size = new System.Drawing.Size(35, 12);
            this.lblAppId.TabIndex = 2;
            this.lblAppId.Text = "AppId";
            // 
            // lblDomain
            // 
            this.lblDomain.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new System.Drawing.Point(81, 19);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new System.Drawing.Size(65, 12);
            this.lblDomain.TabIndex = 0;
            this.lblDomain.Text = "请求域名：";
            // 
            // txtDomain
            // 
            this.txtDomain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDomain.Location = new System.Drawing.Point(152, 14);
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.Size = new System.Drawing.Size(376, 21);
            this.txtDomain.TabIndex = 1;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.Controls.Add(this.btnCancel, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnSave, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(5, 245);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(526, 65);
            this.tableLayoutPanel2.TabIndex = 8;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnCancel.Location = new System.Drawing.Point(377, 10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(121, 45);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取    消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSave.Location = new System.Drawing.Point(202, 10);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(121, 45);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "保    存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblSecrect
            // 
            this.lblSecrect.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblSecrect.AutoSize = true;
            this.lblSecrect.Location = new System.Drawing.Point(117, 99);
            this.lblSecrect.Name = "lblSecrect";
            this.lblSecrect.Size = new System.Drawing.Size(29, 12);
            this.lblSecrect.TabIndex = 3;
            this.lblSecrect.Text = "秘钥";
            // 
            // chkResendEnable
            // 
            this.chkResendEnable.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkResendEnable.AutoSize = true;
            this.chkResendEnable.Location = new System.Drawing.Point(152, 137);
            this.chkResendEnable.Name = "chkResendEnable";
            this.chkResendEnable.Size = new System.Drawing.Size(72, 16);
            this.chkResendEnable.TabIndex = 9;
            this.chkResendEnable.Text = "异常重发";
            this.chkResendEnable.UseVisualStyleBackColor = true;
            // 
            // lblInterval
            // 
            this.lblInterval.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblInterval.AutoSize = true;
            this.lblInterval.Location = new System.Drawing.Point(75, 179);
            this.lblInterval.Name = "lblInterval";
            this.lblInterval.Size = new System.Drawing.Size(71, 12);
            this.lblInterval.TabIndex = 11;
            this.lblInterval.Text = "定时上传(秒)";
            // 
            // txtInterval
            // 
            this.txtInterval.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtInterval.Location = new System.Drawing.Point(152, 174);
            this.txtInterval.Name = "txtInterval";
            this.txtInterval.Size = new System.Drawing.Size(94, 21);
            this.txtInterval.TabIndex = 12;
            this.txtInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // FrmSydeFenIoT
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(536, 315);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FrmSydeFenIoT";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "河南久鼎接口参数";
            this.Load += new System.EventHandler(this.FrmSydeFenIoT_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }


}
