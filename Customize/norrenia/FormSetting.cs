/*
 * Settings dialog that loads upload configuration from the shared GdDomesticContainer instance
 * into text boxes, writes the edited values back and saves them when the operator confirms, and
 * can start a manual upload for one serial number. The form keeps no settings of its own: every
 * read and write goes through the singleton. Numeric fields are shown with ToString and read back
 * with ToInt32. Both button handlers catch any exception and show its message instead of letting
 * it escape.
 */
using System;
using System.Windows.Forms;
using Weighing;
using Weighing.Comm;

namespace Customize.norrenia
{
    public class FormSetting : Form
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanelMain;
        private Button buttonSure;
        private TextBox tbApiToken;
        private Label lblApiToken;
        private Label lblApiDomain;
        private TextBox tbApiDomain;
        private TableLayoutPanel tableLayoutPanelButtons;
        private Label lblGateCode;
        private TextBox tbGateCode;
        private Label lblApiGateData;
        private Label lblApiHeartBeat;
        private TextBox tbApiGateData;
        private TextBox tbApiHeartBeat;
        private Button btnUpload;
        private Label lblTimerInterval;
        private Label lblUploadLimit;
        private TextBox tbTimerInterval;
        private TextBox tbUploadLimit;

        /// <summary>
        /// Captured when the form is constructed; the load, save and upload handlers all use this
        /// same object.
        /// </summary>
        private readonly GdDomesticContainer _gdDomesticContainer = GdDomesticContainer.Instance;

        public FormSetting()
        {
            InitializeComponent();
        }

        private void FormSetting_Load(object sender, EventArgs e)
        {
            tbApiDomain.Text = _gdDomesticContainer.ApiDomain;
            tbApiToken.Text = _gdDomesticContainer.ApiToken;
            tbGateCode.Text = _gdDomesticContainer.GateCode;

            tbApiGateData.Text = _gdDomesticContainer.ApiGateData;
            tbApiHeartBeat.Text = _gdDomesticContainer.ApiHeartBeat;

            tbTimerInterval.Text = _gdDomesticContainer.TimerInterval.ToString();
            tbUploadLimit.Text = _gdDomesticContainer.UploadLimit.ToString();
        }

        private void buttonSure_Click(object sender, EventArgs e)
        {
            try
            {
                _gdDomesticContainer.ApiDomain = tbApiDomain.Text;
                _gdDomesticContainer.ApiToken = tbApiToken.Text;
                _gdDomesticContainer.GateCode = tbGateCode.Text;

                _gdDomesticContainer.ApiGateData = tbApiGateData.Text;
                _gdDomesticContainer.ApiHeartBeat = tbApiHeartBeat.Text;

                // The integer fields are converted only after the five string fields have been
                // assigned. If a conversion throws, those strings are already set on the shared
                // instance, Save is skipped, and only the exception message is shown.
                _gdDomesticContainer.TimerInterval = tbTimerInterval.Text.ToInt32();
                _gdDomesticContainer.UploadLimit = tbUploadLimit.Text.ToInt32();

                //保存配置文件
                var result = _gdDomesticContainer.Save();
                // A positive return from Save counts as success; zero or a negative value shows
                // the failure message.
                if (result > 0)
                {
                    MessageBox.Show("保存成功");
                }
                else
                {
                    MessageBox.Show("保存失败");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            try
            {
                var serial = InputBox.Show("单号", "手动上传", null, this, '\0');
                // Null, empty or whitespace-only input skips the upload without any message.
                if (!string.IsNullOrWhiteSpace(serial))
                {
                    _gdDomesticContainer.UploadWeighInfo(serial);
                    // This is shown only after UploadWeighInfo returns without throwing.
                    MessageBox.Show("开始上传");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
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
            tableLayoutPanelMain = new TableLayoutPanel();
            tbApiToken = new TextBox();
            lblApiToken = new Label();
            lblApiDomain = new Label();
            tbApiDomain = new TextBox();
            tableLayoutPanelButtons = new TableLayoutPanel();
            btnUpload = new Button();
            buttonSure = new Button();
            lblGateCode = new Label();
            tbGateCode = new TextBox();
            lblApiGateData = new Label();
            lblApiHeartBeat = new Label();
            tbApiGateData = new TextBox();
            tbApiHeartBeat = new TextBox();
            lblTimerInterval = new Label();
            lblUploadLimit = new Label();
            tbTimerInterval = new TextBox();
            tbUploadLimit = new TextBox();
            tableLayoutPanelMain.SuspendLayout();
            tableLayoutPanelButtons.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            tableLayoutPanelMain.ColumnCount = 2;
            tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 29.53451f));
            tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70.46549f));
            tableLayoutPanelMain.Controls.Add(tbApiToken, 1, 3);
            tableLayoutPanelMain.Controls.Add(lblApiToken, 0, 3);
            tableLayoutPanelMain.Controls.Add(lblApiDomain, 0, 0);
            tableLayoutPanelMain.Controls.Add(tbApiDomain, 1, 0);
            tableLayoutPanelMain.Controls.Add(lblGateCode, 0, 4);
            tableLayoutPanelMain.Controls.Add(tbGateCode, 1, 4);
            tableLayoutPanelMain.Controls.Add(lblApiGateData, 0, 1);
            tableLayoutPanelMain.Controls.Add(lblApiHeartBeat, 0, 2);
            tableLayoutPanelMain.Controls.Add(tbApiGateData, 1, 1);
            tableLayoutPanelMain.Controls.Add(tbApiHeartBeat, 1, 2);
            tableLayoutPanelMain.Controls.Add(lblTimerInterval, 0, 5);
            tableLayoutPanelMain.Controls.Add(lblUploadLimit, 0, 6);
            tableLayoutPanelMain.Controls.Add(tbTimerInterval, 1, 5);
            tableLayoutPanelMain.Controls.Add(tbUploadLimit, 1, 6);
            tableLayoutPanelMain.Dock = DockStyle.Fill;
            tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            tableLayoutPanelMain.RowCount = 8;
            tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 35F));
            tableLayoutPanelMain.Size = new System.Drawing.Size(493, 267);
            tableLayoutPanelMain.TabIndex = 0;
            // 
            // tbApiToken
            // 
            tbApiToken.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tbApiToken.Location = new System.Drawing.Point(148, 112);
            tbApiToken.Name = "tbApiToken";
            tbApiToken.Size = new System.Drawing.Size(342, 21);
            tbApiToken.TabIndex = 5;
            // 
            // lblApiToken
            // 
            lblApiToken.Anchor = AnchorStyles.Right;
            lblApiToken.AutoSize = true;
            lblApiToken.Location = new System.Drawing.Point(77, 116);
            lblApiToken.Name = "lblApiToken";
            lblApiToken.Size = new System.Drawing.Size(65, 12);
            lblApiToken.TabIndex = 4;
            lblApiToken.Text = "ApiToken";
            // 
            // lblApiDomain
            // 
            lblApiDomain.Anchor = AnchorStyles.Right;
            lblApiDomain.AutoSize = true;
            lblApiDomain.Location = new System.Drawing.Point(89, 11);
            lblApiDomain.Name = "lblApiDomain";
            lblApiDomain.Size = new System.Drawing.Size(53, 12);
            lblApiDomain.TabIndex = 2;
            lblApiDomain.Text = "ApiDomain";
            // 
            // tbApiDomain
            // 
            tbApiDomain.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tbApiDomain.Location = new System.Drawing.Point(148, 7);
            tbApiDomain.Name = "tbApiDomain";
            tbApiDomain.Size = new System.Drawing.Size(342, 21);
            tbApiDomain.TabIndex = 3;
            // 
            // tableLayoutPanelButtons
            // 
            tableLayoutPanelButtons.ColumnCount = 2;
            tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            tableLayoutPanelButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            tableLayoutPanelButtons.Controls.Add(btnUpload, 0, 0);
            tableLayoutPanelButtons.Controls.Add(buttonSure, 1, 0);
            tableLayoutPanelButtons.Dock = DockStyle.Bottom;
            tableLayoutPanelButtons.Location = new System.Drawing.Point(0, 267);
            tableLayoutPanelButtons.Margin = new Padding(0);
            tableLayoutPanelButtons.Name = "tableLayoutPanelButtons";
            tableLayoutPanelButtons.RowCount = 1;
            tableLayoutPanelButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanelButtons.RowStyles.Add(new RowStyle(SizeType.Absolute, 91F));
            tableLayoutPanelButtons.Size = new System.Drawing.Size(493, 62);
            tableLayoutPanelButtons.TabIndex = 6;
            // 
            // btnUpload
            // 
            btnUpload.Anchor = AnchorStyles.None;
            btnUpload.Location = new System.Drawing.Point(78, 13);
            btnUpload.Name = "btnUpload";
            btnUpload.Size = new System.Drawing.Size(90, 35);
            btnUpload.TabIndex = 13;
            btnUpload.Text = "手动上传";
            btnUpload.UseVisualStyleBackColor = true;
            btnUpload.Click += new EventHandler(btnUpload_Click);
            // 
            // buttonSure
            // 
            buttonSure.Anchor = AnchorStyles.None;
            buttonSure.Location = new System.Drawing.Point(319, 11);
            buttonSure.Name = "buttonSure";
            buttonSure.Size = new System.Drawing.Size(100, 40);
            buttonSure.TabIndex = 0;
            buttonSure.Text = "确定";
            buttonSure.UseVisualStyleBackColor = true;
            buttonSure.Click += new EventHandler(buttonSure_Click);
            // 
            // lblGateCode
            // 
            lblGateCode.Anchor = AnchorStyles.Right;
            lblGateCode.AutoSize = true;
            lblGateCode.Location = new System.Drawing.Point(89, 151);
            lblGateCode.Name = "lblGateCode";
            lblGateCode.Size = new System.Drawing.Size(53, 12);
            lblGateCode.TabIndex = 7;
            lblGateCode.Text = "GateCode";
            // 
            // tbGateCode
            // 
            tbGateCode.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tbGateCode.Location = new System.Drawing.Point(148, 147);
            tbGateCode.Name = "tbGateCode";
            tbGateCode.Size = new System.Drawing.Size(342, 21);
            tbGateCode.TabIndex = 8;
            // 
            // lblApiGateData
            // 
            lblApiGateData.Anchor = AnchorStyles.Right;
            lblApiGateData.AutoSize = true;
            lblApiGateData.Location = new System.Drawing.Point(41, 46);
            lblApiGateData.Name = "lblApiGateData";
            lblApiGateData.Size = new System.Drawing.Size(101, 12);
            lblApiGateData.TabIndex = 9;
            lblApiGateData.Text = "ApiGateData";
            // 
            // lblApiHeartBeat
            // 
            lblApiHeartBeat.Anchor = AnchorStyles.Right;
            lblApiHeartBeat.AutoSize = true;
            lblApiHeartBeat.Location = new System.Drawing.Point(89, 81);
            lblApiHeartBeat.Name = "lblApiHeartBeat";
            lblApiHeartBeat.Size = new System.Drawing.Size(53, 12);
            lblApiHeartBeat.TabIndex = 10;
            lblApiHeartBeat.Text = "ApiHeartBeat";
            // 
            // tbApiGateData
            // 
            tbApiGateData.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tbApiGateData.Location = new System.Drawing.Point(148, 42);
            tbApiGateData.Name = "tbApiGateData";
            tbApiGateData.Size = new System.Drawing.Size(342, 21);
            tbApiGateData.TabIndex = 11;
            // 
            // tbApiHeartBeat
            // 
            tbApiHeartBeat.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tbApiHeartBeat.Location = new System.Drawing.Point(148, 77);
            tbApiHeartBeat.Name = "tbApiHeartBeat";
            tbApiHeartBeat.Size = new System.Drawing.Size(342, 21);
            tbApiHeartBeat.TabIndex = 12;
            // 
            // lblTimerInterval
            // 
            lblTimerInterval.Anchor = AnchorStyles.Right;
            lblTimerInterval.AutoSize = true;
            lblTimerInterval.Location = new System.Drawing.Point(71, 186);
            lblTimerInterval.Name = "lblTimerInterval";
            lblTimerInterval.Size = new System.Drawing.Size(71, 12);
            lblTimerInterval.TabIndex = 13;
            lblTimerInterval.Text = "TimerInterval";
            // 
            // lblUploadLimit
            // 
            lblUploadLimit.Anchor = AnchorStyles.Right;
            lblUploadLimit.AutoSize = true;
            lblUploadLimit.Location = new System.Drawing.Point(65, 221);
            lblUploadLimit.Name = "lblUploadLimit";
            lblUploadLimit.Size = new System.Drawing.Size(77, 12);
            lblUploadLimit.TabIndex = 14;
            lblUploadLimit.Text = "UploadLimit";
            // 
            // tbTimerInterval
            // 
            tbTimerInterval.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tbTimerInterval.Location = new System.Drawing.Point(148, 182);
            tbTimerInterval.Name = "tbTimerInterval";
            tbTimerInterval.Size = new System.Drawing.Size(342, 21);
            tbTimerInterval.TabIndex = 15;
            // 
            // tbUploadLimit
            // 
            tbUploadLimit.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tbUploadLimit.Location = new System.Drawing.Point(148, 217);
            tbUploadLimit.Name = "tbUploadLimit";
            tbUploadLimit.Size = new System.Drawing.Size(342, 21);
            tbUploadLimit.TabIndex = 16;
            // 
            // FormSetting
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(498, 329);
            Controls.Add(tableLayoutPanelMain);
            Controls.Add(tableLayoutPanelButtons);
            Name = "FormSetting";
            Padding = new Padding(0, 0, 5, 0);
            Text = "设置";
            Load += new EventHandler(FormSetting_Load);
            tableLayoutPanelMain.ResumeLayout(false);
            tableLayoutPanelMain.PerformLayout();
            tableLayoutPanelButtons.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
