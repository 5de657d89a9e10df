/*
 * Disposable progress bar view whose only own member toggles visibility.
 */
using System;

using Bratera.Mobile;

namespace Bratera.Mobile
{
    public interface IProgressBar : IView, IDisposable
    {
        void SetVisible(bool isVisible);
    }
}
