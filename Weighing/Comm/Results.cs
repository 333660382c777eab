namespace Weighing.Comm
{
    /// <summary>
    /// Outcome of a call. The lower-case names are the data layer's, the others those of the
    /// upload clients; each pair means the same outcome.
    /// </summary>
    public enum ResultType
    {
        error = 0,
        success = 1,
        Fiald = error,
        Success = success,
        OK = success
    }

    /// <summary>Reply of a data or upload call: Code 200/500, the outcome, a message and data.</summary>
    public class ResultModel
    {
        public int Code { get; set; }
        public ResultType Type { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
    }

    /// <summary>Reply of the HTTP API and the upload clients.</summary>
    public class ApiResult : ResultModel
    {
        public static ApiResult Success(string message, object data = null)
        {
            return new ApiResult { Code = 200, Type = ResultType.success, Message = message, Data = data };
        }

        public static ApiResult Error(string message, object data = null)
        {
            return new ApiResult { Code = 500, Type = ResultType.error, Message = message, Data = data };
        }
    }

    /// <summary>Base of the upload clients: builds their replies.</summary>
    public class BaseResult
    {
        protected ResultModel Success(string message, object data = null) => ApiResult.Success(message, data);

        protected ResultModel Error(string message, object data = null) => ApiResult.Error(message, data);
    }
}

namespace Weighing
{
    /// <summary>Result codes of the payment and deduction calls; ok is the name the payment process uses for Success.</summary>
    public enum ResultCode
    {
        Failed = 0,
        Success = 1,
        ok = Success,
        Exception = 2,
        Error_Customer_NotExist = 3
    }

    /// <summary>Outcome of a payment or deduction step.</summary>
    public class ActionResult
    {
        public ResultCode Code { get; set; }
        public string Msg { get; set; }
    }

    /// <summary>Outcome with the record it produced.</summary>
    public class ActionResult<T> : ActionResult
    {
        public T Data { get; set; }
    }
}
