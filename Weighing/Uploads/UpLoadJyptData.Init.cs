/*
 * Copies every Jypt* option from _optionns into the matching field in a single pass. Strings are
 * immutable, so each field keeps the value read at that moment, and later changes to the options
 * are not seen until Init runs again. _optionns must already be assigned, or the first read
 * throws.
 */
namespace Weighing.Pribera
{
    /// <summary>
    /// The settings UpLoadJyptData reads (the first commit declares them and never assigns them),
    /// set in its constructor before the first scan. They are the Jypt* options (JyptRequestUrl,
    /// JyptTokenApi, JyptGrossWeighApi, JyptStationId, JyptIsOpenUpLoadData, ...).
    /// </summary>
    public partial class UpLoadJyptData
    {
        private void Init()
        {
            requestUrl = _optionns.JyptRequestUrl;
            // UploadServerUrl starts equal to requestUrl. Code that reads either field sees the
            // same JyptRequestUrl value until one of them is reassigned.
            UploadServerUrl = requestUrl;
            tokenApi = _optionns.JyptTokenApi;
            weightTokenIsInvalidApi = _optionns.JyptWeightTokenIsInvalidApi;
            carInfoApi = _optionns.JyptCarInfoApi;
            updateCarInfoApi = _optionns.JyptUpdateCarInfoApi;
            enterWarehouseNotifyApi = _optionns.JyptEnterWarehouseNotifyApi;
            checkWayBillInfoApi = _optionns.JyptCheckWayBillInfoApi;
            printWarehouseWeightNotifyApi = _optionns.JyptPrintWarehouseWeightNotifyApi;
            grossWeighApi = _optionns.JyptGrossWeighApi;
            enterWarehouseWeighNotifyApi = _optionns.JyptEnterWarehouseWeighNotifyApi;
            tareWeighApi = _optionns.JyptTareWeighApi;
            authorization = _optionns.JyptAuthorization;
            keyAccess = _optionns.JyptKeyAccess;
            valueAccess = _optionns.JyptValueAccess;
            stationId = _optionns.JyptStationId;
            stationName = _optionns.JyptStationName;
            stationCode = _optionns.JyptStationCode;
            stationType = _optionns.JyptStationType;
            WebServerUrl = _optionns.JyptWebServerUrl;
            UploadTaskJsonPath = _optionns.JyptUploadTaskJsonPath;
            IsOpenUpLoadData = _optionns.JyptIsOpenUpLoadData;
            userName = _optionns.JyptUserName;
            password = _optionns.JyptPassword;
        }
    }
}
