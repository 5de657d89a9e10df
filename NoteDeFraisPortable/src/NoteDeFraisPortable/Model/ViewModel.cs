using Acr.UserDialogs;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.ExchangeRates;
using Bratera.Foundations.ExchangeRates.Models;
using Bratera.Foundations.Globalization;
using Bratera.Foundations.Logger;
using Bratera.Helpers;
using Bratera.Service.Client;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Localization;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.WebService;
using NoteDeFraisPortable.WebService.WebAuthenticator;
using PhoneNumbers;
using SQLite;
using Sentry;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using DevicePlatform = Bratera.Device.DevicePlatform;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// This class aims to be the unique point of contact for communicating information between
    /// the parts of the application.
    ///
    /// This instance is entirely in memory :). It is rebuilt at Login time from a synchronization with service
    /// If the user chooses to work in offline mode, the synchronization will be made with a snapshpot of what has been
    /// sent for the user in the backup file.
    ///
    /// Most of the data here is related to the user, we only save application settings in the Device storage).
    ///
    /// Most important part of this file is the Synchronization Code. Every time information is sent to server, the information is
    /// stored offline and a "Sync" is issued in order to fetch the representation of the user as its currently seen by the system.
    /// </summary>
    public partial class ViewModel : BindableObject, IViewModel
    {
        private static IAppContainer appContainer;

        /// <summary>
        /// This reads ViewModel.Current, so it can only be called once a current instance has been
        /// set.
        /// </summary>
        public static bool IsUtContext()
        {
            // Device is recreated on UnitTests - check for device instead to determine if we're in the UT context
            return ViewModel.Current.Device.Platform == DevicePlatform.Service;
        }

        /// <summary>
        /// Folder name used to store invoice pictures in OneDrive
        /// </summary>
        public const string InvoicesPictureFolderName = "Factures";
        public const string InvoicesAttachedFileFolderName = "Attached Files";

        /// <summary>
        /// This constant indicate the minimum time (in minutes) to ommit image upload after modifying an invoice locally.
        /// </summary>
        private const int MinimumMinutesToSkipUpload = 2;
        /// <summary>
        /// As each time we attempt to write in the database we have to aquire the prealably allocated SQLiteConnection object,
        /// The system might issue concurrent transactions when device is under heavy load. So we count modification actions each time,
        /// if the count is more than this value (5), the system will start a transaction, all SQL writes will be fast. Finally, the last
        /// command will stop the transaction, finishing the process.
        /// </summary>
        private const int MinItemsToStartSqlTransaction = 5;

        /// <summary>
        /// Dictionary keeping track of attachedFiles (such as Bills or Vehicule registartions) that have been modified/created
        /// by the user locally and for which an image upload is requested (which is not completed yet).
        /// </summary>
        private static Dictionary<Guid, DateTime> pendingInvoicesToUpload;
        private static Dictionary<Guid, DateTime> pendingAttachedFilesToUpload;
        public const string PropertyVirtualCardAttachedFilesCount = "VirtualCardAttachedFilesCount";
        public bool IsVirtualCardContext { get; set; } = false;
        public bool IsVehicleFormContext { get; set; } = false;
        public bool SimulateImageTimeout { get; set; } = false;
        /// <summary>
        /// This string is used to determine the destination account for mail recipient when force sent.
        /// In Unit tests, we use a different email account in order not to pollute data on message hub.
        /// </summary>
        public const string ExpenseMail = "expenses@mail.example";
        public const string ExpenseStagingMail = "expenses-staging@mail.example";
        private ICurrenciesHandler _currenciesHandler;
        private SemaphoreSlim _currenciesHandlerSemaphore = new SemaphoreSlim(1, 1);
        private SemaphoreSlim _dbTransactionSemaphoreSlim = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Associated Local Storage
        /// </summary>
        private readonly CommonLocalDataBase localDb;

        //All settings keys used
        public const string LastKnownCompanyIdkey = "LastKnownCompanyId";
        public const string SyncDateSettingKey = "SyncDateTicks";
        public const string UserNameSettingKey = "UserName";
        public const string LoginResultSettingKey = "OfflineMode";
        public const string AutoOfflineLoginSettingKey = "AutoOfflineMode";
        public const string ImageUploadQueueSettingKey = "ImageUploadQueue";
        public const string ImageDownloadQueueSettingKey = "ImageDownloadQueue";
        public const string AttachedFileUploadQueueSettingKey = "AttachedFileUploadQueueSettingKey";

        public HashSet<string> PopularCurrenciesForUser { get; set; } = new();

        private Dictionary<string, object> deviceSpecificColorBrushes;
        private readonly Func<string, string> DecryptFunctionFromLocalDb = encrypted => encrypted;

        private readonly MissionState[] MissionOrderFiltersForMissionOrderContainer = new[] { MissionState.Draft, MissionState.Validated, MissionState.Submitted, MissionState.Closed };
        private DateTime? lastSyncDate = null;
        private DateTime lastModelChangeDate = DateTime.UtcNow;

        private Dictionary<Guid, HashSet<Guid>> tagAssignementsPerElementIdToTags;
        private Dictionary<PayIdType, string> userPayIds;
        private ExchangeRateElementType exchangeRateElementType;

        private volatile bool isDbDirty;
        /// <summary>
        /// Lock to prevent multiple sources from triggering the sync
        /// </summary>
        public SemaphoreSlim SyncSemaphoreSlim { get; set; } = new SemaphoreSlim(1, 1);
        public SemaphoreSlim imageDownloadSemaphoreSlim { get; set; } = new SemaphoreSlim(1, 1);

        //max Images to upload per Iteration (0.5MB => 1.5MB) per Image
        private const int imagesToUploadPerIteration = 3;

        /// <summary>
        /// Dictionary references Current UploadQueue, so that image that is being uploaded can be marked as abort (if user Deletes or Updates it)
        /// With this dictionary, we can update the Current UploadQueue instance if it has already been persisted (or even if it has not been persisted),
        /// Until persist call is executed. The dictionary is flushed each time CreateUploadQueue is called (on each service Sync call).
        /// </summary>
        public Dictionary<Guid, ImageUploadRequest> UploadQueue { get; set; } = null;

        /// <summary>
        /// Dictionary references current AttachedFilesUploadQueue, so that AttachedFiles (Admin Documents) that are being uploaded can be marked as abort (if user Deletes or Updates it).
        /// With this dictionary, we can update the Current AttachedFilesUploadQueue instance if it has already been persisted (or even if it has not been persisted),
        /// Until persist call is executed. The dictionary is flushed each time CreateUploadQueue is called (on each service Sync call).
        /// </summary>
        public Dictionary<Guid, HashSet<AttachedFileUploadRequest>> AttachedFilesUploadQueue { get; set; } = null;

        public List<ExtendedRule> CurrentInvoiceAffectedRules { get; set; } = null;

        public List<Tuple<CancellationTokenSource, bool>> RulesCancellationTokens { get; set; } = new ();

        #region Cached fields
        private List<ExtendedRule> extendedRulesCache = null;
        private List<Tag> userGroupsBasedOnSimpleTagsCache = null;
        /// <summary>
        /// Each element has a list of tags like : UserGroup - Simple - ...
        /// key is (guid,boolean). guid is an id of element and boolean is true for invoices and false for missions.
        /// </summary>
        private Dictionary<Tuple<Guid, bool>, List<Tag>> elementTagsDic = null;
        #endregion Cached fields

        #region Image Current Cache
        private Dictionary<Guid, ImageDownloadRequest> imageDownloadQueue = new Dictionary<Guid, ImageDownloadRequest>();
        #endregion

        /// <summary>
        /// Create a new instance of the model and build it by syncing with the server.
        /// </summary>
        public ViewModel(IAppContainer appContainer, IBrateraBaseClient service, CommonLocalDataBase localDb, IDevice device, IWebAuthenticator webAuthenticator)
        {
            try
            {
                Logger.Trace("Constructing ViewModel");
                Service = service;
                this.localDb = localDb;
                Device = device;
                // The database starts out dirty so that the first sync does a full exchange with
                // the server.
                this.isDbDirty = true;
                // A null authenticator falls back to the built-in BrateraWebAuthenticator.
                WebAuthenticator = webAuthenticator is not null ? webAuthenticator : new BrateraWebAuthenticator();
                perdiemHelpers = new PerDiemHelpers();
                ResetCollections(false);
                Languages = new List<Language>
                {
                    new Language("Deutsch", "DE"),
                    new Language("English", "EN"),
                    new Language("Español", "ES"),
                    new Language("Français", "FR"),
                    new Language("Italiano", "IT"),
                    new Language("Nederlands ", "NL"),                               
                    new Language("Português", "PT"),
                    new Language("Polski ", "PL"),                   
                    new Language("Swedish ", "SV"),          
                }.ToList();
                
                // The theme and localization are set up before appContainer.Init, so services
                // created there can use them. InitLocalization also reads ExtendedMissions, which
                // ResetCollections must have created.
                InitCompanyTheme();
                InitLocalization();
                this.PopulateMealDetailsList();
                this.InitStateColors();

                // The static container is assigned only after Init succeeds, so a container whose
                // Init threw is never stored.
                appContainer.Init(this);
                ViewModel.appContainer = appContainer;
                
                TryUseOfflineMode();

                Device.AppCenterTrackEvent("ViewModel Created");
            }
            catch(Exception ex)
            {
                AppCenterReportException(ex);
                // Any failure during construction clears the local values, so the next start does
                // not reuse state that might be broken.
                Logout(false, false);
            }
        }

        /// <summary>
        /// Loads the user data from the local database, then syncs with the server if needed.
        /// </summary>
        public async Task InitViewModel(Action<Action> syncDispatcher = null)
        {
            Device.AppCenterTrackEvent("ViewModel-Init");
            await SyncSemaphoreSlim.WaitAsync();
            try
            {
                IsViewModelInitialized = false;
                // If the setting is missing or does not deserialize, the default company
                // configuration is used.
                CompanySettings = SerializationHelpers.FromSerializedString<Dictionary<string, string>>(Device.GetSetting("CompanySettings"), SerializationType.Json) ?? GetDefaultCompanyConfig();

                // Categories with SyncState Deleted are left out of memory even though they stay
                // in the local database.
                Categories.AddRange(localDb.GetCategories().Where(c => c.SyncState != SyncState.Deleted).OrderBy(c => c.Name));
                Logger.Trace($"ViewModel-Categories | {Categories.Count}");

                // Tag assignments load on a separate task while the other collections load on this
                // thread. The task is waited on before the try block ends, so callers never see a
                // partial TagAssignments list.
                var tagAssignmentsLoading = new Task(() =>
                {
                    // The lock makes sure that other code taking the same lock never reads
                    // TagAssignments while AddRange is still writing to it.
                    lock (_syncTagAssignmentsLock)
                    {
                        TagAssignments.AddRange(localDb.GetTagAssignments());
                    }
                    Logger.Trace($"ViewModel-TagAssignments | {TagAssignments.Count}");
                });
                tagAssignmentsLoading.Start();

                PaymentInstruments.AddRange(localDb.GetPaymentInstruments().Where(c => c.SyncState != SyncState.Deleted));
                Logger.Trace($"ViewModel-PaymentInstruments | {PaymentInstruments.Count}");

                UserProjects.AddRange(localDb.GetUserProjects());
                Logger.Trace($"ViewModel-UserProjects | {UserProjects.Count}");

                lock (_projectsLock)
                {
                    Projects = localDb.GetProjects();
                    Logger.Trace($"ViewModel-Projects | {Projects.Count}");
                }

                Rules.AddRange(localDb.GetRules(RuleElementType.Invoices));
                Logger.Trace($"ViewModel-Rules | {Rules.Count}");

                VirtualCardRules.AddRange(localDb.GetRules(RuleElementType.VirtualCards));
                Logger.Trace($"ViewModel-VirtualCardRules | {VirtualCardRules.Count}");

                CustomFields.AddRange(localDb.GetCustomFields());
                Logger.Trace($"ViewModel-CustomFields | {CustomFields.Count}");

                CustomFieldsValues.AddRange(localDb.GetCustomFieldValues());
                // This needs Projects to be loaded first, because child projects are matched by
                // ExternalId against that list.
                SetCustomFieldsProjectsChildrenIds(Projects, CustomFieldsValues);
                Logger.Trace($"ViewModel-CustomFieldsValues | {CustomFieldsValues.Count}");

                // The pending-upload maps are static and are replaced on each initialization, so
                // the last ViewModel to initialize decides their content.
                pendingInvoicesToUpload = new Dictionary<Guid, DateTime>();
                pendingAttachedFilesToUpload = new Dictionary<Guid, DateTime>();

                // The per-diem configuration is resolved before invoices and missions are built,
                // because it is passed into GetExtendedInvoicesAndMissions.
                IPerdiemConfiguration activePerdiemConfig = perdiemHelpers.GetLastActivePerdiemConfig(GetPerDiemConfig(), null);

                Tags.AddRange(localDb.GetTags());
                Logger.Trace($"ViewModel-Tags | {Tags.Count}");

                // Categories, payment instruments and projects must be filled before this call,
                // because every extended invoice and mission is built against them.
                var (extendedMissions, extendedInvoices) = await GetExtendedInvoicesAndMissions(Categories, PaymentInstruments, Projects, activePerdiemConfig);
                Logger.Trace("ViewModel-GetExtendedInvoicesAndMissions");

                // Null currencies are dropped, and the HashSet keeps each currency code only once.
                PopularCurrenciesForUser = new HashSet<string>(extendedInvoices.Select(i => i.Currency).Where(c => c != null));
                Logger.Trace($"ViewModel-PopularCurrenciesForUser | {PopularCurrenciesForUser.Count}");

                ExtendedMissions.AddRange(extendedMissions);
                Logger.Trace($"ViewModel-ExtendedMissions | {ExtendedMissions.Count}");

                ExtendedInvoices.AddRange(extendedInvoices);
                Logger.Trace($"ViewModel-ExtendedInvoices | {ExtendedInvoices.Count}");

                // This runs after ExtendedInvoices is filled, because vehicles are built from
                // those invoices.
                var extendedVehicles = LoadExtendedVehicles();
                Logger.Trace($"ViewModel-ExtendedVehicles | {extendedVehicles.Count}");

                VehicleAssignments.AddRange(localDb.GetVehicleAssignments());
                Logger.Trace($"ViewModel-VehicleAssignments | {VehicleAssignments.Count}");

                var virtualCards = localDb.GetVirtualCards();
                // User.Id is read here without a null check, so a missing User throws and ends in
                // the catch, which logs out.
                ExtendedVirtualCards.AddRange(virtualCards.Select(card => new ExtendedVirtualCard(
                    card,
                    GetLocContextToUse(),
                    User.Id,
                    card.Project_Id.HasValue ? Projects.FirstOrDefault(p => p.Id == card.Project_Id.Value) : null,
                    DecryptFunctionFromLocalDb)).ToList());
                Logger.Trace($"ViewModel-VirtualCards | {ExtendedVirtualCards.Count}");

                Transactions.AddRange(localDb.GetTransactions());
                Logger.Trace($"ViewModel-Transactions | {Transactions.Count}");

                InvoiceTransactions.AddRange(localDb.GetInvoiceTransactions());
                Logger.Trace($"ViewModel-InvoiceTransactions | {InvoiceTransactions.Count}");

                Absences.AddRange(localDb.GetAbsences());
                Logger.Trace($"ViewModel-Absences | {Absences.Count}");

                VehicleTypes = new List<ExtendedVehicleType>
                {
                    new ExtendedVehicleType(VehicleType.Car, "vehicle.type.car"),
                    new ExtendedVehicleType(VehicleType.Moped, "vehicle.type.moped"),
                    new ExtendedVehicleType(VehicleType.Motorcycle, "vehicle.type.motocyle"),
                    new ExtendedVehicleType(VehicleType.Scooter, "vehicle.type.scooter"),
                    new ExtendedVehicleType(VehicleType.Bicycle, "vehicle.type.bicycle"),
                };

                MileageConfig = SerializationHelpers.FromSerializedString<List<MileagesConfiguration>>(Device.GetSetting("MileageConfig"), SerializationType.Json);
                UploadQueue = GetImageUploadQueue();
                AttachedFilesUploadQueue = GetAttachedFilesUploadQueue();

                // Wait rethrows any failure of the background load as an AggregateException, which
                // the catch below reports before logging out.
                tagAssignmentsLoading.Wait();
                Device.AppCenterTrackEvent("ViewModel-DONE");
            }
            catch (Exception e)
            {
                AppCenterReportException(e);
                Logout(false, false);
            }
            finally
            {
                // The semaphore is released only when it is held, so a count already restored
                // elsewhere never goes above its maximum of 1, which would make Release throw
                // SemaphoreFullException.
                if (SyncSemaphoreSlim != null && SyncSemaphoreSlim.CurrentCount == 0)
                {
                    SyncSemaphoreSlim.Release();
                }
                else
                {
                    Logger.Trace("SyncSemaphoreSlim already released");
                }

                // This is set in finally, so it becomes true even after a failed load that has
                // already called Logout.
                IsViewModelInitialized = true;

                // This check runs in the finally block, after the semaphore is released, so the
                // Sync call below can take the semaphore itself without deadlocking against this
                // method.
                bool defaultMissionMissing = User != null
                    && localDb.GetMissions()?.FirstOrDefault(m => m.MissionType == MissionType.Default) == null;
                // A logged-in user with no default mission in the local database forces a sync and
                // marks the database dirty so the sync actually pulls from the server.
                if (defaultMissionMissing)
                {
                    ShouldSyncAfterViewModelInitialization = true;
                    isDbDirty = true;
                }

                if (ShouldSyncAfterViewModelInitialization)
                {
                    Logger.Trace("ViewModel-Sync");
                    await Sync(syncDispatcher ?? new Action<Action>(MainThread.BeginInvokeOnMainThread), null, false, null, true, false);
                    // The flag is cleared only after the sync completes. If Sync throws, the flag
                    // stays set and the exception leaves this method from inside finally.
                    ShouldSyncAfterViewModelInitialization = false;
                }
            }
        }

        public async Task<(List<ExtendedMission>, List<ExtendedInvoice>)> GetExtendedInvoicesAndMissions(IEnumerable<Category> allCategories, IEnumerable<PaymentInstrument> allPaymentInstruments, IEnumerable<Project> allProjects, IPerdiemConfiguration activePerdiemConfig)
        {
            return await localDb.GetExtendedInvoicesAndMissions(allCategories, allPaymentInstruments, allProjects, activePerdiemConfig, this);
        }

        public List<ExtendedVehicle> LoadExtendedVehicles()
        {
            localDb.GetExtendedVehicles(ExtendedInvoices, out List<ExtendedVehicle> extendedVehicles, HasWorkflowByVehicles());
            ExtendedVehicles.Clear();
            ExtendedVehicles.AddRange(extendedVehicles);
            return extendedVehicles;
        }

        public void LoadExtendedMissionOrders()
        {
            localDb.GetExtendedMissionOrders(Categories, PaymentInstruments, Projects, out List<ExtendedInvoice> missionOrders);
            ExtendedMissionOrders.Clear();
            ExtendedMissionOrders.AddRange(missionOrders);
        }

        public string GetUnitLabelKey(Category category)
        {
            return ICategoryExtensions.IsLodging(category) ? "invoice.form.lodging" : "invoice.form.units";
        }

        /// <summary>
        /// This fills in the ids of the child projects on each custom field value. The values refer
        /// to those projects by ExternalId only. If there are no values, no child ids, or no
        /// matching projects, nothing happens.
        /// </summary>
        public void SetCustomFieldsProjectsChildrenIds(List<Project> projects, List<CustomFieldValue> customFieldValues)
        {
            if (customFieldValues.IsNullOrEmpty())
            {
                return;
            }

            var projectsExternalIds = new List<string>();
            foreach (var customFieldValue in customFieldValues)
            {
                if (!customFieldValue.ProjectsChildrenExternalIds.IsNullOrEmpty())
                {
                    // Union removes duplicates, so an ExternalId shared by several values is
                    // looked up only once.
                    projectsExternalIds = projectsExternalIds.Union(customFieldValue.ProjectsChildrenExternalIds).ToList();
                }
            }

            if (projectsExternalIds.IsNullOrEmpty())
            {
                return;
            }

            var childrenProjects = projects.Where(p => projectsExternalIds.Contains(p.ExternalId)).ToList();
            if (!childrenProjects.IsNullOrEmpty())
            {
                // ToDictionary throws if two matched projects have the same ExternalId.
                var projectIdsByExternalId = childrenProjects.ToDictionary(p => p.ExternalId, p => p.Id);
                CustomFieldHelpers.SetChildrenProjectsIds(projectIdsByExternalId, customFieldValues);
            }
        }

        public void InitCompanyTheme()
        {
            CompanyTheme companyTheme = null;
            string serializedTheme = Device.GetSetting("CompanyTheme");
            if (!string.IsNullOrWhiteSpace(serializedTheme))
            {
                companyTheme = SerializationHelpers.FromSerializedString<CompanyTheme>(serializedTheme, SerializationType.Json);
            }
            CompanyThemeHandler = new CompanyThemeHandler(companyTheme);
        }

        /// <summary>
        /// The partner id becomes the logo id, and a theme without a primary color gets a default
        /// before it is saved. A null theme clears the setting and no logo is downloaded.
        /// </summary>
        public async Task SetCompanyTheme(CompanyTheme companyTheme)
        {
            if (companyTheme != null && User?.Company?.Partner != null)
            {
                companyTheme.MobileLogoId = User.Company.Partner.Id.ToString();
            }
            if (companyTheme != null && companyTheme.PrimaryColor == null)
            {
                companyTheme.PrimaryColor = "#3366FF";
            }

            Device.SetSetting("CompanyTheme", companyTheme == null ? null : SerializationHelpers.ToSerializedString(companyTheme, SerializationType.Json, false));
            CompanyThemeHandler.CompanyTheme = companyTheme;

            if (CompanyThemeHandler.CompanyTheme?.MobileLogoId != null)
            {
                Guid logoId = CompanyThemeHandler.GetLogoId();
                // An empty logo id means there is no logo to download.
                if (logoId != Guid.Empty)
                {
                    await DownloadLogo(logoId);
                }
            }
        }

        /// <summary>
        /// Any platform other than Android or iOS, including the unit-test Service platform, uses
        /// the Service localization environment.
        /// </summary>
        private static LocalizationEnvironment GetLocalizationEnvironmentFromDevice(DevicePlatform devicePlatform)
        {
            switch (devicePlatform)
            {
                case DevicePlatform.Android:
                    return LocalizationEnvironment.Android;
                case DevicePlatform.iOS:
                    return LocalizationEnvironment.iOS;
                default:
                    return LocalizationEnvironment.Service;
            }
        }

        public void InitLocalization()
        {
            var environment = GetLocalizationEnvironmentFromDevice(Device.Platform);
            // Company-specific strings from the user's settings are layered over the base
            // localization. With no user, the argument is null.
            Localization = LocalizationManager.GetLocalizationManager(environment, GetLocContextToUse()).CloneWithCustomStringsFromSettings(User?.CompanyConfigurationSettings);
            CountriesManager.Init();
            // The country names follow the language chosen by the localization manager, so this
            // must run after Localization is assigned.
            CountryManager = CountriesManager.Current[Localization.Language];
            Countries = CountryManager.AllCountries.Select(country => new Country(country)).ToList();

            // The name of the default mission is re-localized here, so it follows the current
            // language rather than whatever was stored.
            var defaultMission = ExtendedMissions.FirstOrDefault(m => m.MissionType == MissionType.Default);
            if (defaultMission != null)
            {
                defaultMission.Name = Localization.GetLocalizedString("mission.default.name");
            }
        }

        public bool IsDefaultMissionAvailable()
        {
            return ExtendedMissions?.Any(m => m.MissionType == MissionType.Default) ?? false;
        }

        /// <summary>
        /// Bindable model changed.
        /// </summary>
        private void NotifyModelChanged()
        {
            // The change date is stamped before handlers run, so a handler sees the updated date.
            lastModelChangeDate = DateTime.UtcNow; // Local dirty date
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            var handler = ModelChanged;
            if (handler != null)
            {
                Logger.Trace("Executing ModelChanged event");
                handler();
            }
        }


        public string GoogleAdId { get; set; } = "";
        public string IDFA { get; set; } = "";
        public string AdId { get; set; } = "";
    }
}
