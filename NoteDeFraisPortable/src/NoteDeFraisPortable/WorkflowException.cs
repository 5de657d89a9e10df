/*
 * Signals a workflow error whose cause is a required WorkflowExceptionType, fixed at construction
 * because its setter is private.
 */
using System;

namespace NoteDeFraisPortable
{
    public class WorkflowException : Exception
    {
        public WorkflowExceptionType ExceptionType { get; private set; }

        public WorkflowException(string errorMessage, WorkflowExceptionType exceptionType)
            : base(errorMessage)
        {
            ExceptionType = exceptionType;
        }
    }
}
