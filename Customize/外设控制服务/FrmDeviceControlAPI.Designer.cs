namespace Customize.外设控制服务
{
    partial class FrmDeviceControlAPI
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Cancel = new System.Windows.Forms.Button();
            Save = new System.Windows.Forms.Button();
            IDomain = new System.Windows.Forms.TextBox();
            LblDomain = new System.Windows.Forms.Label();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            LblAppId = new System.Windows.Forms.Label();
            IAppId = new System.Windows.Forms.TextBox();
            LblAppPwd = new System.Windows.Forms.Label();
            IAppPwd = new System.Windows.Forms.TextBox();
            LblLicense = new System.Windows.Forms.Label();
            DlLicense = new System.Windows.Forms.TextBox();
            LblOption2 = new System.Windows.Forms.Label();
            ChkOption2 = new System.Windows.Forms.CheckBox();
            LblOption1 = new System.Windows.Forms.Label();
            ChkOption1 = new System.Windows.Forms.CheckBox();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // Cancel
            // 
            Cancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            Cancel.Location = new System.Drawing.Point(354, 253);
            Cancel.Name = "Cancel";
            Cancel.Size = new System.Drawing.Size(99, 34);
            Cancel.TabIndex = 2;
            Cancel.Text = "取消";
            Cancel.UseVisualStyleBackColor = true;
            Cancel.Click += new System.EventHandler(Cancel_Click);
            // 
            // Save
            // 
            Save.Anchor = System.Windows.Forms.AnchorStyles.None;
            Save.Location = new System.Drawing.Point(196, 253);
            Save.Name = "Save";
            Save.Size = new System.Drawing.Size(99, 34);
            Save.TabIndex = 1;
            Save.Text = "保存";
            Save.UseVisualStyleBackColor = true;
            Save.Click += new System.EventHandler(Save_Click);
            // 
            // IDomain
            // 
            IDomain.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tableLayoutPanel1.SetColumnSpan(IDomain, 2);
            IDomain.Location = new System.Drawing.Point(170, 19);
            IDomain.Name = "IDomain";
            IDomain.Size = new System.Drawing.Size(311, 21);
            IDomain.TabIndex = 3;
            // 
            // LblDomain
            // 
            LblDomain.Anchor = System.Windows.Forms.AnchorStyles.Right;
            LblDomain.AutoSize = true;
            LblDomain.Location = new System.Drawing.Point(87, 24);
            LblDomain.Name = "LblDomain";
            LblDomain.Size = new System.Drawing.Size(77, 12);
            LblDomain.TabIndex = 0;
            LblDomain.Text = "接口地址：";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            tableLayoutPanel1.Controls.Add(LblDomain, 0, 0);
            tableLayoutPanel1.Controls.Add(IDomain, 1, 0);
            tableLayoutPanel1.Controls.Add(Save, 1, 6);
            tableLayoutPanel1.Controls.Add(Cancel, 2, 6);
            tableLayoutPanel1.Controls.Add(LblAppPwd, 0, 3);
            tableLayoutPanel1.Controls.Add(IAppPwd, 1, 3);
            tableLayoutPanel1.Controls.Add(LblAppId, 0, 2);
            tableLayoutPanel1.Controls.Add(IAppId, 1, 2);
            tableLayoutPanel1.Controls.Add(LblLicense, 0, 1);
            tableLayoutPanel1.Controls.Add(DlLicense, 1, 1);
            tableLayoutPanel1.Controls.Add(LblOption2, 1, 7);
            tableLayoutPanel1.Controls.Add(LblOption1, 0, 6);
            tableLayoutPanel1.Controls.Add(ChkOption1, 0, 7);
            tableLayoutPanel1.Controls.Add(ChkOption2, 2, 7);
            tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(10);
            tableLayoutPanel1.RowCount = 8;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            tableLayoutPanel1.Size = new System.Drawing.Size(494, 344);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // LblAppId
            // 
            LblAppId.Anchor = System.Windows.Forms.AnchorStyles.Right;
            LblAppId.AutoSize = true;
            LblAppId.Location = new System.Drawing.Point(129, 104);
            LblAppId.Name = "LblAppId";
            LblAppId.Size = new System.Drawing.Size(35, 12);
            LblAppId.TabIndex = 13;
            LblAppId.Text = "AppId";
            // 
            // IAppId
            // 
            IAppId.Anchor = System.Windows.Forms.AnchorStyles.Left;
            tableLayoutPanel1.SetColumnSpan(IAppId, 2);
            IAppId.Location = new System.Drawing.Point(170, 99);
            IAppId.Name = "IAppId";
            IAppId.Size = new System.Drawing.Size(146, 21);
            IAppId.TabIndex = 14;
            // 
            // LblAppPwd
            // 
            LblAppPwd.Anchor = System.Windows.Forms.AnchorStyles.Right;
            LblAppPwd.AutoSize = true;
            LblAppPwd.Location = new System.Drawing.Point(135, 144);
            LblAppPwd.Name = "LblAppPwd";
            LblAppPwd.Size = new System.Drawing.Size(29, 12);
            LblAppPwd.TabIndex = 15;
            LblAppPwd.Text = "密码";
            // 
            // IAppPwd
            // 
            IAppPwd.Anchor = System.Windows.Forms.AnchorStyles.Left;
            tableLayoutPanel1.SetColumnSpan(IAppPwd, 2);
            IAppPwd.Location = new System.Drawing.Point(170, 139);
            IAppPwd.Name = "IAppPwd";
            IAppPwd.Size = new System.Drawing.Size(146, 21);
            IAppPwd.TabIndex = 16;
            // 
            // LblLicense
            // 
            LblLicense.Anchor = System.Windows.Forms.AnchorStyles.Right;
            LblLicense.AutoSize = true;
            LblLicense.Location = new System.Drawing.Point(75, 64);
            LblLicense.Name = "LblLicense";
            LblLicense.Size = new System.Drawing.Size(89, 12);
            LblLicense.TabIndex = 17;
            LblLicense.Text = "车牌信息地址：";
            // 
            // DlLicense
            // 
            DlLicense.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tableLayoutPanel1.SetColumnSpan(DlLicense, 2);
            DlLicense.Location = new System.Drawing.Point(170, 59);
            DlLicense.Name = "DlLicense";
            DlLicense.Size = new System.Drawing.Size(311, 21);
            DlLicense.TabIndex = 18;
            // 
            // LblOption2
            // 
            LblOption2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            LblOption2.AutoSize = true;
            LblOption2.Location = new System.Drawing.Point(256, 306);
            LblOption2.Name = "LblOption2";
            LblOption2.Size = new System.Drawing.Size(65, 12);
            LblOption2.TabIndex = 5;
            LblOption2.Text = "选项二：";
            LblOption2.Visible = false;
            // 
            // ChkOption2
            // 
            ChkOption2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ChkOption2.AutoSize = true;
            ChkOption2.Location = new System.Drawing.Point(327, 304);
            ChkOption2.Name = "ChkOption2";
            ChkOption2.Size = new System.Drawing.Size(48, 16);
            ChkOption2.TabIndex = 12;
            ChkOption2.Text = "启用";
            ChkOption2.UseVisualStyleBackColor = true;
            ChkOption2.Visible = false;
            // 
            // LblOption1
            // 
            LblOption1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            LblOption1.AutoSize = true;
            LblOption1.Location = new System.Drawing.Point(99, 264);
            LblOption1.Name = "LblOption1";
            LblOption1.Size = new System.Drawing.Size(65, 12);
            LblOption1.TabIndex = 4;
            LblOption1.Text = "选项一：";
            LblOption1.Visible = false;
            // 
            // ChkOption1
            // 
            ChkOption1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ChkOption1.AutoSize = true;
            ChkOption1.Location = new System.Drawing.Point(13, 304);
            ChkOption1.Name = "ChkOption1";
            ChkOption1.Size = new System.Drawing.Size(48, 16);
            ChkOption1.TabIndex = 11;
            ChkOption1.Text = "启用";
            ChkOption1.UseVisualStyleBackColor = true;
            ChkOption1.Visible = false;
            // 
            // FrmDeviceControlAPI
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(494, 344);
            Controls.Add(tableLayoutPanel1);
            Name = "FrmDeviceControlAPI";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "设备控制API配置";
            Load += new System.EventHandler(FrmDeviceControlAPI_Load);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }

        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Button Save;
        private System.Windows.Forms.TextBox IDomain;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label LblDomain;
        private System.Windows.Forms.Label LblAppPwd;
        private System.Windows.Forms.TextBox IAppPwd;
        private System.Windows.Forms.Label LblAppId;
        private System.Windows.Forms.TextBox IAppId;
        private System.Windows.Forms.Label LblLicense;
        private System.Windows.Forms.TextBox DlLicense;
        private System.Windows.Forms.Label LblOption2;
        private System.Windows.Forms.Label LblOption1;
        private System.Windows.Forms.CheckBox ChkOption1;
        private System.Windows.Forms.CheckBox ChkOption2;
    }
}
