/*
 * Holds the on/off state of eight Delta PLC input points (X0 to X7) and eight output points (Y0 to
 * Y7) as plain settable flags, with no device I/O in either class.
 */
namespace ALVIMEX.Devices
{
    /// <summary>
    /// 台达 PLC 输入点状态（X0..X7），主窗口通过 IMain.PlcSignalIn 公开。
    /// </summary>
    public class DeviceDeltaPlcIn
    {
        /// <summary>
        /// X0 to X7 map one-to-one to the eight input points; the value is only stored here.
        /// </summary>
        public bool X0 { get; set; }
        public bool X1 { get; set; }
        public bool X2 { get; set; }
        public bool X3 { get; set; }
        public bool X4 { get; set; }
        public bool X5 { get; set; }
        public bool X6 { get; set; }
        public bool X7 { get; set; }
    }

    /// <summary>
    /// 台达 PLC 输出点状态（Y0..Y7），主窗口通过 IMain.PlcSignalOut 公开。
    /// </summary>
    public class DeviceDeltaPlcOut
    {
        /// <summary>
        /// Y0 to Y7 map one-to-one to the eight output points; the value is only stored here.
        /// </summary>
        public bool Y0 { get; set; }
        public bool Y1 { get; set; }
        public bool Y2 { get; set; }
        public bool Y3 { get; set; }
        public bool Y4 { get; set; }
        public bool Y5 { get; set; }
        public bool Y6 { get; set; }
        public bool Y7 { get; set; }
    }
}
