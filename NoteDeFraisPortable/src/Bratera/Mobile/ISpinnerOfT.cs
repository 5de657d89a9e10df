/*
 * Typed selection-list contract. It adds a current item, a change event, read-only switching and
 * data refresh to the non-generic spinner, and accepts only reference types that implement
 * IWithName.
 */
using Bratera.Service.Common;
using System;
using System.Collections.Generic;

namespace Bratera.Mobile
{
    public interface ISpinner<T> : ISpinner where T : class, IWithName
    {
        event ISpinnerItemChanged<EventArgs> ItemChanged;

        void OnItemSelectedOrTouchedListener(List<T> items, Action<int, Action<Action>> onItemSelectedOrTouchedAction, string customFieldTitle);

        T SelectedItem { get; set; }

        void SetReadOnly(bool readOnly);

        void RefreshData(List<T> data);

        int Id { get; }

        int Count { get; }

        bool IsSpinnerTriggred { get; set; }

        void NotifyDataChanged();

        void SetItemAndNotify(T item);
    }
}
