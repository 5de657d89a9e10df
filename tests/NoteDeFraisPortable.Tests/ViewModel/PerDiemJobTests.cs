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
