/*
 * Shows a date picker as a read-only text field that opens a DatePickerDialog on click or on
 * focus. The dialog is rebuilt on each opening and seeded with the element's date and MinimumDate.
 * Done writes the chosen date back, restores the original format and asks the element to assign
 * the value, while Cancel clears the date. The text shows the date in the element's current Format
 * and follows changes to Date and Format.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text.Method;
using Android.Widget;
using System;
using ThemableViews;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XamlForms.Utils.CustomComponents;
using Color = Android.Graphics.Color;
using ALoginResult = Bratera.Service.Common.ALoginResult;
using NoteDeFraisPortable.Model;

namespace com.quadevo.bratera.Renderers
{
    public class CustomizedDatePickerRenderer : ViewRenderer<CustomizedDatePicker, EditText>
    {
        public CustomizedDatePickerRenderer(Context context) : base(context)
        {
        }
        public DatePickerDialog Dialog { get; set; }
        protected override void OnElementChanged(ElementChangedEventArgs<CustomizedDatePicker> e)
        {
            base.OnElementChanged(e);
            SetNativeControl(new EditText(Context));

            if (Control == null || e.NewElement == null)
            {
                return;
            }

            Control.Click += OnPickerClick;
            Control.Text = Element.Date.ToString(Element.Format);
            // Without a key listener the keyboard cannot edit the text, so the date changes only
            // through the dialog.
            Control.KeyListener = null;
            Control.Background = null;
            Control.SetBackgroundColor(Color.Transparent);
            // Focus also opens the dialog, so moving focus here by keyboard or from code shows it,
            // just as a click does.
            Control.FocusChange += OnPickerFocusChange;
            Control.Enabled = Element.IsEnabled;
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Xamarin.Forms.DatePicker.DateProperty.PropertyName || e.PropertyName == Xamarin.Forms.DatePicker.FormatProperty.PropertyName)
            {
                SetDate(Element.Date);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Handlers are removed, and any open dialog is hidden and disposed, before the base
            // renderer is disposed.
            if (Control != null)
            {
                Control.Click -= OnPickerClick;
                Control.FocusChange -= OnPickerFocusChange;
                if (Dialog != null)
                {
                    Dialog.Hide();
                    Dialog.Dispose();
                    Dialog = null;
                }
            }
            base.Dispose(disposing);
        }

        private void OnPickerFocusChange(object sender, FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                ShowDatePicker();
            }
        }

        private void OnPickerClick(object sender, EventArgs e)
        {
            ShowDatePicker();
        }

        private void SetDate(DateTime date)
        {
            Control.Text = date.ToString(Element.Format);
            Element.Date = date;
        }

        private void ShowDatePicker()
        {
            // Android months run from 0 to 11, so a March date opens the dialog at month 2.
            CreateDatePickerDialog(Element.Date.Year, Element.Date.Month - 1, Element.Date.Day);
            var culture = ((ALoginResult)ViewModel.Current.User)?.GetCulture();
            // MinimumDate is formatted and parsed back using the original format and the user's
            // culture, or the current culture when there is none. Anything the format omits, such
            // as the time of day, is lost. The result is taken in the local offset and converted
            // to Unix milliseconds.
            Dialog.DatePicker.MinDate = DateTimeOffset.ParseExact(Element.MinimumDate.ToString(Element._originalFormat, culture?.DateTimeFormat), Element._originalFormat, culture?.DateTimeFormat).ToUnixTimeMilliseconds();
            Dialog.Show();
        }

        private void CreateDatePickerDialog(int year, int month, int day)
        {
            var view = Element;

            Dialog = Context.CreateDatePickerDialog((o, e) =>
            {
                // When a date is set, it goes to the element, the element and the control lose
                // focus, and the dialog reference is cleared.
                view.Date = e.Date;
                ((IElementController)view).SetValueFromRenderer(VisualElement.IsFocusedProperty, false);
                Control.ClearFocus();
                Dialog = null;
            }, year, month, day);
            Dialog.SetButton(ViewModel.Current.Localization.GetLocalizedString("datePicker.done"), (sender, e) =>
            {
                // Done reads the picker's current date directly from the dialog.
                SetDate(Dialog.DatePicker.DateTime);
                Element.Format = Element._originalFormat;
                Element.AssignValue();
            });
            Dialog.SetButton2(ViewModel.Current.Localization.GetLocalizedString("datePicker.cancel"), (sender, e) =>
            {
                Element.CleanDate();
                // After the date is cleared, the field shows the Format pattern itself as its
                // text.
                Control.Text = Element.Format;
            });
        }
    }
}
