using System;

namespace Weighing.Comm
{
    /// <summary>
    /// 表名映射
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    /// <summary>
    /// 主键映射；AutoIncrement 默认 true（数值主键由数据库生成）
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class PrimaryKeyAttribute : Attribute
    {
        public PrimaryKeyAttribute()
        {
        }

        public PrimaryKeyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public bool AutoIncrement { get; set; } = true;
    }

    /// <summary>
    /// 字段映射
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ColumnAttribute : Attribute
    {
        public ColumnAttribute()
        {
        }

        public ColumnAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    /// <summary>
    /// 只映射标有 Column 的属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ExplicitColumnsAttribute : Attribute
    {
    }

    /// <summary>
    /// 不映射到数据库的属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class NotMapAttribute : Attribute
    {
    }

    /// <summary>
    /// 删除标记字段，Value 为未删除时的值
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DeleteMarkAttribute : Attribute
    {
        public DeleteMarkAttribute()
        {
        }

        public DeleteMarkAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; set; } = "0";
    }

    /// <summary>
    /// 建表用的字段说明（DbContextExt.FixTableStruct 读取）
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnInfoAttribute : Attribute
    {
        public ColumnInfoAttribute()
        {
        }

        public ColumnInfoAttribute(string columnName)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; set; }

        public bool IsPk { get; set; }

        public ColumnType ColumnType { get; set; } = ColumnType.NVarchar;

        public int Length { get; set; }

        public int Precision { get; set; }

        public bool AutoIncrement { get; set; }

        public bool NotNull { get; set; }

        public string Description { get; set; }
    }
}
