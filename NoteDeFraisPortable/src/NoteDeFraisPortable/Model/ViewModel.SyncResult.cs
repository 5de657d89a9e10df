/*
 * Applies one server sync result to the view model and handles related lookups of contacts and
 * missions. ProcessResult first truncates any tables and collections the server names, then
 * applies each entity list's changes in a fixed order, persists and deserializes configuration
 * strings, and queues UI actions. Those queued actions run through ExecuteAll, either on the
 * caller's dispatcher or inline, and end with a cache refresh and a model-changed notification.
 * Other members lazily load contacts under a shared lock, pick a localization context, reset
 * in-memory collections on logout or user switch, and filter missions and mission orders for
 * editing and assignment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Bratera.Service.Client;

using Bratera.Device;
using Bratera.Service.Common;
using Bratera.Service.Common.Exceptions;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.Model.Mileages;

using Bratera.Common.Taxes;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.Globalization;
using Bratera.Helpers;
using NoteDeFraisPortable.Helpers;
using Newtonsoft.Json;
using Sentry.Internal.Extensions;

using NoteDeFraisPortable.WebService;
using NoteDeFraisPortable.Mobile;
using NoteDeFraisPortable.Mobile.Utils;

using static NoteDeFraisPortable.Mobile.Utils.Logger;

using Bratera.Foundations.ImageToolKit;
using System.Collections.Immutable;
using System.IO;
using Bratera.Foundations.Logger;
using NoteDeFraisPortable.Model.PerDiem;
using Acr.UserDialogs;
using System.Threading.Tasks.Dataflow;
using Task = System.Threading.Tasks.Task;
using NoteDeFraisPortable.Model.Mileages;
using PhoneNumbers;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        #region List Management

        /// <summary>
        /// Processed-item counts are compared before and after each group of entity lists to decide
        /// which derived caches to drop. UI-side work is not run during processing but collected in
        /// actionsToExcuteOnUI and executed once at the end. Catalog lists such as categories, tags
        /// and rules are processed before invoices, transactions and absences.
        /// </summary>
        public async Task ProcessResult(string syncToken, SyncResult syncResult, Action<Action> dispatch, Sentry.ITransactionTracer currentSyncTransaction, object uiContext = null)
        {
            bool rulesHaveChanged = false;
            bool tagsOrTagAssignementsHaveChanged = false;
            bool categoriesHaveChanged = false;
            // Cleared here and set again near the end by SetUserPayIdsIfNeeded from this sync
            // result.
            userPayIds = null;

            Logger.Trace("Start ProcessResult");

            // Truncation runs before any change list is applied, so a truncated table or
            // collection starts empty and is refilled by the changes that follow.
            TruncateTablesAndCollectionsIfNeeded(syncResult.TablesToTruncate);
            // A large capacity is reserved when Categories is empty, which happens on a first sync
            // or after a reset; otherwise a small one is used.
            List<Tuple<Action, object>> actionsToExcuteOnUI = new List<Tuple<Action, object>>(Categories.Count == 0 ? 20000 : 16);

            int lastProcessedItemsCount = 0;
            int processedItems = 0;
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.Categories, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            // Nothing has been counted before categories, so any processed category item makes
            // this flag true.
            categoriesHaveChanged = processedItems != 0;
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.Tags, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.TagAssignments, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            // lastProcessedItemsCount is still 0 here, so the flag is true when categories, tags
            // or tag assignments processed any item, e.g. 3 categories and 0 tags still gives
            // true.
            tagsOrTagAssignementsHaveChanged = lastProcessedItemsCount != processedItems;
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.Missions, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.Vehicles, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.VehicleAssignment, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.Projects, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.UserProjects, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.VirtualCards, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.PaymentInstruments, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            // Invoices are the only list given add, update and delete callbacks, which queue photo
            // downloads and track currencies.
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.Invoices, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, addAction: OnAddInvoice, updateAction: OnUpdateInvoice, deleteAction: OnDeleteInvoice, uiContext: uiContext);
            // Runs after invoices are applied so that images queued by OnAddInvoice are taken into
            // account.
            this.UpdateDownLoadImageQueue();

            lastProcessedItemsCount = processedItems;
            // The baseline is taken just before rules, so rulesHaveChanged reflects only rule
            // items, e.g. 40 before and 42 after gives true.
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.Rules, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            rulesHaveChanged = lastProcessedItemsCount != processedItems;
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.Contacts, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.ContactCompanies, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.CustomFields, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.CustomFieldValues, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            lastProcessedItemsCount = processedItems;
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.Transactions, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.InvoiceTransactions, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);
            processedItems += await ProcessListSyncChanges(dispatch, syncToken: syncToken, syncResult.Absences, actionsToExcuteOnUI, currentSyncTransaction: currentSyncTransaction, uiContext: uiContext);

            // Company and mileage configuration are skipped only when null, while the per diem,
            // virtual payment and field position strings are also skipped when empty.
            if (syncResult.CompanyConfigStr != null)
            {
                // Each configuration string is stored in device settings before it is deserialized
                // into the in-memory property.
                Device.SetSetting("CompanySettings", syncResult.CompanyConfigStr);

                CompanySettings = syncResult.CompanyConfigStr.FromSerializedString<Dictionary<string, string>>();

                // A missing or blank theme entry resets the theme by passing null.
                if (CompanySettings.TryGetValue("CompanyTheme", out string companyThemeStr) && !string.IsNullOrWhiteSpace(companyThemeStr))
                {
                    var companyTheme = companyThemeStr.FromSerializedString<CompanyTheme>();
                    SetCompanyTheme(companyTheme);
                }
                else
                {
                    SetCompanyTheme(null);
                }

                // Called whenever company settings are replaced.
                ReloadMealTime();
            }

            if (syncResult.MileageConfigStr != null)
            {
                Device.SetSetting("MileageConfig", syncResult.MileageConfigStr);
                MileageConfig = syncResult.MileageConfigStr.FromSerializedString<List<MileagesConfiguration>>();
            }


            // Per diem configuration uses a whitespace check, so a blank string leaves the stored
            // setting and PerDiemConfig unchanged.
            if (!string.IsNullOrWhiteSpace(syncResult.PerDiemConfigStr))
            {

                Device.SetSetting("PerDiemConfig", syncResult.PerDiemConfigStr);
                PerDiemConfig = syncResult.PerDiemConfigStr.FromSerializedString<List<PerDiemConfiguration>>();
            }

            if (!string.IsNullOrEmpty(syncResult.UserPerDiemConfigStr))
            {
                Device.SetSetting("UserPerDiemConfig", syncResult.UserPerDiemConfigStr);
                // Deserialized as concrete PerDiemConfiguration items, then cast to the interface
                // list the property holds.
                UserPerdiemConfig =
                    syncResult.UserPerDiemConfigStr.FromSerializedString<List<PerDiemConfiguration>>().Cast<IPerdiemConfiguration>().ToList();
            }

            if(!string.IsNullOrEmpty(syncResult.VirtualPaymentConfigStr))
            {
                Device.SetSetting("VirtualPaymentConfig", syncResult.VirtualPaymentConfigStr);
                VirtualPaymentConfig = syncResult.VirtualPaymentConfigStr.FromSerializedString<VirtualPaymentConfig>() ;
            }
            if(!string.IsNullOrEmpty(syncResult.FieldsPositionsStr))
            {
                Device.SetSetting("FieldsPositions", syncResult.FieldsPositionsStr);
                FieldsPositions = syncResult.FieldsPositionsStr.FromSerializedString<List<FieldsPositionsType>>();
            }
            // mileage configuration
            CompanyDefaultMileageConfigIkRatesId = syncResult.CompanyDefaultMileageConfigIkRatesId;
            // CompanyDefaultMileageConfigIkRatesId on the line above is assigned even when the
            // result carries no mileage configuration.
            SetUserPayIdsIfNeeded(syncResult.UserPayIds);
            // The lambda captures the three flags computed above and runs after all queued UI
            // actions.
            Action refreshCacheAction = () =>
                RefreshCache(tagsOrTagAssignementsHaveChanged: tagsOrTagAssignementsHaveChanged, rulesHaveChanged: rulesHaveChanged, categoriesHaveChanged: categoriesHaveChanged);
            actionsToExcuteOnUI.Add(new Tuple<Action, object>(refreshCacheAction, null));
            // Because the refresh action was just added, the list is never empty here and
            // ExecuteAll always dispatches.
            ExecuteAll(actionsToExcuteOnUI, dispatch);
        }

        /// <summary>
        /// The value is a semicolon-separated list of entity type names, e.g. "Invoice;Tag" clears
        /// the Invoice and Tag tables and then ExtendedInvoices and Tags. Null or empty input does
        /// nothing.
        /// </summary>
        public void TruncateTablesAndCollectionsIfNeeded(string tablesToTruncate)
        {
            if (tablesToTruncate.IsNullOrEmpty())
                return;

            Logger.Trace("Truncating tables and collections");
            string[] collectionsToTruncate = tablesToTruncate.Split(';');

            localDb.TruncateTablesByName(collectionsToTruncate);
            TruncateCollectionsByName(collectionsToTruncate);
        }

        /// <summary>
        /// Names are matched against entity type names through nameof, so "Vehicle" resets
        /// ExtendedVehicles and "VirtualCard" resets ExtendedVirtualCards. A name with no matching
        /// case is ignored here, although the local database may still truncate it.
        /// </summary>
        private void TruncateCollectionsByName(string[] collectionsToTruncate)
        {
            foreach (string collectionToTruncate in collectionsToTruncate)
            {
                switch (collectionToTruncate)
                {
                    case nameof(Invoice):
                        ExtendedInvoices = new List<ExtendedInvoice>();
                        break;
                    case nameof(Mission):
                        ExtendedMissions = new List<ExtendedMission>();
                        break;
                    case nameof(PaymentInstrument):
                        PaymentInstruments = new List<PaymentInstrument>();
                        break;
                    case nameof(Category):
                        Categories = new List<Category>();
                        break;
                    case nameof(Project):
                        Projects = new List<Project>();
                        break;
                    case nameof(UserProject):
                        UserProjects = new List<UserProject>();
                        break;
                    case nameof(Vehicle):
                        ExtendedVehicles = new List<ExtendedVehicle>();
                        break;
                    case nameof(VehicleAssignment):
                        VehicleAssignments = new List<VehicleAssignment>();
                        break;
                    case nameof(Rule):
                        Rules = new List<Rule>();
                        break;
                    case nameof(Contact):
                        Contacts = new List<Contact>();
                        break;
                    case nameof(ContactCompany):
                        ContactCompanies = new List<ContactCompany>();
                        break;
                    case nameof(CustomField):
                        CustomFields = new List<CustomField>();
                        break;
                    case nameof(CustomFieldValue):
                        CustomFieldsValues = new List<CustomFieldValue>();
                        break;
                    case nameof(Tag):
                        Tags = new List<Tag>();
                        break;
                    case nameof(TagAssignment):
                        TagAssignments = new List<TagAssignment>();
                        break;
                    case nameof(Transaction):
                        Transactions = new List<Transaction>();
                        break;
                    case nameof(InvoiceTransaction):
                        InvoiceTransactions = new List<InvoiceTransaction>();
                        break;
                    case nameof(VirtualCard):
                        ExtendedVirtualCards = new List<ExtendedVirtualCard>();
                        break;
                    case nameof(Absence):
                        Absences = new List<Absence>();
                        break;

                }
            }
        }
        #endregion

        /// <summary>
        /// Forwards the image to the service as a payment receipt using the current user's token.
        /// </summary>
        public Task<bool> UpdateInvoiceFromReceipt(Guid imageId, Stream imageStream, GpsData gpsData, string fileType, InvoiceSource invoiceSource, PhotoSource? photoSource,
            string softwareVersionName = null, bool? doSplit = null, bool? doOcrForPaymentReceipt = null)
        {
            return Service.AddImageForPaymentReceipt(User.UserToken, imageId, imageStream, gpsData, false, fileType: fileType, invoiceSource: invoiceSource, photoSource: photoSource);
        }

        /// <summary>
        /// Tag and category changes invalidate the tag lookup caches, and tag, rule or category
        /// changes invalidate the extended rules cache. elementTagsDic is replaced with an empty
        /// dictionary rather than set to null.
        /// </summary>
        private void RefreshCache(bool tagsOrTagAssignementsHaveChanged, bool rulesHaveChanged, bool categoriesHaveChanged)
        {
            if (tagsOrTagAssignementsHaveChanged || categoriesHaveChanged)
            {
                tagAssignementsPerElementIdToTags = null;
                userGroupsBasedOnSimpleTagsCache = null;
                elementTagsDic = new Dictionary<Tuple<Guid, bool>, List<Tag>>();
            }

            if (tagsOrTagAssignementsHaveChanged || rulesHaveChanged || categoriesHaveChanged)
            {
                extendedRulesCache = null;
            }
        }

        /// <summary>
        /// Appends NotifyModelChanged so observers are notified after every queued action has run.
        /// The list is then run through dispatch when one is supplied, otherwise on the calling
        /// thread.
        /// </summary>
        private void ExecuteAll(List<Tuple<Action, object>> actions, Action<Action> dispatch)
        {
            Logger.Trace("ExecuteAll : " + actions.Count);
            if (actions == null || !actions.Any())
                return;

            actions.Add(new Tuple<Action, object>(NotifyModelChanged, null));

            if (dispatch != null)
                dispatch(() => ExecuteAll(actions));
            else
                ExecuteAll(actions);

            Logger.Trace("ExecuteAll-End : " + actions.Count);
        }

        /// <summary>
        /// Each action runs in its own try block, so one failing action is reported and the rest
        /// still run. When a payload object is attached, its type name and serialized form are
        /// added to the report. In a unit-test context the exception is rethrown, stopping the
        /// loop.
        /// </summary>
        private static void ExecuteAll(List<Tuple<Action, object>> actions)
        {
            foreach (var action in actions)
            {
                try
                {
                    action.Item1();
                }
                catch (Exception ex)
                {
                    if (action.Item2 == null)
                        AppCenterReportException(ex);
                    else
                        AppCenterReportException(ex,
                            new Dictionary<string, string>
                            { { "Poisonous " + action.Item2.GetType().Name + " : ", action.Item2.ToSerializedString() } });

                    if (IsUtContext())
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Any exception is reported rather than propagated, so one bad invoice does not stop the
        /// others in the same sync.
        /// </summary>
        private async Task OnAddInvoice(Invoice addedInvoice)
        {
            try
            {
                Logger.Trace($"OnAddInvoice | AddedInvoiceId | {addedInvoice?.Id}");

                if (addedInvoice.HasPhoto)
                    QueueImageForDownload(addedInvoice.Id);

                if (addedInvoice.Currency != null)
                {
                    // The collection itself is the lock object, so other writers must lock on it
                    // too.
                    lock (PopularCurrenciesForUser)
                    {
                        PopularCurrenciesForUser.Add(addedInvoice.Currency);
                    }
                }
            }
            catch (Exception ex)
            {
                AppCenterReportException(ex);
            }
        }

        /// <summary>
        /// A logged-in user's language and company configuration take priority. Without a user,
        /// only the first segment of the current culture name is checked against four supported
        /// languages, and anything else falls back to "en". For example, "fr-CA" gives "fr", while
        /// "it-IT" or an empty culture name gives "en".
        /// </summary>
        private LocContext GetLocContextToUse()
        {
            string langTouse;
            Dictionary<string, string> companyConf;

            if (User != null)
            {
                langTouse = User.Language.ToLowerInvariant();
                companyConf = User.CompanyConfigurationSettings;
            }
            else
            {
                companyConf = null;
                langTouse = "en";
                var split = CultureInfo.CurrentCulture?.Name?.Split('-');
                if (!split.IsNullOrEmpty())
                {
                    switch (split[0].Trim().ToLowerInvariant())
                    {
                        case "fr":
                            langTouse = "fr";
                            break;
                        case "de":
                            langTouse = "de";
                            break;
                        case "es":
                            langTouse = "es";
                            break;
                        case "sv":
                            langTouse = "sv";
                            break;
                    }
                }
            }

            return new LocContext(langTouse, companyConf);
        }

        #region Contacts

        /// <summary>
        /// Uses double-checked locking on objectToLock so concurrent callers load from the local
        /// database at most once. An empty list counts as not loaded, so it is reloaded on every
        /// call while it stays empty.
        /// </summary>
        public void LoadContactCompaniesIfNeeded(bool shouldTrancateResult)
        {
            if (ContactCompanies.IsNullOrEmpty())
            {
                lock (objectToLock)
                {
                    if (ContactCompanies.IsNullOrEmpty())
                        ContactCompanies = localDb.GetContactCompanies(shouldTrancateResult, false);
                }
            }
        }

        /// <summary>
        /// Unlike contact companies, only null triggers a load, so an empty result is kept.
        /// Inactive contacts are filtered out before the list is stored.
        /// </summary>
        public void LoadContactsIfNeeded(bool shouldTrancateResult)
        {
            if (Contacts == null)
            {
                lock (objectToLock)
                {
                    if (Contacts == null)
                        Contacts = localDb.GetContacts(shouldTrancateResult, false)?.Where(c => c.GetIsActive())?.ToList();
                }
            }
        }
        /// <summary>
        /// The search runs against the local database and inactive contacts are filtered out of the
        /// results.
        /// </summary>
        public List<Contact> SearchContacts(string nameFilter, Guid currentUserId, string currentUserMail)
        {
            var contacts = localDb.SearchContacts(nameFilter, currentUserId, currentUserMail);
            return contacts?.Where(c => c.GetIsActive())?.ToList();
        }

        /// <summary>
        /// The online lookup is used only when company settings require online-only contacts and
        /// the device has a network connection; otherwise the local database is used.
        /// </summary>
        public ContactCompany GetCompanyContact(Guid id)
        {
            if (Bratera.Helpers.SettingsHelpers.HasOnlineContactsOnly(CompanySettings) && Current.Device.GetIsNetworkConnectionAvailable(Device.ApplicationContext))
            {
                return GetContactCompanyByIdOnline(id);
            }
            else
            {
                return localDb.GetContactCompany(id);
            }
        }

        /// <summary>
        /// Online, the first company returned by the name search is used; offline, the local
        /// database lookup by name.
        /// </summary>
        public async Task<ContactCompany> GetCompanyContact(string name)
        {
            if (Bratera.Helpers.SettingsHelpers.HasOnlineContactsOnly(CompanySettings) && Current.Device.GetIsNetworkConnectionAvailable(Device.ApplicationContext))
            {
                return (await GetContactCompaniesByNameFromApi(name))?.FirstOrDefault();
            }
            else
            {
                return localDb.GetContactCompany(name);
            }
        }
        #endregion

        /// <summary>
        /// A user switch keeps company-wide data such as categories, rules, contacts, custom fields
        /// and tags. Other resets clear those too and set Contacts to null so LoadContactsIfNeeded
        /// reloads it.
        /// </summary>
        private void ResetCollections(bool forUserSwitch)
        {
            Logger.Trace($"ResetCollections ({forUserSwitch})");
            ExtendedVehicles = new List<ExtendedVehicle>();
            ExtendedVirtualCards = new List<ExtendedVirtualCard>();
            ExtendedInvoices = new List<ExtendedInvoice>();
            ExtendedMissionOrders = new List<ExtendedInvoice>();
            ExtendedMissions = new List<ExtendedMission>();
            PaymentInstruments = new List<PaymentInstrument>();
            UserProjects = new List<UserProject>();
            TagAssignments = new List<TagAssignment>();
            VehicleAssignments = new List<VehicleAssignment>();
            Transactions = new List<Transaction>();
            InvoiceTransactions = new List<InvoiceTransaction>();
            Absences = new List<Absence>();
            MileageConfig = null;
            UploadQueue = null;

            if (!forUserSwitch)
            {
                DelegatedAccesses = null;
                Categories = new List<Category>();
                lock (_projectsLock)
                    Projects = new List<Project>();
                Rules = new List<Rule>();
                VirtualCardRules = new List<Rule>();
                Contacts = null;
                ContactCompanies = new List<ContactCompany>();
                CustomFields = new List<CustomField>();
                CustomFieldsValues = new List<CustomFieldValue>();
                Tags = new List<Tag>();
            }
            else if (Bratera.Helpers.SettingsHelpers.OptimizeProjectsSync(CompanySettings))
            {
                lock (_projectsLock)
                    Projects = new List<Project>();
            }

            CompanySettings = GetDefaultCompanyConfig();
        }

        /// <summary>
        /// True only when the user is in mission-order-container mode and the mission's state is
        /// one of the container filter states.
        /// </summary>
        public bool ShouldAddMissionOrderContainerFilters(ExtendedMission mission)
        {
            return IsMissionOrderContainer()
                && MissionOrderFiltersForMissionOrderContainer.Any(m=>m == mission.State);
        }

        /// <summary>
        /// A mission order is assignable when it is not in validation and its state is APPROVED,
        /// ACCOUNTED, VALIDATED or EXPORTED, or when the container filters accept its state. The
        /// result is a lazy query, so each enumeration filters ExtendedMissions again.
        /// </summary>
        public IEnumerable<ExtendedMission> GetAssignableMissionsOrder()
        {
            return ExtendedMissions?.Where(m =>
                                           m.MissionType == MissionType.MissionOrder &&
                                           !ViewModelHelpers.IsInValidation(m) &&
                                           (!(m.State != MissionState.APPROVED && m.State != MissionState.ACCOUNTED && m.State != MissionState.VALIDATED && m.State != MissionState.EXPORTED)
                                            || ShouldAddMissionOrderContainerFilters(mission: m)));
        }

        /// <summary>
        /// Returns null when there are no assignable mission orders or none of them has invoices.
        /// Otherwise the values built from mission orders are kept only if they belong to this
        /// custom field. They must also be active or be the saved value when that id is valid, and
        /// fall within the invoice dates. The kept values are sorted by Value.
        /// </summary>
        public List<CustomFieldValue> GetMissionOrderFromCustomFieldValue(
            CustomField customField,
            bool isInvoiceCustomFieldValueIdValid,
            Guid savedCustomFieldValueId,
            DateTime?[] invoiceDates)
        {
            var currentMissionOrders = GetAssignableMissionsOrder();
            var invoices = localDb.GetInvoicesByMissionIds(currentMissionOrders.Select(m => m.Id));

            if (!currentMissionOrders.IsNullOrEmpty() && !invoices.IsNullOrEmpty())
            {
                var customFieldsValue = Bratera.Helpers.Helpers.GetCustomFieldValueFromMissionsOrder(currentMissionOrders, customField, invoices, shouldAddODMDetails: Current.HasSyncMileageStepsWithODM());

                return customFieldsValue.Where(c => c.CustomField_Id == customField.Id
                                                    && (c.IsActive || (isInvoiceCustomFieldValueIdValid && c.Id == savedCustomFieldValueId))
                                                    && DropDownValuesHelpers.IsEligibleIntervalDate(c.StartDate, c.EndDate, invoiceDates))
                                .OrderBy(c => c.Value)
                                .ToList();
            }
            else
                return null;
        }

        /// <summary>
        /// The default mission's name is overwritten in place with the localized name, so every
        /// holder of that object sees it. A missing default mission is reported but does not stop
        /// the call. Read-only missions and mission orders are excluded from the result.
        /// </summary>
        public List<ExtendedMission> GetEditableMissions()
        {
            var defaultMision = ExtendedMissions.FirstOrDefault(m => m.MissionType == MissionType.Default);

            if (defaultMision != null)
            {
                defaultMision.Name = this.Localization.GetLocalizedString("mission.default.name");
            }
            else
            {
                Device.AppCenterReportException(new NullReferenceException($"Null Defaut Mission detected"));
            }
            return ExtendedMissions.Where(m => !m.IsReadOnly && m.MissionType != MissionType.MissionOrder).ToList();
        }
    }
}
