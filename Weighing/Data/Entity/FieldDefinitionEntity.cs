using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// FieldDefinitionEntity (表 field_definition)
    /// </summary>
    [Table("field_definition")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class FieldDefinitionEntity : BaseEntity
    {
        public int ID { get; set; }

        public string AssociatedField { get; set; }

        public string BackColor { get; set; }

        public string Digits { get; set; }

        public double DivisionValue { get; set; }

        [Column("field2")]
        public string FieldName { get; set; }

        public string Fieldaliasname { get; set; }

        public string ForeColor { get; set; }

        public string Formula { get; set; }

        public string FormulaLimit { get; set; }

        public bool IsBatchModify { get; set; }

        public bool IsFilterPresetInfo { get; set; }

        public string MaxValue { get; set; }

        public string MinValue { get; set; }

        public bool SynchronizationUpdate { get; set; }

        public string defaultValue { get; set; }

        public int forderid { get; set; }

        public bool is_UsingFormula { get; set; }

        public bool is_dispaly { get; set; }

        public string pound_type { get; set; }

        public string type { get; set; }

        public int length { get; set; }

        public int column1 { get; set; }
    }
}
