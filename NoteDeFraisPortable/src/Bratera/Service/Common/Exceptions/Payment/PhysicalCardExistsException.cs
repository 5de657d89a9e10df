/*
 * BrateraException subtype whose parameterless constructor supplies a fixed default message and a
 * null inner exception. The protected constructor restores it from serialization data through the
 * base.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Exceptions.Payment
{
    [Serializable]
    public class PhysicalCardExistsException : BrateraException
    {
        public PhysicalCardExistsException() : this("generic.operation.failed", null) { }

        protected PhysicalCardExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public PhysicalCardExistsException(string message, Exception? innerException = null) : base(message, innerException)
        { }
    }
}
