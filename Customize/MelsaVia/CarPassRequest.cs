/*
 * Mutable carrier for a car pass request: car number, lane, pass flag and request time. Lane and
 * passFlag are nullable, so a missing value stays distinct from zero, and requestTime is kept as a
 * plain string with no format enforced.
 */
namespace Customize.MelsaVia
{
    public class CarPassRequest
    {
        private string _carNumber;
        private int? _lane;
        private int? _passFlag;
        private string _requestTime;

        public CarPassRequest() { }

        public string carNumber
        {
            get { return _carNumber; }
            set { _carNumber = value; }
        }

        public int? lane
        {
            get { return _lane; }
            set { _lane = value; }
        }

        public int? passFlag
        {
            get { return _passFlag; }
            set { _passFlag = value; }
        }

        public string requestTime
        {
            get { return _requestTime; }
            set { _requestTime = value; }
        }
    }
}
