namespace Weighing.BLL.VIC
{
    /// <summary>A vehicle profile measured by the vehicle-information collector (sizes in the device's unit, cm).</summary>
    public class Vehicle
    {
        public int Length { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>Lane number.</summary>
        public int Lane { get; set; }
        /// <summary>Number of axles.</summary>
        public int Axles { get; set; }
        public int CarriageLength { get; set; }
        public int CarriageWidth { get; set; }
        public int CarriageHeight { get; set; }
    }

    /// <summary>A profile frame of the generic collector, with its frame fields.</summary>
    public class VICVehicle : Vehicle
    {
        public int SerialNum { get; set; }
        /// <summary>Vehicle model code.</summary>
        public int Model { get; set; }
        public int Direction { get; set; }
        public int Speed { get; set; }
    }

    /// <summary>A JSON message of the IMI-BES collector ("cmd":"vehicleResult" carries a profile).</summary>
    public class IMI_BESVehicle
    {
        public string cmd { get; set; }
        public int length { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public int carriageLength { get; set; }
        public int carriageWidth { get; set; }
        public int carriageHeight { get; set; }
        public int axleCount { get; set; }
    }
}
