/*
 * Animates a view's height between two values by rewriting its layout height on each frame. At the
 * same time it caps the height of an inner TextView and fades that TextView up to full opacity.
 */
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Java.Lang;

namespace com.quadevo.bratera.CustomWidget
{
    /// <summary>
    /// Expand or Collapse included text view with an animation
    /// </summary>
    public class ExpandCollapseAnimation : Animation
    {
        private View targetView;
        private int startHeight;
        private int endHeight;
        private TextView textView;
        private float animationAlphaStart;
        private int marginBetweenTextAndBottom;

        public ExpandCollapseAnimation(
            View view,
            int startHeight,
            int endHeight,
            int animationDuration,
            TextView textView,
            float animationAlphaStart,
            int marginBetweenTextAndBottom
        )
        {
            targetView = view;
            this.startHeight = startHeight;
            this.endHeight = endHeight;
            Duration = animationDuration;
            this.textView = textView;
            this.animationAlphaStart = animationAlphaStart;
            this.marginBetweenTextAndBottom = marginBetweenTextAndBottom;
        }

        /// <summary>
        /// Each frame is posted to the main thread. The height moves linearly: with start 400 and
        /// end 640, time 0.5 gives 520. The TextView gets that height minus the bottom margin as
        /// its maximum height.
        /// </summary>
        protected override void ApplyTransformation(float interpolatedTime, Transformation transformation)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                int newHeight = (int) ((endHeight - startHeight) * interpolatedTime + startHeight);
                textView.SetMaxHeight(newHeight - marginBetweenTextAndBottom);

                // The comparison is exact, so any start alpha other than 1 fades linearly to 1;
                // for example, 0.7 at time 0.5 gives 0.85.
                if (Float.Compare(animationAlphaStart, 1.0f) != 0)
                {
                    ExpandableTextView.ApplyAlphaAnimation(
                        textView,
                        animationAlphaStart + interpolatedTime * (1 - animationAlphaStart)
                    );
                }

                // The real layout height changes rather than the drawing transform, so the new
                // height persists after the animation is cleared.
                targetView.LayoutParameters.Height = newHeight;
                targetView.RequestLayout();
            });
        }

        public override void Initialize(int width, int height, int parentWidth, int parentHeight)
        {
            base.Initialize(width, height, parentWidth, parentHeight);
        }

        public override bool WillChangeBounds()
        {
            return false;
        }
    }
}
