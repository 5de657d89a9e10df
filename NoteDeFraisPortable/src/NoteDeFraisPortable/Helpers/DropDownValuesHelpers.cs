/*
 * Helpers for drop-down values (projects and custom field values) that decode allowed-category
 * lists, apply per-user assignments onto shared values, build display names and lookup keys, and
 * check invoice dates. MergeDropDownValuesAndUserProjects is the main flow. It walks the user's
 * active assignments and gets an exact-type copy of each matching value through
 * GetDropDownValueAsExactType. It writes the assignment fields onto that copy, then adds
 * company-wide values whose tags match the user, and sorts the result. Date checks for both
 * assignments and values go through IsEligibleIntervalDate, which requires every invoice date to
 * fall inside the interval.
 */
using Bratera.Foundations.Serialization;
using Bratera.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NoteDeFraisPortable.Helpers
{
    public static class DropDownValuesHelpers
    {

        public const string ParentExternalIdPrefix = "ParentExternalId-";

        /// <summary>
        /// The ids of the categories a project allows, as text; empty when it allows them all.
        /// </summary>
        public static List<string> GetCategoriesIds(this Project project)
        {
            // A null project passes null down, which yields an empty list rather than throwing.
            return GetCategoriesIds(project?.CategoriesIdsStr);
        }

        /// <summary>
        /// The ids of the categories a custom field value allows, as text; empty when it allows them all.
        /// </summary>
        public static List<string> GetCategoriesIds(this CustomFieldValue customFieldValue)
        {
            return GetCategoriesIds(customFieldValue?.CategoriesIdsStr);
        }

        /// <summary>
        /// Parses a JSON array of GUIDs and returns their default string forms. Null or empty
        /// input, or a payload that deserializes to null, gives an empty list, so callers never get
        /// null from here.
        /// </summary>
        private static List<string> GetCategoriesIds(string categoriesIdsStr)
        {
            return string.IsNullOrEmpty(categoriesIdsStr)
                ? new List<string>()
                : categoriesIdsStr.FromSerializedString<List<Guid>>(SerializationType.Json)?.Select(id => id.ToString()).ToList() ?? new List<string>();
        }

        /// <summary>
        /// - This method is used to set the values of the drop down value selected while preserving its externalId
        /// - This method is used for different sync methods: LoadFromCache and SyncFromServer
        /// </summary>
        public static void MergeDropDownValueWithUsersProjects<T>(this T dropDownValue, Tuple<T,UserProjectInDb, UserAndLogin, UserAndLogin> dropDownValueWithDetails, bool mergeWithUserProjects) where T : ABindableWithSyncState, IDropDownValue, new()
        {
            // Nothing is changed when either the target or the tuple is missing.
            if (dropDownValue == null || dropDownValueWithDetails == null)
                return;

            // Item1 is applied to the target first; the assignment fields set below come after it,
            // so they take precedence.
            Bratera.Service.Common.ReflectionHelpers.MemberwiseUpdateUsing(dropDownValue, dropDownValueWithDetails.Item1);

            // The assignment in Item2 is merged only when merging is requested, it names a
            // non-empty project id, and it is active. Item3 and Item4 are not read here.
            if (mergeWithUserProjects && dropDownValueWithDetails.Item2 != null
                && dropDownValueWithDetails.Item2.Project_Id != Guid.Empty && dropDownValueWithDetails.Item2.IsActive)
            {
                //merge with userProject data
                dropDownValue.StartDate = dropDownValueWithDetails.Item2.StartDate;
                dropDownValue.EndDate = dropDownValueWithDetails.Item2.EndDate;
                dropDownValue.HasBillable = dropDownValueWithDetails.Item2.HasBillable;
                // Mileage configuration and the rate id fall back to the value's own setting when
                // the assignment leaves them null, whereas dates, the billable flag and the
                // address fields are overwritten even with null.
                dropDownValue.MileageConfigurationsStr = dropDownValueWithDetails.Item2.MileageConfigurationsStr ?? dropDownValue.MileageConfigurationsStr;
                dropDownValue.IKRates_Id = dropDownValueWithDetails.Item2.IKRates_Id ?? dropDownValue.IKRates_Id;
                // A company-wide value is active whenever Item1 is; otherwise Item1 and the
                // assignment must both be active. Since this branch already requires an active
                // assignment, both cases reduce to Item1.IsActive.
                dropDownValue.SetIsActive((!dropDownValueWithDetails.Item1.ForAllCompany && dropDownValueWithDetails.Item1.IsActive && dropDownValueWithDetails.Item2.IsActive) || (dropDownValueWithDetails.Item1.ForAllCompany && dropDownValueWithDetails.Item1.IsActive));
                dropDownValue.Address = dropDownValueWithDetails.Item2.Address;
                dropDownValue.City = dropDownValueWithDetails.Item2.City;
                dropDownValue.ZipCode = dropDownValueWithDetails.Item2.ZipCode;
            }
        }

        /// <summary>
        /// - This method returns the exact return type of a project or custom field value
        /// </summary>
        public static T GetDropDownValueAsExactType<T>(T dropDownValue, bool forceClone = false) where T : ABindableWithSyncState, IDropDownValue, new()
        {
            // Dispatch is on the runtime type: anything that is not a Project goes to the
            // CustomFieldValue helper through an 'as' cast, so any other IDropDownValue type
            // arrives there as null.
            if (dropDownValue is Project)
                return Project.GetProjectAsExactType(dropDownValue as Project, forceClone) as T;

            return CustomFieldValue.GetCustomFieldValueAsExactType(dropDownValue as CustomFieldValue, forceClone) as T;
        }

        public static string GetDropDownValueFullName<T>(T dropDownValue, string fullNameStructure, string userLanguage = null) where T : ABindableWithSyncState, IDropDownValue, new()
        {
            // The language-specific name is used only when a language is given.
            string name = string.IsNullOrWhiteSpace(userLanguage) ? dropDownValue.GetName() : dropDownValue.GetName(userLanguage);

            if (string.IsNullOrWhiteSpace(fullNameStructure))
            {
                string reference = dropDownValue.GetReference();

                if (!string.IsNullOrWhiteSpace(reference))
                {
                    // A reference of "-", or one equal to the name ignoring case, adds nothing.
                    // For example, reference "P12" with name "Site" gives "P12 - Site", while
                    // reference "site" gives just "Site".
                    if (reference != "-" && !reference.Equals(name, StringComparison.OrdinalIgnoreCase))
                        return reference + " - " + name;
                    else
                        return name;
                }
                else
                {
                    // When there is no reference, the address is appended, then any external id
                    // other than "-" is prepended. For example, external id "X1", name "Site" and
                    // address "Main St" give "X1 - Site - Main St".
                    var nameWithAddress = !string.IsNullOrWhiteSpace(dropDownValue.Address) ? name + " - " + dropDownValue.Address : name;

                    return !string.IsNullOrWhiteSpace(dropDownValue.ExternalId) && !(dropDownValue.ExternalId == "-") ? dropDownValue.ExternalId + " - " + nameWithAddress : nameWithAddress;
                }
            }
            else
            {
                // With a template, the {Value}, {Reference} and {ClientName} placeholders are
                // substituted and all other text is kept as written.
                var resultName = fullNameStructure.Replace("{Value}", name)
                                                  .Replace("{Reference}", dropDownValue.GetReference())
                                                  .Replace("{ClientName}", dropDownValue.GetClientName());

                return resultName;
            }
        }

        /// <summary>
        /// Get the ValueKey associated to the value
        /// </summary>
        /// <param name="dropDownValueId">The id of the value in question</param>
        /// <param name="dropDownValueAddress">The address of the value in question</param>
        public static string GetDropDownValueKey(Guid dropDownValueId, string dropDownValueAddress)
        {
            // The address is appended to the id text with no separator, so one id assigned under
            // two addresses yields two distinct keys, and therefore two entries in the merged
            // list.
            string key = dropDownValueId.ToString();

            if (!string.IsNullOrEmpty(dropDownValueAddress))
                key += dropDownValueAddress;

            return key;
        }

        /// <summary>
        /// Builds the values a user may pick. Assignment-backed values come first, then
        /// company-wide values matched by tags, all keyed by GetDropDownValueKey. Once stopAtCount
        /// entries exist, it returns early and unsorted.
        /// </summary>
        public static List<T> MergeDropDownValuesAndUserProjects<T>(Dictionary<Guid, T> dropDownValuesDict, IEnumerable<UserProject> allEligibleUserProjects, IEnumerable<T> allEligibleDropDownValues, Dictionary<PayIdType, string> userPayIdsDic, Func<Guid, bool, List<Tag>> getObjectTags, Func<Guid, List<Tag>, List<Tag>> getGroupsExceptUserGroupsBasedOnSimpleTag, Guid userId, string fullNameStructure, DateTime?[] invoiceDates, string currentUserLanguage, int? stopAtCount = null) where T : ABindableWithSyncState, IDropDownValue, new()
        {
            var userDropDownValuesDict = new Dictionary<string, T>();
            var filterDropDwownValuesIds = new HashSet<Guid>();
            // The language is upper-cased once, so every SetFullNameStructure call below receives
            // the same form.
            currentUserLanguage = currentUserLanguage?.ToUpperInvariant();
            List<Tag> userGroups;

            for (int i = 0; i < allEligibleUserProjects.Count(); i++)
            {
                if (!allEligibleUserProjects.ElementAt(i).IsActive)
                    continue;

                T dropDownValue = null;

                // A value is kept only if its id is in the dictionary and both the assignment's
                // dates and the value's own dates cover every invoice date.
                if (!dropDownValuesDict.TryGetValue(allEligibleUserProjects.ElementAt(i).Project_Id, out dropDownValue) || !IsEligibleIntervalDate(allEligibleUserProjects.ElementAt(i).StartDate, allEligibleUserProjects.ElementAt(i).EndDate, invoiceDates))
                    dropDownValue = null;
                if (dropDownValue != null && !IsEligibleIntervalDate(dropDownValue.StartDate, dropDownValue.EndDate, invoiceDates))
                    dropDownValue = null;

                if (dropDownValue != null)
                {
                    // The exact-type result is requested with forceClone, and the per-assignment
                    // fields below are written onto that result rather than onto dropDownValue.
                    var project = GetDropDownValueAsExactType(dropDownValue, true);

                    project.HasBillable = allEligibleUserProjects.ElementAt(i).HasBillable;
                    project.SetIsActive(dropDownValue.IsActive);
                    project.MileageConfigurationsStr = allEligibleUserProjects.ElementAt(i).MileageConfigurationsStr ?? project.MileageConfigurationsStr;
                    project.IKRates_Id = allEligibleUserProjects.ElementAt(i).IKRates_Id ?? project.IKRates_Id;
                    project.Address = allEligibleUserProjects.ElementAt(i).Address;
                    project.City = allEligibleUserProjects.ElementAt(i).City;
                    project.ZipCode = allEligibleUserProjects.ElementAt(i).ZipCode;

                    project.SetFullNameStructure(fullNameStructure, currentUserLanguage);

                    var projectKey = GetDropDownValueKey(dropDownValue.Id, allEligibleUserProjects.ElementAt(i).Address);

                    // An existing key is replaced only by an active result. Only active source
                    // values are stored, and their ids are recorded so the company-wide pass skips
                    // them.
                    if (!userDropDownValuesDict.ContainsKey(projectKey) || project.IsActive)
                    {
                        if (dropDownValue.IsActive)
                        {
                            userDropDownValuesDict[projectKey] = project;
                            filterDropDwownValuesIds.Add(dropDownValue.Id);
                        }

                        // The limit check runs even when nothing was added, returning the unsorted
                        // values as soon as the count reaches stopAtCount.
                        if (stopAtCount != null && userDropDownValuesDict.Count >= stopAtCount)
                            return userDropDownValuesDict.Values.ToList();
                    }

                }
            }

            // Groups are computed once, after the assignment pass. If the group function is null,
            // the null-conditional call skips evaluating getObjectTags and userGroups stays null.
            userGroups = getGroupsExceptUserGroupsBasedOnSimpleTag?.Invoke(userId, getObjectTags(userId, true));

            foreach (var company_dropDownValue in allEligibleDropDownValues)
            {
                // A company-wide value is considered only if its id was not already added from an
                // assignment and TagsHelpers.IsMatched accepts its tags against the user's pay ids
                // and groups.
                if (company_dropDownValue.ForAllCompany && !filterDropDwownValuesIds.Contains(company_dropDownValue.Id) && TagsHelpers.IsMatched(userPayIdsDic, getObjectTags(company_dropDownValue.Id, false), userGroups))
                {
                    if (company_dropDownValue.IsActive)
                    {
                        company_dropDownValue.SetFullNameStructure(fullNameStructure, currentUserLanguage);
                        // These values are stored as the given instances, so SetFullNameStructure
                        // acts on the caller's objects, not on copies.
                        userDropDownValuesDict[GetDropDownValueKey(company_dropDownValue.Id, company_dropDownValue.Address)] = company_dropDownValue;
                    }

                    if (stopAtCount != null && userDropDownValuesDict.Count >= stopAtCount)
                        return userDropDownValuesDict.Values.ToList();
                }
            }

            // Values whose ForAllCompany is false sort before those where it is true, then by
            // FullName within each group.
            return userDropDownValuesDict.Values.OrderBy(p => p.ForAllCompany ? 1 : 0).ThenBy(p => p.FullName).ToList();
        }

       
        /// <summary>
        /// An empty invoiceDates array passes for any interval because All is true on an empty
        /// sequence; a null array throws.
        /// </summary>
        public static bool IsEligibleIntervalDate(DateTime? startDate, DateTime? endDate, DateTime?[] invoiceDates, bool isVirtualContext = false)
        {
            return invoiceDates.All(invoiceDate => IsDateWithinInterval(invoiceDate, startDate, endDate, isVirtualContext));
        }

        public static bool IsDateWithinInterval(DateTime? invoiceDate, DateTime? startDate, DateTime? endDate, bool isVirtualContext = false)
        {
            // Comparison is by calendar day, and a null invoice date, start or end leaves that
            // side unbounded. In a virtual context the end is compared with today's UTC date
            // instead of the invoice date. For example, an end on day 10 passes an invoice on day
            // 15 if today is day 9, though the start must still not be after the invoice.
            return

                invoiceDate == null || ((startDate == null || startDate.Value.Date <= invoiceDate.Value.Date) && 
                (endDate == null || endDate.Value.Date >= (isVirtualContext ? DateTime.UtcNow.Date : invoiceDate.Value.Date))); 
        }

        public static string GetDropDownValueReferenceAttribute<T>() where T : IDropDownValue
        {
            // CustomFieldValue uses its Name property as the reference and Value as the name;
            // every other type uses ProjectRef and Name.
            return typeof(T) == typeof(CustomFieldValue) ? "Name" : "ProjectRef";
        }

        public static string GetDropDownValueNameAttribute<T>() where T : IDropDownValue
        {
            return typeof(T) == typeof(CustomFieldValue) ? "Value" : "Name";
        }

        /// <summary>
        /// Blank input returns null rather than an empty list; empty segments between separators
        /// are dropped.
        /// </summary>
        public static List<string> SplitIds(string idsStr, char separator)
        {
            if (!string.IsNullOrWhiteSpace(idsStr))
                return idsStr.Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries).ToList();

            return null;
        }

        /// <summary>
        /// get ids in the new way (based on ; as separator not ,)
        /// </summary>
        /// <param name="idsStrInCsvFormat">Ids separated by ,</param>
        public static string GetIdsStrFormCSV(string idsStrInCsvFormat)
        {
            if (!string.IsNullOrWhiteSpace(idsStrInCsvFormat))
            {
                // Blank input gives null; otherwise every comma becomes a semicolon.
                return idsStrInCsvFormat.Replace(',', ';');
            }
            return null;
        }

        /// <summary>
        /// get ids in the csv format (based on , as separator)
        /// </summary>
        /// <param name="idsStr">Ids separated by ;</param>
        public static string GetIdsStrInCsvFormat(string idsStr)
        {
            if (!string.IsNullOrWhiteSpace(idsStr))
            {
                // This is the inverse of GetIdsStrFormCSV: every semicolon becomes a comma, and
                // blank input gives null.
                return idsStr.Replace(';', ',');
            }
            return null;
        }

        public static Dictionary<Guid, string> GetCustomFields(this CustomFieldValue customFieldValue)
        {
            // Custom fields are stored as XML of a Guid-to-string dictionary, and every textual
            // occurrence of Guid.Empty is removed before parsing. Blank storage returns null.
            if (!string.IsNullOrWhiteSpace(customFieldValue.GetCustomFieldsStr()))
            {
                var customFieldsDeserialized = SerializationHelpers.FromSerializedString<Dictionary<Guid, string>>(customFieldValue.GetCustomFieldsStr().Replace(Guid.Empty.ToString(), null), SerializationType.Xml);
                return customFieldsDeserialized;
            }
            return null;
        }
    }
}
