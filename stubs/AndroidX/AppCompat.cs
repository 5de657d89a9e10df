// Stand-in for AndroidX AppCompat (Xamarin.AndroidX.AppCompat, not served off an Android SDK): the
// compat activity, toolbar and widgets the app uses, as plain stand-ins on the Mono.Android one.
using Android.Content;
using Android.Util;

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        ActionBar supportActionBar;

        public ActionBar SupportActionBar
        {
            // Always returns an action bar, made on first use, whereas AppCompat gives null when
            // the activity's theme has none and no toolbar was set.
            get { return supportActionBar ?? (supportActionBar = new ActionBar()); }
        }

        /// <summary>
        /// This stub ignores the toolbar, whereas in AppCompat the toolbar becomes the activity's
        /// action bar.
        /// </summary>
        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
        }
    }

    public partial class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }

        public float Elevation { get; set; }

        public void SetHomeAsUpIndicator(int resId)
        {
        }

        public void SetHomeActionContentDescription(string description)
        {
        }

        public void SetHomeActionContentDescription(Java.Lang.ICharSequence description)
        {
            SetHomeActionContentDescription(description?.ToString());
        }

        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d)
        {
        }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp)
        {
        }

        public void SetHomeButtonEnabled(bool enabled)
        {
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public partial class Toolbar : Android.Views.ViewGroup
    {
        public Toolbar(Context context)
            : base(context)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public partial class AlertDialog : Android.App.Dialog
    {
        protected AlertDialog(Context context)
            : base(context)
        {
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public partial class SearchView : Android.Widget.LinearLayout
    {
        public SearchView(Context context)
            : base(context)
        {
        }
    }

    public partial class LinearLayoutCompat : Android.Views.ViewGroup
    {
        public LinearLayoutCompat(Context context)
            : base(context)
        {
        }
    }
}
