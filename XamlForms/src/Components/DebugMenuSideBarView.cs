/*
 * A content view implementing ISideBarView that loads its XAML layout and sends one App Center
 * analytics event, with no properties, each time an instance is created.
 */
using Acr.UserDialogs;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms.Components
{
    [XamlCompilation(XamlCompilationOptions.Skip)]

    public partial class DebugMenuSideBarView : ContentView, ISideBarView
    {
        public DebugMenuSideBarView()
        {
            InitializeComponent();
            ViewModel.Current.Device.AppCenterTrackEvent("DebugMenuSideBarView", null);

        }
    }
}
