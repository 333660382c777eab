/*
 * Reports a named device's status with a remark and a timestamp taken when each instance is
 * created.
 */
namespace Weighing.Entity
{
    public class DeviceModel
    {
        //设备名称
        public string DeviceName { get; set; }

        public DeviceStatusEnum DeviceStatus { get; set; }

        public string Remark { get; set; }

        public long Timestamp { get; set; } = Utils.GetTimestamp(true);
    }
}
