/*
 * One run adds an expense so the server holds it. A second AppRun shares only the server
 * directory, logs in, and must list that expense both right after login and after a
 * pull-to-refresh. Each phase is sliced out of the output by the text of its action.
 */
using System.Linq;
using Xunit;

namespace com.quadeVo.Tests
{
    /// <summary>The expense list and its sync: a fresh install lists what the server holds; a pull syncs.</summary>
    public class ListAndSyncTests
    {
        /// <summary>
        /// Shared login steps; the last one dismisses the first-run notice.
        /// </summary>
        private static readonly string[] LogIn =
        {
            "tap lblSigninAction", "type UserLogin ann@acme.example", "type UserPassword Secret-2024", "tap btnLogin",
            "tap ux_understood_button"
        };

        [Fact]
        public void AFreshInstallListsTheExpensesTheServerHoldsAndAPullSyncsThem()
        {
            // The server comes to hold an expense: Ann adds it on a first phone.
            var seed = new AppRun();
            seed.Run(LogIn.Concat(new[]
            {
                "tap fabMenu", "tap layBottomOptionAddInvoice", "answer alerteSeen.cancel", "tap ux_understood_button",
                "pick spinnerCategory Transport", "type editTextInvoiceValue 12.50", "tap pickDate", "answer 2025-06-30",
                "tap appBar.list.add"
            }).ToArray());
            // The seed run must have created the expense before the second run can read it.
            Assert.Contains("toast: invoice.create.notification", seed.Output);

            // A fresh install, the same server.
            var run = new AppRun(serverDirectory: seed.ServerDirectory);
            // Fresh data directory, same server; the swipe triggers the pull.
            run.Run(LogIn.Concat(new[] { "tap swipe_refresh_layout" }).ToArray());

            Assert.Equal(0, run.ExitCode);
            Assert.Equal("screen: com.quadeVo.Fragments.SlidingMenuActivity", run.Screens.Last());
            var afterLogin = run.Output.Substring(run.Output.IndexOf("> tap ux_understood_button", System.StringComparison.Ordinal));
            // The slice ends at the swipe, so the row must come from the initial load, not the
            // pull.
            Assert.Matches(@"row: .*6/30/2025 .*France invoice\.State\.Validated", afterLogin.Substring(0, afterLogin.IndexOf("> tap swipe_refresh_layout", System.StringComparison.Ordinal)));
            var afterPull = run.Output.Substring(run.Output.IndexOf("> tap swipe_refresh_layout", System.StringComparison.Ordinal));
            Assert.Matches(@"row: .*6/30/2025 .*France invoice\.State\.Validated", afterPull);
            // After the pull the list must still hold the expense, not an empty-list message.
            Assert.DoesNotContain("nothing", afterPull);
        }
    }
}
