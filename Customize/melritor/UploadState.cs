/*
 * Stored as numbers; default(UploadState) is 0, which matches no member.
 */
namespace Customize.melritor
{
    /// <summary>
    /// 智慧工地上传状态（写入治超上传状态字段的值）
    /// </summary>
    public enum UploadState
    {
        Success = 1,
        Error = 2
    }
}
