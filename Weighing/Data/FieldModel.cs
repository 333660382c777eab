/*
 * Carries one column's metadata per instance: table, field name, type, length, nullability,
 * description and collation.
 */
namespace Weighing
{
    /// <summary>
    /// 表字段信息（information_schema 查询结果）
    /// </summary>
    public class FieldModel
    {
        public string TableName { get; set; }
        public string FieldName { get; set; }
        public string FieldType { get; set; }
        /// <summary>
        /// Nullable, so a type with no length can be null here.
        /// </summary>
        public long? FieldLength { get; set; }
        public string IsNullable { get; set; }
        public string FieldDesc { get; set; }
        public string Collation { get; set; }
    }
}
