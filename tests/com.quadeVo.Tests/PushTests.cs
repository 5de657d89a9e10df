/*
 * Sends one push before login and one after it in a single run, and checks that only the second
 * reaches the device and is shown as a notification.
 */
using Xunit;

namespace com.quadeVo.Tests
{
    public class PushTests
    {
        [Fact]
        public void APushReachesTheDeviceOnceItsTokenIsRegisteredAtLoginAndIsShown()
        {
            var run = new AppRun();

            run.Run(
                "push alert=Early category=InvoiceNotificationCategory",
                "tap lblSigninAction",
                "type UserLogin ann@acme.example",
                "type UserPassword Secret-2024",
                "tap btnLogin",
                "tap ux_understood_button",
                "push alert=Approved title=Report category=InvoiceNotificationCategory");

            Assert.Equal(0, run.ExitCode);
            // Before login the hub holds no registration of the device's token: the server's push does not reach it.
            Assert.Contains("the push does not reach the device: the notification hub holds no registration of its token", run.Output);
            // The search starts at the sign-in tap, so the echoed push command before it does not
            // count; the early alert text must not appear anywhere afterwards.
            Assert.DoesNotContain("Early", run.Output.Substring(run.Output.IndexOf("> tap lblSigninAction")));
            Assert.Contains("notification \"Report\": Approved", run.Output);
            Assert.EndsWith("screen: com.quadeVo.Fragments.SlidingMenuActivity", run.Screens[^1]);
        }
    }
}
