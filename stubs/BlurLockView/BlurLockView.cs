// Stand-in for the BlurLockView binding (an Android PIN pad, not served off an Android SDK): a plain
// view that keeps what the app sets; nobody types on it on this host.
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Com.Nightonke.Blurlockview
{
    public partial class BlurLockView : FrameLayout
    {
        IOnLeftButtonClickListener leftButtonClickListener;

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
            LeftButton = new TextView(context);
            RightButton = new TextView(context);
            LeftButton.Click += (sender, e) => leftButtonClickListener?.OnClick();
        }

        public TextView LeftButton { get; private set; }

        public TextView RightButton { get; private set; }

        public int IncorrectInputTimes { get; set; }

        public void SetTitle(string title)
        {
        }

        public void SetType(Password type, bool showAnimation)
        {
        }

        public void SetCorrectPassword(string correctPassword)
        {
        }

        public void SetPasswordLength(int passwordLength)
        {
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
