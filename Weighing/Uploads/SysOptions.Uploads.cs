/*
 * Extends the partial SysOptions with the settings of five upload clients, one block per prefix,
 * each property tagged with OptionAttribute like the other options. Every string starts as an
 * empty string and every bool as false, so a fresh instance never hands out null; OssEndpoint is
 * the only property with a non-empty default. The Gzhy, Dgzc and Hltw uploaders copy their block
 * into their own fields in their constructor or Init, so a value changed after that point does not
 * reach those fields until the setup runs again, while the HikVision block is read anew through
 * SysOptions.Instance on each access.
 */
namespace Weighing
{
	/// <summary>
	/// The settings of four platform uploaders the first commit declares as fields and never
	/// assigns: UpLoadGzhyData (Gzhy*), UpLoadDgzcData (Dgzc*), UpLoadHltwData (Hltw*, the names of its own fields) and
	/// UpLoadJyptData (Jypt*; it holds the options instance as _optionns), and UpLoadHikVisionzcData (HikVision*). Stored like the other
	/// options, under the property names; empty (nothing called) until set.
	/// </summary>
	public partial class SysOptions
	{
		// 广州（Gzhy）上传平台
		[OptionAttribute(null)] public string GzhyServerUrl { get; set; } = string.Empty;
		/// <summary>
		/// Copied with the rest of the Gzhy block into underscore-prefixed fields (GzhyServerUrl to
		/// _serverUrl, GzhyUploadPath to _uploadPath and so on) when UpLoadGzhyData is constructed;
		/// a logger named Gzhy is created at the same time.
		/// </summary>
		[OptionAttribute(null)] public string GzhyUploadPath { get; set; } = string.Empty;
		[OptionAttribute(null)] public string GzhyLoginPath { get; set; } = string.Empty;
		[OptionAttribute(null)] public string GzhyUserName { get; set; } = string.Empty;
		[OptionAttribute(null)] public string GzhyPassword { get; set; } = string.Empty;
		[OptionAttribute(null)] public string GzhyFilterValue { get; set; } = string.Empty;
		[OptionAttribute(null)] public string GzhyAppKey { get; set; } = string.Empty;
		[OptionAttribute(null)] public string GzhyAppSecret { get; set; } = string.Empty;
		[OptionAttribute(null)] public string GzhyClientId { get; set; } = string.Empty;
		/// <summary>
		/// False by default; the UpLoadGzhyData constructor copies it into _isUpload, so toggling
		/// it later does not change that field on an instance already built.
		/// </summary>
		[OptionAttribute(null)] public bool GzhyIsUpload { get; set; }
		// 众成（Hltw）动态秤接口
		[OptionAttribute(null)] public string HltwIP { get; set; } = string.Empty;
		/// <summary>
		/// UpLoadHltwData.Init assigns each of these fourteen options to the field of the same
		/// name, one to one, so adding an option here needs a matching field and a matching line
		/// there.
		/// </summary>
		[OptionAttribute(null)] public string HltwDiBangCheng { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HltwLogin { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HltwWBFName { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HltwScalesOn { get; set; } = string.Empty;
		/// <summary>
		/// Kept as a string, unlike HltwIsOpen, so it reaches the uploader as text with no
		/// conversion to bool.
		/// </summary>
		[OptionAttribute(null)] public string HltwIsupdate { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HltwMN { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HltwStationName { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HltwScaleCode { get; set; } = string.Empty;
		[OptionAttribute(null)] public bool HltwIsOpen { get; set; }
		[OptionAttribute(null)] public string HltwClientId { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HltwRemark { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HltwUserName { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HltwPassword { get; set; } = string.Empty;
		// 数据平台（Jypt）数据交换
		[OptionAttribute(null)] public string JyptRequestUrl { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptTokenApi { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptWeightTokenIsInvalidApi { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptCarInfoApi { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptUpdateCarInfoApi { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptEnterWarehouseNotifyApi { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptCheckWayBillInfoApi { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptPrintWarehouseWeightNotifyApi { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptGrossWeighApi { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptEnterWarehouseWeighNotifyApi { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptTareWeighApi { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptAuthorization { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptKeyAccess { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptValueAccess { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptStationId { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptStationName { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptStationCode { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptStationType { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptWebServerUrl { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptUploadTaskJsonPath { get; set; } = string.Empty;
		/// <summary>
		/// A bool like GzhyIsUpload, HltwIsOpen and DgzcIsOpen, so it also starts false on a fresh
		/// instance.
		/// </summary>
		[OptionAttribute(null)] public bool JyptIsOpenUpLoadData { get; set; }
		[OptionAttribute(null)] public string JyptUserName { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JyptPassword { get; set; } = string.Empty;
		// 大勾尺（Dgzc）上传平台
		[OptionAttribute(null)] public string DgzcHost { get; set; } = string.Empty;
		/// <summary>
		/// UpLoadDgzcData.Init copies all twelve Dgzc values into its fields (DgzcHost to _host,
		/// DgzcPictureURL to _picturePath and so on), together with the shared VideoPath and
		/// LaneNum options.
		/// </summary>
		[OptionAttribute(null)] public string DgzcVehiDataURL { get; set; } = string.Empty;
		[OptionAttribute(null)] public string DgzcLoginRegisterURL { get; set; } = string.Empty;
		[OptionAttribute(null)] public string DgzcCheckConnectURL { get; set; } = string.Empty;
		[OptionAttribute(null)] public string DgzcHeartbeatURL { get; set; } = string.Empty;
		[OptionAttribute(null)] public string DgzcDataPath { get; set; } = string.Empty;
		[OptionAttribute(null)] public string DgzcSiteCode { get; set; } = string.Empty;
		[OptionAttribute(null)] public string DgzcHostID { get; set; } = string.Empty;
		[OptionAttribute(null)] public string DgzcHostName { get; set; } = string.Empty;
		/// <summary>
		/// Copied into _isOpen by Init; false until set.
		/// </summary>
		[OptionAttribute(null)] public bool DgzcIsOpen { get; set; }
		[OptionAttribute(null)] public string DgzcLocalIP { get; set; } = string.Empty;
		[OptionAttribute(null)] public string DgzcPictureURL { get; set; } = string.Empty;
		// 陕西（海康威视）治超平台（UpLoadHikVisionzcData）
		[OptionAttribute(null)] public string HikVisionImgUrlPath { get; set; } = string.Empty;
		/// <summary>
		/// UpLoadHikVisionzcData exposes each HikVision value through a static property that reads
		/// SysOptions.Instance on every use, so a new value is picked up on its next read.
		/// </summary>
		[OptionAttribute(null)] public string HikVisionTerminalNo { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HikVisionCountryCode { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HikVisionSiteCode { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HikVisionLaneCode { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HikVisionSafetyAuthPath { get; set; } = string.Empty;
		/// <summary>
		/// Read there as AppKey and AppSecretKey; HikVisionAppRealm is read as AppRealm_.
		/// </summary>
		[OptionAttribute(null)] public string HikVisionAppKey { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HikVisionAppSecretKey { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HikVisionAuthUrlPath { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HikVisionImgBaseDir { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HikVisionGetVehiclePicPostDataUrl { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HikVisionAliveUrlPath { get; set; } = string.Empty;
		[OptionAttribute(null)] public string HikVisionAppRealm { get; set; } = string.Empty;
		// 云平台图片、视频的 OSS 服务地址（OssHelper）
		[OptionAttribute(null)] public string OssEndpoint { get; set; } = "https://oss-cn-beijing.aliyuncs.com";
	}
}
