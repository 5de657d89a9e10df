/*
 * Builds Acr.UserDialogs prompt configurations for rejecting or disabling a virtual card. The
 * message switches to budget wording when the card type is BudgetInsight, and the caller's handler
 * runs only when the user confirms with OK.
 */
using Acr.UserDialogs;
using NoteDeFraisPortable.Model;
using System;

namespace XamlForms.Utils.Helpers
{
    public static class VirtualCardHelpers
    {
        public static PromptConfig RejectPromptConfig(Action<string> ApproveOrRejectEventHandler)
        {
            // The card type is derived from VirtualPaymentConfig; the same key serves as both the
            // title and the input placeholder.
            var messageKey = ViewModel.Current.getCardTypeFromPaymentConfig(ViewModel.Current.VirtualPaymentConfig) == CardType.BudgetInsight ? "budget.message.reject" : "virtualCard.message.reject";
            PromptConfig virtualCardPromptConfig = new PromptConfig
            {
                IsCancellable = true,
                Title = ViewModel.Current.Localization.GetLocalizedString(messageKey),
                Placeholder = ViewModel.Current.Localization.GetLocalizedString(messageKey),
                OkText = ViewModel.Current.Localization.GetLocalizedString("company.mission.reject"),
                CancelText = ViewModel.Current.Localization.GetLocalizedString("logout.alert.cancel"),
                OnAction = (PromptResult promptResult) =>
                {
                    // The handler receives the reason typed into the prompt; cancelling calls
                    // nothing.
                    if (promptResult.Ok)
                        ApproveOrRejectEventHandler(promptResult.Text);
                }
            };
            return virtualCardPromptConfig;
        }
        public static PromptConfig DisbalePromptConfig(Action<string> DisbaleEventHandler)
        {
            // The card type here comes from BrateraCardType, not from the virtual payment config.
            var messageKey = ViewModel.Current.BrateraCardType() == CardType.BudgetInsight ? "budget.message.disable" : "virtualCard.message.disable";
            // Unlike the reject prompt, no placeholder is shown, and OK uses the alerteSeen.cancel
            // string.
            PromptConfig virtualCardPromptConfig = new PromptConfig
            {
                IsCancellable = true,
                Title = ViewModel.Current.Localization.GetLocalizedString(messageKey),
                Placeholder = null,
                OkText = ViewModel.Current.Localization.GetLocalizedString("alerteSeen.cancel"),
                CancelText = ViewModel.Current.Localization.GetLocalizedString("logout.alert.cancel"),
                OnAction = (PromptResult promptResult) =>
                {
                    // The typed text is still forwarded to the handler on OK.
                    if (promptResult.Ok)
                        DisbaleEventHandler(promptResult.Text);
                }
            };
            return virtualCardPromptConfig;
        }
    }
}
