/*
 * A ListView that watches each touch gesture to decide whether it is a horizontal swipe or a
 * vertical scroll. A horizontal swipe drags a row's SwipeMenuLayout open or closed, and a vertical
 * scroll is left to the list. Setting Adapter wraps the adapter in MySwipeAdapter, which reads
 * MenuCreator, OnMenuItemClickListener and TouchView back from this list. OnTouchEvent keeps the
 * down point, the touched row and a three-value touch state across Down, Move and Up. TouchView
 * holds the row whose menu is being dragged or is open, and SmoothOpenMenu opens a visible row
 * from code.
 */
using System;

using Android.Content;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace com.quadevo.bratera.CustomWidget.SwipeMenuListView
{
    public class SwipeMenuListView : ListView
    {
        /// <summary>
        /// Touch states: none until the finger passes a threshold, X for a horizontal swipe handled
        /// by the row, and Y for a vertical scroll handed to the list.
        /// </summary>
        private static int touchStateNone = 0;
        private static int touchStateX = 1;
        private static int touchStateY = 2;
        private float mDownX;
        private float mDownY;
        private int mTouchState;
        private int mTouchPosition;
        public SwipeMenuLayout TouchView { get; set; }
        public ISwipeMenuCreator MenuCreator { get; set; }
        public IOnSwipeListener OnSwipeListener;
        public IOnMenuItemClickListener OnMenuItemClickListener { get; set; }
        public IInterpolator mCloseInterpolator { get; set; }
        public IInterpolator mOpenInterpolator { get; set; }
        /// <summary>
        /// Movement thresholds in dp, converted to pixels once in Init; on a screen with density
        /// 2.0, 5 becomes 10 px and 3 becomes 6 px.
        /// </summary>
        private int maxY = 5;
        private int maxX = 3;
        public SwipeMenuListView(Context context) : base(context) { Init(); }

        public SwipeMenuListView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { Init(); }

        public SwipeMenuListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Init(); }

        public SwipeMenuListView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(); }

        private void Init()
        {
            maxX = dp2px(maxX);
            maxY = dp2px(maxY);
            mTouchState = touchStateNone;
        }

        private IListAdapter adapter;
        public override IListAdapter Adapter
        {
            get { return adapter; }
            set
            {
                // The field stores and returns the wrapper, so the getter never hands back the
                // adapter the caller passed in.
                adapter = new MySwipeAdapter(Context, value, this);
                base.Adapter = adapter;
            }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            try
            {
                if (ChoiceMode != ChoiceMode.Multiple)
                {

                    // With no row being swiped, only a Down can start a swipe; every other event
                    // goes straight to the base list.
                    if (e.Action != MotionEventActions.Down && TouchView == null)
                        return base.OnTouchEvent(e);

                    switch (e.Action)
                    {
                        case MotionEventActions.Down:
                            int oldPos = mTouchPosition;
                            mDownX = e.GetX();
                            mDownY = e.GetY();
                            mTouchState = touchStateNone;

                            mTouchPosition = PointToPosition((int)e.GetX(), (int)e.GetY());

                            // A new press on the same row whose menu is already open continues
                            // that swipe at once, so the user can drag the menu closed.
                            if (mTouchPosition == oldPos && TouchView != null && TouchView.IsOpen())
                            {
                                mTouchState = touchStateX;
                                TouchView.OnSwipe(e);
                                return true;
                            }

                            View view = GetChildAt(mTouchPosition - FirstVisiblePosition);

                            // A press on a different row while a menu is open closes that menu and
                            // consumes the gesture.
                            if (TouchView != null && TouchView.IsOpen())
                            {
                                TouchView.SmoothCloseMenu();
                                TouchView = null;

                                // The copied event re-enters this method as a Cancel; because
                                // TouchView is now null it falls through to the base list, which
                                // ends its own handling of this press.
                                MotionEvent cancelEvent = MotionEvent.Obtain(e);
                                cancelEvent.Action = MotionEventActions.Cancel;
                                OnTouchEvent(cancelEvent);
                                return true;
                            }
                            if (view is SwipeMenuLayout)
                            {
                                TouchView = (SwipeMenuLayout)view;
                            }

                            if (TouchView != null)
                            {
                                TouchView.OnSwipe(e);
                            }
                            break;
                        case MotionEventActions.Move:
                            float dy = Math.Abs((e.GetY() - mDownY));
                            float dx = Math.Abs((e.GetX() - mDownX));
                            if (mTouchState == touchStateX)
                            {
                                if (TouchView != null)
                                {
                                    TouchView.OnSwipe(e);
                                }
                                // Once a swipe is claimed, the row receives each move, the
                                // selector is cleared, and the list is sent a Cancel so it neither
                                // scrolls nor shows a pressed row.
                                Selector.SetState(new int[] { 0 });
                                e.Action = (MotionEventActions.Cancel);
                                base.OnTouchEvent(e);
                                return true;
                            }
                            else if (mTouchState == touchStateNone)
                            {
                                // Vertical movement is checked first, so a diagonal drag past both
                                // thresholds becomes a scroll: with 10 px and 6 px thresholds, dy
                                // 12 and dx 20 gives state Y.
                                if (Math.Abs(dy) > maxY)
                                {
                                    mTouchState = touchStateY;
                                }
                                else if (dx > maxX)
                                {
                                    mTouchState = touchStateX;
                                    if (OnSwipeListener != null)
                                    {
                                        OnSwipeListener.OnSwipeStart(mTouchPosition);
                                    }
                                }
                            }
                            break;
                        case MotionEventActions.Up:
                            if (mTouchState == touchStateX)
                            {
                                if (TouchView != null)
                                {
                                    TouchView.OnSwipe(e);
                                    // If the release leaves the menu closed, the row is forgotten
                                    // so the next Down starts fresh, and OnSwipeEnd then receives
                                    // -1 instead of the row position.
                                    if (!TouchView.IsOpen())
                                    {
                                        mTouchPosition = -1;
                                        TouchView = null;
                                    }
                                }
                                if (OnSwipeListener != null)
                                {
                                    OnSwipeListener.OnSwipeEnd(mTouchPosition);
                                }
                                e.Action = (MotionEventActions.Cancel);
                                base.OnTouchEvent(e);
                                return true;
                            }
                            break;
                    }
                    return base.OnTouchEvent(e);

                }
                else
                {
                    return base.OnTouchEvent(e);
                }
            }
            catch (Exception)
            {
                // Any exception during touch handling is swallowed and reported as the event not
                // being handled.
                return false;
            }
        }


        public void SmoothOpenMenu(int position)
        {
            // Only on-screen rows have a child view, so positions outside the visible range are
            // ignored; the child index is the position minus FirstVisiblePosition.
            if (position >= FirstVisiblePosition && position <= LastVisiblePosition)
            {
                View view = GetChildAt(position - FirstVisiblePosition);
                if (view is SwipeMenuLayout)
                {
                    mTouchPosition = position;
                    if (TouchView != null && TouchView.IsOpen())
                    {
                        TouchView.SmoothCloseMenu();
                    }
                    TouchView = (SwipeMenuLayout)view;
                    TouchView.SmoothOpenMenu();
                }
            }
        }


        private int dp2px(int dp)
        {
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, Context.Resources.DisplayMetrics);
        }
    }
}
