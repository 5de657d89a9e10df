/*
 * Backs a page that lists virtual or budget cards in either an employee or a manager context, both
 * fixed at construction along with the optional card type. The constructor picks labels for that
 * context and wires commands. Loading goes through GetVirtualCardsCommand, which wraps
 * GetAndSetVirtualCards in a progress dialog, while the swipe-down refresh calls the same loader
 * directly. Each load replaces Budgets and then adjusts per-card permissions and the info tooltip.
 * Tapping a card expands its number and cryptogram area, and the last tapped card is remembered so
 * that at most one stays expanded.
 */
using Acr.UserDialogs;
using Bratera.Service.Client;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common.Model;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using XamlForms.Models;
using Xamarin.Forms;
using NoteDeFraisPortable.WebContracts;
using Bratera.Foundations.Serialization;
using Xamarin.CommunityToolkit;

namespace XamlForms.ViewModels
{
    public class VirtualCardsPageViewModel : BindableModel
    {
        private List<VirtualCardUIModel> _budgets;

        public IProgressDialog LoadingDialog { get; set; }

        public bool ShowEmployeeHeader { get; private set; }
        public bool ShowManagerHeader { get; private set; }
        public string TitleLabel { get; private set; }

        public List<VirtualCardUIModel> Budgets
        {
            get => _budgets;
            set
            {
                _budgets = value;
                RaisePropertyChanged(nameof(Budgets));
            }
        }

        public string ApprovalLabel { get; private set; }

        private bool _showEmptyBudgetListLayout;
        public bool ShowEmptyBudgetListLayout
        {
            get => _showEmptyBudgetListLayout;
            set
            {
                _showEmptyBudgetListLayout = value;
                RaisePropertyChanged(nameof(ShowEmptyBudgetListLayout));
            }
        }

        public string EmptyBudgetTitleLabel { get; private set; }
        public string EmptyBudgetDescriptionLabel { get; private set; }
        public string EmptyBudgetButtonLabel { get; private set; }

        private bool _showRequestBudgetButton;
        public bool ShowRequestBudgetButton
        {
            get => _showRequestBudgetButton;
            set
            {
                _showRequestBudgetButton = value;
                RaisePropertyChanged(nameof(ShowRequestBudgetButton));
            }
        }

        public ICommand ReturnHomeCommand { get; }
        public ICommand AddVirtualCardCommand { get; }
        public IAsyncCommand GetVirtualCardsCommand { get; }
        public ICommand VirtualCardDetailsTappedCommand { get; }

        public TooltipViewModel InfoToolTip { get; }
        public RefreshViewModel SwipeDownRefresh { get; }

        private readonly bool _isEmployeeContext;
        private readonly CardType? _cardType;

        private VirtualCardUIModel _previousSelectedVirtualCard;
        private readonly IViewModel _viewModel;

        /// <summary>
        /// With no view model passed, the shared ViewModel.Current is used, so every localization,
        /// service and device call below goes through that instance.
        /// </summary>
        public VirtualCardsPageViewModel(bool isEmployeeContext, CardType? cardType = null, IViewModel viewModel = null)
        {
            _isEmployeeContext = isEmployeeContext;
            _cardType = cardType;
            _viewModel = viewModel ?? ViewModel.Current;

            ShowEmptyBudgetListLayout = false;
            ShowRequestBudgetButton = true;
            SetLabelsAndPlaceholders();
            Budgets = new List<VirtualCardUIModel>();

            ReturnHomeCommand = new Command(OnReturnHome);
            AddVirtualCardCommand = new Command(OnAddVirtualCard);

            GetVirtualCardsCommand = new AsyncCommand(OnGetVirtualCards);
            VirtualCardDetailsTappedCommand = new Command<VirtualCardUIModel>(OnVirtualCardDetailsTapped);

            InfoToolTip = TooltipViewModel.CreatePrimaryInfo();
            SwipeDownRefresh = new RefreshViewModel(SwipeDownRefreshCommandHandler);
        }

        /// <summary>
        /// Runs once from the constructor, so the context and card type cannot change the labels
        /// afterwards. In the manager context only ApprovalLabel is set, and the title and
        /// empty-list labels stay null.
        /// </summary>
        private void SetLabelsAndPlaceholders()
        {
            if (_isEmployeeContext)
            {
                ShowEmployeeHeader = true;
                ShowManagerHeader = false;

                if (_cardType == CardType.BudgetCard)
                {
                    TitleLabel = _viewModel.Localization.GetLocalizedString("main.menu.budgets");
                    EmptyBudgetTitleLabel = _viewModel.Localization.GetLocalizedString("budget.list.noElements.Title");
                    EmptyBudgetDescriptionLabel = _viewModel.Localization.GetLocalizedString("budget.list.noElements.Description");
                    EmptyBudgetButtonLabel = _viewModel.Localization.GetLocalizedString("budget.list.noElements.Button");
                }
                else
                {
                    TitleLabel = _viewModel.Localization.GetLocalizedString("main.menu.virtualCards");
                    EmptyBudgetTitleLabel = _viewModel.Localization.GetLocalizedString("virtualCard.list.noElements.Title");
                    EmptyBudgetDescriptionLabel = _viewModel.Localization.GetLocalizedString("virtualCard.list.noElements.Description");
                    EmptyBudgetButtonLabel = _viewModel.Localization.GetLocalizedString("virtualCard.list.noElements.Button");
                }
            }
            else
            {
                ShowEmployeeHeader = false;
                ShowManagerHeader = true;
                // Any card type other than BudgetCard, including null, uses the virtual-card
                // label.
                var approvalLabel = _cardType == CardType.BudgetCard ? "budget.listToApprove" : "virtualCard.listToApprove";
                ApprovalLabel = _viewModel.Localization.GetLocalizedString(approvalLabel);
            }
        }

        private void OnReturnHome()
        {
            ViewModel.NavigationService.NavigateTo("Main");
        }

        private void OnAddVirtualCard()
        {
            ViewModel.NavigationService.NavigateToBudget(null, AddBudgetSourceEnum.AddVirtualCard);
        }

        private async Task OnGetVirtualCards()
        {
            // The dialog is assigned to LoadingDialog and disposed when the block ends, so it
            // closes whether the load succeeds or fails.
            using (LoadingDialog = UserDialogs.Instance.Loading
                (_viewModel.Localization.GetLocalizedString("global.progress.loading"),
                    maskType: MaskType.Black))
            {
                try
                {
                    await GetAndSetVirtualCards();
                }
                catch (Exception)
                {
                    // Any failure is turned into an error toast, and the list keeps whatever value
                    // it last had.
                    var toast = new ToastMessage(string.Empty,
                        _viewModel.Localization.GetLocalizedString("exception.client.unknownError"),
                        ToastState.Error,
                        null);
                    _viewModel.Device.QueueToastFormXamlPage(toast, this);
                }
            }

            // Runs after the dialog closes, even when the load failed, so the empty-list state
            // reflects the current Budgets.
            DisplayEmptyListIfNeeded();
        }

        public async Task GetAndSetVirtualCards()
        {
            var isManagerContext = !_isEmployeeContext;

            var result = await _viewModel.ListBudgets(isManagerContext);
            // If the service returns no result or no list, Budgets becomes null, not an empty
            // list, and the code below has to allow for that.
            Budgets = result?.List?.Select(card => new VirtualCardUIModel(card, isManagerContext, _viewModel)).ToList();
            UpdateInfoTooltip(Budgets);

            // Stores the context on the shared view model, so other code reading that instance
            // sees which list was loaded last.
            _viewModel.IsVirtualCardManagerViewContext = isManagerContext;

            if (isManagerContext)
            {
                if (!Budgets.IsNullOrEmpty())
                {
                    foreach (VirtualCardUIModel budget in Budgets)
                    {
                        // The &= can only clear the permission, never grant it. A card arriving
                        // with true but not in validation ends up false, and one arriving with
                        // false stays false.
                        budget.CallerCanUpdateState &= budget.IsInValidationProcess();
                    }
                }
            }
            else
            {
                // A null list from the service leaves nothing to update here.
                foreach (VirtualCardUIModel budget in Budgets ?? Enumerable.Empty<VirtualCardUIModel>())
                {
                    // In the employee context the update permission is replaced outright by
                    // whether the employee can submit that card.
                    budget.CallerCanUpdateVirtualCard = budget.EmployeeCanSubmit;
                }
            }
        }

        private void UpdateInfoTooltip(List<VirtualCardUIModel> budgets)
        {
            // The tooltip shows only for an employee viewing budget cards when at least one card
            // is in the Reached state. In every other case, including an empty list, it is hidden.
            if (!_isEmployeeContext || _cardType != CardType.BudgetCard || budgets.IsNullOrEmpty() || budgets.All(b => b.State != CardState.Reached))
            {
                InfoToolTip.Hide.Execute(null);
            }
            else
            {
                // The message depends on whether any card is still pending. For example, with one
                // Reached card and one Pending card the pending message is shown, and with only
                // Reached cards the request-new-budget message is shown.
                var unavailableInformation = budgets.Any(b => b.State == CardState.Pending)
                    ? "budget.tooltip.pendingWillBeLinked"
                    : "budget.tooltip.requestNewBudget";
                var message = _viewModel.Localization.GetLocalizedString(unavailableInformation);
                InfoToolTip.Show.Execute(message);
            }
        }

        public void DisplayEmptyListIfNeeded()
        {
            // A manager with no cards still sees the request button, and the empty layout appears
            // only in the employee context.
            if (Budgets.IsNullOrEmpty() && _isEmployeeContext)
            {
                ShowEmptyBudgetListLayout = true;
                ShowRequestBudgetButton = false;
            }
            else
            {
                ShowEmptyBudgetListLayout = false;
                ShowRequestBudgetButton = true;
            }
        }

        /// <summary>
        /// The collapse and expand branches set the same three card properties, so the card is
        /// always left fully in one state or the other.
        /// </summary>
        private void CollapseOrExtendCardView(VirtualCardUIModel virtualCard, bool toCollapse)
        {
            if (toCollapse)
            {
                // Collapsing swaps the plain number back to the cached form and turns off both the
                // copy and the cryptogram area.
                virtualCard.CardNumberStr = virtualCard.GetCachedCardNumber(virtualCard.DecryptedCardNumber);
                virtualCard.CanCopyVirtualCardCryptogram = false;
                virtualCard.IsVirtualCardCryptogramLayoutVisible = false;
            }
            else
            {
                virtualCard.IsVirtualCardCryptogramLayoutVisible = true;
                virtualCard.CardNumberStr = virtualCard.GetPlainCardNumber(virtualCard.DecryptedCardNumber);
                // When expanded, the cryptogram can be copied only for a card in the Reached
                // state.
                virtualCard.CanCopyVirtualCardCryptogram = virtualCard.State == CardState.Reached;
            }
        }

        private void OnVirtualCardDetailsTapped(VirtualCardUIModel selectedVirtualCard)
        {
            // Taps are ignored in the manager context and for cards without a decrypted number, so
            // those cards never expand.
            if (_isEmployeeContext && selectedVirtualCard?.DecryptedCardNumber != null)
            {
                if (!selectedVirtualCard.IsVirtualCardCryptogramLayoutVisible)
                {
                    // Collapses whichever card was tapped before, keeping at most one card
                    // expanded. Re-collapsing an already collapsed card just sets the same values
                    // again.
                    if (_previousSelectedVirtualCard != null)
                        CollapseOrExtendCardView(_previousSelectedVirtualCard, true);

                    CollapseOrExtendCardView(selectedVirtualCard, false);
                    
                }
                else
                {
                    CollapseOrExtendCardView(selectedVirtualCard, true);
                }
                // This is recorded even when the tap collapses the card. For example, after
                // tapping A, then B, then B again, the previous card is B and nothing is expanded.
                _previousSelectedVirtualCard = selectedVirtualCard;
            }
        }

        /// <summary>
        /// Sets the card on the view model if needed before reloading, and runs without the
        /// progress dialog or the error toast used by GetVirtualCardsCommand.
        /// </summary>
        private async Task SwipeDownRefreshCommandHandler()
        {
            await _viewModel.SetBrateraCardIfNeeded();
            await GetAndSetVirtualCards();
        }
    }
}
