namespace Customize
{
    /// <summary>
    /// 称重记录字典（DataSaveArgs.Dic 等）的键，即 weight_information 的列名；时间格式。
    /// In namespace Customize it comes before System.Windows.Forms.Keys, so key codes there are
    /// written System.Windows.Forms.Keys.
    /// </summary>
    public static class Keys
    {
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        public const string no = "serial_number";
        public const string car = "car_number";
        public const string memo9 = "memo9";
        public const string memo10 = "memo10";
    }
}
