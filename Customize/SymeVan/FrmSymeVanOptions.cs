/*
 * Options dialog for the SymeVan customizer. On Load it copies the shared instance's API domain,
 * four endpoint settings and two flags into the controls. Save trims the texts, writes them back,
 * calls SaveDBOptions and closes. A third button runs InitFieldDefinition and reports the result
 * in a TimeoutMessageBox. Both check boxes are hidden, so their values are loaded and written back
 * unchanged unless set elsewhere.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Customize.SymeVan
{
    /// <summary>
    /// 选项菜单入口
    /// </summary>
    public class FrmSymeVanOptions : Form
    {
        private IContainer components = null;

        TableLayoutPanel tableLayoutPanel1;
        Label label1;
        Label label2;
        Label label3;
        Label label4;
        TextBox apiDomain;
        TextBox apiGetInfo;
        TextBox apiFirstWeigh;
        TextBox apiWeightResult;
        TableLayoutPanel tableLayoutPanel2;
        Button btn_cancel;
        Button btn_ok;
        CheckBox checkBoxReuploadEnable;
        Label label5;
        TextBox apiIsCompliant;
        CheckBox checkBoxAllowUnknowCar;
        Button button;

        /// <summary>
        /// Shared static instance, so settings saved here go onto the same object other code reads.
        /// </summary>
        SymeVan dllWorking = SymeVan.Instance;

        public FrmSymeVanOptions()
        {
            InitializeComponent();
        }

        private void FrmSymeVanOptions_Load(object sender, EventArgs e)
        {
            InitControl();
        }

        #region 按钮事件
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            // Trimming drops stray spaces around a pasted address before it is stored.
            dllWorking.ApiDomain = this.apiDomain.Text.Trim();
            dllWorking.ApiGetInfo = this.apiGetInfo.Text.Trim();
            dllWorking.ApiFirstWeigh = this.apiFirstWeigh.Text.Trim();
            dllWorking.ApiWeightResult = this.apiWeightResult.Text.Trim();
            dllWorking.ApiIsCompliant = this.apiIsCompliant.Text.Trim();
            dllWorking.AllowUnknowCar = this.checkBoxAllowUnknowCar.Checked;
            // Hidden check boxes still carry the values loaded in InitControl, so saving does not
            // reset these flags.
            dllWorking.ReuploadEnable = this.checkBoxReuploadEnable.Checked;
            // The return value is not checked, so the success message shows and the dialog closes
            // whatever SaveDBOptions returns.
            dllWorking.SaveDBOptions();

            MessageBox.Show("保存成功");

            this.Close();
        }


        private void button_Click(object sender, EventArgs e)
        {
            // The return is read as the number of fields created; zero or less still reports
            // completion, just without a count.
            int num = dllWorking.InitFieldDefinition();
            if (num > 0)
            {
                Weighing.TimeoutMessageBox.Show($"初始化成功生成字段个数:{num}", null, MessageBoxButtons.OK,
                    MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 5000);
            }
            else
            {
                Weighing.TimeoutMessageBox.Show($"初始化字段完成", null, MessageBoxButtons.OK,
                    MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 5000);
            }
        }
        #endregion

        /// <summary>
        /// Runs from the Load handler, after InitializeComponent has built the controls, so the
        /// stored settings appear each time the dialog opens.
        /// </summary>
        private void InitControl()
        {
            this.apiDomain.Text = dllWorking.ApiDomain;
            this.apiGetInfo.Text = dllWorking.ApiGetInfo;
            this.apiFirstWeigh.Text = dllWorking.ApiFirstWeigh;
            this.apiWeightResult.Text = dllWorking.ApiWeightResult;
            this.apiIsCompliant.Text = dllWorking.ApiIsCompliant;
            this.checkBoxAllowUnknowCar.Checked = dllWorking.AllowUnknowCar;
            this.checkBoxReuploadEnable.Checked = dllWorking.ReuploadEnable;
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            apiDomain = new TextBox();
            apiGetInfo = new TextBox();
            apiFirstWeigh = new TextBox();
            apiWeightResult = new TextBox();
            tableLayoutPanel2 = new TableLayoutPanel();
            btn_cancel = new Button();
            btn_ok = new Button();
            checkBoxReuploadEnable = new CheckBox();
            label5 = new Label();
            apiIsCompliant = new TextBox();
            checkBoxAllowUnknowCar = new CheckBox();
            button = new Button();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(label1, 0, 1);
            tableLayoutPanel1.Controls.Add(label2, 0, 2);
            tableLayoutPanel1.Controls.Add(label4, 0, 3);
            tableLayoutPanel1.Controls.Add(label3, 0, 4);
            tableLayoutPanel1.Controls.Add(apiDomain, 1, 1);
            tableLayoutPanel1.Controls.Add(apiGetInfo, 1, 2);
            tableLayoutPanel1.Controls.Add(apiFirstWeigh, 1, 3);
            tableLayoutPanel1.Controls.Add(apiWeightResult, 1, 4);
            tableLayoutPanel1.Controls.Add(checkBoxReuploadEnable, 1, 7);
            tableLayoutPanel1.Controls.Add(label5, 0, 5);
            tableLayoutPanel1.Controls.Add(apiIsCompliant, 1, 5);
            tableLayoutPanel1.Controls.Add(checkBoxAllowUnknowCar, 1, 6);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 8);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 9;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.Size = new Size(496, 298);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Location = new Point(57, 39);
            label1.Name = "label1";
            label1.Size = new Size(53, 12);
            label1.TabIndex = 0;
            label1.Text = "接口域名";
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Location = new Point(33, 69);
            label2.Name = "label2";
            label2.Size = new Size(77, 12);
            label2.TabIndex = 1;
            label2.Text = "获取车辆信息";
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Location = new Point(3, 129);
            label3.Name = "label3";
            label3.Size = new Size(107, 12);
            label3.TabIndex = 2;
            label3.Text = "车辆装载完毕 判断";
            // 
            // label4
            // 
            label4.Anchor = AnchorStyles.Right;
            label4.AutoSize = true;
            label4.Location = new Point(15, 99);
            label4.Name = "label4";
            label4.Size = new Size(95, 12);
            label4.TabIndex = 3;
            label4.Text = "毛重数据上传时";
            // 
            // apiDomain
            // 
            apiDomain.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            apiDomain.Location = new Point(116, 34);
            apiDomain.Name = "apiDomain";
            apiDomain.Size = new Size(377, 21);
            apiDomain.TabIndex = 4;
            // 
            // apiGetInfo
            // 
            apiGetInfo.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            apiGetInfo.Location = new Point(116, 64);
            apiGetInfo.Name = "apiGetInfo";
            apiGetInfo.Size = new Size(377, 21);
            apiGetInfo.TabIndex = 5;
            // 
            // apiFirstWeigh
            // 
            apiFirstWeigh.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            apiFirstWeigh.Location = new Point(116, 94);
            apiFirstWeigh.Name = "apiFirstWeigh";
            apiFirstWeigh.Size = new Size(377, 21);
            apiFirstWeigh.TabIndex = 6;
            // 
            // apiWeightResult
            // 
            apiWeightResult.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            apiWeightResult.Location = new Point(116, 124);
            apiWeightResult.Name = "apiWeightResult";
            apiWeightResult.Size = new Size(377, 21);
            apiWeightResult.TabIndex = 7;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 3;
            tableLayoutPanel1.SetColumnSpan(tableLayoutPanel2, 3);
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            tableLayoutPanel2.Controls.Add(btn_cancel, 2, 0);
            tableLayoutPanel2.Controls.Add(btn_ok, 1, 0);
            tableLayoutPanel2.Controls.Add(button, 0, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(0, 240);
            tableLayoutPanel2.Margin = new Padding(0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.Size = new Size(496, 58);
            tableLayoutPanel2.TabIndex = 8;
            // 
            // btn_cancel
            // 
            btn_cancel.Anchor = AnchorStyles.None;
            btn_cancel.Location = new Point(366, 9);
            btn_cancel.Name = "btn_cancel";
            btn_cancel.Size = new Size(94, 39);
            btn_cancel.TabIndex = 1;
            btn_cancel.Text = "取消";
            btn_cancel.UseVisualStyleBackColor = true;
            btn_cancel.Click += btn_cancel_Click;
            // 
            // btn_ok
            // 
            btn_ok.Anchor = AnchorStyles.None;
            btn_ok.Location = new Point(200, 9);
            btn_ok.Name = "btn_ok";
            btn_ok.Size = new Size(94, 39);
            btn_ok.TabIndex = 0;
            btn_ok.Text = "保存";
            btn_ok.UseVisualStyleBackColor = true;
            btn_ok.Click += btn_ok_Click;
            // 
            // checkBoxReuploadEnable
            // 
            checkBoxReuploadEnable.Anchor = AnchorStyles.Left;
            checkBoxReuploadEnable.AutoSize = true;
            checkBoxReuploadEnable.Location = new Point(116, 217);
            checkBoxReuploadEnable.Name = "checkBoxReuploadEnable";
            checkBoxReuploadEnable.Size = new Size(96, 16);
            checkBoxReuploadEnable.TabIndex = 9;
            checkBoxReuploadEnable.Text = "启用本次补传";
            checkBoxReuploadEnable.UseVisualStyleBackColor = true;
            checkBoxReuploadEnable.Visible = false;
            // 
            // label5
            // 
            label5.Anchor = AnchorStyles.Right;
            label5.AutoSize = true;
            label5.Location = new Point(9, 159);
            label5.Name = "label5";
            label5.Size = new Size(101, 12);
            label5.TabIndex = 10;
            label5.Text = "质检完成后上传时";
            // 
            // apiIsCompliant
            // 
            apiIsCompliant.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            apiIsCompliant.Location = new Point(116, 154);
            apiIsCompliant.Name = "apiIsCompliant";
            apiIsCompliant.Size = new Size(377, 21);
            apiIsCompliant.TabIndex = 11;
            // 
            // checkBoxAllowUnknowCar
            // 
            checkBoxAllowUnknowCar.Anchor = AnchorStyles.Left;
            checkBoxAllowUnknowCar.AutoSize = true;
            checkBoxAllowUnknowCar.Location = new Point(116, 187);
            checkBoxAllowUnknowCar.Name = "checkBoxAllowUnknowCar";
            checkBoxAllowUnknowCar.Size = new Size(144, 16);
            checkBoxAllowUnknowCar.TabIndex = 12;
            checkBoxAllowUnknowCar.Text = "允许车辆信息上传失败";
            checkBoxAllowUnknowCar.UseVisualStyleBackColor = true;
            checkBoxAllowUnknowCar.Visible = false;
            // 
            // button
            // 
            button.Anchor = AnchorStyles.None;
            button.Location = new Point(3, 9);
            button.Name = "button";
            button.Size = new Size(159, 39);
            button.TabIndex = 13;
            button.Text = "初始化字段定义";
            button.UseVisualStyleBackColor = true;
            button.Click += button_Click;
            // 
            // FrmSymeVanOptions
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(496, 298);
            Controls.Add(tableLayoutPanel1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmSymeVanOptions";
            Text = "畅影选项";
            Load += FrmSymeVanOptions_Load;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            ResumeLayout(false);
        }//form end

        #endregion
    }
}
