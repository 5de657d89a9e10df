/*
 * Answers read-side queries of the view model. It filters in-memory missions, contacts, tags and
 * categories, and builds account and invoice objects from them. It also decides whether local
 * database reads may use the connection-up mode: ShouldUseConnectionUp combines the account check
 * with the first mission's type, and the tag and contact loaders pass that result to LocalDB. Tag
 * queries read TagAssignments under _syncTagAssignmentsLock and load it from LocalDB first when it
 * is still null. GetOpenedExpenseMissions fills a cache, and GetOpenedMissions clears it.
 */
using Bratera.Foundations.Globalization;
using Bratera.Service.Common;
using Bratera.Service.Common.Abstractions;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model.PerDiem;
using NoteDeFraisPortable.WebService;
using PhoneNumbers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        #region GETTERS

        /// <summary>
        /// Return if the mission is of type expense and if there is at least one invoice that is not an advance
        /// </summary>
        /// <param name="extMission"></param>
        /// <returns></returns>
        private bool hasMissionWithoutAdvance(ExtendedMission extMission)
        {
            // True only for a Default-type mission with at least one non-advance invoice. An empty
            // invoice list gives false.
            return extMission.MissionType == MissionType.Default && extMission.InvoiceList.Any(i => i.IsAdvance == false);
        }

        private bool getHasOnlyMissionWithAdvance()
        {
            // Only non-null Default missions that have invoices are considered. The result is true
            // when each of them has a non-advance invoice, and also true when there are none,
            // because All over an empty set is true. Example: one Default mission with invoices
            // [advance, advance] gives false.
            return ExtendedMissions.Where(m => m != null && m.MissionType == MissionType.Default && m.InvoiceList.Count > 0).All(m => m.InvoiceList.Any(i => i.IsAdvance == false));
        }

        /// <summary>
        /// Returns mileage categories not yet used in the mission, except the category already on
        /// IBase, which stays selectable while that invoice is edited. Example: the mission uses
        /// mileage A and B and IBase has A, so B is excluded and A remains.
        /// </summary>
        public IEnumerable<Category> GetModifiableMileageCategories(IEnumerable<Category> categories, ExtendedMission extMision, IInvoiceBase IBase)
        {
            var usedCategories = GetUsedMileageCategory(extMision)
                .Where(c => c.Id != (IBase?.Category_Id ?? Guid.Empty));

            var filteredCategory = categories.Where(c => c.IsMileage() && (!usedCategories.Any() || !usedCategories.Contains(c)));

            return filteredCategory;
        }

        /// <summary>
        /// Same filter over the invoices of all extended missions, with no exception for a current
        /// invoice.
        /// </summary>
        public IEnumerable<Category> GetModifiableMileageCategories(IEnumerable<Category> categories)
        {
            var usedCategories = GetUsedMileageCategory();

            var filteredCategory = categories.Where(c => c.IsMileage() && (!usedCategories.Any() || !usedCategories.Contains(c)));

            return filteredCategory;
        }

        private List<Category> GetUsedMileageCategory(ExtendedMission extMission = null)
        {
            // With a mission given, only its invoices are read. Otherwise the invoices of every
            // extended mission are read.
            var invoices = extMission?.InvoiceList ?? ExtendedMissions.SelectMany(em => em.InvoiceList);

            // An invoice without a category is looked up with Guid.Empty. A category used by
            // several invoices appears once per invoice.
            var usedCategories = invoices
                .Where(i => GetCategory(i.Category_Id ?? Guid.Empty).IsMileage())
                .Select(i => GetCategory(i.Category_Id ?? Guid.Empty))
                .ToList() ?? new List<Category>();

            return usedCategories;
        }

        /// <summary>
        /// This function group all of the field from the DB to get all the parameters in one object
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public UserAccount GetAccountConnectionDetails(Status status)
        {
            // Builds a new UserAccount from the current account state on each call. UserCompany
            // falls back to an empty list; the other values are copied as they are.
            UserAccount userAccount = new UserAccount();

            // Recover Account details
            userAccount.UserAccountInformations = Account.Current;
            userAccount.Affiliates = Affiliates;

            userAccount.UserLogin = UserLogin;
            userAccount.UserCompany = UserCompany ?? new List<UserAndCompany>();
            userAccount.UserAndLocalization = UserAndLocalization;
            userAccount.UserName = UserName;
            userAccount.TimeZone = UserTimeInfo;
            userAccount.ContactInformations = ContactInformations;

            userAccount.SupplierInformations = SupplierInformations;

            userAccount.Status = status;

            // status.Id is read directly, so a null status throws NullReferenceException.
            userAccount.StatusId = status.Id;

            return userAccount;
        }

        /// <summary>
        ///  This function group all the missions of the instance in a list and return it.
        /// </summary>
        /// <param name="alreadyExportedFilter">Option to filter missions already exported or not</param>
        /// <returns>Instance missions list</returns>
        public List<Mission> GetMissions(bool? alreadyExportedFilter = null)
        {
            // A null filter returns every mission; otherwise only missions whose IsAlreadyExported
            // equals the filter. A new list is returned even when Missions is null or empty.
            List<Mission> missions = new List<Mission>();

            if (Missions == null || Missions.Count == 0)
            {
                return missions;
            }

            foreach (Mission mission in Missions)
            {
                if (alreadyExportedFilter == null || mission.IsAlreadyExported == alreadyExportedFilter)
                {
                    missions.Add(mission);
                }
            }

            return missions;
        }

        public ExtendedMission GetMission(Guid missionId)
        {
            // A new extended mission is built from Missions on every call. When Missions is null
            // or has no match, null is passed to ConvertToExtendedMission.
            return ConvertToExtendedMission(Missions?.FirstOrDefault(m => m.Id == missionId));
        }

        public bool IsConnectionToServerSuccessFull()
        {
            // Needs both an account Id and a valid account according to
            // OnUserAccountModifiedValidator. Account.Current is dereferenced without a null
            // check.
            bool connectTpService = Account.Current.Id != null && UserAccountValidations.OnUserAccountModifiedValidator(UserAccountInformations);
            return connectTpService;
        }

        public bool IsExtraProcessingUsed()
        {
            return IsExtraProcessingActive();
        }

        public bool IsExtraProcessingActive()
        {
            // Starts from the account flag, which is false with no current account.
            var isActive = Account.Current?.ShouldDoExtraProcessingOnUploadReceipts ?? false;
            if (isActive && Account.Current.LastSentBankSuccessfulLogin != null)
            {
                BankProcessedEntity bankProcessed = ProcessingLogsModel.GetProcessedBankData();
                if (bankProcessed != null)
                {
                    // Example: a login sent at 10:05, with processing started at 10:00 and
                    // completed, gives true. A login at 09:55 gives false.
                    isActive = Account.Current.LastSentBankSuccessfulLogin.Value > bankProcessed.StartProcessingTime && bankProcessed.IsLastProcessingCompleted();
                }
            }
            return isActive;
        }

        public ExtendedMission GetModuleMission(Guid? reportId)
        {
            // A null reportId selects the first Report-type mission whose status code is Reset.
            if (reportId == null)
            {
                return ExtendedMissions.FirstOrDefault(m => m.MissionType == MissionType.Report && m.Status.Code == MissionStatus.Reset);
            }
            else
            {
                return GetMission(reportId.Value);
            }
        }

        public Invoice GetInvoice(Guid invoiceId)
        {
            bool isConnection = IsConnectionToServerSuccessFull();
            // The result of the connection check is passed to the local database read.
            return LocalDB.GetObject<Invoice>(invoiceId, isConnection);
        }

        public bool ShouldUseConnectionUp()
        {
            // Stays Default when the local database holds no missions.
            string missionType = MissionType.Default.ToString();
            List<Mission> missions = LocalDB.GetMissions();
            bool hasMission = missions != null && missions.Count > 0;

            if (hasMission)
            {
                // The local database decides whether missions exist, but the type is read from the
                // first entry of the in-memory Missions.
                missionType = Missions.First().MissionType.ToString();
            }

            // Travel missions refuse connection up even when the account check passes. The types
            // are compared by their enum names.
            bool canUseConnectionUp = IsConnectionToServerSuccessFull() && missionType != MissionType.Travel.ToString();
            return canUseConnectionUp;
        }

        /// <summary>
        /// The query is lazy, so it is evaluated again by AddRange. Returns false when every
        /// history Id is already a favourite.
        /// </summary>
        public static bool AddHistorStackInFavorite(List<Guid> historyStack, List<Guid> favoriteCategory)
        {
            // A null favourite list is replaced by a fresh list that the caller never sees, so
            // only the return value reports the change.
            List<Guid> currentFavorite = favoriteCategory ?? new List<Guid>();

            var categoriesToAdd = from c in historyStack
                                    where !currentFavorite.Any(x => x == c)
                                    select c;

            if (categoriesToAdd.Count() == 0)
            {
                return false;
            }

            currentFavorite.AddRange(categoriesToAdd);
            return true;
        }

        public static bool RemoveHistorStackInFavorite(List<Guid> historyStack, List<Guid> favoriteCategory)
        {
            List<Guid> currentFavorite = favoriteCategory ?? new List<Guid>();

            int oldCount = currentFavorite.Count;

            // Every favourite present in historyStack is removed. The result is true exactly when
            // at least one was removed.
            currentFavorite.RemoveAll(x => historyStack.Any(c => x == c));

            return (oldCount != currentFavorite.Count);
        }

        public List<Contact> GetContacts(bool alreadyExportedFilter = false)
        {
            List<Contact> contacts = new List<Contact>();
            if (Contacts == null || Contacts.Count == 0)
            {
                return contacts;
            }

            foreach (Contact contact in Contacts)
            {
                // With the default filter false, only contacts not yet exported are returned.
                if (contact.IsAlreadyExported == alreadyExportedFilter)
                {
                    contacts.Add(contact);
                }
            }

            return contacts;
        }

        public IEnumerable<ContactCompany> GetContactCompanies(bool alreadyExportedFilter = false)
        {
            if (ContactCompanies == null || ContactCompanies.Count == 0)
            {
                return new List<ContactCompany>();
            }

            // A lazy query over ContactCompanies, so later changes to that collection show up when
            // the result is enumerated.
            var contactCompanies = ContactCompanies.Where(contact => contact.IsAlreadyExported == alreadyExportedFilter);
            return contactCompanies;
        }

        public IEnumerable<ContactCompany> GetContactCompanies(List<ContactWithContactCompany> contactWithContactCompanies)
        {
            // One company per input pair; repeated companies are kept.
            var contactCompanies = contactWithContactCompanies.Select(c => c.ContactCompany);

            return contactCompanies;
        }

        public Status GetStatusByCode(string code)
        {
            RequestResult<Status> result = Status.GetByCode(this, code);
            // Only the Item of the request result is returned.
            return result.Item;
        }

        public List<ExtendedMission> GetOpenedMissions()
        {
            // Clears the cache that GetOpenedExpenseMissions fills, so the next call to it
            // rebuilds the cache from ExtendedMissions.
            selectedMissionsCache?.Clear();
            if (ExtendedMissions == null || ExtendedMissions.Count == 0)
            {
                return new List<ExtendedMission>();
            }

            // All opened-family missions are returned, whatever their type.
            var openedMissions = from mission in ExtendedMissions
                                 where mission.Status.Family == StatusFamily.Opened
                                 select mission;

            return openedMissions.ToList();
        }

        public List<ExtendedMission> GetOpenedExpenseMissions()
        {
            // A non-empty cache is returned as a List cast, without querying again. An empty cache
            // falls through to a fresh query.
            if (selectedMissionsCache != null && selectedMissionsCache.Any())
            {
                return (List <ExtendedMission>)selectedMissionsCache;
            }

            if (ExtendedMissions == null || ExtendedMissions.Count == 0)
            {
                return new List<ExtendedMission>();
            }

            var openedExpenseMissions = from mission in ExtendedMissions
                                        where mission.Status.Family == StatusFamily.Opened && mission.MissionType == MissionType.Default
                                        select mission;

            var result = openedExpenseMissions.ToList();
            // The fresh result refills the cache for later calls.
            RepopulateCacheOpenedMissions(result);

            return result;
        }

        public IEnumerable<ExtendedMission> GetModuleMissions()
        {
            StatusFamily moduleStatusValueEnum = StatusFamily.ModuleMission;
            // ExtendedMissions is read without a null check. Exported missions are left out.
            var moduleMissions = from mission in ExtendedMissions
                                 where mission.Status.Family == moduleStatusValueEnum && mission.SyncState != Bratera.Service.Common.SyncState.ExportSucceeded
                                 select mission;

            return moduleMissions.ToList();
        }

        /// <summary>
        /// Background operations skip every badge call. A cancellation throws
        /// OperationCanceledException after the reload, and EndUpdatingBadge is then not reached.
        /// </summary>
        public bool SetImagesFrom(ExtendedMission mission, ExtendedInvoice invoice, NoteDeFraisPortable.Helpers.IInvoiceHelper invoiceHelper, bool isBackgroundOperation = false, CancellationToken cancellationToken = default)
        {
            if (isBackgroundOperation != true)
                StartUpdatingBadge();

            renderer.ReloadImages(invoiceHelper);

            if (isBackgroundOperation != true)
                UpdateBadgeCancelation();

            cancellationToken.ThrowIfCancellationRequested();

            if(mission != null)
                ServiceTransferHelper.PostProcessMission(mission);

            cancellationToken.ThrowIfCancellationRequested();

            // The invoice helper's result is the value returned.
            var result = invoiceHelper.SetImagesFrom(extendedInvoice: invoice);

            if (isBackgroundOperation != true)
                EndUpdatingBadge();

            return result;
        }

        public bool SetImagesFrom(ExtendedInvoice invoice, NoteDeFraisPortable.Helpers.IInvoiceHelper invoiceHelper, bool isBackgroundOperation = false, CancellationToken cancellationToken = default)
        {
            // Uses the invoice's own mission, which may be null.
            var mission = invoice.Mission;

            return SetImagesFrom(mission, invoice, invoiceHelper, isBackgroundOperation, cancellationToken);
        }

        public List<Tag> GetTagsAssignment()
        {
            var sqLite = LocalDB;
            var canUseConnectionUp = ShouldUseConnectionUp();

            List<Tag> assignments = sqLite.GetTagsAssignment(canUseConnectionUp);

            // A null result from the local database becomes an empty list.
            return assignments ?? new List<Tag>();
        }

        public List<Tag> GetObjectTags(Guid trackedId, bool forceConnectionDown = false)
        {
            List<Tag> tags;

            // The lazy load runs before this method takes the lock.
            if (TagAssignments == null)
            {
                UpdateLocallyStoredTagAssignments();
            }

            lock (_syncTagAssignmentsLock)
            {
                // Assignments and tags in the ExportSucceeded state are both left out. A tag
                // appears once per matching assignment.
                var tagAssignments = from ta in TagAssignments
                                     where ta.TrackedId != null && ta.TrackedId.Equals(trackedId) && ta.SyncState != SyncState.ExportSucceeded
                                     select ta;

                tags = (from tagTrans in tagAssignments
                        from tag in Tags
                        where tag.Id.Equals(tagTrans.Tags_Id) && tag.SyncState != SyncState.ExportSucceeded
                        select tag).ToList();
            }

            return tags;
        }

        public void UpdateLocallyStoredTagAssignments(bool forceConnectionDown = false)
        {
            // Blocks on the async loader, which already completes synchronously because it returns
            // Task.CompletedTask.
            UpdateLocallyStoredTagAssignmentsAsync(null, default, forceConnectionDown).RunSync();
        }

        public Task UpdateLocallyStoredTagAssignmentsAsync(IProgress<ViewModelLoadingProgress> progress, CancellationToken cancellationToken, bool forceConnectionDown = false)
        {
            var sqLite = LocalDB;
            // forceConnectionDown overrides ShouldUseConnectionUp.
            bool canUseConnectionUp = ShouldUseConnectionUp() && !forceConnectionDown;

            Stopwatch stopwatch = Stopwatch.StartNew();
            lock (_syncTagAssignmentsLock)
            {
                if (TagAssignments != null) SendEventToServiceCenter($@"Beginning to load tag assignments. TagAssignments.Count: {TagAssignments.Count}");

                // The list is replaced as a whole while the lock is held.
                TagAssignments = sqLite.GetTagsAssignment(canUseConnectionUp);
                SendEventToServiceCenter($@"Number of tag assignments: {TagAssignments.Count}");
            }
            cancellationToken.ThrowIfCancellationRequested();
            stopwatch.Stop();
            // Count is read after the lock was released, for this log line only.
            SendEventToServiceCenter($@"ET for tag assignments: {stopwatch.ElapsedMilliseconds}. TagAssignments.Count: {TagAssignments.Count}");
            cancellationToken.ThrowIfCancellationRequested();

            // The second argument is 10 when connection up is used and 13 otherwise. Progress is
            // reported once through Next.
            var progressReport = new ViewModelLoadingProgress(nameof(TagAssignments), canUseConnectionUp ? 9 + 1 : 9 + 4);
            progress?.Report(progressReport.Next());

            return Task.CompletedTask;
        }

        public List<Tag> GetSelectedTags()
        {
            List<Tag> tags;
            lock (_syncTagAssignmentsLock)
            {
                // Here the lazy load runs while the lock is held. This works because the loader
                // takes the same reentrant lock.
                if (TagAssignments == null)
                {
                    UpdateLocallyStoredTagAssignments();
                }
                // An inner join of all assignments with non-removed, non-extra-field tags. A tag
                // repeats once per assignment.
                tags = TagAssignments.Join(Tags.Where(tag => tag.Remove == false && !tag.IsExtraField()), assignment => assignment.Tags_Id, tag => tag.Id, (assignment, tag) => tag)
                                    .ToList();
            }

            return tags;
        }

        public IEnumerable<Category> GetCategoriesWithIdFromTags(IEnumerable<Guid> tagIds, IEnumerable<Category> categoriesToFilter, bool includingFavorite = false, bool excludingRegularCategories = false)
        {
            // Example: includingFavorite false and excludingRegularCategories true returns
            // nothing.
            return categoriesToFilter.Where(category => (category.IsFavorite && includingFavorite) || (tagIds.Contains(category.Id) && !excludingRegularCategories));
        }

        public List<Tag> GetRelatedTags(List<Tag> selectedTags)
        {
            List<Tag> relatedTags = new List<Tag>();
            if (selectedTags.Count == 0)
            {
                // With no selection, every non-removed, non-extra-field tag is returned.
                relatedTags = Tags.Where(tag => tag.Remove == false).Where(tag => !tag.IsExtraField()).ToList();
            }
            else
            {
                lock (_syncTagAssignmentsLock)
                {
                    // Starts from the first selected tag's non-exported, non-extra-field
                    // assignments.
                    List<TagAssignment> selectedFields = TagAssignments.Where(a => a.Tags_Id == selectedTags[0].Id && a.SyncState != SyncState.ExportSucceeded && a.IsExtraField != true).ToList();
                    for (int i = 1; i < selectedTags.Count; i++)
                    {
                        Tag t = selectedTags[i];
                        // Keeps only tracked objects that also carry each other selected tag.
                        // These later tags are matched on Tags_Id and TrackedId only. Example:
                        // selecting T1 and T2 keeps objects tagged with both.
                        selectedFields = selectedFields.Where(f => TagAssignments.Any(a => a.Tags_Id == t.Id && a.TrackedId == f.TrackedId)).ToList();
                    }
                    // Tags are matched against the kept TrackedIds, not against Tags_Id.
                    relatedTags = Tags.Where(tag => tag.IsExtraField() == false && tag.Remove == false && selectedFields.Any(c => c.TrackedId == tag.Id)).ToList();
                }
            }

            return relatedTags;
        }

        public IEnumerable<Category> GetCategoriesForReceiptType(ReceiptType receiptType)
        {
            var receiptTypesTagId = receiptType.GetIdOnServerCore(LocalDB.OriginServer());
            // If no tag matches the receipt type, no tag is related and only favorites remain.
            Tag receiptTypeTag = Tags.Find(tag => tag.Id == receiptTypesTagId);
            List<Tag> relatedTags = receiptTypeTag != null ? GetRelatedTags(new List<Tag>() { receiptTypeTag }) : new List<Tag>();

            // Lazy over Categories. A category passes if it is a favourite or its Id equals one of
            // the related tag Ids.
            var categories = Categories.Where(category => category.IsFavorite || relatedTags.Any(tag => tag.Id == category.Id));
            return categories;
        }

        public List<Guid> GetChildCategoriesIdsFromTags(IEnumerable<Guid> parentCategoryIds, List<Tag> relatedTags)
        {
            // A category without a parent counts as having Guid.Empty as parent. The result is a
            // list, whereas GetChildCategoriesFromTags returns a lazy query.
            return Categories.Where(category => parentCategoryIds.Contains(category.ParentCategory_Id ?? Guid.Empty))
                            .Where(category => relatedTags.Any(tag => tag.Id == category.Id))
                            .Select(category => category.Id)
                            .ToList();
        }

        public IEnumerable<Category> GetChildCategoriesFromTags(IEnumerable<Guid> parentCategoryIds, List<Tag> relatedTags)
        {
            return Categories.Where(category => parentCategoryIds.Contains(category.ParentCategory_Id ?? Guid.Empty))
                            .Where(category => relatedTags.Any(tag => tag.Id == category.Id));
        }

        public bool IsCurrentMissionExportAsAnExpenseReport()
        {
            // True as soon as any entry in Missions has the Travel type.
            return Missions.Any(m => m.MissionType == MissionType.Travel);
        }

        public Invoice GetInvoiceInvoiceRule(Rule invoiceRule, Mission mission, Category category)
        {
            // Only non-removed invoice rules of this mission are considered.
            IEnumerable<Rule> existingRulesForMission = InvoiceRules
                .Where(c => c.Entity_Id == mission.Id && c.Remove == false).ToList();

            List<Rule> parentRules = existingRulesForMission
                .Where(rule => rule.Category_Id != rule.ParentCategory_Id).ToList();
            // The first rule whose category differs from its parent gives the parent category, and
            // the first rule with both equal gives the same-level category. Each is null when no
            // rule qualifies.
            Guid? parentCategoryId = parentRules.Any() ? parentRules.First().Category_Id : default(Guid?);

            List<Rule> sameLevelRules = existingRulesForMission.Where(rule => rule.Category_Id == rule.ParentCategory_Id).ToList();
            Guid? sameLevelCategoryId = sameLevelRules.Any() ? sameLevelRules.First().Category_Id : default(Guid?);

            Invoice newInvoice = InvoiceAdapter.GetInvoiceFrom(invoiceRule, parentCategoryId, sameLevelCategoryId, mission, category);
            // The adapter's invoice gets today's local date as its expense date.
            newInvoice.ExpenseDate = Bratera.Foundations.IIP.IIPDateTimeOffset.Today.LocalDateTime;

            return newInvoice;
        }

        public List<VirtualCardRule> GetExistingRulesForMission(Guid missionId)
        {
            List<VirtualCardRule> existingRulesForMission = VirtualCardRules
                           .Where(c => c.Entity_Id == missionId && c.Remove == false).ToList();

            return existingRulesForMission;
        }

        public VirtualCardRule FixInvoiceRuleForAdvance(VirtualCardRule rule, Category category)
        {
            // The same instance is changed and returned. Without an Advance on the category it
            // comes back unchanged.
            VirtualCardRule response = rule;
            if (category.Advance != null)
            {
                response.InvoiceSubword_Key = category.Advance.Key;
                response.InvoiceSubword_Value = category.Advance.FormatValue;
            }
            return response;
        }

        public ExtendedInvoice GetExtendedInvoice(Guid invoiceId)
        {
            // Returns null when no extended invoice has this Id.
            return ExtendedInvoices.Find(x => x.Id == invoiceId);
        }

        public List<Guid> GetInvoiceIdsByInvoiceRule(Rule invoiceRule, Guid missionId)
        {
            // Invoices are matched on the rule's ParentCategory_Id, the mission Id and not being
            // removed.
            List<ExtendedInvoice> extdInvoices = ExtendedInvoices.Where(x => x.Category_Id == invoiceRule.ParentCategory_Id && x.Mission_Id == missionId && x.Remove == false).ToList();
            return extdInvoices.Select(x => x.Id).ToList();
        }

        public List<Contact> GetContactsAssignments()
        {
            var sqLite = LocalDB;
            var canUseConnectionUp = ShouldUseConnectionUp();

            List<Contact> assignments = sqLite.GetContactsAssignments(canUseConnectionUp);

            return assignments ?? new List<Contact>();
        }

        List<ContactWithContactCompany> GetItemsForField(CustomFieldType fieldType)
        {
            var contactCompanies = ContactWithContactCompanies.Where(x => x.ContactCompany.CustomFieldType == fieldType).ToList();
            if (fieldType == CustomFieldType.Tag)
            {
                // Tag-type entries are further filtered against TagAssignments.
                contactCompanies = contactCompanies.FitlerDependentTags(TagAssignments);
            }
            return contactCompanies;
        }

        List<CustomFieldValue> GetCustomFieldValuesForField(CustomFieldType fieldType)
        {
            // The field type code string is compared with the enum name.
            var fieldValues = CustomFieldsValues.Where(x => x.CustomField.CustomFieldType.Code == fieldType.ToString()).ToList();
            if (fieldType == CustomFieldType.Tag)
            {
                // For tags, only values whose Id is a known tag are kept before the dependent-tag
                // filter.
                fieldValues = fieldValues.Where(x => Tags.Any(y => y.Id == x.Id)).ToList();
                fieldValues = fieldValues.FitlerDependentTags(TagAssignments);
            }

            return fieldValues;
        }

        CustomFieldValue[] GetEntityCustomFieldValues<T>(T user) where T : class
        {
            // The dynamic access works for any class with an Id property. A type without one fails
            // at run time with a binder exception.
            return CustomFieldsValues.Where(kvp => kvp.Entity_Id == ((dynamic)user).Id).ToArray();
        }

        public int GetWeekOfMission(Mission mission)
        {
            // A Monday start uses its own ISO week. Any other day uses the week of the next day,
            // so a Sunday start moves to the following ISO week. A null mission gives -1.
            return mission?.StartDate.DayOfWeek == DayOfWeek.Monday
                ? mission.StartDate.GetIso8601WeekOfYear()
                : mission?.StartDate.AddDays(1).GetIso8601WeekOfYear() ?? -1;
        }

        /// <summary>
        /// Gets a value indicating whether ressource exist
        /// </summary>
        public Task<bool> ResourceExists(string resource)
        {
            Assembly assembly = typeof(App).GetTypeInfo().Assembly;
            // Manifest resource names carry the assembly name and a dot as prefix, so resource is
            // a name relative to that prefix.
            string resourceAssemblyDotNamespace = assembly.GetName().Name + ".";
            // Off the main thread the lookup is dispatched to the main thread; otherwise it runs
            // inline.
            return Device.GetIsInvokeRequired() ? DeviceStaticProvider.Current.InvokeOnMainThreadAsync(() => assembly.GetManifestResourceNames().Any(r => r == resourceAssemblyDotNamespace + resource)) : Task.FromResult(assembly.GetManifestResourceNames().Any(r => r == resourceAssemblyDotNamespace + resource));
        }
        #endregion GETTERS
    }
}
