/*
 * Wraps an EditText as a form text box that forwards text, click, focus and visibility changes as
 * its own events and paints a validity border. The constructor keeps the optional table row and
 * linear layout that contain the box. Text and click events are dropped when the item was built
 * read-only, while focus events always pass. SetValid records the validity and sets a background
 * resource on the box itself when built with isFromSettingFragment, otherwise on its table row.
 * SetReadOnly repaints the row with that stored validity after changing Enabled, so the border
 * follows the enabled state.
 */
using Android.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Bratera.Mobile;
using System;
using ThemableViews;
using Android.Views.InputMethods;
using Java.Util;
using Android.Graphics;


namespace  com.quadeVo
{
    partial class AndroidEditText : AndroidView
    {
        #region Constructor

        public AndroidEditText(EditText editText, TableRow tableRow = null, bool isReadOnly = false, bool isFromSettingFragment = false, LinearLayout linearLayout = null, string tag = null) : base(editText)
        {
            nativeBox = editText;
            view = tableRow;
            this.linearLayout = linearLayout;
            nativeBox.TextChanged += NativeBox_TextChanged;
            nativeBox.Click += NativeBox_TextClicked;
            nativeBox.FocusChange += NativeBox_FocusChange;
            if (tag != null)
                Tag = tag;
            // Fixed at construction and separate from Enabled: SetReadOnly does not change it, so
            // text and click events keep following this flag.
            isReadOnlyItem = isReadOnly;
            this.isFromSettingFragment = isFromSettingFragment;
        }

       public event ITextBoxTextChanged TextChanged;
       public event ITextBoxTextClicked TextClicked;

		private void NativeBox_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (!isReadOnlyItem && TextChanged != null)
                TextChanged();
        }

        private void NativeBox_TextClicked(object sender, System.EventArgs e)
        {
            if (!isReadOnlyItem && TextClicked != null)
                TextClicked();
        }

        #endregion 

        #region IBox
        public new string Text
        {
            get
            {
                return this.nativeBox.Text;
            }
            set
            {
                this.nativeBox.Text = value;
            }
        }

        public new bool IsVisible
        {
            get
            {
                return this.nativeBox.Visibility == ViewStates.Visible;
            }
        }

        #endregion

        #region ITextBox

        public event ITextBoxTextFocusChanged FocusChanged;
        public event ITextBoxVisibilityChanged VisiblityChanged;


        public new string Hint
        {
            get
            {
                return nativeBox.Hint;
            }
            set
            {
                nativeBox.Hint = value;
            }
        }

        private void NativeBox_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // IsFocused is updated only when a FocusChanged subscriber exists; without one it
            // keeps its earlier value.
            if (FocusChanged != null)
            {
                FocusChanged(this.nativeBox.IsFocused);
                this.IsFocused = this.nativeBox.IsFocused;
            }
               
        }


        public void SetValid(TextBoxValidity textBoxValidity)
        {
            SetBruchColorToTextField(view, textBoxValidity);
           
        }

        void SetBruchColorToTextField(TableRow view, TextBoxValidity textBoxValidity)
        {
            // Stored so SetReadOnly can repaint with the same validity later.
            this.TextBoxValidity = textBoxValidity;
            if (isFromSettingFragment)
               UpdateBrush(nativeBox, textBoxValidity);
            else
               UpdateBrush(view, textBoxValidity);
        }


        void UpdateBrush(View view,TextBoxValidity textBoxValidity)
        {
            // A null target, such as a box built without a table row, is left unpainted.
            if (view != null)
            {
                switch (textBoxValidity)
                {
                    // Mandatory and NonEditable each have an enabled and a disabled shade, chosen
                    // from the box's current Enabled state; Editable uses one resource either way.
                    case TextBoxValidity.Mandatory:
                        if (nativeBox.Enabled)
                            view.SetBackgroundResource(0x7f08024f);//g500_focused_border_right_corners
                        else
                            view.SetBackgroundResource(0x7f08024a);//g250_focused_border_right_corners
                        break;
                    case TextBoxValidity.Editable:
                        view.SetBackgroundResource(0x7f08024b);//g50_focused_border_right_corners
                        break;

                    case TextBoxValidity.NonEditable:
                        if (nativeBox.Enabled)
                            view.SetBackgroundResource(0x7f08024e);//g450_focused_border_right_corners
                        else
                            view.SetBackgroundResource(0x7f08008d);//g650_focused_border_right_corners;
                        break;
                }
            }
        }

        public void SetReadOnly(bool readOnly)
        {
            nativeBox.Enabled = !readOnly;

            // Must follow the Enabled change above, because UpdateBrush reads nativeBox.Enabled to
            // pick the shade.
            UpdateBrush(this.view, TextBoxValidity);
        }

        /// <summary>
        /// Only the box is hidden by default; the linear layout and table row follow only when
        /// shouldHideContainerLayout is true, and hiding uses Gone so no space is kept.
        /// </summary>
        public void SetVisible(bool isVisible, bool shouldHideContainerLayout = false)
        {
            var visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
            this.nativeBox.Visibility = visibility;

            if (shouldHideContainerLayout)
            {
                if (this.linearLayout != null)
                    this.linearLayout.Visibility = visibility;

                if (this.view != null)
                    this.view.Visibility = visibility;
            }

            // Raised on every call, even when visibility did not actually change.
            VisiblityChanged?.Invoke(isVisible);
        }

        public void SetInputType(NoteDeFraisPortable.Model.FieldTypeEnum fieldType)
        {
            //Number type
            if (fieldType == NoteDeFraisPortable.Model.FieldTypeEnum.Integer)
                nativeBox.InputType = InputTypes.ClassNumber;
            //Monetary type
            else if (fieldType == NoteDeFraisPortable.Model.FieldTypeEnum.Monetary)
            {
                // Only the raw input type changes here, offering a numeric keyboard that accepts a
                // decimal point; other field types leave the current input type as it is.
                nativeBox.SetRawInputType(Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal);
            }//Text
            else if (fieldType == NoteDeFraisPortable.Model.FieldTypeEnum.Text)
                nativeBox.InputType = InputTypes.ClassText;

            // Applied to every field type, including ones matched by none of the branches above.
            nativeBox.SetSingleLine();
        }

        /// <summary>
        /// Returns the construction-time flag, not the current Enabled state set by SetReadOnly.
        /// </summary>
        public bool GetReadOnly()
        {
            return isReadOnlyItem;
        }
        #endregion


    }
}
