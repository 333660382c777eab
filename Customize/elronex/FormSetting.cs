/*
 * Edits the settings of the shared RentaLia instance and can trigger a manual re-upload of one
 * order. On load, each control is filled from that instance. Save writes the trimmed or parsed
 * values back onto the same object and persists them through OptionsHelper.Save. The form closes
 * only when that save reports more than zero. The re-upload button passes the typed order number
 * straight to RentaLia.UpLoadInfo.
 */
using System;
using System.Windows.Forms;
using Weighing;
using Weighing.Entity;

namespace Customize.elronex
{
    /// <summary>
    /// [二次开发] 配置窗口
    /// </summary>
    public class FormSetting : Form
    {
        /// <summary>
        /// Set only by double-clicking the table panel, which steps it through 0, 1, 2 and back to
        /// 0.
        /// </summary>
        private int _mode = 0;

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tablePanel;
        private Label lblApiNCWebService;
        private TextBox txtApiNCWebService;
        private CheckBox chkReuploadEnable;
        private Button btnSave;
        private Label lblTimerInterval;
        private TextBox txtTimerInterval;
        private Label lblWeightErrorRanage;
        private TextBox txtWeightErrorRanage;
        private Label lblApiCarPlan;
        private TextBox txtApiCarPlan;
        private TextBox txtReuploadNo;
        private Button btnReupload;
        private Label lblOrgName;
        private TextBox txtOrgName;

        /// <summary>
        /// The form edits the live singleton rather than a copy, so values written in BtnSave_Click
        /// reach RentaLia at once, even if OptionsHelper.Save then fails.
        /// </summary>
        private RentaLia _renriza = RentaLia.Instance;

        #region 窗口

        /// <summary>
        /// 二次开发配置窗口
        /// </summary>
        public FormSetting()
        {
            InitializeComponent();
        }

        #endregion

        #region 事件

        /// <summary>
        /// 加载配置
        /// </summary>
        private void FormSetting_Load(object sender, EventArgs e)
        {
            // Numbers are shown with ToString, so BtnSave_Click has to parse them back from text.
            txtOrgName.Text = _renriza.OrgName;
            txtApiCarPlan.Text = _renriza.RENRIZAApiCarPlan;

            // ReuploadEnable and TimerInterval are not declared in RentaLia and come from its
            // Customizer base.
            chkReuploadEnable.Checked = _renriza.ReuploadEnable;
            txtTimerInterval.Text = _renriza.TimerInterval.ToString();
            txtApiNCWebService.Text = _renriza.ApiNCWSDL;
            txtWeightErrorRanage.Text = _renriza.WeightErrorRanage.ToString();

        }

        /// <summary>
        /// 保存配置
        /// </summary>
        private void BtnSave_Click(object sender, EventArgs e)
        {
            _renriza.OrgName = txtOrgName.Text.Trim();
            _renriza.RENRIZAApiCarPlan = txtApiCarPlan.Text.Trim();

            _renriza.ReuploadEnable = chkReuploadEnable.Checked;
            _renriza.TimerInterval = txtTimerInterval.Text.ToInt32();
            // Only the part before the first '?' is kept, so a pasted WSDL address such as
            // ".../in?wsdl" is stored as ".../in". An address with no '?' is stored unchanged
            // apart from trimming.
            _renriza.ApiNCWSDL = txtApiNCWebService.Text.Trim().Split('?')[0];
            _renriza.WeightErrorRanage = txtWeightErrorRanage.Text.ToSingle();
            // A result greater than zero counts as success; zero or less keeps the form open so
            // the values can be corrected.
            if (OptionsHelper.Save(_renriza) > 0)
            {
                MessageBox.Show(@"保存成功");
                this.Close();
            }
            else
            {
                MessageBox.Show(@"保存失败");
            }
        }

        /// <summary>
        /// 切换模式
        /// </summary>
        private void TablePanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Worked example: a value of 2 gives (2 + 1) % 3 = 0, so the cycle wraps around.
            _mode = (_mode + 1) % 3;
        }

        /// <summary>
        /// 补传指定订单
        /// </summary>
        private void BtnReupload_Click(object sender, EventArgs e)
        {
            // The text is passed on untrimmed; only an empty or all-whitespace entry is refused.
            var no = txtReuploadNo.Text;
            if (string.IsNullOrWhiteSpace(no))
            {
                MessageBox.Show(@"请输入要补传的订单");
                return;
            }
            // UpLoadInfo catches and logs its own errors, so the success message below appears
            // whatever the upload outcome was.
            _renriza.UpLoadInfo(no);
            MessageBox.Show(@"补传首次发送成功，若检要重发则会自动进行");
        }

        #endregion

        #region 设计器

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out an eight-row table: organisation name, plan API, NC web service, retry interval
        /// with the auto-retry checkbox, weight error range, then the re-upload box and the save
        /// button.
        /// </summary>
        private void InitializeComponent()
        {
            this.tablePanel = new System.Windows.Forms.TableLayoutPanel();
            this.btnReupload = new System.Windows.Forms.Button();
            this.txtReuploadNo = new System.Windows.Forms.TextBox();
            this.lblTimerInterval = new System.Windows.Forms.Label();
            this.txtTimerInterval = new System.Windows.Forms.TextBox();
            this.lblApiCarPlan = new System.Windows.Forms.Label();
            this.txtApiCarPlan = new System.Windows.Forms.TextBox();
            this.lblOrgName = new System.Windows.Forms.Label();
            this.txtOrgName = new System.Windows.Forms.TextBox();
            this.chkReuploadEnable = new System.Windows.Forms.CheckBox();
            this.lblApiNCWebService = new System.Windows.Forms.Label();
            this.txtApiNCWebService = new System.Windows.Forms.TextBox();
            this.lblWeightErrorRanage = new System.Windows.Forms.Label();
            this.txtWeightErrorRanage = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.tablePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tablePanel
            // 
            this.tablePanel.ColumnCount = 3;
            this.tablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tablePanel.Controls.Add(this.btnReupload, 1, 6);
            this.tablePanel.Controls.Add(this.txtReuploadNo, 0, 6);
            this.tablePanel.Controls.Add(this.lblTimerInterval, 0, 3);
            this.tablePanel.Controls.Add(this.txtTimerInterval, 1, 3);
            this.tablePanel.Controls.Add(this.lblApiCarPlan, 0, 1);
            this.tablePanel.Controls.Add(this.txtApiCarPlan, 1, 1);
            this.tablePanel.Controls.Add(this.lblOrgName, 0, 0);
            this.tablePanel.Controls.Add(this.txtOrgName, 1, 0);
            this.tablePanel.Controls.Add(this.chkReuploadEnable, 2, 3);
            this.tablePanel.Controls.Add(this.lblApiNCWebService, 0, 2);
            this.tablePanel.Controls.Add(this.txtApiNCWebService, 1, 2);
            this.tablePanel.Controls.Add(this.lblWeightErrorRanage, 0, 4);
            this.tablePanel.Controls.Add(this.txtWeightErrorRanage, 1, 4);
            this.tablePanel.Controls.Add(this.btnSave, 1, 7);
            this.tablePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanel.Location = new System.Drawing.Point(0, 0);
            this.tablePanel.Margin = new System.Windows.Forms.Padding(0);
            this.tablePanel.Name = "tablePanel";
            this.tablePanel.RowCount = 8;
            this.tablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tablePanel.Size = new System.Drawing.Size(507, 347);
            this.tablePanel.TabIndex = 0;
            this.tablePanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TablePanel_MouseDoubleClick);
            // 
            // btnReupload
            // 
            this.btnReupload.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnReupload.Location = new System.Drawing.Point(172, 213);
            this.btnReupload.Name = "btnReupload";
            this.btnReupload.Size = new System.Drawing.Size(104, 29);
            this.btnReupload.TabIndex = 0;
            this.btnReupload.Text = "补传";
            this.btnReupload.UseVisualStyleBackColor = true;
            this.btnReupload.Click += new System.EventHandler(this.BtnReupload_Click);
            // 
            // txtReuploadNo
            // 
            this.txtReuploadNo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtReuploadNo.Location = new System.Drawing.Point(3, 217);
            this.txtReuploadNo.Name = "txtReuploadNo";
            this.txtReuploadNo.Size = new System.Drawing.Size(133, 21);
            this.txtReuploadNo.TabIndex = 1;
            // 
            // lblTimerInterval
            // 
            this.lblTimerInterval.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblTimerInterval.AutoSize = true;
            this.lblTimerInterval.Location = new System.Drawing.Point(95, 116);
            this.lblTimerInterval.Name = "lblTimerInterval";
            this.lblTimerInterval.Size = new System.Drawing.Size(71, 12);
            this.lblTimerInterval.TabIndex = 6;
            this.lblTimerInterval.Text = "重传间隔:";
            // 
            // txtTimerInterval
            // 
            this.txtTimerInterval.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtTimerInterval.Location = new System.Drawing.Point(172, 112);
            this.txtTimerInterval.Name = "txtTimerInterval";
            this.txtTimerInterval.Size = new System.Drawing.Size(100, 21);
            this.txtTimerInterval.TabIndex = 7;
            // 
            // lblApiCarPlan
            // 
            this.lblApiCarPlan.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblApiCarPlan.AutoSize = true;
            this.lblApiCarPlan.Location = new System.Drawing.Point(89, 46);
            this.lblApiCarPlan.Name = "lblApiCarPlan";
            this.lblApiCarPlan.Size = new System.Drawing.Size(77, 12);
            this.lblApiCarPlan.TabIndex = 10;
            this.lblApiCarPlan.Text = "派车计划API:";
            // 
            // txtApiCarPlan
            // 
            this.txtApiCarPlan.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tablePanel.SetColumnSpan(this.txtApiCarPlan, 2);
            this.txtApiCarPlan.Location = new System.Drawing.Point(172, 42);
            this.txtApiCarPlan.Name = "txtApiCarPlan";
            this.txtApiCarPlan.Size = new System.Drawing.Size(272, 21);
            this.txtApiCarPlan.TabIndex = 11;
            // 
            // lblOrgName
            // 
            this.lblOrgName.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblOrgName.AutoSize = true;
            this.lblOrgName.Location = new System.Drawing.Point(113, 11);
            this.lblOrgName.Name = "lblOrgName";
            this.lblOrgName.Size = new System.Drawing.Size(53, 12);
            this.lblOrgName.TabIndex = 13;
            this.lblOrgName.Text = "组织名称:";
            // 
            // txtOrgName
            // 
            this.txtOrgName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtOrgName.Location = new System.Drawing.Point(172, 7);
            this.txtOrgName.Name = "txtOrgName";
            this.txtOrgName.Size = new System.Drawing.Size(133, 21);
            this.txtOrgName.TabIndex = 14;
            // 
            // chkReuploadEnable
            // 
            this.chkReuploadEnable.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.chkReuploadEnable.AutoSize = true;
            this.chkReuploadEnable.Location = new System.Drawing.Point(341, 114);
            this.chkReuploadEnable.Name = "chkReuploadEnable";
            this.chkReuploadEnable.Size = new System.Drawing.Size(144, 16);
            this.chkReuploadEnable.TabIndex = 2;
            this.chkReuploadEnable.Text = "启用自动重传";
            this.chkReuploadEnable.UseVisualStyleBackColor = true;
            // 
            // lblApiNCWebService
            // 
            this.lblApiNCWebService.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblApiNCWebService.AutoSize = true;
            this.lblApiNCWebService.Location = new System.Drawing.Point(77, 81);
            this.lblApiNCWebService.Name = "lblApiNCWebService";
            this.lblApiNCWebService.Size = new System.Drawing.Size(89, 12);
            this.lblApiNCWebService.TabIndex = 0;
            this.lblApiNCWebService.Text = "NC WebService:";
            // 
            // txtApiNCWebService
            // 
            this.txtApiNCWebService.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tablePanel.SetColumnSpan(this.txtApiNCWebService, 2);
            this.txtApiNCWebService.Location = new System.Drawing.Point(172, 77);
            this.txtApiNCWebService.Name = "txtApiNCWebService";
            this.txtApiNCWebService.Size = new System.Drawing.Size(272, 21);
            this.txtApiNCWebService.TabIndex = 1;
            // 
            // lblWeightErrorRanage
            // 
            this.lblWeightErrorRanage.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblWeightErrorRanage.AutoSize = true;
            this.lblWeightErrorRanage.Location = new System.Drawing.Point(41, 151);
            this.lblWeightErrorRanage.Name = "lblWeightErrorRanage";
            this.lblWeightErrorRanage.Size = new System.Drawing.Size(125, 12);
            this.lblWeightErrorRanage.TabIndex = 8;
            this.lblWeightErrorRanage.Text = "重量误差范围:";
            // 
            // txtWeightErrorRanage
            // 
            this.txtWeightErrorRanage.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtWeightErrorRanage.Location = new System.Drawing.Point(172, 147);
            this.txtWeightErrorRanage.Name = "txtWeightErrorRanage";
            this.txtWeightErrorRanage.Size = new System.Drawing.Size(100, 21);
            this.txtWeightErrorRanage.TabIndex = 9;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSave.Location = new System.Drawing.Point(207, 281);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(92, 30);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.BtnSave_Click);
            // 
            // FormSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(507, 347);
            this.Controls.Add(this.tablePanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "二次开发配置";
            this.Load += new System.EventHandler(this.FormSetting_Load);
            this.tablePanel.ResumeLayout(false);
            this.tablePanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

    }

}
