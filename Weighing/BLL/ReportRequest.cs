/*
 * A plain data holder describing a car's plan report, with each lower-case property backed by its
 * own private field.
 */
namespace Weighing.BLL
{
    public class ReportRequest
    {
        private string _carNumber;
        private string _cardId;
        private int _isCompleted;
        private decimal _completedQuantity;
        private string _lane;
        private string _planId;

        /// <summary>
        /// The empty constructor leaves the strings null and the numbers zero until callers fill in
        /// the properties.
        /// </summary>
        public ReportRequest()
        {
        }

        public string carNumber { get => _carNumber; set => _carNumber = value; }
        public string cardId { get => _cardId; set => _cardId = value; }
        public int isCompleted { get => _isCompleted; set => _isCompleted = value; }
        public decimal completedQuantity { get => _completedQuantity; set => _completedQuantity = value; }
        public string lane { get => _lane; set => _lane = value; }
        public string planId { get => _planId; set => _planId = value; }
    }
}
