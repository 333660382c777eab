/*
 * Outline measurement records. Vehicle holds the dimensions, axle count and lane as ints.
 * VICVehicle adds the frame's serial, model, direction and speed, and IMI_BESVehicle mirrors that
 * camera's JSON names.
 */
namespace Weighing.BLL.VIC
{
    /// <summary>车辆外廓信息（长宽高、车厢尺寸、轴数、车道）</summary>
    public class Vehicle
    {
        public int Length { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int CarriageLength { get; set; }
        public int CarriageWidth { get; set; }
        public int CarriageHeight { get; set; }
        public int Axles { get; set; }
        public int Lane { get; set; }
    }

    /// <summary>外廓仪帧里的车辆信息（序号、车型、方向、车速）</summary>
    public class VICVehicle : Vehicle
    {
        public int SerialNum { get; set; }
        public int Model { get; set; }
        public int Direction { get; set; }
        public int Speed { get; set; }
    }

    /// <summary>IMI-BES 抓拍机的 JSON 消息（cmd = vehicleResult 时为车辆结果）</summary>
    public class IMI_BESVehicle
    {
        public string cmd { get; set; }
        public int length { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public int carriageLength { get; set; }
        public int carriageWidth { get; set; }
        public int carriageHeight { get; set; }
        /// <summary>
        /// This is named axleCount, not Axles as on Vehicle, so copying a message into a Vehicle
        /// must map it by hand.
        /// </summary>
        public int axleCount { get; set; }
    }
}
