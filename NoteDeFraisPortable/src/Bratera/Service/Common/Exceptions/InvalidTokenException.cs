/*
 * Invalid-token exception carrying a message and, through the second constructor, a details string
 * kept in the inherited Details.
 */
namespace Bratera.Service.Common.Exceptions
{
    public class InvalidTokenException : BrateraException
    {
        public InvalidTokenException(string message) : base(message)
        {
        }

        public InvalidTokenException(string message, string details) : base(message)
        {
            this.Details = details;
        }
    }
}
