/*
 * Shows and hides a loading dialog; being IDisposable, it can sit in a using block.
 */
using System;

namespace NoteDeFraisPortable.Mobile.Utils
{
    public interface IDisposableLoadingDialog : IDisposable
    {
        void ShowLoadingDialog(string loadingMessage, object acitvity = null);

        void HideLoadingDialog();
    }
}
