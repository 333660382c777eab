namespace Customize.draverio
{
    /// <summary>
    /// WMS接口的数据模型
    /// </summary>
    public class WMSModel
    {
        /// <summary>
        /// 车辆装载信息查询接口，固定返回对象
        /// </summary>
        public class ApiResponse
        {
            /// <summary>
            /// 接口返回的信息，正式上线时是不能展示给司机的，只是方便测试用
            /// </summary>
            private string _erMsg;
            /// <summary>
            /// 接口返回的信息，正式上线时是不能展示给司机的，只是方便测试用
            /// </summary>
            public string erMsg
            {
                // erMsg is for testing only and must not be shown to drivers in production.
                get => _erMsg;
                set => _erMsg = value;
            }

            /// <summary>
            /// 返回状态：success表示查询成功， 其他表示查询失败，具体看后面的接口详细说明
            /// </summary>
            private string _code;
            /// <summary>
            /// 返回状态：success表示查询成功， 其他表示查询失败，具体看后面的接口详细说明
            /// </summary>
            public string code
            {
                // Only the exact lowercase "success" counts as success in IsSuccess.
                get => _code;
                set => _code = value;
            }

            /// <summary>
            /// 判断接口是否调用成功
            /// </summary>
            public bool IsSuccess
            {
                // 所有返回都不完全一样，比如检查放行许可，查询的是 code=success，称重通知接收 returnFlag = Y
                // 所以这个属性只作大致参考，具体处理视乎接口
                get => code == "success";
            }
        }
        /// <summary>
        /// 车辆装载信息查询接口，固定返回对象的泛型类
        /// </summary>
        public class ApiResponse<T> : ApiResponse
        {
            /// <summary>
            /// 车辆装载信息
            /// </summary>
            private T _data;
            /// <summary>
            /// 车辆装载信息
            /// </summary>
            public T data
            {
                // The generic version adds a typed data payload. data stays at default(T) when the
                // reply has none.
                get => _data;
                set => _data = value;
            }
        }

        /// <summary>
        /// 放行查询接口的请求参数
        /// </summary>
        public class ReleaseQueryRequest
        {
            /// <summary>
            ///接口调用代码，用来区分各个接口，比如 查询车辆放行请求固定为： NRYYZQ0004
            /// </summary>
            private string _funcode;
            /// <summary>
            ///接口调用代码，用来区分各个接口，比如 查询车辆放行请求固定为： NRYYZQ0004
            /// </summary>
            public string funcode
            {
                // funcode selects which interface is called. The release query uses a fixed code.
                get => _funcode;
                set => _funcode = value;
            }

            /// <summary>
            /// 运单号
            /// </summary>
            private string _waybillno;

            /// <summary>
            /// 运单号
            /// </summary>
            public string waybillno
            {
                get => _waybillno;
                set => _waybillno = value;
            }

            /// <summary>
            /// 分拆仓库代码
            /// </summary>
            private string _whaddressid;
            /// <summary>
            /// 分拆仓库代码
            /// </summary>
            public string whaddressid
            {
                get => _whaddressid;
                set => _whaddressid = value;
            }

            /// <summary>
            /// 车辆车牌号
            /// </summary>
            private string _vehicleid;
            /// <summary>
            /// 车辆车牌号
            /// </summary>
            public string vehicleid
            {
                get => _vehicleid;
                set => _vehicleid = value;
            }

            /// <summary>
            /// 查询的时间
            /// </summary>
            private string _operatingtime;
            /// <summary>
            /// 查询的时间
            /// </summary>
            public string operatingtime
            {
                // The query time is free text. Its format is not enforced here.
                get => _operatingtime;
                set => _operatingtime = value;
            }
        }

        /// <summary>
        /// 放行查询接口的返回参数
        /// </summary>
        public class ReleaseQueryResponse
        {
            /// <summary>
            ///接口调用代码，用来区分各个接口，比如 查询车辆放行请求固定返回: RYYZQFH0004。
            /// </summary>
            private string _funcode;
            /// <summary>
            ///接口调用代码，用来区分各个接口，比如 查询车辆放行请求固定返回: RYYZQFH0004。
            /// </summary>
            public string funcode
            {
                // The release query reply carries its own fixed funcode, which differs from the
                // request's.
                get => _funcode;
                set => _funcode = value;
            }

            /// <summary>
            /// 运单号
            /// </summary>
            private string _waybillno;
            /// <summary>
            /// 运单号
            /// </summary>
            public string waybillno
            {
                get => _waybillno;
                set => _waybillno = value;
            }

            /// <summary>
            /// 分拆仓库代码。跟调用输入的值一样
            /// </summary>
            private string _whaddressid;
            /// <summary>
            /// 分拆仓库代码。跟调用输入的值一样
            /// </summary>
            public string whaddressid
            {
                // whaddressid and vehicleid echo the request, so they can be used to match a reply
                // to its query.
                get => _whaddressid;
                set => _whaddressid = value;
            }

            /// <summary>
            /// 车辆车牌号。跟调用输入的值一样
            /// </summary>
            private string _vehicleid;
            /// <summary>
            /// 车辆车牌号。跟调用输入的值一样
            /// </summary>
            public string vehicleid
            {
                get => _vehicleid;
                set => _vehicleid = value;
            }

            /// <summary>
            /// 查询的时间
            /// </summary>
            private string _operatingtime;
            /// <summary>
            /// 查询的时间
            /// </summary>
            public string operatingtime
            {
                get => _operatingtime;
                set => _operatingtime = value;
            }

            /// <summary>
            /// 放行状态，Y-表示允许放行，N-表示不允许放行
            /// </summary>
            private string _letpass;
            /// <summary>
            /// 放行状态，Y-表示允许放行，N-表示不允许放行
            /// </summary>
            public string letpass
            {
                // letpass is Y to allow release and N to refuse. Any other value should not be
                // treated as Y.
                get => _letpass;
                set => _letpass = value;
            }
        }

        /// <summary>
        /// 车辆装载信息查询接口的请求参数
        /// </summary>
        public class VehicleLoadInfoRequest
        {
            /// <summary>
            /// 接口调用代码，用来区分各个接口,比如车辆装载信息查询接口 的funcode固定为：SJTB_Q03
            /// </summary>
            private string _funcode;

            /// <summary>
            /// 接口调用代码，用来区分各个接口,比如车辆装载信息查询接口 的funcode固定为：SJTB_Q03
            /// </summary>
            public string funcode
            {
                // The load info query uses its own funcode, different from the release interfaces.
                get => _funcode;
                set => _funcode = value;
            }

            /// <summary>
            /// 分拆仓库代码
            /// </summary>
            private string _whaddressid;
            /// <summary>
            /// 分拆仓库代码
            /// </summary>
            public string whaddressid
            {
                get => _whaddressid;
                set => _whaddressid = value;
            }

            /// <summary>
            /// 车辆车牌号
            /// </summary>
            private string _vehicleid;
            /// <summary>
            /// 车辆车牌号
            /// </summary>
            public string vehicleid
            {
                get => _vehicleid;
                set => _vehicleid = value;
            }
        }

        /// <summary>
        /// 车辆装载信息查询接口的响应参数
        /// </summary>
        public class VehicleLoadInfoResponse
        {
            /// <summary>
            /// 车辆车牌号
            /// </summary>
            private string _vehicleid;
            /// <summary>
            /// 车辆车牌号
            /// </summary>
            public string vehicleid
            {
                get => _vehicleid;
                set => _vehicleid = value;
            }

            /// <summary>
            /// 车辆装载件数 。比如返回实占1000件/只，可以提取1000做车辆装载件数
            /// </summary>
            private string _actualqty;
            /// <summary>
            /// 车辆装载件数 。比如返回实占1000件/只，可以提取1000做车辆装载件数
            /// </summary>
            public string actualqty
            {
                // actualqty is text. Only the number, such as 1000 from "1000 pieces", should be
                // taken as the load count.
                get => _actualqty;
                set => _actualqty = value;
            }

            /// <summary>
            /// 包装重量
            /// </summary>
            private string _packageweight;
            /// <summary>
            /// 包装重量
            /// </summary>
            public string packageweight
            {
                get => _packageweight;
                set => _packageweight = value;
            }

            /// <summary>
            /// 包装次数
            /// </summary>
            private string _protectweight;
            /// <summary>
            /// 包装次数
            /// </summary>
            public string protectweight
            {
                // The comment describes this as the number of packings, even though the field name
                // is protectweight.
                get => _protectweight;
                set => _protectweight = value;
            }

            /// <summary>
            /// 装车完成时间
            /// </summary>
            private string _completiontime;
            /// <summary>
            /// 装车完成时间
            /// </summary>
            public string completiontime
            {
                get => _completiontime;
                set => _completiontime = value;
            }
        }

        /// <summary>
        /// 称重通知接口的请求参数
        /// </summary>
        public class WeighReleaseNotifyRequest
        {
            /// <summary>
            /// 接口调用代码，用来区分各个接口，比如称重通知接口固定为： NRYYZQ0004
            /// </summary>
            private string _funcode;
            /// <summary>
            /// 接口调用代码，用来区分各个接口，比如称重通知接口固定为： NRYYZQ0004
            /// </summary>
            public string funcode
            {
                // The comment gives this the same fixed code as the release query request, so the
                // funcode alone may not tell the two apart.
                get => _funcode;
                set => _funcode = value;
            }

            /// <summary>
            /// 运单号
            /// </summary>
            private string _waybillno;
            /// <summary>
            /// 运单号
            /// </summary>
            public string waybillno
            {
                get => _waybillno;
                set => _waybillno = value;
            }

            /// <summary>
            ///分拆仓库代码
            /// </summary>
            private string _whaddressid;
            /// <summary>
            ///分拆仓库代码
            /// </summary>
            public string whaddressid
            {
                get => _whaddressid;
                set => _whaddressid = value;
            }

            /// <summary>
            ///车辆车牌号
            /// </summary>
            private string _vehicleid;
            /// <summary>
            ///车辆车牌号
            /// </summary>
            public string vehicleid
            {
                get => _vehicleid;
                set => _vehicleid = value;
            }

            /// <summary>
            ///计费完成时间，收发双方确认完成的时间
            /// </summary>
            private string _operatingtime;
            /// <summary>
            ///计费完成时间，收发双方确认完成的时间
            /// </summary>
            public string operatingtime
            {
                // operatingtime is when both sides confirmed billing complete, not when the
                // request was sent.
                get => _operatingtime;
                set => _operatingtime = value;
            }

            /// <summary>
            ///放行状态，Y-表示确认放行，N-表示不放行。
            /// </summary>
            private string _letpass;
            /// <summary>
            ///放行状态，Y-表示确认放行，N-表示不放行。
            /// </summary>
            public string letpass
            {
                // In this request, letpass Y confirms release and N withholds it.
                get => _letpass;
                set => _letpass = value;
            }
        }

        /// <summary>
        /// 称重通知接口的响应参数
        /// </summary>
        public class WeighReleaseNotifyResponse
        {
            /// <summary>
            /// 接口调用代码，用来区分各个接口，比如称重通知接口返回固定为： NRYYZQ0004Fh
            /// </summary>
            private string _funcode;
            /// <summary>
            /// 接口调用代码，用来区分各个接口，比如称重通知接口返回固定为： NRYYZQ0004Fh
            /// </summary>
            public string funcode
            {
                get => _funcode;
                set => _funcode = value;
            }

            /// <summary>
            /// 运单号
            /// </summary>
            private string _waybillno;
            /// <summary>
            /// 运单号
            /// </summary>
            public string waybillno
            {
                get => _waybillno;
                set => _waybillno = value;
            }

            /// <summary>
            ///分拆仓库代码。 跟提交的一样
            /// </summary>
            private string _whaddressid;
            /// <summary>
            ///分拆仓库代码。 跟提交的一样
            /// </summary>
            public string whaddressid
            {
                get => _whaddressid;
                set => _whaddressid = value;
            }

            /// <summary>
            ///车辆车牌号。跟提交的一样
            /// </summary>
            private string _vehicleid;
            /// <summary>
            ///车辆车牌号。跟提交的一样
            /// </summary>
            public string vehicleid
            {
                get => _vehicleid;
                set => _vehicleid = value;
            }

            /// <summary>
            ///放行状态，Y-表示接收成功，N-表示接收失败。
            /// </summary>
            private string _letpass;
            /// <summary>
            ///放行状态，Y-表示接收成功，N-表示接收失败。
            /// </summary>
            public string letpass
            {
                // In this reply, letpass means the notice was received (Y) or not (N). It does not
                // mean release permission.
                get => _letpass;
                set => _letpass = value;
            }

            /// <summary>
            ///提交的计费完成时间，系统接收时间
            /// </summary>
            private string _operatingtime;
            /// <summary>
            ///提交的计费完成时间，系统接收时间
            /// </summary>
            public string operatingtime
            {
                // operatingtime holds the submitted billing time as recorded by the receiving
                // system.
                get => _operatingtime;
                set => _operatingtime = value;
            }
        }
    }
}
