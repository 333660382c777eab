/*
 * Declares Windows CNG calls from ncrypt.dll that open a key storage provider, import a key blob
 * and encrypt. The handle classes free their handles through NCryptFreeObject. Each call returns a
 * status for ThrowIfFailed to check.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

internal static class NCryptNative
{
	/// <summary>
	/// Holds the header fields of the CNG RSA key blob in their order; in the blob, the exponent,
	/// modulus and prime bytes follow with these lengths.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct RsaKeyBlob
	{
		public uint Magic;

		public int BitLength;

		public int PublicExponentLength;

		public int ModulusLength;

		public int Prime1Length;

		public int Prime2Length;
	}

	[System.Security.SecurityCritical]
	public sealed class SafeProviderHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public SafeProviderHandle()
			: base(true)
		{
		}

		/// <summary>
		/// In both handle classes only a zero handle counts as invalid; -1 is treated as a real
		/// handle.
		/// </summary>
		public override bool IsInvalid
		{
			get
			{
				return handle == IntPtr.Zero;
			}
		}

		protected override bool ReleaseHandle()
		{
			// Release counts as successful only when NCryptFreeObject returns status 0.
			return NCryptNative.FreeObject(handle) == 0;
		}
	}

	[System.Security.SecurityCritical]
	public sealed class SafeKeyHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		public SafeKeyHandle()
			: base(true)
		{
		}

		public override bool IsInvalid
		{
			get
			{
				return handle == IntPtr.Zero;
			}
		}

		protected override bool ReleaseHandle()
		{
			return NCryptNative.FreeObject(handle) == 0;
		}
	}

	[DllImport("ncrypt.dll", EntryPoint = "NCryptOpenStorageProvider", CharSet = CharSet.Unicode)]
	public static extern uint OpenStorageProvider(out SafeProviderHandle provider, string providerName, uint flags);

	[DllImport("ncrypt.dll", EntryPoint = "NCryptImportKey", CharSet = CharSet.Unicode)]
	public static extern uint ImportKey(SafeProviderHandle provider, IntPtr importKey, string blobType, IntPtr parameterList, out SafeKeyHandle key, [MarshalAs(UnmanagedType.LPArray)] byte[] data, int dataLength, uint flags);

	[DllImport("ncrypt.dll", EntryPoint = "NCryptEncrypt")]
	public static extern uint Encrypt(SafeKeyHandle key, [MarshalAs(UnmanagedType.LPArray)] byte[] input, int inputLength, IntPtr paddingInfo, [MarshalAs(UnmanagedType.LPArray)] byte[] output, int outputLength, out int resultLength, int flags);

	[DllImport("ncrypt.dll", EntryPoint = "NCryptFreeObject")]
	public static extern uint FreeObject(IntPtr handle);

	public static void ThrowIfFailed(uint status)
	{
		// Any non-zero status throws with the status in decimal as the message, so status 5 gives
		// the message "5".
		if (status != 0u)
		{
			throw new InvalidOperationException(status.ToString());
		}
	}
}
