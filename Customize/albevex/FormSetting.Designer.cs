namespace Customize.albevex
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

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txtpwd = new System.Windows.Forms.TextBox();
            this.txt_uname = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblCreditCode = new System.Windows.Forms.Label();
            this.lblApiWeightUpload = new System.Windows.Forms.Label();
            this.txtCreditCode = new System.Windows.Forms.TextBox();
            this.txtApiWeightUpload = new System.Windows.Forms.TextBox();
            this.lblApiDomain = new System.Windows.Forms.Label();
            this.txtApiDomain = new System.Windows.Forms.TextBox();
            this.lblApiLogin = new System.Windows.Forms.Label();
            this.txtApiLogin = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.txtpwd, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.txt_uname, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblPassword, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.lblUserName, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblCreditCode, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblApiWeightUpload, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtCreditCode, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtApiWeightUpload, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblApiDomain, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtApiDomain, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblApiLogin, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtApiLogin, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnSave, 1, 6);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 51F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(445, 262);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // txtpwd
            // 
            this.txtpwd.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtpwd.Location = new System.Drawing.Point(134, 180);
            this.txtpwd.Name = "txtpwd";
            this.txtpwd.Size = new System.Drawing.Size(302, 21);
            this.txtpwd.TabIndex = 42;
            // 
            // txt_uname
            // 
            this.txt_uname.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txt_uname.Location = new System.Drawing.Point(134, 135);
            this.txt_uname.Name = "txt_uname";
            this.txt_uname.Size = new System.Drawing.Size(302, 21);
            this.txt_uname.TabIndex = 41;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSave.Location = new System.Drawing.Point(243, 224);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 30);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.OnSaveClick);
            // 
            // lblPassword
            // 
            this.lblPassword.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(75, 184);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(53, 12);
            this.lblPassword.TabIndex = 36;
            this.lblPassword.Text = "密    码：";
            // 
            // lblUserName
            // 
            this.lblUserName.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(75, 140);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(53, 12);
            this.lblUserName.TabIndex = 35;
            this.lblUserName.Text = "用户名：";
            // 
            // lblCreditCode
            // 
            this.lblCreditCode.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblCreditCode.AutoSize = true;
            this.lblCreditCode.Location = new System.Drawing.Point(3, 106);
            this.lblCreditCode.Name = "lblCreditCode";
            this.lblCreditCode.Size = new System.Drawing.Size(125, 12);
            this.lblCreditCode.TabIndex = 34;
            this.lblCreditCode.Text = "统一社会信用代码：";
            // 
            // lblApiWeightUpload
            // 
            this.lblApiWeightUpload.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblApiWeightUpload.AutoSize = true;
            this.lblApiWeightUpload.Location = new System.Drawing.Point(51, 74);
            this.lblApiWeightUpload.Name = "lblApiWeightUpload";
            this.lblApiWeightUpload.Size = new System.Drawing.Size(77, 12);
            this.lblApiWeightUpload.TabIndex = 33;
            this.lblApiWeightUpload.Text = "称重上传接口：";
            // 
            // txtCreditCode
            // 
            this.txtCreditCode.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtCreditCode.Location = new System.Drawing.Point(134, 101);
            this.txtCreditCode.Name = "txtCreditCode";
            this.txtCreditCode.Size = new System.Drawing.Size(302, 21);
            this.txtCreditCode.TabIndex = 32;
            // 
            // txtApiWeightUpload
            // 
            this.txtApiWeightUpload.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtApiWeightUpload.Location = new System.Drawing.Point(134, 70);
            this.txtApiWeightUpload.Name = "txtApiWeightUpload";
            this.txtApiWeightUpload.Size = new System.Drawing.Size(302, 21);
            this.txtApiWeightUpload.TabIndex = 31;
            // 
            // lblApiDomain
            // 
            this.lblApiDomain.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblApiDomain.AutoSize = true;
            this.lblApiDomain.Location = new System.Drawing.Point(63, 11);
            this.lblApiDomain.Name = "lblApiDomain";
            this.lblApiDomain.Size = new System.Drawing.Size(65, 12);
            this.lblApiDomain.TabIndex = 0;
            this.lblApiDomain.Text = "接口地址：";
            // 
            // txtApiDomain
            // 
            this.txtApiDomain.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtApiDomain.Location = new System.Drawing.Point(134, 6);
            this.txtApiDomain.Name = "txtApiDomain";
            this.txtApiDomain.Size = new System.Drawing.Size(302, 21);
            this.txtApiDomain.TabIndex = 4;
            // 
            // lblApiLogin
            // 
            this.lblApiLogin.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblApiLogin.AutoSize = true;
            this.lblApiLogin.Location = new System.Drawing.Point(75, 43);
            this.lblApiLogin.Name = "lblApiLogin";
            this.lblApiLogin.Size = new System.Drawing.Size(53, 12);
            this.lblApiLogin.TabIndex = 20;
            this.lblApiLogin.Text = "登录接口：";
            // 
            // txtApiLogin
            // 
            this.txtApiLogin.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtApiLogin.Location = new System.Drawing.Point(134, 38);
            this.txtApiLogin.Name = "txtApiLogin";
            this.txtApiLogin.Size = new System.Drawing.Size(302, 21);
            this.txtApiLogin.TabIndex = 24;
            // 
            // FormSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(445, 262);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FormSetting";
            this.Text = "参数设置";
            this.Load += new System.EventHandler(this.FormSetting_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblCreditCode;
        private System.Windows.Forms.Label lblApiWeightUpload;
        private System.Windows.Forms.TextBox txtCreditCode;
        private System.Windows.Forms.TextBox txtApiWeightUpload;
        private System.Windows.Forms.Label lblApiDomain;
        private System.Windows.Forms.TextBox txtApiDomain;
        private System.Windows.Forms.Label lblApiLogin;
        private System.Windows.Forms.TextBox txtApiLogin;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox txtpwd;
        private System.Windows.Forms.TextBox txt_uname;
        private System.Windows.Forms.Button btnSave;
    }
}
