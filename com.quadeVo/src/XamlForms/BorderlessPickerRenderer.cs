#region

using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

#endregion

namespace XamlForms
{
    /// <summary>
    /// A picker renderer that removes the native control's background and clears margins and
    /// padding, so the picker draws with no underline and no spacing.
    /// </summary>
    public class BorderlessPickerRenderer : PickerRenderer
    {
        public BorderlessPickerRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Empty: calling it does nothing at run time.
        /// </summary>
        public static void Init()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            // A null previous element means the renderer is attaching for the first time, so the
            // reset is made only once.
            if (e.OldElement == null)
            {
                Control.Background = null;
                // Built from the control's current parameters so its width and height stay the
                // same; only the margins are zeroed.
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
