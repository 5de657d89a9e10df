/*
 * Builds the alert through the context's CreateAlertDialog extension and adds the negative and
 * neutral buttons only when their names are not null. Each button click is turned into a
 * RateResult that is raised on DialogClick.
 */
using System;
using Android.App;
using Android.Content;
using Bratera.Mobile;
using ThemableViews;

namespace com.quadeVo
{
    /// <summary>
    /// The "rate us" dialog: a themed alert with up to three buttons; a click reports the screen
    /// shown and the button chosen (positive, negative or neutral) through DialogClick.
    /// </summary>
    public class AndroidRateDialog : IRateDialog
    {
        private readonly Context context;

        public event IRateDialogEvent DialogClick;

        public AndroidRateDialog(Context context)
        {
            this.context = context;
        }

        public void ShowDialog(string title, string message, string positiveButtonName, RateScreenType rateScreen, string negativeButtonName = null, string neutralButtonName = null)
        {
            // Because the dialog cannot be cancelled, back presses and outside touches do not
            // close it, so it is dismissed only through one of its buttons.
            AlertDialog.Builder builder = context.CreateAlertDialog()
                .SetTitle(title)
                .SetMessage(message)
                .SetCancelable(false)
                .SetPositiveButton(positiveButtonName, (sender, e) => OnClick(rateScreen, RateChoiceCode.Positive));
            if (negativeButtonName != null)
            {
                builder.SetNegativeButton(negativeButtonName, (sender, e) => OnClick(rateScreen, RateChoiceCode.Negative));
            }
            if (neutralButtonName != null)
            {
                builder.SetNeutralButton(neutralButtonName, (sender, e) => OnClick(rateScreen, RateChoiceCode.Neutral));
            }
            builder.Show();
        }

        private void OnClick(RateScreenType rateScreen, RateChoiceCode code)
        {
            // With no subscriber the click is dropped. The sender argument carries the RateResult,
            // not the dialog.
            DialogClick?.Invoke(new RateResult(rateScreen, code), EventArgs.Empty);
        }
    }
}
