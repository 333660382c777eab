namespace Weighing.Pribera
{
    /// <summary>
    /// The addresses and codes of the Shaanxi (Hikvision) platform that UpLoadHikVisionzcData
    /// reads: the HikVision* options (HikVisionImgUrlPath, HikVisionGetVehiclePicPostDataUrl, ...),
    /// taken when its single instance is created; and its start: sign-in, then the keep-alive.
    /// </summary>
    public partial class UpLoadHikVisionzcData
    {
        private System.Threading.Timer aliveTimer;

        /// <summary>Signs in to the platform on a thread, then keeps alive at once and every minute (PostAlive signs in again when refused).</summary>
        public void Start() => new System.Threading.Thread(() => { PostAuth(); aliveTimer = new System.Threading.Timer(_ => PostAlive(), null, 0, 60 * 1000); }) { IsBackground = true }.Start();

        public void Stop() => aliveTimer?.Dispose();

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
