/*
 * Decides once, in the static constructor, whether the assembly that holds dm allows partially
 * trusted callers, and caches the answer for AllowsPartialTrust.
 */
using System;
using System.Reflection;
using System.Security;

internal static class PartialTrustDetector
{
	private static readonly bool s_allowsPartialTrust;

	static PartialTrustDetector()
	{
		s_allowsPartialTrust = Detect();
	}

	private static bool Detect()
	{
		try
		{
			if (Environment.Version.Major < 4)
			{
				return false;
			}
			Assembly assembly = typeof(dm).Assembly;
			Assembly securityAssembly = typeof(SecurityCriticalAttribute).Assembly;
			bool result = false;
			object[] customAttributes = assembly.GetCustomAttributes(false);
			foreach (object attribute in customAttributes)
			{
				if (attribute is AllowPartiallyTrustedCallersAttribute)
				{
					result = true;
					continue;
				}
				Type type = attribute.GetType();
				// A matching attribute from the SecurityCriticalAttribute assembly whose property
				// value is not 2 returns false at once, even if the AllowPartiallyTrustedCallers
				// attribute was already seen.
				if (type.Assembly == securityAssembly && StringTable.ady(-284239650).Equals(type.FullName, StringComparison.Ordinal) && (byte)type.GetProperty(StringTable.ady(-284239821)).GetValue(attribute, null) != 2)
				{
					return false;
				}
			}
			return result;
		}
		catch
		{
			return false;
		}
	}

	public static bool AllowsPartialTrust()
	{
		return s_allowsPartialTrust;
	}
}
