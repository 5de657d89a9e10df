// Stand-in for Microsoft.AppCenter (not served here): starting the SDK and naming the user, with no service behind it.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }

        public static void SetUserId(string userId)
        {
        }
    }
}
