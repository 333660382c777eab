/*
 * Builds a settings dialog by reflection over the public read-write [Option] properties of an
 * IOptions object. Each property gets one row with a label and an editor, and a final row holds
 * the save button. Every editor is kept paired with its PropertyInfo, so Save can convert each
 * value back to the property's type, assign it, and then call OptionsHelper.Save. The dialog
 * closes with OK only when that call returns a positive count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Weighing;

namespace Customize.Comm
{
    /// <summary>
    /// 参数设置窗口: one editor per [Option] property of a customizer (check box for bool, text box
    /// otherwise); Save writes the values back and persists them with OptionsHelper.Save.
    /// </summary>
    public class OptionsEditForm : Form
    {
        private readonly IOptions options;
        /// <summary>
        /// Holds the property/editor pairs in row order; BtnSave_Click walks this list to write the
        /// values back.
        /// </summary>
        private readonly List<KeyValuePair<PropertyInfo, Control>> editors = new List<KeyValuePair<PropertyInfo, Control>>();

        public OptionsEditForm(IOptions options, string title)
        {
            this.options = options;
            Text = title;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;

            var props = options.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetCustomAttribute<OptionAttribute>() != null)
                .ToList();
            var table = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 2,
                RowCount = props.Count + 1,
                AutoScroll = true,
                Padding = new Padding(10)
            };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            for (int i = 0; i < props.Count; i++)
            {
                var p = props[i];
                var value = p.GetValue(options);
                Control editor;
                // Only an exact bool gets a check box. A bool? or any other type gets a text box
                // showing the value in invariant-culture text.
                if (p.PropertyType == typeof(bool))
                {
                    editor = new CheckBox { Checked = (bool)value, AutoSize = true };
                }
                else
                {
                    // Property names containing password, pwd or secret, in any case, get a masked
                    // text box.
                    var name = p.Name.ToLowerInvariant();
                    editor = new TextBox
                    {
                        Text = Convert.ToString(value, CultureInfo.InvariantCulture),
                        Dock = DockStyle.Fill,
                        UseSystemPasswordChar = name.Contains("password") || name.Contains("pwd") || name.Contains("secret")
                    };
                }
                editor.Name = p.Name;
                table.Controls.Add(new Label { Text = p.Name, AutoSize = true, Anchor = AnchorStyles.Right }, 0, i);
                table.Controls.Add(editor, 1, i);
                editors.Add(new KeyValuePair<PropertyInfo, Control>(p, editor));
            }
            var btnSave = new Button { Name = "btnSave", Text = "保存", Anchor = AnchorStyles.Right };
            btnSave.Click += BtnSave_Click;
            table.Controls.Add(btnSave, 1, props.Count);
            Controls.Add(table);
            // The height is 60 plus 32 per row, capped at 700. For example, 5 options give
            // 60+32*6=252, while 25 options would give 892 and are capped to 700, with the table's
            // AutoScroll covering the rest.
            ClientSize = new Size(620, Math.Min(700, 60 + 32 * (props.Count + 1)));
        }

        /// <summary>
        /// 编辑的参数对象
        /// </summary>
        public IOptions Options => options;

        private void BtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (var item in editors)
                {
                    var p = item.Key;
                    if (item.Value is CheckBox chk)
                    {
                        p.SetValue(options, chk.Checked);
                    }
                    else
                    {
                        var text = item.Value.Text.Trim();
                        var type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                        // A string property takes the trimmed text as it is, even when empty. For
                        // other types, empty text becomes null and anything else is converted to
                        // the underlying type with invariant culture, so an int? box holding "42"
                        // becomes the int 42 and decimals need a dot.
                        object value = type == typeof(string) ? text
                            : string.IsNullOrEmpty(text) ? null
                            : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                        // Null is assigned only to reference or nullable properties. An empty box
                        // for a plain value type such as int leaves the old value untouched
                        // instead of failing.
                        if (value != null || !p.PropertyType.IsValueType || Nullable.GetUnderlyingType(p.PropertyType) != null)
                        {
                            p.SetValue(options, value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("参数格式错误：" + ex.Message);
                return;
            }
            if (OptionsHelper.Save(options) > 0)
            {
                MessageBox.Show("保存成功");
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show("保存失败，请检查！");
            }
        }
    }
}
