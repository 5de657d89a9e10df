/*
 * Builds the page with a view model resolved from a shared container as its binding context.
 */
using Autofac;
using Bratera.Service.Common.Abstractions;
using XamlForms.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamlForms.Utils.CustomComponents;

namespace XamlForms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissionsOrderListPage : ContentPage
    {
        public MissionsOrderListPage()
        {
            // The binding context is assigned before InitializeComponent loads the XAML, so
            // bindings declared there start out against this view model.
            BindingContext = ViewModelContainer.Resolve<MissionsOrderListViewModel>();
            InitializeComponent();
        }

    }
}
