/*
 * Disables the SwipeRefreshLayout while a list row is being swiped and re-enables it when the
 * swipe ends, so the refresh gesture cannot start during a row swipe. The row position is ignored.
 */
using AndroidX.SwipeRefreshLayout.Widget;

namespace com.quadevo.bratera.CustomWidget
{
    public class ListOnSwipeListener : SwipeMenuListView.IOnSwipeListener
    {
        private SwipeRefreshLayout swipeRefreshLayout;

        public ListOnSwipeListener(SwipeRefreshLayout swipeRefreshLayout)
        {
            this.swipeRefreshLayout = swipeRefreshLayout;
        }

        public void OnSwipeEnd(int position)
        {
            swipeRefreshLayout.Enabled = true;
        }

        public void OnSwipeStart(int position)
        {
            swipeRefreshLayout.Enabled = false;
        }
    }
}
