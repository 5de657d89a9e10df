// Stand-in for Mono.Android (not on this host): Android.Views.View, a plain in-memory view: it keeps
// its id, tag, visibility, size, listeners and children; nothing is measured or drawn.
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
        IOnLongClickListener longClickListener;
        IOnTouchListener touchListener;
        IOnDragListener dragListener;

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

        public virtual float ScaleX { get; set; } = 1f;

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

        public int Width { get; private set; }

        public int Height { get; private set; }

        public int MeasuredWidth
        {
            get { return Width; }
        }

        public int MeasuredHeight
        {
            get { return Height; }
        }

        public int Left { get; private set; }

        public int Top { get; private set; }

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

        public virtual bool VerticalScrollBarEnabled { get; set; } = true;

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

        public Android.OS.IBinder ApplicationWindowToken
        {
            get { return null; }
        }

        public Android.Content.Res.Resources Resources
        {
            get { return Context?.Resources ?? Android.Content.Res.Resources.System; }
        }

        public event EventHandler Click;

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<TouchEventArgs> Touch;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public event EventHandler<DragEventArgs> Drag;

        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        public event EventHandler<ViewDetachedFromWindowEventArgs> ViewDetachedFromWindow;

        public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();

        public void SetOnClickListener(IOnClickListener l)
        {
            clickListener = l;
        }

        public void SetOnLongClickListener(IOnLongClickListener l)
        {
            longClickListener = l;
        }

        public void SetOnTouchListener(IOnTouchListener l)
        {
            touchListener = l;
        }

        public void SetOnDragListener(IOnDragListener l)
        {
            dragListener = l;
        }

        public virtual bool PerformClick()
        {
            if (!Enabled)
                return false;
            clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return clickListener != null || Click != null;
        }

        public virtual bool PerformLongClick()
        {
            if (longClickListener != null)
                return longClickListener.OnLongClick(this);
            var args = new LongClickEventArgs(true);
            LongClick?.Invoke(this, args);
            return LongClick != null && args.Handled;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (touchListener != null && touchListener.OnTouch(this, e))
                return true;
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                    return true;
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        public bool DispatchDragEvent(DragEvent e)
        {
            if (dragListener != null)
                return dragListener.OnDrag(this, e);
            var args = new DragEventArgs(true, e);
            Drag?.Invoke(this, args);
            return Drag != null && args.Handled;
        }

        public virtual bool RequestFocus()
        {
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

        public virtual void SetMinimumHeight(int minHeight)
        {
        }

        public virtual void SetMinimumWidth(int minWidth)
        {
        }

        /// <summary>Gives the view a size, as a layout pass would; OnSizeChanged and LayoutChange follow.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            int oldWidth = Width, oldHeight = Height, oldLeft = Left, oldTop = Top;
            Left = l;
            Top = t;
            Width = r - l;
            Height = b - t;
            if (oldWidth != Width || oldHeight != Height)
                OnSizeChanged(Width, Height, oldWidth, oldHeight);
            LayoutChange?.Invoke(this, new LayoutChangeEventArgs(l, t, r, b, oldLeft, oldTop, oldLeft + oldWidth, oldTop + oldHeight));
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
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

        public virtual bool CanScrollVertically(int direction)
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
            action();
            return true;
        }

        public bool Post(Java.Lang.IRunnable action)
        {
            action.Run();
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(t => action());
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
            outLocation[0] = Left;
            outLocation[1] = Top;
        }

        public bool GetGlobalVisibleRect(Rect r)
        {
            r.Set(Left, Top, Left + Width, Top + Height);
            return Visibility == ViewStates.Visible;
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

        public partial class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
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

        public partial class DragEventArgs : EventArgs
        {
            public DragEventArgs(bool handled, DragEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public DragEvent Event { get; private set; }
        }

        public partial class ViewDetachedFromWindowEventArgs : EventArgs
        {
            public ViewDetachedFromWindowEventArgs(View detachedView)
            {
                DetachedView = detachedView;
            }

            public View DetachedView { get; private set; }
        }

        public partial class LayoutChangeEventArgs : EventArgs
        {
            public LayoutChangeEventArgs(int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
                OldLeft = oldLeft;
                OldTop = oldTop;
                OldRight = oldRight;
                OldBottom = oldBottom;
            }

            public int Left { get; private set; }

            public int Top { get; private set; }

            public int Right { get; private set; }

            public int Bottom { get; private set; }

            public int OldLeft { get; private set; }

            public int OldTop { get; private set; }

            public int OldRight { get; private set; }

            public int OldBottom { get; private set; }
        }

        public static partial class MeasureSpec
        {
            public static int GetSize(int measureSpec)
            {
                return measureSpec & 0x3fffffff;
            }

            public static MeasureSpecMode GetMode(int measureSpec)
            {
                return (MeasureSpecMode)(measureSpec & unchecked((int)0xc0000000));
            }

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode)
            {
                return (size & 0x3fffffff) | (int)mode;
            }
        }
    }

    /// <summary>No layout pass runs on this host, so GlobalLayout is never raised.</summary>
    public sealed partial class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler GlobalLayout;
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000,
        AtMost = unchecked((int)0x80000000),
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
