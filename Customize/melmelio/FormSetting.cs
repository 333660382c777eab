/*
 * Settings dialog that fills a checkbox and two text boxes from the shared customizer's options
 * when the form loads. Clicking save copies the three values back and persists them through
 * OptionsHelper.Save, then reports the outcome in a message box. The form and the upload code
 * share the same instance, so saved values reach UploadWeight and BeforeSaving without being
 * reloaded.
 */
using System;
using System.Windows.Forms;
using Weighing;

namespace Customize.melmelio
{
    /// <summary>
    /// Edits the shared ZenriMex.Instance directly, so changed values are live in memory even when
    /// saving them fails.
    /// </summary>
    public class FormSetting : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Button btnSave;
        private Label lblApiUpload;
        private TextBox txtApiUpload;
        private TableLayoutPanel tableLayoutPanel1;
        private TextBox txtDeviceCode;
        private Label lblDeviceCode;
        private CheckBox cboReuploadEnable;

        /// <summary>
        /// Holds a reference to the singleton, not a copy, so assignments in btnSave_Click change
        /// the values used everywhere.
        /// </summary>
        private readonly ZenriMex _options = ZenriMex.Instance;

        public FormSetting()
        {
            InitializeComponent();
        }

        private void FormSetting_Load(object sender, EventArgs e)
        {
            cboReuploadEnable.Checked = _options.ReuploadEnable;
            txtApiUpload.Text = _options.ApiUpload;
            txtDeviceCode.Text = _options.DeviceCode;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // All three properties are assigned before Save, so an empty text box is stored as an
            // empty string.
            _options.ReuploadEnable = cboReuploadEnable.Checked;
            _options.ApiUpload = txtApiUpload.Text;
            _options.DeviceCode = txtDeviceCode.Text;
            // Save returns a count. Any value above zero is shown as success, and zero or a
            // negative value is shown as failure.
            if (OptionsHelper.Save(_options) > 0)
            {
                MessageBox.Show("保存成功");
            }
            else
            {
                MessageBox.Show("保存失败");
            }
        }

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
            this.btnSave = new System.Windows.Forms.Button();
            this.lblApiUpload = new System.Windows.Forms.Label();
            this.txtApiUpload = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblDeviceCode = new System.Windows.Forms.Label();
            this.txtDeviceCode = new System.Windows.Forms.TextBox();
            this.cboReuploadEnable = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSave.Location = new System.Drawing.Point(214, 185);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(101, 36);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblApiUpload
            // 
            this.lblApiUpload.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblApiUpload.AutoSize = true;
            this.lblApiUpload.Location = new System.Drawing.Point(3, 50);
            this.lblApiUpload.Name = "lblApiUpload";
            this.lblApiUpload.Size = new System.Drawing.Size(93, 20);
            this.lblApiUpload.TabIndex = 1;
            this.lblApiUpload.Text = "上传地址";
            // 
            // txtApiUpload
            // 
            this.txtApiUpload.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtApiUpload.Location = new System.Drawing.Point(102, 47);
            this.txtApiUpload.Name = "txtApiUpload";
            this.txtApiUpload.Size = new System.Drawing.Size(325, 25);
            this.txtApiUpload.TabIndex = 2;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.txtDeviceCode, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnSave, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblDeviceCode, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblApiUpload, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtApiUpload, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.cboReuploadEnable, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(430, 247);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // lblDeviceCode
            // 
            this.lblDeviceCode.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblDeviceCode.AutoSize = true;
            this.lblDeviceCode.Location = new System.Drawing.Point(17, 90);
            this.lblDeviceCode.Name = "lblDeviceCode";
            this.lblDeviceCode.Size = new System.Drawing.Size(65, 20);
            this.lblDeviceCode.TabIndex = 3;
            this.lblDeviceCode.Text = "设备编号";
            // 
            // txtDeviceCode
            // 
            this.txtDeviceCode.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtDeviceCode.Location = new System.Drawing.Point(102, 87);
            this.txtDeviceCode.Name = "txtDeviceCode";
            this.txtDeviceCode.Size = new System.Drawing.Size(325, 25);
            this.txtDeviceCode.TabIndex = 4;
            // 
            // cboReuploadEnable
            // 
            this.cboReuploadEnable.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cboReuploadEnable.AutoSize = true;
            this.cboReuploadEnable.Location = new System.Drawing.Point(102, 8);
            this.cboReuploadEnable.Name = "cboReuploadEnable";
            this.cboReuploadEnable.Size = new System.Drawing.Size(84, 24);
            this.cboReuploadEnable.TabIndex = 5;
            this.cboReuploadEnable.Text = "启用重传";
            this.cboReuploadEnable.UseVisualStyleBackColor = true;
            // 
            // FormSetting
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(430, 247);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font(this.Font.FontFamily, 10F);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSetting";
            this.Text = "参数设置";
            this.Load += new System.EventHandler(this.FormSetting_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
