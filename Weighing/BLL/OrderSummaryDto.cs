/*
 * A plain data holder for one order summary; its variety, station, type, amount and car numbers
 * sit in private backing fields, while the order details and item list are auto-properties.
 */
using System.Collections.Generic;

namespace Weighing.BLL
{
    /// <summary>
    /// Order summary data; carNumberList may be null unless set, so callers check before
    /// enumerating.
    /// </summary>
    public class OrderSummaryDto
    {
        private string _variety;
        private string _stationId;
        private int _type;
        private int _amount;
        private IEnumerable<string> _carNumberList;
        /// <summary>
        /// The empty constructor sets nothing, so the strings, dates and ordersuminfo start at
        /// their defaults, with ordersuminfo null until assigned.
        /// </summary>
        public OrderSummaryDto()
        {
        }

        /// <summary>
        /// These accessors store values as given, with no checks or copying.
        /// </summary>
        public string variety { get => _variety; set => _variety = value; }
        public string stationId { get => _stationId; set => _stationId = value; }
        public int type { get => _type; set => _type = value; }
        public int amount { get => _amount; set => _amount = value; }
        public IEnumerable<string> carNumberList { get => _carNumberList; set => _carNumberList = value; }
        public string WeighCode { get; set; }
        public System.DateTime AddTime { get; set; }
        public int DelFlag { get; set; }
        public string OrderNumber { get; set; }
        public System.DateTime StartTime { get; set; }
        public System.DateTime EndTime { get; set; }
        public int OnlineStatus { get; set; }
        public int OrderStatus { get; set; }
        public List<OrderSummaryInfoDto> ordersuminfo { get; set; }
    }
}
