using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Customize.eldelix
{
    /// <summary>
    ///     自动生成的 C# 类
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "AutoTicket", Namespace = "http://schemas.datacontract.org/2004/07/WeightWCFService")]
    public class AutoTicket : Ticket
    {
        [OptionalField] private decimal AdjustLBWField;


        [OptionalField] private string CLicenceField;

        [OptionalField] private string CTransportCodeField;

        [OptionalField] private string DQualifyCodeField;

        [OptionalField] private string DriverCodeField;

        [OptionalField] private string LTransportCodeField;

        [OptionalField] private decimal LoadWeightField;

        [OptionalField] private decimal MaxFWDifferField;

        [OptionalField] private decimal MaxLFWField;

        [OptionalField] private decimal MaxRFWField;


        [OptionalField] private decimal MaxWeightField;

        [OptionalField] private decimal MinWeightField;


        [OptionalField] private string SLicenceField;

        [OptionalField] private string SQualifyCodeField;

        [OptionalField] private string SubLicenceField;

        [OptionalField] private string SubUnitField;

        [OptionalField] private string TankNameField;

        [OptionalField] private DateTime ValidDateField;

        [OptionalField] private decimal VolField;

        [OptionalField] private decimal WeightField;

        #region 成员
        /// <summary>
        ///     过磅位置：1、3 待一次称重，2、5 待二次称重（TalteDor 按它选提货单）
        /// </summary>
        [DataMember]
        public int Position { get; set; }


        /// <summary>
        ///     调整后皮重
        /// </summary>
        [DataMember]
        public decimal AdjustLBW
        {
            get => AdjustLBWField;
            set
            {
                if (!AdjustLBWField.Equals(value))
                {
                    AdjustLBWField = value;
                    RaisePropertyChanged("AdjustLBW");
                }
            }
        }


        /// <summary>
        ///     轮船从属的车证
        /// </summary>
        [DataMember]
        public string CLicence
        {
            get => CLicenceField;
            set
            {
                if (ReferenceEquals(CLicenceField, value) == false)
                {
                    CLicenceField = value;
                    RaisePropertyChanged("CLicence");
                }
            }
        }

        /// <summary>
        ///     汽车运输许可证编号
        /// </summary>
        [DataMember]
        public string CTransportCode
        {
            get => CTransportCodeField;
            set
            {
                if (ReferenceEquals(CTransportCodeField, value) == false)
                {
                    CTransportCodeField = value;
                    RaisePropertyChanged("CTransportCode");
                }
            }
        }

        /// <summary>
        ///     装货单位资质编号
        /// </summary>
        [DataMember]
        public string DQualifyCode
        {
            get => DQualifyCodeField;
            set
            {
                if (ReferenceEquals(DQualifyCodeField, value) == false)
                {
                    DQualifyCodeField = value;
                    RaisePropertyChanged("DQualifyCode");
                }
            }
        }

        /// <summary>
        ///     司机身份证号码
        /// </summary>
        [DataMember]
        public string DriverCode
        {
            get => DriverCodeField;
            set
            {
                if (ReferenceEquals(DriverCodeField, value) == false)
                {
                    DriverCodeField = value;
                    RaisePropertyChanged("DriverCode");
                }
            }
        }

        /// <summary>
        ///     轮船运输证编号
        /// </summary>
        [DataMember]
        public string LTransportCode
        {
            get => LTransportCodeField;
            set
            {
                if (ReferenceEquals(LTransportCodeField, value) == false)
                {
                    LTransportCodeField = value;
                    RaisePropertyChanged("LTransportCode");
                }
            }
        }

        /// <summary>
        ///     调整后的载重
        /// </summary>
        [DataMember]
        public decimal LoadWeight
        {
            get => LoadWeightField;
            set
            {
                if (!LoadWeightField.Equals(value))
                {
                    LoadWeightField = value;
                    RaisePropertyChanged("LoadWeight");
                }
            }
        }

        /// <summary>
        ///     最大左右轮差
        /// </summary>
        [DataMember]
        public decimal MaxFWDiffer
        {
            get => MaxFWDifferField;
            set
            {
                if (!MaxFWDifferField.Equals(value))
                {
                    MaxFWDifferField = value;
                    RaisePropertyChanged("MaxFWDiffer");
                }
            }
        }

        /// <summary>
        ///     左轮
        /// </summary>
        [DataMember]
        public decimal MaxLFW
        {
            get => MaxLFWField;
            set
            {
                if (!MaxLFWField.Equals(value))
                {
                    MaxLFWField = value;
                    RaisePropertyChanged("MaxLFW");
                }
            }
        }

        /// <summary>
        ///     右轮
        /// </summary>
        [DataMember]
        public decimal MaxRFW
        {
            get => MaxRFWField;
            set
            {
                if (!MaxRFWField.Equals(value))
                {
                    MaxRFWField = value;
                    RaisePropertyChanged("MaxRFW");
                }
            }
        }

        /// <summary>
        ///     混装最大
        /// </summary>
        [DataMember]
        public decimal MaxWeight
        {
            get => MaxWeightField;
            set
            {
                if (!MaxWeightField.Equals(value))
                {
                    MaxWeightField = value;
                    RaisePropertyChanged("MaxWeight");
                }
            }
        }

        /// <summary>
        ///     混装最小
        /// </summary>
        [DataMember]
        public decimal MinWeight
        {
            get => MinWeightField;
            set
            {
                if (!MinWeightField.Equals(value))
                {
                    MinWeightField = value;
                    RaisePropertyChanged("MinWeight");
                }
            }
        }

        /// <summary>
        ///     车牌号
        /// </summary>
        [DataMember]
        public string SLicence
        {
            get => SLicenceField;
            set
            {
                if (ReferenceEquals(SLicenceField, value) == false)
                {
                    SLicenceField = value;
                    RaisePropertyChanged("SLicence");
                }
            }
        }

        /// <summary>
        ///     收货单位资质编号
        /// </summary>
        [DataMember]
        public string SQualifyCode
        {
            get => SQualifyCodeField;
            set
            {
                if (ReferenceEquals(SQualifyCodeField, value) == false)
                {
                    SQualifyCodeField = value;
                    RaisePropertyChanged("SQualifyCode");
                }
            }
        }

        /// <summary>
        ///     挂车号牌
        /// </summary>
        [DataMember]
        public string SubLicence
        {
            get => SubLicenceField;
            set
            {
                if (ReferenceEquals(SubLicenceField, value) == false)
                {
                    SubLicenceField = value;
                    RaisePropertyChanged("SubLicence");
                }
            }
        }

        /// <summary>
        ///     收货单位
        /// </summary>
        [DataMember]
        public string SubUnit
        {
            get => SubUnitField;
            set
            {
                if (ReferenceEquals(SubUnitField, value) == false)
                {
                    SubUnitField = value;
                    RaisePropertyChanged("SubUnit");
                }
            }
        }

        /// <summary>
        ///     罐格名称
        /// </summary>
        [DataMember]
        public string TankName
        {
            get => TankNameField;
            set
            {
                if (ReferenceEquals(TankNameField, value) == false)
                {
                    TankNameField = value;
                    RaisePropertyChanged("TankName");
                }
            }
        }

        /// <summary>
        ///     有效时间
        /// </summary>
        [DataMember]
        public DateTime ValidDate
        {
            get => ValidDateField;
            set
            {
                if (!ValidDateField.Equals(value))
                {
                    ValidDateField = value;
                    RaisePropertyChanged("ValidDate");
                }
            }
        }

        /// <summary>
        ///     体积
        /// </summary>
        [DataMember]
        public decimal Vol
        {
            get => VolField;
            set
            {
                if (!VolField.Equals(value))
                {
                    VolField = value;
                    RaisePropertyChanged("Vol");
                }
            }
        }

        /// <summary>
        ///     净重
        /// </summary>
        [DataMember]
        public decimal Weight
        {
            get => WeightField;
            set
            {
                if (!WeightField.Equals(value))
                {
                    WeightField = value;
                    RaisePropertyChanged("Weight");
                }
            }
        }

        #endregion
    }
}
