/*
 * Drives the app through one scripted session and checks both what it shows and what the server
 * stored. In that session the user creates a report with a budget, after first being refused for
 * an empty name, then builds a mission order, saves it and submits it. The user then switches to
 * an account in another company to open an approved order's bookings. Screen checks are scoped
 * with Between to the output of particular steps. The server's state.json is then read to confirm
 * the stored budget, type, state and validator.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace com.quadeVo.Tests
{
    public class ReportsTests
    {
        [Fact]
        public void AReportWithABudgetIsListedAnEmptyNameIsRefusedAMissionOrderIsSavedAndSubmitted()
        {
            var run = new AppRun();
            // The second "tap appBar.list.add" saves the new report while its name is still empty,
            // which raises the error alert asserted below; "answer choice.ok" closes that alert
            // before the name and budget are typed and the report is saved again.
            run.Run(
                "tap lblSigninAction",
                "type UserLogin ann@acme.example",
                "type UserPassword Secret-2024",
                "tap btnLogin",
                "tap ux_understood_button",
                "tap main.menu.missions",
                "tap appBar.list.add",
                "tap ux_understood_button",
                "tap appBar.list.add",
                "answer choice.ok",
                "type novo_tarefa_nomeTextView Trip to Lyon",
                "type novo_tarefa_budget 300",
                "tap appBar.list.add",
                "tap main.menu.missionOrders",
                "tap missionOrder.list.walkthrough",
                "type GenExport.MissionOrder.Name Lyon visit",
                "type destinationEntry Lyon",
                "type mileage.form.search Lyon",
                "tap \"Acme Lyon : 10 place Bellecour, 69002, Lyon\"",
                "pick GenExport.MissionOrder.StartDate 2027-01-11",
                "pick GenExport.MissionOrder.EndDate 2027-01-12",
                "tap Save",
                "answer alerteSeen.cancel",
                "tap \"Lyon visit\"",
                "tap Submit",
                "answer alerteSeen.cancel",
                // Her account in Acme Consulting, a company with bookings: its approved order's bookings (the "2" line).
                "back",
                "tap main.menu.swapAccount",
                "tap \"Acme Consulting ann@acme.example\"",
                "answer Ok",
                "tap main.menu.missionOrders",
                "tap \"Berlin trade fair\"",
                "tap 2");

            Assert.Equal(0, run.ExitCode);
            // An empty name is refused by the report form's own check.
            Assert.Contains("alert: exception.mission.errorName", run.Output);
            // The row is only looked for between typing the budget and leaving for mission orders,
            // so it must appear as soon as the report is saved, still in Draft.
            Assert.Contains("row: additem.appbar.exportMission Trip to Lyon mission.State.Draft", run.Between("> type novo_tarefa_budget 300", "> tap main.menu.missionOrders"));
            // The slice ends at the tap on the order's row, so the Draft row has to be listed
            // right after saving and before the order is reopened for submission.
            Assert.Contains("row: Lyon visit mission.State.Draft", run.Between("> tap Save", "> tap \"Lyon visit\""));
            Assert.Contains("screen: com.quadevo.bratera.MissionsOrderListActivity showing XamlForms.Pages.MissionsOrderListPage", run.Between("> tap Submit", "> back"));
            // Searching only from the last "answer alerteSeen.cancel" leaves out the earlier Draft
            // listing, so this passes only if the list shown after submission has the order
            // InValidation.
            Assert.Contains("row: Lyon visit mission.State.InValidation", run.Output.Substring(run.Output.LastIndexOf("> answer alerteSeen.cancel")));
            // The pattern needs the bookings screen line, then exactly one line of any content,
            // then two disabled rows in this order: the train booking first and the hotel second.
            Assert.Matches(@"screen: com.quadevo.bratera.Activities.Forms.BookingsListActivity .*\n.*\n  row \(disabled\): Paris - Berlin Berlin Hbf .*\n  row \(disabled\): Hotel Messe Berlin Berlin ", run.Output.Substring(run.Output.IndexOf("> tap 2")));

            using (var state = JsonDocument.Parse(File.ReadAllText(Path.Combine(run.ServerDirectory, "state.json"))))
            {
                // Items of kind Mission hold the report itself under Data.Item; other kinds are
                // skipped before the name lookups, and Single fails if a name matches none or
                // several.
                var missions = state.RootElement.GetProperty("Items").EnumerateArray()
                    .Where(i => i.GetProperty("Kind").GetString() == "Mission")
                    .Select(i => i.GetProperty("Data").GetProperty("Item")).ToList();
                var report = missions.Single(m => m.GetProperty("Name").GetString() == "Trip to Lyon");
                // The budget typed as text "300" must be stored as the number 300.
                Assert.Equal(300m, report.GetProperty("Budget").GetDecimal());
                // The order is a report of type MissionOrder, submitted to Max.
                var order = missions.Single(m => m.GetProperty("Name").GetString() == "Lyon visit");
                // Type and state are compared as raw integers, and the validator as the same id
                // that ValidationTests expects for its manager.
                Assert.Equal(4, order.GetProperty("MissionType").GetInt32());
                Assert.Equal(2, order.GetProperty("State").GetInt32());
                Assert.Equal("3b9f1c2d-5e6a-4b7c-8d9e-0f1a2b3c4d5e", order.GetProperty("CurrentValidator_Id").GetString());
            }
        }
    }
}
