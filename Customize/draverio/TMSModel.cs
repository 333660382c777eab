/*
 * Holds the signing helper and the request and response shapes for calls to the TMS service.
 * SignGenerator turns a request's data string and an app secret into a sign value.
 * BuildRequestParams packs that sign with the method, token, time stamp and format into a
 * parameter dictionary, and Verify recomputes the sign to check a received one. The other nested
 * classes are plain property bags: TmsMjRootDataPost wraps a TmsMjDataContainer holding a list of
 * TmsMjHeaderItem, TmsWeightDataPost holds a list of TmsWeightHeaderItem, and
 * TmsReturnRootResponse wraps TmsResponseData, which wraps one TmsReturnInfo. None of them
 * validates or converts values, and every weight, flag and time is kept as a string.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Weighing.Comm;

namespace Customize.draverio
{
    /// <summary>
    /// 调用TMS接口的数据模型
    /// </summary>
    public class TMSModel
    {
        /// <summary>
        /// 签名生成
        /// </summary>
        public static class SignGenerator
        {
            /// <summary>
            /// 生成签名
            /// </summary>
            /// <param name="data">请求数据JSON字符串</param>
            /// <param name="appSecret">加密密钥</param>
            /// <returns></returns>
            public static string Generate(string data,string appSecret)
            {
                // The secret goes on both sides of the data before hashing with
                // Md5Helper.GetMD5Bytes. For secret "k" and data "{}", the hashed text is "k{}k",
                // so a change to either the data or the secret changes the bytes. A null data or
                // secret joins as an empty string.
                byte[] value = Md5Helper.GetMD5Bytes(appSecret + data + appSecret);
                // The Base64 text is upper-cased and then percent-escaped, so "+", "/" and "="
                // become %2B, %2F and %3D; Base64 "ab+/==" is returned as "AB%2B%2F%3D%3D".
                // Because letter case is lost, the result cannot be decoded back to the hash
                // bytes. Escaping it a second time would turn %2B into %252B.
                return Uri.EscapeDataString(Convert.ToBase64String(value).ToUpper());
            }

            /// <summary>
            /// A received sign matches only in the exact form Generate produces, upper-cased and
            /// escaped. The string comparison is ordinal and case-sensitive, so a raw Base64 value
            /// or an escape written as %2b gives false.
            /// </summary>
            public static bool Verify(string data,string sign,string appSecret)
            {
                return SignGenerator.Generate(data, appSecret) == sign;
            }

            /// <summary>
            /// Only data and the secret enter the sign; method, token, time and format are not
            /// covered by it, and data itself is not put in the returned dictionary. Each call
            /// builds a new dictionary with exactly five keys.
            /// </summary>
            public static Dictionary<string, string> BuildRequestParams(
                string method,
                string data,
                string appToken,
                string format,
                string appSercert)
            {
                // This is local time, not UTC, written as 14 digits: a four-digit year, then
                // month, day, 24-hour hour, minute and second, each as two digits with no
                // separators.
                string str1 = DateTime.Now.ToString("yyyyMMddHHmmss");
                // This is the same Generate that Verify uses, so the value placed under "sign" is
                // already escaped.
                string str2 = SignGenerator.Generate(data, appSercert);
                return new Dictionary<string, string>()
                {
                    {
                        "method",
                        method
                    },
                    {
                        "app_token",
                        appToken
                    },
                    {
                        "sign",
                        str2
                    },
                    {
                        "time",
                        str1
                    },
                    {
                        "format",
                        format
                    }
                };
            }
        }

        /// <summary>
        /// 浙鑫称重结果数据包装类
        /// </summary>
        public class TmsMjRootDataPost
        {
            /// <summary>
            /// Starts as null, so data has to be assigned before data.header can be read.
            /// </summary>
            private TmsMjDataContainer _data;
            public TmsMjDataContainer data
            {
                get => _data;
                set => _data = value;
            }
        }

        /// <summary>
        /// 浙鑫称重结果数据容器类
        /// </summary>
        public class TmsMjDataContainer
        {
            /// <summary>
            /// Null until set, unlike TmsWeightDataPost.header, so a list must be assigned before
            /// any header item can be added.
            /// </summary>
            private List<TmsMjHeaderItem> _header;
            public List<TmsMjHeaderItem> header
            {
                get => _header;
                set => _header = value;
            }
        }

        /// <summary>
        /// 浙鑫称重结果单头实体类
        /// </summary>
        public class TmsMjHeaderItem
        {
            /// <summary>
            /// Every field of this item starts as null, while the same-named fields of
            /// TmsWeightHeaderItem start as empty strings.
            /// </summary>
            private string _warehouseId;
            private string _vehicleId;
            private string _directionId;
            private string _UDF01;
            private string _UDF02;
            private string _UDF03;
            private string _UDF04;
            private string _UDF05;

            /// <summary>
            /// 仓库ID
            /// </summary>
            public string warehouseId
            {
                get => _warehouseId;
                set => _warehouseId = value;
            }

            /// <summary>
            /// 车号
            /// </summary>
            public string vehicleId
            {
                get => _vehicleId;
                set => _vehicleId = value;
            }

            /// <summary>
            /// 方向
            /// </summary>
            public string directionId
            {
                get => _directionId;
                set => _directionId = value;
            }

            /// <summary>
            /// 保留域
            /// </summary>
            public string UDF01
            {
                get => _UDF01;
                set => _UDF01 = value;
            }

            /// <summary>
            /// 保留域
            /// </summary>
            public string UDF02
            {
                get => _UDF02;
                set => _UDF02 = value;
            }

            /// <summary>
            /// 保留域
            /// </summary>
            public string UDF03
            {
                get => _UDF03;
                set => _UDF03 = value;
            }

            /// <summary>
            /// 保留域
            /// </summary>
            public string UDF04
            {
                get => _UDF04;
                set => _UDF04 = value;
            }

            /// <summary>
            /// 保留域
            /// </summary>
            public string UDF05
            {
                get => _UDF05;
                set => _UDF05 = value;
            }
        }

        /// <summary>
        /// 浙鑫称重结果响应包装类
        /// </summary>
        public class TmsReturnRootResponse
        {
            /// <summary>
            /// Each of the three response levels starts as null. A reader going from Response to
            /// return to returnFlag meets null at whichever level was never set.
            /// </summary>
            private TmsResponseData _Response;
            public TmsResponseData Response
            {
                get => _Response;
                set => _Response = value;
            }
        }

        /// <summary>
        /// 浙鑫称重结果响应数据包装类
        /// </summary>
        public class TmsResponseData
        {
            private TmsReturnInfo _return;
            /// <summary>
            /// The property's name is return; the @ only allows the keyword to be used as an
            /// identifier.
            /// </summary>
            public TmsReturnInfo @return
            {
                get => _return;
                set => _return = value;
            }
        }

        /// <summary>
        /// 浙鑫称重结果返回值实体类
        /// </summary>
        public class TmsReturnInfo
        {
            /// <summary>
            /// Flags, codes and descriptions are raw strings, and no member here interprets them.
            /// </summary>
            private string _returnFlag;
            private string _returnCode;
            private string _returnDesc;
            /// <summary>
            /// The elements are typed object, so the items have no declared shape and a reader must
            /// cast or inspect each one.
            /// </summary>
            private List<object> _resultInfo;
            private string _waybillNo;
            private string _ReleaseFlag;
            /// <summary>
            /// The net weight is text, so comparing it as a number needs parsing first.
            /// </summary>
            private string _netWeight;
            private string _ordertype;
            private string _consignee;
            /// <summary>
            /// orderNos is one string, not a list, and this class defines no separator between
            /// order numbers.
            /// </summary>
            private string _orderNos;

            /// <summary>
            /// 返回标志
            /// </summary>
            public string returnFlag
            {
                get => _returnFlag;
                set => _returnFlag = value;
            }

            /// <summary>
            /// 返回消息
            /// </summary>
            public string returnCode
            {
                get => _returnCode;
                set => _returnCode = value;
            }

            /// <summary>
            /// 返回描述
            /// </summary>
            public string returnDesc
            {
                get => _returnDesc;
                set => _returnDesc = value;
            }

            /// <summary>
            /// 结果信息
            /// </summary>
            public List<object> resultInfo
            {
                get => _resultInfo;
                set => _resultInfo = value;
            }

            /// <summary>
            /// 运单号
            /// </summary>
            public string waybillNo
            {
                get => _waybillNo;
                set => _waybillNo = value;
            }

            /// <summary>
            /// 放行标志
            /// </summary>
            public string ReleaseFlag
            {
                get => _ReleaseFlag;
                set => _ReleaseFlag = value;

            }

            /// <summary>
            /// 净重
            /// </summary>
            public string netWeight
            {
                get => _netWeight;
                set => _netWeight = value;
            }

            /// <summary>
            /// 类型
            /// </summary>

            public string ordertype
            {
                get => _ordertype;
                set => _ordertype = value;
            }

            /// <summary>
            /// 收货人
            /// </summary>

            public string consignee
            {
                get => _consignee;
                set => _consignee = value;
            }

            /// <summary>
            /// 订单号集合
            /// </summary>
            public string orderNos
            {
                get => _orderNos;
                set => _orderNos = value;
            }
        }




        /// <summary>
        /// 浙鑫称重结果请求参数包装类
        /// </summary>
        public class TmsWeightDataPost
        {
            /// <summary>
            /// Starts as an empty list, so items can be added straight away. The setter can still
            /// replace it, including with null.
            /// </summary>
            private List<TmsWeightHeaderItem> _header = new List<TmsWeightHeaderItem>();
            public List<TmsWeightHeaderItem> header
            {
                get => _header;
                set => _header = value;
            }
        }

        /// <summary>
        /// 浙鑫称重结果单头实体类
        /// </summary>
        public class TmsWeightHeaderItem
        {
            /// <summary>
            /// Every field starts as string.Empty, so an item with only some properties set holds
            /// empty strings, not nulls, for the rest.
            /// </summary>
            private string _warehouseId = string.Empty;
            private string _vehicleId = string.Empty;
            private string _waybillNo = string.Empty;
            private string _countNum = string.Empty;
            private string _editFlag = string.Empty;
            /// <summary>
            /// Net, gross and tare are independent strings, and nothing here keeps net equal to
            /// gross minus tare. Values such as 30000 gross, 12000 tare and 18000 net have to be
            /// set consistently by the caller.
            /// </summary>
            private string _netWeight = string.Empty;
            private string _grossWeight = string.Empty;
            private string _tareWeight = string.Empty;
            private string _weightDiffFlag = string.Empty;
            private string _weightNote = string.Empty;
            /// <summary>
            /// Time is free text and is not tied to the yyyyMMddHHmmss stamp that
            /// BuildRequestParams writes.
            /// </summary>
            private string _Time = string.Empty;
            private string _UDF01 = string.Empty;
            private string _UDF02 = string.Empty;
            private string _UDF03 = string.Empty;
            private string _UDF04 = string.Empty;
            private string _UDF05 = string.Empty;

            /// <summary>
            /// 仓库Id
            /// </summary>
            public string warehouseId
            {
                get => _warehouseId;
                set => _warehouseId = value;
            }


            /// <summary>
            ///	车辆ID
            /// </summary>
            public string vehicleId
            {
                get => _vehicleId;
                set => _vehicleId = value;
            }


            /// <summary>
            ///	运单ID
            /// </summary>
            public string waybillNo
            {
                get => _waybillNo;
                set => _waybillNo = value;
            }

            /// <summary>
            /// 称重次数
            /// </summary>
            public string countNum
            {
                get => _countNum;
                set => _countNum = value;
            }

            /// <summary>
            /// 是否修改标识
            /// </summary>
            public string editFlag
            {
                get => _editFlag;
                set => _editFlag = value;
            }

            /// <summary>
            /// 净重
            /// </summary>
            public string netWeight
            {
                get => _netWeight;
                set => _netWeight = value;
            }

            /// <summary>
            /// 毛重
            /// </summary>
            public string grossWeight
            {
                get => _grossWeight;
                set => _grossWeight = value;
            }

            /// <summary>
            /// 皮重
            /// </summary>
            public string tareWeight
            {
                get => _tareWeight;
                set => _tareWeight = value;
            }

            /// <summary>
            /// 磅差标志
            /// </summary>
            public string weightDiffFlag
            {
                get => _weightDiffFlag;
                set => _weightDiffFlag = value;
            }

            /// <summary>
            /// 称重备注
            /// </summary>
            public string weightNote
            {
                get => _weightNote;
                set => _weightNote = value;
            }

            /// <summary>
            /// 时间
            /// </summary>
            public string Time
            {
                get => _Time;
                set => _Time = value;
            }

            /// <summary>
            /// 保留域
            /// </summary>
            public string UDF01
            {
                get => _UDF01;
                set => _UDF01 = value;
            }

            /// <summary>
            /// 保留域
            /// </summary>
            public string UDF02
            {
                get => _UDF02;
                set => _UDF02 = value;
            }

            /// <summary>
            /// 保留域
            /// </summary>
            public string UDF03
            {
                get => _UDF03;
                set => _UDF03 = value;
            }

            /// <summary>
            /// 保留域
            /// </summary>
            public string UDF04
            {
                get => _UDF04;
                set => _UDF04 = value;
            }

            /// <summary>
            /// 保留域
            /// </summary>
            public string UDF05
            {
                get => _UDF05;
                set => _UDF05 = value;
            }
        }
    }
}
