// Stand-in for Acr.UserDialogs (not served here): the dialogs the callers open.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    /// <summary>
    /// Unlike the library's, lacks action sheets, login, date and time prompts and cancellation
    /// tokens.
    /// </summary>
    public interface IUserDialogs
    {
        IDisposable Alert(string message, string title = null, string okText = null);

        IDisposable Alert(AlertConfig config);

        Task AlertAsync(string message, string title = null, string okText = null);

        IDisposable Confirm(ConfirmConfig config);

        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);

        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool? show = true, MaskType? maskType = null);

        IDisposable Prompt(PromptConfig config);

        Task<PromptResult> PromptAsync(PromptConfig config);

        IDisposable Toast(ToastConfig config);
    }

    public interface IProgressDialog : IDisposable
    {
        bool IsShowing { get; }
    }
}
