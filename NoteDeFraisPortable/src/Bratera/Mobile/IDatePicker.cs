/*
 * Platform-neutral date picker: nullable date, hint, read-only and visibility switches, and a
 * change event.
 */
using System;

using Bratera.Mobile;

namespace Bratera.Mobile
{
    public interface IDatePicker : IView, IDisposable
    {
        DateTime? Date { get; set; }

        void SetReadOnly(bool readOnly);

        void SetVisible(bool isVisible);

        event ITextBoxTextChanged DateChanged;

        string Hint { get; set; }
    }
}
