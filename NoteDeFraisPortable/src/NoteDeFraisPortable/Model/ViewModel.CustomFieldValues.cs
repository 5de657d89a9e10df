/*
 * Builds and selects the values shown in picker-style custom fields, and decides which project
 * applies to an expense element and whether the project should be shown. RefreshCustomFieldValues
 * recomputes a field's value list and stores it in context.SavedPickerViewValues. It then picks a
 * selection, using AutoSelectCustomFieldValueIfNeeded first and then the incoming selection, the
 * element's stored value, the default or the empty value, and writes it to
 * context.SelectedSpinnerCustomFieldValuesDic. GetCustomFields turns those picker selections back
 * into an id-to-string map. The project helpers filter projects by date and by the project ids
 * linked to custom field values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Bratera.Device;
using Bratera.Helpers;
using Bratera.Service.Common.Abstractions;
using Xamarin.Forms;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Mobile.Utils;
using System.Collections.Immutable;
using Bratera.Foundations.Globalization;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    public partial class ViewModel : BindableObject, IViewModel
    {
        /// <summary>
        /// Both out values start as null and stay null on the early return, so callers must handle
        /// a null list and a null selection. Every other path ends by invoking
        /// context.RefreshLayoutHeight.
        /// </summary>
        public void RefreshCustomFieldValues<F, O>(
            IWithCustomFields elementWithCustomFields,
            CustomField customField,
            NewItemContext<F, O> context,
            out List<CustomFieldValue> customFieldValues,
            CustomFieldValue selectedCustomFieldValue,
            out CustomFieldValue selectedValue,
            Action<bool, bool, NewItemContext<F, O>, IWithCustomFields, MileageMobileHelpers, ViewModel, Action<Action>> showOrHideProject,
            Action<IWithCustomFields, Dictionary<Guid, CustomFieldValue>, bool> showHideRuleNotification,
            MileageMobileHelpers mileage,
            Action<Action> dispatcher = null)
        {
            selectedValue = null;
            customFieldValues = null;

            if (customField == null || context.SelectedSpinnerCustomFieldValuesDic == null || context.SavedPickerViewValues == null)
                return;

            var customFields = elementWithCustomFields?.GetCustomFields();

            // The offered values depend on the category's mileage and per-diem flags, the selected
            // project, the ids already chosen in other pickers and the selected dates, so this
            // must be rerun whenever any of them changes.
            customFieldValues = GetCustomFieldsValues(customField, customFields, context.SelectedCategory?.IsMileage(), context.SelectedCategory?.IsPerDiem(),
                context.CustomFieldContext, context.SelectedProject?.Id,
                InitSelectedCustomFieldValuesIdsIfNeeded(customFields, context.SelectedSpinnerCustomFieldValuesDic), context.SelectedDates);

            var defaultCustomFieldValue = GetDefaultCustomFieldValue(customField.DefaultValue, customField.Id);

            // An empty entry is put first so the user can clear the field, unless the default
            // value is present in the list. For example, [A, B] with no default becomes [empty, A,
            // B], while [D, A] with D as default stays unchanged.
            if (!customFieldValues.IsNullOrEmpty() && (defaultCustomFieldValue == null || !customFieldValues.Contains(defaultCustomFieldValue)))
                customFieldValues.Insert(0, GetEmptyCustomFieldValue(customField.Id));

            // When there is no saved list yet, the same list object is stored, so the Clear in the
            // removal branch below also empties customFieldValues itself. Otherwise the existing
            // saved instance is emptied and refilled in place rather than replaced.
            if (!context.SavedPickerViewValues.ContainsKey(customField.Id) || context.SavedPickerViewValues[customField.Id] == null)
                context.SavedPickerViewValues[customField.Id] = customFieldValues;
            else
            {
                if (context.SavedPickerViewValues.ContainsKey(customField.Id))
                {
                    context.SavedPickerViewValues[customField.Id].Clear();
                }

                if (!customFieldValues.IsNullOrEmpty())
                {
                    context.SavedPickerViewValues[customField.Id].AddRange(customFieldValues);
                }
            }

            // A field that should be removed loses its selection and its saved values, and falls
            // back to the default or empty value.
            if (ShouldRemoveCustomField(customField, context, elementWithCustomFields))
            {
                context.SelectedSpinnerCustomFieldValuesDic[customField.Id] = null;
                context.SavedPickerViewValues[customField.Id]?.Clear();
                selectedValue = GetDefaultOrEmptyCustomFieldValue(customFieldValues, defaultCustomFieldValue, customField);
            }
            else
            {
                CustomFieldValue emptyCustomFieldValue = GetEmptyCustomFieldValue(customField.Id);
                // The saved list must hold an entry whose Value matches the empty value's Value
                // under an ordinal comparison. The entry inserted at index 0 above usually
                // satisfies this, so the empty value is only appended when that entry was skipped,
                // for example [D, A] becomes [D, A, empty].
                if (!context.SavedPickerViewValues.ContainsKey(customField.Id) || context.SavedPickerViewValues[customField.Id] == null)
                {
                    context.SavedPickerViewValues[customField.Id] = new List<CustomFieldValue>();
                    context.SavedPickerViewValues[customField.Id].Add(emptyCustomFieldValue);
                }
                else if (!context.SavedPickerViewValues[customField.Id].Any(cfv =>
                {
                    return cfv != null && cfv.Value.Equals(emptyCustomFieldValue.Value, StringComparison.Ordinal);
                }))
                {
                    context.SavedPickerViewValues[customField.Id].Add(emptyCustomFieldValue);
                }

                var isAutoSelected = false;

                // The returned value is the value currently in this field's spinner. When an
                // auto-selection happened, it replaces the incoming selection for the rest of the
                // method.
                var onlyCustomFieldValueToSelect = AutoSelectCustomFieldValueIfNeeded(elementWithCustomFields, customField, context, customFieldValues, ref selectedValue, ref isAutoSelected, false);
                if (isAutoSelected)
                    selectedCustomFieldValue = selectedValue;

                // A new selection is computed only when the list is empty, when the incoming
                // selection belongs to another field or is no longer offered, or when the current
                // spinner value has a real id but is no longer offered. Otherwise selectedValue
                // keeps whatever the auto-select step set, which may be null.
                if (customFieldValues.IsNullOrEmpty() || (selectedCustomFieldValue != null && (selectedCustomFieldValue.CustomField_Id != customField.Id || !customFieldValues.Contains(selectedCustomFieldValue))) ||
                    (onlyCustomFieldValueToSelect != null && onlyCustomFieldValueToSelect.Id != Guid.Empty && !customFieldValues.Contains(onlyCustomFieldValueToSelect)))
                {
                    context.SelectedSpinnerCustomFieldValuesDic[customField.Id] = null;
                    CustomFieldValue newSelectedValue = null;
                    // The order of preference is as follows. A new item with a default and no
                    // spinner value takes the default or the empty value. A still-valid incoming
                    // selection comes next, then the spinner value, then the element's stored
                    // value, then the default, and finally the empty value.
                    if (context.IsNewItem && defaultCustomFieldValue != null && onlyCustomFieldValueToSelect == null)
                    {
                        newSelectedValue = GetDefaultOrEmptyCustomFieldValue(customFieldValues, defaultCustomFieldValue, customField);
                    }
                    else if (selectedCustomFieldValue != null && selectedCustomFieldValue.CustomField_Id == customField.Id && customFieldValues.Contains(selectedCustomFieldValue))
                    {
                        newSelectedValue = selectedCustomFieldValue;
                    }
                    else
                    {
                        if (selectedCustomFieldValue == null && onlyCustomFieldValueToSelect != null && customFieldValues.Contains(onlyCustomFieldValueToSelect))
                        {
                            newSelectedValue = onlyCustomFieldValueToSelect;
                        }
                        else if (selectedCustomFieldValue == null && customFields != null && customFields.ContainsKey(customField.Id) && customFieldValues.Any(cfv =>
                        {
                            // This compares strings with ==, so the stored string must match
                            // Guid.ToString()'s lowercase hyphenated form exactly for the stored
                            // value to be found.
                            return cfv.Id.ToString() == customFields[customField.Id];
                        }))
                        {
                            newSelectedValue = GetCustomFieldValueById(customField, customFields[customField.Id], elementWithCustomFields);
                        }
                        else if (defaultCustomFieldValue != null)
                        {
                            newSelectedValue = GetDefaultOrEmptyCustomFieldValue(customFieldValues, defaultCustomFieldValue, customField);
                        }

                        if (newSelectedValue == null)
                        {
                            newSelectedValue = GetEmptyCustomFieldValue(customField.Id);
                        }
                    }

                    if (newSelectedValue != null)
                    {
                        // If the choice above fell back to an empty-id value while the spinner
                        // still holds a value that is offered, that spinner value is kept instead.
                        if (selectedCustomFieldValue == null && newSelectedValue.Id == Guid.Empty && onlyCustomFieldValueToSelect != null && customFieldValues.Contains(onlyCustomFieldValueToSelect))
                        {
                            newSelectedValue = onlyCustomFieldValueToSelect;
                        }

                        selectedValue = newSelectedValue;
                        context.SelectedSpinnerCustomFieldValuesDic[customField.Id] = newSelectedValue;
                    }

                    CustomFieldHelpers.UpdateMileageDepartureAndDestinationFromMissionOrder(customField, selectedValue, mileage);

                    // The selection handler runs only when there was no incoming selection and the
                    // chosen value's Project_Id equals the selected project's id. Two nulls count
                    // as equal here, so a value without a project fires it when no project is
                    // selected.
                    if (selectedCustomFieldValue == null && context.SelectedProject?.Id == newSelectedValue.Project_Id)
                    {
                        OnCustomFieldValueSelectedTask = OnCustomFieldValueSelected(newSelectedValue, elementWithCustomFields, showOrHideProject, showHideRuleNotification, context, mileage, dispatcher);
                    }
                }
            }

            context.RefreshLayoutHeight?.Invoke();
        }

        /// <summary>
        /// Returns the field's current spinner value, or null. selectedValue is set either to that
        /// spinner value, when it exists and auto-selection is refused and this is not the initial
        /// context, or to the first value with a non-empty id when auto-selection is allowed. If
        /// neither applies, selectedValue is left untouched. hasAutoSelected is set to true only in
        /// the second case.
        /// </summary>
        public CustomFieldValue AutoSelectCustomFieldValueIfNeeded<F, O>(
                IWithCustomFields elementWithCustomFields,
                CustomField customField,
                NewItemContext<F, O> context,
                List<CustomFieldValue> customFieldValues,
                ref CustomFieldValue selectedValue,
                ref bool hasAutoSelected,
                bool isInitialContext = false)
        {
            // A previous value only counts when it is present, non-null and has a non-empty id, so
            // a selected "empty" entry does not block auto-selection.
            var hasPreviousCustomFieldValue = context.SelectedSpinnerCustomFieldValuesDic.TryGetValue(customField.Id, out var selectedCustomFieldValueInCurrentSpinner)
                && selectedCustomFieldValueInCurrentSpinner != null && selectedCustomFieldValueInCurrentSpinner.Id != Guid.Empty;
            var canAutoSelectCustomFieldValue = CanAutoSelectCustomFieldValueFromSpinner(elementWithCustomFields, customField, context, customFieldValues);
            var isIosContext = Device?.Platform == DevicePlatform.iOS;

            if (CanAutoSelect(selectedCustomFieldValueInCurrentSpinner, hasPreviousCustomFieldValue, canAutoSelectCustomFieldValue, isIosContext) && !isInitialContext)
            {
                selectedValue = selectedCustomFieldValueInCurrentSpinner;
            }
            else if (!customFieldValues.IsNullOrEmpty())
            {
                // This is lazily filtered, and FirstOrDefault below yields null when the list
                // holds only empty-id entries.
                var nonEmptyCustomFieldValues = customFieldValues.Where(cfv => cfv.Id != Guid.Empty);

                if (canAutoSelectCustomFieldValue)
                {
                    hasAutoSelected = true;

                    // Auto-selecting drops any remembered last selection for this field from
                    // LastSelectedSpinnerCustomFieldValuesDic.
                    if (context.LastSelectedSpinnerCustomFieldValuesDic.TryGetValue(customField.Id, out var lastSelectedCustomFieldValue))
                    {
                        context.LastSelectedSpinnerCustomFieldValuesDic.Remove(customField.Id);
                    }

                    selectedValue = nonEmptyCustomFieldValues.FirstOrDefault();
                }
            }
            return selectedCustomFieldValueInCurrentSpinner;
        }

        /// <summary>
        /// A true result means the existing spinner value is kept: one exists with a non-empty id
        /// and the auto-select check refuses to pick a value itself.
        /// </summary>
        private static bool CanAutoSelect(CustomFieldValue selectedCustomFieldValueInCurrentSpinner, bool hasPreviousCustomFieldValue, bool canAutoSelectCustomFieldValue, bool isIosContext)
        {
            return isIosContext
                ? hasPreviousCustomFieldValue && !canAutoSelectCustomFieldValue && selectedCustomFieldValueInCurrentSpinner.Id != Guid.Empty
                : hasPreviousCustomFieldValue && !canAutoSelectCustomFieldValue;
        }
        /// <summary>
        /// Only top-level fields, those without a parent, can be always mandatory, and only while
        /// IsProjectOrDropdownAlwaysMandatory also holds.
        /// </summary>
        public bool IsCustomFieldAlwaysMandatory(CustomField customField) =>
            customField != null && customField.AlwaysMandatory && !customField.CustomFieldParent_Id.HasValue && IsProjectOrDropdownAlwaysMandatory();

        /// <summary>
        /// The default is returned only when the list is non-empty and contains it. In every other
        /// case, including a null default, the field's empty value is returned.
        /// </summary>
        public CustomFieldValue GetDefaultOrEmptyCustomFieldValue(List<CustomFieldValue> customFieldValues, CustomFieldValue defaultCustomFieldValue, CustomField customField)
        {
            if (!customFieldValues.IsNullOrEmpty() && customFieldValues.Contains(defaultCustomFieldValue))
                return defaultCustomFieldValue;
            else
                return GetEmptyCustomFieldValue(customField.Id);
        }

        /// <summary>
        /// Spinner fields take the id of their picker selection as a string, with an empty id
        /// mapped to null to mean cleared. If a spinner field has no picker selection, the
        /// element's stored string is used, or null. Other fields are copied from
        /// selectCustomFieldValue, where a missing key gives null, and they are left out entirely
        /// when that dictionary is null.
        /// </summary>
        public Dictionary<Guid, string> GetCustomFields(List<CustomField> customFields, Dictionary<Guid, string> selectCustomFieldValue, Dictionary<Guid, CustomFieldValue> selectedCustomFieldValuesDic, IWithCustomFields elementWithCustomFields, out Tuple<bool?, Guid?> customFieldValueProjectId)
        {
            customFieldValueProjectId = null;

            var customFieldValues = new Dictionary<Guid, string>();
            if (customFields != null)
            {
                for (int i = 0; i < customFields.Count; i++)
                {
                    var customField = customFields[i];

                    if (customField != null)
                    {
                        if (customField.RequiresASpinner())
                        {
                            CustomFieldValue selectedCustomFieldValueInPicker = null;
                            if (selectedCustomFieldValuesDic.TryGetValue(customField.Id, out selectedCustomFieldValueInPicker) && selectedCustomFieldValueInPicker != null)
                            {
                                var isMissionOrderCustomField = customField.FieldType == FieldTypeEnum.MissionOrder;

                                customFieldValues[customField.Id] = (selectedCustomFieldValueInPicker.Id != Guid.Empty) ? selectedCustomFieldValueInPicker.Id.ToString() : null;

                                // The project reported out is the last one found in list order.
                                // For each selection, the field's own Project_Id is preferred over
                                // the value's Project_Id, and the tuple's first item tells whether
                                // the field is a mission order.
                                if (selectedCustomFieldValueInPicker.Id != Guid.Empty && customField.Project_Id != null)
                                    customFieldValueProjectId = new Tuple<bool?, Guid?>(isMissionOrderCustomField, customField.Project_Id);
                                else if (selectedCustomFieldValueInPicker.Project_Id != null && selectedCustomFieldValueInPicker.Project_Id != Guid.Empty)
                                    customFieldValueProjectId = new Tuple<bool?, Guid?>(isMissionOrderCustomField, selectedCustomFieldValueInPicker.Project_Id);
                            }
                            else
                            {
                                var customFieldValuesDic = elementWithCustomFields?.GetCustomFields();

                                if (customFieldValuesDic != null && customFieldValuesDic.ContainsKey(customField.Id))
                                    customFieldValues[customField.Id] = customFieldValuesDic[customField.Id];
                                else
                                    customFieldValues[customField.Id] = null;
                            }
                        }
                        else
                        {
                            if (selectCustomFieldValue != null)
                            {
                                selectCustomFieldValue.TryGetValue(customField.Id, out var customFieldValue);

                                customFieldValues[customField.Id] = customFieldValue;
                            }
                        }
                    }
                }
            }

            return customFieldValues;
        }

        /// <summary>
        /// Returns true if any date falls before the project's start or more than one day after its
        /// end, comparing dates only and ignoring the time of day. With end date D, a date of D+1
        /// is still eligible but D+2 is not. An end date in DateTime.MaxValue's year counts as
        /// open-ended. A null project, null dates or an empty array give false.
        /// </summary>
        public static bool IsSelectedDateNotEligible(Project project, params DateTime?[] selectedDates)
        {
            return selectedDates.Any(invoiceDate =>
                project != null
                && invoiceDate != null
                && ((project.StartDate.HasValue && project.StartDate.Value.Date > invoiceDate.Value.Date)
                    || (project.EndDate.HasValue && project.EndDate.Value.Year < DateTime.MaxValue.Year && project.EndDate.Value.Date.AddDays(1) < invoiceDate.Value.Date)));
        }

        /// <summary>
        /// Applies the same eligibility rules as the Project overload to a UserProject.
        /// </summary>
        public static bool IsSelectedDateNotEligible(UserProject project, params DateTime?[] selectedDates)
        {
            return selectedDates.Any(invoiceDate =>
                project != null
                && invoiceDate != null
                && ((project.StartDate.HasValue && project.StartDate.Value.Date > invoiceDate.Value.Date)
                    || (project.EndDate.HasValue && project.EndDate.Value.Year < DateTime.MaxValue.Year && project.EndDate.Value.Date.AddDays(1) < invoiceDate.Value.Date)));
        }

        /// <summary>
        /// SelectedProjectFromXamlForms is reset on every call. When nothing is chosen but the
        /// invoice carries a project id and projects are loaded, that project is looked up among
        /// the sorted eligible projects. A read-only item falls back to a direct lookup so an
        /// ineligible project can still be shown. Otherwise the selector's project wins over
        /// selectedProject, which wins over the default project. The result may be null.
        /// </summary>
        public Project GetSelectedProject(
            Project projectFromSelector,
            Guid? invoiceProjectId,
            Project selectedProject,
            bool? isMileage,
            bool? isPerdiem,
            bool? isReadOnly,
            CustomFieldContext? customFieldContext = null,
            params DateTime?[] selectedDates)
        {
            SelectedProjectFromXamlForms = null;
            if (projectFromSelector == null && selectedProject == null && invoiceProjectId != null && Projects.Count > 0)
            {
                var invoiceProject = GetSortedProjects(isMileage, isPerdiem, invoiceProjectId.Value, customFieldContext: customFieldContext, invoiceDates: selectedDates).FirstOrDefault();
                if (invoiceProject == null && isReadOnly == true)
                {
                    invoiceProject = GetProject(invoiceProjectId.Value);
                }

                return invoiceProject;
            }
            else
            {
                if (projectFromSelector != null)
                {
                    selectedProject = projectFromSelector;
                }

                if (selectedProject == null)
                {
                    selectedProject = GetDefaultProject(isMileage, isPerdiem, customFieldContext: customFieldContext, invoiceDates: selectedDates);
                }

                if (selectedProject != null)
                {
                    return selectedProject;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Only invoices can show a project. The company configuration must define a project type
        /// and at least one project must be assignable for the invoice's mileage or per-diem kind
        /// on the given date, or on the invoice date when none is given.
        /// </summary>
        public bool ShouldDisplayProjectToUser(IWithCustomFields elementWithCustomFields, DateTime? selectedDate = null)
        {
            if (elementWithCustomFields.GetIsInvoice())
            {
                var invoice = elementWithCustomFields as Invoice;
                return GetProjectTypeFromCompanyConfig() != InvoiceProjectType.None
                    && HasAnyAssignableProject(invoice?.ExtendedInvoice?.IsMileage, invoice?.ExtendedInvoice?.IsPerDiem, selectedDate ?? invoice.GetDateInvoice());
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Elements that are not invoices always show the project. For invoices and null elements,
        /// the result falls back to IsProjectAlwaysMandatory in two cases: the project is neither
        /// shown to the user nor mandatory, or the custom field values already link every filtered
        /// project, which includes having no filtered projects at all. In all other cases it is
        /// true. For example, filtered projects {P1, P2} that are both linked from offered values
        /// depend only on IsProjectAlwaysMandatory.
        /// </summary>
        public bool ShouldDisplayProject(IWithCustomFields elementWithCustomFields, Category selectedCategory, Country selectedCountry, List<CustomFieldValue> selectedCustomFieldValues, DateTime?[] invoiceDates, CustomFieldContext? customFieldContext = null, CustomFieldUseTypeEnum? customFieldUseType = null)
        {
            var invoice = elementWithCustomFields.GetIsInvoice() ? elementWithCustomFields as Invoice : null;

            if (elementWithCustomFields != null && invoice == null)
            {
                return true;
            }

            var projectsIds = GetProjectsIdsFromCustomFieldValues(invoice, selectedCategory, invoiceDates, selectedCustomFieldValues, customFieldUseType, customFieldContext);
            var filteredProjects = GetFilteredProjects(selectedCategory, selectedCustomFieldValues, customFieldContext: customFieldContext, customFieldUseTypeEnum: customFieldUseType, invoiceDates: invoiceDates);

            return (((invoice == null || !ShouldDisplayProjectToUser(invoice, invoiceDates.FirstOrDefault()))
                && !HasMandatoryProjects(selectedCategory, selectedCountry, invoice))
                || (filteredProjects.IsNullOrEmpty() || (!projectsIds.IsNullOrEmpty() && projectsIds.ContainsAllItemsOf(filteredProjects.Select(p => p.Id))))) ? IsProjectAlwaysMandatory() : true;
        }

        /// <summary>
        /// Collects the distinct project ids linked from every value offered by the project-related
        /// custom fields, given the current selections and dates. Values without a Project_Id are
        /// skipped, and the set is empty when no such field applies.
        /// </summary>
        public HashSet<Guid> GetProjectsIdsFromCustomFieldValues(IWithCustomFields elementWithCustomFields, Category selectedCategory, DateTime?[] invoiceDates, List<CustomFieldValue> selectedCustomFieldValues, CustomFieldUseTypeEnum? useType = null, CustomFieldContext? customFieldContext = null)
        {
            var projectsIds = new HashSet<Guid>();
            var customFieldsForProject = GetCustomFieldsForProject(selectedCategory, useType);

            if (!customFieldsForProject.IsNullOrEmpty())
            {
                var customFieldValuesIds = selectedCustomFieldValues?.Where(c => c != null).Select(c => c.Id).ToList();

                foreach (var customField in customFieldsForProject)
                {
                    var customFieldValues = GetCustomFieldsValues(customField, elementWithCustomFields?.GetCustomFields(), selectedCategory.IsMileage(), selectedCategory.IsPerDiem(), customFieldContext, customFieldValuesIds: customFieldValuesIds, selectedDates: invoiceDates);

                    if (!customFieldValues.IsNullOrEmpty())
                    {
                        foreach (var customFieldValue in customFieldValues)
                        {
                            if (customFieldValue.Project_Id != null)
                            {
                                projectsIds.Add(customFieldValue.Project_Id.Value);
                            }
                        }
                    }
                }
            }
            return projectsIds;
        }

        /// <summary>
        /// Mission-order fields are excluded from project matching. The result is null when no
        /// suitable fields are returned.
        /// </summary>
        private IEnumerable<CustomField> GetCustomFieldsForProject(Category selectedCategory, CustomFieldUseTypeEnum? useType)
        {
            var customFieldsForProject = GetAllSuitableCustomFields(selectedCategory.IsMileage(), useType);
            return customFieldsForProject?.Where(cf => cf.FieldType != FieldTypeEnum.MissionOrder);
        }
    }
}
