/*
 * BrateraException subtype with a fixed default message. The parameterless constructor chains to
 * the message-and-inner constructor with a null inner exception, and the protected constructor
 * rebuilds the exception from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Exceptions.Payment
{
    [Serializable]
    public class BankingAccountNameExistsException : BrateraException
    {
        public BankingAccountNameExistsException() : this("generic.operation.notAllowed", null) { }

        protected BankingAccountNameExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public BankingAccountNameExistsException(string message, Exception? innerException = null) : base(message, innerException)
        { }
    }
}
