/*
 * Styles the picker's native EditText with black text, light gray hint, no visible background
 * tint, and a font loaded from the app assets.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;


namespace com.quadevo
{
	internal class MyPickerRender : Xamarin.Forms.Platform.Android.PickerRenderer
	{
		public MyPickerRender(Context context) : base(context)
		{

		}

		protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Picker> e)
		{
			base.OnElementChanged(e);

			Android.Widget.EditText mpicker = Control;

			mpicker.SetTextColor(Android.Graphics.Color.Black);
			mpicker.SetHintTextColor(Android.Graphics.Color.LightGray);

			// A transparent tint list hides the EditText's default underline background.
			mpicker.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Transparent);
			// The typeface is loaded from assets each time the element changes; the file must
			// exist under that exact name.
			Control.Typeface = Android.Graphics.Typeface.CreateFromAsset(Context.Assets, "Font_SofiaPro_Regular.ttf");

		}
	}
}
