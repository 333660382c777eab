namespace Weighing
{
    /// <summary>
    /// 本机设置（Weighing.ini 的 [Config] 段）
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// 本机设备号（IMEI），向调度平台申请作业时作为设备ID；未设置时为空串
        /// </summary>
        public static string IMEI => new IniFile(GlobalVar.IniPath).Read("Config", "IMEI");
    }
}
