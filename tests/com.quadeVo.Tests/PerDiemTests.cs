using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace com.quadeVo.Tests
{
    public class PerDiemTests
    {
        [Fact]
        public void ATwoDayTripIsCutIntoDaysPricedSavedAndListed()
        {
            var run = new AppRun();

            // Lena works for the French company from Germany: the server gives her own German per diem table, so the
            // app's per diem form is the German one, and her saved per diem opens again to its days.
            run.Run(
                "tap lblSigninAction", "type UserLogin lena@acme.example", "type UserPassword Secret-2024", "tap btnLogin", "tap ux_understood_button",
                "tap fabMenu", "tap layBottomOptionAddPerdiem",
                "type edTxtPerdiemTitle Lyon visit",
                "tap perDiem.tripsteps.departure.place.placeholder", "type mileage.form.search Paris", "tap \"Acme Paris : 1 rue de Rivoli, 75001, Paris\"",
                "tap txtdatetimeView", "tap txtdatetimeView", "answer 2026-12-10", "answer 08:00",
                "tap perDiem.tripsteps.step.place.placeholder", "type mileage.form.search Lyon", "tap \"Acme Lyon : 10 place Bellecour, 69002, Lyon\"",
                "tap txtdatetimeView#2", "tap txtdatetimeView#2", "answer 2026-12-10", "answer 12:00",
                // The return to Paris, the next day.
                "tap txtdatetimeView#3", "tap txtdatetimeView#3", "answer 2026-12-11", "answer 18:00",
                // Lunch was paid for: a deduction on each day.
                "tap perDiem.deductedItems.lunch",
                "tap appBar.list.add",
                "tap \"Lyon visit\"", "tap ux_understood_button", "tap perdiemDetailsLayout",
                // Its daily allowances tab lists the days; on the first, breakfast was paid for too.
                "tap perDiem.dailyAllowances.title", "tap \"Thursday, December 10, 2026\"", "tap perDiem.deductedItems.breakfast", "tap appBar.list.save",
                "tap appBar.list.add#2", "tap accessibility.invoice.save.button");

            Assert.Equal(0, run.ExitCode);
            Assert.Contains("screen: com.quadevo.bratera.AddOrUpdatePerdiemActivity", run.Screens);
            var end = run.Between("> tap appBar.list.add", "> tap \"Lyon visit\"");
            Assert.Contains("screen: com.quadeVo.Fragments.SlidingMenuActivity", end);
            Assert.Contains("Lyon visit", end.Split('\n').Single(l => l.TrimStart().StartsWith("row:")));
            Assert.Equal(2, run.Between("> tap perDiem.dailyAllowances.title", "> tap \"Thursday").Split('\n').Count(l => l.TrimStart().StartsWith("row: 14.80EUR")));

            // Held by the server: two days of her German table's rate in France (36.00 a first or last day of a trip over
            // 8 hours), less the lunch (40 % of the full day's 53.00: 21.20), the night left out; on the first day the
            // breakfast too (20 %: 10.60).
            var items = (JArray)JObject.Parse(File.ReadAllText(Path.Combine(run.ServerDirectory, "state.json")))["Items"];
            var perDiem = items.Single(i => (string)i["Kind"] == "Invoice" && (string)i["UserId"] == "5d7f9b1c-3e5a-4c7e-9f1b-3d5f7a9c1e3b")["Data"]["Item"];
            var days = JObject.Parse((string)perDiem["CategoryExtraDataStr"])["PerDiemDailyExpensesList"];
            Assert.Equal(("Lyon visit", 19.0m), ((string)perDiem["Name"], (decimal)perDiem["Value"]));
            Assert.Equal(new[] { 4.2m, 14.8m }, days.Select(day => (decimal)day["TotalValue"]));
            Assert.Equal(new[] { 11, 10 }, days.Select(day => (int)day["DeductedItemsFlag"]));
        }
    }
}
