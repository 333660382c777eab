/*
 * Maps a NetPort row for a network device: IP and port as strings, names, model, remark, an enable
 * flag and isJcInCam. The partial declaration in EntityConsts.cs adds the camera and
 * network-picture name markers.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// NetPortEntity (表 NetPort)
    /// </summary>
    [Table("NetPort")]
    [PrimaryKey("id", AutoIncrement = false)]
    public partial class NetPortEntity : BaseEntity
    {
        /// <summary>
        /// id is lowercase and declared without auto-increment.
        /// </summary>
        public int id { get; set; }

        public string DeviceID { get; set; }

        public bool Enble { get; set; }

        public string IP { get; set; }

        public string Model { get; set; }

        public string Name { get; set; }

        public string Port { get; set; }

        public string PortName { get; set; }

        public string Remark { get; set; }

        public string ShowName { get; set; }

        public bool isJcInCam { get; set; }
    }
}
