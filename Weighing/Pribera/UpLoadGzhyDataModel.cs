/*
 * Plain data classes for the weighing upload service. `ReturnMsg` receives the JSON reply that
 * `UpLoadGzhyData` deserializes with Json.NET, and its `resultCode` decides whether a record
 * counts as accepted. `VehicleData` holds one weighing record as strings, and `VehicleDataBean`
 * wraps a single such record in `Entity`.
 */
namespace Weighing.Pribera
{
    public class UpLoadGzhyDataModel
    {
        /// <summary>
        /// Wrapper holding one `VehicleData` instance. `Entity` stays null until assigned.
        /// </summary>
        public class VehicleDataBean
        {
            private VehicleData entity;

            public VehicleData Entity
            {
                get { return entity; }
                set { entity = value; }
            }



        }
        /// <summary>
        /// Weights are kept as strings, so no numeric parsing or unit conversion happens here.
        /// </summary>
        public class VehicleData
        {
            private string _key;
            /// <summary>
            /// key
            /// </summary>
            public string key
            {
                get { return _key; }
                set { _key = value; }
            }

            private string _code;
            /// <summary>
            /// 编码
            /// </summary>
            public string code
            {
                get { return _code; }
                set { _code = value; }
            }

            private string _truckno;
            /// <summary>
            /// 车牌
            /// </summary>
            public string truckno
            {
                get { return _truckno; }
                set { _truckno = value; }
            }
            /// <summary>
            /// 皮重
            /// </summary>
            private string _tare;

            public string tare
            {
                get { return _tare; }
                set { _tare = value; }
            }
            /// <summary>
            /// 毛重
            /// </summary>
            private string _gross;

            public string gross
            {
                get { return _gross; }
                set { _gross = value; }
            }
            /// <summary>
            /// 净重
            /// </summary>
            private string _suttle;

            public string suttle
            {
                get { return _suttle; }
                set { _suttle = value; }
            }

            private string _username;

            public string username
            {
                get { return _username; }
                set { _username = value; }
            }
            private string _intime;
            /// <summary>
            /// 进场时间
            /// </summary>
            public string date_in
            {
                get { return _intime; }
                set { _intime = value; }
            }
            private string _outtime;
            /// <summary>
            /// 出场时间
            /// </summary>
            public string date_out
            {
                get { return _outtime; }
                set { _outtime = value; }
            }

            private string _hwname;
            /// <summary>
            /// The JSON key is the property name `tihuodcode`, not the backing field name
            /// `_hwname`.
            /// </summary>
            public string tihuodcode
            {
                get { return _hwname; }
                set { _hwname = value; }
            }

        }


        /// <summary>
        /// Json.NET matches the reply's keys to these properties case-insensitively. If the reply
        /// lacks a `resultCode` key, the value stays 0, which no accepted-code check matches.
        /// </summary>
        public class ReturnMsg
        {
            private int _resultCode;

            public int resultCode
            {
                get { return _resultCode; }
                set { _resultCode = value; }
            }
            private string _msg;

            /// <summary>
            /// Written to the error log when the result code is not one of the accepted codes.
            /// </summary>
            public string msg
            {
                get { return _msg; }
                set { _msg = value; }
            }

        }
    }
}
