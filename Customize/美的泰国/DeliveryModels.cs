/*
 * Shapes for a paged delivery query. DeliveryQueryModel holds the filter values.
 * DeliveryListResponse wraps a status code and messages around a DeliveryPage, whose list carries
 * one DeliveryModel per delivery record beside the paging counts.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Dynamic;
using Weighing;
using Weighing.Comm;
using Weighing.BLL;
using Weighing.Entity;
using System.Security.Policy;
using System.Web;

namespace Customize.美的泰国
{
    public class DeliveryListResponse
    {
        /// <summary>
        /// Starts at -1, so a reply that omits code does not read as 0.
        /// </summary>
        public int code { get; set; } = -1;
        public string msg { get; set; }
        public string errMsg { get; set; }
        public string timestamp { get; set; }
        public DeliveryPage data { get; set; }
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

        /// <summary>
        /// Quantity in the unit named by uom.
        /// </summary>
        public decimal deliveryQty { get; set; }

        public string uom { get; set; }

        public string driverName { get; set; }

        public string contactPhoneNumber { get; set; }

        public string driverIdNumber { get; set; }
    }

    public class DeliveryPage
    {
        public List<DeliveryModel> list { get; set; }

        public int totalCount { get; set; }

        public int totalPage { get; set; }

        public int pageNo { get; set; }

        public int pageSize { get; set; }

        public int offset { get; set; }
    }

    public class DeliveryQueryModel 
    {
        /// <summary>
        /// Every filter starts as an empty string rather than null, and orgId is text here though
        /// DeliveryModel.orgId is an int.
        /// </summary>
        public string orgId { get; set; } = string.Empty;

        public string barcodeNumber { get; set; } = string.Empty;

        public string plateNumber { get; set; } = string.Empty;

        public string startDateTime { get; set; } = string.Empty;

        public string endDateTime { get; set; } = string.Empty;
    }
}
