/*
 * Settings window for the four service options of the QR add-on. On load it fills its text boxes
 * from EvnoNix.Instance. Save copies the values back, stores that object through OptionsHelper,
 * reports the outcome and closes only on success; Cancel closes without copying.
 */
using System;
using System.Windows.Forms;

namespace Customize.莞香二维码
{
    public class FormSetting : Form
    {


        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label lbOrderUrl;
        private System.Windows.Forms.TextBox txtOrderUrl;
        private System.Windows.Forms.Label lbPayUrl;
        private System.Windows.Forms.TextBox txtPayUrl;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label labelTimeOut;
        private System.Windows.Forms.Label labelPushWeightInfoUrl;
        private System.Windows.Forms.TextBox txtPayOrderTimeOut;
        private System.Windows.Forms.TextBox txtPushWeightInfoUrl;
        /// <summary>
        /// Edits are written straight onto the shared EvnoNix.Instance, so the running add-on sees
        /// new values as soon as they are assigned, even if the save below then fails.
        /// </summary>
        private EvnoNix Options = EvnoNix.Instance;

        public FormSetting()
        {
            // 初始化组件
            InitializeComponent();
        }

        /// <summary>
        /// The timeout is shown as text, and the three addresses are copied as they are.
        /// </summary>
        private void FormSetting_Load(object sender, EventArgs e)
        {
            this.txtOrderUrl.Text = this.Options.OrderUrl;
            this.txtPayOrderTimeOut.Text = this.Options.PayOrderTimeout.ToString();
            this.txtPayUrl.Text = this.Options.PayUrl;
            this.txtPushWeightInfoUrl.Text = this.Options.PushWeightInfoUrl;
        }
        /// <summary>
        /// 取消
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            this.Options.OrderUrl = this.txtOrderUrl.Text;
            this.Options.PayOrderTimeout = Weighing.BaseTypeExt.ToInt32(this.txtPayOrderTimeOut.Text);
            this.Options.PayUrl = this.txtPayUrl.Text;
            this.Options.PushWeightInfoUrl = this.txtPushWeightInfoUrl.Text;
            // Save returns a count, and any value above zero is taken as success; on failure the
            // window stays open so the entries can be corrected.
            bool isSuccess = Weighing.OptionsHelper.Save(this.Options) > 0;

            MessageBox.Show(isSuccess ? "保存成功!" : "保存失败!");

            if (isSuccess)
            {
                this.Close();
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region 组件设计器

        /// <summary>
        /// Lays out a two-column grid with labels right-aligned in column 0 and text boxes in
        /// column 1. The rows hold the order, query and push addresses and the timeout, with a
        /// nested two-button panel in row 4.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.lbPayUrl = new System.Windows.Forms.Label();
            this.txtOrderUrl = new System.Windows.Forms.TextBox();
            this.labelTimeOut = new System.Windows.Forms.Label();
            this.lbOrderUrl = new System.Windows.Forms.Label();
            this.txtPayUrl = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.labelPushWeightInfoUrl = new System.Windows.Forms.Label();
            this.txtPayOrderTimeOut = new System.Windows.Forms.TextBox();
            this.txtPushWeightInfoUrl = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.AllowDrop = true;
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.lbOrderUrl, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.txtOrderUrl, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.lbPayUrl, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.txtPayUrl, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.labelPushWeightInfoUrl, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.txtPushWeightInfoUrl, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.labelTimeOut, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.txtPayOrderTimeOut, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.tableLayoutPanel1, 1, 4);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 5;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(431, 170);
            this.tableLayoutPanel.TabIndex = 3;
            // 
            // lbPayUrl
            // 
            this.lbPayUrl.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lbPayUrl.AutoSize = true;
            this.lbPayUrl.Location = new System.Drawing.Point(15, 39);
            this.lbPayUrl.Name = "lbPayUrl";
            this.lbPayUrl.Size = new System.Drawing.Size(71, 12);
            this.lbPayUrl.TabIndex = 13;
            this.lbPayUrl.Text = "查询订单接口：";
            // 
            // txtOrderUrl
            // 
            this.txtOrderUrl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtOrderUrl.Location = new System.Drawing.Point(92, 4);
            this.txtOrderUrl.Name = "txtOrderUrl";
            this.txtOrderUrl.Size = new System.Drawing.Size(330, 21);
            this.txtOrderUrl.TabIndex = 14;
            // 
            // labelTimeOut
            // 
            this.labelTimeOut.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelTimeOut.AutoSize = true;
            this.labelTimeOut.Location = new System.Drawing.Point(9, 103);
            this.labelTimeOut.Name = "labelTimeOut";
            this.labelTimeOut.Size = new System.Drawing.Size(77, 12);
            this.labelTimeOut.TabIndex = 22;
            this.labelTimeOut.Text = "订单超时时间：";
            // 
            // lbOrderUrl
            // 
            this.lbOrderUrl.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lbOrderUrl.AutoSize = true;
            this.lbOrderUrl.Location = new System.Drawing.Point(3, 9);
            this.lbOrderUrl.Name = "lbOrderUrl";
            this.lbOrderUrl.Size = new System.Drawing.Size(83, 12);
            this.lbOrderUrl.TabIndex = 15;
            this.lbOrderUrl.Text = "获取订单地址：";
            // 
            // txtPayUrl
            // 
            this.txtPayUrl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtPayUrl.Location = new System.Drawing.Point(92, 34);
            this.txtPayUrl.Name = "txtPayUrl";
            this.txtPayUrl.Size = new System.Drawing.Size(330, 21);
            this.txtPayUrl.TabIndex = 16;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnSave, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(92, 130);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(330, 35);
            this.tableLayoutPanel1.TabIndex = 20;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnCancel.Location = new System.Drawing.Point(202, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 29);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSave.Location = new System.Drawing.Point(37, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 29);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "保存(&S) ";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // labelPushWeightInfoUrl
            // 
            this.labelPushWeightInfoUrl.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelPushWeightInfoUrl.AutoSize = true;
            this.labelPushWeightInfoUrl.Location = new System.Drawing.Point(9, 69);
            this.labelPushWeightInfoUrl.Name = "labelPushWeightInfoUrl";
            this.labelPushWeightInfoUrl.Size = new System.Drawing.Size(77, 12);
            this.labelPushWeightInfoUrl.TabIndex = 14;
            this.labelPushWeightInfoUrl.Text = "推送过磅地址：";
            // 
            // txtPayOrderTimeOut
            // 
            this.txtPayOrderTimeOut.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtPayOrderTimeOut.Location = new System.Drawing.Point(92, 98);
            this.txtPayOrderTimeOut.Name = "txtPayOrderTimeOut";
            this.txtPayOrderTimeOut.Size = new System.Drawing.Size(330, 21);
            this.txtPayOrderTimeOut.TabIndex = 23;
            // 
            // txtPushWeightInfoUrl
            // 
            this.txtPushWeightInfoUrl.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtPushWeightInfoUrl.Location = new System.Drawing.Point(92, 65);
            this.txtPushWeightInfoUrl.Name = "txtPushWeightInfoUrl";
            this.txtPushWeightInfoUrl.Size = new System.Drawing.Size(330, 21);
            this.txtPushWeightInfoUrl.TabIndex = 24;
            // 
            // FormSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(431, 170);
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "FormSetting";
            this.Text = "莞香二维码 设置";
            this.Load += new System.EventHandler(this.FormSetting_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion


    }
}
