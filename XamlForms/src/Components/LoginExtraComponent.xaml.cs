/*
 * An absolute layout that loads its XAML layout and sends one App Center analytics event, with no
 * event properties, each time an instance is created.
 */
using Bratera.Service.Common.Model;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms.Components
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class LoginExtraComponent : AbsoluteLayout
    {
        public LoginExtraComponent()
        {
            InitializeComponent();
            ViewModel.Current.Device.AppCenterTrackEvent("LoginExtraComponent", null);

        }
    }
}
