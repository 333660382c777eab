/*
 * Manages one kind of preset record in a WinForms window. All records are loaded through a single
 * PresetInfoBLL into a cached list, and that list is cut into 50-row pages of plate and owner text
 * for the grid. The list is reloaded after adds, successful deletes, imports that insert rows and
 * successful edits. A search replaces the cached list with a filtered fresh read, so paging,
 * editing and deleting then act on the search result. Grid rows are matched back to records by
 * their plate and owner text, and the ID found that way is what delete and save use. Excel import
 * parses the first sheet on a worker thread, drops rows that already exist, then batch inserts the
 * rest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Weighing;
using Weighing.BLL;
using System.IO;
using Weighing.Entity;

namespace Customize.GarmeRenAIShiBieHuoWu
{
    /// <summary>
    /// Window for browsing, searching, editing, deleting and importing entries of the vehicle plate
    /// preset type, kept in memory in _table13DataList. Field1 holds the plate and Field2 the
    /// owner.
    /// </summary>
    public class VehicleDataManagementForm : Form
    {
        /// <summary>
        /// Every read and write in this form goes through this one instance, created for
        /// PresetType.VehiclePlateRecognitionData.
        /// </summary>
        private readonly PresetInfoBLL PresetInfoBLL = new PresetInfoBLL(PresetType.VehiclePlateRecognitionData);
        /// <summary>
        /// Built in InitContextMenuStrip and assigned to the grid, so it exists only after the Load
        /// handler has run.
        /// </summary>
        private ContextMenuStrip contextMenuStrip;
        /// <summary>
        /// Only disposed in Dispose when it is not null.
        /// </summary>
        private IContainer components;
        private TableLayoutPanel tableLayoutPanelMain;
        private TableLayoutPanel tableLayoutPanelButton;
        private Button buttonAdd;
        private Button buttonDelete;
        private Button buttonImport;
        private DataGridView dataGridViewVehicleData;
        private TableLayoutPanel tableLayoutPanelSelect;
        private TextBox textBoxSelectText;
        private ComboBox comboBoxSelectType;
        private Button buttonSelect;
        private Button buttonFrontPage;
        private Button buttonNextPage;
        /// <summary>
        /// Read-only box that InitStartDgvVehicleData sets to the current page number after each
        /// redraw.
        /// </summary>
        private TextBox textBoxNowPage;
        /// <summary>
        /// Holds either all records or the current search result; paging and the duplicate checks
        /// both work on this list.
        /// </summary>
        private List<PresetInfoEntity> _table13DataList = new List<PresetInfoEntity>();
        /// <summary>
        /// Page index shown in the grid, with 50 rows per page.
        /// </summary>
        private int _pageNumber = 1;// 从1开始
        /// <summary>
        /// Only builds the controls; columns, data and the context menu are set up later in the
        /// Load handler.
        /// </summary>
        public VehicleDataManagementForm()
        {
            InitializeComponent();

        }

        /// <summary>
        /// 初始化右键菜单
        /// </summary>
        private void InitContextMenuStrip()
        {
            // A new menu is created on each call and replaces whatever the grid held before.
            contextMenuStrip = new ContextMenuStrip();
            ToolStripMenuItem editMenuItem = new ToolStripMenuItem("修改");
            ToolStripMenuItem deleteMenuItem = new ToolStripMenuItem("删除");

            // Edit acts on exactly one selected row, while delete acts on all selected rows.
            editMenuItem.Click += EditMenuItem_Click;
            deleteMenuItem.Click += DeleteMenuItem_Click;

            contextMenuStrip.Items.AddRange(new ToolStripItem[] { editMenuItem, deleteMenuItem });
            // Right-clicking the grid opens this menu; the MouseDown handler first moves the
            // selection to the clicked row.
            dataGridViewVehicleData.ContextMenuStrip = contextMenuStrip;

            dataGridViewVehicleData.MouseDown += DataGridViewVehicleData_MouseDown;
        }

        /// <summary>
        /// 获取数据库表13数据
        /// </summary>
        public void GetTable13Data()
        {
            // Clear empties the old list object itself, so any other holder of that reference sees
            // it empty; the field then points to the new list returned by GetList.
            _table13DataList.Clear();
            _table13DataList = PresetInfoBLL.GetList();
        }

        /// <summary>
        /// 初始化DataGridView
        /// </summary>
        public void InitDgvVehicleData()
        {
            // Clearing first means a second call does not leave duplicate columns.
            dataGridViewVehicleData.Columns.Clear();
            dataGridViewVehicleData.AllowUserToAddRows = false;
            dataGridViewVehicleData.AllowUserToDeleteRows = false;
            dataGridViewVehicleData.ReadOnly = true;
            dataGridViewVehicleData.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewVehicleData.MultiSelect = true;
            // With AutoGenerateColumns off, only the two columns added below are shown, and each
            // is bound to a DgvVehicleDataItem property through its DataPropertyName.
            dataGridViewVehicleData.AutoGenerateColumns = false;
            // 添加列
            var plateNumberColumn = new DataGridViewTextBoxColumn
            {
                Name = nameof(DgvVehicleDataItem.VehicleNumber),
                HeaderText = "车牌号",
                DataPropertyName = nameof(DgvVehicleDataItem.VehicleNumber),
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
            };

            var customerColumn = new DataGridViewTextBoxColumn
            {
                Name = nameof(DgvVehicleDataItem.Customer),
                HeaderText = "车主姓名",
                DataPropertyName = nameof(DgvVehicleDataItem.Customer),
                AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
            };

            // The columns must exist before InitStartDgvVehicleData sets the DataSource, or the
            // bound properties would have no columns to fill.
            dataGridViewVehicleData.Columns.Add(plateNumberColumn);
            dataGridViewVehicleData.Columns.Add(customerColumn);

            GetTable13Data();
            InitStartDgvVehicleData();
        }

        /// <summary>
        /// 根据一页显示数量，初始化显示数据
        /// </summary>
        private void InitStartDgvVehicleData()
        {
            // Projection happens before paging, so null fields show as empty text; page 3 skips
            // 100 entries and shows entries 101 to 150.
            var dgvVehicleDataItems = _table13DataList
                .Select(e => new DgvVehicleDataItem
                {
                    VehicleNumber = e.Field1 ?? "",
                    Customer = e.Field2 ?? "",
                }
                )
                .Skip((_pageNumber - 1) * 50)
                .Take(50)
                .ToList();
            // Each redraw binds a new list of DgvVehicleDataItem, and the delete and edit handlers
            // read those objects back through DataBoundItem.
            dataGridViewVehicleData.DataSource = dgvVehicleDataItems;
            textBoxNowPage.Text = _pageNumber.ToString();
        }

        /// <summary>
        /// 从Excel文件中获取DataTable
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="isHaveHeader"></param>
        /// <returns></returns>
        private async Task<DataTable> TableGetFromExcelAsync(string filePath, bool isHaveHeader)
        {
            // Runs on a worker thread so a large workbook does not freeze the window while it is
            // parsed.
            return await Task.Run(() =>
            {
                // Stays null if opening or parsing the file throws, which is how the caller tells
                // a failed read from an empty one.
                DataTable newDt = null;
                IWorkbook workbook = null;
                ISheet sheet = null;

                try
                {
                    // The stream is disposed when the block ends, after the workbook has been
                    // fully read from it.
                    using (FileStream fs = File.OpenRead(filePath))
                    {
                        // 2007版本
                        if (Path.GetExtension(filePath).ToLower().Equals(".xlsx"))
                            workbook = new XSSFWorkbook(fs);
                        // 2003版本
                        else
                            workbook = new HSSFWorkbook(fs);

                        if (workbook != null)
                        {
                            // Only the first sheet is read; any other sheets in the workbook are
                            // ignored.
                            sheet = workbook.GetSheetAt(0); // 读取第一个sheet
                            // The table is created before any row check, so a sheet with no data
                            // rows yields an empty table rather than null.
                            newDt = new DataTable();

                            if (sheet != null)
                            {
                                // LastRowNum is the zero-based index of the last row, so a value
                                // of 0 means only the first row exists. With a header that leaves
                                // nothing to read.
                                var rowCount = sheet.LastRowNum;   // 最后一行的标号

                                if (rowCount > 0)
                                {
                                    // 都沿用一个索引，先拷贝第一行
                                    var firstRow = sheet.GetRow(0);
                                    // Every data row is read over the first row's cell span, so
                                    // cells beyond the first row's last cell are ignored.
                                    var (cellStart, cellEnd) = (firstRow.FirstCellNum, firstRow.LastCellNum);
                                    // Rows are read from rowStart through rowCount inclusive.
                                    int rowStart = 0;

                                    if (isHaveHeader)
                                    {
                                        // Row 0 is the header and is skipped, so data starts at
                                        // row 1.
                                        rowStart = 1;
                                        // With a header, one column is made per cell position in the
                                        // first row's span, named 字段1, 字段2 and so on. The import later
                                        // reads the 字段1 and 字段2 columns by name.
                                        newDt.Columns.AddRange(
                                            Enumerable
                                            .Range(1, cellEnd - cellStart)
                                            .Select(c => new DataColumn { ColumnName = $"字段{c}" })
                                            .ToArray()
                                        );
                                    }
                                    else
                                    {
                                        // Without a header, row 0 is read as data.
                                        newDt.Columns.AddRange(
                                            Enumerable
                                            .Range(1, cellEnd - cellStart + 1)
                                            .Select(c => new DataColumn { ColumnName = $"字段{c}" })
                                            .ToArray()
                                        );
                                    }

                                    // 写入数据
                                    for (int rowIndex = rowStart; rowIndex <= rowCount; rowIndex++)
                                    {
                                        // GetRow returns null for rows that hold no cells in the
                                        // file, and those rows add nothing to the table.
                                        IRow row = sheet.GetRow(rowIndex);
                                        // NewRow only gives a row with the table's schema; it
                                        // joins the table only when Rows.Add is called.
                                        DataRow dataRow = newDt.NewRow();

                                        if (row != null)
                                        {
                                            // Table column col reads sheet cell col + cellStart.
                                            // For example, if the first row uses cells B to D,
                                            // FirstCellNum is 1 and LastCellNum is 4, giving three
                                            // columns that read cells 1, 2 and 3.
                                            for (int col = 0; col < cellEnd - cellStart; col++)
                                            {
                                                // A cell that was never written comes back as null
                                                // and is stored as empty text.
                                                ICell cell = row.GetCell(col + cellStart);
                                                if (cell is null)
                                                {
                                                    dataRow[col] = string.Empty;
                                                    continue;
                                                }

                                                // A local copy of the type is used so a formula cell
                                                // can be switched to its cached result type without
                                                // touching the cell.
                                                var cellType = cell.CellType;
                                                // A formula cell is read by its cached result type;
                                                // if that cannot be read, the cell is treated as a
                                                // string.
                                                if (cellType == CellType.Formula)
                                                {
                                                    try
                                                    {
                                                        // Reads the type of the value Excel last computed,
                                                        // so the formula text itself is never stored.
                                                        cellType = cell.CachedFormulaResultType;
                                                    }
                                                    catch (InvalidOperationException)
                                                    {
                                                        // 无法获取公式结果类型时按字符串处理
                                                        try
                                                        {
                                                            cellType = CellType.String;
                                                        }
                                                        catch
                                                        {
                                                            cellType = CellType.String;
                                                        }
                                                    }
                                                }

                                                // Each branch stores a value of a different .NET
                                                // type in the same column; DataColumns made without
                                                // a DataType hold strings, so these values are
                                                // turned into text when stored.
                                                switch (cellType)
                                                {
                                                    case CellType.Blank:
                                                        // Blank and error cells both become empty text,
                                                        // which also counts as empty in the all-empty row
                                                        // check below.
                                                        dataRow[col] = string.Empty;
                                                        break;
                                                    case CellType.Numeric:
                                                        // Numeric cells with these display formats are
                                                        // stored as dates, and all others as plain numbers.
                                                        switch (cell.CellStyle.DataFormat)
                                                        {
                                                            case 14:
                                                            case 31:
                                                            case 57:
                                                            case 58:
                                                                // 日期
                                                                dataRow[col] = cell.DateCellValue;
                                                                break;
                                                            default:
                                                                dataRow[col] = cell.NumericCellValue;
                                                                break;
                                                        }
                                                        break;
                                                    case CellType.String:
                                                        // StringCellValue is also what the default branch
                                                        // uses for any type not listed.
                                                        dataRow[col] = cell.StringCellValue;
                                                        break;
                                                    case CellType.Boolean:
                                                        dataRow[col] = cell.BooleanCellValue;
                                                        break;
                                                    case CellType.Error:
                                                        dataRow[col] = string.Empty;
                                                        break;
                                                    default:
                                                        dataRow[col] = cell.StringCellValue;
                                                        break;
                                                }
                                            }

                                            // 有数据时写入,字段不能全为空
                                            if (!string.IsNullOrWhiteSpace(string.Join(string.Empty,
                                                    dataRow.ItemArray.Select(obj => obj.ToString()))))
                                            {
                                                // Rows whose values all print as blank are dropped.
                                                // For example, a row of three blank cells joins to
                                                // "" and is never added, while a row holding only 0
                                                // joins to "0" and is kept.
                                                newDt.Rows.Add(dataRow);
                                            }
                                        }
                                    }
                                }
                            }

                            // Returns from inside the using block; the stream is still disposed on
                            // the way out.
                            return newDt;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A read error is shown to the user and the method returns whatever table was
                    // built so far, or null if none was.
                    MessageBox.Show(ex.Message);
                }

                // Reached after a caught exception, or when the workbook was null.
                return newDt;
            });
        }

        /// <summary>
        /// 批量导入数据到数据库
        /// </summary>
        /// <param name="dataTable"></param>
        /// <returns></returns>
        private async Task<int> BatchImportVehicleDataAsync(DataTable dataTable)
        {
            // The duplicate check reads the current records from the database when the import
            // starts.
            return await Task.Run(() =>
            {
                // Holds the records accepted so far in this import; they are checked against later
                // rows so repeats within the same file are dropped.
                List<PresetInfoEntity> presetInfoEntities = new List<PresetInfoEntity>();
                // A single read of every stored record for this preset type serves as the set that
                // each row is compared against.
                List<PresetInfoEntity> existingEntities = PresetInfoBLL.GetList();

                foreach (DataRow dataRow in dataTable.Rows)
                {
                    // Reads the first two columns by the names TableGetFromExcelAsync gives them;
                    // a sheet with fewer than two columns makes this throw, and buttonImport_Click
                    // shows that error. Empty cells give "" through ToString, and number or date
                    // cells give their text form.
                    var item = new PresetInfoEntity
                    {
                        Field1 = dataRow["字段1"].ToString(),
                        Field2 = dataRow["字段2"].ToString()
                    };

                    // 查询数据库中的数据，
                    // 相同则跳过
                    if (existingEntities.Any(e => e.Field1 is not null && e.Field1.Equals(item.Field1)
                                                                           && e.Field2 is not null &&
                                                                           e.Field2.Equals(item.Field2))
                             || presetInfoEntities.Any(e => e.Field1 is not null && e.Field1.Equals(item.Field1)
                                                                                  && e.Field2 is not null &&
                                                                                  e.Field2.Equals(item.Field2)))
                    {
                        // A row is skipped only when both fields match an existing or
                        // already-accepted record by exact, case-sensitive comparison. For
                        // example, if the file holds the pair (A, B) twice and the database has
                        // neither, the first is kept and the second is skipped.
                        continue;
                    }

                    // Only unique, new pairs reach the batch insert.
                    presetInfoEntities.Add(item);
                }

                // 批量导入
                var importNumber = PresetInfoBLL.BatchInsertData(presetInfoEntities);

                // The count returned by BatchInsertData is what the import button reports to the
                // user.
                return importNumber;
            });
        }

        /// <summary>
        /// 添加按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // The list is reloaded before the add dialog opens so the dialog checks against
            // current data.
            GetTable13Data();

            using AddVehicleForm addVehicleForm = new(_table13DataList) { StartPosition = FormStartPosition.CenterScreen };
            // The grid is only redrawn if the dialog closes with OK; a cancel leaves the list and
            // grid as they were.
            if (addVehicleForm.ShowDialog(this) == DialogResult.OK)
            {
                // A successful add reloads and redraws the current page; the page number is left
                // as it was.
                GetTable13Data();
                InitStartDgvVehicleData();
            }
        }

        /// <summary>
        /// 删除按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Guards against calling delete with nothing selected, since the confirmation and
            // counts below assume at least one row.
            if (dataGridViewVehicleData.SelectedRows.Count == 0)
            {
                // This warning is shown before any confirmation, so nothing is deleted.
                MessageBox.Show("请先选中需要删除的记录！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            
            // Records are collected first and deleted afterwards, so the deletes cannot change the
            // selection while it is being read.
            int selectedCount = dataGridViewVehicleData.SelectedRows.Count;
            
            // 添加确认对话框
            var confirmResult = MessageBox.Show(
                selectedCount == 1 ? "确定要删除选中的记录吗？" : $"确定要删除选中的 {selectedCount} 条记录吗？",
                "确认删除",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            // Any answer other than Yes, including closing the box, cancels without deleting.
            if (confirmResult != DialogResult.Yes)
            {
                return;
            }

            try
            {
                // These counters and the failure list build the summary message shown once all
                // deletes have been tried.
                int successCount = 0;
                int failCount = 0;
                List<string> failedRecords = new List<string>();

                // 保存要删除的记录信息
                List<(string PlateNumber, string CarOwner, int Id)> recordsToDelete = new();
                
                // 先收集要删除的信息
                foreach (DataGridViewRow selectedRow in dataGridViewVehicleData.SelectedRows)
                {
                    // Each grid row is bound to a DgvVehicleDataItem from the current page's list,
                    // so this cast gives back its plate and owner text.
                    var dataItem = selectedRow.DataBoundItem as DgvVehicleDataItem;
                    // A row without a bound item is skipped and counts as neither success nor
                    // failure.
                    if (dataItem == null) continue;

                    // 找到对应的实体
                    var dbRecord = _table13DataList.FirstOrDefault(e =>
                        e.Field1 == dataItem.VehicleNumber && 
                        e.Field2 == dataItem.Customer);

                    // Selected rows with no matching cached record are left out silently, so they
                    // add nothing to either count.
                    if (dbRecord != null)
                    {
                        // The ID comes from the first cached record whose plate and owner match
                        // the row's text.
                        recordsToDelete.Add((dataItem.VehicleNumber, dataItem.Customer, dbRecord.ID));
                    }
                }

                // 然后删除
                foreach (var (plateNumber, carOwner, id) in recordsToDelete)
                {
                    try
                    {
                        // Each record is deleted on its own, so one failure is counted and
                        // reported without stopping the others.
                        if (PresetInfoBLL.Delete(id) > 0)
                        {
                            // Only a positive result from Delete counts as a success.
                            successCount++;
                        }
                        else
                        {
                            failCount++;
                            failedRecords.Add($"车牌号：{plateNumber}，车主姓名：{carOwner}");
                        }
                    }
                    catch (Exception ex)
                    {
                        failCount++;
                        // The error text is added to that record's line so the summary shows why
                        // each delete failed.
                        failedRecords.Add($"车牌号：{plateNumber}，车主姓名：{carOwner}——错误：{ex.Message}");
                    }
                }

                // For example, 3 selected rows with 2 successes and 1 failure give two count
                // lines, then a list of the failed plates and owners, shown under the 部分删除成功
                // title.
                string resultMessage = string.Empty;
                if (successCount > 0)
                {
                    resultMessage += $"成功删除了 {successCount} 条记录。";
                }

                if (failCount > 0)
                {
                    // The newline is added only when a success line already exists, so a message
                    // with only failures does not start with a blank line.
                    if (!string.IsNullOrEmpty(resultMessage))
                    {
                        resultMessage += "\n";
                    }

                    resultMessage += $"有 {failCount} 条记录删除失败。";

                    if (failedRecords.Count > 0)
                    {
                        resultMessage += "\n失败的记录：\n" + string.Join("\n", failedRecords);
                    }
                }

                // The grid is only reloaded when at least one delete succeeded; if all failed, the
                // data on screen is left as it was.
                if (successCount > 0)
                {
                    if (failCount == 0)
                    {
                        // Shown with the information icon when every collected record was deleted.
                        MessageBox.Show(resultMessage, "删除成功", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(resultMessage, "部分删除成功", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // 刷新数据
                    GetTable13Data();
                    InitStartDgvVehicleData();
                }
                else
                {
                    // Also reached when no selected row matched a cached record; both counts are
                    // then zero and the message is empty.
                    MessageBox.Show(resultMessage, "删除失败", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception exception)
            {
                // Catches errors outside the per-record try, such as while reading the selected
                // rows.
                MessageBox.Show($"删除过程中发生错误：{exception.Message}", 
                    "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 导入按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void buttonImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();

                // The extension picks the parser: .xlsx files go to XSSFWorkbook, and anything
                // else goes to HSSFWorkbook.
                openFileDialog.Filter =
                    "支持的文件|*.xlsx;*.xls";

                string path = string.Empty;
                // Cancelling the file dialog skips everything and goes straight to the finally
                // block.
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    path = openFileDialog.FileName;
                    // A file dialog that returns OK always gives a path, but an empty one is still
                    // caught here before any reading starts.
                    if (string.IsNullOrEmpty(path))
                    {
                        MessageBox.Show("未选择文件！");
                        return;
                    }

                    // The button is disabled during the import so it cannot be started twice; the
                    // finally block always turns it back on.
                    buttonImport.Enabled = false;
                    // The button text tells the user which stage is running, first reading and
                    // then importing.
                    buttonImport.Text = "正在读取文件";

                    // Passing true makes the first sheet row the header, so data is read from the
                    // second row on.
                    var dataTable = await TableGetFromExcelAsync(path, true);

                    // A null table means the read failed, and that error has already been shown to
                    // the user.
                    if (dataTable is null)
                    {
                        MessageBox.Show("未读取到数据！");
                        return;
                    }

                    // Also covers a sheet that has only a header row, or only blank rows.
                    if (dataTable.Rows.Count == 0)
                    {
                        MessageBox.Show("数据量为零！");
                        return;
                    }

                    // The import stage reads the database once and then inserts all new rows in
                    // one batch call.
                    buttonImport.Text = "正在导入数据";

                    // 导入数据
                    var importNumber = await BatchImportVehicleDataAsync(dataTable);
                    
                    // The count is shown even when it is zero, for example when every row was a
                    // duplicate.
                    MessageBox.Show($"成功导入{importNumber}条数据！");
                    // The grid is refreshed only when rows were actually inserted.
                    if (importNumber > 0)
                    {
                        GetTable13Data();
                        InitStartDgvVehicleData();
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors thrown inside either worker task come back through await and are shown
                // here under the 导入失败 title.
                MessageBox.Show(exception.Message, "导入失败");
            }
            finally
            {
                // The button is turned back on and its label restored on every exit, including the
                // early returns above.
                buttonImport.Enabled = true;
                buttonImport.Text = "导入数据";
            }
        }

        /// <summary>
        /// 查询按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSelect_Click(object sender, EventArgs e)
        {
            // Leading and trailing spaces are removed, so a search box with only spaces counts as
            // empty.
            var selectText = textBoxSelectText.Text.Trim();
            // The null-conditional keeps this from throwing when no item is selected.
            var selectType = comboBoxSelectType.SelectedItem?.ToString();
            
            // 如果搜索框为空，显示全部数据
            if (string.IsNullOrEmpty(selectText) || string.IsNullOrEmpty(selectType))
            {
                // An empty search reloads every record but keeps the current page number.
                GetTable13Data();
                InitStartDgvVehicleData();
                return;
            }

            // Each new search starts again from the first page.
            _pageNumber = 1;

            // Matches the two item strings in the combo box exactly; any other value changes
            // nothing but the page reset above.
            switch (selectType)
            {
                case "车牌号":
                    // Matching is a case-sensitive substring test against a fresh read from the
                    // database, and the filtered result replaces the cached list.
                    _table13DataList = PresetInfoBLL.GetList().Where(e => 
                        e.Field1 is not null && e.Field1.Contains(selectText)).ToList();
                    break;
                case "车主姓名":
                    _table13DataList = PresetInfoBLL.GetList().Where(e => 
                        e.Field2 is not null && e.Field2.Contains(selectText)).ToList();
                    break;
            }

            InitStartDgvVehicleData();
        }

        /// <summary>
        /// 前一页按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonFrontPage_Click(object sender, EventArgs e)
        {
            // The page never goes below 1, so a click on page 1 does nothing.
            if (_pageNumber > 1)
            {
                _pageNumber--;
                InitStartDgvVehicleData();
            }
        }

        /// <summary>
        /// 后一页按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonNextPage_Click(object sender, EventArgs e)
        {
            // Page count rounds up: 101 entries give 3 pages, and an empty list gives 0, so the
            // next-page button does nothing.
            var pageCount = (int)Math.Ceiling(_table13DataList.Count / (double)50);

            if (_pageNumber < pageCount)
            {
                _pageNumber++;
                InitStartDgvVehicleData();
            }
        }

        /// <summary>
        /// 修改菜单项点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditMenuItem_Click(object? sender, EventArgs e)
        {
            // Editing works on exactly one selected row; with none or several selected, nothing
            // happens.
            if (dataGridViewVehicleData.SelectedRows.Count != 1)
            {
                return;
            }

            // The selection count check above makes index 0 the only selected row.
            var selectedRow = dataGridViewVehicleData.SelectedRows[0];

            var vehicleDataItem = selectedRow.DataBoundItem as DgvVehicleDataItem;

            if (vehicleDataItem is null)
            {
                return;
            }

            // The old pair is kept to find the record to update and to leave it out of the
            // duplicate check.
            var (oldPlateNumber, oldCustomer) = (vehicleDataItem.VehicleNumber, vehicleDataItem.Customer);

            // A small dialog is built in code, each time the menu item is used, with fixed
            // positions for its controls.
            var form = new Form
            {
                Text = "修改车辆数据",
                Width = 300,
                Height = 200,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterParent
            };

            var textBoxPlateNumber = new TextBox { Left = 100, Top = 20, Width = 150, Text = oldPlateNumber };
            var textBoxCarOwner = new TextBox { Left = 100, Top = 60, Width = 150, Text = oldCustomer };
            var labelPlateNumber = new Label { Left = 20, Top = 25, Text = "车牌号:" };
            var labelCarOwner = new Label { Left = 20, Top = 65, Text = "车主姓名:" };
            // Setting DialogResult on each button closes the dialog with that result, with no
            // click handler needed.
            var buttonConfirm = new Button { Text = "确认", Left = 60, Width = 80, Top = 110, DialogResult = DialogResult.OK };
            var buttonCancel = new Button { Text = "取消", Left = 150, Width = 80, Top = 110, DialogResult = DialogResult.Cancel };

            form.Controls.AddRange(new Control[] { textBoxPlateNumber, textBoxCarOwner, labelPlateNumber, labelCarOwner, buttonConfirm, buttonCancel });
            // Enter confirms and Escape cancels.
            form.AcceptButton = buttonConfirm;
            form.CancelButton = buttonCancel;

            if (form.ShowDialog() == DialogResult.OK)
            {
                // Both values are trimmed before checking, so text made only of spaces is rejected
                // as empty.
                var (newPlateNumber, newCarOwner) = (textBoxPlateNumber.Text.Trim(), textBoxCarOwner.Text.Trim());

                // Both fields are required; an empty field shows a message and nothing is saved.
                if (string.IsNullOrWhiteSpace(newPlateNumber) || string.IsNullOrWhiteSpace(newCarOwner))
                {
                    MessageBox.Show("车牌号和车主姓名不能为空！");
                    return;
                }

                // 判断新的数据是否已经存在
                if (_table13DataList.Any(e => e.Field1 == newPlateNumber
                                              && e.Field2 == newCarOwner
                                              && !(e.Field1 == oldPlateNumber && e.Field2 == oldCustomer)))
                {
                    MessageBox.Show("该车牌号和车主已存在！");
                    return;
                }

                // 更新数据库
                var entity = _table13DataList.FirstOrDefault(e =>
                                         e.Field1 == oldPlateNumber
                                         && e.Field2 == oldCustomer);

                // If no cached record matches the old pair, the dialog closes without any message
                // and nothing is saved.
                if (entity is not null)
                {
                    entity.Field1 = newPlateNumber;
                    entity.Field2 = newCarOwner;
                    // Records the edit time in the same text format as other date strings here.
                    entity.Field11 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    // Saves the changed entity, matching the stored row by the ID parameter.
                    var result = PresetInfoBLL.Save(
                        entity,
                        "ID = @ID",
                        entity.ID,
                        true);
                    // Only a positive result from Save counts as success; the list is reloaded
                    // before the search runs again.
                    if (result > 0)
                    {
                        MessageBox.Show("修改成功！");
                        // The reload comes before the search so the search result reflects the
                        // saved change.
                        GetTable13Data();
                        // Reruns the search so the grid keeps showing the current filter after an
                        // edit instead of the whole list.
                        buttonSelect_Click(sender, e);
                    }
                    else
                    {
                        // Shown when Save returns zero or less.
                        MessageBox.Show("修改失败！");
                    }
                }
            }
        }

        /// <summary>
        /// 删除菜单项点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteMenuItem_Click(object? sender, EventArgs e)
        {
            // Uses the delete button's handler, so the right-click delete has the same
            // confirmation, counts and refresh.
            buttonDelete_Click(sender, e);
        }

        /// <summary>
        /// 表格鼠标按下事件，右键时选中当前行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridViewVehicleData_MouseDown(object? sender, MouseEventArgs e)
        {
            // A right click selects only the row under the cursor, so the context menu acts on
            // that row and not on an older selection.
            if (e.Button == MouseButtons.Right)
            {
                // Converts the mouse position into a grid cell, giving its row index or -1.
                var hitTestInfo = dataGridViewVehicleData.HitTest(e.X, e.Y);
                // A negative index means the click hit the header or empty space, and the
                // selection is left as it is.
                if (hitTestInfo.RowIndex >= 0)
                {
                    // Clearing first makes sure only the clicked row stays selected, even when
                    // several rows were selected.
                    dataGridViewVehicleData.ClearSelection();
                    // Makes the clicked row the one the context menu's edit and delete act on.
                    dataGridViewVehicleData.Rows[hitTestInfo.RowIndex].Selected = true;
                }
            }
        }


        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VehicleDataManagementForm_Load(object sender, EventArgs e)
        {
            // InitDgvVehicleData also loads the list, so the data is fetched twice when the form
            // opens.
            GetTable13Data();
            // Builds the columns and draws the first page; the context menu is wired up after
            // this.
            InitDgvVehicleData();

            // 在窗体加载时初始化右键菜单
            InitContextMenuStrip();

            // Index 1 is 车牌号 in the combo box items, so searches use the plate number by default.
            comboBoxSelectType.SelectedIndex = 1;
        }

        /// <summary>
        /// Standard form disposal: the components container is disposed when it exists, then the
        /// base class disposes the form and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. A main panel splits the height 10 and 90 percent between a toolbar
        /// and the grid. The toolbar has add, delete, import and a search strip. The search strip
        /// holds the search type box, search text, search button, previous and next page buttons
        /// and the page box. The combo box items are added in the order that makes index 1 the
        /// plate search.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.tableLayoutPanelButton = new TableLayoutPanel();
            this.buttonAdd = new Button();
            this.buttonDelete = new Button();
            this.buttonImport = new Button();
            this.tableLayoutPanelSelect = new TableLayoutPanel();
            this.textBoxNowPage = new TextBox();
            this.buttonNextPage = new Button();
            this.buttonFrontPage = new Button();
            this.textBoxSelectText = new TextBox();
            this.comboBoxSelectType = new ComboBox();
            this.buttonSelect = new Button();
            this.dataGridViewVehicleData = new DataGridView();
            this.tableLayoutPanelMain.SuspendLayout();
            this.tableLayoutPanelButton.SuspendLayout();
            this.tableLayoutPanelSelect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVehicleData)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanelMain
            // 
            this.tableLayoutPanelMain.ColumnCount = 1;
            this.tableLayoutPanelMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanelButton, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.dataGridViewVehicleData, 0, 1);
            this.tableLayoutPanelMain.Dock = DockStyle.Fill;
            this.tableLayoutPanelMain.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 2;
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 10F));
            this.tableLayoutPanelMain.RowStyles.Add(new RowStyle(SizeType.Percent, 90F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(1090, 643);
            this.tableLayoutPanelMain.TabIndex = 0;
            // 
            // tableLayoutPanelButton
            // 
            this.tableLayoutPanelButton.ColumnCount = 5;
            this.tableLayoutPanelButton.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            this.tableLayoutPanelButton.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            this.tableLayoutPanelButton.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120F));
            this.tableLayoutPanelButton.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 602F));
            this.tableLayoutPanelButton.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 122F));
            this.tableLayoutPanelButton.Controls.Add(this.buttonImport, 2, 0);
            this.tableLayoutPanelButton.Controls.Add(this.buttonDelete, 1, 0);
            this.tableLayoutPanelButton.Controls.Add(this.buttonAdd, 0, 0);
            this.tableLayoutPanelButton.Controls.Add(this.tableLayoutPanelSelect, 3, 0);
            this.tableLayoutPanelButton.Dock = DockStyle.Fill;
            this.tableLayoutPanelButton.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanelButton.Name = "tableLayoutPanelButton";
            this.tableLayoutPanelButton.RowCount = 1;
            this.tableLayoutPanelButton.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelButton.Size = new System.Drawing.Size(1084, 58);
            this.tableLayoutPanelButton.TabIndex = 0;
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonAdd.Location = new System.Drawing.Point(16, 8);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(88, 41);
            this.buttonAdd.TabIndex = 0;
            this.buttonAdd.Text = "添加";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += buttonAdd_Click;
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonDelete.Location = new System.Drawing.Point(136, 8);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(88, 41);
            this.buttonDelete.TabIndex = 1;
            this.buttonDelete.Text = "删除";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += buttonDelete_Click;
            // 
            // buttonImport
            // 
            this.buttonImport.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonImport.Location = new System.Drawing.Point(256, 8);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(88, 41);
            this.buttonImport.TabIndex = 2;
            this.buttonImport.Text = "导入数据";
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += buttonImport_Click;
            // 
            // tableLayoutPanelSelect
            // 
            this.tableLayoutPanelSelect.ColumnCount = 7;
            this.tableLayoutPanelSelect.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            this.tableLayoutPanelSelect.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
            this.tableLayoutPanelSelect.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80F));
            this.tableLayoutPanelSelect.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 70F));
            this.tableLayoutPanelSelect.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 70F));
            this.tableLayoutPanelSelect.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
            this.tableLayoutPanelSelect.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 96F));
            this.tableLayoutPanelSelect.Controls.Add(this.textBoxNowPage, 5, 0);
            this.tableLayoutPanelSelect.Controls.Add(this.buttonNextPage, 4, 0);
            this.tableLayoutPanelSelect.Controls.Add(this.buttonFrontPage, 3, 0);
            this.tableLayoutPanelSelect.Controls.Add(this.textBoxSelectText, 1, 0);
            this.tableLayoutPanelSelect.Controls.Add(this.comboBoxSelectType, 0, 0);
            this.tableLayoutPanelSelect.Controls.Add(this.buttonSelect, 2, 0);
            this.tableLayoutPanelSelect.Dock = DockStyle.Fill;
            this.tableLayoutPanelSelect.Location = new System.Drawing.Point(363, 3);
            this.tableLayoutPanelSelect.Name = "tableLayoutPanelSelect";
            this.tableLayoutPanelSelect.RowCount = 1;
            this.tableLayoutPanelSelect.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanelSelect.Size = new System.Drawing.Size(596, 52);
            this.tableLayoutPanelSelect.TabIndex = 3;
            // 
            // textBoxNowPage
            // 
            this.textBoxNowPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxNowPage.Location = new System.Drawing.Point(453, 14);
            this.textBoxNowPage.Name = "textBoxNowPage";
            this.textBoxNowPage.ReadOnly = true;
            this.textBoxNowPage.Size = new System.Drawing.Size(44, 23);
            this.textBoxNowPage.TabIndex = 5;
            // 
            // buttonNextPage
            // 
            this.buttonNextPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNextPage.Location = new System.Drawing.Point(383, 14);
            this.buttonNextPage.Name = "buttonNextPage";
            this.buttonNextPage.Size = new System.Drawing.Size(64, 23);
            this.buttonNextPage.TabIndex = 4;
            this.buttonNextPage.Text = "下一页";
            this.buttonNextPage.UseVisualStyleBackColor = true;
            this.buttonNextPage.Click += buttonNextPage_Click;
            // 
            // buttonFrontPage
            // 
            this.buttonFrontPage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFrontPage.Location = new System.Drawing.Point(313, 14);
            this.buttonFrontPage.Name = "buttonFrontPage";
            this.buttonFrontPage.Size = new System.Drawing.Size(64, 23);
            this.buttonFrontPage.TabIndex = 3;
            this.buttonFrontPage.Text = "上一页";
            this.buttonFrontPage.UseVisualStyleBackColor = true;
            this.buttonFrontPage.Click += buttonFrontPage_Click;
            // 
            // textBoxSelectText
            // 
            this.textBoxSelectText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSelectText.Location = new System.Drawing.Point(83, 14);
            this.textBoxSelectText.Name = "textBoxSelectText";
            this.textBoxSelectText.Size = new System.Drawing.Size(144, 23);
            this.textBoxSelectText.TabIndex = 0;
            // 
            // comboBoxSelectType
            // 
            this.comboBoxSelectType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxSelectType.FormattingEnabled = true;
            this.comboBoxSelectType.Items.AddRange(new object[] {
            "车主姓名",
            "车牌号"});
            this.comboBoxSelectType.Location = new System.Drawing.Point(3, 16);
            this.comboBoxSelectType.Name = "comboBoxSelectType";
            this.comboBoxSelectType.Size = new System.Drawing.Size(74, 25);
            this.comboBoxSelectType.TabIndex = 1;
            // 
            // buttonSelect
            // 
            this.buttonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelect.Location = new System.Drawing.Point(233, 14);
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.Size = new System.Drawing.Size(74, 23);
            this.buttonSelect.TabIndex = 2;
            this.buttonSelect.Text = "搜索";
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += buttonSelect_Click;
            // 
            // dataGridViewVehicleData
            // 
            this.dataGridViewVehicleData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewVehicleData.Dock = DockStyle.Fill;
            this.dataGridViewVehicleData.Location = new System.Drawing.Point(3, 67);
            this.dataGridViewVehicleData.Name = "dataGridViewVehicleData";
            this.dataGridViewVehicleData.RowTemplate.Height = 23;
            this.dataGridViewVehicleData.Size = new System.Drawing.Size(1084, 573);
            this.dataGridViewVehicleData.TabIndex = 1;
            this.dataGridViewVehicleData.MouseDown += DataGridViewVehicleData_MouseDown;
            // 
            // VehicleDataManagementForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1090, 643);
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = "VehicleDataManagementForm";
            this.Text = "车辆识别黑白名单管理(当前为14数据)";
            this.Load += VehicleDataManagementForm_Load;
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelButton.ResumeLayout(false);
            this.tableLayoutPanelSelect.ResumeLayout(false);
            this.tableLayoutPanelSelect.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewVehicleData)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
