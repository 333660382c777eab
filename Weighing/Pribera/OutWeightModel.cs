/*
 * Carries one outbound weighing record as a flat set of get/set properties, each backed by a
 * private field with no validation or derived values. Weights and money amounts are doubles, while
 * deduction, water content, dates and codes are strings, so any parsing or formatting happens in
 * the code that fills or reads the object. Nothing ties related figures together: the caller must
 * set net weight and the tax-inclusive and tax-exclusive amounts explicitly.
 */
namespace Weighing.Pribera
{
    public class OutWeightModel
    {
        /// <summary>
        /// Unset string fields stay null rather than empty, so code that concatenates or serializes
        /// these values sees null until a setter runs.
        /// </summary>
        private string _weighdate;
        private string _poundstationnum;
        private string _poundordernum;
        private string _materialcode;
        private string _pk_material;
        private string _materialname;
        private string _unit;
        /// <summary>
        /// The numeric fields default to 0, and a reader cannot tell that from a real zero weight
        /// or price.
        /// </summary>
        private double _grossweight;
        private double _tare;
        private double _netweight;
        private double _pounddiff;
        /// <summary>
        /// Deduction and water content are held as text, not numbers, so arithmetic on them needs
        /// an explicit parse by the caller.
        /// </summary>
        private string _bucklemis;
        private string _watercontent;
        private string _planbillno;
        private double _includtaxprice;
        private double _includtaxmny;
        private double _taxrate;
        private double _excludtaxprice;
        private double _excludtaxmny;
        private string _construteam;
        private string _vmemo;
        private string _carnumber;
        private string _sendaddr;
        private string _recaddr;
        private string _sendorg;
        private string _recorg;
        private string _vdef18;

        /// <summary>
        /// 出厂时间
        /// </summary>
        public string weighdate
        {
            get
            {
                // The value is returned exactly as stored; the date is not parsed, so its format
                // is whatever the setter received.
                return _weighdate;
            }
            set
            {
                _weighdate = value;
            }
        }

        /// <summary>
        /// 称重站点编码
        /// </summary>
        public string poundstationnum
        {
            get
            {
                return _poundstationnum;
            }
            set
            {
                _poundstationnum = value;
            }
        }

        /// <summary>
        /// 磅单号
        /// </summary>
        public string poundordernum
        {
            get
            {
                return _poundordernum;
            }
            set
            {
                _poundordernum = value;
            }
        }

        /// <summary>
        /// 物料编码
        /// </summary>
        public string materialcode
        {
            get
            {
                return _materialcode;
            }
            set
            {
                _materialcode = value;
            }
        }

        /// <summary>
        /// 物料主键
        /// </summary>
        public string pk_material
        {
            get
            {
                return _pk_material;
            }
            set
            {
                // This key is kept separately from materialcode; setting one does not look up or
                // change the other.
                _pk_material = value;
            }
        }

        /// <summary>
        /// 物料名称
        /// </summary>
        public string materialname
        {
            get
            {
                return _materialname;
            }
            set
            {
                _materialname = value;
            }
        }

        /// <summary>
        /// 主计量单位
        /// </summary>
        public string unit
        {
            get
            {
                return _unit;
            }
            set
            {
                _unit = value;
            }
        }

        /// <summary>
        /// 毛重
        /// </summary>
        public double grossweight
        {
            get
            {
                return _grossweight;
            }
            set
            {
                // The value is stored as given; a negative or zero gross weight is accepted
                // because the setter performs no range check.
                _grossweight = value;
            }
        }

        /// <summary>
        /// 皮重
        /// </summary>
        public double tare
        {
            get
            {
                return _tare;
            }
            set
            {
                // Setting tare does not recompute netweight; update both when either changes so
                // the record stays consistent.
                _tare = value;
            }
        }

        /// <summary>
        /// 净重
        /// </summary>
        public double netweight
        {
            get
            {
                return _netweight;
            }
            set
            {
                // Net weight is stored independently of grossweight and tare; for example, gross
                // 30.5 and tare 12.0 give net 18.5 only if the caller sets it so.
                _netweight = value;
            }
        }

        /// <summary>
        /// 磅差
        /// </summary>
        public double pounddiff
        {
            get
            {
                return _pounddiff;
            }
            set
            {
                // This is a plain stored value; the class never computes it from the weights.
                _pounddiff = value;
            }
        }

        /// <summary>
        /// 扣杂
        /// </summary>
        public string bucklemis
        {
            get
            {
                return _bucklemis;
            }
            set
            {
                _bucklemis = value;
            }
        }

        /// <summary>
        /// 含水量
        /// </summary>
        public string watercontent
        {
            get
            {
                return _watercontent;
            }
            set
            {
                _watercontent = value;
            }
        }

        /// <summary>
        /// 计划单号
        /// </summary>
        public string planbillno
        {
            get
            {
                return _planbillno;
            }
            set
            {
                _planbillno = value;
            }
        }

        /// <summary>
        /// 含税单价
        /// </summary>
        public double includtaxprice
        {
            get
            {
                return _includtaxprice;
            }
            set
            {
                // Double storage keeps amounts like 0.1 as binary approximations, so rounding for
                // display or upload is left to the reader.
                _includtaxprice = value;
            }
        }

        /// <summary>
        /// 含税金额
        /// </summary>
        public double includtaxmny
        {
            get
            {
                return _includtaxmny;
            }
            set
            {
                // The amount is not derived from price and weight; a caller must set it, or it
                // reads back as 0.
                _includtaxmny = value;
            }
        }

        /// <summary>
        /// 税率
        /// </summary>
        public double taxrate
        {
            get
            {
                return _taxrate;
            }
            set
            {
                // No scale is enforced, so this class alone cannot tell whether 13 or 0.13 was
                // meant; writers and readers have to agree.
                _taxrate = value;
            }
        }

        /// <summary>
        /// 无税单价
        /// </summary>
        public double excludtaxprice
        {
            get
            {
                return _excludtaxprice;
            }
            set
            {
                // This price is kept separately from includtaxprice and taxrate; changing the rate
                // does not update either price.
                _excludtaxprice = value;
            }
        }

        /// <summary>
        /// 无税金额
        /// </summary>
        public double excludtaxmny
        {
            get
            {
                return _excludtaxmny;
            }
            set
            {
                // Like the other money fields, this amount is set directly with no link to
                // excludtaxprice or netweight.
                _excludtaxmny = value;
            }
        }

        /// <summary>
        /// 施工班组
        /// </summary>
        public string construteam
        {
            get
            {
                return _construteam;
            }
            set
            {
                _construteam = value;
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string vmemo
        {
            get
            {
                return _vmemo;
            }
            set
            {
                _vmemo = value;
            }
        }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string carnumber
        {
            get
            {
                return _carnumber;
            }
            set
            {
                // The plate is stored verbatim; no trimming or case normalization is applied.
                _carnumber = value;
            }
        }

        /// <summary>
        /// 发货地址
        /// </summary>
        public string sendaddr
        {
            get
            {
                return _sendaddr;
            }
            set
            {
                _sendaddr = value;
            }
        }

        /// <summary>
        /// 收货地址
        /// </summary>
        public string recaddr
        {
            get
            {
                return _recaddr;
            }
            set
            {
                _recaddr = value;
            }
        }

        /// <summary>
        /// 发货公司
        /// </summary>
        public string sendorg
        {
            get
            {
                return _sendorg;
            }
            set
            {
                _sendorg = value;
            }
        }

        /// <summary>
        /// 收货公司
        /// </summary>
        public string recorg
        {
            get
            {
                return _recorg;
            }
            set
            {
                _recorg = value;
            }
        }

        /// <summary>
        /// 所属组织编码
        /// </summary>
        public string vdef18
        {
            get
            {
                return _vdef18;
            }
            set
            {
                // The setter accepts null, like every other property in this class, and passes the
                // value through unchanged.
                _vdef18 = value;
            }
        }

    }
}
