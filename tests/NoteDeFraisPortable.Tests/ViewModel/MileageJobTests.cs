/*
 * Runs the ViewModel's mileage save against a host that holds a database and a logged-in model. It
 * checks two things: that incomplete input is refused, and how the distance is worked out from the
 * form's figures. The constructor stores one default mission, one active mileage category and one
 * active car. Each test then logs in, asks the model for a new mileage invoice, and either saves
 * it through Save or validates its fields directly. Trip builds the ordered steps that both paths
 * read. Tests in the same xUnit collection never run in parallel, so the shared running ViewModel
 * is never used by two tests at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.PerDiem;
using Xunit;

namespace NoteDeFraisPortable.Tests.ViewModelJobs
{
    /// <summary>
    /// The mileage job through the real ViewModel: the form's values (trip, occurrences, distance per trip,
    /// amount) handed to TryProcessMileageExpenses as the mileage form hands them.
    /// </summary>
    [Collection(RunningViewModelCollection.Name)]
    public class MileageJobTests : IDisposable
    {
        /// <summary>
        /// Three days before the day the tests run, at 08:00; every date here is built from it, so
        /// none is fixed.
        /// </summary>
        private static readonly DateTime Departure = DateTime.Today.AddDays(-3).AddHours(8);

        /// <summary>
        /// xUnit creates the class once for each test, so every test gets its own host, which
        /// Dispose releases.
        /// </summary>
        private readonly ViewModelHost host = new ViewModelHost();
        private readonly Mission defaultMission = new Mission { Name = "Default", MissionType = MissionType.Default };
        private readonly Category mileage = new Category { Name = "Mileage", PrimitiveCategories = "mileage", IsActive = true, CategoryUseType = CategoryUseType.Invoices };
        private readonly Vehicle car = new Vehicle { Name = "Clio", IsActive = true, VehicleType = VehicleType.Car, AdministrativePower = 5, Currency = "EUR" };

        /// <summary>
        /// The data is stored before any test calls LogInAndLoad, so it is already there when the
        /// model loads.
        /// </summary>
        public MileageJobTests()
        {
            host.Db.AddMission(defaultMission, null);
            host.Db.AddCategory(mileage, null);
            // The user's own vehicle, as the mileage form offers it (with the company's workflow by vehicles the save looks it up).
            host.Db.AddVehicle(car, null);
        }

        public void Dispose() => host.Dispose();

        private NoteDeFraisPortable.Model.ViewModel Model => host.Model;

        private TripStepsMobileHelper Trip(params string[] cities)
        {
            // Each city becomes one step, an hour after the previous one: Trip("Paris", "Lyon")
            // gives Paris at 08:00 and Lyon at 09:00 on the same day.
            var trip = new TripStepsMobileHelper(Model, isMileageContext: true);
            trip.PerdiemOrMileageTripSteps.AddRange(cities.Select((city, index) => new PerdiemOrMileageTripStep
            {
                TripStep = new TripStep { TripDateTime = Departure.AddHours(index), GoogleMapsData = new GoogleMapsData { Address = city, City = city, CountryCode = "FR" } }
            }));
            return trip;
        }

        /// <summary>
        /// Only the invoice, vehicle, dates, number of trips, distance per trip and steps vary;
        /// every other argument is the same fixed form, so a failure points to the varied input.
        /// </summary>
        private Task<ValidationResult> Save(Invoice invoice, Vehicle vehicle, DateTime from, DateTime to, string trips, string distancePerTrip, TripStepsMobileHelper trip)
        {
            // FirstOrDefault leaves this null if the loaded model has no country with code FR; the
            // same value is passed as both country arguments.
            var france = Model.Countries.FirstOrDefault(c => c.Code == "FR");
            return Model.TryProcessMileageExpenses(ViewModelHost.Dispatch, invoice, trips, "0", "930", vehicle, to, distancePerTrip, null,
                "Paris", france, trip.PerdiemOrMileageTripSteps, "Paris - Lyon", "297.60", Model.ExtendedMissions.First(m => m.Id == defaultMission.Id),
                mileage, from, "EUR", "Client visit", france, "Lyon", null, 0, null, false, false, null, new List<CustomFieldValue>(), null,
                null, null, null, 0.32m, true, trip, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Each case breaks one input of an otherwise complete form: a null vehicle, an arrival one
        /// day before departure, zero trips, a zero distance, or a trip with a single step.
        /// </summary>
        [Theory]
        [InlineData("no vehicle", "2", "465", "exception.mileage.vehicule")]
        [InlineData("arrival before departure", "2", "465", "exception.mileage.date")]
        [InlineData("no trip", "0", "465", "exception.mileage.nbOccurence")]
        [InlineData("no distance", "2", "0", "exception.mileage.distanceOccurence")]
        [InlineData("departure only", "2", "465", "perDiem.tripsteps.error.validation")]
        public async Task MileageRules_RefuseAnIncompleteTripAndKeepNothing(string caseName, string trips, string distancePerTrip, string expectedKey)
        {
            await host.LogInAndLoad();
            var invoice = Model.GetNewInvoice(isFromPdf: false, isMileage: true, fromPicture: false);
            // Only the date case puts the arrival before the departure; every other case arrives
            // one day after.
            var to = caseName == "arrival before departure" ? Departure.AddDays(-1) : Departure.AddDays(1);
            var trip = caseName == "departure only" ? Trip("Paris") : Trip("Paris", "Lyon");

            var result = await Save(invoice, caseName == "no vehicle" ? null : car, Departure, to, trips, distancePerTrip, trip);

            Assert.Equal(ValidationResultState.Failure, result.State);
            // The message is compared with the localized text when the model has a localization,
            // otherwise with the bare key.
            Assert.Equal(Model.Localization?.GetLocalizedString(expectedKey) ?? expectedKey, result.Message);
            // A refused save must leave no invoice stored under the new invoice's id.
            Assert.Null(host.Db.GetInvoice(invoice.Id));
        }

        [Fact]
        public async Task MileageDistance_IsTheDistancePerTripLessTheHomeToWorkDistanceTimesTheTrips()
        {
            // The login carries HasMileageHomeDistance set to True, the setting under which this
            // test expects a home-to-work deduction.
            await host.LogInAndLoad(new Dictionary<string, string> { ["HasMileageHomeDistance"] = "True" });
            var invoice = Model.GetNewInvoice(isFromPdf: false, isMileage: true, fromPicture: false);

            // Calls the validation directly, without saving, and reads its three results from out
            // parameters. With 465 per trip, 15 home-to-work and 3 trips: (465 − 15) × 3 = 1350.
            var result = NoteDeFraisPortable.Model.ViewModel.ValidateMileageSpecificFields(Model, "Paris - Lyon", invoice, mileage, car,
                Departure, "Paris", null, Departure.AddDays(1), "Lyon", null, "930", "3", "15", "465", null, null, false, Trip("Paris", "Lyon"),
                out var distance, out var trips, out var homeToWork);

            Assert.True(result.IsSuccess, result.Message);
            // The three values are compared as one tuple, so a mismatch shows all of them
            // together.
            Assert.Equal((1350m, 3, 15m), (distance, trips, homeToWork));
        }
    }
}
