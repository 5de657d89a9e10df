/*
 * Adapts the static Xamarin.Essentials WebAuthenticator to IWebAuthenticator by passing the login
 * and callback URIs straight through and returning its task.
 */
using NoteDeFraisPortable.WebService.WebAuthenticator;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NoteDeFraisPortable.WebService
{
    public class BrateraWebAuthenticator : IWebAuthenticator
    {
        public Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl)
        {
            return Xamarin.Essentials.WebAuthenticator.AuthenticateAsync(url, callbackUrl);
        }
    }
}
