// Stand-in for System.Speech (System.Speech.Synthesis; the assembly is absent from Mono): a speech synthesizer
// that speaks through Debian's espeak-ng when it is installed (nothing is spoken when it is not).
// Setting: the environment variable SPEECH_OUTPUT_WAV names a wav file that receives the speech instead of the
// sound device (for machines without one); SetOutputToWaveFile does the same per synthesizer.
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace System.Speech.Synthesis
{
    public enum VoiceGender
    {
        NotSet = 0,
        Male = 1,
        Female = 2,
        Neutral = 3
    }

    public enum VoiceAge
    {
        NotSet = 0,
        Child = 10,
        Teen = 15,
        Adult = 30,
        Senior = 65
    }

    public sealed class SpeechSynthesizer : IDisposable
    {
        private const string Engine = "espeak-ng";
        private int _rate;
        private int _volume = 100;
        private string _voice;
        private string _waveFile;

        /// <summary>Speaking rate, -10 (slowest) to 10 (fastest); 0 is normal speed.</summary>
        public int Rate
        {
            get => _rate;
            set
            {
                if (value < -10 || value > 10) throw new ArgumentOutOfRangeException(nameof(Rate));
                _rate = value;
            }
        }

        /// <summary>Output volume, 0 to 100.</summary>
        public int Volume
        {
            get => _volume;
            set
            {
                if (value < 0 || value > 100) throw new ArgumentOutOfRangeException(nameof(Volume));
                _volume = value;
            }
        }

        public void SelectVoiceByHints(VoiceGender gender)
        {
            SelectVoiceByHints(gender, VoiceAge.NotSet, 0, CultureInfo.CurrentUICulture);
        }

        public void SelectVoiceByHints(VoiceGender gender, VoiceAge age)
        {
            SelectVoiceByHints(gender, age, 0, CultureInfo.CurrentUICulture);
        }

        public void SelectVoiceByHints(VoiceGender gender, VoiceAge age, int voiceAlternate)
        {
            SelectVoiceByHints(gender, age, voiceAlternate, CultureInfo.CurrentUICulture);
        }

        /// <summary>Picks the espeak-ng voice of the culture's language (Mandarin for zh) and a variant for the
        /// gender; espeak-ng falls back to its default voice when the language is missing.</summary>
        public void SelectVoiceByHints(VoiceGender gender, VoiceAge age, int voiceAlternate, CultureInfo culture)
        {
            string language = null;
            if (culture != null && !culture.Equals(CultureInfo.InvariantCulture))
            {
                language = culture.TwoLetterISOLanguageName == "zh"
                    ? (culture.Name.EndsWith("HK", StringComparison.OrdinalIgnoreCase) ? "yue" : "cmn")
                    : culture.TwoLetterISOLanguageName;
            }
            var variant = gender == VoiceGender.Female ? "+f" + (2 + Math.Abs(voiceAlternate) % 3)
                : gender == VoiceGender.Male && voiceAlternate != 0 ? "+m" + (1 + Math.Abs(voiceAlternate) % 7)
                : string.Empty;
            _voice = (language ?? "en") + variant;
        }

        public void SetOutputToWaveFile(string path)
        {
            _waveFile = path;
        }

        public void SetOutputToDefaultAudioDevice()
        {
            _waveFile = null;
        }

        /// <summary>Speaks the text and returns when it has been spoken (or written to the wave file).</summary>
        public void Speak(string textToSpeak)
        {
            if (textToSpeak == null) throw new ArgumentNullException(nameof(textToSpeak));
            var wave = _waveFile ?? Environment.GetEnvironmentVariable("SPEECH_OUTPUT_WAV");
            // SAPI rates span a third to three times the normal speed; espeak-ng counts words per minute (175 normal).
            var wpm = (int)Math.Round(175 * Math.Pow(3, _rate / 10.0));
            var args = new StringBuilder("--stdin -b 1");
            if (!string.IsNullOrEmpty(_voice)) args.Append(" -v ").Append(_voice);
            args.Append(" -s ").Append(Math.Max(80, Math.Min(500, wpm)).ToString(CultureInfo.InvariantCulture));
            args.Append(" -a ").Append(_volume.ToString(CultureInfo.InvariantCulture));
            if (!string.IsNullOrEmpty(wave)) args.Append(" -w \"").Append(wave.Replace("\"", "\\\"")).Append('"');
            var psi = new ProcessStartInfo(Engine, args.ToString())
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            Process process;
            try
            {
                process = Process.Start(psi);
            }
            catch (Exception e)
            {
                Trace.WriteLine("SpeechSynthesizer: " + Engine + " is not available: " + e.Message);
                return;
            }
            using (process)
            {
                var bytes = Encoding.UTF8.GetBytes(textToSpeak);
                process.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
                process.StandardInput.Close();
                var stderr = process.StandardError.ReadToEndAsync();
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    Trace.WriteLine("SpeechSynthesizer: " + Engine + " failed: " + stderr.Result);
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
