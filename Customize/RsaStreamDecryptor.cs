/*
 * Returns a stream that decrypts its input block by block with an RsaBlockEngine set for
 * decryption. The modulus is built from nBytes followed by the Base64-decoded priKey, with the
 * fixed exponent 65537.
 */
using System;
using System.IO;

internal static class RsaStreamDecryptor
{
	private static readonly cs PublicExponent = cs.ahg(65537uL);

	private static readonly ft s_settings = new ft();

	public static Stream Decrypt(Stream input, byte[] nBytes, string priKey)
	{
		// Invalid Base64 throws FormatException before any stream is built.
		byte[] keyBytes = Convert.FromBase64String(priKey);
		byte[] material = new byte[nBytes.Length + keyBytes.Length];
		Buffer.BlockCopy(nBytes, 0, material, 0, nBytes.Length);
		Buffer.BlockCopy(keyBytes, 0, material, nBytes.Length, keyBytes.Length);
		cs modulus = new cs(1, material);
		al keyParameters = new al(false, modulus, PublicExponent);
		gg cipher = new gg(new RsaBlockEngine(false, keyParameters, false));
		gw blockBuffer = new gw();
		blockBuffer.bbl(cipher.__ned0e0f5011f104b96b17588d());
		return new am(new gm(input, cipher), blockBuffer, s_settings, false);
	}
}
