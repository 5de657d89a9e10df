// Stand-in for Mono.Android (not on this host): Android.Widget's views, plain in-memory views that
// keep what the code sets (text, images, checked state, ...) and draw nothing.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class TextView : View
    {
        string text = "";

        /// <summary>The text's layout; nothing is laid out on this host, so its lines have no height.</summary>
        public Android.Text.Layout Layout
        {
            get { return new Android.Text.Layout(); }
        }

        public virtual string Text
        {
            get { return text; }
            set
            {
                var before = text;
                text = value ?? "";
                if (before != text)
                    OnTextChanged(before);
            }
        }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

        public event EventHandler<Android.Text.AfterTextChangedEventArgs> AfterTextChanged;

        void OnTextChanged(string before)
        {
            // Unlike Android, which reports only the changed span, every change is reported as
            // replacing the whole text from 0. AfterTextChanged gets null here, where Android
            // passes the text's Editable.
            TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(text, 0, before.Length, text.Length));
            AfterTextChanged?.Invoke(this, new Android.Text.AfterTextChangedEventArgs(null));
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get { return new Java.Lang.String(text); }
            set { Text = value?.ToString(); }
        }

        public virtual string Hint { get; set; }

        public virtual Android.Text.InputTypes InputType { get; set; }

        public virtual Android.Views.InputMethods.ImeAction ImeOptions { get; set; }

        public virtual Android.Text.Method.IKeyListener KeyListener { get; set; }

        public virtual Android.Graphics.Typeface Typeface { get; set; }

        public int CurrentTextColor { get; private set; } = Android.Graphics.Color.Black;

        public Android.Content.Res.ColorStateList HintTextColors { get; private set; } = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Gray);

        public virtual int CompoundDrawablePadding { get; set; }

        public int CompoundPaddingTop
        {
            // Equals PaddingTop in this stub; Android also adds the top compound drawable and its
            // padding, and adds the bottom one to CompoundPaddingBottom in the same way.
            get { return PaddingTop; }
        }

        public int CompoundPaddingBottom
        {
            get { return PaddingBottom; }
        }

        public int LineCount
        {
            // Counts newline-separated pieces, so "a\nb" gives 2 and "" gives 0; Android counts
            // laid-out lines, including wrapped ones.
            get { return text.Length == 0 ? 0 : text.Split('\n').Length; }
        }

        public int Length()
        {
            return text.Length;
        }

        public void SetText(string text, BufferType type)
        {
            Text = text;
        }

        public void SetText(Java.Lang.ICharSequence text, BufferType type)
        {
            TextFormatted = text;
        }

        public void SetTextColor(Android.Graphics.Color color)
        {
            CurrentTextColor = color;
        }

        public void SetTextColor(Android.Content.Res.ColorStateList colors)
        {
            // Only the default colour is kept; the colours for other states are dropped.
            CurrentTextColor = colors.DefaultColor;
        }

        public void SetHintTextColor(Android.Graphics.Color color)
        {
            HintTextColors = Android.Content.Res.ColorStateList.ValueOf(color);
        }

        /// <summary>
        /// Size, caps, single line, line counts, max height and selectability are ignored by this
        /// and the empty setters below.
        /// </summary>
        public virtual void SetTextSize(Android.Util.ComplexUnitType unit, float size)
        {
        }

        public virtual void SetTypeface(Android.Graphics.Typeface tf, Android.Graphics.TypefaceStyle style)
        {
            Typeface = tf;
        }

        public void SetAllCaps(bool allCaps)
        {
        }

        public void SetSingleLine()
        {
        }

        public void SetSingleLine(bool singleLine)
        {
        }

        public virtual void SetLines(int lines)
        {
        }

        public virtual void SetMaxLines(int maxLines)
        {
        }

        public virtual void SetMaxHeight(int maxPixels)
        {
        }

        public void SetTextIsSelectable(bool selectable)
        {
        }

        public void SetRawInputType(Android.Text.InputTypes type)
        {
            InputType = type;
        }

        readonly Android.Graphics.Drawables.Drawable[] compoundDrawables = new Android.Graphics.Drawables.Drawable[4];

        public Android.Graphics.Drawables.Drawable[] GetCompoundDrawables()
        {
            return (Android.Graphics.Drawables.Drawable[])compoundDrawables.Clone();
        }

        public void SetCompoundDrawablesWithIntrinsicBounds(Android.Graphics.Drawables.Drawable left, Android.Graphics.Drawables.Drawable top, Android.Graphics.Drawables.Drawable right, Android.Graphics.Drawables.Drawable bottom)
        {
            compoundDrawables[0] = left;
            compoundDrawables[1] = top;
            compoundDrawables[2] = right;
            compoundDrawables[3] = bottom;
        }

        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
        {
            SetCompoundDrawablesWithIntrinsicBounds(Drawable(left), Drawable(top), Drawable(right), Drawable(bottom));
        }

        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(Android.Graphics.Drawables.Drawable start, Android.Graphics.Drawables.Drawable top, Android.Graphics.Drawables.Drawable end, Android.Graphics.Drawables.Drawable bottom)
        {
            SetCompoundDrawablesWithIntrinsicBounds(start, top, end, bottom);
        }

        Android.Graphics.Drawables.Drawable Drawable(int resId)
        {
            return resId == 0 ? null : Resources.GetDrawable(resId);
        }

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2,
        }

        public TextView(Context context)
            : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class EditText : TextView
    {
        public bool ShowSoftInputOnFocus { get; set; } = true;

        /// <summary>
        /// Does nothing in this stub; Android moves the cursor and throws for an index outside the
        /// text.
        /// </summary>
        public void SetSelection(int index)
        {
        }

        public EditText(Context context)
            : base(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class AutoCompleteTextView : EditText
    {
        public IListAdapter Adapter { get; set; }

        public int Threshold { get; set; }

        /// <summary>
        /// Never raised in this stub, and the adapter offers no suggestions.
        /// </summary>
        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        public AutoCompleteTextView(Context context)
            : base(context)
        {
        }

        public AutoCompleteTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class Button : TextView
    {
        public Button(Context context)
            : base(context)
        {
        }

        public Button(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public abstract partial class CompoundButton : Button
    {
        bool isChecked;
        IOnCheckedChangeListener checkedChangeListener;

        public virtual bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                checkedChangeListener?.OnCheckedChanged(this, value);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public Android.Content.Res.ColorStateList ButtonTintList { get; set; }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener)
        {
            checkedChangeListener = listener;
        }

        public partial interface IOnCheckedChangeListener
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; private set; }
        }

        public CompoundButton(Context context)
            : base(context)
        {
        }

        public CompoundButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class CheckBox : CompoundButton
    {
        public CheckBox(Context context)
            : base(context)
        {
        }

        public CheckBox(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class RadioButton : CompoundButton
    {
        public RadioButton(Context context)
            : base(context)
        {
        }

        public RadioButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class ImageView : View
    {
        public virtual Android.Graphics.Drawables.Drawable Drawable { get; private set; }

        public Android.Graphics.Matrix ImageMatrix { get; set; } = new Android.Graphics.Matrix();

        public virtual void SetImageResource(int resId)
        {
            Drawable = resId == 0 ? null : Resources.GetDrawable(resId);
        }

        public virtual void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable)
        {
            Drawable = drawable;
        }

        public virtual void SetImageBitmap(Android.Graphics.Bitmap bm)
        {
            Drawable = bm == null ? null : new Android.Graphics.Drawables.BitmapDrawable(Resources, bm);
        }

        /// <summary>
        /// Colour filters are ignored; the drawable is unchanged.
        /// </summary>
        public void SetColorFilter(Android.Graphics.ColorFilter cf)
        {
        }

        public void ClearColorFilter()
        {
        }

        public ImageView(Context context)
            : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ImageView(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public partial class ImageButton : ImageView
    {
        public ImageButton(Context context)
            : base(context)
        {
        }

        public ImageButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ImageButton(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public partial class ProgressBar : View
    {
        public virtual Android.Content.Res.ColorStateList ProgressTintList { get; set; }

        public ProgressBar(Context context)
            : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context)
            : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class LinearLayout : ViewGroup
    {
        public virtual Orientation Orientation { get; set; }

        public partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public float Weight { get; set; }
        }

        public LinearLayout(Context context)
            : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }
    }

    public partial class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context)
            : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class TableLayout : LinearLayout
    {
        public TableLayout(Context context)
            : base(context)
        {
        }

        public TableLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class TableRow : LinearLayout
    {
        public TableRow(Context context)
            : base(context)
        {
        }

        public TableRow(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class RadioGroup : LinearLayout
    {
        public int CheckedRadioButtonId { get; private set; } = NoId;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>
        /// Only the id is stored; Android also checks the matching child RadioButton and unchecks
        /// the others, and those buttons' Checked values do not change here.
        /// </summary>
        public void Check(int id)
        {
            if (CheckedRadioButtonId == id)
                return;
            CheckedRadioButtonId = id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId)
            {
                CheckedId = checkedId;
            }

            public int CheckedId { get; private set; }
        }

        public RadioGroup(Context context)
            : base(context)
        {
        }

        public RadioGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context)
            : base(context)
        {
        }

        public AbsoluteLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class HorizontalScrollView : FrameLayout
    {
        /// <summary>
        /// Jumps at once in this stub, where Android animates the scroll.
        /// </summary>
        public void SmoothScrollTo(int x, int y)
        {
            ScrollTo(x, y);
        }

        public HorizontalScrollView(Context context)
            : base(context)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Context context)
            : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class DatePicker : FrameLayout
    {
        public long MinDate { get; set; }

        public int Year { get; private set; }

        public int Month { get; private set; }

        public int DayOfMonth { get; private set; }

        /// <summary>The date shown (Month counts from 0).</summary>
        public DateTime DateTime
        {
            get { return new DateTime(Year, Month + 1, DayOfMonth); }
        }

        /// <summary>
        /// Values are kept as given; MinDate is not applied and no date-changed listener is called,
        /// unlike Android.
        /// </summary>
        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            Year = year;
            Month = month;
            DayOfMonth = dayOfMonth;
        }

        public DatePicker(Context context)
            : base(context)
        {
        }

        public DatePicker(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public partial class TimePicker : FrameLayout
    {
        public TimePicker(Context context)
            : base(context)
        {
        }

        public TimePicker(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }
}

namespace Android.Widget
{
    /// <summary>A floating window; nothing is shown on this host.</summary>
    public partial class PopupWindow : Java.Lang.Object
    {
        public PopupWindow(Context context)
        {
        }

        public View ContentView { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public bool Focusable { get; set; }

        public bool IsShowing { get; private set; }

        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable background)
        {
        }

        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y)
        {
            IsShowing = true;
        }

        public void Dismiss()
        {
            IsShowing = false;
        }
    }
}
