/*
 * Places custom field views into a form layout, removes them again, and keeps the category
 * spinner, project selection and billable checkbox in step with the chosen custom field values.
 * InsertCustomField finds an anchor view from the position the backend gives the field, then wraps
 * the field in a labelled layout through InsertCustomFieldLayout. Removal finds wrapper layouts by
 * tag and clears their saved values. The static set allTagsWithCFOrder is shared across calls and
 * remembers every position already inserted, so later insertions shift past earlier ones.
 * ShowOrHideProject works out project visibility, sets it at once, and runs the heavier project
 * and category refresh through the supplied dispatch delegate.
 */
using Bratera.Foundations.DotNetExtensions;
using Bratera.Mobile;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using NoteDeFraisPortable.Mobile.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Service.Common;


namespace Bratera.Helpers
{
    public static partial class CustomFieldHelpers
    {
        /// <summary>
        /// Insert custom field position relatively to hardcoded elements (Vendor |TextDate| TextAmount) 
        /// </summary>
        /// <param name="customField"></param>
        /// <param name="customFieldView"></param>
        /// <param name="context"></param>
        private static void InsertCustomField(CustomField customField, IView customFieldView,
           NewItemContext<IView, IUIContext> context)
        {
            // Does nothing when the view already has a parent, so a field that is already on
            // screen is never inserted twice; a null field or view is silently ignored.
            if (customField != null && customFieldView != null && customFieldView.Parent == null)
            {
                // Save custom field id for removing later.// 
                customFieldView.Tag = customField.Id.ToString();

                // Stays null until an anchor is found; null or a negative value later sends the
                // field to the default position.
                int? position = null;
                var mainLayout = context.UIContext.MainLayout;
                // This flag is true only for a mileage category, and it selects which position set
                // the backend lookup and default-position lookups use.
                bool isInvoice = context.SelectedCategory != null && context.SelectedCategory.IsMileage();
                bool isInsertingCustomFieldInDefaultPosition = false;
                int defaultCustomFieldPosition = context.UIContext.GetDefaultCustomFieldDefaultPosition(isInvoice);
                // These are the tag numbers of the fixed form elements, which serve as anchors
                // between which custom fields are placed.
                var tagListPositions = GetAllTagsInView(context.UIContext.CurrentViewModel,
                    context.UIContext.MainLayout, useDefaultPosition: true);
                // A backend position of 0 or below skips the anchor search and goes straight to
                // the default position.
                int backendPosition = GetCustomFieldPositionFromBackend(customField, isInvoice);
                // This may swap the main layout for a sub-layout, so the anchor search below runs
                // inside whatever layout this returns.
                mainLayout = GetInsertionLayout(context, isInvoice, backendPosition);
                // Seeded only when the shared set is null or empty; after that it keeps every
                // backend position added by earlier calls.
                if (allTagsWithCFOrder.IsNullOrEmpty())
                    allTagsWithCFOrder = new HashSet<int>(tagListPositions);
                try
                {
                    // Example: anchors {10, 20, 30} and backendPosition 25 give reference 20. If
                    // 22 was inserted earlier, originalPosition is 22 and one field lies between,
                    // so the index is the reference index + 1. With no earlier field,
                    // originalPosition equals 20 and the reference index is used as is. When no
                    // anchor lies below the backend position, LastOrDefault yields 0 and the
                    // search looks for a view tagged "0".
                    if (backendPosition > 0 && tagListPositions != null)
                    {
                        // Get the reference tag for instering positions
                        int referenceTagPosition = tagListPositions
                            .Where(p => p < backendPosition)
                            .OrderBy(p => p)
                            .LastOrDefault();
                        //get the reference view
                        var referenceView = FindViewWithTagRecursively(mainLayout, referenceTagPosition.ToString(CultureInfo.InvariantCulture))
                            ?.FirstOrDefault();
                        // is like the position of the referenceTag
                        var originalPosition = allTagsWithCFOrder
                           .Where(p => p < backendPosition)
                           .OrderBy(p => p)
                           .LastOrDefault();

                        //Calculate the new position
                        allTagsWithCFOrder.Add(backendPosition);
                        // This counts the custom fields already inserted strictly between the
                        // anchor and this field, which is how far past the anchor this one has to
                        // go.
                        var customFieldInstarted = allTagsWithCFOrder
                            .Where(p => p < backendPosition && p > referenceTagPosition)
                            .OrderBy(p => p)
                            .Count();
                        // Get adjusted position of the ref view
                        if (referenceView != null)
                        {
                            // The two values differ only when an earlier custom field sits after
                            // the anchor, so the offset is added only then.
                            if (referenceTagPosition != originalPosition)
                            {
                                position = mainLayout.IndexOfChild(referenceView) + customFieldInstarted;
                            }
                            else
                            {
                                position = mainLayout.IndexOfChild(referenceView);
                            }

                            // Bug in mobile adjust the position
                            if (position < 0 && referenceView.Parent is IViewGroup parentLayout)
                            {
                                // From here on the insert goes into the reference view's own
                                // parent, not into the layout that was searched.
                                position = parentLayout.IndexOfChild(referenceView);
                                mainLayout = parentLayout;
                            }
                        }

                    }

                    // This fallback runs when no anchor gave a usable index, and it always
                    // searches the top-level main layout again.
                    IView customFieldViewDefaultPosition = null;
                    if (position == null || position < 0)
                    {
                        mainLayout = context.UIContext.MainLayout;
                        customFieldViewDefaultPosition =
                            FindViewWithTagRecursively(mainLayout, defaultCustomFieldPosition.ToString(CultureInfo.InvariantCulture))
                                ?.FirstOrDefault();
                        if (customFieldViewDefaultPosition != null)
                        {
                            // This flag is passed on so the insert index gets recorded for the
                            // next default insertion.
                            isInsertingCustomFieldInDefaultPosition = true;
                            // Use context position in case of not being able to patch the currentTotalPrice yet.
                            position = context.UIContext.LastCustomFieldDefaultPosition ?? mainLayout.IndexOfChild(customFieldViewDefaultPosition);
                        }
                    }
                    else
                    {
                        // Positioned inserts leave LastCustomFieldDefaultPosition untouched.
                        isInsertingCustomFieldInDefaultPosition = false;
                    }

                    // For these use types the computed position is ignored and the field always
                    // goes first, at index 0.
                    if (context.CustomFieldsUseType != null
                        && (
                        context.CustomFieldsUseType is CustomFieldUseTypeEnum.VirtualCard
                        || context.CustomFieldsUseType is CustomFieldUseTypeEnum.ExternalContact
                        || context.CustomFieldsUseType is CustomFieldUseTypeEnum.InternalContact
                        || context.CustomFieldsUseType is CustomFieldUseTypeEnum.MissionOrder))
                    {
                        InsertCustomFieldLayout(customField, customFieldView, context, mainLayout, 0);
                    }
                    else if (mainLayout != null
                        && position != null
                        && position >= 0)
                    {
                        // The +1 puts the field after the anchor. Example: anchor at index 5
                        // inserts at 6, and 6 is stored as the last default position, so the next
                        // default insert lands at 7.
                        int currentPosition = (int)(position + 1);
                        InsertCustomFieldLayout(customField, customFieldView, context, mainLayout, currentPosition /*line position*/, isInsertingCustomFieldInDefaultPosition);
                    }
                    else
                    {
                        // When no anchor was found, the field is not added; the failure is
                        // reported with the field id rather than thrown.
                        context.UIContext.CurrentViewModel.Device.AppCenterReportException(new Exception("No reference cell for CustomField"), new Dictionary<string, string>() { { "customFieldId", customField?.Id.ToString() ?? "Null" }, { "InvoiceForm", (!isInvoice).ToString() } });
                    }
                }
                catch (Exception ex)
                {
                    // Any exception during positioning is reported the same way and swallowed, so
                    // callers never see it.
                    context.UIContext.CurrentViewModel.Device.AppCenterReportException(ex, new Dictionary<string, string>() { { "customFieldId", customField?.Id.ToString() ?? "Null" }, { "InvoiceForm", (!isInvoice).ToString() } });
                }
            }
        }

        /// <summary>
        /// Builds the labelled wrapper for one field and inserts it at the given index. The wrapper
        /// from GetNewIViewGroup is expected to hold a text block as its first child.
        /// </summary>
        private static void InsertCustomFieldLayout(CustomField customField, IView customFieldView,
            NewItemContext<IView, IUIContext> context, IViewGroup currentLayout, int position, bool isInsertingCustomFieldInDefaultPosition = false)
        {
            // A fresh wrapper is built for every insert, so a field removed and inserted again
            // gets a new label and tag.
            var customFieldLayout = context.UIContext.GetNewIViewGroup();
            var customFieldTextLayout = customFieldLayout.GetChildAt(0).ParseToITextBlock();
            customFieldTextLayout.Text = GetLabelToDisplay(customField, context);

            // The mandatory marker appears when either of the two mandatory flags is set.
            if (customField.IsMandatory || customField.AlwaysMandatory)
                customFieldTextLayout.SetMandatoryIndicator();

            // This keyed tag is what ShouldRemoveCustomFieldViewById compares against when the
            // field is removed later.
            customFieldLayout.SetTag(context.UIContext.CustomFieldTagAsKey, customField.Id.ToString());
            customFieldLayout.AddView(customFieldView);
            customFieldLayout.SetFont();

            // The position is an index among currentLayout's children and must be within its
            // range.
            currentLayout.AddView(customFieldLayout, position);
            if (isInsertingCustomFieldInDefaultPosition)
            {
                // This is recorded only for default-position inserts, where InsertCustomField
                // reads it back before computing the next index.
                context.UIContext.LastCustomFieldDefaultPosition = position;
            }
        }

        /// <summary>
        /// Remove all the CustomFields that are displayed on the view by condition
        /// </summary>
        /// <param name="condition">Condition to filter the customFields to remove</param>
        /// <param name="context"></param>
        private static void RemoveCustomFieldViews(Func<IView, bool> condition,
            NewItemContext<IView, IUIContext> context)
        {
            // This finds every wrapper carrying the shared custom-field tag, at any depth under
            // the main layout.
            List<IView> views = FindViewWithTagRecursively(context.UIContext.MainLayout, context.UIContext.CustomFieldTag);
            if (!views.IsNullOrEmpty())
            {
                // A null condition removes every custom field wrapper found.
                if (condition != null)
                {
                    views = views.Where(condition).ToList();
                }

                foreach (var view in views)
                {
                    if (view.IsIViewGroup())
                    {
                        // The wrapper is emptied first, so the field view it holds is taken out
                        // along with it.
                        view.ParseToIViewGroup().RemoveAllViews();
                    }
                    // Views are removed from the main layout itself, one by one.
                    context.UIContext.MainLayout.RemoveViewInLayout(view);
                }
                // Layout and redraw are requested once after the whole batch, not per view.
                context.UIContext.MainLayout.RequestLayout();
                context.UIContext.MainLayout.Invalidate();
            }
        }

        /// <summary>
        /// Remove CustomFields added to the view by custom field id and reset his value
        /// </summary>
        /// <param name="customField"></param>
        /// <param name="context"></param>
        private static void RemoveCustomFieldByIdAndResetHisValue(CustomField customField,
            NewItemContext<IView, IUIContext> context)
        {
            // Removes only the wrappers whose keyed tag equals this field's id, then clears its
            // saved picker value.
            RemoveCustomFieldViews(ShouldRemoveCustomFieldViewById(customField.Id.ToString(), context.UIContext.CustomFieldTagAsKey), context);
            context.SavedPickerViewValues[customField.Id] = null;

            // Only fields shown as spinners have a selected value object to reset.
            if (customField.RequiresASpinner())
                context.SelectedCustomFieldValuesObjects[customField.Id] = null;
        }

        /// <summary>
        /// Generate the condition to filter the customFields to remove
        /// </summary>
        /// <param name="customFieldId"></param>
        /// <returns></returns>
        private static Func<IView, bool> ShouldRemoveCustomFieldViewById(string customFieldId, int customFieldTagAsKey)
        {
            // The match ignores case; a null or blank id matches no view, so nothing is removed.
            return v => {
                return !string.IsNullOrWhiteSpace(customFieldId) && customFieldId.Equals(v.GetTag(customFieldTagAsKey), StringComparison.OrdinalIgnoreCase);
                };
        }

        /// <summary>
        /// CustomFields received from model or ordered by position
        /// </summary>
        /// <param name="activeCustomFields">CustomFields no Ordered</param>
        /// <param name="formType">The form type to get the position</param>
        /// <returns></returns>
        private static List<CustomField> SortCustomFieldsByPositions(List<CustomField> activeCustomFields,
            FormTypeEnum formType)
        {
            // OrderBy is a stable sort, so fields with equal positions keep their incoming order;
            // the caller's list is not reordered, and a new list is returned.
            activeCustomFields = activeCustomFields.OrderBy(c1 =>
                 c1.GetPosition(formType)).ToList();
            return activeCustomFields;

        }

        /// <summary>
        /// Insert or Remove customFields to invoice form view by customField value (function applied when value changes)
        /// </summary>
        /// <param name="context"></param>
        /// <param name="customField"></param>
        /// <param name="elementWithCustomFields"></param>
        private static void InsertOrRemoveCustomFieldView(NewItemContext<IView, IUIContext> context, CustomField customField, IWithCustomFields elementWithCustomFields, IView view)
        {
            // The view model decides from the field, context and element whether the field should
            // be shown; hiding also resets the field's value.
            if (context.UIContext.CurrentViewModel.ShouldRemoveCustomField<IView, IUIContext>(customField, context, elementWithCustomFields))
                RemoveCustomFieldByIdAndResetHisValue(customField, context);
            else
                InsertCustomField(customField, view, context);
        }

        /// <summary>
        /// Get visible the CustomFields. Check if the CustomField are added 
        /// to the built view (CustomFields tags)
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static List<CustomField> GetVisibleCustomFields(this NewItemContext<IView, IUIContext> context)
        {
            // A field counts as visible when any view under the main layout is tagged with its id
            // string. InsertCustomField sets that tag, so inserted fields match. Returns null when
            // SuitableCustomFields is null.
            return context.SuitableCustomFields?.Where(c => !FindViewWithTagRecursively(context.UIContext.MainLayout, c.Id.ToString()).IsNullOrEmpty()).ToList();
        }

        /// <summary>
        /// Refresh category spinner when the selected category is not a per diem
        /// </summary>
        /// <param name="elementWithCustomFields"></param>
        /// <param name="context"></param>
        public static void RefreshCategorySpinner(IWithCustomFields elementWithCustomFields, NewItemContext<IView, IUIContext> context)
        {
            // Per diem categories are left as they are; the spinner is refreshed only for other
            // categories.
            if (!context.SelectedCategory.IsPerDiem())
            {
                // Only invoices have a category spinner to refresh; anything else returns here.
                var invoice = elementWithCustomFields.CastToInvoice();

                if (invoice == null)
                {
                    return;
                }

                // Assignable categories depend on the current custom field values and project, so
                // they are recomputed after either changes.
                var listAssignableCategories = context.UIContext.CurrentViewModel.GetAssignableCategories(
                    invoice, context.GetSelectedCustomFieldValues(), context.SelectedProject);
                // The list is cleared and refilled in place, so other holders of this same list
                // see the new contents.
                context.ListActiveCategories.Clear();
                context.ListActiveCategories.AddRange(listAssignableCategories);

                // An empty result only shows a message; the spinner is still refreshed below.
                if (context.ListActiveCategories.IsNullOrEmpty())
                {
                    context.UIContext.DisplayMessage("invoice.form.emptyCategoriesList");
                }

                if (context.UIContext.SpinnerCategory != null && invoice != null)
                {
                    context.UIContext.SpinnerCategory.RefreshData(context.ListActiveCategories);
                    // This is kept so the code below can tell whether a real category was dropped
                    // by the new filter.
                    var previousCategory = context.SelectedCategory ?? context.ListActiveCategories?.FirstOrDefault(c => c.Id == invoice.Category_Id);
                    // The candidate is the current selection, or else the list entry matching the
                    // invoice's stored Category_Id.
                    context.SelectedCategory = context.UIContext.CurrentViewModel.SelectCategoryFromAssignableCategories(
                        context.SelectedCategory ?? context.ListActiveCategories?.FirstOrDefault(c => c.Id == invoice.Category_Id), context.ListActiveCategories);

                    // A non-null result means the candidate is kept, and the spinner shows it.
                    if (context.SelectedCategory != null)
                    {
                        context.UIContext.SpinnerCategory.SetItemAndNotify(context.SelectedCategory);
                    }
                    else
                    {
                        Category newCategory;
                        // A real previous category (non-empty Id) that is no longer offered, while
                        // other categories are, is reported as filtered, and the spinner falls
                        // back to an empty placeholder.
                        if (previousCategory != null
                            && previousCategory.Id != Guid.Empty
                            && !context.ListActiveCategories.IsNullOrEmpty())
                        {
                            context.UIContext.DisplayMessage("invoice.form.categoryFiltered");
                            newCategory = GetEmptyCategory(context);
                        }
                        else if (invoice == null || invoice?.CanAutoSetPickerValue(context.IsNewItem, listAssignableCategories) == true)
                        {
                            // Otherwise, when the invoice allows auto-setting the picker, the
                            // first assignable category is chosen.
                            context.SelectedCategory = listAssignableCategories?.FirstOrDefault();
                            newCategory = context.SelectedCategory;
                        }
                        else
                        {
                            // In every remaining case the spinner shows the empty placeholder and
                            // SelectedCategory stays null.
                            newCategory = GetEmptyCategory(context);
                        }

                        context.UIContext.SpinnerCategory.SetItemAndNotify(newCategory);
                    }
                }
            }
        }

        /// <summary>
        /// The placeholder goes in at index 0 and the spinner is reloaded. The list is cleared at
        /// the start of each category refresh, so one refresh adds at most one placeholder.
        /// </summary>
        private static Category GetEmptyCategory(NewItemContext<IView, IUIContext> context)
        {
            Category category = context.UIContext.CurrentViewModel.GetEmptyCategory();
            context.ListActiveCategories.Insert(0, category);
            context.UIContext?.SpinnerCategory?.RefreshData(context.ListActiveCategories);
            return category;
        }

        /// <summary>
        /// Sets the billable state from the selected project when creating a new item
        /// </summary>
        /// <param name="context"></param>
        private static void SetBillableForDefaultProject(NewItemContext<IView, IUIContext> context)
        {
            // Only new items take the billable default from the project, so an edited item keeps
            // its stored billable state.
            if (context.IsNewItem && context.SelectedProject != null)
            {
                SetBillableInvoiceOnProjectChanges(context);
            }
        }
        public static void SetBillableInvoiceOnProjectChanges(NewItemContext<IView, IUIContext> context)
        {
            // Both the project and the checkbox are needed; if either is missing, nothing changes.
            if (context.SelectedProject != null && context.UIContext.BillableCheckBox != null)
            {
                // The delegate is called right away inside SetBillableInvoice. The view model
                // turns the project's default billable value into the checked state.
                SetBillableInvoice(() => context.UIContext.CurrentViewModel.IsBillableInvoiceOnProjectChanges(context.SelectedProject.IsBillableDefaultValue), context.UIContext.BillableCheckBox);
                SetReadOnlyBillableCheckBox(context.SelectedProject, context.UIContext.BillableCheckBox);
            }
        }

        public static void SetBillableInvoice(Func<bool?> getIsInvoiceBillable, ICheckBox billableCheckBox)
        {
            // The nullable result is passed on as is; what a null means is up to the checkbox.
            billableCheckBox.SetChecked(getIsInvoiceBillable());
        }

        public static void SetReadOnlyBillableCheckBox(Project selectedProject, ICheckBox billableCheckBox)
        {
            // Because the comparison is evaluated left to right, this is true when there is no
            // project or the project has HasBillable set. Example: a project with HasBillable
            // false gives false, so SetReadOnly(true) locks the box.
            var isReadOnly = selectedProject != null == false || selectedProject.HasBillable;
            billableCheckBox.SetReadOnly(!isReadOnly);
        }

        /// <summary>
        /// Shows/Hide the project on the selected category changes
        /// </summary>
        /// <param name="isVisible"></param>
        /// <param name="context"></param>
        /// <param name="elementWithCustomFields"></param>
        public static async Task ShowOrHideProject(bool isVisible, NewItemContext<IView, IUIContext> context, IWithCustomFields elementWithCustomFields, bool shouldResetProject, MileageMobileHelpers mileage, Action<IWithCustomFields, Dictionary<Guid, CustomFieldValue>, bool> showOrHideRuleNotification, Action<Action> dispatch, IViewModel model, Action refreshCustomFieldValues = null)
        {
            // Only invoices have a project field; for other elements this returns with nothing
            // changed.
            if (!elementWithCustomFields.GetIsInvoice())
            {
                return;
            }

            // This may overwrite isVisible through ref. Item2 of the tuple is a project id taken
            // from the selected custom field values, used by RefreshProject.
            var customFieldValueProjectId = GetProjectIsVisibleAndCFVProjectId(ref isVisible, context, elementWithCustomFields, model);

            // Visibility is set immediately on the calling thread; the project refresh itself is
            // deferred.
            context.UIContext.EditTextProject.SetVisible(isVisible);
            // With a null dispatch, only visibility changes, and the project, category and mileage
            // refresh never runs.
            if (dispatch != null)
                await Task.Run(() =>
                {
                    // The awaited task finishes once dispatch returns; whether RefreshProject has
                    // already run by then depends on how dispatch schedules it.
                    dispatch(() =>
                        RefreshProject(isVisible, context, elementWithCustomFields, shouldResetProject, mileage,
                            showOrHideRuleNotification, model, customFieldValueProjectId, refreshCustomFieldValues));
                });
        }

        /// <summary>
        /// Updates the selected project, the project label, billable state and dependent custom
        /// fields, then mileage data, and finally the category spinner.
        /// </summary>
        private static void RefreshProject(bool isVisible, NewItemContext<IView, IUIContext> context,
            IWithCustomFields elementWithCustomFields, bool shouldResetProject, MileageMobileHelpers mileage,
            Action<IWithCustomFields, Dictionary<Guid, CustomFieldValue>, bool> showOrHideRuleNotification,
            IViewModel model, Tuple<bool?, Guid?> customFieldValueProjectId = null, Action refreshCustomFieldValues = null)
        {
            // A visible project is chosen from defaults or the current data, while a hidden one
            // can only come from a custom field value.
            if (isVisible)
            {
                if (shouldResetProject)
                {
                    // Resetting hands the choice to the view model's default or auto-select logic.
                    model.SetDefaultProjectORAutoSelectProjectIfNeeded<IView, IUIContext>(elementWithCustomFields, mileage, context);
                }
                else
                {
                    // Without a reset, the element's stored project, a project auto-selected from
                    // the custom field value project id, and the current selection are all
                    // candidates.
                    var elementProjectId = elementWithCustomFields?.GetProjectId();
                    var currentVM = context.UIContext.CurrentViewModel;
                    var autoproject = GetAutoSelectedProject(context, elementWithCustomFields, currentVM, customFieldValueProjectId?.Item2);
                    context.SelectedProject = SetSelectedProject(elementWithCustomFields, currentVM, elementProjectId, autoproject, context.SelectedProject, context.GetSelectedCustomFieldValues(), context.SelectedCategory, null, null, context.SelectedDates?.FirstOrDefault());

                    // Clearing this flag marks the project page as not yet opened for the newly
                    // chosen project.
                    context.UIContext.IsProjectPageVisited = false;
                }

                // The label falls back to the localized "none" text when no project is selected.
                context.UIContext.EditTextProject.Text = context.SelectedProject != null ? context.SelectedProject.FullName : context.UIContext.CurrentViewModel.Localization.GetLocalizedString("invoice.form.noneProject");
                SetBillableForDefaultProject(context);

                // Dependent custom fields are refreshed after the project is set, since their
                // rules may depend on it.
                ShowOrHideCildrenCustomFieldsOnCustomFieldValueSelected(context, mileage, elementWithCustomFields, showOrHideRuleNotification, model);
            }
            else
            {
                // When hidden, the project is the first sorted project matching the custom field
                // value's project id, or null when there is no such id.
                context.SelectedProject = customFieldValueProjectId?.Item2 != null
                    ? context.UIContext.CurrentViewModel?.GetSortedProjects(context?.SelectedCategory.IsMileage(), context?.SelectedCategory.IsPerDiem(), customFieldValueProjectId.Item2.Value, customFieldContext: context.CustomFieldContext, invoiceDates: context.SelectedDates).FirstOrDefault()
                        : null;

                // The label always reads "none" here, even when a project was picked from the
                // custom field value.
                context.UIContext.EditTextProject.Text = context.UIContext.CurrentViewModel.Localization.GetLocalizedString("invoice.form.noneProject");
            }

            // The mileage helper gets the same project. Its rule check is stored on the model as a
            // task and is not awaited here.
            if (mileage != null)
            {
                mileage.SelectedProject = context.SelectedProject;
                mileage.SetProjectToMileage(shouldResetProject, isVisible, context.SelectedProject);
                model.CheckMileageRulesTask = mileage.CheckMileageRules(context.SelectedSpinnerCustomFieldValuesDic);
            }

            // Categories are refreshed last because assignable categories depend on the project
            // chosen above.
            RefreshCategorySpinner(elementWithCustomFields, context);
            // The optional callback runs after every other refresh step.
            refreshCustomFieldValues?.Invoke();
        }

        /// <summary>
        /// Shows/Hide the project on the selected category changes
        /// </summary>
        /// <param name="isVisible"></param>
        /// <param name="context"></param>
        /// <param name="elementWithCustomFields"></param>
        public static async Task ShowOrHideProjectForXamlForms(bool isVisible, NewItemContext<IView, IUIContext> context, IWithCustomFields elementWithCustomFields, bool shouldResetProject, MileageMobileHelpers mileage, Action<IWithCustomFields, Dictionary<Guid, CustomFieldValue>, bool> showOrHideRuleNotification, Action<Action> dispatch, IViewModel model)
        {
            // Unlike ShowOrHideProject, this version neither checks that the element is an invoice
            // nor sets the project field's visibility itself.
            var customFieldValueProjectId = GetProjectIsVisibleAndCFVProjectId(ref isVisible, context, elementWithCustomFields, model);
            if (dispatch != null)
                await Task.Run(() =>
                {
                    // The dependent custom field refresh is passed as a callback, so
                    // RefreshProjectForXamlForms decides when it runs.
                    dispatch(() => RefreshProjectForXamlForms(isVisible, context, elementWithCustomFields, shouldResetProject, context.UIContext.CurrentViewModel,
                        () => ShowOrHideCildrenCustomFieldsOnCustomFieldValueSelected(context, mileage, elementWithCustomFields, showOrHideRuleNotification, model), customFieldValueProjectId));
                });
        }
    }
}
