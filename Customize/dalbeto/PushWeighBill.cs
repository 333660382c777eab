/*
 * Describes one weigh bill to push: the parties, the material, the gross, tare and net weights
 * with their times, a dispatch ID, a station code, a local business ID, a source, a remark and
 * attached images. Every property is a plain stored field with no validation or conversion. Any
 * rule in the summaries, such as tonnes to two decimals, must be met by the caller before
 * assigning. Nullable weight and time fields let an unset value stay null instead of becoming
 * zero, so a missing tare stays distinct from a tare of 0.0.
 */
using System.Collections.Generic;

namespace Customize.dalbeto
{
    public class PushWeighBill
    {
        /// <summary>
        /// weighCode and the other descriptive strings accept null or empty values; nothing here
        /// requires any of them.
        /// </summary>
        private string _weighCode;
        private string _plateNumber;
        private string _forwardingUnit;
        private string _consigneeUnit;
        private string _construction;
        private string _materialName;
        private string _materialSpec;
        /// <summary>
        /// Nullable so an unknown weight stays null, while 0.0 means an actual zero reading.
        /// </summary>
        private double? _grossWeight;
        private double? _tareWeight;
        /// <summary>
        /// netWeight is a separate stored field and is not computed from gross and tare: a caller
        /// who sets gross 12.50 and tare 4.20 must also set net to 8.30 itself.
        /// </summary>
        private double? _netWeight;
        private string _weightUnit;
        private long? _grossTimeL;
        private long? _tareTimeL;
        private string _lpId;
        private string _weighStationCode;
        /// <summary>
        /// Same name and type as the thirdWeighId in DelWeighBill and PushWeighImg.
        /// </summary>
        private string _thirdWeighId;
        private string _source;
        private string _remark;
        /// <summary>
        /// Starts as null, not as an empty list, so a list must be assigned to weighImgs before any
        /// image is added.
        /// </summary>
        private List<WeighImg> _weighImgs;

        /// <summary>
        /// Leaves every field at its default: the strings and the image list are null, and the
        /// nullable weights and times are null.
        /// </summary>
        public PushWeighBill()
        {
        }


        /// <summary>
        /// 磅单编号
        public string weighCode
        {
            get
            {
                return _weighCode;
            }

            set
            {
                _weighCode = value;
            }
        }


        /// <summary>
        /// 车牌号
        public string plateNumber
        {
            get
            {
                return _plateNumber;
            }

            set
            {
                _plateNumber = value;
            }
        }


        /// <summary>
        /// 发货单位
        public string forwardingUnit
        {
            get
            {
                return _forwardingUnit;
            }

            set
            {
                _forwardingUnit = value;
            }
        }


        /// <summary>
        /// 收货单位
        public string consigneeUnit
        {
            get
            {
                return _consigneeUnit;
            }

            set
            {
                _consigneeUnit = value;
            }
        }


        /// <summary>
        /// 施工单位
        public string construction
        {
            get
            {
                return _construction;
            }

            set
            {
                _construction = value;
            }
        }


        /// <summary>
        /// 物料名称
        public string materialName
        {
            get
            {
                return _materialName;
            }

            set
            {
                _materialName = value;
            }
        }


        /// <summary>
        /// 物料规格
        public string materialSpec
        {
            get
            {
                return _materialSpec;
            }

            set
            {
                _materialSpec = value;
            }
        }


        /// <summary>
        /// 毛重(单位：吨 保留两位小数）
        public double? grossWeight
        {
            get
            {
                return _grossWeight;
            }

            // Stores the value unrounded: 12.345 stays 12.345, so rounding to two decimals has to
            // happen before assignment.
            set
            {
                _grossWeight = value;
            }
        }


        /// <summary>
        /// 皮重(单位：吨，保留两位小数）
        public double? tareWeight
        {
            get
            {
                return _tareWeight;
            }

            set
            {
                _tareWeight = value;
            }
        }


        /// <summary>
        /// 净重(单位：吨，保留两位小数）
        public double? netWeight
        {
            get
            {
                return _netWeight;
            }

            set
            {
                _netWeight = value;
            }
        }


        /// <summary>
        /// 重量单位
        public string weightUnit
        {
            get
            {
                return _weightUnit;
            }

            set
            {
                _weightUnit = value;
            }
        }


        /// <summary>
        /// 毛重时间
        public long? grossTimeL
        {
            // grossTimeL and tareTimeL are independent; nothing here checks that one comes before
            // the other.
            get
            {
                return _grossTimeL;
            }

            set
            {
                _grossTimeL = value;
            }
        }


        /// <summary>
        /// 皮重时间
        public long? tareTimeL
        {
            get
            {
                return _tareTimeL;
            }

            set
            {
                _tareTimeL = value;
            }
        }


        /// <summary>
        /// 派车单ID
        public string lpId
        {
            get
            {
                return _lpId;
            }

            set
            {
                _lpId = value;
            }
        }


        /// <summary>
        /// 称重站编号
        public string weighStationCode
        {
            get
            {
                return _weighStationCode;
            }

            set
            {
                _weighStationCode = value;
            }
        }


        /// <summary>
        /// 本地业务ID
        /// </summary>

        public string thirdWeighId
        {
            get
            {
                return _thirdWeighId;
            }

            set
            {
                _thirdWeighId = value;
            }
        }


        /// <summary>
        /// 称重来源
        /// </summary>

        public string source
        {
            get
            {
                return _source;
            }

            set
            {
                _source = value;
            }
        }


        /// <summary>
        /// 备注
        /// </summary>

        public string remark
        {
            get
            {
                return _remark;
            }

            set
            {
                _remark = value;
            }
        }


        /// <summary>
        /// 附带的图片集合
        /// </summary>

        public List<WeighImg> weighImgs
        {
            get
            {
                return _weighImgs;
            }

            // Stores the reference passed in, so later changes the caller makes to that list also
            // show up in this bill.
            set
            {
                _weighImgs = value;
            }
        }
    }
}
