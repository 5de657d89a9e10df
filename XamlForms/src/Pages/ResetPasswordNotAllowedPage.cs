/*
 * Shows localized password-reset messages and a button that returns to login. The constructor
 * stores a flag that chooses between the "not allowed" text keys and the ordinary reset and login
 * keys, then fills the labels and button from those keys.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NoteDeFraisPortable.Model;

namespace XamlForms.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ResetPasswordNotAllowedPage : ContentPage
	{
		bool isNotAllowed;

		public ResetPasswordNotAllowedPage(bool isNotAllowedParam)
		{
			ViewModel.Current.Device.AppCenterTrackEvent("ResetPasswordNotAllowedPage");
			InitializeComponent();

			// Must be set before the key getters below run, since each one reads it; when false,
			// they return the ordinary reset and login keys.
			this.isNotAllowed = isNotAllowedParam;
			this.lblUserMessage.Text = ViewModel.Current.Localization
										.GetLocalizedString(GetUserMessageKey());

			this.lblSuggestionMessage.Text = ViewModel.Current.Localization
											 .GetLocalizedString(GetSuggestionMessageKey());

			this.btnBackToLogin.Text = ViewModel.Current.Localization
											 .GetLocalizedString(GetBackToLoginKey());

			this.btnBackToLogin.Clicked += (s, e) =>
			{
			                  OnBackToLoginBtnClicked();
			              };
		}


		private void OnBackToLoginBtnClicked()
		{
			// Navigates by passing the name "Login" as a string key.
			ViewModel.NavigationService.NavigateTo(nameof(Login));
		}

		private string GetUserMessageKey()
		{
			return isNotAllowed ? "resetPasswordNotAllowed.form.message1" :
			                      "resetPassword.form.message1";
		}

		private string GetSuggestionMessageKey()
		{
			return isNotAllowed ? "resetPasswordNotAllowed.form.message2" :
								 "resetPassword.form.message2";
		}

		private string GetBackToLoginKey()
		{
			return isNotAllowed ? "resetPasswordNotAllowed.form.buttonBackToLogin" :
								 "login.form.buttonConnect";
		}
	}
}
