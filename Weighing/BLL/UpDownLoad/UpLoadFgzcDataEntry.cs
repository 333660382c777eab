/*
 * Holds the data shapes for one exchange. RequestParameter carries a single weighing record of a
 * vehicle: plate, type, brand, weight, speed, lane, wheel and axle counts, axle spacing, four
 * picture strings and weighing time. It also has a public equipMonitor field that points to the
 * device's name, address and coordinates. ReturnDataMsg and ReturnFileMsg carry a result flag and
 * a message, and ReturnDataMsg also carries a path. No type here does any work of its own: each
 * property only reads or writes its private backing field, so nothing checks units, ranges,
 * formats or null, and callers own every rule about the values.
 */
namespace Weighing.BLL.UpDownLoad
{
    public class UpLoadFgzcDataEntry
    {

        /// <summary>
        /// Fill every wanted property before handing the object on. Strings start as null and
        /// numeric fields as 0, so an unset number cannot be told apart from a real zero reading.
        /// </summary>
        public class RequestParameter
        {
            /// <summary>
            /// 	车牌号
            /// </summary>
            private string carPlateNumField;

            /// <summary>
            /// 	车型
            /// </summary>
            private string carTypeField;

            /// <summary>
            /// 	车辆品牌
            /// </summary>
            private string carLogoField;

            /// <summary>
            /// 	重量
            /// </summary>
            private double weightField;

            /// <summary>
            /// 		车速
            /// </summary>
            private double speedField;

            /// <summary>
            /// 		车道编号
            /// </summary>
            private int trackNoField;

            /// <summary>
            /// 	轮数
            /// </summary>
            private int wheelsNumField;

            /// <summary>
            /// 	轴数
            /// </summary>
            private int axleField;

            /// <summary>
            /// 		轴距
            /// </summary>
            private double axleSplaceField;

            /// <summary>
            /// 图片１
            /// </summary>
            private string pic1Field;

            /// <summary>
            /// 图片２
            /// </summary>
            private string pic2Field;

            /// <summary>
            /// 图片３
            /// </summary>
            private string pic3Field;

            /// <summary>
            /// 图片4
            /// </summary>
            private string pic4Field;

            /// <summary>
            /// 称重时间
            /// </summary>
            private string weightTimeField;

            /// <summary>
            /// 设备信息
            /// </summary>
            public equipMonitor equipMonitor;


            /// <summary>
            /// The plate is stored exactly as given, with no trimming, case change or format check.
            /// </summary>
            public string carPlateNum
            {
                get
                {
                    return this.carPlateNumField;
                }
                set
                {
                    this.carPlateNumField = value;
                }
            }

            public string carType
            {
                get
                {
                    return this.carTypeField;
                }
                set
                {
                    this.carTypeField = value;
                }
            }

            public string carLogo
            {
                get
                {
                    return this.carLogoField;
                }
                set
                {
                    this.carLogoField = value;
                }
            }

            /// <summary>
            /// A double with no unit enforced; negative values or NaN are stored unchanged.
            /// </summary>
            public double weight
            {
                get
                {
                    return this.weightField;
                }
                set
                {
                    this.weightField = value;
                }
            }


            public double speed
            {
                get
                {
                    return this.speedField;
                }
                set
                {
                    this.speedField = value;
                }
            }


            /// <summary>
            /// Lane number is a plain int, so 0 is both the default and a value a caller may set on
            /// purpose.
            /// </summary>
            public int trackNo
            {
                get
                {
                    return this.trackNoField;
                }
                set
                {
                    this.trackNoField = value;
                }
            }

            /// <summary>
            /// wheelsNum and axle are set independently; no rule here ties one to the other.
            /// </summary>
            public int wheelsNum
            {
                get
                {
                    return this.wheelsNumField;
                }
                set
                {
                    this.wheelsNumField = value;
                }
            }

            public int axle
            {
                get
                {
                    return this.axleField;
                }
                set
                {
                    this.axleField = value;
                }
            }

            /// <summary>
            /// One double for the whole vehicle rather than one per axle gap, so a vehicle with
            /// several gaps must be reduced to a single figure by the caller.
            /// </summary>
            public double axleSplace
            {
                get
                {
                    return this.axleSplaceField;
                }
                set
                {
                    this.axleSplaceField = value;
                }
            }

            /// <summary>
            /// The four picture slots are independent strings; null is stored as is, and nothing
            /// limits their length or content.
            /// </summary>
            public string pic1
            {
                get
                {
                    return this.pic1Field;
                }
                set
                {
                    this.pic1Field = value;
                }
            }

            public string pic2
            {
                get
                {
                    return this.pic2Field;
                }
                set
                {
                    this.pic2Field = value;
                }
            }

            public string pic3
            {
                get
                {
                    return this.pic3Field;
                }
                set
                {
                    this.pic3Field = value;
                }
            }

            public string pic4
            {
                get
                {
                    return this.pic4Field;
                }
                set
                {
                    this.pic4Field = value;
                }
            }

            /// <summary>
            /// Kept as a string rather than a DateTime, so no parsing, time zone or format check
            /// happens here and the caller decides the text layout.
            /// </summary>
            public string weightTime
            {
                get
                {
                    return this.weightTimeField;
                }
                set
                {
                    this.weightTimeField = value;
                }
            }
        }
        /// <summary>
        /// Result shape that adds a path string to the flag and message that ReturnFileMsg also
        /// carries.
        /// </summary>
        public class ReturnDataMsg
        {
            /// <summary>
            /// 返回值
            /// </summary>
            private bool succeedField;
            /// <summary>
            /// 提示信息
            /// </summary>
            private string resultMsgField;

            /// <summary>
            /// 存储路径
            /// </summary>
            private string pathField;


            /// <summary>
            /// Defaults to false, so a ReturnDataMsg that is created but never filled reads as a
            /// failure.
            /// </summary>
            public bool succeed
            {
                get
                {
                    return this.succeedField;
                }
                set
                {
                    this.succeedField = value;
                }
            }


            public string resultMsg
            {
                get
                {
                    return this.resultMsgField;
                }
                set
                {
                    this.resultMsgField = value;
                }
            }


            /// <summary>
            /// Left null unless set; of the two result types only ReturnDataMsg has this member.
            /// </summary>
            public string path
            {
                get
                {
                    return this.pathField;
                }
                set
                {
                    this.pathField = value;
                }
            }
        }
        /// <summary>
        /// Same flag and message as ReturnDataMsg, without the path.
        /// </summary>
        public class ReturnFileMsg
        {
            /// <summary>
            /// 返回值
            /// </summary>
            private bool succeedField;
            /// <summary>
            /// 提示信息
            /// </summary>
            private string resultMsgField;


            public bool succeed
            {
                get
                {
                    return this.succeedField;
                }
                set
                {
                    this.succeedField = value;
                }
            }


            /// <summary>
            /// Stays null until set, even when succeed is true.
            /// </summary>
            public string resultMsg
            {
                get
                {
                    return this.resultMsgField;
                }
                set
                {
                    this.resultMsgField = value;
                }
            }
        }

        /// <summary>
        /// 设备点位信息
        /// </summary>
        public class equipMonitor
        {

            /// <summary>
            /// 设备名称
            /// </summary>
            private string monitorNameField;

            /// <summary>
            /// 设备地点
            /// </summary>
            private string monitorAddressField;

            /// <summary>
            /// 经度
            /// </summary>
            private string longitudeField;

            /// <summary>
            /// 纬度
            /// </summary>
            private string latitudeField;


            /// <summary>
            /// All device fields below are strings, including the coordinates.
            /// </summary>
            public string monitorName
            {
                get
                {
                    return this.monitorNameField;
                }
                set
                {
                    this.monitorNameField = value;
                }
            }

            public string monitorAddress
            {
                get
                {
                    return this.monitorAddressField;
                }
                set
                {
                    this.monitorAddressField = value;
                }
            }

            /// <summary>
            /// Longitude and latitude are text, so no numeric range check happens and any text is
            /// accepted whether or not it parses as a number.
            /// </summary>
            public string longitude
            {
                get
                {
                    return this.longitudeField;
                }
                set
                {
                    this.longitudeField = value;
                }
            }

            public string latitude
            {
                get
                {
                    return this.latitudeField;
                }
                set
                {
                    this.latitudeField = value;
                }
            }
        }


    }
}
