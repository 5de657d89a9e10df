/*
 * Packs several page streams into one byte array and unpacks them again. The layout is a 4-byte
 * stream count, then one 4-byte length per stream, then the stream contents back to back. Integers
 * use BitConverter's machine byte order. JoinStreams writes this layout and SplitStreams reads it,
 * so both must change together.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using Bratera.Foundations.DotNetExtensions;

namespace NoteDeFraisPortable.Helpers
{
    public static class MultiPageInvoiceHelper
    {
        public static List<byte[]> SplitStreams(byte[] streamBytes)
        {
            if (!streamBytes.IsNullOrEmpty())
            {
                // Example: two streams of 3 and 5 bytes give a 12-byte header (the count plus two
                // lengths). The first stream then occupies bytes 12 to 14 and the second bytes 15
                // to 19.
                int numberOfStream = BitConverter.ToInt32(streamBytes.Take(4).ToArray(), 0);

                List<byte[]> streams = new List<byte[]>();
                int totalPreviousStreamsLength = 0;
                // The count and lengths are read from the data itself. If a length claims more
                // bytes than remain, Take returns a shorter array instead of throwing.
                for (int i = 0; i < numberOfStream; i++)
                {
                    // Get the current stream length
                    int byteStreamLenth = BitConverter.ToInt32(streamBytes.Skip(4 * (i + 1)).Take(4).ToArray(), 0); // Take 4 byte at a specific position and parse it to Int32

                    // Added Stream to the list
                    streams.Add(streamBytes.Skip(4 * (numberOfStream + 1) + totalPreviousStreamsLength).Take(byteStreamLenth).ToArray());

                    // The running sum of earlier lengths gives the next stream's offset past the
                    // header.
                    totalPreviousStreamsLength += byteStreamLenth; // Update total
                }

                return streams;
            }
            // Null or empty input yields null, not an empty list.
            return null;
        }

        public static byte[] JoinStreams(IList<MemoryStream> streams)
        {
            if (!streams.IsNullOrEmpty())
            {
                int numberOfStreams = streams.Count;

                long totalStreamsLength = streams.Sum(s => s.Length);

                // Header of 4 × (count + 1) bytes, plus the sum of all content lengths.
                long computedSize = 4 * (numberOfStreams + 1) + totalStreamsLength;

                byte[] buffer = new byte[computedSize];
                // Write the number of streams
                BitConverter.GetBytes(numberOfStreams).CopyTo(buffer, 0);

                for (int i = 0, totalPreviousStreamsLength = 0; i < streams.Count; i++)
                {
                    var ms = streams[i];
                    // Lengths are stored as 32-bit ints, so each stream's long length is cast
                    // down.
                    var size = (int)ms.Length;

                    // Write the size of the current stream
                    BitConverter.GetBytes(size).CopyTo(buffer, 4 * (i + 1));

                    // Write the content of the current stream
                    ms.ToArray().CopyTo(buffer, 4 * (numberOfStreams + 1) + totalPreviousStreamsLength);

                    totalPreviousStreamsLength += size; // Update total
                }

                return buffer;
            }
            // A null or empty list gives null.
            return null;
        }
    }
}
