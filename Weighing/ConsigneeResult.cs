/*
 * Reply carrying a status code, a message and one ConsigneePageInfo page of balances.
 */
namespace Weighing
{
    /// <summary>
    /// 获取接受方余额列表 商超接口
    /// </summary>
    public class ConsigneeResult
    {
        public int code { get; set; }
        public string msg { get; set; }
        public ConsigneePageInfo data { get; set; }

    }
}
