using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// PresetInfo2Entity (表 PresetInfo2)
    /// </summary>
    [Table("PresetInfo2")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class PresetInfo2Entity : PresetInfoEntity
    {
    }
}
