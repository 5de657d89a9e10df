/*
 * Resolves the mileage rate table for an expense from a stored company list, fixed-rate overrides
 * for two special mail domains, or built-in state tables chosen by country and year, and converts
 * tables, distances and rate formulas between kilometres, miles and currencies.
 * GetMileageConfigurations parses and prepares a list, GetConvertedMileageTable aligns its unit,
 * and GetMileageTable picks one table per vehicle type and year, falling back to
 * GetMileageConfigurationState. Other helpers roll vehicle distance counters over at year change,
 * spread trip distances over by-trip bands, pick rate assignments by invoice date and make segment
 * formulas meet. Several of them change the objects passed to them in place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Service;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.WebService;

namespace Bratera.Helpers
{
    /// <summary>
    /// All members are static. The only shared state is the readonly dictionaries near the end.
    /// readonly fixes the references but not the contents, so every caller reads the same entries.
    /// </summary>
    public static class MileageHelpers
    {
        /// <summary>
        /// State tables are used when no company list is given or when isState is set. A by-trip
        /// request on a non-by-trip company table swaps in the default by-trip configuration.
        /// </summary>
        public static MileageTable GetMileageTable(
                                        string countryCode,
                                        string currency,
                                        VehicleType vehicleType,
                                        List<MileagesConfiguration> mileageConfig,
                                        int? year,
                                        bool isState,
                                        out string mileageConfigurationCurrency,
                                        InternalVehicleType internalVehicleType = InternalVehicleType.Personal,
                                        bool? isBytrip = null)
        {
            MileageTable mileageTable;
            if (mileageConfig == null || isState)
            {
                // Only a true isBytrip selects the by-trip defaults. Null and false both take the
                // state tables. The state configuration can carry a different year from the one
                // asked for. France with year 2021 yields the configuration stamped 2020, and any
                // year from 2023 on yields the one stamped 2023. A vehicle type missing from the
                // chosen configuration gives a null table, for example a Scooter under the Swedish
                // professional configuration, which defines only Car.
                var mileageConfiguration = isBytrip.HasValue && isBytrip.Value ? getDefaultMileageConfigByTrip(currency) : GetMileageConfigurationState(countryCode, currency, year, internalVehicleType);
                // Passing the configuration's own year makes the year check inside always pass.
                mileageTable = GetMileageTableFromMileageConfiguration(mileageConfiguration, vehicleType, mileageConfiguration.Year);
                // State configurations for France and Monaco always report EUR, whatever currency
                // was passed in. The others report the currency argument they were built with.
                mileageConfigurationCurrency = mileageConfiguration.MileageConfigurationCurrency;
            }
            else
            {
                // The list lookup sets the out currency on every path, including its own state
                // fallback, so it is always assigned before the by-trip check below can overwrite
                // it.
                mileageTable = GetMileageTableFromListMileageConfiguration(countryCode, currency, mileageConfig, vehicleType, year, internalVehicleType, out mileageConfigurationCurrency);
                // The swap needs a non-null company table. When the list lookup yields null, for
                // instance because even its state fallback lacks the vehicle type, null is
                // returned even if by-trip was requested. A table already flagged as by-trip is
                // kept as found.
                if (mileageTable != null && ((!(mileageTable.IsByTrip.HasValue) || !mileageTable.IsByTrip.Value) && isBytrip.HasValue && isBytrip.Value))
                {
                    var mileageConfigurationByTrip = getDefaultMileageConfigByTrip(currency);
                    // The default by-trip configuration is stamped 2021 and carries the caller's
                    // currency. Both the table and the reported currency now come from it and
                    // replace what the list lookup produced.
                    mileageTable = GetMileageTableFromMileageConfiguration(mileageConfigurationByTrip, vehicleType, mileageConfigurationByTrip.Year);
                    mileageConfigurationCurrency = mileageConfigurationByTrip.MileageConfigurationCurrency;
                }
            }
            // May be null when no configuration on the chosen path defines the requested vehicle
            // type.
            return mileageTable;
        }

        /// <summary>
        /// GetMileageConfigurations uses this to route the two special mail domains. The domain is
        /// trimmed as well, so a null domain also throws.
        /// </summary>
        public static bool IsSpecialUser(string companyMail, string targetDomain)
        {
            // The suffix match is case-sensitive and applies after trimming. A null address
            // throws.
            return companyMail.Trim().EndsWith(targetDomain.Trim());
        }

        /// <summary>
        /// Checks if mileage trip is different from mission order trip.
        /// </summary>
        /// <param name="mileageExpenses">Mileage Expenses.</param>
        /// <returns>true if mileage trip is different from mission order trip.</returns>
        public static bool IsMileageTripDifferentFromMissionOrderTrip(this MileageExpenses mileageExpenses, MileageMobileHelpers mileageMobileHelpers = null)
        {
            // With neither source there is nothing to compare. When only mileageMobileHelpers is
            // given, a null mileageExpenses causes no harm, because every read below goes through
            // the helper.
            if (mileageExpenses == null && mileageMobileHelpers == null)
            {
                return false;
            }

            // When the helper is present, it wins over the expense record for all four addresses,
            // and the two sources are never mixed. GetMissionOrderDetails is called once for the
            // departure and again for the destination.
            var missionDeparture = mileageMobileHelpers != null ? mileageMobileHelpers.GetMissionOrderDetails()?.DepartureGoogleMaps?.NameWithFullAddress : mileageExpenses?.MissionOrderDetails?.DepartureGoogleMaps?.NameWithFullAddress;
            var missionDestination = mileageMobileHelpers != null ? mileageMobileHelpers.GetMissionOrderDetails()?.DestinationGoogleMaps?.NameWithFullAddress : mileageExpenses?.MissionOrderDetails?.DestinationGoogleMaps?.NameWithFullAddress;
            var mileageDeparture = mileageMobileHelpers != null ? mileageMobileHelpers.GetDepartureFromTripSteps() : mileageExpenses?.DepartureFullAddress;
            var mileageDestination = mileageMobileHelpers != null ? mileageMobileHelpers.GetDestinationFromTripSteps() : mileageExpenses?.ArrivalFullAddress;

            // A mission side with no address never counts as different. Otherwise the compare is
            // exact and case-sensitive.
            return (!missionDeparture.IsNullOrEmpty() && missionDeparture != mileageDeparture) || (!missionDestination.IsNullOrEmpty() && missionDestination != mileageDestination);
        }

        /// <summary>
        /// The exact year is preferred, then the latest earlier year that has this vehicle type.
        /// Without a year, the first entry is used as stored. If nothing matches, it falls back to
        /// the state tables.
        /// </summary>
        public static MileageTable GetMileageTableFromListMileageConfiguration(
                                string countryCode, 
                                string companyCurrency, 
                                List<MileagesConfiguration> listMileagesConfigurationDataBase, 
                                VehicleType vehicleType, 
                                int? year,
                                InternalVehicleType internalVehicleType, 
                                out string mileageConfigurationCurrency)
        {
            MileageTable mileageTable;
            MileagesConfiguration indemniteKmConf;

            // A null or empty company list skips the search and goes straight to the state tables.
            // The result then depends only on country, currency, year and internal vehicle type.
            if (!(listMileagesConfigurationDataBase.IsNullOrEmpty()))
            {
                MileagesConfiguration mileagesConfigGettedFromMileageTable;
                if (year.HasValue)
                {
                    // Only configurations that define this vehicle type are kept, newest first, so
                    // the first match is the closest year.
                    listMileagesConfigurationDataBase = listMileagesConfigurationDataBase?.Where(mc => mc.MileagesConfigurationDictionary.ContainsKey(vehicleType))?.OrderByDescending(mc => mc.Year)?.ToList();
                    // Example: stored years 2024, 2022 and 2020 with the vehicle, and year 2023.
                    // There is no exact match, so the first older entry in descending order, 2022,
                    // is taken. For year 2019 nothing qualifies, so the result is null and the
                    // search ends in the state fallback. The filtered, sorted list replaces the
                    // parameter, so the loop below also works on it.
                    mileagesConfigGettedFromMileageTable = listMileagesConfigurationDataBase?.FirstOrDefault(mc => year == mc.Year) ??
                                                            listMileagesConfigurationDataBase?.FirstOrDefault(mc => year > mc.Year);
                }
                else
                {
                    // Without a year, the first stored entry is taken even if it lacks the vehicle
                    // type. The TryGetValue below then fails and, since the loop adds nothing
                    // either, the state tables answer.
                    mileagesConfigGettedFromMileageTable = listMileagesConfigurationDataBase.FirstOrDefault();
                }

                // Both the exact-or-older choice and the no-year choice arrive here. A null choice
                // or a missing vehicle type falls through to the loop and then to the state
                // tables.
                if (mileagesConfigGettedFromMileageTable != null &&
                   mileagesConfigGettedFromMileageTable.MileagesConfigurationDictionary.TryGetValue(vehicleType, out mileageTable))
                {
                    mileageConfigurationCurrency = mileagesConfigGettedFromMileageTable.MileageConfigurationCurrency;
                    // The year passed on may be null here. In that case the France and Monaco
                    // override keeps the stored table.
                    mileageTable = FranceOrMonacoMileageTable(countryCode, vehicleType, year, mileageTable);
                    return mileageTable;
                }

                // With a null year, x.Year < year is never true, so this loop adds nothing.
                foreach (var mileageConfig in listMileagesConfigurationDataBase ?.Where(x => x.Year < year)?.OrderByDescending(x => x.Year) ?? Enumerable.Empty<MileagesConfiguration>())
                {

                    if (mileageConfig.MileagesConfigurationDictionary.TryGetValue(vehicleType, out mileageTable))
                    {
                        mileageConfigurationCurrency = mileageConfig.MileageConfigurationCurrency;
                        mileageTable = FranceOrMonacoMileageTable(countryCode, vehicleType, year, mileageTable);
                        return mileageTable;
                    }
                }
            }

            // companyCurrency only shapes the non-French state tables here. The French and Monaco
            // ones always report EUR.
            indemniteKmConf = GetMileageConfigurationState(
                                        countryCode: countryCode,
                                        companyCurrency: companyCurrency,
                                        year: year,
                                        internalVehicleType: internalVehicleType);
            // A vehicle type absent from the state configuration leaves mileageTable null, for
            // example Bicycle in both Swedish configurations. The currency is still reported.
            indemniteKmConf.MileagesConfigurationDictionary.TryGetValue(vehicleType, out mileageTable);
            mileageConfigurationCurrency = indemniteKmConf.MileageConfigurationCurrency;
            return mileageTable;
        }

        /// <summary>
        /// For France or Monaco distance tables, the stored table is replaced by the built-in state
        /// table for that year. Only the electric-increase flag is kept. Years before 2019 are left
        /// as stored, and 2023 is reused for later years.
        /// </summary>
        private static MileageTable FranceOrMonacoMileageTable(string countryCode, VehicleType vehicleType, int? year, MileageTable mileageTableResult)
        {
            // Example: France, year 2021, and a stored Car table of distance type. It becomes the
            // Car table built for 2020 and 2021, carrying over the stored
            // IsElectricCarIncreaseActivated. Fixed or other non-distance tables, bicycles, other
            // countries and a null year keep the stored table. The replacement is built fresh on
            // each call, so it is never the stored object, and later changes to it do not reach
            // the stored configuration.
            if (countryCode.IsFranceOrMonaco()
                && mileageTableResult.RateType == RateType.Distance
                && vehicleType != VehicleType.Bicycle
                && year.HasValue)
            {
                if (year == 2019)
                {
                    mileageTableResult = GetMileageTableFRStateForVehicleType2019(vehicleType, mileageTableResult.IsElectricCarIncreaseActivated);
                }
                else if (year == 2021 || year == 2020)
                {
                    mileageTableResult = GetMileageTableFRStateForVehicleType2020(vehicleType, mileageTableResult.IsElectricCarIncreaseActivated);
                }
                else if (year == 2022)
                {
                    mileageTableResult = GetMileageTableFRStateForVehicleType2022(vehicleType, mileageTableResult.IsElectricCarIncreaseActivated);
                }
                else if (year >= 2023)
                {
                    mileageTableResult = GetMileageTableFRStateForVehicleType2023(vehicleType, mileageTableResult.IsElectricCarIncreaseActivated);
                }
            }

            return mileageTableResult;
        }

        /// <summary>
        /// GetMileageTable calls this with a configuration's own Year, which makes the match
        /// certain. A null configuration or dictionary throws. A missing vehicle type gives null.
        /// </summary>
        public static MileageTable GetMileageTableFromMileageConfiguration(MileagesConfiguration mileagesConfiguration,
                                                                           VehicleType vehicleType, int year)
        {
            MileageTable mileageTableResult = null;

            // Returns null unless the year matches exactly.
            if (mileagesConfiguration.Year == year)
                mileagesConfiguration.MileagesConfigurationDictionary.TryGetValue(vehicleType, out mileageTableResult);

            return mileageTableResult;
        }

        public static decimal? GetUserDefaultWorkHomeDistance(Dictionary<string, string> userConfigurationSettings)
        {
            // Commas become dots, so "12,5" parses as 12.5 under the invariant culture. Only a
            // decimal point and a leading sign are allowed, so "-3" gives -3. A leading space
            // fails, and so does "1,234.5", which turns into "1.234.5"; both return null. A key
            // present with a null value throws on Replace.
            if (userConfigurationSettings != null &&
                userConfigurationSettings.TryGetValue(SettingsHelpers.ConfigKeys.DefaultWorkHomeDistance, out string workHomeDistanceStr) &&
                decimal.TryParse(workHomeDistanceStr.Replace(',', '.'), NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out decimal workHomeDistance))
            {
                return workHomeDistance;
            }

            return null;
        }

        /// <summary>
        /// Adds or overwrites the default work-home distance. A new dictionary is created when the
        /// input is null, so callers must use the return value.
        /// </summary>
        public static Dictionary<string, string> SetUserWorkHomeDistanceConfigurationSettings(string workHomeDistance, Dictionary<string, string> userConfigurationSettings)
        {
            if (userConfigurationSettings == null)
            {
                // The value is stored exactly as given and is not checked.
                // GetUserDefaultWorkHomeDistance reads it back later and returns null when it does
                // not parse.
                userConfigurationSettings = new Dictionary<string, string> { [Bratera.Helpers.SettingsHelpers.ConfigKeys.DefaultWorkHomeDistance] = workHomeDistance };
            }
            else
            {
                if (userConfigurationSettings.ContainsKey(Bratera.Helpers.SettingsHelpers.ConfigKeys.DefaultWorkHomeDistance))
                    userConfigurationSettings[Bratera.Helpers.SettingsHelpers.ConfigKeys.DefaultWorkHomeDistance] = workHomeDistance;
                else
                    userConfigurationSettings.Add(Bratera.Helpers.SettingsHelpers.ConfigKeys.DefaultWorkHomeDistance, workHomeDistance);
            }

            return userConfigurationSettings;
        }

        public static MileagesConfiguration GetMileageConfigurationAllCountries(string countryCode, string companyCurrency)
        {
            Dictionary<VehicleType, MileageTable> mileageTableDictionary = new Dictionary<VehicleType, MileageTable>();
            // Each vehicle type gets its own fixed-rate table, all with the same country rate, and
            // the configuration is stamped 2015 in the company currency. Example: the Swiss code
            // gives 0.70 for all five types, and any unlisted country gets 0.25. Because the
            // tables are separate objects, converting one in place leaves the others unchanged.
            mileageTableDictionary.Add(VehicleType.Car, new MileageTable(RateType.Fixed, null, null, configuration: new[] { new[] { GetMileageRateForAllCountries2015(countryCode) } }));
            mileageTableDictionary.Add(VehicleType.Scooter, new MileageTable(RateType.Fixed, null, null, configuration: new[] { new[] { GetMileageRateForAllCountries2015(countryCode) } }));
            mileageTableDictionary.Add(VehicleType.Moped, new MileageTable(RateType.Fixed, null, null, configuration: new[] { new[] { GetMileageRateForAllCountries2015(countryCode) } }));
            mileageTableDictionary.Add(VehicleType.Motocyle, new MileageTable(RateType.Fixed, null, null, configuration: new[] { new[] { GetMileageRateForAllCountries2015(countryCode) } }));
            mileageTableDictionary.Add(VehicleType.Bicycle, new MileageTable(RateType.Fixed, null, null, configuration: new[] { new[] { GetMileageRateForAllCountries2015(countryCode) } }));

            return new MileagesConfiguration(mileageTableDictionary, 2015, companyCurrency);
        }

        public static MileageRate GetMileageRateForAllCountries2015(string countryCode)
        {
            // The country match ignores case. A null code matches neither comparison and gets the
            // default rate.
            if (string.Equals(countryCode, CountryCodes.SwitzerlandCode, StringComparison.OrdinalIgnoreCase))
                return new MileageRate(0.70m);

            if (string.Equals(countryCode, CountryCodes.SpainCode, StringComparison.OrdinalIgnoreCase))
                return new MileageRate(0.19m);

            // default rate for other countries
            return new MileageRate(0.25m);
        }

        /// <summary>
        /// France and Monaco choose by year and use the 2015 table otherwise. Sweden chooses by
        /// private or professional vehicle. Every other country gets one fixed rate.
        /// </summary>
        public static MileagesConfiguration GetMileageConfigurationState(string countryCode, string companyCurrency, int? year, InternalVehicleType? internalVehicleType = default)
        {
            if (countryCode.IsFranceOrMonaco())
            {
                // Every French and Monaco branch passes the default (null) electric flag, and all
                // of them report EUR, ignoring companyCurrency. Example: year 2021 gives the
                // configuration stamped 2020, year 2030 the one stamped 2023, and a null year or
                // 2018 the 2015 one.
                if (year.HasValue && year == 2019)
                {
                    return GetMileageConfigurationFRState2019(default);
                }
                else if (year.HasValue && (year == 2020 || year == 2021))
                {
                    return GetMileageConfigurationFRState2020(default);
                }
                else if (year.HasValue && year == 2022)
                {
                    return GetMileageConfigurationFRState2022(default);
                }
                else if (year.HasValue && year >= 2023)
                {
                    return GetMileageConfigurationFRState2023(default);
                }
                else
                {
                    return GetMileageConfigurationFRState2015();
                }
            }
            else if (string.Equals(countryCode, CountryCodes.SwedenCode, StringComparison.OrdinalIgnoreCase))
            {
                // A null internalVehicleType is not Private, so it picks the professional table.
                return internalVehicleType == InternalVehicleType.Personal
                    ? GetSwedenMileageConfiguration(companyCurrency)
                    : GetSwedishMileageConfigurationForProVehicle(companyCurrency);
            }
            else
            {
                // Countries other than France, Monaco and Sweden get one rate per country, shared
                // by all five vehicle types and taken from GetMileageRateForAllCountries2015.
                return GetMileageConfigurationAllCountries(countryCode, companyCurrency);
            }
        }

        public static MileagesConfiguration GetSwedenMileageConfiguration(string companyCurrency)
        {
            // Bicycle has no entry, so a bicycle lookup in this configuration returns a null
            // table. The configuration is stamped 2023 whatever year was requested.
            var sweMileageRates = new Dictionary<VehicleType, MileageTable>
            {
                [VehicleType.Car] = GetMileageTableWithFixedRate(2.5m, false),
                [VehicleType.Scooter] = GetMileageTableWithFixedRate(0.9m, false),
                [VehicleType.Moped] = GetMileageTableWithFixedRate(0.45m, false),
                [VehicleType.Motocyle] = GetMileageTableWithFixedRate(0.9m, false),
            };

            return new MileagesConfiguration(sweMileageRates, 2023, companyCurrency);
        }

        public static MileagesConfiguration GetSwedishMileageConfigurationForProVehicle(string companyCurrency)
        {
            // Only Car is defined, so every other vehicle type looks up to null under the
            // professional configuration.
            var sweMileageRates = new Dictionary<VehicleType, MileageTable>
            {
                [VehicleType.Car] = GetMileageTableWithFixedRate(1.2m, false)
            };

            return new MileagesConfiguration(sweMileageRates, 2023, companyCurrency);
        }

        public static MileageTable GetMileageTableWithFixedRate(decimal fixedRate, bool doCompensateRateChanges)
        {
            // The result has a single row holding a single rate, with no distance bounds and no
            // power list.
            return new MileageTable(RateType.Fixed, null, null, configuration: new[] { new[] { new MileageRate(fixedRate) } }, doCompensateRateChanges: doCompensateRateChanges);
        }

        public static List<MileagesConfiguration> GetMileagesConfigurationWithFixedRate(decimal fixedRate, string mileageCurrency)
        {
            // One table instance serves all four types, so an in-place change to it, such as
            // ConvertMileageTable, shows under every key. Bicycle is not defined. The
            // configuration is stamped 2015.
            MileageTable mileageCar = GetMileageTableWithFixedRate(fixedRate, false);
            return new List<MileagesConfiguration>
            {
                new MileagesConfiguration(new Dictionary<VehicleType, MileageTable>
                {
                    [VehicleType.Car] = mileageCar,
                    [VehicleType.Scooter] = mileageCar,
                    [VehicleType.Moped] = mileageCar,
                    [VehicleType.Motocyle] = mileageCar
                }, 2015, mileageCurrency, null)
            };
        }

        public static List<MileagesConfiguration> GetMileagesConfigurationWithFixedRateForEveryVehiculeType(Dictionary<string, decimal> mileageRatesForEveryVehiculeType, string mileageCurrency, decimal mileageDefaultFixedRate)
        {
            // Type names are looked up as the literal strings "Car", "Scooter", "Moped",
            // "Motocyle" and "Bicycle", using the dictionary's own comparer. Types without an
            // entry all share the one default table instance. Example: {"Car": 0.5} with a default
            // of 0.3 gives Car its own 0.5 table and the other four one shared 0.3 table. A null
            // dictionary throws.
            MileageTable mileageCar = GetMileageTableWithFixedRate(mileageDefaultFixedRate, false);
            return new List<MileagesConfiguration>
            {
                new MileagesConfiguration(new Dictionary<VehicleType, MileageTable>
                {
                    [VehicleType.Car] = mileageRatesForEveryVehiculeType.ContainsKey("Car") ? GetMileageTableWithFixedRate(mileageRatesForEveryVehiculeType["Car"], false) : mileageCar,
                    [VehicleType.Scooter] = mileageRatesForEveryVehiculeType.ContainsKey("Scooter") ? GetMileageTableWithFixedRate(mileageRatesForEveryVehiculeType["Scooter"], false) : mileageCar,
                    [VehicleType.Moped] = mileageRatesForEveryVehiculeType.ContainsKey("Moped") ? GetMileageTableWithFixedRate(mileageRatesForEveryVehiculeType["Moped"], false) : mileageCar,
                    [VehicleType.Motocyle] = mileageRatesForEveryVehiculeType.ContainsKey("Motocyle") ? GetMileageTableWithFixedRate(mileageRatesForEveryVehiculeType["Motocyle"], false) : mileageCar,
                    [VehicleType.Bicycle] = mileageRatesForEveryVehiculeType.ContainsKey("Bicycle") ? GetMileageTableWithFixedRate(mileageRatesForEveryVehiculeType["Bicycle"], false) : mileageCar
                }, 2015, mileageCurrency, null)
            };
        }

        public static List<MileagesConfiguration> GetMileageConfigurationsForPrinelia(
            string userLocalCountry, string companyCurrency, List<MileagesConfiguration> defaultCompanyMileageConfigurations)
        {
            // The country code must match a key of the country rate table exactly under the
            // default ordinal comparer. With no match, or with a blank country, the company list
            // is returned unchanged, and that list may be null.
            if (!string.IsNullOrWhiteSpace(userLocalCountry) && RateConfigForPrinelia.TryGetValue(userLocalCountry, out decimal rate))
            {
                // If the country has no known currency, the company currency is used.
                var mileageCurrency = Foundations.Globalization.CountriesManager.GetCurrencyCodeFromCountryCode(userLocalCountry);
                if (string.IsNullOrWhiteSpace(mileageCurrency))
                    mileageCurrency = companyCurrency;

                // Each of the five vehicle types gets its own fixed-rate table, stamped 2015 and
                // without rate-change compensation. Example: a Swiss user gets 0.70 for all five
                // types.
                return SetMileageConfigurationWithFixedRateAndCurrency(rate, mileageCurrency, false, 2015);
            }

            return defaultCompanyMileageConfigurations;
        }

        public static MileageTable ConvertMileageTable(MileageTable mileageTable, DistanceUnitEnum unitTo)
        {
            mileageTable = ConvertMileageTableListOfDistances(mileageTable, unitTo);
            // The distance bounds and the rates are both converted in place. The passed-in table
            // is mutated and also returned.
            foreach (var mileageRates in mileageTable.Configuration)
            {
                foreach (var mileageRate in mileageRates)
                {
                    // Any target other than Mile, Default included, is treated as converting to
                    // km. Example: 0.25 per km to Mile is 0.25 ÷ 0.621371 ≈ 0.4023 per mile. A
                    // null Configuration throws here, while null bounds were already skipped by
                    // the helper called above.
                    mileageRate.Rate = unitTo == DistanceUnitEnum.Mile ?
                        ConvertRateFromKmToMile(mileageRate.Rate) :
                        ConvertRateFromMileToKm(mileageRate.Rate);
                }
            }

            return mileageTable;
        }

        public static MileageTable ConvertMileageTableListOfDistances(MileageTable mileageTable, DistanceUnitEnum unitTo)
        {
            // Bounds are rounded to whole units. The -1 sentinel marks the open-ended final
            // segment and is kept as it is.
            for (var i = 0; i < mileageTable.ListOfDistances?.Length; i++)
            {
                if (mileageTable.ListOfDistances[i] == -1)
                    continue;
                // Example: a 5000 km bound becomes 3106.855 and rounds to 3107 miles. Going back,
                // 3107 × 1.609344 ≈ 5000.23, which rounds to 5000. Math.Round on decimal rounds
                // midpoints to even. Any target other than Mile is treated as miles to km. A null
                // bounds array ends the loop at once, because the lifted comparison is false.
                mileageTable.ListOfDistances[i] =
                    unitTo == DistanceUnitEnum.Mile ? (int)Math.Round(ConvertDistanceFromKmToMile(mileageTable.ListOfDistances[i])) :
                    (int)Math.Round(ConvertDistanceFromMileToKm(mileageTable.ListOfDistances[i]));
            }

            return mileageTable;
        }

        public static List<MileagesConfiguration> SetMileageConfigurationWithFixedRateAndCurrency(decimal mileageRate, string mileageCurrency, bool doCompensateRateChanges, int year)
        {
            List<MileagesConfiguration> res = new List<MileagesConfiguration>();
            // Each type gets a separate table object, so converting one in place leaves the others
            // alone. The Scooter entry is built inline but has the same shape that
            // GetMileageTableWithFixedRate makes.
            res.Add(new MileagesConfiguration(new Dictionary<VehicleType, MileageTable>
            {
                [VehicleType.Car] = GetMileageTableWithFixedRate(mileageRate, doCompensateRateChanges),
                [VehicleType.Scooter] = new MileageTable(RateType.Fixed, null, null, configuration: new[] { new[] { new MileageRate(mileageRate) } }, doCompensateRateChanges: doCompensateRateChanges),
                [VehicleType.Moped] = GetMileageTableWithFixedRate(mileageRate, doCompensateRateChanges),
                [VehicleType.Motocyle] = GetMileageTableWithFixedRate(mileageRate, doCompensateRateChanges),
                [VehicleType.Bicycle] = GetMileageTableWithFixedRate(mileageRate, doCompensateRateChanges)
            }, year, mileageCurrency, null));
            return res;
        }

        public static List<MileagesConfiguration> GetMileageConfigurationsForZendetix(string userPayId2, string companyCurrency, List<MileagesConfiguration> defaultCompanyMileageConfigurations)
        {
            // The pay id must be a key of the pay-id rate table. Codes mapped to 0.0 still match
            // and yield zero-rate tables rather than the company list. Unlike the country route,
            // these tables compensate rate changes.
            if (!string.IsNullOrWhiteSpace(userPayId2) && RateConfigForZendetix.TryGetValue(userPayId2, out decimal rate))
            {
                // Both shown tables have the same seven keys, so every matching code also finds a
                // currency here.
                if (!CurrencyConfigForZendetix.TryGetValue(userPayId2, out string mileageCurrency))
                    mileageCurrency = companyCurrency;

                return SetMileageConfigurationWithFixedRateAndCurrency(rate, mileageCurrency, true, 2015);
            }

            return defaultCompanyMileageConfigurations;
        }

        public static MileagesConfiguration GetMileageConfigurationFRState2015()
        {
            Dictionary<VehicleType, MileageTable> mileageTableDictionary = new Dictionary<VehicleType, MileageTable>();
            // Car has five power rows matching the power list 3 to 7. Each row has three entries
            // for the bands split at 5000 and 20000, and the -1 bound marks the open final band.
            // This shape, one row per power and one entry per bound, is what
            // CorrectMileageConfigurations enforces for segment tables. The 2015 tables take no
            // electric flag.
            mileageTableDictionary.Add(VehicleType.Car, new MileageTable(RateType.Distance, new[] { 5000, 20000, -1 }, new[] { 3, 4, 5, 6, 7 }, doCompensateRateChanges: true, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.410m, 0),
                    new MileageRate(0.245m, 824),
                    new MileageRate(0.286m, 0),
                },
                new[]
                {
                    new MileageRate(0.493m, 0),
                    new MileageRate(0.277m, 1082),
                    new MileageRate(0.332m, 0),
                },
                new[]
                {
                    new MileageRate(0.543m, 0),
                    new MileageRate(0.305m, 1188),
                    new MileageRate(0.364m, 0),
                },
                new[]
                {
                    new MileageRate(0.568m, 0),
                    new MileageRate(0.320m, 1244),
                    new MileageRate(0.382m, 0),
                },
                new[]
                {
                    new MileageRate(0.595m, 0),
                    new MileageRate(0.337m, 1288),
                    new MileageRate(0.401m, 0),
                }
            }));
            // Scooter and motorcycle use identical data in this year's table: three power rows for
            // powers 2, 5 and 6, with bands split at 3000 and 6000.
            mileageTableDictionary.Add(VehicleType.Scooter, new MileageTable(RateType.Distance, new[] { 3000, 6000, -1 }, new[] { 2, 5, 6 }, doCompensateRateChanges: true, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.338m, 0),
                    new MileageRate(0.084m, 760),
                    new MileageRate(0.211m, 0),
                },
                new[]
                {
                    new MileageRate(0.400m, 0),
                    new MileageRate(0.070m, 989),
                    new MileageRate(0.235m, 0),
                },
                new[]
                {
                    new MileageRate(0.518m, 0),
                    new MileageRate(0.067m, 1351),
                    new MileageRate(0.292m, 0),
                },
            }));
            mileageTableDictionary.Add(VehicleType.Motocyle, new MileageTable(RateType.Distance, new[] { 3000, 6000, -1 }, new[] { 2, 5, 6 }, doCompensateRateChanges: true, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.338m, 0),
                    new MileageRate(0.084m, 760),
                    new MileageRate(0.211m, 0),
                },
                new[]
                {
                    new MileageRate(0.400m, 0),
                    new MileageRate(0.070m, 989),
                    new MileageRate(0.235m, 0),
                },
                new[]
                {
                    new MileageRate(0.518m, 0),
                    new MileageRate(0.067m, 1351),
                    new MileageRate(0.292m, 0),
                },
            }));
            // Moped has a single row for power 50. In this table its bands are split at 2000 and
            // 5000.
            mileageTableDictionary.Add(VehicleType.Moped, new MileageTable(RateType.Distance, new[] { 2000, 5000, -1 }, new[] { 50 }, doCompensateRateChanges: true, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.269m, 0),
                    new MileageRate(0.063m, 412),
                    new MileageRate(0.146m, 0),
                },
            }));
            // Bicycle has two bands split at 800, the second with a zero rate, and a -1 power
            // marker in place of real powers.
            mileageTableDictionary.Add(VehicleType.Bicycle, new MileageTable(RateType.Distance, new[] { 800, -1 }, new[] { -1 }, doCompensateRateChanges: true, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.25m, 0),
                    new MileageRate(0m, 0),
                },
            }));

            // Stamped 2015 and always EUR. It serves France and Monaco for a null year and for any
            // year before 2019.
            return new MileagesConfiguration(mileageTableDictionary, 2015, "EUR");
        }

        public static MileagesConfiguration GetMileageConfigurationFRState2023(bool? isElectricCarIncreaseActivated = default)
        {
            var mileageTableDictionary = new Dictionary<VehicleType, MileageTable>();

            // The electric flag is passed to every table, so state lookups carry it onto the table
            // they return. Car keeps the same shape as in 2015: five power rows and bands split at
            // 5000 and 20000.
            mileageTableDictionary.Add(VehicleType.Car, new MileageTable(RateType.Distance, new[] { 5000, 20000, -1 }, new[] { 3, 4, 5, 6, 7 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.529m, 0),
                    new MileageRate(0.316m, 1065),
                    new MileageRate(0.37m, 0),
                },
                new[]
                {
                    new MileageRate(0.606m, 0),
                    new MileageRate(0.340m, 1330),
                    new MileageRate(0.407m, 0),
                },
                new[]
                {
                    new MileageRate(0.636m, 0),
                    new MileageRate(0.357m, 1395),
                    new MileageRate(0.427m, 0),
                },
                new[]
                {
                    new MileageRate(0.665m, 0),
                    new MileageRate(0.374m, 1457),
                    new MileageRate(0.447m, 0),
                },
                new[]
                {
                    new MileageRate(0.697m, 0),
                    new MileageRate(0.394m, 1515),
                    new MileageRate(0.47m, 0),
                }
            }));
            mileageTableDictionary.Add(VehicleType.Scooter, new MileageTable(RateType.Distance, new[] { 3000, 6000, -1 }, new[] { 2, 5, 6 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.395m, 0),
                    new MileageRate(0.099m, 891),
                    new MileageRate(0.248m, 0),
                },
                new[]
                {
                    new MileageRate(0.468m, 0),
                    new MileageRate(0.082m, 1158),
                    new MileageRate(0.275m, 0),
                },
                new[]
                {
                    new MileageRate(0.606m, 0),
                    new MileageRate(0.079m, 1583),
                    new MileageRate(0.343m, 0),
                },
            }));
            mileageTableDictionary.Add(VehicleType.Motocyle, new MileageTable(RateType.Distance, new[] { 3000, 6000, -1 }, new[] { 2, 5, 6 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.395m, 0),
                    new MileageRate(0.099m, 891),
                    new MileageRate(0.248m, 0),
                },
                new[]
                {
                    new MileageRate(0.468m, 0),
                    new MileageRate(0.082m, 1158),
                    new MileageRate(0.275m, 0),
                },
                new[]
                {
                    new MileageRate(0.606m, 0),
                    new MileageRate(0.079m, 1583),
                    new MileageRate(0.343m, 0),
                },
            }));
            // From the 2020 table onward, moped bands are split at 3000 and 6000.
            mileageTableDictionary.Add(VehicleType.Moped, new MileageTable(RateType.Distance, new[] { 3000, 6000, -1 }, new[] { 50 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.315m, 0),
                    new MileageRate(0.079m, 711),
                    new MileageRate(0.198m, 0),
                },
            }));
            mileageTableDictionary.Add(VehicleType.Bicycle, new MileageTable(RateType.Distance, new[] { 800, -1 }, new[] { -1 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.25m, 0),
                    new MileageRate(0m, 0),
                },
            }));

            // Stamped 2023. GetMileageConfigurationState and FranceOrMonacoMileageTable also serve
            // it for every later year.
            return new MileagesConfiguration(mileageTableDictionary, 2023, "EUR");
        }

        public static MileagesConfiguration GetMileageConfigurationFRState2022(bool? isElectricCarIncreaseActivated = default)
        {
            Dictionary<VehicleType, MileageTable> mileageTableDictionary = new Dictionary<VehicleType, MileageTable>();
            mileageTableDictionary.Add(VehicleType.Car, new MileageTable(RateType.Distance, new[] { 5000, 20000, -1 }, new[] { 3, 4, 5, 6, 7 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.502m, 0),
                    new MileageRate(0.3m, 1007),
                    new MileageRate(0.35m, 0),
                },
                new[]
                {
                    new MileageRate(0.575m, 0),
                    new MileageRate(0.323m, 1262),
                    new MileageRate(0.387m, 0),
                },
                new[]
                {
                    new MileageRate(0.603m, 0),
                    new MileageRate(0.339m, 1320),
                    new MileageRate(0.405m, 0),
                },
                new[]
                {
                    new MileageRate(0.631m, 0),
                    new MileageRate(0.355m, 1382),
                    new MileageRate(0.425m, 0),
                },
                new[]
                {
                    new MileageRate(0.661m, 0),
                    new MileageRate(0.374m, 1435),
                    new MileageRate(0.446m, 0),
                }
            }));
            mileageTableDictionary.Add(VehicleType.Scooter, new MileageTable(RateType.Distance, new[] { 3000, 6000, -1 }, new[] { 2, 5, 6 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.375m, 0),
                    new MileageRate(0.094m, 845),
                    new MileageRate(0.234m, 0),
                },
                new[]
                {
                    new MileageRate(0.444m, 0),
                    new MileageRate(0.078m, 1099),
                    new MileageRate(0.261m, 0),
                },
                new[]
                {
                    new MileageRate(0.575m, 0),
                    new MileageRate(0.075m, 1502),
                    new MileageRate(0.325m, 0),
                },
            }));
            mileageTableDictionary.Add(VehicleType.Motocyle, new MileageTable(RateType.Distance, new[] { 3000, 6000, -1 }, new[] { 2, 5, 6 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.375m, 0),
                    new MileageRate(0.094m, 845),
                    new MileageRate(0.234m, 0),
                },
                new[]
                {
                    new MileageRate(0.444m, 0),
                    new MileageRate(0.078m, 1099),
                    new MileageRate(0.261m, 0),
                },
                new[]
                {
                    new MileageRate(0.575m, 0),
                    new MileageRate(0.075m, 1502),
                    new MileageRate(0.325m, 0),
                },
            }));
            mileageTableDictionary.Add(VehicleType.Moped, new MileageTable(RateType.Distance, new[] { 3000, 6000, -1 }, new[] { 50 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.299m, 0),
                    new MileageRate(0.07m, 458),
                    new MileageRate(0.162m, 0),
                },
            }));
            mileageTableDictionary.Add(VehicleType.Bicycle, new MileageTable(RateType.Distance, new[] { 800, -1 }, new[] { -1 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.25m, 0),
                    new MileageRate(0m, 0),
                },
            }));

            // Stamped 2022 and used only for that year.
            return new MileagesConfiguration(mileageTableDictionary, 2022, "EUR");
        }

        public static MileagesConfiguration GetMileageConfigurationFRState2020(bool? isElectricCarIncreaseActivated = default)
        {
            Dictionary<VehicleType, MileageTable> mileageTableDictionary = new Dictionary<VehicleType, MileageTable>();
            mileageTableDictionary.Add(VehicleType.Car, new MileageTable(RateType.Distance, new[] { 5000, 20000, -1 }, new[] { 3, 4, 5, 6, 7 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.456m, 0),
                    new MileageRate(0.273m, 915),
                    new MileageRate(0.318m, 0),
                },
                new[]
                {
                    new MileageRate(0.523m, 0),
                    new MileageRate(0.294m, 1147),
                    new MileageRate(0.352m, 0),
                },
                new[]
                {
                    new MileageRate(0.548m, 0),
                    new MileageRate(0.308m, 1200),
                    new MileageRate(0.368m, 0),
                },
                new[]
                {
                    new MileageRate(0.574m, 0),
                    new MileageRate(0.323m, 1256),
                    new MileageRate(0.386m, 0),
                },
                new[]
                {
                    new MileageRate(0.601m, 0),
                    new MileageRate(0.340m, 1301),
                    new MileageRate(0.405m, 0),
                }
            }));
            mileageTableDictionary.Add(VehicleType.Scooter, new MileageTable(RateType.Distance, new[] { 3000, 6000, -1 }, new[] { 2, 5, 6 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.341m, 0),
                    new MileageRate(0.085m, 768),
                    new MileageRate(0.213m, 0),
                },
                new[]
                {
                    new MileageRate(0.404m, 0),
                    new MileageRate(0.071m, 999),
                    new MileageRate(0.237m, 0),
                },
                new[]
                {
                    new MileageRate(0.523m, 0),
                    new MileageRate(0.068m, 1365),
                    new MileageRate(0.295m, 0),
                },
            }));
            mileageTableDictionary.Add(VehicleType.Motocyle, new MileageTable(RateType.Distance, new[] { 3000, 6000, -1 }, new[] { 2, 5, 6 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.341m, 0),
                    new MileageRate(0.085m, 768),
                    new MileageRate(0.213m, 0),
                },
                new[]
                {
                    new MileageRate(0.404m, 0),
                    new MileageRate(0.071m, 999),
                    new MileageRate(0.237m, 0),
                },
                new[]
                {
                    new MileageRate(0.523m, 0),
                    new MileageRate(0.068m, 1365),
                    new MileageRate(0.295m, 0),
                },
            }));
            mileageTableDictionary.Add(VehicleType.Moped, new MileageTable(RateType.Distance, new[] { 3000, 6000, -1 }, new[] { 50 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.272m, 0),
                    new MileageRate(0.064m, 416),
                    new MileageRate(0.147m, 0),
                },
            }));
            mileageTableDictionary.Add(VehicleType.Bicycle, new MileageTable(RateType.Distance, new[] { 800, -1 }, new[] { -1 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.25m, 0),
                    new MileageRate(0m, 0),
                },
            }));

            // Stamped 2020 but served for both 2020 and 2021, so a lookup by the configuration's
            // own Year sees 2020.
            return new MileagesConfiguration(mileageTableDictionary, 2020, "EUR");
        }

        public static MileagesConfiguration GetMileageConfigurationFRState2019(bool? isElectricCarIncreaseActivated = default)
        {
            Dictionary<VehicleType, MileageTable> mileageTableDictionary = new Dictionary<VehicleType, MileageTable>();
            mileageTableDictionary.Add(VehicleType.Car, new MileageTable(RateType.Distance, new[] { 5000, 20000, -1 }, new[] { 3, 4, 5, 6, 7 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.451m, 0),
                    new MileageRate(0.270m, 906),
                    new MileageRate(0.315m, 0),
                },
                new[]
                {
                    new MileageRate(0.518m, 0),
                    new MileageRate(0.291m, 1136),
                    new MileageRate(0.349m, 0),
                },
                new[]
                {
                    new MileageRate(0.543m, 0),
                    new MileageRate(0.305m, 1188),
                    new MileageRate(0.364m, 0),
                },
                new[]
                {
                    new MileageRate(0.568m, 0),
                    new MileageRate(0.320m, 1244),
                    new MileageRate(0.382m, 0),
                },
                new[]
                {
                    new MileageRate(0.595m, 0),
                    new MileageRate(0.337m, 1288),
                    new MileageRate(0.401m, 0),
                }
            }));
            mileageTableDictionary.Add(VehicleType.Scooter, new MileageTable(RateType.Distance, new[] { 3000, 6000, -1 }, new[] { 2, 5, 6 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.338m, 0),
                    new MileageRate(0.084m, 760),
                    new MileageRate(0.211m, 0),
                },
                new[]
                {
                    new MileageRate(0.400m, 0),
                    new MileageRate(0.070m, 989),
                    new MileageRate(0.235m, 0),
                },
                new[]
                {
                    new MileageRate(0.518m, 0),
                    new MileageRate(0.067m, 1351),
                    new MileageRate(0.292m, 0),
                },
            }));
            mileageTableDictionary.Add(VehicleType.Motocyle, new MileageTable(RateType.Distance, new[] { 3000, 6000, -1 }, new[] { 2, 5, 6 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.338m, 0),
                    new MileageRate(0.084m, 760),
                    new MileageRate(0.211m, 0),
                },
                new[]
                {
                    new MileageRate(0.400m, 0),
                    new MileageRate(0.070m, 989),
                    new MileageRate(0.235m, 0),
                },
                new[]
                {
                    new MileageRate(0.518m, 0),
                    new MileageRate(0.067m, 1351),
                    new MileageRate(0.292m, 0),
                },
            }));
            mileageTableDictionary.Add(VehicleType.Moped, new MileageTable(RateType.Distance, new[] { 2000, 5000, -1 }, new[] { 50 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.269m, 0),
                    new MileageRate(0.063m, 412),
                    new MileageRate(0.146m, 0),
                },
            }));
            mileageTableDictionary.Add(VehicleType.Bicycle, new MileageTable(RateType.Distance, new[] { 800, -1 }, new[] { -1 }, doCompensateRateChanges: true, isElectricCarIncreaseActivated: isElectricCarIncreaseActivated, configuration: new[]
            {
                new[]
                {
                    new MileageRate(0.25m, 0),
                    new MileageRate(0m, 0),
                },
            }));

            // Stamped 2019 and used only for that year. Its car rows for powers 5 to 7, and its
            // two-wheeler and moped rows, carry the same values as the 2015 table.
            return new MileagesConfiguration(mileageTableDictionary, 2019, "EUR");
        }

        public static MileageTable GetMileageTableFRStateForVehicleType2019(VehicleType vehicleType, bool? isElectricCarIncreaseActivated)
        {
            // Builds the whole 2019 configuration on every call just to take one entry, so the
            // returned table is a fresh object the caller may change freely. All five vehicle
            // types are defined, so only another value gives null.
            MileageTable mileageTable = null;
            var mileagesConfiguration = GetMileageConfigurationFRState2019(isElectricCarIncreaseActivated);
            mileagesConfiguration.MileagesConfigurationDictionary?.TryGetValue(vehicleType, out mileageTable);

            return mileageTable;
        }

        public static MileageTable GetMileageTableFRStateForVehicleType2020(VehicleType vehicleType, bool? isElectricCarIncreaseActivated)
        {
            // Same pattern as the 2019 lookup, for the table shared by 2020 and 2021.
            MileageTable mileageTable = null;
            var mileagesConfiguration = GetMileageConfigurationFRState2020(isElectricCarIncreaseActivated);
            mileagesConfiguration.MileagesConfigurationDictionary?.TryGetValue(vehicleType, out mileageTable);

            return mileageTable;
        }

        public static MileageTable GetMileageTableFRStateForVehicleType2022(VehicleType vehicleType, bool? isElectricCarIncreaseActivated)
        {
            // Same pattern as the 2019 lookup, for 2022.
            MileageTable mileageTable = null;
            var mileagesConfiguration = GetMileageConfigurationFRState2022(isElectricCarIncreaseActivated);
            mileagesConfiguration.MileagesConfigurationDictionary?.TryGetValue(vehicleType, out mileageTable);

            return mileageTable;
        }

        public static MileageTable GetMileageTableFRStateForVehicleType2023(VehicleType vehicleType, bool? isElectricCarIncreaseActivated)
        {
            // Same pattern as the 2019 lookup, for 2023 and every later year.
            MileageTable mileageTable = null;
            var mileagesConfiguration = GetMileageConfigurationFRState2023(isElectricCarIncreaseActivated);
            mileagesConfiguration.MileagesConfigurationDictionary?.TryGetValue(vehicleType, out mileageTable);

            return mileageTable;
        }

        public static decimal ConvertDistanceFromKmToMile(this decimal distanceInKm)
        {
            // Example: 100 km × 0.621371 = 62.1371 miles. Round trips are not exact: converting
            // 62.1371 back gives about 99.99997 km.
            return distanceInKm * 0.621371m;
        }

        public static decimal ConvertDistanceFromMileToKm(this decimal distanceInMile)
        {
            // Example: 100 miles × 1.609344 = 160.9344 km.
            return distanceInMile * 1.609344m;
        }

        /// <summary>
        /// A rate per km is divided by the km-to-mile factor to get a rate per mile. Example: 0.5
        /// per km ÷ 0.621371 ≈ 0.8047 per mile.
        /// </summary>
        public static decimal ConvertRateFromKmToMile(decimal rateInKm)
        {
            return rateInKm / 0.621371m;
        }

        public static decimal ConvertRateFromMileToKm(decimal rateInMile)
        {
            // Example: 0.8 per mile ÷ 1.609344 ≈ 0.4971 per km.
            return rateInMile / 1.609344m;
        }

        /// <summary>
        /// Convert distance between Mile and Km
        /// </summary>
        /// <param name="distance">Distance</param>
        /// <param name="fromUnit">Distance unit to convert from.</param>
        /// <param name="toUnit">Distance unit to convert to.</param>
        public static decimal ConvertDistanceBetweenMileAndKm(decimal distance, DistanceUnitEnum fromUnit,
            DistanceUnitEnum toUnit)
        {
            // Identical units return the value unchanged, Default to Default included. Any other
            // pairing that involves Default reaches the exception below.
            if (fromUnit == toUnit)
            {
                return distance;
            }

            if (fromUnit == DistanceUnitEnum.Km && toUnit == DistanceUnitEnum.Mile)
            {
                return ConvertDistanceFromKmToMile(distance);
            }

            if (fromUnit == DistanceUnitEnum.Mile && toUnit == DistanceUnitEnum.Km)
            {
                return ConvertDistanceFromMileToKm(distance);
            }

            throw new ArgumentException("distance units used should be either Kilometer or Mile");
        }

        public static decimal ConvertRate(decimal rate, DistanceUnitEnum fromUnit, DistanceUnitEnum toUnit)
        {
            // Follows the same unit rules as ConvertDistanceBetweenMileAndKm, but rates are
            // divided rather than multiplied, because a rate is an amount per unit of distance.
            if (fromUnit == toUnit)
                return rate;
            else if (fromUnit == DistanceUnitEnum.Km && toUnit == DistanceUnitEnum.Mile)
                return ConvertRateFromKmToMile(rate);
            else if (fromUnit == DistanceUnitEnum.Mile && toUnit == DistanceUnitEnum.Km)
                return ConvertRateFromMileToKm(rate);
            else
                throw new ArgumentException("distance units used should be either Kilometer or Mile");
        }

        public static List<MileagesConfiguration> GetConvertedMileageTable(Dictionary<string, string> companySettings,
            UserAndLogin user,
            List<MileagesConfiguration> mileageConfigToUse,InternalVehicleType internalVehicleType)
        {
            // A null user passes null settings, country and currency. The ref points at this
            // method's own parameter, so a replaced list reaches the caller only through the
            // return value.
            return GetConvertedMileageTable(companySettings,
                (user?.GetConfigurationSettings()),
                user?.GetLocalCountry(),
                user?.GetLocalCurrency(),
                ref mileageConfigToUse,
                internalVehicleType);
        }

        public static List<MileagesConfiguration> GetConvertedMileageTable(Dictionary<string, string> companySettings,
            Dictionary<string, string> userSettings,
            string userLocalCountry,
            string userLocalCurrency,
            ref List<MileagesConfiguration> mileageConfigToUse,
            InternalVehicleType internalVehicleType)
        {
            // The company setting is the starting value for the unit the stored tables are written
            // in, before any configuration overrides it.
            var mileageConfigUnit = SettingsHelpers.GetDistanceUnitFromSettings(companySettings, SettingsHelpers.MileageConfigKeys.MileageDistanceUnit);
            var mileageManagedDistanceUnit = mileageConfigUnit;
            if (!(mileageConfigToUse.IsNullOrEmpty()))
            {
                foreach (var mileageConfig in mileageConfigToUse)
                {
                    // The last configuration with an explicit, non-default unit overrides the
                    // company setting.
                    if (mileageConfig.DistanceUnit != null && mileageConfig.DistanceUnit != DistanceUnitEnum.Default)
                    {
                        mileageManagedDistanceUnit = mileageConfig.DistanceUnit;
                    }
                }
            }

            // The unit the user should see, resolved from company and user settings together.
            var desiredDistanceUnit = SettingsHelpers.GetDistanceUnit(companySettings, userSettings);
            // Configurations are converted only when the desired unit differs from the managed
            // one. If mileageConfigToUse is null, the built-in state tables for the user's country
            // are used. For France or Monaco, each rate year is included.
            if (desiredDistanceUnit != mileageManagedDistanceUnit)
            {
                // The state list always starts with the state configuration asked for year 2015.
                // For France and Monaco, the four later French years are added after it.
                List<MileagesConfiguration> mileageConfigFromMonacoOrFrance = new List<MileagesConfiguration>
                {
                    GetMileageConfigurationState(userLocalCountry, userLocalCurrency, 2015, internalVehicleType),
                };
                   
                // null
                if (userLocalCountry != null && userLocalCountry.IsFranceOrMonaco())
                {
                    mileageConfigFromMonacoOrFrance.Add(GetMileageConfigurationState(userLocalCountry, userLocalCurrency, 2019, internalVehicleType));

                    mileageConfigFromMonacoOrFrance.Add(GetMileageConfigurationState(userLocalCountry, userLocalCurrency, 2020, internalVehicleType));

                    mileageConfigFromMonacoOrFrance.Add(GetMileageConfigurationState(userLocalCountry, userLocalCurrency, 2022, internalVehicleType));

                    mileageConfigFromMonacoOrFrance.Add(GetMileageConfigurationState(userLocalCountry, userLocalCurrency, 2023, internalVehicleType));
                }
                // Only a null list is replaced. A non-null empty list stays empty, and the state
                // tables built above are then discarded.
                mileageConfigToUse = mileageConfigToUse ?? mileageConfigFromMonacoOrFrance;

                // A Default desired unit leaves every table as it is, even though the two units
                // differ.
                if (desiredDistanceUnit != DistanceUnitEnum.Default)
                {
                    // Conversion changes the table objects in place, so the caller's stored
                    // configurations, or the freshly built state tables, come back converted.
                    foreach (var mileageConfig in mileageConfigToUse)
                    {
                        foreach (var mileageTable in mileageConfig
                            .MileagesConfigurationDictionary.Values)
                        {
                            // Distance-rated tables are left in their own unit. Only the other
                            // rate types get their bounds and rates converted, in place, on the
                            // shared objects.
                            if (mileageTable.RateType != RateType.Distance)
                            {
                                ConvertMileageTable(mileageTable, desiredDistanceUnit);
                            }
                        }
                    }
                }
            }
            else if ((desiredDistanceUnit == DistanceUnitEnum.Mile ||
                        ((desiredDistanceUnit == DistanceUnitEnum.Default) &&
                        (mileageManagedDistanceUnit == DistanceUnitEnum.Mile))) && mileageConfigToUse != null)
            {
                foreach (var mileageConfig in mileageConfigToUse)
                {
                    foreach (var mileageTable in mileageConfig
                        .MileagesConfigurationDictionary.Values)
                    {
                        if (mileageTable.RateType != RateType.Distance)
                        {
                            ConvertMileageTableListOfDistances(mileageTable, desiredDistanceUnit);
                        }
                    }
                }
            }
            // Can be null when the list was null and the units already matched.
            return mileageConfigToUse;
        }

        public static decimal GetMilesDistance(MileageExpenses mileageExpenses)
        {
            // A stored miles value wins. Otherwise Distance is taken as kilometres and converted.
            return mileageExpenses.MilesDistance ?? ConvertDistanceFromKmToMile(mileageExpenses.Distance);
        }

        public static decimal GetDistanceFromMileageExpenses(this MileageExpenses mileageExpenses, DistanceUnitEnum distanceUnit)
        {
            // Every unit other than Mile, Default included, returns the stored Distance.
            return distanceUnit == DistanceUnitEnum.Mile ? GetMilesDistance(mileageExpenses) : mileageExpenses.Distance;
        }

        public static decimal GetCreationYearMiles(Vehicle vehicle)
        {
            // A null vehicle throws here, unlike in GetLastYearDistance below.
            return vehicle.CreationYearMiles ?? ConvertDistanceFromKmToMile(vehicle.CreationYearKm);
        }

        public static decimal GetDistanceLastYearMiles(Vehicle vehicle)
        {
            return ConvertDistanceFromKmToMile(GetLastYearDistance(vehicle));
        }

        public static decimal GetLastYearDistance(Vehicle vehicle)
        {
            // A null vehicle or a missing value counts as zero, so GetDistanceLastYearMiles also
            // returns 0 in that case.
            return vehicle?.LastYearDistanceKm ?? 0m;
        }

        /// <summary>
        /// Special domains bypass the stored configuration and its unit conversion. Stored entries
        /// without a currency take the company currency. Only the user-facing path converts units.
        /// </summary>
        public static List<MileagesConfiguration> GetMileageConfigurations(bool isMileageTableForCompany,
            string mileageConfigurationsStr,
            string payId2,
            string companyCurrency,
            string companyMail,
            string userLocalCountry,
            string userLocalCurrency,
            Dictionary<string,string> companyConfigurationSettings,
            Dictionary<string, string> userConfigurationSettings,
            InternalVehicleType internalVehicleType)
        {
            // The special-domain routes return before the currency default and the source stamp
            // below, so their results keep whatever the fixed-rate builders, or the parse,
            // produced. The pay-id route is tried first, and only with a non-empty pay id. A pay
            // id without a rate entry returns the parsed list as is.
            var mileageConfiguration = SerializationHelpers.FromSerializedString<List<MileagesConfiguration>>(mileageConfigurationsStr);
            if (!string.IsNullOrEmpty(payId2) && MileageHelpers.IsSpecialUser(companyMail, "@zendetix.example"))
            {
                return MileageHelpers.GetMileageConfigurationsForZendetix(payId2, companyCurrency, mileageConfiguration);
            }
            else if (!string.IsNullOrEmpty(userLocalCountry) && MileageHelpers.IsSpecialUser(companyMail, "@prinelia.example"))
            {
                return MileageHelpers.GetMileageConfigurationsForPrinelia(userLocalCountry, companyCurrency, mileageConfiguration);
            }

            if (mileageConfiguration != null)
            {
                foreach (var mileageConfig in mileageConfiguration)
                {
                    if (string.IsNullOrWhiteSpace(mileageConfig.MileageConfigurationCurrency))
                    {
                        // Fills the parsed objects in place before any unit conversion, so
                        // converted tables already carry a currency.
                        mileageConfig.MileageConfigurationCurrency = companyCurrency;
                    }
                }
            }

            // The conversion works by ref, so the parsed list itself may be replaced and mutated.
            var result = isMileageTableForCompany ? mileageConfiguration :
                MileageHelpers.GetConvertedMileageTable(companyConfigurationSettings,
                    userConfigurationSettings,
                    userLocalCountry,
                    userLocalCurrency,
                    ref mileageConfiguration,
                    internalVehicleType);

            if (!result.IsNullOrEmpty())
            {
                foreach (var mileageConfig in result)
                {
                    // Every returned configuration is marked as a group configuration, including
                    // state tables substituted during conversion when the stored list was null.
                    mileageConfig.MileageConfigSource = MileageConfigSourceEnum.GroupConfiguration;
                }
            }

            return result;
        }

        public static void SetVehiclesLastYearDistanceAccordingToCompanyAndUserSettings(IEnumerable<Vehicle> vehicles,
                                                                                        UserAndCompany userAndCompany)
        {
            // A null userAndCompany passes null company and user settings through to the overload.
            SetVehiclesLastYearDistanceAccordingToCompanyAndUserSettings(vehicles,
                                                                         userAndCompany?.GetCompanyConfigurationSettingsMergedWithDefaults(),
                                                                         userAndCompany?.GetConfigurationSettings());
        }

        public static void SetVehiclesLastYearDistanceAccordingToCompanyAndUserSettings(IEnumerable<Vehicle> vehicles,
                                                                                        Dictionary<string, string> companySettings,
                                                                                        Dictionary<string, string> userSettings)
        {
            // Any desired unit other than Mile leaves the stored values untouched.
            DistanceUnitEnum desiredDistanceUnit = SettingsHelpers.GetDistanceUnit(companySettings, userSettings);
            if (!vehicles.IsNullOrEmpty() && desiredDistanceUnit == DistanceUnitEnum.Mile)
            {
                foreach (Vehicle vehicle in vehicles)
                {
                    // Converts the stored value to miles in place, despite the Km name. Calling
                    // this twice converts it twice.
                    if(vehicle.LastYearDistanceKm.HasValue)
                        vehicle.LastYearDistanceKm = ConvertDistanceFromKmToMile(vehicle.LastYearDistanceKm.Value);
                }
            }
        }

        /// <summary>
        /// On the first call in a new year, last year's distance takes the creation-year distance,
        /// but only when exactly one year has passed. After a longer gap it becomes zero. The
        /// yearly counters are then reset, and only the changed vehicles are reported.
        /// </summary>
        public static void SetVehiclesDistancesOnYearChange<T>(this IEnumerable<T> vehicles,
                                                                out List<T> vehiclesToUpdate,
                                                                DateTime? overrideUtcNow = null)
                                                                where T : Vehicle
        {
            vehiclesToUpdate = new List<T>();
            if (!vehicles.IsNullOrEmpty())
            {
                // A clock value can be injected through overrideUtcNow; otherwise UtcNow is used.
                // Only its Year is compared, so the time of day and DateTimeKind do not matter.
                DateTime nowDate = overrideUtcNow ?? DateTime.UtcNow;
                foreach (T vehicle in vehicles)
                {
                    int lastUpdateYear = GetVehicleLastUpdatedDistancesYear(vehicle);
                    if (nowDate.Year > lastUpdateYear)
                    {
                        // Example: last updated in 2023 and now 2024 gives LastYearDistanceKm =
                        // CreationYearKm, while now 2026 gives 0. CreationYearMiles is set to 0
                        // rather than null, so GetCreationYearMiles then returns 0 instead of
                        // converting the kilometres.
                        vehicle.LastYearDistanceKm = nowDate.Year == lastUpdateYear + 1 ?
                                                                        vehicle.CreationYearKm :
                                                                        decimal.Zero;
                        vehicle.CreationYearKm = decimal.Zero;
                        vehicle.CreationYearMiles = 0m;
                        // Recording the year means a second call within the same year finds
                        // nothing to do for this vehicle.
                        vehicle.LastUpdatedYear = nowDate.Year;
                        vehiclesToUpdate.Add(vehicle);
                    }
                }
            }
        }

        /// <summary>
        /// Example: a null LastUpdatedYear with a vehicle created in 2022 gives 2022. A
        /// LastUpdatedYear of 2021 with the same creation date still gives 2022.
        /// </summary>
        public static int GetVehicleLastUpdatedDistancesYear(Vehicle vehicle)
        {
            // A vehicle never updated falls back to its creation year, so it is not rolled over in
            // the year it was created.
            return Math.Max(vehicle.LastUpdatedYear ?? 0, vehicle.DateCreation.Year);
        }

        public static string GetDecimalValueToDisplay(decimal value, CultureInfo culture, int precision)
        {
            // A null culture falls back to the invariant one. Example: 2.345 at precision 2 rounds
            // to even, giving 2.34, printed as "2.34" under the invariant culture or "2,34" under
            // a French culture. A negative precision throws from Math.Round.
            culture = culture ?? CultureInfo.InvariantCulture;
            string format = $"F{precision}";
            return Math.Round(value, precision).ToString(format, culture);
        }

        /// <summary>
        /// Only RateBySegmentAndPower tables are checked. Every other type, and null, returns true.
        /// A missing vehicle type defaults to Car, and a missing year defaults to 2020. The table
        /// is replaced by its corrected copy only when correction is requested and the check did
        /// not fail.
        /// </summary>
        public static bool CheckAndCorrectMileageConfiguration(ref MileageTable mileageTable, bool doCheckConfig, bool doCorrectConfig, VehicleType? vehicleType,
            int? year, out Bratera.Service.ResultCodeEnum resultCodeEnum, out MileageTable correctedMileageTable)
        {
            resultCodeEnum = Bratera.Service.ResultCodeEnum.Success;
            correctedMileageTable = null;

            // The defaults are applied before the type check, so they also feed the
            // exception-message match in the catch block.
            vehicleType = vehicleType ?? VehicleType.Car;
            year = year ?? 2020;

            // Only RateBySegmentAndPower tables go through the corrector. The type check runs on
            // the caller's table before any copy is made.
            if (mileageTable != null && mileageTable.RateType == RateType.RateBySegmentAndPower)
            {
                try
                {
                    bool isValideConfig;
                    // The table is wrapped in a one-entry configuration so the list-based
                    // corrector can be reused. No currency is given to that configuration.
                    List<MileagesConfiguration> mileageConfigurations = new List<MileagesConfiguration> {
                        new MileagesConfiguration(new Dictionary<VehicleType, MileageTable> { [vehicleType.Value] = mileageTable }, year.Value) };

                    mileageConfigurations = CorrectMileageConfigurations(mileageConfigurations, out isValideConfig, doCheckConfig);
                    // The copy always holds exactly one configuration, so FirstOrDefault is never
                    // null here. correctedMileageTable is filled before the check below and keeps
                    // its value even when false is returned or no correction is requested.
                    mileageConfigurations.FirstOrDefault().MileagesConfigurationDictionary.TryGetValue(vehicleType.Value, out correctedMileageTable);

                    // With doCheckConfig false, the corrector never clears isValideConfig, so this
                    // branch cannot run and a boundary gap is corrected without being reported.
                    if (doCheckConfig && !isValideConfig)
                    {
                        resultCodeEnum = Bratera.Service.ResultCodeEnum.ErrorInvalidEquation;
                        return false;
                    }
                    else if (doCorrectConfig)
                    {
                        // The caller's reference now points at the corrected copy. The original
                        // object is unchanged, because correction worked on a serialized copy.
                        mileageTable = correctedMileageTable;
                    }
                }
                catch (Exception e)
                {
                    // The dimension exceptions from CorrectMileageConfigurations carry the
                    // vehicle-type key in their message, and that is how they are recognised here.
                    // Any other exception is swallowed, and the method then returns true.
                    if (e.Message.Contains(vehicleType.ToString()))
                    {
                        resultCodeEnum = Bratera.Service.ResultCodeEnum.ErrorCheckMileageConfiguration;
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Works on a serialized deep copy, so the caller's list is never changed. Throws when a
        /// RateBySegmentAndPower table's dimensions disagree. Otherwise it shifts each next
        /// segment's constant so that adjacent formulas meet at every distance boundary.
        /// </summary>
        public static List<MileagesConfiguration> CorrectMileageConfigurations(List<MileagesConfiguration> mileageConfigurations,
                                                                                out bool isValideConfig, bool doCheckConfig = true)
        {
            int distancesCount;
            isValideConfig = true;
            // Each configuration is deep-copied through serialization before anything changes. The
            // copy, not the input, is what comes back.
            List<MileagesConfiguration> mileageConfigurationsCopy = mileageConfigurations.CloneWithSerialization();

            foreach (var mileageConfiguration in mileageConfigurationsCopy)
            {
                foreach (var mileageTableItem in mileageConfiguration.MileagesConfigurationDictionary)
                {
                    MileageTable mileageTable = mileageTableItem.Value;
                    // Tables of every other rate type pass through in the copy untouched.
                    if (mileageTable.RateType == RateType.RateBySegmentAndPower)
                    {
                        // An empty power list counts as one power, and an empty distance list
                        // counts as one segment. So a table with a single formula and no lists
                        // still passes the checks.
                        int? powerCount = mileageTable.ListOfPowers.IsNullOrEmpty() ? 1 : mileageTable.ListOfPowers?.Count();
                        // segmentCount counts configuration rows. A null Configuration leaves it
                        // null, which never equals the non-null powerCount, so the first check
                        // throws.
                        int? segmentCount = mileageTable.Configuration?.Count();

                        distancesCount = mileageTable.ListOfDistances.IsNullOrEmpty() ? 1 : mileageTable.ListOfDistances.Count();

                        // Example: powers {3, 4, 5} with only two rows throws. The message names
                        // the vehicle key, which CheckAndCorrectMileageConfiguration matches in
                        // its catch block.
                        if (powerCount != segmentCount)
                            throw new Exception($"Invalid data in {mileageTableItem.Key} configurations: The number of powers isn't equal to the number of configurations!");

                        if (!mileageTable.Configuration.All(c => c.Count() == distancesCount))
                            throw new Exception($"Invalid data in {mileageTableItem.Key} configurations: The number of distances isn't equal to the number of power configuration!");

                        // With more than one segment, the last bound must be -1, which marks the
                        // open-ended final segment.
                        if (distancesCount > 1 && mileageTable.ListOfDistances.Last() != -1)
                            throw new Exception($"Invalid data in {mileageTableItem.Key} configurations: The last distance isn't (-1)!");

                        if (distancesCount > 1)
                        {
                            foreach (var powerConfiguration in mileageTable.Configuration)
                            {
                                // Boundaries are walked from left to right, and each correction
                                // lands on segment i + 1 before that segment is compared with i +
                                // 2, so later shifts build on earlier ones. The -1 last bound is
                                // never read, because i stops one short. Example: bounds {1000,
                                // -1} with rates 0.5 and 0.3 and zero constants. The gap is 1000 ×
                                // 0.2 = 200, the second constant becomes 200, and at 1000 both
                                // formulas give 500.
                                for (int i = 0; i < distancesCount - 1; i++)
                                {
                                    // A following segment with a zero rate is left alone. This
                                    // keeps flat-zero tails, such as the bicycle cap, from having
                                    // a constant added to them.
                                    if (powerConfiguration[i + 1].Rate != 0.0m)
                                    {
                                        decimal constantValue = GetMileageConstantValue(
                                            mileageTable.ListOfDistances[i], powerConfiguration[i],
                                            powerConfiguration[i + 1]);

                                        // Any non-zero gap means the formulas as given jump at the
                                        // boundary, so the table is reported as invalid even
                                        // though it still gets corrected.
                                        if (doCheckConfig && constantValue != 0.0m)
                                            isValideConfig = false;

                                        // Corrections add onto the existing constant, so a table
                                        // that already meets at its boundaries comes back
                                        // unchanged.
                                        powerConfiguration[i + 1].ConstantValue += constantValue;

                                    }
                                }
                            }
                        }
                    }
                }
            }

            return mileageConfigurationsCopy;
        }

        /// <summary>
        /// When doCorrectConfig is false, the configurations are only round-tripped through
        /// serialization, and isValideConfig stays false.
        /// </summary>
        public static string CorrectMileageConfigurations(string mileageConfigurationsStr, string currency, bool doCorrectConfig, out bool isValideConfig, bool doCheckConfig = true)
        {
            isValideConfig = false;

            // The service helper parses the string and receives the currency before any correction
            // runs.
            List<MileagesConfiguration> mileageConfigurations = Bratera.Service.Common.Model.MileageConfigurationHelpers.GetMileageConfigurations(mileageConfigurationsStr, currency);
            if (doCorrectConfig)
                mileageConfigurations = CorrectMileageConfigurations(mileageConfigurations, out isValideConfig, doCheckConfig);

            // Serialized back in every case, whether corrected or not.
            return SerializationHelpers.ToSerializedString(mileageConfigurations);
        }

        /// <summary>
        /// This is the amount the next segment's constant must change by for both formulas to agree
        /// at the boundary. Example: at d=5000 with 0.529·d+0 and 0.316·d+1065, the result is
        /// 5000·0.213 − 1065 = 0.
        /// </summary>
        static private decimal GetMileageConstantValue(
            int distance, MileageRate firstMileageRate, MileageRate secondMileageRate)
        {
            // The result is the first formula's value at the boundary minus the second's. It is
            // positive when the second formula is lower there, so adding it to the second constant
            // closes the gap.
            return distance * (firstMileageRate.Rate - secondMileageRate.Rate) + firstMileageRate.ConstantValue - secondMileageRate.ConstantValue;
        }

        public static bool IsMileageDistanceModified(IViewModel model, ExtendedInvoice extendedInvoice)
        {
            MileageExpenses mileageExpenses = extendedInvoice?.GetMileageExpenses();
            if (mileageExpenses != null && mileageExpenses.AutoComputedDistance.HasValue)
            {
                // The unit comes from company settings and the invoice owner's settings, not from
                // the current user's.
                DistanceUnitEnum distanceUnit = SettingsHelpers.GetDistanceUnit(model.CompanySettings, extendedInvoice.OwnerConfigurationSettings);
                decimal autoComputedDistance = distanceUnit == DistanceUnitEnum.Km ? mileageExpenses.AutoComputedDistance.Value : ConvertDistanceFromMileToKm(mileageExpenses.AutoComputedDistance.Value);
                // Compares the distance of one occurrence with the auto-computed value. Km is the
                // reference unit, so anything not in Km is converted from miles first.
                decimal average = mileageExpenses.Distance / mileageExpenses.Occurence;
                // Example: a Distance of 300 over 3 occurrences averages 100, so an auto-computed
                // 100 km counts as unmodified. Decimal equality ignores trailing zeros, so 100.00
                // equals 100, but any other difference, however small, counts as modified. Zero
                // occurrences throws DivideByZeroException.
                if (average != autoComputedDistance)
                    return true;
            }
            return false;
        }

        public static decimal ConvertMiDistanceTokmBasedOnUserOrCompanyUnit(Dictionary<string, string> companyConfigurationSettingsMergedWithDefaults, IWithConfiguration caller, decimal currentDistance)
        {
            // Any unit other than Km, Default included, is treated as miles and converted. A null
            // caller throws.
            DistanceUnitEnum distanceUnit = SettingsHelpers.GetDistanceUnit(companyConfigurationSettingsMergedWithDefaults, caller.GetConfigurationSettings());
            if (distanceUnit != DistanceUnitEnum.Km)
                return ConvertDistanceFromMileToKm(currentDistance);

            return currentDistance;
        }

        /// <summary>
        /// Merge company and user mileage configuration.
        /// </summary>
        public static List<MileagesConfiguration> GetMileageConfigToUse(
            List<MileagesConfiguration> companyMileageConfig,
            List<MileagesConfiguration> userMileageConfig)
        {
            // User configurations win for every year they cover. Company years are added only
            // below the earliest user year. With no user configurations, minYear stays
            // int.MaxValue and all company years are kept.
            var result = new Dictionary<int, MileagesConfiguration>();
            // User configurations are grouped first, and only the first one for each year is kept.
            var groupedUserMileageConfig = GroupMileageByYear(userMileageConfig) ?? new Dictionary<int, MileagesConfiguration>();
            var minYear = int.MaxValue;
            foreach (var year in groupedUserMileageConfig.Keys)
            {
                minYear = Math.Min(minYear, year);
                result[year] = groupedUserMileageConfig[year];
            }

            // Example: user years 2022 and 2024 with company years 2020, 2022 and 2023 give user
            // 2022, user 2024 and company 2020. Company 2023 is dropped because it is not below
            // 2022. No sort is applied to the values returned.
            var groupedCompanyMileageConfig = GroupMileageByYear(companyMileageConfig) ?? new Dictionary<int, MileagesConfiguration>();
            foreach (var year in groupedCompanyMileageConfig.Keys)
                if (year < minYear)
                    result.Add(year, groupedCompanyMileageConfig[year]);

            return result.Values.ToList();
        }

        public static Dictionary<int, MileagesConfiguration> GroupMileageByYear(List<MileagesConfiguration> mileagesConfigurations)
        {
            // Returns null, not an empty dictionary, for a null or empty list.
            // GetMileageConfigToUse turns that into an empty dictionary.
            if (mileagesConfigurations.IsNullOrEmpty())
                return null;

            var result = new Dictionary<int, MileagesConfiguration>();

            // Only the first configuration for each year is kept, and later duplicates are
            // dropped.
            foreach (var group in mileagesConfigurations.GroupBy(c => c.Year))
                if (!result.ContainsKey(group.Key))
                    result.Add(group.Key, group.FirstOrDefault());

            return result;
        }

        /// <summary>
        /// An empty target is refused. A target tied to a project, user, user-project or custom
        /// field accepts only fixed-rate tables, or a null table. The source reported follows that
        /// priority order, and any other target is fixed-rate.
        /// </summary>
        public static bool CanAssignMileageConfigurationToTarget(
            MileageTarget mileageTarget,
            MileageTable mileageTable,
            out ElementType elementType,
            out MileageConfigSourceEnum mileageConfigSource)
        {
            elementType = ElementType.MileageTarget;
            mileageConfigSource = MileageConfigSourceEnum.FixedRate;
            // Both outs are set before the first return, so a refused null target still reports
            // MileageTarget and FixedRate.
            if (mileageTarget == null)
                return false;

            // Any one of the four ids makes the target element-specific. A target with none of
            // them keeps the fixed-rate outs and accepts any table.
            if (mileageTarget.ProjectId.HasValue ||
                mileageTarget.UserId.HasValue ||
                mileageTarget.UserProjectId.HasValue ||
                mileageTarget.CustomFieldValueId.HasValue)
            {
                // A null table passes this check, so only an existing table that is not fixed-rate
                // is refused.
                if (mileageTable != null && !mileageTable.IsFixedRate())
                    return false;

                // The priority is project, then user-project, then user, then custom field, which
                // is not the order the fields are tested above. Example: a target with both
                // ProjectId and UserId reports Project and ProjectConfiguration.
                if (mileageTarget.ProjectId.HasValue)
                {
                    elementType = ElementType.Project;
                    mileageConfigSource = MileageConfigSourceEnum.ProjectConfiguration;
                }
                else if (mileageTarget.UserProjectId.HasValue)
                {
                    elementType = ElementType.UserProject;
                    mileageConfigSource = MileageConfigSourceEnum.ProjectConfiguration;
                }
                else if (mileageTarget.UserId.HasValue)
                {
                    elementType = ElementType.User;
                    mileageConfigSource = MileageConfigSourceEnum.UserConfiguration;
                }
                else if (mileageTarget.CustomFieldValueId.HasValue)
                {
                    elementType = ElementType.CustomFieldValue;
                    mileageConfigSource = MileageConfigSourceEnum.CustomFieldMileageConfiguration;
                }
            }

            return true;
        }

        /// <summary>
        /// Examples: a personal vehicle on an invoice marked to reimburse returns the value as
        /// given, null included. The same invoice not marked returns 0. A professional vehicle
        /// without company permission returns 0 either way.
        /// </summary>
        public static decimal? GetValueToReimburse(decimal? valueToReimburse, ExtendedInvoice invoice, bool hasReimburseMileagesWithProVehicles)
        {
            // Professional vehicles reimburse nothing unless the company allows it. Otherwise the
            // value counts only when the invoice is marked to reimburse.
            return !invoice.Vehicle.IsProfessionalVehicle() || hasReimburseMileagesWithProVehicles ?
                   (invoice.GetIsToReimburse() ? valueToReimburse : 0m) :
                   0m;
        }

        public static Dictionary<ElementType, Guid> GetIkRatesIdsGroupedByElementsType(Guid? userIkRateId, ElementType? ikRatesAssignedToUserElementType, Project project, CustomFieldValue customFieldValue)
        {
            var elementsAsMileageConfigHolder = new Dictionary<ElementType, Guid>();

            // Guid.Empty is treated as no assignment. ikRatesAssignedToUserElementType must then
            // be set, or .Value throws.
            if (userIkRateId.HasValue && userIkRateId != Guid.Empty)
                elementsAsMileageConfigHolder.Add(ikRatesAssignedToUserElementType.Value, userIkRateId.Value);

            // Add throws ArgumentException on a repeated key, for instance when the user
            // assignment's element type is Project and the project also has a rate id.
            if (project != null && project.IKRates_Id.HasValue)
                elementsAsMileageConfigHolder.Add(ElementType.Project, project.IKRates_Id.Value);

            if (customFieldValue != null && customFieldValue.IKRates_Id.HasValue)
                elementsAsMileageConfigHolder.Add(ElementType.CustomFieldValue, customFieldValue.IKRates_Id.Value);

            return elementsAsMileageConfigHolder;
        }

        public static Dictionary<ElementType, List<IkRatesAssignment>> GetIkRateAssignmentsGroupedByElementType(Dictionary<ElementType, Guid> elementsAsMileageConfigHolder,
                                                                                                                 List<IkRatesAssignment> ikRatesAssignments)
        {
            // Either input being null or empty yields null rather than an empty dictionary.
            if (elementsAsMileageConfigHolder.IsNullOrEmpty() || ikRatesAssignments.IsNullOrEmpty())
                return null;

            var ikRatesAssignmentsByElementType = new Dictionary<ElementType, List<IkRatesAssignment>>();
            // Assignments are indexed by rate id, so each holder element gets every assignment
            // that shares its rate id.
            Dictionary<Guid, List<IkRatesAssignment>> ikRatesAssignmentsByIkRatesId = ikRatesAssignments.GroupBy(ik => ik.IKRates_Id).ToDictionary(group => group.Key, 
                                                                                                                                                    group => group.Select(ikRateAssignment => ikRateAssignment).ToList());
            // Example: holders {Project: g1, User: g2} and assignments with rate ids g1, g1 and g3
            // give {Project: both g1 assignments}. User is left out because nothing carries g2.
            // Holders whose rate ids coincide receive the same list object.
            foreach (var mileageElementType in elementsAsMileageConfigHolder)
            {
                if (ikRatesAssignmentsByIkRatesId.TryGetValue(mileageElementType.Value, out var ikRateAssignments)
                    && !ikRateAssignments.IsNullOrEmpty())
                    ikRatesAssignmentsByElementType.Add(mileageElementType.Key, ikRateAssignments);
            }
            return ikRatesAssignmentsByElementType;
        }

        public static MileageConfigSourceEnum GetMileageConfigSourceEnum(ElementType elementType)
        {
            // Element types not listed, user-project among them, map to NoConfigSource.
            switch (elementType)
            {
                case ElementType.User:
                    return MileageConfigSourceEnum.UserConfiguration;
                case ElementType.Group:
                    return MileageConfigSourceEnum.GroupConfiguration;
                case ElementType.CustomFieldValue:
                    return MileageConfigSourceEnum.CustomFieldMileageConfiguration;
                case ElementType.Project:
                    return MileageConfigSourceEnum.ProjectConfiguration;
                case ElementType.MileageTarget:
                    return MileageConfigSourceEnum.FixedRate;
                default:
                    return MileageConfigSourceEnum.NoConfigSource;
            }
        }

        /// <summary>
        /// Returns an empty list when nothing applies to the element type. The dated branches can
        /// return null instead. year and ikRatesAssignment are changed only on the paths that
        /// choose an assignment.
        /// </summary>
        public static List<MileagesConfiguration> GetMileagesConfigurationsFromIkRatesAssignments(Dictionary<ElementType, List<IkRatesAssignment>> ikRatesAssignmentsByElementType,
                                                                                                    ElementType elementType,
                                                                                                    VehicleType vehicleType,
                                                                                                    InternalVehicleType internalVehicleType,
                                                                                                    DateTime invoiceDate,
                                                                                                    bool hasMileagePerPeriod,
                                                                                                    string currency,
                                                                                                    ref int? year,
                                                                                                    ref IkRatesAssignment ikRatesAssignment)
        {
            List<MileagesConfiguration> mileagesConfigurations = new List<MileagesConfiguration>();
            // A missing element type or an empty map returns the empty list and leaves year and
            // ikRatesAssignment as they came in.
            if (!ikRatesAssignmentsByElementType.IsNullOrEmpty() && ikRatesAssignmentsByElementType.ContainsKey(elementType))
            {
                ikRatesAssignmentsByElementType.TryGetValue(elementType, out var ikRatesAssignmentsForCurrentElementType);
                // Only assignments for the requested internal vehicle type take part in any of the
                // choices below.
                ikRatesAssignmentsForCurrentElementType = ikRatesAssignmentsForCurrentElementType?.Where(ik => ik.InternalVehicleType == internalVehicleType)?.ToList();
                if (!ikRatesAssignmentsForCurrentElementType.IsNullOrEmpty())
                {
                    // hasMileagePerPeriod chooses between selection by label and selection by
                    // date.
                    if (!hasMileagePerPeriod)
                    {
                        // Without per-period mileage, only unlabelled assignments count. The year
                        // is always forced to the invoice year here, even if nothing matched.
                        ikRatesAssignmentsForCurrentElementType = ikRatesAssignmentsForCurrentElementType?.Where(ik => string.IsNullOrWhiteSpace(ik.Label))?.ToList();
                        if (!ikRatesAssignmentsForCurrentElementType.IsNullOrEmpty())
                        {
                            // The first unlabelled assignment in stored order wins, and the rest
                            // are ignored.
                            ikRatesAssignment = ikRatesAssignmentsForCurrentElementType.FirstOrDefault();
                            mileagesConfigurations = ikRatesAssignment.GetMileageConfigurations(currency, GetMileageConfigSourceEnum(elementType));
                        }
                        year = invoiceDate.Year;
                    }
                    else
                    {
                        // Dated selection is used only when at least one assignment has already
                        // started by the invoice date. Otherwise the method falls back to the
                        // first unlabelled assignment and keeps only the years that do not exceed
                        // the invoice year.
                        bool areIkRatesWithDatesValid = ikRatesAssignmentsForCurrentElementType.Any(ik => invoiceDate.Date >= ik.StartDate?.Date);
                        IkRatesAssignment ikRatesAssignmentToUse = null;
                        if (!ikRatesAssignmentsForCurrentElementType.IsNullOrEmpty())
                        {
                            List<IkRatesAssignment> ikRatesAssignmentsWich = null;
                            if (areIkRatesWithDatesValid)
                            {
                                // First it looks for an assignment whose closed range contains the
                                // invoice date. If there is none, it takes the one that ended most
                                // recently before that date.
                                ikRatesAssignmentsWich = ikRatesAssignmentsForCurrentElementType?.Where(ikRate => ikRate.StartDate != null && ikRate.EndDate != null && invoiceDate.Date >= ikRate.StartDate?.Date && invoiceDate.Date <= ikRate.EndDate?.Date)?.ToList();
                                if (ikRatesAssignmentsWich.IsNullOrEmpty())
                                {
                                    // Example: assignment A runs from 1 January to 31 March and B
                                    // from 1 July to 31 December, with an invoice dated 15 May.
                                    // Neither range contains the date, A is the one that ended
                                    // most recently, so A is chosen.
                                    ikRatesAssignmentsWich = ikRatesAssignmentsForCurrentElementType?.Where(ikRate => ikRate.EndDate != null && invoiceDate.Date >= ikRate.EndDate?.Date)?
                                          .OrderByDescending(ik => ik?.EndDate)?.ToList();
                                }

                                // A containing range is always preferred. Only when none contains
                                // the date does the most recently ended assignment apply.
                                ikRatesAssignmentToUse = ikRatesAssignmentsWich?.FirstOrDefault();
                                if (ikRatesAssignmentToUse != null)
                                {
                                    // The chosen assignment's end date is stretched to the
                                    // earliest start date that comes after it, or to
                                    // DateTime.MaxValue if there is none. This mutates the shared
                                    // assignment object so it covers the gap until the next
                                    // period.
                                    DateTime? ikRatesEndDateToSet = ikRatesAssignmentsForCurrentElementType?.Where(k => k.StartDate?.Date > ikRatesAssignmentToUse.EndDate?.Date)?.Min(k => k.StartDate);
                                    // Continuing the example, A's end date becomes 1 July, which
                                    // is B's start. With no later start, Min over the empty
                                    // nullable sequence gives null, so DateTime.MaxValue is used.
                                    ikRatesAssignmentToUse.EndDate = ikRatesEndDateToSet ?? DateTime.MaxValue;
                                }
                                // If nothing was chosen, the configurations become null and
                                // ikRatesAssignment is overwritten with null, which discards the
                                // caller's value.
                                mileagesConfigurations = ikRatesAssignmentToUse?.GetMileageConfigurations(currency, GetMileageConfigSourceEnum(elementType));
                                ikRatesAssignment = ikRatesAssignmentToUse;
                            }
                            else
                            {
                                ikRatesAssignmentsForCurrentElementType = ikRatesAssignmentsForCurrentElementType?.Where(ikRate => string.IsNullOrWhiteSpace(ikRate.Label))?.ToList();
                                ikRatesAssignmentToUse = ikRatesAssignmentsForCurrentElementType != null ? ikRatesAssignmentsForCurrentElementType.FirstOrDefault() : null;
                                // Example: an invoice year of 2023 with configurations for 2022
                                // and 2024 keeps only 2022. With no unlabelled assignment, both
                                // results are null.
                                mileagesConfigurations = ikRatesAssignmentToUse != null ? ikRatesAssignmentToUse
                                                                                    .GetMileageConfigurations(currency, GetMileageConfigSourceEnum(elementType))?
                                                                                    .Where(mc => mc.Year <= invoiceDate.Year).ToList() : null;
                                ikRatesAssignment = ikRatesAssignmentToUse;
                            }

                            // The year is pinned to the invoice year only when the first
                            // configuration's table for this vehicle is distance-based, so the
                            // right yearly table is chosen later.
                            if (!mileagesConfigurations.IsNullOrEmpty() && mileagesConfigurations.First().MileagesConfigurationDictionary.TryGetValue(vehicleType, out MileageTable mileageTableToUse)
                                && mileageTableToUse.RateType == RateType.Distance)
                            {
                                year = invoiceDate.Year;
                            }
                        }
                    }
                }
            }
            return mileagesConfigurations;
        }

        public static MileagesConfiguration getDefaultMileageConfigByTrip(string currency)
        {
            // Cloned, so changes made by callers never reach the shared constant dictionary.
            var mileageTableDictionaryCopy = Bratera.Service.Common.CollectionHelpers.ToDictionary(NoteDeFraisPortable.Constants.mileageConfigurationByTripDict).CloneWithSerialization();
            // Stamped 2021 and in the caller's currency. GetMileageTable looks it up by that same
            // year, so the stamp never blocks a match.
            return new MileagesConfiguration(mileageTableDictionaryCopy, 2021, currency);
        }

        /// <summary>
        /// Rates by pay id, used only for the pay-id special domain. Keys match exactly under the
        /// default ordinal comparer, so lower-case codes find nothing.
        /// </summary>
        public static readonly Dictionary<string, decimal> RateConfigForZendetix = new Dictionary<string, decimal>
        {
            { "K100", 0.60m },
            { "M300", 2.00m },
            { "S100", 0.60m },
            { "S200", 0.60m },
            { "U100", 0.51m },
            { "P100", 0.0m},
            { "S300", 0.0m },
        };

        /// <summary>
        /// Currency codes for the same seven pay ids. The pay-id route falls back to the company
        /// currency for any pay id missing here.
        /// </summary>
        public static readonly Dictionary<string, string> CurrencyConfigForZendetix = new Dictionary<string, string>
        {
            { "K100", "HKD" },
            { "M300", "MAD" },
            { "S100", "SGD" },
            { "S200", "SGD" },
            { "U100", "USD" },
            { "P100", "PHP" },
            { "S300", "IDR" },
        };

        /// <summary>
        /// Rates keyed by the user's local country, used for the country special domain. The two
        /// constant-keyed entries equal the Swiss and Spanish rates in
        /// GetMileageRateForAllCountries2015. Keys are case-sensitive.
        /// </summary>
        public static readonly Dictionary<string, decimal> RateConfigForPrinelia = new Dictionary<string, decimal>
        {
            { "GB", 0.28m },
            { CountryCodes.SwitzerlandCode, 0.70m},
            { CountryCodes.SpainCode, 0.19m },
        };

        /// <summary>
        /// Power lists per vehicle type, equal to those in the French state tables. Bicycle has no
        /// entry.
        /// </summary>
        public static readonly Dictionary<VehicleType,int[]> DefaultListOfPowers = new Dictionary<VehicleType, int[]>
        {
            { VehicleType.Car, new [] { 3, 4, 5, 6, 7 } },
            { VehicleType.Moped, new [] { 50 } },
            { VehicleType.Scooter, new [] { 2, 5, 6 } },
            { VehicleType.Motocyle, new [] { 2, 5, 6 } },
        };

        /// <summary>
        /// Spreads one trip's distance across the by-trip bands and adds it to, or takes it from,
        /// the running totals. The pivots are cumulative upper bounds, so the band widths are the
        /// differences between them. cumulativeDistances must have pivots.Length + 1 slots, because
        /// the last slot holds whatever lies past the final pivot.
        /// </summary>
        public static void SetCumulatedDistanceForByTripMileages(int[] pivotsForIsTripMileage, decimal[] cumulativeDistances, int occurence, decimal invoiceDistance, bool isInvoiceBeingEdited)
        {
            // Splits the invoice distance into one trip's worth. Example: 300 over 3 occurrences
            // gives 100 per trip, and each band then adds its share times 3. Zero occurrences
            // throws DivideByZeroException.
            var DISTANCE = invoiceDistance / occurence;
            // cumulativeDistances[i] totals band i. That band's width is pivots[i] minus the
            // previous pivot, with 0 before the first pivot. The pivots must ascend for the widths
            // to be positive.
            int pivotsCount = pivotsForIsTripMileage.Length;
            for (int i = 0; i < pivotsCount; i++)
            {
                // A zero or negative per-trip distance changes nothing, so such an invoice leaves
                // the totals as they were.
                if (DISTANCE <= 0.0m)
                {
                    break;
                }
                // Band 0 starts at zero, and each later band starts at the previous pivot.
                var previousPivot = i == 0 ? 0 : pivotsForIsTripMileage[i - 1];
                // If the remaining distance covers the whole band, the band's full width is used
                // and the rest carries on to the next band. Example: pivots {50, 100} and 130 per
                // trip give 50, 50 and 30.
                if (DISTANCE >= pivotsForIsTripMileage[i] - previousPivot)
                {
                    // When an invoice is being edited, its old contribution is taken away instead
                    // of added, so the totals stay consistent when it is saved again.
                    if (isInvoiceBeingEdited)
                    {
                        cumulativeDistances[i] -= (pivotsForIsTripMileage[i] - previousPivot) * occurence;
                    }
                    else
                    {
                        cumulativeDistances[i] += (pivotsForIsTripMileage[i] - previousPivot) * occurence;
                    }
                    // Example: pivots {50, 100} and an invoice of 390 over 3 occurrences, so 130
                    // per trip. Band 0 gains 150 and leaves 80, band 1 gains 150 and leaves 30,
                    // and the tail slot below gains 90, for a sum of 390. Editing the same invoice
                    // subtracts exactly these amounts.
                    DISTANCE -= pivotsForIsTripMileage[i] - previousPivot;
                }
                else
                {
                    if (isInvoiceBeingEdited)
                    {
                        cumulativeDistances[i] -= DISTANCE * occurence;
                    }
                    else
                    {
                        cumulativeDistances[i] += DISTANCE * occurence;
                    }
                    // Clearing the remainder stops both the loop and the tail step below.
                    DISTANCE = 0m;
                }
            }
            // Distance left after the last pivot goes into the extra slot at index pivotsCount.
            if (DISTANCE > 0)
            {
                // With an empty pivot array, the loop is skipped and the whole distance lands in
                // slot 0, so the array needs at least one element.
                if (isInvoiceBeingEdited)
                {
                    cumulativeDistances[pivotsCount] -= DISTANCE * occurence;
                }
                else
                {
                    cumulativeDistances[pivotsCount] += DISTANCE * occurence;
                }
            }
        }

        public static bool AreIkAssignmentsDatesValid(IkRateInput IkRate)
        {
            // Every assignment to add or update needs both a start date and an end date. Null or
            // empty lists pass. A null IkRate throws.
            if(!IkRate.IkRatesAssignmentsToAdd.IsNullOrEmpty() && IkRate.IkRatesAssignmentsToAdd.Any(ik => !ik.StartDate.HasValue || !ik.EndDate.HasValue))
            {
                return false;
            }
            if (!IkRate.IkRatesAssignmentsToUpdate.IsNullOrEmpty() && IkRate.IkRatesAssignmentsToUpdate.Any(ik => !ik.StartDate.HasValue || !ik.EndDate.HasValue))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Example: -10 percent gives 0.9, and 0 gives exactly 1.
        /// </summary>
        public static decimal GetElectricCarIncreaseRatio(int electricCarIncreasePercentage)
        {
            // Example: 20 percent gives 1 + 0.200 = 1.2. The fraction is rounded to three decimals
            // before 1 is added.
            return 1.0m + Math.Round((decimal)electricCarIncreasePercentage / 100m, 3);
        }

        public static void AddElectricCarIncreaseToEquation(StringBuilder equationBuilder, decimal increaseRatio)
        {
            // Wraps the whole formula in brackets, so the ratio multiplies the entire result
            // rather than the last term.
            equationBuilder.Insert(0, '[');
            // Example: a formula X becomes "[X] * 1.2". The ratio is formatted by string
            // interpolation, so it follows the current culture's decimal separator.
            equationBuilder.Append($"] * {increaseRatio}");
        }
        
        public static string GetDistanceUnitString(this DistanceUnitEnum distanceUnit)
        {
            // Any unit other than Km, Default included, yields the mile string.
            return distanceUnit == DistanceUnitEnum.Km ? NoteDeFraisPortable.Constants.KmDistanceUnitStr : NoteDeFraisPortable.Constants.MiDistanceUnitStr;
        }

        public static bool TryParseDistanceUnit(string stringWithDistanceUnit, out DistanceUnitEnum result)
        {
            // result stays Km whenever false is returned. Matching trims the input and ignores
            // case when comparing against the two unit strings.
            result = DistanceUnitEnum.Km;
            if (string.IsNullOrWhiteSpace(stringWithDistanceUnit))
            {
                return false;
            }

            stringWithDistanceUnit = stringWithDistanceUnit.Trim();
            if (stringWithDistanceUnit.Equals(NoteDeFraisPortable.Constants.KmDistanceUnitStr, StringComparison.OrdinalIgnoreCase))
            {
                result = DistanceUnitEnum.Km;
                return true;
            }

            if (stringWithDistanceUnit.Equals(NoteDeFraisPortable.Constants.MiDistanceUnitStr, StringComparison.OrdinalIgnoreCase))
            {
                result = DistanceUnitEnum.Mile;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks backwards from the term for the nearest operator. A term at the very start, or
        /// with no operator before it, is not a constant.
        /// </summary>
        private static bool IsMileageTermConstantValue(string equation, int idx)
        {
            if (idx == 0)
            {
                return false;
            }

            // Example: in "0.5 * d + 200", the term 200 finds '+' and counts as a constant, while
            // 0.5 at index 0 does not. A term after '-' is not a constant, so a subtracted amount
            // is treated like a rate. A dot is not an operator, so the scan passes over decimal
            // points.
            var operators = new[] { '+', '-', '*', '/' };
            int i = idx - 1;
            for (; i >= 0; i--)
            {
                if (operators.Contains(equation[i]))
                {
                    break;
                }
            }

            return i >= 0 && equation[i] == '+';
        }

        /// <summary>
        /// Rewrites a rate formula into another currency and distance unit, term by term. It
        /// returns the input unchanged if there are no terms, no result currency, no distance unit
        /// on the first unit-bearing term, or if nothing differs.
        /// </summary>
        public static async Task<string> ConvertMileageEquation(this IViewModel model, string equation, string toCurrency,
                                                                                            DistanceUnitEnum toDistanceUnit, bool hasElectricCarIncrease, DateTime conversionDate)
        {
            // The first match with a unit decides the equation's distance unit, and the result
            // match decides its currency. Both must be present before anything is rewritten.
            var terms = NoteDeFraisPortable.Constants.NumberWithOptionalUnitRegExp.Matches(equation).Cast<Match>().ToList();
            if (terms.Any())
            {
                // A formula without a recognised result currency is returned untouched.
                var equationResult = NoteDeFraisPortable.Constants.EquationResultWithCurrencyRegExp.Match(equation);
                if (!equationResult.Success)
                {
                    return equation;
                }

                var equationCurrency = equationResult.Groups[NoteDeFraisPortable.Constants.Unit].Value.Trim();
                if (string.IsNullOrWhiteSpace(equationCurrency))
                {
                    return equation;
                }

                var firstTermWithUnit = terms.FirstOrDefault(term => !string.IsNullOrWhiteSpace(term.Groups[NoteDeFraisPortable.Constants.Unit].Value));

                if (firstTermWithUnit == null)
                {
                    return equation;
                }

                var firstUnitInEquation = firstTermWithUnit.Groups[NoteDeFraisPortable.Constants.Unit].Value.Trim();
                // A formula whose first unit is its currency has no distance term, so nothing is
                // converted.
                if (string.Equals(firstUnitInEquation, equationCurrency, StringComparison.OrdinalIgnoreCase))
                {
                    // first unit should always be a distance unit
                    return equation;
                }

                // A first unit that is neither the km string nor the mile string also ends the
                // conversion.
                if (!TryParseDistanceUnit(firstUnitInEquation, out var equationDistanceUnit))
                {
                    return equation;
                }

                // Returning here avoids any currency lookups when neither the currency nor the
                // unit changes.
                if (string.Equals(equationCurrency, toCurrency, StringComparison.OrdinalIgnoreCase)
                    && equationDistanceUnit == toDistanceUnit)
                {
                    // no need to convert the equation if target currency and equation currency are the same
                    // and distance unit used is also the same
                    return equation;
                }

                var toDistanceUnitStr = GetDistanceUnitString(toDistanceUnit);
                var convertedEquation = new StringBuilder();

                // lastIdx marks how much of the original text has been copied. Each rewritten term
                // first appends the untouched text before it, then its replacement.
                int lastIdx = 0;
                // The final term is the result amount, which is handled after the loop. With the
                // electric increase, the term before it is the appended ratio, which must not be
                // converted.
                for (int i = 0; i < terms.Count - 1 - (hasElectricCarIncrease ? 1 : 0); i++)
                {
                    // Example: with five terms and the electric increase, the loop visits terms 0
                    // to 2 only. Terms with a unit are distances, and the rest are numbers handled
                    // in the else branch.
                    if (!string.IsNullOrWhiteSpace(terms[i].Groups[NoteDeFraisPortable.Constants.Unit].Value))
                    {
                        model.TryParseDecimal(terms[i].Groups[NoteDeFraisPortable.Constants.Term].Value, out var distance);
                        // Distance terms are rewritten only when the unit changes. Otherwise the
                        // original text stays in place, because lastIdx is not advanced.
                        if (equationDistanceUnit != toDistanceUnit)
                        {
                            // The distance is converted, passed through
                            // ViewModel.GetDecimalRoundTwo and formatted by the model before it
                            // replaces the term.
                            var convertedDistance = ConvertDistanceBetweenMileAndKm(distance, equationDistanceUnit, toDistanceUnit);
                            convertedDistance = ViewModel.GetDecimalRoundTwo(convertedDistance);
                            var convertedDistanceStr = model.TryProcessDecimalToString(convertedDistance);

                            convertedEquation.Append(equation.Substring(lastIdx, terms[i].Index - lastIdx));
                            // The unit string follows the number with no space. The currency plays
                            // no part for distance terms.
                            convertedEquation.Append(convertedDistanceStr + toDistanceUnitStr);
                            lastIdx = terms[i].Index + terms[i].Length;
                        }
                    }
                    else
                    {
                        // A term after '+' is a constant amount, which only needs currency
                        // conversion. A term after another operator is a rate, which also needs
                        // the distance conversion.
                        bool isConstantValue = IsMileageTermConstantValue(equation, terms[i].Index);
                        model.TryParseDecimal(terms[i].Groups[NoteDeFraisPortable.Constants.Term].Value, out var termValue);
                        // Every non-distance term is rewritten, even when only the unit or only
                        // the currency changes. GetConvertedMileageTerm receives both pairs and
                        // the constant flag.
                        var convertedTerm = await model.GetConvertedMileageTerm(termValue, equationCurrency, toCurrency, equationDistanceUnit,
                                                                                toDistanceUnit, isConstantValue, conversionDate);
                        convertedEquation.Append(equation.Substring(lastIdx, terms[i].Index - lastIdx));
                        convertedEquation.Append(convertedTerm);
                        lastIdx = terms[i].Index + terms[i].Length;
                    }
                }

                // The result amount is converted only when the currency changes. Otherwise the
                // rest of the original text is copied verbatim.
                if (!string.Equals(equationCurrency, toCurrency, StringComparison.OrdinalIgnoreCase))
                {
                    // Only the final term goes through ConvertValueToDisplay, and it is followed
                    // by a space and the target currency code.
                    var convertedValue = await model.ConvertValueToDisplay(equationCurrency, conversionDate, terms.Last().Groups[NoteDeFraisPortable.Constants.Term].Value, toCurrency);
                    convertedEquation.Append(equation.Substring(lastIdx, terms.Last().Index - lastIdx));
                    convertedEquation.Append(convertedValue + " " + toCurrency);
                }
                else
                {
                    // Copies everything from the last rewritten term to the end, which covers the
                    // unit-only case.
                    convertedEquation.Append(equation.Substring(lastIdx));
                }

                return convertedEquation.ToString();
            }

            return equation;
        }

        /// <summary>
        /// Gets if the bike mobility allowance is valid for a given context.
        /// </summary>
        /// <param name="companyCountryCode">Company country code.</param>
        /// <param name="vehicle">Vehicle.</param>
        public static bool IsBikeMobilityAllowanceContext(string companyCountryCode, Vehicle vehicle)
        {
            // The country is checked first, so a null vehicle throws only for France or Monaco.
            return companyCountryCode.IsFranceOrMonaco() && vehicle.VehicleType == VehicleType.Bicycle;
        }

        /// <summary>
        /// Checks if the mileage value should be corrected.
        /// </summary>
        /// <param name="invoice">The mileage invoice.</param>
        /// <param name="computeMileageResponse">The computeMileages response.</param>
        /// <returns> True if the value should be corrected, false otherwise.</returns>
        public static bool ShouldCorrectMileageValue(ExtendedInvoice invoice, ComputesMileagesResponse computeMileageResponse, DistanceUnitEnum userDistanceUnit)
        {
            // A failed computation never leads to a correction.
            if (!computeMileageResponse.IsSuccess)
                return false;

            // Each amount is rounded by its own currency before the comparison. A null invoice
            // Value throws from .Value.
            decimal invoiceMileageValue = invoice.Value.Value.GetRoundedValueFromCurrency(invoice.Currency);
            decimal computedMileageValue = computeMileageResponse.Value.GetRoundedValueFromCurrency(computeMileageResponse.MileageConfigurationCurrency);
            decimal computedDistance = computeMileageResponse.GetDistanceAlreadyTravelledInDistanceUnit(userDistanceUnit);

            var mileageExpenses = invoice.GetMileageExpenses();

            /// case where there's a difference between the invoice value and the computed value
            bool shouldCorrectSimpleMileageValue = !invoiceMileageValue.EqualsDecimalsWithPrecision(
                                                    computedMileageValue,
                                                    invoice.Currency.GetCurrencyDecimalPrecisionCount());

            // Compared exactly, with no precision allowance, in the user's distance unit.
            bool shouldCorrectDistanceAlreadyTravelled = mileageExpenses.DistanceAlreadyTravelled != computedDistance;

            // Computed for symmetry but not included in the result, so a currency difference alone
            // returns false.
            bool shouldCorrectMileageCurrency = !invoice.Currency.Equals(computeMileageResponse.MileageConfigurationCurrency, StringComparison.OrdinalIgnoreCase);

            // Example: a computed bike value of 1.50 with none stored needs correcting, and so
            // does the reverse. When both values are present, they are compared at the invoice
            // currency's precision.
            bool shouldCorrectBikeMobilityValue = (computeMileageResponse.BikeMobilityMileageValue != null && mileageExpenses.BikeMobilityValue == null) ||
                (computeMileageResponse.BikeMobilityMileageValue == null && mileageExpenses.BikeMobilityValue != null) ||
                (computeMileageResponse.BikeMobilityMileageValue != null && mileageExpenses.BikeMobilityValue != null &&
                !mileageExpenses.BikeMobilityValue.Value.EqualsDecimalsWithPrecision(computeMileageResponse.BikeMobilityMileageValue.Value, invoice.Currency.GetCurrencyDecimalPrecisionCount()));

            return shouldCorrectSimpleMileageValue || shouldCorrectDistanceAlreadyTravelled || shouldCorrectBikeMobilityValue;
        }

        /// <summary>
        /// A non-professional vehicle always gives false.
        /// </summary>
        public static bool ShouldRecalculateVtrForFKWithProVehicle(ExtendedInvoice invoice, bool hasReimburseMileagesWithProVehicles)
        {
            // True when the reimbursed value disagrees with the pro-vehicle rule: a zero value
            // while reimbursement is allowed, or a non-zero value while it is not.
            return invoice.Vehicle.IsProfessionalVehicle() && hasReimburseMileagesWithProVehicles == invoice.ValueToReimburse.Equals(0.0m);
        }
    }

}
