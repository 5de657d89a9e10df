/*
 * Declares a field's current and default positions and methods that set its segment, value,
 * visibility and date picker or read its value and yes choice.
 */
using NoteDeFraisPortable.Model;
using System;

namespace NoteDeFraisPortable.Helpers
{
    public interface IWithPosition
    {
        int Position { get; set; }

        int DefaultPosition { get; set; }

        void SetSelectedSegment(string segmentKey);

        void SetValue(string fullName);

        /// <summary>
        /// Set visibility for UITextField. 
        /// </summary>
        /// <param name="isVisible">Should the UITextField be visible</param>
        void SetTextBoxVisible(bool isVisible);

        bool IsChoiceYesSelected();

        void SetSegmentControlField(string labelTitle, bool canBeEdited, bool isMandatory, Action onValidated = null);

        string GetValue();

        /// <summary>
        /// The type parameter named IUIViews hides the interface of that name here, so views may be
        /// of any type.
        /// </summary>
        void SetDatePickerField<IUIViews>(IUIViews views, Model.CustomField selectedCustomField, Action resignResponder = null, Action action = null);
    }
}
