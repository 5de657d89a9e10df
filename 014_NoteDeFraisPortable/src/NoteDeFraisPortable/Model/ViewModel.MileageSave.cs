using System;
using System.Collections.Generic;
using System.Threading.Tasks;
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
        /// The form IViewModel declares (dispatch first), saved by the fuller form of ViewModel.24.cs; a mileage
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
            return TryProcessMileageExpenses(invoice, null, category, dispatch, name, valueBox, extendedMission, vehicleMileage, dateFrom, cityFrom, countryFrom,
                dateTo, cityTo, countryTo, distanceTotal, nbOccurenceTxt, workHomeDistance, distanceOccurence, project, description, attachedFilesCount, contacts,
                mileageCurrencyStr, isBillable, shouldUpdate, customFieldsValuesDicToSave, selectedCustomFieldValues, customFieldValueProjectId,
                departureFavoriteType, arrivalFavoriteType, rulesResult, mileageRate, toReimburse, tripStepsMobileHelper, mileageTableRateValue, mileageTableConstantValue,
                computeMileageEquation, usedRates, sumValueAlreadyReimbursed, sumValueToReimburse, mileageConfigSource, startDate, sumDistanceTraveled, lastComputedDate,
                ikRateAssignmentId, electricalCarIncrease, autoComputedDistance, mileageEquationDetails, rateType, missionOrderDetails, bikeMobilityValue,
                bikeMobilityValueInCurrency, mileageTripSteps, activity, isMileageTripDifferentFromODMTrip);
        }
    }
}
