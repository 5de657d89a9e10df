using System.IO;

namespace NoteDeFraisPortable.Extensions
{
	public static class StreamExtensions
	{
		/// <summary>
		/// True for a missing stream or one without content.
		/// </summary>
		public static bool IsNullOrEmpty(this Stream stream)
		{
			return stream == null || stream.Length == 0;
		}
	}
}
