/*
 * Holds the app's shared view model state and wraps many web service calls. The state includes
 * cached lists of invoices, missions, projects, cards and company settings, plus static values
 * that carry identifiers and counts between screens. Most methods read the token from User and
 * pass it to Service along with a role, so User must be set before they run. That role comes from
 * a parameter, from IsVirtualCardManagerViewContext, or is fixed to Employee. Some calls also keep
 * their result: the virtual cards to validate, the budgets and the marketing banner setting. The
 * two static helpers at the end decide whether a drop-down value may be offered in a given form.
 */
using Acr.UserDialogs;

using Bratera.Device;
using Bratera.Foundations.Globalization;
using Bratera.Service.Client;
using Bratera.Service.Common;

using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Helpers.Interfaces;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Mobile.ViewModels;
using NoteDeFraisPortable.Model.Card;
using NoteDeFraisPortable.Model.Payment;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.WebContracts;
using NoteDeFraisPortable.WebService;
using NoteDeFraisPortable.WebService.Card;
using NoteDeFraisPortable.WebService.Vehicles;
using NoteDeFraisPortable.WebService.WebAuthenticator;

using Newtonsoft.Json;

using Sentry;
using Sentry.Protocol;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

using PropertyChangedEventHandler = System.ComponentModel.PropertyChangedEventHandler;

using Xamarin.Essentials;
using NoteDeFraisPortable.Model.FieldSettings;
using Bratera.Service;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        public static IViewModel Current
        {
            // Resolves the accessor from appContainer on every read instead of caching it, and
            // gives null when appContainer is null or no accessor or view model comes back.
            get { return appContainer?.Resolve<IViewModelAccessor>()?.ViewModel; }
        }

        public BrateraCard BrateraCard { get; set; }
        /// <summary>
        /// Raised by NotifyVisibleBoundsChanged, with this instance as sender and the bounds passed
        /// to it.
        /// </summary>
        public event EventHandler<Bounds> OnVisibleBoundsChanged;

        public static IBrateraNavigation NavigationService { get; set; }

        public static string VersionName { get; set; }

        public static bool? IsArrivalCountryFromXamlForms { get; set; }
        public static bool? IsSetArrivalCityFromXamlForms { get; set; }

        /// <summary>
        /// Static, like the other ForNavigation and AttachedFilesCount values, so one value is
        /// shared by every ViewModel instance and stays until something overwrites it.
        /// </summary>
        public static Guid? InvoiceIdForNavigation { get; set; }

        public static Guid? MissionIdForNavigation { get; set; }

        public static Guid? EmployeeBudgetIdForNavigation { get; set; }

        public static Guid? EmployeeTransactionIdForNavigation { get; set; }

        public static Guid? MissionOrderIdForNavigation { get; set; }

        public static int? InvoiceAttachedFilesCount { get; set; }

        public static int? VehicleAttachedFilesCount { get; set; }

        public static int? MissionAttachedFilesCount { get; set; }

        public bool IsViewModelInitialized { get; set; }

        public bool ShouldSyncAfterViewModelInitialization { get; set; }

        public LocalizationManager Localization { get; set; }

        public static List<ExtendedVehicleType> VehicleTypes { get; set; }

        public static string ShortcutAction { get; set; }

        public bool IsVirtualCardManagerViewContext { get; set; }

        public CompanyThemeHandler CompanyThemeHandler { get; set; }

        public CountriesManager CountryManager { get; set; }

        /// <summary>
        /// Set only inside this class; the token, user id and company id used by the service calls
        /// below come from here, as does the company's field settings string.
        /// </summary>
        public LoginResult User { get; private set; }

        public Dictionary<Guid, string> UserDefaultCfvs { get; set; }

        private DateTime? LastSuccessfulLogin { get; set; }

        public IDevice Device { get; set; }

        public List<ExtendedInvoice> ExtendedInvoices { get; private set; }

        public List<ExtendedMission> ExtendedMissions { get; private set; }

        public List<ExtendedInvoice> ExtendedMissionOrders { get; private set; }

        public List<Category> Categories { get; private set; }

        public List<PaymentInstrument> PaymentInstruments { get; private set; }

        public List<Project> Projects { get; private set; }

        public Dictionary<Guid, Project> ProjectsById { get; private set; }

        public List<UserProject> UserProjects { get; private set; }

        #region Virtual Card Projects

        public List<IWithId> VirtualCardProjects { get; set; }

        public List<IWithId> MissionOrderProjects { get; set; }

        #endregion
        public List<Rule> Rules { get; private set; }
        public List<Rule> VirtualCardRules { get; private set; }

        public List<Contact> Contacts { get; private set; }

        public List<ExtendedDelegatedUser> DelegatedAccesses { get; set; }

        public List<ContactCompany> ContactCompanies { get; private set; }

        public List<CustomField> CustomFields { get; private set; }

        public List<CustomFieldValue> CustomFieldsValues { get; private set; }

        public List<Language> Languages { get; private set; }

        public List<Country> Countries { get; private set; }

        public List<MealDetails> MealDetailsFullList { get; private set; }

        public List<MealDetails> MealDetailsSimpleList { get; private set; }

        public List<MealTimeHelper> MealTimeList { get; private set; }

        public List<ExtendedVehicle> ExtendedVehicles { get; private set; }

        public List<Bratera.Service.Common.Model.Mileages.MileagesConfiguration> MileageConfig { get; private set; }

        public List<PerDiemConfiguration> PerDiemConfig { get; private set; }

        public VirtualPaymentConfig VirtualPaymentConfig { get; private set; }

        public List<IPerdiemConfiguration> UserPerdiemConfig { get; private set; }
        public Dictionary<string, string> CompanySettings { get; private set; }

        public CompanyFieldConfigurations CompanyFieldConfigurations
        {
            get
            {
                // Parsed from the company's JSON string on every read, so each access returns a
                // new object and repeats the parsing; null when User, its Company or the string is
                // missing or only whitespace, and malformed JSON makes JsonConvert throw.
                if (!string.IsNullOrWhiteSpace(User?.Company?.FieldsConfigurationsStr))
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<CompanyFieldConfigurations>(User.Company.FieldsConfigurationsStr);
                return null;
            }
        }

        public List<FieldsPositionsType> FieldsPositions { get; private set; }

        public List<Tag> Tags { get; private set; }

        public List<TagAssignment> TagAssignments { get; private set; }

        public List<Transaction> Transactions { get; private set; }

        public List<InvoiceTransaction> InvoiceTransactions { get; private set; }

        public List<Absence> Absences { get; private set; }

        public List<VehicleAssignment> VehicleAssignments { get; private set; }

        public List<ExtendedVirtualCard> ExtendedVirtualCards { get; private set; }

        /// <summary>
        /// Filled by ListVirtualCardsToValidate.
        /// </summary>
        public List<ExtendedVirtualCard> VirtualCardToValidate { get; private set; }

        public List<ExtendedVirtualCard> Budgets { get; private set; }
        public Guid? CompanyDefaultMileageConfigIkRatesId { get; private set; }
        public int CountSyncChangesSentUp { get; private set; }

        public event NotifyModelChangedEventHandler ModelChanged;

        public IBrateraBaseClient Service { get; private set; }

        public IWebAuthenticator WebAuthenticator { get; private set; }

        public IPerdiemHelpers perdiemHelpers { get; private set; }

        /// <summary>
        /// Returns true only when the backend reports exactly one active user for the token. Having
        /// no network or getting a BrateraClientException both give false, so false does not
        /// always mean "several users".
        /// </summary>
        public async Task<bool> HasOneActiveUser(string userToken)
        {
            try
            {
                // Connectivity is checked first so no request is made offline; exceptions other
                // than BrateraClientException are not caught and reach the caller.
                if (this.Device.GetIsNetworkConnectionAvailable(this.Device.ApplicationContext))
                {
                    int activeUsersCount = await this.Service.GetActiveUsersCount(userToken);
                    // Example: a count of 0 and a count of 2 both give false.
                    return activeUsersCount == 1;
                }

                return false;
            }
            catch (BrateraClientException exception)
            {
                return false;
            }
        }

        public static Uri GetSSOUriForMobile(string customServiceUrl)
        {

            // The "saml" segment is appended with no separator added, so the final path depends on
            // how the base returned for customServiceUrl ends.
            return new Uri(BrateraClient.GetApiDefaultUrlForSSO(customServiceUrl) + "saml");
        }

        public void OpenBIReportInBrowser()
        {
            string serviceUrl = this.Service.BaseUrl;
            // The last default API URL, when there is one, takes precedence over the service's own
            // BaseUrl; an empty list makes LastOrDefault give null and BaseUrl is kept.
            string serviceDefaultUrl = BrateraClient.GetApiDefaultUrl().LastOrDefault();
            if (serviceDefaultUrl != null)
                serviceUrl = serviceDefaultUrl;
            // Only the portal path is URL-encoded, turning '/' and '#' into escapes so the
            // fragment stays inside the path parameter instead of cutting off the query; the user
            // token is inserted as is.
            Uri uri = new System.Uri(serviceUrl + "redirect/web/" + "?userToken=" + User.UserToken + "&path=" + WebUtility.UrlEncode("/Portal/#/Admin/BIReports"));
            NavigationService.NavigateToBrowser(uri, false);
        }

        public void NotifyVisibleBoundsChanged(Bounds bounds)
        {
            // The null check covers the case of no subscribers, where invoking the event would
            // throw.
            if (OnVisibleBoundsChanged != null)
                OnVisibleBoundsChanged(this, bounds);
        }

        private async Task<UpdateVehicleStateResponse> SubmitVehicle(Vehicle vehicle)
        {
            // Only the Id and the Submit operation are sent, not the other fields of the vehicle,
            // and the request runs with the Employee role.
            UpdateVehicleStateInput vehicleInput = new UpdateVehicleStateInput
            {
                Id = vehicle.Id,
                Operation = OperationType.Submit
            };
            var updateResponse = await this.Service.UpdateVehicleState(this.User.UserToken, vehicleInput, UserFunction.Employee);
            return updateResponse;
        }

        public async Task<UpdateVehicleStateResponse> CreateOrUpdateAndSubmitVehicle(Vehicle vehicle)
        {
            // Unlike SubmitVehicle, the whole vehicle object goes to a single service call, with
            // no role argument.
            var updateResponse = await this.Service.CreateOrUpdateAndSubmitVehicle(this.User.UserToken, vehicle);
            return updateResponse;
        }

        public static int? VirtualCardAttachedFilesCount
        {
            get { return virtualCardAttachedFilesCount; }
            set
            {
                // Comparing int? values treats two nulls as equal, so listeners hear of real
                // changes only, e.g. 2 to 3 or null to 0, but not 3 assigned again.
                if (virtualCardAttachedFilesCount != value)
                {
                    virtualCardAttachedFilesCount = value;
                    OnAttachedFilesCountChanged(PropertyVirtualCardAttachedFilesCount);
                }
            }
        }

        /// <summary>
        /// Called when attached files count is changed
        /// </summary>
        private static void OnAttachedFilesCountChanged(string propertyName)
        {
            // A static method has no instance to pass, so a Type object stands as the sender;
            // listeners can tell the property apart only by the name in the event args.
            AttachedFilesCountChanged(typeof(object), new PropertyChangedEventArgs(propertyName));
        }

        public async Task<ListAndPagesCountResponse<ExtendedVirtualCard>> ListVirtualCardsToValidate()
        {
            // Always uses the Manager role and the logged-in user's company, with the filter
            // limited to cards awaiting validation.
            var result = await this.Service.ListCompanyVirtualCardsWithPaging(this.User.UserToken, this.User.Company_Id, UserFunction.Manager, virtualCardsFilters: new BudgetFilters(bringOnlyVirtualCardsToValidate: true));
            this.VirtualCardToValidate = result?.List;
            return result;
        }

        public async Task<ListAndPagesCountResponse<ExtendedVirtualCard>> ListBudgets(bool isManagerContext)
        {
            // Example: isManagerContext true sends the Manager role with HolderNameDesc; false
            // sends the Employee role with TotalBalanceDesc.
            BudgetsSortBy sortBy = isManagerContext
                ? BudgetsSortBy.HolderNameDesc
                : BudgetsSortBy.TotalBalanceDesc;

            var result = await this.Service.GetBudgets(
                this.User.UserToken,
                isManagerContext ? UserFunction.Manager : UserFunction.Employee,
                sortBy: sortBy);
            // Holds the list from whichever context ran last, and a null response sets it to null
            // instead of keeping the previous list.
            this.Budgets = result?.List;
            return result;
        }
        public async Task<BaseResponse> LinkBudgetToCard(BudgetCardLink budgetCardLink)
        {
            var result = await this.Service.LinkBudgetToCard(this.User.UserToken, budgetCardLink);
            return result;
        }

        public async Task UpdateMissionOrderState(Invoice missionOrder, OperationType? operationType, bool isMissionOrderManagerViewContext = false, Action onSuccess = null, Action<string, string> onFail = null)
        {
            // onSuccess runs on success; otherwise onFail gets the response's user message first
            // and its details second, and either callback may be omitted.
            BaseResponse response = await UpdateMissionOrderStatus(missionOrder, operationType, isMissionOrderManagerViewContext);
            if (response.IsSuccess)
                onSuccess?.Invoke();
            else
                onFail?.Invoke(response.UserMessage, response.Details);
        }

        private async Task<BaseResponse> UpdateMissionOrderStatus(Invoice missionOrder, OperationType? operationType, bool isMissionOrderManagerViewContext)
        {
            // isMissionOrderManagerViewContext chooses between the Manager and Employee roles.
            var response = await this.Service.AddOrUpdateMissionOrder(this.User.UserToken, isMissionOrderManagerViewContext ? UserFunction.Manager : UserFunction.Employee, missionOrder, operationType);
            return response;
        }

        /// <summary>
        /// This is async void, so callers cannot await it, and exceptions do not reach them.
        /// onSuccess runs only when the response reports success, while the loading mask is still
        /// shown.
        /// </summary>
        public async void UpdateVirtualCardState(Guid virtualCardId, OperationType operationType, string message = null, Action onSuccess = null)
        {
            // The mask is disposed when the using block ends, which is after the request and after
            // onSuccess returns.
            using (UserDialogs.Instance.Loading(this.Localization.GetLocalizedString("global.progress.loading"), maskType: MaskType.Black))
            {
                // Passing message before operationType selects the Task-returning overload below
                // rather than this method again.
                var response = await UpdateVirtualCardState(virtualCardId, message, operationType);
                // A null response counts as failure, so no callback runs.
                if (response?.IsSuccess == true)
                    onSuccess?.Invoke();
            }
        }

        public async Task<UpdateVirtualCardStateResponse> UpdateVirtualCardState(Guid virtualCardId, string message, OperationType operationType)
        {
            UpdateCardStateInput updateCardStateInput = new UpdateCardStateInput();
            updateCardStateInput.Id = virtualCardId;
            updateCardStateInput.Operation = operationType;
            updateCardStateInput.Message = message;
            // The role follows IsVirtualCardManagerViewContext, so that flag must be set before
            // this call. The card type is always Alvonor here.
            var response = await this.Service.UpdateVirtualCardState(this.User.UserToken, updateCardStateInput, IsVirtualCardManagerViewContext ? UserFunction.Manager : UserFunction.Employee, null, CardType.Alvonor);
            // The middle part of the event name comes from GetPaymentElementForAppCenter; tracking
            // runs after the request whatever its result, unless the call threw.
            string eventName = "Update" + GetPaymentElementForAppCenter() + "State";
            TrackPaymentOperationsEvents(eventName, virtualCardId, operationType.ToString(CultureInfo.InvariantCulture));
            return response;
        }

        public async Task<BaseResponse<ExtendedVirtualCard>> UpdateBudget(BudgetAddOrUpdateInput virtualCardUpdateInput)
        {
            // Uses the Update operation with the role taken from IsVirtualCardManagerViewContext,
            // whereas RequestBudget uses Add and always Employee.
            var response = await this.Service.AddOrUpdateBudget(this.User.UserToken, virtualCardUpdateInput, AddOrUpdateOrDeleteOperationType.Update, IsVirtualCardManagerViewContext ? UserFunction.Manager : UserFunction.Employee);
            return response;
        }

        public async Task<BaseResponse<ExtendedVirtualCard>> GetBudgetById(Guid budgetId)
        {
            // Same role rule as UpdateBudget, so the flag must match the screen that asks for the
            // budget.
            var response = await this.Service.GetBudgetById(this.User.UserToken, IsVirtualCardManagerViewContext ? UserFunction.Manager : UserFunction.Employee, budgetId);
            return response;
        }

        public async Task<BaseResponse<BrateraCard>> GetBrateraCard(bool shouldRefreshCard = false)
        {
            // Fetched for the logged-in user's id; the card is returned only and not stored into
            // BrateraCard.
            var brateraCard = await this.Service.GetBrateraCardByUserId(this.User.UserToken, UserFunction.Employee, this.User.Id, shouldRefreshCard: shouldRefreshCard);
            return brateraCard;
        }

        public async Task<BaseResponse<BudgetsInfo>> GetBudgetsInfo()
        {
            return await this.Service.GetBudgetsInfo(this.User.UserToken);
        }

        public async Task<BaseResponse<string>> GetBrateraCardUrl()
        {
            return await this.Service.GetBrateraCardUrl(this.User.UserToken, this.User.Id, UserFunction.Employee);
        }

        public async Task<BaseResponse<string>> GetVirtualCardSensitiveData()
        {
            // The device platform goes with the token, as it does for the physical card data and
            // for ResumePhysicalCard.
            return await this.Service.GetVirtualCardSensitiveData(this.User.UserToken, devicePlatform: Device.Platform);
        }

        public async Task<BaseResponse<string>> GetPhysicalCardSensitiveData()
        {
            return await this.Service.GetPhysicalCardSensitiveData(this.User.UserToken, devicePlatform: Device.Platform);
        }

        public async Task<BaseResponse<string>> SuspendPhysicalCard(Guid brateraCardId)
        {
            // Unlike ResumePhysicalCard, no device platform is sent here.
            return await this.Service.SuspendPhysicalCard(this.User.UserToken, UserFunction.Employee, brateraCardId);
        }

        public async Task<BaseResponse<string>> ResumePhysicalCard(Guid brateraCardId)
        {
            return await this.Service.ResumePhysicalCard(this.User.UserToken, UserFunction.Employee, brateraCardId, devicePlatform: Device.Platform);
        }

        public async Task<BaseResponse<ExtendedVirtualCard>> RequestBudget(BudgetAddOrUpdateInput budgetAddOrUpdateInput)
        {
            // Adds a new budget, always as Employee, regardless of
            // IsVirtualCardManagerViewContext.
            var response = await this.Service.AddOrUpdateBudget(this.User.UserToken, budgetAddOrUpdateInput, AddOrUpdateOrDeleteOperationType.Add, UserFunction.Employee);
            return response;
        }

        public async Task<ListAndPagesCountResponse<ExtendedBooking>> GetBookingsList(BookingFilters bookingFilters)
        {
            return await this.Service.GetBookingsList(this.User.UserToken, bookingFilters);
        }

        public async Task<BaseResponse<string>> ActivateBrateraPhysicalCard(string cardIdentifier)
        {
            return await this.Service.ActivatePhysicalCard(this.User.UserToken, cardIdentifier);
        }

        public async Task<BaseResponse> TranslateInvoice(Guid invoiceId)
        {
            return await this.Service.TranslateInvoice(this.User.UserToken, invoiceId.ToString());
        }

        public async Task<CountResponse> CountProjects(Guid ownerId)
        {
            return await this.Service.CountProjects(this.User.UserToken, ownerId);
        }

        public async Task FetchAndStoreActiveMobileMarketingBanner()
        {
            // The same key is used for storing and for clearing, so a later read sees either the
            // newest banner or nothing.
            string bannerSettingKey = "mobileMarketingBanner";
            try
            {
                var response = await this.Service.FetchActiveMobileMarketingBanner(this.User.UserToken);

                // A banner is stored only when the call succeeds and returns one; in every other
                // case the setting is set to null, so an earlier banner is not kept.
                if (response != null && response.IsSuccess && response.ResultItem != null)
                {
                    var serializedBanner = response.ResultItem.ToSerializedString();
                    this.Device.SetSetting(bannerSettingKey, serializedBanner);
                }
                else
                {
                    // If no banner is returned, let's delete the banner forcibly
                    this.Device.SetSetting(bannerSettingKey, null);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the fetch, including one caused by a missing User, is
                // reported and clears the stored banner instead of reaching the caller.
                AppCenterReportException(ex);
                this.Device.SetSetting(bannerSettingKey, null);
            }

        }

        public static bool GetDropDownValueUseType(DropDownUseType? dropDownValueUseType, bool? isMileage, bool? isPerdiem, CustomFieldContext? customFieldContext = null)
        {
            // For the six contexts listed, only the matching flag decides and a null use type
            // gives false; any other context, including null, falls through to the invoice rules
            // below.
            switch (customFieldContext)
            {
                case CustomFieldContext.VirtualCard:
                    return dropDownValueUseType?.HasFlag(DropDownUseType.VirtualCard) ?? false;
                case CustomFieldContext.MissionOrder:
                    return dropDownValueUseType?.HasFlag(DropDownUseType.MissionOrder) ?? false;
                case CustomFieldContext.InternalContactForm:
                    return dropDownValueUseType?.HasFlag(DropDownUseType.InternalContact) ?? false;
                case CustomFieldContext.ExternalContactForm:
                    return dropDownValueUseType?.HasFlag(DropDownUseType.ExternalContact) ?? false;
                case CustomFieldContext.PersonalVehicleForm:
                    return dropDownValueUseType?.HasFlag(DropDownUseType.PersonalVehicle) ?? false;
                case CustomFieldContext.ProfessionalVehicleForm:
                    return dropDownValueUseType?.HasFlag(DropDownUseType.ProfessionalVehicle) ?? false;
            }

            // Outside those six contexts, a value with no use type is offered everywhere.
            if (!dropDownValueUseType.HasValue)
                return true;

            bool isInvoiceUseType = dropDownValueUseType.Value.HasFlag(DropDownUseType.Invoice);
            // A per diem request is checked before isMileage and only against the Perdiem flag;
            // the Invoice flag is not consulted in this case.
            if (isPerdiem == true)
                return dropDownValueUseType.Value.HasFlag(DropDownUseType.Perdiem);

            if (isMileage.HasValue)
            {
                // Example: isMileage true accepts a value with Invoice or MileageOnly, while false
                // accepts one with Invoice or InvoiceOnly.
                if (isMileage.Value)
                    return isInvoiceUseType || dropDownValueUseType.Value.HasFlag(DropDownUseType.MileageOnly);
                return isInvoiceUseType || dropDownValueUseType.Value.HasFlag(DropDownUseType.InvoiceOnly);
            }

            // With neither per diem nor mileage given, the Invoice flag or any flag that
            // IsElligibleDropDownUseType accepts is enough.
            return isInvoiceUseType || IsElligibleDropDownUseType(dropDownValueUseType);
        }

        /// <summary>
        /// A null use type gives false here, unlike GetDropDownValueUseType, where it gives true
        /// outside the six contexts. Only MileageOnly, InvoiceOnly, InternalContact and
        /// ExternalContact count; Perdiem, Invoice, VirtualCard, MissionOrder and the vehicle flags
        /// do not.
        /// </summary>
        public static bool IsElligibleDropDownUseType(DropDownUseType? dropDownValueUseType)
        {
            if (!dropDownValueUseType.HasValue)
                return false;

            DropDownUseType useType = dropDownValueUseType.Value;
            return useType.HasFlag(DropDownUseType.MileageOnly)
                || useType.HasFlag(DropDownUseType.InvoiceOnly)
                || useType.HasFlag(DropDownUseType.InternalContact)
                || useType.HasFlag(DropDownUseType.ExternalContact);
        }
    }
}
