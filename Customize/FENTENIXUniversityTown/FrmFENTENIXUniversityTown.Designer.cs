using System;
using System.Windows.Forms;
using Weighing;

namespace Customize.FENTENIXUniversityTown
{
    partial class FrmFENTENIXUniversityTown : Form
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private FENTENIXUniversityTown _instace = FENTENIXUniversityTown.Instanse;
        public FrmFENTENIXUniversityTown()
        {
            InitializeComponent();
        }
        private void Frm_Load(object sender, EventArgs ex)
        {
            this.txtTimerInterval.Text = _instace.TimerInterval.ToString();
            this.txtAPIDomain.Text = _instace.ApiDomain;
            this.txtAPIToken.Text = _instace.ApiToken;
            this.txtApiPushWeighBill.Text = _instace.ApiPushWeighBill;
        }
        private void btnSave_Click(object sender, EventArgs ex)
        {
            _instace.TimerInterval = this.txtTimerInterval.Text.ToInt32();
            _instace.ApiDomain = this.txtAPIDomain.Text;
            _instace.ApiToken = this.txtAPIToken.Text;
            _instace.ApiPushWeighBill = this.txtApiPushWeighBill.Text;
            MessageBox.Show(OptionsHelper.Save(_instace) > 0 ? "保存成功！" : "保存失败");
            this.Close();
        }
        private void btnCancel_Click(object sender, EventArgs ex)
        {
            this.Close();
        }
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelInterval = new System.Windows.Forms.Label();
            this.labelApiDomain = new System.Windows.Forms.Label();
            this.labelApiToken = new System.Windows.Forms.Label();
            this.labelApiPushWeighBill = new System.Windows.Forms.Label();
            this.txtTimerInterval = new System.Windows.Forms.TextBox();
            this.txtAPIDomain = new System.Windows.Forms.TextBox();
            this.txtApiPushWeighBill = new System.Windows.Forms.TextBox();
            this.txtAPIToken = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 24.55357F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 75.44643F));
            this.tableLayoutPanel1.Controls.Add(this.labelInterval, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelApiDomain, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelApiToken, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelApiPushWeighBill, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtTimerInterval, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtAPIDomain, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtApiPushWeighBill, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.txtAPIToken, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 52F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(448, 288);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // labelInterval
            // 
            this.labelInterval.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelInterval.AutoSize = true;
            this.labelInterval.Location = new System.Drawing.Point(36, 11);
            this.labelInterval.Name = "labelInterval";
            this.labelInterval.Size = new System.Drawing.Size(71, 12);
            this.labelInterval.TabIndex = 14;
            this.labelInterval.Text = "刷新频率：";
            // 
            // labelApiDomain
            // 
            this.labelApiDomain.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelApiDomain.AutoSize = true;
            this.labelApiDomain.Location = new System.Drawing.Point(42, 45);
            this.labelApiDomain.Name = "labelApiDomain";
            this.labelApiDomain.Size = new System.Drawing.Size(65, 12);
            this.labelApiDomain.TabIndex = 15;
            this.labelApiDomain.Text = "API域名：";
            // 
            // labelApiToken
            // 
            this.labelApiToken.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelApiToken.AutoSize = true;
            this.labelApiToken.Location = new System.Drawing.Point(72, 79);
            this.labelApiToken.Name = "labelApiToken";
            this.labelApiToken.Size = new System.Drawing.Size(35, 12);
            this.labelApiToken.TabIndex = 16;
            this.labelApiToken.Text = "密钥：";
            // 
            // labelApiPushWeighBill
            // 
            this.labelApiPushWeighBill.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelApiPushWeighBill.AutoSize = true;
            this.labelApiPushWeighBill.Location = new System.Drawing.Point(6, 113);
            this.labelApiPushWeighBill.Name = "labelApiPushWeighBill";
            this.labelApiPushWeighBill.Size = new System.Drawing.Size(101, 12);
            this.labelApiPushWeighBill.TabIndex = 17;
            this.labelApiPushWeighBill.Text = "上传账单URL：";
            // 
            // txtTimerInterval
            // 
            this.txtTimerInterval.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtTimerInterval.Location = new System.Drawing.Point(113, 6);
            this.txtTimerInterval.Name = "txtTimerInterval";
            this.txtTimerInterval.Size = new System.Drawing.Size(95, 21);
            this.txtTimerInterval.TabIndex = 18;
            // 
            // txtAPIDomain
            // 
            this.txtAPIDomain.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtAPIDomain.Location = new System.Drawing.Point(113, 40);
            this.txtAPIDomain.Name = "txtAPIDomain";
            this.txtAPIDomain.Size = new System.Drawing.Size(304, 21);
            this.txtAPIDomain.TabIndex = 19;
            // 
            // txtApiPushWeighBill
            // 
            this.txtApiPushWeighBill.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtApiPushWeighBill.Location = new System.Drawing.Point(113, 108);
            this.txtApiPushWeighBill.Name = "txtApiPushWeighBill";
            this.txtApiPushWeighBill.Size = new System.Drawing.Size(304, 21);
            this.txtApiPushWeighBill.TabIndex = 20;
            // 
            // txtAPIToken
            // 
            this.txtAPIToken.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtAPIToken.Location = new System.Drawing.Point(113, 74);
            this.txtAPIToken.Name = "txtAPIToken";
            this.txtAPIToken.Size = new System.Drawing.Size(304, 21);
            this.txtAPIToken.TabIndex = 21;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.btnCancel, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.btnSave, 0, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(113, 139);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(304, 28);
            this.tableLayoutPanel2.TabIndex = 22;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnCancel.Location = new System.Drawing.Point(183, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 22);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSave.Location = new System.Drawing.Point(31, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 22);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // FrmFENTENIXUniversityTown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 288);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FrmFENTENIXUniversityTown";
            this.Text = "示例客户";
            this.Load += new System.EventHandler(this.Frm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labelInterval;
        private System.Windows.Forms.Label labelApiDomain;
        private System.Windows.Forms.Label labelApiToken;
        private System.Windows.Forms.Label labelApiPushWeighBill;
        private System.Windows.Forms.TextBox txtTimerInterval;
        private System.Windows.Forms.TextBox txtAPIDomain;
        private System.Windows.Forms.TextBox txtApiPushWeighBill;
        private System.Windows.Forms.TextBox txtAPIToken;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
    }
}
