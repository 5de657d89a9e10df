// Stand-in for the device's screen beside an activity's views (not on this host): what the device shows
// over the app (alerts, confirms, choices, prompts, progress, toasts, notifications, dialogs). What is
// shown is kept for a driver to print; what waits for the user's answer gets it from Answer, or its
// default answer once input has ended.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Android.App
{
    public static class HostScreen
    {
        static readonly object sync = new object();
        static readonly List<Shown> raised = new List<Shown>();
        static readonly List<Waiting> waiting = new List<Waiting>();
        static bool inputEnded;

        sealed class Waiting
        {
            internal Shown Shown;
            internal string DefaultAnswer;
            internal TaskCompletionSource<string> Answer;
        }

        /// <summary>One thing shown: Kind is "alert", "confirm", "choice", "prompt", "dialog", "toast", "notification", "loading".</summary>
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

            /// <summary>Its buttons, or the items of a choice.</summary>
            public IReadOnlyList<string> Buttons { get; }

            public override string ToString()
            {
                var text = Kind;
                if (!string.IsNullOrEmpty(Title))
                    text += " \"" + Title + "\"";
                if (!string.IsNullOrEmpty(Message))
                    text += ": " + Message.Replace("\n", " ");
                if (Buttons.Count > 0)
                    text += " [" + string.Join(", ", Buttons) + "]";
                return text;
            }
        }

        /// <summary>Shows something that takes no answer.</summary>
        public static void Show(Shown shown)
        {
            lock (sync)
                raised.Add(shown);
        }

        /// <summary>Shows something and waits for the user's answer; once input has ended, answers defaultAnswer at once.</summary>
        public static Task<string> Ask(Shown shown, string defaultAnswer)
        {
            lock (sync)
            {
                raised.Add(shown);
                if (inputEnded)
                    return Task.FromResult(defaultAnswer);
                var entry = new Waiting { Shown = shown, DefaultAnswer = defaultAnswer, Answer = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously) };
                waiting.Add(entry);
                return entry.Answer.Task;
            }
        }

        /// <summary>What was shown since the last call, oldest first.</summary>
        public static IReadOnlyList<Shown> TakeRaised()
        {
            lock (sync)
            {
                var taken = raised.ToArray();
                raised.Clear();
                return taken;
            }
        }

        /// <summary>The oldest shown thing still waiting for an answer, or null.</summary>
        public static Shown Pending
        {
            get { lock (sync) return waiting.FirstOrDefault()?.Shown; }
        }

        /// <summary>Answers Pending with a button or item (case-insensitive, or its 1-based number; a prompt takes any text); false when nothing waits or nothing matches.</summary>
        public static bool Answer(string text)
        {
            Waiting entry;
            string answer;
            lock (sync)
            {
                entry = waiting.FirstOrDefault();
                if (entry == null)
                    return false;
                var buttons = entry.Shown.Buttons;
                answer = buttons.FirstOrDefault(b => string.Equals(b, text, StringComparison.OrdinalIgnoreCase));
                if (answer == null && int.TryParse(text, out var number) && number >= 1 && number <= buttons.Count)
                    answer = buttons[number - 1];
                if (answer == null && entry.Shown.Kind == "prompt")
                    answer = text;
                if (answer == null)
                    return false;
                waiting.Remove(entry);
            }
            entry.Answer.TrySetResult(answer);
            return true;
        }

        /// <summary>Once input has ended, what waits gets its default answer, and so does what comes later.</summary>
        public static bool InputEnded
        {
            get { lock (sync) return inputEnded; }
            set
            {
                Waiting[] answered;
                lock (sync)
                {
                    inputEnded = value;
                    answered = value ? waiting.ToArray() : Array.Empty<Waiting>();
                    if (value)
                        waiting.Clear();
                }
                foreach (var entry in answered)
                    entry.Answer.TrySetResult(entry.DefaultAnswer);
            }
        }
    }
}
