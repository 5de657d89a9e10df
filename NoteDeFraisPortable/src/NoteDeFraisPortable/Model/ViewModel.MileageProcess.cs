/*
 * Turns mileage form input into a saved expense, and uploads an invoice's stored receipt image or
 * images. TryProcessMileageExpenses validates and parses the form strings, builds a
 * MileageExpenses record from the parsed values, converts the amount into the user's currency when
 * they differ, applies rules to get the reimbursable value, and passes everything to
 * TryAddOrUpdateInvoice. TryAddInvoiceFromImageFile reads images from localDb: when multi-page
 * settings list images for the invoice it joins them into one stream, otherwise it uses the image
 * stored under the invoice id, and hands the stream to UploadStreamToServer.
 */
using Bratera.Common.Taxes;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.ExchangeRates;
using Bratera.Foundations.Globalization;
using Bratera.Foundations.Logger;
using Newtonsoft.Json;
using NoteDeFraisPortable.Exceptions;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.Mileage;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.Mobile.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Bratera.Service.Common;
using NoteDeFraisPortable.Extensions;
using System.Collections.Immutable;
using Bratera.Service.Common.Model;
using Invoice = NoteDeFraisPortable.Model.Invoice;
using Bratera.Service.Common.Model.Mileages;
using Bratera.Foundations.Serialization;
using static NoteDeFraisPortable.Constants;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
		/// <summary>
		/// Nothing is built or saved unless ValidateMileageSpecificFields succeeds; otherwise its
		/// result is traced and returned as is, and on success the result of TryAddOrUpdateInvoice
		/// is returned.
		/// </summary>
		public async Task<ValidationResult> TryProcessMileageExpenses(Invoice invoice, GpsData gpsData,
			Category category, Action<Action> dispatch, string name, string valueBox,
			ExtendedMission extendedMission, Vehicle vehicleMileage, DateTime? dateFrom, string cityFrom, Country countryFrom,
			DateTime? dateTo, string cityTo, Country countryTo, string distanceTotal, string nbOccurenceTxt, string workHomeDistance, string distanceOccurence,
			Project project, string description, int? attachedFilesCount, List<Guest> contacts, string mileageCurrencyStr, bool? isBillable, bool shouldUpdate, Dictionary<Guid, string> customFieldsValuesDicToSave,
			List<CustomFieldValue> selectedCustomFieldValues, Tuple<bool?, Guid?> customFieldValueProjectId,
			FavoriteTypeEnum? departureFavoriteType, FavoriteTypeEnum? arrivalFavoriteType, RulesResult rulesResult, decimal? mileageRate, bool toReimburse,
			TripStepsMobileHelper tripStepsMobileHelper, decimal? mileageTableRateValue, decimal? mileageTableConstantValue, string computeMileageEquation,
			List<decimal> usedRates, decimal? sumValueAlreadyReimbursed, decimal? sumValueToReimburse,
			MileageConfigSourceEnum? mileageConfigSource, DateTime? startDate, decimal? sumDistanceTraveled, DateTime? lastComputedDate, Guid? ikRateAssignmentId,
			int? electricalCarIncrease, decimal? autoComputedDistance, MileageEquationDetails mileageEquationDetails, RateType? rateType, MissionOrderDetails missionOrderDetails, decimal? bikeMobilityValue, decimal? bikeMobilityValueInCurrency,
			List<PerdiemOrMileageTripStep> mileageTripSteps, object activity, bool isMileageTripDifferentFromODMTrip)
		{
			// Read once so validation and the save both see the same credit flag.
			bool isCreditInvoice = invoice.GetIsCredit();
			// The out values (parsed total distance, trip count, parsed work-home distance) are
			// only used after IsSuccess is checked, and they feed
			// GetNewMileageExpensesFromMileageDetails below.
			ValidationResult validationResult = ValidateMileageSpecificFields(this, name, invoice, category, vehicleMileage, dateFrom, cityFrom, countryFrom, dateTo, cityTo, countryTo,
				 distanceTotal, nbOccurenceTxt, workHomeDistance, distanceOccurence, project, description, isCreditInvoice,
				 tripStepsMobileHelper, out decimal mileageDistanceTotal, out int nbOccurence, out decimal workHomeDistanceDecimal, isMileageTripDifferentFromODMTrip);
			if (!validationResult.IsSuccess)
			{
				// The trace records the raw form strings rather than parsed numbers, so the log
				// shows exactly what was entered when validation failed.
				Logger.Trace("ViewModelValidation.TryProcessMileageExpenses", new Dictionary<string, string>() {
					{ "validationResult", validationResult.Message },
					{ "FK Title", name },
					{ "distance", distanceTotal },
					{ "TTC", valueBox },
					{ "date", $"From  {dateFrom?.ToString()}to {dateTo?.ToString()}" },
					{ "departure", $"{countryFrom?.Name} {cityFrom}" },
					{ "arrival", $"{countryTo?.Name} {cityTo}" },
					{ "number of the trips", nbOccurenceTxt },
					{ "distance by trip", distanceOccurence }
				}, true);
				return validationResult;
			}
			// The work-home distance goes in twice, as the entered string and as the decimal
			// parsed during validation.
			MileageExpenses mileageExpenses = GetNewMileageExpensesFromMileageDetails(this, nbOccurence, mileageDistanceTotal, workHomeDistance, workHomeDistanceDecimal, dateFrom,
				countryFrom, cityFrom, mileageTripSteps, countryTo, cityTo, vehicleMileage, departureFavoriteType, arrivalFavoriteType, autoComputedDistance,
				toReimburse, mileageRate, mileageTableRateValue, mileageTableConstantValue, computeMileageEquation, usedRates, missionOrderDetails, sumValueAlreadyReimbursed,
				sumValueToReimburse, sumDistanceTraveled, mileageConfigSource, startDate, lastComputedDate, ikRateAssignmentId, electricalCarIncrease, mileageEquationDetails, rateType,
				bikeMobilityValue, bikeMobilityValueInCurrency);
			// The amount defaults to the entered value; a bike mobility value, when present,
			// replaces it and is formatted with the mileage currency.
			string distanceValueStr = valueBox;
			if (bikeMobilityValue != null)
			{
				distanceValueStr = ViewModelHelpers.TryProcessDecimalToString(this, (decimal)bikeMobilityValue, mileageCurrencyStr);
			}
			// Conversion runs only when a mileage currency is given and differs from User.Currency
			// ignoring case, using dateTo or else the invoice date; for example "eur" against
			// "EUR" skips conversion, while EUR against CHF converts.
			string convertedValueBox = !string.IsNullOrWhiteSpace(mileageCurrencyStr) && !User.Currency.Equals(mileageCurrencyStr, StringComparison.OrdinalIgnoreCase)
				? await ConvertValueToDisplay(mileageCurrencyStr, dateTo ?? invoice.GetDateInvoice(), distanceValueStr, this.User.Currency)
				: distanceValueStr;

			// Rules see the amount already in the user's currency, along with the trip count text,
			// rate, vehicle and dateTo; the nullable result becomes valueToReimburseLocal in the
			// save.
			decimal? valueToReimburse = await this.ApplyRulesAndGetInvoiceValueToReimburse(invoice, toReimburse, rulesResult, convertedValueBox, null, category, User.Currency, nbOccurenceTxt, invoice.ValueToReimburse, null, mileageRate,
				vehicle: vehicleMileage, selectedDateTime: dateTo);

			// The save passes the unconverted valueBox, uses dateTo as the invoice date and the
			// arrival country and city as the merchant location, takes the first payment
			// instrument coded "CB" or null, and falls back to the first mileage category both
			// here and for invoice units.
			var result = await TryAddOrUpdateInvoice(
				dispatch: dispatch,
				invoice: invoice,
				name: name,
				valueBox: valueBox,
				selectedPaymentInstrument: PaymentInstruments.FirstOrDefault(pm => pm.Code == "CB"),
				extendedMission: extendedMission,
				category: category ?? Categories.FirstOrDefault(c => c.IsMileage()),
				dateFrom: dateTo,
				currency: GetSelectedCurrency(!shouldUpdate, null, mileageCurrencyStr),
				fromDeliveryStreet: string.Empty,
				toDeliveryStreet: string.Empty,
				description: description,
				merchantName: invoice.MerchantName,
				selectedCountry: countryTo,
				merchantCity: cityTo,
				merchantZipCode: invoice.MerchantZipCode,
				merchantVatNumber: invoice.MerchantVatNumber,
				merchantAddress: invoice.MerchantAddress,
				project: project,
				attachedFilesCount: attachedFilesCount,
				valueToReimburseLocal: valueToReimburse,
				toReimburse: toReimburse,
				isBillable: isBillable,
				isCreditInvoice: isCreditInvoice,
				isRefunded: false,
				isDuplicata: false,
				shouldUpdate: shouldUpdate,
				locationId: null,
				hasCustomFieldError: false,
				selectedCustomFieldValues: selectedCustomFieldValues,
				willPlaySOUND: false,
				hasRuleBlockingError: false,
				VAT: invoice.GetVAT(),
				mileageExpenses: mileageExpenses,
				fuelExpenses: null,
				vehicleId: vehicleMileage.Id,
				guests: contacts,
				paymentInstrumentTotal: null,
				activity: activity,
				customFieldValuesDicToSave: customFieldsValuesDicToSave,
				customFieldsProjectId: customFieldValueProjectId,
				invoiceUnits: GetInvoiceUnitsByCategory(category ?? Categories.FirstOrDefault(c => c.IsMileage()), string.Empty, contacts),
				invoiceSource: null,
				documentDate: null
			);

			return result;
		}

		/// <summary>
		/// Returns Success with an empty message for a null invoice, a NullStream warning when an
		/// image is missing or empty, and otherwise the result of UploadStreamToServer.
		/// </summary>
		public async Task<ValidationResult> TryAddInvoiceFromImageFile(Invoice invoice, GpsData gpsData, bool? doSplit, bool? paymentOcrContext, object context)
        {
            if (invoice == null)
            {
                // A null invoice is reported as success, so callers see nothing to upload rather
                // than an error.
                return ValidationResult.Success("");
            }

            // A null paymentOcrContext counts as false, so only the configuration state or an
            // explicit true selects instant capture.
            var isInInstantCaptureConfig = (invoice.State == InvoiceState.InConfiguration || paymentOcrContext == true);

            var ImageForInvoiceMultiPageSettings = this.GetImageForInvoiceMultiPageSettings();

            // The multi-page path needs settings to exist, contain this invoice id, and list at
            // least one image id; otherwise the single image below is used.
            if (!ImageForInvoiceMultiPageSettings.IsNullOrEmpty() &&
                ImageForInvoiceMultiPageSettings.TryGetValue(invoice.Id, out var stepImages) &&
                !stepImages.IsNullOrEmpty())
            {
                var images = new List<MemoryStream>();
                foreach (var imageId in stepImages)
                {
                    // Each page is loaded by its own image id, not by the invoice id.
                    var rawInvoice = await localDb.GetImage(imageId);
                    using (rawInvoice)
                    {
                        if (!rawInvoice.IsNullOrEmpty())
                        {
                            // Each page is copied out before its source stream is disposed by the
                            // using, and rewound to position 0 so the join reads it from the
                            // start.
                            var img = new MemoryStream();
                            rawInvoice.CopyTo(img);
                            img.Seek(0, SeekOrigin.Begin);
                            images.Add(img);
                        }
                        else
                        {
                            // One missing or empty page stops the whole upload with a NullStream
                            // warning, discarding pages already read.
                            return ValidationResult.Warning("NullStream");
                        }
                    }
                }
                // The joined bytes are wrapped in one stream that lives only until the upload call
                // returns.
                using (var FinalInvoice = new MemoryStream(MultiPageInvoiceHelper.JoinStreams(images)))
                {
                    ViewModel.AppCenterTrackEvent("ReadingMultipageMemoryStream", new Dictionary<string, string>
                    {
                        {"InvoiceId", invoice?.Id.ToString()},
                        {"StreamLength", FinalInvoice?.Length.ToString()}
                    });

                    // The true flag marks this upload as multi-page, against false on the
                    // single-image path; a null Source is sent as InvalidSource.
                    var returnValidation = await UploadStreamToServer(context, invoice.Id,
                               FinalInvoice, isInInstantCaptureConfig, gpsData,
                                invoice.FileType, invoice.PhotoSource,
                                invoice.Mission_Id, (InvoiceSource)(invoice.Source ?? InvoiceSource.InvalidSource), true, VersionName, doSplit, invoice.Name);

                    return returnValidation;
                }
            }

            // The single-image path reads the image stored under the invoice id itself.
            using (var stream = await localDb.GetImage(invoice.Id))
            {
                if (!stream.IsNullOrEmpty())
                {
                    ViewModel.AppCenterTrackEvent("ReadingImageFileStream", new Dictionary<string, string>
                    {
                        {"InvoiceId", invoice?.Id.ToString()},
                        {"StreamLength", stream?.Length.ToString()}
                    });

                    ValidationResult valid = await UploadStreamToServer(context, invoice.Id, stream, isInInstantCaptureConfig, gpsData,
                            invoice.FileType, invoice.PhotoSource, invoice.Mission_Id,
                                (InvoiceSource)(invoice.Source ?? InvoiceSource.InvalidSource), false, VersionName, doSplit, invoice.Name);
                    return valid;
                }
            }
            // Reached when the single image is null or empty.
            return ValidationResult.Warning("NullStream");
        }
	}
}
