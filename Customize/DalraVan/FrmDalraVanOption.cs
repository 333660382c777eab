/*
 * Shows the settings of the DalraVan object in a WinForms dialog, edits them, and offers three
 * one-off actions against it. On load the form copies the addresses, token, comp and stored start
 * and end times into the controls. On OK it copies them back, trimmed, and persists the object
 * through OptionsHelper.Save. The test-fetch, retransmit and delete buttons call straight into
 * DalraVan, and each reports its boolean result in a message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Weighing;
using Weighing.Entity;

namespace Customize.DalraVan
{
    public class FrmDalraVanOption : Form
    {
        /// <summary>
        /// Every handler reads and writes this one object, which is taken from DalraVan.Instance
        /// when the form is created.
        /// </summary>
        private readonly DalraVan DalraVan = DalraVan.Instance;

        public FrmDalraVanOption()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, EventArgs e)
        {
            DalraVan.ServerAddress = this.txtServerAddress.Text.Trim();
            DalraVan.WorkOrderApiUrl = this.txtWorkOrderApiUrl.Text.Trim();
            DalraVan.StorageSubmissionApiUrl = this.txtStorageSubmissionApiUrl.Text.Trim();
            DalraVan.DeleteMmApiUrl = this.txtDeleteMmApiUrl.Text.Trim();
            DalraVan.WorkOrderApiToken = this.txtWorkOrderApiToken.Text.Trim();
            DalraVan.Comp = this.txtComp.Text.Trim();
            // The times are stored as minute-precision strings, so seconds picked in the control
            // are dropped. For example, a picker value of 08:30:45 is saved with the time part
            // 08:30.
            DalraVan.StartTime = this.dtpStartTime.Value.ToString("yyyy-MM-dd HH:mm");
            DalraVan.EndTime = this.dtpEndTime.Value.ToString("yyyy-MM-dd HH:mm");

            // The dialog closes only when Save reports more than zero; on failure the typed values
            // stay, but the DalraVan instance fields have already been changed.
            if (OptionsHelper.Save(DalraVan) > 0)
            {
                MessageBox.Show("参数保存成功");
                this.Close();
            }
            else
            {
                MessageBox.Show("参数保存失败");
            }
        }

        private void FrmDalraVanOption_Load(object sender, EventArgs e)
        {
            this.txtServerAddress.Text = DalraVan.ServerAddress;
            this.txtWorkOrderApiUrl.Text = DalraVan.WorkOrderApiUrl;
            this.txtStorageSubmissionApiUrl.Text = DalraVan.StorageSubmissionApiUrl;
            this.txtDeleteMmApiUrl.Text = DalraVan.DeleteMmApiUrl;
            this.txtWorkOrderApiToken.Text = DalraVan.WorkOrderApiToken;
            this.txtComp.Text = DalraVan.Comp;
            // If the stored time is missing or cannot be parsed, the picker falls back to today at
            // midnight instead of throwing. The end time below follows the same rule.
            if (string.IsNullOrEmpty(DalraVan.StartTime) || !DateTime.TryParse(DalraVan.StartTime, out DateTime startTime))
            {
                this.dtpStartTime.Value = DateTime.Today;
            }
            else
            {
                this.dtpStartTime.Value = startTime;
            }
            if (string.IsNullOrEmpty(DalraVan.EndTime) || !DateTime.TryParse(DalraVan.EndTime, out DateTime endTime))
            {
                this.dtpEndTime.Value = DateTime.Today;
            }
            else
            {
                this.dtpEndTime.Value = endTime;
            }
        }

        private void GetWorkOrderApi_Click(object sender, EventArgs e)
        {
            // Runs the test with the settings the object holds now, so values typed into the boxes
            // but not yet saved with OK are not used.
            DalraVan.Test_GetMoList();
        }

        private void tbtnReDataSend_Click(object sender, EventArgs e)
        {
            // Only an empty box is rejected. Whitespace-only text is passed on untrimmed to
            // ManualRetransmitData, and its bool result alone chooses the message.
            if (string.IsNullOrEmpty(txtReDataId.Text))
            {
                MessageBox.Show("请输入车票数据的ID");
                return;
            }
            if (DalraVan.ManualRetransmitData(this.txtReDataId.Text))
            {
                MessageBox.Show("补传数据成功");
            }
            else
            {
                MessageBox.Show("补传数据失败");
            }
        }

        private void tbtnDeleteMm_Click(object sender, EventArgs e)
        {
            // Uses the same guard as retransmit: the id text goes to DeleteMm exactly as typed,
            // with no trimming.
            if (string.IsNullOrEmpty(txbDeleteMm.Text))
            {
                MessageBox.Show("请输入删除物料id");
                return;
            }
            if (DalraVan.DeleteMm(txbDeleteMm.Text))
            {
                MessageBox.Show("删除物料成功");
            }
            else
            {
                MessageBox.Show("删除物料失败");
            }
        }

        #region  Windows 窗体设计器生成的代码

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

        /// <summary>
        /// Lays the controls out on an 11-row, 3-column table sized 25/60/15 percent. Labels go in
        /// column 0, inputs in column 1 and action buttons in column 2. Rows 0 to 7 hold the
        /// settings, rows 8 and 9 hold the delete and retransmit inputs, and row 10 holds the OK
        /// button wired to OK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblServerAddress = new System.Windows.Forms.Label();
            this.txtServerAddress = new System.Windows.Forms.TextBox();
            this.lblWorkOrderApiUrl = new System.Windows.Forms.Label();
            this.txtWorkOrderApiUrl = new System.Windows.Forms.TextBox();
            this.GetWorkOrderApi = new System.Windows.Forms.Button();
            this.lblStorageSubmissionApiUrl = new System.Windows.Forms.Label();
            this.txtStorageSubmissionApiUrl = new System.Windows.Forms.TextBox();
            this.lblStartTime = new System.Windows.Forms.Label();
            this.lblEndTime = new System.Windows.Forms.Label();
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            this.dtpEndTime = new System.Windows.Forms.DateTimePicker();
            this.txtWorkOrderApiToken = new System.Windows.Forms.TextBox();
            this.lblWorkOrderApiToken = new System.Windows.Forms.Label();
            this.lblComp = new System.Windows.Forms.Label();
            this.txtComp = new System.Windows.Forms.TextBox();
            this.txtReDataId = new System.Windows.Forms.TextBox();
            this.tbtnDataReSendButton = new System.Windows.Forms.Button();
            this.lblDeleteMm = new System.Windows.Forms.Label();
            this.txtDeleteMmApiUrl = new System.Windows.Forms.TextBox();
            this.txbDeleteMm = new System.Windows.Forms.TextBox();
            this.tbtnDeleteMm = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this.tableLayoutPanel1.Controls.Add(this.lblServerAddress, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtServerAddress, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblWorkOrderApiUrl, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtWorkOrderApiUrl, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.GetWorkOrderApi, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblStorageSubmissionApiUrl, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.txtStorageSubmissionApiUrl, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblStartTime, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblEndTime, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.dtpStartTime, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.dtpEndTime, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblWorkOrderApiToken, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.txtWorkOrderApiToken, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.lblComp, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.txtComp, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.lblDeleteMm, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.txtDeleteMmApiUrl, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.button1, 1, 10);
            this.tableLayoutPanel1.Controls.Add(this.txtReDataId, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.tbtnDataReSendButton, 2, 9);
            this.tableLayoutPanel1.Controls.Add(this.txbDeleteMm, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.tbtnDeleteMm, 2, 8);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 11;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(557, 504);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lblServerAddress
            // 
            this.lblServerAddress.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblServerAddress.AutoSize = true;
            this.lblServerAddress.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblServerAddress.Location = new System.Drawing.Point(68, 9);
            this.lblServerAddress.Name = "lblServerAddress";
            this.lblServerAddress.Size = new System.Drawing.Size(68, 17);
            this.lblServerAddress.TabIndex = 0;
            this.lblServerAddress.Text = "服务器地址";
            // 
            // txtServerAddress
            // 
            this.txtServerAddress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtServerAddress.Location = new System.Drawing.Point(142, 7);
            this.txtServerAddress.Name = "txtServerAddress";
            this.txtServerAddress.Size = new System.Drawing.Size(328, 21);
            this.txtServerAddress.TabIndex = 1;
            // 
            // lblWorkOrderApiUrl
            // 
            this.lblWorkOrderApiUrl.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblWorkOrderApiUrl.AutoSize = true;
            this.lblWorkOrderApiUrl.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblWorkOrderApiUrl.Location = new System.Drawing.Point(44, 44);
            this.lblWorkOrderApiUrl.Name = "lblWorkOrderApiUrl";
            this.lblWorkOrderApiUrl.Size = new System.Drawing.Size(92, 17);
            this.lblWorkOrderApiUrl.TabIndex = 2;
            this.lblWorkOrderApiUrl.Text = "获取工单Url";
            // 
            // txtWorkOrderApiUrl
            // 
            this.txtWorkOrderApiUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWorkOrderApiUrl.Location = new System.Drawing.Point(142, 42);
            this.txtWorkOrderApiUrl.Name = "txtWorkOrderApiUrl";
            this.txtWorkOrderApiUrl.Size = new System.Drawing.Size(328, 21);
            this.txtWorkOrderApiUrl.TabIndex = 3;
            // 
            // GetWorkOrderApi
            // 
            this.GetWorkOrderApi.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.GetWorkOrderApi.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.GetWorkOrderApi.Location = new System.Drawing.Point(477, 41);
            this.GetWorkOrderApi.Name = "GetWorkOrderApi";
            this.GetWorkOrderApi.Size = new System.Drawing.Size(75, 23);
            this.GetWorkOrderApi.TabIndex = 9;
            this.GetWorkOrderApi.Text = "测试获取";
            this.GetWorkOrderApi.UseVisualStyleBackColor = true;
            this.GetWorkOrderApi.Click += new System.EventHandler(this.GetWorkOrderApi_Click);
            // 
            // lblStorageSubmissionApiUrl
            // 
            this.lblStorageSubmissionApiUrl.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblStorageSubmissionApiUrl.AutoSize = true;
            this.lblStorageSubmissionApiUrl.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblStorageSubmissionApiUrl.Location = new System.Drawing.Point(44, 149);
            this.lblStorageSubmissionApiUrl.Name = "lblStorageSubmissionApiUrl";
            this.lblStorageSubmissionApiUrl.Size = new System.Drawing.Size(92, 17);
            this.lblStorageSubmissionApiUrl.TabIndex = 6;
            this.lblStorageSubmissionApiUrl.Text = "过磅数据Url";
            // 
            // txtStorageSubmissionApiUrl
            // 
            this.txtStorageSubmissionApiUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStorageSubmissionApiUrl.Location = new System.Drawing.Point(142, 147);
            this.txtStorageSubmissionApiUrl.Name = "txtStorageSubmissionApiUrl";
            this.txtStorageSubmissionApiUrl.Size = new System.Drawing.Size(328, 21);
            this.txtStorageSubmissionApiUrl.TabIndex = 5;
            // 
            // lblStartTime
            // 
            this.lblStartTime.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblStartTime.AutoSize = true;
            this.lblStartTime.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblStartTime.Location = new System.Drawing.Point(20, 79);
            this.lblStartTime.Name = "lblStartTime";
            this.lblStartTime.Size = new System.Drawing.Size(116, 17);
            this.lblStartTime.TabIndex = 10;
            this.lblStartTime.Text = "计划开始时间";
            // 
            // lblEndTime
            // 
            this.lblEndTime.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblEndTime.AutoSize = true;
            this.lblEndTime.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblEndTime.Location = new System.Drawing.Point(20, 114);
            this.lblEndTime.Name = "lblEndTime";
            this.lblEndTime.Size = new System.Drawing.Size(116, 17);
            this.lblEndTime.TabIndex = 11;
            this.lblEndTime.Text = "计划结束时间";
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpStartTime.Location = new System.Drawing.Point(142, 77);
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.Size = new System.Drawing.Size(328, 21);
            this.dtpStartTime.TabIndex = 12;
            // 
            // dtpEndTime
            // 
            this.dtpEndTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpEndTime.Location = new System.Drawing.Point(142, 112);
            this.dtpEndTime.Name = "dtpEndTime";
            this.dtpEndTime.Size = new System.Drawing.Size(328, 21);
            this.dtpEndTime.TabIndex = 13;
            // 
            // txtWorkOrderApiToken
            // 
            this.txtWorkOrderApiToken.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWorkOrderApiToken.Location = new System.Drawing.Point(142, 252);
            this.txtWorkOrderApiToken.Name = "txtWorkOrderApiToken";
            this.txtWorkOrderApiToken.Size = new System.Drawing.Size(328, 21);
            this.txtWorkOrderApiToken.TabIndex = 7;
            // 
            // lblWorkOrderApiToken
            // 
            this.lblWorkOrderApiToken.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblWorkOrderApiToken.AutoSize = true;
            this.lblWorkOrderApiToken.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblWorkOrderApiToken.Location = new System.Drawing.Point(92, 254);
            this.lblWorkOrderApiToken.Name = "lblWorkOrderApiToken";
            this.lblWorkOrderApiToken.Size = new System.Drawing.Size(44, 17);
            this.lblWorkOrderApiToken.TabIndex = 4;
            this.lblWorkOrderApiToken.Text = "Token";
            // 
            // lblComp
            // 
            this.lblComp.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblComp.AutoSize = true;
            this.lblComp.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblComp.Location = new System.Drawing.Point(93, 219);
            this.lblComp.Name = "lblComp";
            this.lblComp.Size = new System.Drawing.Size(43, 17);
            this.lblComp.TabIndex = 14;
            this.lblComp.Text = "租组";
            // 
            // txtComp
            // 
            this.txtComp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComp.Location = new System.Drawing.Point(142, 217);
            this.txtComp.Name = "txtComp";
            this.txtComp.Size = new System.Drawing.Size(328, 21);
            this.txtComp.TabIndex = 15;
            // 
            // txtReDataId
            // 
            this.txtReDataId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtReDataId.Location = new System.Drawing.Point(142, 322);
            this.txtReDataId.Name = "txtReDataId";
            this.txtReDataId.Size = new System.Drawing.Size(328, 21);
            this.txtReDataId.TabIndex = 17;
            // 
            // tbtnDataReSendButton
            // 
            this.tbtnDataReSendButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tbtnDataReSendButton.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tbtnDataReSendButton.Location = new System.Drawing.Point(477, 321);
            this.tbtnDataReSendButton.Name = "tbtnDataReSendButton";
            this.tbtnDataReSendButton.Size = new System.Drawing.Size(75, 23);
            this.tbtnDataReSendButton.TabIndex = 16;
            this.tbtnDataReSendButton.Text = "补传";
            this.tbtnDataReSendButton.UseVisualStyleBackColor = true;
            this.tbtnDataReSendButton.Click += new System.EventHandler(this.tbtnReDataSend_Click);
            // 
            // lblDeleteMm
            // 
            this.lblDeleteMm.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblDeleteMm.AutoSize = true;
            this.lblDeleteMm.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblDeleteMm.Location = new System.Drawing.Point(20, 184);
            this.lblDeleteMm.Name = "lblDeleteMm";
            this.lblDeleteMm.Size = new System.Drawing.Size(116, 17);
            this.lblDeleteMm.TabIndex = 18;
            this.lblDeleteMm.Text = "删除物料数据Url";
            // 
            // txtDeleteMmApiUrl
            // 
            this.txtDeleteMmApiUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDeleteMmApiUrl.Location = new System.Drawing.Point(142, 182);
            this.txtDeleteMmApiUrl.Name = "txtDeleteMmApiUrl";
            this.txtDeleteMmApiUrl.Size = new System.Drawing.Size(328, 21);
            this.txtDeleteMmApiUrl.TabIndex = 19;
            // 
            // txbDeleteMm
            // 
            this.txbDeleteMm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txbDeleteMm.Location = new System.Drawing.Point(142, 287);
            this.txbDeleteMm.Name = "txbDeleteMm";
            this.txbDeleteMm.Size = new System.Drawing.Size(328, 21);
            this.txbDeleteMm.TabIndex = 20;
            // 
            // tbtnDeleteMm
            // 
            this.tbtnDeleteMm.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tbtnDeleteMm.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tbtnDeleteMm.Location = new System.Drawing.Point(477, 286);
            this.tbtnDeleteMm.Name = "tbtnDeleteMm";
            this.tbtnDeleteMm.Size = new System.Drawing.Size(75, 23);
            this.tbtnDeleteMm.TabIndex = 21;
            this.tbtnDeleteMm.Text = "删除";
            this.tbtnDeleteMm.UseVisualStyleBackColor = true;
            this.tbtnDeleteMm.Click += new System.EventHandler(this.tbtnDeleteMm_Click);
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.button1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button1.Location = new System.Drawing.Point(268, 415);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 8;
            this.button1.Text = "确定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.OK_Click);
            // 
            // FrmDalraVanOption
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(557, 504);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FrmDalraVanOption";
            this.Text = "ݏXWBCCC山西线：ܘ";
            this.Load += new System.EventHandler(this.FrmDalraVanOption_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Created in InitializeComponent. The text boxes and pickers hold edited values only until
        /// OK copies them into the DalraVan object.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblServerAddress;
        private System.Windows.Forms.TextBox txtServerAddress;
        private System.Windows.Forms.Label lblWorkOrderApiUrl;
        private System.Windows.Forms.TextBox txtWorkOrderApiUrl;
        private System.Windows.Forms.Label lblStorageSubmissionApiUrl;
        private System.Windows.Forms.TextBox txtStorageSubmissionApiUrl;
        private System.Windows.Forms.Label lblWorkOrderApiToken;
        private System.Windows.Forms.TextBox txtWorkOrderApiToken;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button GetWorkOrderApi;
        private System.Windows.Forms.Label lblStartTime;
        private System.Windows.Forms.Label lblEndTime;
        private System.Windows.Forms.DateTimePicker dtpStartTime;
        private System.Windows.Forms.DateTimePicker dtpEndTime;
        private System.Windows.Forms.Label lblComp;
        private System.Windows.Forms.TextBox txtComp;
        private System.Windows.Forms.TextBox txtReDataId;
        private System.Windows.Forms.Button tbtnDataReSendButton;
        private System.Windows.Forms.Label lblDeleteMm;
        private System.Windows.Forms.TextBox txtDeleteMmApiUrl;
        /// <summary>
        /// Holds the material id to delete. It is separate from txtDeleteMmApiUrl, which holds the
        /// delete endpoint setting.
        /// </summary>
        private System.Windows.Forms.TextBox txbDeleteMm;
        private System.Windows.Forms.Button tbtnDeleteMm;
    }
}
