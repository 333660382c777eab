namespace Customize.MelsaVia
{
    /// <summary>
    /// 本地接口（api/car）应答
    /// </summary>
    public class ApiResponse
    {
        public int code { get; set; }
        public string msg { get; set; }
        public object data { get; set; }
    }

    /// <summary>
    /// 最近一次车辆通行通知
    /// </summary>
    public class GatePassInfo
    {
        public string carNumber { get; set; }
        public int passFlag { get; set; }
    }

    /// <summary>
    /// LES 校验提交结果: Succeed (code 1), Fail (HTTP/业务错误/异常) or Skip (接口未启用).
    /// </summary>
    public class LesCheckResult
    {
        /// <summary>
        /// 业务成功
        /// </summary>
        public bool Success { get; private set; }
        /// <summary>
        /// 未提交（接口未启用）
        /// </summary>
        public bool Skipped { get; private set; }
        /// <summary>
        /// 失败原因
        /// </summary>
        public string Error { get; private set; }
        /// <summary>
        /// LES 返回的 message（跳过时为原因）
        /// </summary>
        public object Msg { get; private set; }
        /// <summary>
        /// LES 返回的 code
        /// </summary>
        public int? Code { get; private set; }
        /// <summary>
        /// LES 原始应答
        /// </summary>
        public string ResponseText { get; private set; }

        public static LesCheckResult Succeed(int? code, string message, string responseText)
        {
            return new LesCheckResult { Success = true, Code = code, Msg = message, ResponseText = responseText };
        }

        public static LesCheckResult Fail(string error, string responseText)
        {
            return new LesCheckResult { Error = error, ResponseText = responseText };
        }

        public static LesCheckResult Skip(string reason)
        {
            return new LesCheckResult { Skipped = true, Msg = reason };
        }
    }
}
