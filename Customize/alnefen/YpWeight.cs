/*
 * Holds one weighing record as plain mutable properties: vehicle and scale identifiers, customer,
 * product and order details, three free text fields, five nullable weights and a vehicle image.
 * Each property reads and writes its own backing field with no conversion or validation, so any
 * value, including null, is stored exactly as assigned.
 */
namespace Customize.alnefen
{
    public class YpWeight
    {
        private string _carNumber;
        private string _poundType;

        private string _serialNumber;
        private string _customerName;
        private string _productName;
        private string _specification;
        /// <summary>
        /// The weights are nullable decimals, so a weighing that has not taken place can be held as
        /// null rather than zero.
        /// </summary>
        private decimal? _totalWeight;
        private decimal? _tareWeight;
        private decimal? _netWeight;
        private decimal? _firstTimeWeight;
        private decimal? _secondTimeWeight;
        private string _orderNumber;
        /// <summary>
        /// Backs OrderType, the one property whose name starts with a capital letter; reflection
        /// lookups such as Type.GetProperty are case-sensitive by default and must use that exact
        /// spelling.
        /// </summary>
        private string _OrderType;
        private string _textField1;
        private string _textField2;
        private string _textField3;
        /// <summary>
        /// Typed as object, so the setter accepts any value and callers must cast it back to
        /// whatever type they stored.
        /// </summary>
        private object _carImage;

        /// <summary>
        /// Leaves every field at its default: null for each string, each weight and the image.
        /// </summary>
        public YpWeight()
        {
        }

        /// <summary>
        /// 车辆号码
        /// </summary>
        public string carNumber
        {
            get { return this._carNumber; }
            set { this._carNumber = value; }
        }
        /// <summary>
        /// 地磅类型
        /// </summary>
        public string poundType
        {
            get { return this._poundType; }
            set { this._poundType = value; }
        }
        public string serialNumber
        {
            get { return this._serialNumber; }
            set { this._serialNumber = value; }
        }
        public string customerName
        {
            get { return this._customerName; }
            set { this._customerName = value; }
        }
        public string productName
        {
            get { return this._productName; }
            set { this._productName = value; }
        }
        public string specification
        {
            get { return this._specification; }
            set { this._specification = value; }
        }
        public decimal? totalWeight
        {
            get { return this._totalWeight; }
            set { this._totalWeight = value; }
        }
        /// <summary>
        /// No relation between total, tare and net weight is enforced here; each is set on its own
        /// and negative values are accepted.
        /// </summary>
        public decimal? tareWeight
        {
            get { return this._tareWeight; }
            set { this._tareWeight = value; }
        }
        public decimal? netWeight
        {
            get { return this._netWeight; }
            set { this._netWeight = value; }
        }
        public decimal? firstTimeWeight
        {
            get { return this._firstTimeWeight; }
            set { this._firstTimeWeight = value; }
        }
        public decimal? secondTimeWeight
        {
            get { return this._secondTimeWeight; }
            set { this._secondTimeWeight = value; }
        }
        /// <summary>
        /// 订单号
        /// </summary>
        public string orderNumber
        {
            get { return this._orderNumber; }
            set { this._orderNumber = value; }
        }
        /// <summary>
        /// 订单类型
        /// </summary>
        public string OrderType
        {
            get { return this._OrderType; }
            set { this._OrderType = value; }
        }
        public string textField1
        {
            get { return this._textField1; }
            set { this._textField1 = value; }
        }
        public string textField2
        {
            get { return this._textField2; }
            set { this._textField2 = value; }
        }
        public string textField3
        {
            get { return this._textField3; }
            set { this._textField3 = value; }
        }
        public object carImage
        {
            get { return this._carImage; }
            set { this._carImage = value; }
        }

    }
}
