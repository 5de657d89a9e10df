/*
 * BrateraException subtype whose parameterless constructor passes a fixed default message and a
 * null inner exception to its own two-argument constructor, which forwards both to the base.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Exceptions.Payment
{
    [Serializable]
    public class InvalidPaymentRoleException : BrateraException
    {
        public InvalidPaymentRoleException() : this("generic.operation.notAllowed", null) { }

        protected InvalidPaymentRoleException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public InvalidPaymentRoleException(string message, Exception? innerException = null) : base(message, innerException)
        { }
    }
}
