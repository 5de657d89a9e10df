/*
 * Payload carrying one email to validate.
 */
namespace NoteDeFraisPortable.Model.Payment
{
    public class EmailValidityRequest
    {
        public string Email { get; set; }

        public EmailValidityRequest(string email)
        {
            Email = email;
        }
    }
}
