/*
 * When the native button is created, styles it through the base WelcomButtonRenders.SetButtonStyle
 * with the company theme's primary colour.
 */
using Android.Content;
using com.quadevo.bratera.MyRender;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;

namespace com.quadevo
{
    internal class LoginWelcomeButtonRenderer : WelcomButtonRenders
	{
		public LoginWelcomeButtonRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);

			if (Control != null)
			{
				var Button = Control;
				// Needs ViewModel.Current and its theme to be loaded. ParseColor throws if
				// PrimaryColor is not a valid colour string.
				var primaryColor = Android.Graphics.Color.ParseColor(ViewModel.Current.CompanyThemeHandler.CompanyTheme.PrimaryColor);
				SetButtonStyle(Button, primaryColor);
			} 
			
		
		}



	}
}
