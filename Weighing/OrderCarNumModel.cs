/*
 * Model for one vehicle linked to an order, mapped to the OrderCarDetail table through its Table,
 * PrimaryKey and Column attributes, with each column named exactly like its property. The id is
 * marked as an auto-incrementing primary key, and several identifiers are kept as text.
 */
using Newtonsoft.Json;
using Weighing.Comm;

namespace Weighing
{
    [Table("OrderCarDetail")]
    [PrimaryKey("Id", AutoIncrement = true)]
    public class OrderCarNumModel
    {
        /// <summary>
        /// 磅单ID
        /// </summary>
        private int _id;
        [Column("id")]
        public int id
        {
            get { return _id; }
            set { _id = value; }

        }
        /// <summary>
        /// 车牌号
        /// </summary>
        private string _carNumber;
        [Column("carNumber")]
        public string carNumber
        {
            get { return _carNumber; }
            set { _carNumber = value; }

        }
        /// <summary>
        /// 是否禁用0：否1：是
        /// </summary>
        private int _isEnabled;
        /// <summary>
        /// Kept as an int rather than bool, so the 0 and 1 flag maps straight onto an integer
        /// column.
        /// </summary>
        [Column("isEnabled")]
        public int isEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }

        }
        /// <summary>
        /// 关联订单ID
        /// </summary>
        private string _orderId;
        /// <summary>
        /// The linked order's ID is text here, unlike this row's own integer id.
        /// </summary>
        [Column("orderId")]
        public string orderId
        {
            get { return _orderId; }
            set { _orderId = value; }

        }
        /// <summary>
        /// 运输公司流水编号
        /// </summary>
        private string _orderSerialNumber;
        /// <summary>
        /// Serial number and company name are plain text with no length or format check in this
        /// class.
        /// </summary>
        [Column("orderSerialNumber")]
        public string orderSerialNumber
        {
            get { return _orderSerialNumber; }
            set { _orderSerialNumber = value; }

        }
        /// <summary>
        /// 运输公司名称
        /// </summary>
        private string _trafficDepartment;
        [Column("trafficDepartment")]
        public string trafficDepartment
        {
            get { return _trafficDepartment; }
            set { _trafficDepartment = value; }
        }
        /// <summary>
        /// 版本号
        /// </summary>
        private string _version;
        /// <summary>
        /// The version is stored as text, so comparing two versions means comparing strings unless
        /// a caller parses them.
        /// </summary>
        [Column("version")]
        public string version
        {
            get { return _version; }
            set { _version = value; }

        }
    }
}
