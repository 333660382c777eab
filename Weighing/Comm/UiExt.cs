using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Weighing
{
    /// <summary>Control helpers for plug-in code; each is safe to call from any thread.</summary>
    public static class ControlHelperExt
    {
        private static void OnUi(Control c, Action a)
        {
            if (c == null || c.IsDisposed) return;
            if (c.InvokeRequired) c.BeginInvoke(a);
            else a();
        }

        public static void SetBackColor(this Control c, Color color) => OnUi(c, () => c.BackColor = color);

        public static void SetForeColor(this Control c, Color color) => OnUi(c, () => c.ForeColor = color);

        public static void SetEnabled(this Control c, bool enabled) => OnUi(c, () => c.Enabled = enabled);

        /// <summary>Replaces the combo box's choices (null clears them); the typed text stays.</summary>
        public static void SetDropDownList(this ComboBox comb, IEnumerable<string> items)
        {
            var list = items?.ToArray() ?? new string[0];
            OnUi(comb, () =>
            {
                var text = comb.Text;
                comb.Items.Clear();
                comb.Items.AddRange(list);
                comb.Text = text;
            });
        }

        /// <summary>Shows the row number (from 1) in each row header.</summary>
        public static void ShowRowNumberInHeader(this DataGridView dg)
        {
            if (dg == null) return;
            dg.RowPostPaint += (s, e) =>
            {
                var grid = (DataGridView)s;
                var text = (e.RowIndex + 1).ToString();
                var bounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, grid.RowHeadersWidth, e.RowBounds.Height);
                TextRenderer.DrawText(e.Graphics, text, grid.RowHeadersDefaultCellStyle.Font ?? grid.Font, bounds,
                    grid.RowHeadersDefaultCellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
            };
        }
    }

    /// <summary>Conversions between models, dictionaries and lists for plug-in code.</summary>
    public static class ModelExt
    {
        private static IEnumerable<PropertyInfo> Readable(object model) =>
            model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0);

        /// <summary>Public properties by name; a dictionary is copied as it is.</summary>
        public static Dictionary<string, object> ToDictionary(this object model)
        {
            var dic = new Dictionary<string, object>();
            if (model == null) return dic;
            if (model is IDictionary<string, object> d)
            {
                foreach (var kv in d) dic[kv.Key] = kv.Value;
                return dic;
            }
            foreach (var p in Readable(model)) dic[p.Name] = p.GetValue(model, null);
            return dic;
        }

        /// <summary>Public properties by name, for field tables.</summary>
        public static Dictionary<string, object> ToFieldItems(this object model) => ToDictionary(model);

        /// <summary>Public properties with a value, as text (dates as yyyy-MM-dd HH:mm:ss), for form posts.</summary>
        public static Dictionary<string, string> ToStringDictionary(this object model)
        {
            var dic = new Dictionary<string, string>();
            foreach (var kv in ToDictionary(model))
            {
                if (kv.Value == null) continue;
                dic[kv.Key] = kv.Value is DateTime t ? t.ToString(Json.DefaultDateFormat)
                    : kv.Value is IFormattable f ? f.ToString(null, System.Globalization.CultureInfo.InvariantCulture)
                    : kv.Value.ToString();
            }
            return dic;
        }

        public static List<KeyValuePair<TKey, TValue>> ToKeyValuePairs<T, TKey, TValue>(this IEnumerable<T> items, Func<T, TKey> key, Func<T, TValue> value)
        {
            return (items ?? Enumerable.Empty<T>()).Select(i => new KeyValuePair<TKey, TValue>(key(i), value(i))).ToList();
        }

        public static BindingList<T> ToBindingCollection<T>(this IEnumerable<T> items)
        {
            return new BindingList<T>((items ?? Enumerable.Empty<T>()).ToList());
        }

        /// <summary>Copies the same-named properties of source onto target and returns target.</summary>
        public static TTarget ModelConvertToModel<TSource, TTarget>(this TSource source, TTarget target)
        {
            ReflectionHelper.CopyProperties(source, target);
            return target;
        }

        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };

        /// <summary>True when the file name has a picture extension.</summary>
        public static bool IsImage(this string fileName)
        {
            return !string.IsNullOrEmpty(fileName) && ImageExtensions.Contains(Path.GetExtension(fileName).ToLowerInvariant());
        }
    }
}
