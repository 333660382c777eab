using System;

/// <summary>
/// The obfuscator's encrypted string table (az.adi(id) in FileService, UpLoadGzhyData,
/// DownloadData.Prices, DatabaseVer.ColumnUpgrades). Its encrypted data and decoder are not part of the tree, and
/// the project decodes none of these strings: every lookup fails, so the code that needs one of
/// them stops at that point (inside its own error handling).
/// </summary>
internal static class az
{
    public static string adi(int id)
    {
        throw new NotSupportedException("obfuscated string " + id + " is not available (the encrypted string table is not part of the program)");
    }
}
