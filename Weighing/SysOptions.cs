/*
 * Keeps the weighing program's system settings in one shared object. Each setting is a private
 * field with a default initializer, exposed through a plain get/set property tagged with
 * OptionAttribute. The attribute gets either null or a key string, and the string sometimes
 * matches the property name and sometimes differs from it. The static Instance is built once
 * through the private constructor, which hands the new object to OptionsHelper.Load after every
 * field initializer has run, so the initializers act as fallbacks. No property validates, clamps
 * or converts its value, and no getter reads any field but its own, so a switch and the number
 * beside it are tied together only by the callers that read them. Numbers kept as text, colors
 * kept as ARGB ints and text fields that start as null leave parsing and null handling to those
 * callers.
 */
using System;
using System.Drawing;
using Weighing.Comm;
using Weighing;

namespace Weighing
{
	/// <summary>
	/// 系统设置选项
	/// </summary>
	public partial class SysOptions : IOptions
	{
		/// <summary>
		/// The single shared instance; its static initializer runs the private constructor once, so
		/// every reader in the process sees the same loaded values and any write is visible
		/// everywhere.
		/// </summary>
		public static readonly SysOptions Instance = new SysOptions();

		/// <summary>
		/// The constructor is private so no second copy can be made that would load and hold values
		/// apart from Instance.
		/// </summary>
		private SysOptions()
		{
			// Load runs after every field initializer below has run, so each initializer is the
			// fallback value for an option that has no saved entry; a saved entry overrides it.
			OptionsHelper.Load(this);
		}

		/// <summary>
		/// Starts false. The attribute gets null, so the quoted text in the summary below is not
		/// handed to OptionAttribute as a key.
		/// </summary>
		private bool _IsCardIdPlan = false;
		/// <summary>
		/// "CardIdPlan",
		/// </summary>
		[OptionAttribute(null)]
		public bool IsCardIdPlan { get => _IsCardIdPlan; set => _IsCardIdPlan = value; }

		/// <summary>
		/// Starts false. Like every setter in this class, its setter stores the new value without
		/// checks and without touching any other field.
		/// </summary>
		private bool _IsCalling = false;
		/// <summary>
		/// 呼叫
		/// </summary>
		[OptionAttribute(null)]
		public bool IsCalling { get => _IsCalling; set => _IsCalling = value; }

		/// <summary>
		/// Starts false. Setting it changes no other field here, including OpenGateWithNoWeighing
		/// further down.
		/// </summary>
		private bool _OpenGateWithReSet = false;
		/// <summary>
		/// Passes null to OptionAttribute instead of a key string. Properties further down pass an
		/// explicit string, sometimes equal to the property name and sometimes different from it.
		/// </summary>
		[OptionAttribute(null)]
		public bool OpenGateWithReSet { get => _OpenGateWithReSet; set => _OpenGateWithReSet = value; }
		
		/// <summary>
		/// Starts false. It is separate from the four download start-time strings below, and none
		/// of them reads it.
		/// </summary>
		private bool _IsSetVarietyByCard = false;
		[OptionAttribute(null)]
		public bool IsSetVarietyByCard { get => _IsSetVarietyByCard; set => _IsSetVarietyByCard = value; }



		/// <summary>
		/// Starts false. Setting it does not touch IsUploadVideoDelay or UploadVideoDelayMinutes,
		/// which are separate fields lower in the class.
		/// </summary>
		private bool _IsOverloadUploadDelay = false;
		/// <summary>
		/// 超限上传后延时
		/// </summary>
		[OptionAttribute(null)]
		public bool IsOverloadUploadDelay { get => _IsOverloadUploadDelay; set => _IsOverloadUploadDelay = value; }

		/// <summary>
		/// Starts false. Since Instance is the only object, a value stored through this setter is
		/// what every later reader of the property gets.
		/// </summary>
		private bool _UploadCheckedOnly = false;
		/// <summary>
		/// 仅上传审核过的磅单
		/// </summary>
		[OptionAttribute(null)]
		public bool UploadCheckedOnly { get => _UploadCheckedOnly; set => _UploadCheckedOnly = value; }

		/// <summary>
		/// Starts false. It shares no state with GetWeightFromFile or SaveWeightToFile, so any
		/// combination of the three can be stored at once.
		/// </summary>
		private bool _NoWeight = false;
		/// <summary>
		/// 无地磅模式
		/// </summary>
		[OptionAttribute(null)]
		public bool NoWeight { get => _NoWeight; set => _NoWeight = value; }



		/// <summary>
		/// Starts false and is independent of SaveWeightToFile. Both can be true together, because
		/// neither setter clears the other.
		/// </summary>
		private bool _GetWeightFromFile = false;
		/// <summary>
		///  从缓存文件读取重量
		/// </summary>
		[OptionAttribute(null)]
		public bool GetWeightFromFile { get => _GetWeightFromFile; set => _GetWeightFromFile = value; }

		/// <summary>
		/// Starts false. Setting it leaves GetWeightFromFile unchanged, so reading and writing the
		/// weight file are switched separately.
		/// </summary>
		private bool _SaveWeightToFile = false;
		/// <summary>
		/// 保存重量到缓存文件
		/// </summary>
		[OptionAttribute(null)]
		public bool SaveWeightToFile { get => _SaveWeightToFile; set => _SaveWeightToFile = value; }

		/// <summary>
		/// Has no initializer, so it starts at the bool default, false, the same as the explicit
		/// false used on most fields here.
		/// </summary>
		private bool _IsGoodsAccessControl;
		[OptionAttribute(null)]
		public bool IsGoodsAccessControl { get => _IsGoodsAccessControl; set => _IsGoodsAccessControl = value; }

		/// <summary>
		/// First of four start times kept as text. It starts empty rather than null, but the setter
		/// can still store null, and turning it into a time is left to the caller.
		/// </summary>
		private string _VarietyDownlaodStartTime = "";
		/// <summary>
		/// 下载品种模块
		/// </summary>
		[OptionAttribute(null)]
		public string VarietyDownlaodStartTime { get => _VarietyDownlaodStartTime; set => _VarietyDownlaodStartTime = value; }

		/// <summary>
		/// Starts as an empty string like the variety start time above. The property name is used
		/// exactly as it is written.
		/// </summary>
		private string _SpecDownlaodStartTime = "";
		/// <summary>
		/// 下载规格模块
		/// </summary>
		[OptionAttribute(null)]
		public string SpecDownlaodStartTime { get => _SpecDownlaodStartTime; set => _SpecDownlaodStartTime = value; }

		/// <summary>
		/// Starts empty. The setter also accepts null, so a reader that calls string members on it
		/// must allow for both empty and null.
		/// </summary>
		private string _ConsignerDownlaodStartTime = "";
		/// <summary>
		/// 下载发货企业模块
		/// </summary>
		[OptionAttribute(null)]
		public string ConsignerDownlaodStartTime { get => _ConsignerDownlaodStartTime; set => _ConsignerDownlaodStartTime = value; }

		/// <summary>
		/// Last of the four start-time strings. Like the others, it is stored verbatim with no
		/// format check.
		/// </summary>
		private string _ConsigneeDownlaodStartTime = "";
		/// <summary>
		/// 下载收货企业模块
		/// </summary>
		[OptionAttribute(null)]
		public string ConsigneeDownlaodStartTime { get => _ConsigneeDownlaodStartTime; set => _ConsigneeDownlaodStartTime = value; }

		/// <summary>
		/// Starts false. It has no link in code to IsMoneyDiag or IsCodePay.
		/// </summary>
		private bool _IsCashFloor = false;
		/// <summary>
		/// 现金锁复位
		/// </summary>
		[OptionAttribute(null)]
		public bool IsCashFloor { get => _IsCashFloor; set => _IsCashFloor = value; }

		/// <summary>
		/// One of the few switches here that start true. It stays on until something stores false.
		/// </summary>
		private bool _IsMoneyDiag = true;
		[OptionAttribute(null)]
		public bool IsMoneyDiag { get => _IsMoneyDiag; set => _IsMoneyDiag = value; }

		/// <summary>
		/// Starts false. IsMqttPay and CashCustomersCodePay are separate flags and do not change
		/// when this one is set.
		/// </summary>
		private bool _IsCodePay = false;
		/// <summary>
		/// 条码支付
		/// </summary>
		[OptionAttribute(null)]
		public bool IsCodePay { get => _IsCodePay; set => _IsCodePay = value; }

		/// <summary>
		/// Starts false. It is separate from MqttEnable, which starts true further down, so the two
		/// can disagree.
		/// </summary>
		private bool _IsMqttPay = false;
		/// <summary>
		///MQTT用于自助过磅支付
		/// </summary>
		[OptionAttribute(null)]
		public bool IsMqttPay { get => _IsMqttPay; set => _IsMqttPay = value; }


		/// <summary>
		/// Starts false. The field is read and written only through its own property in this class.
		/// </summary>
		private bool _IsNewImportSerial = false;
		[OptionAttribute(null)]
		public bool IsNewImportSerial { get => _IsNewImportSerial; set => _IsNewImportSerial = value; }
		
		/// <summary>
		/// Starts false. The property body only stores and returns the field, so setting it creates
		/// nothing by itself.
		/// </summary>
		private bool _IsCreatePlanByOrder = false;
		/// <summary>
		/// 采购车辆自动生成计划
		/// </summary>
		[OptionAttribute(null)]
		public bool IsCreatePlanByOrder { get => _IsCreatePlanByOrder; set => _IsCreatePlanByOrder = value; }

		/// <summary>
		/// Starts false. CarFileExpires below holds the number next to it, and this class never
		/// reads one to decide the other.
		/// </summary>
		private bool _AutoDeleteExpiredCarFile = false;
		/// <summary>
		/// 自动删除过期车辆
		/// </summary>
		[OptionAttribute(null)]
		public bool AutoDeleteExpiredCarFile { get => _AutoDeleteExpiredCarFile; set => _AutoDeleteExpiredCarFile = value; }

		/// <summary>
		/// The default of 24 applies only until Load finds a saved value; the unit is not stated in
		/// this class.
		/// </summary>
		private int _CarFileExpires = 24;
		/// <summary>
		/// 档案过期时间
		/// </summary>
		[OptionAttribute(null)]
		public int CarFileExpires { get => _CarFileExpires; set => _CarFileExpires = value; }

		/// <summary>
		/// Another expiry flag beside CarFileExpires and AutoDeleteExpiredCarFile. All three are
		/// separate fields, so turning one on leaves the others as they were.
		/// </summary>
		private bool _IsCarFileExpires = false;
		[OptionAttribute(null)]
		public bool IsCarFileExpires { get => _IsCarFileExpires; set => _IsCarFileExpires = value; }

		/// <summary>
		/// Starts false. No initializer ties it to IsCarFileExpires or CarFileEnable.
		/// </summary>
		private bool _IsCarFileRequireInOneTime = false;
		[OptionAttribute(null)]
		public bool IsCarFileRequireInOneTime { get => _IsCarFileRequireInOneTime; set => _IsCarFileRequireInOneTime = value; }

		/// <summary>
		/// Starts false. IsMultiWeighFilter below keeps its own value whatever this one holds.
		/// </summary>
		private bool _IsMultiWeigh = false;
		[OptionAttribute(null)]
		public bool IsMultiWeigh { get => _IsMultiWeigh; set => _IsMultiWeigh = value; }

		/// <summary>
		/// Starts false. It can be stored as true even while IsMultiWeigh is false, because the
		/// setter checks nothing.
		/// </summary>
		private bool _IsMultiWeighFilter = false;
		[OptionAttribute(null)]
		public bool IsMultiWeighFilter { get => _IsMultiWeighFilter; set => _IsMultiWeighFilter = value; }

		/// <summary>
		/// Starts true, one of the minority of switches here whose default is on.
		/// </summary>
		private bool _IsControlButton = true;
		[OptionAttribute(null)]
		public bool IsControlButton { get => _IsControlButton; set => _IsControlButton = value; }

		/// <summary>
		/// Starts true, so the getter reports true until something stores false.
		/// </summary>
		private bool _IsUploadDeviceStatus = true;
		[OptionAttribute(null)]
		public bool IsUploadDeviceStatus { get => _IsUploadDeviceStatus; set => _IsUploadDeviceStatus = value; }

		/// <summary>
		/// Defaults to five digits; the value is a plain int and nothing here limits it to a
		/// positive count.
		/// </summary>
		private int _SerialNumberDigits = 5;
		/// <summary>
		/// 流水号位数
		/// </summary>
		[OptionAttribute(null)]
		public int SerialNumberDigits { get => _SerialNumberDigits; set => _SerialNumberDigits = value; }

		/// <summary>
		/// Starts false. SerialNumberDigits above keeps its value whether this is set or not.
		/// </summary>
		private bool _IsAddSupplierToSerialNumber = false;
		/// <summary>
		/// 是否加入供应商代码
		/// </summary>
		[OptionAttribute(null)]
		public bool IsAddSupplierToSerialNumber { get => _IsAddSupplierToSerialNumber; set => _IsAddSupplierToSerialNumber = value; }

		/// <summary>
		/// Starts false. It is unrelated to IsUploadDeviceStatus, which starts true.
		/// </summary>
		private bool _IsUploadGateAlarm = false;
		[OptionAttribute(null)]
		public bool IsUploadGateAlarm { get => _IsUploadGateAlarm; set => _IsUploadGateAlarm = value; }

		/// <summary>
		/// Starts false. The getter returns the field as it stands; no time comparison is made in
		/// this class.
		/// </summary>
		private bool _CarPlanEntryTimeControl = false;
		/// <summary>
		/// 车辆计划防止重复上传
		/// </summary>
		[OptionAttribute(null)]
		public bool CarPlanEntryTimeControl { get => _CarPlanEntryTimeControl; set => _CarPlanEntryTimeControl = value; }

		/// <summary>
		/// Starts false. PictureFileApi and VideoFileApi keep their default paths whether this is
		/// true or false.
		/// </summary>
		private bool _IsFileService = false;
		[OptionAttribute(null)]
		public bool IsFileService { get => _IsFileService; set => _IsFileService = value; }

		/// <summary>
		/// A relative path, not a full address; the default applies only if no saved value exists.
		/// </summary>
		private string _PictureFileApi = "file/UploadImage";
		/// <summary>
		/// The attribute gets null. The getter returns the path string unchanged and does not join
		/// it to any base address.
		/// </summary>
		[OptionAttribute(null)]
		public string PictureFileApi { get => _PictureFileApi; set => _PictureFileApi = value; }

		/// <summary>
		/// A relative path default like PictureFileApi. A caller that needs a full address has to
		/// combine it with another value.
		/// </summary>
		private string _VideoFileApi = "file/UploadVideo";
		[OptionAttribute(null)]
		public string VideoFileApi { get => _VideoFileApi; set => _VideoFileApi = value; }

		/// <summary>
		/// Starts false while IsVoiceForIRBlocking starts true, so by default only the voice switch
		/// of the pair is on.
		/// </summary>
		private bool _IsLedForIRBlocking = false;
		[OptionAttribute(null)]
		public bool IsLedForIRBlocking { get => _IsLedForIRBlocking; set => _IsLedForIRBlocking = value; }

		/// <summary>
		/// Starts true. It is read and written separately from IsLedForIRBlocking.
		/// </summary>
		private bool _IsVoiceForIRBlocking = true;
		[OptionAttribute(null)]
		public bool IsVoiceForIRBlocking { get => _IsVoiceForIRBlocking; set => _IsVoiceForIRBlocking = value; }

		/// <summary>
		/// Starts false. Unlike the properties above, the attribute names its key explicitly, with
		/// the same text as the property name.
		/// </summary>
		private bool _ScanUnIncludeCarNo = false;
		/// <summary>
		/// ScanUnIncludeCarNo
		/// </summary>
		[OptionAttribute("ScanUnIncludeCarNo")]
		public bool ScanUnIncludeCarNo { get => _ScanUnIncludeCarNo; set => _ScanUnIncludeCarNo = value; }

		/// <summary>
		/// Starts false. The explicit key text matches the property name, so this pair keeps one
		/// name in both places.
		/// </summary>
		private bool _IsScanPlanQrcode = false;
		/// <summary>
		/// IsScanPlanQrcode
		/// </summary>
		[OptionAttribute("IsScanPlanQrcode")]
		public bool IsScanPlanQrcode { get => _IsScanPlanQrcode; set => _IsScanPlanQrcode = value; }

		/// <summary>
		/// Starts false. UsbCamResolution and UsbCamDeviceId keep their values whatever this flag
		/// holds.
		/// </summary>
		private bool _UsbCamEnabled = false;
		/// <summary>
		/// UsbCamEnabled
		/// </summary>
		[OptionAttribute(null)]
		public bool UsbCamEnabled { get => _UsbCamEnabled; set => _UsbCamEnabled = value; }

		/// <summary>
		/// An int starting at 0. The class gives no meaning to each number; it only stores and
		/// returns it.
		/// </summary>
		private int _UsbCamResolution = 0;
		/// <summary>
		/// UsbCamResolution
		/// </summary>
		[OptionAttribute(null)]
		public int UsbCamResolution { get => _UsbCamResolution; set => _UsbCamResolution = value; }

		/// <summary>
		/// Starts null, so code that reads the device id before one is stored gets null rather than
		/// an empty string.
		/// </summary>
		private string _UsbCamDeviceId = null;
		/// <summary>
		/// UsbCamDeviceId
		/// </summary>
		[OptionAttribute(null)]
		public string UsbCamDeviceId { get => _UsbCamDeviceId; set => _UsbCamDeviceId = value; }

		/// <summary>
		/// Has no initializer, so it starts false.
		/// </summary>
		private bool _ShowWeightAfterStable;
		/// <summary>
		/// 签到时稳定才显示重量值
		/// </summary>
		[OptionAttribute(null)]
		public bool ShowWeightAfterStable { get => _ShowWeightAfterStable; set => _ShowWeightAfterStable = value; }

		/// <summary>
		/// The four hotkey fields have no initializer and start at 0. Nothing stops two of them
		/// from holding the same number.
		/// </summary>
		private int _hotKeyWeigh;
		/// <summary>
		/// 上磅快捷键
		/// </summary>
		[OptionAttribute(null)]
		public int HotKeyWeigh { get => _hotKeyWeigh; set => _hotKeyWeigh = value; }

		/// <summary>
		/// Starts at 0 like HotKeyWeigh. Duplicate values across the hotkey properties are stored
		/// as given.
		/// </summary>
		private int _hotKeySave;
		/// <summary>
		/// 保存快捷键
		/// </summary>
		[OptionAttribute(null)]
		public int HotKeySave { get => _hotKeySave; set => _hotKeySave = value; }

		/// <summary>
		/// Starts at 0. The int is stored with no range check.
		/// </summary>
		private int _hotKeyPrint;
		/// <summary>
		/// 打印快捷键
		/// </summary>
		[OptionAttribute(null)]
		public int HotKeyPrint { get => _hotKeyPrint; set => _hotKeyPrint = value; }

		/// <summary>
		/// Starts at 0. It is the last of the four hotkey ints and has the same lack of checks.
		/// </summary>
		private int _hotKeyReset;
		/// <summary>
		/// 复位快捷键
		/// </summary>
		[OptionAttribute(null)]
		public int HotKeyReset { get => _hotKeyReset; set => _hotKeyReset = value; }

		/// <summary>
		/// Starts false. The field name begins with a lower-case letter, while the key text starts
		/// upper case, matching the property.
		/// </summary>
		private bool _enableUploadCarPlanPic = false;
		/// <summary>
		/// EnableUploadCarPlanPic
		/// </summary>
		[OptionAttribute("EnableUploadCarPlanPic")]
		public bool EnableUploadCarPlanPic { get => _enableUploadCarPlanPic; set => _enableUploadCarPlanPic = value; }

		/// <summary>
		/// Starts false. The key text repeats the property name, and nothing in this class reads
		/// the value.
		/// </summary>
		private bool _ObsoleteCarPlanJoinWeighing = false;
		/// <summary>
		/// ObsoleteCarPlanJoinWeighing
		/// </summary>
		[OptionAttribute("ObsoleteCarPlanJoinWeighing")]
		public bool ObsoleteCarPlanJoinWeighing { get => _ObsoleteCarPlanJoinWeighing; set => _ObsoleteCarPlanJoinWeighing = value; }

		/// <summary>
		/// Starts false. HideDhfVideo below is a separate flag with the same default.
		/// </summary>
		private bool _HideXhrVideo = false;
		[OptionAttribute(null)]
		public bool HideXhrVideo { get => _HideXhrVideo; set => _HideXhrVideo = value; }

		/// <summary>
		/// Starts false and is independent of HideXhrVideo. Either one, both or neither can be set.
		/// </summary>
		private bool _HideDhfVideo = false;
		[OptionAttribute(null)]
		public bool HideDhfVideo { get => _HideDhfVideo; set => _HideDhfVideo = value; }

		/// <summary>
		/// Starts true, so the getter returns true until something stores false.
		/// </summary>
		private bool _IsCameraSnapByPreview = true;
		[OptionAttribute(null)]
		public bool IsCameraSnapByPreview { get => _IsCameraSnapByPreview; set => _IsCameraSnapByPreview = value; }

		/// <summary>
		/// Starts false. In this class it has no link to EnableVerifyCardNoAndCarNo further down.
		/// </summary>
		private bool _VerifyCardNo = false;
		/// <summary>
		/// VerifyCardNo
		/// </summary>
		[OptionAttribute("VerifyCardNo")]
		public bool VerifyCardNo { get => _VerifyCardNo; set => _VerifyCardNo = value; }

		/// <summary>
		/// Starts false. HasDeductionTable further down keeps its own value under its own key.
		/// </summary>
		private bool _EnableDeductionRecord = false;
		/// <summary>
		/// 存储扣款记录
		/// </summary>
		[OptionAttribute("EnableDeductionRecord")]
		public bool EnableDeductionRecord { get => _EnableDeductionRecord; set => _EnableDeductionRecord = value; }

		/// <summary>
		/// Starts false. Setting it changes neither SerialNumberDigits nor CustomSerialFormat.
		/// </summary>
		private bool _YearSerialEnabled = false;
		[OptionAttribute(null)]
		public bool YearSerialEnabled { get => _YearSerialEnabled; set => _YearSerialEnabled = value; }

		/// <summary>
		/// Starts false. The attribute gets null here, with no explicit key.
		/// </summary>
		private bool _KeepFieldTextAfterSaved = false;
		[OptionAttribute(null)]
		public bool KeepFieldTextAfterSaved { get => _KeepFieldTextAfterSaved; set => _KeepFieldTextAfterSaved = value; }

		/// <summary>
		/// Starts false. QueryDetailTableColumnWidthNoAutoFit is a separate switch under its own
		/// key.
		/// </summary>
		private bool _TableColumnWidthNoAutoFit = false;
		/// <summary>
		/// TableColumnWidthNoAutoFit
		/// </summary>
		[OptionAttribute("TableColumnWidthNoAutoFit")]
		public bool TableColumnWidthNoAutoFit { get => _TableColumnWidthNoAutoFit; set => _TableColumnWidthNoAutoFit = value; }

		/// <summary>
		/// Starts false. The attribute key repeats the property name.
		/// </summary>
		private bool _AllowDupWeighInFirstDirection = false;
		/// <summary>
		/// 允许记录最先进站且重复的数据
		/// </summary>
		[OptionAttribute("AllowDupWeighInFirstDirection")]
		public bool AllowDupWeighInFirstDirection { get => _AllowDupWeighInFirstDirection; set => _AllowDupWeighInFirstDirection = value; }

		/// <summary>
		/// First of the face settings. This switch starts false while VerifyPlateByFace starts
		/// true, so turning this on by itself finds plate checking by face already set.
		/// </summary>
		private bool _FaceRecogEnabled = false;
		[OptionAttribute(null)]
		public bool FaceRecogEnabled { get => _FaceRecogEnabled; set => _FaceRecogEnabled = value; }

		/// <summary>
		/// Starts false. It can be true at the same time as VerifyPlateByFace, because neither
		/// setter clears the other.
		/// </summary>
		private bool _GetPlateByFace = false;
		[OptionAttribute(null)]
		public bool GetPlateByFace { get => _GetPlateByFace; set => _GetPlateByFace = value; }

		/// <summary>
		/// Starts true even though FaceRecogEnabled starts false, so a caller that wants the
		/// feature gated has to check both.
		/// </summary>
		private bool _VerifyPlateByFace = true;
		[OptionAttribute(null)]
		public bool VerifyPlateByFace { get => _VerifyPlateByFace; set => _VerifyPlateByFace = value; }

		/// <summary>
		/// Null by default, so code reading these face engine settings has to cope with them being
		/// unset.
		/// </summary>
		private string _FaceEngineActivateKey = null;
		/// <summary>
		/// The attribute gets null. Like the two face engine strings below, the value is held in
		/// memory exactly as assigned.
		/// </summary>
		[OptionAttribute(null)]
		public string FaceEngineActivateKey { get => _FaceEngineActivateKey; set => _FaceEngineActivateKey = value; }

		/// <summary>
		/// Starts null like the activate key. No format or length check is made.
		/// </summary>
		private string _FaceEngineAppId = null;
		[OptionAttribute(null)]
		public string FaceEngineAppId { get => _FaceEngineAppId; set => _FaceEngineAppId = value; }

		/// <summary>
		/// Null until assigned, and stored exactly as given.
		/// </summary>
		private string _FaceEngineSdkKey = null;
		[OptionAttribute(null)]
		public string FaceEngineSdkKey { get => _FaceEngineSdkKey; set => _FaceEngineSdkKey = value; }

		/// <summary>
		/// Starts false. No other face setting changes when it is set.
		/// </summary>
		private bool _FaceEngineFreeVersion = false;
		[OptionAttribute(null)]
		public bool FaceEngineFreeVersion { get => _FaceEngineFreeVersion; set => _FaceEngineFreeVersion = value; }

		/// <summary>
		/// An int starting at 0. This class lists no values for it.
		/// </summary>
		private int _FaceRecogMode = 0;
		[OptionAttribute(null)]
		public int FaceRecogMode { get => _FaceRecogMode; set => _FaceRecogMode = value; }

		/// <summary>
		/// Starts false. FaceSyncIntervalSeconds keeps its default of 60 whether sync is on or off.
		/// </summary>
		private bool _FaceSyncEnabled = false;
		[OptionAttribute(null)]
		public bool FaceSyncEnabled { get => _FaceSyncEnabled; set => _FaceSyncEnabled = value; }

		/// <summary>
		/// A plain int with a default of 80; nothing here limits it to a range.
		/// </summary>
		private int _FaceSimilarThreshold = 80;

		/// <summary>
		/// The attribute gets null. A value above 100 or below 0 is stored as given, because no
		/// bound is applied.
		/// </summary>
		[OptionAttribute(null)]
		public int FaceSimilarThreshold { get => _FaceSimilarThreshold; set => _FaceSimilarThreshold = value; }

		/// <summary>
		/// Defaults to 60. The setter also accepts zero and negative numbers, so a caller that uses
		/// it as an interval has to handle them.
		/// </summary>
		private int _FaceSyncIntervalSeconds = 60;
		[OptionAttribute(null)]
		public int FaceSyncIntervalSeconds { get => _FaceSyncIntervalSeconds; set => _FaceSyncIntervalSeconds = value; }

		/// <summary>
		/// An int starting at 0. The class gives no meaning to its values.
		/// </summary>
		private int _FaceImageSource = 0;
		[OptionAttribute(null)]
		public int FaceImageSource { get => _FaceImageSource; set => _FaceImageSource = value; }

		/// <summary>
		/// Default voice prompt text, used until a saved value replaces it.
		/// </summary>
		private string _FacePromptVoice = "请看摄像头";
		/// <summary>
		/// The attribute gets null. The text is returned exactly as stored, with no trimming.
		/// </summary>
		[OptionAttribute(null)]
		public string FacePromptVoice { get => _FacePromptVoice; set => _FacePromptVoice = value; }

		/// <summary>
		/// A default spoken message. Like FacePromptVoice, it changes only when a value is
		/// assigned.
		/// </summary>
		private string _FaceRecogSuccessVoice = "车牌已匹配";
		[OptionAttribute(null)]
		public string FaceRecogSuccessVoice { get => _FaceRecogSuccessVoice; set => _FaceRecogSuccessVoice = value; }

		/// <summary>
		/// Starts false. The explicit key is the same as the property name.
		/// </summary>
		private bool _DoNotInsertRepeatedly = false;
		/// <summary>
		/// DoNotInsertRepeatedly
		/// </summary>
		[OptionAttribute("DoNotInsertRepeatedly")]
		public bool DoNotInsertRepeatedly { get => _DoNotInsertRepeatedly; set => _DoNotInsertRepeatedly = value; }

		/// <summary>
		/// Starts false. EnableDeductionRecord is a different key and a different field.
		/// </summary>
		private bool _HasDeductionTable = false;
		/// <summary>
		/// HasDeductionTable
		/// </summary>
		[OptionAttribute("HasDeductionTable")]
		public bool HasDeductionTable { get => _HasDeductionTable; set => _HasDeductionTable = value; }

		/// <summary>
		/// The field name starts with a lower case letter while the saved key is "MeterException";
		/// the key, not the field, ties it to the stored value.
		/// </summary>
		private bool _meterException = false;
		/// <summary>
		/// MeterException
		/// </summary>
		[OptionAttribute("MeterException")]
		public bool MeterException { get => _meterException; set => _meterException = value; }

		/// <summary>
		/// Defaults to 50; the unit is not stated in this class.
		/// </summary>
		private int _meterWeight = 50;
		/// <summary>
		/// MeterWeight
		/// </summary>
		[OptionAttribute("MeterWeight")]
		public int MeterWeight { get => _meterWeight; set => _meterWeight = value; }

		/// <summary>
		/// Starts false. MeterWeight keeps its default of 50 whether this is on or off.
		/// </summary>
		private bool _ShowMeterWeight = false;
		/// <summary>
		/// ShowMeterWeight
		/// </summary>
		[OptionAttribute("ShowMeterWeight")]
		public bool ShowMeterWeight { get => _ShowMeterWeight; set => _ShowMeterWeight = value; }

		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _NotSaveIfOrderNotEnough = false;
		/// <summary>
		/// NotSaveIfOrderNotEnough
		/// </summary>
		[OptionAttribute("NotSaveIfOrderNotEnough")]
		public bool NotSaveIfOrderNotEnough { get => _NotSaveIfOrderNotEnough; set => _NotSaveIfOrderNotEnough = value; }

		/// <summary>
		/// Starts false. It has an explicit key string but no summary.
		/// </summary>
		private bool _BatchCheck = false;
		[OptionAttribute("BatchCheck")]
		public bool BatchCheck { get => _BatchCheck; set => _BatchCheck = value; }

		/// <summary>
		/// Starts false. It is separate from ScanUnIncludeCarNo and UnScanCarNo, which keep their
		/// own values.
		/// </summary>
		private bool _CheckScanCarNumber = false;
		[OptionAttribute(null)]
		public bool CheckScanCarNumber { get => _CheckScanCarNumber; set => _CheckScanCarNumber = value; }

		/// <summary>
		/// Has no initializer, so it starts false. FreeWeight below also has no initializer and
		/// starts at 0.
		/// </summary>
		private bool _EnableFreeWeight;
		/// <summary>
		/// EnableFreeWeight
		/// </summary>
		[OptionAttribute("EnableFreeWeight")]
		public bool EnableFreeWeight { get => _EnableFreeWeight; set => _EnableFreeWeight = value; }

		/// <summary>
		/// A decimal with no explicit initializer, so it starts at zero until Load sets it.
		/// </summary>
		private decimal _FreeWeight;
		/// <summary>
		/// FreeWeight
		/// </summary>
		[OptionAttribute("FreeWeight")]
		public decimal FreeWeight { get => _FreeWeight; set => _FreeWeight = value; }

		/// <summary>
		/// Starts true. The attribute gets null.
		/// </summary>
		private bool _PrintSelectedRecord = true;
		[OptionAttribute(null)]
		public bool PrintSelectedRecord { get => _PrintSelectedRecord; set => _PrintSelectedRecord = value; }

		/// <summary>
		/// Starts false. The explicit key matches the property name.
		/// </summary>
		private bool _ReloadAfterChangeType = false;
		/// <summary>
		/// ReloadAfterChangeType
		/// </summary>
		[OptionAttribute("ReloadAfterChangeType")]
		public bool ReloadAfterChangeType { get => _ReloadAfterChangeType; set => _ReloadAfterChangeType = value; }

		/// <summary>
		/// Starts false. CVRWriteCard and IsSetDefaultCarNumber are other card flags with their own
		/// fields.
		/// </summary>
		private bool _IsWriteCardNo = false;
		/// <summary>
		/// IsWriteCardNo
		/// </summary>
		[OptionAttribute("IsWriteCardNo")]
		public bool IsWriteCardNo { get => _IsWriteCardNo; set => _IsWriteCardNo = value; }

		/// <summary>
		/// Has no initializer, so it starts false.
		/// </summary>
		private bool _IsInDirection;
		/// <summary>
		/// IsInDirection
		/// </summary>
		[OptionAttribute("IsInDirection")]
		public bool IsInDirection { get => _IsInDirection; set => _IsInDirection = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _NotUseCarFilePlate = false;
		/// <summary>
		/// NotUseCarFilePlate
		/// </summary>
		[OptionAttribute("NotUseCarFilePlate")]
		public bool NotUseCarFilePlate { get => _NotUseCarFilePlate; set => _NotUseCarFilePlate = value; }

		/// <summary>
		/// Starts false. CarPlanWeighOnly and the other plan flags are separate fields.
		/// </summary>
		private bool _CarPlanMode = false;
		/// <summary>
		/// CarPlanMode
		/// </summary>
		[OptionAttribute("CarPlanMode")]
		public bool CarPlanMode { get => _CarPlanMode; set => _CarPlanMode = value; }

		/// <summary>
		/// Starts false. This property uses block-bodied accessors, which behave the same as the
		/// one-line form used elsewhere.
		/// </summary>
		private bool _OnlyDisplayMenuPermissions = false;
		/// <summary>
		/// OnlyDisplayMenuPermissions
		/// </summary>
		[OptionAttribute("OnlyDisplayMenuPermissions")]
		public bool OnlyDisplayMenuPermissions
		{
			get => _OnlyDisplayMenuPermissions;
			set => _OnlyDisplayMenuPermissions = value;
		}

		/// <summary>
		/// Starts false. The attribute gets null.
		/// </summary>
		private bool _IsCardQuery = false;
		[OptionAttribute(null)]
		public bool IsCardQuery { get => _IsCardQuery; set => _IsCardQuery = value; }

		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _CVRWriteCard = false;
		/// <summary>
		/// CVRWriteCard
		/// </summary>
		[OptionAttribute("CVRWriteCard")]
		public bool CVRWriteCard { get => _CVRWriteCard; set => _CVRWriteCard = value; }

		/// <summary>
		/// Has no initializer, so it starts false.
		/// </summary>
		private bool _OverloadNeedConfirm;
		/// <summary>
		/// OverloadNeedConfirm
		/// </summary>
		[OptionAttribute("OverloadNeedConfirm")]
		public bool OverloadNeedConfirm
		{
			get => _OverloadNeedConfirm;
			set => _OverloadNeedConfirm = value;
		}
		/// <summary>
		/// Has no initializer, so it starts false. In this class it is unrelated to IsAutoWeighing.
		/// </summary>
		private bool _AutoWeighingDisableModify;
		/// <summary>
		/// 自动过磅禁用自动修改
		/// </summary>
		[OptionAttribute("AutoWeighingDisableModify")]
		public bool AutoWeighingDisableModify
		{
			get => _AutoWeighingDisableModify;
			set => _AutoWeighingDisableModify = value;
		}

		/// <summary>
		/// Starts true, as EnableSubstreamPreview below does, so both video switches begin on.
		/// </summary>
		private bool _H264CodecEnable = true;
		/// <summary>
		/// H264CodecEnable
		/// </summary>
		[OptionAttribute("H264CodecEnable")]
		public bool H264CodecEnable
		{
			get => _H264CodecEnable;
			set => _H264CodecEnable = value;
		}
		/// <summary>
		/// Starts true. It is stored independently of H264CodecEnable.
		/// </summary>
		private bool _EnableSubstreamPreview = true;
		/// <summary>
		/// EnableSubstreamPreview
		/// </summary>
		[OptionAttribute("EnableSubstreamPreview")]
		public bool EnableSubstreamPreview
		{
			get => _EnableSubstreamPreview;
			set => _EnableSubstreamPreview = value;
		}
		 
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _EnableLotNo = false;
		/// <summary>
		/// EnableLotNo
		/// </summary>
		[OptionAttribute("EnableLotNo")]
		public bool EnableLotNo
		{
			get => _EnableLotNo;
			set => _EnableLotNo = value;
		}

		/// <summary>
		/// Starts false. Turning it on leaves PaymentPrice and MinPaymentAmount unchanged.
		/// </summary>
		private bool _EnableNewPrepayArithmetic = false;
		/// <summary>
		/// EnableNewPrepayArithmetic
		/// </summary>
		[OptionAttribute("EnableNewPrepayArithmetic")]
		public bool EnableNewPrepayArithmetic
		{
			get => _EnableNewPrepayArithmetic;
			set => _EnableNewPrepayArithmetic = value;
		}

		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _AsyncSendLEDScreen = false;
		/// <summary>
		/// 异步发送LED屏内容
		/// </summary>
		[OptionAttribute("AsyncSendLEDScreen")]
		public bool AsyncSendLEDScreen { get => _AsyncSendLEDScreen; set => _AsyncSendLEDScreen = value; }

		/// <summary>
		/// Starts false. KLmplcDebugLogEnabled, IsWriteComLog and IsWritePriberaLog are other log
		/// switches with their own keys.
		/// </summary>
		private bool _SaveDebugLog = false;
		/// <summary>
		/// SaveDebugLog
		/// </summary>
		[OptionAttribute("SaveDebugLog")]
		public bool SaveDebugLog { get => _SaveDebugLog; set => _SaveDebugLog = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _ObsoleteUndoneDataFromInlet = false;
		/// <summary>
		/// ObsoleteUndoneDataFromInlet
		/// </summary>
		[OptionAttribute("ObsoleteUndoneDataFromInlet")]
		public bool ObsoleteUndoneDataFromInlet { get => _ObsoleteUndoneDataFromInlet; set => _ObsoleteUndoneDataFromInlet = value; }

		/// <summary>
		/// Starts false. UploadVideoDelayMinutes is the number stored next to it, and this class
		/// never reads one when the other is set.
		/// </summary>
		private bool _IsUploadVideoDelay = false;
		/// <summary>
		/// IsUploadVideoDelay
		/// </summary>
		[OptionAttribute("IsUploadVideoDelay")]
		public bool IsUploadVideoDelay { get => _IsUploadVideoDelay; set => _IsUploadVideoDelay = value; }

		/// <summary>
		/// An int starting at 0. Negative values are accepted by the setter.
		/// </summary>
		private int _UploadVideoDelayMinutes = 0;
		/// <summary>
		/// UploadVideoDelayMinutes
		/// </summary>
		[OptionAttribute("UploadVideoDelayMinutes")]
		public int UploadVideoDelayMinutes { get => _UploadVideoDelayMinutes; set => _UploadVideoDelayMinutes = value; }



		/// <summary>
		/// Starts false. The key text matches the property name.
		/// </summary>
		private bool _ReadCardInfo = false;
		/// <summary>
		/// 是否读卡片中的资料（车辆信息和客户信息）
		/// </summary>
		[OptionAttribute("ReadCardInfo")]
		public bool ReadCardInfo { get => _ReadCardInfo; set => _ReadCardInfo = value; }

		/// <summary>
		/// Starts false. OpenGateWithReSet near the top is a separate switch with its own field.
		/// </summary>
		private bool _OpenGateWithNoWeighing = false;
		/// <summary>
		/// 无磅房模式开闸不过磅
		/// </summary>
		[OptionAttribute("OpenGateWithNoWeighing")]
		public bool OpenGateWithNoWeighing { get => _OpenGateWithNoWeighing; set => _OpenGateWithNoWeighing = value; }

		/// <summary>
		/// Starts false. TableColumnWidthNoAutoFit is stored separately under its own key.
		/// </summary>
		private bool _QueryDetailTableColumnWidthNoAutoFit = false;
		/// <summary>
		/// 明细查询网格不自动调整宽度
		/// </summary>
		[OptionAttribute("QueryDetailTableColumnWidthNoAutoFit")]
		public bool QueryDetailTableColumnWidthNoAutoFit { get => _QueryDetailTableColumnWidthNoAutoFit; set => _QueryDetailTableColumnWidthNoAutoFit = value; }



		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _IsGoodsBigType = false;
		/// <summary>
		/// 大类为物料大类
		/// </summary>
		[OptionAttribute("IsGoodsBigType")]
		public bool IsGoodsBigType { get => _IsGoodsBigType; set => _IsGoodsBigType = value; }

		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _PlcX1X2Closed = false;
		/// <summary>
		/// 门关闭或禁用时不过磅
		/// </summary>
		[OptionAttribute("PlcX1X2Closed")]
		public bool PlcX1X2Closed { get => _PlcX1X2Closed; set => _PlcX1X2Closed = value; }

		/// <summary>
		/// Starts false. It can be true together with PlcX1X2Closed, since the setters are
		/// independent.
		/// </summary>
		private bool _PlcX1X2Grating3And4 = false;
		/// <summary>
		/// X1X2与X3X4同时连通时
		/// </summary>
		[OptionAttribute("PlcX1X2Grating3And")]
		public bool PlcX1X2Grating3And4 { get => _PlcX1X2Grating3And4; set => _PlcX1X2Grating3And4 = value; }

		/// <summary>
		/// Starts false. It is a plain flag with no link to deduction amounts in this class.
		/// </summary>
		private bool _ManualDeductNoLimit = false;
		/// <summary>
		/// 手工扣款不受限制
		/// </summary>
		[OptionAttribute("MunualDeductNoLimit")]
		public bool ManualDeductNoLimit { get => _ManualDeductNoLimit; set => _ManualDeductNoLimit = value; }

		/// <summary>
		/// Starts false. It is separate from IsCodePay and IsMqttPay.
		/// </summary>
		private bool _CashCustomersCodePay = false;
		/// <summary>
		/// 预存客户扫码支付
		/// </summary>
		[OptionAttribute("CashCustomersCodePay")]
		public bool CashCustomersCodePay { get => _CashCustomersCodePay; set => _CashCustomersCodePay = value; }



		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _PaySuccessAddCarPlan = false;
		/// <summary>
		/// 支付成功后再上传
		/// </summary>
		[OptionAttribute("PaySuccessAddCarPlan")]
		public bool PaySuccessAddCarPlan { get => _PaySuccessAddCarPlan; set => _PaySuccessAddCarPlan = value; }

		/// <summary>
		/// Starts false. In this class it does not change IsRechangeDeduct or any payment setting.
		/// </summary>
		private bool _NoCash = false;
		/// <summary>
		/// 修改为不扣款
		/// </summary>
		[OptionAttribute("NoCash")]
		public bool NoCash { get => _NoCash; set => _NoCash = value; }

		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _NOGoodsPriceCantWeight = false;
		/// <summary>
		/// 如果物料单价为0不能上磅
		/// </summary>
		[OptionAttribute("NOGoodsPriceCantWeight")]
		public bool NOGoodsPriceCantWeight { get => _NOGoodsPriceCantWeight; set => _NOGoodsPriceCantWeight = value; }



		/// <summary>
		/// Starts false. ManualPay and ManualPrint further down are separate flags.
		/// </summary>
		private bool _PayHandClickSave = false;
		/// <summary>
		/// 支付手工点保存
		/// </summary>
		[OptionAttribute("PayHandClickSave")]
		public bool PayHandClickSave { get => _PayHandClickSave; set => _PayHandClickSave = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _CzAuthorizeIdEnCode = false;
		/// <summary>
		/// 查询绿色云平台保存图片，是否需要对请求的ContentType进行转换
		/// </summary>
		[OptionAttribute("CzAuthorizeIdEnCode")]
		public bool CzAuthorizeIdEnCode { get => _CzAuthorizeIdEnCode; set => _CzAuthorizeIdEnCode = value; }


		/// <summary>
		/// Starts false. EnableOssUpload below is independent, so both, either or neither can be
		/// set.
		/// </summary>
		private bool _EnableReturnOssUrl = false;
		/// <summary>
		/// EnableReturnOssUrl
		/// </summary>
		[OptionAttribute("EnableReturnOssUrl")]
		public bool EnableReturnOssUrl { get => _EnableReturnOssUrl; set => _EnableReturnOssUrl = value; }


		/// <summary>
		/// Starts false. It is stored apart from EnableReturnOssUrl.
		/// </summary>
		private bool _EnableOssUpload = false;
		/// <summary>
		/// EnableOssUpload
		/// </summary>
		[OptionAttribute("EnableOssUpload")]
		public bool EnableOssUpload { get => _EnableOssUpload; set => _EnableOssUpload = value; }


		/// <summary>
		/// Starts true, so the getter reports true until something stores false.
		/// </summary>
		private bool _UploadCenterWeight = true;
		/// <summary>
		/// UploadCenterWeight
		/// </summary>
		[OptionAttribute("UploadCenterWeight")]
		public bool UploadCenterWeight { get => _UploadCenterWeight; set => _UploadCenterWeight = value; }

		/// <summary>
		/// Starts false. The thresholds AlramLowThan and AlramHeightThan are separate strings that
		/// stay null until assigned.
		/// </summary>
		private bool _NetWeightAlarm = false;
		/// <summary>
		/// NetWeightAlarm
		/// </summary>
		[OptionAttribute("NetWeightAlarm")]
		public bool NetWeightAlarm { get => _NetWeightAlarm; set => _NetWeightAlarm = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _CarPlanLimitGrossWeight = false;
		/// <summary>
		/// CarPlanLimitGrossWeight
		/// </summary>
		[OptionAttribute("CarPlanLimitGrossWeight")]
		public bool CarPlanLimitGrossWeight { get => _CarPlanLimitGrossWeight; set => _CarPlanLimitGrossWeight = value; }

		/// <summary>
		/// Kept as text, not a number, so any numeric use has to parse it and handle null or bad
		/// input.
		/// </summary>
		private string _AlramLowThan = null;
		/// <summary>
		/// txtAlramLowThan
		/// </summary>
		[OptionAttribute("txtAlramLowThan")]
		public string AlramLowThan { get => _AlramLowThan; set => _AlramLowThan = value; }

		/// <summary>
		/// Null until assigned, like AlramLowThan. The key text differs from the property name, and
		/// the value is kept as text.
		/// </summary>
		private string _AlramHeightThan = null;
		/// <summary>
		/// txtAlramThan
		/// </summary>
		[OptionAttribute("txtAlramThan")]
		public string AlramHeightThan { get => _AlramHeightThan; set => _AlramHeightThan = value; }
		
		/// <summary>
		/// Starts false. PoundType below is a separate string that starts null.
		/// </summary>
		private bool _EnableChangePoundType = false;
		/// <summary>
		///EnableChangePoundType
		/// </summary>
		[OptionAttribute("EnableChangePoundType")]
		public bool EnableChangePoundType { get => _EnableChangePoundType; set => _EnableChangePoundType = value; }

		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _HandSaveAssignData = false;
		/// <summary>
		///HandSaveAssignData
		/// </summary>
		[OptionAttribute("HandSaveAssignData")]
		public bool HandSaveAssignData { get => _HandSaveAssignData; set => _HandSaveAssignData = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _AlwaysOpenCard = false;
		/// <summary>
		/// AlwaysOpenCard
		/// </summary>
		[OptionAttribute("AlwaysOpenCard")]
		public bool AlwaysOpenCard { get => _AlwaysOpenCard; set => _AlwaysOpenCard = value; }

		/// <summary>
		/// Starts false. The summary after the blank line still documents the IsGetBoxData
		/// property.
		/// </summary>
		private bool _IsGetBoxData = false;

		/// <summary>
		/// 自助上料
		/// </summary>
		[OptionAttribute("IsGetBoxData")]
		public bool IsGetBoxData { get => _IsGetBoxData; set => _IsGetBoxData = value; }

		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _EnableCardIdJoinCarPlan = false;
		/// <summary>
		/// 根据计划关联卡号
		/// </summary>
		[OptionAttribute("EnableCardIdJoinCarPlan")]
		public bool EnableCardIdJoinCarPlan { get => _EnableCardIdJoinCarPlan; set => _EnableCardIdJoinCarPlan = value; }

		/// <summary>
		/// Starts false. The key text is used exactly as written.
		/// </summary>
		private bool _NoDeductionsNoCumstomer = false;
		/// <summary>
		/// 没有扣款就生成客户代码
		/// </summary>
		[OptionAttribute("NoDeductionsNoCumstomer")]
		public bool NoDeductionsNoCumstomer { get => _NoDeductionsNoCumstomer; set => _NoDeductionsNoCumstomer = value; }

		/// <summary>
		/// Starts false. EnableMinLoadLimit and the two decimal bounds below are stored separately.
		/// </summary>
		private bool _EnableWeighingLimit = false;
		/// <summary>
		/// EnableWeighingLimit
		/// </summary>
		[OptionAttribute("EnableWeighingLimit")]
		public bool EnableWeighingLimit { get => _EnableWeighingLimit; set => _EnableWeighingLimit = value; }
		  
		/// <summary>
		/// Starts null. The field name begins lower case while the key starts upper case.
		/// </summary>
		private string _poundType = null;
		/// <summary>
		/// PoundType
		/// </summary>
		[OptionAttribute("PoundType")]
		public string PoundType { get => _poundType; set => _poundType = value; }

		/// <summary>
		/// Starts false. The two range decimals keep their values when this is false.
		/// </summary>
		private bool _EnableMinLoadLimit = false;
		/// <summary>
		/// EnableMinLoadLimit
		/// </summary>
		[OptionAttribute("EnableMinLoadLimit")]
		public bool EnableMinLoadLimit { get => _EnableMinLoadLimit; set => _EnableMinLoadLimit = value; }

		/// <summary>
		/// A decimal starting at 0. Nothing checks that it stays below LoadLimitRangeHeighThan.
		/// </summary>
		private decimal _LoadLimitRangeLowThan = 0;
		/// <summary>
		/// LoadLimitRangeLowThan
		/// </summary>
		[OptionAttribute("LoadLimitRangeLowThan")]
		public decimal LoadLimitRangeLowThan { get => _LoadLimitRangeLowThan; set => _LoadLimitRangeLowThan = value; }

		/// <summary>
		/// Also 0 by default, so the low and high bounds are equal until one of them is assigned.
		/// </summary>
		private decimal _LoadLimitRangeHeighThan = 0;
		[OptionAttribute("LoadLimitRangeHeighThan")]
		public decimal LoadLimitRangeHeighThan { get => _LoadLimitRangeHeighThan; set => _LoadLimitRangeHeighThan = value; }


		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _EnableTaskSchedule = false;
		[OptionAttribute("EnableTaskSchedule")]
		public bool EnableTaskSchedule { get => _EnableTaskSchedule; set => _EnableTaskSchedule = value; }

		/// <summary>
		/// Starts false. It has an explicit key but no summary.
		/// </summary>
		private bool _ReWeighingHasCardNo = false;
		[OptionAttribute("ReWeighingHasCardNo")]
		public bool ReWeighingHasCardNo { get => _ReWeighingHasCardNo; set => _ReWeighingHasCardNo = value; }

		/// <summary>
		/// Starts false. EnableOverloadCheck and OverloadLimit are other overload switches with
		/// their own fields.
		/// </summary>
		private bool _OverloadAlarm = false;
		/// <summary>
		/// OverloadAlarm
		/// </summary>
		[OptionAttribute("OverloadAlarm")]
		public bool OverloadAlarm { get => _OverloadAlarm; set => _OverloadAlarm = value; }

		/// <summary>
		/// Has no initializer, so it starts false. The summary begins on this same line but
		/// documents the property below.
		/// </summary>
		private bool _EnableOverloadCheck;/// <summary>
		/// EnableOverloadCheck
		/// </summary>
		[OptionAttribute("EnableOverloadCheck")]
		public bool EnableOverloadCheck { get => _EnableOverloadCheck; set => _EnableOverloadCheck = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _ShowThisStationDataOnly = false;
		/// <summary>
		/// ShowOwnStationDataOnly
		/// </summary>
		[OptionAttribute("ShowOwnStationDataOnly")]
		public bool ShowThisStationDataOnly { get => _ShowThisStationDataOnly; set => _ShowThisStationDataOnly = value; }

		/// <summary>
		/// Starts null, and the attribute gets null. This class does not fill it from the running
		/// assembly.
		/// </summary>
		private string _AppVersion = null;

		[OptionAttribute(null)]
		public string AppVersion { get => _AppVersion; set => _AppVersion = value; }

		/// <summary>
		/// Starts false. The attribute gets null here.
		/// </summary>
		private bool _ChargeByNetWeight = false;
		/// <summary>
		/// ChargeByNetWeight
		/// </summary>
		[OptionAttribute(null)]
		public bool ChargeByNetWeight { get => _ChargeByNetWeight; set => _ChargeByNetWeight = value; }
		

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsPlatformPay = false;
		/// <summary>
		///IsPlatformPay
		/// </summary>
		[OptionAttribute("IsPlatformPay")]
		public bool IsPlatformPay { get => _IsPlatformPay; set => _IsPlatformPay = value; }

		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _RequestCreatePaymentOrder = false;
		/// <summary>
		/// RequestCreatePaymentOrder
		/// </summary>
		[OptionAttribute("RequestCreatePaymentOrder")]
		public bool RequestCreatePaymentOrder { get => _RequestCreatePaymentOrder; set => _RequestCreatePaymentOrder = value; }
		
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _FirstWeighCheckNeeded = false;
		/// <summary>
		/// FirstWeighCheckNeeded
		/// </summary>
		[OptionAttribute("FirstWeighCheckNeeded")]
		public bool FirstWeighCheckNeeded { get => _FirstWeighCheckNeeded; set => _FirstWeighCheckNeeded = value; }

		/// <summary>
		/// Starts false. The attribute gets null.
		/// </summary>
		private bool _UpdateLoadingStatusFromCloud = false;
		/// <summary>
		/// 从云平台获取装车状态
		/// </summary>
		[OptionAttribute(null)]
		public bool UpdateLoadingStatusFromCloud { get => _UpdateLoadingStatusFromCloud; set => _UpdateLoadingStatusFromCloud = value; }

		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _CheckLaneNumSame = false;
		/// <summary>
		/// 检查道号相同
		/// </summary>
		[OptionAttribute("CheckLaneNumSame")]
		public bool CheckLaneNumSame { get => _CheckLaneNumSame; set => _CheckLaneNumSame = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _NotEncryptPicture = false;
		/// <summary>
		/// PictureSaveAsJpg
		/// </summary>
		[OptionAttribute("PictureSaveAsJpg")]
		public bool NotEncryptPicture { get => _NotEncryptPicture; set => _NotEncryptPicture = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsAlwaySaveCarPlan = false;
		/// <summary>
		/// IsAlwaySaveCarPlan
		/// </summary>
		[OptionAttribute("IsAlwaySaveCarPlan")]
		public bool IsAlwaySaveCarPlan { get => _IsAlwaySaveCarPlan; set => _IsAlwaySaveCarPlan = value; }

		/// <summary>
		/// Starts false. It is separate from IsWritePriberaLog further down.
		/// </summary>
		private bool _IsWritePriberaBase64Log = false;
		/// <summary>
		/// IsWritePriberaBase64Log
		/// </summary>
		[OptionAttribute("IsWritePriberaBase64Log")]
		public bool IsWritePriberaBase64Log { get => _IsWritePriberaBase64Log; set => _IsWritePriberaBase64Log = value; }
		
		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _DeleteThridCarFile = false;
		/// <summary>
		/// 自动删除999999
		/// </summary>
		[OptionAttribute("DeleteThridCarFile")]
		public bool DeleteThridCarFile { get => _DeleteThridCarFile; set => _DeleteThridCarFile = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsVerifyCar = false;
		/// <summary>
		/// IsVerifyCar
		/// </summary>
		[OptionAttribute("IsVerifyCar")]
		public bool IsVerifyCar { get => _IsVerifyCar; set => _IsVerifyCar = value; }

		/// <summary>
		/// Starts false. WeightExceptionAlarm further down is a separate switch.
		/// </summary>
		private bool _AbnormalWeightFilterEnable = false;
		/// <summary>
		/// AbnormalWeightFilterEnable
		/// </summary>
		[OptionAttribute("AbnormalWeightFilterEnable")]
		public bool AbnormalWeightFilterEnable { get => _AbnormalWeightFilterEnable; set => _AbnormalWeightFilterEnable = value; }

		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _IsAllowWeighingByPlatform = false;
		/// <summary>
		/// IsAllowWeighingByPlatform
		/// </summary>
		[OptionAttribute("IsAllowWeighingByPlatform")]
		public bool IsAllowWeighingByPlatform { get => _IsAllowWeighingByPlatform; set => _IsAllowWeighingByPlatform = value; }

		/// <summary>
		/// An unsigned int, so a negative value cannot be held; it defaults to 8.
		/// </summary>
		private uint _MessageTipsInterval = 8;
		/// <summary>
		/// MessageTipsInterval
		/// </summary>
		[OptionAttribute("MessageTipsInterval")]
		public uint MessageTipsInterval { get => _MessageTipsInterval; set => _MessageTipsInterval = value; }

		/// <summary>
		/// EnableAuditCarPlan
		/// </summary>
		[OptionAttribute("EnableAuditCarPlan")]
		public bool EnableAuditCarPlan { get => _EnableAuditCarPlan; set => _EnableAuditCarPlan = value; }
		/// <summary>
		/// Declared after the property that uses it. Field order does not affect access, and the
		/// false initializer still runs before the constructor body.
		/// </summary>
		private bool _EnableAuditCarPlan = false;



		/// <summary>
		/// Starts false. GetCarNumAfterStable further down is a separate key with its own field.
		/// </summary>
		private bool _IsGetCardNoAfterStable = false;
		/// <summary>
		/// 是否在重量稳定后获取卡号
		/// </summary>
		[OptionAttribute("IsGetCardNoAfterStable")]
		public bool IsGetCardNoAfterStable { get => _IsGetCardNoAfterStable; set => _IsGetCardNoAfterStable = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _TransferPlcData = false;
		/// <summary>
		/// PLC控制关闸道闸时,开闸两次摄像头拍照传输
		/// </summary>
		[OptionAttribute("TransferPlcData")]
		public bool TransferPlcData { get => _TransferPlcData; set => _TransferPlcData = value; }

		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _VehicleControl = false;
		/// <summary>
		/// 完善兼容磅房+智能岗亭模式
		/// </summary>
		[OptionAttribute("VehicleControl")]
		public bool VehicleControl { get => _VehicleControl; set => _VehicleControl = value; }

		/// <summary>
		/// An int starting at 0. The setter stores any value, including a negative one.
		/// </summary>
		private int _NumberOfEntries = 0;
		/// <summary>
		/// 进站次数
		/// </summary>
		[OptionAttribute("NumberOfEntries")]
		public int NumberOfEntries { get => _NumberOfEntries; set => _NumberOfEntries = value; }


		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _InternalCarNotCount = false;
		/// <summary>
		/// 例外车辆(临时)不计次数是否从IC卡上读取
		/// </summary>
		[OptionAttribute("InternalCarNotCount")]
		public bool InternalCarNotCount { get => _InternalCarNotCount; set => _InternalCarNotCount = value; }

		/// <summary>
		/// Starts false. VerifyCardNo higher up is a separate flag.
		/// </summary>
		private bool _EnableVerifyCardNoAndCarNo = false;
		/// <summary>
		/// 复用计划强制判断卡号车牌
		/// </summary>
		[OptionAttribute("EnableVerifyCardNoAndCarNo")]
		public bool EnableVerifyCardNoAndCarNo { get => _EnableVerifyCardNoAndCarNo; set => _EnableVerifyCardNoAndCarNo = value; }

		/// <summary>
		/// Starts false. DefaultCarNumber below is a separate string and keeps its value whatever
		/// this holds.
		/// </summary>
		private bool _IsSetDefaultCarNumber = false;
		/// <summary>
		/// 默认值及写卡选项记忆
		/// </summary>
		[OptionAttribute("DefaultWeight")]
		public bool IsSetDefaultCarNumber { get => _IsSetDefaultCarNumber; set => _IsSetDefaultCarNumber = value; }

		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _UnScanCarNo = false;
		/// <summary>
		/// 清称硬件默认不扫描车牌
		/// </summary>
		[OptionAttribute("UnScanCarNo")]
		public bool UnScanCarNo { get => _UnScanCarNo; set => _UnScanCarNo = value; }


		/// <summary>
		/// Starts as an empty string, not null.
		/// </summary>
		private string _DefaultCarNumber = "";
		/// <summary>
		/// 车牌注册编码读卡
		/// </summary>
		[OptionAttribute("DefaultCarNumber")]
		public string DefaultCarNumber { get => _DefaultCarNumber; set => _DefaultCarNumber = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsMpReader = false;
		/// <summary>
		/// MP200本地卡片模式
		/// </summary>
		[OptionAttribute("IsMpReader")]
		public bool IsMpReader { get => _IsMpReader; set => _IsMpReader = value; }

		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _FlowCloseGate = false;
		/// <summary>
		/// FlowCloseGate
		/// </summary>
		[OptionAttribute("FlowCloseGate")]
		public bool FlowCloseGate { get => _FlowCloseGate; set => _FlowCloseGate = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _DisableExitApp = false;
		/// <summary>
		/// DisableExitApp
		/// </summary>
		[OptionAttribute("DisableExitApp")]
		public bool DisableExitApp { get => _DisableExitApp; set => _DisableExitApp = value; }

		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _CarInfoFill = false;
		/// <summary>
		/// CarInfoFill
		/// </summary>
		[OptionAttribute("CarInfoFill")]
		public bool CarInfoFill { get => _CarInfoFill; set => _CarInfoFill = value; }
		/// <summary>
		/// Starts false. It is declared directly after CarInfoFill with no blank line, but it is
		/// still a separate member.
		/// </summary>
		private bool _RecognitionPlateOpenGate = false;
		/// <summary>
		/// RecognitionPlateOpenGate
		/// </summary>
		[OptionAttribute("RecognitionPlateOpenGate")]
		public bool RecognitionPlateOpenGate
		{
			get => _RecognitionPlateOpenGate;
			set => _RecognitionPlateOpenGate = value;
		}
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _HasPlateNoReset = false;
		/// <summary>
		/// HasPlateNoReset
		/// </summary>
		[OptionAttribute("HasPlateNoReset")]
		public bool HasPlateNoReset
		{
			get => _HasPlateNoReset;
			set => _HasPlateNoReset = value;
		}
		/// <summary>
		/// Starts false. The five PN_ values below keep their numbers whether this is on or off.
		/// </summary>
		private bool _EnablePaperNotification = false;
		/// <summary>
		/// EnablePaperNotification
		/// </summary>
		[OptionAttribute("EnablePaperNotification")]
		public bool EnablePaperNotification
		{
			get => _EnablePaperNotification;
			set => _EnablePaperNotification = value;
		}
		/// <summary>
		/// A decimal starting at 0. No relation to PN_ReceiptLength is enforced.
		/// </summary>
		private decimal _PN_PaperLength = 0;
		/// <summary>
		/// PN_PaperLength
		/// </summary>
		[OptionAttribute("PN_PaperLength")]
		public decimal PN_PaperLength
		{
			get => _PN_PaperLength;
			set => _PN_PaperLength = value;
		}
		/// <summary>
		/// A decimal starting at 0. It is stored independently of PN_PaperLength.
		/// </summary>
		private decimal _PN_ReceiptLength = 0;
		/// <summary>
		/// PN_ReceiptLength
		/// </summary>
		[OptionAttribute("PN_ReceiptLength")]
		public decimal PN_ReceiptLength
		{
			get => _PN_ReceiptLength;
			set => _PN_ReceiptLength = value;
		}
		/// <summary>
		/// Starts at 10, the only PN_ value with a non-zero default.
		/// </summary>
		private int _PN_NotifyRemainderNum = 10;
		/// <summary>
		/// PN_NotifyRemainderNum
		/// </summary>
		[OptionAttribute("PN_NotifyRemainderNum")]
		public int PN_NotifyRemainderNum
		{
			get => _PN_NotifyRemainderNum;
			set => _PN_NotifyRemainderNum = value;
		}
		/// <summary>
		/// Starts at 0. Nothing keeps PN_CurrentPaperCnt at or below it.
		/// </summary>
		private int _PN_TotalPaperCnt = 0;
		/// <summary>
		/// PN_TotalPaperCnt
		/// </summary>
		[OptionAttribute("PN_TotalPaperCnt")]
		public int PN_TotalPaperCnt
		{
			get => _PN_TotalPaperCnt;
			set => _PN_TotalPaperCnt = value;
		}
		/// <summary>
		/// Starts at 0. The setter does not compare it with PN_TotalPaperCnt, so any pair of counts
		/// can be stored.
		/// </summary>
		private int _PN_CurrentPaperCnt = 0;
		/// <summary>
		/// PN_CurrentPaperCnt
		/// </summary>
		[OptionAttribute("PN_CurrentPaperCnt")]
		public int PN_CurrentPaperCnt
		{
			get => _PN_CurrentPaperCnt;
			set => _PN_CurrentPaperCnt = value;
		}

		/// <summary>
		/// Starts true, one of the few switches here whose default is on.
		/// </summary>
		private bool _SecondWeighingNoCheckCarPlan = true;
		/// <summary>
		/// SecondWeighingNoCheckCarPlan
		/// </summary>
		[OptionAttribute("SecondWeighingNoCheckCarPlan")]
		public bool SecondWeighingNoCheckCarPlan
		{
			get => _SecondWeighingNoCheckCarPlan;
			set => _SecondWeighingNoCheckCarPlan = value;
		}

		/// <summary>
		/// Starts true, like SecondWeighingNoCheckCarPlan above it.
		/// </summary>
		private bool _FillCarPlanDataOnSecondWeigh = true;
		/// <summary>
		/// FillCarPlanDataOnSecondWeigh
		/// </summary>
		[OptionAttribute("FillCarPlanDataOnSecondWeight")]
		public bool FillCarPlanDataOnSecondWeigh
		{
			get => _FillCarPlanDataOnSecondWeigh;
			set => _FillCarPlanDataOnSecondWeigh = value;
		}
		/// <summary>
		/// Defaults to 2.
		/// </summary>
		private int _ModifyCarNumLimit = 2;
		/// <summary>
		/// ModifyCarNumLimit
		/// </summary>
		[OptionAttribute("ModifyCarNumLimit")]
		public int ModifyCarNumLimit
		{
			get => _ModifyCarNumLimit;
			set => _ModifyCarNumLimit = value;
		}
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _DoubleClickShowData = false;
		/// <summary>
		/// DoubleClickShowData
		/// </summary>
		[OptionAttribute("DoubleClickShowData")]
		public bool DoubleClickShowData
		{
			get => _DoubleClickShowData;
			set => _DoubleClickShowData = value;
		}
		/// <summary>
		/// Starts false. RemoteControlComPort stays null until assigned, whatever this flag holds.
		/// </summary>
		private bool _RemoteControlMonitor = false;
		/// <summary>
		/// RemoteControlMonitor
		/// </summary>
		[OptionAttribute("RemoteControlMonitor")]
		public bool RemoteControlMonitor
		{
			get => _RemoteControlMonitor;
			set => _RemoteControlMonitor = value;
		}
		/// <summary>
		/// Null until assigned. The port name is kept as text and not checked here.
		/// </summary>
		private string _RemoteControlComPort = null;
		/// <summary>
		/// RemoteControlComPort
		/// </summary>
		[OptionAttribute("RemoteControlComPort")]
		public string RemoteControlComPort
		{
			get => _RemoteControlComPort;
			set => _RemoteControlComPort = value;
		}
		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _WeiXinMessage = false;
		/// <summary>
		/// QQ微信发送短信
		/// </summary>
		[OptionAttribute("WeiXinMessage")]
		public bool WeiXinMessage
		{
			get => _WeiXinMessage;
			set => _WeiXinMessage = value;
		}
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _CarPlateNoQueue = false;
		/// <summary>
		/// CarPlateNoQueue
		/// </summary>
		[OptionAttribute("CarPlateNoQueue")]
		public bool CarPlateNoQueue
		{
			get => _CarPlateNoQueue;
			set => _CarPlateNoQueue = value;
		}

		/// <summary>
		/// Null until assigned. The address is kept as text and is not parsed here.
		/// </summary>
		private string _SensorIp = null;
		/// <summary>
		/// SensorIp
		/// </summary>
		[OptionAttribute("SensorIp")]
		public string SensorIp { get => _SensorIp; set => _SensorIp = value; }
		/// <summary>
		/// Null until assigned. The key text differs from the property name.
		/// </summary>
		private string _SensorUploadIP = null;
		/// <summary>
		/// SocketIp
		/// </summary>
		[OptionAttribute("SocketIp")]
		public string SensorUploadIP { get => _SensorUploadIP; set => _SensorUploadIP = value; }
		
		/// <summary>
		/// Defaults to 13805. The setter also accepts values outside the TCP/UDP port range of 0 to
		/// 65535.
		/// </summary>
		private int _SensorUploadPort = 13805;
		/// <summary>
		/// SocketPort
		/// </summary>
		[OptionAttribute("SocketPort")]
		public int SensorUploadPort { get => _SensorUploadPort; set => _SensorUploadPort = value; }
		/// <summary>
		/// Starts false. The key repeats the property name.
		/// </summary>
		private bool _NoCarPlanGetCarInfo = false;
		/// <summary>
		/// NoCarPlanGetCarInfo
		/// </summary>
		[OptionAttribute("NoCarPlanGetCarInfo")]
		public bool NoCarPlanGetCarInfo
		{
			get => _NoCarPlanGetCarInfo;
			set => _NoCarPlanGetCarInfo = value;
		}
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsWriteAlarmLog = false;
		/// <summary>
		/// IsWriteAlarmLog
		/// </summary>
		[OptionAttribute("IsWriteAlarmLog")]
		public bool IsWriteAlarmLog
		{
			get => _IsWriteAlarmLog;
			set => _IsWriteAlarmLog = value;
		}
		/// <summary>
		/// Starts true. The field name has a prefix that the property and key do not have.
		/// </summary>
		private bool _adOutRangeReWeighing = true;
		/// <summary>
		/// OutRangeReWeighing
		/// </summary>
		[OptionAttribute("OutRangeReWeighing")]
		public bool OutRangeReWeighing
		{
			// The backing field keeps an "ad" prefix; the saved key "OutRangeReWeighing" is what
			// links the value.
			get => _adOutRangeReWeighing;
			set => _adOutRangeReWeighing = value;
		}
		/// <summary>
		/// A float that defaults to 20.
		/// </summary>
		private float _OutRangeValue = 20f;
		/// <summary>
		/// OutRangeValue
		/// </summary>
		[OptionAttribute("OutRangeValue")]
		public float OutRangeValue
		{
			get => _OutRangeValue;
			set => _OutRangeValue = value;
		}
		/// <summary>
		/// Starts null, and the attribute gets null.
		/// </summary>
		private string _CustomizerKey = null;
		/// <summary>
		/// 自定义客户密钥
		/// </summary>
		[OptionAttribute(null)]
		public string CustomizerKey { get => _CustomizerKey; set => _CustomizerKey = value; }

		/// <summary>
		/// An int defaulting to 1. The class gives no list of modes.
		/// </summary>
		private int _AutoMode = 1;
		[OptionAttribute(null)]
		public int AutoMode { get => _AutoMode; set => _AutoMode = value; }

		/// <summary>
		/// The existing comment gives 0 for net weight and 1 for gross and tare; the default of 1
		/// picks the second.
		/// </summary>
		private int _Weighingtype = 1;
		/// <summary>
		/// 过磅类型:0.净重，1.毛皮重
		/// </summary>
		[OptionAttribute("Weighingtype")]
		public int WeighingType { get => _Weighingtype; set => _Weighingtype = value; }

		/// <summary>
		/// Defaults to 1 like the weighing type above. The property name keeps the key's casing.
		/// </summary>
		private int _Weighingmode = 1;
		/// <summary>
		/// Weighingmode
		/// </summary>
		[OptionAttribute("Weighingmode")]
		public int Weighingmode { get => _Weighingmode; set => _Weighingmode = value; }

		/// <summary>
		/// Starts as String.Empty. CustomMatchExp and CustomDigits are stored separately and not
		/// checked against it.
		/// </summary>
		private string _CustomSerialFormat = String.Empty;
		/// <summary>
		/// CustomSerialFormat
		/// </summary>
		[OptionAttribute("CustomSerialFormat")]
		public string CustomSerialFormat { get => _CustomSerialFormat; set => _CustomSerialFormat = value; }

		/// <summary>
		/// Empty by default. This class neither compiles nor tests the expression.
		/// </summary>
		private string _CustomMatchExp = String.Empty;
		/// <summary>
		/// CustomSerialMatchExp
		/// </summary>
		[OptionAttribute("CustomSerialMatchExp")]
		public string CustomMatchExp { get => _CustomMatchExp; set => _CustomMatchExp = value; }

		/// <summary>
		/// Defaults to 5, the same as SerialNumberDigits, but they are separate fields, so changing
		/// one leaves the other.
		/// </summary>
		private int _CustomDigits = 5;
		/// <summary>
		/// CustomSerialDigits
		/// </summary>
		[OptionAttribute("CustomSerialDigits")]
		public int CustomDigits { get => _CustomDigits; set => _CustomDigits = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _GenSerialWhenComplete = false;
		/// <summary>
		/// 过磅完成后才产生流水号
		/// </summary>
		[OptionAttribute("GenSerialWhenComplete")]
		public bool GenSerialWhenComplete { get => _GenSerialWhenComplete; set => _GenSerialWhenComplete = value; }

		/// <summary>
		/// Default pound type codes for purchase, sales, turnover and other run from "1001" to
		/// "1004" in that order; these apply only when no saved value exists.
		/// </summary>
		private string _PurchaseCode = "1001";
		/// <summary>
		/// 采购磅类
		/// </summary>
		[OptionAttribute("PurchasePoundTypeCode")]
		public string PurchaseCode { get => _PurchaseCode; set => _PurchaseCode = value; }

		/// <summary>
		/// Defaults to "1002". Each of the four codes accepts any string, including one equal to
		/// another code.
		/// </summary>
		private string _SalesCode = "1002";
		/// <summary>
		/// 销售磅类
		/// </summary>
		[OptionAttribute("SalesPoundTypeCode")]
		public string SalesCode { get => _SalesCode; set => _SalesCode = value; }

		/// <summary>
		/// Defaults to "1003". It can be set to the same text as another code, because no setter
		/// compares them.
		/// </summary>
		private string _TurnoverCode = "1003";
		/// <summary>
		/// 周转磅类
		/// </summary>
		[OptionAttribute("TurnoverPoundTypeCode")]
		public string TurnoverCode { get => _TurnoverCode; set => _TurnoverCode = value; }

		/// <summary>
		/// Defaults to "1004", the last of the four code defaults.
		/// </summary>
		private string _OtherCode = "1004";
		/// <summary>
		/// 其它磅类
		/// </summary>
		[OptionAttribute("OtherPoundTypeCode")]
		public string OtherCode { get => _OtherCode; set => _OtherCode = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _ShowTareSavingButton = false;
		/// <summary>
		/// ShowTareSavingButton
		/// </summary>
		[OptionAttribute("ShowTareSavingButton")]
		public bool ShowTareSavingButton { get => _ShowTareSavingButton; set => _ShowTareSavingButton = value; }

		/// <summary>
		/// Starts empty. A sort field name is stored as given and not checked against any grid
		/// columns.
		/// </summary>
		private string _MainGridSortField = "";
		/// <summary>
		/// MainGridSortField
		/// </summary>
		[OptionAttribute("MainGridSortField")]
		public string MainGridSortField { get => _MainGridSortField; set => _MainGridSortField = value; }

		/// <summary>
		/// Starts empty. AppTitle further down is a separate string.
		/// </summary>
		private string _MainFormTitle = "";
		/// <summary>
		/// 主窗体标题
		/// </summary>
		[OptionAttribute("MainTitle")]
		public string MainFormTitle { get => _MainFormTitle; set => _MainFormTitle = value; }

		/// <summary>
		/// Defaults to "zh-CN", a culture name. The setter stores any text without checking that it
		/// is a known culture.
		/// </summary>
		private string _LanguageCode = "zh-CN";
		/// <summary>
		/// Language
		/// </summary>
		[OptionAttribute("Language")]
		public string LanguageCode { get => _LanguageCode; set => _LanguageCode = value; }

		/// <summary>
		/// Defaults to "ZH_CN", with an underscore and capitals unlike LanguageCode. The two are
		/// not kept in step.
		/// </summary>
		private string _AreaCode = "ZH_CN";
		[OptionAttribute(null)]
		public string AreaCode { get => _AreaCode; set => _AreaCode = value; }

		/// <summary>
		/// Starts empty. The formula is stored as text and not evaluated here.
		/// </summary>
		private string _SkinFormula = "";
		/// <summary>
		/// SkinColorFormula
		/// </summary>
		[OptionAttribute("SkinColorFormula")]
		public string SkinFormula { get => _SkinFormula; set => _SkinFormula = value; }

		/// <summary>
		/// The color is kept as an ARGB int from System.Drawing so it can be saved as a number;
		/// Color.FromArgb turns it back into a color.
		/// </summary>
		private int _ColorUndone = Color.Red.ToArgb();
		/// <summary>
		/// ColorUndone
		/// </summary>
		[OptionAttribute("ColorUndone")]
		public int ColorUndone { get => _ColorUndone; set => _ColorUndone = value; }

		/// <summary>
		/// Zero here is an all-zero ARGB value, not a named color; it is the default until a saved
		/// value exists.
		/// </summary>
		private int _ColorAllowedOverload = 0;
		/// <summary>
		/// ColorAllowedOverload
		/// </summary>
		[OptionAttribute("ColorAllowedOverload")]
		public int ColorAllowedOverload { get => _ColorAllowedOverload; set => _ColorAllowedOverload = value; }

		/// <summary>
		/// Another all-zero ARGB default, as for ColorAllowedOverload.
		/// </summary>
		private int _ColorOverload = 0;
		/// <summary>
		/// ColorOverload
		/// </summary>
		[OptionAttribute("ColorOverload")]
		public int ColorOverload { get => _ColorOverload; set => _ColorOverload = value; }

		/// <summary>
		/// Starts at the all-zero ARGB value, like the other category colors.
		/// </summary>
		private int _ColorSales = 0;
		/// <summary>
		/// ColorSales
		/// </summary>
		[OptionAttribute("ColorSales")]
		public int ColorSales { get => _ColorSales; set => _ColorSales = value; }

		/// <summary>
		/// Starts at the all-zero ARGB value. It is kept as an int like ColorUndone.
		/// </summary>
		private int _ColorTurnover = 0;
		/// <summary>
		/// ColorTurnover
		/// </summary>
		[OptionAttribute("ColorTurnover")]
		public int ColorTurnover { get => _ColorTurnover; set => _ColorTurnover = value; }

		/// <summary>
		/// Starts at the all-zero ARGB value. It is the last of the category colors.
		/// </summary>
		private int _ColorOther = 0;
		/// <summary>
		/// ColorOther
		/// </summary>
		[OptionAttribute("ColorOther")]
		public int ColorOther { get => _ColorOther; set => _ColorOther = value; }


		/// <summary>
		/// Starts true while LeftMenuVisible starts false. They are two fields under different
		/// keys.
		/// </summary>
		private bool _IsLeftMenuDispaly = true;
		/// <summary>
		/// IsLeftMenuDispaly
		/// </summary>
		[OptionAttribute("IsLeftMenuDispaly")]
		public bool IsLeftMenuDispaly { get => _IsLeftMenuDispaly; set => _IsLeftMenuDispaly = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _LeftMenuVisible = false;
		/// <summary>
		/// LeftMenuDisplay
		/// </summary>
		[OptionAttribute("LeftMenuDisplay")]
		public bool LeftMenuVisible { get => _LeftMenuVisible; set => _LeftMenuVisible = value; }


		/// <summary>
		/// An int starting at 0. The key ends in "Times" while the property name does not.
		/// </summary>
		private int _LeftMenuCloseTime = 0;
		/// <summary>
		/// LeftMenuCloseTimes
		/// </summary>
		[OptionAttribute("LeftMenuCloseTimes")]
		public int LeftMenuCloseTime { get => _LeftMenuCloseTime; set => _LeftMenuCloseTime = value; }

		/// <summary>
		/// Starts null. The attribute gets null, as it does for the logo strings below.
		/// </summary>
		private string _LoginBackground = null;
		[OptionAttribute(null)]
		public string LoginBackground { get => _LoginBackground; set => _LoginBackground = value; }

		/// <summary>
		/// Starts null. The value is stored as given.
		/// </summary>
		private string _AppLogo = null;
		[OptionAttribute(null)]
		public string AppLogo { get => _AppLogo; set => _AppLogo = value; }

		/// <summary>
		/// Starts null. The value is stored as given.
		/// </summary>
		private string _CompanyLogo = null;
		[OptionAttribute(null)]
		public string CompanyLogo { get => _CompanyLogo; set => _CompanyLogo = value; }

		/// <summary>
		/// Starts null. The key text differs from the property name.
		/// </summary>
		private string _SplashBackground = null;
		[OptionAttribute("SplashPicture")]
		public string SplashBackground { get => _SplashBackground; set => _SplashBackground = value; }

		/// <summary>
		/// Starts empty. It is separate from MainFormTitle.
		/// </summary>
		private string _AppTitle = "";
		[OptionAttribute(null)]
		public string AppTitle { get => _AppTitle; set => _AppTitle = value; }

		/// <summary>
		/// Starts empty. The attribute gets null.
		/// </summary>
		private string _CompanyName = "";
		[OptionAttribute(null)]
		public string CompanyName { get => _CompanyName; set => _CompanyName = value; }

		/// <summary>
		/// Starts empty. The key is the short text "Tel".
		/// </summary>
		private string _Telephone = "";
		[OptionAttribute("Tel")]
		public string Telephone { get => _Telephone; set => _Telephone = value; }

		/// <summary>
		/// The field is named _showMonitor while the property is IsOpenMonitor and the key is null.
		/// </summary>
		private bool _showMonitor = false;
		[OptionAttribute(null)]
		public bool IsOpenMonitor { get => _showMonitor; set => _showMonitor = value; }

		/// <summary>
		/// Defaults to 20. Nothing limits it to the range 0 to 100.
		/// </summary>
		private int _MonitorWinPercent = 20;
		/// <summary>
		/// MonitorWinPer
		/// </summary>
		[OptionAttribute("MonitorWinPer")]
		public int MonitorWinPercent { get => _MonitorWinPercent; set => _MonitorWinPercent = value; }

		/// <summary>
		/// Starts true. The key text differs from the property name.
		/// </summary>
		private bool _ShowMainGrid = true;
		/// <summary>
		/// IsShowMainDgv
		/// </summary>
		[OptionAttribute("IsShowMainDgv")]
		public bool ShowMainGrid { get => _ShowMainGrid; set => _ShowMainGrid = value; }
		/// <summary>
		/// Starts false. MainGridRefreshInterval keeps its default of 30 either way.
		/// </summary>
		private bool _AutoRefreshMainGrid = false;
		/// <summary>
		/// IsAutoRefresh_Main
		/// </summary>
		[OptionAttribute("IsAutoRefresh_Main")]
		public bool AutoRefreshMainGrid { get => _AutoRefreshMainGrid; set => _AutoRefreshMainGrid = value; }

		/// <summary>
		/// Defaults to 30. Zero and negative values are stored as given.
		/// </summary>
		private int _MainGridRefreshInterval = 30;
		/// <summary>
		/// MainAutoRefreshSeconds
		/// </summary>
		[OptionAttribute("MainAutoRefreshSeconds")]
		public int MainGridRefreshInterval { get => _MainGridRefreshInterval; set => _MainGridRefreshInterval = value; }


		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _HideSumPanel = false;
		/// <summary>
		/// IsNotShowSum
		/// </summary>
		[OptionAttribute("IsNotShowSum")]
		public bool HideSumPanel { get => _HideSumPanel; set => _HideSumPanel = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsShowNineRows = false;
		/// <summary>
		/// IsShowNineRows
		/// </summary>
		[OptionAttribute("IsShowNineRows")]
		public bool IsShowNineRows { get => _IsShowNineRows; set => _IsShowNineRows = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _DoubleClickToOpenEditor = false;
		/// <summary>
		/// IsOpenEditerFromDoubleClicked
		/// </summary>
		[OptionAttribute("IsOpenEditerFromDoubleClicked")]
		public bool DoubleClickToOpenEditor { get => _DoubleClickToOpenEditor; set => _DoubleClickToOpenEditor = value; }


		/// <summary>
		/// Defaults to 4. The class gives no meaning to the numbers.
		/// </summary>
		private int _DataDateSelected = 4;
		/// <summary>
		/// DataDateSelected
		/// </summary>
		[OptionAttribute("DataDateSelected")]
		public int DataDateSelected { get => _DataDateSelected; set => _DataDateSelected = value; }


		/// <summary>
		/// Starts at 0. It is separate from PoundType and the four code strings.
		/// </summary>
		private int _PoundTypeSelected = 0;
		/// <summary>
		/// PoundTypeSelected
		/// </summary>
		[OptionAttribute("PoundTypeSelected")]
		public int PoundTypeSelected { get => _PoundTypeSelected; set => _PoundTypeSelected = value; }


		/// <summary>
		/// Starts at 0. The class gives no meaning to the numbers.
		/// </summary>
		private int _DataTypeSelected = 0;
		/// <summary>
		/// DataTypeSelected
		/// </summary>
		[OptionAttribute("DataTypeSelected")]
		public int DataTypeSelected { get => _DataTypeSelected; set => _DataTypeSelected = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsAddHistoryCarNumber = false;
		/// <summary>
		/// IsAddHistoryCarNumber
		/// </summary>
		[OptionAttribute("IsAddHistoryCarNumber")]
		public bool IsAddHistoryCarNumber { get => _IsAddHistoryCarNumber; set => _IsAddHistoryCarNumber = value; }

		/// <summary>
		/// Starts false. IsAddOrderIdByCarNumber further down is separate.
		/// </summary>
		private bool _IsAddWeightDataByCarNumber = false;
		/// <summary>
		/// IsAddWeightDataByCarNumber
		/// </summary>
		[OptionAttribute("IsAddWeightDataByCarNumber")]
		public bool IsAddWeightDataByCarNumber { get => _IsAddWeightDataByCarNumber; set => _IsAddWeightDataByCarNumber = value; }



		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _ShowLogTextBox = false;
		/// <summary>
		/// IsShowLogTextBox
		/// </summary>
		[OptionAttribute("IsShowLogTextBox")]
		public bool ShowLogTextBox { get => _ShowLogTextBox; set => _ShowLogTextBox = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _ShowTotalInMainGrid = false;
		/// <summary>
		/// IsShowTotal
		/// </summary>
		[OptionAttribute("IsShowTotal")]
		public bool ShowTotalInMainGrid { get => _ShowTotalInMainGrid; set => _ShowTotalInMainGrid = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _ShowWeighingChart = false;
		/// <summary>
		/// IsOpenChart
		/// </summary>
		[OptionAttribute("IsOpenChart")]
		public bool ShowWeighingChart { get => _ShowWeighingChart; set => _ShowWeighingChart = value; }
		  
		/// <summary>
		/// Defaults to 12. Zero and negative values are stored as given.
		/// </summary>
		private int _MainGridPageSize = 12;
		/// <summary>
		///PageSize
		/// </summary>
		[OptionAttribute("PageSize")]
		public int MainGridPageSize { get => _MainGridPageSize; set => _MainGridPageSize = value; }

		/// <summary>
		/// Starts null. The template text is stored as given.
		/// </summary>
		private string _CustomTemplate = null;
		/// <summary>
		/// CustomTemplate
		/// </summary>
		[OptionAttribute("CustomTemplate")]
		public string CustomTemplate { get => _CustomTemplate; set => _CustomTemplate = value; }

		/// <summary>
		/// Starts null. Direction2PrintConfig and RoomPrintConfig below are separate strings.
		/// </summary>
		private string _Direction1PrintConfig = null;
		/// <summary>
		/// 进口打印机
		/// </summary>
		[OptionAttribute("Direction1PrintConfig")]
		public string Direction1PrintConfig { get => _Direction1PrintConfig; set => _Direction1PrintConfig = value; }

		/// <summary>
		/// Starts null. It is stored separately from Direction1PrintConfig.
		/// </summary>
		private string _Direction2PrintConfig = null;
		/// <summary>
		/// 出口打印机
		/// </summary>
		[OptionAttribute("Direction2PrintConfig")]
		public string Direction2PrintConfig { get => _Direction2PrintConfig; set => _Direction2PrintConfig = value; }

		/// <summary>
		/// Starts null. It is stored separately from the two direction configs.
		/// </summary>
		private string _RoomPrintConfig = null;
		/// <summary>
		/// 磅房打印机
		/// </summary>
		[OptionAttribute("RoomPrintConfig")]
		public string RoomPrintConfig { get => _RoomPrintConfig; set => _RoomPrintConfig = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _SelectPrinter = false;
		/// <summary>
		/// IsSelectPrint
		/// </summary>
		[OptionAttribute("IsSelectPrint")]
		public bool SelectPrinter { get => _SelectPrinter; set => _SelectPrinter = value; }

		/// <summary>
		/// Starts false. PrintCopies keeps its default of 1 whatever this holds.
		/// </summary>
		private bool _IsPrintCopies = false;
		/// <summary>
		/// IsPrintCopies
		/// </summary>
		[OptionAttribute("IsPrintCopies")]
		public bool IsPrintCopies { get => _IsPrintCopies; set => _IsPrintCopies = value; }

		/// <summary>
		/// Defaults to 1. The setter also accepts 0 and negative numbers.
		/// </summary>
		private int _PrintCopies = 1;
		/// <summary>
		/// PrintCopies
		/// </summary>
		[OptionAttribute("PrintCopies")]
		public int PrintCopies { get => _PrintCopies; set => _PrintCopies = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _PrintReportType = false;
		/// <summary>
		/// 浏览器的选择
		/// </summary>
		[OptionAttribute("PrintReportType")]
		public bool PrintReportType { get => _PrintReportType; set => _PrintReportType = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _PrintDefault = false;
		/// <summary>
		/// 浏览器的默认设置
		/// </summary>
		[OptionAttribute("PrintDefault")]
		public bool PrintDefault { get => _PrintDefault; set => _PrintDefault = value; }


		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _ReportToImage = false;
		/// <summary>
		/// ReportToImage
		/// </summary>
		[OptionAttribute("ReportToImage")]
		public bool ReportToImage { get => _ReportToImage; set => _ReportToImage = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsOverloadRecheckPrint = false;
		/// <summary>
		/// IsOverloadRecheckPrint
		/// </summary>
		[OptionAttribute("IsOverloadRecheckPrint")]
		public bool IsOverloadRecheckPrint { get => _IsOverloadRecheckPrint; set => _IsOverloadRecheckPrint = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _SecondOverloadNotSaved = false;
		/// <summary>
		/// OverloadNotSaved
		/// </summary>
		[OptionAttribute("OverloadNotSaved")]
		public bool SecondOverloadNotSaved { get => _SecondOverloadNotSaved; set => _SecondOverloadNotSaved = value; }

		/// <summary>
		/// Starts false. It is stored separately from SecondOverloadNotSaved.
		/// </summary>
		private bool _FirstOverloadNotSaved = false;
		/// <summary>
		/// FirstOverloadNotSaved
		/// </summary>
		[OptionAttribute("FirstOverloadNotSaved")]
		public bool FirstOverloadNotSaved { get => _FirstOverloadNotSaved; set => _FirstOverloadNotSaved = value; }

		/// <summary>
		/// Starts false. The key text is used as it stands.
		/// </summary>
		private bool _IsPrintFirstWeighing = false;
		/// <summary>
		/// IsPrintFristWeighing
		/// </summary>
		[OptionAttribute("IsPrintFristWeighing")]
		public bool IsPrintFirstWeighing { get => _IsPrintFirstWeighing; set => _IsPrintFirstWeighing = value; }

		/// <summary>
		/// Starts false. It is one of four first-print flags that are stored separately.
		/// </summary>
		private bool _FirstPrintPurchase = false;
		/// <summary>
		/// FirstPrintPurchase
		/// </summary>
		[OptionAttribute("FirstPrintPurchase")]
		public bool FirstPrintPurchase { get => _FirstPrintPurchase; set => _FirstPrintPurchase = value; }

		/// <summary>
		/// Starts false. It is independent of the other first-print flags.
		/// </summary>
		private bool _FirstPrintSale = false;
		/// <summary>
		/// FirstPrintSale
		/// </summary>
		[OptionAttribute("FirstPrintSale")]
		public bool FirstPrintSale { get => _FirstPrintSale; set => _FirstPrintSale = value; }

		/// <summary>
		/// Starts false. It is independent of the other first-print flags.
		/// </summary>
		private bool _FirstPrintTrue = false;
		/// <summary>
		/// FirstPrintTrue
		/// </summary>
		[OptionAttribute("FirstPrintTrue")]
		public bool FirstPrintTrue { get => _FirstPrintTrue; set => _FirstPrintTrue = value; }

		/// <summary>
		/// Starts false. It is the last of the four first-print flags.
		/// </summary>
		private bool _FirstPrintOther = false;
		/// <summary>
		/// FirstPrintOther
		/// </summary>
		[OptionAttribute("FirstPrintOther")]
		public bool FirstPrintOther { get => _FirstPrintOther; set => _FirstPrintOther = value; }


		/// <summary>
		/// Starts null. It is one of four per-type print strings, and all four start null.
		/// </summary>
		private string _Weighingtype1Print = null;
		/// <summary>
		/// Weighingtype1Print
		/// </summary>
		[OptionAttribute("Weighingtype1Print")]
		public string Weighingtype1Print { get => _Weighingtype1Print; set => _Weighingtype1Print = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _Weighingtype2Print = null;
		/// <summary>
		/// Weighingtype2Print
		/// </summary>
		[OptionAttribute("Weighingtype2Print")]
		public string Weighingtype2Print { get => _Weighingtype2Print; set => _Weighingtype2Print = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _Weighingtype3Print = null;
		/// <summary>
		/// Weighingtype3Print
		/// </summary>
		[OptionAttribute("Weighingtype3Print")]
		public string Weighingtype3Print { get => _Weighingtype3Print; set => _Weighingtype3Print = value; }

		/// <summary>
		/// Starts null. It is the last of the first group of four.
		/// </summary>
		private string _Weighingtype4Print = null;
		/// <summary>
		/// Weighingtype4Print
		/// </summary>
		[OptionAttribute("Weighingtype4Print")]
		public string Weighingtype4Print { get => _Weighingtype4Print; set => _Weighingtype4Print = value; }

		/// <summary>
		/// Starts null. It is the first of the four second-weighing print strings.
		/// </summary>
		private string _SecondWeighingtype1Print = null;
		/// <summary>
		/// SecondWeighingtype1Print
		/// </summary>
		[OptionAttribute("SecondWeighingtype1Print")]
		public string SecondWeighingtype1Print { get => _SecondWeighingtype1Print; set => _SecondWeighingtype1Print = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _SecondWeighingtype2Print = null;
		/// <summary>
		/// SecondWeighingtype2Print
		/// </summary>
		[OptionAttribute("SecondWeighingtype2Print")]
		public string SecondWeighingtype2Print { get => _SecondWeighingtype2Print; set => _SecondWeighingtype2Print = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _SecondWeighingtype3Print = null;
		/// <summary>
		/// SecondWeighingtype3Print
		/// </summary>
		[OptionAttribute("SecondWeighingtype3Print")]
		public string SecondWeighingtype3Print { get => _SecondWeighingtype3Print; set => _SecondWeighingtype3Print = value; }

		/// <summary>
		/// Starts null. It is the last of the second group of four.
		/// </summary>
		private string _SecondWeighingtype4Print = null;
		/// <summary>
		/// SecondWeighingtype4Print
		/// </summary>
		[OptionAttribute("SecondWeighingtype4Print")]
		public string SecondWeighingtype4Print { get => _SecondWeighingtype4Print; set => _SecondWeighingtype4Print = value; }


		/// <summary>
		/// Starts null. The key matches the property name.
		/// </summary>
		private string _ReportTemplate = null;
		/// <summary>
		///ReportTemplate
		/// </summary>
		[OptionAttribute("ReportTemplate")]
		public string ReportTemplate { get => _ReportTemplate; set => _ReportTemplate = value; }
		

		/// <summary>
		/// Starts false. DelayPrintSeconds keeps its default of 3 either way.
		/// </summary>
		private bool _IsDelayPrint = false;
		/// <summary>
		/// IsDelayPrint
		/// </summary>
		[OptionAttribute("IsDelayPrint")]
		public bool IsDelayPrint { get => _IsDelayPrint; set => _IsDelayPrint = value; }

		/// <summary>
		/// Defaults to 3. It is stored as an int with no bounds.
		/// </summary>
		private int _DelayPrintSeconds = 3;
		/// <summary>
		///DelayPrintSeconds
		/// </summary>
		[OptionAttribute("DelayPrintSeconds")]
		public int DelayPrintSeconds { get => _DelayPrintSeconds; set => _DelayPrintSeconds = value; }
		
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsPrintPreCarNumber = false;

		/// <summary>
		/// 反向过磅，最初车牌号打印
		/// </summary>
		[OptionAttribute("IsPrintPreCarNumber")]
		public bool IsPrintPreCarNumber { get => _IsPrintPreCarNumber; set => _IsPrintPreCarNumber = value; }

		/// <summary>
		/// Starts false. The field name begins lower case.
		/// </summary>
		private bool _loadPictureInReport = false;
		/// <summary>
		/// LoadPictureInReport
		/// </summary>
		[OptionAttribute("LoadPictureInReport")]
		public bool LoadPictureInReport { get => _loadPictureInReport; set => _loadPictureInReport = value; }

		/// <summary>
		/// Starts null. It is separate from WeighingRoomPrinterName2.
		/// </summary>
		private string _WeighingRoomPrinterName = null;
		/// <summary>
		/// WeighingRoomPrinterName
		/// </summary>
		[OptionAttribute("WeighingRoomPrinterName")]
		public string WeighingRoomPrinterName { get => _WeighingRoomPrinterName; set => _WeighingRoomPrinterName = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _WeighingRoomPrinterName2 = null;
		/// <summary>
		/// WeighingRoomPrinterName2
		/// </summary>
		[OptionAttribute("WeighingRoomPrinterName2")]
		public string WeighingRoomPrinterName2 { get => _WeighingRoomPrinterName2; set => _WeighingRoomPrinterName2 = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _WeighingRoomNoPrint = false;
		/// <summary>
		/// 磅房出厂单不打印
		/// </summary>
		[OptionAttribute("WeighingRoomNoPrint")]
		public bool WeighingRoomNoPrint { get => _WeighingRoomNoPrint; set => _WeighingRoomNoPrint = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _WeighingRoomRptName = null;
		/// <summary>
		/// WeighingRoomRptName
		/// </summary>
		[OptionAttribute("WeighingRoomRptName")]
		public string WeighingRoomRptName { get => _WeighingRoomRptName; set => _WeighingRoomRptName = value; }

		/// <summary>
		/// Starts false. The direction printer names below keep their values whatever this holds.
		/// </summary>
		private bool _IsMultiplePrinter = false;
		/// <summary>
		/// IsMultiplePrinter
		/// </summary>
		[OptionAttribute("IsMultiplePrinter")]
		public bool IsMultiplePrinter { get => _IsMultiplePrinter; set => _IsMultiplePrinter = value; }
		
		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _Direction1PrinterName = null;
		/// <summary>
		/// Direction1PrinterName
		/// </summary>
		[OptionAttribute("Direction1PrinterName")]
		public string Direction1PrinterName { get => _Direction1PrinterName; set => _Direction1PrinterName = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _Direction1RptName = null;
		/// <summary>
		/// Direction1RptName
		/// </summary>
		[OptionAttribute("Direction1RptName")]
		public string Direction1RptName { get => _Direction1RptName; set => _Direction1RptName = value; }


		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _Direction2PrinterName = null;
		/// <summary>
		/// Direction2PrinterName
		/// </summary>
		[OptionAttribute("Direction2PrinterName")]
		public string Direction2PrinterName { get => _Direction2PrinterName; set => _Direction2PrinterName = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _Direction2RptName = null;
		/// <summary>
		/// Direction2RptName
		/// </summary>
		[OptionAttribute("Direction2RptName")]
		public string Direction2RptName { get => _Direction2RptName; set => _Direction2RptName = value; }

		/// <summary>
		/// An int starting at 0. The class gives no list of modes.
		/// </summary>
		private int _MorePrinterMode = 0;
		/// <summary>
		/// MorePrinterMode
		/// </summary>
		[OptionAttribute("MorePrinterMode")]
		public int MorePrinterMode { get => _MorePrinterMode; set => _MorePrinterMode = value; }


		/// <summary>
		/// Starts false. The attribute gets null.
		/// </summary>
		private bool _IsVoiceButton = false;

		[OptionAttribute(null)]
		public bool IsVoiceButton { get => _IsVoiceButton; set => _IsVoiceButton = value; }

		/// <summary>
		/// Starts false. The attribute gets null.
		/// </summary>
		private bool _ShowSendLEDButton = false;
		/// <summary>
		/// ShowSendLEDButton
		/// </summary>
		[OptionAttribute(null)]
		public bool ShowSendLEDButton { get => _ShowSendLEDButton; set => _ShowSendLEDButton = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _LedDisplayTextByImage = false;
		/// <summary>
		/// LedDisplayTextByImage
		/// </summary>
		[OptionAttribute("LedDisplayTextByImage")]
		public bool LedDisplayTextByImage { get => _LedDisplayTextByImage; set => _LedDisplayTextByImage = value; }

		/// <summary>
		/// Starts false. The key text is used as it stands.
		/// </summary>
		private bool _SpeakEnable = false;
		/// <summary>
		/// SpeakEnble
		/// </summary>
		[OptionAttribute("SpeakEnble")]
		public bool SpeakEnable { get => _SpeakEnable; set => _SpeakEnable = value; }

		/// <summary>
		/// The first of five spoken strings, all starting null. A caller must handle null before
		/// using them.
		/// </summary>
		private string _SpeakStr1 = null;
		[OptionAttribute(null)]
		public string SpeakStr1 { get => _SpeakStr1; set => _SpeakStr1 = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _SpeakStr2 = null;
		[OptionAttribute(null)]
		public string SpeakStr2 { get => _SpeakStr2; set => _SpeakStr2 = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _SpeakStr3 = null;
		[OptionAttribute(null)]
		public string SpeakStr3 { get => _SpeakStr3; set => _SpeakStr3 = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _SpeakStr4 = null;
		[OptionAttribute(null)]
		public string SpeakStr4 { get => _SpeakStr4; set => _SpeakStr4 = value; }

		/// <summary>
		/// Starts null. It is the last of the five spoken strings.
		/// </summary>
		private string _SpeakStr5 = null;
		[OptionAttribute(null)]
		public string SpeakStr5 { get => _SpeakStr5; set => _SpeakStr5 = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _LEDSpeakEnable = false;
		[OptionAttribute("LEDSpeakEnble")]
		public bool LEDSpeakEnable { get => _LEDSpeakEnable; set => _LEDSpeakEnable = value; }

		/// <summary>
		/// The volume is kept as text and starts null, so any use as a number needs a parse and a
		/// null check.
		/// </summary>
		private string _LEDVolume = null;
		[OptionAttribute(null)]
		public string LEDVolume { get => _LEDVolume; set => _LEDVolume = value; }

		/// <summary>
		/// Starts null. The LED spoken strings mirror the five spoken strings above but are
		/// separate fields.
		/// </summary>
		private string _LEDSpeakStr1 = null;
		[OptionAttribute(null)]
		public string LEDSpeakStr1 { get => _LEDSpeakStr1; set => _LEDSpeakStr1 = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _LEDSpeakStr2 = null;
		[OptionAttribute(null)]
		public string LEDSpeakStr2 { get => _LEDSpeakStr2; set => _LEDSpeakStr2 = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _LEDSpeakStr3 = null;
		[OptionAttribute(null)]
		public string LEDSpeakStr3 { get => _LEDSpeakStr3; set => _LEDSpeakStr3 = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _LEDSpeakStr4 = null;
		[OptionAttribute(null)]
		public string LEDSpeakStr4 { get => _LEDSpeakStr4; set => _LEDSpeakStr4 = value; }

		/// <summary>
		/// Starts null. It is the last of the LED spoken strings.
		/// </summary>
		private string _LEDSpeakStr5 = null;
		[OptionAttribute(null)]
		public string LEDSpeakStr5 { get => _LEDSpeakStr5; set => _LEDSpeakStr5 = value; }

		/// <summary>
		/// Starts as string.Empty, not null.
		/// </summary>
		private string _LEDSpeakModel = string.Empty;
		/// <summary>
		/// LEDSpeak_Model
		/// </summary>
		[OptionAttribute("LEDSpeak_Model")]
		public string LEDSpeakModel { get => _LEDSpeakModel; set => _LEDSpeakModel = value; }

		/// <summary>
		/// An int starting at 0. No range check is made.
		/// </summary>
		private int _SpeakRate = 0;
		/// <summary>
		/// speakRate
		/// </summary>
		[OptionAttribute("speakRate")]
		public int SpeakRate { get => _SpeakRate; set => _SpeakRate = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _ExceptionVoiceEnable = false;
		/// <summary>
		/// IsExceptionVoice
		/// </summary>
		[OptionAttribute("IsExceptionVoice")]
		public bool ExceptionVoiceEnable { get => _ExceptionVoiceEnable; set => _ExceptionVoiceEnable = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _VoiceSynthesizer = false;
		[OptionAttribute("VoiceSynthesizer")]
		public bool VoiceSynthesizer { get => _VoiceSynthesizer; set => _VoiceSynthesizer = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _ExceptionLEDEnable = false;
		/// <summary>
		/// IsExceptionLed
		/// </summary>
		[OptionAttribute("IsExceptionLed")]
		public bool ExceptionLEDEnable { get => _ExceptionLEDEnable; set => _ExceptionLEDEnable = value; }

		/// <summary>
		/// Starts false. The attribute gets null.
		/// </summary>
		private bool _IsX45OkCancel = false;
		[OptionAttribute(null)]
		public bool IsX45OkCancel { get => _IsX45OkCancel; set => _IsX45OkCancel = value; }

		/// <summary>
		/// Starts false. It is independent of IsExtOkCancelSignal.
		/// </summary>
		private bool _IsExtPrintSignal = false;
		[OptionAttribute(null)]
		public bool IsExtPrintSignal { get => _IsExtPrintSignal; set => _IsExtPrintSignal = value; }

		/// <summary>
		/// Starts false. The attribute gets null.
		/// </summary>
		private bool _IsExtOkCancelSignal = false;
		[OptionAttribute(null)]
		public bool IsExtOkCancelSignal { get => _IsExtOkCancelSignal; set => _IsExtOkCancelSignal = value; }

		/// <summary>
		/// Starts false. The attribute gets null.
		/// </summary>
		private bool _IsSaveByExternalSignal = false;
		[OptionAttribute(null)]
		public bool IsSaveByExternalSignal { get => _IsSaveByExternalSignal; set => _IsSaveByExternalSignal = value; }

		/// <summary>
		/// Starts false. It is separate from IsCheckLoadingStatusAfterPlate.
		/// </summary>
		private bool _CheckLoadingStatusBeforeSaving = false;
		[OptionAttribute(null)]
		public bool CheckLoadingStatusBeforeSaving { get => _CheckLoadingStatusBeforeSaving; set => _CheckLoadingStatusBeforeSaving = value; }

		/// <summary>
		/// Starts false. The attribute gets null.
		/// </summary>
		private bool _IsCheckLoadingStatusAfterPlate = false;
		[OptionAttribute(null)]
		public bool IsCheckLoadingStatusAfterPlate { get => _IsCheckLoadingStatusAfterPlate; set => _IsCheckLoadingStatusAfterPlate = value; }

		/// <summary>
		/// Starts false. The attribute gets null.
		/// </summary>
		private bool _CheckSavingPlate = false;
		[OptionAttribute(null)]
		public bool CheckSavingPlate { get => _CheckSavingPlate; set => _CheckSavingPlate = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _NotOpenGateForCashCustomer = false;
		/// <summary>
		/// NotOpenGateForCashCustomer
		/// </summary>
		[OptionAttribute("NotOpenGateForCashCustomer")]
		public bool NotOpenGateForCashCustomer { get => _NotOpenGateForCashCustomer; set => _NotOpenGateForCashCustomer = value; }

		/// <summary>
		/// Starts false. TareErrorPercent keeps its default of 40 either way.
		/// </summary>
		private bool _TareErrorPercentEnable = false;
		/// <summary>
		///TareErrorPercentEnable
		/// </summary>
		[OptionAttribute("TareErrorPercentEnable")]
		public bool TareErrorPercentEnable
		{
			get => _TareErrorPercentEnable;
			set => _TareErrorPercentEnable = value;
		}
		/// <summary>
		/// Defaults to 40. Nothing limits it to the range 0 to 100.
		/// </summary>
		private int _TareErrorPercent = 40;
		/// <summary>
		/// TareErrorPercent
		/// </summary>
		[OptionAttribute("TareErrorPercent")]
		public int TareErrorPercent
		{
			get => _TareErrorPercent;
			set => _TareErrorPercent = value;
		}
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _TareOverloadNotSaved = false;
		/// <summary>
		/// TareOverloadNotSaved
		/// </summary>
		[OptionAttribute("TareOverloadNotSaved")]
		public bool TareOverloadNotSaved
		{
			get => _TareOverloadNotSaved;
			set => _TareOverloadNotSaved = value;
		}
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IgnoreMinTimeWhenManual = false;
		/// <summary>
		/// IgnoreMinTimeWhenManual
		/// </summary>
		[OptionAttribute("IgnoreMinTimeWhenManual")]
		public bool IgnoreMinTimeWhenManual
		{
			get => _IgnoreMinTimeWhenManual;
			set => _IgnoreMinTimeWhenManual = value;
		}
		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _IsWeightShortTime = false;
		/// <summary>
		/// IsWeightShortTime
		/// </summary>
		[OptionAttribute("CHBWeightShortTime")]
		public bool IsWeightShortTime
		{
			get => _IsWeightShortTime;
			set => _IsWeightShortTime = value;
		}
		/// <summary>
		/// A plain int that defaults to 2; the unit is not stated here.
		/// </summary>
		private int _WeightShortTime = 2;
		/// <summary>
		/// QuickEnding
		/// </summary>
		[OptionAttribute("WeightShortTime")]
		public int WeightShortTime
		{
			get => _WeightShortTime;
			set => _WeightShortTime = value;
		}
		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _IsWeightLongTime = false;
		/// <summary>
		/// IsWeightLongTime
		/// </summary>
		[OptionAttribute("CHBWeightLongTime")]
		public bool IsWeightLongTime
		{
			get => _IsWeightLongTime;
			set => _IsWeightLongTime = value;
		}
		/// <summary>
		/// A plain int that defaults to 48; the unit is not stated here.
		/// </summary>
		private int _WeightLongTime = 48;
		/// <summary>
		/// WeightLongTime
		/// </summary>
		[OptionAttribute("WeightLongTime")]
		public int WeightLongTime
		{
			get => _WeightLongTime;
			set => _WeightLongTime = value;
		}
		/// <summary>
		/// Kept as text, so callers have to parse it; the existing comment gives the meaning of
		/// zero, positive and negative values.
		/// </summary>
		private string _GoUpcondition = "50";
		/// <summary>
		/// 车辆上磅条件，在用车载地磅时使用
		/// 0：固定值
		/// 大于0：表示建议最小重量
		/// 小于0：表示用绝对空载磅差乘以-1
		/// </summary>
		[OptionAttribute("GoUpcondition")]
		public string GoUpcondition { get => _GoUpcondition; set => _GoUpcondition = value; }

		/// <summary>
		/// Has the same "50" default as GoUpcondition. Both are strings, so "50" and " 50" compare
		/// unequal even though they parse to the same number.
		/// </summary>
		private string _GoDowncondition = "50";
		/// <summary>
		/// GoDowncondition
		/// </summary>
		[OptionAttribute("GoDowncondition")]
		public string GoDowncondition { get => _GoDowncondition; set => _GoDowncondition = value; }
		/// <summary>
		/// Defaults to 1. It is stored as an int with no bounds.
		/// </summary>
		private int _StableTime = 1;
		/// <summary>
		/// StableTime
		/// </summary>
		[OptionAttribute("StableTime")]
		public int StableTime
		{
			get => _StableTime;
			set => _StableTime = value;
		}

		/// <summary>
		/// Starts false. The key text is used as it stands.
		/// </summary>
		private bool _StartErrProcessEnable = false;
		/// <summary>
		/// StartErrProcessEnable
		/// </summary>
		[OptionAttribute("StartErrProcessEnble")]
		public bool StartErrProcessEnable { get => _StartErrProcessEnable; set => _StartErrProcessEnable = value; }


		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _StartProcessDirectly = false;
		/// <summary>
		///StartProcessDirectly
		/// </summary>
		[OptionAttribute("StartProcessDirectly")]
		public bool StartProcessDirectly { get => _StartProcessDirectly; set => _StartProcessDirectly = value; }


		/// <summary>
		/// Starts false. DownWeightPercent keeps its default of 50 whatever this holds.
		/// </summary>
		private bool _IsDownToSave = false;
		/// <summary>
		///IsDownToSave
		/// </summary>
		[OptionAttribute("IsDownToSave")]
		public bool IsDownToSave { get => _IsDownToSave; set => _IsDownToSave = value; }

		/// <summary>
		/// The saved key is "DownWeightPre", shorter than the property name.
		/// </summary>
		private int _DownWeightPercent = 50;
		/// <summary>
		/// 保存后重量下降超过多少时允许采集重量
		/// </summary>
		[OptionAttribute("DownWeightPre")]
		public int DownWeightPercent { get => _DownWeightPercent; set => _DownWeightPercent = value; }

		/// <summary>
		/// Starts true. The key text differs from the property name.
		/// </summary>
		private bool _StableToSave = true;
		/// <summary>
		///StableToSave
		/// </summary>
		[OptionAttribute("IsStableToSave")]
		public bool StableToSave { get => _StableToSave; set => _StableToSave = value; }

		/// <summary>
		/// Defaults to 20. Zero and negative values are stored as given.
		/// </summary>
		private int _StableMinTimes = 20;
		/// <summary>
		///StableMinTimes
		/// </summary>
		[OptionAttribute("StableMinTimes")]
		public int StableMinTimes { get => _StableMinTimes; set => _StableMinTimes = value; }

		/// <summary>
		/// Defaults to 1. The class gives no list of types.
		/// </summary>
		private int _SaveStableDataType = 1;
		/// <summary>
		/// SaveStableDataType
		/// </summary>
		[OptionAttribute("SaveStableDataType")]
		public int SaveStableDataType { get => _SaveStableDataType; set => _SaveStableDataType = value; }
		 
		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _GetCarNumAfterStable = false;
		/// <summary>
		/// IsGetCarNoAfterStable
		/// </summary>
		[OptionAttribute("IsGetCarNoAfterStable")]
		public bool GetCarNumAfterStable { get => _GetCarNumAfterStable; set => _GetCarNumAfterStable = value; }

		/// <summary>
		/// Starts false. ResetAfterTimes keeps its value of 0 either way.
		/// </summary>
		private bool _IsResetAfterSave = false;
		/// <summary>
		/// IsResetAfterSave
		/// </summary>
		[OptionAttribute("IsResetAfterSave")]
		public bool IsResetAfterSave { get => _IsResetAfterSave; set => _IsResetAfterSave = value; }

		/// <summary>
		/// An int starting at 0. It is stored as given.
		/// </summary>
		private int _ResetAfterTimes = 0;
		/// <summary>
		/// ResetAfterTimes
		/// </summary>
		[OptionAttribute("ResetAfterTimes")]
		public int ResetAfterTimes { get => _ResetAfterTimes; set => _ResetAfterTimes = value; }

		/// <summary>
		/// Starts false. AxleDelaySeconds keeps its own number whatever this holds.
		/// </summary>
		private bool _IsAxleDelay = false;
		/// <summary>
		/// IsAxleDelay
		/// </summary>
		[OptionAttribute("IsAxleDelay")]
		public bool IsAxleDelay { get => _IsAxleDelay; set => _IsAxleDelay = value; }

		/// <summary>
		/// An int starting at 0. Negative values are accepted.
		/// </summary>
		private int _AxleDelaySeconds = 0;
		/// <summary>
		///AxleDelaySeconds
		/// </summary>
		[OptionAttribute("AxleDelaySeconds")]
		public int AxleDelaySeconds { get => _AxleDelaySeconds; set => _AxleDelaySeconds = value; }

		/// <summary>
		/// Starts false. WeighDelaySeconds keeps its own number whatever this holds.
		/// </summary>
		private bool _IsWeighDelay = false;
		/// <summary>
		/// IsWeighDelay
		/// </summary>
		[OptionAttribute("IsWeighDelay")]
		public bool IsWeighDelay { get => _IsWeighDelay; set => _IsWeighDelay = value; }

		/// <summary>
		/// An int starting at 0. Negative values are accepted.
		/// </summary>
		private int _WeighDelaySeconds = 0;
		/// <summary>
		/// WeighDelaySeconds
		/// </summary>
		[OptionAttribute("WeighDelaySeconds")]
		public int WeighDelaySeconds { get => _WeighDelaySeconds; set => _WeighDelaySeconds = value; }

		/// <summary>
		/// Starts false. SaveDelaySeconds keeps its own number whatever this holds.
		/// </summary>
		private bool _IsSaveDelay = false;
		/// <summary>
		/// IsSaveDelay
		/// </summary>
		[OptionAttribute("IsSaveDelay")]
		public bool IsSaveDelay { get => _IsSaveDelay; set => _IsSaveDelay = value; }

		/// <summary>
		/// An int starting at 0. Negative values are accepted.
		/// </summary>
		private int _SaveDelaySeconds = 0;
		/// <summary>
		/// SaveDelaySeconds
		/// </summary>
		[OptionAttribute("SaveDelaySeconds")]
		public int SaveDelaySeconds { get => _SaveDelaySeconds; set => _SaveDelaySeconds = value; }

		/// <summary>
		/// Starts false. The field name begins lower case, and the key text differs from the
		/// property name.
		/// </summary>
		private bool _ignoreIRWhenManual = false;
		/// <summary>
		/// IgnoreInfrared
		/// </summary>
		[OptionAttribute("IgnoreInfrared")]
		public bool IgnoreIRWhenManual { get => _ignoreIRWhenManual; set => _ignoreIRWhenManual = value; }

		/// <summary>
		/// Defaults to true, unlike most switches here.
		/// </summary>
		private bool _ResetAfterException = true;
		/// <summary>
		/// IsResetAfterException
		/// </summary>
		[OptionAttribute("IsResetAfterException")]
		public bool ResetAfterException { get => _ResetAfterException; set => _ResetAfterException = value; }

		/// <summary>
		/// The property says seconds, but the saved key is "ExceptionResetAfterTimes".
		/// </summary>
		private int _ExceptionResetSeconds = 60;
		/// <summary>
		/// ExceptionResetAfterTimes
		/// </summary>
		[OptionAttribute("ExceptionResetAfterTimes")]
		public int ExceptionResetSeconds { get => _ExceptionResetSeconds; set => _ExceptionResetSeconds = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _CarPlanWeighOnly = false;
		/// <summary>
		/// IsPlanWeight
		/// </summary>
		[OptionAttribute("IsPlanWeight")]
		public bool CarPlanWeighOnly { get => _CarPlanWeighOnly; set => _CarPlanWeighOnly = value; }
		



		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _ReceiptStatus = false;
		/// <summary>
		/// IsReceiptStatus
		/// </summary>
		[OptionAttribute("IsReceiptStatus")]
		public bool ReceiptStatus { get => _ReceiptStatus; set => _ReceiptStatus = value; }
  

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _AllowNoOrderWeigh = false;
		/// <summary>
		/// 是否允许无订单过磅
		/// </summary>
		[OptionAttribute("AllowNoOrderWeigh")]
		public bool AllowNoOrderWeigh { get => _AllowNoOrderWeigh; set => _AllowNoOrderWeigh = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _SignInWeighing = false;
		/// <summary>
		/// SignInWeighing
		/// </summary>
		[OptionAttribute("SignInWeighing")]
		public bool SignInWeighing { get => _SignInWeighing; set => _SignInWeighing = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _CarPanNoSetType = false;
		/// <summary>
		/// CarPanNoSetType
		/// </summary>
		[OptionAttribute("CarPanNoSetType")]
		public bool CarPanNoSetType { get => _CarPanNoSetType; set => _CarPanNoSetType = value; }



		/// <summary>
		/// Starts false. SecondMustSelectGoods below is a separate flag.
		/// </summary>
		private bool _mustSelectGoods = false;
		/// <summary>
		/// MustSelectGoods
		/// </summary>
		[OptionAttribute("MustSelectGoods")]
		public bool MustSelectGoods { get => _mustSelectGoods; set => _mustSelectGoods = value; }
		
		/// <summary>
		/// Starts false. It is stored independently of MustSelectGoods.
		/// </summary>
		private bool _SecondMustSelectGoods = false;
		/// <summary>
		/// SecondMustSelectGoods
		/// </summary>
		[OptionAttribute("SecondMustSelectGoods")]
		public bool SecondMustSelectGoods { get => _SecondMustSelectGoods; set => _SecondMustSelectGoods = value; }
		
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _DoNotRequiredFirst = false;
		/// <summary>
		/// DoNotRequiredFirst
		/// </summary>
		[OptionAttribute("DoNotRequiredFirst")]
		public bool DoNotRequiredFirst { get => _DoNotRequiredFirst; set => _DoNotRequiredFirst = value; }
		


		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _LinkOverLoadBillCode = false;
		/// <summary>
		///  用超限单号关联采购单号
		/// </summary>
		[OptionAttribute("LinkOverLoadBillCode")]
		public bool LinkOverLoadBillCode { get => _LinkOverLoadBillCode; set => _LinkOverLoadBillCode = value; }


		/// <summary>
		/// Starts false. It is separate from IsAxleWeight below.
		/// </summary>
		private bool _IsAxleMeter = false;
		/// <summary>
		/// IsAxleMeter
		/// </summary>
		[OptionAttribute("IsAxleMeter")]
		public bool IsAxleMeter { get => _IsAxleMeter; set => _IsAxleMeter = value; }

		/// <summary>
		/// Starts false. It is stored independently of IsAxleMeter.
		/// </summary>
		private bool _IsAxleWeight = false;
		/// <summary>
		/// IsAxleWeight
		/// </summary>
		[OptionAttribute("IsAxleWeight")]
		public bool IsAxleWeight { get => _IsAxleWeight; set => _IsAxleWeight = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsAutoWeighing = false;
		/// <summary>
		/// IsAutoWeighing
		/// </summary>
		[OptionAttribute("IsAutoWeighing")]
		public bool IsAutoWeighing { get => _IsAutoWeighing; set => _IsAutoWeighing = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _SaveAfterPlate = false;
		/// <summary>
		/// SaveAfterPlate
		/// </summary>
		[OptionAttribute("SaveAfterPlate")]
		public bool SaveAfterPlate { get => _SaveAfterPlate; set => _SaveAfterPlate = value; }

		/// <summary>
		/// The Dordador address strings start as String.Empty, not null, and the attribute gets
		/// null.
		/// </summary>
		private string _DordadorURL = String.Empty;
		/// <summary>
		/// DordadorURL
		/// </summary>
		[OptionAttribute(null)]
		public string DordadorURL { get => _DordadorURL; set => _DordadorURL = value; }

		/// <summary>
		/// Starts empty. It is stored as given.
		/// </summary>
		private string _DordadorURL2 = String.Empty;
		/// <summary>
		/// DordadorURL2
		/// </summary>
		[OptionAttribute(null)]
		public string DordadorURL2 { get => _DordadorURL2; set => _DordadorURL2 = value; }

		/// <summary>
		/// Starts empty. It is stored as given.
		/// </summary>
		private string _DordadorImageURL = String.Empty;
		/// <summary>
		/// DordadorImageURL
		/// </summary>
		[OptionAttribute(null)]
		public string DordadorImageURL { get => _DordadorImageURL; set => _DordadorImageURL = value; }

		/// <summary>
		/// Starts empty. It is stored as given.
		/// </summary>
		private string _DordadorPaymentURL = String.Empty;
		/// <summary>
		/// DordadorPaymentURL
		/// </summary>
		[OptionAttribute(null)]
		public string DordadorPaymentURL { get => _DordadorPaymentURL; set => _DordadorPaymentURL = value; }

		/// <summary>
		/// Starts empty. The key matches the property name.
		/// </summary>
		private string _DordadorStationId = "";
		/// <summary>
		/// DordadorStationId
		/// </summary>
		[OptionAttribute("DordadorStationId")]
		public string DordadorStationId { get => _DordadorStationId; set => _DordadorStationId = value; }

		/// <summary>
		/// Starts empty. The key matches the property name.
		/// </summary>
		private string _DordadorUserName = "";
		/// <summary>
		/// DordadorUserName
		/// </summary>
		[OptionAttribute("DordadorUserName")]
		public string DordadorUserName { get => _DordadorUserName; set => _DordadorUserName = value; }

		/// <summary>
		/// Held as plain text in memory; how it is stored depends on OptionsHelper.
		/// </summary>
		private string _DordadorPassword = "";
		/// <summary>
		/// DordadorPassword
		/// </summary>
		[OptionAttribute("DordadorPassword")]
		public string DordadorPassword { get => _DordadorPassword; set => _DordadorPassword = value; }

		/// <summary>
		/// Starts true. The key text is used as it stands.
		/// </summary>
		private bool _DordadorEnable = true;
		/// <summary>
		/// DordadorEnble
		/// </summary>
		[OptionAttribute("DordadorEnble")]
		public bool DordadorEnable { get => _DordadorEnable; set => _DordadorEnable = value; }
		

		/// <summary>
		/// Starts true. DordadorReUploadTime holds its default of 20 either way.
		/// </summary>
		private bool _DordadorReUpload = true;
		/// <summary>
		/// DordadorReUpload
		/// </summary>
		[OptionAttribute(null)]
		public bool DordadorReUpload { get => _DordadorReUpload; set => _DordadorReUpload = value; }
		
		/// <summary>
		/// Defaults to 20. Zero and negative values are accepted.
		/// </summary>
		private int _DordadorReUploadTime = 20;
		/// <summary>
		/// DordadorReUploadTime
		/// </summary>
		[OptionAttribute(null)]
		public int DordadorReUploadTime { get => _DordadorReUploadTime; set => _DordadorReUploadTime = value; }
		
		/// <summary>
		/// Starts true, like the picture and video upload switches below.
		/// </summary>
		private bool _DordadorUpLoadData = true;

		/// <summary>
		/// DordadorUpLoadData
		/// </summary>
		[OptionAttribute(null)]
		public bool DordadorUpLoadData { get => _DordadorUpLoadData; set => _DordadorUpLoadData = value; }

		/// <summary>
		/// Starts false. The attribute gets null.
		/// </summary>
		private bool _DordadorUploadExceptUndone = false;
		[OptionAttribute(null)]
		public bool DordadorUploadExceptUndone { get => _DordadorUploadExceptUndone; set => _DordadorUploadExceptUndone = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsUploadRawWeight = false;
		/// <summary>
		/// 上传净重重
		/// </summary>
		[OptionAttribute("IsUploadRawWeight")]
		public bool IsUploadRawWeight { get => _IsUploadRawWeight; set => _IsUploadRawWeight = value; }

		/// <summary>
		/// Starts true. It is separate from DordadorUpLoadVideo.
		/// </summary>
		private bool _DordadorUpLoadPicture = true;
		/// <summary>
		/// DordadorUpLoadPicture
		/// </summary>
		[OptionAttribute("DordadorUpLoadPicture")]
		public bool DordadorUpLoadPicture { get => _DordadorUpLoadPicture; set => _DordadorUpLoadPicture = value; }

		/// <summary>
		/// Starts true. It is stored independently of the picture switch.
		/// </summary>
		private bool _DordadorUpLoadVideo = true;
		/// <summary>
		/// DordadorUpLoadVideo
		/// </summary>
		[OptionAttribute("DordadorUpLoadVideo")]
		public bool DordadorUpLoadVideo { get => _DordadorUpLoadVideo; set => _DordadorUpLoadVideo = value; }

		/// <summary>
		/// An int starting at 0. The class gives no list of types.
		/// </summary>
		private int _DordadorLoginParamType = 0;
		/// <summary>
		/// DordadorLoginParamType
		/// </summary>
		[OptionAttribute(null)]
		public int DordadorLoginParamType { get => _DordadorLoginParamType; set => _DordadorLoginParamType = value; }
		
		/// <summary>
		/// Starts empty. It is stored as given.
		/// </summary>
		private string _DordadorApiUploadWeight = String.Empty;
		/// <summary>
		///DordadorApiUploadWeight
		/// </summary>
		[OptionAttribute(null)]
		public string DordadorApiUploadWeight { get => _DordadorApiUploadWeight; set => _DordadorApiUploadWeight = value; }
		/// <summary>
		/// Starts empty. It is stored as given.
		/// </summary>
		private string _DordadorApiUploadImage = String.Empty;
		/// <summary>
		/// DordadorApiUploadImage
		/// </summary>
		[OptionAttribute(null)]
		public string DordadorApiUploadImage { get => _DordadorApiUploadImage; set => _DordadorApiUploadImage = value; }

		/// <summary>
		/// Starts false. DordadorFixedTokenString stays null until assigned.
		/// </summary>
		private bool _DordadorIsFixedToken = false;
		/// <summary>
		/// DordadorIsFixedToken
		/// </summary>
		[OptionAttribute(null)]
		public bool DordadorIsFixedToken { get => _DordadorIsFixedToken; set => _DordadorIsFixedToken = value; }

		/// <summary>
		/// Starts null. A caller that uses it while DordadorIsFixedToken is true still needs a null
		/// check.
		/// </summary>
		private string _DordadorFixedTokenString = null;
		/// <summary>
		/// DordadorFixedTokenString
		/// </summary>
		[OptionAttribute(null)]
		public string DordadorFixedTokenString { get => _DordadorFixedTokenString; set => _DordadorFixedTokenString = value; }
		
		/// <summary>
		/// Defaults to 1800; the unit is not stated here.
		/// </summary>
		private int _TokenExpires = 1800;
		/// <summary>
		///TokenExpires
		/// </summary>
		[OptionAttribute(null)]
		public int TokenExpires
		{
			get => _TokenExpires;
			set => _TokenExpires = value;
		}

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsCloudHeartEnabled = false;
		/// <summary>
		/// IsCloudHeartEnabled
		/// </summary>
		[OptionAttribute("IsCloudHeartEnabled")]
		public bool IsCloudHeartEnabled { get => _IsCloudHeartEnabled; set => _IsCloudHeartEnabled = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name, as with the other download
		/// switches below.
		/// </summary>
		private bool _DownloadCustomerGoodsPrice = false;
		/// <summary>
		/// IsDownloadCustomerGoodsPrice
		/// </summary>
		[OptionAttribute("IsDownloadCustomerGoodsPrice")]
		public bool DownloadCustomerGoodsPrice { get => _DownloadCustomerGoodsPrice; set => _DownloadCustomerGoodsPrice = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _DownloadConsignerPrice = false;
		/// <summary>
		/// IsDownloadConsignerPrice
		/// </summary>
		[OptionAttribute("IsDownloadConsignerPrice")]
		public bool DownloadConsignerPrice { get => _DownloadConsignerPrice; set => _DownloadConsignerPrice = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _DownloadCarNumbers = false;
		/// <summary>
		/// IsDownloadCarNumbers
		/// </summary>
		[OptionAttribute("IsDownloadCarNumbers")]
		public bool DownloadCarNumbers { get => _DownloadCarNumbers; set => _DownloadCarNumbers = value; }

		/// <summary>
		/// Starts false. It is separate from DownloadRechargeRecordSingle.
		/// </summary>
		private bool _DownloadRechargeRecord = false;
		/// <summary>
		/// IsDownloadRechargeRecord
		/// </summary>
		[OptionAttribute("IsDownloadRechargeRecord")]
		public bool DownloadRechargeRecord { get => _DownloadRechargeRecord; set => _DownloadRechargeRecord = value; }

		/// <summary>
		/// Starts false. It is stored independently of DownloadRechargeRecord.
		/// </summary>
		private bool _DownloadRechargeRecordSingle = false;
		/// <summary>
		/// IsDownloadRechargeRecordSingle
		/// </summary>
		[OptionAttribute("IsDownloadRechargeRecordSingle")]
		public bool DownloadRechargeRecordSingle { get => _DownloadRechargeRecordSingle; set => _DownloadRechargeRecordSingle = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _DownloadGoods = false;
		/// <summary>
		/// IsDownloadGoods
		/// </summary>
		[OptionAttribute("IsDownloadGoods")]
		public bool DownloadGoods { get => _DownloadGoods; set => _DownloadGoods = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _DownloadDriverInfo = false;
		/// <summary>
		/// is download driver info
		/// </summary>
		[OptionAttribute("IsDownloadDriverInfo")]
		public bool DownloadDriverInfo { get => _DownloadDriverInfo; set => _DownloadDriverInfo = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _DownloadQRCode = false;
		/// <summary>
		/// IsQrCode
		/// </summary>
		[OptionAttribute("IsQrCode")]
		public bool DownloadQRCode { get => _DownloadQRCode; set => _DownloadQRCode = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _DownloadCarPlan = false;
		/// <summary>
		/// IsCarPlan
		/// </summary>
		[OptionAttribute("IsCarPlan")]
		public bool DownloadCarPlan { get => _DownloadCarPlan; set => _DownloadCarPlan = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _DownloadConsigner = false;
		/// <summary>
		/// IsConsigner
		/// </summary>
		[OptionAttribute("IsConsigner")]
		public bool DownloadConsigner { get => _DownloadConsigner; set => _DownloadConsigner = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _DownloadConsignee = false;
		/// <summary>
		/// IsConsignee
		/// </summary>
		[OptionAttribute("IsConsignee")]
		public bool DownloadConsignee { get => _DownloadConsignee; set => _DownloadConsignee = value; }
		
		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _DownloadConsigneeDeduction = false;
		/// <summary>
		///IsConsigneeDeduction
		/// </summary>
		[OptionAttribute("IsConsigneeDeduction")]
		public bool DownloadConsigneeDeduction { get => _DownloadConsigneeDeduction; set => _DownloadConsigneeDeduction = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _DownLoadOrder = false;
		/// <summary>
		/// IsDownLoadOrderData
		/// </summary>
		[OptionAttribute("IsDownLoadOrderData")]
		public bool DownLoadOrder { get => _DownLoadOrder; set => _DownLoadOrder = value; }
		
		/// <summary>
		/// Starts false. DownloadUIConfigUrl keeps its value either way.
		/// </summary>
		private bool _DownloadUIConfig = false;
		/// <summary>
		/// IsDownloadUIConfig
		/// </summary>
		[OptionAttribute("IsDownloadUIConfig")]
		public bool DownloadUIConfig { get => _DownloadUIConfig; set => _DownloadUIConfig = value; }
		
		/// <summary>
		/// Starts empty. It is stored as given.
		/// </summary>
		private string _DownloadUIConfigUrl = "";
		/// <summary>
		///DownloadUIConfigUrl
		/// </summary>
		[OptionAttribute("DownloadUIConfigUrl")]
		public string DownloadUIConfigUrl { get => _DownloadUIConfigUrl; set => _DownloadUIConfigUrl = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _BlacklistEnable = false;
		/// <summary>
		///Is_Black
		/// </summary>
		[OptionAttribute("BlacklistEnable")]
		public bool BlacklistEnable
		{
			get => _BlacklistEnable;
			set => _BlacklistEnable = value;
		}
		  
		/// <summary>
		/// Starts as String.Empty while WhitelistTable starts null, so the two table settings need
		/// different empty checks.
		/// </summary>
		private string _BlacklistTable = String.Empty;
		/// <summary>
		///Black
		/// </summary>
		[OptionAttribute("BlacklistTable")]
		public string BlacklistTable
		{
			get => _BlacklistTable;
			set => _BlacklistTable = value;
		}
		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _WhitelistEnable = false;
		/// <summary>
		///IsWhiteList
		/// </summary>
		[OptionAttribute("IsWhiteList")]
		public bool WhitelistEnable
		{
			get => _WhitelistEnable;
			set => _WhitelistEnable = value;
		}
		/// <summary>
		/// Starts null. The key text differs in casing from the property name.
		/// </summary>
		private string _WhitelistTable = null;
		/// <summary>
		/// WhiteList
		/// </summary>
		[OptionAttribute("WhiteListTable")]
		public string WhitelistTable
		{
			get => _WhitelistTable;
			set => _WhitelistTable = value;
		}

		/// <summary>
		/// Starts empty. The key is all lower case.
		/// </summary>
		private string _StationName = "";
		/// <summary>
		///StationName
		/// </summary>
		[OptionAttribute("stationname")]
		public string StationName
		{
			get => _StationName;
			set => _StationName = value;
		}
		/// <summary>
		/// Starts empty. The field, property and key all use the lower-case name.
		/// </summary>
		private string _stationid = "";
		/// <summary>
		/// Stationid
		/// </summary>
		[OptionAttribute("stationid")]
		public string stationid
		{
			get => _stationid;
			set => _stationid = value;
		}
		/// <summary>
		/// Starts empty. The key matches the property name.
		/// </summary>
		private string _StationSite = "";
		/// <summary>
		///StationSite
		/// </summary>
		[OptionAttribute("StationSite")]
		public string StationSite
		{
			get => _StationSite;
			set => _StationSite = value;
		}
		/// <summary>
		/// Starts as String.Empty. It is stored as text.
		/// </summary>
		private string _LaneNum = String.Empty;
		/// <summary>
		///LaneNum
		/// </summary>
		[OptionAttribute("LaneNum")]
		public string LaneNum
		{
			get => _LaneNum;
			set => _LaneNum = value;
		}
		/// <summary>
		/// Starts as String.Empty. It is stored as text.
		/// </summary>
		private string _LaneVariety = String.Empty;
		/// <summary>
		/// LaneVariety
		/// </summary>
		[OptionAttribute("LaneVariety")]
		public string LaneVariety
		{
			get => _LaneVariety;
			set => _LaneVariety = value;
		}

		/// <summary>
		/// Starts false. OverloadLimitPercent keeps its value either way.
		/// </summary>
		private bool _OverloadLimit = false;
		/// <summary>
		/// OverloadLimit
		/// </summary>
		[OptionAttribute("OverloadLimit")]
		public bool OverloadLimit
		{
			get => _OverloadLimit;
			set => _OverloadLimit = value;
		}
		/// <summary>
		/// A float starting at 0. The key text differs from the property name.
		/// </summary>
		private float _OverloadLimitPercent = 0;
		/// <summary>
		/// OverloadPercent
		/// </summary>
		[OptionAttribute("OverloadPercent")]
		public float OverloadLimitPercent
		{
			get => _OverloadLimitPercent;
			set => _OverloadLimitPercent = value;
		}

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsSavePicVideo2Gdzc = false;
		/// <summary>
		/// IsSavePicVideo2Gdzc
		/// </summary>
		[OptionAttribute("IsSavePicVideo2Gdzc")]
		public bool IsSavePicVideo2Gdzc { get => _IsSavePicVideo2Gdzc; set => _IsSavePicVideo2Gdzc = value; }

		/// <summary>
		/// Starts empty. It is separate from CloudUploadPlatform.
		/// </summary>
		private string _CzUploadPlatform = "";
		///	<summary>
		///  CzUploadPlatform
		///	</summary>
		[OptionAttribute("CzUploadPlatform")]
		public string CzUploadPlatform { get => _CzUploadPlatform; set => _CzUploadPlatform = value; }

		/// <summary>
		/// Starts null. The field name differs from the property name.
		/// </summary>
		private string _ZCUploadUrl = null;
		/// <summary>
		/// CzUploadUrl
		/// </summary>
		[OptionAttribute("CzUploadUrl")]
		public string CzUploadUrl { get => _ZCUploadUrl; set => _ZCUploadUrl = value; }

		/// <summary>
		/// Starts null. The key text differs from the property name.
		/// </summary>
		private string _ZCAuthorizeId = null;
		/// <summary>
		/// AuthorizeId
		/// </summary>
		[OptionAttribute("AuthorizeId")]
		public string ZCAuthorizeId {get=>_ZCAuthorizeId;set=>_ZCAuthorizeId=value; }

		/// <summary>
		/// Starts null. The key matches the property name.
		/// </summary>
		private string _RALVOLIN_AuthorizeId = null;
		/// <summary>
		/// RALVOLIN_AuthorizeId
		/// </summary>
		[OptionAttribute("RALVOLIN_AuthorizeId")]
		public string RALVOLIN_AuthorizeId { get => _RALVOLIN_AuthorizeId; set => _RALVOLIN_AuthorizeId = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _CzUploadUrlFile = null;
		/// <summary>
		///  CzUploadUrlFile
		/// </summary>
		[OptionAttribute("CzUploadUrlFile")]
		public string CzUploadUrlFile { get => _CzUploadUrlFile; set => _CzUploadUrlFile = value; }

		/// <summary>
		/// Starts null. The field name begins lower case.
		/// </summary>
		private string _fileUploadUrl = null;
		/// <summary>
		/// 文件上传URL
		/// </summary>
		[OptionAttribute("FileUploadUrl")]
		public string FileUploadUrl { get => _fileUploadUrl; set => _fileUploadUrl = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _fileUploadMode = null;
		/// <summary>
		/// 文件上传地址模式
		/// </summary>
		[OptionAttribute("FileUploadMode")]
		public string FileUploadMode { get => _fileUploadMode; set => _fileUploadMode = value; }

		/// <summary>
		/// Starts null. The field name is all lower case.
		/// </summary>
		private string _weighingurl = null;
		/// <summary>
		///  WeighingUrl
		/// </summary>
		[OptionAttribute("WeighingUrl")]
		public string WeighingUrl
		{
			get => _weighingurl;
			set => _weighingurl = value;
		}

		/// <summary>
		/// Starts null. The field name differs from the property name.
		/// </summary>
		private string _mouthnurl = null;
		/// <summary>
		///  OutVehicleUrl
		/// </summary>
		[OptionAttribute("OutVehicleUrl")]
		public string OutVehicleUrl
		{
			get => _mouthnurl;
			set => _mouthnurl = value;
		}

		/// <summary>
		/// Starts null. It is separate from ZhuhaiSendHeartbeatUrl.
		/// </summary>
		private string _SendHeartbeatUrl = null;
		/// <summary>
		/// SendHeartbeatUrl
		/// </summary>
		[OptionAttribute("SendHeartbeatUrl")]
		public string SendHeartbeatUrl { get => _SendHeartbeatUrl; set => _SendHeartbeatUrl = value; }

		/// <summary>
		/// Starts null. The key text starts lower case.
		/// </summary>
		private string _uploadUserName = null;
		/// <summary>
		///uploadUserName
		/// </summary>
		[OptionAttribute("uploadUserName")]
		
		public string UploadUserName
		{
			get => _uploadUserName;
			set => _uploadUserName = value;
		}

		/// <summary>
		/// Starts null. It is held as given in memory.
		/// </summary>
		private string _uploadPassWord = null;
		/// <summary>
		/// uploadPassWord
		/// </summary>
		[OptionAttribute("uploadPassWord")]
		public string UploadPassWord { get => _uploadPassWord; set => _uploadPassWord = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _CzUploadLocalPicUrl = null;
		/// <summary>
		///  CzUploadLocalPicUrl
		/// </summary>
		[OptionAttribute("CzUploadLocalPicUrl")]
		public string CzUploadLocalPicUrl { get => _CzUploadLocalPicUrl; set => _CzUploadLocalPicUrl = value; }

		/// <summary>
		/// Defaults to 2; the unit is not stated here.
		/// </summary>
		private int _ZcReqTimeout = 2;
		/// <summary>
		/// ZcReqTimeout
		/// </summary>
		[OptionAttribute("ZcReqTimeout")]
		public int ZcReqTimeout
		{
			get => _ZcReqTimeout;
			set => _ZcReqTimeout = value;
		}

		/// <summary>
		/// A fixed default of 145 that applies until a saved value exists.
		/// </summary>
		private int _ZcMaoMingDwId = 145;
		/// <summary>
		/// The key text matches the property name.
		/// </summary>
		[OptionAttribute("ZcMaoMingDwId")]
		public int ZcMaoMingDwId { get => _ZcMaoMingDwId; set => _ZcMaoMingDwId = value; }

		/// <summary>
		/// Defaults to "text/plain", a MIME type. The setter accepts any string.
		/// </summary>
		private string _PostContentType = "text/plain";
		/// <summary>
		/// PostContentType
		/// </summary>
		[OptionAttribute("PostContentType")]
		public string PostContentType { get => _PostContentType; set => _PostContentType = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _IsUpLoadData = false;
		/// <summary>
		/// UpLoadData
		/// </summary>
		[OptionAttribute("UpLoadData")]
		public bool IsUpLoadData
		{
			get => _IsUpLoadData;
			set => _IsUpLoadData = value;
		}
		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _IsUpLoadPicture = false;
		/// <summary>
		///  UploadPicture
		/// </summary>
		[OptionAttribute("UploadPicture")]
		public bool IsUpLoadPicture
		{
			get => _IsUpLoadPicture;
			set => _IsUpLoadPicture = value;
		}
		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _IsUpLoadVideo = false;
		/// <summary>
		///  UploadVideo
		/// </summary>
		[OptionAttribute("UploadVideo")]
		public bool IsUpLoadVideo
		{
			get => _IsUpLoadVideo;
			set => _IsUpLoadVideo = value;
		}
		/// <summary>
		/// Defaults to 30. It is not checked against FailReUpLoadTime.
		/// </summary>
		private int _ReUpLoadTime = 30;
		/// <summary>
		///  ReUpLoadTime
		/// </summary>
		[OptionAttribute("ReUpLoadTime")]
		public int ReUpLoadTime
		{
			get => _ReUpLoadTime;
			set => _ReUpLoadTime = value;
		}
		/// <summary>
		/// Defaults to 180. It can be set below ReUpLoadTime, because no setter compares the two.
		/// </summary>
		private int _FailReUpLoadTime = 180;
		/// <summary>
		/// FailReUpLoadTime
		/// </summary>
		[OptionAttribute("FailReUpLoadTime")]
		public int FailReUpLoadTime
		{
			get => _FailReUpLoadTime;
			set => _FailReUpLoadTime = value;
		}
		

		/// <summary>
		/// Starts null. The key matches the property name.
		/// </summary>
		private string _PrefixCode = null;
		/// <summary>
		/// 运输单前缀
		/// </summary>
		[OptionAttribute("PrefixCode")]
		public string PrefixCode
		{
			get => _PrefixCode;
			set => _PrefixCode = value;
		}
		/// <summary>
		/// Starts false. The GDZC network fields below keep their values whatever this holds.
		/// </summary>
		private bool _GDZCVideoEnabled = false;
		/// <summary>
		/// GDZCVideoEnabled
		/// </summary>
		[OptionAttribute("GDZCVideoEnabled")]
		public bool GDZCVideoEnabled
		{
			get => _GDZCVideoEnabled;
			set => _GDZCVideoEnabled = value;
		}
		/// <summary>
		/// Starts null. The field name begins lower case.
		/// </summary>
		private string _gdzcVideoNetIp = null;
		/// <summary>
		///  GDZCVideoNetIP
		/// </summary>
		[OptionAttribute("GDZCVideoNetIP")]
		public string GDZCVideoNetIP
		{
			get => _gdzcVideoNetIp;
			set => _gdzcVideoNetIp = value;
		}
		/// <summary>
		/// An int starting at 0. No port range check is made.
		/// </summary>
		private int _gdzcVideoNetPort = 0;

		/// <summary>
		/// GDZCVideoNetPort
		/// </summary>
		[OptionAttribute("GDZCVideoNetPort")]
		public int GDZCVideoNetPort
		{
			get => _gdzcVideoNetPort;
			set => _gdzcVideoNetPort = value;
		}

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _gdzcVideoPointNo = null;
		/// <summary>
		/// GDZCVideoPointNo
		/// </summary>
		[OptionAttribute("GDZCVideoPointNo")]
		public string GDZCVideoPointNo
		{
			get => _gdzcVideoPointNo;
			set => _gdzcVideoPointNo = value;
		}
		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _gdzcVideoCardNo = null;
		/// <summary>
		/// GDZCVideoCardNo
		/// </summary>
		[OptionAttribute("GDZCVideoCardNo")]
		public string GDZCVideoCardNo
		{
			get => _gdzcVideoCardNo;
			set => _gdzcVideoCardNo = value;
		}
		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _gdzcVideoAuthId = null;
		/// <summary>
		/// GDZCVideoAuthId
		/// </summary>
		[OptionAttribute("GDZCVideoAuthId")]
		public string GDZCVideoAuthId
		{
			get => _gdzcVideoAuthId;
			set => _gdzcVideoAuthId = value;
		}

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _GDZCCameraIP = null;
		/// <summary>
		/// GDZCCameraIP
		/// </summary>
		[OptionAttribute("GDZCCameraIP")]
		public string GDZCCameraIP {get=>_GDZCCameraIP;set=>_GDZCCameraIP=value; }

		/// <summary>
		/// An int starting at 0. No port range check is made.
		/// </summary>
		private int _GDZCCameraPort = 0;
		/// <summary>
		/// GDZCCameraPort
		/// </summary>
		[OptionAttribute("GDZCCameraPort")]
		public int GDZCCameraPort { get => _GDZCCameraPort; set => _GDZCCameraPort = value; }
		/// <summary>
		/// Starts null. The field name differs from the property name.
		/// </summary>
		private string _cameraUserName = null;
		/// <summary>
		/// GDZCCameraLoginId
		/// </summary>
		[OptionAttribute("GDZCCameraLoginId")]
		public string GDZCCameraLoginId
		{
			get => _cameraUserName;
			set => _cameraUserName = value;
		}
		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _cameraPwd = null;
		/// <summary>
		/// CameraPwd
		/// </summary>
		[OptionAttribute("CameraPwd")]
		public string CameraPwd
		{
			get => _cameraPwd;
			set => _cameraPwd = value;
		}
		/// <summary>
		/// An int starting at 0. Negative values are accepted.
		/// </summary>
		private int _cameraChannel = 0;
		/// <summary>
		/// CameraChannel
		/// </summary>
		[OptionAttribute("CameraChannel")]
		public int CameraChannel
		{
			get => _cameraChannel;
			set => _cameraChannel = value;
		}
		/// <summary>
		/// Starts null. It is separate from VideoFileApi.
		/// </summary>
		private string _VideoUploadUrl = null;
		/// <summary>
		/// VideoUploadUrl
		/// </summary>
		[OptionAttribute("VideoUploadUrl")]
		public string VideoUploadUrl { get => _VideoUploadUrl; set => _VideoUploadUrl = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _SaveWeighingScreen = false;
		[OptionAttribute("SaveWeighingScreen")]
		public bool SaveWeighingScreen { get => _SaveWeighingScreen; set => _SaveWeighingScreen = value; }

		/// <summary>
		/// Starts false. VideoOverlayText keeps its value either way.
		/// </summary>
		private bool _EnableVideoWaterMark = false;
		[OptionAttribute("EnableVideoWaterMark")]
		public bool EnableVideoWaterMark {get=>_EnableVideoWaterMark;set=> _EnableVideoWaterMark=value; }

		/// <summary>
		/// Starts empty. The key text differs from the property name.
		/// </summary>
		private string _OverlayText = "";
		/// <summary>
		/// OverlayTxt
		/// </summary>
		[OptionAttribute("OverlayTxt")]
		public string OverlayText { get => _OverlayText; set => _OverlayText = value; }

		/// <summary>
		/// Starts empty. No font lookup is made here.
		/// </summary>
		private string _OverlayFontName = "";
		/// <summary>
		/// OverlayFontName
		/// </summary>
		[OptionAttribute("OverlayFontName")]
		public string OverlayFontName { get => _OverlayFontName; set => _OverlayFontName = value; }

		/// <summary>
		/// A float defaulting to 20. No size check is made.
		/// </summary>
		private float _OverlayFontSize = 20;
		/// <summary>
		/// OverlayFontSize
		/// </summary>
		[OptionAttribute("OverlayFontSize")]
		public float OverlayFontSize { get => _OverlayFontSize; set => _OverlayFontSize = value; }

		/// <summary>
		/// Defaults to red as an ARGB int, like ColorUndone. Color.FromArgb turns it back into a
		/// color.
		/// </summary>
		private int _OverlayFontColor = Color.Red.ToArgb();
		/// <summary>
		///  OverlayColor
		/// </summary>
		[OptionAttribute("OverlayColor")]
		public int OverlayFontColor { get => _OverlayFontColor; set => _OverlayFontColor = value; }

		/// <summary>
		/// Starts empty. It is separate from OverlayText.
		/// </summary>
		private string _VideoOverlayText = "";
		[OptionAttribute("VideoOverlayTxt")]
		public string VideoOverlayText { get => _VideoOverlayText; set => _VideoOverlayText = value; }

		/// <summary>
		/// The path strings from here start empty, not null, and are stored as given.
		/// </summary>
		private string _PicturePath = "";
		/// <summary>
		///PicturePath
		/// </summary>
		[OptionAttribute("PicturePath")]
		public string PicturePath { get => _PicturePath; set => _PicturePath = value; }

		/// <summary>
		/// Starts empty. It is stored as given.
		/// </summary>
		private string _GateLogPictureDir = "";
		/// <summary>
		/// GateLogPictureDir
		/// </summary>
		[OptionAttribute("GateLogPictureDir")]
		public string GateLogPictureDir { get => _GateLogPictureDir; set => _GateLogPictureDir = value; }

		/// <summary>
		/// Starts empty. It is stored as given.
		/// </summary>
		private string _VideoPath = "";
		/// <summary>
		/// VideoPath
		/// </summary>
		[OptionAttribute("VideoPath")]
		public string VideoPath { get => _VideoPath; set => _VideoPath = value; }

		/// <summary>
		/// Starts empty. It is stored as given.
		/// </summary>
		private string _PicturePath_gates = "";
		/// <summary>
		/// PicturePath_gates
		/// </summary>
		[OptionAttribute("PicturePath_gates")]
		public string PicturePath_gates
		{
			get => _PicturePath_gates;
			set => _PicturePath_gates = value;
		}
		/// <summary>
		/// Starts empty. The attribute gets null.
		/// </summary>
		private string _TaoyiDir = "";
		/// <summary>
		/// TaoyiDir
		/// </summary>
		[OptionAttribute(null)]
		public string TaoyiDir { get => _TaoyiDir; set => _TaoyiDir = value; }
		
		/// <summary>
		/// Starts empty. It is stored as given.
		/// </summary>
		private string _PicturePath_taoyi = "";
		/// <summary>
		/// PicturePath_taoyi
		/// </summary>
		[OptionAttribute("PicturePath_taoyi")]
		public string PicturePath_taoyi { get => _PicturePath_taoyi; set => _PicturePath_taoyi = value; }

		/// <summary>
		/// Starts empty. It is stored as given.
		/// </summary>
		private string _VideoPath_taoyi = "";
		/// <summary>
		///VideoPath_taoyi
		/// </summary>
		[OptionAttribute("VideoPath_taoyi")]
		public string VideoPath_taoyi {
			get => _VideoPath_taoyi;
			set => _VideoPath_taoyi = value; }

		/// <summary>
		/// Starts empty. It is stored as given.
		/// </summary>
		private string _EFPicturePath = "";
		/// <summary>
		/// EFPicturePath
		/// </summary>
		[OptionAttribute("EFPicturePath")]
		public string EFPicturePath { get => _EFPicturePath; set => _EFPicturePath = value; }

		/// <summary>
		/// Starts empty. It is stored as given.
		/// </summary>
		private string _EFVideoPath = "";
		/// <summary>
		/// EFVideoPath
		/// </summary>
		[OptionAttribute("EFVideoPath")]
		public string EFVideoPath
		{
			get => _EFVideoPath;
			set => _EFVideoPath = value;
		}

		/// <summary>
		/// Starts false. VideoRetentionDays keeps its default of 30 either way.
		/// </summary>
		private bool _AutoDeleteExpiredVideo = false;
		/// <summary>
		/// AutoDeleteExpiredVideo
		/// </summary>
		[OptionAttribute("AutoDeleteExpiredVideo")]
		public bool AutoDeleteExpiredVideo
		{
			get => _AutoDeleteExpiredVideo;
			set => _AutoDeleteExpiredVideo = value;
		}
		/// <summary>
		/// Defaults to 30. Zero and negative values are accepted.
		/// </summary>
		private int _VideoRetentionDays = 30;
		/// <summary>
		///VideoRetentionDays
		/// </summary>
		[OptionAttribute("VideoRetentionDays")]
		public int VideoRetentionDays
		{
			get => _VideoRetentionDays;
			set => _VideoRetentionDays = value;
		}
		/// <summary>
		/// Kept as a time-of-day string; whoever reads it must parse it.
		/// </summary>
		private string _VideoCleanupTime = "03:00:00";
		/// <summary>
		/// VideoCleanupTime
		/// </summary>
		[OptionAttribute("VideoCleanupTime")]
		public string VideoCleanupTime
		{
			get => _VideoCleanupTime;
			set => _VideoCleanupTime = value;
		}
		 
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _SaveYZTable = false;
		/// <summary>
		/// SaveYZTable
		/// </summary>
		[OptionAttribute("SaveYZTable")]
		public bool SaveYZTable { get => _SaveYZTable; set => _SaveYZTable = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsDeleteTempCard = false;
		/// <summary>
		/// IsDeleteTempCard
		/// </summary>
		[OptionAttribute("IsDeleteTempCard")]
		public bool IsDeleteTempCard { get => _IsDeleteTempCard; set => _IsDeleteTempCard = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsDeleteCarPlan = false;
		/// <summary>
		/// IsDeleteCarPlan
		/// </summary>
		[OptionAttribute("IsDeleteCarPlan")]
		public bool IsDeleteCarPlan { get => _IsDeleteCarPlan; set => _IsDeleteCarPlan = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _CarFileEnable = false;
		/// <summary>
		/// IsStartCardManage
		/// </summary>
		[OptionAttribute("IsStartCardManage")]
		public bool CarFileEnable { get => _CarFileEnable; set => _CarFileEnable = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _SaveTareToCarFile = false;
		/// <summary>
		/// IsResetTareWeight
		/// </summary>
		[OptionAttribute("IsResetTareWeight")]
		public bool SaveTareToCarFile { get => _SaveTareToCarFile; set => _SaveTareToCarFile = value; }

		/// <summary>
		/// Starts false. It is separate from SaveTareToCarFile.
		/// </summary>
		private bool _SaveAxleToCarFile = false;
		/// <summary>
		/// SaveAxleToCarFile
		/// </summary>
		[OptionAttribute("SaveAxleToCarFile")]
		public bool SaveAxleToCarFile { get => _SaveAxleToCarFile; set => _SaveAxleToCarFile = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _SaveToCarFile = false;
		/// <summary>
		/// SaveToCarFile
		/// </summary>
		[OptionAttribute("SaveToCarFile")]
		public bool SaveToCarFile { get => _SaveToCarFile; set => _SaveToCarFile = value; }



		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _NotCarFileToWarning = false;
		/// <summary>
		/// NotCarFileToWarning
		/// </summary>
		[OptionAttribute("NotCarFileToWarning")]
		public bool NotCarFileToWarning { get => _NotCarFileToWarning; set => _NotCarFileToWarning = value; }


		/// <summary>
		/// Starts false. It is separate from StandardMergeWPC.
		/// </summary>
		private bool _StandardMerge = false;
		/// <summary>
		/// StandardMerge
		/// </summary>
		[OptionAttribute("StandardMerge")]
		public bool StandardMerge { get => _StandardMerge; set => _StandardMerge = value; }
		
		/// <summary>
		/// Starts false. It is stored independently of StandardMerge.
		/// </summary>
		private bool _StandardMergeWPC = false;
		/// <summary>
		/// StandardMergeWPC
		/// </summary>
		[OptionAttribute("StandardMergeWPC")]
		public bool StandardMergeWPC { get => _StandardMergeWPC; set => _StandardMergeWPC = value; }
		
		/// <summary>
		/// Starts false. MatchingLastRecordTime keeps its value either way.
		/// </summary>
		private bool _matchingLastRecord = false;
		/// <summary>
		/// IsmatchingLastRecord
		/// </summary>
		[OptionAttribute("IsmatchingLastRecord")]
		public bool IsMatchingLastRecord
		{
			get => _matchingLastRecord;
			set => _matchingLastRecord = value;
		}
		/// <summary>
		/// An int starting at 0. The key text differs from the property name.
		/// </summary>
		private int _MatchingLastRecordTime = 0;
		/// <summary>
		/// IsmatchingLastRecordTime
		/// </summary>
		[OptionAttribute("IsmatchingLastRecordTime")]
		public int MatchingLastRecordTime
		{
			get => _MatchingLastRecordTime;
			set => _MatchingLastRecordTime = value;
		}
		
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsInOut = false;
		/// <summary>
		/// IsInOut
		/// </summary>
		[OptionAttribute("IsInOut")]
		public bool IsInOut { get => _IsInOut; set => _IsInOut = value; }

		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _AutoLockScreen = false;
		/// <summary>
		/// 屏幕锁定
		/// </summary>
		[OptionAttribute("ISLock")]
		public bool ScreenLock {get=>_AutoLockScreen;set=> _AutoLockScreen=value; }
		
		/// <summary>
		/// The existing comment relates the unit to minutes; the default is 100.
		/// </summary>
		private int _AutoLockTime = 100;
		/// <summary>
		/// 自动锁定时间   1分钟为100*600
		/// </summary>
		[OptionAttribute("LockTimesWaiting")]
		public int AutoLockTime
		{
			get => _AutoLockTime;
			set => _AutoLockTime = value;
		}

		/// <summary>
		/// Defaults to 1. No range check is made.
		/// </summary>
		private int _LockImageIndex = 1;
		/// <summary>
		/// 锁定背景图片
		/// </summary>
		[OptionAttribute("LockImageIndex")]
		public int LockImageIndex {get=>_LockImageIndex;set=> _LockImageIndex=value; }



		/// <summary>
		/// Starts false. The field name begins lower case.
		/// </summary>
		private bool _drawCameraRecgizeArea = false;
		/// <summary>
		/// DrawCameraRecgizeArea
		/// </summary>
		[OptionAttribute("DrawCameraRecgizeArea")]
		public bool DrawCameraRecgizeArea {get=>_drawCameraRecgizeArea;set=>_drawCameraRecgizeArea=value;}

		/// <summary>
		/// Starts false. PlateFormat below is a separate string.
		/// </summary>
		private bool _FilterCarNumber = false;
		/// <summary>
		/// FilterCarNumber
		/// </summary>
		[OptionAttribute("FilterCarNumber")]
		public bool FilterCarNumber {get=> _FilterCarNumber;set=> _FilterCarNumber=value;}

		/// <summary>
		/// Starts as string.Empty. No pattern check is made here.
		/// </summary>
		private string _PlateFormat = string.Empty;
		/// <summary>
		/// PlateFormat
		/// </summary>
		[OptionAttribute("PlateFormat")]
		public string PlateFormat
		{
			get => _PlateFormat;
			set => _PlateFormat = value;
		}

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _NotClearTextOnPlate = false;
		/// <summary>
		/// NotClearTextOnPlate
		/// </summary>
		[OptionAttribute("NotClearTextOnPlate")]
		public bool NotClearTextOnPlate
		{
			get => _NotClearTextOnPlate;
			set => _NotClearTextOnPlate = value;
		}

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _IsTaoyiEnabled = false;
		/// <summary>
		/// IsSetNoNumber
		/// </summary>
		[OptionAttribute("IsSetNoNumber")]
		public bool IsTaoyiEnabled
		{
			get => _IsTaoyiEnabled;
			set => _IsTaoyiEnabled = value;
		}
		
		/// <summary>
		/// Defaults to 1. It is stored as an int with no bounds.
		/// </summary>
		private int _TaoyiSeconds = 1;
		/// <summary>
		/// TaoyiSeconds
		/// </summary>
		[OptionAttribute("TaoyiSeconds")]
		public int TaoyiSeconds {get=>_TaoyiSeconds;set=> _TaoyiSeconds=value; }

		/// <summary>
		/// Starts true, unlike IsTaoyiEnabled, so by default the two disagree.
		/// </summary>
		private bool _TaoyiRecordEnabled = true;
		/// <summary>
		/// 逃逸记录
		/// </summary>
		[OptionAttribute("TaoyiRecordEnabled")]
		public bool TaoyiRecordEnabled {get=> _TaoyiRecordEnabled;set=> _TaoyiRecordEnabled=value; }

		/// <summary>
		/// Starts false. It can be true together with MatchTwoWrongNum, because neither setter
		/// clears the other.
		/// </summary>
		private bool _MatchOneWrongNum = false;
		/// <summary>
		/// IsMathCarNoOneWorng
		/// </summary>
		[OptionAttribute("IsMathCarNoOneWorng")]
		public bool MatchOneWrongNum
		{
			get => _MatchOneWrongNum;
			set => _MatchOneWrongNum = value;
		}
		/// <summary>
		/// Starts false. It is stored independently of MatchOneWrongNum.
		/// </summary>
		private bool _MatchTwoWrongNum = false;
		/// <summary>
		/// IsMathCarNoTwoWorng
		/// </summary>
		[OptionAttribute("IsMathCarNoTwoWorng")]
		public bool MatchTwoWrongNum
		{
			get => _MatchTwoWrongNum;
			set => _MatchTwoWrongNum = value;
		}
		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _gencrdaftsig = false;
		/// <summary>
		/// IsGetCardWithSignal
		/// </summary>
		[OptionAttribute("IsGetCardWithSignal")]
		public bool ReadCardOnSignal
		{
			get=>_gencrdaftsig;
			set=>_gencrdaftsig=value;
		}

		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _isRepeatcarnum = false;
		/// <summary>
		/// IsReSetPlate
		/// </summary>
		[OptionAttribute("IsReSetPlate")]
		public bool IsReSetPlate {get=>_isRepeatcarnum;set=>_isRepeatcarnum=value;}



		/// <summary>
		/// Starts false. It has an explicit key but no summary.
		/// </summary>
		private bool _IsOverloadManualCheck = false;
		[OptionAttribute("IsOverloadManualCheck")]
		public bool IsOverloadManualCheck { get => _IsOverloadManualCheck; set => _IsOverloadManualCheck = value; }

		/// <summary>
		/// Starts false. The three whitelist restrictions below are separate fields.
		/// </summary>
		private bool _EnableAccessWhiteList = false;
		/// <summary>
		/// 是否使用出入白名单
		/// </summary>
		[OptionAttribute("EnableAccessWhiteList")]
		public bool EnableAccessWhiteList { get => _EnableAccessWhiteList; set => _EnableAccessWhiteList = value; }

		/// <summary>
		/// Starts false. It can be true together with RestrictWhitelistExit, since no setter
		/// compares them.
		/// </summary>
		private bool _RestrictWhitelistEntry = false;
		/// <summary>
		/// 白名单只能进站
		/// </summary>
		[OptionAttribute("RestrictWhitelistEntry")]
		public bool RestrictWhitelistEntry { get => _RestrictWhitelistEntry; set => _RestrictWhitelistEntry = value; }

		/// <summary>
		/// Starts false. It is stored independently of RestrictWhitelistEntry.
		/// </summary>
		private bool _RestrictWhitelistExit = false;
		/// <summary>
		/// 白名单只能出站
		/// </summary>
		[OptionAttribute("RestrictWhitelistExit")]
		public bool RestrictWhitelistExit { get => _RestrictWhitelistExit; set => _RestrictWhitelistExit = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _EnableWhitelistExpiry = false;
		/// <summary>
		/// 启用白名单有效期
		/// </summary>
		[OptionAttribute("EnableWhitelistExpiry")]
		public bool EnableWhitelistExpiry { get => _EnableWhitelistExpiry; set => _EnableWhitelistExpiry = value; }

		/// <summary>
		/// Starts false. It is separate from IsWritePriberaLog.
		/// </summary>
		private bool _IsWriteComLog = false;
		/// <summary>
		/// 写串口日志
		/// </summary>
		[OptionAttribute("IsWriteComLog")]
		public bool IsWriteComLog { get => _IsWriteComLog; set => _IsWriteComLog = value; }

		/// <summary>
		/// Starts false. It is separate from IsWritePriberaBase64Log.
		/// </summary>
		private bool _IsWritePriberaLog = false;
		/// <summary>
		/// 写云通日志
		/// </summary>
		[OptionAttribute("IsWritePriberaLog")]
		public bool IsWritePriberaLog { get => _IsWritePriberaLog; set => _IsWritePriberaLog = value; }


		/// <summary>
		/// Starts false. RemindingBalance keeps its default of 10000 either way.
		/// </summary>
		private bool _EnableBalanceReminder = false;
		/// <summary>
		///EnableBalanceReminder
		/// </summary>
		[OptionAttribute("EnableBalanceReminder")]
		public bool EnableBalanceReminder { get => _EnableBalanceReminder; set => _EnableBalanceReminder = value; } 
		
		/// <summary>
		/// A decimal defaulting to 10000. Negative values are accepted.
		/// </summary>
		private decimal _RemindingBalance = 10000;
		/// <summary>
		/// RemindingBalance
		/// </summary>
		[OptionAttribute("RemindingBalance")]
		public decimal RemindingBalance { get => _RemindingBalance; set => _RemindingBalance = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _NetworkFailureVoicePrompt = false;
		/// <summary>
		///NetworkFailureVoicePrompt
		/// </summary>
		[OptionAttribute("NetworkFailureVoicePrompt")]
		public bool NetworkFailureVoicePrompt {get=> _NetworkFailureVoicePrompt;set=> _NetworkFailureVoicePrompt=value; }



		/// <summary>
		///PaymentTimeout
		/// </summary>
		[OptionAttribute("PaymentTimeout")]
		public int PaymentTimeout { get => _PaymentTimeout; set => _PaymentTimeout = value; }
		/// <summary>
		/// The backing field sits below the property that uses it; the default of 240 still applies
		/// before Load.
		/// </summary>
		private int _PaymentTimeout = 240;

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _ManualWeighingNoNeedCarPlan = false;
		/// <summary>
		/// 手工过磅无需车辆计划
		/// </summary>
		[OptionAttribute("ManualWeighingRequireCarPlan")]
		public bool ManualWeighingNoNeedCarPlan {get=>_ManualWeighingNoNeedCarPlan;set=> _ManualWeighingNoNeedCarPlan=value; }

		/// <summary>
		/// Starts false. BackupWeighingMonth keeps its default of 2 either way.
		/// </summary>
		private bool _IsBackupWeighingData = false;
		/// <summary>
		/// IsBackupWeighingData
		/// </summary>
		[OptionAttribute("IsBackupWeighingData")]
		public bool IsBackupWeighingData {get=> _IsBackupWeighingData;set=> _IsBackupWeighingData=value; }

		/// <summary>
		/// Defaults to 2. Zero and negative values are accepted.
		/// </summary>
		private int _BackupWeighingMonth = 2;
		/// <summary>
		/// BackupWeighingMonth
		/// </summary>
		[OptionAttribute("BackupWeighingMonth")]
		public int BackupWeighingMonth {get=> _BackupWeighingMonth;set=> _BackupWeighingMonth=value; }



		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsCancelSplitLimit = false;
		/// <summary>
		/// IsCancelSplitLimit
		/// </summary>
		[OptionAttribute("IsCancelSplitLimit")]
		public bool IsCancelSplitLimit {get=>_IsCancelSplitLimit;set=>_IsCancelSplitLimit=value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _TheoreticalWeightSplit = false;
		/// <summary>
		/// TheoreticalWeightSplit
		/// </summary>
		[OptionAttribute("TheoreticalWeightSplit")]
		public bool TheoreticalWeightSplit {get=>_TheoreticalWeightSplit;set=>_TheoreticalWeightSplit=value; }

		/// <summary>
		/// Starts false. WeightExceptionValue keeps its default of 50 either way.
		/// </summary>
		private bool _WeightExceptionAlarm = false;
		/// <summary>
		/// WeightExceptionAlarm
		/// </summary>
		[OptionAttribute("WeightExceptionAlarm")]
		public bool WeightExceptionAlarm {get=>_WeightExceptionAlarm;set=>_WeightExceptionAlarm=value; }

		/// <summary>
		/// A decimal defaulting to 50. Negative values are accepted.
		/// </summary>
		private decimal _WeightExceptionValue = 50m;
		/// <summary>
		/// WeightExceptionValue
		/// </summary>
		[OptionAttribute("WeightExceptionValue")]
		public decimal WeightExceptionValue {get => _WeightExceptionValue;set=>_WeightExceptionValue=value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsRechangeDeduct = false;

		/// <summary>
		/// IsRechangeDeduct
		/// </summary>
		[OptionAttribute("IsRechangeDeduct")]
		public bool IsRechangeDeduct
		{
			get => _IsRechangeDeduct;
			set => _IsRechangeDeduct = value;
		}

		/// <summary>
		/// Starts false. The attribute gets null.
		/// </summary>
		private bool _IsSettleAfterSave = false;
		/// <summary>
		/// 保存时计算费用
		/// </summary>
		[OptionAttribute(null)]
		public bool IsSettleAfterSave { get => _IsSettleAfterSave; set => _IsSettleAfterSave = value; }


		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _InputRechartDeductAmount = false;
		/// <summary>
		///InputRechartDeductAmount
		/// </summary>
		[OptionAttribute("InputRechartDeductAmount")]
		public bool InputRechartDeductAmount {get=>_InputRechartDeductAmount;set=>_InputRechartDeductAmount=value; }

		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _payEnable = false;
		/// <summary>
		/// 启用自助缴费
		/// </summary>
		[OptionAttribute("PaymentEnabled")]
		public bool PaymentEnabled
		{
			get => _payEnable;
			set => _payEnable = value;
		}

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _Per_Pass_Pay = false;
		/// <summary>
		/// 每次缴费
		/// </summary>
		[OptionAttribute("Per_Pass_Pay")]
		public bool Per_Pass_Pay
		{
			get => _Per_Pass_Pay;
			set => _Per_Pass_Pay = value;
		}


		/// <summary>
		/// A decimal that defaults to 0.001.
		/// </summary>
		private decimal _PaymentPrice = 0.001m;
		/// <summary>
		/// 计费单价
		/// </summary>
		[OptionAttribute("PaymentPrice")]
		public decimal PaymentPrice
		{
			get => _PaymentPrice;
			set => _PaymentPrice = value;
		}
		/// <summary>
		/// Defaults to 5. It is not compared with PaymentPrice.
		/// </summary>
		private decimal _MinPaymentAmount = 5m;
		/// <summary>
		/// 最低支付金额
		/// </summary>
		[OptionAttribute("MinPaymentAmount")]
		public decimal MinPaymentAmount
		{
			get => _MinPaymentAmount;
			set => _MinPaymentAmount = value;
		}

		/// <summary>
		/// Starts null. It has an explicit key but no summary.
		/// </summary>
		private string _PaymentCode = null;
		[OptionAttribute("PaymentCode")]
		public string PaymentCode { get => _PaymentCode; set => _PaymentCode = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _PaymentDeviceId = null;
		/// <summary>
		/// 缴费设备ID
		/// </summary>
		[OptionAttribute("PaymentDeviceId")]
		public string PaymentDeviceId
		{
			get => _PaymentDeviceId;
			set => _PaymentDeviceId = value;
		}
		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _PaymentTerminalSN = null;

		[OptionAttribute("PaymentTerminalSN")]
		public string PaymentTerminalSN { get => _PaymentTerminalSN; set => _PaymentTerminalSN = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _PaymentTerminalName = null;
		/// <summary>
		/// PaymentTerminalName
		/// </summary>
		[OptionAttribute("PaymentTerminalName")]
		public string PaymentTerminalName { get => _PaymentTerminalName; set => _PaymentTerminalName = value; }
		
		/// <summary>
		/// Starts null. It is held as given in memory.
		/// </summary>
		private string _PaymentApiSecret = null;
		/// <summary>
		/// PaymentApiSecret
		/// </summary>
		[OptionAttribute("PaymentApiSecret")]
		public string PaymentApiSecret { get => _PaymentApiSecret; set => _PaymentApiSecret = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _PaymentApiSN = null;
		/// <summary>
		/// PaymentApiSN
		/// </summary>
		[OptionAttribute("PaymentApiSN")]
		public string PaymentApiSN { get => _PaymentApiSN; set => _PaymentApiSN = value; }

		/// <summary>
		/// Starts with a fixed root address. The setter stores any replacement without checking for
		/// the trailing slash that the summary describes.
		/// </summary>
		private string _PaymentApiRoot = "http://api.test.wosaipay.com/";
		/// <summary>
		/// Root URL of the payment gateway (WoSaiPayUtil); ends with '/'.
		/// </summary>
		[OptionAttribute("PaymentApiRoot")]
		public string PaymentApiRoot { get => _PaymentApiRoot; set => _PaymentApiRoot = value; }

		private string _PaymentActivateEndpoint = "123456";
		/// <summary>
		/// Identity sent with the activation request (WoSaiPayUtil.Activate).
		/// </summary>
		[OptionAttribute("PaymentActivateEndpoint")]
		public string PaymentActivateEndpoint { get => _PaymentActivateEndpoint; set => _PaymentActivateEndpoint = value; }

		private string _PaymentActivateKey = "123456";
		/// <summary>
		/// Key that signs the activation request (WoSaiPayUtil.Activate).
		/// </summary>
		[OptionAttribute("PaymentActivateKey")]
		public string PaymentActivateKey { get => _PaymentActivateKey; set => _PaymentActivateKey = value; }

		private string _PaymentAccessId = "9f3e52d061774767b872ceb7a241e4a5";
		/// <summary>
		/// access_id sent in the activation request (WoSaiPayUtil.Activate).
		/// </summary>
		[OptionAttribute("PaymentAccessId")]
		public string PaymentAccessId { get => _PaymentAccessId; set => _PaymentAccessId = value; }


		private string _Sessionid = string.Empty;
		/// <summary>
		/// The field is named _Sessionid but is stored under "LastCheckIn".
		/// </summary>
		[OptionAttribute("LastCheckIn")]
		public string LastCheckIn { get => _Sessionid; set => _Sessionid = value; }
		
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _PaymentActivate = false;
		/// <summary>
		/// PaymentActivate
		/// </summary>
		[OptionAttribute("PaymentActivate")]
		public bool PaymentActivate {get=>_PaymentActivate;set=> _PaymentActivate=value; }



		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _SaveInTons = false;
		/// <summary>
		/// IsSaveDataIsTon
		/// </summary>
		[OptionAttribute("IsSaveDataIsTon")]
		public bool SaveInTons {get=>_SaveInTons;set=>_SaveInTons=value; }
		
		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _TheWeightUnitChanged = false;
		/// <summary>
		/// IsPlatformWeighing
		/// </summary>
		[OptionAttribute("IsPlatformWeighing")]
		public bool IsPlatformWeighing { get => _TheWeightUnitChanged; set => _TheWeightUnitChanged = value; }



		/// <summary>
		/// Starts false. SerialNoPrefix keeps its value either way.
		/// </summary>
		private bool _IsSerialNoPrefix = false;
		[OptionAttribute("IsSerialNoPrefix")]
		public bool IsSerialNoPrefix { get => _IsSerialNoPrefix; set => _IsSerialNoPrefix = value; }

		/// <summary>
		/// Starts as string.Empty. It is stored as given.
		/// </summary>
		private string _SerialNoPrefix = string.Empty;
		/// <summary>
		/// 流水号前缀
		/// </summary>
		[OptionAttribute("SerialNoPrefix")]
		public string SerialNoPrefix { get => _SerialNoPrefix; set => _SerialNoPrefix = value; }

		/// <summary>
		/// An int starting at 0. Negative values are accepted.
		/// </summary>
		private int _SerialNumberCnt = 0;
		/// <summary>
		/// SerialNumberCnt
		/// </summary>
		[OptionAttribute("SerialNumberCnt")]
		public int SerialNumberCnt { get => _SerialNumberCnt; set => _SerialNumberCnt = value; }


		/// <summary>
		/// Starts false. The field name begins lower case.
		/// </summary>
		private bool _isOpenInfraRed = false;
		/// <summary>
		/// IsOpenInfraRed
		/// </summary>
		[OptionAttribute("IsOpenInfraRed")]
		public bool IsOpenInfraRed
		{
			get => _isOpenInfraRed;
			set => _isOpenInfraRed = value;
		}
		/// <summary>
		/// Starts false. It has an explicit key but no summary.
		/// </summary>
		private bool _SingleCardReaderMode = false;
		[OptionAttribute("SingleCardReaderMode")]
		public bool SingleCardReaderMode { get => _SingleCardReaderMode; set => _SingleCardReaderMode = value; }
		 
		/// <summary>
		/// Starts false. It has an explicit key but no summary.
		/// </summary>
		private bool _ReverseCardNumber = false;
		[OptionAttribute("ReverseCardNumber")]
		public bool ReverseCardNumber { get => _ReverseCardNumber; set => _ReverseCardNumber = value; }
		 
		/// <summary>
		/// Has no initializer, so it starts false. The field name differs from the property name.
		/// </summary>
		private bool _isPLCEthernetOpend;
		/// <summary>
		/// PLCEthernet_Enble
		/// </summary>
		[OptionAttribute("PLCEthernet_Enble")]
		public bool PLCEthernet_Enble { get => _isPLCEthernetOpend; set=>_isPLCEthernetOpend=value; }



		/// <summary>
		/// Starts as String.Empty. It is stored as given.
		/// </summary>
		private string _PLCEthernet_Model = String.Empty;



		/// <summary>
		/// PLCEthernet_Model
		/// </summary>
		[OptionAttribute("PLCEthernet_Model")]
		public string PLCEthernet_Model { get => _PLCEthernet_Model; set => _PLCEthernet_Model = value; }


		/// <summary>
		/// Starts as String.Empty. The address is not parsed here.
		/// </summary>
		private string _plcethernet_ip = String.Empty;

		/// <summary>
		/// PLCEthernet_IP
		/// </summary>
		[OptionAttribute("PLCEthernet_IP")]
		public string PLCEthernet_IP { get => _plcethernet_ip; set => _plcethernet_ip = value; }



		/// <summary>
		/// Defaults to 502, the well-known Modbus TCP port; the second PLC below uses the same
		/// default.
		/// </summary>
		private int _plcethernetport = 502;

		/// <summary>
		/// PLCEthernet_Port
		/// </summary>
		[OptionAttribute("PLCEthernet_Port")]
		public int PLCEthernet_Port
		{
			get => _plcethernetport;
			set => _plcethernetport = value;
		}



		/// <summary>
		/// Starts false. The second PLC's fields below keep their values whatever this holds.
		/// </summary>
		private bool _isPLCEthernetOpend2 = false;
		/// <summary>
		/// PLCEthernet2_Enble
		/// </summary>
		[OptionAttribute("PLCEthernet2_Enble")]
		public bool PLCEthernet2_Enble { get => _isPLCEthernetOpend2; set => _isPLCEthernetOpend2 = value; }



		/// <summary>
		/// Starts as String.Empty. It is separate from the first PLC's model.
		/// </summary>
		private string _PLCEthernet_Model2 = String.Empty;

		/// <summary>
		/// PLCEthernet2_Model
		/// </summary>
		[OptionAttribute("PLCEthernet2_Model")]
		public string PLCEthernet2_Model { get => _PLCEthernet_Model2; set => _PLCEthernet_Model2 = value; }


		/// <summary>
		/// Starts as String.Empty. The address is not parsed here.
		/// </summary>
		private string _plcethernet_ip2 = String.Empty;

		/// <summary>
		/// PLCEthernet2_IP
		/// </summary>
		[OptionAttribute("PLCEthernet2_IP")]
		public string PLCEthernet2_IP { get => _plcethernet_ip2; set => _plcethernet_ip2 = value; }

		/// <summary>
		/// Defaults to 502, the same as the first PLC port. No port range check is made.
		/// </summary>
		private int _plcethernetport2 = 502;

		/// <summary>
		/// PLCEthernet2_Port
		/// </summary>
		[OptionAttribute("PLCEthernet2_Port")]
		public int PLCEthernet2_Port
		{
			get => _plcethernetport2;
			set => _plcethernetport2 = value;
		}



		/// <summary>
		/// Starts null. It is one of three device strings, and all three start null.
		/// </summary>
		private string _PLCEthernet_Com1Device = null;

		/// <summary>
		/// PLCEthernet_Com1Device
		/// </summary>
		[OptionAttribute("PLCEthernet_Com1Device")]
		public string PLCEthernet_Com1Device { get => _PLCEthernet_Com1Device; set => _PLCEthernet_Com1Device = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _PLCEthernet_Com2Device = null;

		/// <summary>
		/// PLCEthernet_Com2Device
		/// </summary>
		[OptionAttribute("PLCEthernet_Com2Device")]
		public string PLCEthernet_Com2Device { get => _PLCEthernet_Com2Device; set => _PLCEthernet_Com2Device = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _PLCEthernet_Com3Device = null;

		/// <summary>
		/// PLCEthernet_Com3Device
		/// </summary>
		[OptionAttribute("PLCEthernet_Com3Device")]
		public string PLCEthernet_Com3Device { get => _PLCEthernet_Com3Device; set => _PLCEthernet_Com3Device = value; }



		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _KLmplcDebugLogEnabled = false;
		/// <summary>
		/// KLmplcDebugLogEnabled
		/// </summary>
		[OptionAttribute("KLmplcDebugLogEnabled")]
		public bool KLmplcDebugLogEnabled
		{
			get => _KLmplcDebugLogEnabled;
			set => _KLmplcDebugLogEnabled = value;
		}
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _PlcRtu = false;
		/// <summary>
		/// PlcRtu
		/// </summary>
		[OptionAttribute("PlcRtu")]
		public bool PlcRtu
		{
			get => _PlcRtu;
			set => _PlcRtu = value;
		}
		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _IsFaceOpend = false;
		/// <summary>
		/// FaceR_Enble
		/// </summary>
		[OptionAttribute("FaceR_Enble")]
		public bool FaceR_Enble { get => _IsFaceOpend; set => _IsFaceOpend = value; }



		/// <summary>
		/// Starts as String.Empty. It is stored as given.
		/// </summary>
		private string _FaceR_Model = String.Empty;

		/// <summary>
		/// FaceR_Model
		/// </summary>
		[OptionAttribute("FaceR_Model")]
		public string FaceR_Model { get => _FaceR_Model; set => _FaceR_Model = value; }

		/// <summary>
		/// Starts as String.Empty. The address is not parsed here.
		/// </summary>
		private string _FaceR_MiddlewareIP = String.Empty;

		/// <summary>
		/// FaceR_MiddlewareIP
		/// </summary>
		[OptionAttribute("FaceR_MiddlewareIP")]
		public string FaceR_MiddlewareIP { get => _FaceR_MiddlewareIP; set => _FaceR_MiddlewareIP = value; }



		/// <summary>
		/// Defaults to 13334. No port range check is made.
		/// </summary>
		private int _FaceR_MiddlewarePort = 13334;

		/// <summary>
		/// FaceR_MiddlewarePort
		/// </summary>
		[OptionAttribute("FaceR_MiddlewarePort")]
		public int FaceR_MiddlewarePort { get => _FaceR_MiddlewarePort; set => _FaceR_MiddlewarePort = value; }



		/// <summary>
		/// Starts as String.Empty. The field name differs from the property name.
		/// </summary>
		private string _FaceR_ClienttId = String.Empty;

		/// <summary>
		/// FaceR_ClientID
		/// </summary>
		[OptionAttribute("FaceR_ClientID")]
		public string FaceR_ClientID { get => _FaceR_ClienttId; set => _FaceR_ClienttId = value; }

		/// <summary>
		/// Starts as String.Empty. It is held as given in memory.
		/// </summary>
		private string _FaceR_ClientSecret = String.Empty;

		/// <summary>
		/// FaceR_ClientSecret
		/// </summary>
		[OptionAttribute("FaceR_ClientSecret")]
		public string FaceR_ClientSecret { get => _FaceR_ClientSecret; set => _FaceR_ClientSecret = value; }

		/// <summary>
		/// Starts as String.Empty. The address is not parsed here.
		/// </summary>
		private string _FaceR_ReceiveIP = String.Empty;

		/// <summary>
		/// FaceR_ReceiveIP
		/// </summary>
		[OptionAttribute("FaceR_ReceiveIP")]
		public string FaceR_ReceiveIP { get => _FaceR_ReceiveIP; set => _FaceR_ReceiveIP = value; }



		/// <summary>
		/// Defaults to 9876. No port range check is made.
		/// </summary>
		private int _FaceR_ReceivePort = 9876;

		/// <summary>
		/// FaceR_ReceivePort
		/// </summary>
		[OptionAttribute("FaceR_ReceivePort")]
		public int FaceR_ReceivePort { get => _FaceR_ReceivePort; set => _FaceR_ReceivePort = value; }



		/// <summary>
		/// A default table name that is replaced only by assignment.
		/// </summary>
		private string _FaceR_PresetTable = "通行";

		/// <summary>
		/// FaceR_PresetTable
		/// </summary>
		[OptionAttribute("FaceR_PresetTable")]
		public string FaceR_PresetTable { get => _FaceR_PresetTable; set => _FaceR_PresetTable = value; }



		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _IsEntranceGuard = false;
		/// <summary>
		/// IsEntranceGuard
		/// </summary>
		[OptionAttribute("IsEntranceGuard")]
		public bool HasEntranceGuard { get => _IsEntranceGuard; set => _IsEntranceGuard = value; }

		/// <summary>
		/// Starts false. EntranceGuardDataTime keeps its value either way.
		/// </summary>
		private bool _EntranceTimeEnable = false;
		/// <summary>
		/// CHBEntranceGuardDataTime
		/// </summary>
		[OptionAttribute("CHBEntranceGuardDataTime")]
		public bool EntranceTimeEnable {  get => _EntranceTimeEnable; set => _EntranceTimeEnable = value; }

		/// <summary>
		/// An int starting at 0. Negative values are accepted.
		/// </summary>
		private int _EntranceGuardDataTime = 0;
		/// <summary>
		/// 门禁数据上传时间
		/// </summary>
		[OptionAttribute("EntranceGuardDataTime")]
		public int EntranceGuardDataTime {get=>_EntranceGuardDataTime;set=>_EntranceGuardDataTime=value; }
		

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _CopyPictureFromEntranceGuard = false;
		/// <summary>
		/// 磅房出口拍照是否复制门禁出口照片
		/// </summary>
		[OptionAttribute("CopyPictureFromEntranceGuard")]
		public bool CopyPictureFromEntranceGuard {get=>_CopyPictureFromEntranceGuard;set=>_CopyPictureFromEntranceGuard=value; }

		/// <summary>
		/// The last-run times from here are strings that start null, so a reader must handle null
		/// and parse the text itself.
		/// </summary>
		private string _ZdSupplier = null;

		/// <summary>
		/// ZD_Supplier_LastTime
		/// </summary>
		[OptionAttribute("ZD_Supplier_LastTime")]
		public string ZD_Supplier_LastTime { get => _ZdSupplier; set => _ZdSupplier = value; }


		/// <summary>
		/// Starts null. It is stored as text.
		/// </summary>
		private string _ZDMaterial = null;
		/// <summary>
		/// IOT下载物料的最后一次执行时间
		/// </summary>
		[OptionAttribute("ZD_Material_LastTime")]
		public string ZD_Material_LastTime { get => _ZDMaterial; set => _ZDMaterial = value; }

		/// <summary>
		/// Starts null. It is stored as text.
		/// </summary>
		private string _ZdConsignee = null;

		/// <summary>
		/// ZD_Consignee_LastTime
		/// </summary>
		[OptionAttribute("ZD_Consignee_LastTime")]
		public string ZD_Consignee_LastTime { get => _ZdConsignee; set => _ZdConsignee = value; }

		/// <summary>
		/// Starts null. It is stored as text.
		/// </summary>
		private string _ZdProject = null;
		/// <summary>
		/// IOT下载工程的最后一次执行时间
		/// </summary>
		[OptionAttribute("ZD_Project_LastTime")]
		public string ZD_Project_LastTime { get => _ZdProject; set => _ZdProject = value; }


		/// <summary>
		/// Starts null. It is stored as text.
		/// </summary>
		private string _ZdPurchase = null;
		/// <summary>
		/// ZD_Purchase_LastTime
		/// </summary>
		[OptionAttribute("ZD_Purchase_LastTime")]
		public string ZD_Purchase_LastTime { get => _ZdPurchase; set => _ZdPurchase = value; }

		/// <summary>
		/// Starts null. It is stored as text.
		/// </summary>
		private string _ZdTask = null;
		/// <summary>
		/// ZD_Task_LastTime
		/// </summary>
		[OptionAttribute("ZD_Task_LastTime")]
		public string ZD_Task_LastTime { get => _ZdTask; set => _ZdTask = value; }



		/// <summary>
		/// Starts null. It is the last of these run-time strings.
		/// </summary>
		private string _ZdOrder = null;
		/// <summary>
		/// IOT下载订单的最后一次执行时间
		/// </summary>
		[OptionAttribute("ZD_Order_LastTime")]
		public string ZD_Order_LastTime { get => _ZdOrder; set => _ZdOrder = value; }

		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _VehInfCollEnabled = false;
		/// <summary>
		/// 是否启用车辆信息采集
		/// </summary>
		[OptionAttribute("VehicleInfoCollectionEnable")]
		public bool VehicleInfoCollectionEnable { get => _VehInfCollEnabled; set => _VehInfCollEnabled = value; }



		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _IsReceptJson = false;

		/// <summary>
		/// 接收json格式
		/// </summary>
		[OptionAttribute("ReceptJson")]
		public bool ReceptJson { get => _IsReceptJson; set => _IsReceptJson = value; }



		/// <summary>
		/// Starts null. The address is not parsed here.
		/// </summary>
		private string _VehInfCollIp = null;

		/// <summary> 
		/// 车辆信息采集接口IP
		/// </summary>
		[OptionAttribute("VehicleInfoCollectionIP")]
		public string VehicleInfoCollectionIP { get => _VehInfCollIp; set => _VehInfCollIp = value; }

		/// <summary>
		/// An int starting at 0. No port range check is made.
		/// </summary>
		private int _VehinfcollPort = 0;



		/// <summary>
		/// 车辆信息采集接口Port
		/// </summary>
		[OptionAttribute("VehicleInfoCollectionPort")]

		public int VehicleInfoCollectionPort { get => _VehinfcollPort; set => _VehinfcollPort = value; }


		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _enautoroot = false;
		/// <summary>
		/// 是否启用自动取最先的根节点功能，是为启用
		/// </summary>
		[OptionAttribute(null)]
		public bool AutoRoot { get => _enautoroot; set => _enautoroot = value; }



		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _recresetcloseGate = false;
		/// <summary>
		/// 上次过磅完成后，重复过磅时是否关闸
		/// </summary>
		[OptionAttribute("IsReSetAndCloseGate")]
		public bool CloseGateWhenResetting { get => _recresetcloseGate; set => _recresetcloseGate = value; }
		

		/// <summary>
		/// Starts false. SecondTimeNoSavingVoiceMsg keeps its text either way.
		/// </summary>
		private bool _SecondTimesNoSaving = false;
		/// <summary>
		/// 反向过磅，重复过磅提醒不保存数据只打印
		/// </summary>
		[OptionAttribute("SecondTimesNoSaving")]
		public bool SecondTimeNoSaving { get => _SecondTimesNoSaving; set => _SecondTimesNoSaving = value; }



		/// <summary>
		/// Default spoken text for a repeat weighing, replaced by any saved value.
		/// </summary>
		private string _SecondTimeNoSavingVoiceMsg = "重復過地磅，請做好記錄，不要通過系統！";
		/// <summary>
		/// 反向过磅，重复过磅提醒语音播报
		/// </summary>
		[OptionAttribute("SecondTimeNoSavingVoiceMsg")]
		public string SecondTimeNoSavingVoiceMsg { get => _SecondTimeNoSavingVoiceMsg; set => _SecondTimeNoSavingVoiceMsg = value; }



		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _FirstSaveNetWeight = false;
		/// <summary>
		/// 反向过磅，初次过磅净重为0的，保存数据重量并打印
		/// </summary>
		[OptionAttribute("FirstSaveNetWeight")]
		public bool FirstSaveNetWeight { get => _FirstSaveNetWeight; set => _FirstSaveNetWeight = value; }

		/// <summary>
		/// Starts false. The attribute gets null.
		/// </summary>
		private bool _IsImageCarNum = false;
		/// <summary>
		/// 启用识别
		/// </summary>
		[OptionAttribute(null)]
		public bool IsImageCarNum { get => _IsImageCarNum; set => _IsImageCarNum = value; }



		/// <summary>
		/// Starts false. The attribute gets null.
		/// </summary>
		private bool _IsOrderMaintain = false;
		/// <summary>
		/// 使用内部订单系统
		/// </summary>
		[OptionAttribute(null)]
		public bool IsOrderMaintain { get => _IsOrderMaintain; set => _IsOrderMaintain = value; }



		/// <summary>
		/// Starts true. The field name differs from the property name.
		/// </summary>
		private bool _checkorderqty = true;
		/// <summary>
		/// 启用订单数量校验
		/// </summary>
		[OptionAttribute("CheckOrderQuantity")]
		public bool CheckOrderQuantity { get => _checkorderqty; set => _checkorderqty = value; }



		/// <summary>
		/// The existing comment says this must be negative, but the setter takes any decimal and
		/// does not check it.
		/// </summary>
		private decimal _OrderLastCarExceedLimit = 0;
		/// <summary>
		/// 订单余量可以作为最后一车，超限数量  注意：必须为负数
		/// </summary>
		[OptionAttribute("OrderLastCarExceedLimit")]
		public decimal OrderLastCarExceedLimit { get { return _OrderLastCarExceedLimit; } set { _OrderLastCarExceedLimit = value; } }



		/// <summary>
		/// Starts true. The field name differs from the property name.
		/// </summary>
		private bool _IsOrderUseCarCount = true;
		/// <summary>
		/// 订单按车数或吨
		/// </summary>
		[OptionAttribute("IsOrderUseCarCount")]
		public bool CheckOrderCarCount {get=>_IsOrderUseCarCount;set=>_IsOrderUseCarCount=value; }

		/// <summary>
		/// Starts false. OrderQuantityPrompt keeps its value either way.
		/// </summary>
		private bool _IsOrderPrompt = false;
		/// <summary>
		/// 订单剩余车数提醒
		/// </summary>
		[OptionAttribute("IsOrderPrompt")]
		public bool IsOrderPrompt {
			// A block-bodied getter that returns the field exactly as the one-line form does.
			get { return _IsOrderPrompt; }
			set { _IsOrderPrompt = value; }
			}

		/// <summary>
		/// An int starting at 0. Negative values are accepted.
		/// </summary>
		private int _OrderQuantityPrompt = 0;

		/// <summary>
		/// 订单剩余数量提醒
		/// </summary>
		[OptionAttribute("OrderQuantityPrompt")]
		public int OrderQuantityPrompt
		{
			get { return _OrderQuantityPrompt; }
			set { _OrderQuantityPrompt = value; }
		}

		/// <summary>
		/// Starts false. OrderExpRemindMinutes keeps its value either way.
		/// </summary>
		private bool _IsRemindOrderExp = false;
		/// <summary>
		/// 提醒订单过期
		/// </summary>
		[OptionAttribute("OrderExprie")]
		public bool IsRemindOrderExp { get { return _IsRemindOrderExp; }set { _IsRemindOrderExp = value; } }

		/// <summary>
		/// An unsigned int, so it cannot go negative; it defaults to 0.
		/// </summary>
		private uint _OrderExpRemindMinutes = 0;

		/// <summary>
		/// 提醒订单过期
		/// </summary>
		[OptionAttribute("OrderRemind")]
		public uint OrderExpRemindMinutes { get { return _OrderExpRemindMinutes; } set { _OrderExpRemindMinutes = value; } }




		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _CheckOrderCar = false;
		/// <summary>
		/// 开闸前检查订单限运车辆是否匹配
		/// </summary>
		[OptionAttribute("CheckOrderCar")]
		public bool CheckOrderCarBeforeOpenGate { get => _CheckOrderCar; set => _CheckOrderCar = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsOrificeLoading = false;
		/// <summary>
		/// IOT启用孔位装车系统
		/// </summary>
		[OptionAttribute("IsOrificeLoading")]
		public bool IsOrificeLoading
		{
			get => _IsOrificeLoading;
			set => _IsOrificeLoading = value;
		}
		
		/// <summary>
		/// Starts true. The field name differs from the property name.
		/// </summary>
		private bool _IsNoCarNumNotWeight = true;
		/// <summary>
		/// 未识别到车牌号不允许过磅
		/// </summary>
		[OptionAttribute("IsNoCarNumNotWeight")]
		public bool NoCarNumNotWeight { get { return _IsNoCarNumNotWeight; } set { _IsNoCarNumNotWeight = value; } }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsKLWInstrument = false;
		/// <summary>
		/// 是否选择康力微仪表
		/// </summary>
		[OptionAttribute("IsKLWInstrument")]
		public bool IsKLWInstrument
		{
			get => _IsKLWInstrument;
			set => _IsKLWInstrument = value;
		}
		
		/// <summary>
		/// Starts true. The attribute gets null.
		/// </summary>
		private bool _IsEquipmentAbnormalAlarm = true;
		/// <summary>
		/// 是否开启设备异常时语音播报并在LCD上显示异常内容，MQTT消息
		/// </summary>
		[OptionAttribute(null)]
		public bool IsEquipmentAbnormalAlarm { get { return _IsEquipmentAbnormalAlarm; } set { _IsEquipmentAbnormalAlarm = value; } }



		/// <summary>
		/// Starts true, while IsMqttPay near the top starts false, so the two can disagree.
		/// </summary>
		private bool _mqttenable = true;
		/// <summary>
		/// 自助过磅MQTT
		/// </summary>
		[OptionAttribute(null)]
		public bool MqttEnable { get { return _mqttenable; } set { _mqttenable = value; } }



		/// <summary>
		/// Starts as String.Empty. The address is not parsed here.
		/// </summary>
		private string _mqtturl = String.Empty;
		/// <summary>
		/// MQTT服务地址
		/// </summary>
		[OptionAttribute(null)]
		public string MqttUrl { get { return _mqtturl; } set { _mqtturl = value; } }



		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _mqttpictureUrl = null;
		/// <summary>
		/// 图片资源服务器
		/// </summary>
		[OptionAttribute(null)]
		public string MqttPictureUrl { get { return _mqttpictureUrl; } set { _mqttpictureUrl = value; } }



		/// <summary>
		/// Defaults to 1883, the standard MQTT port.
		/// </summary>
		private int _mqttport = 1883;
		/// <summary>
		/// MQTT端口
		/// </summary>
		[OptionAttribute(null)]
		public int MqttPort { get { return _mqttport; } set { _mqttport = value; } }



		/// <summary>
		/// The user name and password both default to the text "1883", not a number.
		/// </summary>
		private string _mqttusername = "1883";
		/// <summary>
		/// MQTT用户名
		/// </summary>
		[OptionAttribute(null)]
		public string MqttUserName { get { return _mqttusername; } set { _mqttusername = value; } }



		/// <summary>
		/// Defaults to the same text as the user name. It is held as given in memory.
		/// </summary>
		private string _mqttpassword = "1883";
		/// <summary>
		/// MQTT登录密码
		/// </summary>
		[OptionAttribute(null)]
		public string MqttPassword { get { return _mqttpassword; } set { _mqttpassword = value; } }



		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _IsGetTareToStandard = false;
		/// <summary>
		/// 客户的标定皮重连接到标准皮重
		/// </summary>
		[OptionAttribute("IsGetTareToStandard")]
		public bool GetTareToStandard { get { return _IsGetTareToStandard; } set { _IsGetTareToStandard = value; } }



		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _IsOpenGateWithSignal = false;
		/// <summary>
		/// 收到司机开闸信号开闸
		/// </summary>
		[OptionAttribute("IsOpenGateWithSignal")]
		public bool OpenGateOnSignal { get { return _IsOpenGateWithSignal; } set { _IsOpenGateWithSignal = value; } }



		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _IsFirstTare = false;
		/// <summary>
		/// 第一次过磅自动写入皮重
		/// </summary>
		[OptionAttribute("IsFirstTare")]
		public bool FirstWeightIsTare { get { return _IsFirstTare; } set { _IsFirstTare = value; } }



		/// <summary>
		/// Starts false. WeightAfterDownPercent keeps its default of 75 either way.
		/// </summary>
		private bool _IsReSetAfterDown = false;
		/// <summary>
		/// 重量下降后复位
		/// </summary>
		[OptionAttribute("IsReSetAfterDown")]
		public bool IsReSetAfterDown { get { return _IsReSetAfterDown; } set { _IsReSetAfterDown = value; } }



		/// <summary>
		/// Defaults to 75. Nothing limits it to the range 0 to 100.
		/// </summary>
		private int _WeightAfterDownPercent = 75;
		/// <summary>
		/// 重量下降后比例
		/// </summary>
		[OptionAttribute("WeightAfterDownPer")]
		public int WeightAfterDownPercent { get { return _WeightAfterDownPercent; } set { _WeightAfterDownPercent = value; } }

		/// <summary>
		/// Starts false. The loading-area limits below keep their values either way.
		/// </summary>
		private bool _IsLoadingAreaWeight = false;
		/// <summary>
		/// 启用地磅清零重，工控机重量置零
		/// </summary>
		[OptionAttribute("IsLoadingAreaWeight")]
		public bool IsLoadingAreaWeight { get { return _IsLoadingAreaWeight; } set { _IsLoadingAreaWeight = value; } }

		/// <summary>
		/// A float that defaults to 50000.
		/// </summary>
		private float _LoadingOverLoadWeight = 50000;
		/// <summary>
		/// 地磅清零重，超过此值，提示超载
		/// </summary>
		[OptionAttribute("LoadingOverLoadWeight")]
		public float LoadingOverLoadWeight { get => _LoadingOverLoadWeight; set => _LoadingOverLoadWeight = value; }

		/// <summary>
		/// An int defaulting to 1000, while TareWeightRange below is a float with the same default.
		/// </summary>
		private int _LoadingAreaWeightRange = 1000;
		/// <summary>
		/// 地磅清零重，超过此值范围时，重量置零
		/// </summary>
		[OptionAttribute("LoadingAreaWeightRange")]
		public int LoadingAreaWeightRange { get => _LoadingAreaWeightRange; set => _LoadingAreaWeightRange = value; }

		/// <summary>
		/// A float defaulting to 1000. Negative values are accepted.
		/// </summary>
		private float _TareWeightRange = 1000;
		/// <summary>
		/// 标定皮重，超过此值范围时，判断是否需要标定
		/// </summary>
		[OptionAttribute("TareWeightRange")]
		public float TareWeightRange { get => _TareWeightRange; set => _TareWeightRange = value; }

		/// <summary>
		/// Starts false. The key text differs from the property name.
		/// </summary>
		private bool _AutoSelectPoundType = false;
		/// <summary>
		/// 自动匹配过磅类型
		/// </summary>
		[OptionAttribute("IsAutoCheckPoundType")]
		public bool AutoSelectPoundType { get { return _AutoSelectPoundType; } set { _AutoSelectPoundType = value; } }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _DonotUpdateLoading = false;
		/// <summary>
		/// 采购保存后不更新装运监控状态
		/// </summary>
		[OptionAttribute("DonotUpdateLoading")]
		public bool DonotUpdateLoading { get { return _DonotUpdateLoading; } set { _DonotUpdateLoading = value; } }



		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsUploadOrderSummary = false;
		/// <summary>
		/// 上传订单汇总数据
		/// </summary>
		[OptionAttribute("IsUploadOrderSummary")]
		public bool IsUploadOrderSummary { get { return _IsUploadOrderSummary; } set { _IsUploadOrderSummary = value; } }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _FixedInOut = false;
		/// <summary>
		/// 计划进出场是否不可改
		/// </summary>
		[OptionAttribute("FixedInOut")]
		public bool FixedInOut { get { return _FixedInOut; } set { _FixedInOut = value; } }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsStandardAndOverload = false;
		/// <summary>
		/// 规范销售和采购
		/// </summary>
		[OptionAttribute("IsStandardAndOverload")]
		public bool IsStandardAndOverload { get { return _IsStandardAndOverload; } set { _IsStandardAndOverload = value; } }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _PubWeighingEnable = false;
		/// <summary>
		/// 是否启用共享过磅
		/// </summary>
		[OptionAttribute("PubWeighingEnable")]
		public bool PubWeighingEnable
		{
			get => _PubWeighingEnable;
			set => _PubWeighingEnable = value;
		}
		
		/// <summary>
		/// Starts false. The field name has a double underscore prefix.
		/// </summary>
		private bool __IoInpuSignalIsInfrared = false;
		/// <summary>
		/// 是否使用红外模拟LDO信号
		/// </summary>
		[OptionAttribute("IoInpuSignalIsInfrared")]
		public bool IoInpuSignalIsInfrared
		{
			get => __IoInpuSignalIsInfrared;
			set => __IoInpuSignalIsInfrared = value;
		}
		/// <summary>
		/// Default grid labels, compared as text.
		/// </summary>
		private string _GridSumOption = "去皮重量";
		/// <summary>
		/// 列表选择的统计项
		/// </summary>
		[OptionAttribute("GridSumOption")]

		public string GridSumOption { get => _GridSumOption; set => _GridSumOption = value; }

		/// <summary>
		/// A default grid label. Like GridSumOption, it is compared and stored as text.
		/// </summary>
		private string _GridGroupOption = "运输方式";
		/// <summary>
		/// 列表按列分组
		/// </summary>
		[OptionAttribute("GridGroupOption")]
		public string GridGroupOption { get => _GridGroupOption; set => _GridGroupOption = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _PresetInfoPinYin = false;
		/// <summary>
		///PresetInfo
		/// </summary>
		[OptionAttribute("PresetInfoPinYin")]
		public bool PresetInfoPinYin { get => _PresetInfoPinYin; set => _PresetInfoPinYin = value; }

		/// <summary>
		/// Starts as string.Empty. It is separate from CzUploadPlatform.
		/// </summary>
		private string _CloudUploadPlatform = string.Empty;
		/// <summary>
		/// CloudUploadPlatform
		/// </summary>
		[OptionAttribute("CloudUploadPlatform")]
		public string CloudUploadPlatform { get => _CloudUploadPlatform; set => _CloudUploadPlatform = value; }
		/// <summary>
		/// Starts null. The field name differs from the property name.
		/// </summary>
		private string _ZhuhaiUrl = null;

		/// <summary>
		/// ZhuhaiUpdUrl
		/// </summary>
		[OptionAttribute("ZhuhaiUpdUrl")]
		public string ZhuhaiUpdUrl { get => _ZhuhaiUrl; set => _ZhuhaiUrl = value; }
		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _ZhuhaiWeighingUrl = null;

		/// <summary>
		///  ZhuhaiWeighingUrl
		/// </summary>
		[OptionAttribute("ZhuhaiWeighingUrl")]
		public string ZhuhaiWeighingUrl { get => _ZhuhaiWeighingUrl; set => _ZhuhaiWeighingUrl = value; }

		/// <summary>
		/// Starts null. It has an explicit key but no summary.
		/// </summary>
		private string _ZhuhaiOutVehicleUrl = null;
		[OptionAttribute("ZhuhaiOutVehicleUrl")]
		public string ZhuhaiOutVehicleUrl {get=>_ZhuhaiOutVehicleUrl;set=>_ZhuhaiOutVehicleUrl=value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _ZhuhaiSendHeartbeatUrl = null;
		/// <summary>
		/// ZhuhaiSendHeartbeatUrl
		/// </summary>
		[OptionAttribute("ZhuhaiSendHeartbeatUrl")]
		public string ZhuhaiSendHeartbeatUrl { get => _ZhuhaiSendHeartbeatUrl; set => _ZhuhaiSendHeartbeatUrl = value; }
		/// <summary>
		/// Starts false. It is independent of the picture and video switches below.
		/// </summary>
		private bool _ZhuhaiUpLoadData = false;

		/// <summary>
		/// ZhuhaiUpLoadData
		/// </summary>
		[OptionAttribute("ZhuhaiUpLoadData")]
		public bool ZhuhaiUpLoadData { get => _ZhuhaiUpLoadData; set => _ZhuhaiUpLoadData = value; }
		
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _ZhuhaiUpLoadPicture = false;
		/// <summary>
		/// ZhuhaiUpLoadPicture
		/// </summary>
		[OptionAttribute("ZhuhaiUpLoadPicture")]
		public bool ZhuhaiUpLoadPicture { get => _ZhuhaiUpLoadPicture; set => _ZhuhaiUpLoadPicture = value; }
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _ZhuhaiUpLoadVideo = false;
		/// <summary>
		///  ZhuhaiUpLoadVideo
		/// </summary>
		[OptionAttribute("ZhuhaiUpLoadVideo")]
		public bool ZhuhaiUpLoadVideo { get => _ZhuhaiUpLoadVideo; set => _ZhuhaiUpLoadVideo = value; }

		

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _UpdateOrderFromWeight = false;
		/// <summary>
		/// UpdateOrderFromWeight
		/// </summary>
		[OptionAttribute("UpdateOrderFromWeight")]
		public bool UpdateOrderFromWeight { get => _UpdateOrderFromWeight; set => _UpdateOrderFromWeight = value; }

		/// <summary>
		/// The field is named _orderLimitDbType but is stored under "OverloadLimitDbType".
		/// </summary>
		private string _orderLimitDbType = null;
		/// <summary>
		/// OverloadLimitDbType
		/// </summary>
		[OptionAttribute("OverloadLimitDbType")]
		public string OverloadLimitDbType {get=>_orderLimitDbType;set=> _orderLimitDbType=value; }

		/// <summary>
		/// Starts null. The address is not parsed here.
		/// </summary>
		private string _OverloadLimitDbIp = null;
		/// <summary>
		/// OverloadLimitDbIp
		/// </summary>
		[OptionAttribute("OverloadLimitDbIp")]
		public string OverloadLimitDbIp { get => _OverloadLimitDbIp; set => _OverloadLimitDbIp = value; }

		

		/// <summary>
		/// Starts null. The field name differs from the property name.
		/// </summary>
		private string _orderLimitDbName = null;
		/// <summary>
		/// OverloadLimitDbName
		/// </summary>
		[OptionAttribute("OverloadLimitDbName")]
		public string OverloadLimitDbName {get=>_orderLimitDbName;set=>_orderLimitDbName=value; }

		/// <summary>
		/// Starts null. The field name differs from the property name.
		/// </summary>
		private string _orderLimitDbUserId = null;
		/// <summary>
		/// OverloadLimitDbUserId
		/// </summary>
		[OptionAttribute("OverloadLimitDbUserId")]
		public string OverloadLimitDbUserId {get=>_orderLimitDbUserId;set=>_orderLimitDbUserId=value; }

		/// <summary>
		/// Starts null. It is held as given in memory.
		/// </summary>
		private string _overloadLimitDbPwd = null;
		/// <summary>
		/// OverloadLimitDbPwd
		/// </summary>
		[OptionAttribute("OverloadLimitDbPwd")]
		public string OverloadLimitDbPwd
		{
			get => _overloadLimitDbPwd;
			set => _overloadLimitDbPwd = value;
		}

		/// <summary>
		/// An int starting at 0. No port range check is made.
		/// </summary>
		private int _OverloadLimitDbPort = 0;
		/// <summary>
		/// OverloadLimitDbPort
		/// </summary>
		[OptionAttribute("OverloadLimitDbPort")]
		public int OverloadLimitDbPort {get=>_OverloadLimitDbPort;set=> _OverloadLimitDbPort=value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsBackgroundSync = false;
		/// <summary>
		/// 支付宝上传要素信息
		/// </summary>
		[OptionAttribute("IsBackgroundSync")]
		public bool IsBackgroundSync { get => _IsBackgroundSync; set => _IsBackgroundSync = value; }


		/// <summary>
		/// Defaults to 90. Nothing limits it to the range 0 to 100.
		/// </summary>
		private int _RobotReliability = 90;
		/// <summary>
		/// 本地
		/// </summary>
		[OptionAttribute("RobotReliability")]
		public int RobotReliability
		{
			get => _RobotReliability;
			set => _RobotReliability = value;
		}
		/// <summary>
		/// Defaults to 90, the same as RobotReliability, but stored separately.
		/// </summary>
		private int _CloudReliability = 90;
		/// <summary>
		/// 云端识别
		/// </summary>
		[OptionAttribute("CloudReliability")]
		public int CloudReliability
		{
			get => _CloudReliability;
			set => _CloudReliability = value;
		}

		/// <summary>
		/// Starts false. It is independent of IsDisplayCloseGate.
		/// </summary>
		private bool _IsDisplayOpenGate = false;
		/// <summary>
		/// 显示开闸按钮权限
		/// </summary>
		[OptionAttribute("IsDisplayOpenGate")]
		public bool IsDisplayOpenGate { get => _IsDisplayOpenGate; set => _IsDisplayOpenGate = value; }

		/// <summary>
		/// Starts false. It is independent of IsDisplayOpenGate.
		/// </summary>
		private bool _IsDisplayCloseGate = false;
		/// <summary>
		/// 显示关闸按钮权限
		/// </summary>
		[OptionAttribute("IsDisplayCloseGate")]
		public bool IsDisplayCloseGate { get => _IsDisplayCloseGate; set => _IsDisplayCloseGate = value; }

		/// <summary>
		/// Starts true. The key matches the property name.
		/// </summary>
		private bool _UserRole = true;
		/// <summary>
		/// 用户权限默认选项
		/// </summary>
		[OptionAttribute("UserRole")]
		public bool UserRole { get => _UserRole; set => _UserRole = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _ManualPay = false;
		/// <summary>
		/// 手工支付
		/// </summary>
		[OptionAttribute("ManualPay")]
		public bool ManualPay { get => _ManualPay; set => _ManualPay = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _ManualPrint = false;
		/// <summary>
		/// 手工打印
		/// </summary>
		[OptionAttribute("ManualPrint")]
		public bool ManualPrint { get => _ManualPrint; set => _ManualPrint = value; }

		/// <summary>
		/// A default label text. Statistics2 and Statistics3 hold their own defaults.
		/// </summary>
		private string _Statistics1 = "进出场分析图表";
		[OptionAttribute("Statistics1")]
		public string Statistics1 { get => _Statistics1; set => _Statistics1 = value; }

		/// <summary>
		/// A default label text. It is stored as given.
		/// </summary>
		private string _Statistics2 = "进出场磅单分析";
		[OptionAttribute("Statistics2")]
		public string Statistics2 { get => _Statistics2; set => _Statistics2 = value; }

		/// <summary>
		/// A default label text. It is stored as given.
		/// </summary>
		private string _Statistics3 = "各站点入场车辆";
		[OptionAttribute("Statistics3")]
		public string Statistics3 { get => _Statistics3; set => _Statistics3 = value; }

		/// <summary>
		/// Starts false. It is separate from MqttPaymentStatus.
		/// </summary>
		private bool _MqttUploadWeightInfo = false;
		/// <summary>
		/// 通过MQTT上报称重记录
		/// </summary>
		[OptionAttribute("MqttUploadWeightInfo")]
		public bool MqttUploadWeightInfo { get => _MqttUploadWeightInfo; set => _MqttUploadWeightInfo = value; }


		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _MqttPaymentStatus = false;

		/// <summary>
		/// MqttPaymentStatus
		/// </summary>
		[OptionAttribute("MqttPaymentStatus")]
		public bool MqttPaymentStatus
		{
			get => _MqttPaymentStatus;
			set => _MqttPaymentStatus = value;
		}



		/// <summary>
		/// Starts false. It has an explicit key but no summary.
		/// </summary>
		private bool _CarNumberModify = false;
		[OptionAttribute("CarNumberModify")]
		public bool CarNumberModify
		{
			get { return _CarNumberModify; }
			set { _CarNumberModify = value; }
			
		}

		/// <summary>
		/// Starts null. The field name is all lower case.
		/// </summary>
		private string _vehicleprofilemodel = null;

		/// <summary>
		/// VehicleProfileModel
		/// </summary>
		[OptionAttribute("VehicleProfileModel")]
		public string VehicleProfileModel { get => _vehicleprofilemodel; set => _vehicleprofilemodel = value; }



		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _AppointmentIsMonthPayment = false;
		/// <summary>
		/// AppointmentIsMonthPayment
		/// </summary>
		[OptionAttribute("AppointmentIsMonthPayment")]
		public bool AppointmentIsMonthPayment { get => _AppointmentIsMonthPayment; set => _AppointmentIsMonthPayment = value; }


		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _HiddenPaymentButton = false;
		/// <summary>
		/// HiddenPaymentButton
		/// </summary>
		[OptionAttribute("HiddenPaymentButton")]
		public bool HiddenPaymentButton
		{
			get => _HiddenPaymentButton;
			set => _HiddenPaymentButton = value;
		}

		/// <summary>
		/// Defaults to 2. Zero and negative values are accepted.
		/// </summary>
		private int _BigButtonColumns = 2;
		/// <summary>
		/// 控制按钮布局为2*3
		/// </summary>
		[OptionAttribute(null)]
		public int BigButtonColumns { get => _BigButtonColumns; set => _BigButtonColumns = value; }


		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _WeighingSavePrint = false;
		/// <summary>
		/// WeighingSavePrint
		/// </summary>
		[OptionAttribute("WeighingSavePrint")]
		public bool WeighingSavePrint { get => _WeighingSavePrint; set => _WeighingSavePrint = value; }



		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _IsPictureScanner = false;
		/// <summary>
		/// IsPictureScannerEnabled
		/// </summary>
		[OptionAttribute("IsPictureScannerEnabled")]
		public bool IsPictureScannerEnabled { get => _IsPictureScanner; set => _IsPictureScanner = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsOpenYBLED = false;
		/// <summary>
		/// LED屏亿榀
		/// </summary>
		[OptionAttribute("IsOpenYBLED")]
		public bool IsOpenYBLED
		{
			get => _IsOpenYBLED;
			set => _IsOpenYBLED = value;
		}

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsLimitCustCarCnt = false;
		/// <summary>
		/// 限制客户车辆计划个数
		/// </summary>
		[OptionAttribute("IsLimitCustCarCnt")]
		public bool IsLimitCustCarCnt { get { return _IsLimitCustCarCnt; } set { _IsLimitCustCarCnt = value; } }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsTareException = false;
		/// <summary>
		/// 标定皮重异常处理
		/// </summary>
		[OptionAttribute("IsTareException")]
		public bool IsTareException
		{
			get => _IsTareException;
			set => _IsTareException = value;
		}

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsOverloadByArchAlex = false;
		/// <summary>
		/// 超限延时打印
		/// </summary>
		[OptionAttribute("IsOverloadByArchAlex")]
		public bool IsOverloadByArchAlex
		{
			get => _IsOverloadByArchAlex;
			set => _IsOverloadByArchAlex = value;
		}
		 
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsOrderOverload = false;
		/// <summary>
		/// 订单超限审核
		/// </summary>
		[OptionAttribute("IsOrderOverload")]
		public bool IsOrderOverload
		{
			get => _IsOrderOverload;
			set => _IsOrderOverload = value;
		}

		/// <summary>
		/// Starts false. It has an explicit key but no summary.
		/// </summary>
		private bool _InitWeighingRole = false;
		[OptionAttribute("InitWeighingRole")]
		public bool InitWeighingRole
		{
			get => _InitWeighingRole;
			set => _InitWeighingRole = value;
		}

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsMixedCargo = false;
		/// <summary>
		/// 是启用混装功能
		/// </summary>
		[OptionAttribute("IsMixedCargo")]
		public bool IsMixedCargo { get { return _IsMixedCargo; } set { _IsMixedCargo = value; } }

		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _IsPlanPrint = false;
		/// <summary>
		/// 计划单据打印
		/// </summary>
		[OptionAttribute("CarPlanPrint")]
		public bool CarPlanPrint { get { return _IsPlanPrint; } set { _IsPlanPrint = value; } }

		/// <summary>
		/// Starts false. It is independent of IsOverloadBackUp and IsOverloadVehicle.
		/// </summary>
		private bool _IsOverloadGateOpen = false;
		/// <summary>
		/// 校称模式，超限令打开道闸
		/// </summary>
		[OptionAttribute("IsOverloadGateOpen")]
		public bool IsOverloadGateOpen { get => _IsOverloadGateOpen; set => _IsOverloadGateOpen = value; }

		/// <summary>
		/// Starts false. It can be true together with IsOverloadGateOpen.
		/// </summary>
		private bool _IsOverloadBackUp = false;
		/// <summary>
		/// 校称模式，超限令打开后及时关闸，此时不采集数据
		/// </summary>
		[OptionAttribute("IsOverloadBackUp")]
		public bool IsOverloadBackUp { get => _IsOverloadBackUp; set => _IsOverloadBackUp = value; }

		/// <summary>
		/// Starts false. It is stored independently of the other two switches in this group.
		/// </summary>
		private bool _IsOverloadVehicle = false;
		/// <summary>
		/// 校称模式，超限令采集数据，车辆反复升降时产生白条
		/// </summary>
		[OptionAttribute("IsOverloadVehicle")]
		public bool IsOverloadVehicle { get => _IsOverloadVehicle; set => _IsOverloadVehicle = value; }

		/// <summary>
		/// Starts false. It is separate from IsAddWeightDataByCarNumber.
		/// </summary>
		private bool _IsAddOrderIdByCarNumber = false;
		/// <summary>
		/// 历史车辆记录，是否加入订单号缓存
		/// </summary>
		[OptionAttribute("IsAddOrderIdByCarNumber")]
		public bool IsAddOrderIdByCarNumber { get => _IsAddOrderIdByCarNumber; set => _IsAddOrderIdByCarNumber = value; }

		/// <summary>
		/// Starts true. The field name begins lower case.
		/// </summary>
		private bool _enableCache = true;
		/// <summary>
		/// 是否使用缓存
		/// </summary>
		[OptionAttribute("EnableCache")]
		public bool EnableCache { get => _enableCache; set => _enableCache = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsTemporaryCustomers = false;
		/// <summary>
		/// 是否启用临时客户
		/// </summary>
		[OptionAttribute("IsTemporaryCustomers")]
		public bool IsTemporaryCustomers { get => _IsTemporaryCustomers; set => _IsTemporaryCustomers = value; }

		/// <summary>
		/// Starts false. OrderForwardWeight keeps its value either way.
		/// </summary>
		private bool _IsOrderForwardWarn = false;
		/// <summary>
		/// 是否订单流向预警
		/// </summary>
		[OptionAttribute("IsOrderForwardWarn")]
		public bool IsOrderForwardWarn { get => _IsOrderForwardWarn; set => _IsOrderForwardWarn = value; }

		/// <summary>
		/// An int starting at 0. Negative values are accepted.
		/// </summary>
		private int _OrderForwardWeight = 0;
		/// <summary>
		///  订单流向最小限量
		/// </summary>
		[OptionAttribute("OrderForwardWeight")]
		public int OrderForwardWeight { get => _OrderForwardWeight; set => _OrderForwardWeight = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _OrderOnlyConsignee = false;
		/// <summary>
		/// 订单流向只保存与收方一致时
		/// </summary>
		[OptionAttribute("OrderOnlyConsignee")]
		public bool OrderOnlyConsignee { get => _OrderOnlyConsignee; set => _OrderOnlyConsignee = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _SalesCardAndLimit = false;
		/// <summary>
		/// 启用销售卡和限采
		/// </summary>
		[OptionAttribute("SalesCardAndLimit")]
		public bool SalesCardAndLimit { get => _SalesCardAndLimit; set => _SalesCardAndLimit = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _GateOpenCardReader = false;
		/// <summary>
		/// 开闸刷卡机
		/// </summary>
		[OptionAttribute("GateOpenCardReader")]
		public bool GateOpenCardReader { get => _GateOpenCardReader; set => _GateOpenCardReader = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsSeparationStation = false;
		/// <summary>
		/// 是否启用分离站
		/// </summary>
		[OptionAttribute("IsSeparationStation")]
		public bool IsSeparationStation { get { return _IsSeparationStation; } set { _IsSeparationStation = value; } }
		  

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsOverloadReweighing = false;
		/// <summary>
		/// 启用超限复称
		/// </summary>
		[OptionAttribute("IsOverloadReweighing")]
		public bool IsOverloadReweighing
		{
			get => _IsOverloadReweighing;
			set => _IsOverloadReweighing = value;
		}

		/// <summary>
		/// Starts false. OrderErrorWeight keeps its value either way.
		/// </summary>
		private bool _IsOrderErrorBurst = false;
		/// <summary>
		/// 启用订单装车突增预警
		/// </summary>
		[OptionAttribute("IsOrderErrorBurst")]
		public bool IsOrderErrorBurst
		{
			get => _IsOrderErrorBurst;
			set => _IsOrderErrorBurst = value;
		}


		/// <summary>
		/// An int starting at 0. Negative values are accepted.
		/// </summary>
		private int _OrderErrorWeight = 0;
		/// <summary>
		/// 订单装车突增预警值
		/// </summary>
		[OptionAttribute("OrderErrorWeight")]
		public int OrderErrorWeight
		{
			get => _OrderErrorWeight;
			set => _OrderErrorWeight = value;
		}
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsDownLoadOrderCarNum = false;
		/// <summary>
		/// 下载订单车辆数据
		/// </summary>
		[OptionAttribute("IsDownLoadOrderCarNum")]
		public bool IsDownLoadOrderCarNum
		{
			get => _IsDownLoadOrderCarNum;
			set => _IsDownLoadOrderCarNum = value;
		}
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsDownLoadSecondWeighOverload = false;
		/// <summary>
		/// 下载二次称重超限数据
		/// </summary>
		[OptionAttribute("IsDownLoadSecondWeighOverload")]
		public bool IsDownLoadSecondWeighOverload
		{
			get => _IsDownLoadSecondWeighOverload;
			set => _IsDownLoadSecondWeighOverload = value;
		}

		/// <summary>
		/// Quartz cron format with a leading seconds field: every five minutes between 9 and 18
		/// each day; '?' leaves day-of-week unset.
		/// </summary>
		private string _heartbeatCron = "0 0/5 9-18 * * ?";
		/// <summary>
		/// 发送心跳 cron表达式
		/// </summary>
		[OptionAttribute("Quartz_HeartbeatCron")]
		public string Quartz_HeartbeatCron { get => _heartbeatCron; set => _heartbeatCron = value; }

		/// <summary>
		/// Starts false. It has an explicit key but no summary.
		/// </summary>
		private bool _CheckedCarVICData = false;
		[OptionAttribute("CheckedCarVICData")]
		public bool CheckedCarVICData { get => _CheckedCarVICData; set => _CheckedCarVICData = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _VerifyStockoutEnable = false;
		/// <summary>
		/// 启用出场检测
		/// </summary>
		[OptionAttribute("VerifyStockoutEnable")]
		public bool VerifyStockoutEnable { get => _VerifyStockoutEnable; set => _VerifyStockoutEnable = value; }
		

		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _enablemeterDontOpengt = false;
		/// <summary>
		/// 仪表连接失败，车辆不能开闸
		/// </summary>
		[OptionAttribute("MeterDisConnectDontOpenGate")]
		public bool MeterDisConnectDontOpenGate
		{
			get => _enablemeterDontOpengt;
			set => _enablemeterDontOpengt = value;
		}
		 
		/// <summary>
		/// Starts false. The field name differs from the property name.
		/// </summary>
		private bool _hasweightDontplate = false;
		/// <summary>
		/// 车辆上秤不能识别
		/// </summary>
		[OptionAttribute("HasWeightDontPlate")]
		public bool HasWeightDontPlate
		{
			get => _hasweightDontplate;
			set => _hasweightDontplate = value;
		}
		 
		/// <summary>
		/// Starts false. CobranetUdpServerIp and CobranetUdpServerPort keep their values either
		/// way.
		/// </summary>
		private bool _cobranetUdpServerEnable = false;
		[OptionAttribute("CobranetUdpServerEnable")]
		public bool CobranetUdpServerEnable { get => _cobranetUdpServerEnable; set => _cobranetUdpServerEnable = value; }
				 
		/// <summary>
		/// Starts null. The address is not parsed here.
		/// </summary>
		private string _cobranetUdpServerIp = null;
		[OptionAttribute("CobranetUdpServerIp")]
		public string CobranetUdpServerIp { get => _cobranetUdpServerIp; set => _cobranetUdpServerIp = value; }
		 
		/// <summary>
		/// An int starting at 0. No port range check is made.
		/// </summary>
		private int _cobranetUdpServerPort = 0;
		[OptionAttribute("CobranetUdpServerPort")]
		public int CobranetUdpServerPort { get => _cobranetUdpServerPort; set => _cobranetUdpServerPort = value; }
		
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _NoPlatePicture = false;
		/// <summary>
		/// NoPlatePicture
		/// </summary>
		[OptionAttribute("NoPlatePicture")]
		public bool NoPlatePicture { get => _NoPlatePicture; set => _NoPlatePicture = value; }

		/// <summary>
		/// Starts null. The address is not parsed here.
		/// </summary>
		private string _HikIoTIp = null;
		/// <summary>
		/// IoT海康云端
		/// </summary>
		[OptionAttribute("HikIoTIp")]
		public string HikIoTIp
		{
			get => _HikIoTIp;
			set => _HikIoTIp = value;
		}

		/// <summary>
		/// The port is kept as a string, unlike the other ports here, which are int.
		/// </summary>
		private string _HikIoTPort = null;
		/// <summary>
		/// HikIoTPort
		/// </summary>
		[OptionAttribute("HikIoTPort")]
		public string HikIoTPort
		{
			get => _HikIoTPort;
			set => _HikIoTPort = value;
		}

		/// <summary>
		/// Starts null. It is stored as text.
		/// </summary>
		private string _HikIoTChan = null;
		/// <summary>
		/// HikIoTChan
		/// </summary>
		[OptionAttribute("HikIoTChan")]
		public string HikIoTChan { get => _HikIoTChan; set => _HikIoTChan = value; }

		/// <summary>
		/// Starts null. It is held as given in memory.
		/// </summary>
		private string _HikIoTSecret = null;
		/// <summary>
		/// HikIoTSecret
		/// </summary>
		[OptionAttribute("HikIoTSecret")]
		public string HikIoTSecret { get => _HikIoTSecret; set => _HikIoTSecret = value; }

		/// <summary>
		/// Starts null. It is stored as given.
		/// </summary>
		private string _HikIoTDevCode = null;
		/// <summary>
		/// HikIoTDevCode
		/// </summary>
		[OptionAttribute("HikIoTDevCode")]
		public string HikIoTDevCode { get => _HikIoTDevCode; set => _HikIoTDevCode = value; }

		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _HikIoTUpLoadData = false;
		/// <summary>
		/// HikIoTUpLoadData
		/// </summary>
		[OptionAttribute("HikIoTUpLoadData")]
		public bool HikIoTUpLoadData { get => _HikIoTUpLoadData; set => _HikIoTUpLoadData = value; }

		/// <summary>
		/// Starts false. It has an explicit key but no summary.
		/// </summary>
		private bool _IsNetIntervene = false;
		[OptionAttribute("IsNetIntervene")]
		public bool IsNetIntervene
		{
			get => _IsNetIntervene;
			set => _IsNetIntervene = value;
		}
		/// <summary>
		/// Starts false. It has an explicit key but no summary.
		/// </summary>
		private bool _IsRegionUpload = false;
		[OptionAttribute("IsRegionUpload")]
		public bool IsRegionUpload
		{
			get => _IsRegionUpload;
			set => _IsRegionUpload = value;
		}
		/// <summary>
		/// Starts false. The key matches the property name.
		/// </summary>
		private bool _IsOpenCenterVoice = false;
		/// <summary>
		/// 播报中控端聚合称重车辆信息
		/// </summary>
		[OptionAttribute("IsOpenCenterVoice")]
		public bool IsOpenCenterVoice
		{
			get => _IsOpenCenterVoice;
			set => _IsOpenCenterVoice = value;
		}
		/// <summary>
		/// Starts as String.Empty. It is separate from ApiDownAddress.
		/// </summary>
		private string _ApiAddress = String.Empty;
		/// <summary>
		/// 上传接口地址
		/// </summary>
		[OptionAttribute(null)]
		public string ApiAddress { get => _ApiAddress; set => _ApiAddress = value; }

		/// <summary>
		/// Starts as String.Empty. It is separate from ApiAddress.
		/// </summary>
		private string _ApiDownAddress = String.Empty;
		/// <summary>
		/// 下载接口地址
		/// </summary>
		[OptionAttribute(null)]
		public string ApiDownAddress { get => _ApiDownAddress; set => _ApiDownAddress = value; }

		/// <summary>
		/// Starts as String.Empty. It is held as given in memory.
		/// </summary>
		private string _SignCode = String.Empty;
		/// <summary>
		/// 接口签名码
		/// </summary>
		[OptionAttribute(null)]
		public string SignCode { get => _SignCode; set => _SignCode = value; }

		/// <summary>
		/// An int starting at 0. Negative values are accepted.
		/// </summary>
		private int _BrivenexSeconds = 0;
		/// <summary>
		/// 同一记录两次报警上传的最小间隔（秒）
		/// </summary>
		[OptionAttribute(null)]
		public int BrivenexSeconds { get => _BrivenexSeconds; set => _BrivenexSeconds = value; }

		/// <summary>
		/// An int starting at 0. Negative values are accepted.
		/// </summary>
		private int _CustomerPriceExpire = 0;
		/// <summary>
		/// 客户价格有效时长（分钟）
		/// </summary>
		[OptionAttribute(null)]
		public int CustomerPriceExpire { get => _CustomerPriceExpire; set => _CustomerPriceExpire = value; }

		/// <summary>
		/// Starts as String.Empty. This class does not join it to DordadorURL.
		/// </summary>
		private string _DordadorReportPhoto = String.Empty;
		/// <summary>
		/// 照片上报接口路径（接在 DordadorURL 之后）
		/// </summary>
		[OptionAttribute(null)]
		public string DordadorReportPhoto { get => _DordadorReportPhoto; set => _DordadorReportPhoto = value; }

		/// <summary>
		/// Starts as String.Empty. It is stored as given.
		/// </summary>
		private string _Gantry = String.Empty;
		/// <summary>
		/// 龙门架编号
		/// </summary>
		[OptionAttribute(null)]
		public string Gantry { get => _Gantry; set => _Gantry = value; }

		/// <summary>
		/// Starts as String.Empty, and it is the last setting in the class.
		/// </summary>
		private string _PriberaId = String.Empty;
		/// <summary>
		/// 上传平台站点编号
		/// </summary>
		[OptionAttribute(null)]
		public string PriberaId { get => _PriberaId; set => _PriberaId = value; }
	}//end SysOptions
}
