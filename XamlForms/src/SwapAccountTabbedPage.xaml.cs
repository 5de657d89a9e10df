/*
 * Builds a tabbed page with two tabs, a companies selector and a delegated-access selector, each
 * created with false and titled from a localized string.
 */
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwapAccountTabbedPage : MyTabbedPage
    {
        public SwapAccountTabbedPage()
        {
            // Loads the XAML first, so any children it declares come before the two tabs added
            // below.
            InitializeComponent();

            // Companies list
            Children.Add(new CompaniesSelectorPage(false)
            {
                Title = ViewModel.Current.Localization.GetLocalizedString("list.user.companies")
            });

            // Delegated access list
            Children.Add(new DelegatedAccessSelectorPage(false)
            {
                Title = ViewModel.Current.Localization.GetLocalizedString("list.user.delegatedAccess")
            });
        }
    }
}
