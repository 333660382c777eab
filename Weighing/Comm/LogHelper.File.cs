using System;
using System.IO;

namespace Weighing
{
    public static partial class LogHelper
    {
        /// <summary>Appends the message to the day's log file (log/yyyyMMdd.txt in the program folder).</summary>
        public static void WriteToFile(string message)
        {
            try
            {
                Directory.CreateDirectory(logPathName);
                Write(null, message, false);
            }
            catch (Exception ex)
            {
                Error(ex);
            }
        }

        /// <summary>Appends the message with the exception's text and stack to the day's log file.</summary>
        public static void WriteErrorToFile(string message, Exception ex)
        {
            WriteToFile(ex == null ? message : ComposeLogMessage(message, ex));
        }
    }
}
