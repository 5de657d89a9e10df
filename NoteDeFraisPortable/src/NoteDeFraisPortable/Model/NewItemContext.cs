/*
 * Carries the state of a form that creates or edits an item, with T as the type of the stored
 * custom field objects and O as the UI context. It keeps the custom field selections, the chosen
 * project, category, receipt option and country, and the dates. Setting the project, category or
 * receipt option runs the matching callback, so the UI can react to each change.
 */
using Bratera.Service.Common;
using NoteDeFraisPortable.Mobile.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NoteDeFraisPortable.Model
{
    public class NewItemContext<T,O>
    {
        public Dictionary<Guid, List<CustomFieldValue>> SavedPickerViewValues { get; set; }
        public Dictionary<Guid, CustomFieldValue> SelectedSpinnerCustomFieldValuesDic { get; set; }
        public Dictionary<Guid, CustomFieldValue> LastSelectedSpinnerCustomFieldValuesDic { get; set; }
        public Dictionary<Guid, T> SelectedCustomFieldValuesObjects { get; set; }
        /// <summary>
        /// Returns a new list copied from the selected values, or null when the dictionary is null.
        /// </summary>
        public List<CustomFieldValue> GetSelectedCustomFieldValues() => SelectedSpinnerCustomFieldValuesDic?.Values?.ToList();
        Project selectedProject;
        Category selectedCategory;
        IsReceipt selectedIsReceipt;
        /// <summary>
        /// Each assignment runs OnProjectChanged with the new value, even when it equals the old
        /// one. Nothing runs when no callback is set. The category and receipt setters below follow
        /// the same rule.
        /// </summary>
        public Project SelectedProject { get => selectedProject; set { selectedProject = value; OnProjectChanged?.Invoke(selectedProject); } }
        public Category SelectedCategory { get => selectedCategory; set { selectedCategory = value; OnCategoryChanged?.Invoke(selectedCategory); } }
        public IsReceipt SelectedIsReceipt { get => selectedIsReceipt; set { selectedIsReceipt = value; OnIsReceiptChanged?.Invoke(selectedIsReceipt); } }
        public Action<Category> OnCategoryChanged { get; set; }
        public Action<Project> OnProjectChanged { get; set; }
        public Action<IsReceipt> OnIsReceiptChanged { get; set; }
        public DateTime?[] SelectedDates { get; set; }
        public bool IsNewItem { get; set; }
        public O UIContext { get; set; }
        public List<CustomField> SuitableCustomFields { get; set; }
        public List<Category> ListActiveCategories { get; set; }
        public Country SelectedCountry { get; set; }
        public CustomFieldContext? CustomFieldContext { get; set; }
        public Action<Guid, object> FieldChanged { get; set; }
        public Action RefreshLayoutHeight { get; set; }
        public Action<List<CustomFieldValue>, Guid?> RefreshProjects { get; set; }
        public CustomFieldUseTypeEnum? CustomFieldsUseType { get; set; }
        /// <summary>
        /// The dictionaries are stored as the caller's own instances, so changes made through this
        /// context are visible to the caller. Any trailing dates are gathered into SelectedDates.
        /// </summary>
        public NewItemContext(
            Dictionary<Guid, List<CustomFieldValue>> savedPickerViewValues,
            Dictionary<Guid, CustomFieldValue> selectedSpinnerCustomFieldValuesDic,
            Dictionary<Guid, CustomFieldValue> lastSelectedSpinnerCustomFieldValuesDic,
            Dictionary<Guid, T> selectedCustomFieldValuesObjects,
            bool isNewItem,
            O uIContext,
            CustomFieldUseTypeEnum? customFieldsUseType = null,
            CustomFieldContext? customFieldContext = null,            
            List<CustomField> suitableCustomFields = null,
    params DateTime?[] selectedDates)
        {
            SelectedSpinnerCustomFieldValuesDic = selectedSpinnerCustomFieldValuesDic;
            LastSelectedSpinnerCustomFieldValuesDic = lastSelectedSpinnerCustomFieldValuesDic;
            SavedPickerViewValues = savedPickerViewValues;
            SelectedCustomFieldValuesObjects = selectedCustomFieldValuesObjects;
            SelectedDates = selectedDates;
            IsNewItem = isNewItem;
            UIContext = uIContext;
            SuitableCustomFields = new List<CustomField>();
            // Starts empty and is filled by the code that uses this context.
            ListActiveCategories = new List<Category>();
            // SuitableCustomFields ends up as the list passed in, which is null when that argument
            // is left out.
            SuitableCustomFields = suitableCustomFields;
            CustomFieldsUseType = customFieldsUseType;
            CustomFieldContext = customFieldContext;
        }
    }
}
