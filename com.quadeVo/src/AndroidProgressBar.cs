/*
 * Wraps an Android ProgressBar so shared code can show or hide it. Hiding uses Gone, so the bar
 * frees its layout space instead of leaving a blank area.
 */
using Android.Widget;
using com.quadeVo;
using Bratera.Mobile;


namespace com.quadevo
{
    partial class AndroidProgressBar : AndroidView, IProgressBar
    {

        #region Constructors

        public AndroidProgressBar(ProgressBar progressBar) : base(progressBar)
        {
            nativeProgressBar = progressBar;
        }

        #endregion

        #region IView

        public new void SetVisible(bool isVisible)
        {
            this.nativeProgressBar.Visibility = isVisible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
        }
        #endregion
    }
}
