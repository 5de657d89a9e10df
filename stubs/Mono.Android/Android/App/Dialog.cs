// Stand-in for Mono.Android (not on this host): Android.App dialogs. Nothing is drawn: a dialog
// keeps its content, Show/Dismiss only change whether it counts as showing, and no button is ever
// clicked.
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        Window window;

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
        }

        public virtual void SetTitle(string title)
        {
        }

        public void SetCancelable(bool flag)
        {
        }

        public void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        public bool RequestWindowFeature(int featureId)
        {
            return true;
        }

        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener)
        {
            DismissEvent += (sender, e) => listener?.OnDismiss(this);
        }

        public virtual void Show()
        {
            IsShowing = true;
        }

        public virtual void Hide()
        {
            IsShowing = false;
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            Dismiss();
        }
    }

    public partial class AlertDialog : Dialog
    {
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
        }

        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler)
        {
        }

        public partial class Builder : Java.Lang.Object
        {
            string message;
            View view;
            IDialogInterfaceOnDismissListener dismissListener;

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
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return this;
            }

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(Context);
                dialog.SetMessage(message);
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
    }

    /// <summary>Shows the date given; no date is ever picked on this host.</summary>
    public partial class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : base(context)
        {
            DatePicker = new DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
        }

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth)
            : this(context, (EventHandler<DateSetEventArgs>)null, year, monthOfYear, dayOfMonth)
        {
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

    public partial class TimePickerDialog : AlertDialog
    {
        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView)
            : base(context)
        {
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
