/*
 * Shows the terms of use as HTML and, for a user who has not signed them yet, offers a checkbox
 * and an accept button. The constructor decides from the current user whether to hide those
 * controls, then loads the HTML and wires up the controls. Accepting sends a user update with
 * IsTOSSigned set to true. It then navigates to the delegate access page in delegated mode, or to
 * the main page otherwise, and shows a localized alert if anything fails.
 */
using System;
using System.Threading.Tasks;

using Bratera.Service.Common;
using Bratera.Service.Common.Model;
using Bratera.Service.Common.Model.Environment;

using NoteDeFraisPortable;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SerializationType = NoteDeFraisPortable.Helpers.SerializationType;

namespace XamlForms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TosPage : ContentPage
    {
        bool ShouldHideGcuApprovalFooter { get; }

        public TosPage()
        {
            ViewModel.Current.Device.AppCenterTrackEvent(GetType().Name);

            InitializeComponent();

            // The footer is hidden only when a user exists and has already signed, so a null user
            // still sees it. This must be set before SetElements, which reads it to set
            // visibility.
            ShouldHideGcuApprovalFooter =
                ViewModel.Current.User is { IsTOSSigned: true };
            SetGcuHtmlViewContent();
            SetElements();
        }

        async Task Button_Clicked()
        {
            // With the box unchecked, a tap on the button does nothing and shows no message.
            if(acceptingCheckBox.IsChecked)
            {
                var userService = new UpdateUserInput(ViewModel.Current.User)
                {
                    IsTOSSigned = true
                };
                try
                {
                    await ViewModel.Current.UpdateUser(userService);
                    if(ViewModel.Current.IsDelegatedMode())
                    {
                        ViewModel.NavigationService.NavigateTo(NavigationPageName.GoToAccessDelegatePage.ToString());
                    }
                    else
                    {
                        ViewModel.NavigationService.NavigateTo(NavigationPageName.Main.ToString());
                    }

                    // The checkbox is cleared only after the update and navigation succeed, so
                    // after a failure it stays ticked for a retry.
                    acceptingCheckBox.IsChecked = false;
                }
                catch(Exception)
                {
                    Acr.UserDialogs.UserDialogs.Instance.Alert(
                        ViewModel.Current.Localization.GetLocalizedString(LocalizationKeys.Exception.ClientUnknownError),
                        ViewModel.Current.Localization.GetLocalizedString(LocalizationKeys.Exception.SettingErrorServer),
                        ViewModel.Current.Localization.GetLocalizedString(LocalizationKeys.Splash.LoginErrorOk));
                }
            }
        }

        void SetGcuHtmlViewContent()
        {
            var cgu = new HtmlWebViewSource();

            // The language is upper-cased before lookup, so "fr" becomes "FR". A missing user or
            // language falls back to the English constant.
            var lang = ViewModel.Current?.User?.Language?.ToUpper();

            if(String.IsNullOrEmpty(lang))
            {
                lang = Constants.EnLanguage;
            }

            var defaultGcu = Constants.BrateraGcuByLanguage;

            var customEnvironmentString = ViewModel.Current.Device.GetSetting(SettingKeyNames.CustomEnvironment);

            // A stored custom environment string is read as JSON; when no setting exists, the
            // built-in terms are used.
            var customEnvironment = customEnvironmentString is { } ?
                SerializationHelpers.FromSerializedString<CompanyOrPartnerEnvironment>(customEnvironmentString, SerializationType.Json) :
                null;

            var privateGcus = customEnvironment?.LegalDocuments;

            // Custom legal documents take priority over the built-in set. In either set, a
            // language with no entry, such as "DE", falls back to the English entry.
            if(privateGcus is not null)
            {
                cgu.Html =
                    privateGcus.GeneralTermsOfUse.ContainsKey(lang) ?
                        privateGcus.GeneralTermsOfUse[lang] :
                        privateGcus.GeneralTermsOfUse[Constants.EnLanguage];
            }
            else
            {
                cgu.Html =
                    defaultGcu.ContainsKey(lang) ?
                        defaultGcu[lang] :
                        defaultGcu[Constants.EnLanguage];
            }

            cguSource.Source = cgu;
        }

        void SetElements()
        {
            acceptedLabel.Text = ViewModel.Current.Localization.GetLocalizedString(LocalizationKeys.Signup.Form.Cgu);
            btnAccept.Text = ViewModel.Current.Localization.GetLocalizedString(LocalizationKeys.Choice.Accept);

            // The accessibility help text on the checkbox is set only on iOS.
            if(Xamarin.Forms.Device.RuntimePlatform == "iOS")
            {
                AutomationProperties.SetHelpText(
                    acceptingCheckBox,
                    ViewModel.Current.Localization.GetLocalizedString(LocalizationKeys.Signup.Form.CguHelpText));
            }

            // The handler is attached here, and SetElements runs only from the constructor, so it
            // is subscribed once.
            btnAccept.Clicked += async (s, e) => { await Button_Clicked(); };
            acceptingCheckBox.IsChecked = false;

            SetElementsVisibility(!ShouldHideGcuApprovalFooter);
        }

        /// <summary>
        /// The label, button and checkbox are always shown or hidden together.
        /// </summary>
        void SetElementsVisibility(bool isVisible)
        {
            acceptedLabel.IsVisible = isVisible;
            btnAccept.IsVisible = isVisible;
            acceptingCheckBox.IsVisible = isVisible;
        }
    }
}
