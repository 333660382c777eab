/*
 * A read-only window that shows one grid row as header/value pairs in a two-column ListView. The
 * static Show opens it modally, disposes it afterwards, and does nothing for a null row.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Customize.BraneRen
{
    /// <summary>
    /// 荷载单详情: every column of the selected grid row (header and shown value), read only.
    /// </summary>
    public class FrmViewDetail : Form
    {
        private readonly ListView lvDetail = new ListView();

        public FrmViewDetail(DataGridViewRow row, string id)
        {
            // The " - id" suffix is added only when id is non-empty.
            Text = string.IsNullOrEmpty(id) ? "荷载单详情" : "荷载单详情 - " + id;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(520, 600);
            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == System.Windows.Forms.Keys.Escape) Close(); };

            lvDetail.Dock = DockStyle.Fill;
            lvDetail.View = View.Details;
            lvDetail.FullRowSelect = true;
            lvDetail.GridLines = true;
            lvDetail.Columns.Add("字段", 180);
            lvDetail.Columns.Add("值", 300);
            // Cells are listed in the row's cell order, hidden columns included. FormattedValue
            // gives the text the grid displays, and a null value appears as an empty string.
            foreach (DataGridViewCell cell in row.Cells)
            {
                var col = cell.OwningColumn;
                lvDetail.Items.Add(new ListViewItem(new[] { col.HeaderText, cell.FormattedValue?.ToString() ?? string.Empty }));
            }
            Controls.Add(lvDetail);
        }

        /// <summary>
        /// 显示行详情（模式窗口）
        /// </summary>
        public static void Show(DataGridViewRow row, string id)
        {
            if (row == null)
            {
                return;
            }
            // The using block disposes the form after ShowDialog returns, because a form shown
            // modally is not disposed when it closes.
            using (var frm = new FrmViewDetail(row, id))
            {
                frm.ShowDialog();
            }
        }
    }
}
