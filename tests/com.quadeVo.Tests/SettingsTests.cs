/*
 * Checks that user settings are saved and that an incomplete settings form is refused. The first
 * test edits the phone number and the reimburse default, confirms the save, and checks the toast
 * and the server's account record. It then starts a second run on the same phone data and server,
 * which begins already signed in. That second run checks that the values are reloaded, that the
 * about page shows the version, and that a flagged expense shows its notification in the other
 * company's account. The second test clears the first name and expects an error alert with no
 * confirmation.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace com.quadeVo.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The shared sign-in steps each test prefixes with Concat; the last tap dismisses the
        /// prompt shown after signing in.
        /// </summary>
        static readonly string[] LogIn =
        {
            "tap lblSigninAction",
            "type UserLogin ann@acme.example",
            "type UserPassword Secret-2024",
            "tap btnLogin",
            "tap ux_understood_button"
        };

        [Fact]
        public void AChangedSettingIsKeptByTheServerAndOnTheNextStart_AboutShowsTheVersion()
        {
            var run = new AppRun();

            // The save is followed by a yes to the prompt it raises, and only then is the update
            // toast expected.
            run.Run(LogIn.Concat(new[]
            {
                "tap main.menu.settings",
                "type phoneNumber 0102030405",
                "pick defaultToReimburseValue off",
                "tap appBar.list.add",
                "answer choice.yes"
            }).ToArray());

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("toast: setting.form.updateMessage", run.Output);
            using (var state = JsonDocument.Parse(File.ReadAllText(Path.Combine(run.ServerDirectory, "state.json"))))
            {
                // The account is matched on both mail and the new phone number because the same
                // mail has accounts in two companies. TryGetProperty lets accounts with no
                // PhoneNumber be passed over instead of throwing.
                var ann = state.RootElement.GetProperty("Accounts").EnumerateArray()
                    .Single(a => a.GetProperty("Mail").GetString() == "ann@acme.example" && a.TryGetProperty("PhoneNumber", out var phone) && phone.GetString() == "0102030405");
                // The server stores ToReimburse as the string "False", not as a JSON boolean, so
                // it is read with GetString.
                Assert.Equal("False", ann.GetProperty("Settings").GetProperty("ToReimburse").GetString());
            }

            // Reusing both directories keeps the phone's stored session, which is why this run has
            // no sign-in steps.
            var again = new AppRun(run.DataDirectory, run.ServerDirectory);
            // Her account in the other company holds an expense whose picture the server flagged: its notifications.
            again.Run("tap main.menu.settings", "tap main.menu.about", "back", "tap main.menu.swapAccount", "tap \"Acme Services ann@acme.example\"",
                "answer Ok", "tap \"Cafe du Port\"", "tap ux_understood_button", "tap imageFeaturesInfoIcon");

            Assert.Equal(0, again.ExitCode);
            Assert.Contains("edit phoneNumber: 0102030405", again.Output);
            Assert.Contains("checkbox defaultToReimburseValue (off)", again.Output);
            Assert.Contains("label: about.form.lblVersion : 1.0", again.Output);
            Assert.Contains("row (disabled): Poor picture quality The receipt's picture is too small to be read.", again.Output);
        }

        [Fact]
        public void SettingsWithoutAFirstNameAreRefused()
        {
            var run = new AppRun();

            // "type firstName" with no text leaves the first name empty before saving.
            run.Run(LogIn.Concat(new[] { "tap main.menu.settings", "type firstName", "tap appBar.list.add" }).ToArray());

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("alert: setting.form.errorUpdate", run.Output);
            // No confirmation text anywhere in the output shows that the save stopped at
            // validation, before any prompt.
            Assert.DoesNotContain("setting.form.confirm", run.Output);
        }
    }
}
