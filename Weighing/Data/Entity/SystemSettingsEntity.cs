/*
 * Represents one system_settings row and gives typed ways to read and write its single text value.
 * Options, Value and the audit columns map to F_ columns; Option, Remarks, @bool, @int and @string
 * are aliases or converters over those same properties, marked NotMap and JsonIgnore so they add
 * no column or JSON key. ModifyTime is stamped when an object is built and again by Create and
 * Modify.
 */
using System;
using Newtonsoft.Json;
using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// 系统设置表的一行：一个选项一行，值存于 F_Value 文本列。
    /// OptionsHelper 读写的 @bool/@int/@string 是同一值的类型化视图，
    /// SystemSettingsBLL 的 SQL 读写 Option/Value，两者落在同一列上。
    /// JSON 用列名（与 SystemSettingsBLL.Export 导出的表一致，导入时可读回）。
    /// </summary>
    [Table("system_settings")]
    [PrimaryKey("F_Option", AutoIncrement = false)]
    public class SystemSettingsEntity : BaseEntity
    {
        public SystemSettingsEntity()
        {
            ModifyTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 选项键
        /// </summary>
        [Column("F_Option")]
        [JsonProperty("F_Option")]
        public string Options { get; set; }

        /// <summary>
        /// 选项值（文本）
        /// </summary>
        [Column("F_Value")]
        [JsonProperty("F_Value")]
        public string Value { get; set; }

        [Column("F_DeleteMark")]
        [JsonProperty("F_DeleteMark")]
        public int DeleteMark { get; set; }

        [Column("F_Remark")]
        [JsonProperty("F_Remark")]
        public string Remark { get; set; }

        [Column("F_CreateUser")]
        [JsonProperty("F_CreateUser")]
        public string CreateUser { get; set; }

        [Column("F_ModifyTime")]
        [JsonProperty("F_ModifyTime")]
        public string ModifyTime { get; set; }

        /// <summary>
        /// 与 Options 同一列
        /// </summary>
        [NotMap]
        [JsonIgnore]
        public string Option
        {
            // Both directions go through Options, so a change through either name is seen by the
            // other.
            get { return Options; }
            set { Options = value; }
        }

        [NotMap]
        [JsonIgnore]
        public string Remarks
        {
            // Remarks is the same kind of alias for Remark.
            get { return Remark; }
            set { Remark = value; }
        }

        /// <summary>
        /// 布尔视图：值不能解析为布尔时为 null
        /// </summary>
        [NotMap]
        [JsonIgnore]
        public bool? @bool
        {
            get
            {
                if (Value == null) return null;
                // Trimming first lets padded text parse: " 1 " gives true and " false " gives
                // false.
                string v = Value.Trim();
                // bool.TryParse accepts True or False in any letter case; other text falls through
                // to the 1 and 0 checks, and text such as yes or 2 returns null.
                if (bool.TryParse(v, out bool b)) return b;
                if (v == "1") return true;
                if (v == "0") return false;
                return null;
            }
            // Writing stores True or False, so a value that was 1 reads the same but is rewritten
            // as True; null clears Value.
            set { Value = value.HasValue ? value.Value.ToString() : null; }
        }

        /// <summary>
        /// 整数视图：值不能解析为整数时为 null
        /// </summary>
        [NotMap]
        [JsonIgnore]
        public int? @int
        {
            get
            {
                if (Value == null) return null;
                // Invariant culture with NumberStyles.Integer allows surrounding spaces and a
                // leading sign only: " -5 " gives -5, while 1,000, 3.0 or anything beyond the int
                // range gives null.
                if (int.TryParse(Value.Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int i)) return i;
                return null;
            }
            // Written with invariant culture, so -5 is stored as -5 whatever the current culture
            // is.
            set { Value = value.HasValue ? value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : null; }
        }

        /// <summary>
        /// 文本视图
        /// </summary>
        [NotMap]
        [JsonIgnore]
        public string @string
        {
            get { return Value; }
            set { Value = value; }
        }

        public override void Create()
        {
            // Only ModifyTime is refreshed; Options is not set here, so the key is whatever
            // Options already holds.
            ModifyTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public override void Modify(object keyValue)
        {
            // A non-null key is copied into Options as text, so the row's key follows the key
            // passed in; null leaves Options as it was.
            if (keyValue != null) Options = keyValue.ToString();
            ModifyTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
