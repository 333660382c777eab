/*
 * Builds the text stamped on weighing images and draws it. CreateOverlayText fills [Name]
 * placeholders in the configured template from the v_weighing_detail row for a serial number.
 * Fields listed in field_definition are rounded to their LimitNum decimal places. A translated
 * label and the MD5 of the serial number go on a new line at the end. DrawOverlayText then renders
 * that text onto the image, scaling the configured font size to the image's physical height, and
 * ViedoToBase64 reads a file into a Base64 string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using Weighing.BLL;

namespace Weighing
{
    public class OverlayTextHelper
    {
        private static string LastResult;
        private static string LastSerialNum;
        private static SysOptions sysOptions = SysOptions.Instance;
        public static string CreateOverlayText(string SerialNum)
        {
            string result = sysOptions.OverlayText;
            if (SerialNum == LastSerialNum && !string.IsNullOrEmpty(LastResult))
            {
                return LastResult;
            }
            if (sysOptions?.OverlayText?.Contains('[') == true)
            {
                string sql = "SELECT * FROM v_weighing_detail WHERE weighing_id=@0";
                DataTable dataTable = weight_informationBLL.Instance.GetDataTable(sql, SerialNum);
                // The dictionary ignores case, so [lanenum] and [LaneNum] match the same value.
                // LaneNum is seeded first, so a view column of that name overwrites it.
                var keyValuePairs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "LaneNum", sysOptions.LaneNum } };
                if (dataTable.Rows.Count > 0)
                {
                    var row = dataTable.Rows[0];
                    for (int i = 0; i < dataTable.Columns.Count; i++)
                    {
                        // Each view column becomes a placeholder key, with the cell's ToString as
                        // the value.
                        keyValuePairs[dataTable.Columns[i].ColumnName] = row[i]?.ToString();
                    }
                    // 获取需要截取的字段列表及其对应的截取位数
                    var fieldLengths = GetFieldLengths();

                    foreach (var field in keyValuePairs)
                    {
                        var val = field.Value;
                        if (fieldLengths.Keys.Contains(field.Key))
                            val = Math.Round(val.ToDecimal(), fieldLengths[field.Key]).ToString();
                        // Placeholders with no matching key, or every placeholder when the query
                        // returns no row, stay in the text as written.
                        result = result.Replace("[" + field.Key + "]", val ?? string.Empty);
                    }
                }
            }
            // This line is added whether or not the template had any placeholders.
            string str = MultiLanguage.Instance.Trans("防伪码") + "：" + LicenseManage.MD5(SerialNum);
            result = result + Environment.NewLine + str;
            return result;
        }
        /// <summary>
        /// Queries field_definition on every call. Rows whose LimitNum is not an integer are
        /// skipped, and a later row with the same FieldName overwrites an earlier one.
        /// </summary>
        private static Dictionary<string, int> GetFieldLengths()
        {
            var values = new Dictionary<string, int>();
            var table = FieldDefinitionBLL.Instance.GetDataTable($@"select * from field_definition");
            if (table.Rows.Count > 0)
            {
                foreach (DataRow dr in table.Rows)
                {
                    var LimitNum = dr["LimitNum"].ToString();
                    if (int.TryParse(LimitNum, out int num))
                    {
                        var FieldName = dr["FieldName"].ToString();
                        values[FieldName] = LimitNum.ToInt32();
                    }
                }
            }
            return values;
        }
        public static void DrawOverlayText(Image image, string text, string fontName, float fontSize, Color color, Point position)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            try
            {
                using (System.Drawing.Graphics grap = System.Drawing.Graphics.FromImage(image))
                {
                    float adjustedFontSize = fontSize; // 初始化为原始字号
                    // With no vertical resolution the passed fontSize is used unchanged.
                    if (image.VerticalResolution > 0) 
                    {
                        double imagePhysicalHeightInInches = image.Height.ToDouble() / image.VerticalResolution;
                        // 计算物理像素密度比例：720P高度(1080P是1080)对应的物理高度(96DPI标准下720像素=7.5英寸)
                        double phisicalPixelDenominatitor = 720.ToDouble() / 96.0;
                        // A 1080-pixel-high image at 96 DPI is 11.25 inches tall. Divided by the
                        // 7.5-inch reference, that gives a factor of 1.5, so a configured size of
                        // 20 becomes 30.
                        var scaleFactor = imagePhysicalHeightInInches / phisicalPixelDenominatitor ;

                        adjustedFontSize = Math.Round(sysOptions.OverlayFontSize.ToDouble() * scaleFactor, 2).ToSingle();
                    }
                    var font = new Font(fontName, adjustedFontSize);
                    grap.DrawString(text, font, new SolidBrush(color), position);
                }
            }
            catch (Exception ex)
            {
                // Failures such as Graphics.FromImage rejecting an indexed-pixel image are logged,
                // and the image is left undrawn.
                LogHelper.Trace("DrawOverlayText:" + ex.Message);
            }
        }
        public static void DrawOverlayText(Image image, string serialNum)
        {
            try
            {
                string overlayText = CreateOverlayText(serialNum);
                if (sysOptions.OverlayFontColor == 0)
                {
                    // A zero colour is replaced by a fixed default and written back to the shared
                    // options, so later calls see the new value too.
                    sysOptions.OverlayFontColor = -256;
                }
                DrawOverlayText(image, overlayText, sysOptions.OverlayFontName, sysOptions.OverlayFontSize, Color.FromArgb(sysOptions.OverlayFontColor), new Point(10, 80));
            }
            catch
            { }
        }
        /// <summary>
        /// Returns null when the file does not exist or cannot be read. Otherwise the whole file is
        /// loaded into memory before encoding.
        /// </summary>
        public static string ViedoToBase64(string videoFile)
        {
            string base64 = null;
            try
            {
                if (File.Exists(videoFile))
                {
                    using (var stream = File.OpenRead(videoFile))
                    {
                        base64 = Convert.ToBase64String(File.ReadAllBytes(videoFile));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("OverlayTextHelper1:" + ex.Message);
            }
            return base64;
        }
    }
}
