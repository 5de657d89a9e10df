/*
 * Page listing the broken rules held by the view model, with a back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NoteDeFraisPortable.Model;

namespace XamlForms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RulesListPage : ContentPage
    {
        /// <summary>
        /// Lists the rules found for the expense being edited (ViewModel.CurrentInvoiceAffectedRules).
        /// </summary>
        public RulesListPage()
        {
            InitializeComponent();

            lblTitle.Text = ViewModel.Current.Localization.GetLocalizedString("rule.multiple.broken");
            // Read once at construction. If the view model later swaps in another collection, the
            // page keeps showing the old one; changes inside the same collection show only if it
            // raises change notifications.
            listOfRules.ItemsSource = ViewModel.Current.CurrentInvoiceAffectedRules;

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => ViewModel.NavigationService.GoBack();
            returnBackButton.GestureRecognizers.Add(tapGestureRecognizer);
        }
    }
}
