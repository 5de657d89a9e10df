/*
 * Builds the physical card activation page around a supplied view model and, on iOS only, tints
 * the extended status bar with the company theme's primary color.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamlForms.ViewModels;

namespace XamlForms.Pages.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivateBrateraPhysicalCardPage : ContentPage
    {
        public ActivateBrateraPhysicalCardPage(ActivateBrateraPhysicalCardViewModel viewModel)
        {
            // Assigned before the XAML loads, so bindings created in InitializeComponent resolve
            // against the view model from the start.
            BindingContext = viewModel;
            InitializeComponent();

            if (Device.RuntimePlatform == "iOS")
            {
                Effects.Add(new ExtendedStatusBarEffect());
                // The theme's PrimaryColor is a hex string, converted by Color.FromHex.
                ExtendedStatusBarEffect.SetColor(this, Color.FromHex(NoteDeFraisPortable.Model.ViewModel.Current.CompanyThemeHandler.CompanyTheme.PrimaryColor));
            }
        }
    }
}
