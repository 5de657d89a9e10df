/*
 * Wraps a list adapter so each row can carry a swipe menu, passing menu construction and menu-item
 * clicks to the creator and listener held by the owning SwipeMenuListView.
 */
using Android.Widget;
using Android.Content;
namespace com.quadevo.bratera.CustomWidget.SwipeMenuListView
{
    public class MySwipeAdapter : SwipeMenuAdapter
    {

        private SwipeMenuListView listView;

        public MySwipeAdapter(Context context, IListAdapter adapter, SwipeMenuListView listView) : base(context, adapter) { this.listView = listView; }


        public override void CreateMenu(SwipeMenu menu)
        {
            if (listView.MenuCreator != null)
            {
                listView.MenuCreator.Create(menu);
            }
        }

        public override void OnItemClick(SwipeMenuView view, SwipeMenu menu, int index)
        {
            bool keepMenuOpen = false;
            if (listView.OnMenuItemClickListener != null)
            {
                // The listener's return value decides whether the open menu stays open; with no
                // listener set, the menu always closes.
                keepMenuOpen = listView.OnMenuItemClickListener.OnMenuItemClick(view.Position, menu, index);
            }
            if (listView.TouchView != null && !keepMenuOpen)
            {
                listView.TouchView.SmoothCloseMenu();
            }
        }

    }
}
