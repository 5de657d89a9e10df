/*
 * Renders a MyCheckBox element on Android as a horizontal group of three radio buttons (yes,
 * undefined, no) and writes the selection back into the element's nullable IsChecked. When a new
 * element arrives, the renderer builds the widgets, sets localized labels, shows the undefined
 * option only when the tri-state flag is active and selects the button matching the current value.
 * It then hands the group over as the native control.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Widget;
using Android.Views;
using Android.Runtime;
using XamlForms;
using NoteDeFraisPortable.Model;

namespace com.quadevo.bratera
{
    public class MyCheckBoxRenderer : ViewRenderer
    {
        private Android.Widget.RadioGroup radioGroupBillable;
        private Android.Widget.RadioButton billableYes, billableNo, billableUndefined;

        public MyCheckBoxRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(
          ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            // Setup is skipped when an old element is being replaced or no element is attached, so
            // the group is built only for a fresh element.
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            var checkbox = e.NewElement as MyCheckBox;

            // Init must run first, because Translate and the visibility line below use the buttons
            // it creates.
            Init();
            Translate();
            billableUndefined.Visibility = ViewModel.Current.IsTriStateBillableFlagActive() ? ViewStates.Visible : ViewStates.Gone;
            // The handler is attached before Check runs, so the initial selection also fires it
            // and writes the matching value back to IsChecked.
            radioGroupBillable.CheckedChange += delegate (object sender, RadioGroup.CheckedChangeEventArgs events)
            {
                checkbox.IsChecked = GetRadioGroupBillableValue();
            };


            // Null selects undefined, true selects yes and false selects no; null still selects
            // the undefined button even when it is hidden.
            radioGroupBillable.Check(checkbox.IsChecked == null ? billableUndefined.Id : (bool)checkbox.IsChecked ? billableYes.Id : billableNo.Id);

            // All three buttons take the element's enabled state as it is at this point.
            billableYes.Enabled = checkbox.IsEnabled;
            billableNo.Enabled = checkbox.IsEnabled;
            billableUndefined.Enabled = checkbox.IsEnabled;
            SetNativeControl(radioGroupBillable);

            base.OnElementChanged(e);
        }

        public void Init()
        {
            this.radioGroupBillable = new Android.Widget.RadioGroup(Context);
            this.radioGroupBillable.Orientation = Android.Widget.Orientation.Horizontal;

            this.billableYes = new Android.Widget.RadioButton(Context);
            this.billableNo = new Android.Widget.RadioButton(Context);
            this.billableUndefined = new Android.Widget.RadioButton(Context);

            // The add order gives the left-to-right order yes, undefined, no.
            this.radioGroupBillable.AddView(this.billableYes);
            this.radioGroupBillable.AddView(this.billableUndefined);
            this.radioGroupBillable.AddView(this.billableNo);
        }

        public void Translate()
        {
            this.billableUndefined.Text = ViewModel.Current.Localization.GetLocalizedString("choice.undefined");
            this.billableNo.Text = ViewModel.Current.Localization.GetLocalizedString("choice.no");
            this.billableYes.Text = ViewModel.Current.Localization.GetLocalizedString("choice.yes");
        }

        /// <summary>
        /// Any id other than the yes or no button gives null, including the undefined button and -1
        /// when nothing is checked.
        /// </summary>
        public bool? GetRadioGroupBillableValue()
        {
            int id = this.radioGroupBillable.CheckedRadioButtonId;
            if (id == this.billableYes.Id)
            {
                return true;
            }
            else if (id == this.billableNo.Id)
            {
                return false;
            }
            return null;
        }
    }
}
