/*
 * Shows a dialog for the belt-scale integration settings held by the shared MIMETORBeltScale
 * instance. On load it copies the stored values into the controls, and falls back to the
 * overload-limit database settings when no host is stored. Saving first snapshots every current
 * value, then writes the trimmed control values into the instance, encodes the password and calls
 * OptionsHelper.Save; a non-positive result restores the snapshot. The test button builds a
 * MimetorDbSettings from the unsaved control values and passes it to
 * MimetorBeltScalePersistence.TryTestConnection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Weighing;

namespace Customize.MIMETORBeltScale
{
    /// <summary>
    /// Edits the shared MIMETORBeltScale instance directly. Fields are copied into it only when
    /// the save button is clicked, so cancelling leaves it unchanged.
    /// </summary>
    public class FrmMIMETORBeltScaleOptions : Form
    {
        /// <summary>
        /// The form holds the object returned by Instance and assigns to it directly, so other
        /// readers of that object see the new values as soon as OnSaveButtonClick writes them,
        /// before Save returns.
        /// </summary>
        private readonly MIMETORBeltScale _options = MIMETORBeltScale.Instance;

        public FrmMIMETORBeltScaleOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the form loads. The checkboxes come straight from the instance, while
        /// LoadDbSettings fills the text fields and then the SSL combo.
        /// </summary>
        private void FrmMIMETORBeltScaleOptions_Load(object sender, EventArgs e)
        {
            _chkEnable.Checked = _options.MimetorEnable;
            _chkCanEditData.Checked = _options.MimetorCanEditData;
            LoadDbSettings();
        }

        private void OnSaveButtonClick(object sender, EventArgs e)
        {
            // All ten values are captured before any assignment, so the failure branch can put the
            // instance back as it was, including the still-encoded password.
            var oldEnable = _options.MimetorEnable;
            var oldCanEditData = _options.MimetorCanEditData;
            var oldDbIp = _options.MimetorDbIp;
            var oldDbPort = _options.MimetorDbPort;
            var oldDbName = _options.MimetorDbName;
            var oldDbUser = _options.MimetorDbUser;
            var oldDbPwd = _options.MimetorDbPwd;
            var oldTableName = _options.MimetorTableName;
            var oldDbSslMode = _options.MimetorDbSslMode;
            var oldCreateUser = _options.MimetorCreateUser;

            _options.MimetorEnable = _chkEnable.Checked;
            _options.MimetorCanEditData = _chkCanEditData.Checked;
            _options.MimetorDbIp = _txtDbIp.Text.Trim();
            // GetSelectedPort and GetSelectedSslMode apply the same fallbacks as the test button,
            // so an invalid port saves as 3306 and no SSL selection saves as "Disabled".
            _options.MimetorDbPort = GetSelectedPort();
            _options.MimetorDbName = _txtDb.Text.Trim();
            _options.MimetorDbUser = _txtDbUser.Text.Trim();
            // The password is trimmed before encoding, so a password with leading or trailing
            // spaces is saved without them.
            _options.MimetorDbPwd = LicenseManage.Encode(_txtDbPwd.Text.Trim());
            _options.MimetorTableName = _txtTableName.Text.Trim();
            _options.MimetorDbSslMode = GetSelectedSslMode();
            _options.MimetorCreateUser = _txtCreateUser.Text.Trim();

            // A count of zero or less is treated as a failed save and the dialog stays open with
            // its edits.
            int rowsAffected = OptionsHelper.Save(_options);
            // On success the count returned by Save is shown in the message, and the form closes.
            if (rowsAffected > 0)
            {
                MessageBox.Show(string.Format("皮带秤配置保存成功！生效 {0} 项配置。", rowsAffected));
                Close();
            }
            else
            {
                // After a failed save this puts the shared instance back to its pre-click values,
                // while the controls keep the user's edits so another attempt can be made.
                _options.MimetorEnable = oldEnable;
                _options.MimetorCanEditData = oldCanEditData;
                _options.MimetorDbIp = oldDbIp;
                _options.MimetorDbPort = oldDbPort;
                _options.MimetorDbName = oldDbName;
                _options.MimetorDbUser = oldDbUser;
                _options.MimetorDbPwd = oldDbPwd;
                _options.MimetorTableName = oldTableName;
                _options.MimetorDbSslMode = oldDbSslMode;
                _options.MimetorCreateUser = oldCreateUser;
                MessageBox.Show("保存失败：数据库连接错误");
            }
        }

        /// <summary>
        /// Reads the stored connection values into locals first, so the fallback below can replace
        /// them before any control is written.
        /// </summary>
        private void LoadDbSettings()
        {
            string dbIp = _options.MimetorDbIp;
            int port = _options.MimetorDbPort;
            string database = _options.MimetorDbName;
            string user = _options.MimetorDbUser;
            // The stored password is decoded for display; OnSaveButtonClick encodes it again, so
            // the two calls must stay paired.
            string password = LicenseManage.Decode(_options.MimetorDbPwd);
            string tableName = _options.MimetorTableName;

            // Only a blank host triggers the fallback. In that case a stored port, database name,
            // user and password are all replaced, but the table name and operator still come from
            // this feature's settings. For example, an empty host with port 3307 stored shows the
            // overload-limit port instead of 3307.
            bool noDedicatedDb =
                string.IsNullOrWhiteSpace(dbIp);

            // When no host is stored, the fields are prefilled from the overload-limit database
            // settings. That password is shown as stored, without decoding, and saving later
            // encodes it and writes it to this feature's own settings.
            if (noDedicatedDb)
            {
                SysOptions so = SysOptions.Instance;
                dbIp = so.OverloadLimitDbIp;
                port = so.OverloadLimitDbPort;
                database = so.OverloadLimitDbName;
                user = so.OverloadLimitDbUserId;
                password = so.OverloadLimitDbPwd;
            }

            _txtDbIp.Text = dbIp;
            // A stored port of zero or less shows as 3306, the same fallback GetSelectedPort
            // applies when saving.
            _txtDbPort.Text = (port > 0 ? port : 3306).ToString();
            _txtDb.Text = database;
            _txtDbUser.Text = user;
            _txtDbPwd.Text = password;
            // A blank table name shows "weighing_record", the same text the designer puts in the
            // box.
            _txtTableName.Text = string.IsNullOrWhiteSpace(tableName) ? "weighing_record" : tableName;
            // An empty operator is shown as "1", matching the hint label below the field.
            _txtCreateUser.Text = string.IsNullOrWhiteSpace(_options.MimetorCreateUser) ? "1" : _options.MimetorCreateUser;

            // Called last. It reads the SSL mode from this feature's settings even when the other
            // fields came from the fallback.
            InitializeSslModeCombo();
        }

        /// <summary>
        /// Selects the combo entry whose option matches the saved SSL mode, ignoring case. A null,
        /// blank or unknown value selects entry 0. SslModeItems and SslModeOptions must be in the
        /// same order, because the selected index is read back from SslModeOptions.
        /// </summary>
        private void InitializeSslModeCombo()
        {
            _cmbDbSslMode.Items.Clear();
            _cmbDbSslMode.Items.AddRange(MimetorBeltScalePersistence.SslModeItems);

            // Null is replaced with an empty string before Trim so that a missing value does not
            // throw.
            string current = (_options.MimetorDbSslMode ?? string.Empty).Trim();
            int index = 0;
            for (int i = 0; i < MimetorBeltScalePersistence.SslModeOptions.Length; i++)
            {
                if (string.Equals(MimetorBeltScalePersistence.SslModeOptions[i], current, StringComparison.OrdinalIgnoreCase))
                {
                    index = i;
                    break;
                }
            }
            _cmbDbSslMode.SelectedIndex = index;
        }

        /// <summary>
        /// Returns "Disabled" if nothing is selected or the index is outside SslModeOptions.
        /// </summary>
        private string GetSelectedSslMode()
        {
            int index = _cmbDbSslMode.SelectedIndex;
            if (index < 0 || index >= MimetorBeltScalePersistence.SslModeOptions.Length)
            {
                return "Disabled";
            }
            return MimetorBeltScalePersistence.SslModeOptions[index];
        }

        /// <summary>
        /// Non-numeric, empty, zero or negative text all give 3306; for example "abc" or "-1"
        /// become 3306. The upper bound is not checked.
        /// </summary>
        private int GetSelectedPort()
        {
            int port;
            // A TryParse failure and a parsed value of zero or less both go to 3306. The text is
            // trimmed first, so " 8080 " gives 8080.
            if (!int.TryParse(_txtDbPort.Text.Trim(), out port) || port <= 0)
            {
                port = 3306;
            }
            return port;
        }

        /// <summary>
        /// Tests the values currently typed in, not the saved ones. Host is the only required
        /// field. The password is used as plain text here; it is encoded only when saving.
        /// </summary>
        private void OnTestConnectionButtonClick(object sender, EventArgs e)
        {
            string dbIp = _txtDbIp.Text.Trim();
            if (string.IsNullOrWhiteSpace(dbIp))
            {
                MessageBox.Show(@"请填写数据库 IP 后再测试。", @"测试连接");
                _txtDbIp.Focus();
                return;
            }

            // These values are used only for the test and are never written to the shared
            // instance, so testing does not change the saved settings.
            MimetorDbSettings settings = new MimetorDbSettings
            {
                Ip = dbIp,
                Port = GetSelectedPort(),
                Database = _txtDb.Text.Trim(),
                User = _txtDbUser.Text.Trim(),
                Password = _txtDbPwd.Text.Trim(),
                SslMode = GetSelectedSslMode()
            };

            // The test runs on the UI thread, so the wait cursor is the only feedback. The finally
            // block restores the cursor even if the test throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                string resultMessage;
                // resultMessage is shown only when the test reports failure.
                bool success = MimetorBeltScalePersistence.TryTestConnection(settings, out resultMessage);
                if (success)
                {
                    MessageBox.Show(@"连接成功。", @"测试连接");
                }
                else
                {
                    // The failure text repeats the host, port, database and user that were
                    // actually tried, and the password is left out. After the port fallback these
                    // can differ from what was typed; for example, "abc" is shown as 3306.
                    MessageBox.Show(
                        string.Format(
                            "连接失败：{0}\n（{1}:{2}/{3}，用户 {4}）",
                            resultMessage,
                            settings.Ip,
                            settings.Port,
                            settings.Database,
                            settings.User),
                        @"测试连接");
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Closing without copying anything leaves the shared instance as it was loaded.
        /// </summary>
        private void OnCancelButtonClick(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Lays out a 3-column, 9-row table with fixed 40-pixel rows. Labels go in column 0 and
        /// inputs in column 1, while the port, SSL mode and test button sit in column 2; the hint
        /// label shares the last row with OK and Cancel. It also attaches the three button Click
        /// handlers and the form's Load handler, which is what makes
        /// FrmMIMETORBeltScaleOptions_Load run.
        /// </summary>
        private void InitializeComponent()
        {
            this._table = new TableLayoutPanel();
            this._labelEnable = new Label();
            this._labelCanEditData = new Label();
            this._btnOk = new Button();
            this._btnCancel = new Button();
            this._chkEnable = new CheckBox();
            this._chkCanEditData = new CheckBox();
            this._labelDbIp = new Label();
            this._txtDbIp = new TextBox();
            this._txtDbPort = new TextBox();
            this._labelDatabase = new Label();
            this._txtDb = new TextBox();
            this._labelUserId = new Label();
            this._txtDbUser = new TextBox();
            this._cmbDbSslMode = new ComboBox();
            this._labelDbPwd = new Label();
            this._txtDbPwd = new TextBox();
            this._btnTestConnection = new Button();
            this._labelTableName = new Label();
            this._txtTableName = new TextBox();
            this._labelCreateUser = new Label();
            this._txtCreateUser = new TextBox();
            this._labelCreateUserHint = new Label();
            this._table.SuspendLayout();
            this.SuspendLayout();

            this._table.ColumnCount = 3;
            this._table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this._table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this._table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this._table.Controls.Add(this._labelEnable, 0, 0);
            this._table.Controls.Add(this._labelCanEditData, 0, 1);
            this._table.Controls.Add(this._btnOk, 1, 8);
            this._table.Controls.Add(this._btnCancel, 2, 8);
            this._table.Controls.Add(this._chkEnable, 1, 0);
            this._table.Controls.Add(this._chkCanEditData, 1, 1);
            this._table.Controls.Add(this._labelDbIp, 0, 2);
            this._table.Controls.Add(this._txtDbIp, 1, 2);
            this._table.Controls.Add(this._txtDbPort, 2, 2);
            this._table.Controls.Add(this._labelDatabase, 0, 3);
            this._table.Controls.Add(this._txtDb, 1, 3);
            this._table.Controls.Add(this._labelUserId, 0, 4);
            this._table.Controls.Add(this._txtDbUser, 1, 4);
            this._table.Controls.Add(this._cmbDbSslMode, 2, 4);
            this._table.Controls.Add(this._labelDbPwd, 0, 5);
            this._table.Controls.Add(this._txtDbPwd, 1, 5);
            this._table.Controls.Add(this._btnTestConnection, 2, 5);
            this._table.Controls.Add(this._labelTableName, 0, 6);
            this._table.Controls.Add(this._txtTableName, 1, 6);
            this._table.Controls.Add(this._labelCreateUser, 0, 7);
            this._table.Controls.Add(this._txtCreateUser, 1, 7);
            this._table.Controls.Add(this._labelCreateUserHint, 0, 8);
            this._table.Dock = DockStyle.Fill;
            this._table.Location = new Point(0, 0);
            this._table.Name = "_table";
            this._table.Padding = new Padding(10);
            this._table.RowCount = 9;
            this._table.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this._table.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this._table.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this._table.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this._table.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this._table.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this._table.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this._table.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this._table.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this._table.Size = new Size(466, 395);
            this._table.TabIndex = 0;

            this._labelEnable.Anchor = (AnchorStyles)(AnchorStyles.Right);
            this._labelEnable.AutoSize = true;
            this._labelEnable.Location = new Point(48, 24);
            this._labelEnable.Name = "_labelEnable";
            this._labelEnable.Size = new Size(107, 12);
            this._labelEnable.TabIndex = 0;
            this._labelEnable.Text = @"启用";

            this._labelCanEditData.Anchor = (AnchorStyles)(AnchorStyles.Right);
            this._labelCanEditData.AutoSize = true;
            this._labelCanEditData.Location = new Point(54, 64);
            this._labelCanEditData.Name = "_labelCanEditData";
            this._labelCanEditData.Size = new Size(101, 12);
            this._labelCanEditData.TabIndex = 4;
            this._labelCanEditData.Text = @"可编辑数据";

            this._btnOk.Anchor = (AnchorStyles)(AnchorStyles.None);
            this._btnOk.Location = new Point(182, 340);
            this._btnOk.Name = "_btnOk";
            this._btnOk.Size = new Size(99, 35);
            this._btnOk.TabIndex = 1;
            this._btnOk.Text = @"确定";
            this._btnOk.UseVisualStyleBackColor = true;
            this._btnOk.Click += new EventHandler(OnSaveButtonClick);

            this._btnCancel.Anchor = (AnchorStyles)(AnchorStyles.None);
            this._btnCancel.Location = new Point(331, 340);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new Size(99, 35);
            this._btnCancel.TabIndex = 2;
            this._btnCancel.Text = @"取消";
            this._btnCancel.UseVisualStyleBackColor = true;
            this._btnCancel.Click += new EventHandler(OnCancelButtonClick);

            this._chkEnable.Anchor = AnchorStyles.Left;
            this._chkEnable.AutoSize = true;
            this._chkEnable.Location = new Point(161, 22);
            this._chkEnable.Name = "_chkEnable";
            this._chkEnable.Size = new Size(48, 16);
            this._chkEnable.TabIndex = 10;
            this._chkEnable.Text = string.Empty;
            this._chkEnable.UseVisualStyleBackColor = true;

            this._chkCanEditData.Anchor = AnchorStyles.Left;
            this._chkCanEditData.AutoSize = true;
            this._chkCanEditData.Location = new Point(161, 62);
            this._chkCanEditData.Name = "_chkCanEditData";
            this._chkCanEditData.Size = new Size(48, 16);
            this._chkCanEditData.TabIndex = 11;
            this._chkCanEditData.Text = string.Empty;
            this._chkCanEditData.UseVisualStyleBackColor = true;

            this._labelDbIp.Anchor = AnchorStyles.Right;
            this._labelDbIp.AutoSize = true;
            this._labelDbIp.Location = new Point(60, 104);
            this._labelDbIp.Name = "_labelDbIp";
            this._labelDbIp.Size = new Size(95, 12);
            this._labelDbIp.TabIndex = 12;
            this._labelDbIp.Text = @"数据库 IP地址：";

            this._txtDbIp.Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right);
            this._txtDbIp.Location = new Point(161, 100);
            this._txtDbIp.Name = "_txtDbIp";
            this._txtDbIp.Size = new Size(145, 21);
            this._txtDbIp.TabIndex = 13;

            this._txtDbPort.Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right);
            this._txtDbPort.Location = new Point(312, 100);
            this._txtDbPort.Name = "_txtDbPort";
            this._txtDbPort.Size = new Size(141, 21);
            this._txtDbPort.TabIndex = 14;

            this._labelDatabase.Anchor = (AnchorStyles)(AnchorStyles.Right);
            this._labelDatabase.AutoSize = true;
            this._labelDatabase.Location = new Point(72, 144);
            this._labelDatabase.Name = "_labelDatabase";
            this._labelDatabase.Size = new Size(83, 12);
            this._labelDatabase.TabIndex = 15;
            this._labelDatabase.Text = @"数据库名(Schema)：";

            this._txtDb.Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right);
            this._txtDb.Location = new Point(161, 140);
            this._txtDb.Name = "_txtDb";
            this._txtDb.Size = new Size(145, 21);
            this._txtDb.TabIndex = 16;

            this._labelUserId.Anchor = (AnchorStyles)(AnchorStyles.Right);
            this._labelUserId.AutoSize = true;
            this._labelUserId.Location = new Point(96, 184);
            this._labelUserId.Name = "_labelUserId";
            this._labelUserId.Size = new Size(59, 12);
            this._labelUserId.TabIndex = 17;
            this._labelUserId.Text = @"用户名：";

            this._txtDbUser.Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right);
            this._txtDbUser.Location = new Point(161, 180);
            this._txtDbUser.Name = "_txtDbUser";
            this._txtDbUser.Size = new Size(145, 21);
            this._txtDbUser.TabIndex = 18;

            this._cmbDbSslMode.Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right);
            this._cmbDbSslMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this._cmbDbSslMode.FormattingEnabled = true;
            this._cmbDbSslMode.Location = new Point(312, 180);
            this._cmbDbSslMode.Name = "_cmbDbSslMode";
            this._cmbDbSslMode.Size = new Size(141, 20);
            this._cmbDbSslMode.TabIndex = 25;

            this._labelDbPwd.Anchor = AnchorStyles.Right;
            this._labelDbPwd.AutoSize = true;
            this._labelDbPwd.Location = new Point(108, 224);
            this._labelDbPwd.Name = "_labelDbPwd";
            this._labelDbPwd.Size = new Size(47, 12);
            this._labelDbPwd.TabIndex = 19;
            this._labelDbPwd.Text = @"密码：";

            this._txtDbPwd.Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right);
            this._txtDbPwd.Location = new Point(161, 220);
            this._txtDbPwd.Name = "_txtDbPwd";
            this._txtDbPwd.PasswordChar = '*';
            this._txtDbPwd.Size = new Size(145, 21);
            this._txtDbPwd.TabIndex = 20;

            this._btnTestConnection.Anchor = (AnchorStyles)(AnchorStyles.None);
            this._btnTestConnection.Location = new Point(331, 215);
            this._btnTestConnection.Name = "_btnTestConnection";
            this._btnTestConnection.Size = new Size(99, 30);
            this._btnTestConnection.TabIndex = 21;
            this._btnTestConnection.Text = @"测试连接";
            this._btnTestConnection.UseVisualStyleBackColor = true;
            this._btnTestConnection.Click += new EventHandler(OnTestConnectionButtonClick);

            this._labelTableName.Anchor = AnchorStyles.Right;
            this._labelTableName.AutoSize = true;
            this._labelTableName.Location = new Point(84, 264);
            this._labelTableName.Name = "_labelTableName";
            this._labelTableName.Size = new Size(71, 12);
            this._labelTableName.TabIndex = 22;
            this._labelTableName.Text = @"记录表名：";

            this._txtTableName.Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right);
            this._txtTableName.Location = new Point(161, 260);
            this._txtTableName.Name = "_txtTableName";
            this._txtTableName.Size = new Size(145, 21);
            this._txtTableName.TabIndex = 23;
            this._txtTableName.Text = @"weighing_record";

            this._labelCreateUser.Anchor = (AnchorStyles)(AnchorStyles.Right);
            this._labelCreateUser.AutoSize = true;
            this._labelCreateUser.Location = new Point(54, 304);
            this._labelCreateUser.Name = "_labelCreateUser";
            this._labelCreateUser.Size = new Size(101, 12);
            this._labelCreateUser.TabIndex = 26;
            this._labelCreateUser.Text = @"操作员";

            this._txtCreateUser.Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right);
            this._txtCreateUser.Location = new Point(161, 300);
            this._txtCreateUser.Name = "_txtCreateUser";
            this._txtCreateUser.Size = new Size(145, 21);
            this._txtCreateUser.TabIndex = 27;

            this._labelCreateUserHint.Anchor = AnchorStyles.Right;
            this._labelCreateUserHint.AutoSize = true;
            this._labelCreateUserHint.ForeColor = Color.DimGray;
            this._labelCreateUserHint.Location = new Point(24, 344);
            this._labelCreateUserHint.Name = "_labelCreateUserHint";
            this._labelCreateUserHint.Size = new Size(131, 12);
            this._labelCreateUserHint.TabIndex = 24;
            this._labelCreateUserHint.Text = @"默认写入榜单操作员 1。";

            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(466, 395);
            this.Controls.Add(this._table);
            this.Name = "FrmMimetorBeltScaleOptions";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = @"皮带秤数据库配置";
            this.Load += new EventHandler(this.FrmMIMETORBeltScaleOptions_Load);
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel _table;
        private Button _btnOk;
        private Button _btnCancel;
        private Label _labelEnable;
        private Label _labelCanEditData;
        private CheckBox _chkEnable;
        private CheckBox _chkCanEditData;
        private Label _labelDbIp;
        private TextBox _txtDbIp;
        /// <summary>
        /// Holds the port as text; GetSelectedPort parses it each time it is needed.
        /// </summary>
        private TextBox _txtDbPort;
        private Label _labelDatabase;
        private TextBox _txtDb;
        private Label _labelUserId;
        private TextBox _txtDbUser;
        /// <summary>
        /// Set to DropDownList in InitializeComponent, so only entries from SslModeItems can be
        /// chosen.
        /// </summary>
        private ComboBox _cmbDbSslMode;
        private Label _labelDbPwd;
        private TextBox _txtDbPwd;
        private Button _btnTestConnection;
        private Label _labelTableName;
        private TextBox _txtTableName;
        private Label _labelCreateUser;
        private TextBox _txtCreateUser;
        private Label _labelCreateUserHint;
    }
}
