/*
 * Adds two POST calls of the one-click sign-up to the base client. One completes the sign-up with
 * a social login, the other sends a confirmation email. Both pass a relative path and the given
 * body to CallPOSTSafe and return its task unchanged.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.SocialSSO;

namespace Bratera.Service.Client
{
    /// <summary>
    /// Server calls of the one-click sign-up that need no signed-in user.
    /// </summary>
    public static class OneClickSignUpClientExtensions
    {
        public static Task<OneClickSignUpFormResult> CompleteOneClickSignUpWithSocialLogin(this IBrateraBaseClient client, SocialAuth socialAuth, OneClickSignUpForm form)
        {
            // socialAuth is dereferenced before the call, so it must not be null. The provider is
            // formatted with the invariant culture and the token is URL-escaped; a null token
            // becomes an empty tokenId. For example, a token "a+b" is sent as tokenId=a%2Bb.
            return client.CallPOSTSafe<OneClickSignUpFormResult, OneClickSignUpForm>(
                string.Format(CultureInfo.InvariantCulture, "oneClick/socialSignUp/?provider={0}&tokenId={1}", socialAuth.Provider, Uri.EscapeDataString(socialAuth.TokenId ?? string.Empty)), form);
        }

        public static Task<BaseResponse> SendConfirmationEmail(this IBrateraBaseClient client, ConfirmationEmailInput input)
        {
            // The path has no query string; the whole input goes in the request body.
            return client.CallPOSTSafe<BaseResponse, ConfirmationEmailInput>("oneClick/confirmationEmail/", input);
        }
    }
}
