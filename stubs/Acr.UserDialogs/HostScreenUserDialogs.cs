// Stand-in for Acr.UserDialogs (not served here): the dialogs on the host's screen (Android.App.HostScreen).
// Alerts, confirms and prompts wait for the user's answer; the callbacks run with it (a confirm is true
// when the answer is its OK text; a prompt answered with its OK text keeps the text it opened with,
// with its cancel text is cancelled, with any other text takes that text). Loading and toasts are
// shown, with nothing to answer. With no answer (input ended), callbacks are not called, alerts end,
// confirms answer false and prompts "cancelled".
using System;
using System.Threading.Tasks;
using Android.App;

namespace Acr.UserDialogs
{
    internal sealed class HostScreenUserDialogs : IUserDialogs
    {
        const string DefaultOkText = "Ok";
        const string DefaultCancelText = "Cancel";

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            return Alert(new AlertConfig { Message = message, Title = title, OkText = okText });
        }

        public IDisposable Alert(AlertConfig config)
        {
            Then(AskAlert(config.Message, config.Title, config.OkText), answer => config.OnAction?.Invoke());
            return new OpenDialog();
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            return AskAlert(message, title, okText);
        }

        public IDisposable Confirm(ConfirmConfig config)
        {
            var okText = config.OkText ?? DefaultOkText;
            Then(AskConfirm(config.Message, config.Title, okText, config.CancelText), answer => config.OnAction?.Invoke(answer == okText));
            return new OpenDialog();
        }

        public async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
        {
            okText = okText ?? DefaultOkText;
            return await AskConfirm(message, title, okText, cancelText).ConfigureAwait(false) == okText;
        }

        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool? show = true, MaskType? maskType = null)
        {
            if (show ?? true)
                HostScreen.Show(new HostScreen.Shown("loading", null, title, null));
            return new OpenDialog { IsShowing = show ?? true };
        }

        public IDisposable Prompt(PromptConfig config)
        {
            Then(AskPrompt(config), answer => config.OnAction?.Invoke(Result(config, answer)));
            return new OpenDialog();
        }

        public async Task<PromptResult> PromptAsync(PromptConfig config)
        {
            var answer = await AskPrompt(config).ConfigureAwait(false);
            return answer == null ? new PromptResult(false, null) : Result(config, answer);
        }

        public IDisposable Toast(ToastConfig config)
        {
            HostScreen.Show(new HostScreen.Shown("toast", null, config.Message, null));
            return new OpenDialog();
        }

        static Task<string> AskAlert(string message, string title, string okText)
        {
            return HostScreen.Ask(new HostScreen.Shown("alert", title, message, new[] { okText ?? DefaultOkText }), null);
        }

        static Task<string> AskConfirm(string message, string title, string okText, string cancelText)
        {
            return HostScreen.Ask(new HostScreen.Shown("confirm", title, message, new[] { okText, cancelText ?? DefaultCancelText }), null);
        }

        static Task<string> AskPrompt(PromptConfig config)
        {
            var buttons = config.IsCancellable
                ? new[] { config.OkText ?? DefaultOkText, config.CancelText ?? DefaultCancelText }
                : new[] { config.OkText ?? DefaultOkText };
            return HostScreen.Ask(new HostScreen.Shown("prompt", config.Title, config.Message, buttons), null);
        }

        static PromptResult Result(PromptConfig config, string answer)
        {
            if (config.IsCancellable && answer == (config.CancelText ?? DefaultCancelText))
                return new PromptResult(false, config.Text ?? "");
            if (answer == (config.OkText ?? DefaultOkText))
                return new PromptResult(true, config.Text ?? "");
            return new PromptResult(true, answer);
        }

        /// <summary>Runs the callback with the answer on the thread that answers; no answer, no callback.</summary>
        static async void Then(Task<string> answer, Action<string> onAnswer)
        {
            var text = await answer.ConfigureAwait(false);
            if (text != null)
                onAnswer(text);
        }

        private sealed class OpenDialog : IProgressDialog
        {
            public bool IsShowing { get; set; }

            public void Dispose()
            {
                IsShowing = false;
            }
        }
    }
}
