/*
 * Holds one weighing result as plain mutable properties. These are the device and scale
 * identifiers, the task order and truck it belongs to, three weights, and when gross and tare were
 * taken. Each property only reads and writes its own private field, so nothing is validated or
 * derived and values may be set in any order. Weights are decimal and default to zero, while the
 * weighing type and both weighing times are kept as raw strings.
 */
namespace Customize.德高
{
    public class DGWeight
    {
        /// <summary>
        /// After construction every string property is null and GrossWeight, TareWeight and
        /// NetWeight are zero.
        /// </summary>
        public DGWeight()
        {
           
        }


        /// <summary>
        /// 设备Id
        /// </summary>
        private string _FacilityId;

        public string FacilityId
        {
            get { return _FacilityId; }
            set { _FacilityId = value; }
        }
        /// <summary>
        /// 设备编码
        /// </summary>
        private string _FacilityNumber;

        public string FacilityNumber
        {
            get { return _FacilityNumber; }
            set { _FacilityNumber = value; }
        }
        /// <summary>
        /// 任务单号
        /// </summary>
        private string _ResNumber;

        public string ResNumber
        {
            get { return _ResNumber; }
            set { _ResNumber = value; }
        }
        /// <summary>
        /// 业务类型
        /// </summary>
        private string _BizType;

        public string BizType
        {
            get { return _BizType; }
            set { _BizType = value; }
        }
        /// <summary>
        /// 数据类型 eg: 毛重或皮重
        /// </summary>
        private string _DatType;

        /// <summary>
        /// Spelled DatType here but DataType on DGOrder, so code copying between the two classes
        /// must map the names by hand.
        /// </summary>
        public string DatType
        {
            get { return _DatType; }
            set { _DatType = value; }
        }
        /// <summary>
        /// 车牌号
        /// </summary>
        private string _TruckNumber;

        public string TruckNumber
        {
            get { return _TruckNumber; }
            set { _TruckNumber = value; }
        }
        /// <summary>
        /// 地磅编号
        /// </summary>
        private string _loadometerNumber;

        /// <summary>
        /// Keeps the lower-case name loadometerNumber, unlike every other property in both classes.
        /// </summary>
        public string loadometerNumber
        {
            get { return _loadometerNumber; }
            set { _loadometerNumber = value; }
        }
        /// <summary>
        /// 称重编号
        /// </summary>
        private string _WeighedNumber;

        public string WeighedNumber
        {
            get { return _WeighedNumber; }
            set { _WeighedNumber = value; }
        }
        /// <summary>
        /// 毛重
        /// </summary>
        private decimal _GrossWeight;

        public decimal GrossWeight
        {
            get { return _GrossWeight; }
            set { _GrossWeight = value; }
        }
        /// <summary>
        /// 皮重
        /// </summary>
        private decimal _TareWeight;

        public decimal TareWeight
        {
            get { return _TareWeight; }
            set { _TareWeight = value; }
        }
        /// <summary>
        /// 净重
        /// </summary>
        private decimal _NetWeight;

        /// <summary>
        /// Stored as assigned and never computed: with gross 30 and tare 12 it stays 0 unless a
        /// caller sets 18 itself.
        /// </summary>
        public decimal NetWeight
        {
            get { return _NetWeight; }
            set { _NetWeight = value; }
        }
        /// <summary>
        /// 称重类型 eg:1:汽车，0:列车
        /// </summary>
        private string _WeighedType;

        /// <summary>
        /// Any string is accepted, so codes other than the documented ones are stored unchanged.
        /// </summary>
        public string WeighedType
        {
            get { return _WeighedType; }
            set { _WeighedType = value; }
        }
        /// <summary>
        /// 毛重称重时间
        /// </summary>
        private string _WeighedGrossWeightTime;

        /// <summary>
        /// Kept as text with no parsing or format check, so a time in any format is stored as
        /// given.
        /// </summary>
        public string WeighedGrossWeightTime
        {
            get { return _WeighedGrossWeightTime; }
            set { _WeighedGrossWeightTime = value; }
        }
        /// <summary>
        /// 皮重称重时间
        /// </summary>
        private string _WeighedTareWeightTime;

        public string WeighedTareWeightTime
        {
            get { return _WeighedTareWeightTime; }
            set { _WeighedTareWeightTime = value; }
        }
    }
}
