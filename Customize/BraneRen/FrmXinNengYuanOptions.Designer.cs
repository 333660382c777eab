using Weighing;
namespace Customize.BraneRen
{
	/// <summary>
	/// 设置窗体
	/// </summary>
	public partial class FrmXinNengYuanOptions
    {
        /// <summary>
        /// 窗体控件集合
        /// </summary>
        private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// 释放资源
		/// </summary>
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
			this._layout = new System.Windows.Forms.TableLayoutPanel();
			this._lbDbconn = new System.Windows.Forms.Label();
			this._tbxServerPort = new System.Windows.Forms.TextBox();
			this._tbxApiOrders = new System.Windows.Forms.TextBox();
			this._lbWeighMode = new System.Windows.Forms.Label();
			this._lbDbconnString = new System.Windows.Forms.Label();
			this._tbxApiWeightList = new System.Windows.Forms.TextBox();
			this._layoutButtons = new System.Windows.Forms.TableLayoutPanel();
			this._btnRefreshNow = new System.Windows.Forms.Button();
			this._btnOk = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this._cbxManualAutoWeigh = new System.Windows.Forms.CheckBox();
			this._cbxManualMultiWeighOnly = new System.Windows.Forms.CheckBox();
			this._layout.SuspendLayout();
			this._layoutButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// _layout
			// 
			this._layout.ColumnCount = 2;
			this._layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34.5898F));
			this._layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 65.4102F));
			this._layout.Controls.Add(this._lbDbconn, 0, 0);
			this._layout.Controls.Add(this._tbxServerPort, 1, 0);
			this._layout.Controls.Add(this._tbxApiOrders, 1, 2);
			this._layout.Controls.Add(this._lbWeighMode, 0, 2);
			this._layout.Controls.Add(this._lbDbconnString, 0, 1);
			this._layout.Controls.Add(this._tbxApiWeightList, 1, 1);
			this._layout.Controls.Add(this._layoutButtons, 0, 5);
			this._layout.Controls.Add(this._cbxManualAutoWeigh, 1, 3);
			this._layout.Controls.Add(this._cbxManualMultiWeighOnly, 1, 4);
			this._layout.Dock = System.Windows.Forms.DockStyle.Fill;
			this._layout.Location = new System.Drawing.Point(10, 10);
			this._layout.Name = "_layout";
			this._layout.RowCount = 6;
			this._layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this._layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this._layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this._layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this._layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this._layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
			this._layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._layout.Size = new System.Drawing.Size(451, 262);
			this._layout.TabIndex = 0;
			// 
			// _lbDbconn
			// 
			this._lbDbconn.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this._lbDbconn.AutoSize = true;
			this._lbDbconn.Location = new System.Drawing.Point(38, 8);
			this._lbDbconn.Name = "_lbDbconn";
			this._lbDbconn.Size = new System.Drawing.Size(115, 19);
			this._lbDbconn.TabIndex = 2;
			this._lbDbconn.Text = "API端口号：";
			// 
			// _tbxServerPort
			// 
			this._tbxServerPort.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._tbxServerPort.Location = new System.Drawing.Point(159, 5);
			this._tbxServerPort.Name = "_tbxServerPort";
			this._tbxServerPort.Size = new System.Drawing.Size(136, 25);
			this._tbxServerPort.TabIndex = 4;
			this._tbxServerPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// _tbxApiOrders
			// 
			this._tbxApiOrders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._tbxApiOrders.Location = new System.Drawing.Point(159, 75);
			this._tbxApiOrders.Name = "_tbxApiOrders";
			this._tbxApiOrders.ReadOnly = true;
			this._tbxApiOrders.Size = new System.Drawing.Size(289, 25);
			this._tbxApiOrders.TabIndex = 5;
			// 
			// _lbWeighMode
			// 
			this._lbWeighMode.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this._lbWeighMode.AutoSize = true;
			this._lbWeighMode.Location = new System.Drawing.Point(66, 78);
			this._lbWeighMode.Name = "_lbWeighMode";
			this._lbWeighMode.Size = new System.Drawing.Size(87, 19);
			this._lbWeighMode.TabIndex = 3;
			this._lbWeighMode.Text = "API—单据：";
			// 
			// _lbDbconnString
			// 
			this._lbDbconnString.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this._lbDbconnString.AutoSize = true;
			this._lbDbconnString.Location = new System.Drawing.Point(66, 43);
			this._lbDbconnString.Name = "_lbDbconnString";
			this._lbDbconnString.Size = new System.Drawing.Size(87, 19);
			this._lbDbconnString.TabIndex = 6;
			this._lbDbconnString.Text = "API—物流点：";
			// 
			// _tbxApiWeightList
			// 
			this._tbxApiWeightList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._tbxApiWeightList.Location = new System.Drawing.Point(159, 40);
			this._tbxApiWeightList.Name = "_tbxApiWeightList";
			this._tbxApiWeightList.ReadOnly = true;
			this._tbxApiWeightList.Size = new System.Drawing.Size(289, 25);
			this._tbxApiWeightList.TabIndex = 7;
			// 
			// _layoutButtons
			// 
			this._layoutButtons.ColumnCount = 3;
			this._layout.SetColumnSpan(this._layoutButtons, 2);
			this._layoutButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this._layoutButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this._layoutButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this._layoutButtons.Controls.Add(this._btnRefreshNow, 0, 0);
			this._layoutButtons.Controls.Add(this._btnOk, 1, 0);
			this._layoutButtons.Controls.Add(this._btnCancel, 2, 0);
			this._layoutButtons.Dock = System.Windows.Forms.DockStyle.Fill;
			this._layoutButtons.Location = new System.Drawing.Point(0, 175);
			this._layoutButtons.Margin = new System.Windows.Forms.Padding(0);
			this._layoutButtons.Name = "_layoutButtons";
			this._layoutButtons.RowCount = 1;
			this._layoutButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._layoutButtons.Size = new System.Drawing.Size(451, 87);
			this._layoutButtons.TabIndex = 8;
			// 
			// _btnRefreshNow
			// 
			this._btnRefreshNow.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._btnRefreshNow.Location = new System.Drawing.Point(25, 24);
			this._btnRefreshNow.Name = "_btnRefreshNow";
			this._btnRefreshNow.Size = new System.Drawing.Size(99, 39);
			this._btnRefreshNow.TabIndex = 2;
			this._btnRefreshNow.Text = "从API刷新";
			this._btnRefreshNow.UseVisualStyleBackColor = true;
			this._btnRefreshNow.Click += new System.EventHandler(this.BtnImmediately_Click);
			// 
			// _btnOk
			// 
			this._btnOk.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._btnOk.Location = new System.Drawing.Point(175, 24);
			this._btnOk.Name = "_btnOk";
			this._btnOk.Size = new System.Drawing.Size(99, 39);
			this._btnOk.TabIndex = 0;
			this._btnOk.Text = "确定";
			this._btnOk.UseVisualStyleBackColor = true;
			this._btnOk.Click += new System.EventHandler(this.BtnOK_Click);
			// 
			// _btnCancel
			// 
			this._btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._btnCancel.Location = new System.Drawing.Point(326, 24);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(99, 39);
			this._btnCancel.TabIndex = 1;
			this._btnCancel.Text = "取消";
			this._btnCancel.UseVisualStyleBackColor = true;
			this._btnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
			// 
			// _cbxManualAutoWeigh
			// 
			this._cbxManualAutoWeigh.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._cbxManualAutoWeigh.AutoSize = true;
			this._cbxManualAutoWeigh.Location = new System.Drawing.Point(159, 111);
			this._cbxManualAutoWeigh.Name = "_cbxManualAutoWeigh";
			this._cbxManualAutoWeigh.Size = new System.Drawing.Size(145, 23);
			this._cbxManualAutoWeigh.TabIndex = 9;
			this._cbxManualAutoWeigh.Text = "手动称重时启用自动";
			this._cbxManualAutoWeigh.UseVisualStyleBackColor = true;
			// 
			// _cbxManualMultiWeighOnly
			// 
			this._cbxManualMultiWeighOnly.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._cbxManualMultiWeighOnly.AutoSize = true;
			this._cbxManualMultiWeighOnly.Location = new System.Drawing.Point(159, 146);
			this._cbxManualMultiWeighOnly.Name = "_cbxManualMultiWeighOnly";
			this._cbxManualMultiWeighOnly.Size = new System.Drawing.Size(132, 23);
			this._cbxManualMultiWeighOnly.TabIndex = 10;
			this._cbxManualMultiWeighOnly.Text = "仅允许手动称重";
			this._cbxManualMultiWeighOnly.UseVisualStyleBackColor = true;
			// 
			// FrmXinNengYuanOptions
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(471, 282);
			this.Controls.Add(this._layout);
			this.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.Name = "FrmXinNengYuanOptions";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "设置";
			this.Load += new System.EventHandler(this.FrmOptions_Load);
			this._layout.ResumeLayout(false);
			this._layout.PerformLayout();
			this._layoutButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.TableLayoutPanel _layout;
		private System.Windows.Forms.Button _btnCancel;
		private System.Windows.Forms.Button _btnOk;
		private System.Windows.Forms.Label _lbDbconn;
		private System.Windows.Forms.Label _lbWeighMode;
		private System.Windows.Forms.TextBox _tbxApiOrders;
		private System.Windows.Forms.TextBox _tbxServerPort;
		private System.Windows.Forms.Label _lbDbconnString;
		private System.Windows.Forms.TextBox _tbxApiWeightList;
		private System.Windows.Forms.TableLayoutPanel _layoutButtons;
		private System.Windows.Forms.Button _btnRefreshNow;
		private System.Windows.Forms.CheckBox _cbxManualAutoWeigh;
		private System.Windows.Forms.CheckBox _cbxManualMultiWeighOnly;
	}
}
