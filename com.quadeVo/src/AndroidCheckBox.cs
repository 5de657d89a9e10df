/*
 * Wraps an Android RadioGroup as a yes/no check box with an optional third "undefined" button. The
 * constructor stores the button ids and keeps the undefined id only when the view model's
 * tri-state billable flag is active. It also subscribes to the group's change event, which is
 * forwarded as CheckedChanged only while the group is enabled. SetChecked maps a nullable bool to
 * a button id and GetSelectedSegementControlValue maps it back. SetReadOnly toggles Enabled, so it
 * also silences notifications.
 */
using Android.Widget;
using com.quadeVo;
using NoteDeFraisPortable.Model;
using System;
using Android.Media;


namespace com.quadevo
{
    partial class AndroidCheckBox : AndroidView, ICheckBox
    {
        public event ICheckedChanged<EventArgs> CheckedChanged;
        public AndroidCheckBox(RadioGroup radioGroup, int choiceYesId, int choiceNoId, int? choiceUndefinedId = null, RelativeLayout view = null): base(radioGroup)
        {
            nativeRadioGroup = radioGroup;
            this.choiceYesId= choiceYesId;
            this.choiceNoId = choiceNoId;
            this.nativeView = view;

            // With the flag off the undefined id is dropped, so a null value falls back to the No
            // button everywhere below.
            this.choiceUndefinedId= ViewModel.Current.IsTriStateBillableFlagActive()? choiceUndefinedId:null;

            nativeRadioGroup.CheckedChange += nativeRadioGroup_CheckedChange;

        }

        private void nativeRadioGroup_CheckedChange(object sender, EventArgs e)
        {
           // Changes made while read-only, including programmatic SetChecked calls, are not
           // forwarded because the group is disabled then.
           if (this.nativeRadioGroup.Enabled && CheckedChanged != null)
                CheckedChanged(sender, e);
        }


        #region IBox

        public void SetVisible(bool isVisible)
        {
            if (nativeView != null)
                nativeView.Visibility = isVisible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
            nativeRadioGroup.Visibility =isVisible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
        }

        public void SetReadOnly(bool readOnly)
        {
            nativeRadioGroup.Enabled = !readOnly;
            ViewExtensions.DisableElements(nativeRadioGroup, readOnly);
        }

        public bool IsReadOnly()
        {
            return !nativeRadioGroup.Enabled;
        }

        #endregion

        #region ICheckBox
        public void SetChecked(bool? isChecked)
        {
            // null picks the undefined button when one is kept, otherwise No; true picks Yes;
            // false picks No. For example, with the flag off, SetChecked(null) checks choiceNoId,
            // so GetSelectedSegementControlValue then returns false rather than null.
            nativeRadioGroup.Check(!isChecked.HasValue && choiceUndefinedId != null ? choiceUndefinedId.Value : isChecked.HasValue && isChecked.Value ? choiceYesId : choiceNoId);
           
        }

        /// <summary>
        /// Only the Yes button counts as checked; the undefined button reads as false here.
        /// </summary>
        public bool IsChecked()
        {
            return nativeRadioGroup.CheckedRadioButtonId == choiceYesId;
        }

        public bool? GetSelectedSegementControlValue()
        {
            if (nativeRadioGroup.CheckedRadioButtonId == choiceYesId)
                return true;

            if (nativeRadioGroup.CheckedRadioButtonId == choiceNoId)
                return false;

            // Reached when the undefined button is checked or nothing is, as Android reports -1
            // for an empty selection.
            return null;
        }

        #endregion
    }
}
