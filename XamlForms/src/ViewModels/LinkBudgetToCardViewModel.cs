/*
 * Drives the link-to-card control for one budget. It decides whether the budget is the one
 * attached to the current card's payment configs, and lets a non-manager user link an approved
 * budget. The command fetches the card if it is missing, sends the link request and alerts with
 * the server message on failure. After success it refreshes through the supplied callback or by
 * re-fetching the card, then recomputes visibility.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.WebService.Card;
using Xamarin.CommunityToolkit.ObjectModel;
using XamlForms.Models;

namespace XamlForms.ViewModels
{
    public class LinkBudgetToCardViewModel : BindableModel
    {
        private readonly IViewModel _viewModel;
        private readonly VirtualCardUIModel _budget;
        private readonly bool _isManagerContext;
        private readonly Func<Task>? _refreshBudgetList;

        private bool _isLinkedToCard;
        private bool _showCardLinkIcon;
        private bool _showLinkedToCardButton;

        public string LinkToCardButtonLabel { get; }
        public bool IsLinkedToCard
        {
            get => _isLinkedToCard;
            private set { _isLinkedToCard = value; RaisePropertyChanged(); }
        }
        public bool ShowCardLinkIcon
        {
            get => _showCardLinkIcon;
            private set { _showCardLinkIcon = value; RaisePropertyChanged(); }
        }
        public bool ShowLinkedToCardButton
        {
            get => _showLinkedToCardButton;
            private set { _showLinkedToCardButton = value; RaisePropertyChanged(); }
        }

        public IAsyncCommand LinkToCardCommand { get; }

        public LinkBudgetToCardViewModel(IViewModel viewModel, VirtualCardUIModel budget, bool isManagerContext, Func<Task>? refreshBudgetList = null)
        {
            // A null view model falls back to `ViewModel.Current`.
            _viewModel = viewModel ?? ViewModel.Current;
            _budget = budget;
            _isManagerContext = isManagerContext;
            _refreshBudgetList = refreshBudgetList;

            LinkToCardButtonLabel = _viewModel.Localization.GetLocalizedString("budget.linkToCard");

            LinkToCardCommand = new AsyncCommand(OnLinkToCardCommand);
            SetIconAndButtonVisibility(_isManagerContext);
        }
        private async Task OnLinkToCardCommand()
        {
            if (_viewModel.BrateraCard == null)
            {
                Logger.Trace($"Trying to link budget to card, card is null so we're getting it again");
                await _viewModel.SetBrateraCardIfNeeded();
            }
            var request = new BudgetCardLink
            {
                BudgetId = _budget.Id,
                PaymentConfigsId = _viewModel.BrateraCard?.PaymentConfigsId ?? Guid.Empty
            };

            var result = await _viewModel.LinkBudgetToCard(request);

            // A null result and an unsuccessful one both show the alert and stop before any
            // refresh.
            if (result?.IsSuccess != true)
            {
                await UserDialogs.Instance.AlertAsync(result?.UserMessage);
                return;
            }

            if (_refreshBudgetList != null)
            {
                await _refreshBudgetList();
            }
            else
            {
                // Without a callback, re-fetching the card updates its `PaymentConfigs.BudgetId`,
                // which the visibility check below reads.
                await _viewModel.SetBrateraCardIfNeeded();
            }
            SetIconAndButtonVisibility(_isManagerContext);
        }
        private void SetIconAndButtonVisibility(bool isManagerContext)
        {
            // Linked means the card config's `BudgetId` equals this budget's `Id` and the budget
            // is Approved. In manager context both icon and button stay hidden. Otherwise an
            // approved budget shows either the icon (linked) or the button (not linked).
            IsLinkedToCard = _viewModel.BrateraCard?.PaymentConfigs?.BudgetId == _budget?.Id && _budget?.State == CardState.Approved;
            ShowCardLinkIcon = !isManagerContext && IsLinkedToCard;
            ShowLinkedToCardButton = !isManagerContext && !IsLinkedToCard && _budget?.State == CardState.Approved;
        }
    }
}
