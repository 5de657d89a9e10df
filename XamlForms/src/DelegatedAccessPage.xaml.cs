/*
 * Xamarin.Forms page that reports a tracking event when it is built, loads its XAML layout, then
 * shows a localized text in its label.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]   
	public partial class DelegatedAccessPage : ContentPage
	{
        public DelegatedAccessPage()
        {
            NoteDeFraisPortable.Model.ViewModel.Current.Device.AppCenterTrackEvent("DelegatedAccessPage");
            InitializeComponent();
            
            // This must follow InitializeComponent, which creates the lbl_delegated_access field
            // from XAML; before that call the field is null.
            lbl_delegated_access.Text = NoteDeFraisPortable.Model.ViewModel.Current.Localization.GetLocalizedString("delegated.manager.delegatedmode");
        }
	}
}
