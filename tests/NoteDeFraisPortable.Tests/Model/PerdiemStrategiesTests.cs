/*
 * Exercises PerdiemStrategiesHandler.GetPerdiemResult for time-based and distance-based
 * allowances, using hand-built tables and one trip day. The helpers build an IPerdiemTables double
 * holding only the table the case needs, and a TripDay with its hours set. They add a converter
 * that returns amounts unchanged, then call the handler with the location, the deducted meals and
 * nights, the trip duration and the per diem type. The assertions read the rate before deductions,
 * the deducted part, the lodging fee and the total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NoteDeFraisPortable.Helpers.PerdiemStrategies;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.PerDiem;
using Xunit;

namespace NoteDeFraisPortable.Tests.Model
{
    public class PerdiemStrategiesTests
    {
        /// <summary>
        /// Only the dictionary a test assigns is filled and the others stay null, so each case
        /// shows which table its per diem type reads.
        /// </summary>
        private class Tables : IPerdiemTables
        {
            public Dictionary<string, List<PerDiemTable>> PerDiemConfigurationDictionary { get; set; }
            public Dictionary<decimal, List<PerDiemDistanceMatrixConfig>> PerDiemConfigurationDistanceDictionary { get; set; }
            public Dictionary<string, List<IEGPerdiemConfig>> IEGPerDiemConfigurationDictionary { get; set; }
            public FRPublicSectorPerdiemConfig PerDiemFRPublicSector2006Configuration { get; set; }
        }

        /// <summary>
        /// Returning the value untouched keeps every expected amount in the table's own currency.
        /// </summary>
        private static readonly ValueConverterToSpecificCurrency SameCurrency = (value, fromCurrency) => value;

        // German table: nothing under 8 hours, 14 from 8 hours, 28 for a full day; meals are
        // deducted as a percentage (breakfast 20, lunch 40, dinner 40), lodging is 20.
        internal static Dictionary<string, List<PerDiemTable>> GermanTable() => new Dictionary<string, List<PerDiemTable>>
        {
            ["DE"] = new List<PerDiemTable>
            {
                new PerDiemTable(new ExtendedLocation("DE", null, null, true),
                    Enumerable.Range(0, 26).Select(hours => hours < 8 ? 0m : hours < 24 ? 14m : 28m).ToArray(),
                    20m, ReductionType.Percentage, 20m, 40m, 40m, 0m, "EUR")
            }
        };

        private static Tables GermanTables() => new Tables { PerDiemConfigurationDictionary = GermanTable() };

        /// <summary>
        /// Builds one day starting at midnight and lasting dayHours, flagged as a first day or not,
        /// and asks for a German time-based result with no distance.
        /// </summary>
        private static PerDiemResult GermanDay(int dayHours, bool isFirstDay, bool isMultipleDaysTrip, TimeSpan totalTripDuration, DeductedItems deductedItems)
        {
            var day = new TripDay(isFirstDay, false, new DateTime(2024, 1, 10), new DateTime(2024, 1, 10).AddHours(dayHours));
            day.SetDayHours(dayHours);
            return new PerdiemStrategiesHandler().GetPerdiemResult(GermanTables(), new ExtendedLocation("DE", "Berlin", null, true), day, deductedItems,
                "DE", "EUR", SameCurrency, null, PerDiemType.Time, totalTripDuration, isMultipleDaysTrip, null, null);
        }

        [Fact]
        public void Job_TimeBasedPerdiemPaysTheDayRateLessMealsPlusLodging()
        {
            // A full 24-hour day of a 72-hour trip: rate 28, breakfast is 20 percent of 28 = 5.6,
            // lodging is 20, so the total is 28 − 5.6 + 20 = 42.4.
            var result = GermanDay(24, false, true, TimeSpan.FromHours(72), DeductedItems.Breakfast);

            Assert.Equal(28m, result.PerDiemValueWithoutReduction);
            Assert.Equal(5.6m, result.DeductedValue);
            Assert.Equal(20m, result.LodgingFee);
            Assert.Equal(42.4m, result.TotalValue);
        }

        [Theory]
        [InlineData(30, 14)]
        [InlineData(8, 0)]  // a trip of exactly 8 hours pays nothing on its first day
        public void GermanFirstDayOfALongerTripIsPaidByTheWholeTripDuration(int tripHours, int expected)
        {
            // The day itself has only 5 hours, yet the rate follows the whole trip: 30 hours gives
            // 14.
            var result = GermanDay(5, true, true, TimeSpan.FromHours(tripHours), default(DeductedItems));

            Assert.Equal(expected, result.PerDiemValueWithoutReduction);
        }

        [Fact]
        public void GermanMealsAreDeductedFromTheFullDayRateButNeverBeyondTheDayAndANightRemovesLodging()
        {
            // A 10-hour single-day trip earns 14. The meals add up to 20 + 40 + 40 = 100 percent
            // of the 28 full-day rate, which is 28, but the deduction stops at the 14 earned. The
            // night removes the 20 lodging, so the total is 0.
            var result = GermanDay(10, false, false, TimeSpan.FromHours(10), DeductedItems.Breakfast | DeductedItems.Lunch | DeductedItems.Dinner | DeductedItems.Night);

            Assert.Equal(14m, result.PerDiemValueWithoutReduction);
            Assert.Equal(14m, result.DeductedValue);
            Assert.Equal(0m, result.LodgingFee);
            Assert.Equal(0m, result.TotalValue);
        }

        [Fact]
        public void TimeBasedPerdiemWithoutATableForTheCountryGivesNoResult()
        {
            var day = new TripDay(false, false, new DateTime(2024, 1, 10), new DateTime(2024, 1, 11));
            day.SetDayHours(24);

            // The location is Poland while only a DE table exists, so the handler returns null
            // rather than a zero result.
            Assert.Null(new PerdiemStrategiesHandler().GetPerdiemResult(GermanTables(), new ExtendedLocation("PL", "Kraków", null, true), day, DeductedItems.Breakfast,
                "DE", "EUR", SameCurrency, null, PerDiemType.Time, TimeSpan.FromHours(24), false, null, null));
        }

        // French distance bands from 0 and 50 km: lunch 10 (15 from 50 km), dinner 20, night 60.
        private static PerDiemResult FrenchDistanceDay(DateTime date, bool isLastDay, decimal distance)
        {
            var france = new ExtendedLocation("FR", null, null, true);
            var tables = new Tables
            {
                PerDiemConfigurationDistanceDictionary = new Dictionary<decimal, List<PerDiemDistanceMatrixConfig>>
                {
                    [0m] = new List<PerDiemDistanceMatrixConfig> { new PerDiemDistanceMatrixConfig(france, 10m, 60m, 20m, "EUR") },
                    [50m] = new List<PerDiemDistanceMatrixConfig> { new PerDiemDistanceMatrixConfig(france, 15m, 60m, 20m, "EUR") },
                }
            };
            // A 12-hour day that is never a first day; the date and isLastDay drive the weekend
            // and last-day rules checked below.
            var day = new TripDay(false, isLastDay, date, date.AddHours(12));
            day.SetDayHours(12);
            return new PerdiemStrategiesHandler().GetPerdiemResult(tables, new ExtendedLocation("FR", "Lyon", null, true), day,
                DeductedItems.Lunch | DeductedItems.Dinner | DeductedItems.Night, "FR", "EUR", SameCurrency, distance, PerDiemType.Distance,
                TimeSpan.FromHours(12), false, null, null);
        }

        [Fact]
        public void Job_DistanceBasedPerdiemPaysTheMealsAndNightOfTheBandUnderTheDistance()
        {
            // 120 km falls in the band keyed 50: lunch 15 + dinner 20 = 35, with the night's 60 as
            // lodging.
            var result = FrenchDistanceDay(new DateTime(2024, 1, 10), false, 120m);

            Assert.Equal(35m, result.PerDiemValueWithoutReduction);
            Assert.Equal(60m, result.LodgingFee);
        }

        [Fact]
        public void DistancePerdiemPaysNothingOnWeekendsAndNoDinnerNorNightOnALastDayBeyond150Km()
        {
            // This date is a Saturday, which pays nothing at any distance.
            var saturday = FrenchDistanceDay(new DateTime(2024, 1, 13), false, 120m);
            var lastDayFar = FrenchDistanceDay(new DateTime(2024, 1, 10), true, 200m);
            var lastDayAt150 = FrenchDistanceDay(new DateTime(2024, 1, 10), true, 150m);

            Assert.Equal(0m, saturday.TotalValue);
            // On a last day at 200 km only lunch (15) is kept and there is no lodging. At exactly
            // 150 km the dinner stays and the day pays 35, so the cut applies only above 150.
            Assert.Equal(15m, lastDayFar.PerDiemValueWithoutReduction);
            Assert.Equal(0m, lastDayFar.LodgingFee);
            Assert.Equal(35m, lastDayAt150.PerDiemValueWithoutReduction);
        }
    }
}
