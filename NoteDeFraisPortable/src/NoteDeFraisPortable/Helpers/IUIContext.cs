/*
 * Declares the layouts and the project, billable, reimburse and category controls a screen holds,
 * read-only factory delegates returning text boxes, check boxes, spinners, view groups and date
 * pickers, and custom-field positions for mileage and other entries.
 */
using System;
using System.Collections.Generic;
using Bratera.Mobile;
using NoteDeFraisPortable.Localization;
using NoteDeFraisPortable.Model;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Helpers
{
    public interface IUIContext
    {
        IViewGroup MainLayout { get; set; }
        IViewGroup MoreDetailsLayout { get; set; }
        ITextBox EditTextProject { get; set; }
        ICheckBox BillableCheckBox { get; set; }
        ICheckBox ToReimBurseCheckBox { get; set; }
        ISpinner<Category> SpinnerCategory { get; set; }
        ISpinner<IsReceipt> SpinnerIsReceipt { get; set; }
        int CustomFieldTagAsKey { get; }
        int? LastCustomFieldDefaultPosition { get; set; }
        string CustomFieldTag { get; }
        IViewModel CurrentViewModel { get; }
        Func<ITextBox> GetNewITextBox { get; }
        Func<ICheckBox> GetNewICheckBox { get; }
        /// <summary>
        /// The spinner factory takes a list of CustomFieldValue items and a bool, and returns a
        /// spinner typed to those items.
        /// </summary>
        Func<List<CustomFieldValue>, bool, ISpinner<CustomFieldValue>> GetNewISpinner { get; }
        Func<IViewGroup> GetNewIViewGroup { get; }
        Func<IDatePicker> GetNewIDatePicker { get; }
        int GetDefaultCustomFieldDefaultPosition(bool isMileage);
        int[] GetAllCustomFieldPosition(bool isMileage);
        void DisplayMessage(string messageKey);
        bool IsProjectPageVisited {get;set;}
    }
}
