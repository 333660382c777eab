using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// PresetInfo3Entity (表 PresetInfo3)
    /// </summary>
    [Table("PresetInfo3")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class PresetInfo3Entity : PresetInfoEntity
    {
    }
}
