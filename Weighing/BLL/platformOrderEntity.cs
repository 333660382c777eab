/*
 * Holds one order record as plain properties. Each property is backed by a private field, and its
 * accessors only read and write that field. Several integers carry codes that are described on
 * their properties: pound_type, credit_amount, status, is_used and unload_type. Numeric and
 * DateTime members are value types, so unset values read as 0 or DateTime.MinValue rather than
 * null. platformOrderBLL uses this class as the entity type for its ThirdPartyDB access.
 */
using System;
using Weighing.Entity;

namespace Weighing.BLL
{
    public class platformOrderEntity : BaseEntity
    {
        /// <summary>
        /// An int, so a record that was never filled has id 0.
        /// </summary>
        private int _id;
        /// <summary>
        /// 订单ID
        /// </summary>
        public int id { get { return this._id; } set { this._id = value; } }
        private string _station_id;
        /// <summary>
        /// 站点ID
        /// </summary>
        public string station_id { get { return this._station_id; } set { this._station_id = value; } }
        private string _serial_number;
        /// <summary>
        /// 订单号
        /// </summary>
        public string serial_number { get { return this._serial_number; } set { this._serial_number = value; } }
        private string _consigner;
        /// <summary>
        /// 供货单位
        /// </summary>
        public string consigner { get { return this._consigner; } set { this._consigner = value; } }
        private string _consignee;
        /// <summary>
        /// 收货单位
        /// </summary>
        public string consignee { get { return this._consignee; } set { this._consignee = value; } }
        private string _variety;
        /// <summary>
        /// 品种
        /// </summary>
        public string variety { get { return this._variety; } set { this._variety = value; } }
        private string _specification;
        /// <summary>
        /// 规格
        /// </summary>
        public string specification { get { return this._specification; } set { this._specification = value; } }
        /// <summary>
        /// With the default value 0, a new instance reports the 0 code described below, not an
        /// unknown state.
        /// </summary>
        private int _pound_type;
        /// <summary>
        /// 生水/毛重类型（1 生水，0毛重）
        /// </summary>
        public int pound_type { get { return this._pound_type; } set { this._pound_type = value; } }
        /// <summary>
        /// order_quantity, completed_quantity and surplus_quantity are set independently. With an
        /// order quantity of 100 and a completed quantity of 30, surplus_quantity is whatever was
        /// assigned, not a computed 70.
        /// </summary>
        private decimal _order_quantity;
        /// <summary>
        /// 计划量
        /// </summary>
        public decimal order_quantity { get { return this._order_quantity; } set { this._order_quantity = value; } }
        private decimal _completed_quantity;
        /// <summary>
        /// 已完成量
        /// </summary>
        public decimal completed_quantity { get { return this._completed_quantity; } set { this._completed_quantity = value; } }
        private decimal _surplus_quantity;
        /// <summary>
        /// 剩余量
        /// </summary>
        public decimal surplus_quantity { get { return this._surplus_quantity; } set { this._surplus_quantity = value; } }
        /// <summary>
        /// Despite its name, this is an int flag with the two codes below, and it defaults to 0.
        /// </summary>
        private int _credit_amount;
        /// <summary>
        /// 信用记账（1为现金交易,0信用记账）
        /// </summary>
        public int credit_amount { get { return this._credit_amount; } set { this._credit_amount = value; } }
        /// <summary>
        /// The certificate and code numbers in the memo fields are plain strings, and nothing here
        /// checks their format.
        /// </summary>
        private string _memo1;
        /// <summary>
        /// 动物防疫合格证
        /// </summary>
        public string memo1 { get { return this._memo1; } set { this._memo1 = value; } }
        private string _memo3;
        /// <summary>
        /// 运载工具消毒合格证编号
        /// </summary>
        public string memo3 { get { return this._memo3; } set { this._memo3 = value; } }
        private string _memo4;
        /// <summary>
        /// 检疫证明编号
        /// </summary>
        public string memo4 { get { return this._memo4; } set { this._memo4 = value; } }
        private string _memo5;
        /// <summary>
        /// 组织机构代码
        /// </summary>
        public string memo5 { get { return this._memo5; } set { this._memo5 = value; } }
        /// <summary>
        /// The yes or no answers in memo10 through memo12 are stored as text, so their wording
        /// depends on whoever writes them.
        /// </summary>
        private string _memo10;
        /// <summary>
        /// 是否进水
        /// </summary>
        public string memo10 { get { return this._memo10; } set { this._memo10 = value; } }
        private string _memo11;
        /// <summary>
        /// 是否面封
        /// </summary>
        public string memo11 { get { return this._memo11; } set { this._memo11 = value; } }
        private string _memo12;
        /// <summary>
        /// 是否加盖帆布
        /// </summary>
        public string memo12 { get { return this._memo12; } set { this._memo12 = value; } }
        private string _memo13;
        /// <summary>
        /// 装车操作员
        /// </summary>
        public string memo13 { get { return this._memo13; } set { this._memo13 = value; } }
        private string _memo14;
        /// <summary>
        /// 备注
        /// </summary>
        public string memo14 { get { return this._memo14; } set { this._memo14 = value; } }
        /// <summary>
        /// Not nullable: a missing time reads as DateTime.MinValue.
        /// </summary>
        private DateTime _created_time;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime created_time { get { return this._created_time; } set { this._created_time = value; } }
        private DateTime _expire_time;
        /// <summary>
        /// 到期时间
        /// </summary>
        public DateTime expire_time { get { return this._expire_time; } set { this._expire_time = value; } }
        /// <summary>
        /// status and is_used are separate fields, and nothing here keeps them consistent with each
        /// other.
        /// </summary>
        private int _status;
        /// <summary>
        /// 订单状态(1完成，0未完成)
        /// </summary>
        public int status { get { return this._status; } set { this._status = value; } }
        private DateTime _update_time;
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime update_time { get { return this._update_time; } set { this._update_time = value; } }
        private DateTime _download_time;
        /// <summary>
        /// 下载时间
        /// </summary>
        public DateTime download_time { get { return this._download_time; } set { this._download_time = value; } }
        /// <summary>
        /// Three states, unlike the two-state status.
        /// </summary>
        private int _is_used;
        /// <summary>
        /// 0、未使用；1、使用中；2、完成
        /// </summary>
        public int is_used { get { return this._is_used; } set { this._is_used = value; } }

        /// <summary>
        /// Defaults to 0, the first code below.
        /// </summary>
        private int _unload_type;
        /// <summary>
        /// 0:原料发货  1:销售发货
        /// </summary>
        public int unload_type { get { return this._unload_type; } set { this._unload_type = value; } }

        /// <summary>
        /// An int, with no codes documented here.
        /// </summary>
        private int _is_checked;
        /// <summary>
        /// 是否检车
        /// </summary>
        public int is_checked { get { return this._is_checked; } set { this._is_checked = value; } }


        /// <summary>
        /// The ids use different types: customer_id is a string, contract_id is a long and user_id
        /// is an int.
        /// </summary>
        private string _customer_id;
        /// <summary>
        /// 客户Id
        /// </summary>
        public string customer_id { get { return this._customer_id; } set { this._customer_id = value; } }

        private long _contract_id;
        /// <summary>
        /// 合同编码
        /// </summary>
        public long contract_id { get { return this._contract_id; } set { this._contract_id = value; } }

        private int _user_id;
        /// <summary>
        /// 用户Id
        /// </summary>
        public int user_id { get { return this._user_id; } set { this._user_id = value; } }


    }
}
