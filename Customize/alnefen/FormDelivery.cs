/*
 * Lets the user browse delivery orders in a grid, filter them by time range, status and three
 * field conditions, and pick one unused order for the caller, who reads it from SelectedOrder
 * after DialogResult.OK. The constructor builds the controls and condition rows. Load builds the
 * grid columns from the configured display fields and restores the last saved filter from an ini
 * file, and Shown queues the first search. Every search reads the pickers, the status combo and
 * the three SQLFieldCondition rows, joins their non-empty clauses with AND, and binds the returned
 * list to the grid. Context menu items mark orders used or unused, delete them, or reopen the
 * field settings; status changes and deletions re-run the search afterwards.
 */
using Weighing;
using Weighing.BLL;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace Customize.alnefen
{
    /// <summary>
    /// 运单查询
    /// </summary>
    public class FormDelivery : Form
    {
        /// <summary>
        /// Holds the three condition rows in display order; index i picks the ini keys Field_0i,
        /// Operator_0i and Value_0i, so reordering the array shifts which saved values each row
        /// gets.
        /// </summary>
        private SQLFieldCondition[] sqlConditions;
        private string carNum;

        private DeliveryEntity delSelected;   // 被选择的运单

        private IContainer components;
        private ContextMenuStrip cmsGrid;
        private ToolStripMenuItem tsmiSelect;
        private ToolStripSeparator tsSeparator;
        private ToolStripMenuItem tsmiSetUsed;
        private ToolStripMenuItem tsmiSetUnUsed;
        private ToolStripMenuItem tsmiFieldOption;
        private ComboBox cbbDataStatus;
        private Button btnSearch;
        private TableLayoutPanel tlpQuery;
        private Label lblDataStatus;
        private Label lblTime;
        private DateTimePicker dtpBeginTime;
        private Button btnSelect;
        private Label lblTo;
        private DateTimePicker dtpEndTime;
        private ToolStripStatusLabel lblTotal;
        private StatusStrip statusStrip;
        private DataGridView gridView;
        private Panel panelTop;
        private ToolStripMenuItem tsmiDelete;
        private SQLFieldCondition sqlCondtion0;
        private SQLFieldCondition sqlCondtion1;
        private SQLFieldCondition sqlCondtion2;

        private readonly DeliveryBLL delService = DeliveryBLL.Instance; // 运单的业务逻辑实例
        /// <summary>
        /// Supplies DeliveryExpires, read as a number of hours back from now for the default start
        /// time, and IMain for the field-setting dialog.
        /// </summary>
        private readonly JalreZo conf = JalreZo.Instance;
        private readonly MultiLanguage lang = MultiLanguage.Instance; // 多语言实例
        /// <summary>
        /// end_time is also listed in dateFields, but IsQueryCellField tests this array first, so
        /// end_time gets a drop-down, not a date input.
        /// </summary>
        private string[] selectFields = { "fields", "fjjz", "fnjjz", "forder_id", "code", "description", "fwlzd", "factory_carnum", "tare", "transport_company", "product_name", "send_office", "warehouse_name", "end_time" }; // 可查询的下拉字段
        private string[] dateFields = { "time", "begin_time", "end_time" }; // 可查询的日期字段
        /// <summary>
        /// Keeps the filter between sessions; SaveSetting writes it only after a search, and
        /// LoadSetting reads it once on Load.
        /// </summary>
        private readonly IniFile ini = new IniFile("运单查询界面设置.ini");

        private readonly FieldOptionBLL fieldOption = FieldOptionBLL.Instance;

        /// <summary>
        /// InitOther must run after InitializeComponent because it fills the combo and condition
        /// rows created there; the car number is only stored here.
        /// </summary>
        public FormDelivery(string carNum)
        {
            InitializeComponent();
            InitOther();
            CarNumber = carNum;
        }

        public string CarNumber
        {
            get => carNum;
            set { carNum = value; }
        }

        /// <summary>
        /// 选择中的运单，该运单的data_status为0
        /// </summary>
        public DeliveryEntity SelectedOrder
        {
            // Null until SureSelectClick accepts an order; when the grid showed status 0, this
            // holds the order reloaded from the service, not the grid's row object.
            get => delSelected;
        }

        private void SetDelivery(DeliveryEntity e)
        {
            delSelected = e;
        }

        private void FormDelivery_Load(object sender, EventArgs e)
        {
            // Columns are rebuilt before the saved filters are restored; the search itself waits
            // for Shown.
            DisplayFields();
            LoadSetting();
        }

        /// <summary>
        /// Stores the date range and status index, then each condition row's field index, operator
        /// index and value text; a row that throws is skipped so the rest are still saved.
        /// </summary>
        private void SaveSetting()
        {
            ini.Write("Main", "BeginTime", dtpBeginTime.Value);
            ini.Write("Main", "EndTime", dtpEndTime.Value);
            ini.Write("Main", "data_status", cbbDataStatus.SelectedIndex);

            for (int i = 0; i < sqlConditions.Length; i++)
            {
                try
                {
                    var sql = sqlConditions[i];
                    // The value text is the third child of the row's first child control;
                    // LoadSetting writes back to the same spot, so both must change together.
                    string count = sql.Controls[0].Controls[2].Text;
                    ini.Write("Main", string.Format("Field_{0:00}", i), sql.FieldIndex.ToString());
                    ini.Write("Main", string.Format("Operator_{0:00}", i), sql.OperatorIndex.ToString());
                    ini.Write("Main", string.Format("Value_{0:00}", i), count);
                }
                catch { }
            }
        }

        private void LoadSetting()
        {
            // Missing keys fall back to the same window CreateDateFilter computes, so a first run
            // matches the default range.
            dtpBeginTime.Value = ini.Read("Main", "BeginTime", DateTime.Now.AddHours(-conf.DeliveryExpires).Date).ToDateTime();
            dtpEndTime.Value = ini.Read("Main", "EndTime", DateTime.Now.Date.AddDays(1).AddSeconds(-1)).ToDateTime();
            cbbDataStatus.SelectedIndex = ini.Read("Main", "data_status", 0);

            for (int i = 0; i < sqlConditions.Length; i++)
            {
                try
                {
                    var sql = sqlConditions[i];
                    // Without saved keys, row i defaults to field i and operator 0, which matches
                    // what InitOther assigned.
                    sql.FieldIndex = ini.Read("Main", string.Format("Field_{0:00}", i), i.ToString()).ToInt32();
                    sql.OperatorIndex = ini.Read("Main", string.Format("Operator_{0:00}", i), "0").ToInt32();
                    sql.Controls[0].Controls[2].Text = ini.Read("Main", string.Format("Value_{0:00}", i), string.Empty);
                }
                catch { }
            }
        }

        private void FormDelivery_Shown(object sender, EventArgs e)
        {
            // BeginInvoke queues the search on the message loop, so it runs only after the Shown
            // handler returns and the form is on screen.
            this.BeginInvoke(new Action(SearchGrid));
        }

        private void GridView_DataSourceChanged(object sender, EventArgs e)
        {
            try
            {
                // AllowUserToAddRows is off, so Rows.Count equals the number of bound orders.
                this.lblTotal.Text = string.Format("合计：{0}条", this.gridView.Rows?.Count);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs after every rebind; rows whose order has data_status 1 turn red, and failures go
        /// only to the console, so no dialog interrupts binding.
        /// </summary>
        private void GridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                var grid = this.gridView;
                foreach (DataGridViewRow row in grid.Rows)
                {
                    var deliveryData = row.DataBoundItem as DeliveryEntity;
                    if (deliveryData?.data_status == 1)
                    {
                        row.DefaultCellStyle.ForeColor = Color.Red;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 选择一条数据
        /// </summary>
        private void SureSelectClick(object sender, EventArgs e)
        {
            try
            {
                var order = gridView.CurrentRow?.DataBoundItem as DeliveryEntity;
                if (order != null)
                {
                    // An order already non-zero in the grid is refused at once; a zero is
                    // rechecked against the service because the grid holds the status from the
                    // last search.
                    bool isUsed = order.data_status != 0;
                    if (!isUsed)//再次确认该订单是否已经被使用
                    {
                        order = delService.GetOrderById(order.id);
                        isUsed = order.data_status != 0;
                    }
                    if (isUsed)
                    {
                        MessageBox.Show("该运单已经被使用或已经完成，不能再次被使用");
                        return;
                    }
                    // The caller reads SelectedOrder after the dialog returns OK; a close by any
                    // other path leaves it null.
                    SetDelivery(order);
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    MessageBox.Show("没有可以选择的运单");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void SearchButtonClick(object sender, EventArgs e)
        {
            // The filter is saved only after an explicit search, not on close, so edits that were
            // never searched are not restored next time.
            SearchGrid();
            SaveSetting();
        }

        private void SetUsedClick(object sender, EventArgs e)
        {
            SetUsedStatus(true);
        }

        private void SetUnUsedClick(object sender, EventArgs e)
        {
            SetUsedStatus(false);
        }

        private void SetFieldOptionDataClick(object sender, EventArgs e)
        {
            try
            {
                string tableName = delService.TableName;
                conf?.IMain?.ShowFieldOptionSetting(tableName);
                // Only the grid columns are rebuilt here; the condition rows keep the field list
                // that InitOther built.
                DisplayFields();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void DeleteMenuItemOnClick(object sender, EventArgs e)
        {
            try
            {
                // This local array shadows the delSelected field, so deleting never changes
                // SelectedOrder; the cast throws if a row is not bound to a DeliveryEntity, and
                // the catch reports it.
                var delSelected = gridView.SelectedRows.Cast<DataGridViewRow>().Select(row => (DeliveryEntity)row.DataBoundItem).ToArray();
                var selectionCount = delSelected?.Count() ?? 0;
                if (selectionCount > 0)
                {
                    // The prompt names at most ten ids: with 12 rows selected it says 12 and lists
                    // the first 10.
                    string ids = string.Join(", ", delSelected.Take(10).Select(m => m.id));
                    if (MessageBox.Show($"确定要删除选定运单【共{selectionCount}条】吗？删除操作不可撤销！\n\n {ids} 等？", "警告", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        var n = delService.DeleteDelivery(delSelected);
                        if (n > 0)
                        {
                            MessageBox.Show($"已删除{n}条记录！");
                            // Unlike the prompt, the log lists every selected id joined by a
                            // full-width space, even when the service reports fewer deletions than
                            // were selected.
                            string idsStr = string.Join("　", delSelected.Select(m => m.id));
                            DayLogBLL.Instance.WriteLog($"删除了{n}条订单记录，分别是：{idsStr}");
                            SearchGrid();
                        }
                        else
                        {
                            MessageBox.Show("删除失败");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 提供给外部调用
        /// </summary>
        /// <param name="carNum">车牌号</param>
        public void QueryDataForWeighing(string carNum)
        {
            try
            {
                CarNumber = carNum;

                // Resets the time range to the default window, discarding any saved or edited
                // range, before searching; status and condition rows stay as they are.
                CreateDateFilter();
                SearchGrid();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #region 其他
        /// <summary>
        /// 初始化其他控件
        /// </summary>
        private void InitOther()
        {
            try
            {
                //初始化使用状态
                var data_status = new Dictionary<int, string>() { { -1, "全部" }, { 0, "未使用" }, { 1, "已使用" } };
                cbbDataStatus.SetDataSource(data_status, true);
                // Defaults the status filter to unused orders (value 0), the only ones
                // SureSelectClick accepts, until LoadSetting restores the saved index.
                cbbDataStatus.SelectedValue = 0;

                //初始化查询组合
                CreateDateFilter();
                //可供选择的字段作为key，字段标题作为value存入字典，用于组合框的数据源
                var allFields = new Dictionary<string, string>();
                //自定义查询的字段：创建组合查询字段的下拉数据源
                string[] filterFields = new string[] { "warehouse_name", "fnjjz", "data_status" };
                // Only configured display fields that are among the three filterFields become
                // choices, kept in display order; with none configured, every condition row gets
                // an empty list.
                var dbFields = fieldOption.GetDisplayFields(delService.TableName);
                var fields = dbFields.Where(f => filterFields.Contains(f));
                if (fields != null && fields.Count() > 0)
                {
                    var tableName = delService.TableName;
                    foreach (var field in fields)
                    {
                        var display = MultiLanguage.Instance.TransWithPrefix(tableName, field);
                        allFields.Add(field, display);
                    }
                }
                //创建自定义查询
                sqlConditions = new SQLFieldCondition[] { sqlCondtion0, sqlCondtion1, sqlCondtion2 };
                int index = 0;
                foreach (var cond in sqlConditions)
                {
                    cond.FieldItems = allFields;
                    // Each row starts on a different field: 0, 1 and 2.
                    cond.FieldIndex = index++;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 显示表格字段
        /// </summary>
        private void DisplayFields()
        {
            try
            {
                var grid = gridView;
                // Clearing first lets this run again after the field dialog without doubling the
                // columns.
                grid.Columns.Clear();
                //获取设置的字段选项
                var dbFields = FieldOptionBLL.Instance.GetDisplayFields(delService.TableName);

                if (dbFields != null && dbFields.Count() > 0)
                {
                    var tableNameTZL = delService.TableName;
                    foreach (var field in dbFields)
                    {
                        // AutoGenerateColumns must be off or the grid would add a column for every
                        // entity property beside these; DataPropertyName ties each column to the
                        // entity property of the same name.
                        grid.AutoGenerateColumns = false;
                        DataGridViewTextBoxColumn textBoxColumn = new DataGridViewTextBoxColumn()
                        {
                            Name = field,
                            DataPropertyName = field,
                            HeaderText = MultiLanguage.Instance.TransWithPrefix(tableNameTZL, field),
                        };

                        grid.Columns.Add(textBoxColumn);
                    }
                }
                else
                {
                    // With no configured fields, the grid generates a column for each bound
                    // property of the entity.
                    grid.AutoGenerateColumns = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 创建时间过滤条件
        /// </summary>
        private void CreateDateFilter()
        {
            // Example: with DeliveryExpires 36 at 10:00 on the 10th, the start is 22:00 on the 8th
            // truncated to 00:00 on the 8th, and the end is 23:59:59 on the 10th.
            DateTime today = DateTime.Now;
            dtpBeginTime.Value = today.AddHours(-conf.DeliveryExpires).Date;
            dtpEndTime.Value = today.Date.AddDays(1).AddSeconds(-1);
        }

        /// <summary>
        /// 查询表格数据
        /// </summary>
        private void SearchGrid()
        {
            try
            {
                // data_status comes from the combo's selected value: -1 all, 0 unused, 1 used, as
                // mapped in InitOther.
                DeliveryQueryParam param = new DeliveryQueryParam()
                {
                    BeginTime = dtpBeginTime.Value,
                    EndTime = dtpEndTime.Value,
                    data_status = cbbDataStatus.SelectedValue.ToInt32(),
                };

                var fields = GetSQLFields();

                // If every row is blank, where is an empty string; two filled rows give "a AND b".
                var where = string.Join(" AND ", fields);
                var deliveries = delService.Search(param, where).ToList();

                // Assigning a new list raises DataSourceChanged and DataBindingComplete, which
                // update the total and the red rows.
                this.gridView.DataSource = deliveries;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private IEnumerable<string> GetSQLFields()
        {
            var fields = new List<string>();
            // Blank clauses are dropped, and Union with the empty list removes duplicates, so two
            // rows producing the same clause add it only once.
            var conds = sqlConditions.Select(c => c.GetSQLString())
                                  .Where(s => !string.IsNullOrWhiteSpace(s));
            fields = fields.Union(conds).ToList();
            return fields;
        }

        /// <summary>
        /// 设定订单运输状态
        /// true为使用，false为未使用
        /// </summary>
        /// <param name="isUsed"></param>
        private void SetUsedStatus(bool isUsed)
        {
            try
            {
                // Acts on the current row only, even when several rows are selected; a count above
                // zero from the service means success, and the grid is then reloaded.
                DeliveryEntity order = gridView.CurrentRow?.DataBoundItem as DeliveryEntity;
                if (order != null)
                {
                    var id = order.id;
                    if (delService.SetUsedStatus(id, isUsed) > 0)
                    {
                        MessageBox.Show(id + "的运输状态设置成功！");
                        SearchGrid();
                    }
                    else
                    {
                        MessageBox.Show(id + "的运输状态设置失败！");
                    }
                }
                else
                {
                    MessageBox.Show("没有可操作的运单！");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("处理时发生异常：" + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// 判断是否是查询下拉字段，并设置查询值的输入方式
        /// </summary>
        /// <param name="field"></param>
        private void IsQueryCellField(object sender, string field)
        {
            // sender is the condition row whose field changed; the test order matters because
            // end_time appears in both arrays.
            SQLFieldCondition sqlAssembly = sender as SQLFieldCondition;
            if (selectFields.Contains(field))
            {
                //下拉字段是单选的，可以是任意字符串
                sqlAssembly.ValueType = SQLFieldCondition.ValueControlType.Select;
                // The drop-down is refilled from the service's distinct values for that field each
                // time the field changes.
                var tags = delService.GetFieldDistinct(field);
                sqlAssembly.SetValueDropDownList(1, tags);
            }
            else if (dateFields.Contains(field))
            {
                // 如果是查询日期类型的字段
                sqlAssembly.ValueType = SQLFieldCondition.ValueControlType.Date;
            }
            else
            {
                sqlAssembly.ValueType = SQLFieldCondition.ValueControlType.Text;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the context menu; child controls are disposed through the control
            // tree by base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: time pickers and status combo on the top rows of tlpQuery, the three
        /// condition rows below with FieldIndex -1 and FieldChanged wired to IsQueryCellField, and
        /// the grid with the context menu; btnSelect and tsmiSelect share SureSelectClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.cmsGrid = new ContextMenuStrip(this.components);
            this.tsmiSelect = new ToolStripMenuItem();
            this.tsSeparator = new ToolStripSeparator();
            this.tsmiSetUsed = new ToolStripMenuItem();
            this.tsmiSetUnUsed = new ToolStripMenuItem();
            this.tsmiFieldOption = new ToolStripMenuItem();
            this.tsmiDelete = new ToolStripMenuItem();
            this.cbbDataStatus = new ComboBox();
            this.btnSearch = new Button();
            this.lblDataStatus = new Label();
            this.lblTime = new Label();
            this.dtpBeginTime = new DateTimePicker();
            this.btnSelect = new Button();
            this.lblTo = new Label();
            this.dtpEndTime = new DateTimePicker();
            this.lblTotal = new ToolStripStatusLabel();
            this.statusStrip = new StatusStrip();
            this.tlpQuery = new TableLayoutPanel();
            this.sqlCondtion0 = new SQLFieldCondition();
            this.sqlCondtion1 = new SQLFieldCondition();
            this.sqlCondtion2 = new SQLFieldCondition();
            this.gridView = new DataGridView();
            this.panelTop = new Panel();
            this.cmsGrid.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.tlpQuery.SuspendLayout();
            ((ISupportInitialize)this.gridView).BeginInit();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmsGrid
            // 
            this.cmsGrid.Items.AddRange(new ToolStripItem[] { this.tsmiSelect, this.tsSeparator, this.tsmiSetUsed, this.tsmiSetUnUsed, this.tsmiFieldOption, this.tsmiDelete });
            this.cmsGrid.Name = "cmsGrid";
            this.cmsGrid.Size = new Size(141, 130);
            // 
            // tsmiSelect
            // 
            this.tsmiSelect.Font = new Font("Microsoft YaHei UI", 10.5F, FontStyle.Bold, GraphicsUnit.Point, 134);
            this.tsmiSelect.Name = "tsmiSelect";
            this.tsmiSelect.Size = new Size(140, 24);
            this.tsmiSelect.Text = "选择运单";
            this.tsmiSelect.Click += new EventHandler(this.SureSelectClick);
            // 
            // tsSeparator
            // 
            this.tsSeparator.Name = "tsSeparator";
            this.tsSeparator.Size = new Size(137, 6);
            // 
            // tsmiSetUsed
            // 
            this.tsmiSetUsed.Name = "tsmiSetUsed";
            this.tsmiSetUsed.Size = new Size(140, 24);
            this.tsmiSetUsed.Text = "设为已使用";
            this.tsmiSetUsed.Click += new EventHandler(this.SetUsedClick);
            // 
            // tsmiSetUnUsed
            // 
            this.tsmiSetUnUsed.Name = "tsmiSetUnUsed";
            this.tsmiSetUnUsed.Size = new Size(140, 24);
            this.tsmiSetUnUsed.Text = "设为未使用";
            this.tsmiSetUnUsed.Click += new EventHandler(this.SetUnUsedClick);
            // 
            // tsmiFieldOption
            // 
            this.tsmiFieldOption.Name = "tsmiFieldOption";
            this.tsmiFieldOption.Size = new Size(140, 24);
            this.tsmiFieldOption.Text = "字段设置";
            this.tsmiFieldOption.Click += new EventHandler(this.SetFieldOptionDataClick);
            // 
            // tsmiDelete
            // 
            this.tsmiDelete.Name = "tsmiDelete";
            this.tsmiDelete.Size = new Size(140, 24);
            this.tsmiDelete.Text = "删除运单";
            this.tsmiDelete.Click += new EventHandler(this.DeleteMenuItemOnClick);
            // 
            // cbbDataStatus
            // 
            this.cbbDataStatus.Anchor = AnchorStyles.Left;
            this.cbbDataStatus.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbbDataStatus.FormattingEnabled = true;
            this.cbbDataStatus.Location = new Point(74, 46);
            this.cbbDataStatus.Name = "data_status";
            this.cbbDataStatus.Size = new Size(214, 27);
            this.cbbDataStatus.TabIndex = 2;
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = AnchorStyles.Left;
            this.btnSearch.Font = new Font("微软雅黑", 12F);
            this.btnSearch.Location = new Point(589, 67);
            this.btnSearch.Name = "btnSearch";
            this.tlpQuery.SetRowSpan(this.btnSearch, 3);
            this.btnSearch.Size = new Size(93, 66);
            this.btnSearch.TabIndex = 4;
            this.btnSearch.Text = "查询";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new EventHandler(this.SearchButtonClick);
            // 
            // lblDataStatus
            // 
            this.lblDataStatus.Anchor = AnchorStyles.Right;
            this.lblDataStatus.AutoSize = true;
            this.lblDataStatus.Location = new Point(31, 50);
            this.lblDataStatus.Name = "lblDataStatus";
            this.lblDataStatus.Size = new Size(37, 20);
            this.lblDataStatus.TabIndex = 3;
            this.lblDataStatus.Text = "状态";
            // 
            // lblTime
            // 
            this.lblTime.Anchor = AnchorStyles.Right;
            this.lblTime.AutoSize = true;
            this.lblTime.Location = new Point(3, 10);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new Size(65, 20);
            this.lblTime.TabIndex = 8;
            this.lblTime.Text = "运单时间";
            // 
            // dtpBeginTime
            // 
            this.dtpBeginTime.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.dtpBeginTime.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpBeginTime.Format = DateTimePickerFormat.Custom;
            this.dtpBeginTime.Location = new Point(74, 7);
            this.dtpBeginTime.Name = "BeginTime";
            this.dtpBeginTime.Size = new Size(214, 25);
            this.dtpBeginTime.TabIndex = 9;
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = AnchorStyles.Left;
            this.btnSelect.Font = new Font("微软雅黑", 12F);
            this.btnSelect.Location = new Point(757, 67);
            this.btnSelect.Name = "btnSelect";
            this.tlpQuery.SetRowSpan(this.btnSelect, 3);
            this.btnSelect.Size = new Size(93, 66);
            this.btnSelect.TabIndex = 7;
            this.btnSelect.Text = "选择运单";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new EventHandler(this.SureSelectClick);
            // 
            // lblTo
            // 
            this.lblTo.Anchor = AnchorStyles.None;
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new Point(294, 10);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new Size(15, 20);
            this.lblTo.TabIndex = 10;
            this.lblTo.Text = "-";
            // 
            // dtpEndTime
            // 
            this.dtpEndTime.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.dtpEndTime.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpEndTime.Format = DateTimePickerFormat.Custom;
            this.dtpEndTime.Location = new Point(315, 7);
            this.dtpEndTime.Name = "EndTime";
            this.dtpEndTime.Size = new Size(268, 25);
            this.dtpEndTime.TabIndex = 11;
            // 
            // lblTotal
            // 
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new Size(32, 17);
            this.lblTotal.Text = "合计";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.lblTotal });
            this.statusStrip.Location = new Point(0, 490);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new Size(991, 22);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 5;
            this.statusStrip.Text = "statusStrip";
            // 
            // tlpQuery
            // 
            this.tlpQuery.ColumnCount = 7;
            this.tlpQuery.ColumnStyles.Add(new ColumnStyle());
            this.tlpQuery.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 220F));
            this.tlpQuery.ColumnStyles.Add(new ColumnStyle());
            this.tlpQuery.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 274F));
            this.tlpQuery.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 168F));
            this.tlpQuery.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 136F));
            this.tlpQuery.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8F));
            this.tlpQuery.Controls.Add(this.cbbDataStatus, 1, 1);
            this.tlpQuery.Controls.Add(this.btnSearch, 4, 1);
            this.tlpQuery.Controls.Add(this.lblDataStatus, 0, 1);
            this.tlpQuery.Controls.Add(this.lblTime, 0, 0);
            this.tlpQuery.Controls.Add(this.dtpBeginTime, 1, 0);
            this.tlpQuery.Controls.Add(this.btnSelect, 5, 1);
            this.tlpQuery.Controls.Add(this.lblTo, 2, 0);
            this.tlpQuery.Controls.Add(this.dtpEndTime, 3, 0);
            this.tlpQuery.Controls.Add(this.sqlCondtion0, 0, 2);
            this.tlpQuery.Controls.Add(this.sqlCondtion1, 0, 3);
            this.tlpQuery.Controls.Add(this.sqlCondtion2, 0, 4);
            this.tlpQuery.Dock = DockStyle.Fill;
            this.tlpQuery.Location = new Point(0, 0);
            this.tlpQuery.Name = "tlpQuery";
            this.tlpQuery.RowCount = 5;
            this.tlpQuery.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tlpQuery.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tlpQuery.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tlpQuery.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tlpQuery.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tlpQuery.Size = new Size(991, 201);
            this.tlpQuery.TabIndex = 10;
            // 
            // sqlCondtion0
            // 
            this.tlpQuery.SetColumnSpan(this.sqlCondtion0, 4);
            this.sqlCondtion0.FieldIndex = -1;
            this.sqlCondtion0.FieldItems = new Dictionary<string, string>();
            this.sqlCondtion0.Location = new Point(0, 80);
            this.sqlCondtion0.Margin = new Padding(0);
            this.sqlCondtion0.MinimumSize = new Size(533, 40);
            this.sqlCondtion0.Name = "sqlCondtion0";
            this.sqlCondtion0.OperatorIndex = 0;
            this.sqlCondtion0.Size = new Size(586, 40);
            this.sqlCondtion0.TabIndex = 12;
            this.sqlCondtion0.ValueType = SQLFieldCondition.ValueControlType.Select;
            this.sqlCondtion0.FieldChanged += new SQLFieldCondition.FieldChangedEventHandler(this.IsQueryCellField);
            // 
            // sqlCondtion1
            // 
            this.tlpQuery.SetColumnSpan(this.sqlCondtion1, 4);
            this.sqlCondtion1.FieldIndex = -1;
            this.sqlCondtion1.FieldItems = new Dictionary<string, string>();
            this.sqlCondtion1.Location = new Point(0, 120);
            this.sqlCondtion1.Margin = new Padding(0);
            this.sqlCondtion1.MinimumSize = new Size(533, 40);
            this.sqlCondtion1.Name = "sqlCondtion1";
            this.sqlCondtion1.OperatorIndex = 0;
            this.sqlCondtion1.Size = new Size(586, 40);
            this.sqlCondtion1.TabIndex = 13;
            this.sqlCondtion1.ValueType = SQLFieldCondition.ValueControlType.Select;
            this.sqlCondtion1.FieldChanged += new SQLFieldCondition.FieldChangedEventHandler(this.IsQueryCellField);
            // 
            // sqlCondtion2
            // 
            this.tlpQuery.SetColumnSpan(this.sqlCondtion2, 4);
            this.sqlCondtion2.FieldIndex = -1;
            this.sqlCondtion2.FieldItems = new Dictionary<string, string>();
            this.sqlCondtion2.Location = new Point(0, 160);
            this.sqlCondtion2.Margin = new Padding(0);
            this.sqlCondtion2.MinimumSize = new Size(533, 40);
            this.sqlCondtion2.Name = "sqlCondtion2";
            this.sqlCondtion2.OperatorIndex = 0;
            this.sqlCondtion2.Size = new Size(586, 40);
            this.sqlCondtion2.TabIndex = 14;
            this.sqlCondtion2.ValueType = SQLFieldCondition.ValueControlType.Select;
            this.sqlCondtion2.FieldChanged += new SQLFieldCondition.FieldChangedEventHandler(this.IsQueryCellField);
            // 
            // gridView
            // 
            this.gridView.AllowUserToAddRows = false;
            this.gridView.AllowUserToDeleteRows = false;
            this.gridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.gridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridView.ContextMenuStrip = this.cmsGrid;
            this.gridView.Dock = DockStyle.Fill;
            this.gridView.Location = new Point(0, 201);
            this.gridView.Name = "gridView";
            this.gridView.ReadOnly = true;
            this.gridView.RowTemplate.Height = 23;
            this.gridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridView.Size = new Size(991, 289);
            this.gridView.TabIndex = 4;
            this.gridView.DataSourceChanged += new EventHandler(this.GridView_DataSourceChanged);
            this.gridView.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.GridView_DataBindingComplete);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.tlpQuery);
            this.panelTop.Dock = DockStyle.Top;
            this.panelTop.Location = new Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new Size(991, 201);
            this.panelTop.TabIndex = 3;
            // 
            // FormDelivery
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(991, 512);
            this.Controls.Add(this.gridView);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.panelTop);
            this.Font = new Font("微软雅黑", 10F);
            this.Name = "FormDelivery";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "运单查询";
            this.Load += new EventHandler(this.FormDelivery_Load);
            this.Shown += new EventHandler(this.FormDelivery_Shown);
            this.cmsGrid.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.tlpQuery.ResumeLayout(false);
            this.tlpQuery.PerformLayout();
            ((ISupportInitialize)this.gridView).EndInit();
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
