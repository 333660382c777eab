namespace Weighing
{
    /// <summary>
    /// 第三方平台上传状态，写入 weight_information.uploadZcState（SetZcUploadState）。
    /// 0 = waiting: GetZcUploadSerialNumbers selects it. 1 = done (the host stamps the time).
    /// Failures keep (value &amp; 6) == 2 so ResetErrorZcUploadState(2) puts them back to 0 for a retry;
    /// NoneSchedule (4) is left alone.
    /// </summary>
    public enum ThirdUploadState
    {
        Await = 0,
        Success = 1,
        Finish = 1,
        Fail = 2,
        Error = 3,
        NoneSchedule = 4,
        NetError = 10,
        Exception = 11,
        NoAnswer = 18,
        Unkonwn = 19,
        成功 = 1,
        部分内容未上传 = 2,
        有内容传输异常 = 3,
        回传高层系统异常 = 10,
    }

    /// <summary>
    /// 称重流程步骤（CustomizerBase.StepChangeHandler）; the values are those of IMain.Step,
    /// so the host passes (ProcessStep)IMain.Step.
    /// </summary>
    public enum ProcessStep
    {
        /// <summary>
        /// 等待上磅
        /// </summary>
        WeighWait = 0,
    }
}
