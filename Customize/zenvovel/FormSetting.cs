/*
 * A settings dialog for two option objects, VelleLia and SysOptions. On load it copies their
 * current values into one text box for the API domain, two text boxes for the minimum and maximum
 * error percentages, and five checkboxes. The OK button writes the edited values back into the
 * same objects and saves both through OptionsHelper. The dialog closes only when saving the
 * VelleLia options returns a positive result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Weighing;

namespace Customize.zenvovel
{
	public class FormSetting : Form
	{
		/// <summary>
		/// Read once from the Instance members when the form is created, and then edited directly
		/// rather than through copies.
		/// </summary>
		private VelleLia _options = VelleLia.Instance;

		private SysOptions _sysOptions = SysOptions.Instance;

		private System.ComponentModel.IContainer components;

		private TableLayoutPanel tableLayout;

		private Label lblApi;

		private TextBox txtApi;

		private Label lblMinError;

		private Label lblMaxError;

		private TextBox txtMinError;

		private TextBox txtMaxError;

		private CheckBox chkSaveLine;

		private CheckBox chkSaveBang;

		private CheckBox chkIgnoreMinTime;

		private Button btnOk;

		private CheckBox chkFirstDirDupWeigh;

		private CheckBox chkKeepField;

		public FormSetting()
		{
			InitializeComponent();
		}

		private void FormSetting_Load(object sender, EventArgs e)
		{
			// The percentages are shown with default float formatting, and the same text is parsed
			// back on OK.
			txtApi.Text = _options.ApiDomain;
			txtMinError.Text = _options.MinNetErrorPercent.ToString();
			txtMaxError.Text = _options.MaxNetErrorPercent.ToString();
			chkSaveLine.Checked = _options.SaveLineEnable;
			chkSaveBang.Checked = _options.SaveBangEnable;
			chkIgnoreMinTime.Checked = _sysOptions.IgnoreMinTimeWhenManual;
			chkFirstDirDupWeigh.Checked = _sysOptions.AllowDupWeighInFirstDirection;
			chkKeepField.Checked = _sysOptions.KeepFieldTextAfterSaved;
		}

		private void BtnOk_Click(object sender, EventArgs e)
		{
			// Surrounding whitespace is trimmed before the domain is stored.
			_options.ApiDomain = txtApi.Text.Trim();
			// Both percentages go through BaseTypeExt.ToSingle, and no range or order check
			// between them happens here.
			_options.MinNetErrorPercent = BaseTypeExt.ToSingle(txtMinError.Text);
			_options.MaxNetErrorPercent = BaseTypeExt.ToSingle(txtMaxError.Text);
			_options.SaveLineEnable = chkSaveLine.Checked;
			_options.SaveBangEnable = chkSaveBang.Checked;
			_sysOptions.IgnoreMinTimeWhenManual = chkIgnoreMinTime.Checked;
			_sysOptions.AllowDupWeighInFirstDirection = chkFirstDirDupWeigh.Checked;
			_sysOptions.KeepFieldTextAfterSaved = chkKeepField.Checked;
			// The return value of this first save is ignored. Only the second save decides whether
			// the form closes or shows a message.
			OptionsHelper.Save(_sysOptions);
			if (OptionsHelper.Save(_options) > 0)
			{
				Close();
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("????");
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

		/// <summary>
		/// Builds a two-column table with a label column about a quarter wide and fixed 30-pixel
		/// rows. All checkboxes sit in the right column, and the OK button is in row 8. It also
		/// wires the Click and Load handlers.
		/// </summary>
		private void InitializeComponent()
		{
			tableLayout = new System.Windows.Forms.TableLayoutPanel();
			lblApi = new System.Windows.Forms.Label();
			txtApi = new System.Windows.Forms.TextBox();
			lblMinError = new System.Windows.Forms.Label();
			lblMaxError = new System.Windows.Forms.Label();
			txtMinError = new System.Windows.Forms.TextBox();
			txtMaxError = new System.Windows.Forms.TextBox();
			chkSaveLine = new System.Windows.Forms.CheckBox();
			chkSaveBang = new System.Windows.Forms.CheckBox();
			chkIgnoreMinTime = new System.Windows.Forms.CheckBox();
			chkFirstDirDupWeigh = new System.Windows.Forms.CheckBox();
			chkKeepField = new System.Windows.Forms.CheckBox();
			btnOk = new System.Windows.Forms.Button();
			tableLayout.SuspendLayout();
			this.SuspendLayout();
			tableLayout.ColumnCount = 2;
			tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.40193f));
			tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 74.59807f));
			tableLayout.Controls.Add(btnOk, 1, 8);
			tableLayout.Controls.Add(lblApi, 0, 0);
			tableLayout.Controls.Add(txtApi, 1, 0);
			tableLayout.Controls.Add(lblMinError, 0, 1);
			tableLayout.Controls.Add(lblMaxError, 0, 2);
			tableLayout.Controls.Add(txtMinError, 1, 1);
			tableLayout.Controls.Add(txtMaxError, 1, 2);
			tableLayout.Controls.Add(chkSaveLine, 1, 3);
			tableLayout.Controls.Add(chkSaveBang, 1, 4);
			tableLayout.Controls.Add(chkIgnoreMinTime, 1, 5);
			tableLayout.Controls.Add(chkFirstDirDupWeigh, 1, 6);
			tableLayout.Controls.Add(chkKeepField, 1, 7);
			tableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			tableLayout.Location = new System.Drawing.Point(10, 10);
			tableLayout.Margin = new System.Windows.Forms.Padding(0);
			tableLayout.Name = "_tableL";
			tableLayout.RowCount = 9;
			tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30f));
			tableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20f));
			tableLayout.Size = new System.Drawing.Size(522, 343);
			tableLayout.TabIndex = 2;
			lblApi.Anchor = System.Windows.Forms.AnchorStyles.Right;
			lblApi.AutoSize = true;
			lblApi.Location = new System.Drawing.Point(71, 5);
			lblApi.Name = "label1";
			lblApi.Size = new System.Drawing.Size(58, 19);
			lblApi.TabIndex = 1;
			lblApi.Text = "接口地址 :";
			txtApi.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			txtApi.Location = new System.Drawing.Point(135, 3);
			txtApi.Name = "_baseApiTxt";
			txtApi.Size = new System.Drawing.Size(384, 25);
			txtApi.TabIndex = 2;
			lblMinError.Anchor = System.Windows.Forms.AnchorStyles.Right;
			lblMinError.AutoSize = true;
			lblMinError.Location = new System.Drawing.Point(3, 35);
			lblMinError.Name = "label2";
			lblMinError.Size = new System.Drawing.Size(126, 19);
			lblMinError.TabIndex = 4;
			lblMinError.Text = "与应发量最小误差比率 :";
			lblMaxError.Anchor = System.Windows.Forms.AnchorStyles.Right;
			lblMaxError.AutoSize = true;
			lblMaxError.Location = new System.Drawing.Point(3, 65);
			lblMaxError.Name = "label3";
			lblMaxError.Size = new System.Drawing.Size(126, 19);
			lblMaxError.TabIndex = 3;
			lblMaxError.Text = "与应发量最大误差比率 :";
			txtMinError.Anchor = System.Windows.Forms.AnchorStyles.Left;
			txtMinError.Location = new System.Drawing.Point(135, 33);
			txtMinError.Name = "_maxTxt";
			txtMinError.Size = new System.Drawing.Size(200, 25);
			txtMinError.TabIndex = 5;
			txtMaxError.Anchor = System.Windows.Forms.AnchorStyles.Left;
			txtMaxError.Location = new System.Drawing.Point(135, 63);
			txtMaxError.Name = "_minTxt";
			txtMaxError.Size = new System.Drawing.Size(200, 25);
			txtMaxError.TabIndex = 6;
			chkSaveLine.Anchor = System.Windows.Forms.AnchorStyles.Left;
			chkSaveLine.AutoSize = true;
			chkSaveLine.Location = new System.Drawing.Point(135, 93);
			chkSaveLine.Name = "_lineChk";
			chkSaveLine.Size = new System.Drawing.Size(142, 23);
			chkSaveLine.TabIndex = 7;
			chkSaveLine.Text = "保存线上路磅数据";
			chkSaveLine.UseVisualStyleBackColor = true;
			chkSaveBang.Anchor = System.Windows.Forms.AnchorStyles.Left;
			chkSaveBang.AutoSize = true;
			chkSaveBang.Location = new System.Drawing.Point(135, 123);
			chkSaveBang.Name = "_bangChk";
			chkSaveBang.Size = new System.Drawing.Size(142, 23);
			chkSaveBang.TabIndex = 8;
			chkSaveBang.Text = "保存线下路磅数据";
			chkSaveBang.UseVisualStyleBackColor = true;
			chkIgnoreMinTime.Anchor = System.Windows.Forms.AnchorStyles.Left;
			chkIgnoreMinTime.AutoSize = true;
			chkIgnoreMinTime.Location = new System.Drawing.Point(135, 153);
			chkIgnoreMinTime.Name = "_ignMinTimeChk";
			chkIgnoreMinTime.Size = new System.Drawing.Size(210, 23);
			chkIgnoreMinTime.TabIndex = 12;
			chkIgnoreMinTime.Text = "手输时自动取当前时间为称重时间";
			chkIgnoreMinTime.UseVisualStyleBackColor = true;
			chkFirstDirDupWeigh.Anchor = System.Windows.Forms.AnchorStyles.Left;
			chkFirstDirDupWeigh.AutoSize = true;
			chkFirstDirDupWeigh.Location = new System.Drawing.Point(135, 183);
			chkFirstDirDupWeigh.Name = "_firstDirAlwWeighChk";
			chkFirstDirDupWeigh.Size = new System.Drawing.Size(158, 23);
			chkFirstDirDupWeigh.TabIndex = 13;
			chkFirstDirDupWeigh.Text = "允许.毛皮车重称第一次";
			chkFirstDirDupWeigh.UseVisualStyleBackColor = true;
			chkKeepField.Anchor = System.Windows.Forms.AnchorStyles.Left;
			chkKeepField.AutoSize = true;
			chkKeepField.Location = new System.Drawing.Point(135, 213);
			chkKeepField.Name = "_ChkKeepField";
			chkKeepField.Size = new System.Drawing.Size(158, 23);
			chkKeepField.TabIndex = 14;
			chkKeepField.Text = "保存后保留字段值";
			chkKeepField.UseVisualStyleBackColor = true;
			btnOk.Anchor = System.Windows.Forms.AnchorStyles.None;
			btnOk.Location = new System.Drawing.Point(279, 275);
			btnOk.Name = "_btnOk";
			btnOk.Size = new System.Drawing.Size(96, 33);
			btnOk.TabIndex = 15;
			btnOk.Text = "OK";
			btnOk.UseVisualStyleBackColor = true;
			btnOk.Click += new System.EventHandler(BtnOk_Click);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			ClientSize = new System.Drawing.Size(542, 363);
			this.Controls.Add(tableLayout);
			this.Font = new System.Drawing.Font("微软雅黑", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.Name = "FormSetting";
			this.Padding = new System.Windows.Forms.Padding(10);
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "三水建友定制设置";
			Load += new System.EventHandler(FormSetting_Load);
			tableLayout.ResumeLayout(false);
			tableLayout.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
