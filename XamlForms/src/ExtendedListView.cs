using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// List view that shows a long list by pages of LimitLoadItems rows, the next page being added
    /// when the last shown row appears.
    /// </summary>
    public class ExtendedListView : ListView
    {
        private IList allItems;
        private ObservableCollection<object> shownItems;

        public int LimitLoadItems { get; set; }

        public ExtendedListView()
        {
            ItemAppearing += (sender, e) =>
            {
                if (allItems != null && shownItems != null && shownItems.Count < allItems.Count && e.Item == shownItems.LastOrDefault())
                    LoadNextItems();
            };
        }

        /// <summary>
        /// Shows the first LimitLoadItems items of the list (all of them when LimitLoadItems is not
        /// positive).
        /// </summary>
        public void SetItemsSource(IEnumerable items)
        {
            allItems = items?.Cast<object>().ToList();
            shownItems = new ObservableCollection<object>();
            if (allItems != null)
                LoadNextItems();
            ItemsSource = shownItems;
        }

        private void LoadNextItems()
        {
            var count = LimitLoadItems > 0 ? LimitLoadItems : allItems.Count;
            foreach (var item in allItems.Cast<object>().Skip(shownItems.Count).Take(count).ToList())
                shownItems.Add(item);
        }
    }
}
