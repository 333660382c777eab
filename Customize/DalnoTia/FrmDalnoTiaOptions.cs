/*
 * Edits the two DalnoTia flags on the shared Instance. Load copies both flags into the checkboxes.
 * Save writes them back and persists them with OptionsHelper.Save, and the form closes only when
 * that call returns a positive count. Cancel closes without writing anything.
 */
using System;
using System.Windows.Forms;

namespace Customize.DalnoTia
{
    /// <summary>
    /// 配置界面
    /// </summary>
    public class FrmDalnoTiaOptions : Form
    {
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private Button btnSave;
        private Button btnCancel;
        private Label label1;
        private Label label2;
        private CheckBox cbEnable;
        private CheckBox cbCanEditData;

        /// <summary>
        /// This is the same object the upload code reads, so a change applies in memory as soon as
        /// Save is clicked, even if persisting then fails.
        /// </summary>
        DalnoTia customizer = DalnoTia.Instance;

        public FrmDalnoTiaOptions()
        {
            this.InitializeComponent();
        }

        private void FrmHistorys_Load(object sender, EventArgs e)
        {
            this.cbEnable.Checked = this.customizer.ObvalinEnable;
            this.cbCanEditData.Checked = this.customizer.ObvalinCanEditData;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            this.customizer.ObvalinEnable = this.cbEnable.Checked;
            this.customizer.ObvalinCanEditData = this.cbCanEditData.Checked;

            var ret = Weighing.OptionsHelper.Save(this.customizer);

            if (ret > 0)
            {
                MessageBox.Show($"成功：{ret}");
                this.Close();
            }
            else
            {
                MessageBox.Show("保存配置失败");
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the labels and checkboxes in a three-column table, puts Save and Cancel in the
        /// last row, and wires the Click and Load handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            this.cbEnable = new CheckBox();
            this.cbCanEditData = new CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnSave, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.cbEnable, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.cbCanEditData, 1, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new Padding(10);
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(466, 315);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(48, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(107, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "是否启用数据上传：";
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(54, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "是否可以编辑数据：";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = AnchorStyles.None;
            this.btnSave.Location = new System.Drawing.Point(182, 260);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(99, 35);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.None;
            this.btnCancel.Location = new System.Drawing.Point(331, 260);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(99, 35);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // cbEnable
            // 
            this.cbEnable.Anchor = AnchorStyles.Left;
            this.cbEnable.AutoSize = true;
            this.cbEnable.Location = new System.Drawing.Point(161, 22);
            this.cbEnable.Name = "cbEnable";
            this.cbEnable.Size = new System.Drawing.Size(48, 16);
            this.cbEnable.TabIndex = 10;
            this.cbEnable.Text = "启用";
            this.cbEnable.UseVisualStyleBackColor = true;
            // 
            // cbCanEditData
            // 
            this.cbCanEditData.Anchor = AnchorStyles.Left;
            this.cbCanEditData.AutoSize = true;
            this.cbCanEditData.Location = new System.Drawing.Point(161, 62);
            this.cbCanEditData.Name = "cbCanEditData";
            this.cbCanEditData.Size = new System.Drawing.Size(48, 16);
            this.cbCanEditData.TabIndex = 11;
            this.cbCanEditData.Text = "启用";
            this.cbCanEditData.UseVisualStyleBackColor = true;
            // 
            // FrmDalnoTiaOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(466, 315);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FrmDalnoTiaOptions";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "参数配置";
            this.Load += new EventHandler(this.FrmHistorys_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
