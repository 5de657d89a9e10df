// Stand-in for AndroidX's layout widgets (SwipeRefreshLayout, ViewPager, NestedScrollView,
// DrawerLayout, ConstraintLayout; not served off an Android SDK): plain view groups.
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public partial class SwipeRefreshLayout : ViewGroup
    {
        public bool Refreshing { get; set; }

        public event System.EventHandler Refresh;

        public SwipeRefreshLayout(Context context)
            : base(context)
        {
        }

        public SwipeRefreshLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        /// <summary>A user's pull on the layout (not in AndroidX's API): it shows the spinner and tells the refresh listeners.</summary>
        public void PerformPull()
        {
            Refreshing = true;
            Refresh?.Invoke(this, System.EventArgs.Empty);
        }
    }
}

namespace AndroidX.ViewPager.Widget
{
    public partial class ViewPager : ViewGroup
    {
        readonly System.Collections.Generic.List<IOnPageChangeListener> pageChangeListeners = new System.Collections.Generic.List<IOnPageChangeListener>();

        PagerAdapter adapter;

        // A fragments' adapter puts its pages in the pager once the activity starts (at once if it has); only the
        // current page shows.
        public PagerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                adapter = value;
                (Context as AndroidX.Fragment.App.FragmentActivity)?.PopulateWhenStarted(this);
            }
        }

        internal void Populate()
        {
            adapter?.Populate(this);
            ShowCurrent();
        }

        void ShowCurrent()
        {
            for (int i = 0; adapter != null && i < adapter.Count; i++)
            {
                var page = adapter.PageView(i);
                if (page != null)
                    page.Visibility = i == CurrentItem ? ViewStates.Visible : ViewStates.Invisible;
            }
        }

        public int CurrentItem { get; private set; }

        /// <summary>
        /// This stub does not clamp the item to the adapter's pages, whereas AndroidX does.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (CurrentItem == item)
                return;
            CurrentItem = item;
            ShowCurrent();
            foreach (var listener in pageChangeListeners.ToArray())
                listener.OnPageSelected(item);
            // Then the pages scroll to it: the listeners hear where the scroll ends.
            foreach (var listener in pageChangeListeners.ToArray())
                listener.OnPageScrolled(item, 0, 0);
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener)
        {
            pageChangeListeners.Add(listener);
        }

        public partial interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);

            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);

            void OnPageSelected(int position);
        }

        public ViewPager(Context context)
            : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public abstract partial class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return null;
        }

        /// <summary>
        /// This stub does nothing here, whereas AndroidX has the pager refresh its pages.
        /// </summary>
        public void NotifyDataSetChanged()
        {
        }

        internal virtual void Populate(ViewPager pager)
        {
        }

        internal virtual View PageView(int position)
        {
            return null;
        }
    }
}

namespace AndroidX.Core.Widget
{
    public partial class NestedScrollView : FrameLayout
    {
        public void SmoothScrollTo(int x, int y)
        {
            // This stub jumps at once, whereas AndroidX animates the scroll.
            ScrollTo(x, y);
        }

        public NestedScrollView(Context context)
            : base(context)
        {
        }

        public NestedScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    public partial class DrawerLayout : ViewGroup
    {
        bool open;

        /// <summary>
        /// This stub keeps one flag for all drawers and ignores the gravity, whereas AndroidX
        /// checks the drawer at that edge.
        /// </summary>
        public bool IsDrawerOpen(int drawerGravity)
        {
            return open;
        }

        public void OpenDrawer(int gravity)
        {
            open = true;
        }

        public void CloseDrawers()
        {
            open = false;
        }

        public DrawerLayout(Context context)
            : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}

namespace AndroidX.ConstraintLayout.Widget
{
    public partial class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context)
            : base(context)
        {
        }

        public ConstraintLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}
