/*
 * Wraps a single Vehicle reference in a get/set property that is null until assigned.
 */
namespace Weighing.Pribera
{
    public class Target
    {
        private Vehicle _vehicle;

        public Vehicle vehicle
        {
            get
            {
                return _vehicle;
            }
            set
            {
                _vehicle = value;
            }
        }

    }
}
