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
        public OrderSummaryDto()
        {
        }

        public string variety { get => _variety; set => _variety = value; }
        public string stationId { get => _stationId; set => _stationId = value; }
        public int type { get => _type; set => _type = value; }
        public int amount { get => _amount; set => _amount = value; }
        public IEnumerable<string> carNumberList { get => _carNumberList; set => _carNumberList = value; }
    }
}
