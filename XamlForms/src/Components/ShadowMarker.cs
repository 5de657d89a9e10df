/*
 * A content view that only loads its XAML layout, with build-time XAML compilation skipped.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms.Components
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class ShadowMarker : ContentView
    {
        public ShadowMarker()
        {
            InitializeComponent();
        }
    }
}
