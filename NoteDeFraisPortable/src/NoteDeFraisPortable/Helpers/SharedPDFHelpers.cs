/*
 * Checks whether a stream holds a PDF by searching its first 200 bytes for the "%PDF" marker.
 * After a completed search, it seeks the stream to the marker if found, or back to its start if
 * not.
 */
using System.IO;

namespace NoteDeFraisPortable.Helpers
{
    public class SharedPDFHelpers
    {
        public static bool IsValidPDFHeader(Stream fileStream, out int charsToSkip)
        {
            if (fileStream is null)
            {
                charsToSkip = 0;
                return false;
            }
            // read a chunk of data from the stream
            var br = new BinaryReader(fileStream);
            var chunk = br.ReadBytes(200);
            // Streams shorter than 199 bytes are rejected without seeking back, so the position
            // stays after the bytes already read.
            if (chunk.Length < 199)
            {
                charsToSkip = 0;
                return false;
            }
            // look for the PDF header
            charsToSkip = 0;
            // The marker may start at any offset from 0 to 196, which keeps its four bytes inside
            // the 200-byte chunk. charsToSkip reports the offset where it was found.
            while (charsToSkip <= 196 && charsToSkip + 3 < chunk.Length)
            {
                if (chunk[charsToSkip] == 0x25 /* '%' */ &&
                    chunk[charsToSkip + 1] == 0x50 /* 'P' */ &&
                    chunk[charsToSkip + 2] == 0x44 /* 'D' */ &&
                    chunk[charsToSkip + 3] == 0x46 /* 'F' */)
                {
                    fileStream.Seek(charsToSkip, SeekOrigin.Begin);
                    return true;
                }
                charsToSkip++;
            }
            fileStream.Seek(0, SeekOrigin.Begin);
            return false;
        }
    }
}
