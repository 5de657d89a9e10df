/*
 * Turns an EditText into a date field whose value is held only as its text, in the localized short
 * date format. Tapping or focusing the box opens a date picker dialog seeded from that text, or
 * from a default date when the text does not parse. Choosing a date writes the formatted text back
 * and raises DateChanged. The Date property parses and writes the same text, and the optional
 * minimum date limits the dialog.
 */
using Android.Widget;
using System;
using com.quadevo;
using Android.Views;
using Android.App;
using Bratera.Mobile;
using Java.Util;
using Bratera.Helpers;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using ThemableViews;

namespace com.quadeVo
{
    partial class AndroidDatePicker : AndroidView, IDatePicker
    {
        public event ITextBoxTextChanged DateChanged;

        public AndroidDatePicker(EditText nativeEditext, Activity context, Calendar minDate = null) : base(nativeEditext, context)
        {
            editextForDatePicker = nativeEditext;
            // The soft keyboard stays closed on focus; the date is entered only through the
            // dialog.
            editextForDatePicker.ShowSoftInputOnFocus = false;
            SetBackgroundTransparent();
            this.context = context ;
            this.minDate = minDate;
            editextForDatePicker.Click += (sender, e) =>
            {
                OnCreateDialog(0).ShowSafe(context);
            };
            editextForDatePicker.FocusChange += (sender, e) =>
            {
                if (editextForDatePicker.HasFocus)
                    OnCreateDialog(0).ShowSafe(context);
            };


        }
        protected Dialog OnCreateDialog(int id)
        {
            if (id == 0)
            {
                // Text that fails to parse, including an empty box, falls back to the default
                // date.
                var selectedDate = editextForDatePicker.Text.TryFromLocalizedShortDateString() ?? MobileHelper.GetDefaultDate(false);


                // Android's date picker counts months from 0, so 15 March is passed as year, 2,
                // 15.
                var picker = context.CreateDatePickerDialog(OnDateSet,
                        selectedDate.Year, selectedDate.Month - 1, selectedDate.Day);
                if (minDate != null)
                    picker.DatePicker.MinDate = minDate.TimeInMillis;

                // The focus change fired by this clear sees HasFocus false and opens nothing, and
                // the next focus gain reopens the dialog.
                editextForDatePicker.ClearFocus();
                return picker;
            }
            return null;
        }

        #region IBox

        public void SetReadOnly(bool readOnly)
        {
            editextForDatePicker.Enabled = !readOnly;
        }

        public void SetVisible(bool isVisible)
        {
            this.editextForDatePicker.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        #endregion

        #region IDatePicker

        public DateTime? Date
        {
            get
            {
                return editextForDatePicker.Text.TryFromLocalizedShortDateString();
            }

            set
            {
                // A null assignment leaves the current text unchanged and does not raise
                // DateChanged.
                if (value != null)
                    editextForDatePicker.Text = value.Value.Date.ToLocalizedShortDateString();
            }
        }

        public string Hint
        {
            get
            {
                return editextForDatePicker.Hint;
            }
            set
            {
                editextForDatePicker.Hint = value;
            }
        }

        void OnDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            // Time of day is dropped and the kind set to Unspecified before formatting.
            var newDate = DateTime.SpecifyKind(e.Date.Date, DateTimeKind.Unspecified);
            editextForDatePicker.Text = newDate.ToLocalizedShortDateString();
            // DateChanged is raised only from the dialog, never from the Date setter.
            if (DateChanged != null)
                DateChanged();
        }

        #endregion
    }
}
