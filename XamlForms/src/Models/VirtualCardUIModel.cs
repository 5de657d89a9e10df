/*
 * Wraps a virtual card with the labels, visibility flags and commands that a card view binds to.
 * The full constructor first chains to the base constructor, which loads localized labels and
 * creates the commands. It then copies the card's members onto itself and derives flags from the
 * card's state and from whether a manager or the employee is looking at it. The approve, reject
 * and disable commands send the state change through the view model. Each then refreshes the
 * budget data and raises RefreshDataEventHandler on the main thread.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.Payment;
using NoteDeFraisPortable.WebContracts;
using Plugin.Clipboard;
using Xamarin.Essentials;
using Xamarin.Forms;
using XamlForms.Utils.Helpers;
using XamlForms.ViewModels;

namespace XamlForms.Models
{
    public class VirtualCardUIModel : ExtendedVirtualCard
    {
        private readonly bool _isManagerContext;

        private readonly IViewModel _viewModel;

        private readonly Action<Action> _mainThreadDispatch;

        /// <summary>
        /// Editable only when a manager who may update the card is viewing it, or when the employee
        /// can submit. For example, an employee viewing a ReadyForUse card gets false here.
        /// </summary>
        public override bool IsReadOnly => (!_isManagerContext || !CallerCanUpdateVirtualCard) && !EmployeeCanSubmit;

        public bool IsVirtualCardCryptogramLayoutVisible { get; set; }

        public bool CanCopyVirtualCardCryptogram { get; set; }

        public bool CanDisableVirtualCard { get; set; }

        public bool EmployeeCanSubmit { get; set; }

        public bool IsApproved { get; set; }

        public bool IsVisibleAutoRenew { get; set; }

        public string AutoRenewTxt { get; set; }

        public string ExpirationDateLabel { get; }

        public bool ShowExpirationDate { get; }

        /// <summary>
        /// Recomputed on every read from the current attached-file count.
        /// </summary>
        public bool HasAttachedFiles => GetAttachedFilesCount() > 0;

        public bool AddProjectAndAttachedFilesHiddenMargin { get; }

        public string ApproveButtonLabel { get; }

        public string RejectButtonLabel { get; }

        public string AmountLabel { get; }

        public string CryptogramLabel { get; }

        public string CopyButtonLabel { get; }

        public string DetailsButtonLabel { get; }
       
        public string EditButtonLabel { get; }

        public bool ShowRequesterFullNameLabel { get; }

        public bool ShowValidationButtonsLayout { get; }

        public event Action RefreshDataEventHandler;

        public ICommand ApproveCommand { get; }

        public ICommand RejectCommand { get; }

        public ICommand CopyCommand { get; }

        public ICommand DisableCommand { get; }

        public ICommand ShowDetailsCommand { get; }

        public LinkBudgetToCardViewModel LinkBudgetToCard { get; }

        /// <summary>
        /// Sets up labels, commands and the manager-only layout flags. This constructor does not
        /// set _isManagerContext, so on its own it leaves that field false.
        /// </summary>
        public VirtualCardUIModel(IViewModel viewModel, bool isManagerContext, Action<Action> mainThreadDispatch = null)
        {
            _viewModel = viewModel ?? ViewModel.Current;
            // The dispatcher can be supplied by the caller. Otherwise callbacks are posted to the
            // main thread without waiting.
            _mainThreadDispatch = mainThreadDispatch ?? new Action<Action>(MainThread.BeginInvokeOnMainThread);

            ApproveButtonLabel = _viewModel.Localization.GetLocalizedString("company.mission.approveButtonTitle");
            RejectButtonLabel = _viewModel.Localization.GetLocalizedString("company.mission.reject");
            AmountLabel = _viewModel.Localization.GetLocalizedString("virtualCard.amount");
            CryptogramLabel = _viewModel.Localization.GetLocalizedString("virtualCard.cryptogram");
            CopyButtonLabel = _viewModel.Localization.GetLocalizedString("virtualCard.cryptogram.copyToClipboard");
            DetailsButtonLabel = _viewModel.Localization.GetLocalizedString("virtualCard.details");
            EditButtonLabel = _viewModel.Localization.GetLocalizedString("virtualCard.btnEdit");

            ApproveCommand = new Command<Guid>(OnApproveCommand);
            RejectCommand = new Command<Guid>(OnRejectCommand);
            CopyCommand = new Command<string>(OnCopyCommand);
            DisableCommand = new Command<Guid>(OnDisableCommand);
            ShowDetailsCommand = new Command<Guid>(OnShowDetailsCommand);

            if (isManagerContext)
            {
                ShowRequesterFullNameLabel = true;
                ShowValidationButtonsLayout = true;
                return;
            }

            ShowRequesterFullNameLabel = false;
            ShowValidationButtonsLayout = false;
        }

        /// <summary>
        /// The card's members have to be copied before the flags below are worked out, because
        /// those flags read State, PaymentConfigs and Project from this instance.
        /// </summary>
        public VirtualCardUIModel(
            ExtendedVirtualCard extendedVirtualCard,
            bool isManagerContext,
            IViewModel viewModel,
            Action<Action> mainThreadDispatch = null)
            : this(viewModel, isManagerContext, mainThreadDispatch)
        {
            this._isManagerContext = isManagerContext;
            ReflectionHelpers.MemberwiseUpdateUsing<ExtendedVirtualCard, VirtualCardUIModel>(this, extendedVirtualCard, null);
            // extendedVirtualCard must actually be a VirtualCardInDb for this cast to work. Only
            // the employee can disable, and only while the card is in validation or in a final
            // state.
            CanDisableVirtualCard = !isManagerContext && (((VirtualCardInDb)extendedVirtualCard).IsInValidationProcess() || extendedVirtualCard.IsFinalState());
            EmployeeCanSubmit = !isManagerContext && State == CardState.ReadyForUse;
            IsApproved = State == CardState.Approved;
            // A null PaymentConfigs gives null here, which is not Monthly, so auto-renew stays
            // hidden. In that case the expiration date is shown instead.
            IsVisibleAutoRenew = (PaymentConfigs?.AutoRenewalFrequency) == AutoRenewalFrequency.Monthly;
            AutoRenewTxt = _viewModel.Localization.GetLocalizedString("budget.autoRenew");
            AddProjectAndAttachedFilesHiddenMargin = Project == null && !HasAttachedFiles && !isManagerContext;
            ShowExpirationDate = !IsVisibleAutoRenew;
            ExpirationDateLabel = _viewModel.Localization.GetLocalizedString("virtualCard.expirationDate");
            // Gets RefreshBudgetList so that changes made through the linked budget refresh the
            // same list.
            LinkBudgetToCard = new LinkBudgetToCardViewModel(_viewModel, this, _isManagerContext, RefreshBudgetList);
        }

        public bool ManagerCanApproveOrReject(bool isManagerContext)
        {
            // The manager context is passed in as an argument here, not read from the stored
            // field.
            return isManagerContext && CallerCanUpdateState;
        }
        
        /// <summary>
        /// Needs at least 12 characters. For example, "1234567812345678" becomes "1234 5678 1234
        /// 5678".
        /// </summary>
        public string GetPlainCardNumber(string cardNumber)
        {
            return $"{cardNumber.Substring(0, 4)} {cardNumber.Substring(4, 4)} {cardNumber.Substring(8, 4)} {cardNumber.Substring(cardNumber.Length - 4)}";
        }

        public string GetCachedCardNumber(string cardNumber)
        {
            // Only the last four characters are shown. For example, "1234567812345678" becomes
            // "•••• •••• •••• 5678".
            return $"{new string('•', 4)} {new string('•', 4)} {new string('•', 4)} {cardNumber.Substring(cardNumber.Length - 4)}";
        }

        /// <summary>
        /// Assigning the handler replaces any handler set before it.
        /// </summary>
        public void SetRefreshDataEventHandler(Action refreshDataEventHandler)
        {
            RefreshDataEventHandler = refreshDataEventHandler;
        }

        private void OnApproveCommand(Guid virtualCardId)
        {
            _viewModel.UpdateVirtualCardState(virtualCardId, OperationType.Approve, null, async () => await RefreshBudgetList());
        }

        /// <summary>
        /// The reason typed into the prompt is sent as the rejection message.
        /// </summary>
        private void OnRejectCommand(Guid virtualCardId)
        {
            UserDialogs.Instance.Prompt(VirtualCardHelpers.RejectPromptConfig(message =>
            {
                _viewModel.UpdateVirtualCardState(virtualCardId, OperationType.Reject, message, async () => await RefreshBudgetList());
            }));
        }

        private void OnCopyCommand(string cardNumber)
        {
            // Copying and the confirmation alert run on the main thread.
            Device.InvokeOnMainThreadAsync(() => OnButtonCopyCardNumberClick(cardNumber));
        }

        private void OnDisableCommand(Guid virtualCardId)
        {
            UserDialogs.Instance.Prompt(VirtualCardHelpers.DisbalePromptConfig(message =>
            {
                // After a disable, the data is synced before the budget list is refreshed.
                _viewModel.UpdateVirtualCardState(virtualCardId, OperationType.Disable, message, async () => {
                    await CommonView.Sync();
                    await RefreshBudgetList();
                });
            }));
        }

        private void OnShowDetailsCommand(Guid virtualCardId)
        {
            ViewModel.NavigationService.NavigateToBudget(virtualCardId, AddBudgetSourceEnum.VirtualCardManagement); 
        }

        private async Task OnButtonCopyCardNumberClick(string cardNumber)
        {
            CrossClipboard.Current.SetText(cardNumber);
            await UserDialogs.Instance.AlertAsync(_viewModel.Localization.GetLocalizedString("virtualCard.copyToClipboard.success"));
        }

        /// <summary>
        /// The card data is updated before any subscriber is told to reload. Subscribers are called
        /// through the dispatcher, so they run on the main thread. If no handler is set, nothing
        /// happens.
        /// </summary>
        private async Task RefreshBudgetList()
        {
            await _viewModel.SetBrateraCardIfNeeded();
            _mainThreadDispatch(() =>
            {
                RefreshDataEventHandler?.Invoke();
            });
        }
    }
}
