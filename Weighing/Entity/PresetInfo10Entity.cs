/*
 * Maps the shared PresetInfoEntity shape to table PresetInfo10 with an auto-increment ID key.
 */
using Weighing.Comm;

namespace Weighing.Entity
{
    [Weighing.Comm.Table("PresetInfo10")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public class PresetInfo10Entity: PresetInfoEntity
    {
    }
}
