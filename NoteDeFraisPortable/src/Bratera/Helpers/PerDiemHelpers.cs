/*
 * Computes per-diem (daily travel allowance) expenses for a trip from per-country rate
 * configurations stored as embedded JSON resources. GetPerDiemConfig maps a type, country and year
 * to a resource file and currency and deserializes it, GetFullPerdiemConfiguration builds
 * per-country lists of these, and GetLastActivePerdiemConfig picks from such a list the newest
 * active configuration not later than a given year. ComputePerDiemExpenses shifts trip steps into
 * company local time, walks the trip period by period (calendar days or 24-hour blocks), and
 * derives each period's region, hours and meal deductions. It asks the shared strategy handler for
 * each period's amounts, then applies a global modification to the summed total.
 * ComputePerDiemDailyExpensesList recomputes an existing day list in place after one day is
 * replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NoteDeFraisPortable.Extensions;
using NoteDeFraisPortable.Helpers.Interfaces;
using NoteDeFraisPortable.Helpers.PerdiemStrategies;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.Model;
using System.Reflection;
using System.IO;
using System.Text;
using Bratera.Foundations.ExchangeRates.Models;
using Bratera.Foundations.ExchangeRates;
using NoteDeFraisPortable.Helpers;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using static NoteDeFraisPortable.Constants;

namespace Bratera.Helpers
{
    /// <summary>
    /// Stateless apart from the strategy handler, so one instance can serve repeated computations;
    /// both compute paths delegate the per-day amounts and the final total adjustment to that
    /// handler.
    /// </summary>
    public class PerDiemHelpers : IPerdiemHelpers
    {
        /// <summary>
        /// Created once per helper and used by ComputePerDiemExpenses, ComputePerDiemDayValue and
        /// both ApplyGlobalModification calls.
        /// </summary>
        private readonly PerdiemStrategiesHandler perdiemStrategiesHandler = new PerdiemStrategiesHandler();

        #region IPerdiemHelpers implementations

        /// <summary>
        /// Only "DE", "PL" and "FR" qualify, matched case-sensitively; during company creation "FR"
        /// is refused, so only DE and PL pass. A null code matches nothing and returns false.
        /// </summary>
        public bool IsPerdiemCountry(string countryCode, bool isCompanyCreationContext = false)
        {
            string[] availablePerdiemCodes = { "DE", "PL", "FR" };
            if (isCompanyCreationContext && countryCode == "FR") return false;
            return availablePerdiemCodes.Contains(countryCode);
        }

        /// <summary>
        /// Keys are country codes, each with the configurations of every available year. DE and PL
        /// entries take the isActive argument, while FR and FRPB are always built inactive whatever
        /// is passed. PL entries use 24-hour periods; the others keep the CalendarDay default.
        /// </summary>
        public Dictionary<string, List<IPerdiemConfiguration>> GetFullPerdiemConfiguration(bool isActive = false)
        {
            return new Dictionary<string, List<IPerdiemConfiguration>>
            {
                {"DE", new List<IPerdiemConfiguration>
                    {
                        GetPerDiemConfig("DE", 2017, isActive, PerDiemType.Time),
                        GetPerDiemConfig("DE",2018, isActive, PerDiemType.Time),
                        GetPerDiemConfig("DE",2019, isActive, PerDiemType.Time),
                        GetPerDiemConfig("DE",2020, isActive, PerDiemType.Time),
                        GetPerDiemConfig("DE",2021, isActive, PerDiemType.Time),
                        GetPerDiemConfig("DE", 2023, isActive, PerDiemType.Time),
                    }
                },
                {"PL", new List<IPerdiemConfiguration>
                    {
                        GetPerDiemConfig("PL",2018, isActive, PerDiemType.Time, PerdiemCalculationPeriodType.TwentyFourHours),
                        GetPerDiemConfig("PL", 2023, isActive, PerDiemType.Time, PerdiemCalculationPeriodType.TwentyFourHours),
                    }
                },
                {"FR", new List<IPerdiemConfiguration>
                    {
                        GetPerDiemConfig("FR",2019, false, PerDiemType.Distance),
                    }
                },
               { "FRPB", new List<IPerdiemConfiguration>
                    {
                        GetPerDiemConfig("FRPB", 2006, false, PerDiemType.FRPublicSector2006),
                    }
                }
            };
        }

        /// <summary>
        /// Every key used here must exist in the table below, because an unmatched (type, country,
        /// year) combination returns null instead of a configuration.
        /// </summary>
        public PerDiemConfiguration GetPerDiemConfig(string countryCode, int year, bool isActive, PerDiemType perdiemType, PerdiemCalculationPeriodType perdiemCalculationPeriodType = PerdiemCalculationPeriodType.CalendarDay)
        {
            // Item1 is the suffix of the embedded resource name and Item2 the currency code stored
            // in the resulting configuration.
            var resourcesPaths = new Dictionary<(PerDiemType, string, int), (string, string)> 
            { 
                { (PerDiemType.FRPublicSector2006, "FRPB", 2006), ("Perdiem France Secteur Publique Config 2006.json", "EUR") },
                { (PerDiemType.Time, "DE", 2017), ("PerDiem German Config 2017.json", "EUR") },
                { (PerDiemType.Time, "DE", 2018), ("PerDiem German Config 2018.json", "EUR") },
                { (PerDiemType.Time, "DE", 2019), ("PerDiem German Config 2019.json", "EUR") },
                { (PerDiemType.Time, "DE", 2020), ("PerDiem German Config 2020.json", "EUR") },
                { (PerDiemType.Time, "DE", 2021), ("PerDiem German Config 2021.json", "EUR") },
                { (PerDiemType.Time, "DE", 2023), ("PerDiem German Config 2023.json", "EUR") },
                { (PerDiemType.Time, "PL", 2018), ("PerDiem Poland Config 2018.json", "PLN") },
                { (PerDiemType.Time, "PL", 2023), ("PerDiem Poland Config 2023.json", "PLN") },
                { (PerDiemType.Distance, "FR", 2019), ("PerDiem France Config 2019.json", "EUR") },
                { (PerDiemType.IEG, "FR", 2020), ("PerDiem IEG Config 2020.json", "EUR") }
            };
            if (!resourcesPaths.TryGetValue((perdiemType, countryCode, year), out var resourceTuple))
            {
                return null;
            }

            // Throws if no embedded resource, or more than one, ends with this file name, since
            // GetSerializedPerDiemConfig uses Single.
            var jsonConfig = GetSerializedPerDiemConfig(resourceTuple.Item1);
            Dictionary<string, List<PerDiemTable> > perdiemTableDictionary = null;
            Dictionary<decimal, List<PerDiemDistanceMatrixConfig>> perdiemDistanceMatrixConfig = null;
            Dictionary<string, List<IEGPerdiemConfig>> ieExpenseGroupConfig = null;
            FRPublicSectorPerdiemConfig PerdiemFRPublicSectorConfig = null;
            // The type decides the JSON shape: Time reads tables keyed by string, IEG reads
            // expense-group lists, FRPublicSector2006 reads one object, and any other type
            // (Distance here) reads a matrix keyed by decimal distance.
            switch (perdiemType)
            {
                case PerDiemType.Time:
                    perdiemTableDictionary = jsonConfig.FromSerializedString<Dictionary<string, List<PerDiemTable>>>(SerializationType.JSON);
                    // This constructor takes the currency before the country code, unlike the
                    // other three branches, and is one of only two that receive the calculation
                    // period type.
                    return new PerDiemConfiguration(perdiemTableDictionary, year, resourceTuple.Item2, isActive, countryCode, perdiemCalculationPeriodType);
                case PerDiemType.IEG:
                    ieExpenseGroupConfig = jsonConfig.FromSerializedString<Dictionary<string, List<IEGPerdiemConfig>>>(SerializationType.JSON);
                    // No period type is passed here or in the public-sector branch, so those
                    // configurations take whatever the constructor sets.
                    return new PerDiemConfiguration(ieExpenseGroupConfig, year, countryCode, resourceTuple.Item2, isActive);
                case PerDiemType.FRPublicSector2006:
                    PerdiemFRPublicSectorConfig = jsonConfig.FromSerializedString<FRPublicSectorPerdiemConfig>(SerializationType.JSON);
                    return new PerDiemConfiguration(PerdiemFRPublicSectorConfig, year, countryCode, resourceTuple.Item2, isActive);

                default:
                    // Reached for Distance and for every type without its own case.
                    perdiemDistanceMatrixConfig = jsonConfig.FromSerializedString<Dictionary<decimal, List<PerDiemDistanceMatrixConfig>>>(SerializationType.JSON);
                    return new PerDiemConfiguration(perdiemDistanceMatrixConfig, year, countryCode, resourceTuple.Item2, isActive, perdiemCalculationPeriodType);
            }
        }

        /// <summary>
        /// Because GetLastActivePerdiemConfig returns only configurations whose IsActive is true,
        /// the result is true exactly when a configuration was found; the out value is that
        /// configuration or null.
        /// </summary>
        public bool IsActiveLastPerdiemConfig(List<IPerdiemConfiguration> perDiemConfiguration, out IPerdiemConfiguration activePerDiemConfig)
        {
            var result = false;
            activePerDiemConfig = GetLastActivePerdiemConfig(perDiemConfiguration);
            if (activePerDiemConfig != null)
            {
                result = !activePerDiemConfig.IsActive.HasValue || activePerDiemConfig.IsActive.Value;
            }

            return result;
        }

        /// <summary>
        /// Keeps entries whose IsActive is true and whose Year is at or before the given year (the
        /// current year when omitted), then takes the highest year. Example: active 2018 and 2023
        /// configurations with year 2022 give 2018; with 2024 they give 2023. Null entries are
        /// skipped, equal years resolve to the first in list order, and no match yields null.
        /// </summary>
        public IPerdiemConfiguration GetLastActivePerdiemConfig(List<IPerdiemConfiguration> perDiemConfiguration, int? year = default(int?))
        {
            if (!perDiemConfiguration.IsNullOrEmpty())
            {
                var yearToOrderBy = year.HasValue ? year.Value : DateTime.Now.Year;
                var perdiemConfigToReturn = perDiemConfiguration.Where(perdiemConfig => perdiemConfig?.IsActive == true && perdiemConfig?.Year <= yearToOrderBy).OrderByDescending(perDiemConfig => perDiemConfig.Year).FirstOrDefault();
                return perdiemConfigToReturn;
            }

            return null;
        }

        /// <summary>
        /// Uses the configuration active for the current year and falls back to CalendarDay when
        /// the list is empty, nothing is active, or the configuration has no period type.
        /// </summary>
        public PerdiemCalculationPeriodType GetPerdiemCalculationPeriodType(List<IPerdiemConfiguration> perDiemConfiguration)
        {
            IPerdiemConfiguration perdiemConfiguration = null;
            if (!perDiemConfiguration.IsNullOrEmpty())
            {
                perdiemConfiguration = GetLastActivePerdiemConfig(perDiemConfiguration);
            }

            return (PerdiemCalculationPeriodType)(perdiemConfiguration?.PerdiemCalculationPeriodType ?? PerdiemCalculationPeriodType.CalendarDay);
        }

        /// <summary>
        /// Public-sector 2006 configurations never count as matching any country. A user with
        /// custom per-diem is judged by the configuration's country when it has one; everyone else
        /// by their own local country, compared case-insensitively.
        /// </summary>
        private bool CheckPerdiemCountry(IPerdiemConfiguration perDiemConfiguration, string userLocalCountry, bool userHasCustomPerdiem, string countryCode)
        {
            if (perDiemConfiguration.PerdiemType == PerDiemType.FRPublicSector2006) return false;
            if (userHasCustomPerdiem && perDiemConfiguration.PerdiemCountry != null)
            {
                return perDiemConfiguration.PerdiemCountry.Equals(countryCode, StringComparison.OrdinalIgnoreCase);
            }

            // userLocalCountry must not be null on this path, because Equals is called on it.
            return userLocalCountry.Equals(countryCode, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Same selection rule as CheckPerdiemCountry, but returns the chosen code and tolerates a
        /// null configuration.
        /// </summary>
        private string GetCountryCodeForPerdiemCompute(IPerdiemConfiguration perDiemConfiguration, string userLocalCountry, bool userHasCustomPerdiem)
        {
            return userHasCustomPerdiem && perDiemConfiguration?.PerdiemCountry != null ? perDiemConfiguration.PerdiemCountry : userLocalCountry;
        }

        /// <summary>
        /// Compute the PerdiemExpenses.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="tripSteps"></param>
        /// <param name="deductionFlag">the flag that specifies if the expense is deducted</param>
        /// <param name="perDiemConfigList">Selected PerdiemType Items</param>
        /// <param name="companyLocalDateTimeOffsetInHours"></param>
        /// <param name="userLocalCountry">The user's local country</param>
        /// <param name="userHasCustomPerDiem">shows if the user has custom perdiem</param>
        /// <param name="currencyConverter">The converter function to the PerdiemConfig Currency</param>
        /// <param name="userConfigurationSettings"></param>
        /// <param name="extraPerDiemData">Contains the extra data neccessary for the perdiem computation</param>
        /// <returns></returns>
        public PerDiemExpenses ComputePerDiemExpenses(string name, List<TripStep> tripSteps, DeductedItems deductionFlag, List<IPerdiemConfiguration> perDiemConfigList, int companyLocalDateTimeOffsetInHours, string userLocalCountry, bool userHasCustomPerDiem, Func<decimal, string, decimal> currencyConverter, Dictionary<string, string> userConfigurationSettings, ExtraPerDiemData extraPerDiemData, out decimal totalValue)
        {
            // Stays zero on the early exits that return null before the loop starts.
            totalValue = default(decimal);

            // The configuration for the current year drives the country checks, currency, type and
            // period mode; per-year configurations are swapped in later inside the loop.
            var activePerDiemConfig = GetLastActivePerdiemConfig(perDiemConfigList);
            if (activePerDiemConfig == null) return null;

            //check if the Perdiem calculation matches some specific countries (used for displaying decrees)
            var isGermanPerdiem = CheckPerdiemCountry(activePerDiemConfig, userLocalCountry, userHasCustomPerDiem, "DE");
            var isFrenchPerdiem = CheckPerdiemCountry(activePerDiemConfig, userLocalCountry, userHasCustomPerDiem, "FR");

            // French per-diem is computed only for trips of exactly two steps; any other count
            // yields null.
            if (isFrenchPerdiem && tripSteps.Count != 2) return null;

            var perdiemCountry = GetCountryCodeForPerdiemCompute(activePerDiemConfig, userLocalCountry, userHasCustomPerDiem);
            // Configurations without a currency are treated as EUR.
            var perdiemConfigurationCurrency = activePerDiemConfig?.PerDiemConfigurationCurrency ?? "EUR";

            // A type stored on the configuration wins; otherwise French trips use Distance and all
            // others Time.
            var perDiemType = GetPerdiemType(isFrenchPerdiem, activePerDiemConfig.PerdiemType);

            var calculateByTwentyFourHours = activePerDiemConfig.PerdiemCalculationPeriodType == PerdiemCalculationPeriodType.TwentyFourHours;

            // The hour offset is turned into minutes before the steps are shifted; the final-step
            // adjustment is applied to the converted list, so later indexes refer to that list
            // rather than to tripSteps.
            var convertedTripSteps = PerdiemExtensions.AddFinalStepIfNeeded(ConvertTripStepsDateTimeToCompanyLocalTime(tripSteps, companyLocalDateTimeOffsetInHours * FoundationsConstants.MinutesInOneHour));
            
            // Needs at least two non-null steps, all with map data, in non-decreasing time order;
            // anything else returns null.
            if (!IsValidTripSteps(convertedTripSteps)) return null;
            // Pairs each region with its step's original, unconverted time, built from copies of
            // the caller's steps. The outer Select is deferred, so every enumeration creates new
            // ExtendedLocation instances and in-place changes to them do not persist.
            var visitedRegionsWithStartLocalTime = PerdiemExtensions.AddFinalStepIfNeeded(tripSteps.Select(t => new TripStep { TripDateTime = t.TripDateTime, DateTimeOffset = t.DateTimeOffset, GoogleMapsData = t.GoogleMapsData }).ToList()).Select(s => (new ExtendedLocation(s.GoogleMapsData), s.TripDateTime));
            var initialTripStep = convertedTripSteps.First();
            var endOfTheTrip = convertedTripSteps.Last().TripDateTime;
            var initialDepartureRegion = new ExtendedLocation(initialTripStep.GoogleMapsData);
            // Carried between periods: each period starts from the region where the previous one
            // ended, which is reassigned at the bottom of the loop.
            var firstVisitedRegionForCurrentDay = initialDepartureRegion;
            var dailyExpenses = new List<PerDiemDailyExpenses>();
            // Both indexes are advanced by reference in GetTheDailyVisitedRegions, so each
            // converted step is consumed by exactly one period.
            var currentStepIndex = 0;
            var lastStepIndex = 0;
            // Holds the previous period's loop date; null marks the first period for
            // GetDayTarification.
            DateTime? currentDate = null;
            // Measured on converted times, from the first step to the last (including any step
            // added by AddFinalStepIfNeeded).
            var totalTripDuration = convertedTripSteps.Last().TripDateTime - convertedTripSteps.First().TripDateTime;
            // Compares the full calendar dates of the first and last steps.
            var isMultipleDaysTrip = convertedTripSteps.Last().TripDateTime.Date != convertedTripSteps.First().TripDateTime.Date;

            // In 24-hour mode periods start at the departure time; in calendar mode at midnight of
            // the departure date. Example: leaving at 14:30 on the 1st gives periods from 14:30
            // each day, or from 00:00 on the 1st, 2nd and so on.
            var currentLoopDate = calculateByTwentyFourHours ? initialTripStep.TripDateTime : initialTripStep.TripDateTime.Date;
            // One configuration per calendar year touched by the trip, so a trip over New Year
            // uses each year's rates; a year with no active configuration maps to null.
            var perDiemConfigurationsByYear = convertedTripSteps.GroupBy(trip => trip.TripDateTime.Year)
                                                                .ToDictionary(group => group.Key,
                                                                              group => GetLastActivePerdiemConfig(perDiemConfigList, group.Key));
            var dayCounter = 0;
            // The loop stops once a period would start at or after the trip end; the 24-hour
            // branch below may move date, which shifts where the next period begins.
            for (DateTime date = currentLoopDate; date < endOfTheTrip; date = date.AddDays(1))
            {
                dayCounter++;
                // Reset every period; only 24-hour periods after the first can set it.
                var previousDomesticLocationLastedTwentyFourHours = false;
                var isFirstDate = dayCounter == 1;
                var endOfTheDay = date.AddDays(1);
                // The first period starts at the real departure time rather than at the loop date.
                var startDateTime = isFirstDate ? initialTripStep.TripDateTime : date;
                // In 24-hour mode the last period is the one whose end reaches or passes the trip
                // end. In calendar mode it is the one on the trip's end date, or the one whose end
                // reaches the trip end.
                var isLastDate = calculateByTwentyFourHours ? endOfTheDay.CompareTo(endOfTheTrip) >= 0 : date.CompareTo(endOfTheTrip.Date) == 0 || endOfTheDay.CompareTo(endOfTheTrip) >= 0;
                // The last period is cut at the real end of the trip, so its hours can be below
                // 24.
                endOfTheDay = isLastDate ? endOfTheTrip : endOfTheDay;

                // Follows the year of the period's start, so a period starting on 31 December uses
                // that year's configuration even if it runs into January.
                activePerDiemConfig = perDiemConfigurationsByYear.GetValueByKey(date.Year);
                // Consumes the steps up to the end of this period and also moves the indexes used
                // by GetTheDailyVisitedRegions on the next pass and by GetTheDailyGoogleMapsData
                // below.
                var allDayVisitedRegions = GetTheDailyVisitedRegions(convertedTripSteps, firstVisitedRegionForCurrentDay, date, endOfTheDay, activePerDiemConfig, visitedRegionsWithStartLocalTime, ref currentStepIndex, ref lastStepIndex, isGermanPerdiem);
                var startRegion = firstVisitedRegionForCurrentDay;
                var endRegion = allDayVisitedRegions.Last();
                // Reads the German flag and the full step list to choose the single region whose
                // rates apply to this period.
                var definedLocationForCurrentDay = GetLocationForPerdiemCalculation(allDayVisitedRegions, visitedRegionsWithStartLocalTime, tripSteps, initialDepartureRegion, firstVisitedRegionForCurrentDay, endOfTheDay, isFirstDate, isLastDate, calculateByTwentyFourHours, isGermanPerdiem);

                if (calculateByTwentyFourHours)
                {
                    // Finds steps strictly inside this 24-hour block whose country differs from
                    // the chosen region. If any exist, the block is shortened to end at the last
                    // of them: date is moved back one day (adjusted by the offset difference) so
                    // that endOfTheDay and the loop increment both land on that step. Example:
                    // block 10:00–10:00 in PL with a DE step at 18:00 becomes 10:00–18:00, and the
                    // next block starts at 18:00.
                    var wrongCaseDailyRegions = convertedTripSteps.Where(ts => ts.TripDateTime > date && ts.TripDateTime < endOfTheDay && ts.GoogleMapsData.CountryCode != definedLocationForCurrentDay.Countries).ToList();
                    if (!wrongCaseDailyRegions.IsNullOrEmpty())
                    {
                        var otherLocationStartedBeforeEndOfTheDayTripDateTime = wrongCaseDailyRegions.LastOrDefault().TripDateTime;
                        date = otherLocationStartedBeforeEndOfTheDayTripDateTime.AddDays(-1);
                        var stepOffset = convertedTripSteps.FirstOrDefault(s => s.TripDateTime == otherLocationStartedBeforeEndOfTheDayTripDateTime).DateTimeOffset;
                        date = date.AddMinutes(companyLocalDateTimeOffsetInHours * FoundationsConstants.MinutesInOneHour - stepOffset);
                        // The last period keeps the trip end as its end.
                        endOfTheDay = isLastDate ? endOfTheDay : date.AddDays(1);
                    }
                }

                // Hours are only counted in 24-hour or German mode; calendar mode for other
                // countries passes zero.
                var timeSpent = GetTheNumberOfSpentHours(startDateTime, endOfTheDay, calculateByTwentyFourHours, isGermanPerdiem);
                var dayToCompute = new TripDay(isFirstDate, isLastDate, startDateTime, endOfTheDay); dayToCompute.SetDayHours(timeSpent);
                // Returns an adjusted copy of the flags for this day; the caller's deductionFlag
                // itself is unchanged across iterations because enums are values.
                var deductedItems = AdjustDeductedItemsIfNeeded(deductionFlag, perDiemType, dayToCompute);

                if (calculateByTwentyFourHours && !isFirstDate)
                {
                    // Safe to read the last entry here, because every earlier iteration either
                    // added one or returned.
                    previousDomesticLocationLastedTwentyFourHours = isLastPreviousDomesticLocationLastedTwentyFourHours(dailyExpenses);
                }

                // The distance always comes from the last original step's map data, whatever the
                // day. A null result from the strategy aborts the whole computation with null.
                var perDiemCalculationResult = perdiemStrategiesHandler.GetPerdiemResult(activePerDiemConfig, definedLocationForCurrentDay, dayToCompute, deductedItems, perdiemCountry, perdiemConfigurationCurrency, new ValueConverterToSpecificCurrency((decimal valueToConvert, string fromCurrency) => currencyConverter.Invoke(valueToConvert, fromCurrency)), tripSteps.Last().GoogleMapsData.Distance, perDiemType, totalTripDuration, isMultipleDaysTrip, userConfigurationSettings, extraPerDiemData?.IsInOfficeRegion, previousDomesticLocationLastedTwentyFourHours);
                if (perDiemCalculationResult == null) return null;
                totalValue += perDiemCalculationResult.TotalValue;

                // IEG days store a new region built from the same fields with locationIsIncluded
                // set, so the object passed to the strategy is not the one saved.
                var dailyRegion = perDiemType == PerDiemType.IEG ? new ExtendedLocation(definedLocationForCurrentDay.Countries, definedLocationForCurrentDay.Cities, definedLocationForCurrentDay.ZipCodes, locationIsIncluded: true, locality: definedLocationForCurrentDay.Locality, administrativeAreaLevel2: definedLocationForCurrentDay.AdministrativeAreaLevel2) : definedLocationForCurrentDay;

                // Uses lastStepIndex as left by GetTheDailyVisitedRegions for this period.
                var dailyGoogleMapsData = GetTheDailyGoogleMapsData(convertedTripSteps, definedLocationForCurrentDay, isFirstDate, isLastDate, lastStepIndex, calculateByTwentyFourHours);

                dailyExpenses.Add(new PerDiemDailyExpenses
                {
                    Start = startDateTime,
                    End = endOfTheDay,
                    DeductedItemsFlag = deductedItems,
                    DeductedValue = perDiemCalculationResult.DeductedValue,
                    ValueForLodging = perDiemCalculationResult.LodgingFee,
                    ValueForRestaurant = perDiemCalculationResult.PerDiemValueWithoutReduction,
                    ValueForRestaurantDetails = perDiemCalculationResult.ValueForRestaurantDetails,
                    ValueForRestaurantDetailsWithReduction = perDiemCalculationResult.ValueForRestaurantDetailsWithReduction,
                    TotalValue = perDiemCalculationResult.TotalValue,
                    Region = dailyRegion,
                    AllRegions = allDayVisitedRegions,
                    GoogleMapsData = dailyGoogleMapsData,
                    StartRegion = startRegion,
                    EndRegion = endRegion,
                    Tarification = GetDayTarification(startDateTime, endOfTheDay, userLocalCountry, totalTripDuration, isMultipleDaysTrip, isLastDate, currentDate)
                });

                // Recorded after the entry is built, so the tarification above saw the previous
                // period's date.
                currentDate = date;
                // The next period starts from the last region reached in this one.
                firstVisitedRegionForCurrentDay = endRegion;
            }

            // The strategy may change the summed total once all days are known; the returned
            // object does not carry it, only the out parameter does.
            totalValue = perdiemStrategiesHandler.ApplyGlobalModification(perDiemType, dailyExpenses, totalValue);

            return new PerDiemExpensesWithExtraData
            {
                Name = name,
                PerDiemDailyExpensesList = dailyExpenses,
                TripSteps = tripSteps,
                ExtraPerDiemData = extraPerDiemData
            };
        }

        /// <summary>
        /// Starts from the region carried in from the previous period and appends, without
        /// duplicates (by Equals), the region of every step up to and including the end of the
        /// period. A step exactly at the boundary belongs to this period. lastStepIndex ends on the
        /// last consumed step and is left unchanged when none is consumed.
        /// </summary>
        private List<ExtendedLocation> GetTheDailyVisitedRegions(List<TripStep> convertedTripSteps, ExtendedLocation firstVisitedRegion, DateTime currentLoopDate, DateTime endOfTheDay, IPerdiemConfiguration activePerDiemConfig, IEnumerable<(ExtendedLocation, DateTime)> allVisitedRegionsWithStartLocalTime, ref int currentTripIndex, ref int lastStepIndex, bool isGermanPerdiem)
        {
            var allRegions = new List<ExtendedLocation> { firstVisitedRegion };

            for (; currentTripIndex < convertedTripSteps.Count && convertedTripSteps[currentTripIndex].TripDateTime <= endOfTheDay; currentTripIndex++)
            {
                var newLocation = new ExtendedLocation(convertedTripSteps[currentTripIndex].GoogleMapsData);
                if (!allRegions.Any(r => r.Equals(newLocation)))
                    allRegions.Add(newLocation);

                lastStepIndex = currentTripIndex;
            }
            if (isGermanPerdiem)
            {
                AdjustVisitedRegionsForGermanPerdiem(currentLoopDate, allRegions, activePerDiemConfig, allVisitedRegionsWithStartLocalTime);
            }
            return allRegions;
        }

        /// <summary>
        /// Adds every region whose original start time lies within one day of the period start
        /// (both ends inclusive) and is not already listed, then remaps countries unknown to the
        /// configuration.
        /// </summary>
        private void AdjustVisitedRegionsForGermanPerdiem(DateTime startOfTheDay, List<ExtendedLocation> allRegions, IPerdiemConfiguration activePerDiemConfig, IEnumerable<(ExtendedLocation, DateTime)> locationsWithStartLocalTime)
        {
            foreach (var locationWithStartLocalTime in locationsWithStartLocalTime)
            {
                // If the region is used during the visited day, it needs to be in the list of regions
                if (startOfTheDay <= locationWithStartLocalTime.Item2 && locationWithStartLocalTime.Item2 <= startOfTheDay.AddDays(1) && 
                    !allRegions.Any(r => r.Equals(locationWithStartLocalTime.Item1)))
                {
                    allRegions.Add(locationWithStartLocalTime.Item1);
                }
            }

            // Runs on the same list that becomes the period's AllRegions, so remapped regions are
            // what the entry stores.
            ChangeNotFoundRegionsToDefaultRegion(activePerDiemConfig, allRegions);
        }

        /// <summary>
        /// In 24-hour mode returns the map data of the first step whose country, city and zip code
        /// all equal the region's, or null if none matches. In calendar mode the first period uses
        /// the first step; later periods use the step at lastStepIndex, and the last period uses
        /// the step before it. Example: the last period consumed steps up to index 3, so step 2 is
        /// returned. The decrement affects only this local copy.
        /// </summary>
        private GoogleMapsData GetTheDailyGoogleMapsData(List<TripStep> convertedTripSteps, ExtendedLocation location, bool isFirstDate, bool isLastDate, int lastStepIndex, bool isCalculationByTwentyFourHours)
        {
            if (isCalculationByTwentyFourHours)
            {
                return convertedTripSteps.FirstOrDefault(s => s.GoogleMapsData.CountryCode == location.Countries && s.GoogleMapsData.City == location.Cities && s.GoogleMapsData.ZipCode == location.ZipCodes)?.GoogleMapsData;
            }
            else
            {
                if (isFirstDate)
                {
                    return convertedTripSteps.First().GoogleMapsData;
                }
                else
                {
                    return convertedTripSteps[isLastDate ? --lastStepIndex : lastStepIndex].GoogleMapsData;
                }
            }
        }
        
        /// <summary>
        /// We are looking for defining a location for the given day using the following constraints.
        /// </summary>
        /// <param name="allDayVisitedRegions"></param>
        /// <param name="allVisitedRegionsWithStartLocalTime"></param>
        /// <param name="tripSteps"></param>
        /// <param name="initialDepartureRegion"></param>
        /// <param name="firstVisitedRegionForCurrentDay"></param>
        /// <param name="endOfTheDay"></param>
        /// <param name="isFirstDay"></param>
        /// <param name="isLastDay"></param>
        /// <param name="isCalculationByTwentyFourHours"></param>
        /// <returns></returns>
        private ExtendedLocation GetLocationForPerdiemCalculation(List<ExtendedLocation> allDayVisitedRegions, IEnumerable<(ExtendedLocation, DateTime)> allVisitedRegionsWithStartLocalTime, IEnumerable<TripStep> tripSteps, ExtendedLocation initialDepartureRegion, ExtendedLocation firstVisitedRegionForCurrentDay, DateTime endOfTheDay, bool isFirstDay, bool isLastDay, bool isCalculationByTwentyFourHours, bool isGermanPerDiem)
        {
            // Returns null when no region was visited.
            if (allDayVisitedRegions.IsNullOrEmpty()) return null;

            ExtendedLocation dailyRegion = null;
            var lastVisitedRegionForCurrentDay = allDayVisitedRegions.Last();
            // The latest region that differs from the final one, or null when every entry equals
            // it.
            var previousRegionOfLastVisitedRegionForCurrentDay = allDayVisitedRegions.LastOrDefault(region => !region.Equals(lastVisitedRegionForCurrentDay));

            if (isFirstDay)
            {
                // On the first day the region reached by the end of the day applies.
                dailyRegion = lastVisitedRegionForCurrentDay;
            }
            else if (isLastDay)
            {
                // On the last day the last region other than the starting point applies, so a
                // return home still bills the destination; if every region equals the start, the
                // final one is used.
                dailyRegion = allDayVisitedRegions.LastOrDefault(region => !region.Equals(initialDepartureRegion)) ?? lastVisitedRegionForCurrentDay;
            }
            else
            {
                dailyRegion = lastVisitedRegionForCurrentDay;
                // In case of German Perdiem, if location during is in Germany but during the evening then the location must be considered as another country
                if (isGermanPerDiem && lastVisitedRegionForCurrentDay.Countries.Equals(initialDepartureRegion.Countries) && previousRegionOfLastVisitedRegionForCurrentDay != null && !previousRegionOfLastVisitedRegionForCurrentDay.Countries.Equals(initialDepartureRegion.Countries))
                {
                    dailyRegion = previousRegionOfLastVisitedRegionForCurrentDay;
                }
            }

            // In cas of a 24h perdiem calculation type, override the result excepted if it's the last day.
            if (isCalculationByTwentyFourHours && !isLastDay)
            {
                // 24-hour mode overrides the choice for every period except the last: two-step
                // trips use the region reached, longer trips the region where the period began.
                if (tripSteps.Count() == 2) dailyRegion = lastVisitedRegionForCurrentDay;
                else dailyRegion = firstVisitedRegionForCurrentDay;
            }

            // For German per-diem after the first day, when the second entry of the trip starts at
            // or after this period's end, the day is billed with the Austria region. That region
            // is also inserted at the front of the caller's list, which becomes the entry's
            // AllRegions.
            if (isGermanPerDiem && !isFirstDay && !allVisitedRegionsWithStartLocalTime.IsNullOrEmpty() && allVisitedRegionsWithStartLocalTime.Count() > 1 && allVisitedRegionsWithStartLocalTime.ElementAt(1).Item2 >= endOfTheDay)
            {
                dailyRegion = Locations.AustriaRegion;
                allDayVisitedRegions.Insert(0, Locations.AustriaRegion);
            }

            return dailyRegion;
        }

        /// <summary>
        /// Truncates the period to whole hours, clamps negatives to 0 and caps at 24. German
        /// periods of exactly 8 hours count as 7, while 8h30 stays 8. Other 24-hour periods round a
        /// fractional twelfth hour up, so 12h20 counts 13 and exactly 12h00 stays 12. The
        /// non-short-circuit | behaves like || here because both sides are plain variables.
        /// </summary>
        private int GetTheNumberOfSpentHours(DateTime startOftheDay, DateTime endOfTheDay, bool isCalculationByTwentyFourHours, bool isGermanPerdiem)
        {
            var timeSpent = 0;
            if (isCalculationByTwentyFourHours | isGermanPerdiem)
            {
                var tripHours = Math.Max((endOfTheDay - startOftheDay).TotalHours, 0);
                var timeSpentInHours = (int)tripHours;
                timeSpent = timeSpentInHours < 24 ? timeSpentInHours : 24;
                if (isGermanPerdiem)
                {
                    if (timeSpentInHours == 8 && tripHours == timeSpentInHours)
                    {
                        timeSpent = Math.Max(timeSpent - 1, 0);
                    }
                }
                else
                {
                    if (timeSpentInHours == 12 && tripHours != timeSpentInHours)
                    {
                        timeSpent++;
                    }
                }
            }

            return timeSpent;
        }

        /// <summary>
        /// IEG days: on trips longer than one day, middle days drop Breakfast when
        /// NightWithBreakFast is also set and the first day drops Breakfast. The last day always
        /// drops Dinner and DinnerWithBreakFast, and drops Lunch too unless the trip is a single
        /// day. Time days always add Night on the last day. Clearing a flag that is not set leaves
        /// the value unchanged.
        /// </summary>
        private DeductedItems AdjustDeductedItemsIfNeeded(DeductedItems deductionFlag, PerDiemType perDiemType, TripDay tripDay)
        {
            if (perDiemType == PerDiemType.IEG)
            {
                if (!tripDay.IsFirstDay || !tripDay.IsLastDay)
                {
                    if (!tripDay.IsFirstDay && !tripDay.IsLastDay && deductionFlag.HasFlag(DeductedItems.Breakfast) && deductionFlag.HasFlag(DeductedItems.NightWithBreakFast))
                    {
                        deductionFlag &= ~DeductedItems.Breakfast;
                    }

                    if (tripDay.IsFirstDay && deductionFlag.HasFlag(DeductedItems.Breakfast))
                    {
                        deductionFlag &= ~DeductedItems.Breakfast;
                    }
                }

                if (tripDay.IsLastDay)
                {
                    deductionFlag &= ~DeductedItems.Dinner;
                    deductionFlag &= ~DeductedItems.DinnerWithBreakFast;
                    // If the trip lasts only one day, we keep the lunch deduction here
                    if (!tripDay.IsFirstDay)
                    {
                        deductionFlag &= ~DeductedItems.Lunch;
                    }
                }
            }
            if (perDiemType == PerDiemType.Time)
            {
                if (tripDay.IsLastDay)
                {
                    deductionFlag |= DeductedItems.Night;
                }
            }
            return deductionFlag;
        }

        /// <summary>
        /// Each missing region is inserted at index 0, so when both are added Luxembourg ends up
        /// first and Austria second; the list passed in is changed and returned.
        /// </summary>
        private List<ExtendedLocation> AdjustTheDailyVisitedRegions(List<ExtendedLocation> allVisitedRegionsDuringTheDay, bool isGermanPerdiem)
        {
            if (isGermanPerdiem)
            {
                if (!allVisitedRegionsDuringTheDay.Any(r => r.Equals(Locations.AustriaRegion))) allVisitedRegionsDuringTheDay.Insert(0, Locations.AustriaRegion);
                if (!allVisitedRegionsDuringTheDay.Any(r => r.Equals(Locations.LuxembourgRegion))) allVisitedRegionsDuringTheDay.Insert(0, Locations.LuxembourgRegion);
            }

            return allVisitedRegionsDuringTheDay;
        }

        /// <summary>
        /// A type set on the configuration always wins; the country flag matters only when it is
        /// null.
        /// </summary>
        private PerDiemType GetPerdiemType(bool isFrenchPerdiem, PerDiemType? perDiemType)
        {
            if (perDiemType.HasValue)
            {
                return perDiemType.Value;
            }
            return isFrenchPerdiem ? PerDiemType.Distance : PerDiemType.Time;
        }

        #endregion

        #region Copied from PerdiemHelper until we have full unit tests. 

        /// <summary>
        /// Recomputes the List of <see cref="PerDiemDailyExpenses"/> of a trip after replacing the given day expense - copied from PerdiemHelper
        /// </summary>
        /// <param name="dailyExpenses">the daily expenses of the trip</param>
        /// <param name="perDiemConfigList">The list of the Perdiem Configurations</param>
        /// <returns>The list of PerdiemDailyExpense corresponding to this trip</returns>
        public List<PerDiemDailyExpenses> ComputePerDiemDailyExpensesList(List<PerDiemDailyExpenses> dailyExpenses, PerDiemDailyExpenses dayExpense, List<IPerdiemConfiguration> perDiemConfigList, string userLocalCountry, bool userHasCustomPerDiem, string companyCurrency, Func<decimal, string, decimal> currencyConverter, bool isInOfficeRegion, out decimal totalValue, Dictionary<string, string> userConfigurationSettings = null)
        {
            // Stays zero when the input is returned unchanged or the method exits with null.
            totalValue = default(decimal);
            // A null replacement day or an empty list returns the input list as it is.
            if (dayExpense == null || dailyExpenses.IsNullOrEmpty()) return dailyExpenses;

            //get the Perdiem of the entire trip
            var activePerDiemConfig = GetLastActivePerdiemConfig(perDiemConfigList);
            if (activePerDiemConfig == null)
            {
                return null;
            }
            //check if the Perdiem calculation matches some specific countries (used for displaying decrees)
            var perdiemCountry = GetCountryCodeForPerdiemCompute(activePerDiemConfig, userLocalCountry, userHasCustomPerDiem);
            // A configuration without a type falls back to the enum's default value here, with no
            // French check as in ComputePerDiemExpenses.
            var perDiemType = activePerDiemConfig.PerdiemType.GetValueOrDefault();

            // Both values span the whole stored trip, from the first day's start to the last day's
            // end.
            var totalTimeOfThetrip = dailyExpenses.Last().End - dailyExpenses.First().Start;
            var isMultipleDaysTrip = dailyExpenses.Last().End.Date != dailyExpenses.First().Start.Date;
            // Groups by the calendar year of each day's start so each day is priced with its own
            // year's configuration.
            var perDiemConfigurationsByYear = dailyExpenses.GroupBy(dailyExpense => dailyExpense.Start.Date.Year)
                                                               .ToDictionary(group => group.Key,
                                                                             group => GetLastActivePerdiemConfig(perDiemConfigList, group.Key));
            for (int i = 0; i < dailyExpenses.Count(); i++)
            {
                activePerDiemConfig = perDiemConfigurationsByYear.GetValueByKey(dailyExpenses[i].Start.Date.Year);
                // Aborting here leaves days before this index already replaced or recomputed in
                // the caller's list.
                if (activePerDiemConfig == null)
                    return null;
                // Every day starting on the same date as dayExpense is replaced by that object.
                // Every other day takes its distance, written into that day's map data.
                if (dailyExpenses[i].Start.Date.Equals(dayExpense.Start.Date))
                    dailyExpenses[i] = dayExpense;
                else dailyExpenses[i].GoogleMapsData.Distance = dayExpense.GoogleMapsData.Distance;

                // Compute total
                totalValue += ComputePerDiemDayValue(dailyExpenses[i], activePerDiemConfig, perDiemType, perdiemCountry, i == 0, i + 1 == dailyExpenses.Count(), currencyConverter, isMultipleDaysTrip, totalTimeOfThetrip, isInOfficeRegion, userConfigurationSettings);
            }

            // Same global adjustment as in ComputePerDiemExpenses, applied to the recomputed days.
            totalValue = perdiemStrategiesHandler.ApplyGlobalModification(perDiemType, dailyExpenses, totalValue);
            // The caller's list instance is returned, now holding the recomputed values.
            return dailyExpenses;
        }

        /// <summary>
        /// Copied from PerdiemHelper
        /// </summary>
        /// <returns>the serialized perdiem configuration</returns>
        private string GetSerializedPerDiemConfig(string streamName)
        {
            // Resources are looked up in the assembly that contains this class.
            var assembly = typeof(PerDiemHelpers).GetTypeInfo().Assembly;
            string[] filenames = assembly.GetManifestResourceNames();
            // Matching by suffix lets the resource name carry a namespace prefix; Single throws
            // when no name, or more than one, matches.
            var persistedFileSelectedByDate = filenames.Single(n => n.EndsWith(streamName));
            var stream = assembly.GetManifestResourceStream(persistedFileSelectedByDate);
            // Disposing the reader also closes the resource stream.
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private void ChangeNotFoundRegionsToDefaultRegion(IPerdiemConfiguration activePerDiemConfig, List<ExtendedLocation> locations)
        {
            // Does nothing without a configuration dictionary or regions.
            if (activePerDiemConfig?.PerDiemConfigurationDictionary == null || locations.IsNullOrEmpty()) return;
            for (var i = 0; i < locations.Count; i++)
            {
                // Regions with an empty country are left alone. Any other country not among the
                // dictionary keys becomes "AT" with city and zip cleared. The objects are changed
                // in place, so other holders of the same instances, such as the region carried
                // from the previous period, see the change.
                if (!string.IsNullOrEmpty(locations[i].Countries) && !activePerDiemConfig.PerDiemConfigurationDictionary.ContainsKey(locations[i].Countries))
                {
                    locations[i].Countries = "AT";
                    locations[i].ZipCodes = locations[i].Cities = null;
                }
            }
        }

        private decimal ComputePerDiemDayValue(PerDiemDailyExpenses currentDayExpense, IPerdiemConfiguration activePerDiemConfig, PerDiemType perdiemType, string perdiemCountry, bool isFirstDay, bool isLastDay, Func<decimal, string, decimal> currencyConverter, bool isMultipleDaysTrip, TimeSpan totalTripDuration, bool isInOfficeRegion, Dictionary<string, string> userConfigurationSettings)
        {
            // A null day adds nothing to the total.
            if (currentDayExpense == null) return decimal.Zero;
            // As in ComputePerDiemExpenses, a missing currency means EUR.
            var perDiemConfigurationCurrency = activePerDiemConfig != null && activePerDiemConfig.PerDiemConfigurationCurrency != null ? activePerDiemConfig.PerDiemConfigurationCurrency : "EUR";
            TripDay dayToCompute = new TripDay(isFirstDay, isLastDay, currentDayExpense.Start, currentDayExpense.End);
            // Reuses the hours derived from the stored day instead of recounting them from the
            // start and end times.
            dayToCompute.SetDayHours(currentDayExpense.GetDayHours());
            // Unlike the first computation, the previous-domestic flag is always false here, and
            // the stored day is passed to the strategy as an extra argument.
            var perDiemCalculationResult = perdiemStrategiesHandler.GetPerdiemResult(activePerDiemConfig, currentDayExpense.Region, dayToCompute, currentDayExpense.DeductedItemsFlag, perdiemCountry, perDiemConfigurationCurrency, new ValueConverterToSpecificCurrency((decimal valueToConvert, string fromCurrency) => currencyConverter.Invoke(valueToConvert, fromCurrency)), currentDayExpense.GoogleMapsData.Distance, perdiemType, totalTripDuration, isMultipleDaysTrip, userConfigurationSettings, isInOfficeRegion, false, currentDayExpense);
            // The strategy's results are written back onto the day object, which is also the entry
            // inside the caller's list.
            currentDayExpense.DeductedValue = perDiemCalculationResult.DeductedValue;
            currentDayExpense.TotalValue = perDiemCalculationResult.TotalValue;
            currentDayExpense.ValueForLodging = perDiemCalculationResult.LodgingFee;
            currentDayExpense.ValueForRestaurant = perDiemCalculationResult.PerDiemValueWithoutReduction;
            currentDayExpense.ValueForRestaurantDetails = perDiemCalculationResult.ValueForRestaurantDetails;
            currentDayExpense.ValueForRestaurantDetailsWithReduction = perDiemCalculationResult.ValueForRestaurantDetailsWithReduction;
            // The value read back is the one just stored on the day.
            return currentDayExpense.TotalValue;
        }

        private bool IsValidTripSteps(List<TripStep> tripSteps)
        {
            // The sort check allows equal timestamps, so two steps at the same moment are
            // accepted.
            return !tripSteps.IsNullOrEmpty() && tripSteps.Count > 1 &&
                   !tripSteps.Any(t => t == null) && !tripSteps.Any(t => t.GoogleMapsData == null) && 
                   tripSteps.IsSortedList((t1, t2) => t1.TripDateTime <= t2.TripDateTime);
        }


        /// <summary>
        /// Each step becomes a new TripStep shifted by (company offset minus step offset) minutes
        /// and stamped with the company offset; map data is shared, not copied. Example: company
        /// offset 60, step offset 120, 14:00 becomes 13:00.
        /// </summary>
        private List<TripStep> ConvertTripStepsDateTimeToCompanyLocalTime(List<TripStep> tripSteps, int companyLocalDateTimeOffset)
        {
            var convertedTripStep = new List<TripStep>();
            // For two-step trips the second step takes the first step's offset, and this change is
            // made on the caller's object before conversion.
            if (tripSteps.Count == 2 && tripSteps.ElementAt(0).DateTimeOffset != tripSteps.ElementAt(1).DateTimeOffset)
                tripSteps.ElementAt(1).DateTimeOffset = tripSteps.ElementAt(0).DateTimeOffset;
            foreach (var step in tripSteps)
            {
                convertedTripStep.Add(new TripStep
                {
                    DateTimeOffset = companyLocalDateTimeOffset,
                    GoogleMapsData = step.GoogleMapsData,
                    TripDateTime = step.TripDateTime.AddMinutes(companyLocalDateTimeOffset - step.DateTimeOffset)
                });
            }
           // The input list keeps its own times; only the returned list is in company local time.
           return convertedTripStep;
        }

        /// <summary>
        /// Classifies a period by length, with rules chosen by the user's local country.
        /// </summary>
        private PerDiemTarification GetDayTarification(DateTime start, DateTime end, string userLocalCountry, TimeSpan totalDuration, bool isMoreThanOneCalendarDay, bool isLastDay, DateTime? previousDay)
        {
            var timeSpan = end - start;

            switch (userLocalCountry)
            {
                case "DE":
                    // German trips over several calendar days rate the first and last periods by
                    // total trip length (8 hours or less versus more) and every middle period as a
                    // full 24 hours.
                    if (isMoreThanOneCalendarDay)
                    {
                        if (isLastDay || previousDay == null)
                        {
                            return totalDuration <= TimeSpan.FromHours(8) ? PerDiemTarification.LessThanEightHours : PerDiemTarification.GermanMoreThanEightHours;
                        }

                        return PerDiemTarification.TwentyFourHours;

                    }
                    // A single German day is rated by its own length; exactly 8 hours counts as
                    // less than eight.
                    return timeSpan <= TimeSpan.FromHours(8) ? PerDiemTarification.LessThanEightHours : PerDiemTarification.GermanMoreThanEightHours;
                case "PL":
                    // Polish bands: under 8, exactly 8, up to and including 12, under 24, and 24
                    // or more. Example: 12h00 is between eight and twelve, 12h01 is above twelve.
                    if (timeSpan < TimeSpan.FromHours(8)) return PerDiemTarification.LessThanEightHours;
                    if (timeSpan == TimeSpan.FromHours(8)) return PerDiemTarification.EightHours;
                    if (timeSpan <= TimeSpan.FromHours(12)) return PerDiemTarification.BetweenEightAndTwelveHours;
                    if (timeSpan < TimeSpan.FromHours(24)) return PerDiemTarification.AboveTwelveHours;

                    return PerDiemTarification.TwentyFourHours;
                default:
                    // Every other country has two bands only, and exactly 8 hours already counts
                    // as between eight and twelve.
                    return timeSpan < TimeSpan.FromHours(8) ? PerDiemTarification.LessThanEightHours : PerDiemTarification.BetweenEightAndTwelveHours;
            }
        }

        private bool isLastPreviousDomesticLocationLastedTwentyFourHours(List<PerDiemDailyExpenses> dailyExpensesList)
        {
            // True when the most recent day was billed in PL, case-insensitively, and rated as a
            // full 24 hours; it is only called once the list has at least one entry.
            return dailyExpensesList.LastOrDefault().Region.Countries.Equals("PL", StringComparison.OrdinalIgnoreCase) && dailyExpensesList.LastOrDefault().Tarification == PerDiemTarification.TwentyFourHours;
        }

        public Func<decimal, string, decimal> GetConverterToPerdiemConfigCurrency(IExchangeRatesService exchangeRatesService, DateTime utcNow, string perdiemConfigurationCurrency, ExchangeRatesContext exchangeRatesContext = null)
        {
             // The returned function captures the service, time, target currency and context, so
             // every later conversion uses the rates at the time given here rather than the time
             // it is invoked.
             return new Func<decimal, string, decimal>((decimal valueToConvert, string fromCurrency) =>
             {
                 return exchangeRatesService.Convert(valueToConvert, utcNow, perdiemConfigurationCurrency, fromCurrency, exchangeRatesContext);
             });
        }

        #endregion
    }
}
