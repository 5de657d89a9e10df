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

    /// <summary>No surface is made on this host: the holder keeps its callbacks and never calls them.</summary>
    public partial class SurfaceView : View
    {
        readonly SurfaceHolder holder = new SurfaceHolder();

        public ISurfaceHolder Holder
        {
            get { return holder; }
        }

        sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
        {
            readonly System.Collections.Generic.List<ISurfaceHolderCallback> callbacks = new System.Collections.Generic.List<ISurfaceHolderCallback>();

            public void AddCallback(ISurfaceHolderCallback callback)
            {
                callbacks.Add(callback);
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

    public partial class GestureDetector : Java.Lang.Object
    {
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
