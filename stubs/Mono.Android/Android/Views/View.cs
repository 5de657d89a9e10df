// Stand-in for Mono.Android (not on this host): Android.Views.View, a plain in-memory view: it keeps
// its id, tag, visibility, click and touch listeners and children; nothing is laid out (its size stays
// 0), measured or drawn.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public partial class View : Java.Lang.Object
    {
        public const int NoId = -1;

        IOnClickListener clickListener;
        IOnTouchListener touchListener;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs)
            : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : this(context, attrs)
        {
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Context Context { get; private set; }

        public virtual int Id { get; set; } = NoId;

        public virtual Java.Lang.Object Tag { get; set; }

        public virtual ViewStates Visibility { get; set; }

        public virtual bool Enabled { get; set; } = true;

        public virtual bool Clickable { get; set; }

        public virtual bool Focusable { get; set; }

        public virtual bool FocusableInTouchMode { get; set; }

        public virtual bool Selected { get; set; }

        public bool HasFocus { get; private set; }

        public bool IsFocused
        {
            get { return HasFocus; }
        }

        public virtual float Alpha { get; set; } = 1f;

        public virtual float Rotation { get; set; }

        public virtual float TranslationX { get; set; }

        public virtual float TranslationY { get; set; }

        public virtual float ScaleY { get; set; } = 1f;

        public virtual float Elevation { get; set; }

        public virtual float TranslationZ { get; set; }

        public void SetZ(float z)
        {
            TranslationZ = z - Elevation;
        }

        public void SetOutlineAmbientShadowColor(int color)
        {
        }

        public void SetOutlineSpotShadowColor(int color)
        {
        }

        public void BringToFront()
        {
            if (Parent is ViewGroup parent)
            {
                parent.RemoveView(this);
                parent.AddView(this);
            }
        }

        public virtual int ScrollX { get; set; }

        public virtual int ScrollY { get; set; }

        public int Width { get; }

        public int Height { get; }

        public int MeasuredHeight
        {
            get { return Height; }
        }

        public int Left { get; }

        public int Top { get; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }

        public virtual Drawable Background { get; set; }

        public virtual Android.Content.Res.ColorStateList BackgroundTintList { get; set; }

        public virtual string ContentDescription { get; set; }

        public virtual string TransitionName { get; set; }

        public virtual TextAlignment TextAlignment { get; set; }

        public virtual bool LongClickable { get; set; }

        public virtual float PivotY { get; set; }

        public bool HasWindowFocus
        {
            get { return HasFocus; }
        }

        public float GetX()
        {
            return Left + TranslationX;
        }

        public virtual bool HorizontalScrollBarEnabled { get; set; } = true;

        public IViewParent Parent { get; internal set; }

        public View RootView
        {
            get
            {
                View view = this;
                while (view.Parent is View parent)
                    view = parent;
                return view;
            }
        }

        public Android.OS.IBinder WindowToken
        {
            get { return null; }
        }

        public Android.Content.Res.Resources Resources
        {
            get { return Context?.Resources ?? Android.Content.Res.Resources.System; }
        }

        public event EventHandler Click;

        public event EventHandler<TouchEventArgs> Touch;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public event EventHandler<ViewDetachedFromWindowEventArgs> ViewDetachedFromWindow;

        public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();

        public void SetOnClickListener(IOnClickListener l)
        {
            // Android also makes the view clickable when a listener is set; this stub leaves
            // Clickable unchanged.
            clickListener = l;
        }

        /// <summary>
        /// The listener is dropped here, whereas Android keeps it, makes the view long-clickable
        /// and calls it on a long press.
        /// </summary>
        public void SetOnLongClickListener(IOnLongClickListener l)
        {
        }

        public void SetOnTouchListener(IOnTouchListener l)
        {
            touchListener = l;
        }

        public void SetOnDragListener(IOnDragListener l)
        {
        }

        public virtual bool PerformClick()
        {
            if (!Enabled)
                return false;
            clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return clickListener != null || Click != null;
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        /// <summary>A touch on the view: its touch listener, then its Touch handlers, then OnTouchEvent, as Android passes it.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Enabled && touchListener != null && touchListener.OnTouch(this, e))
                return true;
            if (Enabled && Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                    return true;
            }
            return OnTouchEvent(e);
        }

        public virtual bool RequestFocus()
        {
            // The view takes focus even when Focusable is false, and no other view loses focus;
            // Android refuses focus to a view that cannot take it.
            if (!HasFocus)
            {
                HasFocus = true;
                FocusChange?.Invoke(this, new FocusChangeEventArgs(true, true));
            }
            return true;
        }

        public virtual void ClearFocus()
        {
            if (HasFocus)
            {
                HasFocus = false;
                FocusChange?.Invoke(this, new FocusChangeEventArgs(true, false));
            }
        }

        public virtual View FindViewById(int id)
        {
            return id != NoId && Id == id ? this : null;
        }

        public T FindViewById<T>(int id)
            where T : View
        {
            return FindViewById(id) as T;
        }

        public virtual View FindViewWithTag(Java.Lang.Object tag)
        {
            // A view with no tag matches a null tag here, whereas Android returns null for a null
            // tag.
            return Equals(Tag, tag) ? this : null;
        }

        public void SetTag(int key, Java.Lang.Object tag)
        {
            keyedTags[key] = tag;
        }

        public Java.Lang.Object GetTag(int key)
        {
            return keyedTags.TryGetValue(key, out var tag) ? tag : null;
        }

        readonly System.Collections.Generic.Dictionary<int, Java.Lang.Object> keyedTags = new System.Collections.Generic.Dictionary<int, Java.Lang.Object>();

        public virtual void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public virtual void SetBackgroundResource(int resid)
        {
            // Any nonzero id gives a blank ColorDrawable rather than the resource's drawable,
            // which Android loads.
            Background = resid == 0 ? null : new ColorDrawable();
        }

        public virtual void SetBackgroundDrawable(Drawable background)
        {
            Background = background;
        }

        public void SetBackground(Drawable background)
        {
            Background = background;
        }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        protected virtual void OnFinishInflate()
        {
        }

        internal void FinishInflate()
        {
            OnFinishInflate();
        }

        public virtual void Draw(Canvas canvas)
        {
            OnDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        public virtual void Invalidate()
        {
        }

        public virtual void RequestLayout()
        {
        }

        public virtual bool CanScrollHorizontally(int direction)
        {
            return false;
        }

        public virtual void ScrollTo(int x, int y)
        {
            ScrollX = x;
            ScrollY = y;
        }

        public bool Post(Action action)
        {
            // The action runs at once on the calling thread; Android queues it to run later on the
            // UI thread.
            action();
            return true;
        }

        public bool Post(Java.Lang.IRunnable action)
        {
            action.Run();
            return true;
        }

        public ViewPropertyAnimator Animate()
        {
            return new ViewPropertyAnimator(this);
        }

        public virtual void StartAnimation(Android.Views.Animations.Animation animation)
        {
            animation?.RunOn(this);
        }

        public virtual void ClearAnimation()
        {
        }

        public void GetLocationOnScreen(int[] outLocation)
        {
            // Left and Top are always 0 here, so the result is (0, 0), whereas Android writes the
            // view's real position on screen.
            outLocation[0] = Left;
            outLocation[1] = Top;
        }

        public partial interface IOnClickListener
        {
            void OnClick(View v);
        }

        public partial interface IOnLongClickListener
        {
            bool OnLongClick(View v);
        }

        public partial interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public partial interface IOnDragListener
        {
            bool OnDrag(View v, DragEvent e);
        }

        public partial class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; private set; }
        }

        public partial class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool handled, bool hasFocus)
            {
                Handled = handled;
                HasFocus = hasFocus;
            }

            public bool Handled { get; set; }

            public bool HasFocus { get; private set; }
        }

        public partial class ViewDetachedFromWindowEventArgs : EventArgs
        {
            public ViewDetachedFromWindowEventArgs(View detachedView)
            {
                DetachedView = detachedView;
            }

            public View DetachedView { get; private set; }
        }
    }

    /// <summary>No layout pass runs on this host, so GlobalLayout is never raised.</summary>
    public sealed partial class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler GlobalLayout;
    }

    public enum TextAlignment
    {
        Inherit = 0,
        Gravity = 1,
        TextStart = 2,
        TextEnd = 3,
        Center = 4,
        ViewStart = 5,
        ViewEnd = 6,
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public partial interface IViewParent : Android.Runtime.IJavaObject
    {
    }

}
