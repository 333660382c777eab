namespace Customize.obdevio
{
    partial class FormSetting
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.cbButton = new System.Windows.Forms.CheckBox();
            this.cbSecondWeight = new System.Windows.Forms.CheckBox();
            this.bSave = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.27174F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 74.72826F));
            this.tableLayoutPanel1.Controls.Add(this.cbButton, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbSecondWeight, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.bSave, 1, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(368, 245);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // cbButton
            // 
            this.cbButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbButton.AutoSize = true;
            this.cbButton.Location = new System.Drawing.Point(96, 12);
            this.cbButton.Name = "cbButton";
            this.cbButton.Size = new System.Drawing.Size(96, 16);
            this.cbButton.TabIndex = 0;
            this.cbButton.Text = "添加读卡按钮";
            this.cbButton.UseVisualStyleBackColor = true;
            // 
            // cbSecondWeight
            // 
            this.cbSecondWeight.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbSecondWeight.AutoSize = true;
            this.cbSecondWeight.Location = new System.Drawing.Point(96, 52);
            this.cbSecondWeight.Name = "cbSecondWeight";
            this.cbSecondWeight.Size = new System.Drawing.Size(180, 16);
            this.cbSecondWeight.TabIndex = 1;
            this.cbSecondWeight.Text = "二次过磅读卡自动保存";
            this.cbSecondWeight.UseVisualStyleBackColor = true;
            // 
            // bSave
            // 
            this.bSave.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.bSave.Location = new System.Drawing.Point(96, 184);
            this.bSave.Name = "bSave";
            this.bSave.Size = new System.Drawing.Size(103, 37);
            this.bSave.TabIndex = 2;
            this.bSave.Text = "保存";
            this.bSave.UseVisualStyleBackColor = true;
            this.bSave.Click += new System.EventHandler(this.bSaveC_Click);
            // 
            // CustomizeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(368, 245);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "CustomizeForm";
            this.Text = "龙岩中福";
            this.Load += new System.EventHandler(this.FormSetting_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox cbButton;
        private System.Windows.Forms.CheckBox cbSecondWeight;
        private System.Windows.Forms.Button bSave;
    }
}
