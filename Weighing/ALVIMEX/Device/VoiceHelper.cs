/*
 * Speaks a message aloud with the System.Speech synthesizer in an adult female zh-CN voice, at the
 * rate set in SysOptions, after logging it; access is through Instance.
 */
using System.Speech.Synthesis;
using System.Globalization;
using Weighing;

namespace ALVIMEX.Device
{
    public class VoiceHelper
    {
        private VoiceHelper() { }

        public static VoiceHelper Instance => Weighing.BLL.Instance<VoiceHelper>.Create();


        private SysOptions opt = SysOptions.Instance;



        public SpeakVoiceExt speech;

        public void Speak(string msg)
        {
            // 写日志
            LogHelper.Debug("Speak:" + msg);
            VoiceSynthesizer(msg, opt.SpeakRate);
        }

        /// <summary>
        /// Blocks the calling thread until the whole message is spoken; a new synthesizer is built
        /// on each call.
        /// </summary>
        private void VoiceSynthesizer(string msg, int rate)
        {
            SpeechSynthesizer speechSynthesizer = new SpeechSynthesizer();
            speechSynthesizer.SelectVoiceByHints(VoiceGender.Female, VoiceAge.Adult, 0, new CultureInfo("zh-CN"));
            speechSynthesizer.Rate = rate;
            speechSynthesizer.Volume = 100;
            speechSynthesizer.Speak(msg);
        }
    }

}
