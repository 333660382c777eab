namespace ALVIMEX.Device
{
    /// <summary>
    /// VoiceHelper.speech 字段的类型；代码中没有对它的任何成员访问。
    /// </summary>
    public class SpeakVoiceExt
    {
    }
}
