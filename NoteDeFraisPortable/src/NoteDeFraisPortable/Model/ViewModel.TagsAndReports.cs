/*
 * Resolves which tags apply to an element from the shared Tags and TagAssignments lists, keeping
 * lazily built caches, and derives the groups a user reaches through simple tags. It also builds
 * diagnostic dictionaries and sends exceptions and events to App Center through the current view
 * model's device, sometimes marking a report as handled for its duration. Category field states
 * are combined into hidden, optional or mandatory decisions for invoice forms. The rest checks PDF
 * files and moves streams through localDb, creates new invoices tied to a default mission, and
 * supplies read-only reasons, email subjects and default component values.
 */
using Acr.UserDialogs;
using Bratera.Device;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Bratera.Service.Client;
using Bratera.Service.Common;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using NoteDeFraisPortable.Exceptions;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Mobile.Utils;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using static Bratera.Service.Client.BrateraClient;
using static Bratera.Helpers.Helpers;
using static NoteDeFraisPortable.Helpers.MobileHelper;
using System.IO.Compression;
using Path = System.IO.Path;
using Bratera.Foundations.Serialization;
using System.Diagnostics;
using NoteDeFraisPortable.Model;
using System.Diagnostics.Contracts;
using Newtonsoft.Json.Linq;
using static NoteDeFraisPortable.Helpers.SerializationHelpers;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject,IViewModel
    {
        /// <summary>
        /// Works from a map already built by GetTagAssignementsPerElementIdToTags. An element with
        /// no entry, or an empty set, gets a new empty list. Otherwise it returns active tags whose
        /// id is in the element's set, keeping only simple tags when isSimpleTag is true and only
        /// the other tag types when it is false.
        /// </summary>
        public List<Tag> GetObjectTags(Dictionary<Guid, HashSet<Guid>> tagAssignementsPerElementIdToTags, Guid elementId, bool isSimpleTag = false)
        {
            tagAssignementsPerElementIdToTags.TryGetValue(elementId, out var tagsIds);
            if (tagsIds.IsNullOrEmpty())
                return new List<Tag>();

            // The two type conditions cannot both hold, so each tag falls on exactly one side. For
            // example, an element with ids {T1, T2}, where T1 is a simple tag and T2 a group,
            // yields [T1] for true and [T2] for false.
            return Tags
                .Where(t => t.IsActive && (
                    (!isSimpleTag && t.TagType != TagTypeEnum.SimpleTag) ||
                    (isSimpleTag && t.TagType == TagTypeEnum.SimpleTag)) &&
                    tagsIds.Contains(t.Id))
                .ToList();
        }

        /// <summary>
        /// Builds the element-to-tag-ids map once under _syncTagAssignmentsLock. While the field
        /// stays non-null, later calls return that same dictionary instance, so changes to
        /// TagAssignments after the first call are not reflected.
        /// </summary>
        public Dictionary<Guid, HashSet<Guid>> GetTagAssignementsPerElementIdToTags()
        {
            lock(_syncTagAssignmentsLock)
            {
                if (tagAssignementsPerElementIdToTags != null)
                    return tagAssignementsPerElementIdToTags;

                // The capacity is only a starting size; the dictionary grows past it if there are
                // more distinct elements.
                Dictionary<Guid, HashSet<Guid>> result = new Dictionary<Guid, HashSet<Guid>>(TagAssignments.Count / 2);
                foreach (TagAssignment tagAssignment in TagAssignments)
                {
                    // Assignments that are null, inactive, or have an empty element or tag id are
                    // skipped entirely.
                    if (HasValidTagId(tagAssignment))
                    {
                        if (!result.TryGetValue(tagAssignment.Element_Id, out HashSet<Guid> tagIds))
                        {
                            tagIds = new HashSet<Guid>();
                            result[tagAssignment.Element_Id] = tagIds;
                        }
                        // A HashSet collapses duplicates: two active assignments of tag T to
                        // element E leave E mapped to {T}.
                        tagIds.Add(tagAssignment.Tag_Id);
                    }
                }

                tagAssignementsPerElementIdToTags = result;
                return result;
            }
        }

        /// <summary>
        /// Memoizes results in elementTagsDic under the key (elementId, isSimpleTag), so the simple
        /// and non-simple lists for one element are cached separately. An empty result is stored
        /// too, so later calls for that key return the stored list without scanning TagAssignments
        /// again.
        /// </summary>
        public List<Tag> GetObjectTags(Guid elementId, bool isSimpleTag = false)
        {
            List<Tag> tagsOnElementId = null;
            if (elementTagsDic == null)
                elementTagsDic = new Dictionary<Tuple<Guid, bool>, List<Tag>>();

            // Tuple compares its items by value, so a new tuple with the same Guid and flag finds
            // the earlier entry.
            var elementIdAndIsSimpleTagKey = new Tuple<Guid, bool>(elementId, isSimpleTag);
            elementTagsDic.TryGetValue(elementIdAndIsSimpleTagKey, out tagsOnElementId);

            if (tagsOnElementId != null)
                return tagsOnElementId;

            tagsOnElementId = new List<Tag>();
            lock (_syncTagAssignmentsLock)
            {
                if (!TagAssignments.IsNullOrEmpty() && !Tags.IsNullOrEmpty())
                {
                    // Each cache miss scans the whole assignment list linearly through
                    // GetTagAssignmentsIds.
                    var tagsIds = GetTagAssignmentsIds(TagAssignments, elementId);
                    if (!tagsIds.IsNullOrEmpty())
                    {
                        var tags = Tags
                            .Where(t => t.IsActive && (
                                (!isSimpleTag && t.TagType != TagTypeEnum.SimpleTag) ||
                                (isSimpleTag && t.TagType == TagTypeEnum.SimpleTag)) &&
                                tagsIds.Contains(t.Id))
                            .ToList();
                        tagsOnElementId.AddRange(tags);
                    }
                }
            }
            elementTagsDic[elementIdAndIsSimpleTagKey] = tagsOnElementId;
            return tagsOnElementId;
        }


        /// <summary>
        /// Passes true so only simple tags are attached. When the mission has none, its existing
        /// Tags value is left unchanged rather than cleared.
        /// </summary>
        public void SetExtendedMissionTags(ExtendedMission extendedMission)
        {
            var tags = GetObjectTags(extendedMission.Id, true);
            if (!tags.IsNullOrEmpty())
            {
                extendedMission.Tags = tags;
            }
        }

        /// <summary>
        /// The first computed list is stored in userGroupsBasedOnSimpleTagsCache and returned for
        /// any later userId or userSimpleTags while that field is set. With no Tags at all, an
        /// empty list is cached.
        /// </summary>
        public List<Tag> GetGroupsExceptUserGroupsBasedOnSimpleTags(Guid userId, List<Tag> userSimpleTags)
        {
            if (userGroupsBasedOnSimpleTagsCache != null)
                return userGroupsBasedOnSimpleTagsCache;

            List<Tag> result = new List<Tag>();
            if (!Tags.IsNullOrEmpty())
            {
                var userGroupsBasedOnSimpleTags = GetUserGroupsBasedOnSimpleTags(userId, userSimpleTags);
                // Returns active non-simple tags minus the groups the user reaches through simple
                // tags; Except also removes duplicates and compares tags with Tag's equality.
                result = Tags.Where(t => t.IsActive && t.TagType != TagTypeEnum.SimpleTag)
                    .Except(userGroupsBasedOnSimpleTags)
                    .ToList();
            }

            userGroupsBasedOnSimpleTagsCache = result;
            return result;
        }

        /// <summary>
        /// For each of the user's simple tags, it finds the non-simple tags (groups) assigned to
        /// that simple tag, then gathers every active simple tag assigned to that group. The group
        /// is added only when that set is non-empty and userSimpleTags.ContainsAllItemsOf accepts
        /// it. A group reached through several of the user's simple tags is added once for each of
        /// them.
        /// </summary>
        public List<Tag> GetUserGroupsBasedOnSimpleTags(Guid userId, List<Tag> userSimpleTags)
        {
            var userGroupsBasedOnSimpleTags = new List<Tag>();

            if (!userSimpleTags.IsNullOrEmpty() && !TagAssignments.IsNullOrEmpty()  && !Tags.IsNullOrEmpty())
            {
                foreach (var simpleTag in userSimpleTags)
                {
                    // The simple tag's id is used here as the element id, with isSimpleTag false,
                    // so this returns the group tags linked to that simple tag.
                    var tags = GetObjectTags(simpleTag.Id); 
                    foreach (var tag in tags)
                    {
                        // This is the reverse lookup: the element ids (simple tags) assigned to
                        // the group. For example, group G assigned to simple tags A and B yields
                        // [A, B].
                        var simpleTagAssignement = GetSimpleTagAssignmentsIds(tag.Id);
                        var allSimpleTagsbelongsToGroup = Tags.Where(t => t.IsActive && simpleTagAssignement.Contains(t.Id));
                        if (!allSimpleTagsbelongsToGroup.IsNullOrEmpty() && userSimpleTags.ContainsAllItemsOf(allSimpleTagsbelongsToGroup))
                        {
                            userGroupsBasedOnSimpleTags.Add(tag);
                        }
                    }
                }
            }
            return userGroupsBasedOnSimpleTags;
        }

        /// <summary>
        /// Reverse of GetTagAssignmentsIds: returns the element ids of valid assignments carrying
        /// tagId, keeping duplicates because the result is a list.
        /// </summary>
        public List<Guid> GetSimpleTagAssignmentsIds(Guid tagId)
        {
            return TagAssignments.Where(tagAssignment => HasValidTagId(tagAssignment) && tagAssignment.Tag_Id == tagId).Select(tagAssignment => tagAssignment.Element_Id).ToList();
        }

        /// <summary>
        /// Defines a usable assignment: non-null, active, and with non-empty element and tag ids.
        /// Every lookup in this file applies this rule.
        /// </summary>
        private bool HasValidTagId(TagAssignment ta)
        {
            return ta != null && ta.IsActive && ta.Element_Id != Guid.Empty && ta.Tag_Id != Guid.Empty;
        }

        /// <summary>
        /// Forward lookup: the tag ids of valid assignments on elementId, in list order and with
        /// duplicates kept.
        /// </summary>
        public List<Guid> GetTagAssignmentsIds(List<TagAssignment> tagAssignments, Guid elementId)
        {
            return tagAssignments.Where(ta => HasValidTagId(ta) && ta.Element_Id == elementId).Select(ta => ta.Tag_Id).ToList();
        }

        /// <summary>
        /// Returns null when the user has no value for that pay id type.
        /// </summary>
        private string GetPayIdValue(PayIdType payIdType, Dictionary<PayIdType, string> userPayIds)
        {
            return userPayIds.TryGetValue(payIdType, out string payIdValue) ? payIdValue : null;
        }

        /// <summary>
        /// Writes diagnostic fields into the caller's dictionary, overwriting keys already present.
        /// It returns a new dictionary in which every null value becomes the text "Null", so the
        /// caller's dictionary still holds the raw nulls.
        /// </summary>
        public Dictionary<string, string> SetEventDetails(Dictionary<string, string> extraData = null)
        {
            if (extraData == null)
                extraData = new Dictionary<string, string>();

            extraData["Version"] = VersionName;
            extraData["MobileAppId"] = Logger.GetMobileInstallId();
            extraData["IsOnline"] = IsOnline().ToString();
            extraData["Service"] = "https://api.bratera.example/";
            // Adds the last sync token stored in device settings under SyncDateSettingKey.
            extraData["LastSyncToken"] = this.Device.GetSetting(SyncDateSettingKey); 

            var currentUser = this.User;
            if (currentUser != null)
            {
                LoginResult lr = currentUser;
                extraData["User Id"] = lr.Id.ToString();
                extraData["User Mail"] = lr.Mail;
                // Converts to UTC and formats month/day/year with quoted separators under the
                // invariant culture, so the text does not change with the device culture.
                extraData["User Created"] = lr.CreationDate.ToUniversalTime().ToString("MM'/'dd'/'yyyy HH':'mm':'ss", System.Globalization.CultureInfo.InvariantCulture);
                extraData["Company Id"] = lr.Company.Id.ToString();
                extraData["Company Mail"] = lr.Company.Mail.ToString();
                extraData["Timing"] = lr.GetUsageTiming().ToString();
                extraData["Created Since (days)"] = lr.GetCreatedSinceInDays().ToString();
                extraData["Company Creation Date"] = lr.Company.DateCreation.ToUniversalTime().ToString("MM'/'dd'/'yyyy HH':'mm':'ss", System.Globalization.CultureInfo.InvariantCulture);
            }
            return extraData.ToDictionary(keyPair => keyPair.Key, keyPair => keyPair.Value ?? "Null"); 
        }

        public static void ReportBrateraExceptionAsErrorIfNeeded(Exception e, Dictionary<string, string> extraData = null)
        {
            // A Bratera client error goes out as an event only, not as a crash report, when it
            // has no status code, is a timeout, or is flagged as a service error. Any other
            // exception, and any client error with a status and no timeout, is reported as a full
            // exception.
            if (e is BrateraClientException brateraException && (!(brateraException.StatusCode.HasValue && brateraException.IsTimeOut == false) || brateraException.IsServiceError))
            {
                AppCenterReportExceptionAsEvent(e, extraData);
            }
            else
            {
                AppCenterReportException(e, extraData);
            }
        }

        /// <summary>
        /// Takes the event-only path: the exception is tracked as an event, and no crash report is
        /// sent.
        /// </summary>
        public static void AppCenterReportExceptionAsEvent(Exception exception, Dictionary<string, string> extraData = null)
        {
            AppCenterReportException(exception, extraData, true);
        }

        /// <summary>
        /// Steps: replace a null exception, set the App Center user id, add token and URL details,
        /// send the full report unless asEventOnly is set, always track an event, then clear the
        /// handled marker. A null exception becomes a new Exception that was never thrown, so its
        /// StackTrace is null and the event step is skipped.
        /// </summary>
        public static void AppCenterReportException(Exception exception, Dictionary<string, string> extraData = null, bool asEventOnly = false, bool fromHandler = false)
        {
            bool bCrashHandled = false;

            if (exception == null)
            {
                exception = new Exception();
            }

            // The marker key "Crash Handled : " tags the user id with that prefix for the length
            // of this report; the tag is undone near the end of this method.
            if (extraData != null && extraData.ContainsKey("Crash Handled : "))
            {
                bCrashHandled = true;
                Current.Device.AppCenterSetUserId(Current?.User?.Mail, "Crash Handled : ");
            }
            else
            {
                Current?.Device.AppCenterSetUserId(Current?.User?.Mail);
            }

            // This runs before the URL step, so when extraData was null, the dictionary created
            // below for a client exception carries no HasUserToken entry.
            AddUserTokenToAppcenterReport(extraData);

            if (exception is BrateraClientException brateraException)
            {
                // add the url to the extraData to be better able to diagnose the crash
                extraData = extraData ?? new Dictionary<string, string>();
                // Adds the failing request's full URL, creating the dictionary first if needed, so
                // client exceptions always carry Url.
                extraData["Url"] = brateraException.FullUrl;
            }

            if (asEventOnly == false)
            {
                // The full crash report is skipped when asEventOnly is true, but the event below
                // is tracked in both modes.
                Current?.Device?.AppCenterReportException(exception, extraData, fromHandler);
            }

            string eventName = exception?.GetType()?.FullName;
            string eventDescription = exception?.StackTrace;

            if (!string.IsNullOrWhiteSpace(eventName) && !string.IsNullOrWhiteSpace(eventDescription))
            {
                // The event name is the exception's full type name, then a space, then the trimmed
                // stack trace shortened with Truncate(50). The whole stack trace goes into the
                // event's Desc field.
                eventName = $"{eventName} {eventDescription.Trim().Truncate(50)}";
                AppCenterTrackEvent(eventName, extraData, eventDescription);
            }

            if (bCrashHandled)
            {
                // Resets the App Center user id with a null second argument, which removes the
                // handled marker set above.
                Current.Device.AppCenterSetUserId(Current?.User?.Mail, null);
            }
        }
         
        /// <summary>
        /// When a description is given, it is stored under "Desc", shortened with Truncate(125).
        /// The caller's dictionary is modified, or a new one is created when none was passed.
        /// </summary>
        public static void AppCenterTrackEvent(string eventName, Dictionary<string, string> eventDetails = null, string eventDescription = null)
        {
            if (eventDescription != null)
            {
                eventDetails = eventDetails ?? new Dictionary<string, string>();
                eventDetails["Desc"] = eventDescription.Truncate(125);
            }

            Current?.Device?.AppCenterTrackEvent(eventName, eventDetails);
        }

        /// <summary>
        /// Records the mission id and the number of invoices. When there are invoices, it also
        /// records their ids serialized as one string; with none, the count is "0" and there is no
        /// Invoices key.
        /// </summary>
        public static void AppcenterTrackMissionEvent(ExtendedMission mission)
        {
            // store the submitted invoices and mission ID for crash management
            var data = new Dictionary<string, string>();
            data.Add("Mission Id", mission.Id.ToString());
            if (!mission.InvoiceList.IsNullOrEmpty())
            {
                List<Guid> invoiceList = mission.InvoiceList.Select(i => i.Id).ToList();
                data.Add("Invoices count", invoiceList.Count.ToString());
                data.Add($"Invoices", invoiceList.ToSerializedString());
            }
            else
            {
                data.Add("Invoices count", "0");
            }
            AppCenterTrackEvent("Submit Mission", data);
        }

        private static void AddUserTokenToAppcenterReport(Dictionary<string, string> extraData)
        {
            // Only whether a token is present is added, and only to an existing dictionary. It is
            // never added when extraData is null.
            if (extraData != null && Current?.User?.UserToken?.IsNullOrEmpty() == false)
            {
                // Adds only a presence flag with the value "True"; the token itself is not
                // written.
                extraData["HasUserToken"] = bool.TrueString;
            }
        }

        /// <summary>
        /// Returns false whenever shouldCheckFields is false. Otherwise it is true only when the
        /// field is not in the hidden-for-all list (an empty or null list counts as not listed) and
        /// FieldState reports Mandatory.
        /// </summary>
        public bool IsFieldMandatory(string field, IEnumerable<string> listHiddenFieldsForAllCatgories, Category category, Country country, bool shouldCheckFields = true)
        {
            if (!shouldCheckFields)
                return false;
            bool hidden = listHiddenFieldsForAllCatgories.IsNullOrEmpty() ? true : !listHiddenFieldsForAllCatgories.Contains(field);
            return hidden && FieldState(category, country, field, listHiddenFieldsForAllCatgories) == FieldStateEnum.Mandatory;
        }

        /// <summary>
        /// Intersects the hidden fields of all categories. It returns null for a null or empty
        /// category list, for any category with no hidden fields, or once the running intersection
        /// is empty. For example, A hiding {X, Y} and B hiding {Y, Z} yields {Y}. With more than
        /// one category the result is a deferred Intersect sequence.
        /// </summary>
        public IEnumerable<string> GetHiddenFieldsForAllCategories(List<Category> categories)
        {
            IEnumerable<string> hiddenFieldsForAllCategories = null;
            if (!categories.IsNullOrEmpty())
            {
                foreach (var c in categories)
                {
                    var hiddenFieldsForACategory = GetHiddenFieldsForCategory(c);
                    if (hiddenFieldsForACategory.IsNullOrEmpty())
                        return null;
                    else
                    {
                        if (hiddenFieldsForAllCategories.IsNullOrEmpty())
                            hiddenFieldsForAllCategories = hiddenFieldsForACategory;
                        else
                        {
                            hiddenFieldsForAllCategories = hiddenFieldsForAllCategories.Intersect(hiddenFieldsForACategory);
                            if (hiddenFieldsForAllCategories.IsNullOrEmpty())
                                return null;
                        }
                    }
                }
            }
            return hiddenFieldsForAllCategories;
        }

        /// <summary>
        /// Returns the keys of field states whose type is Hidden. A null category, or one with no
        /// states, yields an empty list, never null.
        /// </summary>
        public List<string> GetHiddenFieldsForCategory(Category category)
        {
            List<string> hiddenFieldsForACategory = new List<string>();
            if (category != null)
            {
                var fieldsState = category.GetFieldsStates();
                if (!fieldsState.IsNullOrEmpty())
                {
                    hiddenFieldsForACategory.AddRange(fieldsState
                        .Where(fieldState => !fieldState.Equals(null) && fieldState.Value.FieldStateType == FieldStateEnum.Hidden)
                        .Select(fieldState => fieldState.Key));
                }
            }
            return hiddenFieldsForACategory;
        }

        /// <summary>
        /// A field with no entry in the category's states counts as hidden, just like one
        /// explicitly marked Hidden.
        /// </summary>
        public static bool IsCategoryFieldHidden(ICategory category, string fieldName)
        {
            var fieldsStates = category.GetCategoryFieldStates();
            return !fieldsStates.ContainsKey(fieldName) || (fieldsStates.ContainsKey(fieldName) && fieldsStates[fieldName].FieldStateType == FieldStateEnum.Hidden);
        }

        /// <summary>
        /// Precedence: a field hidden for all categories is Hidden; with no category, InvoiceTitle
        /// is Optional; everything else comes from SettingsHelpers using the selected country code
        /// and the accounting country code. The last step dereferences User and its company, so it
        /// expects a logged-in user.
        /// </summary>
        public FieldStateEnum FieldState(Category selectedCategory, Country selectedCountry, string fieldKey, IEnumerable<string> listHiddenFieldsForAllCatgories)
        {
            bool categoryFieldIsHidden = !string.IsNullOrWhiteSpace(fieldKey) && !listHiddenFieldsForAllCatgories.IsNullOrEmpty() && listHiddenFieldsForAllCatgories.Contains(fieldKey);
            if (categoryFieldIsHidden)
                return FieldStateEnum.Hidden;

            // With no category, InvoiceTitle is optional; any other key gets the default states.
            if (selectedCategory == null && "InvoiceTitle".Equals(fieldKey, StringComparison.OrdinalIgnoreCase))
                return FieldStateEnum.Optional;

            return SettingsHelpers.GetCategoryFieldState(selectedCategory, CompanySettings, fieldKey, selectedCountry?.Code
                , this.User.CompanyConfigurationSettings.GetAccountingCountryCode(this.User.GetLocalCountry(), this.User.Company.CountryCode)
            );
        }

        /// <summary>
        /// Downgrades a Mandatory VAT number to Optional only when the CIF/NIF check applies to the
        /// country and the OCR value is present but blank. For example, "" or "  " gives Optional,
        /// while null keeps Mandatory. Any other input state is returned unchanged.
        /// </summary>
        public FieldStateEnum GetVatNumberFieldStateBasedOnCIFNIF(FieldStateEnum invoiceMerchantVatNumberFieldState, Country selectedCountry, string ocrCustomFieldValue)
        {
            bool checkForCIFNIF = ShouldCheckCIFNIF(selectedCountry);
            if (checkForCIFNIF && invoiceMerchantVatNumberFieldState == FieldStateEnum.Mandatory && ocrCustomFieldValue != null && string.IsNullOrWhiteSpace(ocrCustomFieldValue.ToString()))
            {
                return FieldStateEnum.Optional;
            }
            return invoiceMerchantVatNumberFieldState;
        }

        public string GetLocalCurrency()
        {
            // Prefixes the user's local currency with a single space.
            return $" {User.GetLocalCurrency()}";
        }

        /// <summary>
        /// Reads the whole file as text and counts matches of MultiPagePdfPattern. More than one
        /// match means multi-page, so one match or none gives false.
        /// </summary>
        public async Task<bool> IsMultiPagePdf(string path)
        {
            var countPage = 0;
            var dirName = Path.GetDirectoryName(path);
            var fName = Path.GetFileName(path);

            using (var fs = await localDb.GetFileFromExternalStorage(dirName, fName, System.IO.FileAccess.Read))
            {
                var r = new StreamReader(fs);
                var pdfText = r.ReadToEnd();

                var matches = MultiPagePdfPattern.Matches(pdfText);
                countPage = matches.Count;
            }

            return countPage > 1;
        }

        public async Task<string> CheckPdfFileExtensionAndHeader(string filePath)
        {
            // The extension test runs first, so the file is not opened for a name that fails it.
            // The returned strings are localization keys, and an empty string means the file
            // passed both checks.
            if (!filePath.EndsWith("pdf", true, CultureInfo.InvariantCulture))
            {
                return "exception.invoice.fromPdf";
            }

            var isValidPDF = await IsValidPdfHeader(filePath);

            if (!isValidPDF)
            {
                return "file.isCorrupted.error";
            }

            return string.Empty;
        }

        private async Task<bool> IsValidPdfHeader(string path)
        {
            var dirName = Path.GetDirectoryName(path);
            var fName = Path.GetFileName(path);

            using (var fs = await localDb.GetFileFromExternalStorage(dirName, fName, System.IO.FileAccess.Read))
            {
                // Only the boolean result of the header check is used; its out value is discarded.
                return SharedPDFHelpers.IsValidPDFHeader(fs, out _);
            }
        }
        
        /// <summary>
        /// Copies the file at path into the caller's stream, opening the file for reading. Nothing
        /// is written when storage returns null, and the target stream's position is not reset
        /// afterwards.
        /// </summary>
        public async Task CopyStreamToFile(Stream stream, string path)
        {
            var dirName = System.IO.Path.GetDirectoryName(path);
            var fName = System.IO.Path.GetFileName(path);

            using (var fs = await localDb.GetFileFromExternalStorage(dirName, fName, System.IO.FileAccess.Read))
            {
                if (fs != null)
                {
                    await fs.CopyToAsync(stream);
                }
            }
        }

        /// <summary>
        /// Delegates to localDb and returns the path where the file was saved.
        /// </summary>
        public async Task<string> SaveFileToDestination(string fileName, Stream fileStream, string destination, bool isCache = false)
        {
            return await localDb.SaveAndGetFileDestination(fileName, fileStream, destination, isCache);
        }

        /// <summary>
        /// Opens the file for reading; the caller owns and must dispose the returned stream.
        /// </summary>
        public async Task<Stream> GetStreamFromPath(string directoryName, string fileName)
        {
            return await localDb.GetFileFromExternalStorage(directoryName, fileName, System.IO.FileAccess.Read);
        }

        public Invoice GetNewInvoice(bool isFromPdf, bool isMileage, Mission mission = null, bool fromPicture = true, DateTime? invoiceDate = null)
        {
            AppCenterTrackEvent("GetNewInvoice");

            // Resolves the mission in order: the argument, then the first Default-type mission in
            // ExtendedMissions (assigned inside the condition), then the local database. The
            // database is consulted only when both earlier sources give null.
            if (mission == null && (ExtendedMissions.IsNullOrEmpty() || (mission = ExtendedMissions.FirstOrDefault(m => m.MissionType == MissionType.Default)) == null))
            {
                // use default mission if this kind of mission exists in local database
                mission = localDb.GetMissions().FirstOrDefault(m => m.MissionType == GetDefautMissionType());
                if (mission == null)
                {
                    this.Device.AppCenterReportException(new NullReferenceException("Null Default Mission detected in local database"));
                }
                else
                {
                    ResetCollections(false);
                    // Wait blocks the calling thread until the view model is reinitialized from
                    // the reset collections.
                    InitViewModel().Wait();
                }
            }

            // When no default mission exists anywhere, mission stays null after the exception has
            // been reported, and the invoice gets no mission (an empty id) for the form to fill.
            var invoice = new Invoice()
            {
                PaymentInstrument_Id = GetDefaultOrEmptyPaymentInstrument(SettingsHelpers.GetReimbursableDefaultValue(this.User.UserConfigurationSettings))?.Id,
                MerchantCountry = GetDefaultCountryCode(),
                Currency = isMileage ? this.User.Currency : this.User.GetLocalCurrency(),
                Mission_Id = mission?.Id ?? Guid.Empty,
                HasPhoto = fromPicture,
                FileType = isFromPdf ? @"pdf" : null,
                DateInvoice = invoiceDate ?? GetDefaultDate(false, false),
                DateUtcOffset = Bratera.Helpers.Helpers.GetDateUtcOffset(),
                PhotoVersion = fromPicture && !isFromPdf ? 1 : 0,
                State = fromPicture ? InvoiceState.Empty : InvoiceState.Picture,
                Source = GetInvoiceSource()
            };


            // The date is formatted with the current culture here, unlike the invariant formatting
            // in SetEventDetails. A null mission leaves missionId null.
            AppCenterTrackEvent("Initializing a new Invoice", new Dictionary<string, string>
            {
                { "invoiceId", invoice?.Id.ToString()},
                { "missionId", mission?.Id.ToString()},
                { "IsFromPDF", isFromPdf.ToString()},
                { "IsMileage", isMileage.ToString()},
                { "FromPicture", fromPicture.ToString()},
                { "InvoiceDate", invoice?.DateInvoice?.ToString("MM'/'dd'/'yyyy HH':'mm':'ss")}
            });
            return invoice;
        }

        public string GetWhyItemIsReadOnly(ExtendedMission extendedMission)
        {
            // A closed mission uses its own message key; every other state uses the generic key.
            // Both receive the lowercased state text as an argument.
            return Localization.GetLocalizedString(extendedMission.State == MissionState.Closed ? "mission.readOnlyClosed.details" : "mission.readOnly.details", extendedMission.StateStr.ToLowerInvariant());
        }

        public string GetWhyItemIsReadOnly(Invoice invoice)
        {
            // Reasons are checked in order: uploading, uploaded, then a read-only mission. A null
            // invoice, or an invoice matching none of these, yields an empty string.
            if (invoice != null)
            {
                if (invoice.State == InvoiceState.Uploading)
                {
                    return Localization.GetLocalizedString("invoice.readOnly.uploading");
                }
                else if (invoice.State == InvoiceState.Uploaded)
                {
                    return Localization.GetLocalizedString("invoice.readOnly.uploaded");
                }
                else if (invoice.ExtendedInvoice != null && invoice.ExtendedInvoice.IsMissionReadOnly)
                {
                    return Localization.GetLocalizedString("invoice.readOnly.mission", invoice.ExtendedInvoice?.Mission?.StateStr?.ToLowerInvariant());
                }
            }
            return string.Empty;
        }

        public MissionType GetDefautMissionType()
        {
            return MissionType.Default;
        }

        public string GetExportEmailSubject(Mission mission)
        {
            // Builds the subject from a fixed bracketed prefix, the localized export subject, a
            // space and the mission name (empty when the mission is null).
            return $"[Bratera]{Localization.GetLocalizedString("mission.mail.exportSubject")} {mission?.Name}";
        }

        
        /// <summary>
        /// Returns a default for the named invoice component. For PaymentInstrument it prefers the
        /// country-filtered instruments and falls back to all of them when that list is empty. Meal
        /// returns a time-only marker or the default meal. Any other name returns the boxed int -1.
        /// </summary>
        public object GetDefaultValueOf(string invoiceComponent, bool? isInvoiceToReimburse = null)
        {
            switch (invoiceComponent)
            {
                case "PaymentInstrument":
                    var countryFilteredPaymentInstruments = GetAssignablePaymentInstruments();
                    return GetDefaultPaymentInstrument(!countryFilteredPaymentInstruments.IsNullOrEmpty() ? countryFilteredPaymentInstruments : PaymentInstruments, User == null ? null : User.CountryCode, isInvoiceToReimburse);
                case "Meal":
                    if (IsTimeOnlyMealsDetails())
                    {
                        return new MealDetails("timeOnlyMealsDetails");
                    }
                    return GetDefaultMeal(MealDetails.GetAppropriateMealDetailsList(this));
                default:
                    break;

            }

            return -1;
        }
    }
}
