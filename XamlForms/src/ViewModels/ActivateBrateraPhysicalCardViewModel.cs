/*
 * Backs the card activation form. Localized labels are read once in the constructor, and the
 * entered identifier decides whether the activate command can run. The result of
 * viewModel.ActivateBrateraPhysicalCard decides between closing the modal and showing an error
 * message next to a red input border. HasErrorAfterActivation drives both the border color and its
 * change notification.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NoteDeFraisPortable.Model;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace XamlForms.ViewModels
{
    /// <summary>
    /// Activation of the physical card with the identifier printed on it: on success the page
    /// closes and onSuccessfulActivation runs; on failure the server's message is shown.
    /// </summary>
    public class ActivateBrateraPhysicalCardViewModel : BindableModel
    {
        /// <summary>
        /// Supplies both the localized strings and the activation call.
        /// </summary>
        private readonly IViewModel viewModel;
        private readonly INavigation navigation;
        private readonly Func<Task> onSuccessfulActivation;
        private string _cardIdInputValue;
        private bool _hasErrorAfterActivation;
        private string _errorMessageLabel;

        public ActivateBrateraPhysicalCardViewModel(IViewModel viewModel, INavigation navigation, Func<Task> onSuccessfulActivation)
        {
            this.viewModel = viewModel;
            this.navigation = navigation;
            this.onSuccessfulActivation = onSuccessfulActivation;
            // Labels are fetched once here, so they don't follow a later change of language.
            ActivateCardLabel = viewModel.Localization.GetLocalizedString("brateraCard.card.button.activate");
            ReceiveCardLabel = viewModel.Localization.GetLocalizedString("brateraCard.activation.receiveCard");
            CardIdActivationDescriptionLabel = viewModel.Localization.GetLocalizedString("brateraCard.activation.cardIdDescription");
            CardIdInputPlaceholderLabel = viewModel.Localization.GetLocalizedString("brateraCard.activation.cardIdPlaceholder");
            PinCodeActivationDescriptionLabel = viewModel.Localization.GetLocalizedString("brateraCard.activation.pinCodeDescription");
            // A null, empty or whitespace-only identifier disables the command; for example, "   "
            // keeps the button disabled.
            OnActivatePhysicalCardCommand = new AsyncCommand(OnActivatePhysicalCard, canExecute: _ => !string.IsNullOrWhiteSpace(CardIdInputValue));
            // Closes the modal without animation and runs no activation.
            OnBackButtonTappedCommand = new Command(async () => await navigation.PopModalAsync(false));
        }

        public string ActivateCardLabel { get; }

        public string ReceiveCardLabel { get; }

        public string CardIdActivationDescriptionLabel { get; }

        public string CardIdInputPlaceholderLabel { get; }

        public string PinCodeActivationDescriptionLabel { get; }

        /// <summary>
        /// Spacing between the characters of the card identifier input.
        /// </summary>
        public double CharacterSpacing => 2;

        public Color CardIdInputBorderColor => HasErrorAfterActivation ? Color.Red : Color.LightGray;

        public IAsyncCommand OnActivatePhysicalCardCommand { get; }

        public ICommand OnBackButtonTappedCommand { get; }

        public string CardIdInputValue
        {
            get => _cardIdInputValue;
            set
            {
                _cardIdInputValue = value;
                RaisePropertyChanged(nameof(CardIdInputValue));
                // Re-evaluated on every keystroke, so the button enables as soon as the first
                // non-blank character is typed.
                OnActivatePhysicalCardCommand.RaiseCanExecuteChanged();
            }
        }

        public bool HasErrorAfterActivation
        {
            get => _hasErrorAfterActivation;
            private set
            {
                _hasErrorAfterActivation = value;
                RaisePropertyChanged(nameof(HasErrorAfterActivation));
                // CardIdInputBorderColor is computed from this flag, so it needs its own
                // notification for the border to redraw.
                RaisePropertyChanged(nameof(CardIdInputBorderColor));
            }
        }

        public string ErrorMessageLabel
        {
            get => _errorMessageLabel;
            private set
            {
                _errorMessageLabel = value;
                RaisePropertyChanged(nameof(ErrorMessageLabel));
            }
        }

        private async Task OnActivatePhysicalCard()
        {
            // Surrounding spaces are removed before sending, so " 1234 " is sent as "1234".
            var result = await viewModel.ActivateBrateraPhysicalCard(CardIdInputValue.Trim());
            if (result != null && result.IsSuccess)
            {
                HasErrorAfterActivation = false;
                // The modal is popped before the callback runs, so the callback acts after the
                // page has closed; a null callback is skipped.
                await navigation.PopModalAsync(false);
                if (onSuccessfulActivation != null)
                    await onSuccessfulActivation();
            }
            else
            {
                // A null result leaves the message null while the border still turns red. The
                // message is set before the flag, so it is in place when the error appears. Typing
                // does not clear the flag; only a successful activation does.
                ErrorMessageLabel = result?.UserMessage;
                HasErrorAfterActivation = true;
            }
        }
    }
}
