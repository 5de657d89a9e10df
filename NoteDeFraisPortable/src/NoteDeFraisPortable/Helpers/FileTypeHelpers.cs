/*
 * Checks whether in-memory file content matches an expected file type by looking for known byte
 * signatures. A quick two-byte probe names the type first, a signature scan is the fallback, and
 * the answer then depends on whether an expected type was given and where the file came from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Helpers
{
	public static class FileTypeHelpers
	{
		/// <summary>
		/// Maps a lower-case extension key to one or more byte signatures; jpg and jpeg share one
		/// signature and gif has two. Zip has no entry, so the probe can name it but no signature
		/// can validate it.
		/// </summary>
		private static readonly Dictionary<string, List<byte[]>> EligibleFileHeadersByType = new Dictionary<string, List<byte[]>> {
			{ "pdf", new List<byte[]> {new byte[]{ 0x25, 0x50, 0x44, 0x46 } } },
			{ "png", new List<byte[]> {new byte[]{ 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A } } },
			{ "jpg", new List<byte[]> {new byte[]{ 0xFF, 0xD8, 0xFF } } },
			{ "jpeg", new List<byte[]> { new byte[]{ 0xFF, 0xD8, 0xFF } } },
			{ "gif", new List<byte[]> { new byte[]{ 71, 73, 70, 56, 57, 97 }, new byte[]{ 71, 73, 70, 56, 55, 97 } } },
			{ "bmp", new List<byte[]> {new byte[]{ 66, 77 } } },
			{ "ics", new List<byte[]> { new byte[] { 66, 69, 71, 73, 78, 58 } } },
			{ "msg", new List<byte[]> { new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 } } }
		};

		public static bool IsStreamCompatibleWithFileType(this MemoryStream stream, string fileType, PhotoSource? photoSource, out string foundFileType)
		{
			foundFileType = null;

			if (stream == null || stream.Length == 0)
			{
				return false;
			}

			// The whole stream is copied, so the check covers every byte regardless of the
			// stream's current position.
			byte[] buffer = stream.ToArray();

			// Files
			if (buffer[0] == 0xFF && buffer[1] == 0xD8) foundFileType = "jpg";
			else if (buffer[0] == 0x89 && buffer[1] == 0x50) foundFileType = "png";
			else if (buffer[0] == 0x47 && buffer[1] == 0x49) foundFileType = "gif";
			else if (buffer[0] == 0x25 && buffer[1] == 0x50) foundFileType = "pdf";
			else if (buffer[0] == 0x42 && buffer[1] == 0x4D) foundFileType = "bmp";
			else if (buffer[0] == 0x50 && buffer[1] == 0x4B) foundFileType = "zip";
			else if (buffer[0] == 0x42 && buffer[1] == 0x45) foundFileType = "ics";
			else if (buffer[0] == 0xD0 && buffer[1] == 0xCF) foundFileType = "msg";

			if (foundFileType.IsNullOrEmpty())
			{
				// When the two-byte probe finds nothing, the first table entry whose signature
				// appears anywhere in the buffer supplies the name, or null if none does.
				foundFileType = FileTypeHelpers.GetFileTypeFromBuffer(buffer);
			}

			// Without an expected type, or for Desktop and BackOffice sources, content passes when
			// it starts with any table signature, unless the probe named it zip.
			if (string.IsNullOrWhiteSpace(fileType) || photoSource == PhotoSource.Desktop || photoSource == PhotoSource.BackOffice)
			{
				return foundFileType != "zip" && FileTypeHelpers.DoesBufferExistInHeaders(buffer, FileTypeHelpers.EligibleFileHeadersByType);
			}

			if (string.Compare(foundFileType, fileType.Trim(), StringComparison.OrdinalIgnoreCase) == 0)
			{
				return true;
			}

			List<byte[]> headerBuffers = new List<byte[]>();

			// Image types are interchangeable: an expected "png" also accepts content carrying a
			// jpg or jpeg signature, and the reverse.
			if (fileType.Equals("png", StringComparison.OrdinalIgnoreCase) || fileType.Equals("jpeg", StringComparison.OrdinalIgnoreCase) || fileType.Equals("jpg", StringComparison.OrdinalIgnoreCase))
			{
				headerBuffers.AddRange(EligibleFileHeadersByType["png"]);
				headerBuffers.AddRange(EligibleFileHeadersByType["jpeg"]);
				headerBuffers.AddRange(EligibleFileHeadersByType["jpg"]);
			}
			else
			{
				// Other types are looked up by lower-cased key; an unknown key leaves
				// headerBuffers null and the method returns false.
				EligibleFileHeadersByType.TryGetValue(fileType.ToLowerInvariant(), out headerBuffers);
			}

			if (!headerBuffers.IsNullOrEmpty())
			{
				return headerBuffers.Any(header => IsFileTypeValid(buffer, header));
			}

			return false;
		}

		private static bool DoesBufferExistInHeaders(byte[] buffer, Dictionary<string, List<byte[]>> fileHeadersByType)
		{
			foreach (var fileHeaders in fileHeadersByType.Values)
			{
				foreach (var fileHeader in fileHeaders)
				{
					if (!fileHeader.IsNullOrEmpty() && buffer.Length >= fileHeader.Length && fileHeader.SequenceEqual(buffer.Take(fileHeader.Length)))
					{
						return true;
					}
				}
			}

			return false;
		}

		public static string GetFileTypeFromBuffer(byte[] buffer)
		{
			foreach (var fileHeaderByType in EligibleFileHeadersByType)
			{
				foreach (var headerBuffer in fileHeaderByType.Value)
				{
					if (FileTypeHelpers.IsFileTypeValid(buffer, headerBuffer))
					{
						return fileHeaderByType.Key;
					}
				}

			}

			return null;
		}

		public static bool IsFileTypeValid(byte[] buffer, byte[] header)
		{
			if (buffer.IsNullOrEmpty() || header.IsNullOrEmpty())
			{
				return false;
			}

			// Searches for the header at every offset, not just the start: a 3-byte header in a
			// 10-byte buffer is tried at offsets 0 through 6, so a buffer no longer than the
			// header never matches.
			for (int i = 0; i < buffer.Length - header.Length; i++)
			{
				var subArray = buffer.SubArray(i, header.Length);

				// Check if the header is in buffer
				if (header.SequenceEqual(subArray))
				{
					return true;
				}
			}

			return false;
		}
	}
}
