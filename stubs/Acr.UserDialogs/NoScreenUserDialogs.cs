// Stand-in for Acr.UserDialogs (not served here): no screen, so no dialog shows and nobody answers:
// callbacks are not called, alerts end at once, confirms and prompts answer "cancelled".
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    internal sealed class NoScreenUserDialogs : IUserDialogs
    {
        public IDisposable Alert(string message, string title = null, string okText = null) => new NoDialog();

        public IDisposable Alert(AlertConfig config) => new NoDialog();

        public Task AlertAsync(string message, string title = null, string okText = null) => Task.CompletedTask;

        public IDisposable Confirm(ConfirmConfig config) => new NoDialog();

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null) => Task.FromResult(false);

        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool? show = true, MaskType? maskType = null)
        {
            return new NoDialog { IsShowing = show ?? true };
        }

        public IDisposable Prompt(PromptConfig config) => new NoDialog();

        public Task<PromptResult> PromptAsync(PromptConfig config) => Task.FromResult(new PromptResult(false, null));

        public IDisposable Toast(ToastConfig config) => new NoDialog();

        private sealed class NoDialog : IProgressDialog
        {
            public bool IsShowing { get; set; }

            public void Dispose()
            {
                IsShowing = false;
            }
        }
    }
}
