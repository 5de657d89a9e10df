/*
 * Styles every native button it renders: text as typed rather than upper case, the M button text
 * size, the app font, and the company primary colour as background.
 */
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;

namespace com.quadevo
{
    internal class MyButtonRenderer : Xamarin.Forms.Platform.Android.ButtonRenderer
	{
		public MyButtonRenderer(Context context)
			: base(context)
		{
		}


		protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);

			if (Control != null)
			{
				var button = Control;
				button.SetAllCaps(false);
				// GetDimension returns pixels, and dividing by density turns that into a dp value
				// that is then applied as sp. Example: 24 px at density 2 gives 12 sp.
				button.SetTextSize(Android.Util.ComplexUnitType.Sp, this.Resources.GetDimension(Resource.Dimension.button_text_size_M) / this.Resources.DisplayMetrics.Density);
				button.SetTypeface(com.quadeVo.ViewExtensions.GetFont(this.Context), Android.Graphics.TypefaceStyle.Normal);
				button.SetBackgroundColor(Android.Graphics.Color.ParseColor(NoteDeFraisPortable.Model.ViewModel.Current.CompanyThemeHandler.CompanyTheme.PrimaryColor));
			}
		}

	}
}
