using System.Drawing;
using System.Windows.Forms;

namespace Weighing
{
    /// <summary>Shows (and with editable, edits) a table or list in a grid: preset tables, field options.</summary>
    public class TableViewForm : Form
    {
        public TableViewForm(string title, object data, bool editable = false)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(800, 500);
            var grid = new DataGridView { Dock = DockStyle.Fill, DataSource = data, ReadOnly = !editable, AllowUserToAddRows = false };
            Controls.Add(grid);
            if (editable)
            {
                var ok = new Button { Text = "保存", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                Controls.Add(ok);
                AcceptButton = ok;
            }
        }
    }
}
