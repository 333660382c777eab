namespace Customize.MIMETORBeltScale
{
    /// <summary>
    /// 对接上传状态（weight_information.uploadZcState）: 0 waits (GetZcUploadSerialNumbers), Error is
    /// put back to 0 by ResetErrorZcUploadState for a retry.
    /// </summary>
    public enum UploadStatus
    {
        Uploaded = 1,
        Error = 2,
    }
}
