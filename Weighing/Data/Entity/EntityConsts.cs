/*
 * Adds members to several entity partial classes: port-name markers for NetPortEntity, column-name
 * constants for ShowFieldsViewEntity, a table name and a reflection-based column dictionary for
 * PresetInfo15Entity, and key generation for Sys_UploadEntity.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Weighing.Comm;

namespace Weighing.Entity
{
    public partial class NetPortEntity
    {
        /// <summary>
        /// 抓拍相机端口名中的标识
        /// </summary>
        public const string TYPE_CAMERA = "相机";

        /// <summary>
        /// 网络图片端口名中的标识
        /// </summary>
        public const string TYPE_IPPIC = "IPPIC";
    }

    public partial class ShowFieldsViewEntity
    {
        /// <summary>
        /// These strings equal the Column names on ShowFieldsViewEntity's FieldName (F_DataField)
        /// and DisplayOrder (F_SortCode).
        /// </summary>
        public const string FIELD_F_DataField = "F_DataField";
        public const string FIELD_F_PoundType = "F_PoundType";
        public const string FIELD_F_SortCode = "F_SortCode";
    }

    public partial class PresetInfo15Entity
    {
        /// <summary>
        /// 表名
        /// </summary>
        public const string ___TableName = "PresetInfo15";

        /// <summary>
        /// 实体转为 列名-值 字典（列名取 Column 映射，否则属性名）
        /// </summary>
        public Dictionary<string, object> ModelConvertToDictionary()
        {
            // Keys compare ignoring case, so two properties whose names differ only in case share
            // one entry, and the one read later overwrites the earlier value.
            var dic = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (PropertyInfo p in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Skips write-only properties, indexers and anything marked NotMap, so alias
                // properties marked NotMap add no extra keys.
                if (!p.CanRead || p.GetIndexParameters().Length > 0 || p.IsDefined(typeof(NotMapAttribute), true)) continue;
                var col = p.GetCustomAttribute<ColumnAttribute>(true);
                // The key is the Column attribute's name when present, otherwise the property
                // name, and null values are kept as null entries; for a PresetInfo15Entity this
                // gives keys such as ID, Field1 to Field30, IsCarFile and ExpirationTime from the
                // base class.
                dic[col?.Name ?? p.Name] = p.GetValue(this);
            }
            return dic;
        }
    }
}

namespace Weighing.Entity
{
    public partial class Sys_UploadEntity
    {
        /// <summary>
        /// 新记录：生成主键
        /// </summary>
        public override void Create()
        {
            // Every call replaces F_Id with a fresh hyphenated 36-character GUID string, even when
            // one was already set.
            F_Id = Guid.NewGuid().ToString();
        }
    }
}
