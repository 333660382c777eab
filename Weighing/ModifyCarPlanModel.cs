/*
 * Extends CarPlanModel with a serial number, an amount and a client serial, each a plain property
 * over its own backing field.
 */
namespace Weighing
{
    /// <summary>
    /// ModifyCarPlan Model
    /// </summary>
    public class ModifyCarPlanModel : CarPlanModel
    {
        private string _serial_number;
        public string serial_number
        {
            get { return _serial_number; }
            set { _serial_number = value; }
        }

        private decimal _amount;
        public decimal amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        private string _clientSn;
        public string clientSn
        {
            get { return _clientSn; }
            set { _clientSn = value; }
        }
    }
}
