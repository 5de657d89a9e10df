/*
 * Wraps a .NET Action as an Android dismiss listener that runs the action whenever the dialog
 * closes.
 */
using System;
using Android.Content;

namespace com.quadeVo
{
    public class DialogDissmissListener : Java.Lang.Object, IDialogInterfaceOnDismissListener
    {
        readonly System.Action actionInDismiss;

        public DialogDissmissListener(Action action)
        {
            actionInDismiss = action;
        }

        public void OnDismiss(IDialogInterface dialog)
        {
            // A null action throws here, when the dialog is dismissed, not in the constructor.
            actionInDismiss.Invoke();
        }
    }
}
