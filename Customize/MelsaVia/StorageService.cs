/*
 * Writes an event's raw JSON under the storage directory, in events/order/weightFlag/, naming the
 * file after the trigger id and a local millisecond timestamp, with "_dup" appended for
 * duplicates. Write failures are logged and not thrown, and the file path is returned either way.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Weighing;

namespace Customize.MelsaVia
{
    public class StorageService
    {
        private readonly MelsaVia _config = MelsaVia.Instance;

        public string SaveRawEvent(string orderNum, int? weightFlag, long? triggerId, string rawJson, bool duplicate)
        {
            // A blank order number goes into the path as UNKNOWN_ORDER.
            var safeOrderNum = SafeFileName(string.IsNullOrWhiteSpace(orderNum) ? "UNKNOWN_ORDER" : orderNum);
            // A missing weight flag or trigger id becomes "_" in the path.
            var weightFlagText = weightFlag.HasValue ? weightFlag.Value.ToString(CultureInfo.InvariantCulture) : "_";
            var triggerKey = triggerId.HasValue ? triggerId.Value.ToString(CultureInfo.InvariantCulture) : "_";
            var duplicateSuffix = duplicate ? "_dup" : string.Empty;
            var dir = Path.Combine(_config.StorageDir, "events", safeOrderNum, weightFlagText);
            var fileName = Path.Combine(
                dir,
                triggerKey + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture) + duplicateSuffix + ".json");

            try
            {
                Directory.CreateDirectory(dir);
                File.WriteAllText(fileName, rawJson, new UTF8Encoding(false));
                LogHelper.Customize("[STORAGE]saved event file: " + Path.GetFullPath(fileName));
            }
            catch (Exception ex)
            {
                LogHelper.Error("[STORAGE]save raw event failed, file=" + Path.GetFullPath(fileName) + ", reason=" + ex.ToString());
            }

            // The path is returned even when the write failed.
            return fileName;
        }

        private static string SafeFileName(string value)
        {
            // Replaces each character outside ASCII letters, digits, "-" and "_" with "_", so "A/1
            // B" becomes "A_1_B".
            return System.Text.RegularExpressions.Regex.Replace(value, @"[^0-9A-Za-z\-_]", "_");
        }
    }
}
