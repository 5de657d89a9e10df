using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Exceptions
{
    /// <summary>
    /// An operation could not be carried out; Message holds a translation key.
    /// </summary>
    [Serializable]
    public class OperationFailedException : BrateraException
    {
        public OperationFailedException() : this("generic.operation.failed", null) { }

        protected OperationFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public OperationFailedException(string message, Exception? innerException = null) : base(message, innerException)
        { }
    }
}
