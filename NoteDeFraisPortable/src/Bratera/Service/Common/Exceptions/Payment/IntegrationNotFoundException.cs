using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Exceptions.Payment
{
    /// <summary>
    /// Derives from Exception directly, so BrateraException handlers do not catch it and it has no
    /// Details.
    /// </summary>
    public class IntegrationNotFoundException : Exception
    {
        public IntegrationNotFoundException() : this("generic.operation.failed", null) { }

        protected IntegrationNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public IntegrationNotFoundException(string message, Exception? innerException = null) : base(message, innerException)
        { }
    }
}
