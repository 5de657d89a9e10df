/*
 * View model for a card screen. Its constructor queues, through the supplied dispatch action, a
 * load of budget info and then of the card. The results become bindable status labels, colors and
 * visibility flags for the virtual card and any physical card. Showing numbers, showing the PIN
 * and resuming a card each fetch a URL, open it with the web authenticator and may then reload the
 * card. Suspending and activating also reload the card afterwards. `_budgetsInfo` and
 * `_hasApprovedBudget`, set by the budget load, gate the numbers and PIN commands and colour the
 * status labels.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using XamlForms.Pages.Payment;
using XamlForms.Models;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Model.Payment;
using Bratera.Service;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.WebContracts;
using NoteDeFraisPortable.WebService.Card;
using Acr.UserDialogs;
using NoteDeFraisPortable.Model.Card;

namespace XamlForms.ViewModels
{
    public class BrateraCardsViewModel : BindableModel
    {
        /// <summary>
        /// Gateway for every service call, localized string, device report and user lookup in this
        /// class.
        /// </summary>
        private readonly IViewModel viewModel;
        private string _cardHolderFullName;
        private string _statusStr;
        private StateStyle _statusColor;
        private string _physicalCardStatusStr;
        private StateStyle _physicalCardStatusColor;
        private string _pageTitle;
        private bool _hasPhysicalCard;
        private BrateraCard _brateraCard;
        /// <summary>
        /// Only overwritten when the URL call succeeds with a non-empty value, so a failed call
        /// keeps the URL from the previous load.
        /// </summary>
        private string? _brateraCardUrl;
        private List<CategoryUIModel>? _allowedCategories;
        private string _allowedDays;
        private string _allowedHours;
        private bool _virtualCardLoaded;
        private bool _canShowPinCode;
        private bool _canShowActivate;
        /// <summary>
        /// Stays null when the budget call fails or returns no item; the status-style helpers then
        /// fall back to the card's own status.
        /// </summary>
        private BudgetsInfo? _budgetsInfo;
        private bool _canShowResumeButton;
        public IAsyncCommand OnShowCardNumbersCommand { get; }
        public IAsyncCommand OnShowPhysicalCardPinCodeCommand { get; }
        public IAsyncCommand<Func<Task<bool>>?> OnSuspendPhysicalCardCommand { get; }
        public IAsyncCommand OnResumePhysicalCardCommand { get; }
        public ICommand OnBackButtonTappedCommand { get; }
        public IAsyncCommand OnActivatePhysicalCardCommand { get; }
        public IAsyncCommand RequestBudgetCommand { get; }
        public bool HasPhysicalCard
        {
            get => _hasPhysicalCard;
            set
            {
                _hasPhysicalCard = value;
                RaisePropertyChanged(nameof(HasPhysicalCard));
            }
        }
        public BrateraCard BrateraCard
        {
            get => _brateraCard;
            set
            {
                _brateraCard = value;
                RaisePropertyChanged(nameof(BrateraCard));
            }
        }

        public string? BrateraCardUrl
        {
            get => _brateraCardUrl;
            set
            {
                _brateraCardUrl = value;
                RaisePropertyChanged(nameof(BrateraCardUrl));
            }
        }

        public StateStyle StatusColor
        {
            get => _statusColor;
            set
            {
                _statusColor = value;
                RaisePropertyChanged(nameof(StatusColor));
            }
        }
        public string StatusStr
        {
            get => _statusStr;
            set
            {
                _statusStr = value;
                RaisePropertyChanged(nameof(StatusStr));
            }
        }
        public StateStyle PhysicalCardStatusColor
        {
            get => _physicalCardStatusColor;
            set
            {
                _physicalCardStatusColor = value;
                RaisePropertyChanged(nameof(PhysicalCardStatusColor));
            }
        }

        public string PhysicalCardStatusStr
        {
            get => _physicalCardStatusStr;
            set
            {
                _physicalCardStatusStr = value;
                RaisePropertyChanged(nameof(PhysicalCardStatusStr));
            }
        }
        public string CardHolderFullName
        {
            get => _cardHolderFullName;
            set
            {
                _cardHolderFullName = value;
                RaisePropertyChanged(nameof(CardHolderFullName));
            }
        }

        public string AllowedDays
        {
            get => _allowedDays;
            set
            {
                _allowedDays = value;
                RaisePropertyChanged(nameof(AllowedDays));
            }
        }

        public string AllowedHours
        {
            get => _allowedHours;
            set
            {
                _allowedHours = value;
                RaisePropertyChanged(nameof(AllowedHours));
            }
        }

        public List<CategoryUIModel>? AllowedCategories
        {
            get => _allowedCategories;
            set
            {
                _allowedCategories = value;
                RaisePropertyChanged(nameof(AllowedCategories));
            }
        }

        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                RaisePropertyChanged(nameof(PageTitle));
            }
        }
        public bool VirtualCardLoaded
        {
            get => _virtualCardLoaded;
            set
            {
                _virtualCardLoaded = value;
                RaisePropertyChanged(nameof(VirtualCardLoaded));
            }
        }

        public bool CanShowPinCode
        {
            get => _canShowPinCode;
            set
            {
                _canShowPinCode = value;
                RaisePropertyChanged(nameof(CanShowPinCode));
            }
        }

        public bool CanShowActivate
        {
            get => _canShowActivate;
            set
            {
                _canShowActivate = value;
                RaisePropertyChanged(nameof(CanShowActivate));
                // Activation is gated on this flag, so the button must re-query it. The
                // null-conditional covers a set made before the constructor has created the
                // command.
                OnActivatePhysicalCardCommand?.RaiseCanExecuteChanged();
            }
        }

        public bool CanShowResumeButton
        {
            get => _canShowResumeButton;
            set
            {
                _canShowResumeButton = value;
                RaisePropertyChanged(nameof(CanShowResumeButton));
            }
        }

        /// <summary>
        /// This is the canExecute of `RequestBudgetCommand`, but the setter does not raise
        /// `CanExecuteChanged`; `LoadBudgetsInfoAsync` raises it explicitly after setting the
        /// value.
        /// </summary>
        public bool CanShowRequestBudgetButton
        {
            get => _canShowRequestBudgetButton;
            set
            {
                _canShowRequestBudgetButton = value;
                RaisePropertyChanged(nameof(CanShowRequestBudgetButton));
            }
        }

        public BrateraCardConfigComponentViewModel ConfigComponentViewModel { get; }
        public string ShowCardNumbersLabel { get; }
        public string ActivateCardLabel { get; }
        public string ShowCardPinCodeCardLabel { get; }
        public string SuspendCardLabel { get; }
        public string ResumeCardLabel { get; }
        public string RequestBudgetLabel { get; }
        public TooltipViewModel InfoToolTip { get; private set; }
        public INavigation Navigation { get; }

        /// <summary>
        /// These flags stay false until budget info loads successfully, which keeps the numbers and
        /// PIN commands disabled until then.
        /// </summary>
        public bool _hasPendingBudget;
        public bool _hasApprovedBudget;
        public bool _canShowRequestBudgetButton;

        /// <summary>
        /// Null until the budget load inside the dispatched action has finished, so callers
        /// awaiting it must check for null.
        /// </summary>
        public Task LoadBrateraCardTask;

        public BrateraCardsViewModel(IViewModel viewModel, Action<System.Action> dispatch, INavigation navigation)
        {
            this.viewModel = viewModel;
            // Both sensitive-data commands depend on `_hasApprovedBudget`, so they start disabled
            // and are only re-evaluated when the load methods raise `CanExecuteChanged`.
            OnShowCardNumbersCommand = new AsyncCommand(OnShowCardNumbers, CanExecuteShowCardNumbersCommand);
            OnShowPhysicalCardPinCodeCommand = new AsyncCommand(OnShowPhysicalCardPinCode, CanExecuteShowPhysicalCardPinCodeCommand);
            OnSuspendPhysicalCardCommand = new AsyncCommand<Func<Task<bool>>?>(OnSuspendPhysicalCard);
            OnResumePhysicalCardCommand = new AsyncCommand(OnResumePhysicalCard);
            OnBackButtonTappedCommand = new Command(OnBackButtonTapped);
            OnActivatePhysicalCardCommand = new AsyncCommand(OnActivatePhysicalCard, canExecute: () => CanShowActivate);
            // Multiple executions are allowed, so repeated taps each trigger a navigation to the
            // budget page.
            RequestBudgetCommand = new AsyncCommand(OnRequestBudget, canExecute: () => CanShowRequestBudgetButton, allowsMultipleExecutions: true);
            PageTitle = viewModel.Localization.GetLocalizedString("main.menu.brateraCards");
            ShowCardNumbersLabel = viewModel.Localization.GetLocalizedString("brateraCard.card.button.viewNumbers");
            ActivateCardLabel = viewModel.Localization.GetLocalizedString("brateraCard.card.button.activate");
            ShowCardPinCodeCardLabel = viewModel.Localization.GetLocalizedString("brateraCard.card.button.showCardPin");
            SuspendCardLabel = viewModel.Localization.GetLocalizedString("brateraCard.card.button.suspend");
            ResumeCardLabel = viewModel.Localization.GetLocalizedString("brateraCard.card.button.resume");
            RequestBudgetLabel = viewModel.Localization.GetLocalizedString("notification.button.requestFirstBudget");
            Navigation = navigation;
            // The Lazy defers reading `BrateraCard.PaymentConfigs` until the component first asks
            // for it, and keeps that first value afterwards.
            ConfigComponentViewModel = new BrateraCardConfigComponentViewModel(this.viewModel, new Lazy<PaymentConfigs>(() => BrateraCard?.PaymentConfigs));
            InfoToolTip = TooltipViewModel.CreatePrimaryInfo();
            // Budgets are loaded before the card because the status labels computed in
            // LoadBrateraCard read _budgetsInfo; reversing the order would make them ignore the
            // budget state.
            dispatch(async () =>
            {
                await LoadBudgetsInfoAsync();
                LoadBrateraCardTask = LoadBrateraCardAsync();
                await LoadBrateraCardTask;
            });
        }

        private async Task LoadBrateraCardAsync()
        {
            // Only the successful load path announces itself. Subscribers to "OnBrateraCardLoaded"
            // are not notified when the card comes back null.
            VirtualCardLoaded = false;
            if (await LoadBrateraCard())
            {
                MessagingCenter.Send<object>(this, "OnBrateraCardLoaded");
            }
        }

        private async Task LoadBudgetsInfoAsync()
        {
            // A failed call yields a null `ResultItem`. The early return then leaves the flags,
            // request button and tooltip as they were: false, hidden and the initial primary
            // tooltip on first load.
            var budget = await viewModel.GetBudgetsInfo();
            _budgetsInfo = budget?.ResultItem;
            if (_budgetsInfo == null)
            {
                return;
            }

            // Example: state PendingValidation gives pending=true, approved=false, so the request
            // button is hidden. State Absent gives both false, so the request button shows.
            _hasPendingBudget = _budgetsInfo.BudgetsState == CardState.PendingValidation;
            _hasApprovedBudget = _budgetsInfo.BudgetsState == CardState.Approved;
            CanShowRequestBudgetButton = !_hasApprovedBudget && !_hasPendingBudget;
            // Raising this lets the numbers button enable once an approved budget arrives; the PIN
            // command is re-raised later in `LoadBrateraCard`.
            OnShowCardNumbersCommand.RaiseCanExecuteChanged();
            RequestBudgetCommand.RaiseCanExecuteChanged();


            ShowBudgetTooltipIfNeeded(_hasApprovedBudget, _hasPendingBudget, _budgetsInfo.Message);
        }

        /// <summary>
        /// Returns false when no card comes back. All other properties then keep the values of the
        /// previous load. Called again after every card operation to refresh state.
        /// </summary>
        public async Task<bool> LoadBrateraCard()
        {
            var cardServiceResult = await viewModel.GetBrateraCard(shouldRefreshCard: true);
            BrateraCard = cardServiceResult?.ResultItem;

            if (BrateraCard == null)
            {
                return false;
            }

            // The URL request is only made once a card exists.
            var urlResult = await viewModel.GetBrateraCardUrl();
            if (urlResult.IsSuccess && !string.IsNullOrEmpty(urlResult.ResultItem))
            {
                BrateraCardUrl = urlResult.ResultItem;
            }

            CardHolderFullName = viewModel.User.FullName;
            HasPhysicalCard = BrateraCard.PhysicalCard != null;

            // The `&&` short-circuits, so `PhysicalCard` is dereferenced only when
            // `HasPhysicalCard` is true.
            CanShowPinCode = HasPhysicalCard && BrateraCard.PhysicalCard!.CanShowPinCode;
            // Activate shows only for a physical card waiting for activation whose card
            // `GetIsActive()` returns true; resume uses the same rule with the Suspend status.
            CanShowActivate = HasPhysicalCard &&
                              BrateraCard.PhysicalCard.Status ==
                              PhysicalCardStatus.WaitingForActivation && BrateraCard.GetIsActive();
            CanShowResumeButton = HasPhysicalCard && BrateraCard.PhysicalCard!.Status == PhysicalCardStatus.Suspend &&
                                  BrateraCard!.GetIsActive();

            // Without a combined status the virtual-card label and color keep their previous
            // values, and the problem is reported to App Center instead of being thrown.
            if (BrateraCard.CombinedStatus.HasValue)
            {
                var styleTuple =
                    GetBrateraVirtualCardStatusStyle(BrateraCard.CombinedStatus.Value, _budgetsInfo?.BudgetsState);
                var (statusTo, status) = styleTuple;
                StatusColor = status;
                StatusStr = viewModel.Localization.GetLocalizedString(statusTo);
            }
            else
            {
                ViewModel.Current.Device.AppCenterReportException(new Exception("Bratera card status should not be null"));
            }

            // Runs after `BrateraCard` is assigned so the config component sees the loaded card
            // when it reads its lazy configs.
            ConfigComponentViewModel.NotifyPaymentConfigLoaded();

            if (HasPhysicalCard)
            {
                // Physical-card labels are only recomputed when a physical card exists; otherwise
                // they keep whatever a previous load set.
                var tuple = GetBrateraPhysicalCardStatusStyle(BrateraCard.PhysicalCard!.Status, _budgetsInfo?.BudgetsState);
                var (statusTo, status) = tuple;
                PhysicalCardStatusColor = status;
                PhysicalCardStatusStr = viewModel.Localization.GetLocalizedString(statusTo);
            }


            OnShowPhysicalCardPinCodeCommand.RaiseCanExecuteChanged();

            return true;
        }

        /// <summary>
        /// Goes through the redirect flow without reloading the card afterwards, since viewing
        /// numbers does not change its state.
        /// </summary>
        private async Task OnShowCardNumbers()
        {
            viewModel.Device.AppCenterTrackEvent("ShowVirtualCardNumbers");
            await HandleRedirectAfterOperation(() => viewModel.GetVirtualCardSensitiveData(), refreshCard: false);
        }

        private async Task OnShowPhysicalCardPinCode()
        {
            viewModel.Device.AppCenterTrackEvent("ShowPhysicalCardPinCode");
            await HandleRedirectAfterOperation(() => viewModel.GetPhysicalCardSensitiveData(), refreshCard: false);
        }

        /// <summary>
        /// Passing no confirmation suspends immediately and skips the success alert. A confirmation
        /// that returns false does nothing. Once a suspension is attempted, the card is reloaded on
        /// both success and failure.
        /// </summary>
        private async Task OnSuspendPhysicalCard(Func<Task<bool>>? confirmSuspension = null)
        {
            if (confirmSuspension is null || await confirmSuspension())
            {
                var suspendResult = await viewModel.SuspendPhysicalCard(BrateraCard.Id);
                if (suspendResult.IsSuccess)
                {
                    if (confirmSuspension is not null)
                    {
                        UserDialogs.Instance.Alert(ViewModel.Current.Localization.GetLocalizedString("brateraCard.dialog.cardSuspended"), okText: ViewModel.Current.Localization.GetLocalizedString("choice.ok"));
                    }
                }
                else
                {
                    MessagingCenter.Send<object>(this, "OnOperationFailed");
                }
                await LoadBrateraCard();
            }
        }

        private async Task OnResumePhysicalCard()
        {
            // `refreshCard` is true so the resumed status appears once the authenticator flow
            // ends.
            await HandleRedirectAfterOperation(async () => await viewModel.ResumePhysicalCard(BrateraCard.Id), refreshCard: true);
        }
        /// <summary>
        /// The operation returns a URL that is opened in the web authenticator, with the platform's
        /// payment custom scheme as callback. Cancelling the flow (`TaskCanceledException`)
        /// navigates back. Any other exception is swallowed so the reload still runs. A failed or
        /// empty response always reloads, whatever `refreshCard` says.
        /// </summary>
        private async Task HandleRedirectAfterOperation(Func<Task<BaseResponse<string>>> operationWithConsent, bool refreshCard = true)
        {
            var response = await operationWithConsent();

            if (response.IsSuccess && response.ResultItem != null)
            {
                // Both URIs are built before the try block, so a malformed URL string raises here
                // rather than being swallowed.
                var callbackUrl = new Uri(MobileHelper.GetPaymentMobileCustomScheme(viewModel.Device.Platform));
                var url = new Uri(response.ResultItem);

                try
                {
                    await viewModel.WebAuthenticator.AuthenticateAsync(url, callbackUrl);
                }
                catch (TaskCanceledException)
                {
                    ViewModel.NavigationService.GoBack();
                }
                catch (Exception) { }

                if (refreshCard)
                {
                    await LoadBrateraCard();
                }
            }
            else
            {
                MessagingCenter.Send<object>(this, "OnOperationFailed");
                await LoadBrateraCard();
            }
        }

        private void OnBackButtonTapped()
        {
            // Navigates to the "Main" route.
            ViewModel.NavigationService.NavigateTo("Main");
        }

        private async Task OnActivatePhysicalCard()
        {
            // On a successful activation the modal calls back here to reload the card, which
            // refreshes `CanShowActivate` and the status labels.
            var model = new ActivateBrateraPhysicalCardViewModel(viewModel, Navigation, onSuccessfulActivation: async () => await LoadBrateraCard());
            var page = new ActivateBrateraPhysicalCardPage(model);
            // The page is pushed modally without animation.
            await Navigation.PushModalAsync(page, false);
        }

        private async Task OnRequestBudget()
        {
            // Passes the card source as context so the budget page knows where the request came
            // from.
            ViewModel.NavigationService?.NavigateToBudget(context: AddBudgetSourceEnum.BrateraCards);
        }

        /// <summary>
        /// True only when a physical card exists and its status is neither None nor Destroyed.
        /// </summary>
        public bool ShouldShowPhysicalCardsTab()
        {
            return HasPhysicalCard && BrateraCard?.PhysicalCard?.Status != PhysicalCardStatus.None
                                  && BrateraCard.PhysicalCard.Status != PhysicalCardStatus.Destroyed;
        }

        /// <summary>
        /// The command parameter is ignored. Numbers stay unavailable while the card waits for a
        /// conflict resolution, or until a budget is approved.
        /// </summary>
        private bool CanExecuteShowCardNumbersCommand(object param)
        {
            return !viewModel.CardIsWaitingForResolveConflict() && _hasApprovedBudget;
        }

        private bool CanExecuteShowPhysicalCardPinCodeCommand(object param)
        {
            return _hasApprovedBudget;
        }

        /// <summary>
        /// An approved budget hides the current tooltip and keeps it. Otherwise a new warning
        /// (pending) or error (no budget) tooltip replaces it and shows the server message. The
        /// replacement needs an explicit property change because the private setter raises none.
        /// </summary>
        private void ShowBudgetTooltipIfNeeded(bool hasApprovedBudget, bool hasPendingBudget, string message)
        {
            if (hasApprovedBudget)
            {
                InfoToolTip.Hide.Execute(null);
                return;
            }
            
            InfoToolTip = hasPendingBudget ? TooltipViewModel.CreateWarningInfo() : TooltipViewModel.CreateErrorInfo();
            InfoToolTip.Show.Execute(message);
            RaisePropertyChanged(nameof(InfoToolTip));
        }

        /// <summary>
        /// The budget state only matters for an Activated card. Activated+PendingValidation gives
        /// the pending-approval key in yellow; Activated+Absent gives noBudget in red. Activated
        /// with Approved or null budget, and every other status, use the status's own friendly
        /// string and color.
        /// </summary>
        private (string, StateStyle) GetBrateraVirtualCardStatusStyle(BrateraCardStatus cardStatus, CardState? budgetState)
        {
            if (cardStatus is BrateraCardStatus.Activated)
            {
                if (budgetState.HasValue)
                {
                    if (budgetState == CardState.PendingValidation)
                        return ("brateraCard.status.budgetPendingApproval", StateStyle.GetStateStyleByColor("yellow"));
                    if (budgetState == CardState.Absent)
                        return ("brateraCard.status.noBudget", StateStyle.GetStateStyleByColor("red"));
                }
            }
            return (cardStatus.ToFriendlyString(), cardStatus.GetColor());
        }

        /// <summary>
        /// Same mapping as the virtual card, applied to the physical card's status.
        /// </summary>
        private (string, StateStyle) GetBrateraPhysicalCardStatusStyle(PhysicalCardStatus cardStatus, CardState? budgetState)
        {
            if (cardStatus is PhysicalCardStatus.Activated)
            {
                if (budgetState.HasValue)
                {
                    if (budgetState == CardState.PendingValidation)
                        return ("brateraCard.status.budgetPendingApproval", StateStyle.GetStateStyleByColor("yellow"));
                    if (budgetState == CardState.Absent)
                        return ("brateraCard.status.noBudget", StateStyle.GetStateStyleByColor("red"));
                }
            }
            return (cardStatus.ToFriendlyString(), cardStatus.GetColor());
        }
    }
}
