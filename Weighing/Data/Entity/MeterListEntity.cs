/*
 * Maps a MeterList row describing a meter model: protocol, serial number, hex switch, start, end
 * and frame strings, dataorder, decimal, LeftStart and LeftCount, all as text apart from Id and
 * HexEnable.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// MeterListEntity (表 MeterList)
    /// </summary>
    [Table("MeterList")]
    [PrimaryKey("Id", AutoIncrement = true)]
    public partial class MeterListEntity : BaseEntity
    {
        public int Id { get; set; }

        public bool HexEnable { get; set; }

        public string LeftCount { get; set; }

        public string LeftStart { get; set; }

        public string Model { get; set; }

        public string Protocol { get; set; }

        public string SerialNumber { get; set; }

        public string dataorder { get; set; }

        /// <summary>
        /// The @ prefix is needed because decimal is a C# keyword; the property's name is decimal.
        /// </summary>
        public string @decimal { get; set; }

        /// <summary>
        /// start, end and frame are strings with the same names and types that CommPortEntity
        /// carries.
        /// </summary>
        public string end { get; set; }

        public string frame { get; set; }

        public string start { get; set; }
    }
}
