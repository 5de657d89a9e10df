/*
 * A first launch with no data and no commands must show exactly the splash page and then the first
 * sign-up page.
 */
using Xunit;

namespace com.quadeVo.Tests
{
    public class StartTests
    {
        [Fact]
        public void AFreshInstallShowsTheSplashThenTheSignUpPage()
        {
            var run = new AppRun();

            // Run with no commands only launches the app, so Screens holds just startup
            // navigation.
            run.Run();

            Assert.Equal(0, run.ExitCode);
            Assert.Equal(new[]
            {
                "screen: com.quadeVo.SplashActivity showing XamlForms.SplashPage",
                "screen: com.quadevo.bratera.OneClickSignup.OneClickSignupActivity showing XamlForms.OneClickSignupPage1"
            }, run.Screens);
        }
    }
}
