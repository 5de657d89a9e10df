// Stand-in for Mono.Android (not on this host): Android.Views.Animations. Nothing moves on screen: an
// animation started on a view runs to its final frame at once.
namespace Android.Views.Animations
{
    public abstract partial class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }

        public bool FillAfter { get; set; }

        IAnimationListener listener;

        public void SetAnimationListener(IAnimationListener listener)
        {
            this.listener = listener;
        }

        public virtual void Initialize(int width, int height, int parentWidth, int parentHeight)
        {
        }

        public virtual bool WillChangeBounds()
        {
            return true;
        }

        protected virtual void ApplyTransformation(float interpolatedTime, Transformation t)
        {
        }

        internal void RunOn(View view)
        {
            var parent = view.Parent as View;
            Initialize(view.Width, view.Height, parent?.Width ?? 0, parent?.Height ?? 0);
            listener?.OnAnimationStart(this);
            // Duration is never read and only this final frame is applied, so OnAnimationRepeat is
            // never called here.
            ApplyTransformation(1f, new Transformation());
            listener?.OnAnimationEnd(this);
        }

        public partial interface IAnimationListener
        {
            void OnAnimationEnd(Animation animation);

            void OnAnimationRepeat(Animation animation);

            void OnAnimationStart(Animation animation);
        }
    }

    public partial class AlphaAnimation : Animation
    {
        public AlphaAnimation(float fromAlpha, float toAlpha)
        {
        }
    }

    public partial interface IInterpolator
    {
    }

    public partial class Transformation : Java.Lang.Object
    {
    }
}
