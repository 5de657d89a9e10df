/*
 * Exception derived from BrateraException, so catch blocks for that base also catch it. The
 * parameterless constructor fills Message with a fixed text and leaves InnerException null.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Exceptions.Auth
{
    [Serializable]
    public class ExternalUserNotAllowedException : BrateraException
    {
        public ExternalUserNotAllowedException() : this("generic.externalUser.unauthorized.balance", null) { }

        protected ExternalUserNotAllowedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public ExternalUserNotAllowedException(string message, Exception? innerException = null) : base(message, innerException)
        { }
    }
}
