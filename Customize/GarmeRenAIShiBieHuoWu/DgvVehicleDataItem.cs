/*
 * Holds one vehicle number and customer pair as a plain record, filled either by the two-argument
 * constructor or by setting the properties after parameterless construction.
 */
namespace Customize.GarmeRenAIShiBieHuoWu
{
    public class DgvVehicleDataItem
    {
        private string vehicleNumber;
        private string customer;

        public DgvVehicleDataItem()
        {
        }

        /// <summary>
        /// Assigns through the properties rather than the fields, so any setter logic also applies
        /// to constructed items.
        /// </summary>
        public DgvVehicleDataItem(string vehicleNumber, string customer)
        {
            this.VehicleNumber = vehicleNumber;
            this.Customer = customer;
        }

        public string VehicleNumber
        {
            get
            {
                return this.vehicleNumber;
            }
            set
            {
                this.vehicleNumber = value;
            }
        }

        public string Customer
        {
            get
            {
                return this.customer;
            }
            set
            {
                this.customer = value;
            }
        }
    }
}
