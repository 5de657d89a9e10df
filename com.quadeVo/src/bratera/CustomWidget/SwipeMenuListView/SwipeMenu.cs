/*
 * Holds an ordered, growable list of SwipeMenuItem entries for one row, tagged with a ViewType.
 * Duplicates are allowed, and RemoveMenuItem drops the first reference-equal item. GetMenuItem
 * throws for an index outside the list.
 */
using System.Collections.Generic;
using Android.Content;

namespace com.quadevo.bratera.CustomWidget.SwipeMenuListView
{
    public class SwipeMenu
    {
        public Context Context { get; internal set; }

        public List<SwipeMenuItem> Items { get; set; }

        public int ViewType { get; set; }

        public SwipeMenu(Context context)
        {
            Context = context;
            Items = new List<SwipeMenuItem>();
        }

        public void AddMenuItem(SwipeMenuItem item)
        {
            Items.Add(item);
        }

        public void AddMenuItems(List<SwipeMenuItem> items)
        {
            Items.AddRange(items);
        }

        public void RemoveMenuItem(SwipeMenuItem item)
        {
            Items.Remove(item);
        }

        public SwipeMenuItem GetMenuItem(int index)
        {
            return Items[index];
        }
    }
}
