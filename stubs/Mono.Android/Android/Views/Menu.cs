// Stand-in for Mono.Android (not on this host): Android.Views' menus and inflaters: a menu keeps its
// items in a list; an inflated layout or menu is read from the app's resources when the host has them.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Java.Lang;

namespace Android.Views
{
    public partial interface IMenu
    {
        IMenuItem Add(string title);

        IMenuItem Add(ICharSequence title);

        IMenuItem Add(int groupId, int itemId, int order, string title);

        IMenuItem FindItem(int id);

        IMenuItem GetItem(int index);

        int Size();
    }

    public partial interface IMenuItem
    {
        int ItemId { get; }

        ICharSequence TitleFormatted { get; }

        Drawable Icon { get; }

        bool IsVisible { get; }

        View ActionView { get; }

        IMenuItem SetIcon(int iconRes);

        IMenuItem SetIcon(Drawable icon);

        IMenuItem SetTitle(string title);

        IMenuItem SetTitle(ICharSequence title);

        IMenuItem SetVisible(bool visible);

        IMenuItem SetEnabled(bool enabled);

        IMenuItem SetChecked(bool @checked);

        void SetShowAsAction(ShowAsAction actionEnum);
    }

    public enum ShowAsAction
    {
        Never = 0,
        IfRoom = 1,
        Always = 2,
        WithText = 4,
    }

    partial class MenuStandIn : Java.Lang.Object, IMenu
    {
        readonly List<MenuItemStandIn> items = new List<MenuItemStandIn>();

        public IMenuItem Add(string title)
        {
            return Add(0, title);
        }

        public IMenuItem Add(ICharSequence title)
        {
            return Add(0, title?.ToString());
        }

        /// <summary>
        /// groupId and order are ignored here, so items keep the order they were added in; Android
        /// sorts menu items by their order value.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            return Add(itemId, title);
        }

        internal IMenuItem Add(int id, string title)
        {
            var item = new MenuItemStandIn(id, title);
            items.Add(item);
            return item;
        }

        public IMenuItem FindItem(int id)
        {
            return items.Find(i => i.ItemId == id);
        }

        public IMenuItem GetItem(int index)
        {
            return items[index];
        }

        public int Size()
        {
            return items.Count;
        }
    }

    partial class MenuItemStandIn : Java.Lang.Object, IMenuItem
    {
        string title;

        internal MenuItemStandIn(int id, string title)
        {
            ItemId = id;
            this.title = title;
        }

        public int ItemId { get; private set; }

        public ICharSequence TitleFormatted
        {
            get { return title == null ? null : new String(title); }
        }

        public Drawable Icon { get; private set; }

        public bool IsVisible { get; private set; } = true;

        public View ActionView { get; internal set; }

        public IMenuItem SetIcon(int iconRes)
        {
            // Any nonzero id gives a blank ColorDrawable here rather than the drawable of that
            // resource, which Android loads.
            Icon = iconRes == 0 ? null : new ColorDrawable();
            return this;
        }

        public IMenuItem SetIcon(Drawable icon)
        {
            Icon = icon;
            return this;
        }

        public IMenuItem SetTitle(string title)
        {
            this.title = title;
            return this;
        }

        public IMenuItem SetTitle(ICharSequence title)
        {
            return SetTitle(title?.ToString());
        }

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        /// <summary>
        /// The flag is dropped in this stub, whereas Android records the item's enabled state.
        /// </summary>
        public IMenuItem SetEnabled(bool enabled)
        {
            return this;
        }

        /// <summary>
        /// The flag is dropped in this stub, whereas Android records the item's checked state.
        /// </summary>
        public IMenuItem SetChecked(bool @checked)
        {
            return this;
        }

        /// <summary>
        /// Empty here, whereas Android records how the item shows in the app bar.
        /// </summary>
        public void SetShowAsAction(ShowAsAction actionEnum)
        {
        }
    }

    public partial class MenuInflater : Java.Lang.Object
    {
        readonly Context context;

        public MenuInflater(Context context)
        {
            this.context = context;
        }

        /// <summary>The items of the app's menu resource (see LayoutInflation) added to the menu.</summary>
        public void Inflate(int menuRes, IMenu menu)
        {
            // Only a MenuStandIn receives items; any other IMenu is left as it is, whereas Android
            // inflates into any menu.
            if (menu is MenuStandIn standIn)
                LayoutInflation.InflateMenu(context, menuRes, standIn);
        }
    }

    public partial class LayoutInflater : Java.Lang.Object
    {
        public LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        /// <summary>The views of the app's layout (see LayoutInflation); an empty frame for a layout the app does not carry.</summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var inflated = LayoutInflation.Inflate(Context, resource, root, attachToRoot);
            if (inflated != null)
                return inflated;
            // Android throws Resources.NotFoundException for a layout it cannot find; this stub
            // gives an empty FrameLayout instead, attached to root when asked.
            var view = new Android.Widget.FrameLayout(Context);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }
    }

    public partial class MotionEvent : Java.Lang.Object
    {
        readonly float x;
        readonly float y;

        MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            this.x = x;
            this.y = y;
        }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            // downTime, eventTime and metaState are dropped here, whereas Android keeps them on
            // the event.
            return new MotionEvent(action, x, y);
        }

        public static MotionEvent Obtain(MotionEvent other)
        {
            return new MotionEvent(other.Action, other.x, other.y);
        }

        public MotionEventActions Action { get; set; }

        public float GetX()
        {
            return x;
        }

        public float GetY()
        {
            return y;
        }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4,
    }

    public partial class DragEvent : Java.Lang.Object
    {
    }

    /// <summary>Nothing moves on this host: each property is set at once and the end action runs.</summary>
    public partial class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;

        internal ViewPropertyAnimator(View view)
        {
            this.view = view;
        }

        Java.Lang.IRunnable endAction;

        public ViewPropertyAnimator Alpha(float value)
        {
            view.Alpha = value;
            return this;
        }

        public ViewPropertyAnimator ScaleY(float value)
        {
            view.ScaleY = value;
            return this;
        }

        public ViewPropertyAnimator TranslationY(float value)
        {
            view.TranslationY = value;
            return this;
        }

        public ViewPropertyAnimator SetDuration(long duration)
        {
            return this;
        }

        public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable runnable)
        {
            endAction = runnable;
            return this;
        }

        public void Start()
        {
            var action = endAction;
            endAction = null;
            action?.Run();
        }
    }
}
