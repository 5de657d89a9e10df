// Stand-in for the device's screen beside the activity's views (not a Mono.Android type): what the
// host shows in dialogs, toasts, notifications and progress overlays, and the user's answers to them.
// The dialog stand-ins (Android.App.Dialog and its kinds, Toast, NotificationManager, AndHUD,
// Acr.UserDialogs, the Xamarin.Forms page alerts) raise here; the start prints what was raised and
// answers what waits. Until the start's input ends a question waits for its answer; after that it
// gets its default at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public static class HostScreen
    {
        static readonly object gate = new object();
        static readonly List<Shown> raised = new List<Shown>();
        static readonly List<Waiting> waiting = new List<Waiting>();
        static readonly List<Dialog> openDialogs = new List<Dialog>();
        static bool inputEnded;

        /// One thing shown: Kind is "alert", "confirm", "choice", "prompt", "dialog", "toast", "notification", "loading".
        public sealed class Shown
        {
            public Shown(string kind, string title, string message, IReadOnlyList<string> buttons)
            {
                Kind = kind;
                Title = title;
                Message = message;
                Buttons = buttons ?? Array.Empty<string>();
            }

            public string Kind { get; }

            public string Title { get; }

            public string Message { get; }

            /// Buttons, or the items of a choice.
            public IReadOnlyList<string> Buttons { get; }

            /// What a prompt takes beside its buttons (a date picker takes a date); null: any text.
            internal Func<string, bool> Accepts { get; set; }

            /// One line, e.g.  alert "Title": message [OK]
            public override string ToString()
            {
                var line = Kind;
                if (!string.IsNullOrEmpty(Title))
                    line += " \"" + OneLine(Title) + "\"";
                line += ":";
                if (!string.IsNullOrEmpty(Message))
                    line += " " + OneLine(Message);
                if (Buttons.Count > 0)
                    line += " [" + string.Join(" | ", Buttons.Select(OneLine)) + "]";
                return line;
            }

            static string OneLine(string text)
            {
                return string.Join(" ", (text ?? "").Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None).Select(part => part.Trim()).Where(part => part.Length > 0));
            }
        }

        sealed class Waiting
        {
            public Shown Shown;
            public string DefaultAnswer;
            public TaskCompletionSource<string> Answer;
        }

        /// Shows something that takes no answer (toast, notification, loading, an alert with no waiting caller).
        public static void Show(Shown shown)
        {
            lock (gate)
                raised.Add(shown);
        }

        /// Shows something and waits for the user's answer (a button's text, an item, or the text typed in a
        /// prompt). When input has ended it answers defaultAnswer at once. The answer completes the task on
        /// the thread that answers, so what the caller does with it has run when Answer returns.
        public static Task<string> Ask(Shown shown, string defaultAnswer)
        {
            lock (gate)
            {
                raised.Add(shown);
                if (inputEnded)
                    return Task.FromResult(defaultAnswer);
                var answer = new TaskCompletionSource<string>();
                waiting.Add(new Waiting { Shown = shown, DefaultAnswer = defaultAnswer, Answer = answer });
                return answer.Task;
            }
        }

        /// What was shown since the last call, oldest first.
        public static IReadOnlyList<Shown> TakeRaised()
        {
            lock (gate)
            {
                var taken = raised.ToList();
                raised.Clear();
                return taken;
            }
        }

        /// The oldest shown thing still waiting for an answer, or null.
        public static Shown Pending
        {
            get
            {
                lock (gate)
                    return waiting.Count > 0 ? waiting[0].Shown : null;
            }
        }

        /// Answers Pending with text: a button or item matched case-insensitively (its own text is the
        /// answer), else a number N picks the Nth, 1-based; a prompt takes any other text as typed (numbers
        /// too). False when nothing waits or the text matches nothing.
        public static bool Answer(string text)
        {
            Waiting answered;
            string answer;
            lock (gate)
            {
                if (waiting.Count == 0 || text == null)
                    return false;
                answered = waiting[0];
                answer = Match(answered.Shown, text.Trim());
                if (answer == null)
                    return false;
                waiting.RemoveAt(0);
            }
            answered.Answer.TrySetResult(answer);
            return true;
        }

        static string Match(Shown shown, string text)
        {
            var button = shown.Buttons.FirstOrDefault(b => string.Equals(b, text, StringComparison.OrdinalIgnoreCase));
            if (button != null)
                return button;
            if (shown.Kind == "prompt")
                return shown.Accepts == null || shown.Accepts(text) ? text : null;
            if (int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out var number) && number >= 1 && number <= shown.Buttons.Count)
                return shown.Buttons[number - 1];
            return null;
        }

        /// Set by the start when its input ends: what waits gets its default answer, and so does what comes later.
        public static bool InputEnded
        {
            get
            {
                lock (gate)
                    return inputEnded;
            }
            set
            {
                List<Waiting> ended;
                lock (gate)
                {
                    inputEnded = value;
                    ended = value ? waiting.ToList() : new List<Waiting>();
                    if (value)
                        waiting.Clear();
                }
                foreach (var w in ended)
                    w.Answer.TrySetResult(w.DefaultAnswer);
            }
        }

        /// The dialogs showing now (Dialog.Show until Dismiss), oldest first; their content views take taps.
        public static IReadOnlyList<Dialog> OpenDialogs
        {
            get
            {
                lock (gate)
                    return openDialogs.ToList();
            }
        }

        internal static void Opened(Dialog dialog)
        {
            lock (gate)
                openDialogs.Add(dialog);
        }

        /// A dialog the code dismisses no longer waits for an answer.
        internal static void Closed(Dialog dialog, Shown shown)
        {
            lock (gate)
            {
                openDialogs.Remove(dialog);
                waiting.RemoveAll(w => w.Shown == shown);
            }
        }

        /// The texts a view shows: its visible text views' non-empty texts, in tree order.
        internal static List<string> TextsOf(View view)
        {
            var texts = new List<string>();
            CollectTexts(view, texts);
            return texts;
        }

        static void CollectTexts(View view, List<string> texts)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            if (view is TextView textView && !string.IsNullOrWhiteSpace(textView.Text))
                texts.Add(textView.Text.Trim());
            if (view is ViewGroup group)
                for (var i = 0; i < group.ChildCount; i++)
                    CollectTexts(group.GetChildAt(i), texts);
        }
    }
}
