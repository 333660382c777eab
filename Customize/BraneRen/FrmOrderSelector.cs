/*
 * Lets the user search MES load orders by date range, car number, document number, consigner,
 * consignee, material name and usage status, lists the matches in a read-only grid, and returns
 * the chosen one through SelectedOrder with DialogResult.OK. The constructor prepares the grid,
 * fills the status combo with default 0 and sets a seven-day date window; the first query runs
 * after the form is shown. Later queries come from the query button or follow a status change made
 * from the context menu. Each query rebinds the grid, which triggers column setup from field
 * options and red colouring of used rows. Confirming a choice re-reads the order through the BLL
 * and refuses any whose status is not 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity; // 添加添加实体类的命名空间引用

namespace Customize.BraneRen
{
    /// <summary>
    /// 荷载单(MesOrder)选择窗口
    /// </summary>
    public partial class FrmOrderSelector : Form
    {
        /// <summary>
        /// Set only in OnOKClick, after the order has been re-read and found unused; stays null if
        /// the dialog closes any other way.
        /// </summary>
        private MesOrderEntity selectedOrder;
        public MesOrderEntity SelectedOrder { get { return selectedOrder; } }
        private void SetSelectedOrder(MesOrderEntity value)
        {
            selectedOrder = value;
        }

        private DateTime now = DateTime.Now;
        /// <summary>
        /// carNum is written after InitComboBox, so the first query that OnShown posts already
        /// filters by this car number.
        /// </summary>
        public FrmOrderSelector(string carNum)
        {
            InitializeComponent();

            this.EscapeToQuit();
            this.ConfigSizeByIni();
            SkinHelper.Instance.SetSubSkin(this);

            InitOtherControl();
            InitComboBox();

            this.CarNumber = carNum;
        }

        #region Instance

        private MesOrderBLL BLL { get { return MesOrderBLL.Instance; } }

        private MultiLanguage ml
        {
            get
            {
                return MultiLanguage.Instance;
            }
        }

        private dalrira.XinNengYuan General
        {
            get
            {
                return dalrira.XinNengYuan.Instance;
            }
        }
        #endregion

        #region Method

        #region 对外部展示的功能

        /// <summary>
        /// Write-only: it fills the filter box, and the grid changes only on the next DoQuery.
        /// </summary>
        public string CarNumber { set { tbCarNumber.Text = value; } }

        /// <summary>
        /// Expects a key of the status dictionary built in InitComboBox: -1 all, 0 usable, 1 used.
        /// </summary>
        public int OrderStatus { set { cbStatus.SelectedValue = value; } }

        /// <summary>
        /// 根据车号查询并展示数据
        /// </summary>
        public void QueryDataForWeighing(string carNum)
        {
            // Only resets the filters and the date window; the grid keeps its current rows until
            // DoQuery runs.
            try
            {
                this.CarNumber = carNum;
                tbDocNumber.Clear();
                tbConsigner.Clear();
                tbConsignee.Clear();
                tbMaterialName.Clear();
                var today = DateTime.Today;
                dtpBegin.Value = today.AddDays(-7);
                dtpEnd.Value = today.AddDays(1).AddSeconds(-1);
            }
            catch(Exception ex)
            {
                TipHelper.ShowError(ex.Message);
            }
        }

        #endregion

        #region Event

        private void OnFormLoad(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 窗口显示后，延迟进行查询
        /// </summary>
        private void OnShown(object sender, EventArgs e)
        {
            // BeginInvoke posts DoQuery to the message queue, so the form finishes its first
            // display before the query runs.
            this.BeginInvoke(new Action(DoQuery));
        }

        private void DelayOperation(object sender = null, EventArgs e = null)
        {
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Runs on DataSourceChanged, so after every rebinding in DoQuery. Options are sorted by
        /// OrderInList and renumbered as i modulo the column count; e.g. with 5 columns and 7
        /// options the sixth and seventh get 0 and 1. Columns with no matching option keep their
        /// default visibility and position.
        /// </summary>
        private void InitDataGridView(object sender = null, EventArgs e = null)
        {
            try
            {
                var dg = dgvResult;
                int count = dg.Columns.Count;
                var options = FieldOptionBLL.Instance.GetOptions(BLL.TableName).OrderBy(c => c.OrderInList).ToArray();
                for(int i = 0; i < options.Length; i++)
                {
                    options[i].OrderInList = i % count;
                }

                // Only these two fields get the shared date-time display format.
                var dateFormat = new string[] { CanFields.tran_date, CanFields.submit_time };
                foreach(DataGridViewColumn col in dg.Columns)
                {
                    col.HeaderText = ml.TransWithPrefix(BLL.TableName, col.Name);
                    var opt = options.FirstOrDefault(c => c.FieldName == col.Name);
                    if(opt != null)
                    {
                        col.Visible = opt.IsShowInList;
                        col.DisplayIndex = opt.OrderInList;
                    }
                    if(dateFormat.Contains(col.Name)) col.DefaultCellStyle.Format = Keys.DateTimeFormat;
                }

                var rowCount = dgvResult.Rows?.Count ?? 0;
                this.stMain.Text = string.Format("查询到 {0} 条记录", rowCount);
            }
            catch(Exception ex)
            {
                TipHelper.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// data_status 1 means used, and those rows turn red; rows not bound to a MesOrderEntity
        /// give null and are left as they are. Errors here only go to the console.
        /// </summary>
        private void OnDataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            try
            {
                foreach(DataGridViewRow row in dgvResult.Rows)
                {
                    var entity = row.DataBoundItem as MesOrderEntity;
                    if(entity?.data_status == 1) row.DefaultCellStyle.ForeColor = Color.Red;
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Opens the detail view for the current row; the id passed is null when the row holds no
        /// MesOrderEntity.
        /// </summary>
        private void OnDataViewMouseDoubleClick(object sender, MouseEventArgs e)
        {
            var row = this.dgvResult.CurrentRow;
            if(row != null)
            {
                var entity = row.DataBoundItem as MesOrderEntity;
                FrmViewDetail.Show(row, entity?.id);
            }
        }

        /// <summary>
        /// Checks the grid's cached status first and, when that says unused, re-reads the order by
        /// id so a change made since the query is still caught; the fresh entity, not the grid
        /// copy, becomes SelectedOrder.
        /// </summary>
        private void OnOKClick(object sender, EventArgs e)
        {
            try
            {
                var order = dgvResult.CurrentRow?.DataBoundItem as MesOrderEntity;
                if(order != null)
                {
                    bool isError = order.data_status != 0;
                    if(!isError)//进一步验证
                    {
                        order = BLL.GetOrderById(order.id);
                        isError = order.data_status != 0;
                    }
                    if(isError)
                    {
                        TipHelper.ShowError("该荷载单已被使用");
                        return;
                    }
                    SetSelectedOrder(order);
                    // Setting DialogResult on a modally shown form already closes it.
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
                else
                {
                    TipHelper.ShowError("未选择有效荷载单");
                }
            }
            catch(Exception ex)
            {
                TipHelper.ShowError(ex.Message);
            }
        }

        private void OnQueryClick(object sender, EventArgs e)
        {
            DoQuery();
        }

        /// <summary>
        /// 设为使用
        /// </summary>
        private void OnSetUsedClick(object sender, EventArgs e)
        {
            SetUsedStatus(true);
        }

        /// <summary>
        /// 设为未使用
        /// </summary>
        private void OnSetUnusedClick(object sender, EventArgs e)
        {
            SetUsedStatus(false);
        }

        /// <summary>
        /// Opens the weigh list for the selected order, matching doc_id against document number and
        /// line number joined together; e.g. "A1" and "10" give doc_id='A110'. Single quotes are
        /// doubled so the value stays one string literal. Nothing happens when the document number
        /// is blank.
        /// </summary>
        private void OnShowDetailClick(object sender, EventArgs e)
        {
            var order = dgvResult.CurrentRow?.DataBoundItem as MesOrderEntity;
            string docNumber = order?.docNumber;
            string docLineNumber = order?.docLineNumber;
            if(!string.IsNullOrWhiteSpace(docNumber))
            {
                string title = "荷载单：" + docNumber + "；行项目：" + docLineNumber;
                string where = "doc_id='" + (docNumber + docLineNumber).Replace("'", "''") + "' ; ";
                General.IMain.ShowWeighList(title, where);
            }
        }

        private void OnClickSetFieldOption(object sender, EventArgs e)
        {
            General?.IMain?.ShowFieldOptionSetting(this.BLL.TableName);
        }

        #endregion

        #region Private

        /// <summary>
        /// Full-row selection makes CurrentRow the row that OK, detail and the status menu items
        /// act on.
        /// </summary>
        private void InitOtherControl()
        {
            var dg = dgvResult;
            dg.ReadOnly = true;
            dg.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dg.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dg.ShowRowNumberInHeader();
        }

        private void InitComboBox()
        {
            try
            {
                // The keys become cbStatus.SelectedValue and reach DoQuery as data_status, where
                // -1 stands for all statuses.
                var dicStatus = new Dictionary<int, string>
                {
                    { -1, "全部" },
                    { 0, "可用" },
                    { 1, "已使用" }
                };
                this.cbStatus.SetDataSource(dicStatus, true);
                this.cbStatus.SelectedValue = 0;

                var today = DateTime.Today;
                // End is today plus one day minus one second, i.e. 23:59:59 today, so the current
                // day is fully included; with begin at midnight seven days back, the window covers
                // eight calendar days.
                dtpBegin.Value = today.AddDays(-7);
                dtpEnd.Value = today.AddDays(1).AddSeconds(-1);
            }
            catch(Exception exp)
            {
                TipHelper.ShowError(exp.Message);
            }
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        private void DoQuery()
        {
            try
            {
                MesOrderQueryParam param = new MesOrderQueryParam()
                {
                    BeginTime = dtpBegin.Value,
                    EndTime = dtpEnd.Value,
                    carNumber = tbCarNumber.Text,
                    docNumber = tbDocNumber.Text,
                    consigner = tbConsigner.Text,
                    consignee = tbConsignee.Text,
                    materialName = tbMaterialName.Text,
                   data_status = cbStatus.SelectedValue.ToInt32()
                };

                // Assigning DataSource fires DataSourceChanged, which runs InitDataGridView, and
                // the finished binding then runs OnDataBindingComplete.
                var dt = BLL.SearchOrder(param).ToBindingCollection();
                this.dgvResult.DataSource = dt;
            }
            catch(Exception exp)
            {
                TipHelper.ShowError(exp.Message);
            }
            finally
            {
                this.now = DateTime.Now;
            }
        }
        /// <summary>
        /// 设置使用状态
        /// </summary>
        private void SetUsedStatus(bool used)
        {
            try
            {
                var row = this.dgvResult.CurrentRow;
                var entity = row?.DataBoundItem as MesOrderEntity;
                if(entity != null)
                {
                    string orderId = entity?.id;
                    // A count above zero is taken as success; the re-query then refreshes the rows
                    // and their red marking to show the new status.
                    if(BLL.SetUsedStatus(orderId, used) > 0)
                    {
                        TipHelper.ShowOk(orderId + " 设置使用状态成功");
                        DoQuery();
                    }
                    else TipHelper.ShowError(orderId + " 设置使用状态失败");
                }
                else TipHelper.ShowError("未选中数据"); ;
            }
            catch(Exception exp)
            {
                TipHelper.ShowError("设置使用状态失败，" + exp.Message);
            }
        }

        #endregion
        #endregion
    }
}
