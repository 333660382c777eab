/*
 * Maps the shared PresetInfoEntity shape to table PresetInfo11 with an auto-increment ID key.
 */
using Weighing.Comm;

namespace Weighing.Entity
{
    [Weighing.Comm.Table("PresetInfo11")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public class PresetInfo11Entity : PresetInfoEntity
    {
    }
}
