using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// weight_information_bakEntity (表 weight_information_bak)
    /// </summary>
    [Table("weight_information_bak")]
    [PrimaryKey("serial_number", AutoIncrement = false)]
    public partial class weight_information_bakEntity : weight_informationEntity
    {
    }
}
