// Stand-in for Mono.Android (not on this host): Android.App dialogs. Nothing is drawn: Show raises
// the dialog on the host's screen (Android.App.HostScreen) and, while it shows, HostScreen.OpenDialogs
// lists it. An alert dialog with buttons waits for the user's answer, which clicks that button
// (positive, negative, neutral: which -1, -2, -3) and then dismisses the dialog; a date or time
// picker is a prompt whose answer is a date (yyyy-MM-dd) or a time (HH:mm), or one of its buttons.
// A dialog with only a content view is shown with its view's texts; taps on its views are the user's.
// With no answer (input ended), no button is ever clicked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        Window window;
        HostScreen.Shown shown;

        public Dialog(Context context)
        {
            Context = context;
        }

        public Dialog(Context context, int themeResId)
        {
            Context = context;
        }

        public Context Context { get; private set; }

        public bool IsShowing { get; private set; }

        public virtual Window Window
        {
            get { return window ?? (window = new Window(Context)); }
        }

        /// <summary>The view set by SetContentView, or null (not in Android's API: the host's screen shows it).</summary>
        public View ContentView
        {
            get { return ((ViewGroup)Window.DecorView).GetChildAt(0); }
        }

        internal string TitleText { get; private set; }

        public event EventHandler DismissEvent;

        public virtual void SetContentView(int layoutResID)
        {
            Window.SetContentView(LayoutInflater.From(Context).Inflate(layoutResID, null));
        }

        public virtual void SetContentView(View view)
        {
            Window.SetContentView(view);
        }

        public View FindViewById(int id)
        {
            return Window.FindViewById(id);
        }

        public T FindViewById<T>(int id)
            where T : View
        {
            return FindViewById(id) as T;
        }

        public virtual void SetTitle(int titleId)
        {
            TitleText = Context.Resources.GetString(titleId);
        }

        public virtual void SetTitle(string title)
        {
            TitleText = title;
        }

        /// <summary>
        /// Ignored here, whereas in Android false stops the back key and outside touches from
        /// cancelling the dialog.
        /// </summary>
        public void SetCancelable(bool flag)
        {
        }

        public void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        public bool RequestWindowFeature(int featureId)
        {
            // Always true here, whereas Android returns whether the feature is supported and
            // throws once content is set.
            return true;
        }

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener)
        {
            // Each call adds another handler, so every listener ever set is called on dismiss,
            // whereas Android keeps only the last one set.
            DismissEvent += (sender, e) => listener?.OnDismiss(this);
        }

        public virtual void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            HostScreen.Opened(this);
            shown = Raise();
        }

        /// <summary>Raises the dialog on the host's screen: a plain dialog shows its view's texts.</summary>
        internal virtual HostScreen.Shown Raise()
        {
            var raised = new HostScreen.Shown("dialog", TitleText, Describe(null), null);
            HostScreen.Show(raised);
            return raised;
        }

        /// <summary>The message, then the content view's texts, one line.</summary>
        internal string Describe(string message)
        {
            var texts = HostScreen.TextsOf(ContentView);
            if (!string.IsNullOrWhiteSpace(message))
                texts.Insert(0, message);
            return texts.Count > 0 ? string.Join(" | ", texts) : null;
        }

        public virtual void Hide()
        {
            IsShowing = false;
            HostScreen.Closed(this, shown);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            HostScreen.Closed(this, shown);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            Dismiss();
        }
    }

    public partial class AlertDialog : Dialog
    {
        internal const int ButtonPositive = -1;
        internal const int ButtonNegative = -2;
        internal const int ButtonNeutral = -3;

        // Positive, negative, neutral: the order the host's screen lists them in.
        readonly string[] buttonTexts = new string[3];
        readonly EventHandler<DialogClickEventArgs>[] buttonHandlers = new EventHandler<DialogClickEventArgs>[3];

        protected AlertDialog(Context context)
            : base(context)
        {
        }

        protected AlertDialog(Context context, int themeResId)
            : base(context, themeResId)
        {
        }

        public string Message { get; private set; }

        public void SetMessage(string message)
        {
            Message = message;
        }

        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler)
        {
            SetButton(ButtonPositive, text, handler);
        }

        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler)
        {
            SetButton(ButtonNegative, text, handler);
        }

        internal void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            buttonTexts[-1 - which] = text;
            buttonHandlers[-1 - which] = handler;
        }

        /// <summary>The buttons shown: those with a text, as Android hides a button with none.</summary>
        internal List<string> ButtonTexts()
        {
            return buttonTexts.Where(text => !string.IsNullOrEmpty(text)).ToList();
        }

        internal string PositiveButtonText
        {
            get { return buttonTexts[0]; }
        }

        internal override HostScreen.Shown Raise()
        {
            var buttons = ButtonTexts();
            if (buttons.Count == 0)
            {
                var plain = new HostScreen.Shown(ContentView != null ? "dialog" : "alert", TitleText, Describe(Message), null);
                HostScreen.Show(plain);
                return plain;
            }
            var question = Question(buttons);
            AwaitAnswer(HostScreen.Ask(question, null));
            return question;
        }

        internal virtual HostScreen.Shown Question(List<string> buttons)
        {
            return new HostScreen.Shown(buttons.Count == 1 ? "alert" : "confirm", TitleText, Describe(Message), buttons);
        }

        async void AwaitAnswer(Task<string> answer)
        {
            var text = await answer.ConfigureAwait(false);
            if (text != null)
                Answered(text);
        }

        /// <summary>The user's answer: clicks the button with that text, then dismisses the dialog.</summary>
        internal virtual void Answered(string text)
        {
            var index = Array.FindIndex(buttonTexts, buttonText => !string.IsNullOrEmpty(buttonText) && buttonText == text);
            if (index < 0)
                return;
            buttonHandlers[index]?.Invoke(this, new DialogClickEventArgs(-1 - index));
            Dismiss();
        }

        public partial class Builder : Java.Lang.Object
        {
            string title;
            string message;
            View view;
            IDialogInterfaceOnDismissListener dismissListener;
            readonly List<(int Which, string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new List<(int, string, EventHandler<DialogClickEventArgs>)>();

            public Builder(Context context)
            {
                Context = context;
            }

            public Builder(Context context, int themeResId)
                : this(context)
            {
            }

            public Context Context { get; }

            public Builder SetTitle(string title)
            {
                this.title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                this.message = message;
                return this;
            }

            public Builder SetView(View view)
            {
                this.view = view;
                return this;
            }

            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener onDismissListener)
            {
                dismissListener = onDismissListener;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                // Ignored in this stub, whereas Android passes the flag to the dialog it creates.
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons.Add((ButtonPositive, text, handler));
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons.Add((ButtonNegative, text, handler));
                return this;
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                buttons.Add((ButtonNeutral, text, handler));
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(Context);
                if (title != null)
                    dialog.SetTitle(title);
                dialog.SetMessage(message);
                foreach (var button in buttons)
                    dialog.SetButton(button.Which, button.Text, button.Handler);
                if (dismissListener != null)
                    dialog.SetOnDismissListener(dismissListener);
                if (view != null)
                    dialog.SetContentView(view);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    /// <summary>A progress dialog: shown on the host's screen as loading, with nothing to answer.</summary>
    public partial class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context)
            : base(context)
        {
        }

        public ProgressDialog(Context context, int theme)
            : base(context, theme)
        {
        }

        internal override HostScreen.Shown Raise()
        {
            // Buttons set on a progress dialog are not offered here, unlike Android, which shows
            // them.
            var loading = new HostScreen.Shown("loading", TitleText, Message, null);
            HostScreen.Show(loading);
            return loading;
        }
    }

    /// <summary>
    /// Shows the date given as a prompt; the answer is a date (yyyy-MM-dd), which is set and then the
    /// positive button clicked (by default it hands the date to the callback or listener), or a button.
    /// </summary>
    public partial class DatePickerDialog : AlertDialog
    {
        readonly EventHandler<DateSetEventArgs> callBack;
        readonly IOnDateSetListener listener;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : base(context)
        {
            this.callBack = callBack;
            DatePicker = new DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
            // Fixed English texts, where Android uses the device's localized button texts.
            SetButton(ButtonPositive, "OK", (sender, e) => OnDateSet());
            SetButton(ButtonNegative, "Cancel", null);
        }

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth)
            : this(context, (EventHandler<DateSetEventArgs>)null, year, monthOfYear, dayOfMonth)
        {
            this.listener = listener;
        }

        public DatePickerDialog(Context context, int themeResId, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : this(context, callBack, year, monthOfYear, dayOfMonth)
        {
        }

        public DatePickerDialog(Context context, int themeResId, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth)
            : this(context, listener, year, monthOfYear, dayOfMonth)
        {
        }

        public DatePicker DatePicker { get; private set; }

        void OnDateSet()
        {
            callBack?.Invoke(this, new DateSetEventArgs(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth));
            listener?.OnDateSet(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth);
        }

        static bool TryParseDate(string text, out DateTime date)
        {
            return DateTime.TryParseExact(text, new[] { "yyyy-MM-dd", "yyyy-M-d" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        internal override HostScreen.Shown Question(List<string> buttons)
        {
            return new HostScreen.Shown("prompt", TitleText, DatePicker.DateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), buttons)
            {
                Accepts = text => TryParseDate(text, out _),
            };
        }

        internal override void Answered(string text)
        {
            if (TryParseDate(text, out var date))
            {
                DatePicker.UpdateDate(date.Year, date.Month - 1, date.Day);
                text = PositiveButtonText;
            }
            base.Answered(text);
        }

        public interface IOnDateSetListener
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }

        public partial class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DatePicker view, int year, int monthOfYear, int dayOfMonth)
            {
                View = view;
                Year = year;
                MonthOfYear = monthOfYear;
                DayOfMonth = dayOfMonth;
            }

            public DatePicker View { get; private set; }

            public int Year { get; private set; }

            public int MonthOfYear { get; private set; }

            public int DayOfMonth { get; private set; }

            /// <summary>The chosen day (MonthOfYear counts from 0).</summary>
            public DateTime Date
            {
                get { return new DateTime(Year, MonthOfYear + 1, DayOfMonth); }
            }
        }
    }

    /// <summary>
    /// Shows the time given as a prompt; the answer is a time (HH:mm), handed to the listener as the
    /// positive button does, or a button.
    /// </summary>
    public partial class TimePickerDialog : AlertDialog
    {
        readonly TimePicker timePicker;
        int hourOfDay;
        int minute;

        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView)
            : base(context)
        {
            timePicker = new TimePicker(context);
            this.hourOfDay = hourOfDay;
            this.minute = minute;
            // The TimePicker handed to the listener is never set to the chosen time here; only the
            // hour and minute arguments carry it. The is24HourView flag is ignored.
            SetButton(ButtonPositive, "OK", (sender, e) => listener?.OnTimeSet(timePicker, this.hourOfDay, this.minute));
            SetButton(ButtonNegative, "Cancel", null);
        }

        static bool TryParseTime(string text, out TimeSpan time)
        {
            return TimeSpan.TryParseExact(text, new[] { "hh\\:mm", "h\\:mm" }, CultureInfo.InvariantCulture, out time) && time < TimeSpan.FromDays(1);
        }

        internal override HostScreen.Shown Question(List<string> buttons)
        {
            return new HostScreen.Shown("prompt", TitleText, new TimeSpan(hourOfDay, minute, 0).ToString("hh\\:mm", CultureInfo.InvariantCulture), buttons)
            {
                Accepts = text => TryParseTime(text, out _),
            };
        }

        internal override void Answered(string text)
        {
            if (TryParseTime(text, out var time))
            {
                hourOfDay = time.Hours;
                minute = time.Minutes;
                text = PositiveButtonText;
            }
            base.Answered(text);
        }

        public interface IOnTimeSetListener
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }
    }
}

namespace Android.Content
{
    public partial interface IDialogInterface
    {
        void Cancel();

        void Dismiss();
    }

    public partial interface IDialogInterfaceOnDismissListener
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public partial class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; private set; }
    }
}
