/*
 * Subtype of OperationFailedException, so handlers for that type also catch it. The parameterless
 * constructor supplies a fixed default message and forwards a null inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Exceptions.Payment
{
    [Serializable]
    public class SwanAccountNotFoundException : OperationFailedException
    {
        public SwanAccountNotFoundException() : this("generic.operation.failed", null) { }

        protected SwanAccountNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public SwanAccountNotFoundException(string message, Exception? innerException = null) : base(message, innerException)
        { }
    }
}
