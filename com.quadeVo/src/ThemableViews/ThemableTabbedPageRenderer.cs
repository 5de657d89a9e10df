/*
 * Paints the tab strip of the hosting activity's action bar in the company's primary colour
 * whenever a property of the tabbed page changes. The theme is read from the shared view model.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;
using System.ComponentModel;
using Color = Android.Graphics.Color;
using NoteDeFraisPortable.Model;

namespace ThemableViews
{
	public class ThemableTabbedPageRenderer : TabbedRenderer
	{
		public ThemableTabbedPageRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            base.OnElementPropertyChanged(sender, e);

            // Only an Activity owns an action bar, so any other context makes the method return
            // without painting.
            var activity = Context as Activity;
			if (Element == null || activity == null)
			{
				return;
			}

			// Repaints after every property change once a company theme is loaded.
			var theme = ViewModel.Current.CompanyThemeHandler.CompanyTheme;
			if (theme == null)
			{
				return;
			}
			activity.ActionBar?.SetStackedBackgroundDrawable(new ColorDrawable(Color.ParseColor(theme.PrimaryColor)));
		}
	}
}
