// Stand-in for Mono.Android (not on this host): Android.Views' surfaces and gestures. No surface is
// ever made on this host, so a holder's callbacks are never called.
using Android.Content;
using Android.Util;

namespace Android.Views
{
    public partial interface ISurfaceHolder
    {
        void AddCallback(ISurfaceHolderCallback callback);

        void SetType(SurfaceType type);
    }

    public enum SurfaceType
    {
        Normal = 0,
        PushBuffers = 3,
    }

    public partial interface ISurfaceHolderCallback
    {
        void SurfaceChanged(ISurfaceHolder holder, Android.Graphics.Format format, int width, int height);

        void SurfaceCreated(ISurfaceHolder holder);

        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    /// <summary>No surface is made on this host: the holder never calls its callbacks.</summary>
    public partial class SurfaceView : View
    {
        readonly SurfaceHolder holder = new SurfaceHolder();

        public ISurfaceHolder Holder
        {
            get { return holder; }
        }

        sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
        {
            public void AddCallback(ISurfaceHolderCallback callback)
            {
            }

            public void SetType(SurfaceType type)
            {
            }
        }

        public SurfaceView(Context context)
            : base(context)
        {
        }

        public SurfaceView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    /// <summary>Reads the touches code hands it: a press is a down, a second press soon after is a double tap.</summary>
    public partial class GestureDetector : Java.Lang.Object
    {
        const long DoubleTapTimeoutMs = 300;

        readonly SimpleOnGestureListener listener;
        System.DateTime lastDown = System.DateTime.MinValue;

        public GestureDetector(Android.Content.Context context, SimpleOnGestureListener listener)
        {
            this.listener = listener;
        }

        public bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action != MotionEventActions.Down)
                return false;
            var now = System.DateTime.UtcNow;
            bool handled = listener.OnDown(e);
            if ((now - lastDown).TotalMilliseconds <= DoubleTapTimeoutMs)
            {
                lastDown = System.DateTime.MinValue;
                return listener.OnDoubleTap(e) || handled;
            }
            lastDown = now;
            return handled;
        }

        public partial class SimpleOnGestureListener : Java.Lang.Object
        {
            public virtual bool OnDown(MotionEvent e)
            {
                return false;
            }

            public virtual bool OnDoubleTap(MotionEvent e)
            {
                return false;
            }
        }
    }
}
