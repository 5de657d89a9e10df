/*
 * Signals a failed tag assignment and carries a TagAssignmentExceptionType; the one-argument
 * constructor sets Unknown, so callers can still filter on ExceptionType when no cause is given.
 */
using System;

namespace NoteDeFraisPortable
{
    public class TagAssignmentException : Exception
    {
        public TagAssignmentExceptionType ExceptionType { get; private set; }

        public TagAssignmentException(string message) 
            : base(message)
        {
            ExceptionType = TagAssignmentExceptionType.Unknown;
        }

        public TagAssignmentException(string message, TagAssignmentExceptionType exceptionType)
            : base(message)
        {
            ExceptionType = exceptionType;
        }
    }
}
