namespace Customize.DorleRix
{
    partial class FrmDorleRixOptions
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblApiDomain;
        private System.Windows.Forms.TextBox txtApiDomain;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblApiClientId;
        private System.Windows.Forms.TextBox txtApiClientId;
        private System.Windows.Forms.CheckBox chkReuploadEnable;
        private System.Windows.Forms.Button btnGetToken;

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
            this.lblApiDomain = new System.Windows.Forms.Label();
            this.txtApiDomain = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblApiClientId = new System.Windows.Forms.Label();
            this.txtApiClientId = new System.Windows.Forms.TextBox();
            this.chkReuploadEnable = new System.Windows.Forms.CheckBox();
            this.btnGetToken = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblApiDomain
            // 
            this.lblApiDomain.AutoSize = true;
            this.lblApiDomain.Location = new System.Drawing.Point(39, 81);
            this.lblApiDomain.Name = "lblApiDomain";
            this.lblApiDomain.Size = new System.Drawing.Size(83, 12);
            this.lblApiDomain.TabIndex = 0;
            this.lblApiDomain.Text = "接口地址：";
            // 
            // txtApiDomain
            // 
            this.txtApiDomain.Location = new System.Drawing.Point(136, 77);
            this.txtApiDomain.Name = "txtApiDomain";
            this.txtApiDomain.Size = new System.Drawing.Size(276, 21);
            this.txtApiDomain.TabIndex = 1;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(72, 283);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(94, 34);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(318, 283);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(94, 34);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblApiClientId
            // 
            this.lblApiClientId.AutoSize = true;
            this.lblApiClientId.Location = new System.Drawing.Point(39, 121);
            this.lblApiClientId.Name = "lblApiClientId";
            this.lblApiClientId.Size = new System.Drawing.Size(53, 12);
            this.lblApiClientId.TabIndex = 4;
            this.lblApiClientId.Text = "客户端ID：";
            // 
            // txtApiClientId
            // 
            this.txtApiClientId.Location = new System.Drawing.Point(136, 117);
            this.txtApiClientId.Name = "txtApiClientId";
            this.txtApiClientId.Size = new System.Drawing.Size(276, 21);
            this.txtApiClientId.TabIndex = 5;
            // 
            // chkReuploadEnable
            // 
            this.chkReuploadEnable.AutoSize = true;
            this.chkReuploadEnable.Location = new System.Drawing.Point(41, 30);
            this.chkReuploadEnable.Name = "chkReuploadEnable";
            this.chkReuploadEnable.Size = new System.Drawing.Size(72, 16);
            this.chkReuploadEnable.TabIndex = 8;
            this.chkReuploadEnable.Text = "启用重传";
            this.chkReuploadEnable.UseVisualStyleBackColor = true;
            // 
            // btnGetToken
            // 
            this.btnGetToken.Location = new System.Drawing.Point(72, 196);
            this.btnGetToken.Name = "btnGetToken";
            this.btnGetToken.Size = new System.Drawing.Size(94, 34);
            this.btnGetToken.TabIndex = 9;
            this.btnGetToken.Text = "获取令牌";
            this.btnGetToken.UseVisualStyleBackColor = true;
            this.btnGetToken.Click += new System.EventHandler(this.btnGetToken_Click);
            // 
            // FrmDorleRixOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(541, 403);
            this.Controls.Add(this.btnGetToken);
            this.Controls.Add(this.chkReuploadEnable);
            this.Controls.Add(this.txtApiClientId);
            this.Controls.Add(this.lblApiClientId);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtApiDomain);
            this.Controls.Add(this.lblApiDomain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDorleRixOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "参数设置";
            this.Load += new System.EventHandler(this.FrmDorleRixOptions_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
