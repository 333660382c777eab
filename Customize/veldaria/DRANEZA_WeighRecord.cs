/*
 * Defines the data shapes used with the ERP. ErpResponse wraps each reply, WeighRecord is the body
 * posted for a finished weighing, and Token keeps the login code with a one-hour lifetime that
 * restarts whenever a code is assigned.
 */
using System;

namespace Customize.veldaria
{

    /// <summary>
    /// 返回消息
    /// </summary>
    public class ErpResponse
    {
        /// <summary>
        /// Starts at -1 so that a reply which never sets code does not read as success; callers
        /// treat only 1 as success.
        /// </summary>
        private int _code = -1;
        private string _message;
        /// <summary>
        /// Held as object; the token request reads the login code back from it with ToString.
        /// </summary>
        private object _data;
        public ErpResponse() { }

        /// <summary>
        /// 状态码：1正常
        /// </summary>
        public int code { get => _code; set => _code = value; }
        /// <summary>
        /// 状态消息/接口的异常消息
        /// </summary>
        public string message { get => _message; set => _message = value; }
        /// <summary>
        /// 接口返回的JSON数据
        /// </summary>
        public object data { get => _data; set => _data = value; }
    }

    /// <summary>
    /// 计量数据
    /// </summary>
    public class WeighRecord
    {
        /// <summary>
        /// Times are kept as strings, copied unchanged from the weighing record, while weights are
        /// decimals.
        /// </summary>
        private string _WeighInCode;
        private string _SYS_Create;
        private string _TruckNum;
        private string _InventoryOID;
        /// <summary>
        /// 供应商名字，不需要传
        /// </summary>
        private string _VenName = string.Empty;
        private string _Plannumber;
        private string _PurchasePlanOID;
        /// <summary>
        /// The weights are copied from nullable values on the weighing record: tare and net must be
        /// present before upload, and a missing deduction becomes 0.
        /// </summary>
        private decimal _GrossNum;
        private string _GrossDt;
        private decimal _TareNum;
        private string _TareDt;
        private decimal _DeductNum;
        private decimal _Netweight;

        public WeighRecord() { }

        /// <summary>
        /// 计量单号
        /// </summary>
        public string WeighInCode { get => _WeighInCode; set => _WeighInCode = value; }
        /// <summary>
        /// 创建时间（计量单创建时间，首次称重时间）
        /// </summary>
        public string SYS_Create { get => _SYS_Create; set => _SYS_Create = value; }
        /// <summary>
        /// 车牌
        /// </summary>
        public string TruckNum { get => _TruckNum; set => _TruckNum = value; }
        /// <summary>
        /// 物料OID
        /// </summary>
        public string InventoryOID { get => _InventoryOID; set => _InventoryOID = value; }
        /// <summary>
        /// 供应商名字
        /// </summary>
        public string VenName { get => _VenName; set => _VenName = value; }
        /// <summary>
        /// 计划单号
        /// </summary>
        public string Plannumber { get => _Plannumber; set => _Plannumber = value; }
        /// <summary>
        /// 采购订单/计划生成OID
        /// </summary>
        public string PurchasePlanOID { get => _PurchasePlanOID; set => _PurchasePlanOID = value; }
        /// <summary>
        /// 毛重
        /// </summary>
        public decimal GrossNum { get => _GrossNum; set => _GrossNum = value; }
        /// <summary>
        /// 毛重时间
        /// </summary>
        public string GrossDt { get => _GrossDt; set => _GrossDt = value; }
        /// <summary>
        /// 皮重
        /// </summary>
        public decimal TareNum { get => _TareNum; set => _TareNum = value; }
        /// <summary>
        /// 皮重时间
        /// </summary>
        public string TareDt { get => _TareDt; set => _TareDt = value; }
        /// <summary>
        /// 扣重
        /// </summary>
        public decimal DeductNum { get => _DeductNum; set => _DeductNum = value; }
        /// <summary>
        /// 净重
        /// </summary>
        public decimal Netweight { get => _Netweight; set => _Netweight = value; }
    }

    /// <summary>
    /// 表示接口令牌
    /// </summary>
    public class Token
    {
        /// <summary>
        /// Assigning Code, even an empty string, sets ExpireTime to now plus one hour, so a code
        /// set at time t stays valid until t + 1 h; a cleared code still fails IsValid because it
        /// is blank.
        /// </summary>
        string _Code;
        /// <summary>
        /// A new Token has an expiry but no code, so IsValid stays false until the first
        /// assignment.
        /// </summary>
        DateTime _ExpireTime = DateTime.Now.AddHours(1);
        public Token() { }
        /// <summary>
        /// 口令
        /// </summary>
        public string Code { get => _Code; set { _Code = value; ExpireTime = DateTime.Now.AddHours(1); } }
        /// <summary>
        /// 口令过期时间
        /// </summary>
        public DateTime ExpireTime { get => _ExpireTime; set => _ExpireTime = value; }
        /// <summary>
        /// 判断口令有效性，有效期1小时
        /// </summary>
        public bool IsValid => !string.IsNullOrWhiteSpace(_Code) && DateTime.Now < ExpireTime;
    }
}
