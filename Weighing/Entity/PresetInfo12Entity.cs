/*
 * Maps the shared PresetInfoEntity shape to table PresetInfo12 with an auto-increment ID key.
 */
using Weighing.Comm;

namespace Weighing.Entity
{
    [Weighing.Comm.Table("PresetInfo12")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public class PresetInfo12Entity : PresetInfoEntity
    {
    }
}
