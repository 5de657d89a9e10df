// Stand-in for Mono.Android (not on this host): Android.Views.Window, a screen's or dialog's window:
// a decor frame (id android.R.id.content) holding the content view, plus its attributes.
using System;
using Android.Content;
using Android.Widget;

namespace Android.Views
{
    public partial class Window : Java.Lang.Object
    {
        readonly FrameLayout decor;

        public Window(Context context)
        {
            Context = context;
            decor = new FrameLayout(context) { Id = Android.Resource.Id.Content };
        }

        public Context Context { get; private set; }

        public View DecorView
        {
            get { return decor; }
        }

        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        public View CurrentFocus
        {
            // Always null here, whereas Android returns the focused view in the window.
            get { return null; }
        }

        public void SetContentView(View view)
        {
            decor.RemoveAllViews();
            if (view != null)
                decor.AddView(view);
        }

        public View FindViewById(int id)
        {
            return decor.FindViewById(id);
        }

        /// <summary>
        /// The flags are dropped in this stub, whereas Android applies them to the window.
        /// </summary>
        public void AddFlags(WindowManagerFlags flags)
        {
        }

        public bool RequestFeature(WindowFeatures featureId)
        {
            return true;
        }

        public void SetStatusBarColor(Android.Graphics.Color color)
        {
        }

        public void SetBackgroundDrawableResource(int resId)
        {
            decor.SetBackgroundResource(resId);
        }
    }

    public partial class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams()
            : base(MatchParent, MatchParent)
        {
        }

        public GravityFlags Gravity { get; set; }

        public int WindowAnimations { get; set; }

        public void CopyFrom(WindowManagerLayoutParams o)
        {
            Width = o.Width;
            Height = o.Height;
            Gravity = o.Gravity;
            WindowAnimations = o.WindowAnimations;
        }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Fullscreen = 0x400,
        ForceNotFullscreen = 0x800,
    }

    public enum WindowFeatures
    {
        ContextMenu = 6,
        NoTitle = 1,
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Left = 3,
        Right = 5,
        Top = 48,
        Bottom = 80,
        CenterVertical = 16,
        CenterHorizontal = 1,
        Center = 17,
        Start = 8388611,
        FillHorizontal = 7,
    }

    public partial class WindowManagerBadTokenException : Android.Util.AndroidRuntimeException
    {
        public WindowManagerBadTokenException(string message)
            : base(message)
        {
        }
    }

    public partial interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    sealed partial class WindowManagerStandIn : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    /// <summary>The host's display, upright.</summary>
    public partial class Display : Java.Lang.Object
    {
        public SurfaceOrientation Rotation
        {
            get { return SurfaceOrientation.Rotation0; }
        }
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3,
    }

    public partial class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper()
        {
        }

        protected ContextThemeWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}
