/*
 * Builds the main window's field table from field_definition for the current pound type and serves
 * every field read and write. Shown fields live in fieldBoxes; a value for a name without a box
 * goes to extraFields, and both are merged when the record is saved. Reads and writes can come
 * from other threads, so box access goes through Ui2, which waits on the UI thread, and
 * extraFields is locked. SetPoundType triggers a rebuild that keeps the typed values of fields
 * that stay shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Weighing.BLL;
using Weighing.Entity;

namespace Weighing
{
    /// <summary>The field table: one labelled ComboBox per shown field of field_definition.</summary>
    public partial class MainForm
    {
        /// <summary>Fields shown when field_definition has none marked visible.</summary>
        static readonly string[] DefaultFields = { "car_number", "variety", "consigner", "consignee", "remarks" };
        readonly Dictionary<string, ComboBox> fieldBoxes = new Dictionary<string, ComboBox>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Captions are kept across rebuilds, so a field no longer shown still gets its last
        /// caption from FieldCaption.
        /// </summary>
        readonly Dictionary<string, string> captions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        PoundTypes poundType = PoundTypes.None;

        public void SetPoundType(int t)
        {
            poundType = (PoundTypes)t;
            RefreshFieldBox();
        }

        /// <summary>Rebuilds the field table from field_definition (for the current pound type) and refills its lists.</summary>
        public void RefreshFieldBox()
        {
            Ui(() =>
            {
                // Typed values are saved by name before the boxes are thrown away, then put back
                // into the new boxes.
                var values = fieldBoxes.ToDictionary(k => k.Key, k => k.Value.Text, StringComparer.OrdinalIgnoreCase);
                List<FieldDefinitionEntity> defs = new List<FieldDefinitionEntity>();
                try
                {
                    // A failing or null definition list leaves defs empty, which falls through to
                    // DefaultFields below.
                    defs = FieldDefinitionBLL.Instance.GetList(poundType, false) ?? defs;
                }
                catch (Exception ex)
                {
                    LogHelper.Error(ex);
                }
                // Definitions without a field name are skipped; an alias, when present, becomes
                // the caption.
                var fields = defs.Where(d => !string.IsNullOrWhiteSpace(d.FieldName)).OrderBy(d => d.forderid)
                    .Select(d => new { d.FieldName, Caption = string.IsNullOrWhiteSpace(d.Fieldaliasname) ? d.FieldName : d.Fieldaliasname }).ToList();
                if (fields.Count == 0)
                {
                    fields = DefaultFields.Select(f => new { FieldName = f, Caption = MultiLanguage.Instance.Trans(f) }).ToList();
                }
                fieldPanel.SuspendLayout();
                fieldPanel.Controls.Clear();
                fieldBoxes.Clear();
                // Four fields per row, each taking a label column and a box column: the field with
                // i = 5 goes to row 1, label in column 2 and box in column 3.
                const int perRow = 4;
                fieldPanel.ColumnCount = perRow * 2;
                int i = 0;
                foreach (var f in fields)
                {
                    captions[f.FieldName] = f.Caption;
                    var box = new ComboBox { Name = f.FieldName, Width = 170 };
                    box.Items.AddRange(FieldItems(f.FieldName));
                    values.TryGetValue(f.FieldName, out var v);
                    box.Text = v ?? string.Empty;
                    fieldPanel.Controls.Add(new Label { Text = f.Caption, AutoSize = true, Anchor = AnchorStyles.Right, Margin = new Padding(8, 8, 2, 2) }, (i % perRow) * 2, i / perRow);
                    fieldPanel.Controls.Add(box, (i % perRow) * 2 + 1, i / perRow);
                    fieldBoxes[f.FieldName] = box;
                    i++;
                }
                if (fieldBoxes.TryGetValue(FieldCarNumber, out var plateBox))
                {
                    // The boxes are new on every rebuild, so the plate handler is attached again
                    // each time.
                    plateBox.Leave += (s, e) => OnPlateTyped(plateBox.Text);
                }
                fieldPanel.ResumeLayout();
            });
        }

        /// <summary>List items of a field: recent plates for the plate, recent values of today's records for others.</summary>
        object[] FieldItems(string field)
        {
            try
            {
                // The plate field gets the recent plate list; any other field, or a failing
                // lookup, gets an empty array.
                if (field.Equals(FieldCarNumber, StringComparison.OrdinalIgnoreCase))
                {
                    return weight_informationBLL.Instance.GetRecentCarNumberList().Cast<object>().ToArray();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
            }
            return new object[0];
        }

        /// <summary>
        /// Without a known caption the translated field name is used.
        /// </summary>
        string FieldCaption(string field) => captions.TryGetValue(field ?? string.Empty, out var c) ? c : MultiLanguage.Instance.Trans(field ?? string.Empty);

        public bool FieldExists(string field) => field != null && fieldBoxes.ContainsKey(field);

        public ComboBox GetFieldControl(string field)
        {
            fieldBoxes.TryGetValue(field ?? string.Empty, out var box);
            return box;
        }

        public string GetFieldText(string field)
        {
            var box = GetFieldControl(field);
            // A field without a box answers from extraFields, or null when it was never set.
            if (box == null)
            {
                lock (extraFields)
                {
                    return extraFields.TryGetValue(field ?? string.Empty, out var v) ? v?.ToString() : null;
                }
            }
            string text = null;
            // Ui2 blocks until the UI thread has read the text, so the value is there when
            // returned.
            Ui2(() => text = box.Text);
            return text;
        }

        /// <summary>Values set for fields not shown are kept and saved with the record.</summary>
        readonly Dictionary<string, object> extraFields = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public void SetFieldText(string field, object value)
        {
            if (string.IsNullOrWhiteSpace(field))
            {
                return;
            }
            var box = GetFieldControl(field);
            if (box == null)
            {
                lock (extraFields)
                {
                    // A value for a field not shown is kept as given, not turned into text, and
                    // goes out with GetFieldValues.
                    extraFields[field] = value;
                }
                return;
            }
            Ui2(() => box.Text = value?.ToString() ?? string.Empty);
        }

        public void SetFieldText(IEnumerable<KeyValuePair<string, object>> dic)
        {
            foreach (var kv in dic ?? Enumerable.Empty<KeyValuePair<string, object>>())
            {
                SetFieldText(kv.Key, kv.Value);
            }
        }

        /// <summary>Puts a corrected plate into the plate field and the plug-in's car info.</summary>
        public void CorrectPlate(string newPlate)
        {
            if (string.IsNullOrWhiteSpace(newPlate))
            {
                return;
            }
            SetFieldText(FieldCarNumber, newPlate);
            // The plug-in's car info is updated only when a customizer and its current car exist.
            if (customizer?.CurrentCarInfo != null)
            {
                customizer.CurrentCarInfo.CarNumber = newPlate;
            }
            LogHelper.Trace("纠正车牌:" + newPlate);
        }

        /// <summary>Every field value (shown and extra) as a dictionary for saving.</summary>
        public Dictionary<string, object> GetFieldValues()
        {
            var dic = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            lock (extraFields)
            {
                // Extra values go in first so a shown box of the same name, for example one that
                // appeared after a rebuild, overrides them; a null text becomes an empty string.
                foreach (var kv in extraFields)
                {
                    dic[kv.Key] = kv.Value;
                }
            }
            foreach (var name in fieldBoxes.Keys.ToList())
            {
                dic[name] = GetFieldText(name) ?? string.Empty;
            }
            return dic;
        }

        void ClearFields()
        {
            lock (extraFields)
            {
                extraFields.Clear();
            }
            foreach (var box in fieldBoxes.Values.ToList())
            {
                // Each box is cleared by its own blocking UI call.
                Ui2(() => box.Text = string.Empty);
            }
        }

        /// <summary>Runs on the UI thread and waits (field reads and writes from other threads).</summary>
        void Ui2(Action a)
        {
            // Before the handle exists Invoke cannot be used, so the action runs on the calling
            // thread.
            if (InvokeRequired && IsHandleCreated)
            {
                Invoke(a);
            }
            else
            {
                a();
            }
        }
    }
}
