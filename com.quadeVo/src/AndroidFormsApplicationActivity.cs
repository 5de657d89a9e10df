/*
 * Base activity for screens that host a Xamarin.Forms page, plus small Android adapters used by
 * the shared model. In OnCreate it registers itself with BrateraApplication as the current
 * activity and subscribes to company theme changes. If no shared ViewModel exists yet, it calls
 * RestartApp and sets a flag; subclasses read that flag right after base.OnCreate and stop their
 * own setup. OnStart and OnResume register the activity again, and OnDestroy unsubscribes from
 * theme changes. Subclasses show their content through LoadPage.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;
using Xamarin.Forms.Platform.Android;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Mobile.Utils;
using Xamarin.Forms;
using Xamarin;
using com.quadevo;
using System.Linq;
using System.Net.Mail;
using Matrix = Android.Graphics.Matrix;
using Android.Media;
using Android.Graphics;
using Android.Util;
using AndroidX.Fragment.App;
using Android.Text.Style;
using Android.Text;
using com.quadeVo;
using Xamarin.Essentials;
using Bratera.Service.Common;
using DB = NoteDeFraisPortable.Model.DB;

namespace com.quadevo
{
    [Activity(Label = "AndroidFormsApplicationActivity")]
	public class AndroidFormsApplicationActivity : FormsApplicationActivity, IThemableView
	{
        /// <summary>
        /// Set only in OnCreate: true when ViewModel.Current was null. Every subclass OnCreate
        /// returns early when it is true, because its own setup reads ViewModel.Current.
        /// </summary>
        protected bool shouldRestartApplication { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Registered before the theme subscription and the ViewModel check, so even a
            // restarting activity is known as the current one.
            bratera.BrateraApplication.SetCurrentActivity(this);

            //Register for theme change
            ViewModel.Current?.CompanyThemeHandler.ObserveThemeChanges(this);
            
            
            //check ViewModel
            shouldRestartApplication = ViewModel.Current == null;

            // OnCreate keeps going after the restart request, so the flag is the only thing that
            // stops subclass initialisation.
            if (shouldRestartApplication)
                bratera.BrateraApplication.RestartApp(this);

        }

        protected override void OnResume()
        {
            base.OnResume();
            // Registering again on resume gives the current-activity role back to this activity
            // when it returns to the foreground after another activity took it.
            bratera.BrateraApplication.SetCurrentActivity(this);

        }

        protected override void OnStart()
        {
            base.OnStart();
            bratera.BrateraApplication.SetCurrentActivity(this);
        }

        protected override void OnDestroy()
        {
            // The null-conditional call means nothing is unsubscribed if the ViewModel has been
            // cleared by now.
            base.OnDestroy();
            //Unregister from theme change
            ViewModel.Current?.CompanyThemeHandler.IgnoreThemeChanges(this);
        }

        protected void LoadPage(Xamarin.Forms.Page page)
        {
            // Each call builds a new Forms Application with the given page as its MainPage, so
            // that page becomes the root of this activity's content.
            var mainPage = new Xamarin.Forms.Application { MainPage = page };
            LoadApplication(mainPage);
        }

        #region IThemableView implementation

        public void ApplyTheme(CompanyTheme companyTheme)
        {
            // A null theme leaves the current look unchanged.
            if (companyTheme == null)
                return;

            // The dialog defaults are set before the activity is restyled, so dialogs opened later
            // use the same theme.
            ThemableViews.ThemeExtensions.SetUserDialogsDefaultTheme();
            ThemableViews.ThemeExtensions.ApplyThemeOnActivity(this, companyTheme);
        }

        #endregion
    }

    public class MyStateLabelRenderer : Xamarin.Forms.Platform.Android.LabelRenderer
    {
        public MyStateLabelRenderer(Android.Content.Context context)
                   : base(context)
        {
        }
        /// <summary>
        /// Re-sets the label text as a spannable, then forces a single line at 12 dip in the app
        /// font. This runs only when the Forms element changes.
        /// </summary>
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
            var textView = this.Control;

            using (var content = new Android.Text.SpannableString(textView.Text))
            {
                content.SetSpan(null, 0, content.Length(), 0);

                textView.TextFormatted = content;
                textView.SetSingleLine(true);
                textView.SetTextSize(Android.Util.ComplexUnitType.Dip, 12);
                textView.SetTypeface(com.quadeVo.ViewExtensions.GetFont(this.Context), Android.Graphics.TypefaceStyle.Normal);
            }

        }
    }

    /// <summary>
    /// Exposes the native action bar's Title through the shared IActionBar interface; it keeps no
    /// state of its own.
    /// </summary>
    public class AndroidActionBar : DB.IActionBar
    {
        private Android.App.ActionBar nativeActionBar;

        public AndroidActionBar(Android.App.ActionBar actionBar)
        {
            nativeActionBar = actionBar;
        }
        #region IActionBar
        public string Title { get { return nativeActionBar.Title; } set { nativeActionBar.Title = value; } }
        #endregion
    }

    public class AndroidButton : DB.IButton
    {
        private readonly Android.Widget.Button nativeButton;

        public event DB.IButtonTouchUp TouchUp;

        public AndroidButton(Android.Widget.Button button)
        {
            nativeButton = button;

            // The click subscription is made once here, for the lifetime of this wrapper.
            nativeButton.Click += nativeButton_Click;
        }


        private void nativeButton_Click(object sender, EventArgs e)
        {
            // TouchUp is raised only while the native button is enabled and has at least one
            // subscriber, so SetEnabled(false) also blocks the event.
            if (nativeButton.Enabled)
                if (TouchUp != null)
                    TouchUp();
        }

        #region IButton
        public string Title { get { return nativeButton.Text; } set { nativeButton.Text = value; } }
        public void SetEnabled(bool isEnabled) { nativeButton.Enabled = isEnabled; }
        /// <summary>
        /// Gone is used rather than Invisible, so a hidden button also gives up its layout space.
        /// </summary>
        public void SetHidden(bool isHidden) { nativeButton.Visibility = isHidden ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible; }
        #endregion
    }
}
