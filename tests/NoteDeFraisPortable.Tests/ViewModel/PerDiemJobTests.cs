using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Helpers;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.Tests.Model;
using Xunit;

namespace NoteDeFraisPortable.Tests.ViewModelJobs
{
    /// <summary>
    /// The per diem job as the per diem form runs it: the trip is cut into days and priced by PerDiemHelpers
    /// with the company's per diem configuration, then saved through the ViewModel with its days.
    /// </summary>
    [Collection(RunningViewModelCollection.Name)]
    public class PerDiemJobTests
    {
        private static readonly DateTime Departure = new DateTime(2024, 1, 10, 8, 0, 0);
        private static readonly DateTime Return = new DateTime(2024, 1, 11, 18, 0, 0);

        // German time-based table (PerdiemStrategiesTests): nothing under 8 hours, 14 from 8 hours, 28 for a full day.
        private static IPerdiemConfiguration GermanConfiguration(bool isActive = true) =>
            new PerDiemConfiguration(PerdiemStrategiesTests.GermanTable(), 2024, "EUR", isActive, "DE", PerdiemCalculationPeriodType.CalendarDay);

        private static TripStep Step(DateTime at, string city, string country) =>
            new TripStep { TripDateTime = at, GoogleMapsData = new GoogleMapsData { Address = city, City = city, CountryCode = country } };

        private static PerDiemExpenses Compute(IPerdiemConfiguration configuration, string userCountry, List<TripStep> trip, out decimal total) =>
            new PerDiemHelpers().ComputePerDiemExpenses("Berlin visit", trip, default(DeductedItems), new List<IPerdiemConfiguration> { configuration },
                0, userCountry, false, (value, currency) => value, new Dictionary<string, string>(), null, out total);

        [Fact]
        public async Task Job_PerdiemOfATwoDayTripIsCutIntoDaysAndSavedWithThem()
        {
            using var host = new ViewModelHost();
            var mission = new Mission { Name = "Default", MissionType = MissionType.Default };
            var perDiem = new Category { Name = "Per diem", PrimitiveCategories = "perdiem", IsActive = true, CategoryUseType = CategoryUseType.Invoices };
            host.Db.AddMission(mission, null);
            host.Db.AddCategory(perDiem, null);
            await host.LogInAndLoad();

            var expenses = Compute(GermanConfiguration(), "DE", new List<TripStep> { Step(Departure, "Berlin", "DE"), Step(Return, "Berlin", "DE") }, out var total);

            Assert.Equal(new[] { (Departure, Departure.Date.AddDays(1)), (Return.Date, Return) },
                expenses.PerDiemDailyExpensesList.Select(day => (day.Start, day.End)));
            var model = host.Model;
            var invoice = model.GetNewInvoice(isFromPdf: false, isMileage: false, fromPicture: false);
            var result = await model.TryAddOrUpdateInvoice(ViewModelHost.Dispatch, invoice, "Berlin visit", total.ToString(CultureInfo.InvariantCulture),
                null, mission, perDiem, Departure, new Currency("Euro", "EUR"), null, null, null, null, model.Countries.FirstOrDefault(c => c.Code == "DE"),
                "Berlin", null, null, null, null, 0, true, false, false, false, false, false, null, false, new List<CustomFieldValue>(),
                perDiemExpenses: expenses, units: 1m);

            Assert.True(result.IsSuccess, result.Message);
            var stored = host.Db.GetInvoice(invoice.Id);
            Assert.Equal(total, stored.Value);
            Assert.Equal(2, stored.GetPerDiemExpenses().PerDiemDailyExpensesList.Count);
        }

        [Theory]
        [InlineData("no active configuration")]
        [InlineData("French distance rate with a stop")]
        public void PerdiemRules_GiveNoPerdiemWhenTheTripCannotBePriced(string caseName)
        {
            var french = caseName.StartsWith("French");
            var trip = new List<TripStep> { Step(Departure, "Paris", "FR"), Step(Departure.AddHours(3), "Lyon", "FR"), Step(Return, "Paris", "FR") };

            var expenses = Compute(GermanConfiguration(isActive: french), french ? "FR" : "DE", trip, out var total);

            Assert.Null(expenses);
            Assert.Equal(0m, total);
        }
    }
}
