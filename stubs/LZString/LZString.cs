// Stand-in for lz-string (not served here): the one call the project makes, decompressFromBase64, which
// cannot be written without that library's own code, so it reports the format as unsupported.
using System;

public static class LZString
{
    /// <summary>
    /// Always throws NotSupportedException: the caller (a web-session cookie reader) treats any failure as
    /// "no session".
    /// </summary>
    public static string decompressFromBase64(string compressed)
    {
        throw new NotSupportedException("lz-string decompression is not available in this build.");
    }
}
