namespace Weighing
{
	/// <summary>
	/// The settings of UpLoadRalvolinData_JY the first commit declares as fields and never assigns
	/// and that have no 程投中心 option of their own: province, system and site ids, the cx-auth
	/// application key and secret, and the over-limit rate. Stored like the other options, under
	/// the property names; empty until set.
	/// </summary>
	public partial class SysOptions
	{
		[OptionAttribute(null)] public string JYProvince { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JYSystemid { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JYSiteid { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JYAuthAppKey { get; set; } = string.Empty;
		[OptionAttribute(null)] public string JYSecrectKey { get; set; } = string.Empty;
		[OptionAttribute(null)] public int JYSuperLimitRate { get; set; }
	}
}
