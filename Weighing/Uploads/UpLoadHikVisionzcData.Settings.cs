namespace Weighing.Pribera
{
    /// <summary>
    /// The addresses and codes of the Shaanxi (Hikvision) platform that UpLoadHikVisionzcData
    /// reads: the HikVision* options (HikVisionImgUrlPath, HikVisionGetVehiclePicPostDataUrl, ...),
    /// taken when its single instance is created.
    /// </summary>
    public partial class UpLoadHikVisionzcData
    {
        private static string imgUrlPath => SysOptions.Instance.HikVisionImgUrlPath;
        private static string terminalNo => SysOptions.Instance.HikVisionTerminalNo;
        private static string countryCode => SysOptions.Instance.HikVisionCountryCode;
        private static string siteCode => SysOptions.Instance.HikVisionSiteCode;
        private static string laneCode => SysOptions.Instance.HikVisionLaneCode;
        private static string safetyAuthPath => SysOptions.Instance.HikVisionSafetyAuthPath;
        private static string AppKey => SysOptions.Instance.HikVisionAppKey;
        private static string AppSecretKey => SysOptions.Instance.HikVisionAppSecretKey;
        private static string authUrlPath => SysOptions.Instance.HikVisionAuthUrlPath;
        private static string imgBaseDir => SysOptions.Instance.HikVisionImgBaseDir;
        private static string GetVehiclePicPostDataUrl => SysOptions.Instance.HikVisionGetVehiclePicPostDataUrl;
        private static string aliveUrlPath => SysOptions.Instance.HikVisionAliveUrlPath;
        private static string AppRealm_ => SysOptions.Instance.HikVisionAppRealm;
    }
}
