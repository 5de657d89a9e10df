using Android.Content;
using Android.Views;
using Android.Widget;

namespace com.quadevo.bratera.CustomWidget.SwipeMenuListView
{
    /// <summary>
    /// Wraps the list's own adapter: each row is the wrapped adapter's view inside a SwipeMenuLayout,
    /// with a menu built for the row's view type. Subclasses fill the menu and handle its clicks.
    /// </summary>
    public abstract class SwipeMenuAdapter : BaseAdapter, Interfaces
    {
        private readonly Context context;

        public IListAdapter WrappedAdapter { get; private set; }

        protected SwipeMenuAdapter(Context context, IListAdapter adapter)
        {
            this.context = context;
            WrappedAdapter = adapter;
        }

        public override int Count
        {
            get { return WrappedAdapter.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return WrappedAdapter.GetItem(position);
        }

        public override long GetItemId(int position)
        {
            return WrappedAdapter.GetItemId(position);
        }

        public override int ViewTypeCount
        {
            get { return WrappedAdapter.ViewTypeCount; }
        }

        public override int GetItemViewType(int position)
        {
            return WrappedAdapter.GetItemViewType(position);
        }

        /// <summary>
        /// A recycled row keeps its menu (rows are recycled by view type) and gets its content view
        /// refilled, closed; a new row gets its content view and a menu made for its view type.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            SwipeMenuLayout layout = convertView as SwipeMenuLayout;
            if (layout == null)
            {
                View contentView = WrappedAdapter.GetView(position, null, parent);
                SwipeMenu menu = new SwipeMenu(context);
                menu.ViewType = WrappedAdapter.GetItemViewType(position);
                CreateMenu(menu);
                SwipeMenuView menuView = new SwipeMenuView(menu, this);
                layout = new SwipeMenuLayout(contentView, menuView);
            }
            else
            {
                layout.CloseMenu();
                WrappedAdapter.GetView(position, layout.ContentView, parent);
            }
            layout.MenuView.Position = position;
            return layout;
        }

        public abstract void CreateMenu(SwipeMenu menu);

        public abstract void OnItemClick(SwipeMenuView view, SwipeMenu menu, int index);
    }
}
