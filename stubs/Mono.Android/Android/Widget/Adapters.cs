// Stand-in for Mono.Android (not on this host): Android.Widget's adapter views (lists, spinners) and
// adapters. An adapter view keeps its adapter and selection; selecting an item from code raises the
// same events the device would. A list inflated with android:choiceMode="multipleChoice" toggles an
// item's checked state on a click, before its listeners hear of it. A spinner given an adapter selects
// its first item, and its listeners hear of it at the next layout, as on a device: once the host has
// settled the screens (after a screen is started or finished), or shortly after when the adapter came
// outside such a step.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial interface IAdapter
    {
        int Count { get; }

        bool IsEmpty { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);

        int ViewTypeCount { get; }

        int GetItemViewType(int position);
    }

    public partial interface IListAdapter : IAdapter
    {
    }

    public partial interface ISpinnerAdapter : IAdapter
    {
    }

    public abstract partial class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        protected BaseAdapter()
        {
        }

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual bool IsEmpty
        {
            get { return Count == 0; }
        }

        public virtual int ViewTypeCount
        {
            get { return 1; }
        }

        public virtual int GetItemViewType(int position)
        {
            return 0;
        }

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetView(position, convertView, parent);
        }

        public virtual bool IsEnabled(int position)
        {
            return true;
        }

        /// <summary>
        /// On Android this tells the attached views that the data changed, so they redraw their
        /// items; in this stub it does nothing, so no list or spinner refreshes.
        /// </summary>
        public virtual void NotifyDataSetChanged()
        {
        }
    }

    public abstract partial class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }
    }

    public partial class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly List<T> objects;

        /// <summary>
        /// The textViewResourceId is ignored in this stub: GetView builds a plain TextView from the
        /// item's ToString(), where Android inflates that layout for each row.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            Context = context;
            this.objects = new List<T>(objects);
        }

        public ArrayAdapter(Context context, int textViewResourceId, T[] objects)
            : this(context, textViewResourceId, (IList<T>)objects)
        {
        }

        public Context Context { get; private set; }

        public override int Count
        {
            get { return objects.Count; }
        }

        public override T this[int position]
        {
            get { return objects[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            var item = objects[position];
            return item as Java.Lang.Object ?? (item is string text ? new Java.Lang.String(text) : null);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView as TextView ?? new TextView(Context);
            view.Text = objects[position]?.ToString();
            return view;
        }

        /// <summary>
        /// The resource is ignored in this stub, unlike Android, where the drop-down rows are built
        /// from it.
        /// </summary>
        public void SetDropDownViewResource(int resource)
        {
        }
    }

    public abstract partial class AdapterView : ViewGroup
    {
        static readonly List<AdapterView> waitingForLayout = new List<AdapterView>();
        /// <summary>
        /// The timer's callback runs on a thread-pool thread, so selection listeners that hear of a
        /// new adapter run off the calling thread, unlike on a device, where they run on the UI
        /// thread.
        /// </summary>
        static readonly System.Threading.Timer layoutTimer = new System.Threading.Timer(_ => LayoutWhenSettled());
        // The selection the listeners last heard of.
        int notifiedPosition = -1;

        protected AdapterView(Context context)
            : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected AdapterView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public IOnItemClickListener OnItemClickListener { get; set; }

        public IOnItemSelectedListener OnItemSelectedListener { get; set; }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public event EventHandler<NothingSelectedEventArgs> NothingSelected;

        public int SelectedItemPosition { get; private set; } = -1;

        /// <summary>
        /// Always 0 in this stub, and LastVisiblePosition is ChildCount - 1, since nothing scrolls;
        /// on Android both follow the scroll position.
        /// </summary>
        public virtual int FirstVisiblePosition
        {
            get { return 0; }
        }

        public virtual int LastVisiblePosition
        {
            get { return ChildCount - 1; }
        }

        public virtual View EmptyView { get; set; }

        /// <summary>Selects an item as a person's pick would, raising the selection events.</summary>
        public virtual void SetSelection(int position)
        {
            if (SelectedItemPosition == position)
                return;
            SelectedItemPosition = position;
            NotifySelection();
        }

        void NotifySelection()
        {
            var position = SelectedItemPosition;
            if (position == notifiedPosition)
                return;
            notifiedPosition = position;
            if (position < 0)
            {
                OnItemSelectedListener?.OnNothingSelected(this);
                NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
                return;
            }
            var view = SelectedView;
            OnItemSelectedListener?.OnItemSelected(this, view, position, position);
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, position));
        }

        /// <summary>The view showing the selected item: none for a list here; a spinner shows it.</summary>
        public virtual View SelectedView
        {
            get { return null; }
        }

        // A new adapter: the selection starts again at the given position, and the listeners hear of
        // it at the next layout.
        internal void SelectAtNextLayout(int position)
        {
            SelectedItemPosition = position;
            notifiedPosition = -1;
            lock (waitingForLayout)
            {
                if (!waitingForLayout.Contains(this))
                    waitingForLayout.Add(this);
            }
            layoutTimer.Change(100, System.Threading.Timeout.Infinite);
        }

        /// <summary>Lays out the views waiting for it: their listeners hear of a selection that changed.</summary>
        internal static void LayoutPending()
        {
            AdapterView[] views;
            lock (waitingForLayout)
            {
                views = waitingForLayout.ToArray();
                waitingForLayout.Clear();
            }
            foreach (var view in views)
                view.NotifySelection();
        }

        static void LayoutWhenSettled()
        {
            if (Android.App.ActivityHost.InLifecycleStep)
                layoutTimer.Change(100, System.Threading.Timeout.Infinite);
            else
                LayoutPending();
        }

        /// <summary>
        /// Always -1 in this stub; Android returns the position of the item under the point.
        /// </summary>
        public int PointToPosition(int x, int y)
        {
            return -1;
        }

        public partial class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id)
            {
                Handled = handled;
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public bool Handled { get; set; }

            public AdapterView Parent { get; private set; }

            public View View { get; private set; }

            public int Position { get; private set; }

            public long Id { get; private set; }
        }

        public partial class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent)
            {
                Parent = parent;
            }

            public AdapterView Parent { get; private set; }
        }

        public partial interface IOnItemClickListener
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public partial interface IOnItemSelectedListener
        {
            void OnItemSelected(AdapterView parent, View view, int position, long id);

            void OnNothingSelected(AdapterView parent);
        }

        public partial class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }

            public View View { get; private set; }

            public int Position { get; private set; }

            public long Id { get; private set; }
        }

        public partial class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }

            public View View { get; private set; }

            public int Position { get; private set; }

            public long Id { get; private set; }
        }
    }

    public abstract partial class AdapterView<T> : AdapterView
        where T : class, IAdapter
    {
        protected AdapterView(Context context)
            : base(context)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected AdapterView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract T Adapter { get; set; }
    }

    public abstract partial class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context)
            : base(context)
        {
        }

        protected AbsListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            // Only this constructor reads choiceMode, and only "multipleChoice"; Android also
            // honours it through the style constructor and handles single choice.
            if (attrs?.GetAttributeValue("http://schemas.android.com/apk/res/android", "choiceMode") == "multipleChoice")
                ChoiceMode = ChoiceMode.Multiple;
        }

        protected AbsListView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected AbsListView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public event EventHandler<RecyclerEventArgs> Recycler;

        public virtual ChoiceMode ChoiceMode { get; set; }

        public Android.Graphics.Drawables.Drawable Selector { get; set; } = new Android.Graphics.Drawables.ColorDrawable();

        readonly Android.Util.SparseBooleanArray checkedItems = new Android.Util.SparseBooleanArray();

        /// <summary>
        /// Stores the value in any choice mode; Android ignores it when ChoiceMode is None and
        /// clears the other items in single mode.
        /// </summary>
        public virtual void SetItemChecked(int position, bool value)
        {
            checkedItems.Put(position, value);
        }

        public bool IsItemChecked(int position)
        {
            return checkedItems.Get(position, false);
        }

        /// <summary>A click on an item: a multiple-choice list first toggles the item's checked state.</summary>
        public override bool PerformItemClick(View view, int position, long id)
        {
            if (ChoiceMode == ChoiceMode.Multiple)
                SetItemChecked(position, !IsItemChecked(position));
            return base.PerformItemClick(view, position, id);
        }

        public partial class RecyclerEventArgs : EventArgs
        {
            public RecyclerEventArgs(View view)
            {
                View = view;
            }

            public View View { get; private set; }
        }
    }

    public partial class ListView : AbsListView
    {
        public ListView(Context context)
            : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ListView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public ListView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override IListAdapter Adapter { get; set; }

        readonly System.Collections.Generic.List<View> headerViews = new System.Collections.Generic.List<View>();

        public int HeaderViewsCount
        {
            get { return headerViews.Count; }
        }

        public void AddHeaderView(View v)
        {
            headerViews.Add(v);
        }

        public bool RemoveHeaderView(View v)
        {
            return headerViews.Remove(v);
        }

        public void DeferNotifyDataSetChanged()
        {
            (Adapter as BaseAdapter)?.NotifyDataSetChanged();
        }
    }

    public abstract partial class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        protected AbsSpinner(Context context)
            : base(context)
        {
        }

        protected AbsSpinner(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        ISpinnerAdapter adapter;

        /// <summary>The spinner's items; a new adapter selects its first item (none when it is empty).</summary>
        public override ISpinnerAdapter Adapter
        {
            get { return adapter; }
            set
            {
                adapter = value;
                SelectAtNextLayout(value != null && value.Count > 0 ? 0 : -1);
            }
        }

        /// <summary>The view the adapter makes for the selected item, as the spinner shows it.</summary>
        public override View SelectedView
        {
            get { return adapter != null && SelectedItemPosition >= 0 && SelectedItemPosition < adapter.Count ? adapter.GetView(SelectedItemPosition, null, this) : null; }
        }
    }

    public partial class Spinner : AbsSpinner
    {
        public Java.Lang.Object SelectedItem
        {
            get { return SelectedItemPosition >= 0 && Adapter != null && SelectedItemPosition < Adapter.Count ? Adapter.GetItem(SelectedItemPosition) : null; }
        }

        public Spinner(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// The mode is ignored in this stub; Android uses it to show a dialog or a drop-down.
        /// </summary>
        public Spinner(Context context, SpinnerMode mode)
            : base(context)
        {
        }

        public Spinner(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public enum SpinnerMode
    {
        Dialog = 0,
        Dropdown = 1,
    }

    public enum ChoiceMode
    {
        None = 0,
        Single = 1,
        Multiple = 2,
    }

    /// <summary>A short message: Show raises it on the host's screen (its text, or its view's texts).</summary>
    public partial class Toast : Java.Lang.Object
    {
        public Toast(Context context)
        {
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context) { Text = text, Duration = duration };
        }

        public string Text { get; private set; }

        public ToastLength Duration { get; set; }

        public View View { get; set; }

        /// <summary>
        /// Gravity and offsets are ignored in this stub.
        /// </summary>
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset)
        {
        }

        /// <summary>
        /// Duration is not used; the message is recorded once on the host screen rather than shown
        /// for a time.
        /// </summary>
        public virtual void Show()
        {
            var texts = Text != null ? new List<string> { Text } : Android.App.HostScreen.TextsOf(View);
            Android.App.HostScreen.Show(new Android.App.HostScreen.Shown("toast", null, string.Join(" | ", texts), null));
        }

        /// <summary>
        /// Does nothing in this stub; on Android it hides a toast that is showing.
        /// </summary>
        public virtual void Cancel()
        {
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public partial class SearchView : LinearLayout
    {
        public SearchView(Context context)
            : base(context)
        {
        }
    }
}
