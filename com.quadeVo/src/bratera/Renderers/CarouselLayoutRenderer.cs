/*
 * Turns a horizontal ScrollView into a paged carousel that snaps to whole pages and keeps the
 * element's SelectedIndex in sync. Touches on the inner HorizontalScrollView track the scroll
 * direction while dragging and snap to a page on release. Two one-shot timers reset that direction
 * after a pause and recompute the index once scrolling settles. Index changes made in code scroll
 * the view, except while a finger is down.
 */
using Android.Content;

using System;
using System.Reflection;

using Android.Graphics;

using Android.Views;
using Android.Widget;

using Xamarin.Forms.Platform.Android;
using XamlForms.WelcomeCarouselFolder;
using Math = Java.Lang.Math;
using Timer = System.Timers.Timer;
using VisualElement = Xamarin.Forms.VisualElement;

namespace com.quadevo.bratera.Renderers
{
    public class CarouselLayoutRenderer : ScrollViewRenderer
    {
        public CarouselLayoutRenderer(Context context) : base(context)
        { }

        /// <summary>
        /// deltaX holds the last horizontal move in pixels; a positive value means ScrollX grew,
        /// toward higher page indexes.
        /// </summary>
        int prevScrollX;
        int deltaX;
        bool motionDown;
        Timer deltaXResetTimer;
        Timer scrollStopTimer;
        HorizontalScrollView scrollView;
        bool initialized;

        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null)
            {
                return;
            }

            // If no move arrives for 100 ms, deltaX drops to 0, so a paused drag snaps to the
            // nearest page instead of continuing in the last direction.
            deltaXResetTimer = new Timer(100)
            {
                AutoReset = false
            };

            deltaXResetTimer.Elapsed += (sender, args) =>
            {
                deltaX = 0;
            };

            scrollStopTimer = new Timer(200)
            {
                AutoReset = false
            };

            scrollStopTimer.Elapsed += (sender, args) =>
            {
                // The timer fires off the UI thread, so the index is set back on the UI thread.
                scrollView.Post(new Java.Lang.Runnable(() =>
                {
                    UpdateSelectedIndex();
                }));
            };

            e.NewElement.PropertyChanged += ElementPropertyChanged;
        }

        void ElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Renderer")
            {
                // Once the Renderer property is set, the inner HorizontalScrollView is read by
                // reflection from ScrollViewRenderer's non-public _hScrollView field.
                scrollView = (HorizontalScrollView)
                    typeof(ScrollViewRenderer).GetField("_hScrollView",
                        BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);

                scrollView.HorizontalScrollBarEnabled = false;
                scrollView.Touch += HScrollViewTouch;
            }

            if (e.PropertyName == CarouselLayout.SelectedIndexProperty.PropertyName && !motionDown)
            {
                ScrollToIndex(((CarouselLayout)Element).SelectedIndex);
            }
        }

        void HScrollViewTouch(object sender, TouchEventArgs e)
        {
            // Leaving the event unhandled lets the scroll view still follow the finger.
            e.Handled = false;

            switch (e.Event.Action)
            {
                case MotionEventActions.Move:
                    deltaXResetTimer.Stop();
                    deltaX = scrollView.ScrollX - prevScrollX;
                    prevScrollX = scrollView.ScrollX;
                    UpdateSelectedIndex();
                    deltaXResetTimer.Start();
                    break;

                case MotionEventActions.Down:
                    // While a finger is down, SelectedIndex changes do not call ScrollToIndex, so
                    // index updates during the drag do not fight it.
                    motionDown = true;
                    scrollStopTimer.Stop();
                    break;

                case MotionEventActions.Up:
                    motionDown = false;
                    SnapScroll();
                    scrollStopTimer.Start();
                    break;
            }
        }

        void UpdateSelectedIndex()
        {
            // Integer division picks the page under the view's centre: with a Width of 1080 and a
            // ScrollX of 1500, the midpoint is 2040, giving index 1.
            int midPointX = scrollView.ScrollX + scrollView.Width / 2;
            ((CarouselLayout)Element).SelectedIndex = midPointX / scrollView.Width;
        }

        void SnapScroll()
        {
            float viewsScrolled = (float)scrollView.ScrollX / scrollView.Width;
            double targetIndex;

            // The direction decides the snap: with 1500/1080 ≈ 1.39 pages scrolled, a falling
            // ScrollX goes to page 1, a rising one goes to page 2, and no recent move rounds to
            // page 1.
            if (deltaX < 0)
            {
                targetIndex = Math.Floor(viewsScrolled);
            }
            else if (deltaX > 0)
            {
                targetIndex = Math.Ceil(viewsScrolled);
            }
            else
            {
                targetIndex = Math.Round(viewsScrolled);
            }

            ScrollToIndex((int)targetIndex);
        }

        void ScrollToIndex(int targetIndex)
        {
            int targetX = targetIndex * scrollView.Width;

            // Posting defers the smooth scroll to the UI thread's queue, after the current touch
            // or property event has been processed.
            scrollView.Post(new Java.Lang.Runnable(() =>
            {
                scrollView.SmoothScrollTo(targetX, 0);
            }));
        }

        public override void Draw(Canvas canvas)
        {
            base.Draw(canvas);

            if (initialized)
            {
                return;
            }

            // Runs once per width: the first draw jumps without animation to the selected page,
            // using this renderer's width as the page size.
            initialized = true;
            var view = (CarouselLayout)Element;
            scrollView.ScrollTo(view.SelectedIndex * Width, 0);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            // A width change clears the flag, so the next draw repositions the carousel for the
            // new page width.
            if (initialized && w != oldw)
            {
                initialized = false;
            }

            base.OnSizeChanged(w, h, oldw, oldh);
        }
    }
}
