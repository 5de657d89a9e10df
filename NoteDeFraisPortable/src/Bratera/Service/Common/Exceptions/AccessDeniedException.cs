/*
 * Access-denied exception; the second constructor also puts the details string in the inherited
 * Details property.
 */
namespace Bratera.Service.Common.Exceptions
{
    public class AccessDeniedException : BrateraException
    {
        public AccessDeniedException(string message) : base(message)
        {
        }

        public AccessDeniedException(string message, string details) : base(message)
        {
            this.Details = details;
        }
    }
}
