/*
 * Not-admin exception; details given to the second constructor go to the inherited Details, not to
 * the message.
 */
namespace Bratera.Service.Common.Exceptions
{
    public class NotAdminException : BrateraException
    {
        public NotAdminException(string message) : base(message)
        {
        }

        public NotAdminException(string message, string details) : base(message)
        {
            this.Details = details;
        }
    }
}
