/*
 * Holds one row of the CommPort table: a serial port's name and line settings, device link, enable
 * flags, two optional bounds and start, end and frame strings, all as plain properties with no
 * logic of their own.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// CommPortEntity (表 CommPort)
    /// </summary>
    [Table("CommPort")]
    [PrimaryKey("ID", AutoIncrement = false)]
    public partial class CommPortEntity : BaseEntity
    {
        /// <summary>
        /// ID is the key and is declared without auto-increment.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Baud rate, data bits, parity and stop bits are all kept as strings rather than numbers.
        /// </summary>
        public string ComBaudrate { get; set; }

        public string ComDatabits { get; set; }

        public string ComName { get; set; }

        public string ComParity { get; set; }

        public string ComStopbits { get; set; }

        public bool CuttingSignal { get; set; }

        public string DeviceID { get; set; }

        public bool Enble { get; set; }

        public bool HexEnable { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// Lessthan and Morethan are nullable, so either bound can be null, which is distinct from
        /// zero.
        /// </summary>
        public decimal? Lessthan { get; set; }

        public string Model { get; set; }

        public decimal? Morethan { get; set; }

        public string PortName { get; set; }

        public string Wiring { get; set; }

        public string end { get; set; }

        public string frame { get; set; }

        public string start { get; set; }
    }
}
