namespace Customize.德高;

using System;
using System.Linq;
using System.Windows.Forms;
using Weighing;
using Weighing.Entity;

/// <summary>
/// 薄膜选单窗体
/// </summary>
public partial class FormOrderSlector : Form
{
    /// <summary>
    /// 德高
    /// </summary>
    private readonly IxriLix instance = IxriLix.Instance;

    /// <summary>
    /// 初始化窗体
    /// </summary>
    /// <param name="car"></param>
    public FormOrderSlector(string car)
    {
        this.InitializeComponent();
        this.CarNumber = car;
        this.InitControls();
        //设置窗体样式
        this.SetSubSkin();
    }

    /// <summary>
    /// 车牌
    /// </summary>
    public string? CarNumber { get; }
    /// <summary>
    /// 返回的订单信息
    /// </summary>
    public PresetInfo15Entity? Order { get; private set; }

    /// <summary>
    /// 1、绑定订单到列表
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FormOrderSlector_Shown(object? sender, EventArgs e)
    {
        // Orders are loaded on Shown rather than in the constructor, so the window is already
        // visible while the list is fetched. A null result from ListOrders leaves the grid with no
        // data source.
        this.tbl.DataSource = this.instance.ListOrders(this.CarNumber)?.ToList();
    }

    /// <summary>
    /// 在列表上双击时，确认当前选择的项
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Tbl_MouseDoubleClick(object? sender, MouseEventArgs e)
    {
        // Double-click reuses the confirm handler with null arguments, which is why its EventArgs
        // parameter is nullable.
        this.FormOrderSlector_Control_Confirm(null, null);
    }

    /// <summary>
    /// 2.1、取消选择
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FormOrderSlector_Cancel_Click(object? sender, EventArgs e)
    {
        this.Close();
    }

    /// <summary>
    /// 2.2、确认选择
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FormOrderSlector_Control_Confirm(object? sender, EventArgs? e)
    {
        // Returning without closing when no row is bound keeps the window open, so Order stays
        // null only when the operator cancels or closes.
        this.Order = this.tbl.CurrentRow?.DataBoundItem as PresetInfo15Entity;
        if (this.Order is null)
        {
            return;
        }
        this.Close();
    }

    /// <summary>
    /// 3、初始化页面控件状态
    /// </summary>
    private void InitControls()
    {
        this.tbl.Font = this.Font;
        // Columns are added by hand, so auto-generation stays off to keep the grid to these
        // fifteen image columns.
        this.tbl.AutoGenerateColumns = false;
        // Produces the names image1 through image15. These must match property names on
        // PresetInfo15Entity, because each one is also used as the DataPropertyName.
        var imageCols = Enumerable.Range(1, 15)
                                  .Select(row => $"image{row}")
                                  .ToList();
        imageCols.ForEach(this.AddColumn);
    }

    /// <summary>
    /// 创建单元格
    /// </summary>
    /// <param name="columnName"></param>
    private void AddColumn(string columnName)
    {
        this.tbl.Columns.Add(new DataGridViewTextBoxColumn
        {
            Name = columnName,
            HeaderText = MultiLanguage.Instance.TransWithPrefix("德高薄膜.订单列表", columnName, string.Empty),
            DataPropertyName = columnName
        });
    }
}
