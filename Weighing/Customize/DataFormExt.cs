using System.Collections.Generic;

namespace Weighing
{
    public static class DataFormExt
    {
        /// <summary>
        /// 设置多个字段；onlyEmpty 时只填还空着的字段
        /// </summary>
        public static void SetFieldText(this IDataForm form, IEnumerable<KeyValuePair<string, object>> dic, bool onlyEmpty)
        {
            if (form == null || dic == null)
            {
                return;
            }
            foreach (var kv in dic)
            {
                if (!onlyEmpty || string.IsNullOrEmpty(form.GetFieldText(kv.Key)))
                {
                    form.SetFieldText(kv.Key, kv.Value);
                }
            }
        }
    }
}
