/*
 * A PIN is set at first login and demanded at the next start. The first run turns the company's
 * HasPinCode on through SeedServer, logs in and enters the PIN twice. The second run reuses both
 * directories, so it starts logged in, and expects one wrong PIN to be refused before the right
 * one opens the main screen.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace com.quadeVo.Tests
{
    public class PinTests
    {
        [Fact]
        public void APinSetAtLoginIsAskedOnTheSecondStart()
        {
            // The app asks for a PIN only when the company's setting HasPinCode is on: Acme's administrator turns it on.
            var first = new AppRun();
            first.SeedServer(data => data["Companies"][0]["Settings"]["HasPinCode"] = "True");

            // The four digits go in twice: once to set the PIN, once to confirm it.
            first.Run(
                "tap lblSigninAction",
                "type UserLogin ann@acme.example",
                "type UserPassword Secret-2024",
                "tap btnLogin",
                "tap 1", "tap 3", "tap 5", "tap 7",
                "tap 1", "tap 3", "tap 5", "tap 7",
                "tap ux_understood_button");

            Assert.Equal(0, first.ExitCode);
            Assert.Contains("screen: com.quadevo.bratera.LocalAuthentificationActivity", first.Screens);
            Assert.Contains("label: authentification.passCode.configure", first.Output);
            Assert.Contains("label: authentification.passCode.confirm", first.Output);
            Assert.StartsWith("screen: com.quadeVo.Fragments.SlidingMenuActivity", first.Screens.Last());

            var second = new AppRun(first.DataDirectory, first.ServerDirectory);
            // Four 1s are a wrong PIN; 1 3 5 7 is the one set above.
            second.Run("tap 1", "tap 1", "tap 1", "tap 1", "tap 1", "tap 3", "tap 5", "tap 7");

            Assert.Equal(0, second.ExitCode);
            // The startup output, before the app first waits for an action.
            var beforeInput = second.Output.Substring(0, second.Output.IndexOf("waiting for input on", StringComparison.Ordinal));
            Assert.Equal("screen: com.quadevo.bratera.LocalAuthentificationActivity", beforeInput.Split("\n").Last(l => l.StartsWith("screen: ")).TrimEnd());
            Assert.Contains("label: authentification.passCode.title", beforeInput);
            // A wrong PIN is refused: after its fourth digit, the PIN screen stays and says so.
            var wrong = second.Output.Split("\n> ")[4];
            Assert.StartsWith("tap 1", wrong);
            Assert.Contains("screen: com.quadevo.bratera.LocalAuthentificationActivity", wrong);
            Assert.Contains("toast: authentification.passCode.wrongPinCode", wrong);
            // The right one opens the main screen.
            Assert.Equal("screen: com.quadeVo.Fragments.SlidingMenuActivity", second.Screens.Last());
            Assert.Contains("label: Ann Martin", second.Output.Substring(second.Output.LastIndexOf("> tap 7", StringComparison.Ordinal)));
        }
    }
}
