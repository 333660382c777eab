/*
 * Two enums assign numeric codes to communication-port devices and device types; each type's code
 * equals its first device's ID, such as Axle and Axle1 both being 6.
 */
namespace ALVIMEX.Device
{
    /// <summary>
    /// 通讯接口设备ID 
    /// </summary>
    public enum CommPortDeviceID
    {
        Meter1 = 1,
        Meter2 = 2,
        Meter3 = 3,
        Meter4 = 4,
        IO = 5,
        Axle1 = 6,
        /// <summary>
        /// Axle2 is 11 rather than the next free number, so device IDs are not contiguous.
        /// </summary>
        Axle2 = 11,
        UHFReader1 = 7,
        UHFReader2 = 8,
    }
    /// <summary>
    /// 通讯设备类型
    /// </summary>
    public enum CommPortDeviceType
    {
        Meter = 1,
        IO=5,
        Axle=6,
        UHFReader=7,
        PLC = 2,
    }
}
