using System.Configuration;

namespace Weighing.Pribera
{
    /// <summary>
    /// The settings UpLoadJyptData reads (the first commit declares them and never assigns them),
    /// set in its constructor before the first scan. They come from the program's appSettings,
    /// named after the fields with the prefix Jypt (JyptRequestUrl, JyptTokenApi, JyptGrossWeighApi,
    /// JyptTareWeighApi, JyptStationId, JyptUserName, JyptPassword, JyptIsOpenUpLoadData = true/1, ...).
    /// </summary>
    public partial class UpLoadJyptData
    {
        private void Init()
        {
            requestUrl = Setting("RequestUrl");
            UploadServerUrl = requestUrl;
            tokenApi = Setting("TokenApi");
            weightTokenIsInvalidApi = Setting("WeightTokenIsInvalidApi");
            carInfoApi = Setting("CarInfoApi");
            updateCarInfoApi = Setting("UpdateCarInfoApi");
            enterWarehouseNotifyApi = Setting("EnterWarehouseNotifyApi");
            checkWayBillInfoApi = Setting("CheckWayBillInfoApi");
            printWarehouseWeightNotifyApi = Setting("PrintWarehouseWeightNotifyApi");
            grossWeighApi = Setting("GrossWeighApi");
            enterWarehouseWeighNotifyApi = Setting("EnterWarehouseWeighNotifyApi");
            tareWeighApi = Setting("TareWeighApi");
            authorization = Setting("Authorization");
            keyAccess = Setting("KeyAccess");
            valueAccess = Setting("ValueAccess");
            stationId = Setting("StationId");
            stationName = Setting("StationName");
            stationCode = Setting("StationCode");
            stationType = Setting("StationType");
            WebServerUrl = Setting("WebServerUrl");
            UploadTaskJsonPath = Setting("UploadTaskJsonPath");
            IsOpenUpLoadData = UploadSettings.IsOn(Setting("IsOpenUpLoadData"));
            userName = Setting("UserName");
            password = Setting("Password");
        }

        private static string Setting(string name) => ConfigurationManager.AppSettings["Jypt" + name] ?? string.Empty;
    }
}
