/*
 * A date picker renderer that removes the native control's background and sets margins and padding
 * to zero, both on the control and on the renderer itself.
 */
using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace XamlForms
{
    public class BorderlessDatePickerRenderer : DatePickerRenderer
    {
        public BorderlessDatePickerRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Empty: calling it does nothing at run time.
        /// </summary>
        public static void Init()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);

            // Runs only when no previous element is attached, so the layout changes are made once
            // per renderer.
            if (e.OldElement == null)
            {
                Control.Background = null;
                // The copy keeps the control's size settings while the margins are zeroed, and the
                // same instance goes to both renderer and control.
                var lp = new ViewGroup.MarginLayoutParams(Control.LayoutParameters);
                lp.SetMargins(0, 0, 0, 0);
                LayoutParameters = lp;
                Control.LayoutParameters = lp;
                Control.SetPadding(0, 0, 0, 0);
                SetPadding(0, 0, 0, 0);
            }
        }
    }
}
