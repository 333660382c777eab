using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// PresetInfo14Entity (表 PresetInfo14)
    /// </summary>
    [Table("PresetInfo14")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class PresetInfo14Entity : PresetInfoEntity
    {
    }
}
