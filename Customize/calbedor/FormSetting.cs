/*
 * Lets a user view and change the upload settings held by the shared LanteRix instance, on one tab
 * for MQTT and one for HTTP. When the form loads, every control is filled from that instance. Save
 * trims and converts the control values, assigns them all back onto the same instance, hands it to
 * OptionsHelper.Save to persist and then closes the dialog. Cancel and the window's close box
 * write nothing back. Two buttons act at once without saving: a manual upload by plate number, and
 * an HTTP connection test that uses the instance's stored values.
 */
using System;
using System.Windows.Forms;
using Weighing;

namespace Customize.calbedor
{
    /// <summary>
    /// 设置窗体 - 详细配置页面（MQTT配置、HTTP配置和本地上传）
    /// UI风格：WinForms传统样式（Label + TextBox）
    /// </summary>
    public class FormSetting : Form
    {
        /// <summary>
        /// This is the shared plugin instance, not a copy. Save writes straight into it, so its
        /// settings change as soon as each field is assigned.
        /// </summary>
        private readonly LanteRix _plugin = LanteRix.Instance;

        /// <summary>
        /// The Load handler and the four button Click handlers are wired inside
        /// InitializeComponent, so it must run before the form is shown, or FormSetting_Load never
        /// fires and the controls keep their designer defaults.
        /// </summary>
        public FormSetting()
        {
            InitializeComponent();
        }

        #region 窗体事件

        /// <summary>
        /// Every control is filled from the plugin on load, so the designer defaults never reach
        /// the plugin unless the plugin's own value matches them.
        /// </summary>
        private void FormSetting_Load(object sender, EventArgs e)
        {
            // MQTT 配置
            txtMqttUrl.Text = _plugin.MqttUrl ?? string.Empty;
            // The port is shown as decimal text, and Save reads it back through ToInt32.
            txtMqttPort.Text = _plugin.MqttPort.ToString();
            txtMqttUser.Text = _plugin.MqttUser ?? string.Empty;
            txtMqttPassword.Text = _plugin.MqttPassword ?? string.Empty;
            txtUploadTopic.Text = _plugin.UploadTopic ?? string.Empty;
            txtReplyTopic.Text = _plugin.ReplyTopic ?? string.Empty;
            txtHeartbeatTopic.Text = _plugin.HeartbeatTopic ?? string.Empty;

            // 过磅站点
            txtTruckScalesNo.Text = _plugin.TruckScalesNo ?? string.Empty;
            txtCameraNumber.Text = _plugin.CameraNumber ?? string.Empty;
            txtAgentCode.Text = _plugin.AgentCode;
            txtDistrictPinYin.Text = _plugin.DistrictPinYin;
            txtScalesValid.Text = _plugin.ScalesValid ?? string.Empty;
            // The stored value is Unix milliseconds. Load shows it in the machine's local zone,
            // while Save writes it back as UTC+8, so the two only match on a UTC+8 machine. A
            // value of zero or less means unset and shows today's date. Saving after that stores
            // today, not zero.
            dtpScalesValidSTime.Value = _plugin.ScalesValidSTime > 0 ? DateTimeOffset.FromUnixTimeMilliseconds(_plugin.ScalesValidSTime).LocalDateTime : DateTime.Today;
            // The end date follows the same rule as the start date: zero or less shows today. The
            // Short format shows only the date, but the picker's Value keeps the time of day from
            // the stored instant, and Save sends that full value back.
            dtpScalesValidETime.Value = _plugin.ScalesValidETime > 0 ? DateTimeOffset.FromUnixTimeMilliseconds(_plugin.ScalesValidETime).LocalDateTime : DateTime.Today;
            // Enable and AutoUploadEnabled are copied as separate flags, and nothing in this form
            // makes one depend on the other.
            chkEnable.Checked = _plugin.Enable;
            // The combo box has exactly two items, so DeviceType must be -1, 0 or 1. Any other
            // value makes this assignment throw inside Load.
            cmbDeviceType.SelectedIndex = _plugin.DeviceType;
            chkAutoUpload.Checked = _plugin.AutoUploadEnabled;

            // HTTP 配置
            txtHttpBaseUrl.Text = _plugin.HttpBaseUrl ?? string.Empty;
            txtHttpDeviceCode.Text = _plugin.HttpDeviceCode ?? string.Empty;
            txtHttpDeviceSecret.Text = _plugin.HttpDeviceSecret ?? string.Empty;
            txtHttpDumpSiteCode.Text = _plugin.HttpDumpSiteCode ?? string.Empty;
            txtHttpDeviceSystemCode.Text = _plugin.HttpDeviceSystemCode ?? string.Empty;
            txtHttpGateCode.Text = _plugin.HttpGateCode ?? string.Empty;
            txtHttpCameraCode.Text = _plugin.HttpCameraCode ?? string.Empty;
            txtHttpScaleCode.Text = _plugin.HttpScaleCode ?? string.Empty;
            txtHttpAuthorizeKey.Text = _plugin.HttpAuthorizeKey ?? string.Empty;
            txtHttpPathApi2.Text = _plugin.HttpPathApi2 ?? string.Empty;
            txtHttpPathApi3.Text = _plugin.HttpPathApi3 ?? string.Empty;
            txtHttpPathApi4.Text = _plugin.HttpPathApi4 ?? string.Empty;
            txtHttpPathApi7.Text = _plugin.HttpPathApi7 ?? string.Empty;
            chkHttpEnable.Checked = _plugin.HttpEnable;
            chkHttpAutoUpload.Checked = _plugin.HttpAutoUploadEnabled;
        }

        #endregion

        #region 按钮事件

        /// <summary>
        /// Reads both tabs in one pass, in the same order Load filled them, and persists only after
        /// the last assignment. On success it confirms and closes. On any exception the form stays
        /// open with the user's input intact, so the user can correct it and press Save again.
        /// </summary>
        private void BtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // MQTT 配置
                _plugin.MqttUrl = txtMqttUrl.Text.Trim();
                // This replaces the designer default of 1883 with whatever the user typed. Its
                // conversion rules belong to the ToInt32 extension.
                _plugin.MqttPort = txtMqttPort.Text.ToInt32();
                _plugin.MqttUser = txtMqttUser.Text.Trim();
                _plugin.MqttPassword = txtMqttPassword.Text.Trim();
                _plugin.UploadTopic = txtUploadTopic.Text.Trim();
                _plugin.ReplyTopic = txtReplyTopic.Text.Trim();
                _plugin.HeartbeatTopic = txtHeartbeatTopic.Text.Trim();

                // 过磅站点
                _plugin.TruckScalesNo = txtTruckScalesNo.Text.Trim();
                _plugin.CameraNumber = txtCameraNumber.Text.Trim();
                _plugin.AgentCode = txtAgentCode.Text.Trim();
                _plugin.DistrictPinYin = txtDistrictPinYin.Text.Trim();
                _plugin.ScalesValid = txtScalesValid.Text.Trim();
                // The picker value is read as UTC+8 wall-clock time, whatever the machine's zone
                // is. For example, midnight in the picker is stored as the instant 16:00 UTC on
                // the previous day.
                _plugin.ScalesValidSTime = new DateTimeOffset(DateTime.SpecifyKind(dtpScalesValidSTime.Value, DateTimeKind.Unspecified), TimeSpan.FromHours(8)).ToUnixTimeMilliseconds() ;
                _plugin.ScalesValidETime = new DateTimeOffset(DateTime.SpecifyKind(dtpScalesValidETime.Value, DateTimeKind.Unspecified), TimeSpan.FromHours(8)).ToUnixTimeMilliseconds() ;
                // Check box states are copied as plain booleans with no conversion, so these
                // assignments cannot make Save throw.
                _plugin.Enable = chkEnable.Checked;
                // With the DropDownList style the user can only pick one of the two listed items.
                // The index stays -1 only if nothing was selected, and -1 is then stored as is.
                // For example, a DeviceType of -1 that the user leaves untouched is saved again as
                // -1.
                _plugin.DeviceType = cmbDeviceType.SelectedIndex;
                _plugin.AutoUploadEnabled = chkAutoUpload.Checked;

                // HTTP 配置
                _plugin.HttpBaseUrl = txtHttpBaseUrl.Text.Trim();
                _plugin.HttpDeviceCode = txtHttpDeviceCode.Text.Trim();
                _plugin.HttpDeviceSecret = txtHttpDeviceSecret.Text.Trim();
                _plugin.HttpDumpSiteCode = txtHttpDumpSiteCode.Text.Trim();
                _plugin.HttpDeviceSystemCode = txtHttpDeviceSystemCode.Text.Trim();
                _plugin.HttpGateCode = txtHttpGateCode.Text.Trim();
                _plugin.HttpCameraCode = txtHttpCameraCode.Text.Trim();
                _plugin.HttpScaleCode = txtHttpScaleCode.Text.Trim();
                _plugin.HttpAuthorizeKey = txtHttpAuthorizeKey.Text.Trim();
                _plugin.HttpPathApi2 = txtHttpPathApi2.Text.Trim();
                _plugin.HttpPathApi3 = txtHttpPathApi3.Text.Trim();
                _plugin.HttpPathApi4 = txtHttpPathApi4.Text.Trim();
                _plugin.HttpPathApi7 = txtHttpPathApi7.Text.Trim();
                // The two HTTP flags come from their own check boxes on the HTTP tab and do not
                // depend on the MQTT Enable flag.
                _plugin.HttpEnable = chkHttpEnable.Checked;
                _plugin.HttpAutoUploadEnabled = chkHttpAutoUpload.Checked;
                // Every field is assigned to the shared instance before persisting. If a
                // conversion throws partway through, the fields already assigned stay changed in
                // memory, but nothing is written by this call.
                OptionsHelper.Save(_plugin);
                MessageBox.Show("设置已保存并生效！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Close runs only after the success message is dismissed, because MessageBox.Show
                // blocks until the user answers.
                this.Close();
            }
            catch (Exception ex)
            {
                // Only ex.Message is shown, not the exception type or stack. The dialog is not
                // closed, so the user's edits stay in the controls.
                MessageBox.Show("保存设置时出错：" + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// This handler only closes the form. Any edits made in the dialog are discarded.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)

        {
            // Closing here writes nothing back, because only Save assigns values to the plugin.
            this.Close();
        }

        private void BtnUploadByHand_Click(object sender, EventArgs e)
        {
            // The plate number reaches the plugin in trimmed form, so surrounding spaces are never
            // sent.
            string carNo = txtManualCarNo.Text.Trim();
            // The plate number is trimmed first, so input made only of spaces is rejected here and
            // never reaches the plugin.
            if (string.IsNullOrWhiteSpace(carNo))
            {
                MessageBox.Show("请输入车牌号", "提示");
                return;
            }

            // The result of UploadByHand is not checked. The message only confirms that the
            // request was handed over, and the record list shows the real upload state.
            _plugin.UploadByHand(carNo);
            // No try block surrounds this handler, so an exception from UploadByHand skips this
            // message and propagates out of the Click handler.
            MessageBox.Show("已发送补传消息：" + carNo + "\n\n请查看记录列表以确认上传状态。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// The test reads the plugin's current values, not the text boxes. Edits on the HTTP tab
        /// take part only after Save has assigned them, and Save also closes the dialog.
        /// </summary>
        private void BtnTestHttp_Click(object sender, EventArgs e)
        {
            // The checks run in order: base URL first, then device code and secret together. The
            // first missing value shows its prompt and returns before any request is made. Values
            // made only of whitespace count as missing.
            if (string.IsNullOrWhiteSpace(_plugin.HttpBaseUrl))
            {
                MessageBox.Show("请先配置 HTTP 服务地址", "提示");
                return;
            }
            if (string.IsNullOrWhiteSpace(_plugin.HttpDeviceCode) || string.IsNullOrWhiteSpace(_plugin.HttpDeviceSecret))
            {
                MessageBox.Show("请先配置设备编码和设备密码", "提示");
                return;
            }

            try
            {
                // 测试连接
                string token = _plugin.TestHttpConnection();
                // An empty or whitespace token is treated as a failed login, even though the
                // request itself returned. An exception from the call is reported separately as a
                // failed connection.
                if (!string.IsNullOrWhiteSpace(token))
                {
                    // The returned token is appended directly after the success text, so the
                    // dialog shows it to the user.
                    MessageBox.Show("HTTP 服务连接成功！\n登录认证通过。" + token, "测试成功", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("HTTP 服务连接成功，但登录未通过。\n请检查设备编码和密码是否正确。", "测试结果", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown inside TestHttpConnection lands here and only its message
                // is shown. This handler changes no setting.
                MessageBox.Show("连接测试失败：" + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Windows Forms Designer generated code
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Managed parts are released only when disposing is true. base.Dispose then disposes
            // the form and its child controls, which covers every control created in
            // InitializeComponent.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree: each group box is filled and placed on one of two tab pages,
        /// and the tab control is added to the form together with the Save and Cancel buttons.
        /// Layout is suspended on every container first and resumed at the end, so positions are
        /// applied once. Only Load and the four button Click events get handlers, and no control
        /// raises a change event that reaches the plugin.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxMqtt = new System.Windows.Forms.GroupBox();
            this.labelMqttUrl = new System.Windows.Forms.Label();
            this.txtMqttUrl = new System.Windows.Forms.TextBox();
            this.labelMqttPort = new System.Windows.Forms.Label();
            this.txtMqttPort = new System.Windows.Forms.TextBox();
            this.labelMqttUser = new System.Windows.Forms.Label();
            this.txtMqttUser = new System.Windows.Forms.TextBox();
            this.labelMqttPassword = new System.Windows.Forms.Label();
            this.txtMqttPassword = new System.Windows.Forms.TextBox();
            this.groupBoxTopics = new System.Windows.Forms.GroupBox();
            this.labelUploadTopic = new System.Windows.Forms.Label();
            this.txtUploadTopic = new System.Windows.Forms.TextBox();
            this.labelReplyTopic = new System.Windows.Forms.Label();
            this.txtReplyTopic = new System.Windows.Forms.TextBox();
            this.labelHeartbeatTopic = new System.Windows.Forms.Label();
            this.txtHeartbeatTopic = new System.Windows.Forms.TextBox();
            this.groupBoxStation = new System.Windows.Forms.GroupBox();
            this.labelTruckScalesNo = new System.Windows.Forms.Label();
            this.txtTruckScalesNo = new System.Windows.Forms.TextBox();
            this.labelCameraNumber = new System.Windows.Forms.Label();
            this.txtCameraNumber = new System.Windows.Forms.TextBox();
            this.labelAgentCode = new System.Windows.Forms.Label();
            this.txtAgentCode = new System.Windows.Forms.TextBox();
            this.labelDistrictPinYin = new System.Windows.Forms.Label();
            this.txtDistrictPinYin = new System.Windows.Forms.TextBox();
            this.groupBoxScales = new System.Windows.Forms.GroupBox();
            this.labelScalesValid = new System.Windows.Forms.Label();
            this.txtScalesValid = new System.Windows.Forms.TextBox();
            this.labelScalesValidSTime = new System.Windows.Forms.Label();
            this.dtpScalesValidSTime = new System.Windows.Forms.DateTimePicker();
            this.labelScalesValidETime = new System.Windows.Forms.Label();
            this.dtpScalesValidETime = new System.Windows.Forms.DateTimePicker();
            this.labelDeviceType = new System.Windows.Forms.Label();
            this.cmbDeviceType = new System.Windows.Forms.ComboBox();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.chkAutoUpload = new System.Windows.Forms.CheckBox();
            this.txtManualCarNo = new System.Windows.Forms.TextBox();
            this.btnUploadByHand = new System.Windows.Forms.Button();
            this.groupBoxHttp = new System.Windows.Forms.GroupBox();
            this.labelHttpBaseUrl = new System.Windows.Forms.Label();
            this.txtHttpBaseUrl = new System.Windows.Forms.TextBox();
            this.labelHttpDeviceCode = new System.Windows.Forms.Label();
            this.txtHttpDeviceCode = new System.Windows.Forms.TextBox();
            this.labelHttpDeviceSecret = new System.Windows.Forms.Label();
            this.txtHttpDeviceSecret = new System.Windows.Forms.TextBox();
            this.groupBoxHttpSiteCode = new System.Windows.Forms.GroupBox();
            this.labelHttpDumpSiteCode = new System.Windows.Forms.Label();
            this.txtHttpDumpSiteCode = new System.Windows.Forms.TextBox();
            this.labelHttpDeviceSystemCode = new System.Windows.Forms.Label();
            this.txtHttpDeviceSystemCode = new System.Windows.Forms.TextBox();
            this.labelHttpGateCode = new System.Windows.Forms.Label();
            this.txtHttpGateCode = new System.Windows.Forms.TextBox();
            this.labelHttpCameraCode = new System.Windows.Forms.Label();
            this.txtHttpCameraCode = new System.Windows.Forms.TextBox();
            this.labelHttpScaleCode = new System.Windows.Forms.Label();
            this.txtHttpScaleCode = new System.Windows.Forms.TextBox();
            this.labelHttpAuthorizeKey = new System.Windows.Forms.Label();
            this.txtHttpAuthorizeKey = new System.Windows.Forms.TextBox();
            this.chkHttpEnable = new System.Windows.Forms.CheckBox();
            this.btnTestHttp = new System.Windows.Forms.Button();
            this.chkHttpAutoUpload = new System.Windows.Forms.CheckBox();
            this.groupBoxHttpPaths = new System.Windows.Forms.GroupBox();
            this.labelHttpPathApi2 = new System.Windows.Forms.Label();
            this.txtHttpPathApi2 = new System.Windows.Forms.TextBox();
            this.labelHttpPathApi3 = new System.Windows.Forms.Label();
            this.txtHttpPathApi3 = new System.Windows.Forms.TextBox();
            this.labelHttpPathApi4 = new System.Windows.Forms.Label();
            this.txtHttpPathApi4 = new System.Windows.Forms.TextBox();
            this.labelHttpPathApi7 = new System.Windows.Forms.Label();
            this.txtHttpPathApi7 = new System.Windows.Forms.TextBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageMqtt = new System.Windows.Forms.TabPage();
            this.tabPageTart = new System.Windows.Forms.TabPage();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBoxMqtt.SuspendLayout();
            this.groupBoxTopics.SuspendLayout();
            this.groupBoxStation.SuspendLayout();
            this.groupBoxScales.SuspendLayout();
            this.groupBoxHttp.SuspendLayout();
            this.groupBoxHttpSiteCode.SuspendLayout();
            this.groupBoxHttpPaths.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageMqtt.SuspendLayout();
            this.tabPageTart.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxMqtt
            // 
            this.groupBoxMqtt.Controls.Add(this.labelMqttUrl);
            this.groupBoxMqtt.Controls.Add(this.txtMqttUrl);
            this.groupBoxMqtt.Controls.Add(this.labelMqttPort);
            this.groupBoxMqtt.Controls.Add(this.txtMqttPort);
            this.groupBoxMqtt.Controls.Add(this.labelMqttUser);
            this.groupBoxMqtt.Controls.Add(this.txtMqttUser);
            this.groupBoxMqtt.Controls.Add(this.labelMqttPassword);
            this.groupBoxMqtt.Controls.Add(this.txtMqttPassword);
            this.groupBoxMqtt.Location = new System.Drawing.Point(6, 6);
            this.groupBoxMqtt.Name = "groupBoxMqtt";
            this.groupBoxMqtt.Size = new System.Drawing.Size(460, 130);
            this.groupBoxMqtt.TabIndex = 0;
            this.groupBoxMqtt.TabStop = false;
            this.groupBoxMqtt.Text = "MQTT 连接配置";
            // 
            // labelMqttUrl
            // 
            this.labelMqttUrl.AutoSize = true;
            this.labelMqttUrl.Location = new System.Drawing.Point(20, 25);
            this.labelMqttUrl.Name = "labelMqttUrl";
            this.labelMqttUrl.Size = new System.Drawing.Size(65, 12);
            this.labelMqttUrl.TabIndex = 0;
            this.labelMqttUrl.Text = "服务器地址:";
            // 
            // txtMqttUrl
            // 
            this.txtMqttUrl.Location = new System.Drawing.Point(100, 22);
            this.txtMqttUrl.Name = "txtMqttUrl";
            this.txtMqttUrl.Size = new System.Drawing.Size(340, 21);
            this.txtMqttUrl.TabIndex = 1;
            // 
            // labelMqttPort
            // 
            this.labelMqttPort.AutoSize = true;
            this.labelMqttPort.Location = new System.Drawing.Point(20, 52);
            this.labelMqttPort.Name = "labelMqttPort";
            this.labelMqttPort.Size = new System.Drawing.Size(29, 12);
            this.labelMqttPort.TabIndex = 2;
            this.labelMqttPort.Text = "端口:";
            // 
            // txtMqttPort
            // 
            this.txtMqttPort.Location = new System.Drawing.Point(100, 49);
            this.txtMqttPort.Name = "txtMqttPort";
            this.txtMqttPort.Size = new System.Drawing.Size(80, 21);
            this.txtMqttPort.TabIndex = 3;
            this.txtMqttPort.Text = "1883";
            // 
            // labelMqttUser
            // 
            this.labelMqttUser.AutoSize = true;
            this.labelMqttUser.Location = new System.Drawing.Point(20, 79);
            this.labelMqttUser.Name = "labelMqttUser";
            this.labelMqttUser.Size = new System.Drawing.Size(41, 12);
            this.labelMqttUser.TabIndex = 4;
            this.labelMqttUser.Text = "用户名:";
            // 
            // txtMqttUser
            // 
            this.txtMqttUser.Location = new System.Drawing.Point(100, 76);
            this.txtMqttUser.Name = "txtMqttUser";
            this.txtMqttUser.Size = new System.Drawing.Size(160, 21);
            this.txtMqttUser.TabIndex = 5;
            // 
            // labelMqttPassword
            // 
            this.labelMqttPassword.AutoSize = true;
            this.labelMqttPassword.Location = new System.Drawing.Point(20, 106);
            this.labelMqttPassword.Name = "labelMqttPassword";
            this.labelMqttPassword.Size = new System.Drawing.Size(29, 12);
            this.labelMqttPassword.TabIndex = 6;
            this.labelMqttPassword.Text = "密码:";
            // 
            // txtMqttPassword
            // 
            this.txtMqttPassword.Location = new System.Drawing.Point(100, 103);
            this.txtMqttPassword.Name = "txtMqttPassword";
            this.txtMqttPassword.Size = new System.Drawing.Size(160, 21);
            this.txtMqttPassword.TabIndex = 7;
            this.txtMqttPassword.UseSystemPasswordChar = true;
            // 
            // groupBoxTopics
            // 
            this.groupBoxTopics.Controls.Add(this.labelUploadTopic);
            this.groupBoxTopics.Controls.Add(this.txtUploadTopic);
            this.groupBoxTopics.Controls.Add(this.labelReplyTopic);
            this.groupBoxTopics.Controls.Add(this.txtReplyTopic);
            this.groupBoxTopics.Controls.Add(this.labelHeartbeatTopic);
            this.groupBoxTopics.Controls.Add(this.txtHeartbeatTopic);
            this.groupBoxTopics.Location = new System.Drawing.Point(6, 142);
            this.groupBoxTopics.Name = "groupBoxTopics";
            this.groupBoxTopics.Size = new System.Drawing.Size(460, 100);
            this.groupBoxTopics.TabIndex = 1;
            this.groupBoxTopics.TabStop = false;
            this.groupBoxTopics.Text = "MQTT 主题配置";
            // 
            // labelUploadTopic
            // 
            this.labelUploadTopic.AutoSize = true;
            this.labelUploadTopic.Location = new System.Drawing.Point(20, 22);
            this.labelUploadTopic.Name = "labelUploadTopic";
            this.labelUploadTopic.Size = new System.Drawing.Size(53, 12);
            this.labelUploadTopic.TabIndex = 0;
            this.labelUploadTopic.Text = "上传主题:";
            // 
            // txtUploadTopic
            // 
            this.txtUploadTopic.Location = new System.Drawing.Point(100, 19);
            this.txtUploadTopic.Name = "txtUploadTopic";
            this.txtUploadTopic.Size = new System.Drawing.Size(340, 21);
            this.txtUploadTopic.TabIndex = 1;
            // 
            // labelReplyTopic
            // 
            this.labelReplyTopic.AutoSize = true;
            this.labelReplyTopic.Location = new System.Drawing.Point(20, 48);
            this.labelReplyTopic.Name = "labelReplyTopic";
            this.labelReplyTopic.Size = new System.Drawing.Size(53, 12);
            this.labelReplyTopic.TabIndex = 2;
            this.labelReplyTopic.Text = "回复主题:";
            // 
            // txtReplyTopic
            // 
            this.txtReplyTopic.Location = new System.Drawing.Point(100, 45);
            this.txtReplyTopic.Name = "txtReplyTopic";
            this.txtReplyTopic.Size = new System.Drawing.Size(340, 21);
            this.txtReplyTopic.TabIndex = 3;
            // 
            // labelHeartbeatTopic
            // 
            this.labelHeartbeatTopic.AutoSize = true;
            this.labelHeartbeatTopic.Location = new System.Drawing.Point(20, 74);
            this.labelHeartbeatTopic.Name = "labelHeartbeatTopic";
            this.labelHeartbeatTopic.Size = new System.Drawing.Size(53, 12);
            this.labelHeartbeatTopic.TabIndex = 4;
            this.labelHeartbeatTopic.Text = "心跳主题:";
            // 
            // txtHeartbeatTopic
            // 
            this.txtHeartbeatTopic.Location = new System.Drawing.Point(100, 71);
            this.txtHeartbeatTopic.Name = "txtHeartbeatTopic";
            this.txtHeartbeatTopic.Size = new System.Drawing.Size(340, 21);
            this.txtHeartbeatTopic.TabIndex = 5;
            // 
            // groupBoxStation
            // 
            this.groupBoxStation.Controls.Add(this.labelTruckScalesNo);
            this.groupBoxStation.Controls.Add(this.txtTruckScalesNo);
            this.groupBoxStation.Controls.Add(this.labelCameraNumber);
            this.groupBoxStation.Controls.Add(this.txtCameraNumber);
            this.groupBoxStation.Controls.Add(this.labelAgentCode);
            this.groupBoxStation.Controls.Add(this.txtAgentCode);
            this.groupBoxStation.Controls.Add(this.labelDistrictPinYin);
            this.groupBoxStation.Controls.Add(this.txtDistrictPinYin);
            this.groupBoxStation.Location = new System.Drawing.Point(6, 248);
            this.groupBoxStation.Name = "groupBoxStation";
            this.groupBoxStation.Size = new System.Drawing.Size(460, 125);
            this.groupBoxStation.TabIndex = 2;
            this.groupBoxStation.TabStop = false;
            this.groupBoxStation.Text = "过磅站点配置";
            // 
            // labelTruckScalesNo
            // 
            this.labelTruckScalesNo.AutoSize = true;
            this.labelTruckScalesNo.Location = new System.Drawing.Point(20, 22);
            this.labelTruckScalesNo.Name = "labelTruckScalesNo";
            this.labelTruckScalesNo.Size = new System.Drawing.Size(53, 12);
            this.labelTruckScalesNo.TabIndex = 0;
            this.labelTruckScalesNo.Text = "过磅编号:";
            // 
            // txtTruckScalesNo
            // 
            this.txtTruckScalesNo.Location = new System.Drawing.Point(100, 19);
            this.txtTruckScalesNo.Name = "txtTruckScalesNo";
            this.txtTruckScalesNo.Size = new System.Drawing.Size(200, 21);
            this.txtTruckScalesNo.TabIndex = 1;
            // 
            // labelCameraNumber
            // 
            this.labelCameraNumber.AutoSize = true;
            this.labelCameraNumber.Location = new System.Drawing.Point(20, 48);
            this.labelCameraNumber.Name = "labelCameraNumber";
            this.labelCameraNumber.Size = new System.Drawing.Size(65, 12);
            this.labelCameraNumber.TabIndex = 2;
            this.labelCameraNumber.Text = "通道编号:";
            // 
            // txtCameraNumber
            // 
            this.txtCameraNumber.Location = new System.Drawing.Point(100, 45);
            this.txtCameraNumber.Name = "txtCameraNumber";
            this.txtCameraNumber.Size = new System.Drawing.Size(200, 21);
            this.txtCameraNumber.TabIndex = 3;
            // 
            // labelAgentCode
            // 
            this.labelAgentCode.AutoSize = true;
            this.labelAgentCode.Location = new System.Drawing.Point(20, 74);
            this.labelAgentCode.Name = "labelAgentCode";
            this.labelAgentCode.Size = new System.Drawing.Size(65, 12);
            this.labelAgentCode.TabIndex = 4;
            this.labelAgentCode.Text = "代理商编号:";
            // 
            // txtAgentCode
            // 
            this.txtAgentCode.Location = new System.Drawing.Point(100, 71);
            this.txtAgentCode.Name = "txtAgentCode";
            this.txtAgentCode.Size = new System.Drawing.Size(100, 21);
            this.txtAgentCode.TabIndex = 5;
            // 
            // labelDistrictPinYin
            // 
            this.labelDistrictPinYin.AutoSize = true;
            this.labelDistrictPinYin.Location = new System.Drawing.Point(230, 74);
            this.labelDistrictPinYin.Name = "labelDistrictPinYin";
            this.labelDistrictPinYin.Size = new System.Drawing.Size(53, 12);
            this.labelDistrictPinYin.TabIndex = 6;
            this.labelDistrictPinYin.Text = "区域拼音:";
            // 
            // txtDistrictPinYin
            // 
            this.txtDistrictPinYin.Location = new System.Drawing.Point(300, 71);
            this.txtDistrictPinYin.Name = "txtDistrictPinYin";
            this.txtDistrictPinYin.Size = new System.Drawing.Size(100, 21);
            this.txtDistrictPinYin.TabIndex = 7;
            // 
            // groupBoxScales
            // 
            this.groupBoxScales.Controls.Add(this.labelScalesValid);
            this.groupBoxScales.Controls.Add(this.txtScalesValid);
            this.groupBoxScales.Controls.Add(this.labelScalesValidSTime);
            this.groupBoxScales.Controls.Add(this.dtpScalesValidSTime);
            this.groupBoxScales.Controls.Add(this.labelScalesValidETime);
            this.groupBoxScales.Controls.Add(this.dtpScalesValidETime);
            this.groupBoxScales.Location = new System.Drawing.Point(6, 379);
            this.groupBoxScales.Name = "groupBoxScales";
            this.groupBoxScales.Size = new System.Drawing.Size(460, 105);
            this.groupBoxScales.TabIndex = 3;
            this.groupBoxScales.TabStop = false;
            this.groupBoxScales.Text = "授权信息";
            // 
            // labelScalesValid
            // 
            this.labelScalesValid.AutoSize = true;
            this.labelScalesValid.Location = new System.Drawing.Point(20, 24);
            this.labelScalesValid.Name = "labelScalesValid";
            this.labelScalesValid.Size = new System.Drawing.Size(53, 12);
            this.labelScalesValid.TabIndex = 0;
            this.labelScalesValid.Text = "Geo授权:";
            // 
            // txtScalesValid
            // 
            this.txtScalesValid.Location = new System.Drawing.Point(100, 21);
            this.txtScalesValid.Name = "txtScalesValid";
            this.txtScalesValid.Size = new System.Drawing.Size(250, 21);
            this.txtScalesValid.TabIndex = 1;
            // 
            // labelScalesValidSTime
            // 
            this.labelScalesValidSTime.AutoSize = true;
            this.labelScalesValidSTime.Location = new System.Drawing.Point(20, 50);
            this.labelScalesValidSTime.Name = "labelScalesValidSTime";
            this.labelScalesValidSTime.Size = new System.Drawing.Size(65, 12);
            this.labelScalesValidSTime.TabIndex = 2;
            this.labelScalesValidSTime.Text = "Geo开始绑定:";
            // 
            // dtpScalesValidSTime
            // 
            this.dtpScalesValidSTime.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpScalesValidSTime.Location = new System.Drawing.Point(100, 47);
            this.dtpScalesValidSTime.Name = "dtpScalesValidSTime";
            this.dtpScalesValidSTime.Size = new System.Drawing.Size(130, 21);
            this.dtpScalesValidSTime.TabIndex = 3;
            // 
            // labelScalesValidETime
            // 
            this.labelScalesValidETime.AutoSize = true;
            this.labelScalesValidETime.Location = new System.Drawing.Point(250, 50);
            this.labelScalesValidETime.Name = "labelScalesValidETime";
            this.labelScalesValidETime.Size = new System.Drawing.Size(65, 12);
            this.labelScalesValidETime.TabIndex = 4;
            this.labelScalesValidETime.Text = "Geo结束绑定:";
            // 
            // dtpScalesValidETime
            // 
            this.dtpScalesValidETime.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpScalesValidETime.Location = new System.Drawing.Point(320, 47);
            this.dtpScalesValidETime.Name = "dtpScalesValidETime";
            this.dtpScalesValidETime.Size = new System.Drawing.Size(130, 21);
            this.dtpScalesValidETime.TabIndex = 5;
            // 
            // labelDeviceType
            // 
            this.labelDeviceType.AutoSize = true;
            this.labelDeviceType.Location = new System.Drawing.Point(194, 495);
            this.labelDeviceType.Name = "labelDeviceType";
            this.labelDeviceType.Size = new System.Drawing.Size(53, 12);
            this.labelDeviceType.TabIndex = 4;
            this.labelDeviceType.Text = "设备类型:";
            // 
            // cmbDeviceType
            // 
            this.cmbDeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDeviceType.Items.AddRange(new object[] {
            "进场秤",
            "出场秤"});
            this.cmbDeviceType.Location = new System.Drawing.Point(254, 492);
            this.cmbDeviceType.Name = "cmbDeviceType";
            this.cmbDeviceType.Size = new System.Drawing.Size(90, 20);
            this.cmbDeviceType.TabIndex = 5;
            // 
            // chkEnable
            // 
            this.chkEnable.AutoSize = true;
            this.chkEnable.Location = new System.Drawing.Point(6, 524);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Size = new System.Drawing.Size(156, 16);
            this.chkEnable.TabIndex = 6;
            this.chkEnable.Text = "启用 MQTT 上报功能";
            this.chkEnable.UseVisualStyleBackColor = true;
            // 
            // chkAutoUpload
            // 
            this.chkAutoUpload.AutoSize = true;
            this.chkAutoUpload.Location = new System.Drawing.Point(6, 544);
            this.chkAutoUpload.Name = "chkAutoUpload";
            this.chkAutoUpload.Size = new System.Drawing.Size(168, 16);
            this.chkAutoUpload.TabIndex = 7;
            this.chkAutoUpload.Text = "自动上传（有金额自动触发）";
            this.chkAutoUpload.UseVisualStyleBackColor = true;
            // 
            // txtManualCarNo
            // 
            this.txtManualCarNo.Location = new System.Drawing.Point(6, 568);
            this.txtManualCarNo.Name = "txtManualCarNo";
            this.txtManualCarNo.Size = new System.Drawing.Size(140, 21);
            this.txtManualCarNo.TabIndex = 8;
            // 
            // btnUploadByHand
            // 
            this.btnUploadByHand.Location = new System.Drawing.Point(152, 565);
            this.btnUploadByHand.Name = "btnUploadByHand";
            this.btnUploadByHand.Size = new System.Drawing.Size(75, 27);
            this.btnUploadByHand.TabIndex = 9;
            this.btnUploadByHand.Text = "手动上传";
            this.btnUploadByHand.UseVisualStyleBackColor = true;
            this.btnUploadByHand.Click += new System.EventHandler(this.BtnUploadByHand_Click);
            // 
            // groupBoxHttp
            // 
            this.groupBoxHttp.Controls.Add(this.labelHttpBaseUrl);
            this.groupBoxHttp.Controls.Add(this.txtHttpBaseUrl);
            this.groupBoxHttp.Controls.Add(this.labelHttpDeviceCode);
            this.groupBoxHttp.Controls.Add(this.txtHttpDeviceCode);
            this.groupBoxHttp.Controls.Add(this.labelHttpDeviceSecret);
            this.groupBoxHttp.Controls.Add(this.txtHttpDeviceSecret);
            this.groupBoxHttp.Location = new System.Drawing.Point(6, 6);
            this.groupBoxHttp.Name = "groupBoxHttp";
            this.groupBoxHttp.Size = new System.Drawing.Size(460, 130);
            this.groupBoxHttp.TabIndex = 0;
            this.groupBoxHttp.TabStop = false;
            this.groupBoxHttp.Text = "HTTP 服务配置";
            // 
            // labelHttpBaseUrl
            // 
            this.labelHttpBaseUrl.AutoSize = true;
            this.labelHttpBaseUrl.Location = new System.Drawing.Point(20, 25);
            this.labelHttpBaseUrl.Name = "labelHttpBaseUrl";
            this.labelHttpBaseUrl.Size = new System.Drawing.Size(59, 12);
            this.labelHttpBaseUrl.TabIndex = 0;
            this.labelHttpBaseUrl.Text = "服务地址:";
            // 
            // txtHttpBaseUrl
            // 
            this.txtHttpBaseUrl.Location = new System.Drawing.Point(100, 22);
            this.txtHttpBaseUrl.Name = "txtHttpBaseUrl";
            this.txtHttpBaseUrl.Size = new System.Drawing.Size(340, 21);
            this.txtHttpBaseUrl.TabIndex = 1;
            // 
            // labelHttpDeviceCode
            // 
            this.labelHttpDeviceCode.AutoSize = true;
            this.labelHttpDeviceCode.Location = new System.Drawing.Point(20, 52);
            this.labelHttpDeviceCode.Name = "labelHttpDeviceCode";
            this.labelHttpDeviceCode.Size = new System.Drawing.Size(53, 12);
            this.labelHttpDeviceCode.TabIndex = 2;
            this.labelHttpDeviceCode.Text = "设备编码:";
            // 
            // txtHttpDeviceCode
            // 
            this.txtHttpDeviceCode.Location = new System.Drawing.Point(100, 49);
            this.txtHttpDeviceCode.Name = "txtHttpDeviceCode";
            this.txtHttpDeviceCode.Size = new System.Drawing.Size(200, 21);
            this.txtHttpDeviceCode.TabIndex = 3;
            // 
            // labelHttpDeviceSecret
            // 
            this.labelHttpDeviceSecret.AutoSize = true;
            this.labelHttpDeviceSecret.Location = new System.Drawing.Point(20, 79);
            this.labelHttpDeviceSecret.Name = "labelHttpDeviceSecret";
            this.labelHttpDeviceSecret.Size = new System.Drawing.Size(53, 12);
            this.labelHttpDeviceSecret.TabIndex = 4;
            this.labelHttpDeviceSecret.Text = "设备密码:";
            // 
            // txtHttpDeviceSecret
            // 
            this.txtHttpDeviceSecret.Location = new System.Drawing.Point(100, 76);
            this.txtHttpDeviceSecret.Name = "txtHttpDeviceSecret";
            this.txtHttpDeviceSecret.Size = new System.Drawing.Size(200, 21);
            this.txtHttpDeviceSecret.TabIndex = 5;
            this.txtHttpDeviceSecret.UseSystemPasswordChar = true;
            // 
            // groupBoxHttpSiteCode
            // 
            this.groupBoxHttpSiteCode.Controls.Add(this.labelHttpDumpSiteCode);
            this.groupBoxHttpSiteCode.Controls.Add(this.txtHttpDumpSiteCode);
            this.groupBoxHttpSiteCode.Controls.Add(this.labelHttpDeviceSystemCode);
            this.groupBoxHttpSiteCode.Controls.Add(this.txtHttpDeviceSystemCode);
            this.groupBoxHttpSiteCode.Controls.Add(this.labelHttpGateCode);
            this.groupBoxHttpSiteCode.Controls.Add(this.txtHttpGateCode);
            this.groupBoxHttpSiteCode.Controls.Add(this.labelHttpCameraCode);
            this.groupBoxHttpSiteCode.Controls.Add(this.txtHttpCameraCode);
            this.groupBoxHttpSiteCode.Controls.Add(this.labelHttpScaleCode);
            this.groupBoxHttpSiteCode.Controls.Add(this.txtHttpScaleCode);
            this.groupBoxHttpSiteCode.Controls.Add(this.labelHttpAuthorizeKey);
            this.groupBoxHttpSiteCode.Controls.Add(this.txtHttpAuthorizeKey);
            this.groupBoxHttpSiteCode.Location = new System.Drawing.Point(6, 142);
            this.groupBoxHttpSiteCode.Name = "groupBoxHttpSiteCode";
            this.groupBoxHttpSiteCode.Size = new System.Drawing.Size(460, 210);
            this.groupBoxHttpSiteCode.TabIndex = 1;
            this.groupBoxHttpSiteCode.TabStop = false;
            this.groupBoxHttpSiteCode.Text = "站点编码";
            // 
            // labelHttpDumpSiteCode
            // 
            this.labelHttpDumpSiteCode.AutoSize = true;
            this.labelHttpDumpSiteCode.Location = new System.Drawing.Point(20, 22);
            this.labelHttpDumpSiteCode.Name = "labelHttpDumpSiteCode";
            this.labelHttpDumpSiteCode.Size = new System.Drawing.Size(53, 12);
            this.labelHttpDumpSiteCode.TabIndex = 0;
            this.labelHttpDumpSiteCode.Text = "倾倒点:";
            // 
            // txtHttpDumpSiteCode
            // 
            this.txtHttpDumpSiteCode.Location = new System.Drawing.Point(140, 19);
            this.txtHttpDumpSiteCode.Name = "txtHttpDumpSiteCode";
            this.txtHttpDumpSiteCode.Size = new System.Drawing.Size(200, 21);
            this.txtHttpDumpSiteCode.TabIndex = 1;
            // 
            // labelHttpDeviceSystemCode
            // 
            this.labelHttpDeviceSystemCode.AutoSize = true;
            this.labelHttpDeviceSystemCode.Location = new System.Drawing.Point(20, 48);
            this.labelHttpDeviceSystemCode.Name = "labelHttpDeviceSystemCode";
            this.labelHttpDeviceSystemCode.Size = new System.Drawing.Size(77, 12);
            this.labelHttpDeviceSystemCode.TabIndex = 2;
            this.labelHttpDeviceSystemCode.Text = "设备系统编码:";
            // 
            // txtHttpDeviceSystemCode
            // 
            this.txtHttpDeviceSystemCode.Location = new System.Drawing.Point(140, 45);
            this.txtHttpDeviceSystemCode.Name = "txtHttpDeviceSystemCode";
            this.txtHttpDeviceSystemCode.Size = new System.Drawing.Size(200, 21);
            this.txtHttpDeviceSystemCode.TabIndex = 3;
            // 
            // labelHttpGateCode
            // 
            this.labelHttpGateCode.AutoSize = true;
            this.labelHttpGateCode.Location = new System.Drawing.Point(20, 74);
            this.labelHttpGateCode.Name = "labelHttpGateCode";
            this.labelHttpGateCode.Size = new System.Drawing.Size(53, 12);
            this.labelHttpGateCode.TabIndex = 4;
            this.labelHttpGateCode.Text = "道闸编码:";
            // 
            // txtHttpGateCode
            // 
            this.txtHttpGateCode.Location = new System.Drawing.Point(140, 71);
            this.txtHttpGateCode.Name = "txtHttpGateCode";
            this.txtHttpGateCode.Size = new System.Drawing.Size(200, 21);
            this.txtHttpGateCode.TabIndex = 5;
            // 
            // labelHttpCameraCode
            // 
            this.labelHttpCameraCode.AutoSize = true;
            this.labelHttpCameraCode.Location = new System.Drawing.Point(20, 100);
            this.labelHttpCameraCode.Name = "labelHttpCameraCode";
            this.labelHttpCameraCode.Size = new System.Drawing.Size(65, 12);
            this.labelHttpCameraCode.TabIndex = 6;
            this.labelHttpCameraCode.Text = "摄像头编码:";
            // 
            // txtHttpCameraCode
            // 
            this.txtHttpCameraCode.Location = new System.Drawing.Point(140, 97);
            this.txtHttpCameraCode.Name = "txtHttpCameraCode";
            this.txtHttpCameraCode.Size = new System.Drawing.Size(200, 21);
            this.txtHttpCameraCode.TabIndex = 7;
            // 
            // labelHttpScaleCode
            // 
            this.labelHttpScaleCode.AutoSize = true;
            this.labelHttpScaleCode.Location = new System.Drawing.Point(20, 126);
            this.labelHttpScaleCode.Name = "labelHttpScaleCode";
            this.labelHttpScaleCode.Size = new System.Drawing.Size(53, 12);
            this.labelHttpScaleCode.TabIndex = 8;
            this.labelHttpScaleCode.Text = "地磅编码:";
            // 
            // txtHttpScaleCode
            // 
            this.txtHttpScaleCode.Location = new System.Drawing.Point(140, 123);
            this.txtHttpScaleCode.Name = "txtHttpScaleCode";
            this.txtHttpScaleCode.Size = new System.Drawing.Size(200, 21);
            this.txtHttpScaleCode.TabIndex = 9;
            // 
            // labelHttpAuthorizeKey
            // 
            this.labelHttpAuthorizeKey.AutoSize = true;
            this.labelHttpAuthorizeKey.Location = new System.Drawing.Point(20, 152);
            this.labelHttpAuthorizeKey.Name = "labelHttpAuthorizeKey";
            this.labelHttpAuthorizeKey.Size = new System.Drawing.Size(53, 12);
            this.labelHttpAuthorizeKey.TabIndex = 10;
            this.labelHttpAuthorizeKey.Text = "授权Header:";
            // 
            // txtHttpAuthorizeKey
            // 
            this.txtHttpAuthorizeKey.Location = new System.Drawing.Point(140, 149);
            this.txtHttpAuthorizeKey.Name = "txtHttpAuthorizeKey";
            this.txtHttpAuthorizeKey.Size = new System.Drawing.Size(200, 21);
            this.txtHttpAuthorizeKey.TabIndex = 11;
            // 
            // chkHttpEnable
            // 
            this.chkHttpEnable.AutoSize = true;
            this.chkHttpEnable.Location = new System.Drawing.Point(6, 496);
            this.chkHttpEnable.Name = "chkHttpEnable";
            this.chkHttpEnable.Size = new System.Drawing.Size(120, 16);
            this.chkHttpEnable.TabIndex = 3;
            this.chkHttpEnable.Text = "启用 HTTP 上传";
            this.chkHttpEnable.UseVisualStyleBackColor = true;
            // 
            // btnTestHttp
            // 
            this.btnTestHttp.Location = new System.Drawing.Point(6, 540);
            this.btnTestHttp.Name = "btnTestHttp";
            this.btnTestHttp.Size = new System.Drawing.Size(75, 27);
            this.btnTestHttp.TabIndex = 4;
            this.btnTestHttp.Text = "测试连接";
            this.btnTestHttp.UseVisualStyleBackColor = true;
            this.btnTestHttp.Click += new System.EventHandler(this.BtnTestHttp_Click);
            // 
            // chkHttpAutoUpload
            // 
            this.chkHttpAutoUpload.AutoSize = true;
            this.chkHttpAutoUpload.Location = new System.Drawing.Point(6, 518);
            this.chkHttpAutoUpload.Name = "chkHttpAutoUpload";
            this.chkHttpAutoUpload.Size = new System.Drawing.Size(192, 16);
            this.chkHttpAutoUpload.TabIndex = 5;
            this.chkHttpAutoUpload.Text = "HTTP 推送（进场秤/出场秤自动）";
            this.chkHttpAutoUpload.UseVisualStyleBackColor = true;
            // 
            // groupBoxHttpPaths
            // 
            this.groupBoxHttpPaths.Controls.Add(this.labelHttpPathApi2);
            this.groupBoxHttpPaths.Controls.Add(this.txtHttpPathApi2);
            this.groupBoxHttpPaths.Controls.Add(this.labelHttpPathApi3);
            this.groupBoxHttpPaths.Controls.Add(this.txtHttpPathApi3);
            this.groupBoxHttpPaths.Controls.Add(this.labelHttpPathApi4);
            this.groupBoxHttpPaths.Controls.Add(this.txtHttpPathApi4);
            this.groupBoxHttpPaths.Controls.Add(this.labelHttpPathApi7);
            this.groupBoxHttpPaths.Controls.Add(this.txtHttpPathApi7);
            this.groupBoxHttpPaths.Location = new System.Drawing.Point(6, 358);
            this.groupBoxHttpPaths.Name = "groupBoxHttpPaths";
            this.groupBoxHttpPaths.Size = new System.Drawing.Size(460, 130);
            this.groupBoxHttpPaths.TabIndex = 2;
            this.groupBoxHttpPaths.TabStop = false;
            this.groupBoxHttpPaths.Text = "API 路径配置";
            // 
            // labelHttpPathApi2
            // 
            this.labelHttpPathApi2.AutoSize = true;
            this.labelHttpPathApi2.Location = new System.Drawing.Point(20, 22);
            this.labelHttpPathApi2.Name = "labelHttpPathApi2";
            this.labelHttpPathApi2.Size = new System.Drawing.Size(59, 12);
            this.labelHttpPathApi2.TabIndex = 0;
            this.labelHttpPathApi2.Text = "称重接口:";
            // 
            // txtHttpPathApi2
            // 
            this.txtHttpPathApi2.Location = new System.Drawing.Point(100, 19);
            this.txtHttpPathApi2.Name = "txtHttpPathApi2";
            this.txtHttpPathApi2.Size = new System.Drawing.Size(340, 21);
            this.txtHttpPathApi2.TabIndex = 1;
            // 
            // labelHttpPathApi3
            // 
            this.labelHttpPathApi3.AutoSize = true;
            this.labelHttpPathApi3.Location = new System.Drawing.Point(20, 48);
            this.labelHttpPathApi3.Name = "labelHttpPathApi3";
            this.labelHttpPathApi3.Size = new System.Drawing.Size(59, 12);
            this.labelHttpPathApi3.TabIndex = 2;
            this.labelHttpPathApi3.Text = "抓拍接口:";
            // 
            // txtHttpPathApi3
            // 
            this.txtHttpPathApi3.Location = new System.Drawing.Point(100, 45);
            this.txtHttpPathApi3.Name = "txtHttpPathApi3";
            this.txtHttpPathApi3.Size = new System.Drawing.Size(340, 21);
            this.txtHttpPathApi3.TabIndex = 3;
            // 
            // labelHttpPathApi4
            // 
            this.labelHttpPathApi4.AutoSize = true;
            this.labelHttpPathApi4.Location = new System.Drawing.Point(20, 74);
            this.labelHttpPathApi4.Name = "labelHttpPathApi4";
            this.labelHttpPathApi4.Size = new System.Drawing.Size(59, 12);
            this.labelHttpPathApi4.TabIndex = 4;
            this.labelHttpPathApi4.Text = "倾倒接口:";
            // 
            // txtHttpPathApi4
            // 
            this.txtHttpPathApi4.Location = new System.Drawing.Point(100, 71);
            this.txtHttpPathApi4.Name = "txtHttpPathApi4";
            this.txtHttpPathApi4.Size = new System.Drawing.Size(340, 21);
            this.txtHttpPathApi4.TabIndex = 5;
            // 
            // labelHttpPathApi7
            // 
            this.labelHttpPathApi7.AutoSize = true;
            this.labelHttpPathApi7.Location = new System.Drawing.Point(20, 100);
            this.labelHttpPathApi7.Name = "labelHttpPathApi7";
            this.labelHttpPathApi7.Size = new System.Drawing.Size(59, 12);
            this.labelHttpPathApi7.TabIndex = 6;
            this.labelHttpPathApi7.Text = "倒垃圾接口:";
            // 
            // txtHttpPathApi7
            // 
            this.txtHttpPathApi7.Location = new System.Drawing.Point(100, 97);
            this.txtHttpPathApi7.Name = "txtHttpPathApi7";
            this.txtHttpPathApi7.Size = new System.Drawing.Size(340, 21);
            this.txtHttpPathApi7.TabIndex = 7;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageMqtt);
            this.tabControl.Controls.Add(this.tabPageTart);
            this.tabControl.Location = new System.Drawing.Point(6, 6);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(488, 670);
            this.tabControl.TabIndex = 0;
            // 
            // tabPageMqtt
            // 
            this.tabPageMqtt.Controls.Add(this.groupBoxMqtt);
            this.tabPageMqtt.Controls.Add(this.groupBoxTopics);
            this.tabPageMqtt.Controls.Add(this.groupBoxStation);
            this.tabPageMqtt.Controls.Add(this.groupBoxScales);
            this.tabPageMqtt.Controls.Add(this.labelDeviceType);
            this.tabPageMqtt.Controls.Add(this.cmbDeviceType);
            this.tabPageMqtt.Controls.Add(this.chkEnable);
            this.tabPageMqtt.Controls.Add(this.chkAutoUpload);
            this.tabPageMqtt.Controls.Add(this.txtManualCarNo);
            this.tabPageMqtt.Controls.Add(this.btnUploadByHand);
            this.tabPageMqtt.Location = new System.Drawing.Point(4, 22);
            this.tabPageMqtt.Name = "tabPageMqtt";
            this.tabPageMqtt.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMqtt.Size = new System.Drawing.Size(480, 644);
            this.tabPageMqtt.TabIndex = 0;
            this.tabPageMqtt.Text = "MQTT 上报配置";
            // 
            // tabPageTart
            // 
            this.tabPageTart.Controls.Add(this.groupBoxHttp);
            this.tabPageTart.Controls.Add(this.groupBoxHttpSiteCode);
            this.tabPageTart.Controls.Add(this.groupBoxHttpPaths);
            this.tabPageTart.Controls.Add(this.chkHttpEnable);
            this.tabPageTart.Controls.Add(this.btnTestHttp);
            this.tabPageTart.Controls.Add(this.chkHttpAutoUpload);
            this.tabPageTart.Location = new System.Drawing.Point(4, 22);
            this.tabPageTart.Name = "tabPageTart";
            this.tabPageTart.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTart.Size = new System.Drawing.Size(480, 644);
            this.tabPageTart.TabIndex = 1;
            this.tabPageTart.Text = "HTTP 上传配置";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(338, 682);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 30);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.BtnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(419, 682);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 30);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // FormSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 722);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "pelridex - 详细设置";
            this.Load += new System.EventHandler(this.FormSetting_Load);
            this.groupBoxMqtt.ResumeLayout(false);
            this.groupBoxMqtt.PerformLayout();
            this.groupBoxTopics.ResumeLayout(false);
            this.groupBoxTopics.PerformLayout();
            this.groupBoxStation.ResumeLayout(false);
            this.groupBoxStation.PerformLayout();
            this.groupBoxScales.ResumeLayout(false);
            this.groupBoxScales.PerformLayout();
            this.groupBoxHttp.ResumeLayout(false);
            this.groupBoxHttp.PerformLayout();
            this.groupBoxHttpSiteCode.ResumeLayout(false);
            this.groupBoxHttpSiteCode.PerformLayout();
            this.groupBoxHttpPaths.ResumeLayout(false);
            this.groupBoxHttpPaths.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPageMqtt.ResumeLayout(false);
            this.tabPageMqtt.PerformLayout();
            this.tabPageTart.ResumeLayout(false);
            this.tabPageTart.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        // 标签页
        private TabControl tabControl;
        /// <summary>
        /// Besides the MQTT fields, this page holds the site, authorization, device type, enable
        /// and manual upload controls. Save writes all of them in the same pass as the HTTP tab.
        /// </summary>
        private TabPage tabPageMqtt;  // MQTT上报配置
        /// <summary>
        /// This page holds every HTTP control, including the test button.
        /// </summary>
        private TabPage tabPageTart;  // HTTP上传配置

        // MQTT配置控件
        private GroupBox groupBoxMqtt;
        private Label labelMqttUrl;
        private TextBox txtMqttUrl;
        private Label labelMqttPort;
        /// <summary>
        /// This is the only text box whose value is converted to a number on Save. The others are
        /// stored as trimmed strings.
        /// </summary>
        private TextBox txtMqttPort;
        private Label labelMqttUser;
        private TextBox txtMqttUser;
        private Label labelMqttPassword;
        private TextBox txtMqttPassword;

        // MQTT主题配置控件
        private GroupBox groupBoxTopics;
        private Label labelUploadTopic;
        private TextBox txtUploadTopic;
        private Label labelReplyTopic;
        private TextBox txtReplyTopic;
        private Label labelHeartbeatTopic;
        private TextBox txtHeartbeatTopic;

        // 站点配置控件
        private GroupBox groupBoxStation;
        private Label labelTruckScalesNo;
        private TextBox txtTruckScalesNo;
        private Label labelCameraNumber;
        private TextBox txtCameraNumber;
        private Label labelAgentCode;
        private TextBox txtAgentCode;
        private Label labelDistrictPinYin;
        private TextBox txtDistrictPinYin;

        // 授权信息控件
        private GroupBox groupBoxScales;
        private Label labelScalesValid;
        private TextBox txtScalesValid;
        private Label labelScalesValidSTime;
        private DateTimePicker dtpScalesValidSTime;
        private Label labelScalesValidETime;
        private DateTimePicker dtpScalesValidETime;
        private Label labelDeviceType;
        /// <summary>
        /// Its SelectedIndex is the stored DeviceType: 0 for the first listed item and 1 for the
        /// second.
        /// </summary>
        private ComboBox cmbDeviceType;
        private CheckBox chkEnable;
        private CheckBox chkAutoUpload;
        /// <summary>
        /// This box is neither loaded nor saved. Only the manual upload handler reads it, and it
        /// keeps its content while the dialog stays open.
        /// </summary>
        private TextBox txtManualCarNo;
        private Button btnUploadByHand;

        // HTTP配置控件
        private GroupBox groupBoxHttp;
        private Label labelHttpBaseUrl;
        private TextBox txtHttpBaseUrl;
        private Label labelHttpDeviceCode;
        private TextBox txtHttpDeviceCode;
        private Label labelHttpDeviceSecret;
        private TextBox txtHttpDeviceSecret;

        // HTTP站点编码控件
        private GroupBox groupBoxHttpSiteCode;
        private Label labelHttpDumpSiteCode;
        private TextBox txtHttpDumpSiteCode;
        private Label labelHttpDeviceSystemCode;
        private TextBox txtHttpDeviceSystemCode;
        private Label labelHttpGateCode;
        private TextBox txtHttpGateCode;
        private Label labelHttpCameraCode;
        private TextBox txtHttpCameraCode;
        private Label labelHttpScaleCode;
        private TextBox txtHttpScaleCode;
        private Label labelHttpAuthorizeKey;
        private TextBox txtHttpAuthorizeKey;
        /// <summary>
        /// This check box sits directly on the HTTP tab, outside the group boxes, together with the
        /// auto upload box and the test button.
        /// </summary>
        private CheckBox chkHttpEnable;
        private Button btnTestHttp;
        private CheckBox chkHttpAutoUpload;

        // HTTP路径配置控件
        private GroupBox groupBoxHttpPaths;
        private Label labelHttpPathApi2;
        private TextBox txtHttpPathApi2;
        private Label labelHttpPathApi3;
        private TextBox txtHttpPathApi3;
        private Label labelHttpPathApi4;
        private TextBox txtHttpPathApi4;
        private Label labelHttpPathApi7;
        private TextBox txtHttpPathApi7;

        // 底部按钮
        private Button btnSave;
        /// <summary>
        /// Neither AcceptButton nor CancelButton is set on the form, so the form does not map Enter
        /// and Escape to Save or Cancel.
        /// </summary>
        private Button btnCancel;
    }
}
