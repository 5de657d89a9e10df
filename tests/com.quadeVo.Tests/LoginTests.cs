using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace com.quadeVo.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LogInRefusesBadInputSwapsCompanyAndLogsOut()
        {
            var run = new AppRun();

            run.Run(
                "tap lblSigninAction",
                "tap btnLogin",
                "answer 1",
                "type UserLogin ann@acme.example",
                "type UserPassword wrong",
                "tap btnLogin",
                "answer 1",
                "type UserPassword Secret-2024",
                "tap btnLogin",
                "tap ux_understood_button",
                "tap main.menu.swapAccount",
                "tap \"Acme Services ann@acme.example\"",
                "answer Ok",
                "tap main.menu.logOut",
                "answer logout.alert.confirm",
                "type UserLogin noah@northwind.example",
                "tap btnLogin");

            Assert.Equal(0, run.ExitCode);
            // An empty mail is refused by the page, a wrong password by the server.
            Assert.Contains("alert \"exception.login.errorTitle\": exception.login.credentials", After(run.Output, "> tap btnLogin"));
            Assert.Contains("alert \"exception.login.errorTitle\": Wrong e-mail or password.", After(run.Output, "> tap btnLogin", 1));
            // The right one: the main screen, in Ann's company.
            var main = After(run.Output, "> tap ux_understood_button");
            Assert.StartsWith("screen: com.quadeVo.Fragments.SlidingMenuActivity", main);
            Assert.Contains("label: Ann Martin\n  label: Acme\n", main.Replace("\r", ""));
            // Swapped to her account in the other company.
            var swapped = After(run.Output, "> answer Ok");
            Assert.Contains("screen: com.quadeVo.Fragments.SlidingMenuActivity", swapped);
            Assert.Contains("label: Acme Services", swapped);
            // Logged out: the login page, and the server holds no session.
            Assert.StartsWith("screen: com.quadeVo.LoginActivity showing XamlForms.LoginPage", After(run.Output, "> answer logout.alert.confirm"));
            var state = JsonNode.Parse(File.ReadAllText(Path.Combine(run.ServerDirectory, "state.json")));
            Assert.Empty(state["Sessions"].AsObject());
            // A mail of a company that signs on elsewhere: its identity provider's sign-in page, for that login.
            Assert.StartsWith("screen: com.quadeVo.LoginActivity showing XamlForms.ExternalLoginWebViewPage\n"
                + "  web Browser: https://id.northwind.example/authorize?client_id=bratera-mobile&response_type=code&scope=openid&login_hint=noah%40northwind.example&",
                After(run.Output, "> tap btnLogin", 3).Replace("\r", ""));
            // A second start after the logout: the login page, as for a returning user.
            var again = new AppRun(run.DataDirectory, run.ServerDirectory);
            again.Run();
            Assert.Equal("screen: com.quadeVo.LoginActivity showing XamlForms.LoginPage", again.Screens.Last());
        }

        [Fact]
        public void TheLoginPageKeepsTheThemeOfTheMailsCompany()
        {
            var run = new AppRun();

            run.Run("tap lblSigninAction", "type UserLogin ann@acme.example", "type UserPassword Secret-2024");

            Assert.Equal(0, run.ExitCode);
            // Ann's company has a theme of its own: kept on the phone once the page knows her mail, before any login.
            Assert.Contains("#1E5AA8", File.ReadAllText(Path.Combine(run.DataDirectory, "shared_prefs", "Bratera.xml")));
        }

        /// <summary>What the run printed after the given action line (its nth time), up to the next action.</summary>
        private static string After(string output, string action, int nth = 0)
        {
            var blocks = output.Split("\n> ");
            return blocks.Where(b => ("> " + b).StartsWith(action + "\n") || ("> " + b).StartsWith(action + "\r\n"))
                .Select(b => b.Substring(b.IndexOf('\n') + 1)).ElementAt(nth);
        }
    }
}
