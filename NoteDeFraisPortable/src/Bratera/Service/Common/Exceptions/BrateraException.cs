/*
 * Base exception that adds a settable Details string next to the standard message and inner
 * exception. Details stays null unless the two-string constructor or the setter fills it.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Exceptions
{
    public class BrateraException : Exception
    {
        public string Details { get; set; }

        public BrateraException()
        {
        }

        public BrateraException(string message) : base(message)
        {
        }

        public BrateraException(string message, string details) : base(message)
        {
            Details = details;
        }

        /// <summary>
        /// Only the base Exception fields are restored here; Details is not read back from info.
        /// </summary>
        protected BrateraException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public BrateraException(string message, Exception? innerException = null) : base(message, innerException)
        { }
    }
}
