/*
 * Builds and maintains the custom-field cells of an item editing screen, generic over the
 * platform's cell, context and view types. SetCustomFieldsForValidators shows cells for the values
 * an element already holds. SetCustomFields creates cells for the fields that suit the selected
 * category, orders them by parent dependency, and then inserts or removes each cell depending on
 * whether its parent is satisfied. SetSelectedCustomFieldValues reacts to a picker choice on a
 * parent field by recording it, recomputing the project, refreshing dropdowns and recomputing
 * assignable categories. The methods share state through context.UIContext.CustomFieldsCells and
 * the context's selection dictionaries. The view helpers walk view trees to find tagged views,
 * collect integer tags, and read control values into a Guid-to-string map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Bratera.Mobile;
using LumenWorks.Framework.IO.Csv;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.DB;
using Sentry;
using Bratera.Service.Common;

namespace Bratera.Helpers
{
    public static partial class CustomFieldHelpers
    {
        /// <summary>
        /// Adds a cell only for a field that has no cell yet, matched by CustomField.Id. A field
        /// that already has a cell keeps its displayed value and is not inserted again. Checkboxes
        /// are set up with canBeEdited false, and date pickers get no save callback.
        /// </summary>
        public static void SetCustomFieldsForValidators<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(Func<CustomField, int, TUIContext, TCustomFieldViewCell> createNewCFViewCell,
                                                                                                                NewItemContext<string, TUIContext> context,
                                                                                                                IWithCustomFields elementWithCustomFields,
                                                                                                                IViewModel model)
            where N : TFieldViewCell
            where TCustomFieldViewCell : TFieldViewCell, IWithCustomField
            where TFieldViewCell : IWithPosition
            where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
            where TUIViews : IUIViews
        {
            // The list is created on the first call. On later calls, stale cells are removed
            // first, using the predicate built by ShouldRemoveCustomFieldCell, so that only
            // surviving cells are reused below.
            if (context.UIContext.CustomFieldsCells == null)
            {
                context.UIContext.CustomFieldsCells = new List<TCustomFieldViewCell>();
            }
            else
            {
                RemoveCustomCells<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(context.UIContext, ShouldRemoveCustomFieldCell<string, TCustomFieldViewCell, TUIContext>(context, model, elementWithCustomFields));
            }

            // A null element gives a null dictionary, and the method then adds nothing after the
            // removal step.
            var customFieldsDict = elementWithCustomFields?.GetCustomFields();
            
            if (!customFieldsDict.IsNullOrEmpty())
            {
                // Keeps only the model fields whose Id is a key in the element's dictionary, in
                // model order. Because of this filter, every TryGetValue below finds its key,
                // though the stored value itself may be null or empty.
                List<CustomField> suitableCustomFields = model.CustomFields?.Where(cf => customFieldsDict.ContainsKey(cf.Id))?.ToList();

                // The row is shared by ref across the loop, so GetCustomFieldPosition can carry
                // positioning state from one new cell to the next. It restarts at null on each
                // call.
                int? row = null;

                if (suitableCustomFields != null && suitableCustomFields?.Count() != 0)
                {
                    foreach (var customField in suitableCustomFields)
                    {
                        TCustomFieldViewCell customFieldCell = context.UIContext.CustomFieldsCells.FirstOrDefault(c => c.CustomField.Id == customField.Id);
                        if (customFieldCell == null)
                        {
                            // The first argument is true for every category except mileage ones.
                            int position = model.GetCustomFieldPosition(!context.SelectedCategory.IsMileage(), true, customField, ref row);
                            customFieldCell = createNewCFViewCell(customField, position, context.UIContext);
                            context.UIContext.CustomFieldsCells.Add(customFieldCell);

                            if (customField.RequiresASpinner())
                            {
                                var customFieldValueId = string.Empty;
                                customFieldsDict.TryGetValue(customField.Id, out customFieldValueId);

                                // For a spinner field, the stored string is a value Id that the
                                // model resolves to a CustomFieldValue for this element.
                                var customFieldValue = model.GetCustomFieldValueById(customField, customFieldValueId, elementWithCustomFields);

                                if (customFieldValue != null)
                                {
                                    // The full name structure must be applied before FullName is
                                    // read, so the displayed text follows the field's configured
                                    // structure.
                                    customFieldValue?.SetFullNameStructure(customField?.FullNameStructure, null);

                                    var fullName = customFieldValue?.FullName;
                                    customFieldCell.SetValue(fullName);
                                }
                                else
                                {
                                    // When no value resolves, the cell shows the FullName of the
                                    // model's empty value for this field, or null if there is
                                    // none.
                                    var fullName = model.GetEmptyCustomFieldValue(customField.Id)?.FullName;
                                    customFieldCell.SetValue(fullName);
                                }
                            }
                            else if (customField.RequiresATextBox())
                            {
                                var customFieldValue = string.Empty;
                                customFieldsDict.TryGetValue(customField.Id, out customFieldValue);

                                // An empty or null stored text falls back to the field's
                                // DefaultValue.
                                if (!customFieldValue.IsNullOrEmpty())
                                {
                                    customFieldCell.SetValue(customFieldValue);
                                }
                                else
                                {
                                    customFieldCell.SetValue(customField.DefaultValue);
                                }
                            }
                            else if (customField.RequiresACheckBox())
                            {
                                customFieldCell.SetTextBoxVisible(false);
                                customFieldCell.SetSegmentControlField(customField.DisplayLabel, canBeEdited: false, isMandatory: false);

                                var yesOrNo = false;
                                var customFieldValue = string.Empty;
                                customFieldsDict.TryGetValue(customField.Id, out customFieldValue);
                                // bool.TryParse accepts "True" or "false" in any case. Anything
                                // else, including null, leaves yesOrNo false, so the cell shows
                                // "No".
                                bool.TryParse(customFieldValue, out yesOrNo);

                                if (yesOrNo)
                                {
                                    customFieldCell.SetSelectedSegment("Yes");
                                }
                                else
                                {
                                    customFieldCell.SetSelectedSegment("No");
                                }
                            }
                            else if (customField.RequiresADate())
                            {
                                var customFieldValue = string.Empty;
                                customFieldsDict.TryGetValue(customField.Id, out customFieldValue);

                                var dateCf = DateTime.Now;
                                // The DateTime.Now start value is always replaced by TryParse's
                                // out result, so only the stored string decides the date.
                                DateTime.TryParse(customFieldValue, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateCf);

                                // An empty stored string leaves the cell's text as
                                // createNewCFViewCell made it. Otherwise the date is shown in the
                                // current culture's short format.
                                if (!customFieldValue.IsNullOrEmpty())
                                {
                                    customFieldCell.SetValue(dateCf.ToShortDateString().ToString());
                                }

                                customFieldCell.SetTextBoxVisible(false);
                                customFieldCell.SetDatePickerField(context.UIContext.IOSUIViews, customField);
                            }
                            // Only newly created cells reach this call.
                            InsertCell<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(customFieldCell, context.UIContext);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Main setup for editable custom fields. New cells are created and given initial values by
        /// field type. Existing cells only get their spinner values refreshed. Every cell for a
        /// suitable field is then inserted or removed by the visibility rule. The method ends with
        /// the bad-configuration callback and a layout height refresh.
        /// </summary>
        public static void SetCustomFields<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(Func<CustomField, int, TUIContext, TCustomFieldViewCell> createNewCFViewCell,
                                                                                                      NewItemContext<string, TUIContext> context,
                                                                                                      IWithCustomFields elementWithCustomFields,
                                                                                                      MileageMobileHelpers mileage,
                                                                                                      Action<bool, bool, NewItemContext<string, TUIContext>, IWithCustomFields, MileageMobileHelpers, ViewModel, Action<Action>> showOrHideProject,
                                                                                                      Action<IWithCustomFields, Dictionary<Guid, CustomFieldValue>, bool> showOrHideRuleNotification,
                                                                                                      IViewModel model,
                                                                                                      Action<Action> dispatcher = null, CustomFieldUseTypeEnum? customFieldsUseType = null, int? tripStepsCount = null, Action displayBadConfigurationOfCustomField = null, Action resignResponder = null)
            where N : TFieldViewCell
            where TCustomFieldViewCell : TFieldViewCell, IWithCustomField
            where TFieldViewCell : IWithPosition
            where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
            where TUIViews : IUIViews
        {
            ViewModel.Current?.Device?.AppCenterTrackEvent("SetCustomFields");

            var badConfigurationOfCustomField = false;
            // The suitable fields are computed from the selected category and the optional use
            // type before stale cells are removed.
            var suitableCustomFields = model.GetSuitableCustomFields(context.SelectedCategory, customFieldsUseType);

            if (context.UIContext.CustomFieldsCells == null)
            {
                context.UIContext.CustomFieldsCells = new List<TCustomFieldViewCell>();
            }
            else
            {
                // tripStepsCount is passed unchanged to RemoveCustomCells, InsertCell and
                // RemoveCell.
                RemoveCustomCells<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(context.UIContext, ShouldRemoveCustomFieldCell<string, TCustomFieldViewCell, TUIContext>(context, model, elementWithCustomFields), tripStepsCount);
            }

            if (!suitableCustomFields.IsNullOrEmpty())
            {
                // The mileage helper's project is copied in only when the context has none. This
                // matters because a field's parent may be the selected project in the visibility
                // rule below.
                if (context.SelectedProject == null && mileage?.SelectedProject != null)
                {
                    context.SelectedProject = mileage.SelectedProject;
                }

                HashSet<Guid> customFieldParentIds = new HashSet<Guid>();
                // We sort the customFields to be ordered given their dependency between each other
                suitableCustomFields = SortCustomFieldsCellsGivenParents(suitableCustomFields, model, out badConfigurationOfCustomField);

                // The row is shared by ref across new cells, as in SetCustomFieldsForValidators.
                int? row = null;
                foreach (var customField in suitableCustomFields)
                {
                    TCustomFieldViewCell customFieldCell = context.UIContext.CustomFieldsCells.FirstOrDefault(c => c.CustomField.Id == customField.Id);
                    List<CustomFieldValue> suitableSpinnerCustomFieldValues = null;

                    if (customFieldCell == null)
                    {
                        // The first argument is true for non-mileage categories.
                        int position = model.GetCustomFieldPosition(!context.SelectedCategory.IsMileage(), true, customField, ref row);
                        customFieldCell = createNewCFViewCell(customField, position, context.UIContext);
                        context.UIContext.CustomFieldsCells.Add(customFieldCell);

                        if (customField.RequiresASpinner())
                        {
                            // RefreshCustomFieldValues returns the values this spinner may offer
                            // and the value to show. The cell displays that value's FullName, or
                            // null. The returned list also decides visibility below.
                            model.RefreshCustomFieldValues(elementWithCustomFields, customField, context, out suitableSpinnerCustomFieldValues, selectedCustomFieldValue: null, out CustomFieldValue customFieldValue, showOrHideProject, showOrHideRuleNotification, mileage, dispatcher);
                            customFieldCell.SetValue(customFieldValue?.FullName);
                        }
                        else if (customField.RequiresATextBox() && !string.IsNullOrWhiteSpace(customField.DefaultValue))
                        {
                            customFieldCell.SetValue(customField.DefaultValue);
                            context.SelectedCustomFieldValuesObjects[customField.Id] = customField.DefaultValue;
                        }
                        else if (customField.RequiresACheckBox())
                        {
                            customFieldCell.SetTextBoxVisible(false);

                            // Validate Checkbox
                            customFieldCell.SetSegmentControlField(customField.DisplayLabel, canBeEdited: false, isMandatory: false, onValidated: () =>
                            {
                                // Save the selected value to save it.
                                SaveCustomFieldSelectedValueOnClick(customFieldCell, context.SelectedCustomFieldValuesObjects);
                                context.FieldChanged?.Invoke(customField.Id, null);
                            });

                            // With a blank default, no segment is preselected.
                            if (!string.IsNullOrWhiteSpace(customField.DefaultValue))
                            {
                                // A default that does not parse, or parses to false, selects "No".
                                if (bool.TryParse(customField.DefaultValue, out var yesOrNo) && yesOrNo)
                                    customFieldCell.SetSelectedSegment("Yes");
                                else
                                    customFieldCell.SetSelectedSegment("No");
                            }
                        }
                        else if (customField.RequiresADate())
                        {
                            customFieldCell.SetTextBoxVisible(false);
                            // resignResponder is passed through, and the last callback saves the
                            // picked date into SelectedCustomFieldValuesObjects.
                            customFieldCell.SetDatePickerField(context.UIContext.IOSUIViews, customField, resignResponder, () => SaveCustomFieldSelectedValueOnClick(customFieldCell, context.SelectedCustomFieldValuesObjects));
                        }
                    }
                    else
                    {
                        // An existing cell of any type goes through RefreshCustomFieldValues,
                        // which refills suitableSpinnerCustomFieldValues for the visibility check.
                        model.RefreshCustomFieldValues(elementWithCustomFields, customField, context, out suitableSpinnerCustomFieldValues, selectedCustomFieldValue: null, out CustomFieldValue customFieldValue, showOrHideProject, showOrHideRuleNotification, mileage, dispatcher);
                    }
                    
                    // A cell is shown when its field has no parent, or its parent Id is in
                    // customFieldParentIds, or it equals the selected project's Id, or it equals
                    // the Id of any selected spinner value. A spinner field must also have at
                    // least one suitable value. For example, if a child's parent Id equals the Id
                    // of a value picked in another spinner, the child is inserted, but if its
                    // refresh returned zero values it is removed. For non-spinner fields, the list
                    // stays null and is not checked.
                    if (customFieldCell?.CustomField != null
                        && (!customFieldCell.CustomField.CustomFieldParent_Id.HasValue
                            || customFieldParentIds.Contains(customFieldCell.CustomField.CustomFieldParent_Id.Value)
                            || context.SelectedProject != null && customFieldCell.CustomField.CustomFieldParent_Id.Value == context.SelectedProject.Id
                            || !context.SelectedSpinnerCustomFieldValuesDic.IsNullOrEmpty() && !context.SelectedSpinnerCustomFieldValuesDic.Values.Where(value => value?.Id == customFieldCell.CustomField.CustomFieldParent_Id.Value)?.IsNullOrEmpty() == true)
                        && (!customField.RequiresASpinner() || (customField.RequiresASpinner() && !suitableSpinnerCustomFieldValues.IsNullOrEmpty())))
                    {
                        InsertCell<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(customFieldCell, context.UIContext, tripStepsCount);
                    }
                    else
                    {
                        // Hidden cells are still in CustomFieldsCells because they were added
                        // above.
                        RemoveCell<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(customFieldCell, context.UIContext, tripStepsCount);
                    }
                }
            }

            // Launch the action
            if (badConfigurationOfCustomField)
            {
                // Raised at most once per call, after every field is processed, when the parent
                // sort flagged a bad configuration.
                displayBadConfigurationOfCustomField?.Invoke();
            }

            // Runs even when no field suits the category.
            context.RefreshLayoutHeight?.Invoke();
        }

        // To refresh all the custom fields that are child of the selected one
        public static void SetSelectedCustomFieldValues<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(bool isSelectedCustomCellParentOf,
                                                                                                             TCustomFieldViewCell selectedCustomCell,
                                                                                                             int row,
                                                                                                             IWithCustomFields elementWithCustomFields,
                                                                                                             MileageMobileHelpers mileage,
                                                                                                             NewItemContext<string, TUIContext> context,
                                                                                                             Action<bool, bool, NewItemContext<string, TUIContext>, IWithCustomFields, MileageMobileHelpers, ViewModel, Action<Action>> showOrHideProject,
                                                                                                             Action<IWithCustomFields, Dictionary<Guid, CustomFieldValue>, bool> showOrHideRuleNotification,
                                                                                                             IViewModel model,
                                                                                                             Action<Action> dispatcher,
                                                                                                             ref List<Category> listCategories, int? tripStepsCount = null)
            where N : TFieldViewCell
            where TCustomFieldViewCell : TFieldViewCell, IWithCustomField
            where TFieldViewCell : IWithPosition
            where TUIContext : IUIContext<N, TCustomFieldViewCell, TFieldViewCell, TUIViews>
            where TUIViews : IUIViews
        {
            // Does nothing unless the chosen cell is a parent of other fields. row is the picker
            // index, and a negative or out-of-range row, or no saved values for the field, also
            // does nothing.
            if (isSelectedCustomCellParentOf)
            {
                if (context.SavedPickerViewValues.TryGetValue(selectedCustomCell.CustomField.Id, out var sourceCustomFieldValues) &&
                    !sourceCustomFieldValues.IsNullOrEmpty() && row >= 0 && row < sourceCustomFieldValues.Count)
                {
                    // The value is chosen by position, so the saved list must be in the same order
                    // the picker displayed.
                    CustomFieldValue customFieldValue = sourceCustomFieldValues.ElementAt(row);

                    // If already selected, keep it for cascade clearing
                    if (context.SelectedSpinnerCustomFieldValuesDic.TryGetValue(customFieldValue.CustomField_Id, out var valueToClear))
                        context.LastSelectedSpinnerCustomFieldValuesDic.AddOrUpdate(customFieldValue.CustomField_Id, valueToClear);

                    // The selection for the field is overwritten, keyed by the value's
                    // CustomField_Id.
                    context.SelectedSpinnerCustomFieldValuesDic[customFieldValue.CustomField_Id] = customFieldValue;

                    // The project is recomputed from the new value before the dropdowns refresh,
                    // so that child fields see the updated project.
                    context.SelectedProject = GetSelectedProject(model, context.SelectedProject, context.SelectedCategory, context.SelectedDates, customFieldValue);

                    // Only spinner cells take part in the dropdown refresh.
                    var customFieldCellsThatRequiresADropDown = context.UIContext.CustomFieldsCells.Where(c => c.CustomField.RequiresASpinner()).ToList();
                    RefreshAllCustomFieldsDropDown<N, string, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(elementWithCustomFields, customFieldValue, mileage, showOrHideProject, showOrHideRuleNotification, context, customFieldCellsThatRequiresADropDown, model, dispatcher, tripStepsCount);

                    SetCustomFieldValuesOnODMSelected<N, TCustomFieldViewCell, TFieldViewCell, TUIContext, TUIViews>(elementWithCustomFields, customFieldValue, context, model);

                    // Replaces the caller's category list through ref with the categories
                    // assignable under the new selections and project.
                    listCategories = model.GetAssignableCategories(elementWithCustomFields, context.GetSelectedCustomFieldValues(), context.SelectedProject, false);
                }
            }
        }

        /// <summary>
        /// Depth-first search. A view whose tag contains the search text, ignoring case, is added,
        /// and its own children are not searched. For example, searching "CF" matches the tag
        /// "cf_12". Views without a matching tag are descended into when they are groups. Null
        /// children are skipped, and the result lists matches in child order, or is empty if none
        /// match.
        /// </summary>
        public static List<IView> FindViewWithTagRecursively(this IViewGroup root, string tag)
        {
            var views = new List<IView>();

            for (var i = 0; i < root.ChildCount; i++)
            {
                var childView = root.GetChildAt(i);
                var childViewTag = childView?.Tag;
                if (!string.IsNullOrWhiteSpace(childViewTag) &&
                    childViewTag.Contains(tag, StringComparison.OrdinalIgnoreCase))
                    // we found an IView with the requested tag, lets add it to the return list
                    views.Add(childView);
                else if (childView != null && childView.IsIViewGroup())
                    // if it is not the requrested tag but it is a ViewGroup (layout, list, etc) we still have to check its childs
                    views.AddRange(FindViewWithTagRecursively(childView.ParseToIViewGroup(), tag));
            }

            return views;
        }

        /// <summary>
        /// Recursively get all tags used in the view
        /// A tag can be an Int or can be defined as 2 Int separated by ';', the choice below exists to support this variation
        /// Example Tag="[10;8]" or Tag="10"
        /// </summary>
        public static List<int> GetAllTagsInView(this IViewModel model, IViewGroup root, bool useDefaultPosition)
        {
            // A tagged view is never descended into. Only untagged groups are searched
            // recursively.
            var allTags = new List<int>();

            for (var i = 0; i < root.ChildCount; i++)
            {
                var childView = root.GetChildAt(i);
                var childViewTag = childView?.Tag;
                if (!string.IsNullOrWhiteSpace(childViewTag))
                {
                    // A tag that parses as a whole integer is used directly. For example, "10"
                    // gives 10.
                    if(model.TryParseInt(childViewTag, out var tag))
                        allTags.Add(tag);
                    else if(childViewTag.Contains(";"))
                    {
                        // Blank parts are dropped, so "10;" gives one element and is ignored. Only
                        // exactly two parts count, so "10;8" yields 10 when useDefaultPosition is
                        // true and 8 when it is false, while "1;2;3" yields nothing. Parts that
                        // fail to parse are dropped silently.
                        var elements = childViewTag.Trim().Split(';').Where(word => !string.IsNullOrWhiteSpace(word))?.ToList();
                        if (!elements.IsNullOrEmpty() && elements.Count == 2)
                        {
                            if (useDefaultPosition)
                            {
                                if(model.TryParseInt(elements.ElementAt(0), out var tag1))
                                    allTags.Add(tag1);
                            }
                            else
                            {
                                if(model.TryParseInt(elements.ElementAt(1), out var tag2))
                                    allTags.Add(tag2);
                            }
                        }
                    }
                }
                else if (childView != null && childView.IsIViewGroup())
                    // if it is not the requrested tag but it is a ViewGroup (layout, list, etc) we still have to check its childs
                    allTags.AddRange(GetAllTagsInView(model, childView.ParseToIViewGroup(), useDefaultPosition));
            }

            return allTags;
        }

        // Get all the custom fields values from custom fields iOS/Android objects
        public static Dictionary<Guid, string> GetValueFromJavaObject<T>(this Dictionary<Guid, IView> javaObjectDic) where T : ABindableWithSyncState
        {
            // Every key of the input appears in the result. A null view, or a view of none of the
            // listed kinds, maps to null. The checks run in order and the first matching kind
            // wins.
            Dictionary<Guid, string> customFieldsDictionary = new Dictionary<Guid, string>();
            foreach (KeyValuePair<Guid, IView> javaObject in javaObjectDic)
            {
                string value = null;
                if (javaObject.Value != null)
                {
                    if (javaObject.Value.IsISpinner<CustomFieldValue>())
                    {
                        var spinner = javaObject.Value.ParseToISpinner<CustomFieldValue>();
                        // A spinner contributes its selected value's Id, which is the form
                        // SetCustomFieldsForValidators resolves with GetCustomFieldValueById. No
                        // selection gives null.
                        value = spinner.SelectedItem?.Id.ToString();
                    }
                    else if (javaObject.Value.IsIDatePicker())
                    {

                        var date = javaObject.Value?.ParseToIDatePicker()?.Date;
                        // The date is formatted with the invariant culture, the same culture
                        // SetCustomFieldsForValidators uses when parsing stored dates.
                        value = date?.ToLocalizedShortDateString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (javaObject.Value.IsITextBlock())
                    {
                        value = javaObject.Value.ParseToITextBlock().Text;
                    }
                    else if (javaObject.Value.IsITextBox())
                    {
                        value = javaObject.Value.ParseToITextBox().Text;
                    }
                    else if (javaObject.Value.IsICheckBox())
                    {
                        // bool.ToString yields "True" or "False", which the bool.TryParse calls in
                        // this class accept.
                        value = javaObject.Value.ParseToICheckBox().IsChecked().ToString();
                    }
                }
                customFieldsDictionary[javaObject.Key] = value;
            }

            return customFieldsDictionary;
        }
    }
}
