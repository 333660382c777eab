using System;
using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// MeterListEntity (表 MeterList)
    /// </summary>
    [Table("MeterList")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class MeterListEntity : BaseEntity
    {
        public int ID { get; set; }

        public int Id { get; set; }

        public bool HexEnable { get; set; }

        public int LeftCount { get; set; }

        public int LeftStart { get; set; }

        public string Model { get; set; }

        public string Protocol { get; set; }

        public string SerialNumber { get; set; }

        public int dataorder { get; set; }

        public int @decimal { get; set; }

        public string end { get; set; }

        public string frame { get; set; }

        public string start { get; set; }
    }
}
