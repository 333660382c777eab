using System;
using System.Windows.Forms;
using System.Drawing;

namespace Customize.alvenor
{
    public partial class FormImport
    {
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this.tlp = new TableLayoutPanel();
            this.btn_OK = new Button();
            this.btn_Cancel = new Button();
            this.dgv_Data = new DataGridView();
            this.pn_Data = new Panel();
            this.lxs = new DataGridViewTextBoxColumn();
            this.srrq = new DataGridViewTextBoxColumn();
            this.hth = new DataGridViewTextBoxColumn();
            this.gys = new DataGridViewTextBoxColumn();
            this.wllx = new DataGridViewTextBoxColumn();
            this.yccspc = new DataGridViewTextBoxColumn();
            this.tlp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Data)).BeginInit();
            this.pn_Data.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlp
            // 
            this.tlp.ColumnCount = 2;
            this.tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tlp.Controls.Add(this.btn_OK, 0, 0);
            this.tlp.Controls.Add(this.btn_Cancel, 1, 0);
            this.tlp.Dock = DockStyle.Bottom;
            this.tlp.Location = new Point(0, 354);
            this.tlp.Name = "tlp";
            this.tlp.RowCount = 1;
            this.tlp.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlp.RowStyles.Add(new RowStyle(SizeType.Absolute, 80F));
            this.tlp.Size = new Size(684, 57);
            this.tlp.TabIndex = 0;
            // 
            // btn_OK
            // 
            this.btn_OK.Anchor = AnchorStyles.None;
            this.btn_OK.Location = new Point(126, 13);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new Size(90, 30);
            this.btn_OK.TabIndex = 1;
            this.btn_OK.Text = "确认导入";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new EventHandler(this.Btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Anchor = AnchorStyles.None;
            this.btn_Cancel.Location = new Point(468, 13);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new Size(90, 30);
            this.btn_Cancel.TabIndex = 0;
            this.btn_Cancel.Text = "取消(&C)";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new EventHandler(this.Btn_Cancel_Click);
            // 
            // dgv_Data
            // 
            this.dgv_Data.AllowUserToAddRows = false;
            this.dgv_Data.AllowUserToDeleteRows = false;
            this.dgv_Data.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.dgv_Data.BorderStyle = BorderStyle.None;
            this.dgv_Data.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 10F);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgv_Data.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_Data.ColumnHeadersHeight = 30;
            this.dgv_Data.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_Data.Columns.AddRange(new DataGridViewColumn[] { 
            this.lxs, 
            this.srrq, 
            this.hth, 
            this.gys, 
            this.wllx, 
            this.yccspc});
            this.dgv_Data.Dock = DockStyle.Fill;
            this.dgv_Data.Location = new Point(0, 0);
            this.dgv_Data.Name = "dgv_Data";
            this.dgv_Data.ReadOnly = true;
            this.dgv_Data.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dgv_Data.RowTemplate.Height = 30;
            this.dgv_Data.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Data.Size = new Size(684, 354);
            this.dgv_Data.TabIndex = 1;
            // 
            // pn_Data
            // 
            this.pn_Data.Controls.Add(this.dgv_Data);
            this.pn_Data.Dock = DockStyle.Fill;
            this.pn_Data.Location = new Point(0, 0);
            this.pn_Data.Name = "pn_Data";
            this.pn_Data.Size = new Size(684, 354);
            this.pn_Data.TabIndex = 2;
            // 
            // lxs
            // 
            this.lxs.DataPropertyName = "clientorderid";
            this.lxs.HeaderText = "梁溪水";
            this.lxs.MinimumWidth = 120;
            this.lxs.Name = "lxs";
            this.lxs.ReadOnly = true;
            this.lxs.Width = 120;
            // 
            // srrq
            // 
            this.srrq.DataPropertyName = "orderdate";
            dataGridViewCellStyle2.Format = "yyyy-MM-dd";
            this.srrq.DefaultCellStyle = dataGridViewCellStyle2;
            this.srrq.HeaderText = "开单日期";
            this.srrq.MinimumWidth = 100;
            this.srrq.Name = "srrq";
            this.srrq.ReadOnly = true;
            // 
            // hth
            // 
            this.hth.DataPropertyName = "ordernumber";
            this.hth.HeaderText = "合同号";
            this.hth.MinimumWidth = 120;
            this.hth.Name = "hth";
            this.hth.ReadOnly = true;
            this.hth.Width = 120;
            // 
            // gys
            // 
            this.gys.DataPropertyName = "supplierid";
            this.gys.HeaderText = "物料号";
            this.gys.MinimumWidth = 100;
            this.gys.Name = "gys";
            this.gys.ReadOnly = true;
            // 
            // wllx
            // 
            this.wllx.DataPropertyName = "prtnumber";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.wllx.DefaultCellStyle = dataGridViewCellStyle3;
            this.wllx.HeaderText = "物料类型";
            this.wllx.MinimumWidth = 60;
            this.wllx.Name = "wllx";
            this.wllx.ReadOnly = true;
            this.wllx.Width = 88;
            // 
            // yccspc
            // 
            this.yccspc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.yccspc.DataPropertyName = "productstandardid";
            this.yccspc.HeaderText = "预拆除屏柜编码";
            this.yccspc.Name = "yccspc";
            this.yccspc.ReadOnly = true;
            // 
            // FormImport
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(684, 411);
            this.Controls.Add(this.pn_Data);
            this.Controls.Add(this.tlp);
            this.Font = new Font("Microsoft Sans Serif", 10F);
            this.Name = "FormImport";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "拆后物资导入";
            this.Load += new EventHandler(this.FormImport_Load);
            this.tlp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Data)).EndInit();
            this.pn_Data.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private TableLayoutPanel tlp;
        private Button btn_OK;
        private Button btn_Cancel;
        private DataGridView dgv_Data;
        private Panel pn_Data;
        private DataGridViewTextBoxColumn lxs;
        private DataGridViewTextBoxColumn srrq;
        private DataGridViewTextBoxColumn hth;
        private DataGridViewTextBoxColumn gys;
        private DataGridViewTextBoxColumn wllx;
        private DataGridViewTextBoxColumn yccspc;
    }
}
