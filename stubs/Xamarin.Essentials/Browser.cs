// Stand-in for Xamarin.Essentials (not served usable here): no browser; sign-in in a browser ends as
// the user cancelling it, so no one is ever signed in by it.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static Task OpenAsync(Uri uri) => Task.CompletedTask;
    }

    public static class WebAuthenticator
    {
        public static Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl)
        {
            return Task.FromCanceled<WebAuthenticatorResult>(new CancellationToken(true));
        }
    }

    public class WebAuthenticatorResult
    {
    }
}
