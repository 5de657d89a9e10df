/*
 * A drawable callback that acts once: the first invalidation detaches the callback and clears the
 * drawable's colour filter. Scheduling and unscheduling requests are ignored.
 */
using Android.Graphics.Drawables;
using Java.Lang;

namespace com.quadevo.bratera.Callbacks
{
    public class DrawableColorFilterResetCallback : Java.Lang.Object, Drawable.ICallback
    {
        public void InvalidateDrawable(Drawable drawable)
        {
            drawable.SetCallback(null);
            drawable.SetColorFilter(null);
        }

        public void ScheduleDrawable(Drawable who, IRunnable what, long when)
        {
        }

        public void UnscheduleDrawable(Drawable who, IRunnable what)
        {
        }
    }
}
