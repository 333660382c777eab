/*
 * Holds one vehicle's tare record as strings: access code, plate, curb weight, axle, GPS and UKEY
 * data, voucher number, coordinates, QR code text and tare picture.
 */
namespace Customize.MiveNex
{
    public class TareInfoModel
    {
        public string AccessCode { get; set; }
        public string VehiclePlate { get; set; }
        public string CurbWeight { get; set; }
        public string Axle { get; set; }

        public string Gps { get; set; }
        public string Ukey { get; set; }

        public string VoucherNo { get; set; }
        public string Longitude { get; set; }
        public string Latitude { get; set; }
        public string QrCodeText { get; set; }
        public string TarePic { get; set; }
    }
}
