// Stand-in for the product's ffmpeg wrapper (FFMPEGHelper is not in the tree): transcodes a video file in place
// to H.264 with the ffmpeg program (Debian's ffmpeg) when it is installed; without it the file is left as it is.
using System;
using System.Diagnostics;
using System.IO;

namespace Weighing
{
    public static class FFMPEGHelper
    {
        /// <summary>Re-encodes the video stream of the file to H.264 (audio copied as AAC) and replaces the file.
        /// Returns false when ffmpeg is missing or fails; the original file is then untouched.</summary>
        public static bool TransCodeToH264(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName)) return false;
            var temp = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(fileName)) ?? ".",
                Path.GetFileNameWithoutExtension(fileName) + ".h264" + Path.GetExtension(fileName));
            var psi = new ProcessStartInfo("ffmpeg",
                $"-y -loglevel error -i \"{fileName}\" -c:v libx264 -preset veryfast -c:a aac -movflags +faststart \"{temp}\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            try
            {
                using (var process = Process.Start(psi))
                {
                    var stderr = process.StandardError.ReadToEndAsync();
                    process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    if (process.ExitCode != 0 || !File.Exists(temp))
                    {
                        Trace.WriteLine("FFMPEGHelper: ffmpeg failed: " + stderr.Result);
                        File.Delete(temp);
                        return false;
                    }
                }
                File.Delete(fileName);
                File.Move(temp, fileName);
                return true;
            }
            catch (Exception e)
            {
                Trace.WriteLine("FFMPEGHelper: " + e.Message);
                return false;
            }
        }
    }
}
