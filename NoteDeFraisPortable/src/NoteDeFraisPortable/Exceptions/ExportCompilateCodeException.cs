/*
 * Exception type that takes only a message; it is marked serializable.
 */
namespace NoteDeFraisPortable.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class ExportCompilateCodeException : Exception
    {
        public ExportCompilateCodeException(string message) : base(message)
        {
        }

        /// <summary>
        /// Restores the exception from serialized data during deserialization.
        /// </summary>
        protected ExportCompilateCodeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
