/*
 * Exception that pairs its message and inner exception with an arbitrary attached object, for code
 * that catches it to inspect.
 */
using System;
using System.Runtime.Serialization;

namespace Bratera.Service.Common.Exceptions
{
    [Serializable]
    public class BrateraServerException : Exception
    {
        public BrateraServerException(string message, System.Exception innerException, object objectToAttach) : base(message, innerException)
        {
            ObjectToAttach = objectToAttach;
        }

        /// <summary>
        /// Takes its message from innerException, so that argument must not be null: reading its
        /// Message property on null throws before the base constructor runs.
        /// </summary>
        public BrateraServerException(Exception innerException, object objectToAttach) : base(innerException.Message, innerException)
        {
            ObjectToAttach = objectToAttach;
        }

        protected BrateraServerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public object ObjectToAttach { get; set; }
    }
}
