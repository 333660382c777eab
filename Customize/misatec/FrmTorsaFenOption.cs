/*
 * A settings form for the shared TorsaFen instance. On load it copies the instance's interval, API
 * addresses and station id into text boxes. The OK button writes them back and calls
 * OptionsHelper.Save, and closes the form only when Save returns a positive count. A second button
 * prompts for a ticket number and, if a matching record exists, calls the instance's data, picture
 * and video upload methods.
 */
namespace Customize.misatec
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Weighing;
    using Weighing.BLL;
    using Weighing.Comm;

    public class FrmTorsaFenOption : Form
    {
        /// <summary>
        /// Static, so the last entered ticket number is offered again even after the form is closed
        /// and reopened.
        /// </summary>
        private static string lastTicketNo;
        /// <summary>
        /// The shared singleton: BtnOk_Click changes its properties before saving, so a failed save
        /// still leaves the new values in memory.
        /// </summary>
        private TorsaFen option = TorsaFen.Instance;
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel;
        private TextBox txtApiVideoUpload;
        private TextBox txtApiPicUpload;
        private TextBox txtApiWeightUpload;
        private Label lblWeightUpload;
        private Label lblDomain;
        private Label lblPicUpload;
        private Label lblVideoUpload;
        private TextBox txtApiDomain;
        private Label lblInterval;
        private TextBox txtInterval;
        private TextBox txtStationId;
        private Label lblStationId;
        private Button btnOk;
        private Button btnUploadNMG;

        public FrmTorsaFenOption()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void FrmTorsaFenOption_Load(object sender, EventArgs e)
        {
            this.txtInterval.Text = this.option.TimerInterval.ToString();
            this.txtApiDomain.Text = this.option.ApiDomain;
            this.txtApiWeightUpload.Text = this.option.ApiWeightUpload;
            this.txtApiPicUpload.Text = this.option.ApiPicUpload;
            this.txtApiVideoUpload.Text = this.option.ApiVideoUpload;
            this.txtStationId.Text = this.option.ZcStationId;
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel = new TableLayoutPanel();
            this.txtStationId = new TextBox();
            this.lblStationId = new Label();
            this.btnOk = new Button();
            this.txtApiVideoUpload = new TextBox();
            this.txtApiPicUpload = new TextBox();
            this.txtApiWeightUpload = new TextBox();
            this.lblWeightUpload = new Label();
            this.lblDomain = new Label();
            this.lblPicUpload = new Label();
            this.lblVideoUpload = new Label();
            this.txtApiDomain = new TextBox();
            this.lblInterval = new Label();
            this.txtInterval = new TextBox();
            this.btnUploadNMG = new Button();
            this.tableLayoutPanel.SuspendLayout();
            base.SuspendLayout();
            this.tableLayoutPanel.AllowDrop = true;
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 34.85839f));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65.14161f));
            this.tableLayoutPanel.Controls.Add(this.btnOk, 1, 6);
            this.tableLayoutPanel.Controls.Add(this.txtStationId, 1, 5);
            this.tableLayoutPanel.Controls.Add(this.lblStationId, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.txtApiVideoUpload, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.txtApiPicUpload, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.txtApiWeightUpload, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.lblWeightUpload, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.lblDomain, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.lblPicUpload, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.lblVideoUpload, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.txtApiDomain, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.lblInterval, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.txtInterval, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.btnUploadNMG, 0, 6);
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Location = new Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 7;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            this.tableLayoutPanel.Size = new Size(0x1cb, 0x112);
            this.tableLayoutPanel.TabIndex = 2;
            this.txtStationId.Anchor = AnchorStyles.Left;
            this.txtStationId.Location = new Point(0xa3, 0x99);
            this.txtStationId.Name = "txtStationId";
            this.txtStationId.Size = new Size(0x125, 0x1a);
            this.txtStationId.TabIndex = 0x16;
            this.lblStationId.Anchor = AnchorStyles.Right;
            this.lblStationId.AutoSize = true;
            this.lblStationId.Location = new Point(0x69, 0x9b);
            this.lblStationId.Name = "label9";
            this.lblStationId.Size = new Size(0x34, 20);
            this.lblStationId.TabIndex = 0x15;
            this.lblStationId.Text = "地磅ID";
            this.btnOk.Anchor = AnchorStyles.None;
            this.btnOk.Location = new Point(0x108, 0xd1);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(90, 0x23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.BtnOk_Click);
            this.txtApiVideoUpload.Anchor = AnchorStyles.Left;
            this.txtApiVideoUpload.Location = new Point(0xa3, 0x7b);
            this.txtApiVideoUpload.Name = "txtDianziApiVideoUpload";
            this.txtApiVideoUpload.Size = new Size(0x125, 0x1a);
            this.txtApiVideoUpload.TabIndex = 7;
            this.txtApiPicUpload.Anchor = AnchorStyles.Left;
            this.txtApiPicUpload.Location = new Point(0xa3, 0x5d);
            this.txtApiPicUpload.Name = "txtDianziApiPicUpload";
            this.txtApiPicUpload.Size = new Size(0x125, 0x1a);
            this.txtApiPicUpload.TabIndex = 6;
            this.txtApiWeightUpload.Anchor = AnchorStyles.Left;
            this.txtApiWeightUpload.Location = new Point(0xa3, 0x3f);
            this.txtApiWeightUpload.Name = "txtDianziApiWeightUpload";
            this.txtApiWeightUpload.Size = new Size(0x125, 0x1a);
            this.txtApiWeightUpload.TabIndex = 5;
            this.lblWeightUpload.Anchor = AnchorStyles.Right;
            this.lblWeightUpload.AutoSize = true;
            this.lblWeightUpload.Location = new Point(0x40, 0x41);
            this.lblWeightUpload.Name = "label2";
            this.lblWeightUpload.Size = new Size(0x5d, 20);
            this.lblWeightUpload.TabIndex = 2;
            this.lblWeightUpload.Text = "电子磅重量上传";
            this.lblDomain.Anchor = AnchorStyles.Right;
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new Point(0x4e, 0x23);
            this.lblDomain.Name = "label1";
            this.lblDomain.Size = new Size(0x4f, 20);
            this.lblDomain.TabIndex = 0;
            this.lblDomain.Text = "电子磅接口域名";
            this.lblPicUpload.Anchor = AnchorStyles.Right;
            this.lblPicUpload.AutoSize = true;
            this.lblPicUpload.Location = new Point(0x40, 0x5f);
            this.lblPicUpload.Name = "label3";
            this.lblPicUpload.Size = new Size(0x5d, 20);
            this.lblPicUpload.TabIndex = 1;
            this.lblPicUpload.Text = "电子磅图片上传";
            this.lblVideoUpload.Anchor = AnchorStyles.Right;
            this.lblVideoUpload.AutoSize = true;
            this.lblVideoUpload.Location = new Point(0x40, 0x7d);
            this.lblVideoUpload.Name = "label4";
            this.lblVideoUpload.Size = new Size(0x5d, 20);
            this.lblVideoUpload.TabIndex = 3;
            this.lblVideoUpload.Text = "电子磅视频上传";
            this.txtApiDomain.Anchor = AnchorStyles.Left;
            this.txtApiDomain.Location = new Point(0xa3, 0x21);
            this.txtApiDomain.Name = "txtDianziApiDomain";
            this.txtApiDomain.Size = new Size(0x125, 0x1a);
            this.txtApiDomain.TabIndex = 4;
            this.lblInterval.Anchor = AnchorStyles.Right;
            this.lblInterval.AutoSize = true;
            this.lblInterval.Location = new Point(0x48, 5);
            this.lblInterval.Name = "label13";
            this.lblInterval.Size = new Size(0x55, 20);
            this.lblInterval.TabIndex = 13;
            this.lblInterval.Text = "查询周期(s)";
            this.txtInterval.Anchor = AnchorStyles.Left;
            this.txtInterval.Location = new Point(0xa3, 3);
            this.txtInterval.Name = "txtDianziApiSpan";
            this.txtInterval.Size = new Size(0x5f, 0x1a);
            this.txtInterval.TabIndex = 14;
            this.btnUploadNMG.Anchor = AnchorStyles.Left;
            this.btnUploadNMG.Location = new Point(3, 0xd1);
            this.btnUploadNMG.Name = "btnUploadNMG";
            this.btnUploadNMG.Size = new Size(0x8f, 0x23);
            this.btnUploadNMG.TabIndex = 0x17;
            this.btnUploadNMG.Text = "自定义重传";
            this.btnUploadNMG.UseVisualStyleBackColor = true;
            this.btnUploadNMG.Click += new EventHandler(this.BtnUploadNMG_Click);
            base.AutoScaleMode = AutoScaleMode.None;
            base.ClientSize = new Size(0x1cb, 0x112);
            base.Controls.Add(this.tableLayoutPanel);
            this.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            base.Name = "FrmTorsaFenOption";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "电子磅接口设置";
            base.Load += new EventHandler(this.FrmTorsaFenOption_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            base.ResumeLayout(false);
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            this.option.TimerInterval = this.txtInterval.Text.ToInt32();
            this.option.ApiDomain = this.txtApiDomain.Text;
            this.option.ApiWeightUpload = this.txtApiWeightUpload.Text;
            this.option.ApiPicUpload = this.txtApiPicUpload.Text;
            this.option.ApiVideoUpload = this.txtApiVideoUpload.Text;
            this.option.ZcStationId = this.txtStationId.Text;
            // Any count above zero counts as success; zero or less keeps the form open for another
            // try.
            bool flag = OptionsHelper.Save(this.option) > 0;
            MessageBox.Show(flag ? "保存成功" : "保存失败");
            if (flag)
            {
                base.Close();
            }
        }

        private void BtnUploadNMG_Click(object sender, EventArgs e)
        {
            string str = InputBox.Show("请输入上传的小票号", "自定义重传", lastTicketNo, null, '\0');
            // Stored before the blank check, so a cancelled or empty entry replaces the previous
            // default.
            lastTicketNo = str;
            if (!string.IsNullOrWhiteSpace(str))
            {
                try
                {
                    // The lookup guards all three uploads; an exception from the lookup or any
                    // upload goes to the catch and is shown as a message box.
                    if (weight_informationBLL.Instance.GetModelByNo(str) != null)
                    {
                        LogHelper.Customize("运政推送自定义重传, 小票号: " + str);
                        // Data, then picture, then video; if an earlier call throws, the later
                        // ones do not run.
                        this.option.UploadOverloadData(str);
                        this.option.UploadOverloadPicture(str);
                        this.option.UploadOverloadVideo(str);
                        MessageBox.Show("已添加到后台打票上传队列");
                    }
                    else
                    {
                        MessageBox.Show("查无此小票号");
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message);
                }
            }
        }
    }
}
