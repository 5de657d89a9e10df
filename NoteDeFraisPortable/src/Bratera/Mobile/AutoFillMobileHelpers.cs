/*
 * Runs an autofill callback with a text box's current text each time the box loses focus. It also
 * records whether the text was typed while focused since the last autofill.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Bratera.Common;
using Bratera.Device;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Model;


namespace Bratera.Mobile
{
    /// <summary>
    /// Helper to handle AutoFill for mobile vat/merchant
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AutoFillMobileHelpers
    {
        public readonly ITextBox TypedBox;

        private readonly Action<string> AutoFillAction;

        /// <summary>
        /// Set by typing while focused and cleared after each autofill on blur; this class sets it
        /// but never reads it.
        /// </summary>
        public bool ShouldReTriggerAutoFill { get; private set; }
        public AutoFillMobileHelpers(ITextBox typedBox, Action<string> autoFillAction)
        {
            this.TypedBox = typedBox;
            this.AutoFillAction = autoFillAction;
            // Both box events are subscribed here and never unsubscribed.
            this.TypedBox.FocusChanged += TypedBox_FocusChanged;
            this.TypedBox.TextChanged += TypedBox_TextChanged;
        }

        public void TypedBox_FocusChanged(bool isFocused)
        {
            // The callback runs on every blur, even when the text has not changed since the
            // previous one.
            if (!isFocused && AutoFillAction != null) //When mouse is away, implement suggestion
            {
                AutoFillAction(TypedBox.Text);
                ShouldReTriggerAutoFill = false;
            }
        }

        public void TypedBox_TextChanged()
        {
            // Text changes made while the box is not focused, for example by code, leave the flag
            // unchanged.
            if (this.TypedBox.IsFocused)
            {
                this.ShouldReTriggerAutoFill = true;
            }
        }
    }
}
