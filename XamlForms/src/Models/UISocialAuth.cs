/*
 * Carries the result of a social sign-in to the UI: the token, email and name, the provider,
 * whether the email is private, and any error to show the user.
 */
using NoteDeFraisPortable.Model.SocialSSO;

namespace XamlForms.Models
{
    public  class UISocialAuth
    {
        public string Token { get; set; }

        public string Email { get; set; }

        public SocialSSoProviderType Provider { get; set; }

        public bool IsPrivateEmail { get; set; }

        public bool IsError { get; set; }

        public string UserMessage { get; set; }

        public string LastName { get; set; }

        public string FirstName { get; set; }
    }
}
