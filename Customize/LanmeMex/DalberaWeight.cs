using System;

namespace Customize.LanmeMex
{
    /// <summary>
    /// Body of the ticket upload; the property names are serialized as the JSON keys, so renaming
    /// one changes the request.
    /// </summary>
    public class DalberaWeight
    {

        /// <summary>
        /// 地磅得到id
        /// </summary>
        private int _invOrgId;
        /// <summary>
        /// 送货单条码号
        /// </summary>
        private string _deliveryBarcode;

        /// <summary>
        /// 磅单号
        /// </summary>
        private string _fbillNumber;

        /// <summary>
        /// 净重
        /// </summary>
        private decimal _netWeight;

        /// <summary>
        /// 车牌号
        /// </summary>
        private string _truckNum;

        /// <summary>
        /// 毛重
        /// </summary>
        private decimal _grossWeight;
        /// <summary>
        /// 皮重
        /// </summary>
        private decimal _tare;
        /// <summary>
        /// 毛重时间
        /// </summary>
        private string _grossWeightTime = String.Empty;
        /// <summary>
        /// 皮重时间
        /// </summary>
        private string _tareTime = String.Empty;
        /// <summary>
        /// 单材质单件重量单位
        /// </summary>
        private string _unit = "KG";

        /// <summary>
        /// 称重状态
        /// </summary>
        private string _weighstatus;

        /// <summary>
        /// 物料代码
        /// </summary>
        private string _mitemCode = String.Empty;

        /// <summary>
        /// 物料描述
        /// </summary>
        private string _mitemDesc = String.Empty;

        /// <summary>
        /// 发货单位
        /// </summary>
        private string _forwardingUnit = String.Empty;

        /// <summary>
        /// 收货单位
        /// </summary>
        private string _receivingUnit = String.Empty;

        /// <summary>
        /// 运输单位
        /// </summary>
        private string _transportUnit = String.Empty;

        /// <summary>
        /// 物品名称
        /// </summary>
        private string _nameOfGoods = String.Empty;

        public DalberaWeight() { }

        /// <summary>
        /// 地磅得到id
        /// </summary>
        public int invOrgId
        {
            get { return _invOrgId; }
            set { _invOrgId = value; }
        }
        /// <summary>
        /// 送货单条码号
        /// </summary>
        public string deliveryBarcode
        {
            get { return _deliveryBarcode; }
            set { _deliveryBarcode = value; }
        }

        /// <summary>
        /// 磅单号
        /// </summary>
        public string fbillNumber
        {
            // The ticket number is also the serial number passed to SetZcUploadState, so it must
            // match the local record.
            get { return _fbillNumber; }
            set { _fbillNumber = value; }
        }

        /// <summary>
        /// 净重
        /// </summary>
        public decimal netWeight
        {
            get { return _netWeight; }
            set { _netWeight = value; }
        }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string truckNum
        {
            get { return _truckNum; }
            set { _truckNum = value; }
        }

        /// <summary>
        /// 毛重
        /// </summary>
        public decimal grossWeight
        {
            get { return _grossWeight; }
            set { _grossWeight = value; }
        }
        /// <summary>
        /// 皮重
        /// </summary>
        public decimal tare
        {
            get { return _tare; }
            set { _tare = value; }
        }

        /// <summary>
        /// 毛重时间
        /// </summary>
        public string grossWeightTime
        {
            get { return _grossWeightTime; }
            set { _grossWeightTime = value; }
        }

        /// <summary>
        /// 皮重时间
        /// </summary>
        public string tareTime
        {
            get { return _tareTime; }
            set { _tareTime = value; }
        }

        /// <summary>
        /// 单材质单件重量单位
        /// </summary>
        public string unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        /// <summary>
        /// 称重状态
        /// </summary>
        public string weighstatus
        {
            get { return _weighstatus; }
            set { _weighstatus = value; }
        }

        /// <summary>
        /// 物料代码
        /// </summary>
        public string mitemCode
        {
            get { return _mitemCode; }
            set { _mitemCode = value; }
        }

        /// <summary>
        /// 物料描述
        /// </summary>
        public string mitemDesc
        {
            get { return _mitemDesc; }
            set { _mitemDesc = value; }
        }

        /// <summary>
        /// 发货单位
        /// </summary>
        public string forwardingUnit
        {
            get { return _forwardingUnit; }
            set { _forwardingUnit = value; }
        }

        /// <summary>
        /// 收货单位
        /// </summary>
        public string receivingUnit
        {
            get { return _receivingUnit; }
            set { _receivingUnit = value; }
        }

        /// <summary>
        /// 运输单位
        /// </summary>
        public string transportUnit
        {
            get { return _transportUnit; }
            set { _transportUnit = value; }
        }

        /// <summary>
        /// 物品名称
        /// </summary>
        public string nameOfGoods
        {
            get { return _nameOfGoods; }
            set { _nameOfGoods = value; }
        }


    }
}
