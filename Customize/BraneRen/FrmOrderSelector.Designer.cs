using Weighing;
using Weighing.Comm;

namespace Customize.BraneRen
{
    partial class FrmOrderSelector
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.tlpQuery = new System.Windows.Forms.TableLayoutPanel();
            this.btnQuery = new System.Windows.Forms.Button();
            this.lblBegin = new System.Windows.Forms.Label();
            this.dtpBegin = new System.Windows.Forms.DateTimePicker();
            this.tbConsigner = new System.Windows.Forms.TextBox();
            this.lblConsigner = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblEnd = new System.Windows.Forms.Label();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.lblStatus = new System.Windows.Forms.Label();
            this.cbStatus = new System.Windows.Forms.ComboBox();
            this.lblCarNumber = new System.Windows.Forms.Label();
            this.tbCarNumber = new System.Windows.Forms.TextBox();
            this.lblDocNumber = new System.Windows.Forms.Label();
            this.tbDocNumber = new System.Windows.Forms.TextBox();
            this.lblMaterialName = new System.Windows.Forms.Label();
            this.tbMaterialName = new System.Windows.Forms.TextBox();
            this.lblConsignee = new System.Windows.Forms.Label();
            this.tbConsignee = new System.Windows.Forms.TextBox();
            this.dgvResult = new System.Windows.Forms.DataGridView();
            this.cmsResult = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiOK = new System.Windows.Forms.ToolStripMenuItem();
            this.tssOK = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiSetUsed = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSetUnused = new System.Windows.Forms.ToolStripMenuItem();
            this.tssStatus = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiViewDetail = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShowWeighList = new System.Windows.Forms.ToolStripMenuItem();
            this.tssFieldOption = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiFieldOption = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.stMain = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlTop.SuspendLayout();
            this.tlpQuery.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvResult)).BeginInit();
            this.cmsResult.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.tlpQuery);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(844, 129);
            this.pnlTop.TabIndex = 0;
            // 
            // tlpQuery
            // 
            this.tlpQuery.ColumnCount = 7;
            this.tlpQuery.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tlpQuery.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tlpQuery.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tlpQuery.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tlpQuery.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tlpQuery.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tlpQuery.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpQuery.Controls.Add(this.btnQuery, 4, 1);
            this.tlpQuery.Controls.Add(this.lblBegin, 0, 0);
            this.tlpQuery.Controls.Add(this.dtpBegin, 1, 0);
            this.tlpQuery.Controls.Add(this.tbConsigner, 3, 1);
            this.tlpQuery.Controls.Add(this.lblConsigner, 2, 1);
            this.tlpQuery.Controls.Add(this.btnOK, 5, 1);
            this.tlpQuery.Controls.Add(this.lblEnd, 2, 0);
            this.tlpQuery.Controls.Add(this.dtpEnd, 3, 0);
            this.tlpQuery.Controls.Add(this.lblStatus, 0, 1);
            this.tlpQuery.Controls.Add(this.cbStatus, 1, 1);
            this.tlpQuery.Controls.Add(this.lblCarNumber, 0, 2);
            this.tlpQuery.Controls.Add(this.tbCarNumber, 1, 2);
            this.tlpQuery.Controls.Add(this.lblDocNumber, 0, 3);
            this.tlpQuery.Controls.Add(this.tbDocNumber, 1, 3);
            this.tlpQuery.Controls.Add(this.lblMaterialName, 2, 3);
            this.tlpQuery.Controls.Add(this.tbMaterialName, 3, 3);
            this.tlpQuery.Controls.Add(this.lblConsignee, 2, 2);
            this.tlpQuery.Controls.Add(this.tbConsignee, 3, 2);
            this.tlpQuery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpQuery.Location = new System.Drawing.Point(0, 0);
            this.tlpQuery.Name = "tlpQuery";
            this.tlpQuery.RowCount = 4;
            this.tlpQuery.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpQuery.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpQuery.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpQuery.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpQuery.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpQuery.Size = new System.Drawing.Size(844, 129);
            this.tlpQuery.TabIndex = 10;
            // 
            // btnQuery
            // 
            this.btnQuery.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnQuery.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 12F);
            this.btnQuery.Location = new System.Drawing.Point(563, 47);
            this.btnQuery.Name = "btnQuery";
            this.tlpQuery.SetRowSpan(this.btnQuery, 3);
            this.btnQuery.Size = new System.Drawing.Size(93, 66);
            this.btnQuery.TabIndex = 4;
            this.btnQuery.Text = "查询";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.OnQueryClick);
            // 
            // lblBegin
            // 
            this.lblBegin.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblBegin.AutoSize = true;
            this.lblBegin.Location = new System.Drawing.Point(16, 6);
            this.lblBegin.Name = "lblBegin";
            this.lblBegin.Size = new System.Drawing.Size(61, 19);
            this.lblBegin.TabIndex = 8;
            this.lblBegin.Text = "开始时间";
            // 
            // dtpBegin
            // 
            this.dtpBegin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpBegin.CustomFormat = Keys.DateTimeFormat;
            this.dtpBegin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpBegin.Location = new System.Drawing.Point(83, 3);
            this.dtpBegin.Name = "dtpBegin";
            this.dtpBegin.Size = new System.Drawing.Size(194, 25);
            this.dtpBegin.TabIndex = 9;
            // 
            // tbConsigner
            // 
            this.tbConsigner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbConsigner.Location = new System.Drawing.Point(363, 35);
            this.tbConsigner.Name = "tbConsigner";
            this.tbConsigner.Size = new System.Drawing.Size(194, 25);
            this.tbConsigner.TabIndex = 13;
            // 
            // lblConsigner
            // 
            this.lblConsigner.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblConsigner.AutoSize = true;
            this.lblConsigner.Location = new System.Drawing.Point(296, 38);
            this.lblConsigner.Name = "lblConsigner";
            this.lblConsigner.Size = new System.Drawing.Size(61, 19);
            this.lblConsigner.TabIndex = 12;
            this.lblConsigner.Text = "发货单位";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnOK.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 12F);
            this.btnOK.Location = new System.Drawing.Point(663, 47);
            this.btnOK.Name = "btnOK";
            this.tlpQuery.SetRowSpan(this.btnOK, 3);
            this.btnOK.Size = new System.Drawing.Size(93, 66);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.OnOKClick);
            // 
            // lblEnd
            // 
            this.lblEnd.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblEnd.AutoSize = true;
            this.lblEnd.Location = new System.Drawing.Point(296, 6);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Size = new System.Drawing.Size(61, 19);
            this.lblEnd.TabIndex = 10;
            this.lblEnd.Text = "结束时间";
            // 
            // dtpEnd
            // 
            this.dtpEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpEnd.CustomFormat = Keys.DateTimeFormat;
            this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEnd.Location = new System.Drawing.Point(363, 3);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(194, 25);
            this.dtpEnd.TabIndex = 11;
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(42, 38);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(35, 19);
            this.lblStatus.TabIndex = 3;
            this.lblStatus.Text = "状态";
            // 
            // cbStatus
            // 
            this.cbStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStatus.FormattingEnabled = true;
            this.cbStatus.Location = new System.Drawing.Point(83, 35);
            this.cbStatus.Name = "cbStatus";
            this.cbStatus.Size = new System.Drawing.Size(194, 27);
            this.cbStatus.TabIndex = 2;
            // 
            // lblCarNumber
            // 
            this.lblCarNumber.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblCarNumber.AutoSize = true;
            this.lblCarNumber.Location = new System.Drawing.Point(42, 70);
            this.lblCarNumber.Name = "lblCarNumber";
            this.lblCarNumber.Size = new System.Drawing.Size(35, 19);
            this.lblCarNumber.TabIndex = 5;
            this.lblCarNumber.Text = "车号";
            // 
            // tbCarNumber
            // 
            this.tbCarNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCarNumber.Location = new System.Drawing.Point(83, 67);
            this.tbCarNumber.Name = "tbCarNumber";
            this.tbCarNumber.Size = new System.Drawing.Size(194, 25);
            this.tbCarNumber.TabIndex = 6;
            // 
            // lblDocNumber
            // 
            this.lblDocNumber.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblDocNumber.AutoSize = true;
            this.lblDocNumber.Location = new System.Drawing.Point(29, 103);
            this.lblDocNumber.Name = "lblDocNumber";
            this.lblDocNumber.Size = new System.Drawing.Size(48, 19);
            this.lblDocNumber.TabIndex = 16;
            this.lblDocNumber.Text = "荷载单";
            // 
            // tbDocNumber
            // 
            this.tbDocNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDocNumber.Location = new System.Drawing.Point(83, 100);
            this.tbDocNumber.Name = "tbDocNumber";
            this.tbDocNumber.Size = new System.Drawing.Size(194, 25);
            this.tbDocNumber.TabIndex = 17;
            // 
            // lblMaterialName
            // 
            this.lblMaterialName.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblMaterialName.AutoSize = true;
            this.lblMaterialName.Location = new System.Drawing.Point(296, 103);
            this.lblMaterialName.Name = "lblMaterialName";
            this.lblMaterialName.Size = new System.Drawing.Size(61, 19);
            this.lblMaterialName.TabIndex = 14;
            this.lblMaterialName.Text = "物料名称";
            // 
            // tbMaterialName
            // 
            this.tbMaterialName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbMaterialName.Location = new System.Drawing.Point(363, 100);
            this.tbMaterialName.Name = "tbMaterialName";
            this.tbMaterialName.Size = new System.Drawing.Size(194, 25);
            this.tbMaterialName.TabIndex = 15;
            // 
            // lblConsignee
            // 
            this.lblConsignee.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lblConsignee.AutoSize = true;
            this.lblConsignee.Location = new System.Drawing.Point(296, 70);
            this.lblConsignee.Name = "lblConsignee";
            this.lblConsignee.Size = new System.Drawing.Size(61, 19);
            this.lblConsignee.TabIndex = 18;
            this.lblConsignee.Text = "收货单位";
            // 
            // tbConsignee
            // 
            this.tbConsignee.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbConsignee.Location = new System.Drawing.Point(363, 67);
            this.tbConsignee.Name = "tbConsignee";
            this.tbConsignee.Size = new System.Drawing.Size(194, 25);
            this.tbConsignee.TabIndex = 19;
            // 
            // dgvResult
            // 
            this.dgvResult.AllowUserToAddRows = false;
            this.dgvResult.AllowUserToDeleteRows = false;
            this.dgvResult.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvResult.ContextMenuStrip = this.cmsResult;
            this.dgvResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvResult.Location = new System.Drawing.Point(0, 129);
            this.dgvResult.Name = "dgvResult";
            this.dgvResult.RowTemplate.Height = 23;
            this.dgvResult.Size = new System.Drawing.Size(844, 363);
            this.dgvResult.TabIndex = 1;
            this.dgvResult.DataSourceChanged += new System.EventHandler(this.InitDataGridView);
            this.dgvResult.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.OnDataBindingComplete);
            this.dgvResult.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnDataViewMouseDoubleClick);
            // 
            // cmsResult
            // 
            this.cmsResult.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiOK,
            this.tssOK,
            this.tsmiSetUsed,
            this.tsmiSetUnused,
            this.tssStatus,
            this.tsmiViewDetail,
            this.tsmiShowWeighList,
            this.tssFieldOption,
            this.tsmiFieldOption});
            this.cmsResult.Name = "cmsResult";
            this.cmsResult.Size = new System.Drawing.Size(185, 166);
            // 
            // tsmiOK
            // 
            this.tsmiOK.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsmiOK.Name = "tsmiOK";
            this.tsmiOK.Size = new System.Drawing.Size(184, 24);
            this.tsmiOK.Text = "确定";
            this.tsmiOK.Click += new System.EventHandler(this.OnOKClick);
            // 
            // tssOK
            // 
            this.tssOK.Name = "tssOK";
            this.tssOK.Size = new System.Drawing.Size(181, 6);
            // 
            // tsmiSetUsed
            // 
            this.tsmiSetUsed.Name = "tsmiSetUsed";
            this.tsmiSetUsed.Size = new System.Drawing.Size(184, 24);
            this.tsmiSetUsed.Text = "设为使用";
            this.tsmiSetUsed.Click += new System.EventHandler(this.OnSetUsedClick);
            // 
            // tsmiSetUnused
            // 
            this.tsmiSetUnused.Name = "tsmiSetUnused";
            this.tsmiSetUnused.Size = new System.Drawing.Size(184, 24);
            this.tsmiSetUnused.Text = "设为未使用";
            this.tsmiSetUnused.Click += new System.EventHandler(this.OnSetUnusedClick);
            // 
            // tssStatus
            // 
            this.tssStatus.Name = "tssStatus";
            this.tssStatus.Size = new System.Drawing.Size(181, 6);
            // 
            // tsmiViewDetail
            // 
            this.tsmiViewDetail.Name = "tsmiViewDetail";
            this.tsmiViewDetail.Size = new System.Drawing.Size(184, 24);
            this.tsmiViewDetail.Text = "查看详情";
            this.tsmiViewDetail.Click += new System.EventHandler(this.OnViewDetailClick);
            // 
            // tsmiShowWeighList
            // 
            this.tsmiShowWeighList.Name = "tsmiShowWeighList";
            this.tsmiShowWeighList.Size = new System.Drawing.Size(184, 24);
            this.tsmiShowWeighList.Text = "查看过磅记录";
            this.tsmiShowWeighList.Click += new System.EventHandler(this.OnShowDetailClick);
            // 
            // tssFieldOption
            // 
            this.tssFieldOption.Name = "tssFieldOption";
            this.tssFieldOption.Size = new System.Drawing.Size(181, 6);
            // 
            // tsmiFieldOption
            // 
            this.tsmiFieldOption.Name = "tsmiFieldOption";
            this.tsmiFieldOption.Size = new System.Drawing.Size(184, 24);
            this.tsmiFieldOption.Text = "字段设置";
            this.tsmiFieldOption.Click += new System.EventHandler(this.OnClickSetFieldOption);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stMain});
            this.statusStrip.Location = new System.Drawing.Point(0, 492);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(844, 22);
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "statusStrip";
            // 
            // stMain
            // 
            this.stMain.Name = "stMain";
            this.stMain.Size = new System.Drawing.Size(32, 17);
            this.stMain.Text = "就绪";
            // 
            // FrmOrderSelector
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(844, 514);
            this.Controls.Add(this.dgvResult);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.pnlTop);
            this.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "FrmOrderSelector";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "荷载单选择";
            this.Activated += new System.EventHandler(this.DelayOperation);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.Shown += new System.EventHandler(this.OnShown);
            this.pnlTop.ResumeLayout(false);
            this.tlpQuery.ResumeLayout(false);
            this.tlpQuery.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvResult)).EndInit();
            this.cmsResult.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.DataGridView dgvResult;
        private System.Windows.Forms.TextBox tbCarNumber;
        private System.Windows.Forms.Label lblCarNumber;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ComboBox cbStatus;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ContextMenuStrip cmsResult;
        private System.Windows.Forms.ToolStripMenuItem tsmiSetUsed;
        private System.Windows.Forms.ToolStripMenuItem tsmiSetUnused;
        private System.Windows.Forms.ToolStripSeparator tssStatus;
        private System.Windows.Forms.ToolStripMenuItem tsmiViewDetail;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel stMain;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowWeighList;
        private System.Windows.Forms.ToolStripMenuItem tsmiOK;
        private System.Windows.Forms.TableLayoutPanel tlpQuery;
        private System.Windows.Forms.Label lblBegin;
        private System.Windows.Forms.DateTimePicker dtpBegin;
        private System.Windows.Forms.Label lblEnd;
        private System.Windows.Forms.DateTimePicker dtpEnd;
        private System.Windows.Forms.TextBox tbConsigner;
        private System.Windows.Forms.Label lblConsigner;
        private System.Windows.Forms.Label lblMaterialName;
        private System.Windows.Forms.TextBox tbMaterialName;
        private System.Windows.Forms.ToolStripSeparator tssFieldOption;
        private System.Windows.Forms.ToolStripMenuItem tsmiFieldOption;
        private System.Windows.Forms.Label lblDocNumber;
        private System.Windows.Forms.TextBox tbDocNumber;
        private System.Windows.Forms.Label lblConsignee;
        private System.Windows.Forms.TextBox tbConsignee;
        private System.Windows.Forms.ToolStripSeparator tssOK;
    }
}
