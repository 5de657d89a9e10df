/*
 * Card-not-found exception; the second constructor keeps the extra details in the inherited
 * Details property, apart from the message.
 */
namespace Bratera.Service.Common.Exceptions
{
    public class BrateraCardNotFoundException : BrateraException
    {
        public BrateraCardNotFoundException(string message) : base(message)
        {

        }

        public BrateraCardNotFoundException(string message, string details) : base(message)
        {
            this.Details = details;
        }
    }
}
