using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NoteDeFraisPortable.WebService.WebAuthenticator
{
    /// <summary>
    /// Opens the browser sign-in flow at url and completes when it comes back to callbackUrl.
    /// </summary>
    public interface IWebAuthenticator
    {
        Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl);
    }
}
