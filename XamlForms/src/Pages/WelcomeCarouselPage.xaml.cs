using Xamarin.Forms.Xaml;
using NoteDeFraisPortable.Model;

namespace XamlForms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomeCarouselPage : CustomCarouselPage
    {
        /// <summary>
        /// Three pages with the sign-up page's texts on what the app does; the last one leads to the sign-up or
        /// the login.
        /// </summary>
        public WelcomeCarouselPage()
        {
            InitializeComponent();

            lblInfo1.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.infotext1");
            lblInfo2.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.infotext2");
            lblInfo3.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.infotext3");
            btnSignup.Text = ViewModel.Current.Localization.GetLocalizedString("signup.form.buttonContinue");
            btnLogin.Text = ViewModel.Current.Localization.GetLocalizedString("login.form.lblSignin");

            btnSignup.Clicked += (s, e) => ViewModel.NavigationService.NavigateTo("FormOneClickSignup1");
            btnLogin.Clicked += (s, e) => ViewModel.NavigationService.NavigateTo("Login");
        }
    }
}
