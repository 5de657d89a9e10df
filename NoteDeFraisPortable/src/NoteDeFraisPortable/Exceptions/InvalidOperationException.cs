/*
 * Custom exception whose short name, inside this namespace, binds to this type instead of
 * System.InvalidOperationException.
 */
namespace NoteDeFraisPortable.Exceptions
{
    using System;

    public class InvalidOperationException : Exception
    {
        /// <summary>
        /// The parameterless form uses the fixed message global.error.invalid.
        /// </summary>
        public InvalidOperationException() : base("global.error.invalid")
        {
        }

        public InvalidOperationException(string message) : base(message)
        {
        }

        public InvalidOperationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
