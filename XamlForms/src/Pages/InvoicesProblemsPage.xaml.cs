/*
 * Page showing the invoices an operation on several invoices ignored, under the duplication title,
 * with a back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NoteDeFraisPortable.Model;

namespace XamlForms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoicesProblemsPage : ContentPage
    {
        /// <summary>
        /// Lists the expenses the operation left aside (IgnoredElements).
        /// </summary>
        public InvoicesProblemsPage(ElementsMultiOperationsResult<ModifiedInvoice> modifiedInvoicesInformation)
        {
            InitializeComponent();

            lblTitle.Text = ViewModel.Current.Localization.GetLocalizedString("invoice.multipleDuplicate.title");
            // A null result leaves ItemsSource null, an empty list, instead of throwing.
            listOfInvoices.ItemsSource = modifiedInvoicesInformation?.IgnoredElements;

            var tapGestureRecognizer = new TapGestureRecognizer();
            // Tapping the back button leaves this page through the navigation service.
            tapGestureRecognizer.Tapped += (s, e) => ViewModel.NavigationService.GoBack();
            returnBackButton.GestureRecognizers.Add(tapGestureRecognizer);
        }
    }
}
