/*
 * Disposable spinner view exposing its selection as IWithName, plus a generic item-change
 * delegate.
 */
using System;

using Bratera.Mobile;

using Bratera.Service.Common;

namespace Bratera.Mobile
{
    public delegate void ISpinnerItemChanged<TEventArgs>(object sender, TEventArgs e);

    public interface ISpinner : IView, IDisposable
    {
        IWithName SelectedItem { get; }
    }
}
