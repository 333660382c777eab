namespace ALVIMEX.Devices
{
    /// <summary>
    /// LED 文字颜色。0 为红色：调用方以 0 作为报警/默认颜色传入。
    /// </summary>
    public enum LEDColor
    {
        Red = 0,
        Green = 1,
        黄色 = 2,
        全彩 = 3,
    }

    /// <summary>
    /// LED 多行显示时的颜色方式（LSLED.DisplayLinesCore 按行区分）。
    /// </summary>
    public enum LedShowColorType
    {
        /// <summary>各行颜色不同：双色屏奇偶行交替</summary>
        各行颜色不同 = 0,
        /// <summary>分段控制：整屏使用调用方指定的颜色</summary>
        分段控制 = 1,
        /// <summary>外显不限颜色</summary>
        外显不限颜色 = 2,
    }
}
