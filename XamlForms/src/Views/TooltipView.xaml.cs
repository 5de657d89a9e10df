/*
 * Code-behind for a content view whose layout comes from XAML compiled at build time.
 */
using XamlForms.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TooltipView : ContentView
    {
        public TooltipView()
        {
            // Builds the XAML-declared elements; named fields stay null until this runs.
            InitializeComponent();
        }
    }
}
