using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Weighing
{
    /// <summary>Prints a weighing ticket (title and caption/value lines) through PrintDocument.</summary>
    public static class TicketPrinter
    {
        /// <summary>Builds the document for a ticket.</summary>
        public static PrintDocument Create(string title, IList<KeyValuePair<string, string>> lines)
        {
            var doc = new PrintDocument { DocumentName = title };
            doc.PrintPage += (s, e) =>
            {
                using (var titleFont = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Bold))
                using (var font = new Font(FontFamily.GenericSansSerif, 11))
                {
                    float x = e.MarginBounds.Left, y = e.MarginBounds.Top;
                    e.Graphics.DrawString(title, titleFont, Brushes.Black, x, y);
                    y += titleFont.GetHeight(e.Graphics) * 1.6f;
                    foreach (var l in lines)
                    {
                        e.Graphics.DrawString(l.Key, font, Brushes.Black, x, y);
                        e.Graphics.DrawString(l.Value ?? string.Empty, font, Brushes.Black, x + 140, y);
                        y += font.GetHeight(e.Graphics) * 1.3f;
                    }
                }
                e.HasMorePages = false;
            };
            return doc;
        }

        /// <summary>Prints on the printer the settings name (the default one when none); shows a preview when no printer is installed.</summary>
        public static bool Print(string title, IList<KeyValuePair<string, string>> lines, IWin32Window owner)
        {
            var doc = Create(title, lines);
            var printer = SysOptions.Instance.WeighingRoomPrinterName;
            if (!string.IsNullOrWhiteSpace(printer))
            {
                doc.PrinterSettings.PrinterName = printer;
            }
            if (PrinterSettings.InstalledPrinters.Count == 0 || !doc.PrinterSettings.IsValid)
            {
                using (var preview = new PrintPreviewDialog { Document = doc, Width = 600, Height = 700 })
                {
                    preview.ShowDialog(owner);
                }
                return false;
            }
            doc.Print();
            return true;
        }
    }
}
