namespace Customize.德高;

using System.Drawing;
using System.Windows.Forms;

public partial class FormOrderSlector
{
    /// <summary>
    /// 设计器组件
    /// </summary>
    private System.ComponentModel.IContainer? components = null;

    private DataGridView tbl;
    private TableLayoutPanel tlpButtons;
    private Button btnCancel;
    private Button btnConfirm;
    private ToolTip toolTip;

    /// <summary>
    /// 释放资源
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// 初始化界面控件
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.tbl = new DataGridView();
        this.tlpButtons = new TableLayoutPanel();
        this.btnConfirm = new Button();
        this.btnCancel = new Button();
        this.toolTip = new ToolTip(this.components);
        ((System.ComponentModel.ISupportInitialize)this.tbl).BeginInit();
        this.tlpButtons.SuspendLayout();
        this.SuspendLayout();
        // tbl
        this.tbl.AllowUserToAddRows = false;
        this.tbl.AllowUserToDeleteRows = false;
        this.tbl.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.tbl.Dock = DockStyle.Fill;
        this.tbl.Location = new Point(0, 0);
        this.tbl.MultiSelect = false;
        this.tbl.Name = "tbl";
        this.tbl.ReadOnly = true;
        this.tbl.RowTemplate.Height = 40;
        this.tbl.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        this.tbl.Size = new Size(667, 373);
        this.tbl.TabIndex = 0;
        this.tbl.MouseDoubleClick += this.Tbl_MouseDoubleClick;
        // tlpButtons
        this.tlpButtons.ColumnCount = 2;
        this.tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        this.tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
        this.tlpButtons.Controls.Add(this.btnCancel, 1, 0);
        this.tlpButtons.Controls.Add(this.btnConfirm, 0, 0);
        this.tlpButtons.Dock = DockStyle.Bottom;
        this.tlpButtons.Location = new Point(0, 373);
        this.tlpButtons.Name = "tlpButtons";
        this.tlpButtons.RowCount = 1;
        this.tlpButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        this.tlpButtons.Size = new Size(667, 58);
        this.tlpButtons.TabIndex = 1;
        // btnConfirm
        this.btnConfirm.Anchor = AnchorStyles.None;
        this.btnConfirm.Location = new Point(116, 11);
        this.btnConfirm.Name = "btnConfirm";
        this.btnConfirm.Size = new Size(100, 35);
        this.btnConfirm.TabIndex = 0;
        this.btnConfirm.Text = "确定";
        this.toolTip.SetToolTip(this.btnConfirm, "确认选择当前订单");
        this.btnConfirm.UseVisualStyleBackColor = true;
        this.btnConfirm.Click += this.FormOrderSlector_Control_Confirm;
        // btnCancel
        this.btnCancel.Anchor = AnchorStyles.None;
        this.btnCancel.Location = new Point(450, 11);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new Size(100, 35);
        this.btnCancel.TabIndex = 1;
        this.btnCancel.Text = "取消";
        this.btnCancel.UseVisualStyleBackColor = true;
        this.btnCancel.Click += this.FormOrderSlector_Cancel_Click;
        // FormOrderSlector
        this.AutoScaleMode = AutoScaleMode.None;
        this.ClientSize = new Size(667, 431);
        this.Controls.Add(this.tbl);
        this.Controls.Add(this.tlpButtons);
        this.Font = new Font("Microsoft YaHei", 10F);
        this.Name = "FormOrderSlector";
        this.Text = "选择订单";
        this.Shown += this.FormOrderSlector_Shown;
        ((System.ComponentModel.ISupportInitialize)this.tbl).EndInit();
        this.tlpButtons.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
