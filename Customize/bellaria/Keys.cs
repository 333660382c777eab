namespace Customize.bellaria
{
    /// <summary>
    /// 保存数据字典（DataSaveArgs.Dic）的键：称重记录的列名
    /// </summary>
    public static class Keys
    {
        /// <summary>
        /// 磅单号
        /// </summary>
        public const string no = "serial_number";
        /// <summary>
        /// 车牌号
        /// </summary>
        public const string car = "car_number";
    }
}
