/*
 * Finds the projects an expense element (invoice, mileage, per diem) may be linked to, and the
 * custom fields that apply to a category. GetSortedProjects does the core work under
 * _projectsLock. It starts from either the whole Projects collection or one project read from
 * localDb, keeps the user-project links whose project is present and eligible, filters the
 * projects through IsEligibleProject, and merges both through MergeDropDownValuesAndUserProjects.
 * GetFilteredProjects narrows that list using the selected custom field values and the dropdown
 * fields from GetSuitableCustomFields; the default-project, auto-select and "any project" helpers
 * build on these. The tag, group and pay-id lookups used by the eligibility checks are rebuilt on
 * each call.
 */
using Bratera.Foundations.DotNetExtensions;
using Bratera.Foundations.ExchangeRates;
using Bratera.Foundations.Globalization;
using Bratera.Helpers;
using Newtonsoft.Json;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Mobile;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Mobile.Helpers;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model;
using PCLStorage;
using PhoneNumbers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static NoteDeFraisPortable.Helpers.DropDownValuesHelpers;
using Country = NoteDeFraisPortable.Model.Country;
using Currency = NoteDeFraisPortable.Model.Currency;
using Exception = System.Exception;
using Bratera.Foundations.ImageToolKit;
using System.Collections.Immutable;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// View Model
    /// </summary>
    public partial class ViewModel : BindableObject, IViewModel
    {
        #region Getter projects
        /// <summary>
        /// Returns the most relevant projects for a given invoice's category
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public List<Project> GetFilteredProjects(Category category, List<CustomFieldValue> selectedCustomFieldValues, Guid? limitToProjectId = null,
             CustomFieldContext? customFieldContext = null, CustomFieldUseTypeEnum? customFieldUseTypeEnum = null, params DateTime?[] invoiceDates)
        {
            // The mileage and per-diem flags come from the category. The list returned here is
            // then narrowed in place by RemoveAll and Remove in the two passes below.
            var projects = GetSortedProjects(category.IsMileage(), category.IsPerDiem(), limitToProjectId, customFieldContext: customFieldContext, invoiceDates: invoiceDates);

            if (!projects.IsNullOrEmpty())
            {
                //We filter by value
                var customFieldValuesChildren = selectedCustomFieldValues?.Where(cfv => cfv != null && !cfv.ProjectsChildrenExternalIds.IsNullOrEmpty()).ToList();
                // Values are picked for having child external ids. The loop then reads their
                // ProjectsChildrenIds and skips any value whose id list is empty.
                if (!customFieldValuesChildren.IsNullOrEmpty())
                {
                    // Two sets are built: the intersection of all child id lists, and their union
                    // as a fallback.
                    HashSet<Guid> intersectProjectsChildrenIds = new HashSet<Guid>();
                    HashSet<Guid> unionProjectsChildrenIds = new HashSet<Guid>();

                    foreach (var customFieldValue in customFieldValuesChildren)
                    {
                        var projectsChildren = customFieldValue?.ProjectsChildrenIds;
                        if (!projectsChildren.IsNullOrEmpty())
                        {
                            unionProjectsChildrenIds.UnionWith(projectsChildren);

                            // The first non-empty list seeds the intersection. Later lists
                            // intersect with it, and an intersection that has become empty is
                            // reseeded by the next list. Example: A={1,2}, B={3}, C={2,3} gives
                            // {1,2}, then {}, then {2,3}.
                            if (!intersectProjectsChildrenIds.IsNullOrEmpty())
                                intersectProjectsChildrenIds.IntersectWith(projectsChildren);
                            else
                                intersectProjectsChildrenIds.UnionWith(projectsChildren);
                        }
                    }

                    // A non-empty intersection wins. Example: A={1,2}, B={2,3} keeps only project
                    // 2, while A={1}, B={3} empties the intersection and the union {1,3} is kept
                    // instead.
                    if (!intersectProjectsChildrenIds.IsNullOrEmpty())
                    {
                        //We remove what is not in the intersection
                        projects.RemoveAll(p => !intersectProjectsChildrenIds.Contains(p.Id));
                    }
                    else if (!unionProjectsChildrenIds.IsNullOrEmpty())
                    {
                        // The union is non-empty whenever any child list was, so once child ids
                        // exist the projects are always restricted to one of the two sets.
                        projects.RemoveAll(p => !unionProjectsChildrenIds.Contains(p.Id));
                    }
                }

                // The second pass runs only if the child-id filter left some projects.
                if (!projects.IsNullOrEmpty())
                {
                    //We filter projects according to their CustomFields with a dropdown list
                    var customFieldsWithDropDownList = GetSuitableCustomFields(category, customFieldUseTypeEnum)
                                .Where(c => c.RequiresASpinner());

                    // Only fields shown as a dropdown (RequiresASpinner) take part in this pass.
                    if (!customFieldsWithDropDownList.IsNullOrEmpty())
                    {
                        // Projects tied to these selected values are kept in the loop below.
                        var selectedCustomFieldValuesIds = selectedCustomFieldValues?.Where(c => c != null)?.Select(c => c.Id)?.ToList();
                        foreach (var customField in customFieldsWithDropDownList)
                        {
                            // A dropdown field that itself belongs to a project drops that project
                            // whatever is selected. If no project matches, Remove receives null
                            // and leaves the list unchanged.
                            if (customField.Project_Id.HasValue)
                            {
                                //In this case, the corresponding project is removed from the list
                                var associatedProject = projects.FirstOrDefault(p => p.Id == customField.Project_Id);
                                projects.Remove(associatedProject);
                                continue;
                            }

                            // we don't support mission orders
                            if (customField.FieldType == FieldTypeEnum.MissionOrder)
                            {
                                // Mission order fields are skipped before the value-based removal.
                                continue;
                            }

                            // This reads the full CustomFieldsValues store, not only the selected
                            // values, so every unselected value of the field that is tied to a
                            // project removes that project.
                            var relatedCustomFieldValues = CustomFieldsValues?.Where(cfv => cfv.CustomField_Id == customField.Id).ToList();

                            //In this case, if a value is/are selected, an unselected project is/are removed from the list
                            if (!relatedCustomFieldValues.IsNullOrEmpty())
                            {
                                foreach (var customFieldValue in relatedCustomFieldValues)
                                {
                                    // The "!= true" also covers a null id list, in which case
                                    // every project-linked value removes its project. Example:
                                    // values V1→P1 (selected) and V2→P2 (not selected) remove P2
                                    // and keep P1.
                                    if (customFieldValue.Project_Id.HasValue && selectedCustomFieldValuesIds?.Contains(customFieldValue.Id) != true)
                                    {
                                        var associatedProject = projects.FirstOrDefault(p => p.Id == customFieldValue.Project_Id.Value);
                                        projects.Remove(associatedProject);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Without projects from GetSortedProjects, its result is returned untouched.
            return projects;
        }

        /// <summary>
        /// validate if project is eligible for invoice and mileage based on custom conditions and qualifier tag
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public bool IsEligibleProject(Guid? projectId, bool? isMileage, bool? isPerdiem, CustomFieldContext? customFieldContext = null, params DateTime?[] invoiceDates)
        {
            // With no project id there is nothing to check, so the result is false.
            if (!projectId.HasValue) return false;

            // Both the project and its user-project link are read from localDb, not from the
            // in-memory Projects and UserProjects.
            var project = localDb.GetProject(projectId.Value);
            var elementUserProject = localDb.GetUserProjectByProjectId(projectId.Value);

            // Because && binds tighter than ||, this reads (link exists and passes the invoice
            // check) or (project exists and passes the rule check). The tag, group and pay-id
            // lookups are only built when the first branch fails and the project exists.
            return (elementUserProject != null && IsEligibleUserProject(ElementType.Invoice, false, invoiceDates).Invoke(elementUserProject) 
                || (project != null && IsEligibleProject(isMileage: isMileage, isPerdiem: isPerdiem,
                                groupsExceptUserGroupsBasedOnSimpleTag: GetGroupsExceptUserGroupsBasedOnSimpleTags(User.Id, GetObjectTags(User.Id)),
                                userPayIds: GetUserPayIdsDict(),
                                tagAssignementsPerElementId: GetTagAssignementsPerElementIdToTags(),
                                takeActiveProjects: false,
                                customFieldContext: customFieldContext,
                                invoiceDates: invoiceDates).Invoke(project)));
        }

        /// <summary>
        /// If other eligible projects exist in Projects or UserProjects, the provided invoice is allowed to have no project. Otherwise it is not eligible.         
        /// </summary>
        /// <returns>false if provided invoice is mandatory</returns>
        public bool HasEligibleProjects(Invoice invoice, bool isMileage, bool isPerdiem, params DateTime?[] invoiceDates)
        {
            // Lookups are built once and reused for every project in both passes.
            var payIdDict = GetUserPayIdsDict();
            var tagAssignmentPerElementIdToTags = GetTagAssignementsPerElementIdToTags();
            var groups = GetGroupsExceptUserGroupsBasedOnSimpleTags(User.Id, GetObjectTags(User.Id));

            lock (_projectsLock)
            {
                // Any project in Projects that passes, with active projects taken and the
                // invoice's own project id passed in, ends the check at once.
                var hasEligibleProjectsInProjects = Projects.Any(IsEligibleProject(isMileage, isPerdiem, groups, payIdDict, tagAssignmentPerElementIdToTags,
                    takeActiveProjects: true, projectId: invoice.Project_Id, invoiceDates: invoiceDates));

                if (hasEligibleProjectsInProjects)
                    return true;
            }

            // Where is deferred, so this predicate runs when the query is enumerated inside the
            // second lock.
            var eligibleUserProjects = UserProjects.Where(IsEligibleUserProject(invoice.Project_Id, 
                ElementType.Invoice, invoiceDates));

            lock (_projectsLock)
            {
                if (!eligibleUserProjects.IsNullOrEmpty())
                {
                    // Keeps linked projects that exist and whose use type fits the mileage and
                    // per-diem flags.
                    List<Project> projects = new List<Project>();
                    foreach (var elementUserProject in eligibleUserProjects)
                    {
                        var project = GetProject(elementUserProject.Project_Id);
                        if (project != null && GetDropDownValueUseType(project.ProjectUseType, isMileage, isPerdiem))
                        {
                            projects.Add(project);
                        }
                    }

                    // All returns true on an empty list, so the emptiness check comes first. One
                    // linked project that fails the rule check makes the whole result false.
                    return !projects.IsNullOrEmpty() && projects.All(IsEligibleProject(isMileage, isPerdiem, groups, payIdDict,
                        tagAssignmentPerElementIdToTags, true, invoice.Project_Id, invoiceDates: invoiceDates));
                }
            }

            // Reached when no user-project link is eligible.
            return false;
        }

        /// <summary>
        /// Return is Invoice have mandatory projects. 
        /// </summary>
        /// <param name="selectedCategory">The selected category</param>
        /// <param name="selectedCountry">The selected country</param>
        /// <param name="invoice"></param>
        /// <returns>true if provided invoice is mandatory</returns>
        public bool HasMandatoryProjects(Category selectedCategory, Country selectedCountry, Invoice invoice)
        {
            // The result is true only when the "InvoiceProject" field state for the category and
            // country is Mandatory. That state is computed with the hidden fields of every
            // assignable category; with no assignable categories the result stays false.
            var isMandatory = false;
            var categories = GetAssignableCategories(elementWithCustomFields: invoice);
            if(!categories.IsNullOrEmpty())
            {
                var hiddenFields = GetHiddenFieldsForAllCategories(categories);
                if (FieldState(selectedCategory, selectedCountry, "InvoiceProject", hiddenFields) == FieldStateEnum.Mandatory)
                    isMandatory = true;
            }

            return isMandatory;
        }
       
        /// <summary>
        /// Returns the configured default project only if it also passes the same eligibility as
        /// any listed project; otherwise the result is null.
        /// </summary>
        public Project GetDefaultProject(bool? isMileage, bool? isPerdiem, DropDownUseType? projectUseType = null, CustomFieldContext? customFieldContext = null,
            params DateTime?[] invoiceDates)  {

            var userConfigurationsSettings = User.UserConfigurationSettings;
            var companyConfigurationsSettings = User.CompanyConfigurationSettings;
            // The default id is resolved from company settings together with user settings for the
            // given use type.
            var projectDefaultValue = companyConfigurationsSettings.GetProjectDefaultValue(userConfigurationsSettings, projectUseType);


            // A null id or an empty Guid means no default is configured.
            if (projectDefaultValue != null && projectDefaultValue != default(Guid))
            {
                // Limiting GetSortedProjects to the default id makes it go through the
                // user-project and rule checks. When the merge yields nothing, FirstOrDefault
                // gives null.
                return GetSortedProjects(isMileage, isPerdiem, invoiceDates: invoiceDates, limitToProjectId: projectDefaultValue, customFieldContext: customFieldContext).FirstOrDefault();
            }
            else
                return null;
        }

        /// <summary>
        /// return true if you have any suitable project for you addreport, invoice, mileage or per Diem without specify project
        /// </summary>
        /// <returns></returns>
        public bool HasAnyAssignableProject(bool? isMileage = null, bool? isPerdiem = null, params DateTime?[] invoiceDates)
        {
            // The merge stops after one project. A null list compares unequal to true, so it
            // counts as none.
            return GetSortedProjects(isMileage, isPerdiem, stopAtCount: 1, invoiceDates: invoiceDates)?.Any() == true;
        }

        /// <summary>
        /// Get Projects list ordered by project use type and external id,
        /// Ordered by : 
        /// 1) Invoice project use type
        /// 3) Mileage project use type
        /// 4) Both project use type
        /// 5) None project use type
        /// After ordering by project use type and externalId, we will order by Projects and UserProjects ordered list by sort and name
        /// </summary>
        /// <returns></returns>
        public List<Project> GetSortedProjects(bool? isMileage, bool? isPerdiem, params DateTime?[] invoiceDates)
        {
            // Forwards with no project limit, no stop count and no custom field context.
            return GetSortedProjects(isMileage, isPerdiem, null, invoiceDates: invoiceDates);
        }

        /// <summary>
        /// Find all projects and pre-select the project if only one is found
        /// </summary>
        /// <typeparam name="F"></typeparam>
        /// <typeparam name="O"></typeparam>
        /// <param name="elementWithCustomFields"></param>
        /// <param name="mileage"></param>
        /// <param name="context"></param>
        public void SetDefaultProjectORAutoSelectProjectIfNeeded<F, O>(IWithCustomFields elementWithCustomFields, Model.DB.MileageMobileHelpers mileage, NewItemContext<F, O> context)
        {
            // The mileage flag is whether a mileage helper was passed. The element must implement
            // IWithStartAndEndDates, or this cast throws InvalidCastException.
            var defaultProject = GetDefaultProject(mileage != null, elementWithCustomFields.GetIsPerdiem(), null, context.CustomFieldContext,
                    ((IWithStartAndEndDates)elementWithCustomFields).GetStartDate());


            if (defaultProject == null)
            {
                // With no default, the filtered list is built using only the first selected date.
                // A project is auto-selected only when exactly one remains; with zero or several,
                // the current selection is left as it is.
                var projects = GetFilteredProjects(context.SelectedCategory,
                            selectedCustomFieldValues: context.GetSelectedCustomFieldValues(),
                            customFieldContext: context.CustomFieldContext,
                            customFieldUseTypeEnum: context.CustomFieldsUseType,
                            invoiceDates: context.SelectedDates.FirstOrDefault());

                // then auto-select project if suitable
                if (!projects.IsNullOrEmpty() && projects.Count == 1)
                {
                    context.SelectedProject = projects.FirstOrDefault(); ;
                    // The mileage helper mirrors the context's selection so both hold the same
                    // project.
                    if (mileage != null)
                    {
                        mileage.SelectedProject = context.SelectedProject;
                    }
                }               
            }
            else
            {
                // A configured default replaces any selection already in the context.
                context. SelectedProject = defaultProject;

                if (mileage != null)
                {
                    mileage.SelectedProject = defaultProject;
                }
            }
        }

        /// <returns>list from all project ordered by project use type and external id,
        /// Ordered by : 
        /// 1) Invoice project use type
        /// 3) Mileage project use type
        /// 4) Both project use type
        /// 5) None project use type
        /// After ordering by project use type and externalId, we will order by Projects and UserProjects ordered list by sort and name
        /// </returns>
        public List<Project> GetSortedProjects(bool? isMileage, bool? isPerdiem, Guid? limitToProjectId = null, int? stopAtCount = null, CustomFieldContext? customFieldContext = null, params DateTime?[] invoiceDates)
        {
            lock (_projectsLock)
            {
                List<Project> projects;
                // A limit id bypasses Projects and reads the single project from localDb. A
                // missing project yields an empty list.
                if(limitToProjectId.HasValue)
                {
                    var project = localDb.GetProject(limitToProjectId.Value);

                    projects = project == null ? new List<Project>() : new List<Project> { project };
                }
                else
                {
                    // Without a limit, the shared Projects collection itself is read, which is why
                    // this runs under _projectsLock.
                    projects =  Projects;
                }

                var eligibleUserProjects = new List<UserProject>();

                Dictionary<Guid, Project> projectDict;
                // The lock is already held here. C# locks are re-entrant for the same thread, so
                // this nested lock does not block.
                lock (_projectsLock)
                {
                    // GroupBy keeps the first project per id, so duplicate ids cannot make
                    // ToDictionary throw.
                    projectDict = projects?.GroupBy(p => p.Id).ToDictionary(p => p.Key, p => p.FirstOrDefault());
                }

                for (int i = 0; i < UserProjects.Count; i++)
                {
                    var userProject = UserProjects.ElementAt(i);
                    Project project = null;

                    // A link counts only if its project is in projectDict (with a limit id, only
                    // links to that project), passes the invoice check, and fits the use type. The
                    // second check argument is true only in the VirtualCard context.
                    if (projectDict?.TryGetValue(userProject.Project_Id, out project) == true && project != null)
                    if (IsEligibleUserProject(ElementType.Invoice, customFieldContext == CustomFieldContext.VirtualCard, invoiceDates)
                                   .Invoke(userProject)
                                   && GetDropDownValueUseType(project.ProjectUseType, isMileage, isPerdiem, customFieldContext))
                    {

                        // Contains keeps each link from being added twice.
                        if (!eligibleUserProjects.Contains(userProject))
                        {
                            eligibleUserProjects.Add(userProject);
                        }
                    }
                }

                // These lookups are built once and shared by the project filter and the merge
                // below.
                var tagAssignementsPerElementIdToTags = GetTagAssignementsPerElementIdToTags();
                var groups = GetGroupsExceptUserGroupsBasedOnSimpleTags(User.Id, GetObjectTags(User.Id));
                var payIdDict = GetUserPayIdsDict();

                // This filter is deferred and only runs when the merge enumerates it.
                var filteredProjects = projects.Where(IsEligibleProject(isMileage, isPerdiem, groups, payIdDict,
                                tagAssignementsPerElementIdToTags, takeActiveProjects: false, 
                                                        customFieldContext: customFieldContext, invoiceDates: invoiceDates));

                

                // The merge receives the id dictionary, the eligible links and the filtered
                // projects. A limit id forces the stop count to 1, since at most one project can
                // match.
                var mergedList =  NoteDeFraisPortable.Helpers.DropDownValuesHelpers.MergeDropDownValuesAndUserProjects(projectDict,
                                                eligibleUserProjects,
                                                filteredProjects,
                                                payIdDict,
                                                (elementId, isSimpleTag) => GetObjectTags(tagAssignementsPerElementIdToTags, elementId, isSimpleTag),
                                                GetGroupsExceptUserGroupsBasedOnSimpleTags,
                                                User.Id,
                                                GetFullNameStructure(),
                                                invoiceDates,
                                                Current?.User?.Language,
                                                stopAtCount: limitToProjectId.HasValue ? 1 : stopAtCount);
                return mergedList;
            }
        }

        #endregion

        public InvoiceProjectType GetProjectTypeFromCompanyConfig()
        {
            // Delegates to SettingsHelpers using CompanySettings.
            return SettingsHelpers.GetProjectTypeFromCompanyConfig(CompanySettings);
        }

        /// <summary>
        /// Returns whether the project linked to a custom field value is visible
        /// </summary>
        /// <returns></returns>
        public static bool GetInvoiceOrMileageProjectVisibilityFromCustomFieldValue(Tuple<bool?, Guid?> customFieldValueProjectId, IViewModel model)
        {
            // The project is hidden only when a project id is present, its tags match the user's
            // pay ids, and the flag is false. Example: (false, P) with matching tags is hidden;
            // (false, P) without a match, or (null, P), is visible.
            return customFieldValueProjectId == null || customFieldValueProjectId.Item2 == null || 
                !TagsHelpers.IsMatched(model.GetUserPayIdsDict(), model.GetObjectTags(model.GetTagAssignementsPerElementIdToTags(), customFieldValueProjectId.Item2.Value, false)) ||
                customFieldValueProjectId.Item1 == null || customFieldValueProjectId.Item1.Value == true;
        }

        public List<CustomField> GetSuitableCustomFields(Category category, CustomFieldUseTypeEnum? useType = null)
        {
            // Returns an empty list here, whereas GetAllSuitableCustomFields returns null in the
            // same case.
            if (CustomFields.IsNullOrEmpty()) return new List<CustomField>();

            // A per-diem category forces the Perdiem use type and overrides what the caller
            // passed.
            if (category.IsPerDiem())
            {
                useType = CustomFieldUseTypeEnum.Perdiem;
            }

            var suitableCustomFields = GetAllSuitableCustomFields(category.IsMileage(), useType);

            if (!suitableCustomFields.IsNullOrEmpty())
            {
                // Contact, virtual card and vehicle use types return every suitable field without
                // filtering by category.
                if (ShouldNotApplyCategoryFilterForUseType(useType))
                    return suitableCustomFields;

                // A field is kept for per-diem use, for a mileage category, when its categories
                // include the category or its parent, or when it has no categories.
                return suitableCustomFields
                    .Where(c => ((useType == CustomFieldUseTypeEnum.Perdiem || IsSelectedCategoryIsMileage(category))
                                || (category != null && IsCustomFieldCategoriesIdIsNullOrContainsSelectedCategory(category, c)) || c.GetCategoriesId() == null)).ToList();
            }

            return new List<CustomField>();
        }

        private bool ShouldNotApplyCategoryFilterForUseType(
            CustomFieldUseTypeEnum? useType = null
        ) => useType == CustomFieldUseTypeEnum.ExternalContact
            || useType == CustomFieldUseTypeEnum.InternalContact
            || useType == CustomFieldUseTypeEnum.VirtualCard
            || useType == CustomFieldUseTypeEnum.PersonalVehicle
            || useType == CustomFieldUseTypeEnum.ProfessionalVehicle;

        /// <summary>
        /// A null category list matches every category. Example: a field limited to {Parent}
        /// matches a child category whose ParentCategory_Id is Parent.
        /// </summary>
        private static bool IsCustomFieldCategoriesIdIsNullOrContainsSelectedCategory(Category category, CustomField c)
        {
            var customFieldCategoriesId = c.GetCategoriesId();
            return customFieldCategoriesId == null || customFieldCategoriesId.Contains(category.Id)
                   || (category.ParentCategory_Id.HasValue && customFieldCategoriesId.Contains(category.ParentCategory_Id.Value));
        }

        private static bool IsSelectedCategoryIsMileage(Category category)
        {
            return category.IsMileage();
        }

        public List<CustomField> GetAllSuitableCustomFields(bool isMileage, CustomFieldUseTypeEnum? useType = null)
        {
            if (CustomFields.IsNullOrEmpty())
            {
                // Returns null, not an empty list, when no custom fields are loaded.
                return null;
            }

            IEnumerable<CustomField> suitableCustomFields = null;

            // A field passes when either side has no PayId2 set; otherwise the two values must be
            // equal, ignoring case.
            Func<CustomField, bool> payId2Filter = c => string.IsNullOrWhiteSpace(c.PayId2)
                        || string.IsNullOrWhiteSpace(this.User.PayId2) || c.PayId2.Equals(this.User.PayId2, StringComparison.OrdinalIgnoreCase);

            // Only fields shown as a text box, dropdown, check box or date are kept.
            Func<CustomField, bool> fieldTypeFilter = c => c.RequiresATextBox()
                        || c.RequiresASpinner()
                        || c.RequiresACheckBox()
                        || c.RequiresADate();

            suitableCustomFields = CustomFields.Where(c => c.IsActive && payId2Filter(c) && fieldTypeFilter(c));

            if (useType != null) //InLine CustomField
            {
                // HasFlag is true when every bit of useType is set on the field, so a field
                // combining several use-type flags matches each of them.
                suitableCustomFields = suitableCustomFields.Where(c => c.CustomFieldUseType != null && c.CustomFieldUseType.Value.HasFlag(useType));
            }
            else //Native CustomField
            {
                // Native fields must have an invoice or mileage use type and a supported entity
                // type. If no supported types are returned, the entity-type filter is not applied
                // at all.
                var customFieldsTypes = GetSupportedCustomFieldTypes(isMileage);

                if (!customFieldsTypes.IsNullOrEmpty())
                {
                    suitableCustomFields = suitableCustomFields.Where(c => c.IsInvoiceOrMileageUseType() && customFieldsTypes.Contains(c.EntityType));
                }
            }

            // The result is in the reverse of the CustomFields order.
            return suitableCustomFields.Reverse().ToList();
        }
    }
}
