/*
 * Lets a user change and save JalreRenPay's option that lets manually weighed tickets skip the
 * payment check. On load, the check box is filled from the shared JalreRenPay.Instance. Clicking
 * save writes the box back to that instance and then calls OptionsHelper.Save, which reports
 * success when it returns a value above zero.
 */
using System;
using System.Windows.Forms;
using Weighing;

namespace Customize.zalritor
{
    /// <summary>
    /// 卓成自助机设置窗口
    /// </summary>
    public class FormSetting : Form
    {
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private CheckBox cbIgnoreManualWeighing;
        private Button button1;

        /// <summary>
        /// Shares JalreRenPay.Instance, so saving here changes the running plug-in immediately.
        /// </summary>
        private readonly JalreRenPay customize = JalreRenPay.Instance;

        public FormSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗口初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormSetting_Load(object sender, EventArgs e)
        {
            cbIgnoreManualWeighing.Checked = customize.IgnoreManualWeighing;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            // The instance is changed before Save runs, so even when Save reports failure the
            // running instance keeps the new value.
            customize.IgnoreManualWeighing = cbIgnoreManualWeighing.Checked;
            if (OptionsHelper.Save(customize) > 0) MessageBox.Show("保存成功");
            else MessageBox.Show("保存失败");
        }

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
            this.cbIgnoreManualWeighing = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 39.69466F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60.30534F));
            this.tableLayoutPanel1.Controls.Add(this.cbIgnoreManualWeighing, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.button1, 1, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(524, 305);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // cbIgnoreManualWeighing
            // 
            this.cbIgnoreManualWeighing.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbIgnoreManualWeighing.AutoSize = true;
            this.cbIgnoreManualWeighing.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbIgnoreManualWeighing.Location = new System.Drawing.Point(211, 48);
            this.cbIgnoreManualWeighing.Name = "cbIgnoreManualWeighing";
            this.cbIgnoreManualWeighing.Size = new System.Drawing.Size(184, 23);
            this.cbIgnoreManualWeighing.TabIndex = 1;
            this.cbIgnoreManualWeighing.Text = "忽略手动称重";
            this.cbIgnoreManualWeighing.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.button1.Location = new System.Drawing.Point(321, 214);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(90, 37);
            this.button1.TabIndex = 0;
            this.button1.Text = "保存";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FormSetting
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(524, 305);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FormSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "卓成自助机设置";
            this.Load += new System.EventHandler(this.FormSetting_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
