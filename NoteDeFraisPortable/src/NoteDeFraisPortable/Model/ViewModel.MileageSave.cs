/*
 * Two overloads take a mileage form's arguments in that form's order and return a fuller
 * overload's task unchanged, with no state or awaiting of their own. The first passes every input
 * to the other TryProcessMileageExpenses overload. It moves dispatch after category and adds a
 * null right after the invoice. The second maps a mileage save onto the general
 * TryAddOrUpdateInvoice of ViewModel.Invoices.cs. Along that path, the values end up in the
 * CheckNewInvoice check. Because both overloads only reorder, any change to a target signature
 * must be matched here.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Bratera.Common.Taxes;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.Mileage;
using NoteDeFraisPortable.Model.PerDiem;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel
    {
        /// <summary>
        /// The form IViewModel declares (dispatch first), saved by the fuller form of ViewModel.MileageProcess.cs; a mileage
        /// typed in the form has no GPS data.
        /// </summary>
        public Task<ValidationResult> TryProcessMileageExpenses(Action<Action> dispatch, Invoice invoice, string nbOccurenceTxt, string workHomeDistance, string distanceTotal, Vehicle vehicleMileage, DateTime? dateTo, string distanceOccurence, decimal? autoComputedDistance,
            string cityFrom, Country countryFrom, List<PerdiemOrMileageTripStep> mileageTripSteps, string name, string valueBox, ExtendedMission extendedMission, Category category, DateTime? dateFrom, string mileageCurrencyStr, string description, Country countryTo, string cityTo,
            Project project, int? attachedFilesCount, List<Guest> contacts, bool? isBillable, bool shouldUpdate,
            Dictionary<Guid, string> customFieldsValuesDicToSave, List<CustomFieldValue> selectedCustomFieldValues,
            Tuple<bool?, Guid?> customFieldValueProjectId, FavoriteTypeEnum? departureFavoriteType, FavoriteTypeEnum? arrivalFavoriteType,
            RulesResult rulesResult, decimal? mileageRate, bool toReimburse, TripStepsMobileHelper tripStepsMobileHelper,
            decimal? mileageTableRateValue, decimal? mileageTableConstantValue, string computeMileageEquation,
            List<decimal> usedRates, decimal? sumValueAlreadyReimbursed, decimal? sumValueToReimburse,
            MileageConfigSourceEnum? mileageConfigSource, DateTime? startDate, decimal? sumDistanceTraveled, DateTime? lastComputedDate, Guid? ikRateAssignmentId,
            int? electricalCarIncrease, MileageEquationDetails mileageEquationDetails,
            RateType? rateType, MissionOrderDetails missionOrderDetails, decimal? bikeMobilityValue, decimal? bikeMobilityValueInCurrency, object activity = null,
            bool isMileageTripDifferentFromODMTrip = false)
        {
            // The order and the null in second place belong to the called overload, and positions
            // are matched only by type. The four string distance and occurrence inputs sit side by
            // side (distanceTotal, nbOccurenceTxt, workHomeDistance, distanceOccurence), so
            // swapping two of them compiles silently. autoComputedDistance moves from near the
            // front to just after electricalCarIncrease, and mileageTripSteps moves to just before
            // activity. isMileageTripDifferentFromODMTrip keeps its false default when the form
            // omits it.
            return TryProcessMileageExpenses(invoice, null, category, dispatch, name, valueBox, extendedMission, vehicleMileage, dateFrom, cityFrom, countryFrom,
                dateTo, cityTo, countryTo, distanceTotal, nbOccurenceTxt, workHomeDistance, distanceOccurence, project, description, attachedFilesCount, contacts,
                mileageCurrencyStr, isBillable, shouldUpdate, customFieldsValuesDicToSave, selectedCustomFieldValues, customFieldValueProjectId,
                departureFavoriteType, arrivalFavoriteType, rulesResult, mileageRate, toReimburse, tripStepsMobileHelper, mileageTableRateValue, mileageTableConstantValue,
                computeMileageEquation, usedRates, sumValueAlreadyReimbursed, sumValueToReimburse, mileageConfigSource, startDate, sumDistanceTraveled, lastComputedDate,
                ikRateAssignmentId, electricalCarIncrease, autoComputedDistance, mileageEquationDetails, rateType, missionOrderDetails, bikeMobilityValue,
                bikeMobilityValueInCurrency, mileageTripSteps, activity, isMileageTripDifferentFromODMTrip);
        }
            /// <summary>
        /// The form ViewModel.MileageProcess.cs saves a mileage with (its own argument names): saved by the
        /// main form (ViewModel.Invoices.cs). The delivery streets, location, sound, fuel, refund and duplicate
        /// flags have no counterpart in the check and are not used.
        /// </summary>
        public Task<ValidationResult> TryAddOrUpdateInvoice(Action<Action> dispatch, Invoice invoice, string name, string valueBox,
            PaymentInstrument selectedPaymentInstrument, ExtendedMission extendedMission, Category category, DateTime? dateFrom, Currency currency,
            string fromDeliveryStreet, string toDeliveryStreet, string description, string merchantName, Country selectedCountry, string merchantCity,
            string merchantZipCode, string merchantVatNumber, string merchantAddress, Project project, int? attachedFilesCount, decimal? valueToReimburseLocal,
            bool toReimburse, bool? isBillable, bool isCreditInvoice, bool isRefunded, bool isDuplicata, bool shouldUpdate, Guid? locationId,
            bool hasCustomFieldError, List<CustomFieldValue> selectedCustomFieldValues, bool willPlaySOUND, bool hasRuleBlockingError, VAT VAT,
            MileageExpenses mileageExpenses, object fuelExpenses, Guid? vehicleId, List<Guest> guests, decimal? paymentInstrumentTotal, object activity,
            Dictionary<Guid, string> customFieldValuesDicToSave, Tuple<bool?, Guid?> customFieldsProjectId, decimal? invoiceUnits,
            InvoiceSource? invoiceSource, DateTime? documentDate)
        {
            // Up to selectedCustomFieldValues the arguments are positional in the main form's
            // order. extendedMission fills the Mission slot and dateFrom becomes the invoice date.
            // The converted-value string, the local-currency value string and the photo file type
            // are null. Added photo, deleted photo and the duplicate check are false. The rest are
            // named: VAT, mileage data, vehicle, guests, custom fields, activity and units.
            // valueToReimburseLocal fills both valueToReimburse and computedValueToReimburse, so
            // the check sees the two as equal (for example 42.50 and 42.50). Any parameter not
            // named keeps the main form's default.
            return TryAddOrUpdateInvoice(dispatch, invoice, name, valueBox, selectedPaymentInstrument, extendedMission, category, dateFrom, currency, null,
                null, description, merchantName, selectedCountry, merchantCity, merchantZipCode, merchantVatNumber, merchantAddress,
                project, attachedFilesCount, toReimburse, isBillable, isCreditInvoice, false, false, shouldUpdate,
                null, false, selectedCustomFieldValues, vat: VAT, mileageExpenses: mileageExpenses, vehicle_id: vehicleId, contacts: guests,
                customFieldsValuesTosaveDic: customFieldValuesDicToSave, customFieldValueProjectId: customFieldsProjectId,
                valueToReimburse: valueToReimburseLocal, computedValueToReimburse: valueToReimburseLocal, activityForToast: activity, units: invoiceUnits);
        }
    }
}
