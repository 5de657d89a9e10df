// Stand-in for the Android half of Microsoft.IdentityModel.Clients.ActiveDirectory (not on this host):
// the hand-back of the sign-in screen's result. No sign-in screen is opened here, so no token request
// waits for one.
using Android.App;
using Android.Content;

namespace Microsoft.IdentityModel.Clients.ActiveDirectory
{
    public static class AuthenticationAgentContinuationHelper
    {
        public static void SetAuthenticationAgentContinuationEventArgs(int requestCode, Result resultCode, Intent data)
        {
        }
    }
}
