/*
 * Computes once, at type load, whether the OS is Windows NT 6.0 or later and, only on such
 * systems, whether native crypto may be used.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal static class PlatformInfo
{
	private static readonly bool s_isVistaOrLater;

	private static readonly bool s_isNativeCryptoAvailable;

	static PlatformInfo()
	{
		OperatingSystem oSVersion = Environment.OSVersion;
		s_isVistaOrLater = oSVersion.Platform == PlatformID.Win32NT && oSVersion.Version >= new Version(6, 0);
		if (IsVistaOrLater())
		{
			try
			{
				s_isNativeCryptoAvailable = CheckSession(oSVersion);
			}
			catch
			{
				s_isNativeCryptoAvailable = false;
			}
		}
	}

	public static bool IsVistaOrLater()
	{
		return s_isVistaOrLater;
	}

	public static bool IsNativeCryptoAvailable()
	{
		return s_isNativeCryptoAvailable;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static bool CheckSession(OperatingSystem op)
	{
		// Below 6.2.9200, a process in session 0 is refused. For example, 6.1.7601 in session 0
		// gives false, while the same version in session 1, or version 10.0 in session 0, gives
		// true.
		if (op.Platform == PlatformID.Win32NT && op.Version < new Version(6, 2, 9200) && Process.GetCurrentProcess().SessionId == 0)
		{
			return false;
		}
		return true;
	}
}
