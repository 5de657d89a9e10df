/*
 * Code-behind for a page bound to a supplied BrateraCardsViewModel, with a replaceable
 * confirmation prompt for suspending the physical card.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamlForms.ViewModels;

namespace XamlForms.Pages.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrateraPhysicalCardPage : ContentPage
    {
        /// <summary>
        /// The default shows a localized yes/no dialog with no title and yields true when the user
        /// confirms; the public setter lets callers supply another prompt.
        /// </summary>
        public Func<Task<bool>> ConfirmSuspendPhysicalCard { get; set; } = async () =>
            await UserDialogs.Instance.ConfirmAsync(ViewModel.Current.Localization.GetLocalizedString("brateraCard.dialog.confirmSuspend"), null, ViewModel.Current.Localization.GetLocalizedString("choice.yes"), ViewModel.Current.Localization.GetLocalizedString("choice.no"));

        public BrateraPhysicalCardPage(BrateraCardsViewModel brateraCardsViewModel)
        {
            // The view model is assigned before the XAML is loaded.
            BindingContext = brateraCardsViewModel;
            
            InitializeComponent();
        }
    }
}
