/*
 * When the native button is created, styles it through the base WelcomButtonRenders.SetButtonStyle
 * with the company theme's primary colour.
 */
using Android.Content;
using com.quadevo.bratera.MyRender;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using AndroidX.Core.Widget;

namespace com.quadevo
{
    internal class SignUpWelcomeButtonRendrer : WelcomButtonRenders
	{

		public SignUpWelcomeButtonRendrer(Context context) : base(context)
		{

		}
		
		protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);

			if (Control != null)
			{
				var Button = Control;
				// Reads the theme from ViewModel.Current, so the theme must be loaded before this
				// renderer runs. An invalid colour string makes ParseColor throw.
				var primaryColor = Android.Graphics.Color.ParseColor(ViewModel.Current.CompanyThemeHandler.CompanyTheme.PrimaryColor);
				SetButtonStyle(Button, primaryColor);
			} 

		}


	}
}
