/*
 * Helpers on the shared view model for expense entry forms: choosing default currencies and
 * countries, converting amounts and formatting currency strings, filtering the vehicles a mileage
 * item may use, choosing vehicle form buttons and submitting vehicles, handling distance units,
 * and reading or writing the user's pay identifiers. Currency lookups all go through the
 * currencies handler; when it is not yet initialized they block on its initialization task.
 * Vehicle selection runs GetAssignableVehicles, then the eligibility and assignment helpers, then
 * the year-change mileage update. These methods read and write shared state on the instance: User,
 * Countries, ExtendedVehicles, VehicleAssignments and the userPayIds cache.
 */
using Bratera.Device;
using Bratera.Foundations.ExchangeRates.Models;
using Bratera.Foundations.Globalization;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable.Helpers;
using SQLite.Net;
using System;
using System.Threading.Tasks;
using System.Linq;
using Newtonsoft.Json;
using NoteDeFraisPortable.Localization;
using Xamarin.Forms;
using System.Collections.Generic;
using Bratera.Common.Taxes;
using Bratera.Foundations.Serialization;
using NoteDeFraisPortable.Exceptions;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common.Abstractions;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Device;
using Bratera.Helpers;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        #region Methods

        /// <summary>
        /// Converts one unit of the invoice currency into the destination currency at the invoice
        /// date. It gives three kinds of result: null when there is no date or the destination
        /// currency is unknown, an empty string when the conversion fails, and otherwise a string.
        /// </summary>
        public async Task<string> GetDefaultRate(Currency invoiceCurrency, string destinationCurrency, DateTime? invoiceDateInvoice)
        {
            // DateTime.MinValue counts as "no date", so a default-initialized date never reaches
            // the conversion service.
            if (!invoiceDateInvoice.HasValue || invoiceDateInvoice.Value == DateTime.MinValue)
                return null;

            ICurrenciesHandler currenciesHandler;
            // An already initialized handler is used directly; otherwise .Result waits
            // synchronously for initialization to finish before continuing.
            if (this.IsCurrenciesHandlerInitialized())
                currenciesHandler = TryGetCurrenciesHandler();
            else
                currenciesHandler = GetOrInitializeCurrenciesHandler().Result;

            var toCurrency = currenciesHandler.GetCurrencyByName(destinationCurrency);
            if (toCurrency == null)
                return null;

            // The context passes the user's local currency and country and the
            // exchangeRateElementType field, so the same pair and date can give different rates
            // for different users.
            var result = await currenciesHandler.ConvertAsync(invoiceCurrency, toCurrency, invoiceDateInvoice.Value, new ExchangeRatesContext(this.User.GetLocalCurrency(), this.User.GetLocalCountry(), exchangeRateElementType));
            if (result == null || result.State == ConversionResult.ConversionResultState.Failure)
                return string.Empty;
            // The rate is rounded to six decimals before formatting, e.g. 1.23456789 becomes
            // 1.234568.
            return TryProcessDecimalToString(Math.Round(result.Result, 6));
        }

        /// <summary>
        /// Gets the selected currency.
        /// </summary>
        /// <returns>The selected currency.</returns>
        /// <param name="isNewItem">If set to <c>true</c> is new item.</param>
        /// <param name="currencyFromSelector">Currency selected and coming from the currency selector.</param>
        /// <param name="invoiceCurrencySymbol">Invoice currency symbol.</param>
        /// <param name="selectedCurrency">Currently selected currency.</param>
        /// <param name="countryFromSelector">Country selected in the selector's popup.</param>
        public Currency GetSelectedCurrency(bool isNewItem, Currency currencyFromSelector, string invoiceCurrencySymbol, Currency selectedCurrency = null, Country countryFromSelector = null)
        {
            // Priority order: a country picked in the selector wins, then a currency picked in the
            // selector, then the current selection, and only then the invoice or user defaults.
            if (countryFromSelector != null)
                return GetCurrencyCodeFromCountry(countryFromSelector.Code);
            else if (currencyFromSelector != null)
                return currencyFromSelector;
            else if (selectedCurrency != null)
                return selectedCurrency;
            else
            {
                ICurrenciesHandler currenciesHandler;
                if (this.IsCurrenciesHandlerInitialized())
                    currenciesHandler = TryGetCurrenciesHandler();
                else
                    currenciesHandler = GetOrInitializeCurrenciesHandler().Result;

                var currencyByUserLocale = GetDefaultCurrencySymbol();
                // An existing item falls back to the user's currency when the invoice symbol is
                // null or unknown to the handler. A new item looks up the invoice symbol if there
                // is one, with no second fallback when that lookup finds nothing.
                if (!isNewItem)
                {
                    // Use invoiceCurrencySymbol instead
                    var currencyFromInvoice = invoiceCurrencySymbol == null ? null : currenciesHandler.GetCurrencyBySymbol(invoiceCurrencySymbol);
                    return currencyFromInvoice == null ? currenciesHandler.GetCurrencyBySymbol(currencyByUserLocale) : currencyFromInvoice;
                }
                else
                {
                    return currenciesHandler.GetCurrencyBySymbol(invoiceCurrencySymbol ?? currencyByUserLocale);
                }
            }
        }

        /// <summary>
        /// Gets the selected country.
        /// </summary>
        /// <returns>The selected country.</returns>
        /// <param name="isNewItem">If set to <c>true</c> is new item.</param>
        /// <param name="countryFromSelector">Country coming from the country selector.</param>
        /// <param name="invoiceCountryCode">Invoice country code.</param>
        /// <param name="selectedCountry">Currently selected country.</param>
        public Country GetSelectedCountry(bool isNewItem, Country countryFromSelector, string invoiceCountryCode, Country selectedCountry = null)
        {
            // Same precedence as GetSelectedCurrency: the selector first, then the current
            // selection, then defaults.
            if (countryFromSelector != null)
                return countryFromSelector;
            else if (selectedCountry != null)
                return selectedCountry;
            else
            {
                if (!isNewItem)
                {
                    // For an existing item a missing invoice code falls back to User.CountryCode,
                    // not to LocalCountry as the default code does.
                    if (invoiceCountryCode == null)
                        invoiceCountryCode = User.CountryCode;
                    selectedCountry = Countries.FirstOrDefault(c => c.Code == invoiceCountryCode);
                }
                else
                {
                    // It will select the country code based on the CountryCode or LocalCountry fields
                    if (invoiceCountryCode != null)
                        selectedCountry = Countries.FirstOrDefault(c => c.Code == invoiceCountryCode);
                    else
                        selectedCountry = Countries.FirstOrDefault(c => c.Code == GetDefaultCountryCode());
                }
                // Final fallback when the code matched no entry in Countries; this still yields
                // null if the default code is not in Countries either.
                return selectedCountry ?? Countries.FirstOrDefault(c => c.Code == GetDefaultCountryCode());
            }
        }

        public string GetDefaultCountryCode()
        {
            // If user's local country is defined then we use it, otherwise, we use the user's locale country code
            return User.LocalCountry ?? User.CountryCode;
        }

        /// <summary>
        /// Returns the user's own currency symbol; GetSelectedCurrency uses it as the fallback
        /// currency.
        /// </summary>
        public string GetDefaultCurrencySymbol()
        {
            return User.Currency;
        }

        /// <summary>
        /// Uses User.CountryCode only, ignoring LocalCountry, and maps it to a currency code
        /// through CountriesManager.
        /// </summary>
        public string GetUserCountryCurrency()
        {
            return CountriesManager.GetCurrencyCodeFromCountryCode(User.CountryCode);
        }

        /// <summary>
        /// Two-step lookup that returns a Currency object, not a code: the country code is mapped
        /// to a currency code, and that code is resolved through the currencies handler.
        /// </summary>
        public Currency GetCurrencyCodeFromCountry(string countryCode)
        {
            return GetCurrencyFromCurrencySymbol(CountriesManager.GetCurrencyCodeFromCountryCode(countryCode));
        }

        public Currency GetCurrencyFromCurrencySymbol(string currencySymbol)
        {
            if (this.IsCurrenciesHandlerInitialized())
                return TryGetCurrenciesHandler().GetCurrencyBySymbol(currencySymbol);
            else
                return GetOrInitializeCurrenciesHandler().Result.GetCurrencyBySymbol(currencySymbol);
        }

        /// <summary>
        /// Returns the first signup currency that has any Countries entry with a value equal to the
        /// code, ignoring case, or null when none matches. A null list throws, as FirstOrDefault
        /// does on a null source.
        /// </summary>
        public CurrencyFromJson GetCurrencyFromCountry(string countryCode, List<CurrencyFromJson> signupCurrencies)
        {
            return signupCurrencies.FirstOrDefault(currency => currency.Countries.Any(country => country.Values.Any(v => v.Equals(countryCode, StringComparison.OrdinalIgnoreCase))));
        }

        /// <summary>
        /// Clears the per-invoice navigation state only when the flag is true, which is the
        /// default; passing false leaves both values untouched.
        /// </summary>
        public void ResetNavigationCollections(bool isMovingFromParentViewController = true)
        {
            if (isMovingFromParentViewController)
            {
                InvoiceAttachedFilesCount = null;

                //for invoice
                CurrentInvoiceAffectedRules = null;
            }
        }

        #region Common

        /// <summary>
        /// Prefers the amount already shown in the local currency and falls back to the amount in
        /// the invoice currency when the local string is null or whitespace. Returns an empty
        /// string when there is no invoice or no extended invoice.
        /// </summary>
        public static string CheckStringValueLocalCurrency(Invoice invoice)
        {
            if (invoice != null && invoice.ExtendedInvoice != null)
                return string.IsNullOrWhiteSpace(invoice.ExtendedInvoice.ValueInLocalCurrencyStrWithLocalCurrency) ? invoice.ExtendedInvoice.ValueStrWithCurrency : invoice.ExtendedInvoice.ValueInLocalCurrencyStrWithLocalCurrency;
            return string.Empty;
        }

        /// <summary>
        /// Returns the original-currency amount only when the invoice currency differs, ignoring
        /// case, from the user's local currency. If there is no current user, any non-null invoice
        /// currency counts as different.
        /// </summary>
        public static string GetStringValueCurrencyIfNeeded(ExtendedInvoice extendedInvoice)
        {
            if (extendedInvoice != null && !string.Equals(extendedInvoice.Currency, Current.User?.GetLocalCurrency(), StringComparison.OrdinalIgnoreCase))
                return extendedInvoice.ValueStrWithCurrency;
            return string.Empty;
        }

        #endregion

        #region Currencies


        public static int GetCurrencyDigitsCount(string currency)
        {
            return currency.GetCurrencyDigitsCount();
        }

        /// <summary>
        /// Round the given decimal as a string
        /// </summary>
        /// <returns>The string from the decimal.</returns>
        /// <param name="decimalValueStr">Decimal Value.</param>
        public string RoundDecimalStrWithCurrency(string decimalValueStr, string currency)
        {
            // An unparsable input string is returned exactly as given, so callers can pass
            // user-typed text without checking it first.
            if (this.TryParseDecimal(decimalValueStr, out var amount))
            {
                // Parsing goes through this instance, but the formatting call goes through
                // Current.
                decimalValueStr = Current.TryProcessDecimalToString(amount, currency);
            }
            return decimalValueStr;
        }

        /// <summary>
        /// Gets the format pattern to use for displaying a currency amount.
        /// </summary>
        /// <param name="currency">The currency.</param>
        /// <param name="minimumPrecision">If set to 1 forces the precision to be at least 1 for example</param>
        /// <returns>The currency format pattern.</returns>
        public static string GetCurrencyFormatPattern(string currency, int minimumPrecision = 0)
        {
            return currency.GetCurrencyFormatPattern(minimumPrecision);
        }

        public static string GetFormatPattern(int digitsCount)
        {
            // Builds a fixed-decimals pattern, e.g. 2 gives "0.00" and 0 gives "0."; a negative
            // count makes the string constructor throw.
            return "0." + new string('0', digitsCount);
        }
        #endregion

        #region Vehicles
        /// <summary>
        /// Returns the active assignments that cover the requested mileage dates, or null when
        /// there are no assignments at all.
        /// </summary>
        public List<VehicleAssignment> GetFiltredVehicleAssignments(DateTime dateMileageFrom, DateTime dateMileageTo, bool isMultiOccurence)
        {
            List<VehicleAssignment> vehicleAssignment = null;
            // A single-occurrence mileage is checked against its end date only, so both bounds
            // become that date.
            if (!isMultiOccurence)
                dateMileageFrom = dateMileageTo;


            // This overwrites the shared VehicleAssignments with its active subset, so inactive
            // assignments are gone from it for later callers too.
            VehicleAssignments = GetActiveVehicleAssignments();
            //keeps only vehicle assignment between dateMileage
            if (isMultiOccurence)
            {
                // Multi-occurrence requires the assignment to span the whole range, by calendar
                // date: StartDate must be on or before the from date and EndDate on or after the
                // to date. Example: a range of the 3rd to the 10th keeps an assignment from the
                // 1st to the 31st but drops one starting on the 5th. Every assignment here must
                // have both dates set, or .Value throws.
                vehicleAssignment = VehicleAssignments?.Where(assignment => dateMileageFrom.Date >= assignment.StartDate.Value.Date && dateMileageTo.Date <= assignment.EndDate.Value.Date)
                    .ToList();
            }
            else
            {
                // For a single date, the assignment's StartDate must be on or before that date and
                // its EndDate on or after it.
                vehicleAssignment = VehicleAssignments?.Where(assignment => dateMileageTo.Date <= assignment.EndDate.Value.Date && dateMileageTo >= assignment.StartDate.Value.Date)
                   .ToList();
            }
            return vehicleAssignment;

        }

        public List<VehicleAssignment> GetActiveVehicleAssignments()
        {
            return VehicleAssignments?.Where(a => a.IsActive)?.ToList();
        }

        /// <summary>
        /// With no active assignments anywhere, any non-personal vehicle is eligible. Otherwise a
        /// vehicle that is neither assigned nor personal is always eligible. An assigned or
        /// personal vehicle needs its own assignment: in the date-filtered list when filtering by
        /// date, else in the active list.
        /// </summary>
        public bool IsEligibleVehicleAssignment(ExtendedVehicle vehicle, bool filterPerDate, List<VehicleAssignment> activeVehicleAssignments, List<VehicleAssignment> vehicleAssignments, List<Guid> vehicleAssigmentsIds)
        {
            if (vehicleAssigmentsIds.IsNullOrEmpty())
                return vehicle.InternalVehicleType != InternalVehicleType.Personal;

            // The ids list holds assignment Vehicle_Id values, so it is compared against
            // vehicle.Id. When filterPerDate is true the filtered list must not be null.
            return !(vehicleAssigmentsIds.Contains(vehicle.Id) || vehicle.InternalVehicleType == InternalVehicleType.Personal)
                || (filterPerDate ? vehicleAssignments.Select(v1 => v1.Vehicle_Id).Contains(vehicle.Id) : activeVehicleAssignments.Select(a => a.Vehicle_Id).Contains(vehicle.Id));
        }

        public List<ExtendedVehicle> GetAssignableVehicles(Guid? vehicleId, Action<Action> dispatch, DateTime? dateMileageFrom, DateTime? dateMileageTo, bool isMultiOccurence, bool isReadOnly)
        {
            // Returns an empty list rather than null when no vehicles are loaded.
            if (!ExtendedVehicles.IsNullOrEmpty())
            {
                var activeVehicleAssignments = GetActiveVehicleAssignments();

                // Computed before GetFiltredVehicleAssignments replaces VehicleAssignments, so
                // both lists come from the same active subset. A null VehicleAssignments gives
                // null ids, which IsEligibleVehicleAssignment treats as "no assignments".
                var vehicleAssigmentsIds = activeVehicleAssignments?.Select(a => a.Vehicle_Id).ToList();

                // Date filtering happens only when both dates are given; one missing date disables
                // it entirely.
                bool filterPerDate = dateMileageFrom != null && dateMileageTo != null;

                List<VehicleAssignment> vehicleAssignment = null;
                if (filterPerDate)
                    vehicleAssignment = GetFiltredVehicleAssignments((DateTime)dateMileageFrom, (DateTime)dateMileageTo, isMultiOccurence);

                var extendedVehicles = ExtendedVehicles?
                    .Where(vehicle => (!filterPerDate || vehicle.Id == vehicleId && isReadOnly || (vehicle.Id == vehicleId && !isReadOnly && vehicle.IsActive) || vehicle.IsActive)
                        && vehicle.InternalVehicleType != InternalVehicleType.None
                        && IsEligibleVehicleAssignment(vehicle, filterPerDate, activeVehicleAssignments, vehicleAssignment, vehicleAssigmentsIds))
                    .OrderByDescending(c => c.DateCreation)
                    .Select(v => FetchVehicleAssignments(v, activeVehicleAssignments))
                    .ToList();

                return CheckAndUpdateVehiclesMileageOnYearChange(extendedVehicles, dispatch);
            }
            return new List<ExtendedVehicle>();
        }

        public List<ExtendedVehicle> GetSortedVehicles(Action<Action> dispatch)
        {
            // No dates are passed, so inactive vehicles are included; the extra sort repeats the
            // newest-first order.
            return GetAssignableVehicles(null, dispatch, null, null, false, false)?
                .OrderByDescending(p => p.DateCreation)
                .ToList();
        }

        /// <summary>
        /// Flattens vehicles into one row per assignment, e.g. vehicle A with two assignments and
        /// vehicle B with none give (A,a1), (A,a2) and (B,null). Null or empty input gives an empty
        /// list.
        /// </summary>
        public List<Tuple<ExtendedVehicle, ExtendedVehicleAssignment>> GetSortedVehiclesMap(List<ExtendedVehicle> vehicles)
        {
            var vehiclesMap = new List<Tuple<ExtendedVehicle, ExtendedVehicleAssignment>>();
            if (!vehicles.IsNullOrEmpty())
            {
                foreach (var vehicle in vehicles)
                {
                    if (!vehicle.VehicleAssignments.IsNullOrEmpty())
                    {
                        foreach (var assignment in vehicle.VehicleAssignments)
                        {
                            vehiclesMap.Add(new Tuple<ExtendedVehicle, ExtendedVehicleAssignment>(vehicle, assignment));
                        }
                    }
                    else
                    {
                        vehiclesMap.Add(new Tuple<ExtendedVehicle, ExtendedVehicleAssignment>(vehicle, null));
                    }
                }
            }
            return vehiclesMap;
        }


        /// <summary>
        /// Checks in the vehicles collection if this one already exists.
        /// </summary>
        /// <returns>The vehicle from the invoice if exists.</returns>
        /// <param name="invoice">Invoice with the corresponding vehicle.</param>
        /// <param name="assignablesVehicles">Assignables vehicles of the current mileage.</param>
        public ExtendedVehicle GetVehicleFromInvoice(Invoice invoice, List<ExtendedVehicle> assignablesVehicles)
        {
            // Searches all loaded vehicles, not only the assignable ones. A read-only invoice
            // keeps its vehicle even when inactive; an editable one keeps it only when active.
            // Otherwise the default is picked from the assignable list.
            return ExtendedVehicles?.FirstOrDefault(x => (x.Id == invoice.Vehicle_Id && invoice.IsReadOnly) || (x.Id == invoice.Vehicle_Id && !invoice.IsReadOnly && x.IsActive)) ?? GetDefaultVehicle(assignablesVehicles);
        }

        public ExtendedVehicle GetDefaultVehicle(List<ExtendedVehicle> vehicles)
        {
            // Prefers the first active professional vehicle, then any active vehicle; null when
            // neither exists or the list is null.
            return vehicles?.FirstOrDefault(v => v.IsActive && v.IsProfessionalVehicle()) ?? vehicles?.FirstOrDefault(v => v.IsActive);
        }

        public List<ExtendedVehicle> CheckAndUpdateVehiclesMileageOnYearChange(List<ExtendedVehicle> vehicles, Action<Action> dispatch)
        {
            // The vehicles reported through newVehiclesYear are saved with state Synchronized; the
            // list given in is returned as the result.
            vehicles.SetVehiclesDistancesOnYearChange(out var newVehiclesYear);
            BatchUpdateSyncState(dispatch, newVehiclesYear, SyncState.Synchronized);
            return vehicles;
        }

        public ExtendedVehicle GetExtendedVehicleFromInvoice(Guid vehicleId)
        {
            // Invoices marked ToBeDeleted are left out of the vehicle's invoice set.
            var invoices = ExtendedInvoices.Where(i => i.Vehicle_Id == vehicleId && i.SyncState != SyncState.ToBeDeleted).ToArray();

            // If no vehicle has this id, null is passed to the constructor.
            return new ExtendedVehicle((Vehicle)ExtendedVehicles.FirstOrDefault(v => v.Id == vehicleId), invoices, GetLocContextToUse(), HasWorkflowByVehicles());
        }

        public void DisableVehicle(Action<Action> dispatch, Vehicle vehicle, object activity = null)
        {
            vehicle.SyncState = SyncState.Synchronized;
            // This toggles the flag, so calling it on an inactive vehicle reactivates it; the
            // toast text follows the new state.
            vehicle.IsActive = !vehicle.IsActive;
            this.UpdateDBObject(vehicle, dispatch);
            Device.QueueToast(vehicle.IsActive ? Localization.GetLocalizedString("vehicle.message.reactived") : Localization.GetLocalizedString("vehicle.message.deleted"), "", ToastState.Info, activity);
        }

        public List<VehicleButtonType> GetVehicleButtonsFromViewType(Vehicle vehicle, bool hasWorkFlowByVehicle, bool isNewItem)
        {
            var buttonTypes = new List<VehicleButtonType>();

            // New items and null vehicles only ever get SendToValidation, and only under a
            // per-vehicle workflow; otherwise the list is empty.
            if (vehicle != null && !isNewItem)
            {
                if (hasWorkFlowByVehicle)
                {
                    // The activate/disable button appears only in the Active or Disabled workflow
                    // states.
                    if (vehicle.State == VehicleState.Active || vehicle.State == VehicleState.Disabled)
                    {
                        buttonTypes.Add(vehicle.IsActive ? VehicleButtonType.Active : VehicleButtonType.Disabled);
                    }

                    // Save is hidden for Submitted, Approved and Rejected vehicles.
                    if (vehicle.State != VehicleState.Submitted && vehicle.State != VehicleState.Approved && !(vehicle.State == VehicleState.Rejected))
                        buttonTypes.Add(VehicleButtonType.Save);

                    // An approved vehicle can be sent again only when files are attached in
                    // memory; a submitted one never can. Example: Rejected gives
                    // [SendToValidation] and Approved without files gives an empty list.
                    if (vehicle.State == VehicleState.Approved)
                    {
                        if (this.HasAttachedFilesInMemory<Vehicle>())
                            buttonTypes.Add(VehicleButtonType.SendToValidation);
                    }
                    else if (!(vehicle.State == VehicleState.Submitted))
                        buttonTypes.Add(VehicleButtonType.SendToValidation);
                }
                else
                {
                    // Without a workflow, an existing vehicle always gets the toggle and Save,
                    // whatever its state.
                    buttonTypes.Add(vehicle.IsActive ? VehicleButtonType.Active : VehicleButtonType.Disabled);
                    buttonTypes.Add(VehicleButtonType.Save);
                }
            }
            else
            {
                if (hasWorkFlowByVehicle)
                {
                    buttonTypes.Add(VehicleButtonType.SendToValidation);
                }
            }

            return buttonTypes;
        }

        public VehicleType GetVehicleType(Vehicle vehicle)
        {
            // A null vehicle defaults to Physical.
            return vehicle != null ? vehicle.VehicleType : VehicleType.Physical;
        }

        public bool IsVehicleInStates(Guid vehicleId, params VehicleState[] vehicleStates)
        {
            var vehicle = GetVehicle(vehicleId);

            // False when the vehicle is not found or no states are passed.
            return vehicle != null && vehicleStates.Contains(vehicle.State);
        }

        ExtendedVehicle FetchVehicleAssignments(ExtendedVehicle extendedVehicle, List<VehicleAssignment> vehicleAssignments)
        {
            // Mutates and returns the same instance. A null assignment list sets
            // VehicleAssignments to null rather than to an empty list.
            extendedVehicle.VehicleAssignments = vehicleAssignments?
                .Where(a => a.Vehicle_Id == extendedVehicle.Id)
                .Select(v => new ExtendedVehicleAssignment(v, null, GetLocContextToUse()))
                .ToList();
            return extendedVehicle;
        }

        #region Save and add but with a sync before saving.
        public async Task SubmitVehicle(Vehicle vehicle, Action<Action> dispatch,
            AddVehicleMobileHelpers helper, bool isNewItem,
            object activity = null, Action actionAfterSubmit = null, bool saveAndSubmit = false, Action<bool> enableOrDisableMenuItem = null)
        {
            // Inactive or already submitted vehicles are ignored silently: nothing is saved and
            // the callback does not run.
            if (vehicle != null && UserCanSubmitVehicle(vehicle))
            {
                if (isNewItem)
                {
                    InsertVehicleOnNewItem(vehicle, dispatch);
                }
                else
                {
                    var previousState = vehicle.State;
                    // The previous state is captured before the overwrite because it decides
                    // whether attached files go along with the update.
                    vehicle.State = VehicleState.Submitted;
                    // The third argument is true only when resubmitting a Rejected or Approved
                    // vehicle that has files attached in memory.
                    UpdateDBObject(vehicle, dispatch, previousState == VehicleState.Rejected || previousState == VehicleState.Approved ? HasAttachedFilesInMemory<Vehicle>() : false);
                }

                // In save-and-submit mode the caller handles what follows, so actionAfterSubmit is
                // skipped.
                if (saveAndSubmit)
                    return;

                actionAfterSubmit?.Invoke();
            }
        }

        bool UserCanSubmitVehicle(Vehicle vehicle)
        {
            return vehicle != null && vehicle.IsActive && !(vehicle.State == VehicleState.Submitted);
        }
        #endregion

        #region Mileage
        public int GetLastYear()
        {
            // Based on the UTC clock, so close to New Year it can differ from the local year minus
            // one.
            return DateTime.UtcNow.AddYears(-1).Year;
        }
        public Bratera.Service.Common.Model.Mileages.DistanceUnitEnum GetDistanceUnit()
        {
            // The unit comes from the company settings as applied to the user's configuration
            // settings.
            return CompanySettings.GetDistanceUnit(User.UserConfigurationSettings);
        }

        public string GetDistanceUnitSymbol()
        {
            // Only the localization key is chosen here; the displayed text comes from the
            // localization resources.
            var distanceSymbol = GetDistanceUnit() == Bratera.Service.Common.Model.Mileages.DistanceUnitEnum.Kilometres ? "distanceUnit.kilometre.symbol" : "distanceUnit.mile.symbol";
            return Localization.GetLocalizedString(distanceSymbol);
        }

        public Bratera.Service.Common.Model.Mileages.DistanceUnitEnum GetDistanceUnitEnum(string distanceSymbol)
        {
            // Only "Km", ignoring case, maps to Kilometres; any other value, null included, maps
            // to Miles.
            return "Km".Equals(distanceSymbol, StringComparison.OrdinalIgnoreCase) ? Bratera.Service.Common.Model.Mileages.DistanceUnitEnum.Kilometres : Bratera.Service.Common.Model.Mileages.DistanceUnitEnum.Miles;
        }

        public decimal GetLastYearDistance(Vehicle vehicle)
        {
            // A vehicle with no recorded last-year distance reports 0.
            return vehicle.LastYearDistanceKm ?? 0;
        }
        public decimal GetDistanceInKilometers(decimal distance)
        {
            // Distances are taken to be in the configured unit: returned unchanged for kilometres,
            // converted from miles otherwise.
            return GetDistanceUnit() == Bratera.Service.Common.Model.Mileages.DistanceUnitEnum.Kilometres ? distance : distance.ConvertDistanceFromMileToKm();
        }
        public decimal GetDistanceInMiles(decimal distance)
        {
            // Mirror of GetDistanceInKilometers: returned unchanged when the setting is miles,
            // converted from kilometres otherwise.
            return GetDistanceUnit() == Bratera.Service.Common.Model.Mileages.DistanceUnitEnum.Miles ? distance : distance.ConvertDistanceFromKmToMile();
        }
        public static decimal GetDecimalRoundTwo(decimal number)
        {
            // decimal.Round uses banker's rounding by default, so 2.345 becomes 2.34 while 2.355
            // becomes 2.36.
            return decimal.Round(number,2);

        }
        public string GetRateStr(Bratera.Service.Common.Model.Mileages.RateType rateType)
        {
            switch (rateType)
            {
                case Bratera.Service.Common.Model.Mileages.RateType.Custom:
                    return Localization.GetLocalizedString("mileage.form.frRateType.custom");
                case Bratera.Service.Common.Model.Mileages.RateType.Fixed:
                    return Localization.GetLocalizedString("mileage.form.frRateType.fixed");
                case Bratera.Service.Common.Model.Mileages.RateType.State:
                    return Localization.GetLocalizedString("mileage.form.frRateType.State");

            }
            // Rate types outside the three cases fall back to the State label.
            return Localization.GetLocalizedString("mileage.form.frRateType.State");

        }

        #endregion

        public Dictionary<PayIdType, string> GetUserPayIdsDict()
        {
            // Built once and then cached in the field, so PayId changes made on User afterwards
            // are not reflected until the field is cleared.
            if (userPayIds != null)
                return userPayIds;

            var payIdTypes = new[]
            {
                PayIdType.PayId,
                PayIdType.PayId2,
                PayIdType.PayId3,
                PayIdType.PayId4,
                PayIdType.PayId5,
                PayIdType.PayId6
            };

            // This array is parallel to payIdTypes by index, so the two must stay in the same
            // order.
            var userPayIdsValues = new string[]
            {
                User.PayId,
                User.PayId2,
                User.PayId3,
                User.PayId4,
                User.PayId5,
                User.PayId6
            };

            var payIdsDict = new Dictionary<PayIdType, string>();

            // Empty or null values are skipped. Example: PayId "A" and PayId3 "C" with the rest
            // empty give {PayId: A, PayId3: C}.
            for (int i = 0; i < payIdTypes.Length; i++)
                if (!string.IsNullOrEmpty(userPayIdsValues[i]))
                    payIdsDict.Add(payIdTypes[i], userPayIdsValues[i]);

            userPayIds = payIdsDict;

            return payIdsDict;
        }

        /// <summary>
        /// The parameter shadows the cache field, so this writes to User only and leaves the cached
        /// dictionary as it was.
        /// </summary>
        public void SetUserPayIdsIfNeeded(Dictionary<PayIdType, string> userPayIds)
        {
            // A null or empty dictionary leaves all six User values unchanged. Otherwise all six
            // are reassigned, including types the dictionary does not contain.
            if (!userPayIds.IsNullOrEmpty())
            {
                User.PayId = GetPayIdValue(PayIdType.PayId, userPayIds);
                User.PayId2 = GetPayIdValue(PayIdType.PayId2, userPayIds);
                User.PayId3 = GetPayIdValue(PayIdType.PayId3, userPayIds);
                User.PayId4 = GetPayIdValue(PayIdType.PayId4, userPayIds);
                User.PayId5 = GetPayIdValue(PayIdType.PayId5, userPayIds);
                User.PayId6 = GetPayIdValue(PayIdType.PayId6, userPayIds);
            }
        }
        #endregion
        #endregion
    }
}
