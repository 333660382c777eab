/*
 * One row of a user-built filter: a field combo, an operator combo and a value input laid out in a
 * three-column panel. FieldItems fills the field combo with display names, while the dictionary
 * keys are the column names, matched by position. ValueType swaps the value input between a text
 * box, a date picker and an editable combo, carrying the text across. SetValueDropDownList fills
 * that combo only once ValueType is Select. GetSQLString turns the row into a bracketed comparison
 * or LIKE clause, or an empty string when the row is incomplete. FieldChanged tells the owner
 * which column key was picked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Customize.alnefen
{
    /// <summary>
    /// 一行自定义查询条件：字段、运算符、值。GetSQLString 给出 WHERE 子句的一段（值中的单引号加倍）。
    /// 值控件随 ValueType 换成文本框、日期框或下拉框，始终是 Controls[0].Controls[2]。
    /// </summary>
    public class SQLFieldCondition : UserControl
    {
        /// <summary>
        /// 值的输入方式
        /// </summary>
        public enum ValueControlType
        {
            Text,
            Date,
            Select
        }

        public delegate void FieldChangedEventHandler(object sender, string field);

        /// <summary>
        /// 选择的字段改变（参数为字段名）
        /// </summary>
        public event FieldChangedEventHandler FieldChanged;

        /// <summary>
        /// Indices 6 and 7 (包含/不包含) become LIKE and NOT LIKE in GetSQLString, and the rest are
        /// written as they stand. Their order must stay in step with that switch.
        /// </summary>
        private static readonly string[] Operators = { "=", "<>", ">", ">=", "<", "<=", "包含", "不包含" };

        private readonly TableLayoutPanel panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 1, Margin = new Padding(0) };
        private readonly ComboBox cbField = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly ComboBox cbOperator = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        /// <summary>
        /// Starts as a text box to match the initial Text type. ValueType replaces this control
        /// rather than reconfiguring it.
        /// </summary>
        private Control valueControl = new TextBox { Dock = DockStyle.Fill };
        private Dictionary<string, string> fieldItems = new Dictionary<string, string>();
        private ValueControlType valueType = ValueControlType.Text;

        public SQLFieldCondition()
        {
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45F));
            cbOperator.Items.AddRange(Operators);
            cbOperator.SelectedIndex = 0;
            panel.Controls.Add(cbField, 0, 0);
            panel.Controls.Add(cbOperator, 1, 0);
            panel.Controls.Add(valueControl, 2, 0);
            Controls.Add(panel);
            // FieldChanged is raised only when a field is selected and maps to a key. Clearing the
            // selection does not raise it.
            cbField.SelectedIndexChanged += (s, e) =>
            {
                var field = SelectedField;
                if (field != null) FieldChanged?.Invoke(this, field);
            };
        }

        /// <summary>
        /// 可选字段：字段名 → 显示名
        /// </summary>
        public Dictionary<string, string> FieldItems
        {
            get => fieldItems;
            set
            {
                // A null map is replaced by an empty one. Only display names go into the combo,
                // and SelectedField maps the chosen index back to a key.
                fieldItems = value ?? new Dictionary<string, string>();
                cbField.Items.Clear();
                cbField.Items.AddRange(fieldItems.Values.Cast<object>().ToArray());
            }
        }

        /// <summary>
        /// 所选字段的序号，-1 为未选
        /// </summary>
        public int FieldIndex
        {
            get => cbField.SelectedIndex;
            // Out-of-range values fall back to -1. For example, 5 with 3 items clears the
            // selection.
            set => cbField.SelectedIndex = value >= -1 && value < cbField.Items.Count ? value : -1;
        }

        /// <summary>
        /// 所选运算符的序号
        /// </summary>
        public int OperatorIndex
        {
            get => cbOperator.SelectedIndex;
            // Out-of-range values fall back to 0, the = operator, so an operator stays selected.
            set => cbOperator.SelectedIndex = value >= 0 && value < cbOperator.Items.Count ? value : 0;
        }

        /// <summary>
        /// 值的输入方式；改变时换掉值控件（原有文本保留）
        /// </summary>
        public ValueControlType ValueType
        {
            get => valueType;
            set
            {
                // Setting the current type again keeps the existing control and its contents.
                if (value == valueType && valueControl != null) return;
                valueType = value;
                // The text is captured before the swap so it survives. For example, text typed in
                // a box becomes the combo's text after switching to Select.
                var text = valueControl?.Text ?? string.Empty;
                Control next;
                switch (value)
                {
                    case ValueControlType.Date:
                        next = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss", Dock = DockStyle.Fill };
                        // Unparsable text leaves the picker at its default value. Parsing uses the
                        // current culture.
                        if (DateTime.TryParse(text, out var date)) ((DateTimePicker)next).Value = date;
                        break;
                    case ValueControlType.Select:
                        next = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, Dock = DockStyle.Fill, Text = text };
                        break;
                    default:
                        next = new TextBox { Dock = DockStyle.Fill, Text = text };
                        break;
                }
                panel.Controls.Remove(valueControl);
                // The old control is removed and disposed before its replacement goes into column
                // 2.
                valueControl.Dispose();
                valueControl = next;
                panel.Controls.Add(valueControl, 2, 0);
                // Puts the new control at index 2 of the panel's collection, after the field and
                // operator combos.
                panel.Controls.SetChildIndex(valueControl, 2);
            }
        }

        /// <summary>
        /// 下拉值控件的可选值（仅 ValueType 为 Select 时有效）；selectedIndex 为初始选中项，越界时不选
        /// </summary>
        public void SetValueDropDownList(int selectedIndex, IEnumerable<string> items)
        {
            // Does nothing unless the value control is a combo. A null sequence gives an empty
            // list, and null entries are skipped.
            if (!(valueControl is ComboBox combo)) return;
            combo.Items.Clear();
            combo.Items.AddRange((items ?? Enumerable.Empty<string>()).Where(i => i != null).Cast<object>().ToArray());
            combo.SelectedIndex = selectedIndex >= 0 && selectedIndex < combo.Items.Count ? selectedIndex : -1;
        }

        /// <summary>
        /// The combo holds Values in dictionary order, so the key at the same enumeration position
        /// is the selected column name.
        /// </summary>
        private string SelectedField => FieldIndex < 0 ? null : fieldItems.Keys.ElementAtOrDefault(FieldIndex);

        /// <summary>
        /// 条件文本，如 [licensePlate] LIKE '%粤A%'；未选字段或值为空时为空串
        /// </summary>
        public string GetSQLString()
        {
            var field = SelectedField;
            var value = valueControl.Text?.Trim();
            // A missing field or a blank value yields an empty string, so the caller can skip the
            // row. Text that is only whitespace counts as blank.
            if (string.IsNullOrEmpty(field) || string.IsNullOrEmpty(value)) return string.Empty;
            // Date values are taken from the picker's Value in a fixed format rather than from its
            // text.
            if (valueType == ValueControlType.Date && valueControl is DateTimePicker picker)
                value = picker.Value.ToString("yyyy-MM-dd HH:mm:ss");
            // Single quotes are doubled, so it's becomes it''s inside the quoted literal.
            value = value.Replace("'", "''");
            switch (OperatorIndex)
            {
                // For example, field licensePlate with operator 包含 and value AB gives
                // [licensePlate] LIKE '%AB%'.
                case 6: return $"[{field}] LIKE '%{value}%'";
                case 7: return $"[{field}] NOT LIKE '%{value}%'";
                // For example, operator index 2 with value 100 gives [field] > '100'. Math.Max
                // turns an unselected -1 into the = operator.
                default: return $"[{field}] {Operators[Math.Max(OperatorIndex, 0)]} '{value}'";
            }
        }
    }
}
