// Stand-in for Mono.Android (not on this host): what a touch does to a view, for a driver acting as the
// user: whether a view takes clicks, and a click or a long press on an item of a list.
using Android.Views;

namespace Android.Views
{
    public partial class View
    {
        /// <summary>True when a click listener or Click handler is set.</summary>
        public bool HasOnClickListeners()
        {
            return clickListener != null || Click != null;
        }
    }
}

namespace Android.Widget
{
    public abstract partial class AdapterView
    {
        /// <summary>A click on the item at position: its item click listener and ItemClick; false when none is set.</summary>
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            OnItemClickListener?.OnItemClick(this, view, position, id);
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return OnItemClickListener != null || ItemClick != null;
        }

        /// <summary>A long press on the item at position: ItemLongClick; false when none is set.</summary>
        public virtual bool PerformItemLongClick(View view, int position, long id)
        {
            ItemLongClick?.Invoke(this, new ItemLongClickEventArgs(true, this, view, position, id));
            return ItemLongClick != null;
        }
    }
}
