using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Weighing
{
    /// <summary>Prints a weighing ticket (title and caption/value lines) through PrintDocument.</summary>
    public static class TicketPrinter
    {
        /// <summary>Draws the ticket into a rectangle.</summary>
        public static void Draw(Graphics g, Rectangle bounds, string title, IList<KeyValuePair<string, string>> lines)
        {
            using (var titleFont = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Bold))
            using (var font = new Font(FontFamily.GenericSansSerif, 11))
            {
                float x = bounds.Left, y = bounds.Top;
                g.DrawString(title, titleFont, Brushes.Black, x, y);
                y += titleFont.GetHeight(g) * 1.6f;
                foreach (var l in lines)
                {
                    g.DrawString(l.Key, font, Brushes.Black, x, y);
                    g.DrawString(l.Value ?? string.Empty, font, Brushes.Black, x + 140, y);
                    y += font.GetHeight(g) * 1.3f;
                }
            }
        }

        /// <summary>Builds the document for a ticket.</summary>
        public static PrintDocument Create(string title, IList<KeyValuePair<string, string>> lines)
        {
            var doc = new PrintDocument { DocumentName = title };
            doc.PrintPage += (s, e) =>
            {
                Draw(e.Graphics, e.MarginBounds, title, lines);
                e.HasMorePages = false;
            };
            return doc;
        }

        /// <summary>
        /// Prints on the printer the settings name (the default one when none) and returns true. With no printer
        /// installed it shows the ticket on screen instead and returns false (nothing was printed).
        /// </summary>
        public static bool Print(string title, IList<KeyValuePair<string, string>> lines, IWin32Window owner)
        {
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                LogHelper.Trace("没有安装打印机，磅单只显示: " + title);
                var image = new Bitmap(480, 120 + lines.Count * 24);
                using (var g = Graphics.FromImage(image))
                {
                    g.Clear(Color.White);
                    Draw(g, new Rectangle(20, 20, image.Width - 40, image.Height - 40), title, lines);
                }
                using (var f = new Form { Text = title, StartPosition = FormStartPosition.CenterParent, ClientSize = image.Size })
                {
                    f.Controls.Add(new PictureBox { Image = image, Dock = DockStyle.Fill });
                    f.ShowDialog(owner);
                }
                return false;
            }
            var doc = Create(title, lines);
            var printer = SysOptions.Instance.WeighingRoomPrinterName;
            if (!string.IsNullOrWhiteSpace(printer))
            {
                doc.PrinterSettings.PrinterName = printer;
            }
            doc.Print();
            return true;
        }
    }
}
