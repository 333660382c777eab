/*
 * Provides a settings dialog that edits the shared JalreZo.Instance options. When the form loads,
 * each option is copied into a checkbox or text box. Clicking Save copies them back and calls Save
 * on the options object. InitializeComponent builds three tabs (delivery, API and picture storage)
 * and a bottom panel holding the save button, and it wires both handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Weighing;

namespace Customize.alnefen;

public class FormSetting : Form
{
    /// <summary>
    /// Nothing in this class assigns this container, so it stays null and Dispose skips it.
    /// </summary>
    private IContainer components;
    private TextBox txtTimerInterval;
    private CheckBox cbReUploadEnable;
    private TextBox txtApiAddWeightInfo;
    private Label lblApiAddWeightInfo;
    private Label lblTimerInterval;
    private TableLayoutPanel tableLayoutPanelApi;
    private Button btnSave;
    private Label lblApiKey;
    private TextBox txtApiKey;
    private Label lblApiUserName;
    private Label lblApiPassword;
    private TextBox txtApiUserName;
    private TextBox txtApiPassword;
    private Label lblApiGetToken;
    private TextBox txtApiGetToken;
    private TabControl tabControl;
    private TabPage tabPageApi;
    private TabPage tabPageAws;
    private TableLayoutPanel tableLayoutPanelAws;
    private Label lblAwsDomain;
    private TextBox txtAwsDomain;
    private Label lblAwsBucketName;
    private TextBox txtAwsSecretKey;
    private TextBox txtAwsAccessKey;
    private Label lblAwsAccessKey;
    private Label lblAwsSecretKey;
    private TextBox txtAwsBucketName;
    private Label lblTokenExpires;
    private TextBox txtTokenExpires;
    private Label lblPicturePathPrefix;
    private TextBox txtPicturePathPrefix;
    private Label lblPresignedUrlExpires;
    private TextBox txtPresignedUrlExpires;
    private Label lblWmsDomain;
    private TextBox txtWmsDomain;
    private Label lblStationId;
    private TextBox txtStationId;
    private TabPage tabPageDelivery;
    private TableLayoutPanel tableLayoutPanelDelivery;
    private CheckBox cbIsDeliveryInAuto;
    private CheckBox cbIsDeliveryInManual;
    private CheckBox cbIsDeliveryApiEnabled;
    private CheckBox cbIgnoreDeliveryGoods;
    private TableLayoutPanel tableLayoutPanelBottom;

    /// <summary>
    /// Works on the shared JalreZo.Instance, so saved values change that same object for the rest
    /// of the program.
    /// </summary>
    private readonly JalreZo _opts = JalreZo.Instance;

    public FormSetting()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Runs once the controls exist, because InitializeComponent subscribes it to Load. Numeric
    /// options are shown with ToString so that Save can read them back with ToInt32.
    /// </summary>
    private void FormSetting_Load(object sender, EventArgs e)
    {
        cbIsDeliveryApiEnabled.Checked = _opts.IsDeliveryApiEnabled;
        cbIsDeliveryInAuto.Checked = _opts.IsDeliveryInAuto;
        cbIsDeliveryInManual.Checked = _opts.IsDeliveryInManual;
        cbIgnoreDeliveryGoods.Checked = _opts.IgnoreDeliveryGoods;
        txtStationId.Text = _opts.StationId;
        txtWmsDomain.Text = _opts.WmsDomain;
        txtApiAddWeightInfo.Text = _opts.ApiAddWeightInfo;
        txtApiGetToken.Text = _opts.ApiGetToken;
        txtTokenExpires.Text = _opts.TokenExpires.ToString();
        txtApiKey.Text = _opts.ApiKey;
        txtApiUserName.Text = _opts.ApiUserName;
        txtApiPassword.Text = _opts.ApiPassword;
        cbReUploadEnable.Checked = _opts.ReuploadEnable;
        txtTimerInterval.Text = _opts.TimerInterval.ToString();
        txtAwsDomain.Text = _opts.AwsDomain;
        txtAwsAccessKey.Text = _opts.AwsAccessKey;
        txtAwsSecretKey.Text = _opts.AwsSecretKey;
        txtAwsBucketName.Text = _opts.AwsBucketName;
        txtPicturePathPrefix.Text = _opts.PicturePathPrefix;
        txtPresignedUrlExpires.Text = _opts.PresignedUrlExpires.ToString();
    }

    /// <summary>
    /// Writes every control back onto the shared options before Save runs. The WMS, API and station
    /// text is trimmed, but the storage keys, bucket name and picture prefix are stored exactly as
    /// typed, so any spaces around them are kept.
    /// </summary>
    private void btnSave_Click(object sender, EventArgs e)
    {
        _opts.IsDeliveryApiEnabled = cbIsDeliveryApiEnabled.Checked;
        _opts.IsDeliveryInAuto = cbIsDeliveryInAuto.Checked;
        _opts.IsDeliveryInManual = cbIsDeliveryInManual.Checked;
        _opts.IgnoreDeliveryGoods = cbIgnoreDeliveryGoods.Checked;
        _opts.StationId = txtStationId.Text?.Trim();
        _opts.WmsDomain = txtWmsDomain.Text.Trim();
        _opts.ApiAddWeightInfo = txtApiAddWeightInfo.Text.Trim();
        _opts.ApiGetToken = txtApiGetToken.Text.Trim();
        _opts.TokenExpires = txtTokenExpires.Text.ToInt32();
        _opts.ApiKey = txtApiKey.Text.Trim();
        _opts.ApiUserName = txtApiUserName.Text.Trim();
        _opts.ApiPassword = txtApiPassword.Text.Trim();
        _opts.ReuploadEnable = cbReUploadEnable.Checked;
        _opts.TimerInterval = txtTimerInterval.Text.ToInt32();
        _opts.AwsDomain = txtAwsDomain.Text.Trim();
        _opts.AwsAccessKey = txtAwsAccessKey.Text;
        _opts.AwsSecretKey = txtAwsSecretKey.Text;
        _opts.AwsBucketName = txtAwsBucketName.Text;
        _opts.PicturePathPrefix = txtPicturePathPrefix.Text;
        _opts.PresignedUrlExpires = txtPresignedUrlExpires.Text.ToInt32();
        // The returned count picks the message. For example, 3 shows an update count of 3, while 0
        // or any negative value shows the nothing-to-save message.
        var n = _opts.Save();
        if(n > 0)
        {
            MessageBox.Show($"更新 {n} 条");
        }
        else
        {
            MessageBox.Show($"没有要保存的内容");
        }
    }

    /// <summary>
    /// Releases the container only on an explicit dispose, then lets the base Form release its own
    /// controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Layout is suspended on every panel and on the form while controls are added, then resumed at
    /// the end so it is calculated once. The delivery tab is added first and SelectedIndex is 0, so
    /// that tab shows when the form opens. AutoScaleMode is None, so every size and position is in
    /// fixed pixels.
    /// </summary>
    private void InitializeComponent()
    {
        this.txtTimerInterval = new TextBox();
        this.cbReUploadEnable = new CheckBox();
        this.txtApiAddWeightInfo = new TextBox();
        this.lblApiAddWeightInfo = new Label();
        this.lblTimerInterval = new Label();
        this.tableLayoutPanelApi = new TableLayoutPanel();
        this.lblStationId = new Label();
        this.lblApiKey = new Label();
        this.txtApiKey = new TextBox();
        this.lblApiGetToken = new Label();
        this.txtApiGetToken = new TextBox();
        this.txtApiUserName = new TextBox();
        this.lblApiUserName = new Label();
        this.lblApiPassword = new Label();
        this.txtApiPassword = new TextBox();
        this.lblTokenExpires = new Label();
        this.txtTokenExpires = new TextBox();
        this.lblWmsDomain = new Label();
        this.txtWmsDomain = new TextBox();
        this.txtStationId = new TextBox();
        this.btnSave = new Button();
        this.tabControl = new TabControl();
        this.tabPageDelivery = new TabPage();
        this.tableLayoutPanelDelivery = new TableLayoutPanel();
        this.cbIsDeliveryInAuto = new CheckBox();
        this.cbIsDeliveryInManual = new CheckBox();
        this.cbIsDeliveryApiEnabled = new CheckBox();
        this.cbIgnoreDeliveryGoods = new CheckBox();
        this.tabPageApi = new TabPage();
        this.tabPageAws = new TabPage();
        this.tableLayoutPanelAws = new TableLayoutPanel();
        this.lblAwsBucketName = new Label();
        this.txtAwsSecretKey = new TextBox();
        this.txtPicturePathPrefix = new TextBox();
        this.lblPicturePathPrefix = new Label();
        this.txtAwsAccessKey = new TextBox();
        this.lblAwsAccessKey = new Label();
        this.lblAwsDomain = new Label();
        this.txtAwsDomain = new TextBox();
        this.lblAwsSecretKey = new Label();
        this.txtAwsBucketName = new TextBox();
        this.lblPresignedUrlExpires = new Label();
        this.txtPresignedUrlExpires = new TextBox();
        this.tableLayoutPanelBottom = new TableLayoutPanel();
        this.tableLayoutPanelApi.SuspendLayout();
        this.tabControl.SuspendLayout();
        this.tabPageDelivery.SuspendLayout();
        this.tableLayoutPanelDelivery.SuspendLayout();
        this.tabPageApi.SuspendLayout();
        this.tabPageAws.SuspendLayout();
        this.tableLayoutPanelAws.SuspendLayout();
        this.tableLayoutPanelBottom.SuspendLayout();
        this.SuspendLayout();
        // 
        // txtTimerInterval
        // 
        this.txtTimerInterval.Anchor = AnchorStyles.Left;
        this.txtTimerInterval.Location = new Point(393, 220);
        this.txtTimerInterval.Name = "txtTimerInterval";
        this.txtTimerInterval.Size = new Size(156, 25);
        this.txtTimerInterval.TabIndex = 16;
        this.txtTimerInterval.TextAlign = HorizontalAlignment.Center;
        // 
        // cbReUploadEnable
        // 
        this.cbReUploadEnable.Anchor = AnchorStyles.Left;
        this.cbReUploadEnable.AutoSize = true;
        this.cbReUploadEnable.Location = new Point(124, 220);
        this.cbReUploadEnable.Name = "cbReUploadEnable";
        this.cbReUploadEnable.Size = new Size(84, 24);
        this.cbReUploadEnable.TabIndex = 9;
        this.cbReUploadEnable.Text = "启用重传";
        this.cbReUploadEnable.UseVisualStyleBackColor = true;
        // 
        // txtApiAddWeightInfo
        // 
        this.txtApiAddWeightInfo.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.tableLayoutPanelApi.SetColumnSpan(this.txtApiAddWeightInfo, 3);
        this.txtApiAddWeightInfo.Location = new Point(124, 45);
        this.txtApiAddWeightInfo.Name = "txtApiAddWeightInfo";
        this.txtApiAddWeightInfo.Size = new Size(441, 25);
        this.txtApiAddWeightInfo.TabIndex = 1;
        // 
        // lblApiAddWeightInfo
        // 
        this.lblApiAddWeightInfo.Anchor = AnchorStyles.Right;
        this.lblApiAddWeightInfo.AutoSize = true;
        this.lblApiAddWeightInfo.Location = new Point(25, 47);
        this.lblApiAddWeightInfo.Name = "lblApiAddWeightInfo";
        this.lblApiAddWeightInfo.Size = new Size(93, 20);
        this.lblApiAddWeightInfo.TabIndex = 0;
        this.lblApiAddWeightInfo.Text = "称重上传接口:";
        // 
        // lblTimerInterval
        // 
        this.lblTimerInterval.Anchor = AnchorStyles.Right;
        this.lblTimerInterval.AutoSize = true;
        this.lblTimerInterval.Location = new Point(302, 222);
        this.lblTimerInterval.Name = "lblTimerInterval";
        this.lblTimerInterval.Size = new Size(85, 20);
        this.lblTimerInterval.TabIndex = 15;
        this.lblTimerInterval.Text = "重传间隔:";
        // 
        // tableLayoutPanelApi
        // 
        this.tableLayoutPanelApi.ColumnCount = 4;
        this.tableLayoutPanelApi.ColumnStyles.Add(new ColumnStyle());
        this.tableLayoutPanelApi.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
        this.tableLayoutPanelApi.ColumnStyles.Add(new ColumnStyle());
        this.tableLayoutPanelApi.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
        this.tableLayoutPanelApi.Controls.Add(this.lblStationId, 0, 7);
        this.tableLayoutPanelApi.Controls.Add(this.lblApiAddWeightInfo, 0, 1);
        this.tableLayoutPanelApi.Controls.Add(this.txtApiAddWeightInfo, 1, 1);
        this.tableLayoutPanelApi.Controls.Add(this.lblApiKey, 0, 4);
        this.tableLayoutPanelApi.Controls.Add(this.txtApiKey, 1, 4);
        this.tableLayoutPanelApi.Controls.Add(this.lblApiGetToken, 0, 2);
        this.tableLayoutPanelApi.Controls.Add(this.txtApiGetToken, 1, 2);
        this.tableLayoutPanelApi.Controls.Add(this.txtApiUserName, 1, 5);
        this.tableLayoutPanelApi.Controls.Add(this.lblApiUserName, 0, 5);
        this.tableLayoutPanelApi.Controls.Add(this.lblApiPassword, 2, 5);
        this.tableLayoutPanelApi.Controls.Add(this.txtApiPassword, 3, 5);
        this.tableLayoutPanelApi.Controls.Add(this.txtTimerInterval, 3, 6);
        this.tableLayoutPanelApi.Controls.Add(this.lblTimerInterval, 2, 6);
        this.tableLayoutPanelApi.Controls.Add(this.cbReUploadEnable, 1, 6);
        this.tableLayoutPanelApi.Controls.Add(this.lblTokenExpires, 0, 3);
        this.tableLayoutPanelApi.Controls.Add(this.txtTokenExpires, 1, 3);
        this.tableLayoutPanelApi.Controls.Add(this.lblWmsDomain, 0, 0);
        this.tableLayoutPanelApi.Controls.Add(this.txtWmsDomain, 1, 0);
        this.tableLayoutPanelApi.Controls.Add(this.txtStationId, 1, 7);
        this.tableLayoutPanelApi.Dock = DockStyle.Fill;
        this.tableLayoutPanelApi.Location = new Point(3, 3);
        this.tableLayoutPanelApi.Name = "tableLayoutPanelApi";
        this.tableLayoutPanelApi.Padding = new Padding(5);
        this.tableLayoutPanelApi.RowCount = 8;
        this.tableLayoutPanelApi.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        this.tableLayoutPanelApi.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        this.tableLayoutPanelApi.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        this.tableLayoutPanelApi.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        this.tableLayoutPanelApi.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        this.tableLayoutPanelApi.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        this.tableLayoutPanelApi.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        this.tableLayoutPanelApi.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        this.tableLayoutPanelApi.Size = new Size(573, 360);
        this.tableLayoutPanelApi.TabIndex = 0;
        // 
        // lblStationId
        // 
        this.lblStationId.Anchor = AnchorStyles.Right;
        this.lblStationId.AutoSize = true;
        this.lblStationId.Location = new Point(68, 292);
        this.lblStationId.Name = "lblStationId";
        this.lblStationId.Size = new Size(50, 20);
        this.lblStationId.TabIndex = 32;
        this.lblStationId.Text = "站点:";
        // 
        // lblApiKey
        // 
        this.lblApiKey.Anchor = AnchorStyles.Right;
        this.lblApiKey.AutoSize = true;
        this.lblApiKey.Location = new Point(62, 152);
        this.lblApiKey.Name = "lblApiKey";
        this.lblApiKey.Size = new Size(56, 20);
        this.lblApiKey.TabIndex = 20;
        this.lblApiKey.Text = "ApiKey:";
        // 
        // txtApiKey
        // 
        this.txtApiKey.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.tableLayoutPanelApi.SetColumnSpan(this.txtApiKey, 3);
        this.txtApiKey.Location = new Point(124, 150);
        this.txtApiKey.Name = "txtApiKey";
        this.txtApiKey.Size = new Size(441, 25);
        this.txtApiKey.TabIndex = 21;
        // 
        // lblApiGetToken
        // 
        this.lblApiGetToken.Anchor = AnchorStyles.Right;
        this.lblApiGetToken.AutoSize = true;
        this.lblApiGetToken.Location = new Point(28, 82);
        this.lblApiGetToken.Name = "lblApiGetToken";
        this.lblApiGetToken.Size = new Size(90, 20);
        this.lblApiGetToken.TabIndex = 26;
        this.lblApiGetToken.Text = "Token接口:";
        // 
        // txtApiGetToken
        // 
        this.txtApiGetToken.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.tableLayoutPanelApi.SetColumnSpan(this.txtApiGetToken, 3);
        this.txtApiGetToken.Location = new Point(124, 80);
        this.txtApiGetToken.Name = "txtApiGetToken";
        this.txtApiGetToken.Size = new Size(441, 25);
        this.txtApiGetToken.TabIndex = 27;
        // 
        // txtApiUserName
        // 
        this.txtApiUserName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.txtApiUserName.Location = new Point(124, 185);
        this.txtApiUserName.Name = "txtApiUserName";
        this.txtApiUserName.Size = new Size(172, 25);
        this.txtApiUserName.TabIndex = 24;
        // 
        // lblApiUserName
        // 
        this.lblApiUserName.Anchor = AnchorStyles.Right;
        this.lblApiUserName.AutoSize = true;
        this.lblApiUserName.Location = new Point(72, 187);
        this.lblApiUserName.Name = "lblApiUserName";
        this.lblApiUserName.Size = new Size(46, 20);
        this.lblApiUserName.TabIndex = 22;
        this.lblApiUserName.Text = "用户名:";
        // 
        // lblApiPassword
        // 
        this.lblApiPassword.Anchor = AnchorStyles.Right;
        this.lblApiPassword.AutoSize = true;
        this.lblApiPassword.Location = new Point(315, 187);
        this.lblApiPassword.Name = "lblApiPassword";
        this.lblApiPassword.Size = new Size(72, 20);
        this.lblApiPassword.TabIndex = 23;
        this.lblApiPassword.Text = "密码:";
        // 
        // txtApiPassword
        // 
        this.txtApiPassword.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.txtApiPassword.Location = new Point(393, 185);
        this.txtApiPassword.Name = "txtApiPassword";
        this.txtApiPassword.Size = new Size(172, 25);
        this.txtApiPassword.TabIndex = 25;
        // 
        // lblTokenExpires
        // 
        this.lblTokenExpires.Anchor = AnchorStyles.Right;
        this.lblTokenExpires.AutoSize = true;
        this.lblTokenExpires.Location = new Point(8, 117);
        this.lblTokenExpires.Name = "lblTokenExpires";
        this.lblTokenExpires.Size = new Size(110, 20);
        this.lblTokenExpires.TabIndex = 28;
        this.lblTokenExpires.Text = "Token有效期:";
        // 
        // txtTokenExpires
        // 
        this.txtTokenExpires.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.txtTokenExpires.Location = new Point(124, 115);
        this.txtTokenExpires.Name = "txtTokenExpires";
        this.txtTokenExpires.Size = new Size(172, 25);
        this.txtTokenExpires.TabIndex = 29;
        this.txtTokenExpires.TextAlign = HorizontalAlignment.Center;
        // 
        // lblWmsDomain
        // 
        this.lblWmsDomain.Anchor = AnchorStyles.Right;
        this.lblWmsDomain.AutoSize = true;
        this.lblWmsDomain.Location = new Point(31, 12);
        this.lblWmsDomain.Name = "lblWmsDomain";
        this.lblWmsDomain.Size = new Size(87, 20);
        this.lblWmsDomain.TabIndex = 30;
        this.lblWmsDomain.Text = "WMS地址:";
        // 
        // txtWmsDomain
        // 
        this.txtWmsDomain.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.tableLayoutPanelApi.SetColumnSpan(this.txtWmsDomain, 3);
        this.txtWmsDomain.Location = new Point(124, 10);
        this.txtWmsDomain.Name = "txtWmsDomain";
        this.txtWmsDomain.Size = new Size(441, 25);
        this.txtWmsDomain.TabIndex = 31;
        // 
        // txtStationId
        // 
        this.txtStationId.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.txtStationId.Location = new Point(124, 290);
        this.txtStationId.Name = "txtStationId";
        this.txtStationId.Size = new Size(172, 25);
        this.txtStationId.TabIndex = 33;
        // 
        // btnSave
        // 
        this.btnSave.Anchor = AnchorStyles.None;
        this.btnSave.Location = new Point(243, 15);
        this.btnSave.Name = "btnSave";
        this.btnSave.Size = new Size(100, 35);
        this.btnSave.TabIndex = 6;
        this.btnSave.Text = "保存";
        this.btnSave.UseVisualStyleBackColor = true;
        this.btnSave.Click += new EventHandler(this.btnSave_Click);
        // 
        // tabControl
        // 
        this.tabControl.Controls.Add(this.tabPageDelivery);
        this.tabControl.Controls.Add(this.tabPageApi);
        this.tabControl.Controls.Add(this.tabPageAws);
        this.tabControl.ItemSize = new Size(100, 25);
        this.tabControl.Location = new Point(10, 10);
        this.tabControl.Name = "tabControl";
        this.tabControl.SelectedIndex = 0;
        this.tabControl.Size = new Size(587, 334);
        this.tabControl.SizeMode = TabSizeMode.Fixed;
        this.tabControl.TabIndex = 1;
        // 
        // tabPageDelivery
        // 
        this.tabPageDelivery.Controls.Add(this.tableLayoutPanelDelivery);
        this.tabPageDelivery.Location = new Point(4, 29);
        this.tabPageDelivery.Name = "tabPageDelivery";
        this.tabPageDelivery.Padding = new Padding(3);
        this.tabPageDelivery.Size = new Size(579, 301);
        this.tabPageDelivery.TabIndex = 2;
        this.tabPageDelivery.Text = "出货";
        this.tabPageDelivery.UseVisualStyleBackColor = true;
        // 
        // tableLayoutPanelDelivery
        // 
        this.tableLayoutPanelDelivery.ColumnCount = 2;
        this.tableLayoutPanelDelivery.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35f));
        this.tableLayoutPanelDelivery.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65f));
        this.tableLayoutPanelDelivery.Controls.Add(this.cbIsDeliveryInAuto, 1, 1);
        this.tableLayoutPanelDelivery.Controls.Add(this.cbIsDeliveryInManual, 1, 2);
        this.tableLayoutPanelDelivery.Controls.Add(this.cbIsDeliveryApiEnabled, 1, 0);
        this.tableLayoutPanelDelivery.Controls.Add(this.cbIgnoreDeliveryGoods, 1, 3);
        this.tableLayoutPanelDelivery.Dock = DockStyle.Fill;
        this.tableLayoutPanelDelivery.Location = new Point(3, 3);
        this.tableLayoutPanelDelivery.Name = "tableLayoutPanelDelivery";
        this.tableLayoutPanelDelivery.RowCount = 5;
        this.tableLayoutPanelDelivery.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
        this.tableLayoutPanelDelivery.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
        this.tableLayoutPanelDelivery.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
        this.tableLayoutPanelDelivery.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
        this.tableLayoutPanelDelivery.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));
        this.tableLayoutPanelDelivery.Size = new Size(573, 295);
        this.tableLayoutPanelDelivery.TabIndex = 0;
        // 
        // cbIsDeliveryInAuto
        // 
        this.cbIsDeliveryInAuto.Anchor = AnchorStyles.Left;
        this.cbIsDeliveryInAuto.AutoSize = true;
        this.cbIsDeliveryInAuto.Location = new Point(203, 48);
        this.cbIsDeliveryInAuto.Name = "cbIsDeliveryInAuto";
        this.cbIsDeliveryInAuto.Size = new Size(182, 24);
        this.cbIsDeliveryInAuto.TabIndex = 4;
        this.cbIsDeliveryInAuto.Text = "自动称重获取出货任务";
        this.cbIsDeliveryInAuto.UseVisualStyleBackColor = true;
        // 
        // cbIsDeliveryInManual
        // 
        this.cbIsDeliveryInManual.Anchor = AnchorStyles.Left;
        this.cbIsDeliveryInManual.AutoSize = true;
        this.cbIsDeliveryInManual.Location = new Point(203, 88);
        this.cbIsDeliveryInManual.Name = "cbIsDeliveryInManual";
        this.cbIsDeliveryInManual.Size = new Size(182, 24);
        this.cbIsDeliveryInManual.TabIndex = 5;
        this.cbIsDeliveryInManual.Text = "手动称重获取出货任务";
        this.cbIsDeliveryInManual.UseVisualStyleBackColor = true;
        // 
        // cbIsDeliveryApiEnabled
        // 
        this.cbIsDeliveryApiEnabled.Anchor = AnchorStyles.Left;
        this.cbIsDeliveryApiEnabled.AutoSize = true;
        this.cbIsDeliveryApiEnabled.Location = new Point(203, 8);
        this.cbIsDeliveryApiEnabled.Name = "cbIsDeliveryApiEnabled";
        this.cbIsDeliveryApiEnabled.Size = new Size(154, 24);
        this.cbIsDeliveryApiEnabled.TabIndex = 6;
        this.cbIsDeliveryApiEnabled.Text = "启用出货任务接口";
        this.cbIsDeliveryApiEnabled.UseVisualStyleBackColor = true;
        // 
        // cbIgnoreDeliveryGoods
        // 
        this.cbIgnoreDeliveryGoods.Anchor = AnchorStyles.Left;
        this.cbIgnoreDeliveryGoods.AutoSize = true;
        this.cbIgnoreDeliveryGoods.Location = new Point(203, 128);
        this.cbIgnoreDeliveryGoods.Name = "cbIgnoreDeliveryGoods";
        this.cbIgnoreDeliveryGoods.Size = new Size(126, 24);
        this.cbIgnoreDeliveryGoods.TabIndex = 7;
        this.cbIgnoreDeliveryGoods.Text = "忽略出货物资";
        this.cbIgnoreDeliveryGoods.UseVisualStyleBackColor = true;
        // 
        // tabPageApi
        // 
        this.tabPageApi.Controls.Add(this.tableLayoutPanelApi);
        this.tabPageApi.Location = new Point(4, 29);
        this.tabPageApi.Name = "tabPageApi";
        this.tabPageApi.Padding = new Padding(3);
        this.tabPageApi.Size = new Size(579, 366);
        this.tabPageApi.TabIndex = 0;
        this.tabPageApi.Text = "接口";
        this.tabPageApi.UseVisualStyleBackColor = true;
        // 
        // tabPageAws
        // 
        this.tabPageAws.Controls.Add(this.tableLayoutPanelAws);
        this.tabPageAws.Location = new Point(4, 29);
        this.tabPageAws.Name = "tabPageAws";
        this.tabPageAws.Padding = new Padding(3);
        this.tabPageAws.Size = new Size(579, 366);
        this.tabPageAws.TabIndex = 1;
        this.tabPageAws.Text = "图片存储";
        this.tabPageAws.UseVisualStyleBackColor = true;
        // 
        // tableLayoutPanelAws
        // 
        this.tableLayoutPanelAws.ColumnCount = 2;
        this.tableLayoutPanelAws.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35f));
        this.tableLayoutPanelAws.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65f));
        this.tableLayoutPanelAws.Controls.Add(this.lblAwsBucketName, 0, 3);
        this.tableLayoutPanelAws.Controls.Add(this.txtAwsSecretKey, 1, 2);
        this.tableLayoutPanelAws.Controls.Add(this.txtPicturePathPrefix, 1, 4);
        this.tableLayoutPanelAws.Controls.Add(this.lblPicturePathPrefix, 0, 4);
        this.tableLayoutPanelAws.Controls.Add(this.txtAwsAccessKey, 1, 1);
        this.tableLayoutPanelAws.Controls.Add(this.lblAwsAccessKey, 0, 1);
        this.tableLayoutPanelAws.Controls.Add(this.lblAwsDomain, 0, 0);
        this.tableLayoutPanelAws.Controls.Add(this.txtAwsDomain, 1, 0);
        this.tableLayoutPanelAws.Controls.Add(this.lblAwsSecretKey, 0, 2);
        this.tableLayoutPanelAws.Controls.Add(this.txtAwsBucketName, 1, 3);
        this.tableLayoutPanelAws.Controls.Add(this.lblPresignedUrlExpires, 0, 5);
        this.tableLayoutPanelAws.Controls.Add(this.txtPresignedUrlExpires, 1, 5);
        this.tableLayoutPanelAws.Dock = DockStyle.Fill;
        this.tableLayoutPanelAws.Location = new Point(3, 3);
        this.tableLayoutPanelAws.Name = "tableLayoutPanelAws";
        this.tableLayoutPanelAws.RowCount = 7;
        this.tableLayoutPanelAws.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        this.tableLayoutPanelAws.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        this.tableLayoutPanelAws.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        this.tableLayoutPanelAws.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        this.tableLayoutPanelAws.RowStyles.Add(new RowStyle(SizeType.Absolute, 50f));
        this.tableLayoutPanelAws.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        this.tableLayoutPanelAws.RowStyles.Add(new RowStyle(SizeType.Absolute, 35f));
        this.tableLayoutPanelAws.Size = new Size(573, 360);
        this.tableLayoutPanelAws.TabIndex = 0;
        // 
        // lblAwsBucketName
        // 
        this.lblAwsBucketName.Anchor = AnchorStyles.Right;
        this.lblAwsBucketName.AutoSize = true;
        this.lblAwsBucketName.Location = new Point(102, 112);
        this.lblAwsBucketName.Name = "lblAwsBucketName";
        this.lblAwsBucketName.Size = new Size(95, 20);
        this.lblAwsBucketName.TabIndex = 7;
        this.lblAwsBucketName.Text = "BucketName:";
        // 
        // txtAwsSecretKey
        // 
        this.txtAwsSecretKey.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.txtAwsSecretKey.Location = new Point(203, 75);
        this.txtAwsSecretKey.Name = "txtAwsSecretKey";
        this.txtAwsSecretKey.Size = new Size(367, 25);
        this.txtAwsSecretKey.TabIndex = 5;
        // 
        // txtPicturePathPrefix
        // 
        this.txtPicturePathPrefix.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.txtPicturePathPrefix.Location = new Point(203, 152);
        this.txtPicturePathPrefix.Name = "txtPicturePathPrefix";
        this.txtPicturePathPrefix.Size = new Size(367, 25);
        this.txtPicturePathPrefix.TabIndex = 9;
        // 
        // lblPicturePathPrefix
        // 
        this.lblPicturePathPrefix.Anchor = AnchorStyles.Right;
        this.lblPicturePathPrefix.AutoSize = true;
        this.lblPicturePathPrefix.Location = new Point(66, 145);
        this.lblPicturePathPrefix.Name = "lblPicturePathPrefix";
        this.lblPicturePathPrefix.Size = new Size(131, 40);
        this.lblPicturePathPrefix.TabIndex = 8;
        this.lblPicturePathPrefix.Text = "图片路径前缀:";
        // 
        // txtAwsAccessKey
        // 
        this.txtAwsAccessKey.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.txtAwsAccessKey.Location = new Point(203, 40);
        this.txtAwsAccessKey.Name = "txtAwsAccessKey";
        this.txtAwsAccessKey.Size = new Size(367, 25);
        this.txtAwsAccessKey.TabIndex = 4;
        // 
        // lblAwsAccessKey
        // 
        this.lblAwsAccessKey.Anchor = AnchorStyles.Right;
        this.lblAwsAccessKey.AutoSize = true;
        this.lblAwsAccessKey.Location = new Point(120, 42);
        this.lblAwsAccessKey.Name = "lblAwsAccessKey";
        this.lblAwsAccessKey.Size = new Size(77, 20);
        this.lblAwsAccessKey.TabIndex = 2;
        this.lblAwsAccessKey.Text = "AccessKey:";
        // 
        // lblAwsDomain
        // 
        this.lblAwsDomain.Anchor = AnchorStyles.Right;
        this.lblAwsDomain.AutoSize = true;
        this.lblAwsDomain.Location = new Point(91, 7);
        this.lblAwsDomain.Name = "lblAwsDomain";
        this.lblAwsDomain.Size = new Size(106, 20);
        this.lblAwsDomain.TabIndex = 0;
        this.lblAwsDomain.Text = "存储服务地址:";
        // 
        // txtAwsDomain
        // 
        this.txtAwsDomain.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.txtAwsDomain.Location = new Point(203, 5);
        this.txtAwsDomain.Name = "txtAwsDomain";
        this.txtAwsDomain.Size = new Size(367, 25);
        this.txtAwsDomain.TabIndex = 1;
        // 
        // lblAwsSecretKey
        // 
        this.lblAwsSecretKey.Anchor = AnchorStyles.Right;
        this.lblAwsSecretKey.AutoSize = true;
        this.lblAwsSecretKey.Location = new Point(123, 77);
        this.lblAwsSecretKey.Name = "lblAwsSecretKey";
        this.lblAwsSecretKey.Size = new Size(74, 20);
        this.lblAwsSecretKey.TabIndex = 3;
        this.lblAwsSecretKey.Text = "SecretKey:";
        // 
        // txtAwsBucketName
        // 
        this.txtAwsBucketName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.txtAwsBucketName.Location = new Point(203, 110);
        this.txtAwsBucketName.Name = "txtAwsBucketName";
        this.txtAwsBucketName.Size = new Size(367, 25);
        this.txtAwsBucketName.TabIndex = 6;
        // 
        // lblPresignedUrlExpires
        // 
        this.lblPresignedUrlExpires.Anchor = AnchorStyles.Right;
        this.lblPresignedUrlExpires.AutoSize = true;
        this.lblPresignedUrlExpires.Location = new Point(70, 197);
        this.lblPresignedUrlExpires.Name = "lblPresignedUrlExpires";
        this.lblPresignedUrlExpires.Size = new Size(127, 20);
        this.lblPresignedUrlExpires.TabIndex = 10;
        this.lblPresignedUrlExpires.Text = "图片链接有效期:";
        // 
        // txtPresignedUrlExpires
        // 
        this.txtPresignedUrlExpires.Anchor = AnchorStyles.Left | AnchorStyles.Right;
        this.txtPresignedUrlExpires.Location = new Point(203, 195);
        this.txtPresignedUrlExpires.Name = "txtPresignedUrlExpires";
        this.txtPresignedUrlExpires.Size = new Size(367, 25);
        this.txtPresignedUrlExpires.TabIndex = 11;
        // 
        // tableLayoutPanelBottom
        // 
        this.tableLayoutPanelBottom.ColumnCount = 1;
        this.tableLayoutPanelBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
        this.tableLayoutPanelBottom.Controls.Add(this.btnSave, 0, 0);
        this.tableLayoutPanelBottom.Dock = DockStyle.Bottom;
        this.tableLayoutPanelBottom.Location = new Point(10, 344);
        this.tableLayoutPanelBottom.Name = "tableLayoutPanelBottom";
        this.tableLayoutPanelBottom.RowCount = 1;
        this.tableLayoutPanelBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
        this.tableLayoutPanelBottom.Size = new Size(587, 65);
        this.tableLayoutPanelBottom.TabIndex = 2;
        // 
        // FormSetting
        // 
        this.AutoScaleMode = AutoScaleMode.None;
        this.ClientSize = new Size(607, 419);
        this.Controls.Add(this.tabControl);
        this.Controls.Add(this.tableLayoutPanelBottom);
        this.Font = new Font("微软雅黑", 10f);
        this.Name = "FormSetting";
        this.Padding = new Padding(10);
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "参数设置";
        this.Load += new EventHandler(this.FormSetting_Load);
        this.tableLayoutPanelApi.ResumeLayout(false);
        this.tableLayoutPanelApi.PerformLayout();
        this.tabControl.ResumeLayout(false);
        this.tabPageDelivery.ResumeLayout(false);
        this.tableLayoutPanelDelivery.ResumeLayout(false);
        this.tableLayoutPanelDelivery.PerformLayout();
        this.tabPageApi.ResumeLayout(false);
        this.tabPageAws.ResumeLayout(false);
        this.tableLayoutPanelAws.ResumeLayout(false);
        this.tableLayoutPanelAws.PerformLayout();
        this.tableLayoutPanelBottom.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
