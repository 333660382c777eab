using System;

using Weighing.BLL;

namespace Weighing.Pribera
{
    /// <summary>
    /// Holds the JSON shapes for the login and upload calls. Json.NET writes and reads the property
    /// names exactly as declared here, case included (for example "wt1time"), so renaming a
    /// property changes the wire format.
    /// </summary>
    public class UpLoadHltwDataModel
    {
        #region 单个车次实体，用于车次上传，单次上传时使用此model
        /// <summary>
        /// 接口返回信息
        /// </summary>
        public class ReturnMsg
        {
            /// <summary>
            /// 错误码
            /// </summary>
            public int Code { get; set; }

            /// <summary>
            /// 结果描述信息
            /// </summary>
            public string Message { get; set; }

            /// <summary>
            /// Read only from the login reply. Code 0 is the only value that makes it the current
            /// token.
            /// </summary>
            public string Token { get; set; }
        
            /// <summary>
            /// Compared against local DateTime.Now before each upload. If the login reply omits it,
            /// it stays DateTime.MinValue, which is always in the past, so every upload requests a
            /// new token.
            /// </summary>
            public DateTime ExpiresTime { get; set; }
        }

        /// <summary>
        /// 车次实体类
        /// </summary>
        public class VehicleData
        {
            /// <summary>
            /// 单号
            /// </summary>
            public string Rule { get; set; }
            /// <summary>
            /// 车牌号
            /// </summary>
            public string Plate { get; set; }
            /// <summary>
            /// 物料名
            /// </summary>
            public string Goods { get; set; }
            /// <summary>
            /// 发货单位
            /// </summary>
            public string Site { get; set; }
            /// <summary>
            /// 收货单位
            /// </summary>
            public string Reunit { get; set; }

            /// <summary>
            /// 过磅类型
            /// </summary>
            public string Wttype { get; set; }
            /// <summary>
            /// 第一次称量值
            /// </summary>
            public double wt1 { get; set; }
            /// <summary>
            /// 第一次称量时间
            /// </summary>
            public string wt1time { get; set; }
            /// <summary>
            /// 第二次称量值
            /// </summary>
            public double wt2 { get; set; }
            /// <summary>
            /// 第二次称量时间
            /// </summary>
            public string wt2time { get; set; }
            /// <summary>
            /// 净重
            /// </summary>
            public double Net { get; set; }
            /// <summary>
            /// 操作员
            /// </summary>
            public string Operator { get; set; }
        }
        /// <summary>
        /// This wrapper makes the posted body {"Entity":{...}}, with the trip record nested under
        /// "Entity".
        /// </summary>
        public class VehicleDataBean
        {
            public VehicleData Entity { get; set; }
        }
        #endregion
    }
}
