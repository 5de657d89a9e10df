/*
 * Wraps a native TextView as a text block, optionally paired with a container layout that is shown
 * and hidden with it and that draws the mandatory indicator. Text and the enabled state pass
 * straight through to the native view.
 */
using Android.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Bratera.Mobile;
using System;
using Android.Views.InputMethods;
using Java.Util;
using ThemableViews;


namespace com.quadeVo
{
    partial class AndroidTextView : AndroidView, ITextBLock
    {
        /// <summary>
        /// The container is optional; when it is null, visibility changes affect only the text
        /// view.
        /// </summary>
        public AndroidTextView(TextView textview, LinearLayout tablerow = null) : base(textview)
        {
            nativeTextView = textview;
            tableRow = tablerow;

        }

        #region ITextView

        public new void SetVisible(bool isVisible)
        {
            this.nativeTextView.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
            // The container gets the same state, so hiding the text also removes its whole row
            // from the layout.
            if (this.tableRow != null)
                this.tableRow.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        public new string Text
        {
            get
            {
                return this.nativeTextView.Text;
            }
            set
            {
                this.nativeTextView.Text = value;
            }
        }

        /// <summary>
        /// Alignment, margin and click handling have no effect on Android.
        /// </summary>
        public void SetAlignement(TextAligement aligement)
        {
        }

        public void SetMargin(double left = 0, double top = 0, double right = 0, double bottom = 0)
        {
        }

        public void OnTextClicked(Action action)
        {
        }
        /// <summary>
        /// Declared with new, so a call through a base-typed reference runs the base SetReadOnly
        /// instead of this one.
        /// </summary>
        public new void SetReadOnly(bool readOnly)
        {
            nativeTextView.Enabled = !readOnly;
        }

        /// <summary>
        /// Assumes the text view was created with a container; without one this call fails.
        /// </summary>
        public void SetMandatoryIndicator()
        {
            this.tableRow.SetMandatoryIndicator();
        }

        #endregion
    }
}
