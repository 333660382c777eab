using System;

/// <summary>
/// The obfuscator's encrypted string lookups of the plug-in (bi.ady(id) in Alvimex/Pay/WoSai/WoSaiApi,
/// (id).py() in Gddc/HeartBeat). Their encrypted data and decoder are not part of the tree, and the project decodes
/// none of these strings: every lookup fails, so the code that needs one of them stops at that point.
/// </summary>
internal static class bi
{
    public static string ady(int id)
    {
        throw new NotSupportedException("obfuscated string " + id + " is not available (the encrypted string table is not part of the plug-in)");
    }
}

internal static class HiddenStrings
{
    public static string py(this int id) => bi.ady(id);
}
