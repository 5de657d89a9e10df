// Stand-in for AndroidX RecyclerView (Xamarin.AndroidX.RecyclerView, not served off an Android SDK):
// the list view (it keeps its adapter), its adapter, view holder (it keeps its item view) and layout manager.
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView : ViewGroup
    {
        public const int Vertical = 1;
        public const int Horizontal = 0;

        public RecyclerView(Context context)
            : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        LayoutManager layoutManager;
        Adapter adapter;
        readonly ItemAnimator itemAnimator = new SimpleItemAnimator();

        public bool HasFixedSize { get; set; }

        public bool NestedScrollingEnabled { get; set; } = true;

        /// <summary>
        /// This stub only stores the adapter and never creates or binds a view holder, unlike
        /// AndroidX.
        /// </summary>
        public void SetAdapter(Adapter adapter)
        {
            this.adapter = adapter;
        }

        public Adapter GetAdapter()
        {
            return adapter;
        }

        public void SetLayoutManager(LayoutManager layout)
        {
            layoutManager = layout;
        }

        public LayoutManager GetLayoutManager()
        {
            return layoutManager;
        }

        public ItemAnimator GetItemAnimator()
        {
            return itemAnimator;
        }

        /// <summary>
        /// This stub drops the listener and never tells it of children, unlike AndroidX.
        /// </summary>
        public void AddOnChildAttachStateChangeListener(IOnChildAttachStateChangeListener listener)
        {
        }

        public abstract partial class Adapter : Java.Lang.Object
        {
            public abstract int ItemCount { get; }

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            /// <summary>How often the data set was told changed (not in Android's API: the host's screen binds its rows again).</summary>
            public int DataSetChanges { get; private set; }

            /// <summary>
            /// This stub only counts the call, whereas AndroidX rebinds and lays out the shown
            /// items again.
            /// </summary>
            public void NotifyDataSetChanged()
            {
                DataSetChanges++;
            }
        }

        public abstract partial class ItemAnimator : Java.Lang.Object
        {
        }

        public partial class State : Java.Lang.Object
        {
        }

        public abstract partial class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }
        }

        public abstract partial class LayoutManager : Java.Lang.Object
        {
            public virtual void SmoothScrollToPosition(RecyclerView recyclerView, State state, int position)
            {
            }
        }

        public partial interface IOnChildAttachStateChangeListener
        {
            void OnChildViewAttachedToWindow(View view);

            void OnChildViewDetachedFromWindow(View view);
        }
    }

    public partial class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Vertical = 1;

        public LinearLayoutManager(Context context)
        {
        }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
        }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public partial class SimpleItemAnimator : RecyclerView.ItemAnimator
    {
        public bool SupportsChangeAnimations { get; set; } = true;
    }
}
