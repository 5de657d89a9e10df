/*
 * BrateraException subtype with its own fixed default message, used when it is thrown without
 * arguments. The other constructors forward message, inner exception or serialization data to the
 * base.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Exceptions.Payment
{
    [Serializable]
    public class PinNotReadyException : BrateraException
    {
        public PinNotReadyException() : this("brateraCards.card.physical.pinNotReady", null) { }

        protected PinNotReadyException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public PinNotReadyException(string message, Exception? innerException = null) : base(message, innerException)
        { }
    }
}
