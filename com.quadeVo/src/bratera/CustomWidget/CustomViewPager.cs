/*
 * Gives a ViewPager whose swiping can be switched off at run time through SwipeLocked.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace com.quadevo.bratera.CustomWidget
{
    public class CustomViewPager : ViewPager
    {
        Context mContext;

        /// <summary>
        /// While true, both touch handling and interception return false without reaching the base
        /// pager, and CanScrollHorizontally reports no room to scroll in either direction. Page
        /// changes made in code are not gated here.
        /// </summary>
        public bool SwipeLocked { get; set;  }
        
        public CustomViewPager(Context context) : base(context)
        {
            Init(context, null);
        }

        public CustomViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context, attrs);
        }

        private void Init(Context ctx, IAttributeSet attrs)
        {
            mContext = ctx;
        }
        
        public override bool OnTouchEvent(MotionEvent ev) =>
            !SwipeLocked && base.OnTouchEvent(ev);

        public override bool OnInterceptTouchEvent(MotionEvent e) =>
            !SwipeLocked && base.OnInterceptTouchEvent(e);

        public override bool CanScrollHorizontally(int direction) =>
            !SwipeLocked && base.CanScrollHorizontally(direction);
    }
}
