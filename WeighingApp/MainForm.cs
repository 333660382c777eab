/*
 * The main window is built in code: a black weight readout, a button bar with the auto-weigh box,
 * the field table, the record grid and a status line. Buttons, F2 and a grid double-click lead to
 * the weighing, saving, printing and editing methods, and editing, export and settings pass
 * through Allowed first. OnLoad runs Initialize, starts the services, then loads the plug-in and
 * adds its menus and buttons before the 200 ms timer starts refreshing the readout. The IMain UI
 * calls go through Ui, which posts to the UI thread from other threads and does nothing once the
 * form is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ALVIMEX.Devices;
using Customize;
using Weighing.BLL;
using Weighing.BLL.Process;
using Weighing.Entity;
using Weighing.Entity.Models;

namespace Weighing
{
    /// <summary>
    /// The main window: weight display, the field table, the weighing buttons and the day's records.
    /// Plug-ins and WeightApiBLL find it as the open Form that is IMain.
    /// </summary>
    public partial class MainForm : Form, IMain, IMainMore
    {
        /// <summary>
        /// The plug-in, given to the constructor or loaded in OnLoad; the code here checks it for
        /// null before each use, since no plug-in may be configured.
        /// </summary>
        Customizer customizer;
        readonly Label lblWeight = new Label { Name = "lblWeight", Text = "0", Font = new Font(FontFamily.GenericMonospace, 40, FontStyle.Bold), ForeColor = Color.Lime, BackColor = Color.Black, TextAlign = ContentAlignment.MiddleRight, Dock = DockStyle.Fill };
        readonly Label lblUnit = new Label { Name = "lblUnit", Text = "kg", Font = new Font(FontFamily.GenericSansSerif, 16), ForeColor = Color.Lime, BackColor = Color.Black, TextAlign = ContentAlignment.BottomLeft, Width = 60, Dock = DockStyle.Right };
        /// <summary>
        /// ShowWeight turns this dot Lime when the reading is stable and Red when not; DimGray
        /// shows only until the first timer tick.
        /// </summary>
        readonly Label lblStable = new Label { Name = "lblStable", Text = "●", Font = new Font(FontFamily.GenericSansSerif, 24), ForeColor = Color.DimGray, BackColor = Color.Black, TextAlign = ContentAlignment.MiddleCenter, Width = 50, Dock = DockStyle.Left };
        readonly Label lblStatus = new Label { Name = "lblStatus", Dock = DockStyle.Bottom, Height = 32, TextAlign = ContentAlignment.MiddleLeft, Font = new Font(FontFamily.GenericSansSerif, 11) };
        readonly FlowLayoutPanel buttonBar = new FlowLayoutPanel { Name = "buttonBar", Dock = DockStyle.Top, Height = 40, Padding = new Padding(4) };
        readonly TableLayoutPanel fieldPanel = new TableLayoutPanel { Name = "fieldPanel", Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(8) };
        /// <summary>
        /// Read-only, single-row selection, so SelectedSerial can take the record from CurrentRow
        /// alone.
        /// </summary>
        readonly DataGridView grid = new DataGridView { Name = "dgvMain", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false };
        readonly CheckBox chkAuto = new CheckBox { Name = "chkAuto", Text = "自动称重", AutoSize = true, Margin = new Padding(12, 8, 4, 4) };
        /// <summary>
        /// Drives ShowWeight five times a second; OnLoad starts it last and OnFormClosed stops it
        /// first.
        /// </summary>
        readonly Timer uiTimer = new Timer { Interval = 200 };
        /// <summary>
        /// The one progress window ShowProcessMsg keeps; each call closes the previous one before
        /// making a new one.
        /// </summary>
        Form processMsgForm;

        public MainForm(Customizer customizer)
        {
            this.customizer = customizer;
            Name = "MainForm";
            // The title is the translation of Name, falling back to the option title or the
            // default text, followed by the user name and, in trial mode, the trial mark.
            Text = MultiLanguage.Instance.Trans(Name, string.IsNullOrWhiteSpace(SysOptions.Instance.MainFormTitle) ? "汽车衡称重系统" : SysOptions.Instance.MainFormTitle)
                + "  [" + UserLoginManager.UserName + "]" + (Program.IsTrial ? " (试用版)" : string.Empty);
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(1200, 800);
            KeyPreview = true;

            var weightPanel = new Panel { Name = "weightPanel", Dock = DockStyle.Top, Height = 90, BackColor = Color.Black };
            weightPanel.Controls.Add(lblWeight);
            weightPanel.Controls.Add(lblUnit);
            weightPanel.Controls.Add(lblStable);

            // The handlers discard Wighing's bool result; the outcome reaches the user through
            // ShowMsg.
            AddButton("btnWeigh", "称重(F2)", (s, e) => Wighing());
            AddButton("btnSave", "保存", (s, e) => ManualSaving());
            AddButton("btnReset", "重置", (s, e) => Reset());
            AddButton("btnPrint", "打印", (s, e) => PrintSelected());
            // Editing, export and settings are gated by Allowed, which writes the refusal to the
            // status line itself.
            AddButton("btnEdit", "修改", (s, e) => { if (Allowed(nameof(PrivilegeButton.EditWeighData))) EditSelected(); });
            AddButton("btnRefresh", "刷新", (s, e) => RefreshGridData());
            AddButton("btnExcel", "导出", (s, e) => { if (Allowed(nameof(PrivilegeButton.ExportData))) ToExcel(grid); });
            AddButton("btnExportSettings", "导出设置", (s, e) => { if (Allowed(nameof(PrivilegeButton.SystemSettings))) ExportSettings(); });
            AddButton("btnImportSettings", "导入设置", (s, e) => { if (Allowed(nameof(PrivilegeButton.SystemSettings))) ImportSettings(); });
            buttonBar.Controls.Add(chkAuto);
            // The box and IsAutoWeighing keep each other in step: checking the box sets the
            // property, whose setter finds Checked already equal and writes nothing, so the round
            // trip ends after one pass.
            chkAuto.CheckedChanged += (s, e) => IsAutoWeighing = chkAuto.Checked;

            // Docked controls lay out from the last added, so lblStatus takes the bottom, then
            // weightPanel, buttonBar and fieldPanel stack from the top, and grid fills what is
            // left.
            Controls.Add(grid);
            Controls.Add(fieldPanel);
            Controls.Add(buttonBar);
            Controls.Add(weightPanel);
            Controls.Add(lblStatus);

            grid.CellDoubleClick += (s, e) => { if (Allowed(nameof(PrivilegeButton.EditWeighData))) EditSelected(); };
            var menu = new ContextMenuStrip();
            menu.Items.Add(MultiLanguage.Instance.Trans("手动上传"), null, (s, e) => UploadSelected());
            grid.ContextMenuStrip = menu;
            uiTimer.Tick += (s, e) => ShowWeight();
            // The leave and auto-weigh timers repeat AskLeaving and AutoWeigh every 2 s once the
            // weighing code starts them; Reset stops both.
            leaveTimer.Tick += (s, e) => AskLeaving();
            autoWeighTimer.Tick += (s, e) => AutoWeigh();
        }

        /// <summary>Grid columns shown when ShowFieldsView names none.</summary>
        static readonly string[] DefaultGridFields = { "serial_number", "gross_weight", "tare_weight", "net_weight", "weighing_time", "data_status" };

        /// <summary>
        /// The current plug-in, null until OnLoad when none was given to the constructor.
        /// </summary>
        public Customizer Customizer => customizer;

        /// <summary>Whether the user holds the privilege; says so in the status line when not.</summary>
        bool Allowed(string privilege)
        {
            // An exception from the privilege check is logged and falls through to the refusal, so
            // a failing check denies the action.
            try
            {
                if (UserPrivilegesHelper.CheckCurrentPrivilege(privilege))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("权限检查:" + ex.Message);
            }
            ShowMsg(MultiLanguage.Instance.Trans("没有权限") + ": " + MultiLanguage.Instance.Trans(privilege));
            return false;
        }

        /// <summary>
        /// Buttons are appended in call order, so the settings button and the plug-in's buttons
        /// added in OnLoad come after the built-ins and the auto-weigh box.
        /// </summary>
        Button AddButton(string name, string text, EventHandler click)
        {
            var b = new Button { Name = name, Text = text, AutoSize = true, Height = 30 };
            b.Click += click;
            buttonBar.Controls.Add(b);
            return b;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Initialize runs before the plug-in is loaded, so its Reset reaches a plug-in only
            // when one was passed to the constructor.
            Initialize();
            MultiLanguage.Instance.Trans(Name, this, false);   // the title, translated with the user and the trial mark, is set above
            StartServices();
            // The plug-in is loaded once this window is open and the services run: customizers reach IMain and MQTT in their constructors.
            customizer = customizer ?? Customizer.LoadCustomizer(SysOptions.Instance.CustomizerKey);
            if (customizer is CustomizerBase cb)
            {
                // The CustomizerBase generation prepares its fields and adds its record-grid menus.
                cb.InitUI();
                // A null GridMenus adds nothing; the items go after the manual-upload entry made
                // in the constructor.
                foreach (var item in cb.GridMenus ?? Enumerable.Empty<ToolStripMenuItem>())
                {
                    grid.ContextMenuStrip.Items.Add(item);
                }
            }
            if (customizer != null)
            {
                // The plug-in settings button exists only when a plug-in is present, and needs the
                // SystemSettings privilege.
                AddButton("btnCustomSetting", "定制设置", (s, e) => { if (Allowed(nameof(PrivilegeButton.SystemSettings))) ShowCustomizerSetting(); });
            }
            if (customizer?.Buttons != null)
            {
                foreach (var b in customizer.Buttons.Where(b => b != null))
                {
                    buttonBar.Controls.Add(b);
                }
            }
            uiTimer.Start();
        }

        /// <summary>Builds fields, opens the devices and fills the grid (without showing; the test uses it too).</summary>
        public void Initialize()
        {
            // The options come first because the payment process and the check box depend on them;
            // Reset runs last to start from step 0 with cleared state.
            IsAutoWeighing = SysOptions.Instance.IsAutoWeighing;
            // With the option off, payment stays null, so every scanned QR code goes to the
            // plug-in's OnQRCodeReceived.
            payment = SysOptions.Instance.PaymentEnabled ? new PaymentProcess(this) : null;
            chkAuto.Checked = IsAutoWeighing;
            RefreshFieldBox();
            OpenDevices();
            RefreshGridData();
            Reset();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // F2 reaches this handler from any focused control because KeyPreview is set in the
            // constructor.
            if (e.KeyCode == Keys.F2)
            {
                Wighing();
                e.Handled = true;
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The readout stops before the devices close, the services stop next, and the plug-in
            // is disposed last.
            uiTimer.Stop();
            CloseDevices();
            StopServices();
            customizer?.Dispose();
            base.OnFormClosed(e);
        }

        void ShowWeight()
        {
            var info = GetStableWeightInfo(0);
            // The format drops trailing zeros: 1234.50 shows as 1234.5 and 1200 as 1200.
            lblWeight.Text = info.CurrentWeight.ToString("0.##");
            lblUnit.Text = BridgeUnit;
            lblStable.ForeColor = info.IsStable ? Color.Lime : Color.Red;
        }

        void ShowCustomizerSetting()
        {
            var f = customizer?.SettingForm;
            if (f != null)
            {
                // The plug-in's settings form is disposed once its dialog closes.
                using (f)
                {
                    f.ShowDialog(this);
                }
            }
        }

        #region UI calls of IMain

        /// <summary>Shows a message in the status line (callers come from any thread).</summary>
        public void ShowMsg(string msg)
        {
            LogHelper.Trace("ShowMsg:" + msg);
            // The message is logged before it is marshalled, so it is logged even when the form is
            // already disposed and Ui skips the label.
            Ui(() => lblStatus.Text = DateTime.Now.ToString("HH:mm:ss ") + msg);
        }

        public void ShowProcessMsg(string msg, bool isModal)
        {
            Ui(() =>
            {
                HideProcessMsg();
                // HideProcessMsg runs first, closing any earlier window and re-enabling the main
                // form.
                processMsgForm = new Form { Text = Text, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, Size = new Size(420, 140), ControlBox = false, ShowInTaskbar = false };
                processMsgForm.Controls.Add(new Label { Text = msg, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSansSerif, 12) });
                // Modal here means only that the main form is disabled; both branches show the
                // window without blocking, and HideProcessMsg enables the form again.
                if (isModal)
                {
                    processMsgForm.Show(this);
                    Enabled = false;
                }
                else
                {
                    processMsgForm.Show(this);
                }
            });
        }

        public void HideProcessMsg()
        {
            Ui(() =>
            {
                Enabled = true;
                processMsgForm?.Close();
                processMsgForm = null;
            });
        }

        /// <summary>Shows the rows of a preset table.</summary>
        public void ShowPresetTable(string tableName)
        {
            Ui(() =>
            {
                var bll = weight_informationBLL.Instance;
                // An empty name or a table the database lacks ends with a status message instead
                // of a query.
                if (string.IsNullOrWhiteSpace(tableName) || !bll.ExistTable(tableName))
                {
                    ShowMsg(string.Format(MultiLanguage.Instance.Trans("预设表 {0} 不存在"), tableName));
                    return;
                }
                using (var f = new TableViewForm(tableName, bll.Dapper.GetDataTable("select * from " + tableName)))
                {
                    f.ShowDialog(this);
                }
                RefreshFieldBox();
            });
        }

        /// <summary>Shows and edits the value options of a preset table's fields.</summary>
        public void ShowFieldOptionSetting(string table)
        {
            Ui(() =>
            {
                // The list is materialised so that the objects the form shows are the same ones
                // written back on OK; on Cancel nothing is saved.
                var options = FieldOptionBLL.Instance.GetOptions(table).ToList();
                using (var f = new TableViewForm(table, options, editable: true))
                {
                    if (f.ShowDialog(this) == DialogResult.OK)
                    {
                        foreach (var o in options)
                        {
                            FieldOptionBLL.Instance.UpdateOption(o);
                        }
                    }
                }
            });
        }

        /// <summary>Fills the grid with the day's records (MarkWeightData hook after).</summary>
        public void RefreshGridData()
        {
            Ui(() =>
            {
                try
                {
                    var today = DateTime.Today;
                    // The range runs from today's midnight to 23:59:59, both in
                    // Consts.DateTimeFormat; records are ordered by serial number, highest first,
                    // as strings.
                    var list = weight_informationBLL.Instance.GetWeighingList(today.ToString(Consts.DateTimeFormat), today.AddDays(1).AddSeconds(-1).ToString(Consts.DateTimeFormat))
                        .OrderByDescending(r => r.serial_number).ToList();
                    grid.DataSource = list;
                    string[] shown = null;
                    try
                    {
                        // A failing ShowFieldsView lookup is logged and leaves shown null, which
                        // selects the fallback below.
                        shown = ShowFieldsViewBLL.Instance.GetShowFields(poundType);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(ex);
                    }
                    // An empty ShowFieldsView gives the BLL's own fallback captions, which name no grid column.
                    if (shown == null || !grid.Columns.Cast<DataGridViewColumn>().Any(c => shown.Contains(c.DataPropertyName, StringComparer.OrdinalIgnoreCase)))
                    {
                        // The fallback shows the field table's columns plus the default set.
                        shown = fieldBoxes.Keys.Concat(DefaultGridFields).ToArray();
                    }
                    foreach (DataGridViewColumn c in grid.Columns)
                    {
                        c.Visible = shown.Contains(c.DataPropertyName, StringComparer.OrdinalIgnoreCase);
                    }
                    // Moving each name to index 0 in reverse order leaves them in list order: for
                    // a, b, c, c goes first, then b in front of it, then a, giving a, b, c.
                    foreach (var name in Enumerable.Reverse(shown))
                    {
                        var col = grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => string.Equals(c.DataPropertyName, name, StringComparison.OrdinalIgnoreCase));
                        if (col != null)
                        {
                            col.DisplayIndex = 0;
                        }
                    }
                    foreach (DataGridViewColumn c in grid.Columns)
                    {
                        // Every column, hidden ones too, gets its header from FieldCaption.
                        c.HeaderText = FieldCaption(c.DataPropertyName);
                    }
                    // The plug-in marks rows after layout and captions are final.
                    customizer?.MarkWeightData(grid, true);
                }
                catch (Exception ex)
                {
                    // Any failure is only logged; the grid keeps whatever was already set.
                    LogHelper.Error(ex);
                }
            });
        }

        /// <summary>Writes the grid's visible columns to a CSV file Excel opens.</summary>
        public void ToExcel(DataGridView dgv)
        {
            using (var dlg = new SaveFileDialog { Filter = "CSV|*.csv", FileName = "weight_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    GridExport.ToCsv(dgv, dlg.FileName);
                    ShowMsg("已导出:" + dlg.FileName);
                }
            }
        }

        /// <summary>The settings that export and import themselves (IConfigIO), by their key in the settings file.</summary>
        static Dictionary<string, IConfigIO> ConfigParts => new Dictionary<string, IConfigIO>
        {
            { "SystemSettings", SystemSettingsBLL.Instance }, { "FieldDefinition", FieldDefinitionBLL.Instance }, { "ShowFieldsView", ShowFieldsViewBLL.Instance },
            { "Device_Led", Device_LedBLL.Instance }, { "ControlProcess", ControlProcessBLL.Instance }
        };

        /// <summary>Writes each part's export and the custom language (MultiLanguage) into one JSON file.</summary>
        void ExportSettings()
        {
            using (var dlg = new SaveFileDialog { Filter = "JSON|*.json", FileName = "settings_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".json" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Each part's export is stored under its key, and the language data under
                    // MultiLanguage, in one indented JSON object.
                    var parts = ConfigParts.ToDictionary(p => p.Key, p => p.Value.Export());
                    parts["MultiLanguage"] = MultiLanguage.Instance.Export();
                    System.IO.File.WriteAllText(dlg.FileName, Json.ToJson(parts, true));
                    ShowMsg("已导出:" + dlg.FileName);
                }
            }
        }

        /// <summary>Imports the parts a settings file holds, then reloads the options and the fields.</summary>
        void ImportSettings()
        {
            using (var dlg = new OpenFileDialog { Filter = "JSON|*.json" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    var parts = Json.ToObject<Dictionary<string, string>>(System.IO.File.ReadAllText(dlg.FileName));
                    // Only keys present with a value are imported, so parts missing from the file
                    // stay as they are; rows adds up the counts each Import returns.
                    int rows = ConfigParts.Where(p => parts.TryGetValue(p.Key, out var j) && j != null).Sum(p => p.Value.Import(parts[p.Key]));
                    if (parts.TryGetValue("MultiLanguage", out var lang) && lang != null)
                    {
                        MultiLanguage.Instance.Import(lang);
                    }
                    // Options are reloaded before the fields and grid are rebuilt, so both use the
                    // imported settings.
                    SysOptions.Instance.Load();
                    RefreshFieldBox();
                    RefreshGridData();
                    ShowMsg(string.Format("已导入 {0} 行:{1}", rows, dlg.FileName));
                }
            }
        }

        /// <summary>Switches a named process flag (device-control steps of plug-ins).</summary>
        public void SetProcessStatus(string name, bool value)
        {
            // The lock guards the dictionary against concurrent callers; setting a name again
            // overwrites its earlier value.
            lock (processStatus)
            {
                processStatus[name] = value;
            }
            LogHelper.Trace($"SetProcessStatus {name}={value}");
        }

        readonly Dictionary<string, bool> processStatus = new Dictionary<string, bool>();

        void Ui(Action a)
        {
            if (IsDisposed)
            {
                return;
            }
            // BeginInvoke posts and returns at once, so callers on other threads do not wait;
            // before the handle exists the action runs inline on the caller's thread.
            if (InvokeRequired && IsHandleCreated)
            {
                BeginInvoke(a);
            }
            else
            {
                a();
            }
        }

        #endregion

        #region Process state

        public bool Itrafficlightopen1 { get; set; }
        public LedShowColorType ILedShowColorType { get; set; }
        /// <summary>
        /// Only this class changes Step; the weighing code sets it and plug-ins read it through
        /// IMain.
        /// </summary>
        public int Step { get; private set; }
        public bool OnceSaveClickChance { get; set; }
        public bool IsSkipBrasaLorBigScaleSavingCheck { get; set; }
        public bool CheckCarInfo1_IsAlaremArea { get; set; }
        /// <summary>
        /// Counts ManualSaving presses; Reset sets it back to 0.
        /// </summary>
        public int SaveClickCounter { get; set; }
        /// <summary>
        /// When set, WeighCore keeps the gate shut after a save and asks BeforeLeaving until it
        /// lets the truck go.
        /// </summary>
        public bool IsGateOpenDelay { get; set; }
        public JobModel Job { get; set; }

        bool isAutoWeighing;
        public bool IsAutoWeighing
        {
            get => isAutoWeighing;
            set
            {
                isAutoWeighing = value;
                // The setter may run on any thread; the check box is updated through Ui and only
                // when it differs.
                Ui(() => { if (chkAuto.Checked != value) chkAuto.Checked = value; });
            }
        }

        #endregion
    }
}
