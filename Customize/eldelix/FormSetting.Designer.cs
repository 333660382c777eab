namespace Customize.eldelix {
    partial class FormSetting {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.txtWebServicePath = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnGetTickets = new System.Windows.Forms.Button();
            this.txtPlate = new System.Windows.Forms.TextBox();
            this.chkNoApiAccessByPlate = new System.Windows.Forms.CheckBox();
            this.chkNeedCardId = new System.Windows.Forms.CheckBox();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.tlpOk = new System.Windows.Forms.TableLayoutPanel();
            this.chkNeedRemark = new System.Windows.Forms.CheckBox();
            this.label26 = new System.Windows.Forms.Label();
            this.txtCardMsg = new System.Windows.Forms.TextBox();
            this.tlpMain.SuspendLayout();
            this.tlpOk.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtWebServicePath
            // 
            this.txtWebServicePath.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tlpMain.SetColumnSpan(this.txtWebServicePath, 2);
            this.txtWebServicePath.Location = new System.Drawing.Point(74, 9);
            this.txtWebServicePath.Name = "txtWebServicePath";
            this.txtWebServicePath.Size = new System.Drawing.Size(360, 21);
            this.txtWebServicePath.TabIndex = 0;
            // 
            // label28
            // 
            this.label28.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(15, 14);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(53, 12);
            this.label28.TabIndex = 1;
            this.label28.Text = "接口地址";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnOk.Location = new System.Drawing.Point(62, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(94, 34);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "保存";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnGetTickets
            // 
            this.btnGetTickets.Location = new System.Drawing.Point(257, 163);
            this.btnGetTickets.Name = "btnGetTickets";
            this.btnGetTickets.Size = new System.Drawing.Size(91, 29);
            this.btnGetTickets.TabIndex = 4;
            this.btnGetTickets.Text = "获取小票信息";
            this.btnGetTickets.UseVisualStyleBackColor = true;
            this.btnGetTickets.Click += new System.EventHandler(this.btnGetTickets_Click);
            // 
            // txtPlate
            // 
            this.txtPlate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtPlate.Location = new System.Drawing.Point(74, 169);
            this.txtPlate.Name = "txtPlate";
            this.txtPlate.Size = new System.Drawing.Size(168, 21);
            this.txtPlate.TabIndex = 5;
            this.txtPlate.Text = "(测试用)粤B99999";
            // 
            // chkNoApiAccessByPlate
            // 
            this.chkNoApiAccessByPlate.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkNoApiAccessByPlate.AutoSize = true;
            this.chkNoApiAccessByPlate.Location = new System.Drawing.Point(74, 92);
            this.chkNoApiAccessByPlate.Name = "chkNoApiAccessByPlate";
            this.chkNoApiAccessByPlate.Size = new System.Drawing.Size(132, 16);
            this.chkNoApiAccessByPlate.TabIndex = 6;
            this.chkNoApiAccessByPlate.Text = "禁用PLC车牌比对";
            this.chkNoApiAccessByPlate.UseVisualStyleBackColor = true;
            // 
            // chkNeedCardId
            // 
            this.chkNeedCardId.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkNeedCardId.AutoSize = true;
            this.chkNeedCardId.Location = new System.Drawing.Point(257, 92);
            this.chkNeedCardId.Name = "chkNeedCardId";
            this.chkNeedCardId.Size = new System.Drawing.Size(120, 16);
            this.chkNeedCardId.TabIndex = 7;
            this.chkNeedCardId.Text = "是否需要读取卡号";
            this.chkNeedCardId.UseVisualStyleBackColor = true;
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpMain.Controls.Add(this.label28, 0, 0);
            this.tlpMain.Controls.Add(this.btnGetTickets, 2, 4);
            this.tlpMain.Controls.Add(this.txtWebServicePath, 1, 0);
            this.tlpMain.Controls.Add(this.tlpOk, 0, 5);
            this.tlpMain.Controls.Add(this.chkNoApiAccessByPlate, 1, 2);
            this.tlpMain.Controls.Add(this.chkNeedRemark, 1, 1);
            this.tlpMain.Controls.Add(this.txtPlate, 1, 4);
            this.tlpMain.Controls.Add(this.chkNeedCardId, 2, 2);
            this.tlpMain.Controls.Add(this.label26, 0, 3);
            this.tlpMain.Controls.Add(this.txtCardMsg, 1, 3);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 7;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpMain.Size = new System.Drawing.Size(437, 298);
            this.tlpMain.TabIndex = 8;
            // 
            // tlpOk
            // 
            this.tlpOk.ColumnCount = 2;
            this.tlpMain.SetColumnSpan(this.tlpOk, 3);
            this.tlpOk.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpOk.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpOk.Controls.Add(this.btnOk, 0, 0);
            this.tlpOk.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpOk.Location = new System.Drawing.Point(0, 200);
            this.tlpOk.Margin = new System.Windows.Forms.Padding(0);
            this.tlpOk.Name = "tlpOk";
            this.tlpOk.RowCount = 1;
            this.tlpOk.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpOk.Size = new System.Drawing.Size(437, 40);
            this.tlpOk.TabIndex = 9;
            // 
            // chkNeedRemark
            // 
            this.chkNeedRemark.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkNeedRemark.AutoSize = true;
            this.chkNeedRemark.Location = new System.Drawing.Point(74, 52);
            this.chkNeedRemark.Name = "chkNeedRemark";
            this.chkNeedRemark.Size = new System.Drawing.Size(144, 16);
            this.chkNeedRemark.TabIndex = 10;
            this.chkNeedRemark.Text = "保存时需要输入备注";
            this.chkNeedRemark.UseVisualStyleBackColor = true;
            // 
            // label26
            // 
            this.label26.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(3, 134);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(65, 12);
            this.label26.TabIndex = 11;
            this.label26.Text = "磅单语音名";
            // 
            // txtCardMsg
            // 
            this.txtCardMsg.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtCardMsg.Location = new System.Drawing.Point(74, 129);
            this.txtCardMsg.Name = "txtCardMsg";
            this.txtCardMsg.Size = new System.Drawing.Size(168, 21);
            this.txtCardMsg.TabIndex = 12;
            // 
            // FormSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(437, 298);
            this.Controls.Add(this.tlpMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "对接配置";
            this.Load += new System.EventHandler(this.FormSetting_Load);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            this.tlpOk.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox txtWebServicePath;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnGetTickets;
        private System.Windows.Forms.TextBox txtPlate;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.CheckBox chkNoApiAccessByPlate;
        private System.Windows.Forms.CheckBox chkNeedCardId;
        private System.Windows.Forms.TableLayoutPanel tlpOk;
        private System.Windows.Forms.CheckBox chkNeedRemark;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox txtCardMsg;
    }
}
