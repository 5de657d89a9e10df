/*
 * Drives the app end to end through AppRun, which plays scripted commands and records screens and
 * output, with the server's state kept as JSON in a directory. The first run signs in as an
 * employee, finds no card, requests a budget and cancels its disabling. The second run uses the
 * same server directory and signs in as the manager, who sees and approves that request and then
 * opens a listed item's transactions. After each run the recorded output and state.json are
 * checked, so the second run depends on what the first left on the server.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace com.quadeVo.Tests
{
    public class CardsTests
    {
        [Fact]
        public void NoCardSaysSoABudgetRequestedIsKeptAndListedASyncedTransactionIsListed()
        {
            var run = new AppRun();

            // Order matters: the budget must exist before the delete icon is tapped, and the
            // cancel answer closes the disable prompt so the budget stays pending.
            run.Run(
                "tap lblSigninAction",
                "type UserLogin ann@acme.example",
                "type UserPassword Secret-2024",
                "tap btnLogin",
                "tap ux_understood_button",
                "tap main.menu.virtualCards",
                "tap virtualCard.list.noElements.Button",
                "type entryName Train tickets",
                "type entryAmount 120",
                "tap btnRequest",
                "tap ic_delete_coworker",
                "answer logout.alert.cancel",
                "tap virtualCard.details");

            Assert.Equal(0, run.ExitCode);
            // No card yet: the card screen says so and offers to ask for one.
            Assert.Contains("label: virtualCard.list.noElements.Title", run.Output);
            Assert.Contains("row: Train tickets virtualCard.State.PendingApproval virtualCard.amount 120.00 EUR", run.Output);
            // Her own budget offers to disable it: the disable prompt opens, and cancelling leaves it pending (Max's tab below).
            Assert.Contains("prompt \"virtualCard.message.disable\"", run.Output);
            // Screens[^1] is the last screen shown, here the card page opened by the details tap.
            Assert.Equal("screen: com.quadevo.bratera.Activities.Forms.AddVirtualCardActivity showing XamlForms.Pages.VirtualCardPage", run.Screens[^1]);
            // Only the output after the last details tap is searched, so the label must come from
            // the opened card and not from the list.
            Assert.Contains("label: Train tickets", run.Output.Substring(run.Output.LastIndexOf("> tap virtualCard.details")));
            using (var state = JsonDocument.Parse(File.ReadAllText(Path.Combine(run.ServerDirectory, "state.json"))))
            {
                // Single fails the test if the server holds no budget or more than one.
                var budget = state.RootElement.GetProperty("Items").EnumerateArray()
                    .Single(i => i.GetProperty("Kind").GetString() == "VirtualCard");
                Assert.Equal("7e2d4b6a-3c5e-4f70-9a1b-2c3d4e5f6a7b", budget.GetProperty("UserId").GetString());
                Assert.Equal("Train tickets", budget.GetProperty("Data").GetProperty("Item").GetProperty("Name").GetString());
                Assert.Equal(120m, budget.GetProperty("Data").GetProperty("Item").GetProperty("Amount").GetDecimal());
            }

            // Max, her manager, lists her request in his budgets tab and approves it; his card transaction, synced with
            // the expense it paid, is listed from that expense.
            var transactions = new AppRun(serverDirectory: run.ServerDirectory);
            // Because the server directory is shared, this run starts from the state the first run
            // left.
            transactions.Run(
                "tap lblSigninAction",
                "type UserLogin max@acme.example",
                "type UserPassword Manager-2024",
                "tap btnLogin",
                "tap ux_understood_button",
                "tap main.menu.manager",
                "tap main.menu.budgets",
                "tap company.mission.approveButtonTitle",
                "back",
                "tap \"Rail Co\"",
                "tap ux_understood_button",
                "tap viewTransactions");

            Assert.Equal(0, transactions.ExitCode);
            // The budgets tab's output lies between its tap and the back command, so the request
            // must be listed there as pending.
            Assert.Contains("row: Train tickets virtualCard.State.PendingApproval virtualCard.amount 120.00 EUR", transactions.Between("> tap main.menu.budgets", "> back"));
            // His approval is kept on the server: the budget's state is Approved (CardState 2).
            using (var state = JsonDocument.Parse(File.ReadAllText(Path.Combine(run.ServerDirectory, "state.json"))))
                Assert.Equal(2, state.RootElement.GetProperty("Items").EnumerateArray()
                    .Single(i => i.GetProperty("Kind").GetString() == "VirtualCard").GetProperty("Data").GetProperty("Item").GetProperty("State").GetInt32());
            Assert.Equal("screen: com.quadevo.TransactionListActivity showing Xamarin.Forms.ContentPage", transactions.Screens[^1]);
            // Only the output after the last transactions tap is kept.
            var listed = transactions.Output.Substring(transactions.Output.LastIndexOf("> tap viewTransactions"));
            Assert.Contains("tab (shown): tab.added (1)", listed);
            // Exactly one indented row must follow, and it must carry the paid amount.
            Assert.Contains("42.00 EUR", listed.Split('\n').Single(l => l.StartsWith("  row: ")));
        }
    }
}
