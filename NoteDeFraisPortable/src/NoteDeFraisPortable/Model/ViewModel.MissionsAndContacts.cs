using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Bratera.Service;
using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.Model.Mileages;
using Newtonsoft.Json;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.Mileage;
using NoteDeFraisPortable.Model.PerDiem;
using Xamarin.Forms;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
#if LEGACY_EXPENSE_MODEL // left out of the build: the lesser repeat of TryProcessMileageExpenses in ViewModel.MileageProcess.cs (it rests on an Expense model declared nowhere); ViewModel.MileageSave.cs routes this form there
        public async Task<ValidationResult> TryProcessMileageExpenses(System.Action<Action> dispatch, Invoice invoice, string nbOccurenceTxt, string workHomeDistance, string distanceTotal, Vehicle vehicleMileage, DateTime? dateTo, string distanceOccurence, decimal? autoComputedDistance,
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
            var mileageValidationResult = ValidateMileageSpecificFields(this,  name, invoice,  category, vehicleMileage, dateFrom, cityFrom, countryFrom, dateTo, cityTo, countryTo,  distanceTotal, nbOccurenceTxt, workHomeDistance,  distanceOccurence, project, description, category.IsExpenseReportMileageRefund(), tripStepsMobileHelper, out var distance, out var nbOccurence, out var workHomeDistanceNew, isMileageTripDifferentFromODMTrip);

            if (!mileageValidationResult.IsSuccess)
            {
                return mileageValidationResult;
            }

            var newExp = GetNewMileageExpensesFromMileageDetails(this, nbOccurence, distance, workHomeDistance, workHomeDistanceNew, dateFrom, countryFrom, cityFrom, mileageTripSteps, countryTo, cityTo, vehicleMileage, departureFavoriteType, arrivalFavoriteType, autoComputedDistance, toReimburse, mileageRate, mileageTableRateValue, mileageTableConstantValue, computeMileageEquation, usedRates, missionOrderDetails, sumValueAlreadyReimbursed, sumValueToReimburse, sumDistanceTraveled, mileageConfigSource, startDate, lastComputedDate, ikRateAssignmentId, electricalCarIncrease, mileageEquationDetails, rateType, bikeMobilityValue, bikeMobilityValueInCurrency);

            // A failure here stops the save before any invoice or expense is touched. Only success
            // continues, so the flag passed to GetWorkHomeDistance below is always true.
            var gningValueResult = await TryUpdateExtendedMissionWithGNNG(extendedMission, category , dateFrom, dateTo, countryTo);
            if (!gningValueResult.IsSuccess)
            {
                return gningValueResult;
            }

            // From here on, distance holds the (per-occurrence − work-home) × occurrences value
            // from validation, the same figure the MileageExpenses built above used.

            // The work-home distance is recomputed against the invoice country, replacing the
            // value returned by validation.
            workHomeDistanceNew = Helpers.MileageHelpers.GetWorkHomeDistance(invoice.Country, workHomeDistance, workHomeDistanceNew, gningValueResult.IsSuccess);

            // The validated distance already has the work-home distance taken off, the occurrences
            // applied and the credit conversion done, so the rate applies to it directly. For
            // example, rate 0.5 and distance 60 give 30. A missing rate counts as 0, so the amount
            // is then 0.
            var expensesInCurrency = mileageRate.GetValueOrDefault() * distance;
            // The bike mobility amount is per unit of distance, so it scales with the total. For
            // example, 0.1 × 40 takes 4 off the amount.
            if (bikeMobilityValueInCurrency != null) expensesInCurrency -= bikeMobilityValueInCurrency.Value * distance;
            var pastInvoice = invoice; pastInvoice.TotalOfPositiveTI = null; // reinitialize the totalOfPositiveTi of the invoice, because we have already saved it (so we can't be sure that it's not saved version of the total)
            var invoiceToSave = GetInvoiceToSave(pastInvoice, DateTimeHelpers.GetDateRangeFromDatesList(dateFrom, dateTo), countryTo.Code, false, true);
            if (invoiceToSave != null) invoice = invoiceToSave;

            // When the trip is not to be reimbursed, the expense is filed under the
            // business-travel category instead of the chosen one. Amount in currency and amount in
            // invoice currency are the same value. The vehicle currency wins over the typed
            // currency.
            var expense = GetNewExpenses(this, invoice, name, toReimburse ? category : GetBusinessTravelCategory(), DateTime.Now, dateFrom, expensesInCurrency, vehicleMileage?.Currency ?? mileageCurrencyStr, invoice.CurrencyCode, expensesInCurrency, GetExchangeRateToEuro(vehicleMileage?.Currency), valueBox, description, project != null ? project.Id : Guid.Empty, contacts, isBillable, false, newExp);

            // This must run before the project lookup below, which reads expense.Invoice.
            expense.InitializeExpenseWithInvoice(invoice);

            if (toReimburse)
            {
                // Trip steps are replaced from the helper only for reimbursed trips.
                // Non-reimbursed trips keep the steps built from mileageTripSteps.
                expense.Mileage.TripSteps = tripStepsMobileHelper?.GetTripStepsInGoogleMapsFormat();
            }

            // The assignable project is resolved only on creation. An update keeps whatever
            // project id the expense already has.
            if (expense != null && project != null && shouldUpdate == false)
            {
            	Guid projectId = GetAssignableProjectIdOrNullForProject(project.Id, expense.Invoice);
            	// An empty Guid from the lookup means the project cannot be assigned, so it is
            	// stored as null rather than Guid.Empty.
            	expense.Project_Id = projectId != Guid.Empty ? projectId : default(Guid?);
            }

            // A custom field failure returns before anything is written or marked New, so nothing
            // is saved.
            var toReturn = SetExpenseCustomFields(expense, customFieldsValuesDicToSave, customFieldValueProjectId, selectedCustomFieldValues);

            if (toReturn.IsSuccess == false)
            {
                return toReturn;
            }

            expense.AttachedFilesCount = attachedFilesCount.GetValueOrDefault();
            expense.SyncState = SyncState.New;

			// The project is recorded as favourite when one is set, otherwise the category.
			this.Preferences.SetAsFavourite(expense.Project_Id != null ? FavoriteType.Project : FavoriteType.Category, expense.Project_Id != null ? expense.Project_Id.Value.ToString() : expense.Business_Category_Id);

            if (shouldUpdate)
            {
                UpdateDBObject(expense, dispatch, activity);
                this.Device.QueueToast(name, this.Localization.GetLocalizedString("expense.edit.notification"), ToastState.Success, activity);

            }
            else
            {
                AddDBObject(expense, dispatch, activity);
                this.Device.QueueToast(name, this.Localization.GetLocalizedString("expense.create.notification"), ToastState.Success, activity);

            }

            return ValidationResult.Success();
        }
#endif

        public static ValidationResult ValidateMileageSpecificFields(IViewModel model, string name, Invoice invoice, Category mileageCategory, Vehicle vehicle,
            DateTime? departureDate,
            string departureCity, Country departureCountry,
            DateTime? arrivalDate,
            string arrivalCity, Country arrivalCountry,
            string totalDistanceStr, string occurencesNumberStr, string workHomeDistanceStr, string distancePerOccurenceStr, Project project, string description, bool isCredit, TripStepsMobileHelper tripStepsMobileHelper,
            out decimal distance, out int nbOccurence, out decimal workhomeDistanceOut, bool isMileageTripDifferentFromODMTrip = false)
        {
            distance = default(decimal);
            nbOccurence = 0;
            workhomeDistanceOut = default(decimal);
            decimal distancePerOccurence = 0;
            var title = "exception.mileage.errorTitle";
            // Hidden fields are gathered over all assignable categories, valid or not. Mandatory
            // checks use this set.
            var hiddenFields = model.GetHiddenFieldsForAllCategories(model.GetAssignableCategories(invoice));
            if (model.IsFieldMandatory("InvoiceTitle", hiddenFields, mileageCategory, arrivalCountry) && string.IsNullOrEmpty(name))
            {
                return new ValidationResult(ValidationResultState.Failure, title, "exception.mileage.nameRequired", true, "choice.ok");
            }

            // A null or empty name skips the length limit. The required-name check above decides
            // whether that is allowed.
            if (!string.IsNullOrEmpty(name) && name.Length > 256)
            {
                return new ValidationResult(ValidationResultState.Failure, title, "exception.mileage.name", true, "choice.ok");
            }

            if (vehicle == null)
            {
                return new ValidationResult(ValidationResultState.Failure, title, "exception.mileage.vehicule", true, "choice.ok");
            }

            // Rejected vehicles block saving only when vehicle workflow is on.
            if (model.HasWorkflowByVehicles() && vehicle.State == VehicleState.Rejected)
            {
                return new ValidationResult(ValidationResultState.Failure, title, "exception.mileage.vehicule.vehicleNotValid", true, "choice.ok");
            }

            // Both dates are required. The arrival date must not be DateTime.MinValue, and
            // departure may equal arrival but not follow it.
            if (arrivalDate == null || departureDate == null || arrivalDate.Value.Date == DateTime.MinValue.Date || departureDate.Value.Date > arrivalDate.Value.Date)
            {
                return new ValidationResult(ValidationResultState.Failure, title, "exception.mileage.date", true, "choice.ok");
            }

            if (Model.DB.MileageMobileHelpers.IsMileageOlderThan2Years(departureDate))
            {
                return new ValidationResult(ValidationResultState.Failure, title, model.Localization.GetLocalizedString("exception.mileage.old.save", model.GetLastYear()), true, "choice.ok");
            }

            // The total only has to parse here. Its sign and zero value are not checked.
            if (!model.TryParseDecimal(totalDistanceStr, out distance))
            {
                return new ValidationResult(ValidationResultState.Failure, title, "exception.mileage.value", true, "choice.ok");
            }

            // Zero or negative occurrence counts are rejected, as is text that does not parse.
            if (!(model.TryParseInt(occurencesNumberStr, out nbOccurence) && nbOccurence > 0))
            {
                return new ValidationResult(ValidationResultState.Failure, title, "exception.mileage.nbOccurence", true, "choice.ok");
            }

            // Work-home distance is checked only when the company setting enables it. Otherwise
            // workhomeDistanceOut stays 0, and nothing is deducted below.
            if (SettingsHelpers.HasMileageHomeDistance(model.CompanySettings))
            {
                // A mandatory field fails only on null. An empty string falls through to the parse
                // check below and fails there instead.
                if (model.FieldState(mileageCategory, arrivalCountry, "MileageWorkHomeDistance", null) == FieldStateEnum.Mandatory && workHomeDistanceStr == null)
                {
                    return new ValidationResult(ValidationResultState.Failure, title, "exception.mileage.workHomeDistanceRequired", true, "choice.ok");
                }

            	if (!model.TryParseDecimal(workHomeDistanceStr, out workhomeDistanceOut) || workhomeDistanceOut < 0)
                {
                    return new ValidationResult(ValidationResultState.Failure, title, "exception.mileage.workHomeDistance", true, "choice.ok");
                }
            }
            
            // This runs whatever the work-home setting is. Zero per-occurrence distance is
            // refused, and a negative value is not.
            if (!model.TryParseDecimal(distancePerOccurenceStr, out distancePerOccurence) || distancePerOccurence == 0)
            {
                return new ValidationResult(ValidationResultState.Failure, title, "exception.mileage.distanceOccurence", true, "choice.ok");
            }

			// The project date check applies only when projects are shown and some are eligible
			// for these dates.
			if (model.ShouldDisplayProjectToUser(invoice) && model.HasEligibleProjects(invoice, mileageCategory.IsMileage(), false, new DateTime?[] { departureDate, arrivalDate }) && IsSelectedDateNotEligible(project, new DateTime?[] { departureDate, arrivalDate }))
			{
				return new ValidationResult(ValidationResultState.Failure, title, "exception.invoice.projectDate", true, "choice.ok");
			}
	        
            if (model.IsFieldMandatory("InvoiceDescription", hiddenFields, mileageCategory, arrivalCountry) && string.IsNullOrEmpty(description))
            {
                return new ValidationResult(ValidationResultState.Failure, title, "exception.mileage.descriptionRequired", true, "choice.ok");
            }
            
            // tripStepsMobileHelper is dereferenced here, so it must not be null. A null result
            // from it counts as valid.
            var validationTripSteps = tripStepsMobileHelper.ValidateTripStepsForMileage(title);

            if (validationTripSteps != null && !validationTripSteps.IsSuccess)
            {
                return validationTripSteps;
            }

            // This warning returns before the credit conversion and the distance product run. A
            // caller that goes on after the confirmation receives distance as the parsed total,
            // and workhomeDistanceOut unconverted.
            if (isMileageTripDifferentFromODMTrip)
            {
                return new ValidationResult(ValidationResultState.Warning, title, "missionOrder.tripChanged.popup", true, "generic.confirm");
            }
            workhomeDistanceOut = GetDecimalCreditValueIfNeeded(isCredit, workhomeDistanceOut);
            distancePerOccurence = GetDecimalCreditValueIfNeeded(isCredit, distancePerOccurence);
            // Worked example: 25 per occurrence, 5 work-home and 3 occurrences give (25 − 5) × 3 =
            // 60 before any credit conversion. The out parameter distance is overwritten here, so
            // the parsed total only survives on the early returns above.
            distance = GetDecimalCreditValueIfNeeded(isCredit, (distancePerOccurence - workhomeDistanceOut) * nbOccurence);

            return new ValidationResult(ValidationResultState.Success, title, true);
        }

        public static MileageExpenses GetNewMileageExpensesFromMileageDetails(IViewModel model, int occurencesNumber, decimal totalDistance, string workHomeDistanceStr, decimal workHomeDistance,
           DateTime? departureDate, Country departureCountry, string departureCity, List<PerdiemOrMileageTripStep> mileageTripSteps,
           Country arrivalCountry, string arrivalCity, Vehicle vehicle, FavoriteTypeEnum? departureFavoriteType, FavoriteTypeEnum? arrivalFavoriteType, decimal? autoComputedDistance,
           bool? toReimburse, decimal? mileageRate, decimal? mileageTableRateValue, decimal? mileageTableConstantValue, string computeMileageEquation,
           List<decimal> usedRates, MissionOrderDetails missionOrderDetails, decimal? sumValueAlreadyReimbursed, decimal? sumValueToReimburse, decimal? sumDistanceTraveled, MileageConfigSourceEnum? mileageConfigSource, DateTime? startDate, DateTime? lastComputedDate, Guid? ikRateAssignmentId,
           int? electricalCarIncrease, MileageEquationDetails mileageEquationDetails,
           RateType? rateType, decimal? bikeMobilityValue, decimal? bikeMobilityValueInCurrency)
        {
            var newExp = new MileageExpenses
            {
                Occurence = occurencesNumber,
                Distance = model.GetDistanceInKilometers(totalDistance),
                MilesDistance = model.GetDistanceInMiles(totalDistance),
                TripSteps = MileageMobileHelpers.TripStepsInGoogleMapsFormat(mileageTripSteps),
            };

            // This rewrites the user's configuration settings as a side effect of building the
            // expense, even if the save later fails.
            model.User.UserConfigurationSettings = Bratera.Helpers.MileageHelpers.SetUserWorkHomeDistanceConfigurationSettings(workHomeDistanceStr, model.User.UserConfigurationSettings);
             
            // A work-home distance of exactly 0 is stored as null in both units rather than 0.
            newExp.WorkHomeDistance = workHomeDistance == default(decimal) ? default(decimal?) : model.GetDistanceInKilometers(workHomeDistance);
            newExp.MilesWorkHomeDistance = workHomeDistance == default(decimal) ? default(decimal?) : model.GetDistanceInMiles(workHomeDistance);
            newExp.DistanceAlreadyTravelled = sumDistanceTraveled;
            newExp.StartPeriod = departureDate;
            newExp.DepartureCity = departureCity;
            newExp.DepartCountry = departureCountry.Code;
            // When trip steps exist, the first and last step addresses define the departure and
            // arrival. Otherwise they are built as "city, country name". The departure and arrival
            // countries must not be null.
            newExp.DepartureFullAddress = !newExp.TripSteps.IsNullOrEmpty() ? newExp.TripSteps[0].FullAddress : (departureCity + ", " + departureCountry.Name);
            newExp.ArrivalFullAddress = !newExp.TripSteps.IsNullOrEmpty() ? newExp.TripSteps[newExp.TripSteps.Count - 1].FullAddress : (arrivalCity + ", " + arrivalCountry.Name);
            // A missing electric increase is stored as 0.
            newExp.ElectricCarIncrease = electricalCarIncrease != null ? electricalCarIncrease.Value : 0;
            newExp.DepartureFavoriteType = departureFavoriteType;
            newExp.ArrivalFavoriteType = arrivalFavoriteType;
            newExp.AutoComputedDistance = autoComputedDistance;
            newExp.ToReimburse = toReimburse;
            newExp.VehicleName = vehicle?.Name;
            newExp.VehicleAdministrativePower = vehicle?.AdministrativePower;
            newExp.CurrentYearKmsOutsideBratera = vehicle?.CreationYearKm;
            newExp.PreviousYearKmsOutsideBratera = vehicle?.LastYearDistanceKm;
            newExp.MileageTableRateValue = mileageTableRateValue;
            newExp.MileageTableConstantValue = mileageTableConstantValue;
            newExp.ComputeMileageEquation = computeMileageEquation;
            newExp.UsedRates = usedRates;
            newExp.SumValueAlreadyReimbursed = sumValueAlreadyReimbursed;
            newExp.SumValueToReimburse = sumValueToReimburse;
            newExp.Rate = mileageRate;
            newExp.MileageConfigSource = mileageConfigSource;
            newExp.StartDate = startDate;
            newExp.LastComputedDate = lastComputedDate;
            newExp.IkRateAssignmentId = ikRateAssignmentId;
            newExp.MileageEquationDetails = mileageEquationDetails;
            newExp.RateType = rateType;
            newExp.MissionOrderDetails = missionOrderDetails;
            newExp.BikeMobilityValue = bikeMobilityValue;
            newExp.BikeMobilityValueInCurrency = bikeMobilityValueInCurrency;
            return newExp;
        }

        public Task<ValidationResult> TryAddOrUpdateMission(System.Action<Action> dispatch, Mission mission, string name, string description, string budget, bool shouldUpdate, object activityForToast = null)
        {
            var title = "exception.mission.errorTitle";
            decimal budgetDecimal = 0;
            bool IsAttachedFilesMandatoryForMission = Current.GetAttachedFilesFieldStateByElementType(ElementType.Mission) == FieldStateEnum.Mandatory;

            // The mission's attachment count is brought in line with MissionAttachedFilesCount
            // before validation, with null becoming 0. The mandatory-attachment check below
            // therefore sees the current count.
            if (mission.AttachedFilesCount != MissionAttachedFilesCount)
            {
                mission.AttachedFilesCount = MissionAttachedFilesCount.GetValueOrDefault();
            }
            
            // The limit of 50 applies to the trimmed name, and the trimmed form is what gets
            // saved.
            if (string.IsNullOrWhiteSpace(name) || name.Trim().Length > 50)
            {
                return Task.FromResult(new ValidationResult(ValidationResultState.Failure, title, "exception.mission.errorName", true, "choice.ok"));
            }

            // An empty budget is allowed and later stored as null. A non-empty budget must parse
            // and be zero or more.
            if (!string.IsNullOrEmpty(budget) && (!TryParseDecimal(budget, out budgetDecimal) || budgetDecimal < 0))
            {
                return Task.FromResult(new ValidationResult(ValidationResultState.Failure, title, "exception.mission.errorBudget", true, "choice.ok"));
            }

            // A null description is accepted, and there is no trimming before the 2000 limit.
            if (description != null && description.Length > 2000)
            {
                return Task.FromResult(new ValidationResult(ValidationResultState.Failure, title, "exception.mission.errorDesc", true, "choice.ok"));
            }
            
            if (mission.AttachedFilesCount == 0 && IsAttachedFilesMandatoryForMission)
            {
                return Task.FromResult(new ValidationResult(ValidationResultState.Failure, title, "missionOrder.attachedFiles.empty", true, "choice.ok"));
            }

            mission.Name = name.Trim();
            mission.Description = description;
            // budgetDecimal is only meaningful when budget was non-empty. An empty budget becomes
            // null, never 0.
            mission.Budget = !string.IsNullOrEmpty(budget) ? budgetDecimal : default(decimal?);
            // The mission is marked New on both create and update so it is picked up for sync.
            mission.SyncState = SyncState.New;
            if (shouldUpdate)
            {
                UpdateDBObject(mission, dispatch);
                this.Device.QueueToast(this.Localization.GetLocalizedString("mission.edit.notification"), "", ToastState.Success, activityForToast);
            }
            else
            {
                AddDBObject(mission, dispatch);
                this.Device.QueueToast(this.Localization.GetLocalizedString("mission.create.notification"), "", ToastState.Success, activityForToast);
            }

            return Task.FromResult(ValidationResult.Success());
        }

        /// <summary>
        /// Returns null when the contact is valid, and a failure result otherwise. role and phone
        /// are accepted without checks.
        /// </summary>
        public ValidationResult TryValidateContact(bool isExternal, string firstName, string lastName, string role, string mail, string phone)
        {
            const string title = "exception.contact.errorTitle";
            if (string.IsNullOrWhiteSpace(firstName))
            {
                return new ValidationResult(ValidationResultState.Failure, title, "exception.contact.errorFirstName", true, "choice.ok");
            }

            if (string.IsNullOrWhiteSpace(lastName))
            {
                return new ValidationResult(ValidationResultState.Failure, title, "exception.contact.errorLastName", true, "choice.ok");
            }

            // Email is optional, and only a non-blank value has to be well-formed.
            if (!string.IsNullOrWhiteSpace(mail) && !mail.IsValidEmail())
            {
                return new ValidationResult(ValidationResultState.Failure, title, "addContact.form.exceptionEmail", true, "choice.ok");
            }

            return null;
        }

        /// <summary>
        /// Only external contacts need a company, and only the company name is required. Null means
        /// valid.
        /// </summary>
        public ValidationResult TryValidateCompanyContact(bool isExternal, string companyName, string companyAddress, string companyCity, string companyZipCode, string companyPhone, string companyWebSite)
        {
            const string title = "exception.contact.errorTitle";
            if (!isExternal)
            {
                return null;
            }

            if (string.IsNullOrEmpty(companyName))
            {
                return new ValidationResult(ValidationResultState.Failure, title, "exception.contact.errorCompany", true, "choice.ok");
            }

            return null;
        }

        public ValidationResult IsValidContact(string firstName, string lastName, string role, string mail, string phone, string companyName, string companyAddress, string companyCity, string companyZipCode, string companyPhone, string companyWebSite, bool isExternal)
        {
            // The person's fields are checked first. The company is checked only when they pass,
            // so at most one error comes back.
            return TryValidateContact(isExternal, firstName, lastName, role, mail, phone) ?? TryValidateCompanyContact(isExternal, companyName, companyAddress, companyCity, companyZipCode, companyPhone, companyWebSite);
        }

        public async Task<ValidationResult> TryAddOrUpdateContactOnline(Contact contact, ContactCompany contactCompany, string firstName, string lastName, string role, string mail, string phone, string companyName, string companyAddress, string companyCity, string companyZipCode, string companyPhone, string companyWebSite, bool isExternal, bool isShared,
            Dictionary<Guid, string> customFieldsValuesToSaveDic)
        {
            ContactCompany newContactCompany = null;
            if (isExternal)
            {
                // An external contact reuses the given company or starts a new one. Internal
                // contacts carry a null company.
                newContactCompany = contactCompany ?? new ContactCompany();
            }

            var contactWithContactCompany = new ContactWithContactCompany(newContactCompany);
            if (contact != null)
            {
                contactWithContactCompany.Id = contact.Id;
            }

            var errorValidationResult = IsValidContact(firstName, lastName, role, mail, phone, companyName, companyAddress, companyCity, companyZipCode, companyPhone, companyWebSite, isExternal);
            if (errorValidationResult != null && !errorValidationResult.IsSuccess)
            {
                return errorValidationResult;
            }

            // Custom fields are validated and set only when both the company definitions and the
            // submitted values are non-empty.
            if (!CustomFields.IsNullOrEmpty() && !customFieldsValuesToSaveDic.IsNullOrEmpty())
            {
                var validationResult = CustomFieldFieldValidation(customFieldsValuesToSaveDic);
                if (!validationResult.IsSuccess)
                {
                    return validationResult;
                }
                contactWithContactCompany.SetCustomFields(customFieldsValuesToSaveDic);
            }

            contactWithContactCompany.FirstName = firstName;
            contactWithContactCompany.LastName = lastName;
            contactWithContactCompany.Role = role;
            contactWithContactCompany.Mail = mail;
            contactWithContactCompany.PhoneNumbersStr = phone;
            contactWithContactCompany.IsShared = isShared;
            contactWithContactCompany.IsCoworker = !isExternal;

            // The local contact is updated alongside the online payload, so the in-memory object
            // matches what is sent.
            if (contact != null)
            {
                contact.FirstName = firstName;
                contact.LastName = lastName;
                contact.Role = role;
                contact.Mail = mail;
                contact.PhoneNumbersStr = phone;
                contact.IsShared = isShared;
                contact.IsCoworker = !isExternal;
            }

            if (isExternal)
            {
                contactWithContactCompany.ContactCompany.Name = companyName;
                contactWithContactCompany.ContactCompany.Address = companyAddress;
                contactWithContactCompany.ContactCompany.City = companyCity;
                contactWithContactCompany.ContactCompany.ZipCode = companyZipCode;
                contactWithContactCompany.ContactCompany.PhoneNumbersStr = companyPhone;
                contactWithContactCompany.ContactCompany.WebSite = companyWebSite;
                // newContactCompany is non-null here because it is always assigned when
                // isExternal.
                contactWithContactCompany.ContactCompany_Id = newContactCompany.Id;

                if (contact != null)
                {
                    contact.ContactCompany_Id = newContactCompany.Id;
                }
            }

            var result = await this.AddOrUpdateContactOnline(contactWithContactCompany);
            // The server's message is passed through as is. The title is always empty.
            return new ValidationResult(result.IsSuccess ? ValidationResultState.Success : ValidationResultState.Failure, string.Empty, result.UserMessage, true, "choice.ok");
        }

        public ValidationResult TryAddOrUpdateContact(System.Action<Action> dispatch, Contact contact, ContactCompany contactCompany, 
            string firstName, string lastName, string role, string mail, string phone, 
            string companyName, string companyAddress, string companyCity, string companyZipCode, string companyPhone, string companyWebSite, 
            bool isShared, bool isExternal, bool shouldUpdateContact, bool shouldUpdateContactCompany,
            Dictionary<Guid, string> customFieldsValuesToSaveDic, 
            object activityForToast = null)
        {
            var errorValidationResult = IsValidContact(firstName, lastName, role, mail, phone, companyName, companyAddress, companyCity, companyZipCode, companyPhone, companyWebSite, isExternal);
            if (errorValidationResult != null && !errorValidationResult.IsSuccess)
            {
                return errorValidationResult;
            }

		    if (!CustomFields.IsNullOrEmpty() && !customFieldsValuesToSaveDic.IsNullOrEmpty())
            {
                var validationResult = CustomFieldFieldValidation(customFieldsValuesToSaveDic);
                if (!validationResult.IsSuccess)
                {
                    return validationResult;
                }

                // contact must not be null on this path.
                contact.SetCustomFields(customFieldsValuesToSaveDic);
            }

            contact.FirstName = firstName;
            contact.LastName = lastName;
            contact.Role = role;
            contact.Mail = mail;
            contact.PhoneNumbersStr = phone;
            contact.IsShared = isShared;
            contact.IsCoworker = !isExternal;
            // Marking the contact and company New queues them for sync whether they are created or
            // updated.
            contact.SyncState = SyncState.New;
            if (contact.User_Id.IsNullOrEmpty())
            {
                contact.User_Id = this.User.Id;
            }

            if (isExternal)
            {
                // contactCompany must not be null for external contacts. Its id links the contact
                // before either is saved.
                contact.ContactCompany_Id = contactCompany.Id;
                contactCompany.Name = companyName;
                contactCompany.Address = companyAddress;
                contactCompany.City = companyCity;
                contactCompany.ZipCode = companyZipCode;
                contactCompany.PhoneNumbersStr = companyPhone;
                contactCompany.WebSite = companyWebSite;
                contactCompany.SyncState = SyncState.New;
            }
            else
            {
                // Switching a contact to internal drops its company link, but the company record
                // itself is left untouched.
                contact.ContactCompany_Id = null;
            }

            if (shouldUpdateContact)
            {
                UpdateDBObject(contact, dispatch);
            }
            else
            {
                // Only new contacts are checked for duplicates. A duplicate returns before the
                // company is saved.
                if (!this.IsContactDuplicated(contact))
                    AddDBObject(contact, dispatch);
                else
                    return new ValidationResult(ValidationResultState.Failure, Localization.GetLocalizedString("coworker.notadded.message"), true);

            }

            if (isExternal)
            {
                // ContactCompany_Id was set from contactCompany.Id above, so .Value is set on this
                // path.
                var foundContactCompany = this.GetCompanyContact(contact.ContactCompany_Id.Value);

                if (shouldUpdateContactCompany)
                {
                    // A missing saved company during an update, or an existing one during a
                    // create, is reported as an event. The write goes ahead either way.
                    if (foundContactCompany == null)
                    {
                        ReportContactProblemsAsEvent("External contact with no saved company Contact", contact, contactCompany, shouldUpdateContact, true);
                    }
                    this.UpdateDBObject(contactCompany, dispatch);
                }
                else
                {
                    if (foundContactCompany != null)
                    {
                        ReportContactProblemsAsEvent("Company Contact already exist, we should not have add on it", contact, contactCompany, shouldUpdateContact,false);
                    }
                    this.AddDBObject(contactCompany, dispatch);
                }
            }

            if (shouldUpdateContact)
                return new ValidationResult(ValidationResultState.Success, this.Localization.GetLocalizedString("contact.update.notification"), true);
            else
                return new ValidationResult(ValidationResultState.Success, this.Localization.GetLocalizedString("contact.create.notification"), true);
        }

        /// <summary>
        /// Serializes both records into an event payload for diagnosis. The ShouldUpdateContact
        /// value is the negation of the isNewContact argument.
        /// </summary>
        private void ReportContactProblemsAsEvent(string eventName, Contact contact, ContactCompany contactCompany, bool isNewContact, bool shouldUpdateCompanyContact)
        {
            var payload = new Dictionary<string, string>
            {
                { "Contact: ", JsonConvert.SerializeObject(contact) },
                { "CompanyContact: ", JsonConvert.SerializeObject(contactCompany) },
                { "ShouldUpdateContactCompany: ", shouldUpdateCompanyContact.ToString()  },
                { "ShouldUpdateContact: ", (!isNewContact).ToString() }
            };
            Device.AppCenterTrackEvent(eventName, payload);
        }
        /// <summary>
        /// Fields are checked on every update, and on creation for any category that is not per
        /// diem.
        /// </summary>
        public bool ShouldCheckFieldForPerdiem(bool shouldUpdate, Category category)
        {
            return shouldUpdate || category.IsPerDiem() == false;
        }
    }
}
