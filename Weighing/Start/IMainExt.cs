using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Weighing.Entity;

namespace Weighing
{
    /// <summary>
    /// The main window's members that plug-ins call and IMain lacks; the program's main window implements it.
    /// </summary>
    public interface IMainMore
    {
        /// <summary>Takes the current reading as the weight the next ManualSaving saves.</summary>
        void ManualWeighing();

        /// <summary>Shows the weighing records the SQL condition selects.</summary>
        void ShowWeighList(string title, string where);

        /// <summary>A device of the main window by its kind ("RFIDReader"), or null.</summary>
        object GetDevice(string name);
    }

    /// <summary>
    /// The call forms plug-ins use on the main window that IMain/IDataForm lack: fields named by a lambda over
    /// the weighing record, setting several fields while leaving out empty values, the weights without an index
    /// (weighbridge 0), and the IMainMore members.
    /// </summary>
    public static class IMainExt
    {
        static string Name(Expression<Func<weight_informationEntity, object>> field)
        {
            var body = field.Body is UnaryExpression u ? u.Operand : field.Body;
            return (body as MemberExpression)?.Member.Name;
        }

        public static string GetFieldText(this IDataForm form, Expression<Func<weight_informationEntity, object>> field) => form.GetFieldText(Name(field));

        public static void SetFieldText(this IDataForm form, Expression<Func<weight_informationEntity, object>> field, object value) => form.SetFieldText(Name(field), value);

        public static ComboBox GetFieldControl(this IMain main, Expression<Func<weight_informationEntity, object>> field) => main.GetFieldControl(Name(field));

        public static bool FieldExists(this IMain main, Expression<Func<weight_informationEntity, object>> field) => main.FieldExists(Name(field));

        /// <summary>Sets several fields; with ignoreEmpty, null or empty values leave their field as it is.</summary>
        public static void SetFieldText(this IDataForm form, IEnumerable<KeyValuePair<string, object>> dic, bool ignoreEmpty)
        {
            form.SetFieldText(ignoreEmpty ? dic?.Where(kv => !string.IsNullOrEmpty(kv.Value?.ToString())).ToList() : dic);
        }

        /// <summary>The first weighbridge's stable weight (index 0).</summary>
        public static float? GetStableWeight(this IMain main) => main.GetStableWeight(0);

        /// <summary>The first weighbridge's current weight (index 0).</summary>
        public static float? GetCurrentWeight(this IMain main) => main.GetCurrentWeight(0);

        public static void ManualWeighing(this IMain main) => (main as IMainMore)?.ManualWeighing();

        public static void ShowWeighList(this IMain main, string title, string where) => (main as IMainMore)?.ShowWeighList(title, where);

        public static object GetDevice(this IMain main, string name) => (main as IMainMore)?.GetDevice(name);
    }
}
