using System.ComponentModel;
using System.Windows.Forms;

namespace Customize.GardaNix
{
    partial class FrmGardaNixOption
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

     

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lbToken = new System.Windows.Forms.Label();
            this.tbApiUrl3 = new System.Windows.Forms.TextBox();
            this.tbApiUrl2 = new System.Windows.Forms.TextBox();
            this.tbApiUrl1 = new System.Windows.Forms.TextBox();
            this.lb_gezi1 = new System.Windows.Forms.Label();
            this.lb_gaodu1 = new System.Windows.Forms.Label();
            this.lb_gezi2 = new System.Windows.Forms.Label();
            this.lb_gezi4 = new System.Windows.Forms.Label();
            this.tbApiDomain = new System.Windows.Forms.TextBox();
            this.Lab = new System.Windows.Forms.Label();
            this.tbTimer = new System.Windows.Forms.TextBox();
            this.lbTimer = new System.Windows.Forms.Label();
            this.tbToken = new System.Windows.Forms.TextBox();
            this.BSave = new System.Windows.Forms.Button();
            this.tbID = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AllowDrop = true;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 66.66666F));
            this.tableLayoutPanel1.Controls.Add(this.lbToken, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.tbApiUrl3, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.tbApiUrl2, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.tbApiUrl1, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lb_gezi1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lb_gaodu1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lb_gezi2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lb_gezi4, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.tbApiDomain, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.Lab, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tbTimer, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lbTimer, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.tbToken, 1, 5);

            this.tableLayoutPanel1.Controls.Add(this.tbID, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.BSave, 1, 7);


            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 8;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(501, 294);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // lbToken
            // 
            this.lbToken.Anchor = ((AnchorStyles.None)
            | AnchorStyles.Right);
            this.lbToken.AutoSize = true;
            this.lbToken.Location = new System.Drawing.Point(146, 189);
            this.lbToken.Name = "lbToken";
            this.lbToken.Size = new System.Drawing.Size(17, 12);
            this.lbToken.TabIndex = 20;
            this.lbToken.Text = "Id:";
            // 
            // tbApiUrl3
            // 
            this.tbApiUrl3.Anchor = ((AnchorStyles.None)
            | AnchorStyles.Left);
            this.tbApiUrl3.Location = new System.Drawing.Point(169, 124);
            this.tbApiUrl3.Name = "tbApiUrl3";
            this.tbApiUrl3.Size = new System.Drawing.Size(306, 21);
            this.tbApiUrl3.TabIndex = 7;
            // 
            // tbApiUrl2
            // 
            this.tbApiUrl2.Anchor = ((AnchorStyles.None)
            | AnchorStyles.Left);
            this.tbApiUrl2.Location = new System.Drawing.Point(169, 94);
            this.tbApiUrl2.Name = "tbApiUrl2";
            this.tbApiUrl2.Size = new System.Drawing.Size(306, 21);
            this.tbApiUrl2.TabIndex = 6;
            // 
            // tbApiUrl1
            // 
            this.tbApiUrl1.Anchor = ((AnchorStyles.None)
            | AnchorStyles.Left);
            this.tbApiUrl1.Location = new System.Drawing.Point(169, 64);
            this.tbApiUrl1.Name = "tbApiUrl1";
            this.tbApiUrl1.Size = new System.Drawing.Size(306, 21);
            this.tbApiUrl1.TabIndex = 5;
            // 
            // lb_gezi1
            // 
            this.lb_gezi1.Anchor = ((AnchorStyles.None)
            | AnchorStyles.Right);
            this.lb_gezi1.AutoSize = true;
            this.lb_gezi1.Location = new System.Drawing.Point(38, 69);
            this.lb_gezi1.Name = "lb_gezi1";
            this.lb_gezi1.Size = new System.Drawing.Size(125, 12);
            this.lb_gezi1.TabIndex = 2;
            this.lb_gezi1.Text = "图片上传路径:";
            // 
            // lb_gaodu1
            // 
            this.lb_gaodu1.Anchor = ((AnchorStyles.None)
            | AnchorStyles.Right);
            this.lb_gaodu1.AutoSize = true;
            this.lb_gaodu1.Location = new System.Drawing.Point(98, 39);
            this.lb_gaodu1.Name = "lb_gaodu1";
            this.lb_gaodu1.Size = new System.Drawing.Size(65, 12);
            this.lb_gaodu1.TabIndex = 0;
            this.lb_gaodu1.Text = "接口域名:";
            // 
            // lb_gezi2
            // 
            this.lb_gezi2.Anchor = ((AnchorStyles.None)
            | AnchorStyles.Right);
            this.lb_gezi2.AutoSize = true;
            this.lb_gezi2.Location = new System.Drawing.Point(38, 99);
            this.lb_gezi2.Name = "lb_gezi2";
            this.lb_gezi2.Size = new System.Drawing.Size(125, 12);
            this.lb_gezi2.TabIndex = 1;
            this.lb_gezi2.Text = "数据上传路径:";
            // 
            // lb_gezi4
            // 
            this.lb_gezi4.Anchor = ((AnchorStyles.None)
            | AnchorStyles.Right);
            this.lb_gezi4.AutoSize = true;
            this.lb_gezi4.Location = new System.Drawing.Point(38, 129);
            this.lb_gezi4.Name = "lb_gezi4";
            this.lb_gezi4.Size = new System.Drawing.Size(125, 12);
            this.lb_gezi4.TabIndex = 3;
            this.lb_gezi4.Text = "视频上传路径:";
            // 
            // tbApiDomain
            // 
            this.tbApiDomain.Anchor = ((AnchorStyles.None)
            | AnchorStyles.Left);
            this.tbApiDomain.Location = new System.Drawing.Point(169, 34);
            this.tbApiDomain.Name = "tbApiDomain";
            this.tbApiDomain.Size = new System.Drawing.Size(306, 21);
            this.tbApiDomain.TabIndex = 4;
            // 
            // Lab
            // 
            this.Lab.Anchor = ((AnchorStyles.None)
            | AnchorStyles.Right);
            this.Lab.AutoSize = true;
            this.Lab.Location = new System.Drawing.Point(92, 9);
            this.Lab.Name = "Lab";
            this.Lab.Size = new System.Drawing.Size(71, 12);
            this.Lab.TabIndex = 13;
            this.Lab.Text = "缓存时间:";
            // 
            // tbTimer
            // 
            this.tbTimer.Anchor = ((AnchorStyles.None)
            | AnchorStyles.Left);
            this.tbTimer.Location = new System.Drawing.Point(169, 4);
            this.tbTimer.Name = "tbTimer";
            this.tbTimer.Size = new System.Drawing.Size(95, 21);
            this.tbTimer.TabIndex = 14;
            // 
            // lbTimer
            // 
            this.lbTimer.Anchor = ((AnchorStyles.None)
            | AnchorStyles.Right);
            this.lbTimer.AutoSize = true;
            this.lbTimer.Location = new System.Drawing.Point(128, 159);
            this.lbTimer.Name = "lbTimer";
            this.lbTimer.Size = new System.Drawing.Size(35, 12);
            this.lbTimer.TabIndex = 15;
            this.lbTimer.Text = "Key:";
            // 
            // tbToken
            // 
            this.tbToken.Anchor = ((AnchorStyles.None)
            | AnchorStyles.Left);
            this.tbToken.Location = new System.Drawing.Point(169, 154);
            this.tbToken.Name = "tbToken";
            this.tbToken.Size = new System.Drawing.Size(306, 21);
            this.tbToken.TabIndex = 16;
            // 
            // BSave
            // 
            this.BSave.Anchor = AnchorStyles.None;
            this.BSave.Location = new System.Drawing.Point(288, 235);
            this.BSave.Name = "BSave";
            this.BSave.Size = new System.Drawing.Size(90, 34);
            this.BSave.TabIndex = 1;
            this.BSave.Text = "保存(&S)";
            this.BSave.UseVisualStyleBackColor = true;
            this.BSave.Click += new System.EventHandler(this.BSave_Click);
            // 
            // tbID
            // 
            this.tbID.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.tbID.Location = new System.Drawing.Point(169, 183);
            this.tbID.Name = "tbID";
            this.tbID.Size = new System.Drawing.Size(306, 21);
            this.tbID.TabIndex = 21;
            // 
            // InitForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(501, 294);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FrmGardaNixOption";
            this.Text = "国祥罗帆参数";
            this.Load += new System.EventHandler(this.FrmKhyhOptiona_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lbToken;
        private System.Windows.Forms.TextBox tbApiUrl3;
        private System.Windows.Forms.TextBox tbApiUrl2;
        private System.Windows.Forms.TextBox tbApiUrl1;
        private System.Windows.Forms.Label lb_gezi1;
        private System.Windows.Forms.Label lb_gaodu1;
        private System.Windows.Forms.Label lb_gezi2;
        private System.Windows.Forms.Label lb_gezi4;
        private System.Windows.Forms.TextBox tbApiDomain;
        private System.Windows.Forms.Label Lab;
        private System.Windows.Forms.TextBox tbTimer;
        private System.Windows.Forms.Label lbTimer;
        private System.Windows.Forms.TextBox tbToken;
        private System.Windows.Forms.Button BSave;
        private TextBox tbID;
    }
}
