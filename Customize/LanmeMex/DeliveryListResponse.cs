/*
 * Declares the shapes of a delivery lookup. DeliveryQueryModel carries the filter values as
 * strings, and DeliveryListResponse is a PageResponse whose items are DeliveryModel records of
 * supplier, item, quantity and driver details. orgId is an int in results but a string in queries.
 */
namespace Customize.LanmeMex
{
    public class DeliveryListResponse : PageResponse<DeliveryModel>
    {
    }

    public class DeliveryModel
    {
        public int orgId { get; set; }

        public string barcodeNumber { get; set; }

        public string plateNumber { get; set; }

        public string supplierCode { get; set; }

        public string supplierName { get; set; }

        public string itemCode { get; set; }

        public string itemName { get; set; }

        public decimal deliveryQty { get; set; }

        public string uom { get; set; }

        public string driverName { get; set; }

        public string contactPhoneNumber { get; set; }

        public string driverIdNumber { get; set; }
    }

    public class DeliveryQueryModel
    {
        /// <summary>
        /// Defaults to empty, so unset filters are empty strings rather than null unless a caller
        /// assigns null.
        /// </summary>
        public string orgId { get; set; } = string.Empty;

        public string barcodeNumber { get; set; } = string.Empty;

        public string plateNumber { get; set; } = string.Empty;

        public string startDateTime { get; set; } = string.Empty;

        public string endDateTime { get; set; } = string.Empty;
    }
}
