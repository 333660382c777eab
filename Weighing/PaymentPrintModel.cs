/*
 * Holds one payment-print record as plain properties over backing fields: car number, station,
 * record and first-weighing ids, weighing time and count, plus decimal weight, first weight,
 * charged weight and receipts. It is the element type of the data list in PaymentPrintDownLoad.
 */
namespace Weighing
{
    public class PaymentPrintModel
    {
        private string _carNumber;
        private decimal _chargedWeight;
        private string _firstWeighingId;
        private decimal _firstWeight;
        private string _id;
        private decimal _receipts;
        private string _stationId;
        /// <summary>
        /// The weighing time is kept as text, not as a DateTime, so any parsing is left to the code
        /// that uses it.
        /// </summary>
        private string _weighingTime;
        /// <summary>
        /// An integer count, separate from the decimal weight fields.
        /// </summary>
        private int _weighingTimes;
        private decimal _weight;
        public PaymentPrintModel()
        {
        }

        /// <summary>
        /// Each property only reads or writes its field, with no checks, so null strings and zero
        /// or negative amounts pass through unchanged.
        /// </summary>
        public string carNumber
        {
            get { return _carNumber; }
            set { _carNumber = value; }
        }
        public decimal chargedWeight
        {
            get { return _chargedWeight; }
            set { _chargedWeight = value; }
        }
        public string firstWeighingId
        {
            get { return _firstWeighingId; }
            set { _firstWeighingId = value; }
        }
        public decimal firstWeight
        {
            get { return _firstWeight; }
            set { _firstWeight = value; }
        }
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        public decimal receipts
        {
            get { return _receipts; }
            set { _receipts = value; }
        }
        public string stationId
        {
            get { return _stationId; }
            set { _stationId = value; }
        }
        public string weighingTime
        {
            get { return _weighingTime; }
            set { _weighingTime = value; }
        }
        public int weighingTimes
        {
            get { return _weighingTimes; }
            set { _weighingTimes = value; }
        }
        public decimal weight
        {
            get { return _weight; }
            set { _weight = value; }
        }
    }
}
