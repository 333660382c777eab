using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// PresetInfo15Entity (表 PresetInfo15)
    /// </summary>
    [Table("PresetInfo15")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class PresetInfo15Entity : PresetInfoEntity
    {
    }
}
