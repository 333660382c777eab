using System;
using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// CommPortEntity (表 CommPort)
    /// </summary>
    [Table("CommPort")]
    [PrimaryKey("ID", AutoIncrement = false)]
    public partial class CommPortEntity : BaseEntity
    {
        public int ID { get; set; }

        public int ComBaudrate { get; set; }

        public int ComDatabits { get; set; }

        public string ComName { get; set; }

        public string ComParity { get; set; }

        public string ComStopbits { get; set; }

        public bool CuttingSignal { get; set; }

        public int DeviceID { get; set; }

        public bool Enble { get; set; }

        public bool HexEnable { get; set; }

        public int Index { get; set; }

        public decimal? Lessthan { get; set; }

        public int Model { get; set; }

        public decimal? Morethan { get; set; }

        public string PortName { get; set; }

        public string Wiring { get; set; }

        public string end { get; set; }

        public string frame { get; set; }

        public string start { get; set; }
    }
}
