/*
 * Either shows one virtual card or lets the user request a new one, depending on whether an id was
 * given. The constructor sets the title and shows exactly one of the two layouts. OnAppearing
 * loads the card from the server each time the page shows and binds it to the details layout.
 * RequestVirtualCard checks the form, sends the request and goes back on success.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.WebContracts;
using NoteDeFraisPortable.WebService.Card;

namespace XamlForms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VirtualCardPage : ContentPage
    {
        readonly Guid? virtualCardId;
        /// <summary>
        /// Sent only with a new request, so it has no effect in details mode.
        /// </summary>
        readonly AddBudgetSourceEnum budgetSource;

        /// <summary>
        /// With an id, shows that card as the server has it; without, the form requesting a new card, sent with
        /// the place the request came from.
        /// </summary>
        public VirtualCardPage(Guid? virtualCardId, AddBudgetSourceEnum budgetSource)
        {
            InitializeComponent();
            this.virtualCardId = virtualCardId;
            this.budgetSource = budgetSource;

            var localization = ViewModel.Current.Localization;
            lblTitle.Text = localization.GetLocalizedString(virtualCardId.HasValue ? "virtualCard.details" : "dashboard.content.addVirtualCard");
            // The two layouts are exclusive and toggled by the same HasValue test as the title.
            detailsLayout.IsVisible = virtualCardId.HasValue;
            requestLayout.IsVisible = !virtualCardId.HasValue;
            entryName.Placeholder = localization.GetLocalizedString("virtualCard.name");
            entryAmount.Placeholder = localization.GetLocalizedString("virtualCard.amount");
            btnRequest.Text = localization.GetLocalizedString("dashboard.content.addVirtualCard");
            btnRequest.Clicked += async (s, e) => await RequestVirtualCard();

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => ViewModel.NavigationService.GoBack();
            returnBackButton.GestureRecognizers.Add(tapGestureRecognizer);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Nothing loads in request mode; the form starts empty.
            if (virtualCardId.HasValue)
            {
                using (UserDialogs.Instance.Loading(ViewModel.Current.Localization.GetLocalizedString("global.progress.loading")))
                {
                    var response = await ViewModel.Current.GetBudgetById(virtualCardId.Value);
                    // A null response or ResultItem leaves the details layout without a binding
                    // context.
                    detailsLayout.BindingContext = response?.ResultItem;
                }
            }
        }

        /// <summary>
        /// Sends the request in the user's currency; the card list shows it once the server accepted it.
        /// </summary>
        public async Task RequestVirtualCard()
        {
            // The name must be non-blank and the amount must parse through the view model's
            // TryParseDecimal. If either check fails, the same alert appears, with the amount
            // label as its message and the error title, and nothing is sent.
            if (string.IsNullOrWhiteSpace(entryName.Text) || !ViewModel.Current.TryParseDecimal(entryAmount.Text, out var amount))
            {
                UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("virtualCard.amount"), ViewModel.Current.Localization.GetLocalizedString("error"));
                return;
            }

            // The currency comes from the current user, not the form. The two nulls are
            // constructor arguments this page leaves unset, and budgetSource records where the
            // request came from.
            var response = await ViewModel.Current.RequestBudget(new BudgetAddOrUpdateInput(entryName.Text, editorDescription.Text, amount, null, ViewModel.Current.User.Currency, null, budgetSource));
            // Only an explicit IsSuccess of true goes back. A null or failed response shows the
            // alert, with the server's UserMessage when there is one and a generic service error
            // otherwise.
            if (response?.IsSuccess == true)
                ViewModel.NavigationService.GoBack();
            else
                UserDialogs.Instance.Alert(response?.UserMessage ?? ViewModel.Current.Localization.GetLocalizedString("exception.client.serviceError"), ViewModel.Current.Localization.GetLocalizedString("error"));
        }
    }
}
