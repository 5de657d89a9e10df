/*
 * Follows an expense from its creation through a manager's validation, with two users sharing one
 * server directory. The employee adds a 40 meal expense that breaks two meal rules, duplicates it
 * twice with one copy dated tomorrow, saves a copy that is flagged as a duplicate, and sends two
 * expenses. After sending, the server holds the report in validation with Max as validator. The
 * manager then signs in on a fresh phone, rejects one expense with a message and validates the
 * report. The server must then hold the report validated and the refused expense back in the
 * default report. AnnsReport rereads state.json on each call, so each check sees the server as the
 * latest run left it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace com.quadeVo.Tests
{
    public class ValidationTests
    {
        /// <summary>
        /// Max is the validator id the server must record once the report is sent, and
        /// AnnsDefaultReport is the Mission_Id a refused expense must carry afterwards.
        /// </summary>
        private const string Max = "3b9f1c2d-5e6a-4b7c-8d9e-0f1a2b3c4d5e";
        private const string AnnsDefaultReport = "a1550001-9d2e-4f3a-8b4c-7d8e9fa0b101";

        [Fact]
        public void AnExpenseOverTheMealRuleIsDuplicatedSentForValidationAndTheManagerValidatesIt()
        {
            var run = new AppRun();
            // The date for the second copy is computed at run time as tomorrow, so that copy is
            // always in the future and refused by the company's policy whenever the test runs.
            run.Run(
                "tap lblSigninAction",
                "type UserLogin ann@acme.example",
                "type UserPassword Secret-2024",
                "tap btnLogin",
                "tap ux_understood_button",
                "tap main.menu.missions",
                "tap appBar.list.add",
                "tap ux_understood_button",
                "type novo_tarefa_nomeTextView Trip to Lyon",
                "tap appBar.list.add",
                "tap \"Trip to Lyon\"",
                "tap addInvoiceToMission",
                "tap addNewInvoiceToMission",
                "answer alerteSeen.cancel",
                "tap ux_understood_button",
                "pick spinnerCategory Meals",
                "type editTextInvoiceValue 40",
                "tap appBar.list.add",
                "back",
                "tap main.menu.invoice",
                "tap ux_understood_button",
                "hold invoice.State.Validated",
                "tap appBar.list.duplicate.multipleDuplication",
                "type EntryDuplicatedInvoiceCount 2",
                "pick 2./40EUR " + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"),
                "tap btnDuplicate",
                "back",
                "back",
                "tap invoice.State.Validated",
                "tap accessibility.invoice.save.button",
                "answer choice.cancel",
                "tap expand_collapse",
                "back",
                "back",
                "hold invoice.State.Validated",
                "tap invoiceCheckBox#2",
                "tap appBar.list.sendToValidation",
                "tap sendBtn");

            Assert.Equal(0, run.ExitCode);
            // The expense is over both of the company's meal rules: its banner says so, and opens the list of them.
            Assert.Contains("label: rule.multiple.broken", run.Between("> type editTextInvoiceValue 40", "> tap appBar.list.add"));
            Assert.Contains("screen: com.quadevo.bratera.BrokenRulesListActivity showing XamlForms.Pages.RulesListPage\n  label: rule.multiple.broken\n  row (disabled): Meal ceiling\n  row (disabled): Meal approval threshold\n",
                run.Between("> tap expand_collapse", "> back"));
            // The expense duplicated is listed beside it, and saving the copy offers it as a duplicate.
            Assert.Equal(2, run.Between("> tap btnDuplicate", "> tap invoice.State.Validated").Split('\n').Count(l => l.StartsWith("  row: ") && l.EndsWith("invoice.State.Validated")));
            // Of two copies, the one dated tomorrow is refused by the company's policy (no expense in the future) and listed.
            Assert.Contains("screen: com.quadevo.bratera.Activities.Forms.InvoicesProblemsActivity showing XamlForms.Pages.InvoicesProblemsPage\n  label: invoice.multipleDuplicate.title\n  row (disabled): An expense cannot be dated in the future.\n",
                run.Between("> tap btnDuplicate", "> back"));
            Assert.Contains("confirm: invoice.duplicated.message", run.Output);
            // Screens[^1] is the last screen reached, so sending must end back on the main menu.
            Assert.Equal("screen: com.quadeVo.Fragments.SlidingMenuActivity", run.Screens[^1]);
            // Sent: the server holds the report in validation, with Max as its validator.
            var report = AnnsReport(run.ServerDirectory);
            // State 2 is what the server holds after sending; it changes to 4 once the manager
            // validates.
            Assert.Equal(2, report.State);
            Assert.Equal(Max, report.Validator);

            var manager = new AppRun(serverDirectory: run.ServerDirectory);
            manager.Run(
                "tap lblSigninAction",
                "type UserLogin max@acme.example",
                "type UserPassword Manager-2024",
                "tap btnLogin",
                "tap ux_understood_button",
                "tap main.menu.manager",
                $"tap \"{report.Name}\"",
                "tap btnReject",
                "tap footer",
                "type txtMessage Receipt missing",
                "tap btnValidate");

            Assert.Equal(0, manager.ExitCode);
            // The end marker "> tap \"" is the manager's first quoted tap, on the report itself,
            // so the report must be listed before it is opened.
            Assert.Contains("row: " + report.Name, manager.Between("> tap main.menu.manager", "> tap \""));
            Assert.Contains("button btnValidate: company.mission.validate", manager.Between("> tap footer", "> tap btnValidate"));
            Assert.Equal("screen: com.quadevo.bratera.CompanyMissionsActivity showing XamlForms.CompanyMissionsPage", manager.Screens[^1]);
            // Validated on the server, and of its two expenses the one Max refused is back in Ann's default report.
            Assert.Equal(4, AnnsReport(run.ServerDirectory).State);
            // Assert.Single needs exactly one invoice whose Mission_Id is the default report.
            // TryGetProperty passes over invoices without a Mission_Id instead of throwing.
            using (var state = JsonDocument.Parse(File.ReadAllText(Path.Combine(run.ServerDirectory, "state.json"))))
                Assert.Single(state.RootElement.GetProperty("Items").EnumerateArray(), i => i.GetProperty("Kind").GetString() == "Invoice"
                    && i.GetProperty("Data").GetProperty("Item").TryGetProperty("Mission_Id", out var mission) && mission.GetString() == AnnsDefaultReport);
        }

        /// <summary>The report sending made for Ann's expense: its name, state and validator as the server holds them.</summary>
        private static (string Name, int State, string Validator) AnnsReport(string serverDirectory)
        {
            using (var state = JsonDocument.Parse(File.ReadAllText(Path.Combine(serverDirectory, "state.json"))))
            {
                // The report created by sending is found by its name prefix; Single fails if
                // sending made none or several.
                var report = state.RootElement.GetProperty("Items").EnumerateArray()
                    .Where(i => i.GetProperty("Kind").GetString() == "Mission")
                    .Select(i => i.GetProperty("Data").GetProperty("Item"))
                    .Single(m => m.GetProperty("Name").GetString().StartsWith("Ann Martin - "));
                // The validator is null when the report has no CurrentValidator_Id property.
                return (report.GetProperty("Name").GetString(), report.GetProperty("State").GetInt32(),
                    report.TryGetProperty("CurrentValidator_Id", out var validator) ? validator.GetString() : null);
            }
        }
    }
}
