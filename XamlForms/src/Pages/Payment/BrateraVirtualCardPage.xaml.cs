/*
 * Shows a virtual card page bound to a shared card view model, and marks the card as loaded on
 * both the page and that view model after a web view navigation completes.
 */
using XamlForms.ViewModels;
using Xamarin.Forms;
using XamlForms.Views;
using Xamarin.Forms.Xaml;

namespace XamlForms.Pages.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrateraVirtualCardPage : ContentPage
    {
        public bool? VirtualCardLoaded { get; set; }
        private BrateraCardsViewModel brateraCardsViewModel { get; set; }
        public BrateraVirtualCardPage(BrateraCardsViewModel brateraCardsViewModel)
        {
            BindingContext = brateraCardsViewModel;
            // Kept in a field so the navigation handler updates the same view model the page is
            // bound to.
            this.brateraCardsViewModel = brateraCardsViewModel;
            if (VirtualCardLoaded != null)
            {
                this.brateraCardsViewModel.VirtualCardLoaded = (bool)VirtualCardLoaded;
            }
            InitializeComponent();
        }

        /// <summary>
        /// Sets the flag on any completed navigation, because the navigation result in e is never
        /// checked.
        /// </summary>
        private void VirtualCardWebViewLoaded(object sender, WebNavigatedEventArgs e)
        {
            VirtualCardLoaded = true;
            if (brateraCardsViewModel != null)
            {
                brateraCardsViewModel.VirtualCardLoaded = true;
            }
        }


    }
}
