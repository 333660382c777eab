namespace Customize.广交物流
{
    partial class FormSetting
    {
        private System.ComponentModel.IContainer components = null;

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
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblApiDomain = new System.Windows.Forms.Label();
            this.txtApiDomain = new System.Windows.Forms.TextBox();
            this.txtApiUser = new System.Windows.Forms.TextBox();
            this.lblApiUser = new System.Windows.Forms.Label();
            this.lblTimerInterval = new System.Windows.Forms.Label();
            this.txtTimerInterval = new System.Windows.Forms.TextBox();
            this.chkIsUploadWeight = new System.Windows.Forms.CheckBox();
            this.chkIsDownloadWeight = new System.Windows.Forms.CheckBox();
            this.lblApiPassword = new System.Windows.Forms.Label();
            this.txtApiPassword = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 4;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpMain.Controls.Add(this.lblApiDomain, 0, 0);
            this.tlpMain.Controls.Add(this.txtApiDomain, 1, 0);
            this.tlpMain.Controls.Add(this.txtApiUser, 1, 1);
            this.tlpMain.Controls.Add(this.lblApiUser, 0, 1);
            this.tlpMain.Controls.Add(this.lblTimerInterval, 0, 4);
            this.tlpMain.Controls.Add(this.txtTimerInterval, 1, 4);
            this.tlpMain.Controls.Add(this.chkIsUploadWeight, 1, 3);
            this.tlpMain.Controls.Add(this.chkIsDownloadWeight, 2, 3);
            this.tlpMain.Controls.Add(this.lblApiPassword, 0, 2);
            this.tlpMain.Controls.Add(this.txtApiPassword, 1, 2);
            this.tlpMain.Controls.Add(this.btnSave, 2, 6);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(10, 10);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 7;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpMain.Size = new System.Drawing.Size(543, 341);
            this.tlpMain.TabIndex = 0;
            // 
            // lblApiDomain
            // 
            this.lblApiDomain.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblApiDomain.AutoSize = true;
            this.lblApiDomain.Location = new System.Drawing.Point(58, 10);
            this.lblApiDomain.Name = "lblApiDomain";
            this.lblApiDomain.Size = new System.Drawing.Size(74, 19);
            this.lblApiDomain.TabIndex = 2;
            this.lblApiDomain.Text = "接口域名：";
            // 
            // txtApiDomain
            // 
            this.txtApiDomain.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tlpMain.SetColumnSpan(this.txtApiDomain, 3);
            this.txtApiDomain.Location = new System.Drawing.Point(138, 7);
            this.txtApiDomain.Name = "txtApiDomain";
            this.txtApiDomain.Size = new System.Drawing.Size(402, 25);
            this.txtApiDomain.TabIndex = 3;
            // 
            // txtApiUser
            // 
            this.txtApiUser.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtApiUser.Location = new System.Drawing.Point(138, 47);
            this.txtApiUser.Name = "txtApiUser";
            this.txtApiUser.Size = new System.Drawing.Size(129, 25);
            this.txtApiUser.TabIndex = 4;
            // 
            // lblApiUser
            // 
            this.lblApiUser.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblApiUser.AutoSize = true;
            this.lblApiUser.Location = new System.Drawing.Point(84, 50);
            this.lblApiUser.Name = "lblApiUser";
            this.lblApiUser.Size = new System.Drawing.Size(48, 19);
            this.lblApiUser.TabIndex = 6;
            this.lblApiUser.Text = "账  号:";
            // 
            // lblTimerInterval
            // 
            this.lblTimerInterval.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblTimerInterval.AutoSize = true;
            this.lblTimerInterval.Location = new System.Drawing.Point(52, 170);
            this.lblTimerInterval.Name = "lblTimerInterval";
            this.lblTimerInterval.Size = new System.Drawing.Size(80, 19);
            this.lblTimerInterval.TabIndex = 11;
            this.lblTimerInterval.Text = "定时间隔(ms)：";
            // 
            // txtTimerInterval
            // 
            this.txtTimerInterval.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtTimerInterval.Location = new System.Drawing.Point(138, 167);
            this.txtTimerInterval.Name = "txtTimerInterval";
            this.txtTimerInterval.Size = new System.Drawing.Size(129, 25);
            this.txtTimerInterval.TabIndex = 12;
            this.txtTimerInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // chkIsUploadWeight
            // 
            this.chkIsUploadWeight.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkIsUploadWeight.AutoSize = true;
            this.chkIsUploadWeight.Location = new System.Drawing.Point(138, 128);
            this.chkIsUploadWeight.Name = "chkIsUploadWeight";
            this.chkIsUploadWeight.Size = new System.Drawing.Size(106, 23);
            this.chkIsUploadWeight.TabIndex = 5;
            this.chkIsUploadWeight.Text = "上传间称信息";
            this.chkIsUploadWeight.UseVisualStyleBackColor = true;
            // 
            // chkIsDownloadWeight
            // 
            this.chkIsDownloadWeight.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkIsDownloadWeight.AutoSize = true;
            this.chkIsDownloadWeight.Location = new System.Drawing.Point(273, 128);
            this.chkIsDownloadWeight.Name = "chkIsDownloadWeight";
            this.chkIsDownloadWeight.Size = new System.Drawing.Size(106, 23);
            this.chkIsDownloadWeight.TabIndex = 10;
            this.chkIsDownloadWeight.Text = "下载车辆计划";
            this.chkIsDownloadWeight.UseVisualStyleBackColor = true;
            // 
            // lblApiPassword
            // 
            this.lblApiPassword.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblApiPassword.AutoSize = true;
            this.lblApiPassword.Location = new System.Drawing.Point(97, 90);
            this.lblApiPassword.Name = "lblApiPassword";
            this.lblApiPassword.Size = new System.Drawing.Size(35, 19);
            this.lblApiPassword.TabIndex = 7;
            this.lblApiPassword.Text = "密码:";
            // 
            // txtApiPassword
            // 
            this.txtApiPassword.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtApiPassword.Location = new System.Drawing.Point(138, 87);
            this.txtApiPassword.Name = "txtApiPassword";
            this.txtApiPassword.PasswordChar = '*';
            this.txtApiPassword.Size = new System.Drawing.Size(129, 25);
            this.txtApiPassword.TabIndex = 8;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSave.Location = new System.Drawing.Point(287, 273);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 35);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "保 存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // FormSetting
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(563, 361);
            this.Controls.Add(this.tlpMain);
            this.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "FormSetting";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "设 置";
            this.Load += new System.EventHandler(this.FormSetting_Load);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblApiDomain;
        private System.Windows.Forms.TextBox txtApiDomain;
        private System.Windows.Forms.TextBox txtApiUser;
        private System.Windows.Forms.CheckBox chkIsUploadWeight;
        private System.Windows.Forms.Label lblApiUser;
        private System.Windows.Forms.Label lblApiPassword;
        private System.Windows.Forms.TextBox txtApiPassword;
        private System.Windows.Forms.Label lblTimerInterval;
        private System.Windows.Forms.TextBox txtTimerInterval;
        private System.Windows.Forms.CheckBox chkIsDownloadWeight;
    }
}
