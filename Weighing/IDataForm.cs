using System.Collections.Generic;

namespace Weighing
{
    /// <summary>
    /// The DataForm interface.
    /// </summary>
    public interface IDataForm
    {
        /// <summary>
        /// Forms read and write fields by name. Values are passed as object, and the KeyValuePair
        /// overload sets several fields in one call.
        /// </summary>
        void SetPoundType(int t);

        /// <summary>
        /// The 获取字段.
        /// </summary>
        /// <param name="field">
        /// The field.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        string GetFieldText(string field);

        /// <summary>
        /// The 设置字段.
        /// </summary>
        /// <param name="field">
        /// The field.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        void SetFieldText(string field, object value);

        /// <summary>
        /// The 设置字段.
        /// </summary>
        /// <param name="dic">
        /// The dic.
        /// </param>
        void SetFieldText(IEnumerable<KeyValuePair<string, object>> dic);
    }
}
