namespace Customize.德高;

using System.Drawing;
using System.Windows.Forms;

public partial class FormSetting
{
    /// <summary>
    /// 设计器组件
    /// </summary>
    private System.ComponentModel.IContainer? components = null;

    private Label lblSecret;
    private TextBox tbxSecret;
    private TextBox tbxDevice;
    private Label lblDevice;
    private TextBox tbAppId;
    private Label lblAppId;
    private TextBox tbxInterval;
    private Label lblInterval;
    private TextBox tbxDomain;
    private Label lblUpload;
    private Label lblConfirm;
    private Label lblDomain;
    private Label lblOrder;
    private TextBox tbxOrder;
    private TextBox tbxConfirm;
    private TextBox tbxUpload;
    private Label lblWarehouse;
    private TextBox tbxWarehouse;
    private TableLayoutPanel tlpMain;
    private Label lblFacility;
    private TextBox tbxFacility;
    private TableLayoutPanel tlpButtons;
    private Button btnSave;
    private CheckBox cbr;
    private Button btnTestApi;
    private ToolTip toolTip;
    private Label lblOrderExpires;
    private TextBox tbOrderExpires;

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
        this.lblSecret = new Label();
        this.tbxSecret = new TextBox();
        this.tbxDevice = new TextBox();
        this.lblDevice = new Label();
        this.tbAppId = new TextBox();
        this.lblAppId = new Label();
        this.tbxInterval = new TextBox();
        this.lblInterval = new Label();
        this.tbxDomain = new TextBox();
        this.lblUpload = new Label();
        this.lblConfirm = new Label();
        this.lblDomain = new Label();
        this.lblOrder = new Label();
        this.tbxOrder = new TextBox();
        this.tbxConfirm = new TextBox();
        this.tbxUpload = new TextBox();
        this.lblWarehouse = new Label();
        this.tbxWarehouse = new TextBox();
        this.tlpMain = new TableLayoutPanel();
        this.lblFacility = new Label();
        this.tbxFacility = new TextBox();
        this.cbr = new CheckBox();
        this.lblOrderExpires = new Label();
        this.tbOrderExpires = new TextBox();
        this.tlpButtons = new TableLayoutPanel();
        this.btnTestApi = new Button();
        this.btnSave = new Button();
        this.toolTip = new ToolTip(this.components);
        this.tlpMain.SuspendLayout();
        this.tlpButtons.SuspendLayout();
        this.SuspendLayout();
        // lblSecret
        this.lblSecret.Anchor = AnchorStyles.Right;
        this.lblSecret.AutoSize = true;
        this.lblSecret.Location = new Point(58, 265);
        this.lblSecret.Name = "lblSecret";
        this.lblSecret.Size = new Size(71, 19);
        this.lblSecret.TabIndex = 29;
        this.lblSecret.Text = "AppSecret";
        // tbxSecret
        this.tbxSecret.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.tbxSecret.Location = new Point(135, 263);
        this.tbxSecret.Name = "tbxSecret";
        this.tbxSecret.Size = new Size(430, 25);
        this.tbxSecret.TabIndex = 28;
        // tbxDevice
        this.tbxDevice.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.tbxDevice.Location = new Point(135, 233);
        this.tbxDevice.Name = "tbxDevice";
        this.tbxDevice.Size = new Size(430, 25);
        this.tbxDevice.TabIndex = 27;
        // lblDevice
        this.lblDevice.Anchor = AnchorStyles.Right;
        this.lblDevice.AutoSize = true;
        this.lblDevice.Location = new Point(68, 235);
        this.lblDevice.Name = "lblDevice";
        this.lblDevice.Size = new Size(61, 19);
        this.lblDevice.TabIndex = 26;
        this.lblDevice.Text = "设备编号";
        // tbAppId
        this.tbAppId.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.tbAppId.Location = new Point(135, 203);
        this.tbAppId.Name = "tbAppId";
        this.tbAppId.Size = new Size(430, 25);
        this.tbAppId.TabIndex = 25;
        // lblAppId
        this.lblAppId.Anchor = AnchorStyles.Right;
        this.lblAppId.AutoSize = true;
        this.lblAppId.Location = new Point(85, 205);
        this.lblAppId.Name = "lblAppId";
        this.lblAppId.Size = new Size(44, 19);
        this.lblAppId.TabIndex = 24;
        this.lblAppId.Text = "AppId";
        // tbxInterval
        this.tbxInterval.Anchor = AnchorStyles.Left;
        this.tbxInterval.Location = new Point(135, 3);
        this.tbxInterval.Name = "tbxInterval";
        this.tbxInterval.Size = new Size(95, 25);
        this.tbxInterval.TabIndex = 14;
        this.tbxInterval.TextAlign = HorizontalAlignment.Center;
        // lblInterval
        this.lblInterval.Anchor = AnchorStyles.Right;
        this.lblInterval.AutoSize = true;
        this.lblInterval.Location = new Point(49, 5);
        this.lblInterval.Name = "lblInterval";
        this.lblInterval.Size = new Size(80, 19);
        this.lblInterval.TabIndex = 13;
        this.lblInterval.Text = "定时间隔";
        // tbxDomain
        this.tbxDomain.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.tbxDomain.Location = new Point(135, 33);
        this.tbxDomain.Name = "tbxDomain";
        this.tbxDomain.Size = new Size(430, 25);
        this.tbxDomain.TabIndex = 4;
        // lblUpload
        this.lblUpload.Anchor = AnchorStyles.Right;
        this.lblUpload.AutoSize = true;
        this.lblUpload.Location = new Point(16, 125);
        this.lblUpload.Name = "lblUpload";
        this.lblUpload.Size = new Size(113, 19);
        this.lblUpload.TabIndex = 3;
        this.lblUpload.Text = "上传数据接口";
        // lblConfirm
        this.lblConfirm.Anchor = AnchorStyles.Right;
        this.lblConfirm.AutoSize = true;
        this.lblConfirm.Location = new Point(3, 95);
        this.lblConfirm.Name = "lblConfirm";
        this.lblConfirm.Size = new Size(126, 19);
        this.lblConfirm.TabIndex = 1;
        this.lblConfirm.Text = "确认订单接口";
        // lblDomain
        this.lblDomain.Anchor = AnchorStyles.Right;
        this.lblDomain.AutoSize = true;
        this.lblDomain.Location = new Point(55, 35);
        this.lblDomain.Name = "lblDomain";
        this.lblDomain.Size = new Size(74, 19);
        this.lblDomain.TabIndex = 0;
        this.lblDomain.Text = "接口地址";
        // lblOrder
        this.lblOrder.Anchor = AnchorStyles.Right;
        this.lblOrder.AutoSize = true;
        this.lblOrder.Location = new Point(3, 65);
        this.lblOrder.Name = "lblOrder";
        this.lblOrder.Size = new Size(126, 19);
        this.lblOrder.TabIndex = 2;
        this.lblOrder.Text = "获取订单接口";
        // tbxOrder
        this.tbxOrder.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.tbxOrder.Location = new Point(135, 63);
        this.tbxOrder.Name = "tbxOrder";
        this.tbxOrder.Size = new Size(430, 25);
        this.tbxOrder.TabIndex = 5;
        // tbxConfirm
        this.tbxConfirm.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.tbxConfirm.Location = new Point(135, 93);
        this.tbxConfirm.Name = "tbxConfirm";
        this.tbxConfirm.Size = new Size(430, 25);
        this.tbxConfirm.TabIndex = 6;
        // tbxUpload
        this.tbxUpload.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.tbxUpload.Location = new Point(135, 123);
        this.tbxUpload.Name = "tbxUpload";
        this.tbxUpload.Size = new Size(430, 25);
        this.tbxUpload.TabIndex = 7;
        // lblWarehouse
        this.lblWarehouse.Anchor = AnchorStyles.Right;
        this.lblWarehouse.AutoSize = true;
        this.lblWarehouse.Location = new Point(3, 156);
        this.lblWarehouse.Name = "lblWarehouse";
        this.lblWarehouse.Size = new Size(126, 38);
        this.lblWarehouse.TabIndex = 21;
        this.lblWarehouse.Text = "仓库编码\r\n多个用逗号分隔";
        // tbxWarehouse
        this.tbxWarehouse.Dock = DockStyle.Fill;
        this.tbxWarehouse.Location = new Point(135, 153);
        this.tbxWarehouse.Multiline = true;
        this.tbxWarehouse.Name = "tbxWarehouse";
        this.tbxWarehouse.ScrollBars = ScrollBars.Vertical;
        this.tbxWarehouse.Size = new Size(430, 44);
        this.tbxWarehouse.TabIndex = 22;
        // tlpMain
        this.tlpMain.AllowDrop = true;
        this.tlpMain.ColumnCount = 2;
        this.tlpMain.ColumnStyles.Add(new ColumnStyle());
        this.tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        this.tlpMain.Controls.Add(this.tbxWarehouse, 1, 5);
        this.tlpMain.Controls.Add(this.lblWarehouse, 0, 5);
        this.tlpMain.Controls.Add(this.tbxUpload, 1, 4);
        this.tlpMain.Controls.Add(this.tbxConfirm, 1, 3);
        this.tlpMain.Controls.Add(this.tbxOrder, 1, 2);
        this.tlpMain.Controls.Add(this.lblOrder, 0, 2);
        this.tlpMain.Controls.Add(this.lblDomain, 0, 1);
        this.tlpMain.Controls.Add(this.lblConfirm, 0, 3);
        this.tlpMain.Controls.Add(this.lblUpload, 0, 4);
        this.tlpMain.Controls.Add(this.tbxDomain, 1, 1);
        this.tlpMain.Controls.Add(this.lblInterval, 0, 0);
        this.tlpMain.Controls.Add(this.tbxInterval, 1, 0);
        this.tlpMain.Controls.Add(this.lblAppId, 0, 6);
        this.tlpMain.Controls.Add(this.tbAppId, 1, 6);
        this.tlpMain.Controls.Add(this.lblDevice, 0, 7);
        this.tlpMain.Controls.Add(this.tbxDevice, 1, 7);
        this.tlpMain.Controls.Add(this.tbxSecret, 1, 8);
        this.tlpMain.Controls.Add(this.lblSecret, 0, 8);
        this.tlpMain.Controls.Add(this.lblFacility, 0, 9);
        this.tlpMain.Controls.Add(this.tbxFacility, 1, 9);
        this.tlpMain.Controls.Add(this.cbr, 1, 10);
        this.tlpMain.Controls.Add(this.lblOrderExpires, 0, 11);
        this.tlpMain.Controls.Add(this.tbOrderExpires, 1, 11);
        this.tlpMain.Dock = DockStyle.Fill;
        this.tlpMain.Location = new Point(0, 10);
        this.tlpMain.Name = "tlpMain";
        this.tlpMain.RowCount = 13;
        this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
        this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
        this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 41F));
        this.tlpMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        this.tlpMain.Size = new Size(568, 447);
        this.tlpMain.TabIndex = 3;
        // lblFacility
        this.lblFacility.Anchor = AnchorStyles.Right;
        this.lblFacility.AutoSize = true;
        this.lblFacility.Location = new Point(82, 295);
        this.lblFacility.Name = "lblFacility";
        this.lblFacility.Size = new Size(47, 19);
        this.lblFacility.TabIndex = 30;
        this.lblFacility.Text = "设施编号";
        // tbxFacility
        this.tbxFacility.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.tbxFacility.Location = new Point(135, 293);
        this.tbxFacility.Name = "tbxFacility";
        this.tbxFacility.Size = new Size(430, 25);
        this.tbxFacility.TabIndex = 29;
        // cbr
        this.cbr.Anchor = AnchorStyles.Left;
        this.cbr.AutoSize = true;
        this.cbr.Location = new Point(135, 323);
        this.cbr.Name = "cbr";
        this.cbr.Size = new Size(158, 23);
        this.cbr.TabIndex = 31;
        this.cbr.Text = "自动称重时必须有订单";
        this.cbr.UseVisualStyleBackColor = true;
        // lblOrderExpires
        this.lblOrderExpires.Anchor = AnchorStyles.Right;
        this.lblOrderExpires.AutoSize = true;
        this.lblOrderExpires.Location = new Point(10, 361);
        this.lblOrderExpires.Name = "lblOrderExpires";
        this.lblOrderExpires.Size = new Size(119, 19);
        this.lblOrderExpires.TabIndex = 32;
        this.lblOrderExpires.Text = "订单有效时长";
        // tbOrderExpires
        this.tbOrderExpires.Anchor = AnchorStyles.Left;
        this.tbOrderExpires.Location = new Point(135, 358);
        this.tbOrderExpires.Name = "tbOrderExpires";
        this.tbOrderExpires.Size = new Size(95, 25);
        this.tbOrderExpires.TabIndex = 33;
        this.tbOrderExpires.TextAlign = HorizontalAlignment.Center;
        // tlpButtons
        this.tlpButtons.ColumnCount = 3;
        this.tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
        this.tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
        this.tlpButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
        this.tlpButtons.Controls.Add(this.btnTestApi, 0, 0);
        this.tlpButtons.Controls.Add(this.btnSave, 1, 0);
        this.tlpButtons.Dock = DockStyle.Bottom;
        this.tlpButtons.Location = new Point(0, 457);
        this.tlpButtons.Name = "tlpButtons";
        this.tlpButtons.RowCount = 1;
        this.tlpButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        this.tlpButtons.Size = new Size(568, 39);
        this.tlpButtons.TabIndex = 23;
        // btnTestApi
        this.btnTestApi.Anchor = AnchorStyles.None;
        this.btnTestApi.Location = new Point(49, 4);
        this.btnTestApi.Name = "btnTestApi";
        this.btnTestApi.Size = new Size(90, 30);
        this.btnTestApi.TabIndex = 3;
        this.btnTestApi.Text = "测试接口";
        this.btnTestApi.UseVisualStyleBackColor = true;
        this.btnTestApi.Click += this.btnTestApi_Click;
        // btnSave
        this.btnSave.Anchor = AnchorStyles.None;
        this.btnSave.Location = new Point(238, 4);
        this.btnSave.Name = "btnSave";
        this.btnSave.Size = new Size(90, 30);
        this.btnSave.TabIndex = 1;
        this.btnSave.Text = "保存";
        this.btnSave.UseVisualStyleBackColor = true;
        this.btnSave.Click += this.Save_Click;
        // FormSetting
        this.AutoScaleMode = AutoScaleMode.None;
        this.ClientSize = new Size(578, 506);
        this.Controls.Add(this.tlpMain);
        this.Controls.Add(this.tlpButtons);
        this.Font = new Font("Microsoft YaHei", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 134);
        this.Name = "FormSetting";
        this.Padding = new Padding(0, 10, 10, 10);
        this.Text = "德高设置";
        this.Load += this.Load_Data;
        this.tlpMain.ResumeLayout(false);
        this.tlpMain.PerformLayout();
        this.tlpButtons.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
