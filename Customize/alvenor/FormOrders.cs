/*
 * Shows orders in a read-only grid that is filled from OrderBLL.Instance.Search, with a filter bar
 * for serial number, consignee, variety and status. Load shows the select button only when
 * IsSelector is true and then runs the first search, so IsSelector must be set before the form is
 * shown. Finish and select both read the current row's hidden KeyId through SelectedKey. Import
 * and finish run Search again after they succeed, so the grid shows the new state. In selector
 * mode the chosen key is left in KeyId and the form closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using Weighing;
using Weighing.Entity;

namespace Customize.alvenor
{
    /// <summary>
    /// 订单列表：按单号/收货单位/品种/状态查询最近 SearchDays 天的订单，可导入（JSON 文件）与结单；
    /// IsSelector 为真时双击或“选择”返回所选订单的 KeyId。
    /// </summary>
    public class FormOrders : Form
    {
        private readonly TextBox txtSerial = new TextBox();
        private readonly TextBox txtConsignee = new TextBox();
        private readonly TextBox txtVariety = new TextBox();
        private readonly ComboBox cbStatus = new ComboBox();
        private readonly Button btnSearch = new Button();
        private readonly Button btnImport = new Button();
        private readonly Button btnFinish = new Button();
        private readonly Button btnSelect = new Button();
        private readonly DataGridView dgv = new DataGridView();

        /// <summary>
        /// 选择模式：选中订单后以 DialogResult.OK 关闭
        /// </summary>
        public bool IsSelector { get; set; }

        /// <summary>
        /// 选中订单的主键
        /// </summary>
        public string KeyId { get; private set; }

        public FormOrders()
        {
            Text = "订单";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(980, 560);

            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
            cbStatus.DropDownStyle = ComboBoxStyle.DropDownList;
            cbStatus.Items.AddRange(new object[] { "不限", "未完成", "已完成" });
            // Index 1 ("未完成") is the default, so the first search on Load lists only unfinished
            // orders.
            cbStatus.SelectedIndex = 1;
            btnSearch.Text = "查询";
            btnImport.Text = "导入";
            btnFinish.Text = "结单";
            btnSelect.Text = "选择";
            top.Controls.AddRange(new Control[]
            {
                new Label { Text = "单号", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, txtSerial,
                new Label { Text = "收货单位", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, txtConsignee,
                new Label { Text = "品种", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, txtVariety,
                cbStatus, btnSearch, btnImport, btnFinish, btnSelect
            });

            dgv.Dock = DockStyle.Fill;
            dgv.ReadOnly = true;
            dgv.AllowUserToAddRows = false;
            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv.MultiSelect = false;
            // With auto generation off, only the columns added below appear. Each DataPropertyName
            // must match a column name in the DataTable returned by Search, or that column stays
            // blank.
            dgv.AutoGenerateColumns = false;
            // The KeyId column is hidden, but SelectedKey reads it by this name, so renaming or
            // removing it breaks both finish and select.
            AddColumn("KeyId", "KeyId", false);
            AddColumn("serial_number", "订单号");
            AddColumn("consignee", "收货单位");
            AddColumn("variety", "品种");
            AddColumn("order_quantity", "订单量");
            AddColumn("completed_quantity", "已完成量");
            AddColumn("surplus_quantity", "剩余量");
            AddColumn("statusText", "状态");
            AddColumn("end_time", "截止时间");
            AddColumn("create_time", "创建时间");

            // The grid is added before the bar so that the bar is docked first and the filling
            // grid takes only the area below it.
            Controls.Add(dgv);
            Controls.Add(top);

            btnSearch.Click += (s, e) => Search();
            btnImport.Click += (s, e) => Import();
            btnFinish.Click += (s, e) => Finish();
            btnSelect.Click += (s, e) => SelectOrder();
            // Double-click selects only in selector mode. RowIndex -1 is the header row and is
            // ignored.
            dgv.CellDoubleClick += (s, e) => { if (IsSelector && e.RowIndex >= 0) SelectOrder(); };
            Load += (s, e) =>
            {
                // This runs in Load rather than in the constructor because callers set IsSelector
                // after constructing the form.
                btnSelect.Visible = IsSelector;
                Search();
            };
        }

        private void AddColumn(string property, string header, bool visible = true)
        {
            dgv.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = property, HeaderText = header, Name = property, Visible = visible });
        }

        private string SelectedKey()
        {
            // An empty grid has no CurrentRow, and a cell can hold no value. Either case yields
            // null, which both callers treat as "nothing selected".
            return dgv.CurrentRow?.Cells["KeyId"].Value?.ToString();
        }

        private void Search()
        {
            // A SearchDays of zero or less falls back to 30. For example, with SearchDays 7 the
            // range starts at midnight seven days ago. EndTime is one day ahead so that every
            // record from today is included.
            var days = GongDianJu.Instance.SearchDays;
            var query = new QueryModel
            {
                serial_number = txtSerial.Text.Trim(),
                consignee = txtConsignee.Text.Trim(),
                variety = txtVariety.Text.Trim(),
                BeginTime = DateTime.Today.AddDays(-(days > 0 ? days : 30)),
                EndTime = DateTime.Now.AddDays(1)
            };
            // Index 0 ("不限") leaves the status unset, so orders of every status match. Otherwise
            // the index itself is the status code (1 unfinished, 2 finished), which is the same 2
            // that Finish writes.
            if (cbStatus.SelectedIndex > 0)
            {
                query.StatusText = cbStatus.Text;
                query.status = cbStatus.SelectedIndex;
            }
            // A null result is replaced by an empty table, so the grid is still bound and shows no
            // rows.
            dgv.DataSource = OrderBLL.Instance.Search(query) ?? new DataTable();
        }

        /// <summary>
        /// 从 JSON 文件（订单数组）导入，经 FormImport 确认后入库
        /// </summary>
        private void Import()
        {
            using (var dialog = new OpenFileDialog { Filter = "订单文件(*.json)|*.json" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    // A file containing only JSON null deserializes to null and is replaced by an
                    // empty list, so FormImport always receives a list. A read error or malformed
                    // JSON throws and is logged and shown below.
                    var list = JsonConvert.DeserializeObject<List<order_infoEntity>>(File.ReadAllText(dialog.FileName));
                    using (var form = new FormImport(list ?? new List<order_infoEntity>()))
                    {
                        // The grid is refreshed only when the import dialog confirms with OK.
                        if (form.ShowDialog(this) == DialogResult.OK)
                            Search();
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error("导入订单失败：" + ex.Message);
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// 把所选订单置为已完成（状态 2）
        /// </summary>
        private void Finish()
        {
            var key = SelectedKey();
            if (string.IsNullOrWhiteSpace(key))
                return;
            if (FormDialog.Show(this, "确定结束所选订单？", "结单") != DialogResult.Yes)
                return;
            // Search runs again only when SetStatus reports at least one changed row.
            if (OrderBLL.Instance.SetStatus(key, 2) > 0)
                Search();
        }

        private void SelectOrder()
        {
            var key = SelectedKey();
            if (string.IsNullOrWhiteSpace(key))
                return;
            // Setting DialogResult on a modal form closes it. The caller reads KeyId after
            // ShowDialog returns OK.
            KeyId = key;
            DialogResult = DialogResult.OK;
        }
    }
}
