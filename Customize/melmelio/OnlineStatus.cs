/*
 * These values are stored in the upload-state field, so renumbering them would change the meaning
 * of existing records.
 */
namespace Customize.melmelio
{
    /// <summary>
    /// 三亚洁城上传状态（写入治超上传状态）：等待的记录在重传时再次上传
    /// </summary>
    public enum OnlineStatus
    {
        等待 = 0,
        已上传 = 1,
        失败 = 2
    }
}
