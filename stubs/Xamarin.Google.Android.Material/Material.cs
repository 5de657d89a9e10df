// Stand-in for Xamarin.Google.Android.Material (not served off an Android SDK): the Material views
// the app uses, as plain views keeping what the app sets; a tab selected from code raises TabSelected;
// a tab layout set up with a pager has a tab for each page, which turns the pager to it;
// a navigation view inflates the header and menu its layout names.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Tabs
{
    public partial class TabLayout : HorizontalScrollView
    {
        readonly List<Tab> tabs = new List<Tab>();

        public TabLayout(Context context)
            : base(context)
        {
        }

        public TabLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler<TabSelectedEventArgs> TabSelected;

        public Tab NewTab()
        {
            return new Tab(this);
        }

        public void AddTab(Tab tab)
        {
            tab.Position = tabs.Count;
            tabs.Add(tab);
        }

        public Tab GetTabAt(int index)
        {
            return index >= 0 && index < tabs.Count ? tabs[index] : null;
        }

        // As Android's: a tab for each of the pager's pages, with its page title; a tab selected turns the pager to its
        // page (the tab of the page showing stays selected: selecting it again leaves the pager as it is).
        public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager)
        {
            tabs.Clear();
            for (int i = 0; viewPager.Adapter != null && i < viewPager.Adapter.Count; i++)
                AddTab(NewTab().SetText(viewPager.Adapter.GetPageTitleFormatted(i)?.ToString()));
            TabSelected += (sender, e) => viewPager.SetCurrentItem(e.Tab.Position, true);
        }

        public partial class Tab : Java.Lang.Object
        {
            readonly TabLayout parent;

            internal Tab(TabLayout parent)
            {
                this.parent = parent;
            }

            public int Position { get; internal set; }

            public string Text { get; private set; }

            public Tab SetText(string text)
            {
                Text = text;
                return this;
            }

            public void Select()
            {
                parent.TabSelected?.Invoke(parent, new TabSelectedEventArgs(this));
            }
        }

        public partial class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab)
            {
                Tab = tab;
            }

            public Tab Tab { get; private set; }
        }
    }
}

namespace Google.Android.Material.FloatingActionButton
{
    public partial class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context)
            : base(context)
        {
        }

        public FloatingActionButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}

namespace Google.Android.Material.BottomSheet
{
    public partial class BottomSheetDialog : global::Android.App.Dialog
    {
        public BottomSheetDialog(Context context)
            : base(context)
        {
        }
    }
}

namespace Google.Android.Material.Navigation
{
    /// <summary>The drawer: the menu of its app:menu and the header view of its app:headerLayout, in front of its children.</summary>
    public partial class NavigationView : FrameLayout
    {
        const string AppNamespace = "http://schemas.android.com/apk/res-auto";

        readonly List<View> headers = new List<View>();

        public IMenu Menu { get; } = new MenuStandIn();

        public ColorStateList ItemIconTintList { get; set; }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public View GetHeaderView(int index)
        {
            return index >= 0 && index < headers.Count ? headers[index] : null;
        }

        public partial class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem)
            {
                Handled = handled;
                MenuItem = menuItem;
            }

            public bool Handled { get; set; }

            public IMenuItem MenuItem { get; private set; }
        }

        public NavigationView(Context context)
            : base(context)
        {
        }

        public NavigationView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            var headerLayout = attrs?.GetAttributeResourceValue(AppNamespace, "headerLayout", 0) ?? 0;
            if (headerLayout != 0)
            {
                var header = LayoutInflater.From(context).Inflate(headerLayout, this, false);
                headers.Add(header);
                AddView(header);
            }
            var menu = attrs?.GetAttributeResourceValue(AppNamespace, "menu", 0) ?? 0;
            if (menu != 0)
                new MenuInflater(context).Inflate(menu, Menu);
        }
    }
}
