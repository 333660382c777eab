/*
 * Holds the parsed reply of the weighbridge upload call and the state codes stored for each serial
 * after an upload attempt.
 */
namespace Customize.garlaro
{
    /// <summary>
    /// 长安政数局物联接口的返回，如 {"code":200,"msg":"操作成功","data":null}
    /// </summary>
    public class UploadResponse
    {
        /// <summary>
        /// Only 200 counts as success; any other code is stored as UploadFailed.
        /// </summary>
        public int code { get; set; }
        public string msg { get; set; }
        public object data { get; set; }
    }

    /// <summary>
    /// 上传状态（写入治超上传状态）。UploadError 为 2，与失败重传时重置的状态相同，网络或解析错误会被定时重传；
    /// 平台明确拒绝（UploadFailed）不再自动重传。
    /// </summary>
    public enum UploadStateEnum
    {
        UploadSuccess = 1,
        UploadError = 2,
        UploadFailed = 3
    }
}
