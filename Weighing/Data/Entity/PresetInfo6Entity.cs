using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// PresetInfo6Entity (表 PresetInfo6)
    /// </summary>
    [Table("PresetInfo6")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class PresetInfo6Entity : PresetInfoEntity
    {
    }
}
