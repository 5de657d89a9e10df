using System;

namespace NoteDeFraisPortable
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Technical description of the exception: type, message, inner exceptions and stack trace.
        /// </summary>
        public static string Describe(this Exception exception)
        {
            return exception?.ToString();
        }
    }
}
