// Stand-in for Xamarin.Forms.Platform.Android (the package's Android half): the subscription by which
// the Android platform shows a page's DisplayAlert, DisplayActionSheet and DisplayPromptAsync (the core
// sends them as MessagingCenter messages) as dialogs, here on the host's screen (Android.App.HostScreen),
// and sets each one's result from the user's answer: an alert is true when answered with its accept
// button; an action sheet gives the item or button chosen; a prompt gives the text typed (its accept
// button keeps the initial text, its cancel button gives null). With no answer (input ended), an alert
// is false and an action sheet or prompt null, as when the dialog is dismissed.
using System.Linq;
using Android.App;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal static class PageAlerts
    {
        static readonly object subscriber = new object();

        internal static void Subscribe()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, OnAlertRequested);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, OnActionSheetRequested);
            MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName, OnPromptRequested);
        }

        static async void OnAlertRequested(Page sender, AlertArguments arguments)
        {
            var buttons = new[] { arguments.Accept, arguments.Cancel }.Where(button => button != null).ToList();
            var answer = await HostScreen.Ask(new HostScreen.Shown(buttons.Count > 1 ? "confirm" : "alert", arguments.Title, arguments.Message, buttons), null).ConfigureAwait(false);
            arguments.SetResult(answer != null && answer == arguments.Accept);
        }

        static async void OnActionSheetRequested(Page sender, ActionSheetArguments arguments)
        {
            var items = (arguments.Buttons ?? Enumerable.Empty<string>()).Where(item => item != null).ToList();
            if (arguments.Cancel != null)
                items.Add(arguments.Cancel);
            if (arguments.Destruction != null)
                items.Add(arguments.Destruction);
            var answer = await HostScreen.Ask(new HostScreen.Shown("choice", arguments.Title, null, items), null).ConfigureAwait(false);
            arguments.SetResult(answer);
        }

        static async void OnPromptRequested(Page sender, PromptArguments arguments)
        {
            var buttons = new[] { arguments.Accept, arguments.Cancel }.Where(button => button != null).ToList();
            var answer = await HostScreen.Ask(new HostScreen.Shown("prompt", arguments.Title, arguments.Message, buttons), null).ConfigureAwait(false);
            if (answer == null || answer == arguments.Cancel)
                arguments.SetResult(null);
            else if (answer == arguments.Accept)
                arguments.SetResult(arguments.InitialValue ?? "");
            else
                arguments.SetResult(answer);
        }
    }
}
