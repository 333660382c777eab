using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// PresetInfo1Entity (表 PresetInfo1)
    /// </summary>
    [Table("PresetInfo1")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class PresetInfo1Entity : PresetInfoEntity
    {
    }
}
