using System.Text;

namespace NoteDeFraisPortable.Helpers
{
    /// <summary>
    /// The text encoding the server reads and writes: UTF-8.
    /// </summary>
    public static class ServerSideEncodingHelpers
    {
        public static Encoding DefaultEncoding => Encoding.UTF8;
    }
}
