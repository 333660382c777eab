using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Weighing
{
    /// <summary>Writes a grid's visible columns to a CSV file (UTF-8 with BOM, so Excel reads the Chinese text).</summary>
    public static class GridExport
    {
        public static void ToCsv(DataGridView dgv, string file)
        {
            var cols = dgv.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            var sb = new StringBuilder();
            sb.AppendLine(string.Join(",", cols.Select(c => Quote(c.HeaderText))));
            foreach (DataGridViewRow r in dgv.Rows)
            {
                sb.AppendLine(string.Join(",", cols.Select(c => Quote(r.Cells[c.Index].FormattedValue?.ToString()))));
            }
            File.WriteAllText(file, sb.ToString(), new UTF8Encoding(true));
        }

        static string Quote(string s) => "\"" + (s ?? string.Empty).Replace("\"", "\"\"") + "\"";
    }
}
