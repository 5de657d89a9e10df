/*
 * Holds the state of one item-picking screen in a single static instance. Callers get it through
 * GetInstance and configure items, mode and callbacks with Init. The screen then toggles entries
 * through OnItemTapped, may replace the list through RefreshAndSetItems, and finishes with
 * ItemSelectionDone. Init writes through the static instance, so GetInstance must have run first.
 * Because the instance outlives each use, any value the next Init call does not overwrite carries
 * over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using XamlForms.Models;

namespace XamlForms.Selector
{
    public class ItemSelectorViewModel
    {
        /// <summary>
        /// Single shared instance, created lazily by GetInstance; Init reads and writes it
        /// directly.
        /// </summary>
        private static volatile ItemSelectorViewModel current;

        public List<IWithId> Items { get; set; }
        public List<ISelectable> SelectedItems { get; private set; } = new List<ISelectable>();
        public Action<List<Guid>> OnItemsSelectionDone { get; set; }
        public Action<List<IWithId>> OnItemsAsObjectsSelectionDone { get; set; }
        public Action<int, Action<Action>> OnItemSelectedAction { get; set; }
        // refresh items from back
        private Func<string, Task<List<IWithId>>> RefreshItems { get; set; }

        // Config section
        public string PageTitle { get; set; }
        public bool IsMultiItemSelector { get; set; }
        public bool ShouldReturnObject { get; set; }
        public bool IsRefreshable { get; set; }

        private ItemSelectorViewModel() { }

        public static ItemSelectorViewModel GetInstance()
        {
            if (current == null)
            {
                current = new ItemSelectorViewModel();
            }
            return current;
        }

        /// <summary>
        /// The flags default to false rather than null, so leaving one out resets it; only an
        /// explicit null keeps the previous value, e.g. Init(isMultiItemSelector: null) keeps the
        /// old mode. RefreshItems and OnItemsAsObjectsSelectionDone are updated only when the
        /// matching flag is now true, while SelectedItems is always replaced, by an empty list when
        /// none is given.
        /// </summary>
        public void Init(
            IEnumerable<IWithId> items = null, 
            bool? isMultiItemSelector = false, 
            Action<List<Guid>> onItemsSelectionDone = null, 
            List<ISelectable> selectedItems = null,
            bool? shouldReturnObject = false,
            bool? isRefreshable = false,
            Action<List<IWithId>> onItemsObjectSelectionDone = null,
            Func<string, Task<List<IWithId>>> refreshItems = null)
        {
            current.IsMultiItemSelector = isMultiItemSelector ?? current.IsMultiItemSelector;
            current.ShouldReturnObject = shouldReturnObject ?? current.ShouldReturnObject;
            current.IsRefreshable = isRefreshable ?? current.IsRefreshable;
            current.OnItemsSelectionDone = onItemsSelectionDone ?? this.OnItemsSelectionDone;

            if (current.IsRefreshable)
                current.RefreshItems = refreshItems ?? this.RefreshItems;

            if (current.ShouldReturnObject)
                current.OnItemsAsObjectsSelectionDone = onItemsObjectSelectionDone ?? this.OnItemsAsObjectsSelectionDone;

            current.Items = items?.ToList() ?? this.Items;
            current.SelectedItems = selectedItems ?? new List<ISelectable>();

            // The cast yields null unless the passed sequence is itself typed as ISelectable, so
            // check marks are synced only in multi-select mode with selectable items: preselected
            // ones are checked and every other item is unchecked.
            if ((items as IEnumerable<ISelectable>) is var selectableItems && isMultiItemSelector == true && selectableItems != null)
            {
                foreach (var item in current.SelectedItems)
                    item.IsChecked = true;

                foreach (var item in selectableItems)
                    if (!current.SelectedItems.Contains(item))
                        item.IsChecked = false;
            }
        }

        public void OnItemTapped(ISelectable checkableItem)
        {
            if (checkableItem == null) return;
            
            // Tapping toggles: an item already in SelectedItems is unchecked and removed,
            // otherwise it is checked and added.
            if (SelectedItems.Contains(checkableItem))
            {
                checkableItem.IsChecked = false;
                SelectedItems.Remove(checkableItem);
                return;
            }
            checkableItem.IsChecked = true;
            SelectedItems.Add(checkableItem);
        }

        public void SetItems(List<IWithId> items)
        {
            this.Items = items;
        }

        public void ItemSelectionDone()
        {
            // Object mode hands back the selected items themselves, otherwise only their Ids; both
            // casts throw if a selected item does not implement IWithId.
            if (ShouldReturnObject)
            {
                OnItemsAsObjectsSelectionDone?.Invoke(SelectedItems.Cast<IWithId>().ToList());
                return;
            }
            OnItemsSelectionDone?.Invoke(SelectedItems.Select(item => ((IWithId)item).Id).ToList());
        }

        public async Task RefreshAndSetItems(string searchStr)
        {
            // Does nothing unless refresh was enabled and a refresh function was set by Init; a
            // result that IsNullOrEmpty flags leaves the current Items unchanged.
            if (!IsRefreshable)
                return;
            var refreshTask = RefreshItems?.Invoke(searchStr);
            if (refreshTask == null)
                return;
            var items = await refreshTask;
            if(!items.IsNullOrEmpty())
                SetItems(items);
        }
    }
}
