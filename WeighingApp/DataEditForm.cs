/*
 * Shows one saved weighing record, looked up by its serial number, as a column of labelled
 * ComboBoxes for the fields the caller passes, and writes them back on save. Values set through
 * SetFieldText for fields without a box are kept in a side dictionary and saved too, replacing a
 * box value of the same name. Saving goes through weight_informationBLL one column at a time,
 * limited to columns the weight_information table has, and always stamps the editing user and
 * time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Weighing.BLL;

namespace Weighing
{
    /// <summary>Edits the shown fields of one saved record (plug-ins get it through DataEditFormLoaded).</summary>
    public class DataEditForm : Form, IDataEditForm
    {
        readonly string serialNumber;
        /// <summary>
        /// Both maps ignore case, so "Car_Number" and "car_number" reach the same box or value.
        /// </summary>
        readonly Dictionary<string, ComboBox> boxes = new Dictionary<string, ComboBox>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, object> extra = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        readonly Button btnPlan = new Button { Name = "btnPlan", Text = "选择计划", AutoSize = true, Visible = false };
        readonly Button btnSave = new Button { Name = "btnSave", Text = "保存", AutoSize = true };
        PoundTypes poundType;

        public DataEditForm(string serialNumber, IList<string> fields, Func<string, string> caption)
        {
            this.serialNumber = serialNumber;
            Name = "DataEditForm";
            Text = "修改 " + serialNumber;
            StartPosition = FormStartPosition.CenterParent;
            // The height grows 32 pixels per field on a 120-pixel base, so five fields give 280.
            Size = new Size(460, 120 + fields.Count * 32);
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true, Padding = new Padding(10) };
            var data = weight_informationBLL.Instance.GetWeightInfo(serialNumber);
            var row = data != null && data.Rows.Count > 0 ? data.Rows[0] : null;
            int i = 0;
            foreach (var f in fields)
            {
                // A field the record has no column for, or a missing record, starts empty instead
                // of throwing.
                var box = new ComboBox { Name = f, Width = 240, Text = row != null && row.Table.Columns.Contains(f) ? row[f]?.ToString() : string.Empty };
                table.Controls.Add(new Label { Text = caption(f), AutoSize = true, Anchor = AnchorStyles.Right }, 0, i);
                table.Controls.Add(box, 1, i++);
                boxes[f] = box;
            }
            var bar = new FlowLayoutPanel { AutoSize = true };
            bar.Controls.Add(btnSave);
            bar.Controls.Add(btnPlan);
            table.Controls.Add(bar, 1, i);
            Controls.Add(table);
            // If SaveRecord throws, DialogResult is not set and the form stays open.
            btnSave.Click += (s, e) => { SaveRecord(); DialogResult = DialogResult.OK; Close(); };
        }

        public Button BtnPlan => btnPlan;

        public void SetPoundType(int t) => poundType = (PoundTypes)t;

        public string GetFieldText(string field)
        {
            if (boxes.TryGetValue(field ?? string.Empty, out var b)) return b.Text;
            // Boxes are checked first; a null name is looked up as the empty string, and an
            // unknown name gives null.
            return extra.TryGetValue(field ?? string.Empty, out var v) ? v?.ToString() : null;
        }

        public void SetFieldText(string field, object value)
        {
            if (string.IsNullOrWhiteSpace(field)) return;
            if (boxes.TryGetValue(field, out var b)) b.Text = value?.ToString() ?? string.Empty;
            else extra[field] = value;
        }

        public void SetFieldText(IEnumerable<KeyValuePair<string, object>> dic)
        {
            foreach (var kv in dic ?? Enumerable.Empty<KeyValuePair<string, object>>()) SetFieldText(kv.Key, kv.Value);
        }

        /// <summary>Writes the changed values into the record.</summary>
        public void SaveRecord()
        {
            var columns = new HashSet<string>(weight_informationBLL.Instance.GetFields("weight_information"), StringComparer.OrdinalIgnoreCase);
            // Box texts go in first and extra values replace same-named ones; names that are not
            // weight_information columns, and serial_number, are dropped before writing.
            var values = boxes.ToDictionary(k => k.Key, k => (object)k.Value.Text);
            foreach (var kv in extra) values[kv.Key] = kv.Value;
            foreach (var kv in values.Where(kv => columns.Contains(kv.Key) && kv.Key != "serial_number"))
            {
                weight_informationBLL.Instance.UpdateField(serialNumber, kv.Key, kv.Value);
            }
            // The user and time stamps are written even when no field matched a column.
            weight_informationBLL.Instance.UpdateField(serialNumber, "update_user", UserLoginManager.UserName);
            weight_informationBLL.Instance.UpdateField(serialNumber, "update_time", DateTime.Now.ToString(Consts.DateTimeFormat));
        }
    }
}
