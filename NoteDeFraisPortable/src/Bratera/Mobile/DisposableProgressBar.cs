using System;

namespace Bratera.Mobile
{
    /// <summary>
    /// Shows a progress bar for the time of a using block: visible when made, hidden when disposed.
    /// A null progress bar does nothing.
    /// </summary>
    public class DisposableProgressBar : IDisposable
    {
        private readonly IProgressBar progressBar;

        public DisposableProgressBar(IProgressBar progressBar)
        {
            this.progressBar = progressBar;
            this.progressBar?.SetVisible(true);
        }

        public void Dispose()
        {
            this.progressBar?.SetVisible(false);
        }
    }
}
