/*
 * Checkbox view contract where SetChecked takes a nullable state while IsChecked returns a plain
 * bool. Changes are raised through CheckedChanged, typed with the generic delegate declared beside
 * it.
 */
using System;
using Bratera.Mobile;

namespace NoteDeFraisPortable.Model
{
    public delegate void ICheckedChanged<TEventArgs>(object sender, TEventArgs e);

    public interface ICheckBox : IView, IDisposable
    {
        event ICheckedChanged<EventArgs> CheckedChanged;
        void SetChecked(bool? isChecked);
        bool IsChecked();
        bool? GetSelectedSegementControlValue();

        void SetReadOnly(bool readOnly);
        bool IsReadOnly();

        void SetVisible(bool isVisible);
    }
}
