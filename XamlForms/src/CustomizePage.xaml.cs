/*
 * Shows a page of localized text about customization options and lets the user email support. The
 * constructor logs a tracking event, loads the XAML, fills the labels, and then adjusts the header
 * and contact button for each platform. On iOS the header collapses and the contact button is
 * hidden. On Android the header is colored and sized, and tapping it navigates back. The contact
 * handler looks up the support address for the user's language and passes it to the device email
 * call.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamlForms;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Model;

using Bratera.Service.Common;
using Plugin.Clipboard;
using Acr.UserDialogs;

namespace XamlForms
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomizePage : ContentPage
	{

		public CustomizePage()
		{
			ViewModel.Current.Device.AppCenterTrackEvent("CustomizePage", null);
			// Must run before Localization, because the named labels and button are only created
			// when the XAML loads.
			InitializeComponent();
			Localization();
			// Only the exact strings "iOS" and "Android" get their own branches; any other
			// platform just shows the contact button.
			if (Device.RuntimePlatform == "iOS")
			{
				this.header.HeightRequest = 0;
				this.btnContact.IsVisible = false;
			}
			else if (Device.RuntimePlatform == "Android")
			{
				this.header.BackgroundColor = Constants.PrimaryColor;
				this.header.HeightRequest = Constants.AndroidHeaderHeight;

				var tapRecognizer = new TapGestureRecognizer();
				// Each tap on the header calls GoBack, so the Android header acts as a back
				// control.
				tapRecognizer.Tapped += (s, e) =>
					ViewModel.NavigationService.GoBack();
				this.header.GestureRecognizers.Add(tapRecognizer);
				this.btnContact.IsVisible = true;
			}
			else
			{
				this.btnContact.IsVisible = true;
			}
		}

		private void Localization()
		{
			this.lblCustomize.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("main.menu.customize");

			this.lblIntroduction.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("customize.introduction");

			this.lblProjects.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("customize.projects.header");
			this.lblProjectsDesc.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("customize.projects.desc");

			this.lblRules.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("customize.rules.header");
			this.lblDescRules.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("customize.rules.desc");

			this.lblWeb.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("customize.web.header");
			this.lblDescWeb.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("customize.web.desc");

			this.btnContact.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("customize.button.contact");

		}

		void OnContactClicked(object sender, EventArgs args)
		{
			// The logged-in user is cast to ALoginResult, and that cast throws if the user is
			// another type; the user's Language picks which template set is returned.
			var addresses = NoteDeFraisPortable.Constants.GetEmailTemplateConstants(((ALoginResult)ViewModel.Current.User).Language);
			// The indexer throws KeyNotFoundException if the template has no
			// "Bratera.Support.Address" entry.
			var mailContact = addresses["Bratera.Support.Address"] as string;
			var userMail = ((ALoginResult)ViewModel.Current.User).Mail;
			// The recipient array holds only the support address, and the subject comes from the
			// "customize.mail.subject" localization key.
			ViewModel.Current.Device.SendEmail(new string[] { mailContact }, userMail, ViewModel.Current.Localization.GetLocalizedString("customize.mail.subject"), null, null, this);
		}
	}
}
