// Stand-in for the BlurLockView binding (an Android PIN pad, not served off an Android SDK): a plain
// view with its title, its digit keys (buttons "0" to "9"), its left and right buttons (the right one
// deletes a digit). A key touched adds its digit; once the password's length is typed, the listener
// hears Correct or Incorrect (with what was typed) and the pad starts empty again.
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Com.Nightonke.Blurlockview
{
    public partial class BlurLockView : FrameLayout
    {
        IOnLeftButtonClickListener leftButtonClickListener;
        IOnPasswordInputListener passwordInputListener;
        TextView title;
        string correctPassword = "";
        int passwordLength = 4;
        string typed = "";

        public BlurLockView(Context context)
            : base(context)
        {
            Init(context);
        }

        public BlurLockView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init(context);
        }

        void Init(Context context)
        {
            title = new TextView(context);
            AddView(title);
            foreach (var digit in "1234567890")
            {
                var key = new Button(context) { Text = digit.ToString() };
                key.Click += (sender, e) => Type(digit);
                AddView(key);
            }
            LeftButton = new TextView(context);
            RightButton = new TextView(context);
            LeftButton.Click += (sender, e) => leftButtonClickListener?.OnClick();
            RightButton.Click += (sender, e) => typed = typed.Length > 0 ? typed.Substring(0, typed.Length - 1) : typed;
            AddView(LeftButton);
            AddView(RightButton);
        }

        void Type(char digit)
        {
            if (passwordLength <= 0)
                return;
            typed += digit;
            var input = typed;
            passwordInputListener?.Input(input);
            if (input.Length < passwordLength)
                return;
            typed = "";
            if (input == correctPassword)
                passwordInputListener?.Correct(input);
            else
                passwordInputListener?.Incorrect(input);
        }

        public TextView LeftButton { get; private set; }

        public TextView RightButton { get; private set; }

        public int IncorrectInputTimes { get; set; }

        public void SetTitle(string title)
        {
            this.title.Text = title;
        }

        /// <summary>
        /// This stub ignores both arguments and keeps only the digit keys, whereas the library
        /// switches its keyboard by type.
        /// </summary>
        public void SetType(Password type, bool showAnimation)
        {
        }

        public void SetCorrectPassword(string correctPassword)
        {
            this.correctPassword = correctPassword ?? "";
        }

        public void SetPasswordLength(int passwordLength)
        {
            this.passwordLength = passwordLength;
            typed = "";
        }

        public void SetLeftButton(string text)
        {
            LeftButton.Text = text;
        }

        public void SetRightButton(string text)
        {
            RightButton.Text = text;
        }

        public void SetOnLeftButtonClickListener(IOnLeftButtonClickListener listener)
        {
            leftButtonClickListener = listener;
        }

        public void SetOnPasswordInputListener(IOnPasswordInputListener listener)
        {
            passwordInputListener = listener;
        }

        public partial interface IOnPasswordInputListener
        {
            void Correct(string inputPassword);

            void Incorrect(string inputPassword);

            void Input(string inputPassword);
        }

        public partial interface IOnLeftButtonClickListener
        {
            void OnClick();
        }
    }

    public enum Password
    {
        Number = 0,
        Text = 1,
    }
}
