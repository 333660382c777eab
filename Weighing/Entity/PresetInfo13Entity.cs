/*
 * Maps the shared PresetInfoEntity shape to table PresetInfo13 with an auto-increment ID key.
 */
using Weighing.Comm;

namespace Weighing.Entity
{
    [Weighing.Comm.Table("PresetInfo13")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public class PresetInfo13Entity : PresetInfoEntity
    {
    }
}
