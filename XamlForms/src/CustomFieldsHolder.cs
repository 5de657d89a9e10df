using System;
using System.Collections.Generic;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Holder of the custom fields of the element a form edits (contact, mission order): it keeps
    /// the custom field values of SelectedItem and hands them back to be saved. The owning page
    /// sets the context and the callbacks it needs.
    /// </summary>
    public class CustomFieldsHolder : ContentView
    {
        private object selectedItem;
        private Dictionary<Guid, string> customFieldValues = new Dictionary<Guid, string>();

        public bool IsNewItem { get; set; }

        public bool IsEmployeeContext { get; set; }

        public bool IsReadOnly { get; set; }

        public CustomFieldUseTypeEnum CustomFieldUseType { get; set; }

        public CustomFieldContext CustomFieldContext { get; set; }

        public double CustomFieldCellHeight { get; set; }

        public Project SelectedProject { get; set; }

        public Action<bool> SetIsFieldChanged { get; set; }

        public Action ShouldRemoveSpinner { get; set; }

        public Action<List<CustomFieldValue>, Guid?> RefreshProjects { get; set; }

        public Action<DateTime> ReloadCustomFieldsValues { get; set; }

        /// <summary>
        /// The element whose custom fields are held; its values are read when it is set.
        /// </summary>
        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                RefreshCustomFieldValues();
            }
        }

        /// <summary>
        /// Reads the custom field values of SelectedItem again.
        /// </summary>
        public void RefreshCustomFieldValues()
        {
            customFieldValues = (selectedItem as IWithCustomFieldsBase)?.GetCustomFields() ?? new Dictionary<Guid, string>();
        }

        /// <summary>
        /// The custom field values to save with the element, by custom field id.
        /// </summary>
        public Dictionary<Guid, string> GetCustomFieldsToSave()
        {
            return new Dictionary<Guid, string>(customFieldValues);
        }
    }
}
