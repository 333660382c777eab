/*
 * Shows an operator settings window that loads every option from the shared TeltaRio instance into
 * its controls when the form loads, and writes them back on save before calling
 * OptionsHelper.Save. Three extra buttons run one-off actions on the same instance: resend
 * purchase data for a typed record number, reprocess appointments, and download appointments for a
 * typed receipt number. Both typed values come from small modal forms built in code. The control
 * tree and grid layout are created in InitializeComponent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Weighing;

namespace Customize.velvinex
{
    /// <summary>
    /// Settings window that edits the shared TeltaRio instance in place and persists it through
    /// OptionsHelper.Save when the operator presses save.
    /// </summary>
    public class FormSetting : Form
    {
        /// <summary>
        /// Holds a reference to the process-wide instance, not a copy, so every edit made here is
        /// seen at once by any other code that reads TeltaRio.Instance.
        /// </summary>
        private readonly TeltaRio _options = TeltaRio.Instance;
        
        public FormSetting()
        {
             InitializeComponent();
        }

        /// <summary>
        /// Runs on the Load event, so each opening shows the in-memory values at that moment,
        /// including edits saved earlier in the session; numeric options are shown with ToString.
        /// </summary>
        private void FormSetting_Load(object sender, EventArgs e)
        {
            _chkAppointmentVeryfy.Checked = _options.IsAppointmentVeryfy;
            _chkAppointmentChecked.Checked = _options.IsAppointmentChecked;
            
            _txtSecureCenterIP.Text = _options.SecureCenterIP;
            _txtSecureCenterPort.Text = _options.SecureCenterPort.ToString();
            _chkSecureCenterIsHttps.Checked = _options.SecureCenterIsHttps;

            _txtHikAppKey.Text = _options.HikAppKey;
            _txtHikAppSecret.Text = _options.HikAppSecret;

            _chkIsSyncAppointment.Checked = _options.IsSyncAppointment;
            _chkIsSignOffState.Checked = _options.IsSignOffState;
            _txtAppointmentSyncInterval.Text = _options.AppointmentSyncInterval.ToString();
            
            _txtApiOauthToken.Text = _options.ApiOauthToken;
            _txtApiAppointmentRecords.Text = _options.ApiAppointmentRecords;
            _txtApiSignOffPath.Text = _options.ApiSignOffPath;
            _txtApiMesUrl.Text = _options.ApiMesUrl;
            _txtApiArrivalData.Text = _options.ApiArrivalData;
            _chkIsMESBackTransmit.Checked = _options.IsMESBackTransmit;
        }

        /// <summary>
        /// Copies every control back onto the shared instance first and persists afterwards, so the
        /// in-memory options change even when Save reports failure. Only the IP text is trimmed;
        /// the other text fields are stored exactly as typed.
        /// </summary>
        private void BtnSave_Click(object sender, EventArgs e)
        {
            _options.IsAppointmentVeryfy = _chkAppointmentVeryfy.Checked;
            _options.IsAppointmentChecked = _chkAppointmentChecked.Checked;

            _options.SecureCenterIP = _txtSecureCenterIP.Text.Trim();
            // Port and sync interval go through the ToInt32 string extension, so "8080" becomes
            // 8080.
            _options.SecureCenterPort = _txtSecureCenterPort.Text.ToInt32();
            _options.SecureCenterIsHttps = _chkSecureCenterIsHttps.Checked;
            
            _options.HikAppKey = _txtHikAppKey.Text;
            _options.HikAppSecret = _txtHikAppSecret.Text;

            _options.IsSyncAppointment = _chkIsSyncAppointment.Checked;
            _options.IsSignOffState = _chkIsSignOffState.Checked;
            _options.AppointmentSyncInterval = _txtAppointmentSyncInterval.Text.ToInt32();
            
            _options.ApiOauthToken = _txtApiOauthToken.Text;
            _options.ApiAppointmentRecords = _txtApiAppointmentRecords.Text;
            _options.ApiSignOffPath = _txtApiSignOffPath.Text;
            _options.ApiMesUrl = _txtApiMesUrl.Text;
            _options.ApiArrivalData = _txtApiArrivalData.Text;
            _options.IsMESBackTransmit = _chkIsMESBackTransmit.Checked;
            
            // A positive return from Save counts as success; zero or a negative value shows the
            // failure message.
            if (OptionsHelper.Save(_options) > 0)
            {
                MessageBox.Show("保存成功");
            }
            else
            {
                MessageBox.Show("保存失败");
            }
        }
        
        /// <summary>
        /// Asks for a record number and calls ManualResendPurchaseDelivery only when the answer is
        /// non-empty, so Cancel, closing the dialog or a blank entry does nothing.
        /// </summary>
        private void BtnResendLatestPurchaseData_Click(object sender, EventArgs e)
        {
            string recordNo = ShowInputDialog("请输入预约单号。", "请输入预约单号");
            if(!string.IsNullOrEmpty(recordNo))
            {
                _options.ManualResendPurchaseDelivery(recordNo);
            }
        }
        
        /// <summary>
        /// Builds a throwaway modal form and returns the typed text on OK, or string.Empty on any
        /// other result.
        /// </summary>
        private string ShowInputDialog(string title, string prompt)
        {
            Form promptForm = new Form()
            {
                Width = 400,
                Height = 150,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                Text = title,
                StartPosition = FormStartPosition.CenterParent,
                MaximizeBox = false,
                MinimizeBox = false
            };

            Label lblPrompt = new Label() { Left = 20, Top = 20, Width = 350, Text = prompt };
            TextBox txtInput = new TextBox() { Left = 20, Top = 45, Width = 350 };
            // Setting DialogResult on the buttons makes ShowDialog return that value when either
            // one is clicked; AcceptButton and CancelButton map Enter and Esc to them.
            Button buttonOk = new Button() { Text = "确定", Left = 220, Width = 70, Top = 75, DialogResult = DialogResult.OK };
            Button buttonCancel = new Button() { Text = "取消", Left = 300, Width = 70, Top = 75, DialogResult = DialogResult.Cancel };

            buttonOk.Click += (sender, e) => { promptForm.Close(); };
            buttonCancel.Click += (sender, e) => { promptForm.Close(); };

            promptForm.Controls.Add(txtInput);
            promptForm.Controls.Add(buttonOk);
            promptForm.Controls.Add(buttonCancel);
            promptForm.Controls.Add(lblPrompt);
            promptForm.AcceptButton = buttonOk;
            promptForm.CancelButton = buttonCancel;

            txtInput.Focus();

            DialogResult dialogResult = promptForm.ShowDialog();
            if(dialogResult == DialogResult.OK)
            {
                return txtInput.Text;
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Calls DownloadAppointments with no argument and shows no result to the operator.
        /// </summary>
        private void BtnDownloadAppointments_Click(object sender, EventArgs e)
        {
            _options.DownloadAppointments();
        }
        
        /// <summary>
        /// Gets a receipt number from an inline modal form and reports the result of
        /// DownloadAppointments(receiptNumber) in a message box.
        /// </summary>
        private void BtnDownloadAppointmentByReceiptNumber_Click(object sender, EventArgs e)
        {
            var form = new Form
            {
                Text = "输入票据号", 
                StartPosition = FormStartPosition.CenterParent, 
                Size = new Size(400, 180),
                MaximizeBox = false,
                MinimizeBox = false,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                AcceptButton = new Button()
            };
            Label label = new Label { Text = "请输入票据号：", Location = new Point(20, 20), AutoSize = true };
            TextBox textBox = new TextBox { Location = new Point(20, 50), Size = new Size(340, 23), Multiline = false };
            Button button = new Button { Text = "确定", Location = new Point(140, 90), Size = new Size(100, 30) };
            form.AcceptButton = button; // 将确定按钮设置为窗口的默认按钮
            
            // Captured by the click lambda; it stays null unless the button is clicked.
            string answer = null;
            // Assigning DialogResult closes the modal form, so ShowDialog returns OK only through
            // this handler, reached by a click or by Enter.
            button.Click += (s, arg) => { answer = textBox.Text; form.DialogResult = DialogResult.OK; };

            form.Controls.Add(label);
            form.Controls.Add(textBox);
            form.Controls.Add(button);
            
            // Closing with the window's close box returns Cancel and skips the download; after OK
            // the text is passed on as typed, even if it is empty.
            if (form.ShowDialog() == DialogResult.OK)
            {
                string receiptNumber = answer;
                if (_options.DownloadAppointments(receiptNumber))
                {
                    MessageBox.Show("下载成功");
                }
                else
                {
                    MessageBox.Show("下载失败");
                }
            }
        }
        
        
        /// <summary>
        /// Lays out a 3-column (130/160/120 px), 15-row grid that fills the form, with labels in
        /// column 0 and most text boxes spanning columns 1–2. Save sits in row 14 and the action
        /// buttons in column 2 of rows 11–13. It also wires the click handlers and the Load handler
        /// that fills the controls.
        /// </summary>
        private void InitializeComponent()
        {
            this._btnSave = new System.Windows.Forms.Button();
            this._tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._btnResendLatestPurchaseData = new System.Windows.Forms.Button();
            this._txtApiArrivalData = new System.Windows.Forms.TextBox();
            this._label6 = new System.Windows.Forms.Label();
            this._txtApiMesUrl = new System.Windows.Forms.TextBox();
            this._label5 = new System.Windows.Forms.Label();
            this._label2 = new System.Windows.Forms.Label();
            this._txtSecureCenterIP = new System.Windows.Forms.TextBox();
            this._label3 = new System.Windows.Forms.Label();
            this._txtSecureCenterPort = new System.Windows.Forms.TextBox();
            this._chkSecureCenterIsHttps = new System.Windows.Forms.CheckBox();
            this._label5s = new System.Windows.Forms.Label();
            this._txtHikAppKey = new System.Windows.Forms.TextBox();
            this._label5s2 = new System.Windows.Forms.Label();
            this._txtHikAppSecret = new System.Windows.Forms.TextBox();
            this._label7 = new System.Windows.Forms.Label();
            this._label8 = new System.Windows.Forms.Label();
            this._txtApiOauthToken = new System.Windows.Forms.TextBox();
            this._txtApiAppointmentRecords = new System.Windows.Forms.TextBox();
            this._label3ss = new System.Windows.Forms.Label();
            this._txtApiSignOffPath = new System.Windows.Forms.TextBox();
            this._lblAppointmentSyncInterval = new System.Windows.Forms.Label();
            this._txtAppointmentSyncInterval = new System.Windows.Forms.TextBox();
            this._chkAppointmentChecked = new System.Windows.Forms.CheckBox();
            this._chkAppointmentVeryfy = new System.Windows.Forms.CheckBox();
            this._chkIsSignOffState = new System.Windows.Forms.CheckBox();
            this._chkIsSyncAppointment = new System.Windows.Forms.CheckBox();
            this._chkIsMESBackTransmit = new System.Windows.Forms.CheckBox();
            this._btnDownloadAppointments = new System.Windows.Forms.Button();
            this._btnDownloadAppointmentByReceiptNumber = new System.Windows.Forms.Button();
            this._tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btnSave
            // 
            this._btnSave.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._btnSave.Location = new System.Drawing.Point(160, 457);
            this._btnSave.Name = "_btnSave";
            this._btnSave.Size = new System.Drawing.Size(100, 35);
            this._btnSave.TabIndex = 0;
            this._btnSave.Text = "保存";
            this._btnSave.UseVisualStyleBackColor = true;
            this._btnSave.Click += new System.EventHandler(this.BtnSave_Click);
            // 
            // _tableLayoutPanel1
            // 
            this._tableLayoutPanel1.ColumnCount = 3;
            this._tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this._tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this._tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this._tableLayoutPanel1.Controls.Add(this._btnResendLatestPurchaseData, 2, 11);
            this._tableLayoutPanel1.Controls.Add(this._txtApiArrivalData, 1, 8);
            this._tableLayoutPanel1.Controls.Add(this._label6, 0, 8);
            this._tableLayoutPanel1.Controls.Add(this._txtApiMesUrl, 1, 7);
            this._tableLayoutPanel1.Controls.Add(this._label5, 0, 7);
            this._tableLayoutPanel1.Controls.Add(this._label2, 0, 0);
            this._tableLayoutPanel1.Controls.Add(this._txtSecureCenterIP, 1, 0);
            this._tableLayoutPanel1.Controls.Add(this._label3, 0, 1);
            this._tableLayoutPanel1.Controls.Add(this._txtSecureCenterPort, 1, 1);
            this._tableLayoutPanel1.Controls.Add(this._chkSecureCenterIsHttps, 2, 1);
            this._tableLayoutPanel1.Controls.Add(this._label5s, 0, 2);
            this._tableLayoutPanel1.Controls.Add(this._txtHikAppKey, 1, 2);
            this._tableLayoutPanel1.Controls.Add(this._label5s2, 0, 3);
            this._tableLayoutPanel1.Controls.Add(this._txtHikAppSecret, 1, 3);
            this._tableLayoutPanel1.Controls.Add(this._label7, 0, 4);
            this._tableLayoutPanel1.Controls.Add(this._label8, 0, 5);
            this._tableLayoutPanel1.Controls.Add(this._txtApiOauthToken, 1, 4);
            this._tableLayoutPanel1.Controls.Add(this._txtApiAppointmentRecords, 1, 5);
            this._tableLayoutPanel1.Controls.Add(this._label3ss, 0, 6);
            this._tableLayoutPanel1.Controls.Add(this._txtApiSignOffPath, 1, 6);
            this._tableLayoutPanel1.Controls.Add(this._lblAppointmentSyncInterval, 1, 10);
            this._tableLayoutPanel1.Controls.Add(this._txtAppointmentSyncInterval, 2, 10);
            this._tableLayoutPanel1.Controls.Add(this._chkAppointmentChecked, 2, 9);
            this._tableLayoutPanel1.Controls.Add(this._chkAppointmentVeryfy, 1, 9);
            this._tableLayoutPanel1.Controls.Add(this._chkIsSignOffState, 0, 10);
            this._tableLayoutPanel1.Controls.Add(this._chkIsSyncAppointment, 0, 9);
            this._tableLayoutPanel1.Controls.Add(this._chkIsMESBackTransmit, 0, 11);
            this._tableLayoutPanel1.Controls.Add(this._btnDownloadAppointments, 2, 12);
            this._tableLayoutPanel1.Controls.Add(this._btnSave, 1, 14);
            this._tableLayoutPanel1.Controls.Add(this._btnDownloadAppointmentByReceiptNumber, 2, 13);
            this._tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
            this._tableLayoutPanel1.Name = "_tableLayoutPanel1";
            this._tableLayoutPanel1.RowCount = 15;
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this._tableLayoutPanel1.Size = new System.Drawing.Size(537, 514);
            this._tableLayoutPanel1.TabIndex = 1;
            // 
            // _btnResendLatestPurchaseData
            // 
            this._btnResendLatestPurchaseData.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._btnResendLatestPurchaseData.Location = new System.Drawing.Point(309, 333);
            this._btnResendLatestPurchaseData.Name = "_btnResendLatestPurchaseData";
            this._btnResendLatestPurchaseData.Size = new System.Drawing.Size(208, 29);
            this._btnResendLatestPurchaseData.TabIndex = 29;
            this._btnResendLatestPurchaseData.Text = "重新推送指定票号采购数据";
            this._btnResendLatestPurchaseData.UseVisualStyleBackColor = true;
            this._btnResendLatestPurchaseData.Click += new System.EventHandler(this.BtnResendLatestPurchaseData_Click);
            // 
            // _txtApiArrivalData
            // 
            this._txtApiArrivalData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanel1.SetColumnSpan(this._txtApiArrivalData, 2);
            this._txtApiArrivalData.Location = new System.Drawing.Point(133, 243);
            this._txtApiArrivalData.Name = "_txtApiArrivalData";
            this._txtApiArrivalData.Size = new System.Drawing.Size(401, 25);
            this._txtApiArrivalData.TabIndex = 27;
            // 
            // _label6
            // 
            this._label6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._label6.AutoSize = true;
            this._label6.Location = new System.Drawing.Point(20, 245);
            this._label6.Name = "_label6";
            this._label6.Size = new System.Drawing.Size(107, 20);
            this._label6.TabIndex = 26;
            this._label6.Text = "推送过磅URL：";
            // 
            // _txtApiMesUrl
            // 
            this._txtApiMesUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanel1.SetColumnSpan(this._txtApiMesUrl, 2);
            this._txtApiMesUrl.Location = new System.Drawing.Point(133, 213);
            this._txtApiMesUrl.Name = "_txtApiMesUrl";
            this._txtApiMesUrl.Size = new System.Drawing.Size(401, 25);
            this._txtApiMesUrl.TabIndex = 25;
            // 
            // _label5
            // 
            this._label5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._label5.AutoSize = true;
            this._label5.Location = new System.Drawing.Point(32, 215);
            this._label5.Name = "_label5";
            this._label5.Size = new System.Drawing.Size(95, 20);
            this._label5.TabIndex = 24;
            this._label5.Text = "推送MESURL：";
            // 
            // _label2
            // 
            this._label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._label2.AutoSize = true;
            this._label2.Location = new System.Drawing.Point(49, 5);
            this._label2.Name = "_label2";
            this._label2.Size = new System.Drawing.Size(78, 20);
            this._label2.TabIndex = 0;
            this._label2.Text = "安全中心IP：";
            // 
            // _txtSecureCenterIP
            // 
            this._txtSecureCenterIP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanel1.SetColumnSpan(this._txtSecureCenterIP, 2);
            this._txtSecureCenterIP.Location = new System.Drawing.Point(133, 3);
            this._txtSecureCenterIP.Name = "_txtSecureCenterIP";
            this._txtSecureCenterIP.Size = new System.Drawing.Size(401, 25);
            this._txtSecureCenterIP.TabIndex = 1;
            // 
            // _label3
            // 
            this._label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._label3.AutoSize = true;
            this._label3.Location = new System.Drawing.Point(90, 35);
            this._label3.Name = "_label3";
            this._label3.Size = new System.Drawing.Size(37, 20);
            this._label3.TabIndex = 7;
            this._label3.Text = "端口：";
            // 
            // _txtSecureCenterPort
            // 
            this._txtSecureCenterPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._txtSecureCenterPort.Location = new System.Drawing.Point(133, 33);
            this._txtSecureCenterPort.Name = "_txtSecureCenterPort";
            this._txtSecureCenterPort.Size = new System.Drawing.Size(154, 25);
            this._txtSecureCenterPort.TabIndex = 8;
            // 
            // _chkSecureCenterIsHttps
            // 
            this._chkSecureCenterIsHttps.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._chkSecureCenterIsHttps.AutoSize = true;
            this._chkSecureCenterIsHttps.Location = new System.Drawing.Point(293, 33);
            this._chkSecureCenterIsHttps.Name = "_chkSecureCenterIsHttps";
            this._chkSecureCenterIsHttps.Size = new System.Drawing.Size(62, 24);
            this._chkSecureCenterIsHttps.TabIndex = 9;
            this._chkSecureCenterIsHttps.Text = "https";
            this._chkSecureCenterIsHttps.UseVisualStyleBackColor = true;
            // 
            // _label5s
            // 
            this._label5s.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._label5s.AutoSize = true;
            this._label5s.Location = new System.Drawing.Point(66, 65);
            this._label5s.Name = "_label5s";
            this._label5s.Size = new System.Drawing.Size(61, 20);
            this._label5s.TabIndex = 11;
            this._label5s.Text = "FastAppKey：";
            // 
            // _txtHikAppKey
            // 
            this._txtHikAppKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanel1.SetColumnSpan(this._txtHikAppKey, 2);
            this._txtHikAppKey.Location = new System.Drawing.Point(133, 63);
            this._txtHikAppKey.Name = "_txtHikAppKey";
            this._txtHikAppKey.Size = new System.Drawing.Size(401, 25);
            this._txtHikAppKey.TabIndex = 12;
            // 
            // _label5s2
            // 
            this._label5s2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._label5s2.AutoSize = true;
            this._label5s2.Location = new System.Drawing.Point(49, 95);
            this._label5s2.Name = "_label5s2";
            this._label5s2.Size = new System.Drawing.Size(78, 20);
            this._label5s2.TabIndex = 13;
            this._label5s2.Text = "FastAppSec：";
            // 
            // _txtHikAppSecret
            // 
            this._txtHikAppSecret.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanel1.SetColumnSpan(this._txtHikAppSecret, 2);
            this._txtHikAppSecret.Location = new System.Drawing.Point(133, 93);
            this._txtHikAppSecret.Name = "_txtHikAppSecret";
            this._txtHikAppSecret.Size = new System.Drawing.Size(401, 25);
            this._txtHikAppSecret.TabIndex = 14;
            // 
            // _label7
            // 
            this._label7.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._label7.AutoSize = true;
            this._label7.Location = new System.Drawing.Point(45, 125);
            this._label7.Name = "_label7";
            this._label7.Size = new System.Drawing.Size(82, 20);
            this._label7.TabIndex = 15;
            this._label7.Text = "OAuthToken：";
            // 
            // _label8
            // 
            this._label8.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._label8.AutoSize = true;
            this._label8.Location = new System.Drawing.Point(34, 155);
            this._label8.Name = "_label8";
            this._label8.Size = new System.Drawing.Size(93, 20);
            this._label8.TabIndex = 16;
            this._label8.Text = "采购记录路径：";
            // 
            // _txtApiOauthToken
            // 
            this._txtApiOauthToken.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanel1.SetColumnSpan(this._txtApiOauthToken, 2);
            this._txtApiOauthToken.Location = new System.Drawing.Point(133, 123);
            this._txtApiOauthToken.Name = "_txtApiOauthToken";
            this._txtApiOauthToken.Size = new System.Drawing.Size(401, 25);
            this._txtApiOauthToken.TabIndex = 18;
            // 
            // _txtApiAppointmentRecords
            // 
            this._txtApiAppointmentRecords.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanel1.SetColumnSpan(this._txtApiAppointmentRecords, 2);
            this._txtApiAppointmentRecords.Location = new System.Drawing.Point(133, 153);
            this._txtApiAppointmentRecords.Name = "_txtApiAppointmentRecords";
            this._txtApiAppointmentRecords.Size = new System.Drawing.Size(401, 25);
            this._txtApiAppointmentRecords.TabIndex = 19;
            // 
            // _label3ss
            // 
            this._label3ss.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._label3ss.AutoSize = true;
            this._label3ss.Location = new System.Drawing.Point(36, 185);
            this._label3ss.Name = "_label3ss";
            this._label3ss.Size = new System.Drawing.Size(91, 20);
            this._label3ss.TabIndex = 21;
            this._label3ss.Text = "安检记录路径：";
            // 
            // _txtApiSignOffPath
            // 
            this._txtApiSignOffPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._tableLayoutPanel1.SetColumnSpan(this._txtApiSignOffPath, 2);
            this._txtApiSignOffPath.Location = new System.Drawing.Point(133, 183);
            this._txtApiSignOffPath.Name = "_txtApiSignOffPath";
            this._txtApiSignOffPath.Size = new System.Drawing.Size(401, 25);
            this._txtApiSignOffPath.TabIndex = 22;
            // 
            // _lblAppointmentSyncInterval
            // 
            this._lblAppointmentSyncInterval.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._lblAppointmentSyncInterval.AutoSize = true;
            this._lblAppointmentSyncInterval.Location = new System.Drawing.Point(202, 305);
            this._lblAppointmentSyncInterval.Name = "_lblAppointmentSyncInterval";
            this._lblAppointmentSyncInterval.Size = new System.Drawing.Size(85, 20);
            this._lblAppointmentSyncInterval.TabIndex = 4;
            this._lblAppointmentSyncInterval.Text = "同步分钟数：";
            // 
            // _txtAppointmentSyncInterval
            // 
            this._txtAppointmentSyncInterval.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._txtAppointmentSyncInterval.Location = new System.Drawing.Point(293, 303);
            this._txtAppointmentSyncInterval.Name = "_txtAppointmentSyncInterval";
            this._txtAppointmentSyncInterval.Size = new System.Drawing.Size(100, 25);
            this._txtAppointmentSyncInterval.TabIndex = 5;
            // 
            // _chkAppointmentChecked
            // 
            this._chkAppointmentChecked.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._chkAppointmentChecked.AutoSize = true;
            this._chkAppointmentChecked.Location = new System.Drawing.Point(293, 273);
            this._chkAppointmentChecked.Name = "_chkAppointmentChecked";
            this._chkAppointmentChecked.Size = new System.Drawing.Size(154, 24);
            this._chkAppointmentChecked.TabIndex = 20;
            this._chkAppointmentChecked.Text = "是否验证预约单车辆";
            this._chkAppointmentChecked.UseVisualStyleBackColor = true;
            // 
            // _chkAppointmentVeryfy
            // 
            this._chkAppointmentVeryfy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._chkAppointmentVeryfy.AutoSize = true;
            this._chkAppointmentVeryfy.Location = new System.Drawing.Point(133, 273);
            this._chkAppointmentVeryfy.Name = "_chkAppointmentVeryfy";
            this._chkAppointmentVeryfy.Size = new System.Drawing.Size(140, 24);
            this._chkAppointmentVeryfy.TabIndex = 10;
            this._chkAppointmentVeryfy.Text = "启用预约单验证";
            this._chkAppointmentVeryfy.UseVisualStyleBackColor = true;
            // 
            // _chkIsSignOffState
            // 
            this._chkIsSignOffState.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._chkIsSignOffState.AutoSize = true;
            this._chkIsSignOffState.Location = new System.Drawing.Point(15, 303);
            this._chkIsSignOffState.Name = "_chkIsSignOffState";
            this._chkIsSignOffState.Size = new System.Drawing.Size(112, 24);
            this._chkIsSignOffState.TabIndex = 23;
            this._chkIsSignOffState.Text = "开启安检通知";
            this._chkIsSignOffState.UseVisualStyleBackColor = true;
            // 
            // _chkIsSyncAppointment
            // 
            this._chkIsSyncAppointment.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._chkIsSyncAppointment.AutoSize = true;
            this._chkIsSyncAppointment.Location = new System.Drawing.Point(15, 273);
            this._chkIsSyncAppointment.Name = "_chkIsSyncAppointment";
            this._chkIsSyncAppointment.Size = new System.Drawing.Size(112, 24);
            this._chkIsSyncAppointment.TabIndex = 3;
            this._chkIsSyncAppointment.Text = "同步预约单";
            this._chkIsSyncAppointment.UseVisualStyleBackColor = true;
            // 
            // _chkIsMESBackTransmit
            // 
            this._chkIsMESBackTransmit.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._chkIsMESBackTransmit.AutoSize = true;
            this._chkIsMESBackTransmit.Location = new System.Drawing.Point(16, 335);
            this._chkIsMESBackTransmit.Name = "_chkIsMESBackTransmit";
            this._chkIsMESBackTransmit.Size = new System.Drawing.Size(98, 24);
            this._chkIsMESBackTransmit.TabIndex = 28;
            this._chkIsMESBackTransmit.Text = "是否回传数据";
            this._chkIsMESBackTransmit.UseVisualStyleBackColor = true;
            // 
            // _btnDownloadAppointments
            // 
            this._btnDownloadAppointments.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._btnDownloadAppointments.Location = new System.Drawing.Point(309, 368);
            this._btnDownloadAppointments.Name = "_btnDownloadAppointments";
            this._btnDownloadAppointments.Size = new System.Drawing.Size(208, 29);
            this._btnDownloadAppointments.TabIndex = 30;
            this._btnDownloadAppointments.Text = "重新处理未完成预约单";
            this._btnDownloadAppointments.UseVisualStyleBackColor = true;
            this._btnDownloadAppointments.Click += new System.EventHandler(this.BtnDownloadAppointments_Click);
            // 
            // _btnDownloadAppointmentByReceiptNumber
            // 
            this._btnDownloadAppointmentByReceiptNumber.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._btnDownloadAppointmentByReceiptNumber.Location = new System.Drawing.Point(309, 403);
            this._btnDownloadAppointmentByReceiptNumber.Name = "_btnDownloadAppointmentByReceiptNumber";
            this._btnDownloadAppointmentByReceiptNumber.Size = new System.Drawing.Size(208, 29);
            this._btnDownloadAppointmentByReceiptNumber.TabIndex = 31;
            this._btnDownloadAppointmentByReceiptNumber.Text = "重新发送开票通知";
            this._btnDownloadAppointmentByReceiptNumber.UseVisualStyleBackColor = true;
            this._btnDownloadAppointmentByReceiptNumber.Click += new System.EventHandler(this.BtnDownloadAppointmentByReceiptNumber_Click);
            // 
            // FormSetting
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(557, 534);
            this.Controls.Add(this._tableLayoutPanel1);
            this.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.Name = "FormSetting";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "唐三磅房设置";
            this.Load += new System.EventHandler(this.FormSetting_Load);
            this._tableLayoutPanel1.ResumeLayout(false);
            this._tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// Disposes the components container only when it exists and disposing is true, then lets
        /// Form release its own controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _btnSave;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel1;
        private System.Windows.Forms.Label _label2;
        private System.Windows.Forms.TextBox _txtSecureCenterIP;
        private System.Windows.Forms.Label _lblAppointmentSyncInterval;
        private System.Windows.Forms.TextBox _txtAppointmentSyncInterval;
        private System.Windows.Forms.CheckBox _chkAppointmentChecked;
        private System.Windows.Forms.CheckBox _chkAppointmentVeryfy;
        private System.Windows.Forms.Label _label3;
        private System.Windows.Forms.TextBox _txtSecureCenterPort;
        private System.Windows.Forms.CheckBox _chkSecureCenterIsHttps;
        private System.Windows.Forms.CheckBox _chkIsSyncAppointment;
        private System.Windows.Forms.Button _btnResendLatestPurchaseData;
        private System.Windows.Forms.Label _label5s;
        private System.Windows.Forms.TextBox _txtHikAppKey;
        private System.Windows.Forms.TextBox _txtHikAppSecret;
        private System.Windows.Forms.Label _label5s2;
        private System.Windows.Forms.Label _label5;
        private System.Windows.Forms.TextBox _txtApiMesUrl;
        private System.Windows.Forms.Label _label6;
        private System.Windows.Forms.TextBox _txtApiArrivalData;
        private System.Windows.Forms.Label _label7;
        private System.Windows.Forms.TextBox _txtApiOauthToken;
        private System.Windows.Forms.TextBox _txtApiAppointmentRecords;
        private System.Windows.Forms.Label _label8;
        private System.Windows.Forms.Label _label3ss;
        private System.Windows.Forms.TextBox _txtApiSignOffPath;
        private System.Windows.Forms.CheckBox _chkIsSignOffState;
        private System.Windows.Forms.CheckBox _chkIsMESBackTransmit;
        private System.Windows.Forms.Button _btnDownloadAppointments;
        private System.Windows.Forms.Button _btnDownloadAppointmentByReceiptNumber;
    }
}
