/*
 * Describes one rectangular display area by its top-left corner and size, plus the id, font size,
 * colour, content type and text that LSLED uses to select and fill it.
 */
namespace ALVIMEX.Devices
{
    public class LedArea
    {
        public LedArea(int left, int top, int width, int height)
        {
            this.Left = left;
            this.Top = top;
            this.Width = width;
            this.Height = height;
        }

        public int AreaId { get; set; }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        /// Inclusive edges: left 0 with width 64 gives Right 63.
        /// </summary>
        public int Right => this.Left + this.Width - 1;
        public int Bottom => this.Top + this.Height - 1;

        public int FontSize { get; set; }

        public int Color { get; set; }
        public string ContentType { get; set; }

        public string Text { get; set; }
    }
}
