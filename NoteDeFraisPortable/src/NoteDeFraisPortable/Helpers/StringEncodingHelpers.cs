/*
 * Exposes the server-side default text encoding under this namespace, reading it again on every
 * access.
 */
using System.Text;
using Bratera.Foundations.DotNetExtensions;

namespace NoteDeFraisPortable.Helpers
{
    public static class StringEncodingHelpers
    {
        public static Encoding DefaultEncoding => ServerSideEncodingHelpers.DefaultEncoding;
    }
}
