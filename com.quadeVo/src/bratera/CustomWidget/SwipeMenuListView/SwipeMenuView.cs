using Android.Views;
using Android.Widget;

namespace com.quadevo.bratera.CustomWidget.SwipeMenuListView
{
    /// <summary>
    /// The row's menu: one view a menu item (icon and/or title on its background, its width), in
    /// order. A click on an item is passed to the listener with the item's index.
    /// </summary>
    public class SwipeMenuView : LinearLayout
    {
        private readonly SwipeMenu menu;
        private readonly Interfaces onItemClickListener;

        /// <summary>
        /// The list position of the row showing this menu.
        /// </summary>
        public int Position { get; set; }

        public SwipeMenuView(SwipeMenu menu, Interfaces onItemClickListener) : base(menu.Context)
        {
            this.menu = menu;
            this.onItemClickListener = onItemClickListener;
            Orientation = Orientation.Horizontal;
            for (int i = 0; i < menu.Items.Count; i++)
            {
                AddItem(menu.Items[i], i);
            }
        }

        /// <summary>
        /// Sum of the items' widths, in px: how far the row slides to show the whole menu.
        /// </summary>
        public int MenuWidth
        {
            get
            {
                int width = 0;
                foreach (SwipeMenuItem item in menu.Items)
                {
                    width += item.Width;
                }
                return width;
            }
        }

        private void AddItem(SwipeMenuItem item, int index)
        {
            LinearLayout itemView = new LinearLayout(Context);
            itemView.Id = index;
            itemView.Orientation = Orientation.Vertical;
            itemView.LayoutParameters = new LinearLayout.LayoutParams(item.Width, ViewGroup.LayoutParams.MatchParent);
            itemView.Background = item.Background;
            if (item.Icon != null)
            {
                ImageView icon = new ImageView(Context);
                icon.SetImageDrawable(item.Icon);
                itemView.AddView(icon);
            }
            if (!string.IsNullOrEmpty(item.Title))
            {
                TextView title = new TextView(Context);
                title.Text = item.Title;
                title.SetTextColor(item.TitleColor);
                title.SetTextSize(Android.Util.ComplexUnitType.Sp, item.TitleSize);
                itemView.AddView(title);
            }
            itemView.Click += (sender, e) => onItemClickListener?.OnItemClick(this, menu, index);
            AddView(itemView);
        }
    }
}
