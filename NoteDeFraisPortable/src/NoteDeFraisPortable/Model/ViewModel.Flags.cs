/*
 * Answers feature, permission and display questions for the partial view model by reading company,
 * validator and user configuration settings, the signed-in User, the Bratera card and device
 * settings. It also uploads image streams and downloads files. Most members are short predicates
 * that build on one another: the virtual-card checks chain UserHasVirtualCards into
 * BrateraCardType and UserHasBrateraCards, and the per-diem checks chain UserHasPerdiem into the
 * country-specific ones. Upload outcomes, including offline state and exceptions, come back as
 * ValidationResult values instead of being thrown. Many members dereference User directly, so they
 * expect a logged-in user.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Net;
using System.IO;
using System.ComponentModel;

using Newtonsoft.Json;

using Bratera.Device;
using Bratera.Foundations.Globalization;
using Bratera.Service.Client;
using Bratera.Service.Common;
using NoteDeFraisPortable.Archiving;
using NoteDeFraisPortable.WebService;
using static Bratera.Helpers.SettingsHelpers;
using NoteDeFraisPortable.Storage;
using Bratera.Foundations.ImageToolKit;
using System.Net.Http;
using NoteDeFraisPortable.Model.Payment;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.PerDiem;
using Bratera.Foundations.DotNetExtensions;
using Xamarin.Forms;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        #region Properties

		/// <summary>
		/// Returns a Failure result when offline without contacting the service. Otherwise it
		/// records a tracking event, passes every parameter on to Service.AddImage and wraps the
		/// string form of that call's result in a Success result. Any exception also becomes a
		/// Failure that carries the exception message, so callers only ever inspect the result
		/// state.
		/// </summary>
		private async Task<ValidationResult> UploadStreamToServer(object context, Guid imageId, Stream imageStream, bool doOcr, GpsData gpsData, string fileType, PhotoSource? photoSource, Guid? missionId, InvoiceSource invoiceSource, bool isMultiPagesInvoice = false, string softwareVersionName = null, bool? doSplit = null, string imageName = null)
		{
			try
			{
				if (!this.IsOnline())
				{
					return new ValidationResult(ValidationResultState.Failure, null, true);
				}
				// The tracking properties are built before the stream check, so a null stream
				// gives a null StreamLength entry here rather than an exception.
				AppCenterTrackEvent("UploadStreamToServer", new Dictionary<string, string>
				{
					{ "DoOcr", doOcr.ToString() },
					{ "GpsDataNonNull", (gpsData != null).ToString() },
					{ "InvoiceId", imageId.ToString() },
					{ "FileType", fileType },
					{ "StreamLength", imageStream?.Length.ToString() },
					{ "PhotoSource", photoSource?.ToString() }
				}, null);
				// A null or empty stream is only reported; execution still goes on to AddImage
				// with it.
				if (imageStream == null || imageStream.Length == 0)
				{
					AppCenterReportException(null, new Dictionary<string, string>
					{
						{ "Message", "Null or Empty Image Stream while calling Service.AddImage()" },
						{ "InvoiceId", imageId.ToString() },
						{ "FileType", fileType },
						{ "PhotoSource", photoSource?.ToString() }
					}, false, false);
				}
				var result = await Service.AddImage(User.UserToken, imageId, imageStream, context, gpsData, doOcr, false, fileType: fileType, imageName: imageName, missionId: missionId, invoiceSource: invoiceSource, photoSource: photoSource, isMultiPagesInvoice: isMultiPagesInvoice, softwareVersionName: softwareVersionName, doSplit: doSplit);
				return new ValidationResult(ValidationResultState.Success, result.ToString(), true);
			}
			catch (Exception e)
			{
				// Unauthorized client errors are kept out of the error report. Every other
				// exception, including ones that are not client exceptions, is reported before the
				// Failure result is returned.
				if (!(e is BrateraClientException exp && exp.StatusCode == HttpStatusCode.Unauthorized))
				{
					ReportBrateraExceptionAsErrorIfNeeded(e);
				}
				return new ValidationResult(ValidationResultState.Failure, e.Message, true);
			}
		}
		/// <summary>
		/// Sends a GET to the URL and streams the response body into SaveFileToDestination under
		/// fileName. The client, request, response and stream stay open until the save completes
		/// because it runs inside all four using blocks. A malformed or null url throws from the
		/// Uri constructor before any request is made.
		/// </summary>
		public async Task DownloadAndSaveFile(string url, string fileName)
		{
			Uri uri = new Uri(url);
            using (HttpClient client = new HttpClient())
			using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, uri))
			using (HttpResponseMessage res = await client.SendAsync(req))
			using (Stream stream = await res.Content.ReadAsStreamAsync())
			{
				await SaveFileToDestination(fileName, stream, "ExportFormat", false);
			}
        }

        /// <summary>
        /// The company setting is checked first, so DoesInvoicesHasTranscations only runs when
        /// deleting invoices with transactions is forbidden.
        /// </summary>
        public bool CannotDeleteInvoicesWithTransactions<T>(IList<T> invoices) where T : Invoice =>
            (CompanySettings.CanNotDeleteInvoiceWithTransactions() && DoesInvoicesHasTranscations(invoices));

        /// <summary>
        /// With a currency, editing is allowed only when the company permits it and the currency
        /// symbol differs from the user's local currency. The comparison ignores case, so a symbol
        /// that matches apart from case gives false. Without a currency, only the company
        /// permission decides.
        /// </summary>
        public bool CanUpdateValueInCurrency(Currency selectedCurrency)
        {
            if (selectedCurrency != null) return User.CompanyConfigurationSettings.CanUpdateValueInCurrency() &&
                    !selectedCurrency.Symbol.Equals(User.GetLocalCurrency(), StringComparison.OrdinalIgnoreCase);
            else return User.CompanyConfigurationSettings.CanUpdateValueInCurrency();
        }

        /// <summary>
        /// Tri-state billable mode is on whenever BillableFlagMandatoryFor returns any value,
        /// whichever user function that value names.
        /// </summary>
        public bool IsTriStateBillableFlagActive()
        {
            return User.CompanyConfigurationSettings.BillableFlagMandatoryFor().HasValue;
        }
        public bool IsBillableFlagMandoryForEmployee()
        {
            // A null setting compares unequal to Employee, so this is false whenever tri-state
            // mode is off.
            UserFunction? userFunction = User.CompanyConfigurationSettings.BillableFlagMandatoryFor();

            return userFunction == UserFunction.Employee;
        }

        public bool HasCreditInvoices() => User.CompanyConfigurationSettings.HasCreditInvoices();

        public bool HasCreditMileages() => User.CompanyConfigurationSettings.HasCreditMileage();

        public bool NoFileShareFromWebToMobile() => CompanySettings.HasSetting("NoFileShareFromWebToMobile");

        /// <summary>
        /// Only the two internal 10-year and 11-year destinations count as Bratera legal archiving.
        /// Any other destination, or empty company settings, gives false.
        /// </summary>
        public bool HasBrateraLegalArchiving(string countryCode)
        {
            if (!CompanySettings.IsNullOrEmpty())
            {
                var destination = CompanySettings.GetLegalStorageDestinationConfig(countryCode);

                return destination == LegalStorageDestination.BrateraInternal10Years ||
                       destination == LegalStorageDestination.BrateraInternal11Years;
            }

            return false;
        }

        public bool UserHasPerdiem()
        {
            // Both the company per-diem setting and an active latest per-diem configuration are
            // required; the configuration returned through out is discarded here.
            return CompanySettings.HasPerDiem() && perdiemHelpers.IsActiveLastPerdiemConfig(GetPerDiemConfig(), out var perdiemConfig);
        }

        public bool UserHasPerdiemInCountry(string countryCode)
        {
            // The country matches when it is the user's local country, compared ignoring case, or
            // when it equals User.PerdiemCountry exactly, where case matters.
            return UserHasPerdiem() && (IsUserLocalCountry(new List<string> { countryCode }) || string.Equals(User.PerdiemCountry, countryCode));
        }

        public bool UserHasGermanPerdiem() => UserHasPerdiemInCountry(CountryCode.DE.ToString());

        public bool UserHasIEGPerdiem()
        {
            // The active check runs first so that perdiemConfig is filled. Because of
            // short-circuiting, its PerdiemType is only read once both the country check and the
            // active check have passed.
            var hasActivePerdiemConfig = perdiemHelpers.IsActiveLastPerdiemConfig(GetPerDiemConfig(), out var perdiemConfig);

            return UserHasPerdiemInCountry(CountryCode.FR.ToString()) && hasActivePerdiemConfig && (perdiemConfig.PerdiemType == PerDiemType.IEG);
        }

        public bool IsReviewer()
        {
            // Being flagged as a reviewer counts only while the company workflow type is
            // WithReviewer.
            return User.CompanyConfigurationSettings.GetWorkflowType() == WorkflowTypeEnum.WithReviewer && User.GetIsReviewer();
        }

        /// <summary>
        /// A professional instrument defaults to not reimbursed and a personal one to reimbursed.
        /// With no instrument or another account type, the user's default applies only when the
        /// company has reimbursable enabled; otherwise the default is true.
        /// </summary>
        public bool DefaultIsToReimburse(PaymentInstrument paymentInstrument)
        {
            if (paymentInstrument?.AccountType == PaymentInstrumentAccountType.Professional)
            {
                return false;
            }
            else if (paymentInstrument?.AccountType == PaymentInstrumentAccountType.Personal)
            {
                return true;
            }
            else
            {
                return User.CompanyConfigurationSettings.HasReimbursable() ? User.UserConfigurationSettings.GetReimbursableDefaultValue() : true;
            }
        }

        public string GetDefaultPersonalPaymentInstrumentId()
        {
            return User.UserConfigurationSettings.GetDefaultPersonalPaymentInstrumentId();
        }

        public string GetDefaultProfessionalPaymentInstrumentId()
        {
            return User.UserConfigurationSettings.GetDefaultProfessionalPaymentInstrumentId();
        }

        public bool AutoCropSavedUserSetting()
        {
            return User.UserConfigurationSettings.GetAutoCropUserValue();
        }

        public bool HasWorkflowByVehicles()
        {
            return CompanySettings.HasWorkflowByVehicles();
        }

        public bool AttachedFileIsMandatoryForVehicule()
        {
            return CompanySettings.IsVehicleRegistrationCertificateMandatory();
        }

        public bool CompanyHasVirtualCards()
        {
            return User.CompanyConfigurationSettings.HasVirtualCards();
        }

        public FieldStateEnum GetAttachedFilesFieldState(ElementType elementType)
        {
            return CompanySettings.GetAttachedFilesFieldStateByElementType(elementType);
        }

        public FieldStateEnum GetDepartureFieldState()
        {
            return CompanySettings.GetDepartureFieldState();
        }

        public MissionOrderCompanyPolicyConfig GetMissionOrderCompanyPolicy()
        {
            return CompanySettings.GetMissionOrderCompanyPolicy();
        }

        public bool HasSyncMileageStepsWithODM()
        {
            return CompanySettings.HasSyncMileageStepsWithODM();
        }

        public bool ShouldCheckMissionOrderSyncValidity()
        {
            // The check applies only when mileage steps sync with ODM and the departure field is
            // in any state other than hidden.
            return HasSyncMileageStepsWithODM() && GetDepartureFieldState() != FieldStateEnum.hidden;
        }

        public bool HasOCRCustomFields()
        {
            return User.CompanyConfigurationSettings.HasOCRCustomFields();
        }

        public bool HasWarningOnCIFNIF()
        {
            return User.CompanyConfigurationSettings.HasWarningOnCIFNIF();
        }

        public bool UserCanSeeVirtualCardsMenu()
        {
            if (User == null) return false; // not logged in

            // The Bratera card type also requires the card's combined status to be Enabled. Any
            // other card type, including null, falls through to the plain virtual-card check.
            if (BrateraCardType() == CardType.Swan) return UserHasBrateraCards() && BrateraCard?.CombinedStatus == BrateraCardStatus.Enabled;

            return UserHasVirtualCards();
        }

        /// <summary>
        /// Needs both the company setting and the user's own setting. User is tested first, so
        /// nothing is read when logged out.
        /// </summary>
        public bool UserHasVirtualCards() => User != null && CompanyHasVirtualCards() && User.UserConfigurationSettings.HasVirtualCards();
        public bool UserHasBrateraCards() => User != null && UserHasVirtualCards() && BrateraCardType() == CardType.Swan;

        /// <summary>
        /// Counts as active: an enabled card, an automatically suspended card, or a card waiting on
        /// identity verification or a user-binding error. Every case also requires
        /// UserHasBrateraCards.
        /// </summary>
        public bool UserHasActiveBrateraCard()
        {
            return UserHasBrateraCards() && (BrateraCard?.CombinedStatus == BrateraCardStatus.Enabled ||
                IsBrateraCardAutoSuspended() || CardIsWaitingForResolveConflict());
        }

        public bool IsBrateraCardAutoSuspended()
        {
            // A suspended card whose GetIsActive is true does not count here. The ?. makes a
            // missing card give false without calling GetIsActive.
            return BrateraCard?.CombinedStatus == BrateraCardStatus.Suspended &&
                !BrateraCard.GetIsActive();
        }

        public bool CardIsWaitingForResolveConflict()
        {
            return BrateraCard?.CombinedStatus == BrateraCardStatus.WaitingForIdentityVerification ||
                BrateraCard?.CombinedStatus == BrateraCardStatus.BindingUserError;
        }

        public CardType? BrateraCardType()
        {
            // Returning here keeps TryGetValue from running on a missing settings object.
            if (User?.UserConfigurationSettings == null)
                return null;
            // An explicit UserCardType setting wins; an unparsable value gives null rather than
            // falling back to Alvonor.
            User.UserConfigurationSettings.TryGetValue("UserCardType", out string userCardType);

            if (userCardType != null)
            {
                // Enum.TryParse here is case-sensitive and also accepts numeric strings. A value
                // such as "2" therefore parses even when no member has that value.
                if (Enum.TryParse(userCardType, out CardType cardType))
                    return cardType;
                return null;
            }
            else if (UserHasVirtualCards())
            {
                return CardType.Alvonor;
            }
            return null;
        }

        /// <summary>
        /// Produces a tracking label. The company's VirtualCardType chooses between "Budget" and
        /// "VirtualCard", and a missing user or company gives the text "Null".
        /// </summary>
        public string GetPaymentElementForAppCenter()
        {
            if (User?.Company == null)
            {
                return "Null";
            }
            return User.Company.VirtualCardType == CardType.Swan ? "Budget" : "VirtualCard";
        }

        public CardType? getCardTypeFromPaymentConfig(VirtualPaymentConfig virtualPaymentConfigs)
        {
            // Without company virtual cards the result is null, whatever the config holds.
            if (CompanyHasVirtualCards())
            {
                // A Alvonor or Amex company config means the card type comes from the config;
                // otherwise a company with virtual cards is taken to use Swan.
                if (virtualPaymentConfigs?.AlvonorCompanyConfig != null || virtualPaymentConfigs?.AmexCompanyConfig != null)
                {
                    return virtualPaymentConfigs.CardType;
                }
                return CardType.Swan;
            }
            return null;
        }

        /// <summary>
        /// Relies on the instance's VirtualPaymentConfig and the company virtual-card setting, not
        /// on the user's UserCardType setting that BrateraCardType reads.
        /// </summary>
        public bool CompanyHasBrateraCards()
        {
            return getCardTypeFromPaymentConfig(VirtualPaymentConfig) == CardType.Swan;
        }
        /// <summary>
        /// Either manager delegation mode or a manager, validator or reviewer role is enough.
        /// </summary>
        public bool CanManageVirtualCardOrMissionOrderRequests()
            => IsManagerDelegationMode() || IsManagerOrValidatorOrReviewer();

        public bool IsAmexVirtualCardType() => User.Company.VirtualCardType == CardType.Amex;

        public bool HasSynchroniseODMAndInvoiceSharedCFs()
        {
            return CompanySettings.HasSetting("SynchroniseODMAndInvoiceSharedCFs");
        }

        public bool IsProjectOrDropdownAlwaysMandatory()
        {
            return CompanySettings.HasSetting("ProjectOrDropdownAlwaysMandatory");
        }

        public bool IsProjectAlwaysMandatory()
        {
            // The project-only rule takes effect only when the broader project-or-dropdown setting
            // is also present.
            return IsProjectOrDropdownAlwaysMandatory() && CompanySettings.HasSetting("ProjectAlwaysMandatory");
        }

        public FieldStateEnum GetAttachedFilesFieldStateByElementType(ElementType elementType)
        {
            return CompanySettings.GetAttachedFilesFieldStateByElementType(elementType);
        }

        #endregion

        #region Bratera Token

        /// <summary>
        /// Expired when there is no recorded login or no user. With a duration set, the token
        /// expires once login time plus that many seconds is no longer after UtcNow; for example, a
        /// login at 10:00:00 with 3600 seconds is expired from 11:00:00 on. With no duration, it
        /// never counts as expired. LastSuccessfulLogin is compared against UTC.
        /// </summary>
        public bool IsTokenExpired
        {
            get
            {
                if (!LastSuccessfulLogin.HasValue || User == null)
                    return true;

                return User.UserTokenDurationSeconds.HasValue &&
                       !(LastSuccessfulLogin.Value.AddSeconds((double)User.UserTokenDurationSeconds.Value) > DateTime.UtcNow);
            }
        }
        #endregion

        /// <summary>
        /// A missing or empty setting counts as enabled. Any value other than "true", compared
        /// ignoring case under the current culture, disables it.
        /// </summary>
        public bool ShouldDisplayDefaultvalueByOCR()
        {
            CompanySettings.TryGetValue("ShouldDisplayDefaultValueByOCR", out var s);

            return String.IsNullOrEmpty(s) || s.Equals("true", StringComparison.CurrentCultureIgnoreCase);
        }

        public bool CanUseNewApp()
        {
            return User.CompanyConfigurationSettings.CanUseNewApp();
        }

        /// <summary>
        /// An absent MealDetailsVersion2 makes this and IsTimeOnlyMealsDetails true at the same
        /// time. A set value selects at most one of the two.
        /// </summary>
        public bool IsFullFRMealDetails()
        {
            CompanySettings.TryGetValue("MealDetailsVersion2", out var s);

            return String.IsNullOrEmpty(s) || s.Equals("fullFR", StringComparison.CurrentCultureIgnoreCase);
        }

        public bool IsTimeOnlyMealsDetails()
        {
            CompanySettings.TryGetValue("MealDetailsVersion2", out var s);

            return String.IsNullOrEmpty(s) || s.Equals("timeOnlyMealsDetails", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Same default as the OCR flag: an absent setting lets managers export, and only "true"
        /// keeps it on once the setting is set.
        /// </summary>
        public bool CanManagerExportToAccountant()
        {
            CompanySettings.TryGetValue("ManagerCanExportToAccountant", out var s);

            return String.IsNullOrEmpty(s) || s.Equals("true", StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// With no project value and tri-state mode active, the result stays null, meaning
        /// undecided. A project value passes through unchanged. Otherwise the result is false; for
        /// example, null input with tri-state mode off gives false.
        /// </summary>
        public bool? IsBillableInvoiceOnProjectChanges(bool? isSelectedProjectBillable)
        {
            if (!isSelectedProjectBillable.HasValue && IsTriStateBillableFlagActive())
            {
                return null;
            }
            else if (isSelectedProjectBillable.HasValue)
            {
                return isSelectedProjectBillable.Value;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A new item starts undecided (null) in tri-state mode and false otherwise. An existing
        /// invoice keeps its stored value; a stored null stays null only in tri-state mode and
        /// otherwise becomes false, as a null invoice does.
        /// </summary>
        public bool? IsBillableInvoice(Invoice invoice, bool isNewItem)
        {
            bool hasTriStateBillableFlag = IsTriStateBillableFlagActive();

            if (isNewItem)
            {
                return hasTriStateBillableFlag ? (bool?)null : false;
            }
            else
            {
                if (invoice != null && invoice.IsBillable == null && hasTriStateBillableFlag)
                {
                    return null;
                }
                else if (invoice?.IsBillable is bool isBillableValue)
                {
                    return isBillableValue;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Text that does not parse gives null. A parsed amount is rounded for the currency symbol,
        /// and null is passed as the symbol when no currency is given.
        /// </summary>
        public decimal? GetTotalToReimburse(string totalToReimburseStr, Currency currency)
        {
            if (TryParseDecimal(totalToReimburseStr, out var totalToReimburse))
                return totalToReimburse.RoundForCurrency(currency?.Symbol);

            return null;
        }

        public bool IsCategoryMeal(Category category)
        {
            // Meal categories count only for companies whose country code is FR, ignoring case.
            // The static overload below leaves the country rule to CategoriesHelper.
            return category != null && category.IsMeal() && User.Company.CountryCode.Equals(CountryCode.FR.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsCategoryMeal(Category category, string country)
        {
            return CategoriesHelper.IsCategoryMeal(category, country);
        }

        public bool ShouldShowLegalStorageIconForInvoiceOrAttachedFile(SignatureInfo signatureInfo)
        {
            // The icon shows whenever the signature names a local country. Failing that, it shows
            // when the user's local country is ES and ES Bratera legal archiving is configured.
            return !string.IsNullOrEmpty(signatureInfo?.LocalCountry) ||
                (CountryCode.ES.ToString().Equals(User.GetLocalCountry(), StringComparison.OrdinalIgnoreCase) && HasBrateraLegalArchiving(CountryCode.ES.ToString()));
        }

        /// <summary>
        /// Item1 says whether to show the archiving icon, which needs an invoice with a photo and
        /// signature info that parses to an object. Item2, the legal-archived state, is computed
        /// only in that case and is false otherwise.
        /// </summary>
        public Tuple<bool, bool> HandleInvoiceLegalArchivingLockDisplay(Invoice invoice)
        {
            var showArchivingIcon = false;
            var isLegallyArchived = false;

            var signatureInfo = GetSignatureInfoObjectFromSignatureInfoStr(invoice?.SignatureInfoStr);

            showArchivingIcon = invoice != null && invoice.HasPhoto && signatureInfo != null;

            if (showArchivingIcon)
                isLegallyArchived = BrateraLegalStorageHelpers.InvoiceOrAttachedFileIsLegallyArchived(signatureInfo);
            return new Tuple<bool, bool>(showArchivingIcon, isLegallyArchived);
        }

        public bool ShouldShowLegalArchivingHelp(string photoSource)
        {
            // The device setting records whether the legal archiving details alert was already
            // seen; a blank value or "False" keeps the help showing.
            var alertSeenSetting = Device.GetSetting("LegalArchivigDetailsAlertSeen");

            // Requires a logged-in ES user with Bratera legal archiving and a photo source of
            // Photo or Import, matched ignoring case.
            return User != null && CountryCode.ES.ToString().Equals(User.GetLocalCountry(), StringComparison.OrdinalIgnoreCase) &&
                HasBrateraLegalArchiving(User.GetLocalCountry()) && !string.IsNullOrWhiteSpace(photoSource) &&
                (photoSource.Equals(PhotoSource.Photo.ToString(), StringComparison.OrdinalIgnoreCase) || photoSource.Equals(PhotoSource.Import.ToString(), StringComparison.OrdinalIgnoreCase)) &&
                (string.IsNullOrWhiteSpace(alertSeenSetting) || bool.FalseString.Equals(alertSeenSetting, StringComparison.OrdinalIgnoreCase) || string.IsNullOrWhiteSpace(alertSeenSetting));
        }

        public bool IsMultiStepsMileage(Invoice invoice)
        {
            var mileageSteps = invoice?.GetMileageExpenses()?.TripSteps;

            // More than two trip steps are required. For example, a start, one stop and an end
            // make three and qualify, while a plain two-point trip does not. The invoice category
            // must also equal the mileage category's Id.
            return !mileageSteps.IsNullOrEmpty() && mileageSteps.Count > 2 &&
                   invoice?.Category_Id is var categoryId && categoryId.HasValue && categoryId.Value == GetMileageCategory(invoice).Id;
        }

        public bool IsMileageCredit(Invoice invoice)
        {
            return invoice?.GetMileageExpenses() != null && invoice.GetIsCredit();
        }
        public bool IsNewItem<T>(Guid objectId) where T: class, new()
        {
            // An id counts as new when it is not empty, no stored element of type T has it, and
            // the in-memory attached-files map holds a non-null entry for T. The id itself is not
            // looked up in that entry.
            return objectId != Guid.Empty && GetElementById<T>(objectId) == null && NewElementAttachedFilesInMemory.ContainsKey(typeof(T)) && NewElementAttachedFilesInMemory[typeof(T)] != null;
        }

        public bool HasMultiCompany() => User != null && !User.UserCompanies.IsNullOrEmpty();

        /// <summary>
        /// A non-null HasDelegatedAccess value that Convert.ToBoolean cannot parse throws
        /// FormatException. Either that setting being true or a non-empty DelegatedAccesses list
        /// gives true.
        /// </summary>
        public bool HasDelegatedAccesses() => (Device.GetSetting("HasDelegatedAccess") != null && Convert.ToBoolean(Device.GetSetting("HasDelegatedAccess"))) ||
                                              !DelegatedAccesses.IsNullOrEmpty();

        /// <summary>
        /// The manager context reads validator settings; otherwise the company configuration
        /// decides.
        /// </summary>
        public bool HasMissionOrder(bool isManagerContext) => (isManagerContext ? User.ValidatorSettings : User.CompanyConfigurationSettings).HasMissionOrder();

        public bool HasBookings() => User.CompanyConfigurationSettings.HasBookings();

        public static bool IsInvoiceAttachedFile(Guid objectId, string objectType)
        {
            // Only this exact type name matches, compared ignoring case, and the id must not be
            // empty.
            return !string.IsNullOrWhiteSpace(objectType) && objectId != Guid.Empty &&
                objectType.Equals("NoteDeFraisPortable.Model.Invoice", StringComparison.OrdinalIgnoreCase);
        }

        public bool IsManagerOrValidatorOrReviewer() => User.IsManagerOrValidator || IsReviewer();

        public bool UserCanAddMileage() => User.HasMileageFeature;
        public bool UserCanDisplayGermanPerdiemDetails(Invoice invoice)
        {
            return UserHasGermanPerdiem() && CountryCode.DE.ToString().Equals(invoice?.ExtendedInvoice?.PerdiemCountry, StringComparison.OrdinalIgnoreCase);
        }

        public bool UserCanDisplayIEGPerdiemDetails(Invoice invoice)
        {
            return UserHasIEGPerdiem() && invoice?.ExtendedInvoice?.PerDiemType == PerDiemType.IEG;
        }

        public bool UserCanAddOrUpdatePerdiemFromMobile() => UserHasGermanPerdiem() || UserHasIEGPerdiem();

        /// <summary>
        /// A guest whose IsCoworker is null counts as internal. With a null list, Any yields null,
        /// the pattern fails and the result is false.
        /// </summary>
        public static bool HasContactByType(List<Guest> contacts, bool isInternal) => contacts?.Any(contact => (contact.IsCoworker ?? true) == isInternal) is bool result && result;

        /// <summary>
        /// A user may edit their own contacts when employees may add all types, or when the
        /// contact's kind matches the allowed type (coworker or external). None therefore blocks
        /// every edit, except for users with the Extra flag, who may always update.
        /// </summary>
        public bool CanUpdateContact(Contact contact) => !(!Current.User.Id.Equals(contact.User_Id) || // prevent user for editing or sharing other user's contacts,
            (GetAllowedContactTypeToAddByEmployee(CompanySettings) != AllowedContactTypeToAddByEmployee.All &&
                ((contact.IsCoworker && GetAllowedContactTypeToAddByEmployee(CompanySettings) != AllowedContactTypeToAddByEmployee.Coworker) ||
                    (!contact.IsCoworker && GetAllowedContactTypeToAddByEmployee(CompanySettings) != AllowedContactTypeToAddByEmployee.External)))) ||
            Current.User.UserType.HasFlag(UserType.Extra);

        public bool IsNotAllowedToAddOrUpdateContact() => GetAllowedContactTypeToAddByEmployee(CompanySettings) == AllowedContactTypeToAddByEmployee.None;

        public bool ShouldDisplayTransactionView() => !Transactions.IsNullOrEmpty();

        public bool ShouldDisplaySeeTranslatedInvoiceView(Invoice invoice) => invoice != null && !IsInvoiceNotReady(invoice) && invoice.HasPhoto && invoice.IsFromOcr;

        public bool HasAnyClosedMission() => ExtendedMissions.Any(p => p.State == MissionState.Closed);

        /// <summary>
        /// Each code is compared with the user's local country ignoring case; an empty list gives
        /// false.
        /// </summary>
        public bool IsUserLocalCountry(List<string> countryCodes) => countryCodes.Any(countryCode => countryCode.Equals(User.GetLocalCountry(), StringComparison.OrdinalIgnoreCase));

        public bool IsIxrirenClient() => OfferType.Ixriren.Equals(User.CompanyOfferType);
        /// <summary>
        /// The company mail is trimmed and its ending is compared ignoring case. A missing user or
        /// company, or a blank mail, gives false.
        /// </summary>
        public bool IsElrivioClient() => !string.IsNullOrWhiteSpace(User?.Company?.Mail) &&
                                      User.Company.Mail.Trim().EndsWith("@customer.example", StringComparison.OrdinalIgnoreCase);
    }
}
