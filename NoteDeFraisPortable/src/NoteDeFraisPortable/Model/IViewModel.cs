/*
 * Defines the one contract through which screens reach shared expense-tracking state and
 * operations: cached lists of invoices, missions, vehicles, projects, custom fields, rules and
 * cards, plus login, sync, currency conversion, local file and image queues, and user-facing
 * alerts. An interface carries no behaviour, so every result described by these signatures comes
 * from the implementing class, and the exposed collections, queues, semaphores and task slots are
 * state shared by every caller holding the same instance. Many operations take an Action<Action>
 * dispatcher and an untyped object for the calling screen, so callers hand over their context
 * without this contract fixing a concrete type. Several members are meant to be chained, with the
 * output type of one matching an input of another.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Bratera.Common;
using Bratera.Device;
using Bratera.Foundations.ExchangeRates;
using Bratera.Foundations.ExchangeRates.Models;
using Bratera.Foundations.Globalization;
using Bratera.Foundations.ImageToolKit;
using Bratera.Foundations.Serialization;
using Bratera.Mobile;
using Bratera.Service;
using Bratera.Service.Client;
using Bratera.Service.Common;
using Bratera.Service.Common.Abstractions;
using Bratera.Service.Common.Exceptions;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.Model.Mileages;
using Bratera.Service.Common.ModelExtensions;
using NoteDeFraisPortable.Archiving;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Helpers.Interfaces;
using NoteDeFraisPortable.Model.Card;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Model.Mileage;
using NoteDeFraisPortable.Model.Payment;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.Model.SocialSSO;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.WebService;
using NoteDeFraisPortable.WebService.Card;
using NoteDeFraisPortable.WebService.WebAuthenticator;
using Xamarin.Essentials;
using NoteDeFraisPortable.WebService.Vehicles;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Get-only list properties let callers change a list's contents but not replace the list.
    /// Properties with setters let a caller swap the whole object, and anyone still holding the old
    /// reference keeps seeing the old object.
    /// </summary>
    public interface IViewModel
    {
        List<Absence> Absences { get; }
        string AdId { get; set; }
        /// <summary>
        /// Each Guid key holds a HashSet, so two requests that are equal under the request type's
        /// own equality are stored once per key. The setter replaces the whole dictionary, and
        /// GetAttachedFilesUploadQueue and SetAttachedFileUploadQueue use this same dictionary
        /// type.
        /// </summary>
        Dictionary<Guid, HashSet<AttachedFileUploadRequest>> AttachedFilesUploadQueue { get; set; }
        /// <summary>
        /// The attached files still waiting in the upload queue.
        /// </summary>
        IEnumerable<AttachedFileUploadRequest> Attachments { get; }
        /// <summary>
        /// Takes exactly the same parameters as SetCustomFieldContentAfterProjectChanged. The
        /// dictionary maps a custom field id to its selected value, and shouldSetValue is a plain
        /// flag with no default, so callers must always pass it.
        /// </summary>
        void SetCustomFieldContentAfterValueChanged(IWithCustomFields elementWithCustomFields, Dictionary<Guid, CustomFieldValue> customFieldValues, bool shouldSetValue);
        void SetCustomFieldContentAfterProjectChanged(IWithCustomFields elementWithCustomFields, Dictionary<Guid, CustomFieldValue> customFieldValues, bool shouldSetValue);
        List<ExtendedVirtualCard> Budgets { get; }
        List<Category> Categories { get; }
        /// <summary>
        /// Nullable: null means there is no id, so callers check HasValue before reading Value,
        /// which would throw InvalidOperationException.
        /// </summary>
        Guid? CompanyDefaultMileageConfigIkRatesId { get; }
        /// <summary>
        /// Keys and values are both strings. Reading a missing key through the indexer throws
        /// KeyNotFoundException, so lookups for optional settings go through TryGetValue.
        /// </summary>
        Dictionary<string, string> CompanySettings { get; }
        CompanyThemeHandler CompanyThemeHandler { get; set; }
        List<ContactCompany> ContactCompanies { get; }
        List<Contact> Contacts { get; }
        List<Country> Countries { get; }
        CountriesManager CountryManager { get; set; }
        int CountSyncChangesSentUp { get; }
        List<ExtendedRule> CurrentInvoiceAffectedRules { get; set; }
        List<CustomField> CustomFields { get; }
        List<CustomFieldValue> CustomFieldsValues { get; }
        List<ExtendedDelegatedUser> DelegatedAccesses { get; set; }
        /// <summary>
        /// These three settable Task slots let one caller store an operation that is still running
        /// and another caller await it later. Awaiting a slot that is still null throws
        /// NullReferenceException, so readers check for null first.
        /// </summary>
        Task OnCustomFieldValueSelectedTask { get; set; }
        Task CheckMileageRulesTask { get; set; }
        Task ComputeMileageTask { get; set; }
        IDevice Device { get; set; }
        BrateraCard BrateraCard { get; set; }
        List<ExtendedInvoice> ExtendedInvoices { get; }
        List<ExtendedInvoice> ExtendedMissionOrders { get; }
        List<ExtendedMission> ExtendedMissions { get; }
        List<ExtendedVehicle> ExtendedVehicles { get; }
        List<ExtendedVirtualCard> ExtendedVirtualCards { get; }
        List<FieldsPositionsType> FieldsPositions { get; }
        string GoogleAdId { get; set; }
        string IDFA { get; set; }
        /// <summary>
        /// Exposed with a setter. Code that waits on it must release the same instance it acquired:
        /// if the property is replaced between WaitAsync and Release, the wrong semaphore is
        /// released and the first one stays held.
        /// </summary>
        SemaphoreSlim imageDownloadSemaphoreSlim { get; set; }
        List<InvoiceTransaction> InvoiceTransactions { get; }
        bool IsTokenExpired { get; }
        bool IsVehicleFormContext { get; set; }
        bool IsViewModelInitialized { get; set; }
        bool IsVirtualCardContext { get; set; }
        bool IsVirtualCardManagerViewContext { get; set; }
        List<Language> Languages { get; }
        LocalizationManager Localization { get; set; }
        List<MealDetails> MealDetailsFullList { get; }
        List<MealDetails> MealDetailsSimpleList { get; }
        List<MealTimeHelper> MealTimeList { get; }
        List<MileagesConfiguration> MileageConfig { get; }
        List<IWithId> MissionOrderProjects { get; set; }
        List<PaymentInstrument> PaymentInstruments { get; }
        List<PerDiemConfiguration> PerDiemConfig { get; }
        HashSet<string> PopularCurrenciesForUser { get; set; }
        List<Project> Projects { get; }
        /// <summary>
        /// Keyed by project id, beside the Projects list. Both are get-only, and nothing in their
        /// types ties them together, so a caller that changes one list directly does not change the
        /// other.
        /// </summary>
        Dictionary<Guid, Project> ProjectsById { get; }
        /// <summary>
        /// Both are delegate slots. Invoking one that is still null throws, so callers use
        /// ?.Invoke. The payment refresh returns a Task, so its completion can be awaited; the
        /// sliding-menu one returns nothing to wait on.
        /// </summary>
        Action RefreshSlidingMenu { get; set; }
        Func<Task> RefreshPaymentMenuItems { get; set; }
        List<Rule> Rules { get; }
        /// <summary>
        /// Each entry pairs a CancellationTokenSource with a flag. Tuple items are read-only, so
        /// changing the flag means replacing the whole entry in the list.
        /// </summary>
        List<Tuple<CancellationTokenSource, bool>> RulesCancellationTokens { get; set; }
        IBrateraBaseClient Service { get; }
        bool ShouldSyncAfterViewModelInitialization { get; set; }
        bool SimulateImageTimeout { get; set; }
        /// <summary>
        /// Same ownership rule as the image semaphore: the instance read before waiting is the one
        /// that must be released, even if the property is reassigned in between.
        /// </summary>
        SemaphoreSlim SyncSemaphoreSlim { get; set; }
        List<TagAssignment> TagAssignments { get; }
        List<Tag> Tags { get; }
        List<Transaction> Transactions { get; }
        /// <summary>
        /// Holds one request per Guid. Dictionary.Add throws ArgumentException on a duplicate key,
        /// while the indexer silently overwrites, so the choice decides what happens when an
        /// invoice is queued twice.
        /// </summary>
        Dictionary<Guid, ImageUploadRequest> UploadQueue { get; set; }
        LoginResult User { get; }
        /// <summary>
        /// Its Dictionary&lt;Guid, string&gt; type matches the custom field value maps taken by
        /// AreDictionariesDifferent and the TryAddOrUpdate methods, so it can be compared with or
        /// passed in place of those maps directly.
        /// </summary>
        Dictionary<Guid, string> UserDefaultCfvs { get; set; }
        List<IPerdiemConfiguration> UserPerdiemConfig { get; }
        List<UserProject> UserProjects { get; }
        List<VehicleAssignment> VehicleAssignments { get; }
        List<IWithId> VirtualCardProjects { get; set; }
        List<Rule> VirtualCardRules { get; }
        List<ExtendedVirtualCard> VirtualCardToValidate { get; }
        VirtualPaymentConfig VirtualPaymentConfig { get; }
        IWebAuthenticator WebAuthenticator { get; }
        IPerdiemHelpers perdiemHelpers { get; }

        /// <summary>
        /// Only the implementing class can raise an event. Subscribers must unsubscribe when they
        /// go away, or the implementer keeps them alive through its handler list.
        /// </summary>
        event NotifyModelChangedEventHandler ModelChanged;
        /// <summary>
        /// Outside code cannot raise this event itself; NotifyVisibleBoundsChanged takes the same
        /// Bounds type and is the contract's entry point for reporting a new value.
        /// </summary>
        event EventHandler<Bounds> OnVisibleBoundsChanged;

        double AccountAvailabilityPeriod();
        /// <summary>
        /// The generic argument names the kind of object that owns objectId. The class, new()
        /// constraint requires a reference type with a public parameterless constructor. A short
        /// call passes false for both isEncrypted and objectIsNewItem, and attachedFileSource is
        /// nullable, so null is a valid source.
        /// </summary>
        Task<AddAttachedFileResponse> AddAttachedFile<T>(Guid objectId, Stream attachedFile, string fileName, PhotoSource? attachedFileSource, bool isEncrypted = false, bool objectIsNewItem = false) where T : class, new();
        /// <summary>
        /// The longer overload lets a caller run several operations on one ILocalDbContext and
        /// collect action/object pairs in a list the caller owns. The short overload takes neither,
        /// so any context it uses belongs to the implementation.
        /// </summary>
        void AddDBObject<T>(T obj, Action<Action> dispatch, object uiContext = null) where T : class;
        void AddDBObject<T>(T obj, Action<Action> dispatch, ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, object uiContext = null) where T : class;
        /// <summary>
        /// Both the invoice list and the mission are marked AllowNull, so null passes nullable
        /// analysis for either. unassignInvoices defaults to false, so only an explicit true
        /// requests the unassigning variant.
        /// </summary>
        void AddInvoicesToMission(Action<Action> dispatch, [AllowNull] IEnumerable<Invoice> invoiceList, [AllowNull] Mission mission, object activity = null, bool unassignInvoices = false);
        Task AddLocalImage(Guid imageId, Stream imageStream);
        /// <summary>
        /// Takes the same parameters as AddNewInvoiceFromPictureAndSync. doSplit is tri-state: the
        /// default null is a separate value from an explicit false, so passing false is not the
        /// same as leaving it out.
        /// </summary>
        void AddNewInvoiceFromPicture(Invoice invoice, GpsData gpsData, Action<Action> dispatch, PhotoSource? photoSource, object uiContext = null, bool shouldTranslateToast = false, bool? doSplit = null);
        void AddNewInvoiceFromPictureAndSync(Invoice invoice, GpsData gpsData, Action<Action> dispatch, PhotoSource? photoSource, object uiContext = null, bool shouldTranslateToast = false, bool? doSplit = null);
        Task<BaseResponse<Contact>> AddOrUpdateContactOnline(ContactWithContactCompany newContact);
        /// <summary>
        /// AllowNull on a nullable PhotoSource lets callers pass null when the invoice image has no
        /// recorded source.
        /// </summary>
        bool AllowedToSeeInvoiceImage([AllowNull] PhotoSource? photoSource);
        /// <summary>
        /// Amounts arrive in mixed forms: convertedValue, mileageOccurence and invoiceValue are
        /// strings, while invoiceValueToReimburse, units and rate are decimals. Everything from
        /// units onward defaults to null, and exceptionAsked and isNewItem are tri-state, where
        /// null differs from false. The awaited result is a nullable decimal, so callers must
        /// handle getting no amount back.
        /// </summary>
        Task<decimal?> ApplyRulesAndGetInvoiceValueToReimburse(
            Invoice invoice,
            bool isToReimburse,
            RulesResult rulesResult,
            string convertedValue,
            decimal? reimbursementRate,
            Category category,
            string currency,
            string mileageOccurence,
            decimal? invoiceValueToReimburse,
            decimal? units = null,
            decimal? rate = null,
            bool? exceptionAsked = null, bool? isNewItem = null,
            Vehicle vehicle = null,
            List<Guest> invoiceCoworkers = null,
            string invoiceValue = null,
            DateTime? selectedDateTime = null);
        /// <summary>
        /// Takes two Dictionary&lt;Guid, string&gt; maps, the same type as UserDefaultCfvs and the
        /// custom field value dictionaries used elsewhere, so those maps can be compared directly
        /// without conversion.
        /// </summary>
        bool AreDictionariesDifferent(Dictionary<Guid, string> firstDictionnary, Dictionary<Guid, string> secondDictionnary);
        void AssingImageToInvoice(Guid imageId, Invoice invoice);
        bool AttachedFileIsMandatoryForVehicule();
        bool AutoCropSavedUserSetting();
        /// <summary>
        /// Returns a CustomFieldValue and also takes selectedValue and hasAutoSelected by ref, so
        /// it can overwrite the caller's own variables. Unlike out parameters, both must be
        /// assigned before the call. isInitialContext defaults to false.
        /// </summary>
        CustomFieldValue AutoSelectCustomFieldValueIfNeeded<F, O>(IWithCustomFields elementWithCustomFields, CustomField customField, NewItemContext<F, O> context, List<CustomFieldValue> customFieldValues, ref CustomFieldValue selectedValue, ref bool hasAutoSelected, bool isInitialContext = false);
        /// <summary>
        /// Returns the deducted value as a string rather than a decimal. oldPaymentInstrumentId is
        /// nullable, so the previous instrument may be absent while a new one is selected.
        /// </summary>
        Task<string> CalculateDeductedValueFromAdvance(Invoice invoice, string invoiceTotalValue, string invoiceTotalValueInCurrency, string valueToReimburse, string selectedInvoiceCurrency, Guid? oldPaymentInstrumentId, PaymentInstrument selectedPaymentInstrument);
        bool CanAccessPage(Bratera.Service.Common.ModelExtensions.UserRightsEnum userRightsEnum);
        /// <summary>
        /// Takes the same first four arguments as AutoSelectCustomFieldValueIfNeeded but has no ref
        /// or out parameters, so it cannot write back into the caller's variables through its
        /// signature; its answer is the returned bool alone.
        /// </summary>
        bool CanAutoSelectCustomFieldValueFromSpinner<TF, TO>(IWithCustomFields elementWithCustomFields, CustomField customField, NewItemContext<TF, TO> context, List<CustomFieldValue> customFieldValues);
        bool CanDisplayTosPage(LoginResult user);
        bool CanManagerExportToAccountant();
        bool CanManageVirtualCardOrMissionOrderRequests();
        /// <summary>
        /// Generic over Invoice subtypes, so a List of a derived invoice type can be passed as it
        /// is. A plain IList&lt;Invoice&gt; parameter would reject such a list because
        /// IList&lt;T&gt; is invariant.
        /// </summary>
        bool CannotDeleteInvoicesWithTransactions<T>(IList<T> invoices) where T : Invoice;
        bool CanUpdateContact(Contact contact);
        bool IsNotAllowedToAddOrUpdateContact();
        bool CanUpdateValueInCurrency(Currency selectedCurrency);
        bool CardIsWaitingForResolveConflict();
        /// <summary>
        /// Takes the vehicle list and returns a List&lt;ExtendedVehicle&gt;. The signature does not
        /// say whether the result is the same list instance, so callers use the returned reference.
        /// </summary>
        List<ExtendedVehicle> CheckAndUpdateVehiclesMileageOnYearChange(List<ExtendedVehicle> vehicles, Action<Action> dispatch);
        /// <summary>
        /// The first twelve arguments are required. units is a non-null decimal while rate is
        /// nullable, and the trailing invoiceValue and selectedCurrency default to null. A short
        /// call therefore supplies no raw invoice value or currency string.
        /// </summary>
        Task<RulesResult> CheckRuleForNotification(
            Invoice invoice,
            Dictionary<Guid, CustomFieldValue> customFieldValues,
            Category selectedCategory,
            string lodgingCellValue,
            List<Guest> selectedCoworkers,
            string valueInCurrencyStr,
            bool isBillable,
            bool toReimburse,
            Country selectedCountry,
            DateTime? selectedDate,
            decimal units,
            Guid? projectId,
            bool shouldSetValueOnFlatRateRule = false,
            string invoiceValue = null,
            string selectedCurrency = null,
            decimal? rate = null);
        /// <summary>
        /// The Tuple&lt;bool?, string, string&gt; it returns is the first argument of
        /// IsTotalMatchingFromTransactionAndCanUpdateValueInCurrency, which also takes the same
        /// three inputs. That lets the result be passed straight through, and its three items are
        /// read by position only.
        /// </summary>
        Tuple<bool?, string, string> CheckTotalMatchingAndGetConvertedValuesFromTransactionsIfNeeded(
            string invoiceTotalValue,
            Currency selectedCurrency,
            List<Transaction> selectedTransactions);
        bool CompanyHasCustomLogo();
        bool CompanyHasBrateraCards();
        bool CompanyHasVirtualCards();
        /// <summary>
        /// Rate, value and currency are all strings, and three of them are marked AllowNull.
        /// Parsing and formatting are therefore left to the implementation, and the result is also
        /// a string.
        /// </summary>
        string ComputeConvertedRate(Invoice invoice, [AllowNull] string conversionValueStr, [AllowNull] string invoiceValueStr, [AllowNull] string currency);
        string ComputeConvertedValue(string conversionValueRateStr, string invoiceValueStr, [AllowNull] string currency);
        /// <summary>
        /// Returns a nullable decimal. The date and the conversionRate override are marked
        /// AllowNull, and conversionRate defaults to null, so a short call asks for conversion with
        /// no caller-supplied rate.
        /// </summary>
        Task<decimal?> ConvertValue(string sourceCurrency, [AllowNull] DateTime? invoiceDateInvoice, string invoiceValue, string destinationCurrency, bool formatUsingCurrency = true, [AllowNull] string conversionRate = null);
        /// <summary>
        /// This short overload has no destination currency, while the longer one takes
        /// destinationCurrency, a formatting flag that defaults to true, and an optional rate. Both
        /// overloads return a display string.
        /// </summary>
        Task<string> ConvertValueToDisplay(string invoiceCurrency, DateTime? invoiceDateInvoice, string invoiceValue);
        Task<string> ConvertValueToDisplay(string sourceCurrency, DateTime? invoiceDateInvoice, string invoiceValue, string destinationCurrency, bool formatUsingCurrency = true, string conversionRate = null);
        /// <summary>
        /// Several members here hand back or take a Stream. Stream is IDisposable, and these
        /// signatures name no other owner for the streams they return.
        /// </summary>
        Task CopyStreamToFile(Stream stream, string path);
        string CoworkersCountStr(List<Guest> coworkers);
        Task<Stream> CreateFileAndGetStream(string fileName);
        Task<Stream> CreateImageFileAndGetStream(Guid id, string suffix = null);
        Task<UpdateVehicleStateResponse> CreateOrUpdateAndSubmitVehicle(Vehicle vehicle);
        /// <summary>
        /// errorTitle defaults to null. The keys of the map are custom field ids, paired with their
        /// string values.
        /// </summary>
        ValidationResult CustomFieldFieldValidation(Dictionary<Guid, string> customFieldsValue, string errorTitle = null);
        bool DefaultIsToReimburse(PaymentInstrument paymentInstrument);
        /// <summary>
        /// objectIsNewItem is required here but optional, defaulting to false, on AddAttachedFile
        /// and the generic GetAttachedFile, so delete calls must state it every time.
        /// </summary>
        Task<DeleteAttachedFileResponse> DeleteAttachedFile<T>(Guid objectId, Guid fileId, bool objectIsNewItem) where T : class, new();
        void DeleteDBObject<T>(T obj, Action<Action> dispatch, object uiContext = null) where T : class;
        void DeleteDBObject<T>(T obj, Action<Action> dispatch, ILocalDbContext context, List<Tuple<Action, object>> actionsToExecuteOnUI, object uiContext = null) where T : class;
        /// <summary>
        /// Constrained to ABindableWithSyncState. The bool result reports the outcome of the
        /// removal by id, and IList&lt;T&gt; lets both plain lists and observable collections be
        /// passed.
        /// </summary>
        bool DeleteFrom<T>(IList<T> collection, Guid id) where T : ABindableWithSyncState;
        Task DeleteImage(Guid imageId);
        /// <summary>
        /// DissociateItem returns a Task, while DeleteItem and DeleteItems return void, so only the
        /// first can be awaited. Callers of the void ones get no completion signal from the call.
        /// </summary>
        Task DissociateItem(Action<Action> dispatch, ABindableWithSyncStateAndReadOnly item, object activity = null);
        void DeleteItem(Action<Action> dispatch, ABindableWithSyncStateAndReadOnly item, object activity = null);
        void DeleteItems(Action<Action> dispatch, List<ABindableWithSyncStateAndReadOnly> items, object activity = null);
        /// <summary>
        /// fileId defaults to null. A call that gives only objectId names no particular file.
        /// </summary>
        Task<bool> DeleteLocalAttachedFiles(Guid objectId, Guid? fileId = null);
        void DisableVehicle(Action<Action> dispatch, Vehicle vehicle, object activity = null);
        void DisplayAlertForceUpdate(object uiContext, SyncResult syncResult, string keyStore);
        void DisplayCanUseAppAlert(object uiContext, bool cannotUseApp, string keyStore);
        void DisplayAlertNoVehiclesAndExit(object uiContext);
        void DisplayAlertShowDeficientInvoicesErrorMessage(object uiContext, SyncResult syncResult);
        void DisplayAlertWhenMileageMultiSteps([AllowNull] object activity);
        void DisplayAlertWhenNoEmailApp(object activity);
        bool DisplayAutoCropFlag();
        void DisplayCompensationHelp();
        /// <summary>
        /// Setting the element type and clearing it are separate calls with no shared token, so
        /// callers pair them themselves.
        /// </summary>
        void SetExchangeRateElementType(ExchangeRateElementType exchangeRateElementType);
        void ClearExchangeRateElementType();
        void DisplayElectricVehicleHelp();
        void DisplayLegalArchivingHelp();
        void DisplayMileageReadOnlyMessage(object activity);
        void DisplayMileageURSSAFTableHelp();
        bool DisplayReimbursableFlag();
        void DisplayWorkHomeDistanceHelpMessage(object activity);
        bool DoesRuleAllowExceptions(RulesResult ruleResult);
        /// <summary>
        /// The login call is passed in as a Func&lt;Task&lt;LoginResult&gt;&gt; and not as its
        /// result, so this method decides when, and whether, the delegate runs. isFromSplash has no
        /// default here.
        /// </summary>
        Task<TryLoginResult> DoTryLogin(Func<Task<LoginResult>> loginMethod, bool isFromSplash);
        /// <summary>
        /// Follows the same pattern as DoTryLogin: the reset request is passed as a delegate
        /// returning a Task, and the outer call returns the same response type.
        /// </summary>
        Task<UpdateUserPasswordResponse<LoginResult>> DoTryResetPassword(Func<Task<UpdateUserPasswordResponse<LoginResult>>> resetMethod, object activity = null);
        Task DownloadAndSaveFile(string url, string fileName);
        Task<ValidationResult> DownloadInvoiceImageFromServerNonBackground(Invoice invoice, bool isPDF = false);
        Task<ValidationResult> DownloadTranslatedInvoicePDFFromServerNonBackground(Guid invoiceId);
        Task ViewTranslatedInvoice(Invoice invoice, object context);
        Task<bool> DownloadLogo(Guid companyOrPartnerId);
        Task<BaseResponse<ElementsMultiOperationsResult<ModifiedInvoice>>> DuplicateInvoices(List<InvoiceToDuplicateInput> invoiceToDuplicateInput, [AllowNull] object uiContext = null);
        CardType? BrateraCardType();
        /// <summary>
        /// includeReceipts is tri-state and defaults to null, which is a separate value from an
        /// explicit false.
        /// </summary>
        Task<ExportMissionResponse> ExportMission(Guid idMission, Guid idFormat, Action<Action> dispatch, object uiContext = null, bool? includeReceipts = null);
        /// <summary>
        /// GetHiddenFieldsForAllCategories returns the IEnumerable&lt;string&gt; this method
        /// expects. A caller can compute it once and pass it for each field, but if the sequence is
        /// lazy, every enumeration runs it again.
        /// </summary>
        FieldStateEnum FieldState(Category selectedCategory, Country selectedCountry, string fieldKey, IEnumerable<string> listHiddenFieldsForAllCatgories);
        /// <summary>
        /// FirstSync returns a plain Task. Sync returns Task&lt;bool&gt; and has its own
        /// isFirstSync flag, so the two are separate entry points with different results.
        /// </summary>
        Task FirstSync(Action<Action> dispatch, Action refreshLabel, object uiContext);
        Absence GetAbsence(Guid id);
        Task<int> GetActiveUsersCount(string userToken);
        List<VehicleAssignment> GetActiveVehicleAssignments();
        List<CustomField> GetAllSuitableCustomFields(bool isMileage, CustomFieldUseTypeEnum? useType = null);
        List<Category> GetAssignableCategories(IWithCustomFields elementWithCustomFields = null, List<CustomFieldValue> selectedCustomFieldValues = null, Project selectedProject = null, bool isSpecial = false);
        /// <summary>
        /// clone defaults to false here, as on GetFiltredInvoices, GetFiltredMissions,
        /// GetSortedInvoices and GetSortedMissions.
        /// </summary>
        List<ExtendedInvoice> GetAssignableInvoices(Mission mission, bool clone = false);
        IEnumerable<ExtendedMission> GetAssignableMissionsOrder();
        List<PaymentInstrument> GetAssignablePaymentInstruments(Invoice invoice = null);
        List<Transaction> GetAssignableTransactions();
        List<ExtendedVehicle> GetAssignableVehicles(Guid? vehicleId, Action<Action> dispatch, DateTime? dateMileageFrom, DateTime? dateMileageTo, bool isMultiOccurence, bool isReadOnly);
        /// <summary>
        /// The non-generic overload takes a file name and returns a Stream. The generic one takes
        /// owner and file ids and returns a BaseResponse, so they are told apart by argument count
        /// and generic use.
        /// </summary>
        Task<Stream> GetAttachedFile(string fileName);
        Task<BaseResponse> GetAttachedFile<T>(Guid objectId, Guid fileId, string fileNameWithExtension, bool objectIsNewItem = false) where T : class, new();
        Task<GetAttachedFilesMetadataResponse> GetAttachedFiles(Guid objectId, string objectType, bool filterOnAttachedFilesWithSourceMobile = false);
        /// <summary>
        /// This method and GetAttachedFilesFieldStateByElementType have identical signatures.
        /// Nothing in their types tells them apart.
        /// </summary>
        FieldStateEnum GetAttachedFilesFieldState(ElementType elementType);
        FieldStateEnum GetAttachedFilesFieldStateByElementType(ElementType elementType);
        FieldStateEnum GetDepartureFieldState();
        MissionOrderCompanyPolicyConfig GetMissionOrderCompanyPolicy();
        bool HasSyncMileageStepsWithODM();
        bool ShouldCheckMissionOrderSyncValidity();
        /// <summary>
        /// Returns the same dictionary type as the AttachedFilesUploadQueue property, and
        /// SetAttachedFileUploadQueue takes it back.
        /// </summary>
        Dictionary<Guid, HashSet<AttachedFileUploadRequest>> GetAttachedFilesUploadQueue();
        Task<string> GetAttachedPath(string fileName);
        Task<ListAndPagesCountResponse<ExtendedBooking>> GetBookingsList(BookingFilters bookingFilters);
        Task<BaseResponse<ExtendedVirtualCard>> GetBudgetById(Guid budgetId);
        /// <summary>
        /// Returns a nullable CardType, so callers must handle getting no card type back.
        /// </summary>
        CardType? getCardTypeFromPaymentConfig(VirtualPaymentConfig virtualPaymentConfigs);
        List<Category> GetCategoriesListFromStr(List<string> categoryIdsStr, List<Category> allAssignableCategories);
        /// <summary>
        /// One overload takes a Guid and one takes a string id, so a caller holding text need not
        /// parse it first.
        /// </summary>
        Category GetCategory(Guid id);
        Category GetCategory(string id);
        Task<CompaniesSearchResultResponse> GetCompaniesAutoCompleteList(string companyName, string selectedLanguage, string siret = null, string country = null, string vatNumber = null);
        ContactCompany GetCompanyContact(Guid id);
        /// <summary>
        /// The overload taking a Guid is synchronous, while the one taking a name returns a Task,
        /// so only the name lookup has to be awaited.
        /// </summary>
        Task<ContactCompany> GetCompanyContact(string name);
        /// <summary>
        /// cancellationToken defaults to default(CancellationToken), which equals
        /// CancellationToken.None and is never cancelled, so a short call cannot be aborted.
        /// </summary>
        Task<BaseResponse<CompanyThemeAndSsoSettings>> GetCompanySsoConfigAndApplyCompanyThemeIfExisting(string userMail, CancellationToken cancellationToken = default);
        Task<ListAndPagesCountResponse<UserResult>> GetCompanyUsers(string search = null);
        /// <summary>
        /// Unlike most members, the CancellationToken comes first and is required. Everything after
        /// date is optional and defaults to null, except toReimburse, which defaults to true.
        /// </summary>
        Task<ComputesMileagesResponse> GetComputedCummulatedDistance(CancellationToken cancellationToken, Guid vehicleId, decimal currentDistance, DateTime date, Guid? invoiceIdBeingEdited = null, bool toReimburse = true, Guid? projectId = null, Guid? customFieldValueId = null, int? trips = null);
        Contact GetContact(Guid id);
        Contact GetContactByIdOnline(Guid contactId);
        Task<ListAndPagesCountResponse<ContactCompany>> GetContactCompanies();
        List<Contact> GetContacts(IEnumerable<Guid> ids);
        List<ContactCompany> GetContactsFromApiOnline();
        Task<ListAndPagesCountResponse<ContactCompany>> GetContactsOnline();
        Task<ListAndPagesCountResponse<ContactWithContactCompany>> GetContactsOnline(ContactAndCompanyContactFilters contactFilter);
        /// <summary>
        /// Returns a named ValueTuple whose two nullable decimals can be read as
        /// ConvertedDeductedValue and ConvertedPrice, or deconstructed directly.
        /// </summary>
        Task<(decimal? ConvertedDeductedValue, decimal? ConvertedPrice)> GetConvertedDeductedValues(decimal? deductedValueFromElementInElementCurrency, string elementCurrency, DateTime dateInvoice);
        string GetCountryNameFromCountryCode(string countryCode);
        Invoice GetCreditInvoice(Invoice sourceInvoice);
        Invoice GetCreditMileage(Invoice sourceMileage);
        /// <summary>
        /// This method and IsValidCreditValue both take (bool isCredit, decimal value), so one pair
        /// of arguments can be passed to both.
        /// </summary>
        string GetCreditValueIfNeeded(bool isCredit, decimal value, string currency);
        /// <summary>
        /// Four members manage one handler: a check, a synchronous fetch, an awaited get-or-create,
        /// and a reset. Only GetOrInitializeCurrenciesHandler returns a Task, so code that cannot
        /// await uses the check and the synchronous fetch.
        /// </summary>
        bool IsCurrenciesHandlerInitialized();
        ICurrenciesHandler TryGetCurrenciesHandler();
        Task<ICurrenciesHandler> GetOrInitializeCurrenciesHandler();
        void ResetCurrenciesHandler();
        Currency GetCurrencyCodeFromCountry(string countryCode);
        CurrencyFromJson GetCurrencyFromCountry(string countryCode, List<CurrencyFromJson> signupCurrencies);
        Currency GetCurrencyFromCurrencySymbol(string currencySymbol);
        /// <summary>
        /// defaultPosition is a ref int?, so the caller's variable may be read and replaced; it
        /// must be assigned, even if only to null, before the call.
        /// </summary>
        int GetCustomFieldPosition(bool isInvoiceContext, bool isIphoneContext, CustomField customField, ref int? defaultPosition);
        /// <summary>
        /// The out Tuple&lt;bool?, Guid?&gt; is the same type as the customFieldValueProjectId
        /// parameter of TryAddOrUpdateInvoice and TryProcessMileageExpenses, so the value can be
        /// handed on unchanged.
        /// </summary>
        Dictionary<Guid, string> GetCustomFields(List<CustomField> customFields, Dictionary<Guid, string> selectCustomFieldValue, Dictionary<Guid, CustomFieldValue> selectedCustomFieldValuesDic, IWithCustomFields elementWithCustomFields, out Tuple<bool?, Guid?> customFieldValueProjectId);
        List<CustomField> GetCustomFieldsByCustomFieldParentId(CustomFieldValue selectedCustomFieldValue, List<CustomField> customFields, Project selectedProject);
        /// <summary>
        /// selectedDates is a params array placed after optional parameters. Dates passed by
        /// position therefore need every optional parameter before them written out; the
        /// alternative is to pass selectedDates: with an array. Null entries are allowed.
        /// </summary>
        List<CustomFieldValue> GetCustomFieldsValues(CustomField customField, Dictionary<Guid, string> invoiceCustomFields, bool? isMileage, bool? isPerdiem, CustomFieldContext? customFieldContext = null, Guid? projectId = null, List<Guid> selectedCustomFieldValuesIds = null, params DateTime?[] selectedDates);
        CustomFieldValue GetCustomFieldValueById(CustomField customField, string customFieldValueIdStr, IWithCustomFields elementWithCustomFields);
        Task<Stream> GetCustomLogoStream();
        string GetDateFormat(DateTime date);
        string GetDefaultCountryCode();
        string GetDefaultCurrencySymbol();
        CustomFieldValue GetDefaultCustomFieldValue(string defaultCustomFieldValueIdStr, Guid customFieldId);
        /// <summary>
        /// isInvoiceToReimburse is tri-state, so null is a separate request from false.
        /// </summary>
        PaymentInstrument GetDefaultFiltredPaymentsInstrument(IEnumerable<PaymentInstrument> paymentInstruments, bool? isInvoiceToReimburse);
        MealDetails GetDefaultMealDetails();
        MealTimeHelper GetDefaultMealTime();
        CustomFieldValue GetDefaultOrEmptyCustomFieldValue(List<CustomFieldValue> customFieldValues, CustomFieldValue defaultCustomFieldValue, CustomField customField);
        PaymentInstrument GetDefaultOrEmptyPaymentInstrument(bool? isInvoiceToReimburse);
        PaymentInstrument GetDefaultPaymentInstrument(IEnumerable<PaymentInstrument> paymentInstruments, string countryCode, bool? isInvoiceToReimburse);
        string GetDefaultPersonalPaymentInstrumentId();
        string GetDefaultProfessionalPaymentInstrumentId();
        /// <summary>
        /// The same params rule applies here: positional invoice dates follow projectUseType and
        /// customFieldContext, so those two must be supplied first.
        /// </summary>
        Project GetDefaultProject(bool? isMileage, bool? isPerdiem, DropDownUseType? projectUseType = null, CustomFieldContext? customFieldContext = null, params DateTime?[] invoiceDates);
        Task<string> GetDefaultRate(Currency invoiceCurrency, string destinationCurrency, DateTime? invoiceDateInvoice);
        /// <summary>
        /// Returns object, so callers cast the result; casting to the wrong type throws
        /// InvalidCastException.
        /// </summary>
        object GetDefaultValueOf(string invoiceComponent, bool? isInvoiceToReimburse = null);
        ExtendedVehicle GetDefaultVehicle(List<ExtendedVehicle> vehicles);
        MissionType GetDefautMissionType();
        Task<ListAndPagesCountResponse<ExtendedDelegatedUser>> GetDelegatedUsersWithPaging(string userToken);
        /// <summary>
        /// Both conversions take and return a non-nullable decimal. GetDistanceUnit and
        /// GetDistanceUnitEnum return a DistanceUnitEnum, and GetDistanceUnitSymbol returns a
        /// string.
        /// </summary>
        decimal GetDistanceInKilometers(decimal distance);
        decimal GetDistanceInMiles(decimal distance);
        DistanceUnitEnum GetDistanceUnit();
        DistanceUnitEnum GetDistanceUnitEnum(string distanceSymbol);
        string GetDistanceUnitSymbol();
        List<ExtendedMission> GetEditableFilteredMissions(MissionStateFilter missionStateFilter);
        List<ExtendedMission> GetEditableMissions();
        /// <summary>
        /// Uses the same class, new() constraint as the attached-file generics.
        /// </summary>
        T GetElementById<T>(Guid id) where T : class, new();
        Category GetEmptyCategory();
        CustomFieldValue GetEmptyCustomFieldValue(Guid customFieldId);
        PaymentInstrument GetEmptyPaymentInstrument();
        string GetExpensesMailMessage();
        Task<BaseResponse<BrateraCard>> GetBrateraCard(bool shouldRefreshCard = false);
        Task<BaseResponse<BudgetsInfo>> GetBudgetsInfo();
        Task<BaseResponse<string>> GetBrateraCardUrl();
        Task<Stream> GetExportedFile(string fileName);
        string GetExportEmailSubject(Mission mission);
        Task<GetExportMissionFormatsResponse> GetExportMissionFormats();
        /// <summary>
        /// Takes the already loaded categories, payment instruments, projects and active per diem
        /// configuration as inputs, and returns both lists together in a named ValueTuple.
        /// </summary>
        Task<(List<ExtendedMission> ExtendedMissions, List<ExtendedInvoice> ExtendedInvoices)> GetExtendedInvoicesAndMissions(IEnumerable<Category> allCategories, IEnumerable<PaymentInstrument> allPaymentInstruments, IEnumerable<Project> allProjects, IPerdiemConfiguration activePerdiemConfig);
        List<ExtendedRule> GetExtendedRules(List<Rule> rules = null);
        ExtendedVehicle GetExtendedVehicleFromInvoice(Guid vehicleId);
        /// <summary>
        /// Returns a nullable int, so a field with no position comes back as null and not as a
        /// number.
        /// </summary>
        int? GetFieldPositionWithName(List<FieldsPositionsType> cellPositions, InvoiceFieldEnum fieldName);
        /// <summary>
        /// Dates passed by position must come after limitToProjectId, customFieldContext and
        /// customFieldUseTypeEnum, for the same params reason as GetCustomFieldsValues.
        /// </summary>
        List<Project> GetFilteredProjects(Category category, List<CustomFieldValue> selectedCustomFieldValues, Guid? limitToProjectId = null, CustomFieldContext? customFieldContext = null, CustomFieldUseTypeEnum? customFieldUseTypeEnum = null, params DateTime?[] invoiceDates);
        List<ExtendedInvoice> GetFiltredInvoices(InvoiceStateFilter filterInvoiceState, bool clone = false);
        List<ExtendedMission> GetFiltredMissions(MissionStateFilter missionStateFilter, bool clone = false);
        List<VehicleAssignment> GetFiltredVehicleAssignments(DateTime dateMileageFrom, DateTime dateMileageTo, bool isMultiOccurence);
        /// <summary>
        /// The tuple list this method filters has the same type GetSortedVehiclesMap returns, and
        /// ShouldDisplayVehicleAssignment takes one of its tuples, so the three methods chain:
        /// build the map, filter it, then test each entry.
        /// </summary>
        List<Tuple<ExtendedVehicle, ExtendedVehicleAssignment>> GetFiltredVehicles(List<Tuple<ExtendedVehicle, ExtendedVehicleAssignment>> allVehicles, InternalVehicleType filter);
        List<FieldsPositionsType> GetFormPositions(FormTypeEnum formType);
        string GetFullNameStructure();
        Task<GpsData> GetGpsData();
        /// <summary>
        /// Takes the user id and that user's simple tags, and has the same signature as
        /// GetUserGroupsBasedOnSimpleTags.
        /// </summary>
        List<Tag> GetGroupsExceptUserGroupsBasedOnSimpleTags(Guid userId, List<Tag> userSimpleTags);
        IEnumerable<string> GetHiddenFieldsForAllCategories(List<Category> categories);
        List<string> GetHiddenFieldsForCategory(Category category);
        Task<Stream> GetImage(Guid imageId);
        /// <summary>
        /// Each queue has a getter and a setter that take the same dictionary type.
        /// GetSortedImageDownloadQueue returns a List of the same requests, which gives a fixed
        /// order that a Dictionary does not guarantee.
        /// </summary>
        Dictionary<Guid, ImageDownloadRequest> GetImageDownloadQueue();
        Dictionary<Guid, HashSet<Guid>> GetImageForInvoiceMultiPageSettings();
        Task<string> GetImagePath(Guid imgId);
        Dictionary<Guid, ImageUploadRequest> GetImageUploadQueue();
        Invoice GetInvoice(Guid id);
        Task<Dictionary<AttachedFileUploadRequest, long>> GetInvoiceAttachedFilesSizeByName(Guid invoiceId);
        /// <summary>
        /// Takes a plain int, and GetInvoiceMenuType also returns a plain int, so no enum type
        /// checks which values are meaningful.
        /// </summary>
        List<InvoiceButtonType> GetInvoiceButtonsFromViewType(int itemType);
        int GetInvoiceMenuType(Invoice invoice, DateTime? dateFrom);
        string GetInvoiceProblem(InvoiceIssueTypeEnum invoiceProblem, ExtendedInvoice invoice);
        Task<List<ExtendedInvoice>> GetInvoicesFromServer(Guid missionId, string clientVersion);
        InvoiceSource? GetInvoiceSource();
        InvoiceTransaction GetInvoiceTransaction(Guid id);
        InvoiceTransaction GetInvoiceTransactionByTransactionId(Guid transactionId);
        List<Transaction> GetInvoiceTransactions(Guid invoiceId);
        /// <summary>
        /// This method and GetUnitsByCategory have the same signature, and both return a non-null
        /// decimal.
        /// </summary>
        decimal GetInvoiceUnitsByCategory(Category selectedCategory, string unitsFromLabel, List<Guest> selectedCoworkers);
        string GetInvoiceValueToDisplay(Invoice invoice);
        /// <summary>
        /// The two flags come back as Item1 and Item2 of a Tuple&lt;bool, bool&gt;, so callers must
        /// rely on their order. isMileage is required here and has no default.
        /// </summary>
        Tuple<bool, bool> GetIsVisibleAndShouldResetProject(Dictionary<Guid, CustomFieldValue> selectedCustomFieldValues, Guid? selectedProjectId, Category selectedCategory, Country selectedCountry, Invoice invoice, DateTime?[] selectedDates, bool isMileage);
        /// <summary>
        /// id is nullable. The second overload also takes a candidateItem of the same type T.
        /// </summary>
        T GetItemFrom<T>(IEnumerable<T> collection, Guid? id) where T : ABindableWithSyncState;
        T GetItemFrom<T>(IEnumerable<T> collection, Guid? id, T candidateItem) where T : ABindableWithSyncState;
        Mission GetLastUsedMission();
        int GetLastYear();
        decimal GetLastYearDistance([AllowNull] Vehicle vehicle);
        Dictionary<string, string> GetLocalAuthentificationSettings();
        string GetLocalCurrency();
        List<Category> GetMatchedCategories(Invoice invoice, bool isSpecial);
        MealDetails GetMealDetails(Invoice invoice);
        Task<CompanyAutoCompleteBackwardsCompatible> GetMerchantInfosByVatNumber(string vatNumber);
        Category GetMileageCategory(Invoice invoice);
        Mission GetMission(Guid id);
        List<MissionButtonType> GetMissionButtonsFromViewType(int viewType);
        int GetMissionMenuType(ExtendedMission extendedMission);
        Task<BaseResponse<ExtendedInvoice>> GetMissionOrderDetails(Guid missionOrderId, string clientVersion);
        List<CustomFieldValue> GetMissionOrderFromCustomFieldValue(CustomField customField, bool isInvoiceCustomFieldValueIdValid, Guid savedCustomFieldValueId, DateTime?[] invoiceDates);
        Dictionary<Guid, ImageDownloadRequest> GetNewImagesToAddInDownLoadQueue();
        Invoice GetNewInvoice(bool isFromPdf, bool isMileage, [AllowNull] Mission mission = null, bool fromPicture = true, DateTime? invoiceDate = null);
        /// <summary>
        /// This overload takes the element-to-tags map that GetTagAssignementsPerElementIdToTags
        /// returns, so callers can build the map once and reuse it. The two-argument overload takes
        /// only the element id.
        /// </summary>
        List<Tag> GetObjectTags(Dictionary<Guid, HashSet<Guid>> tagAssignementsPerElementIdToTags, Guid elementId, bool isSimpleTag = false);
        List<Tag> GetObjectTags(Guid elementId, bool isSimpleTag = false);
        CustomField GetOCRCustomFieldByExternalId(string externalId);
        /// <summary>
        /// The value comes from a Func&lt;object&gt;, not a ready value, so an implementation can
        /// put off building it. The result is untyped and must be cast by the caller.
        /// </summary>
        object GetOrAddSmallImageCache(Guid imageId, Func<object> addMethod);
        CustomField GetParentCustomFieldByCustomFieldParentId(CustomField customFieldChild, Category category, IWithCustomFields elementWithCustomFields);
        string GetPaymentElementForAppCenter();
        List<IPerdiemConfiguration> GetPerDiemConfig();
        Task<BaseResponse<string>> GetPhysicalCardSensitiveData();
        /// <summary>
        /// Overloads are chosen by argument type. A literal null fits only the
        /// CompanyOnboardingVerificationStatus? overload, because the other parameters are
        /// non-nullable value types. Every overload returns an untyped object.
        /// </summary>
        object GetPlatformSpecificStateColor(bool isVehicleActive);
        object GetPlatformSpecificStateColor(CardState state);
        object GetPlatformSpecificStateColor(EventType state);
        object GetPlatformSpecificStateColor(InvoiceState state);
        object GetPlatformSpecificStateColor(MissionState state);
        object GetPlatformSpecificStateColor(VehicleState state);
        object GetPlatformSpecificStateColor(CompanyOnboardingVerificationStatus? state);
        Category GetPreviousCategory(Invoice invoice, Category actualCategory, List<Category> listActiveCategories);
        Project GetProject(Guid id);
        /// <summary>
        /// Returns a HashSet&lt;Guid&gt;, so each project id appears once however many custom field
        /// values refer to it.
        /// </summary>
        HashSet<Guid> GetProjectsIdsFromCustomFieldValues(IWithCustomFields elementWithCustomFields, Category selectedCategory, DateTime?[] invoiceDates, List<CustomFieldValue> selectedCustomFieldValues, CustomFieldUseTypeEnum? useType = null, CustomFieldContext? customFieldContext = null);
        InvoiceProjectType GetProjectTypeFromCompanyConfig();
        string GetRateStr(RateType rateType);
        decimal GetRateToDisplay(bool isMile, decimal? rate);
        string GetRejectionMesage(Mission mission);
        /// <summary>
        /// cancellationToken defaults to CancellationToken.None. RetrieveDataFromGoogleMaps takes
        /// no token at all.
        /// </summary>
        Task<TraceRouteDataResponse> GetRouteFromGoogleMaps(List<BasicTripStep> tripsteps, VehicleType vehicleType, CancellationToken cancellationToken = default);
        /// <summary>
        /// The GetSelected methods share one shape: a value from the selector, the value stored on
        /// the invoice, and the current selection. The selection parameter is optional here and in
        /// GetSelectedCurrency, and required in the others.
        /// </summary>
        Country GetSelectedCountry(bool isNewItem, Country countryFromSelector, string invoiceCountryCode, Country selectedCountry = null);
        List<Guest> GetSelectedCoworkers(List<Guest> coworkersFromSelector, List<Guest> invoiceCoworkers, List<Guest> selectedCoworkers);
        Currency GetSelectedCurrency(bool isNewItem, Currency currencyFromSelector, string invoiceCurrencySymbol, Currency selectedCurrency = null, Country countryFromSelector = null);
        DateTime? GetSelectedDateWithInvoiceTime(Invoice invoice, DateTime? selectedDate);
        Project GetSelectedProject(Project projectFromSelector, Guid? invoiceProjectId, Project selectedProject, bool? isMileage, bool? isPerdiem, bool? isReadOnly, CustomFieldContext? customFieldContext = null, params DateTime?[] selectedDates);
        decimal? GetSelectedReimbursementRate(Category category, List<decimal> selectedCategoryReimbursementRatesList, decimal? selectedRate);
        List<Transaction> GetSelectedTransactions(List<Transaction> transactionsFromSelector, List<Transaction> invoiceTransactions, List<Transaction> selectedTransactions);
        /// <summary>
        /// Turns a string into a SignatureInfo, the same type
        /// ShouldShowLegalStorageIconForInvoiceOrAttachedFile takes.
        /// </summary>
        SignatureInfo GetSignatureInfoObjectFromSignatureInfoStr(string signatureInfoStr);
        List<Guid> GetSimpleTagAssignmentsIds(Guid tagId);
        List<ImageDownloadRequest> GetSortedImageDownloadQueue();
        List<ExtendedInvoice> GetSortedInvoices(bool hideClosedInvoices, bool clone = false);
        List<ExtendedInvoice> GetSortedMissionOrders();
        List<ExtendedMission> GetSortedMissions(bool clone = false);
        List<Project> GetSortedProjects(bool? isMileage, bool? isPerdiem, Guid? limitToProjectId = null, int? stopAtCount = null, CustomFieldContext? customFieldContext = null, params DateTime?[] invoiceDates);
        List<Project> GetSortedProjects(bool? isMileage, bool? isPerdiem, params DateTime?[] invoiceDates);
        List<ExtendedVehicle> GetSortedVehicles(Action<Action> dispatch);
        List<Tuple<ExtendedVehicle, ExtendedVehicleAssignment>> GetSortedVehiclesMap(List<ExtendedVehicle> vehicles);
        Task<Stream> GetStreamFromPath(string directoryName, string fileName);
        List<CustomField> GetSuitableCustomFields(Category category, CustomFieldUseTypeEnum? useType = null);
        Dictionary<Guid, HashSet<Guid>> GetTagAssignementsPerElementIdToTags();
        List<Guid> GetTagAssignmentsIds(List<TagAssignment> tagAssignments, Guid elementId);
        decimal? GetTotalToReimburse(string totalToReimburseStr, Currency currency);
        string GetUnitLabelKey(Category category);
        decimal GetUnitsByCategory(Category selectedCategory, string unitsFromLabel, List<Guest> selectedCoworkers);
        /// <summary>
        /// The returned delegate takes the object last and has no trailing object parameter.
        /// PerformOperationOnDBObject expects a delegate that takes the object first and ends with
        /// an object, so one cannot be passed as the other without an adapter lambda.
        /// </summary>
        Action<Action<Action>, ILocalDbContext, List<Tuple<Action, object>>, T> GetUpdateDBObjectFunction<T>(T obj, Action<Action> dispatch, ILocalDbContext dbContext, List<Tuple<Action, object>> actionsToExecuteOnUI, bool doBuildCollectionCache) where T : class;
        string GetUserCountryCurrency();
        string GetUserCountryName();
        List<Tag> GetUserGroupsBasedOnSimpleTags(Guid userId, List<Tag> userSimpleTags);
        string GetUserIdForIntercom();
        string GetUserMail();
        Dictionary<PayIdType, string> GetUserPayIdsDict();
        string[] GetUserTags();
        /// <summary>
        /// Returns a nullable KeyValuePair. Null, meaning no pair, is separate from a pair that
        /// holds empty strings.
        /// </summary>
        Task<KeyValuePair<string, string>?> GetValueAnCurrencyWhenCatgoryChangedAndReimbursableByFlatRateRule(
            bool shouldSetValueOnFlatRateRule,
            RulesResult rulesResult,
            decimal units,
            DateTime? invoiceDate,
            string selectedCurrency,
            bool isNewItem,
            string currentValueStr);
        /// <summary>
        /// Takes the current field state and returns a FieldStateEnum, so the result can replace
        /// that state.
        /// </summary>
        FieldStateEnum GetVatNumberFieldStateBasedOnCIFNIF(FieldStateEnum invoiceMerchantVatNumberFieldState, Country selectedCountry, string ocrCustomFieldValue);
        Vehicle GetVehicle(Guid id);
        List<VehicleButtonType> GetVehicleButtonsFromViewType(Vehicle vehicle, bool hasWorkFlowByVehicle, bool isNewItem);
        ExtendedVehicle GetVehicleFromInvoice(Invoice invoice, List<ExtendedVehicle> assignablesVehicles);
        VehicleType GetVehicleType(Vehicle vehicle);
        Task<BaseResponse<string>> GetVirtualCardSensitiveData();
        VirtualPaymentConfig GetVirtualPaymentConfig();
        string GetWhyItemIsReadOnly(ExtendedMission extendedMission);
        string GetWhyItemIsReadOnly(Invoice invoice);
        /// <summary>
        /// The two flags are positional, Item1 and Item2, in a Tuple&lt;bool, bool&gt;.
        /// </summary>
        Tuple<bool, bool> HandleInvoiceLegalArchivingLockDisplay(Invoice invoice);
        bool HasAccessToAddInvoice();
        bool HasAnyAssignableProject(bool? isMileage = null, bool? isPerdiem = null, params DateTime?[] invoiceDates);
        bool HasAnyClosedMission();
        bool HasAttachedFilesInMemory<T>() where T : class, new();
        bool HasBookings();
        bool HasCreditInvoices();
        bool HasCreditMileages();
        bool HasDelegatedAccesses();
        bool HasEligibleProjects(Invoice invoice, bool isMileage, bool isPerdiem, params DateTime?[] invoiceDates);
        bool HasEligibleProjectsInSelectedDate(Invoice invoice, Category selectedCategory, Country selectedCountry, DateTime selectedDate);
        bool HasBrateraLegalArchiving(string countryCode);
        bool HasMandatoryProjects(Category selectedCategory, Country selectedCountry, Invoice invoice);
        bool HasMissionOrder(bool isManagerContext);
        /// <summary>
        /// Returns a Tuple&lt;bool, int&gt; once awaited. The flag and the count are read by
        /// position.
        /// </summary>
        Task<Tuple<bool, int>> HasMissionsToValidate();
        bool HasMultiCompany();
        bool HasOCRCustomFields();
        Task<bool> HasOneActiveUser(string userToken);
        bool HasPendingTransaction(IEnumerable<Transaction> transactions);
        bool HasPinCodeConfigured();
        bool HasSameCurrencyAsCompany();
        bool HasSynchroniseODMAndInvoiceSharedCFs();
        bool HasWarningOnCIFNIF();
        bool HasWorkflowByVehicles();
        void InitCompanyTheme();
        void InitLocalization();
        /// <summary>
        /// syncDispatcher defaults to null. IsViewModelInitialized and
        /// ShouldSyncAfterViewModelInitialization are settable properties, so other code can also
        /// write them.
        /// </summary>
        Task InitViewModel(Action<Action> syncDispatcher = null);
        bool InvoiceDescriptionFieldRequired(Category selectedCategory);
        bool InvoiceHasPendingTransaction(ExtendedInvoice invoice);
        bool IsAmexVirtualCardType();
        bool IsAssignablePaymentInstrument(PaymentInstrument paymentInstrument, Invoice invoice, bool hasManualConsumptionAdvance);
        bool IsBillableFlagMandoryForEmployee();
        /// <summary>
        /// Both billable queries return a tri-state bool?, so null is a third answer and not false.
        /// </summary>
        bool? IsBillableInvoice(Invoice invoice, bool isNewItem);
        bool? IsBillableInvoiceOnProjectChanges(bool? isSelectedProjectBillable);
        bool IsCategoryMeal(Category category);
        bool IsIxrirenClient();
        bool IsElrivioClient();
        bool IsCIFNIFValid(string cifNif);
        bool IsContactDuplicated(Contact contact);
        /// <summary>
        /// shareContact and externalContact sit between contactPhone and companyName. All the
        /// neighbouring parameters are strings, so a misplaced bool would be caught at compile
        /// time, but misordered strings would not.
        /// </summary>
        bool IsContactModified(Contact contact, ContactCompany contactCompany, string firstName, string lastName, string role, string email, string contactPhone, bool shareContact, bool externalContact, string companyName, string companyStreet, string companyCity, string companyZipCode, string companyPhone, string companyWebsite);
        bool IsCustomFieldAlwaysMandatory(CustomField customField);
        bool IsDefaultMissionAvailable();
        bool IsDelegatedMode();
        bool IsEligibleProject(Guid? projectId, bool? isMileage, bool? isPerdiem, CustomFieldContext? customFieldContext = null, params DateTime?[] invoiceDates);
        bool IsEligibleVehicleAssignment(ExtendedVehicle vehicle, bool filterPerDate, List<VehicleAssignment> activeVehicleAssignments, List<VehicleAssignment> vehicleAssignments, List<Guid> vehicleAssigmentsIds);
        bool IsBrateraCardAutoSuspended();
        /// <summary>
        /// shouldCheckFields defaults to true, so a short call performs the check.
        /// </summary>
        bool IsFieldMandatory(string field, IEnumerable<string> listHiddenFieldsForAllCatgories, Category category, Country country, bool shouldCheckFields = true);
        bool IsFieldTypeRequiresMaxLength(FieldTypeEnum fieldType);
        bool IsFrenchLanguage();
        bool IsFullFRMealDetails();
        bool IsInvoiceHasCredit(Guid invoiceId);
        /// <summary>
        /// Takes 24 arguments, all required: the invoice, the photo added and deleted flags, and
        /// one new value for each edited field, mostly as strings. The custom field map is the same
        /// Dictionary&lt;Guid, string&gt; used by the save methods.
        /// </summary>
        bool IsInvoiceModified(Invoice invoice, bool addNewPhoto, bool deletedPhoto, string newName, string newValue, string newCurrency, string newDateStr, Category newCategory, Mission newMission, string newMerchantName, PaymentInstrument newPaymentInstrument, bool toReimburse, bool isBillable, Project newProject, List<Guest> selectedGuests, string newCountry, string newCity, string newZipCode, string newAddress, string newMerchantVatNumber, string newDescription, string vatStr, string vatRateStr, Dictionary<Guid, string> newCustomFieldsValuesTosaveDic);
        bool IsInvoiceState(ExtendedInvoice invoice, List<MissionState> states);
        bool IsInvoiceStreamPendingForUpload(Guid invoiceId);
        bool IsLocalAuthentificationDelayFinished(bool isForDisableAction);
        bool IsManagerDelegationMode();
        bool IsManagerOrValidatorOrReviewer();
        bool IsMileageCredit(Invoice invoice);
        /// <summary>
        /// isNewItem and the list of assignable vehicles are part of the comparison input, next to
        /// the edited mileage fields, which mostly arrive as raw strings.
        /// </summary>
        bool IsMileageExpensesModified(Invoice invoice, string newNbOccurenceTxt, Vehicle newVehicleMileage, DateTime? newDateTo, string newDistanceOccurence, string newCityFrom, Country newCountryFrom, string newName, string newValue, ExtendedMission newExtendedMission, DateTime? newDateFrom, Currency newCurrency, string newDesc, Country newCountryTo, string newCityTo, bool isNewItem, Dictionary<Guid, string> newCustomFieldsValues, List<ExtendedVehicle> assignablesVehicles);
        bool IsMissionModified(Mission mission, string newName, string newBudget, string newDescription);
        bool IsMissionOrderContainer();
        Task<bool> IsMultiPagePdf(string path);
        Task<string> CheckPdfFileExtensionAndHeader(string path);
        bool IsMultiStepsMileage(Invoice invoice);
        bool IsNewItem<T>(Guid objectId) where T : class, new();
        bool IsOnline();
        bool IsProjectAlwaysMandatory();
        bool IsProjectOrDropdownAlwaysMandatory();
        bool IsReviewer();
        /// <summary>
        /// Name order here is firstName then lastName, and the string order after them is address,
        /// zipCode, phone, fax. TryUpdateUserSetting takes lastName first and phone and fax before
        /// zipCode, so reusing the same argument list by position would swap values silently.
        /// </summary>
        bool IsSettingsModified(LoginResult user, string userFirstName, string userLastName, string userAddress, string userZipCode, string userPhoneNumber, string userFaxNumber, string userLanguage, Guid? defaultProjectId, bool defaultToReimburse, bool autoCrop);
        bool IsTimeOnlyMealsDetails();
        /// <summary>
        /// Takes the tuple from CheckTotalMatchingAndGetConvertedValuesFromTransactionsIfNeeded
        /// together with the same three inputs that produced it.
        /// </summary>
        bool IsTotalMatchingFromTransactionAndCanUpdateValueInCurrency(Tuple<bool?, string, string> tuple, string invoiceTotalValue, Currency selectedCurrency, List<Transaction> selectedTransactions);
        bool IsTotalToReimburseEnabled(RulesResult rulesResult, Invoice invoice);
        bool IsTotalValueToReimburseNotValid(decimal? valueToReimburse, decimal? computedValueToReimburse, decimal? convertedValueInCurrency);
        bool IsTransactionMatchedWithPhoto(Guid transactionId);
        bool IsTriStateBillableFlagActive();
        bool IsTtcChangedAndHasFraudDetection(Invoice invoice, string invoiceValueStr);
        bool IsUserLanguageFrench();
        bool IsUserLocalCountry(List<string> countryCodes);
        bool IsUserLocalCurrencyDiffMileageCurrency(string mileageCurrency);
        /// <summary>
        /// Takes the ValidationResult and the four text boxes together. The TryValidateUser methods
        /// return their results through out ValidationResult, and SetInvalidInput takes a result
        /// and one ITextBox.
        /// </summary>
        bool IsValidatedSettings(ValidationResult result, ITextBox firstName, ITextBox lastName, ITextBox address, ITextBox zipCode, object activity = null);
        /// <summary>
        /// isExternal comes last here but first in TryValidateContact and
        /// TryValidateCompanyContact.
        /// </summary>
        ValidationResult IsValidContact(string firstName, string lastName, string role, string mail, string phone, string companyName, string companyAddress, string companyCity, string companyZipCode, string companyPhone, string companyWebSite, bool isExternal);
        bool IsValidCreditValue(bool isCredit, decimal value);
        bool IsValueToReimburseDifferentFromRule(decimal? valueToReimburse, decimal? ruleBudget);
        bool IsVehicleInStates(Guid vehicleId, params VehicleState[] vehicleStates);
        bool IsVehicleModified(Vehicle vehicle, string name, ExtendedVehicleType vehicleType, string administrativePower, string distanceFilled);
        /// <summary>
        /// isManagerContext is required, and the result carries both a list and a page count.
        /// </summary>
        Task<ListAndPagesCountResponse<ExtendedVirtualCard>> ListBudgets(bool isManagerContext);
        Task<List<MissionsJoinUsersOutput>> ListMissionsToValidate(object context = null, MissionTypeFilter? missionTypeFilter = null);
        Task<ListAndPagesCountResponse<ExtendedVirtualCard>> ListVirtualCardsToValidate();
        /// <summary>
        /// Both loaders take shouldTrancateResult, a required flag.
        /// </summary>
        void LoadContactsIfNeeded(bool shouldTrancateResult);
        void LoadContactCompaniesIfNeeded(bool shouldTrancateResult);
        void LoadExtendedMissionOrders();
        List<ExtendedVehicle> LoadExtendedVehicles();
        /// <summary>
        /// Only navigateToLoginPage is required. forUserSwitch and cannotUseApp default to false,
        /// and context defaults to null.
        /// </summary>
        Task Logout(bool navigateToLoginPage, bool forUserSwitch = false, object context = null, bool cannotUseApp = false);
        bool MissionHasBudgetField();
        bool MissionHasPendingTransaction(ExtendedMission mission);
        Task<bool> MobilePayment(string userToken, OfferType offerType, string transactionReceipt, int activeUsers);
        Task<bool> NavigateOnPushNotification(Action<Action> dispatch, object context = null);
        bool NoFileShareFromWebToMobile();
        void NotifyVisibleBoundsChanged(Bounds bounds);
        /// <summary>
        /// The Task it returns has the type of the OnCustomFieldValueSelectedTask property, so it
        /// can be stored there for others to await. Both callbacks are caller-supplied delegates,
        /// and showOrHideProject receives the concrete ViewModel class, not this interface.
        /// </summary>
        Task OnCustomFieldValueSelected<F, O>(CustomFieldValue selectedCustomFieldValue, IWithCustomFields elementWithCustomFields, Action<bool, bool, NewItemContext<F, O>, IWithCustomFields, MileageMobileHelpers, ViewModel, Action<Action>> showOrHideProject, Action<IWithCustomFields, Dictionary<Guid, CustomFieldValue>, bool> showHideRuleNotification, NewItemContext<F, O> context, MileageMobileHelpers mileage, Action<Action> dispatcher = null);
        void OpenBIReportInBrowser();
        /// <summary>
        /// The dbOperation delegate gets the object, the dispatcher, a context, the action/object
        /// list and a trailing object, so the implementation supplies those values when it invokes
        /// the delegate.
        /// </summary>
        void PerformOperationOnDBObject<T>(T obj, Action<Action> dispatch, Action<T, Action<Action>, ILocalDbContext, List<Tuple<Action, object>>, object> dbOperation, object uiContext = null) where T : class;
        void PopulateMealDetailsList();
        Invoice PrepareCreditObject(Invoice sourceInvoice);
        Task<InvoicesToPrepare> PrepareMission(List<ExtendedInvoice> invoicesList, Action<Action> dispatch, object activity);
        Task<TryLoginResult> ProcessLoginResult(LoginResult loginResult);
        /// <summary>
        /// Takes a Sentry ITransactionTracer, so the caller passes in the trace of the sync that
        /// produced the result.
        /// </summary>
        Task ProcessResult(string syncToken, SyncResult syncResult, Action<Action> dispatch, Sentry.ITransactionTracer currentSyncTransaction, object uiContext = null);
        /// <summary>
        /// photoSource is a non-nullable PhotoSource here, while the receipt-update methods accept
        /// null.
        /// </summary>
        void QueueAttachedFileForUpload(Guid invoiceId, string fileName, PhotoSource photoSource, bool isEncrypted);
        void QueueImageForDownload(Guid invoiceId);
        /// <summary>
        /// doOcr is required, while doSplit and isPaymentOcr are tri-state and default to null.
        /// </summary>
        void QueueImageForUpload(Guid invoiceId, GpsData gpsData, bool doOcr, bool? doSplit = null, bool? isPaymentOcr = null);
        /// <summary>
        /// Both customFieldValues and selectedValue are out parameters, so the method must assign
        /// them and the caller's earlier values are replaced. The callbacks have the same delegate
        /// types as in OnCustomFieldValueSelected.
        /// </summary>
        void RefreshCustomFieldValues<F, O>(IWithCustomFields elementWithCustomFields, CustomField customField, NewItemContext<F, O> context, out List<CustomFieldValue> customFieldValues, CustomFieldValue selectedCustomFieldValue, out CustomFieldValue selectedValue, Action<bool, bool, NewItemContext<F, O>, IWithCustomFields, MileageMobileHelpers, ViewModel, Action<Action>> showOrHideProject, Action<IWithCustomFields, Dictionary<Guid, CustomFieldValue>, bool> showHideRuleNotification, MileageMobileHelpers mileage, Action<Action> dispatcher = null);
        /// <summary>
        /// Returns void, so callers cannot await the login. ssoRedirections is a pair of Actions
        /// marked AllowNull and defaulting to null.
        /// </summary>
        void RefreshUserAndLogin(string session, [AllowNull]Tuple<Action, Action> ssoRedirections = null, bool sendEmail = false, bool isFromSplash = false);
        void ReloadMealTime();
        Task<BaseResponse<ExtendedVirtualCard>> RequestBudget(BudgetAddOrUpdateInput budgetAddOrUpdateInput);
        void ResetNavigationCollections(bool isMovingFromParentViewController = true);
        Task<BaseResponse<string>> ResumePhysicalCard(Guid brateraCardId);
        Task<GoogleMapsDataResponse> RetrieveDataFromGoogleMaps(string addressToComplete, string sourceLocation, VehicleType vehicleType, bool isForPerdiem);
        string RoundDecimalStrWithCurrency(string decimalValueStr, string currency);
        /// <summary>
        /// isCache defaults to false, and the awaited result is a string.
        /// </summary>
        Task<string> SaveFileToDestination(string fileName, Stream fileStream, string destination, bool isCache = false);
        List<Contact> SearchContacts(string nameFilter, Guid currentUserId, string currentUserMail);
        Category SelectCategoryFromAssignableCategories(Category selectedCategory, List<Category> categoriesList);
        void SetAttachedFileUploadQueue(Dictionary<Guid, HashSet<AttachedFileUploadRequest>> queue);
        Task SetCompanyTheme(CompanyTheme companyTheme);
        void SetCustomFieldsProjectsChildrenIds(List<Project> projects, List<CustomFieldValue> customFieldValues);
        void SetCustomSplashSettings(bool userCanUseApp);
        void SetDefaultProjectORAutoSelectProjectIfNeeded<F, O>(IWithCustomFields elementWithCustomFields, MileageMobileHelpers mileage, NewItemContext<F, O> context);
        Task<List<ExtendedDelegatedUser>> SetDelegatedAccess();
        Dictionary<string, string> SetEventDetails(Dictionary<string, string> extraData = null);
        Task SetBrateraCardIfNeeded();
        void SetExtendedMissionTags(ExtendedMission extendedMission);
        void SetImageDownloadQueue(Dictionary<Guid, ImageDownloadRequest> queue);
        void SetImageForInvoiceMultiPage(Dictionary<Guid, HashSet<Guid>> invoiceImages);
        void SetImageUploadQueue(Dictionary<Guid, ImageUploadRequest> queue);
        void SetInvalidInput(ValidationResult result, ITextBox textBox);
        void SetInvoiceCurrencyAndLog(Invoice invoice, Currency selectedCurrency);
        /// <summary>
        /// The two strings come back as Item1 and Item2. valueInLocalCurrency and
        /// customConversionRate default to null, so a short call gives neither.
        /// </summary>
        Task<Tuple<string, string>> SetInvoiceValues(string invoiceValue, string invoiceCurrency, string userCurrency, string companyCurrency, DateTime? invoiceDate, string valueInLocalCurrency = null, string customConversionRate = null);
        void SetLastUsedMission(Guid missionId);
        /// <summary>
        /// Both values are strings, including the biometrics choice, which matches the
        /// string-to-string dictionary GetLocalAuthentificationSettings returns.
        /// </summary>
        void SetLocalAuthentificationSettings(string userPin, string userWillUseBiometrics);
        /// <summary>
        /// TryUseOfflineMode returns a TryLoginResult synchronously, unlike the awaited TryLogin
        /// overloads.
        /// </summary>
        void SetLoginResultForOfflineMode(string loginResult);
        void SetNewImagesToAddInDownLoadQueue(Dictionary<Guid, ImageDownloadRequest> queue);
        void SetUserMail(string userMail);
        void SetUserPayIdsIfNeeded(Dictionary<PayIdType, string> userPayIds);
        bool ShouldAddMissionOrderContainerFilters(ExtendedMission mission);
        bool ShouldCheckCIFNIF(Country merchantCountry);
        bool ShouldCheckFieldForPerdiem(bool shouldUpdate, Category category);
        bool ShouldDisplayCreditView(Invoice invoice, PaymentInstrument selectedPaymentInstrument);
        bool ShouldDisplayDefaultvalueByOCR();
        bool ShouldDisplayProject(IWithCustomFields elementWithCustomFields, Category selectedCategory, Country selectedCountry, List<CustomFieldValue> selectedCustomFieldValues, DateTime?[] invoiceDates, CustomFieldContext? customFieldContext = null, CustomFieldUseTypeEnum? customFieldUseType = null);
        bool ShouldDisplayProjectToUser(IWithCustomFields elementWithCustomFields, DateTime? selectedDate = null);
        bool ShouldDisplayTransactionView();
        bool ShouldDisplaySeeTranslatedInvoiceView(Invoice invoice);
        bool ShouldDisplayVehicleAssignment(Tuple<ExtendedVehicle, ExtendedVehicleAssignment> tuple);
        bool CanUseNewApp();
        /// <summary>
        /// This method and ShouldRemoveCustomFieldByCategoryAndProject have identical signatures.
        /// </summary>
        bool ShouldRemoveCustomField<T, O>(CustomField customField, NewItemContext<T, O> context, IWithCustomFields elementWithCustomFields);
        bool ShouldRemoveCustomFieldByCategoryAndProject<T, O>(CustomField customField, NewItemContext<T, O> context, IWithCustomFields elementWithCustomFields);
        bool ShouldSetTTCOfOcrForRuleType(Invoice invoice, RuleType? ruleType);
        bool ShouldShowAdministrativePowerField(VehicleType vehicleType);
        bool ShouldShowCredit(ExtendedInvoice invoice);
        bool ShouldShowFraudDetectionAlert(Invoice invoice, string invoiceValueStr);
        bool ShouldShowIntercom();
        bool ShouldShowLegalArchivingHelp(string photoSource);
        bool ShouldShowLegalStorageIconForInvoiceOrAttachedFile(SignatureInfo signatureInfo);
        bool ShouldDisplayIsReceiptField();
        void ShowLegalArchivingHelpAlert(object activity = null);
        void ShowMessageDialogForMissionDisabledValidateAction(object activity = null);
        /// <summary>
        /// The plain start takes no arguments, while the disabled variant takes a DateTime.
        /// IsLocalAuthentificationDelayFinished takes a bool that picks between the two cases.
        /// </summary>
        void StartLocalAuthentificationDelay();
        void StartLocalAuthentificationDisabledDelay(DateTime disableDate);
        bool StringsAreDifferent(string string1, string string2);
        void LogoutMessage(object uiContext, Action<Action> dispatch, string title, string message);
        Task<UpdateMissionStateResponse> SubmitAll(List<MissionToPrepare> missionToPrepare, Action<Action> dispatch, object activity);
        /// <summary>
        /// activity and actionAfterSubmit are optional here but required in
        /// SubmitVehicleAndAttachedFilesInMemory, so the two are not interchangeable at call sites
        /// that leave them out.
        /// </summary>
        Task SubmitVehicle(Vehicle vehicle, Action<Action> dispatch, AddVehicleMobileHelpers helper, bool isNewItem, object activity = null, Action actionAfterSubmit = null, bool saveAndSubmit = false, Action<bool> enableOrDisableMenuItem = null);
        Task SubmitVehicleAndAttachedFilesInMemory(Vehicle vehicle, Action<Action> dispatch, AddVehicleMobileHelpers helper, bool isNewItem, object activity, Action actionAfterSubmit, bool saveAndSubmit = false, Action<bool> enableOrDisableMenuItem = null);
        Task<BaseResponse<string>> SuspendPhysicalCard(Guid brateraCardId);
        Task<Bratera.Service.Common.LoginResult> SwapCompany(Guid companyId);
        Task SwitchUser(Guid companyId, Guid? delegatedId = null, Guid? delegationId = null);
        /// <summary>
        /// forceSync defaults to true, so a short call passes true, and the awaited bool is the
        /// sync's reported result.
        /// </summary>
        Task<bool> Sync(Action<Action> dispatch, object uiContext = null, bool sendEmail = false, string versionNameOverride = null, bool forceSync = true, bool isFirstSync = false);
        void TrackPaymentOperationsEvents(string eventName, Guid? virtualCardId, string operationType);
        string TransactionsCountStr(List<Transaction> transactions);
        Task<BaseResponse> TranslateInvoice(Guid invoiceId);
        Task<CountResponse> CountProjects(Guid ownerId);
        Task FetchAndStoreActiveMobileMarketingBanner();
        MobileMarketingBanner GetStoredMobileMarketingBanner();
        Task<ValidationResult> TryAddOrUpdateCategory(Action<Action> dispatch, Category category, string name, string description, bool shouldUpdate);
        /// <summary>
        /// Synchronous, and it returns ValidationResult directly. It takes 19 required arguments;
        /// only activityForToast is optional. The flags come as isShared then isExternal.
        /// </summary>
        ValidationResult TryAddOrUpdateContact(
            Action<Action> dispatch,
            Contact contact,
            ContactCompany contactCompany,
            string firstName,
            string lastName,
            string role,
            string mail,
            string phone,
            string companyName,
            string companyAddress,
            string companyCity,
            string companyZipCode,
            string companyPhone,
            string companyWebSite, bool isShared,
            bool isExternal,
            bool shouldUpdateContact,
            bool shouldUpdateContactCompany,
            Dictionary<Guid, string> customFieldsValuesToSaveDic,
            object activityForToast = null);
        /// <summary>
        /// This online variant takes isExternal before isShared, the reverse of
        /// TryAddOrUpdateContact. Both are bool, so the compiler accepts either order, and named
        /// arguments are what keep them apart.
        /// </summary>
        Task<ValidationResult> TryAddOrUpdateContactOnline(Contact contact, ContactCompany contactCompany, string firstName, string lastName, string role, string mail, string phone, string companyName, string companyAddress, string companyCity, string companyZipCode, string companyPhone, string companyWebSite, bool isExternal, bool isShared, Dictionary<Guid, string> customFieldsValuesToSaveDic);
        /// <summary>
        /// The first 29 parameters are required and the last 19 are optional, so this overload
        /// accepts 29 to 48 arguments. Billable state is one bool?, and valueToReimburse and units
        /// are nullable decimals.
        /// </summary>
        Task<ValidationResult> TryAddOrUpdateInvoice(
            Action<Action> dispatch,
            Invoice invoice,
            string name,
            string value,
            PaymentInstrument paymentInstrument,
            Mission mission,
            Category category,
            DateTime? dateInvoice,
            Currency currency,
            string convertedValueStr,
            string invoiceValueInLocalCurrency,
            string description,
            string merchantName,
            Country merchantCountry,
            string merchantCity,
            string merchantZipCode,
            string merchantVatNumber,
            string merchantAddress,
            Project project,
            int? attachedFilesCount,
            bool toReimburse,
            bool? isBillable,
            bool isCredit,
            bool addedNewPhoto,
            bool deletedPhoto,
            bool shouldUpdate,
            string addedPhotoFileType,
            bool shouldCheckDuplicatedInvoices,
            List<CustomFieldValue> selectedCustomFieldValues,
            bool ignoreVATValidation = false,
            bool ignoreCIFNIFValidation = false,
            VAT vat = null,
            MileageExpenses mileageExpenses = null,
            PerDiemExpenses perDiemExpenses = null,
            Guid? vehicle_id = null,
            List<Guest> contacts = null,
            List<Transaction> transactionsToAssign = null,
            Dictionary<Guid, string> customFieldsValuesTosaveDic = null,
            Tuple<bool?, Guid?> customFieldValueProjectId = null,
            decimal? valueToReimburse = null,
            decimal? computedValueToReimburse = null,
            decimal? reimbursementRate = null,
            object activityForToast = null,
            decimal? units = null,
            PhotoSource? photoSource = null,
            DateTime? fakeNowFromUT = null,
            bool exceptionAsked = false,
            bool paymentOcrContext = false);
        /// <summary>
        /// This overload has 50 required parameters and no defaults, so a positional call never
        /// matches both overloads. It takes valueToReimburseStr and unitsStr as strings, splits
        /// billable into isBillableChecked and isBillableSelection, and has no mileageExpenses or
        /// vehicle_id.
        /// </summary>
        Task<ValidationResult> TryAddOrUpdateInvoice(Action<Action> dispatch, object activityForToast, Invoice invoice, string value, string valueToReimburseStr,
            string convertedValueStr, string invoiceValueInLocalCurrency, bool isValueToReimburseVisible, Category category, decimal? reimbursementRate,
            Currency currency, Country merchantCountry, Mission mission, PaymentInstrument paymentInstrument, Project project, int? attachedFilesCount,
            DateTime? dateInvoice, string name, string description, string merchantName, string merchantCity, string merchantZipCode,
            string merchantVatNumber, string merchantAddress, string unitsStr, List<Guest> contacts, Dictionary<Guid, string> customFieldsValuesTosaveDic,
            List<CustomFieldValue> selectedCustomFieldValues, Tuple<bool?, Guid?> customFieldValueProjectId, PhotoSource? photoSource,
            PerDiemExpenses perDiemExpenses, List<Transaction> transactionsToAssign, bool toReimburse, bool isBillableChecked, bool? isBillableSelection,
            bool isCredit, bool addedNewPhoto, bool deletedPhoto, string addedPhotoFileType, VAT vat, bool shouldUpdate, bool shouldCheckDuplicatedInvoices,
            bool ignoreVATValidation, bool ignoreCIFNIFValidation, bool addInvoiceByOcr, bool exceptionAsked, bool valueToReimburseFieldEnabled,
            RulesResult rulesResult, object autoFillMerchantFieldsBasedOnVat, bool paymentOcrContext);
        /// <summary>
        /// budget is a string, and activityForToast is the only optional parameter.
        /// </summary>
        Task<ValidationResult> TryAddOrUpdateMission(Action<Action> dispatch, Mission mission, string name, string description, string budget, bool shouldUpdate, object activityForToast = null);
        /// <summary>
        /// The converted value comes out through the out decimal?, while the returned
        /// ValidationResult carries the outcome.
        /// </summary>
        ValidationResult TryGetConvertedValue(string convertedValueStr, out decimal? invoiceConvertedValue, string message);
        Task<OneClickSignUpResult> TryGetOneClickSignUpInformation(string email, string validationCode = null);
        Task<TryLoginResult> TryLogin(bool isFromSplash = false, bool sendEmail = false);
        Task<TryLoginResult> TryLogin(string login, string password, bool isFromSplash = false);
        Task<TryLoginResult> TryLoginWithAADToken(JwtLoginRequest jwtLoginRequest, bool isFromSplash = false);
        Task<TryLoginResult> TryLoginWithRefreshingUserToken(string userToken, bool isFromSplash = false, bool sendEmail = false);
        bool TryParseDecimal(string strValue, out decimal val);
        bool TryParseInt(string strValue, out int val);
        IEnumerable<decimal> TryParseToDecimal(IList<string> list);
        string TryProcessDecimalToString(decimal decimalValue);
        string TryProcessDecimalToString(decimal decimalValue, string currency, bool formatUsingCurrency = true);
        string TryProcessIntToString(int value);
        string TryProcessIntToString(int value, string language);
        /// <summary>
        /// Of the 54 parameters, the first 52 are required; only activity and
        /// isMileageTripDifferentFromODMTrip have defaults, null and false. Occurrence count and
        /// distances come in as strings, while autoComputedDistance is already a nullable decimal.
        /// </summary>
        Task<ValidationResult> TryProcessMileageExpenses(
            Action<Action> dispatch,
            Invoice invoice,
            string nbOccurenceTxt,
            string workHomeDistance,
            string distanceTotal,
            Vehicle vehicleMileage,
            DateTime? dateTo,
            string distanceOccurence,
            decimal? autoComputedDistance,
            string cityFrom,
            Country countryFrom,
            List<PerdiemOrMileageTripStep> mileageTripSteps,
            string name,
            string valueBox,
            ExtendedMission extendedMission,
            Category category,
            DateTime? dateFrom,
            string mileageCurrencyStr,
            string description,
            Country countryTo,
            string cityTo,
            Project project,
            int? attachedFilesCount,
            List<Guest> contacts,
            bool? isBillable,
            bool shouldUpdate,
            Dictionary<Guid, string> customFieldsValuesDicToSave,
            List<CustomFieldValue> selectedCustomFieldValues,
            Tuple<bool?, Guid?> customFieldValueProjectId,
            FavoriteTypeEnum? departureFavoriteType,
            FavoriteTypeEnum? arrivalFavoriteType,
            RulesResult rulesResult,
            decimal? mileageRate,
            bool toReimburse,
            TripStepsMobileHelper tripStepsMobileHelper,
            decimal? mileageTableRateValue,
            decimal? mileageTableConstantValue,
            string computeMileageEquation,
            List<decimal> usedRates,
            decimal? sumValueAlreadyReimbursed,
            decimal? sumValueToReimburse,
            MileageConfigSourceEnum? mileageConfigSource,
            DateTime? startDate,
            decimal? sumDistanceTraveled,
            DateTime? lastComputedDate,
            Guid? ikRateAssignmentId,
            int? electricalCarIncrease,
            MileageEquationDetails mileageEquationDetails,
            RateType? rateType,
            MissionOrderDetails missionOrderDetails,
            decimal? bikeMobilityValue,
            decimal? bikeMobilityValueInCurrency,
            object activity = null,
            bool isMileageTripDifferentFromODMTrip = false);
        /// <summary>
        /// administrativePower and both distances come in as strings, the same types
        /// IsVehicleModified compares. isElectricalCar is tri-state, and saveAndSubmitVehicle
        /// defaults to false.
        /// </summary>
        Task<ValidationResult> TryProcessVehicle(
            Action<Action> dispatch,
            Vehicle vehicle,
            string vehicleName,
            ExtendedVehicleType vehicleType,
            string administrativePower,
            string distanceFilled,
            string distanceFilledLastYear,
            bool shouldUpdate,
            bool? isElectricalCar,
            Dictionary<Guid, string> customFieldsValuesToSaveDic,
            List<CustomFieldValue> selectedCustomFieldValues,
            object activityForToast = null,
            bool saveAndSubmitVehicle= false);
        Task<ResendValidationMailResponse> TryReSendValidationCodeRequest(string userMail);
        Task<UpdateUserPasswordResponse<LoginResult>> TryResetPassword(string expirationDateInTicksStr, string validationCode, bool isPasswordExpiredContext, bool isTemporaryLoginContext, bool setLightSession, UpdateUserPasswordInput updateInput, object activity = null);
        Task<ValidationResult> TrySendForgotPasswordRequest(string userMail);
        /// <summary>
        /// Only mail, language, country, currency and the three ad identifiers are required. The
        /// rest default to null or false.
        /// </summary>
        Task<TrySignUpResult> TrySignUp(string mail, string language, string country, string currency, string adId, string googleAdId, string idfa, string companyName = null, bool shouldUnsubscribeFromEmails = false, SocialAuth socialAuth = null, string userMailAlias = null, string firstName = null, string lastName = null, string validationCode = null, bool isTest = false);
        Task<BaseResponse> TryUpdateInvoiceBillable(Invoice invoice, Guid userId, bool? isBillable, Action<Action> dispatch, object activityForToast = null);
        /// <summary>
        /// rejectRuleException defaults to false, and valueToReimburse is nullable, so null can be
        /// sent as the amount.
        /// </summary>
        Task<BaseResponse> TryUpdateInvoiceValueToRiemburse(Invoice invoice, Guid userId, decimal? valueToReimburse, Action<Action> dispatch, bool rejectRuleException = false, object activityForToast = null);
        Task<ValidationResult> TryUpdateUserSetting(string lastName, string firstName, string address, string phone, string fax, string zipCode, Guid? defaultProjectId, bool defaultToReimburse, bool autoCropValue, Language language, object activityForToast = null);
        TryLoginResult TryUseOfflineMode();
        ValidationResult TryValidateCompanyContact(bool isExternal, string companyName, string companyAddress, string companyCity, string companyZipCode, string companyPhone, string companyWebSite);
        ValidationResult TryValidateContact(bool isExternal, string firstName, string lastName, string role, string mail, string phone);
        bool TryValidateUserAddress(string address, out ValidationResult validationResult);
        bool TryValidateUserFirstNameOrLastName([AllowNull] string name, bool isFirstName, out ValidationResult validationResult);
        bool TryValidateUserZipCode(string zipCode, out ValidationResult validationResult);
        void UnassignAndDeleteInvoicesFromMission(Action<Action> dispatch, Mission mission, object activity = null);
        Task<BaseResponse> UpdateAdditionalInformationForCompany(UpdateCompanyInput updatedCompany);
        Task<BaseResponse<ExtendedVirtualCard>> UpdateBudget(BudgetAddOrUpdateInput virtualCardUpdateInput);
        void UpdateDBObject<T>(T obj, Action<Action> dispatch, object uiContext = null) where T : class;
        Task<bool> UpdateInvoiceFromReceipt(Guid imageId, Stream imageStream, GpsData gpsData, string fileType, InvoiceSource invoiceSource, [AllowNull] PhotoSource? photoSource, string softwareVersionName = null, bool? doSplit = null, bool? doOcrForPaymentReceipt = null);
        void UpdateInvoiceReceiptFields(Action<Action> dispatch, Guid invoiceId, bool addedNewPhoto, string addedPhotoFileType, PhotoSource? photoSource);
        void UpdateInvoicePaymentOcrState(Guid invoiceId, PaymentOcrReceiptState? paymentOcrReceiptState = null);
        void UpdateInvoicePhotoSource(Guid invoiceId, PhotoSource photoSource, Action<Action> dispatch);
        /// <summary>
        /// Takes both the list and a read-only id-keyed cache of it. The optional Action&lt;T,
        /// T&gt; receives two items of the same type, and the bool result reports the outcome.
        /// </summary>
        bool UpdateItemInObservableCollection<T>(IList<T> collection, IReadOnlyDictionary<Guid, T> collectionCache, T itemToUpdate, Action<T, T> optionalUpdateOperation = null) where T : ABindableWithSyncState;
        /// <summary>
        /// Outcome is reported through the onSuccess and onFail callbacks, both defaulting to null.
        /// UpdateMissionState instead returns its response through the Task.
        /// </summary>
        Task UpdateMissionOrderState(Invoice missionOrder, OperationType? operationType, bool isMissionOrderManagerViewContext = false, Action onSuccess = null, Action<string, string> onFail = null);
        Task<UpdateMissionStateResponse> UpdateMissionState(Mission mission, OperationType operationType, Action<Action> dispatch, object activity = null);
        Task<UpdateMissionStateResponse> UpdateMissionStatus(Guid missionId, string message, bool doValidate, List<Guid> invoiceIdsToReject);
        Task<UpdateUserResponse> UpdateUser(UpdateUserInput updateUserInput);
        /// <summary>
        /// The two overloads differ by parameter order: (id, operation, optional message, optional
        /// callback) returns void, while (id, string message, operation) returns a Task of the
        /// response. A call like (id, "text", op) picks the awaitable one, and (id, op) picks the
        /// void one.
        /// </summary>
        void UpdateVirtualCardState(Guid virtualCardId, OperationType operationType, string message = null, Action onSuccess = null);
        Task<UpdateVirtualCardStateResponse> UpdateVirtualCardState(Guid virtualCardId, string message, OperationType operationType);
        /// <summary>
        /// Both take no lock object, so any locking stays inside the implementation. Both return a
        /// Task that can be awaited.
        /// </summary>
        Task UploadingPendingAttachedFilesUnderLock();
        Task UploadPendingPicturesUnderLock(object context, Action<Action> dispatch);
        bool UserCanAddMileage();
        bool UserCanAddOrUpdatePerdiemFromMobile();
        bool UserCanDisplayGermanPerdiemDetails(Invoice invoice);
        bool UserCanDisplayIEGPerdiemDetails(Invoice invoice);
        bool UserCanSeeVirtualCardsMenu();
        bool UserHasActiveBrateraCard();
        bool UserHasVirtualCards();
        bool UserHasBrateraCards();
        bool UserHasPerdiem();
        bool UserHasPerdiemInCountry(string countryCode);
        bool UserHasGermanPerdiem();
        bool UserHasIEGPerdiem();
        Task ValidateOrSubmitOrClose(ExtendedMission mission, Action<Action> dispatch, object activity = null, Action actionAfterValidateOrSubmit = null);
        Task<ExternalRedirectionLinkResponse> VerifySSo(string userMail);
        Task<BaseResponse> LinkBudgetToCard(BudgetCardLink budgetCardLink);
        Uri GetBrateraCardInvitationUri(string invitationLink);
        Task HandleBrateraCardInvitation();
        /// <summary>
        /// Takes a params array of ITextBox, so any number of boxes, or none, can be passed in one
        /// call.
        /// </summary>
        void EnableDisableEditableSettingsFields(params ITextBox[] textBoxs);
        /// <summary>
        /// Acquire and release are separate calls with a matching fileName, which is marked
        /// AllowNull. Nothing in the signatures ties an acquire to its release, so callers balance
        /// them, for example in try/finally.
        /// </summary>
        void AquireWriterLockForFileStorage([AllowNull] string fileName);
        void ReleaseWriterLockForFileStorage([AllowNull] string fileName);
        Task<BaseResponse<string>> ActivateBrateraPhysicalCard(string cardIdentifier);
        /// <summary>
        /// The reader-lock pair follows the same pattern as the writer-lock pair.
        /// </summary>
        void AquireReaderLockForFileStorage([AllowNull] string fileName);
        void ReleaseReaderLockForFileStorage([AllowNull] string fileName);
        /// <summary>
        /// Takes the amount, the source and target currencies, the source and target distance
        /// units, a flag for constant values, and a required conversion date. The awaited result is
        /// a string.
        /// </summary>
        Task<string> GetConvertedMileageTerm(decimal value, string fromCurrency, string toCurrency, DistanceUnitEnum fromDistanceUnit, DistanceUnitEnum toDistanceUnit, bool isConstantValue, DateTime conversionDate);
    }
}
