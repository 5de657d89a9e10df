/*
 * Invalid-argument exception; the two-argument constructor passes only the message to the base and
 * stores the details in Details.
 */
namespace Bratera.Service.Common.Exceptions
{
    public class InvalidArgumentException : BrateraException
    {
        public InvalidArgumentException(string message) : base(message)
        {
        }

        public InvalidArgumentException(string message, string details) : base(message)
        {
            this.Details = details;
        }
    }
}
