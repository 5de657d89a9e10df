/*
 * BrateraException subtype that can carry optional Details text besides its message. A
 * parameterless throw falls back to a fixed default message.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Exceptions.Auth
{
    [Serializable]
    public class NotAllowedException : BrateraException
    {
        /// <summary>
        /// This resolves to the single-string constructor, because that overload matches without
        /// filling an optional parameter, so InnerException stays null.
        /// </summary>
        public NotAllowedException() : this("generic.operation.notAllowed")
        { }

        protected NotAllowedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public NotAllowedException(string message, Exception? innerException = null) : base(message, innerException)
        { }

        public NotAllowedException(string message, string details) : base(message)
        {
            Details = details;
        }

        public NotAllowedException(string message) : base(message)
        {
        }
    }
}
