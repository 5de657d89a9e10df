/*
 * Tints the picture of an image control with the company's primary colour and keeps it tinted.
 * Attaching registers the effect with the theme handler, which calls ApplyTheme on theme changes.
 * A new image source triggers the same call, and detaching unregisters the effect.
 */
using System.Linq;

using AndroidX.Core.Graphics;

using Android.Content;

using Android.Graphics;

using Android.Widget;

using Xamarin.Forms.Platform.Android;

using Bratera.Service.Common;

using NoteDeFraisPortable.Model;

using NoteDeFraisPortable.Mobile.Utils;

using Image = Xamarin.Forms.Image;

using ComponentModel = System.ComponentModel;

namespace XamlForms.Utils.CustomComponents
{
	public class ThemableEffect : PlatformEffect, IThemableView
	{
		public void ApplyTheme(CompanyTheme companyTheme)
		{
			if (companyTheme == null) return;

			// Skips tinting once the element no longer carries a ThemableEffect among its effects.
			if (Element.Effects.FirstOrDefault(e => e is ThemableEffect) is not ThemableEffect)
			{
				return;
			}

            // SrcIn keeps the image's alpha and replaces its colours, so the visible shape is
            // filled with the primary colour.
            var colorDrawable = BlendModeColorFilterCompat.CreateBlendModeColorFilterCompat(Color.ParseColor(companyTheme.PrimaryColor), BlendModeCompat.SrcIn);

            if (Control as ImageView is ImageView imageView)
				imageView.SetColorFilter(colorDrawable);

			else if (Control as ImageButton is ImageButton imageButton) imageButton.SetColorFilter(colorDrawable);
		}

		protected override void OnElementPropertyChanged(ComponentModel.PropertyChangedEventArgs args)
		{
			base.OnElementPropertyChanged(args);

			if (args.PropertyName == Image.SourceProperty.PropertyName)
			{
				ApplyTheme(ViewModel.Current.CompanyThemeHandler?.CompanyTheme);
			}
		}

		protected override void OnAttached()
		{
			ViewModel.Current.CompanyThemeHandler.ObserveThemeChanges(this);
		}

		protected override void OnDetached()
		{
			ViewModel.Current.CompanyThemeHandler.IgnoreThemeChanges(this);
		}
	}
}
