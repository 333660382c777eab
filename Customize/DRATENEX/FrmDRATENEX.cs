/*
 * Settings dialog for the DRATENEX queue check: on load the checkbox takes the flag from the
 * shared DRATENEX instance, OK writes it back and persists it through OptionsHelper.Save, and
 * Cancel closes without touching the flag.
 */
using System;
using System.Windows.Forms;
using Weighing;

namespace Customize.DRATENEX
{
    public class FrmDRATENEX : Form
    {
        DRATENEX custom = DRATENEX.Instanse;
        public FrmDRATENEX()
        {
            InitializeComponent();
        }
        private void FrmDRATENEX_Load(object sender, EventArgs e)
        {
            // Runs on the Load event wired in InitializeComponent, so the checkbox shows the
            // current flag each time the form opens.
            checkbox.Checked = custom.HYJCISChekQueue;

        }
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The flag is changed on the shared DRATENEX instance before saving, so it takes
            // effect at once even if the save fails.
            custom.HYJCISChekQueue = checkbox.Checked;
            // A Save result above zero is reported as success; zero or less as failure.
            MessageBox.Show(OptionsHelper.Save(custom) > 0 ? "保存成功" : "保存失败");
            this.Close();
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private Button btnCancel;
        private Button btnOk;
        private CheckBox checkbox;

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
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.checkbox = new CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 24.55357F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 75.44643F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.checkbox, 1, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 12F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 12F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 12F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 12F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 52F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(448, 288);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.btnCancel, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnOk, 0, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(112, 139);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(304, 28);
            this.tableLayoutPanel2.TabIndex = 22;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.None;
            this.btnCancel.Location = new System.Drawing.Point(183, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 22);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.None;
            this.btnOk.Location = new System.Drawing.Point(31, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 22);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // checkbox
            // 
            this.checkbox.Anchor = AnchorStyles.Left;
            this.checkbox.AutoSize = true;
            this.checkbox.Location = new System.Drawing.Point(112, 9);
            this.checkbox.Name = "checkbox";
            this.checkbox.Size = new System.Drawing.Size(120, 16);
            this.checkbox.TabIndex = 23;
            this.checkbox.Text = "启用排队验证";
            this.checkbox.UseVisualStyleBackColor = true;
            // 
            // FrmDRATENEX
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 288);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FrmDRATENEX";
            this.Text = "排队设置";
            this.Load += new EventHandler(this.FrmDRATENEX_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
