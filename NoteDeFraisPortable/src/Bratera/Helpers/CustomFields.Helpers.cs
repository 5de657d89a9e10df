/*
 * Builds, fills and refreshes the custom-field controls of an item form and keeps its selected
 * project in step with them. SetCustomFields removes the existing views and orders
 * context.SuitableCustomFields so parents come first, then by form position when the view has
 * tags. InsertOrRemoveCustomField then reuses or creates a text box, check box or date picker for
 * each field, and hands dropdown fields to RefreshCustomFieldValues. FillCustomFields and
 * SetCustomFieldValuesOnODMSelected later push stored string values into those controls through
 * CreateAndFillCustomField, so the controls must already be registered in
 * context.SelectedCustomFieldValuesObjects under their field id.
 * ViewModel.SelectedProjectFromXamlForms mirrors context.SelectedProject after each project
 * refresh.
 */
using Bratera.Common.Taxes;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Mobile;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Mobile.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bratera.Helpers
{
    public static partial class CustomFieldHelpers
    {
        #region Tools

        /// <summary>
        /// Finds the project that the selected custom-field values point to and narrows isVisible.
        /// It takes the visible fields, drops those the model says to remove for this element, and
        /// lets the current view model resolve a project from the registered controls and the
        /// chosen dropdown values. It then ANDs the invoice project visibility into isVisible. The
        /// returned tuple's Item2 is the project id that RefreshProjectForXamlForms consumes.
        /// </summary>
        private static Tuple<bool?, Guid?> GetProjectIsVisibleAndCFVProjectId(ref bool isVisible, NewItemContext<IView, IUIContext> context
            , IWithCustomFields elementWithCustomFields, IViewModel model)
        {
            Tuple<bool?, Guid?> customFieldValueProjectId = null;
            var viewModelCurrent = context.UIContext.CurrentViewModel;
            var customFieldsOfCurrentcategory = GetVisibleCustomFields(context);
            // When GetVisibleCustomFields returns null, the null-conditional chain passes a null
            // list on to GetCustomFields.
            var visibleCustomFields = customFieldsOfCurrentcategory?.Where(cf => !model.ShouldRemoveCustomField(cf, context, elementWithCustomFields))?.ToList();

            viewModelCurrent.GetCustomFields(visibleCustomFields, GetValueFromJavaObject<CustomFieldValue>(context.SelectedCustomFieldValuesObjects), context.SelectedSpinnerCustomFieldValuesDic, elementWithCustomFields, out customFieldValueProjectId);

            bool invoiceIsVisible = ViewModel.GetInvoiceOrMileageProjectVisibilityFromCustomFieldValue(customFieldValueProjectId, context.UIContext.CurrentViewModel);

            // This can only narrow the flag: a caller passing false keeps false, and a caller
            // passing true gets the invoice visibility.
            isVisible = isVisible && invoiceIsVisible;
            return customFieldValueProjectId;
        }


        /// <summary>
        /// Picks the form's project and then asks the form to refresh its project list. When
        /// visible, it either resets to the model's default project or reconciles the element's
        /// stored project with an auto-selected one. When hidden, it takes the first sorted project
        /// matching the custom-field value's project id, or null if there is none. Both branches
        /// end by copying the choice into ViewModel.SelectedProjectFromXamlForms and invoking
        /// RefreshProjects with the current dropdown values and that project id.
        /// </summary>
        public static void RefreshProjectForXamlForms<N, O>(bool isVisible, NewItemContext<N, O> context, IWithCustomFields elementWithCustomFields, bool shouldResetProject, IViewModel model, Action showOrHideCildrenCustomFieldsOnCustomFieldValueSelected, Tuple<bool?, Guid?> customFieldValueProjectId = null)
        {
            if (isVisible)
            {
                if (shouldResetProject)
                {
                    // The element is cast to IWithStartAndEndDates to supply the start date, so on
                    // a reset it must implement that interface or the cast throws.
                    var proj = model.GetDefaultProject(false, context?.SelectedCategory.IsPerDiem(), null, context.CustomFieldContext, ((IWithStartAndEndDates)elementWithCustomFields).GetStartDate());

                    context.SelectedProject = proj;
                    ViewModel.SelectedProjectFromXamlForms = proj;
                }
                else
                {
                    // A project already chosen in the forms view takes precedence over the project
                    // stored on the element.
                    var elementProjectId = ViewModel.SelectedProjectFromXamlForms != null ? (Guid?)ViewModel.SelectedProjectFromXamlForms.Id : elementWithCustomFields?.GetProjectId();

                    // With no element there is no stored project, so SetSelectedProject receives a
                    // null id and relies on the auto-selected project and the other context
                    // values.
                    var projId = elementWithCustomFields == null ? null : elementProjectId;
                    var autoSelectedProject = GetAutoSelectedProject(context, elementWithCustomFields, model, customFieldValueProjectId?.Item2);

                    context.SelectedProject = SetSelectedProject(elementWithCustomFields, model, projId, autoSelectedProject, context.SelectedProject, context.GetSelectedCustomFieldValues(), context.SelectedCategory, context.CustomFieldContext, context.CustomFieldsUseType, context.SelectedDates.FirstOrDefault());

                    // If reconciliation left no project but an auto-selected one exists and a
                    // forms selection was present, the auto-selected project is used rather than
                    // leaving the field empty.
                    if (context.SelectedProject == null && autoSelectedProject != null && ViewModel.SelectedProjectFromXamlForms != null)
                    {
                        context.SelectedProject = autoSelectedProject;
                    }

                    ViewModel.SelectedProjectFromXamlForms = context.SelectedProject;
                }

                ViewModel.SelectedProjectFromXamlForms = context.SelectedProject;
                context.RefreshProjects?.Invoke(context.GetSelectedCustomFieldValues(), customFieldValueProjectId?.Item2);
                // Runs after the project refresh, so the visibility of child fields is computed
                // against the newly selected project.
                showOrHideCildrenCustomFieldsOnCustomFieldValueSelected?.Invoke();
            }
            else
            {
                DateTime? dateSelected = context.SelectedDates.FirstOrDefault();
                // Example: Item2 null gives a null project. Otherwise the result is the first
                // project from the list sorted for the category's mileage and per-diem flags, the
                // matching project id and the first selected date.
                context.SelectedProject = customFieldValueProjectId?.Item2 != null ? model?.GetSortedProjects(context?.SelectedCategory.IsMileage(), context?.SelectedCategory.IsPerDiem(), customFieldValueProjectId.Item2.Value, null, context.CustomFieldContext, dateSelected)?.FirstOrDefault() : null;
                ViewModel.SelectedProjectFromXamlForms = context.SelectedProject;
                context.RefreshProjects?.Invoke(context.GetSelectedCustomFieldValues(), customFieldValueProjectId?.Item2);
            }
        }

        /// <summary>
        /// Builds a control for each custom field the element already holds a value for, without
        /// attaching change handlers, and inserts it into the context. Nothing is built when the
        /// element is null or the cell height is 0. Fields come from model.CustomFields, filtered
        /// to the ids present in the element's dictionary. The Requires checks are independent ifs,
        /// so a field that matches more than one kind gets one control for each kind.
        /// </summary>
        public static void SetCustomFieldsForValidators(IWithCustomFields elementWithCustomFields, NewItemContext<IView, IUIContext> context, double customFieldCellHeight, IViewModel model)
        {
            if (elementWithCustomFields != null && customFieldCellHeight != 0)
            {
                var customFieldsdic = elementWithCustomFields?.GetCustomFields();

                if (!customFieldsdic.IsNullOrEmpty())
                {
                    var visibleCustomFields = model.CustomFields?.Where(cf => customFieldsdic.ContainsKey(cf.Id))?.ToList();
                    if (visibleCustomFields != null && visibleCustomFields?.Count() != 0)
                    {
                        foreach (var field in visibleCustomFields)
                        {
                            string customFieldValueString = string.Empty;
                            if (field.RequiresASpinner())
                            {
                                customFieldsdic.TryGetValue(field.Id, out customFieldValueString);
                                var customFieldValue = model.GetCustomFieldValueById(field, customFieldValueString, elementWithCustomFields);
                                // The spinner's only item is the resolved stored value, or the
                                // field's empty value when the stored string cannot be resolved.
                                var spinner = context.UIContext.GetNewISpinner(new List<CustomFieldValue>() { customFieldValue ?? model.GetEmptyCustomFieldValue(field.Id) }, true);
                                if (customFieldValue != null)
                                {
                                    spinner.SelectedItem = customFieldValue;
                                }
                                else
                                {
                                    spinner.SelectedItem = model.GetEmptyCustomFieldValue(field.Id);
                                }

                                // The field's name structure is applied to the selected item,
                                // whether it is the resolved value or the empty one.
                                spinner.SelectedItem.SetFullNameStructure(field.FullNameStructure);

                                InsertCustomField(field, spinner, context);
                            }

                            if (field.RequiresATextBox())
                            {
                                customFieldsdic.TryGetValue(field.Id, out customFieldValueString);
                                var textCustomField = context.UIContext.GetNewITextBox();

                                textCustomField.Hint = GetLabelToDisplay(field, context);

                                // Stored text wins. The field default is used only when the stored
                                // text is null or empty, and a blank default leaves the box empty.
                                if (!customFieldValueString.IsNullOrEmpty())
                                {
                                    textCustomField.Text = customFieldValueString;
                                }
                                else
                                {
                                    if (!string.IsNullOrWhiteSpace(field.DefaultValue))
                                    {
                                        textCustomField.Text = field.DefaultValue;
                                    }
                                }

                                textCustomField.SetInputType(field.FieldType);
                                textCustomField.SetBackgroundTransparent();

                                InsertCustomField(field, textCustomField, context);
                            }

                            if (field.RequiresACheckBox())
                            {
                                var checkBox = context.UIContext.GetNewICheckBox();
                                bool isChecked = false;
                                customFieldsdic.TryGetValue(field.Id, out customFieldValueString);

                                // Example: a stored "True" checks the box. A stored "yes" fails to
                                // parse, so the default is tried, and a default that also fails to
                                // parse leaves the box unchecked.
                                if (bool.TryParse(customFieldValueString, out isChecked))
                                {
                                    checkBox.SetChecked(isChecked);
                                }
                                else
                                {
                                    bool.TryParse(field.DefaultValue, out isChecked);
                                    checkBox.SetChecked(isChecked);
                                }

                                InsertCustomField(field, checkBox, context);
                            }

                            if (field.RequiresADate())
                            {
                                var datePicker = context.UIContext.GetNewIDatePicker();
                                DateTime dateFromSetting;
                                customFieldsdic.TryGetValue(field.Id, out customFieldValueString);
                                // Dates are parsed with the invariant culture; on failure
                                // dateFromSetting stays DateTime.MinValue.
                                DateTime.TryParse(customFieldValueString, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateFromSetting);
                                // December 31 of the current year serves both as the hint and as
                                // the date shown when nothing is stored; in year Y the hint is
                                // 31/12/Y in the local short-date format.
                                var minDate = new DateTime(DateTime.Now.Year, 12, 31);
                                datePicker.Hint = new DateTime(minDate.Year, minDate.Month, minDate.Day).ToLocalizedShortDateString();
                                // Only an empty string falls back to the year-end date, so a
                                // stored string that cannot be parsed shows DateTime.MinValue.
                                datePicker.Date = customFieldValueString.IsNullOrEmpty() ? new DateTime(minDate.Year, minDate.Month, minDate.Day) : dateFromSetting;

                                InsertCustomField(field, datePicker, context);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Rebuilds every custom-field view for the form. The old views are removed first, and
        /// nothing more happens when there are no suitable fields. If the context has no project,
        /// the mileage helper's project is adopted. Fields are sorted so parents precede children,
        /// then by position for the mileage or standard form, and are inserted one by one in the
        /// resulting order.
        /// </summary>
        public static void SetCustomFields(this IWithCustomFields elementWithCustomFields, NewItemContext<IView, IUIContext> context, MileageMobileHelpers mileage, Action<IWithCustomFields, Dictionary<Guid, CustomFieldValue>, bool> showOrHideRuleNotification, IViewModel model = null)
        {
            ViewModel.Current?.Device?.AppCenterTrackEvent("SetCustomFields");

            RemoveCustomFieldViews(null, context);

            if (!context.SuitableCustomFields.IsNullOrEmpty())
            {
                if (context.SelectedProject == null && mileage?.SelectedProject != null)
                {
                    context.SelectedProject = mileage.SelectedProject;
                }

                var isMileage = context.SelectedCategory.IsMileage();

                // The sorted list replaces context.SuitableCustomFields, so the position sort and
                // the insert loop below both work on the parent-first order.
                context.SuitableCustomFields = SortCustomFieldsCellsGivenParents(context.SuitableCustomFields, model ?? ViewModel.Current, out var forbiddenParentsFound);

                var sortedCustomfieldsByPosition = SortCustomFieldsByPositions(context.SuitableCustomFields, isMileage ? FormTypeEnum.NouveauKM : FormTypeEnum.Nouveau);

                // The position order is adopted only under the conditions of
                // ShouldSortCustomFieldsByPositions; otherwise the parent-first order is kept.
                if (ShouldSortCustomFieldsByPositions(context, sortedCustomfieldsByPosition))
                    context.SuitableCustomFields = sortedCustomfieldsByPosition;

                for (int i = 0; i < context.SuitableCustomFields.Count; i++)
                {
                    InsertOrRemoveCustomField(elementWithCustomFields, context, context.SuitableCustomFields[i], mileage, showOrHideRuleNotification, model);
                }
            }
        }

        /// <summary>
        /// True only when the position sort returned a different list instance and the current view
        /// yields a non-null tag collection. The comparison is by reference, so a new list with the
        /// same order still counts as different.
        /// </summary>
        private static bool ShouldSortCustomFieldsByPositions(NewItemContext<IView, IUIContext> context, List<CustomField> sortedCustomfieldsByPosition)
        {
            return context.SuitableCustomFields != sortedCustomfieldsByPosition && GetAllTagsInView(context.UIContext.CurrentViewModel, context.UIContext.MainLayout, true) != null;
        }

        /// <summary>
        /// Creates or reuses the control for a single field and passes it to
        /// InsertOrRemoveCustomFieldView. Dropdown fields go to RefreshCustomFieldValues with no
        /// selected value. For the other kinds, a control already in
        /// SelectedCustomFieldValuesObjects is reused. Otherwise a new one is created, initialised
        /// from the field default and registered under the field id, where CreateAndFillCustomField
        /// will later find it.
        /// </summary>
        private static void InsertOrRemoveCustomField(IWithCustomFields elementWithCustomFields, NewItemContext<IView, IUIContext> context, CustomField customField, MileageMobileHelpers mileage, Action<IWithCustomFields, Dictionary<Guid, CustomFieldValue>, bool> showOrHideRuleNotification, IViewModel model, Action<Action> dispatcher = null)
        {
            if (customField.RequiresASpinner())
            {
                RefreshCustomFieldValues(elementWithCustomFields, null, context, customField, mileage, showOrHideRuleNotification, model, dispatcher);
            }
            else
            {
                context.SelectedCustomFieldValuesObjects.TryGetValue(customField.Id, out var customFieldiView);

                var minDate = new DateTime(DateTime.Now.Year, 12, 31);

                if (customField.RequiresATextBox())
                {
                    var textCustomField = customFieldiView?.ParseToITextBox() ?? null;

                    if (textCustomField == null)
                    {
                        textCustomField = context.UIContext.GetNewITextBox();
                        // The text handler is attached only when the box is created, and it
                        // reports the current text to FieldChanged under the field id.
                        textCustomField.TextChanged += () =>
                        {
                            context.FieldChanged?.Invoke(customField.Id, textCustomField.Text);
                        };

                        textCustomField.Hint = GetLabelToDisplay(customField, context);
                        if (!string.IsNullOrWhiteSpace(customField.DefaultValue))
                            textCustomField.Text = customField.DefaultValue;

                        context.SelectedCustomFieldValuesObjects[customField.Id] = textCustomField;
                        textCustomField.SetInputType(customField.FieldType);
                        textCustomField.SetBackgroundTransparent();
                    }

                    InsertOrRemoveCustomFieldView(context, customField, elementWithCustomFields, textCustomField);
                }
                else if (customField.RequiresACheckBox())
                {
                    var checkBox = customFieldiView?.ParseToICheckBox() ?? null;
                    if (checkBox == null)
                    {
                        checkBox = context.UIContext.GetNewICheckBox();
                        bool isChecked = false;
                        // A default that cannot be parsed leaves the new check box unchecked.
                        bool.TryParse(customField.DefaultValue, out isChecked);
                        checkBox.SetChecked(isChecked);
                        context.SelectedCustomFieldValuesObjects[customField.Id] = checkBox;
                    }

                    // This handler is attached whether the check box was reused or just created,
                    // and it reports null as the value.
                    checkBox.CheckedChanged += (object e, EventArgs s) =>
                    {
                        context.FieldChanged?.Invoke(customField.Id, null);
                    };

                    InsertOrRemoveCustomFieldView(context, customField, elementWithCustomFields, checkBox);
                }
                else if (customField.RequiresADate())
                {
                    var datePicker = customFieldiView?.ParseToIDatePicker() ?? null;
                    if (datePicker == null)
                    {
                        datePicker = context.UIContext.GetNewIDatePicker();
                        datePicker.Hint = new DateTime(minDate.Year, minDate.Month, minDate.Day).ToLocalizedShortDateString();

                        context.SelectedCustomFieldValuesObjects[customField.Id] = datePicker;
                    }

                    // As with the check box, the date handler is attached on every call and passes
                    // null as the value.
                    datePicker.DateChanged += () =>
                    {
                        context.FieldChanged?.Invoke(customField.Id, null);
                    };
                    InsertOrRemoveCustomFieldView(context, customField, elementWithCustomFields, datePicker);
                }
            }
        }


        #endregion Tools

        /// <summary>
        /// Copies each stored value of the element into the control registered for that field, then
        /// refreshes the category dropdown. When the element has no custom values, nothing runs,
        /// including the category refresh.
        /// </summary>
        public static void FillCustomFields(this IWithCustomFields elementWithCustomFields, NewItemContext<IView, IUIContext> context)
        {
            var customFieldsdic = elementWithCustomFields.GetCustomFields();
            if (!customFieldsdic.IsNullOrEmpty())
            {
                foreach (var customFieldPair in customFieldsdic)
                {
                    CreateAndFillCustomField(elementWithCustomFields, context, customFieldPair);
                }
                RefreshCategorySpinner(elementWithCustomFields, context);
            }
        }

        /// <summary>
        /// Writes one stored string into the control already registered for that field id, and
        /// ignores ids that have no control. A date that cannot be parsed leaves the picker
        /// unchanged, and a check box value that cannot be parsed unchecks the box. For a dropdown,
        /// the value is resolved among active fields only. A resolved value is also recorded in
        /// SelectedSpinnerCustomFieldValuesDic, which GetProjectIsVisibleAndCFVProjectId passes to
        /// GetCustomFields.
        /// </summary>
        private static void CreateAndFillCustomField(IWithCustomFields elementWithCustomFields, NewItemContext<IView, IUIContext> context, KeyValuePair<Guid, string> customFieldPair)
        {
            if (context.SelectedCustomFieldValuesObjects.TryGetValue(customFieldPair.Key, out var customFieldIView) && customFieldIView != null)
            {
                if (customFieldIView.IsIDatePicker())
                {
                    var datePicker = customFieldIView.ParseToIDatePicker();
                    DateTime date;

                    if (DateTime.TryParse(customFieldPair.Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
                        datePicker.Date = date;
                }
                else if (customFieldIView.IsITextBox())
                {
                    var textCustomField = customFieldIView.ParseToITextBox();
                    textCustomField.Text = customFieldPair.Value;
                }
                else if (customFieldIView.IsICheckBox())
                {
                    var checkBox = customFieldIView.ParseToICheckBox();
                    bool isChecked = false;
                    bool.TryParse(customFieldPair.Value, out isChecked);

                    checkBox.SetChecked(isChecked);
                }
                else if (customFieldIView.IsISpinner<CustomFieldValue>())
                {
                    var spinner = customFieldIView.ParseToISpinner<CustomFieldValue>();
                    // If the field is inactive or missing, customField is null and that null is
                    // passed on to GetCustomFieldValueById.
                    var customField = context.UIContext.CurrentViewModel.CustomFields.FirstOrDefault(c => c.Id == customFieldPair.Key && c.IsActive);

                    var customFieldValueObject = context.UIContext.CurrentViewModel.GetCustomFieldValueById(customField, customFieldPair.Value, elementWithCustomFields);
                    // When the value cannot be resolved, both the spinner's selection and the
                    // dictionary keep their previous state.
                    if (customFieldValueObject != null)
                    {
                        spinner.SelectedItem = customFieldValueObject;
                        context.SelectedSpinnerCustomFieldValuesDic[customFieldPair.Key] = customFieldValueObject;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the custom values carried by a selected dropdown value into the form's matching
        /// fields through CreateAndFillCustomField. This runs only when the view model synchronises
        /// the shared custom fields, the value carries a non-empty dictionary, and the form has
        /// suitable fields. Empty strings are skipped, so those controls keep their current
        /// content.
        /// </summary>
        public static void SetCustomFieldValuesOnODMSelected(IWithCustomFields elementWithCustomFields, CustomFieldValue selectedCustomFieldValue, NewItemContext<IView, IUIContext> context,
            MileageMobileHelpers mileage)
        {
            var dic = DropDownValuesHelpers.GetCustomFields(selectedCustomFieldValue);

            if (context.UIContext.CurrentViewModel.HasSynchroniseODMAndInvoiceSharedCFs() && !dic.IsNullOrEmpty() && !context.SuitableCustomFields.IsNullOrEmpty())
            {
                foreach (var cf in context.SuitableCustomFields)
                {
                    if (dic.TryGetValue(cf.Id, out var cfValue) && !string.IsNullOrEmpty(cfValue))
                    {
                        CreateAndFillCustomField(elementWithCustomFields, context, new KeyValuePair<Guid, string>(cf.Id, cfValue));
                    }
                }
            }
        }

        /// <summary>
        /// Re-evaluates each dropdown field among the suitable fields against the newly selected
        /// value, in list order. After all of them are done, it updates child-field visibility
        /// once. When there are no dropdown fields, nothing runs, including that visibility update.
        /// </summary>
        public static void RefreshAllCustomFieldsDropDown(IWithCustomFields elementWithCustomFields, CustomFieldValue selectedCustomFieldValue, NewItemContext<IView, IUIContext> context,
            MileageMobileHelpers mileage, Action<IWithCustomFields, Dictionary<Guid, CustomFieldValue>, bool> showOrHideRuleNotification, IViewModel model, Action<Action> dispatcher = null)
        {
            var customFields = context.SuitableCustomFields?.Where(c => c.RequiresASpinner())?.ToList();

            if (!customFields.IsNullOrEmpty())
            {
                for (int i = 0; i < customFields.Count; i++)
                {
                    RefreshCustomFieldValues(elementWithCustomFields, selectedCustomFieldValue, context, customFields[i], mileage, showOrHideRuleNotification, model, dispatcher);
                }

                ShowOrHideCildrenCustomFieldsOnCustomFieldValueSelected(context, mileage, elementWithCustomFields, showOrHideRuleNotification, model, dispatcher);
            }
        }
    }
}
