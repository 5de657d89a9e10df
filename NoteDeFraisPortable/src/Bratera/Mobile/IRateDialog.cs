/*
 * Rating dialog with one required and two optional button labels, reporting clicks through an
 * EventHandler-shaped delegate.
 */
using System;

using Bratera.Mobile;

namespace Bratera.Mobile
{
    public delegate void IRateDialogEvent(object sender, EventArgs e);

    public interface IRateDialog
    {
        event IRateDialogEvent DialogClick;

        void ShowDialog(string title, string message, string positiveButtonName, RateScreenType rateScreen, string negativeButtonName = null, string neutralButtonName = null);
    }
}
