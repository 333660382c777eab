namespace Customize.dalbeto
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
            this.txt32 = new System.Windows.Forms.TextBox();
            this.txt31 = new System.Windows.Forms.TextBox();
            this.lblAppId = new System.Windows.Forms.Label();
            this.txt4 = new System.Windows.Forms.TextBox();
            this.txt3 = new System.Windows.Forms.TextBox();
            this.txt2 = new System.Windows.Forms.TextBox();
            this.lblGetToken = new System.Windows.Forms.Label();
            this.lblDomain = new System.Windows.Forms.Label();
            this.lblPushBill = new System.Windows.Forms.Label();
            this.lblPushImg = new System.Windows.Forms.Label();
            this.txt1 = new System.Windows.Forms.TextBox();
            this.lblSecret = new System.Windows.Forms.Label();
            this.lblInterval = new System.Windows.Forms.Label();
            this.txtSecond = new System.Windows.Forms.TextBox();
            this.lblDelBill = new System.Windows.Forms.Label();
            this.txt41 = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.txt32, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.txt31, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.lblAppId, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.txt4, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.txt3, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.txt2, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblGetToken, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblDomain, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblPushBill, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblPushImg, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.txt1, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblSecret, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.lblInterval, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtSecond, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblDelBill, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.txt41, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.btnSave, 1, 8);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 9;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(480, 300);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // txt32
            // 
            this.txt32.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txt32.Location = new System.Drawing.Point(110, 214);
            this.txt32.Name = "txt32";
            this.txt32.PasswordChar = '*';
            this.txt32.Size = new System.Drawing.Size(306, 21);
            this.txt32.TabIndex = 12;
            // 
            // txt31
            // 
            this.txt31.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txt31.Location = new System.Drawing.Point(110, 184);
            this.txt31.Name = "txt31";
            this.txt31.Size = new System.Drawing.Size(306, 21);
            this.txt31.TabIndex = 11;
            // 
            // lblAppId
            // 
            this.lblAppId.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblAppId.AutoSize = true;
            this.lblAppId.Location = new System.Drawing.Point(63, 189);
            this.lblAppId.Name = "lblAppId";
            this.lblAppId.Size = new System.Drawing.Size(41, 12);
            this.lblAppId.TabIndex = 9;
            // 
            // txt4
            // 
            this.txt4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txt4.Location = new System.Drawing.Point(110, 124);
            this.txt4.Name = "txt4";
            this.txt4.Size = new System.Drawing.Size(306, 21);
            this.txt4.TabIndex = 7;
            // 
            // txt3
            // 
            this.txt3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txt3.Location = new System.Drawing.Point(110, 94);
            this.txt3.Name = "txt3";
            this.txt3.Size = new System.Drawing.Size(306, 21);
            this.txt3.TabIndex = 6;
            // 
            // txt2
            // 
            this.txt2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txt2.Location = new System.Drawing.Point(110, 64);
            this.txt2.Name = "txt2";
            this.txt2.Size = new System.Drawing.Size(306, 21);
            this.txt2.TabIndex = 5;
            // 
            // lblGetToken
            // 
            this.lblGetToken.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblGetToken.AutoSize = true;
            this.lblGetToken.Location = new System.Drawing.Point(9, 69);
            this.lblGetToken.Name = "lblGetToken";
            this.lblGetToken.Size = new System.Drawing.Size(95, 12);
            this.lblGetToken.TabIndex = 2;
            // 
            // lblDomain
            // 
            this.lblDomain.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new System.Drawing.Point(39, 39);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new System.Drawing.Size(65, 12);
            this.lblDomain.TabIndex = 0;
            // 
            // lblPushBill
            // 
            this.lblPushBill.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblPushBill.AutoSize = true;
            this.lblPushBill.Location = new System.Drawing.Point(3, 99);
            this.lblPushBill.Name = "lblPushBill";
            this.lblPushBill.Size = new System.Drawing.Size(101, 12);
            this.lblPushBill.TabIndex = 1;
            // 
            // lblPushImg
            // 
            this.lblPushImg.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblPushImg.AutoSize = true;
            this.lblPushImg.Location = new System.Drawing.Point(3, 129);
            this.lblPushImg.Name = "lblPushImg";
            this.lblPushImg.Size = new System.Drawing.Size(101, 12);
            this.lblPushImg.TabIndex = 3;
            // 
            // txt1
            // 
            this.txt1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txt1.Location = new System.Drawing.Point(110, 34);
            this.txt1.Name = "txt1";
            this.txt1.Size = new System.Drawing.Size(306, 21);
            this.txt1.TabIndex = 4;
            // 
            // lblSecret
            // 
            this.lblSecret.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblSecret.AutoSize = true;
            this.lblSecret.Location = new System.Drawing.Point(51, 219);
            this.lblSecret.Name = "lblSecret";
            this.lblSecret.Size = new System.Drawing.Size(53, 12);
            this.lblSecret.TabIndex = 10;
            // 
            // lblInterval
            // 
            this.lblInterval.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblInterval.AutoSize = true;
            this.lblInterval.Location = new System.Drawing.Point(33, 9);
            this.lblInterval.Name = "lblInterval";
            this.lblInterval.Size = new System.Drawing.Size(71, 12);
            this.lblInterval.TabIndex = 13;
            // 
            // txtSecond
            // 
            this.txtSecond.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtSecond.Location = new System.Drawing.Point(110, 4);
            this.txtSecond.Name = "txtSecond";
            this.txtSecond.Size = new System.Drawing.Size(95, 21);
            this.txtSecond.TabIndex = 14;
            // 
            // lblDelBill
            // 
            this.lblDelBill.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblDelBill.AutoSize = true;
            this.lblDelBill.Location = new System.Drawing.Point(3, 159);
            this.lblDelBill.Name = "lblDelBill";
            this.lblDelBill.Size = new System.Drawing.Size(101, 12);
            this.lblDelBill.TabIndex = 15;
            // 
            // txt41
            // 
            this.txt41.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txt41.Location = new System.Drawing.Point(110, 154);
            this.txt41.Name = "txt41";
            this.txt41.Size = new System.Drawing.Size(306, 21);
            this.txt41.TabIndex = 16;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSave.Location = new System.Drawing.Point(248, 253);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 34);
            this.btnSave.TabIndex = 1;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // FormSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 300);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FormSetting";
            this.Load += new System.EventHandler(this.FormSetting_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox txt32;
        private System.Windows.Forms.TextBox txt31;
        private System.Windows.Forms.Label lblAppId;
        private System.Windows.Forms.TextBox txt4;
        private System.Windows.Forms.TextBox txt3;
        private System.Windows.Forms.TextBox txt2;
        private System.Windows.Forms.Label lblGetToken;
        private System.Windows.Forms.Label lblDomain;
        private System.Windows.Forms.Label lblPushBill;
        private System.Windows.Forms.Label lblPushImg;
        private System.Windows.Forms.TextBox txt1;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblSecret;
        private System.Windows.Forms.Label lblInterval;
        private System.Windows.Forms.TextBox txtSecond;
        private System.Windows.Forms.Label lblDelBill;
        private System.Windows.Forms.TextBox txt41;
    }
}
