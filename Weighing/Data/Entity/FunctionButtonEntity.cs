using System;
using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// FunctionButtonEntity (表 FunctionButton_Manage)
    /// </summary>
    [Table("FunctionButton_Manage")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class FunctionButtonEntity : BaseEntity
    {
        public int ID { get; set; }

        public string ButtonName { get; set; }

        public string FunctionClassName { get; set; }

        public bool IsSystem { get; set; }
    }
}
