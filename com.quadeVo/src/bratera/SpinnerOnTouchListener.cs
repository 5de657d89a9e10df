using System;
using Android.Views;

namespace com.quadevo.bratera
{
    /// <summary>
    /// Permet de détecter les onTouch sur un spinner et de réaliser une action associée via une Action de .Net
    /// </summary>
    public class SpinnerOnTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        private readonly Action onTouchAction;

        public SpinnerOnTouchListener(Action onTouchAction)
        {
            this.onTouchAction = onTouchAction;
        }

        /// <summary>
        /// Only finger-up with a non-null action is consumed; all other events go to the spinner.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            if (e.Action == MotionEventActions.Up && this.onTouchAction != null)
            {
                this.onTouchAction();
                return true;
            }
            return false;
        }
    }
}
